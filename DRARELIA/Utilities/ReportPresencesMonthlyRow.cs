/*
 * Builds one row of a monthly attendance report, with a cell for each day of the month plus day
 * counts and amounts. The detailed constructor takes the attendance types from the list it is
 * given. When given a child, it reads that child's stored presences for the date range and creates
 * and saves one per date if none exist yet. It then fills each day cell with the type's
 * abbreviation and adds billed days to the full-day or half-day totals. When the child is null, it
 * instead builds a totals row whose day cells hold counts over all children's presences in the
 * same range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARELIA.Model;

namespace DRARELIA.Utilities
{
    public class ReportPresencesMonthlyRow
    {
        /// <summary>
        /// Context used for every query in the detailed constructor, in AddAmount and in
        /// ComputeTotals, and passed to IsJC and CreatePresence; the empty constructor leaves it
        /// unset.
        /// </summary>
        public SQLiteDatabaseContext DbContext;
        /// <summary>
        /// Holds the first name, a space, the first letter of the last name and a period. For
        /// example, first name Anna and last name Berg give "Anna B.". It stays unset on a totals
        /// row.
        /// </summary>
        public string NomEnfant { get; set; }
        public bool HasMultiplePrices { get; set; } = false;

        #region Properties

        /// <summary>
        /// In a child row each cell holds an abbreviation, such as "1", "0,5" or the blank " ". In
        /// a totals row it holds a count as text, such as "3". Cells 29 to 31 stay null in months
        /// shorter than 31 days.
        /// </summary>
        public string PresenceDay1 { get; set; }
        public string PresenceDay2 { get; set; }
        public string PresenceDay3 { get; set; }
        public string PresenceDay4 { get; set; }
        public string PresenceDay5 { get; set; }
        public string PresenceDay6 { get; set; }
        public string PresenceDay7 { get; set; }
        public string PresenceDay8 { get; set; }
        public string PresenceDay9 { get; set; }
        public string PresenceDay10 { get; set; }
        public string PresenceDay11 { get; set; }
        public string PresenceDay12 { get; set; }
        public string PresenceDay13 { get; set; }
        public string PresenceDay14 { get; set; }
        public string PresenceDay15 { get; set; }
        public string PresenceDay16 { get; set; }
        public string PresenceDay17 { get; set; }
        public string PresenceDay18 { get; set; }
        public string PresenceDay19 { get; set; }
        public string PresenceDay20 { get; set; }
        public string PresenceDay21 { get; set; }
        public string PresenceDay22 { get; set; }
        public string PresenceDay23 { get; set; }
        public string PresenceDay24 { get; set; }
        public string PresenceDay25 { get; set; }
        public string PresenceDay26 { get; set; }
        public string PresenceDay27 { get; set; }
        public string PresenceDay28 { get; set; }
        public string PresenceDay29 { get; set; }
        public string PresenceDay30 { get; set; }
        public string PresenceDay31 { get; set; }

        /// <summary>
        /// Count fields are filled in both kinds of row. The amount fields are filled only for a
        /// child row, so on a totals row they keep their default of 0.
        /// </summary>
        public int TotalJC { get; set; }
        public int TotalFami { get; set; }
        /// <summary>
        /// Unit price of the last billed full day seen in date order, not an average.
        /// </summary>
        public double AmountJC { get; set; }
        public double TotalAmountJC { get; set; }
        public int TotalDemi { get; set; }
        /// <summary>
        /// Unit price of the last billed half day or FP day seen in date order.
        /// </summary>
        public double AmountDemi { get; set; }
        public double TotalAmountDemi { get; set; }
        public double TotalAmount { get; set; }

        #endregion

        /// <summary>
        /// These four are set only by the detailed constructor. The rest of the class tells full
        /// days, half days, absences and FP days apart by comparing against them.
        /// </summary>
        private readonly TypePresence TypePresenceJC;
        private readonly TypePresence TypePresenceDemi;
        private readonly TypePresence TypePresenceAbs;
        private readonly TypePresence TypePresenceFamiP;

        /// <summary>
        /// Creates an empty row whose properties are filled in directly by the caller. DbContext
        /// and the four type fields stay unset, so none of the private methods can run on such a
        /// row.
        /// </summary>
        public ReportPresencesMonthlyRow()
        {
            
        }

        /// <summary>
        /// The four type lookups run before anything else because AddAmount and ComputeTotals read
        /// them. First throws InvalidOperationException when types has no entry with one of the
        /// abbreviations "1", "0,5", "AI" or "FP". The child row later needs a type whose
        /// abbreviation is a single space.
        /// </summary>
        public ReportPresencesMonthlyRow(SQLiteDatabaseContext context, Enfant enfant, DateTime dateStart, DateTime dateStop, List<TypePresence> types)
        {
            DbContext = context;
            TypePresenceJC = types.First(x => x.Abbreviation.Equals("1"));
            TypePresenceDemi = types.First(x => x.Abbreviation.Equals("0,5"));
            TypePresenceAbs = types.First(x => x.Abbreviation.Equals("AI"));
            TypePresenceFamiP = types.First(x => x.Abbreviation.Equals("FP"));

            if (enfant is not null)
            {
                // Both range bounds are inclusive, and the result is sorted by date so the day
                // loop and the last-price rule see presences in date order.
                var presences = DbContext.Presences.Where(x =>
                    x.EnfantFk == enfant.EnfantId && x.Jour >= dateStart && x.Jour <= dateStop).OrderBy(x => x.Jour).ToList();
                // An empty range for this child means its presences have never been created, so
                // one is created for each date from dateStart to dateStop inclusive. The changes
                // are saved before the presences are read again, so the new rows are part of that
                // second read.
                if (presences.Count == 0)
                {
                    for (var date = dateStart; date <= dateStop; date = date.AddDays(1))
                    {
                        enfant.CreatePresence(DbContext, date);
                    }

                    DbContext.SaveChanges();
                    presences = DbContext.Presences.Where(x =>
                        x.EnfantFk == enfant.EnfantId && x.Jour >= dateStart && x.Jour <= dateStop).OrderBy(x => x.Jour).ToList();
                }
                //Name of the child
                NomEnfant = enfant.Prenom + " " + enfant.Nom.Substring(0, 1) + ".";
                // The loop runs over the days of dateStart's month only. For example, a February
                // in a non-leap year gives 28 iterations, and cells 29 to 31 are never set.
                for (int day = 1; day <= DateTime.DaysInMonth(dateStart.Year, dateStart.Month); day++)
                {
                    // Each day reads the stored presence of that date. Days with none, before the
                    // first one, in a gap or after the last one, are shown with the blank type.
                    var tmpPresence = presences.FirstOrDefault(x => x.Jour.Day == day);
                    if (tmpPresence == null)
                    {
                        // Throws if types has no entry whose abbreviation is exactly one space. No
                        // amount is added for such a day.
                        var type = types.First(x => x.Abbreviation == " ");
                        SetDay(day, type.Abbreviation);
                        continue;
                    }

                    // Every stored presence needs its type in the list passed in, or First throws.
                    var type2 = types.First(x => x.TypePresenceId == tmpPresence.TypePresenceId);
                    SetDay(day, type2.Abbreviation);
                    // SetDay runs for every matched day, but only types flagged for billing change
                    // the totals.
                    AddAmount(type2, tmpPresence);
                }

                // Runs once, after every day's price has been added, so the two rounded totals and
                // their sum are consistent.
                ComputeAmounts();
            }
            else
            {
                // A null child selects the totals row, which reads the four type fields set just
                // above.
                ComputeTotals(dateStart, dateStop);
            }
        }

        /// <summary>
        /// Adds one billed presence to either the full-day or the half-day count and amount. The
        /// type is read again from the context by id and compared with the JC, Demi and FP types. A
        /// full-day type adds a full day. Demi and FP both add a half day. Any other billed type is
        /// split by the presence's own IsJC result. For example, a billed type that is none of the
        /// three adds a full day when IsJC returns true and a half day otherwise.
        /// </summary>
        private void AddAmount(TypePresence type, Presence presence)
        {
            // Unbilled types add nothing: no count, no price and no change to the unit price.
            if (!type.Facturation) return;

            // First throws if the presence's type id is missing from the context's types table.
            var typePresence = DbContext.TypePresences.First(x => x.TypePresenceId == presence.TypePresenceId);
            if (typePresence == TypePresenceJC)
            {
                TotalJC += 1;
                // The unit price shown is the last billed day's, while each day adds its own
                // price to the total. For example, 10 days at 40 then 1 day at 45 show 45 and
                // total 445.
                AmountJC = presence.Prix;
                TotalAmountJC += presence.Prix;
            }
            else if (typePresence == TypePresenceDemi)
            {
                TotalDemi += 1;
                AmountDemi = presence.Prix;
                TotalAmountDemi += presence.Prix;
            }
            else if (typePresence == TypePresenceFamiP)
            {
                // FP days are counted and priced together with half days, not kept apart.
                TotalDemi += 1;
                AmountDemi = presence.Prix;
                TotalAmountDemi += presence.Prix;
            }
            else if (presence.IsJC(DbContext))
            {
                TotalJC += 1;
                AmountJC = presence.Prix;
                TotalAmountJC += presence.Prix;
            }
            else
            {
                TotalDemi += 1;
                AmountDemi = presence.Prix;
                TotalAmountDemi += presence.Prix;
            }
        }

        /// <summary>
        /// Each category total is the sum of its days' prices, rounded to 2 places, and TotalAmount
        /// is their rounded sum. For example, 3 half days at 12.5 give 37.5, and 10 full days at 40
        /// give 400, so the total is 437.5.
        /// </summary>
        private void ComputeAmounts()
        {
            // Each category is rounded before summing, so TotalAmount is built from the same
            // values shown as the category totals.
            TotalAmountDemi = Math.Round(TotalAmountDemi, 2);
            TotalAmountJC = Math.Round(TotalAmountJC, 2);
            TotalAmount = Math.Round(TotalAmountDemi + TotalAmountJC, 2);
        }

        /// <summary>
        /// Writes the abbreviation into the cell for the given day. A day outside 1 to 31 matches
        /// no case and is ignored without error.
        /// </summary>
        private void SetDay(int day, string abbreviation)
        {
            switch (day)
            {
                case 1:
                    PresenceDay1 = abbreviation;
                    break;
                case 2:
                    PresenceDay2 = abbreviation;
                    break;
                case 3:
                    PresenceDay3 = abbreviation;
                    break;
                case 4:
                    PresenceDay4 = abbreviation;
                    break;
                case 5:
                    PresenceDay5 = abbreviation;
                    break;
                case 6:
                    PresenceDay6 = abbreviation;
                    break;
                case 7:
                    PresenceDay7 = abbreviation;
                    break;
                case 8:
                    PresenceDay8 = abbreviation;
                    break;
                case 9:
                    PresenceDay9 = abbreviation;
                    break;
                case 10:
                    PresenceDay10 = abbreviation;
                    break;
                case 11:
                    PresenceDay11 = abbreviation;
                    break;
                case 12:
                    PresenceDay12 = abbreviation;
                    break;
                case 13:
                    PresenceDay13 = abbreviation;
                    break;
                case 14:
                    PresenceDay14 = abbreviation;
                    break;
                case 15:
                    PresenceDay15 = abbreviation;
                    break;
                case 16:
                    PresenceDay16 = abbreviation;
                    break;
                case 17:
                    PresenceDay17 = abbreviation;
                    break;
                case 18:
                    PresenceDay18 = abbreviation;
                    break;
                case 19:
                    PresenceDay19 = abbreviation;
                    break;
                case 20:
                    PresenceDay20 = abbreviation;
                    break;
                case 21:
                    PresenceDay21 = abbreviation;
                    break;
                case 22:
                    PresenceDay22 = abbreviation;
                    break;
                case 23:
                    PresenceDay23 = abbreviation;
                    break;
                case 24:
                    PresenceDay24 = abbreviation;
                    break;
                case 25:
                    PresenceDay25 = abbreviation;
                    break;
                case 26:
                    PresenceDay26 = abbreviation;
                    break;
                case 27:
                    PresenceDay27 = abbreviation;
                    break;
                case 28:
                    PresenceDay28 = abbreviation;
                    break;
                case 29:
                    PresenceDay29 = abbreviation;
                    break;
                case 30:
                    PresenceDay30 = abbreviation;
                    break;
                case 31:
                    PresenceDay31 = abbreviation;
                    break;
            }
        }

        /// <summary>
        /// Builds the totals row over the presences of every child in the range. Each day cell
        /// counts the JC, Demi and AI presences on that day. FP presences are left out of the cells
        /// but counted in TotalDemi. Absences appear in the cells and are also added to TotalJC or
        /// TotalDemi according to IsJC. For example, a day with 2 JC, 1 Demi, 1 AI and 1 FP shows
        /// "4".
        /// </summary>
        private void ComputeTotals(DateTime start, DateTime stop)
        {
            // Besides the inclusive bounds, only dates whose month equals start's month are kept.
            // A range reaching into the next month therefore counts the first month only, and the
            // day cells never mix two months.
            var allPresences = DbContext.Presences.Where(x => x.Jour >= start && x.Jour <= stop && x.Jour.Month == start.Month).OrderBy(x => x.Jour).ToList();
            PresenceDay1 = allPresences.Count(x => x.Jour.Day == 1 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay2 = allPresences.Count(x => x.Jour.Day == 2 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay3 = allPresences.Count(x => x.Jour.Day == 3 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay4 = allPresences.Count(x => x.Jour.Day == 4 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay5 = allPresences.Count(x => x.Jour.Day == 5 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay6 = allPresences.Count(x => x.Jour.Day == 6 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay7 = allPresences.Count(x => x.Jour.Day == 7 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay8 = allPresences.Count(x => x.Jour.Day == 8 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay9 = allPresences.Count(x => x.Jour.Day == 9 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay10 = allPresences.Count(x => x.Jour.Day == 10 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay11 = allPresences.Count(x => x.Jour.Day == 11 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay12 = allPresences.Count(x => x.Jour.Day == 12 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay13 = allPresences.Count(x => x.Jour.Day == 13 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay14 = allPresences.Count(x => x.Jour.Day == 14 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay15 = allPresences.Count(x => x.Jour.Day == 15 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay16 = allPresences.Count(x => x.Jour.Day == 16 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay17 = allPresences.Count(x => x.Jour.Day == 17 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay18 = allPresences.Count(x => x.Jour.Day == 18 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay19 = allPresences.Count(x => x.Jour.Day == 19 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay20 = allPresences.Count(x => x.Jour.Day == 20 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay21 = allPresences.Count(x => x.Jour.Day == 21 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay22 = allPresences.Count(x => x.Jour.Day == 22 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay23 = allPresences.Count(x => x.Jour.Day == 23 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay24 = allPresences.Count(x => x.Jour.Day == 24 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay25 = allPresences.Count(x => x.Jour.Day == 25 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay26 = allPresences.Count(x => x.Jour.Day == 26 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay27 = allPresences.Count(x => x.Jour.Day == 27 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay28 = allPresences.Count(x => x.Jour.Day == 28 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay29 = allPresences.Count(x => x.Jour.Day == 29 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay30 = allPresences.Count(x => x.Jour.Day == 30 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            PresenceDay31 = allPresences.Count(x => x.Jour.Day == 31 && (x.TypePresenceId == TypePresenceJC.TypePresenceId || x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceAbs.TypePresenceId)).ToString();
            // Unlike the day cells, this count includes FP presences, which are treated as half
            // days here just as in AddAmount.
            TotalDemi = allPresences.Count(x => x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId);
            // Counts only presences with the JC type itself. Absences are added to it in the loop
            // below.
            TotalJC = allPresences.Count(x => x.TypePresenceId == TypePresenceJC.TypePresenceId);
            // Each absence is added to TotalJC when IsJC returns true for it and to TotalDemi
            // otherwise. For example, 20 JC days plus 2 absences that IsJC marks as full days give
            // TotalJC 22.
            foreach (var presence in allPresences.Where(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId))
            {
                if (presence.IsJC(DbContext)) TotalJC += 1;
                else TotalDemi += 1;
            }
        }
    }
}
