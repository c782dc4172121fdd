/*
 * Checks the report rows and the Excel files built from them. EmmaInMarch and GroupInJune set up a
 * month of presences and a group of children. The monthly, annual, planning and medical row
 * classes are then built straight from the database, and their properties are compared with counts
 * and amounts worked out from those set-ups. In the monthly and annual rows, a null child gives a
 * totals row. The last three tests write real workbooks through ReportUtilities into the test
 * folder and read the cells back with EPPlus.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARELIA.Model;
using DRARELIA.Reports;
using DRARELIA.Utilities;
using OfficeOpenXml;
using Xunit;
using static DRARELIA.Tests.TestDatabase;

namespace DRARELIA.Tests
{
    public class ReportTests
    {
        private static readonly DateTime March = new DateTime(2026, 3, 1);
        /// <summary>
        /// This is the last second of 31 March, so the whole last day falls inside the range given
        /// to the monthly rows.
        /// </summary>
        private static readonly DateTime MarchEnd = March.AddMonths(1).AddSeconds(-1);
        private static readonly DateTime June = new DateTime(2026, 6, 1);

        /// <summary>
        /// Emma's March: entry on the 4th, exit on the 27th, closure from the 13th to the 16th,
        /// 9 full days, 3 half days and an unjustified absence on Wednesday the 11th.
        /// </summary>
        private static Enfant EmmaInMarch(SQLiteDatabaseContext context)
        {
            context.Conge.Add(new Conge { DateDebut = new DateTime(2026, 3, 13), DateFin = new DateTime(2026, 3, 16) });
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2026, 3, 4), new DateTime(2026, 3, 27), "1", "0,5", "1", "1", " ");
            // CreateMonth saves the whole month. The 11th, a Wednesday full day, is then changed
            // to an unjustified absence and repriced, which gives it 21 instead of 30.
            Presence absence = CreateMonth(context, emma, March).Single(x => x.Jour.Day == 11);
            absence.TypePresenceId = TypeId(context, "AI");
            absence.UpdatePrix(context);
            return emma;
        }

        /// <summary>
        /// A group of three children for June: Emma and Léo active, Zoé gone in May.
        /// </summary>
        private static GroupeItem GroupInJune(SQLiteDatabaseContext context, out Enfant emma, out Enfant leo)
        {
            GroupeItem groupe = new GroupeItem { Nom = "Les Lutins", Referente = "Anne", DateDebut = new DateTime(2025, 9, 1) };
            context.GroupeItems.Add(groupe);
            context.SaveChanges();
            emma = AddEnfant(context, "Emma", new DateTime(2025, 9, 1), new DateTime(2027, 6, 30), "1", "0,5", "1", "1", " ");
            leo = AddEnfant(context, "Léo", new DateTime(2025, 9, 1), new DateTime(2026, 6, 20), "0,5", "1", " ", "1", "1");
            // Zoé's exit on 29 May puts her outside June, so the planning rows and the planning
            // sheet leave her out.
            Enfant zoe = AddEnfant(context, "Zoé", new DateTime(2025, 9, 1), new DateTime(2026, 5, 29), "1", "1", "1", "1", "1");
            leo.NumOrdre = 2;
            // Léo's schedule is marked variable, which puts the variable-schedule warning in his
            // planning note.
            context.Horaires.Find(leo.HoraireFk).IsVariable = true;
            // Group membership is set after the children are saved, then saved again.
            foreach (Enfant enfant in new[] { emma, leo, zoe }) enfant.GroupeFk = groupe.GroupeItemId;
            context.SaveChanges();
            return groupe;
        }

        /// <summary>
        /// Files are written under the ApplicationData folder that TestDatabase made for this run.
        /// </summary>
        private static string TempFile(string name) => Path.Combine(Folder, name);

        [Fact]
        public void MonthlyRowsCountAndPriceEachChildAndTheTotals()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = EmmaInMarch(context);
            // Léo has half days every weekday from 1 March. He is added after the closure exists,
            // so the 13th and 16th are closures for him too.
            Enfant leo = AddEnfant(context, "Léo", March, new DateTime(2027, 6, 30), "0,5", "0,5", "0,5", "0,5", "0,5");
            // Léo's month has no row on Tuesday the 10th, and his half day goes from 18 to 20 on the 23rd.
            List<Presence> leoMonth = CreateMonth(context, leo, March);
            // Removing the row leaves no presence for that day, which shows as a blank cell rather
            // than a half day.
            context.Presences.Remove(leoMonth.Single(x => x.Jour.Day == 10));
            foreach (Presence p in leoMonth.Where(x => x.Jour.Day >= 23 && x.Prix > 0)) p.Prix = 20;
            context.SaveChanges();
            List<TypePresence> types = context.TypePresences.ToList();

            ReportPresencesMonthlyRow row = new ReportPresencesMonthlyRow(context, emma, March, MarchEnd, types);
            ReportPresencesMonthlyRow leoRow = new ReportPresencesMonthlyRow(context, leo, March, MarchEnd, types);
            ReportPresencesMonthlyRow totals = new ReportPresencesMonthlyRow(context, null, March, MarchEnd, types);

            Assert.Equal("Emma D.", row.NomEnfant);
            Assert.Equal((" ", "1", "0,5", "AI", "CC"), (row.PresenceDay1, row.PresenceDay4, row.PresenceDay10, row.PresenceDay11, row.PresenceDay13));
            // TotalJC counts the 9 full days plus the unjustified absence of the 11th: 9 × 30 + 21
            // = 291.
            Assert.Equal((10, 30d, 291d), (row.TotalJC, row.AmountJC, row.TotalAmountJC));
            // The half days are Tuesdays 10, 17 and 24: 3 × 18 = 54, and 291 + 54 = 345.
            Assert.Equal((3, 18d, 54d), (row.TotalDemi, row.AmountDemi, row.TotalAmountDemi));
            Assert.Equal(345, row.TotalAmount);
            // Léo has 22 weekdays in March, less the two closures and the removed 10th, so 19 half
            // days: 12 at 18 before the 23rd and 7 at 20 from then on, 216 + 140 = 356.
            Assert.Equal((" ", "0,5", "0,5", 19, 356d), (leoRow.PresenceDay10, leoRow.PresenceDay11, leoRow.PresenceDay31, leoRow.TotalDemi, leoRow.TotalAmount));

            // In the totals row, each day cell counts the children with a presence that day, half
            // days and the unjustified absence included. Both children count on the 4th and the
            // 11th, and nobody on the closure of the 13th or on Saturday the 14th.
            Assert.Equal(("2", "2", "0", "0"), (totals.PresenceDay4, totals.PresenceDay11, totals.PresenceDay13, totals.PresenceDay14));
            // The totals add up the two children's rows: 10 + 0 full days and 3 + 19 half days.
            Assert.Equal((10, 22), (totals.TotalJC, totals.TotalDemi));
        }

        [Fact]
        public void AnnualRowsCountEachMonthAndTheAbsences()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = EmmaInMarch(context);
            // The 24th is a Tuesday half day; it becomes an illness, which counts as a justified
            // absence.
            Presence maladie = context.Presences.Single(x => x.EnfantFk == emma.EnfantId && x.Jour == new DateTime(2026, 3, 24));
            maladie.TypePresenceId = TypeId(context, "M");
            // This paid family day in January, priced 18, is counted by the annual row as a half
            // day.
            context.Presences.Add(new Presence { EnfantFk = emma.EnfantId, Jour = new DateTime(2026, 1, 7), TypePresenceId = TypeId(context, "FP"), Prix = 18 });
            context.SaveChanges();
            List<Presence> year = context.Presences.Where(x => x.EnfantFk == emma.EnfantId && x.Jour.Year == 2026).OrderBy(x => x.Jour).ToList();

            // This constructor takes the year's presences along with the full-day and half-day
            // prices used for the amounts.
            ReportPresencesAnnuallyRow row = new ReportPresencesAnnuallyRow(context, emma, year, 30, 18);
            ReportPresencesAnnuallyRow totals = new ReportPresencesAnnuallyRow(context, null, 2026);

            // March has 9 full days, since the unjustified absence is not counted as one here, and
            // 2 half days once the 24th becomes an illness.
            Assert.Equal(("Emma D.", 0, 1, 9, 2), (row.NomEnfant, row.JanuaryJC, row.JanuaryDemi, row.MarchJC, row.MarchDemi));
            // The amounts use the given prices: 9 × 30 = 270, and 3 × 18 = 54 for January's FP
            // plus March's two half days.
            Assert.Equal((9, 270d, 3, 54d, 324d), (row.TotalJC, row.TotalAmountJC, row.TotalDemi, row.TotalAmountDemi, row.TotalAmount));
            // The unjustified absence on a full day and the illness on a half day are counted
            // separately from the presences.
            Assert.Equal((1, 0, 0, 1), (row.TotalAbsencesInjJC, row.TotalAbsencesInjDemi, row.TotalAbsencesJustJC, row.TotalAbsencesJustDemi));
            // The 2026 totals row has an empty name and Emma's counts, while its TotalAmount stays
            // 0.
            Assert.Equal(("", 9, 3, 0d), (totals.NomEnfant, totals.TotalJC, totals.TotalDemi, totals.TotalAmount));
        }

        [Fact]
        public void PlanningRowsShowEachScheduleAndTheMorningAndAfternoonTotals()
        {
            using SQLiteDatabaseContext context = Create();
            GroupeItem groupe = GroupInJune(context, out Enfant emma, out Enfant leo);
            List<Enfant> enfants = context.Enfants.ToList();

            ReportPlanningRow row = new ReportPlanningRow(context, emma, June);
            ReportPlanningRow leoRow = new ReportPlanningRow(context, leo, June);

            // Planning rows show the schedule's abbreviations and the birth date as dd-MM-yyyy;
            // Emma stays enrolled past June and has no note.
            Assert.Equal(("Emma", "15-01-2025", "1", "0,5", "1", "1", " ", null), (row.PrenomEnfant, row.DateNaissance, row.Lundi, row.Mardi, row.Mercredi, row.Jeudi, row.Vendredi, row.Note));
            // Léo's note joins the variable-schedule warning with his exit date, which falls in
            // June.
            Assert.Equal("!! Horaire variable !! =>  Fin de garde le 20/06/2026", leoRow.Note);
            // Given a list and an index, the row becomes a total: 0 for mornings, 1 for
            // afternoons.
            ReportPlanningRow groupMorning = new ReportPlanningRow(context, new List<GroupeItem> { groupe }, 0, June);
            ReportPlanningRow groupAfternoon = new ReportPlanningRow(context, new List<GroupeItem> { groupe }, 1, June);
            // A full day counts in both halves and a half day only in the morning. Monday has
            // Emma's full day and Léo's half day, so 2 in the morning and 1 in the afternoon. Zoé
            // is never counted, whether the children come from the list or from the group.
            foreach (ReportPlanningRow morning in new[] { new ReportPlanningRow(context, enfants, 0, June), groupMorning })
            {
                Assert.Equal(("2", "2", "1", "2", "1"), (morning.Lundi, morning.Mardi, morning.Mercredi, morning.Jeudi, morning.Vendredi));
            }
            foreach (ReportPlanningRow afternoon in new[] { new ReportPlanningRow(context, enfants, 1, June), groupAfternoon })
            {
                Assert.Equal(("1", "1", "1", "2", "1"), (afternoon.Lundi, afternoon.Mardi, afternoon.Mercredi, afternoon.Jeudi, afternoon.Vendredi));
            }
            // In a totals row, the DateNaissance column holds the label.
            Assert.Equal("Total Après-midi", groupAfternoon.DateNaissance);
        }

        [Fact]
        public void MedicalRowShowsEachVaccineStatusInItsColumn()
        {
            using SQLiteDatabaseContext context = Create();
            // An exit date a year from today keeps Emma enrolled whenever the test runs, since the
            // expected statuses are measured from today's date.
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2025, 9, 1), DateTime.Today.AddYears(1), "1", "1", "1", "1", "1");
            // These two vaccines are added to the thirteen seeded ones, and the Famille
            // vaccination is self-managed.
            Vaccin late = new Vaccin { Nom = "Tard", NbreMois = 40, Actif = true };
            Vaccin family = new Vaccin { Nom = "Famille", NbreMois = 50, Actif = true };
            context.Vaccins.AddRange(late, family);
            context.SaveChanges();
            void Add(string nom, DateTime estimee, DateTime effectuee = default, bool self = false) => context.Vaccinations.Add(new Vaccination
            {
                EnfantFk = emma.EnfantId, VaccinId = context.Vaccins.Single(x => x.Nom == nom).VaccinId, DateEstimee = estimee, DateEffectivee = effectuee, IsSelfManaged = self
            });
            Add("BILAN 9 MOIS", new DateTime(2025, 10, 15), new DateTime(2025, 10, 20));
            Add("BILAN 18 MOIS", DateTime.Today.AddDays(-10));
            Add("BILAN SORTIE", DateTime.Today.AddDays(100));
            Add("Tard", DateTime.Today.AddDays(-31));
            Add("Famille", DateTime.Today.AddDays(-31), self: true);
            context.SaveChanges();
            // A filled cell holds the estimated date, a line break, then the status.
            static string Cell(DateTime date, string status) => date.ToString("dd-MM-yyyy") + "\n" + status;

            ReportMedicalRow row = new ReportMedicalRow(context, emma);

            Assert.Equal("Emma D.", row.NomEnfant);
            // Emma has no vaccination in the Date1 column, so it stays null.
            Assert.Null(row.Date1);
            // A completed vaccination shows its effective date as the status.
            Assert.Equal(Cell(new DateTime(2025, 10, 15), "20-10-2025"), row.Date7);
            // A vaccine overdue by fewer than 30 days, overdue by more than 30 days, or not yet
            // due gets one of these three statuses.
            Assert.Equal(Cell(DateTime.Today.AddDays(-10), "Ret < 30j"), row.Date12);
            Assert.Equal(Cell(DateTime.Today.AddDays(100), "---"), row.Date13);
            Assert.Equal(Cell(DateTime.Today.AddDays(-31), "Ret > 30j !"), row.Date14);
            // A self-managed vaccination gives an empty string rather than null.
            Assert.Equal("", row.Date15);
        }

        [Fact]
        public void MonthlyExcelReportHoldsTheHeadersAndTheChildsRow()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = EmmaInMarch(context);
            string file = TempFile("mensuel.xlsx");

            // The report writer is expected to return true once the file is written.
            Assert.True(ReportUtilities.CreateExcelReport(context, new List<Enfant> { emma }, March, MarchEnd, file));

            using ExcelPackage package = new ExcelPackage(new FileInfo(file));
            ExcelWorksheet sheet = package.Workbook.Worksheets["Relevés de présences"];
            Assert.Equal(("Nom", "Jours", "PFP", "Vaccination"), (sheet.Cells["A1"].Text, sheet.Cells["D1"].Text, sheet.Cells["J1"].Text, sheet.Cells["N1"].Text));
            // Row 2 holds the child: surname, first name, birth date, then 9 full days and 3 half
            // days, a 1 in column H, 30 in the PFP column J, and N or empty in the last columns.
            Assert.Equal(new object[] { "Dupont", "Emma", "15/01/2025", 9d, 3d, 0d, 0d, 1d, 0d, 30d, "N", null, null, "N" },
                Enumerable.Range(1, 14).Select(c => sheet.Cells[2, c].Value));
        }

        [Fact]
        public void AnnualExcelReportHoldsTheHeadersAndTheChildsRow()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = EmmaInMarch(context);
            // Every presence of the child is taken, and all of them lie in March.
            List<Presence> year = context.Presences.Where(x => x.EnfantFk == emma.EnfantId).OrderBy(x => x.Jour).ToList();
            string file = TempFile("annuel.xlsx");

            Assert.True(ReportUtilities.CreateExcelAnnualReport(context, new List<ReportPresencesAnnuallyRow> { new ReportPresencesAnnuallyRow(context, emma, year, 30, 18) }, file));

            using ExcelPackage package = new ExcelPackage(new FileInfo(file));
            ExcelWorksheet sheet = package.Workbook.Worksheets["Relevés de présences"];
            // Each month takes two columns starting at B, JC then half days, so March lands in F
            // and G; row 3 names the months and row 4 the columns.
            Assert.Equal(("Janvier", "Mars", "Nom Enfant", "JC"), (sheet.Cells["B3"].Text, sheet.Cells["F3"].Text, sheet.Cells["A4"].Text, sheet.Cells["B4"].Text));
            Assert.Equal(("Emma D.", 9d, 3d), (sheet.Cells["A5"].Value, sheet.Cells["F5"].Value, sheet.Cells["G5"].Value));
            // The totals sit from column AA on: 9 full days at 30 for 270, 3 half days at 18 for
            // 54, then the unjustified absence in AI.
            Assert.Equal((9d, 30d, 270d, 3d, 18d, 54d, 1d), (sheet.Cells["AA5"].Value, sheet.Cells["AB5"].Value, sheet.Cells["AC5"].Value, sheet.Cells["AE5"].Value, sheet.Cells["AF5"].Value, sheet.Cells["AG5"].Value, sheet.Cells["AI5"].Value));
        }

        [Fact]
        public void PlanningExcelReportHoldsTheHeadersTheChildsRowAndTheTotals()
        {
            using SQLiteDatabaseContext context = Create();
            GroupeItem groupe = GroupInJune(context, out _, out _);
            string file = TempFile("horaire.xlsx");

            Assert.True(ReportUtilities.CreateExcelPlanningReport(context, new List<GroupeItem> { groupe }, file, June));

            using ExcelPackage package = new ExcelPackage(new FileInfo(file));
            ExcelWorksheet sheet = package.Workbook.Worksheets["Horaire"];
            // Reads the first ten cells of a sheet row; the tenth is expected to be empty.
            object[] Row(int r) => Enumerable.Range(1, 10).Select(c => sheet.Cells[r, c].Value).ToArray();
            Assert.Equal(new object[] { "Prénom", "D.N", "Tél. Maman", "Tél. Papa", "Lundi", "Mardi", "Mercredi", "Jeudi", "Vendredi", null }, Row(1));
            // The planning sheet writes the schedule as words (Journée, 1/2 and /), the birth date
            // as dd-MM-yy, and the parents' phone numbers from AddEnfant.
            Assert.Equal(new object[] { "Emma", "15-01-25", "0470111111", "0470222222", "Journée", "1/2", "Journée", "Journée", "/", null }, Row(2));
            // There are five rows: the header, Emma, Léo, then the two totals, with Zoé left out.
            Assert.Equal(5, sheet.Dimension.End.Row);
            // The totals match the planning rows' morning and afternoon counts, stored as numbers
            // under a label in column D.
            Assert.Equal(new object[] { null, null, null, "Total Matin", 2d, 2d, 1d, 2d, 1d, null }, Row(4));
            Assert.Equal(new object[] { null, null, null, "Total après-midi", 1d, 1d, 1d, 2d, 1d, null }, Row(5));
        }
    }
}
