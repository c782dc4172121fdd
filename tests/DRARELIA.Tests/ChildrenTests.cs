/*
 * Exercises Enfant and GroupeItem against a database from TestDatabase.Create, with a fixed
 * reference day of 15 June 2026 so that each record sits just before, on or just after it. The
 * list tests add children or group items whose dates straddle that day and compare the names each
 * listing returns. The other tests build Enfant and Vaccination objects in memory and check the
 * reduced-price rule and the vaccination status around its bounds. Only the vaccination test
 * relies on vaccines, INF. 2 and ROTA 1, that are already present in a new test database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARELIA.Model;
using Xunit;
using static DRARELIA.Tests.TestDatabase;

namespace DRARELIA.Tests
{
    public class ChildrenTests
    {
        private static readonly DateTime Date = new DateTime(2026, 6, 15);

        [Fact]
        public void ChildrenAreListedByTheirEntryAndExitDates()
        {
            using SQLiteDatabaseContext context = Create();
            // Passé leaves the day before the reference day, Présent leaves on it and Futur
            // arrives the day after, so each date bound is tested at one day's distance; the five
            // strings are the weekly schedule given to AddEnfant.
            AddEnfant(context, "Passé", new DateTime(2025, 9, 1), new DateTime(2026, 6, 14), "1", "1", "1", "1", "1");
            AddEnfant(context, "Présent", new DateTime(2026, 1, 5), Date, "1", "1", "1", "1", "1");
            AddEnfant(context, "Futur", new DateTime(2026, 6, 16), new DateTime(2027, 6, 30), "1", "1", "1", "1", "1");
            // Names are sorted here so these assertions ignore the order each listing returns.
            static List<string> Names(List<Enfant> list) => list.Select(x => x.Prenom).OrderBy(x => x).ToList();

            // Présent being active shows that the exit day still counts; Futur, starting the next
            // day, appears only in the list that includes future children.
            Assert.Equal(new[] { "Présent" }, Names(Enfant.ListEnfantsActifs(context, Date)));
            Assert.Equal(new[] { "Futur", "Présent" }, Names(Enfant.ListEnfantsActifsAndFutures(context, Date)));
            Assert.Equal(new[] { "Passé" }, Names(Enfant.ListEnfantsInactifs(context, Date)));
            // The sorted lists order by each child's group; these children have none.
            Assert.Equal(new[] { "Futur", "Passé", "Présent" }, Names(Enfant.ListEnfants(context, true)));
            Assert.Equal(new[] { "Présent" }, Names(Enfant.ListEnfantsActifs(context, Date, Date, true)));
            // Passé left on 14 June, inside the period from 1 June to the reference day, so the
            // yearly report still lists that child, while Futur, who starts after the period, is
            // left out.
            Assert.Equal(new[] { "Passé", "Présent" }, Names(Enfant.ListReportAnnuelEnfantsActifs(context, new DateTime(2026, 6, 1), Date, true)));
            // With only the reference day given, this report still lists Passé, who left the day
            // before, and leaves out Futur.
            Assert.Equal(new[] { "Passé", "Présent" }, Names(Enfant.ListEnfantsReportActifs(context, Date, true)));
        }

        [Fact]
        public void ReducedPriceNeedsAFlagAndADateInsideThePeriod()
        {
            // No reduction flag is set, so even a day inside the period gives no reduced price.
            Enfant enfant = new Enfant { DateDebutReduit = new DateTime(2026, 3, 1), DateFinReduit = new DateTime(2026, 3, 31) };
            Assert.False(enfant.PrixReduit(new DateTime(2026, 3, 15)));

            enfant.SecondEnfant = true;
            // With SecondEnfant set, both bounds of the period count: 1 and 31 March give true, 28
            // February and 1 April give false.
            Assert.True(enfant.PrixReduit(new DateTime(2026, 3, 1)));
            Assert.True(enfant.PrixReduit(new DateTime(2026, 3, 31)));
            Assert.False(enfant.PrixReduit(new DateTime(2026, 2, 28)));
            Assert.False(enfant.PrixReduit(new DateTime(2026, 4, 1)));

            // BigFamily alone gives a reduced price although this child has no reduction period
            // set, so that flag does not depend on DateDebutReduit and DateFinReduit.
            Enfant bigFamily = new Enfant { BigFamily = true };
            Assert.True(bigFamily.PrixReduit(new DateTime(2026, 3, 15)));
        }

        [Fact]
        public void VaccinationsAreReestimatedFromBirthAndOrderedByMonths()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2025, 9, 1), new DateTime(2027, 6, 30), "1", "1", "1", "1", "1");
            Vaccin entree = new Vaccin { Nom = "Visite d'entrée", NbreMois = 0, Actif = true };
            Vaccin ancien = new Vaccin { Nom = "Ancien", NbreMois = 1, Actif = false };
            context.Vaccins.AddRange(entree, ancien);
            context.SaveChanges();
            Vaccination Add(Vaccin vaccin, DateTime estimee, DateTime effectuee = default)
            {
                Vaccination v = new Vaccination { EnfantFk = emma.EnfantId, VaccinId = vaccin.VaccinId, DateEstimee = estimee, DateEffectivee = effectuee };
                context.Vaccinations.Add(v);
                return v;
            }
            // INF. 2 and ROTA 1 are not added here: Single requires exactly one vaccine of each
            // name to be in the new database already.
            Vaccination inf2 = Add(context.Vaccins.Single(x => x.Nom == "INF. 2"), new DateTime(2020, 1, 1));
            Vaccination rota1 = Add(context.Vaccins.Single(x => x.Nom == "ROTA 1"), new DateTime(2025, 3, 1), new DateTime(2025, 3, 20));
            Vaccination visite = Add(entree, new DateTime(2025, 9, 1));
            Add(ancien, new DateTime(2020, 1, 1));
            context.SaveChanges();

            // Expected: the inactive Ancien is left out, the rest come in order of NbreMois with
            // the entry visit at 0 months first, INF. 2's estimate of 2020 is moved to 15 April
            // 2025, and ROTA 1, already given, keeps its estimate.
            List<Vaccination> list = emma.ListVaccinations(context);

            Assert.Equal(new[] { visite, rota1, inf2 }, list);
            Assert.Equal(new DateTime(2025, 4, 15), inf2.DateEstimee);
            Assert.Equal(new DateTime(2025, 3, 1), rota1.DateEstimee);
            Assert.Equal(new DateTime(2025, 9, 1), visite.DateEstimee);
        }

        [Fact]
        public void VaccinationStatusAroundTheThirtyDayBound()
        {
            // A new Vaccination, with no effective date and not self-managed, counts as not
            // finished; either an effective date or IsSelfManaged makes it finished.
            Vaccination vaccination = new Vaccination();
            Assert.True(vaccination.IsNotFinished);
            Assert.False(vaccination.IsFinished);
            Assert.True(new Vaccination { IsSelfManaged = true }.IsFinished);
            Assert.True(new Vaccination { DateEffectivee = DateTime.Today }.IsFinished);
            Assert.False(new Vaccination { DateEffectivee = DateTime.Today }.IsNotFinished);

            // Late(n) builds a vaccination estimated n days ago: an estimate for the next day
            // gives -1, today up to 30 days ago gives 1, and 31 days ago gives 0, so day 30 is the
            // last one that gives 1.
            int Late(int days) => new Vaccination { DateEstimee = DateTime.Today.AddDays(-days) }.IsNotFinishedAndLate();
            Assert.Equal(-1, Late(-1));
            Assert.Equal(1, Late(0));
            Assert.Equal(1, Late(30));
            Assert.Equal(0, Late(31));
        }

        [Fact]
        public void GroupsAreListedByTheirStartAndEndDates()
        {
            using SQLiteDatabaseContext context = Create();
            // Ouvert and A venir leave DateFin at its default, yet Ouvert counts as active, so a
            // missing end date means an open-ended group; Fini ended the day before the reference
            // day.
            context.GroupeItems.AddRange(
                new GroupeItem { Nom = "Ouvert", SousGroupeFk = 1, DateDebut = new DateTime(2025, 9, 1) },
                new GroupeItem { Nom = "A venir", SousGroupeFk = 3, DateDebut = new DateTime(2026, 9, 1) },
                new GroupeItem { Nom = "En cours", SousGroupeFk = 2, DateDebut = new DateTime(2025, 9, 1), DateFin = new DateTime(2026, 6, 30) },
                new GroupeItem { Nom = "Fini", SousGroupeFk = 4, DateDebut = new DateTime(2024, 9, 1), DateFin = new DateTime(2026, 6, 14) });
            context.SaveChanges();

            // These lists are compared in sequence, so the expected order is part of the test; it
            // follows neither insertion order nor ascending SousGroupeFk.
            Assert.Equal(new[] { "En cours", "Ouvert" }, GroupeItem.ListGroupeItemsActifs(context, Date).Select(x => x.Nom));
            Assert.Equal(new[] { "A venir", "En cours", "Ouvert" }, GroupeItem.ListGroupeItemsActifsAndFutures(context, Date).Select(x => x.Nom));
            Assert.Equal(new[] { "Fini" }, GroupeItem.ListGroupeItemsInactifs(context, Date).Select(x => x.Nom));
        }
    }
}
