/*
 * Exercises how a child's presences are built and priced. CreateMonth makes one Presence per
 * calendar day from the child's weekly schedule, enrolment dates and closures. The Presence update
 * methods then recompute type and price when closures change, when a type was set by hand, or when
 * fixed day prices are applied. Each test works on its own freshly seeded database from
 * TestDatabase.Create, so the child's prices are always 30 for a full day and 18 for a half day.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARELIA.Model;
using Xunit;
using static DRARELIA.Tests.TestDatabase;

namespace DRARELIA.Tests
{
    public class PresenceTests
    {
        /// <summary>
        /// Every test month is March 2026, which starts on a Sunday, so the 2nd is a Monday and the
        /// weekdays follow from there.
        /// </summary>
        private static readonly DateTime March = new DateTime(2026, 3, 1);

        [Fact]
        public void MonthFollowsTheScheduleTheClosureDaysAndTheEnrolment()
        {
            using SQLiteDatabaseContext context = Create();
            context.Conge.Add(new Conge { DateDebut = new DateTime(2026, 3, 13), DateFin = new DateTime(2026, 3, 16) });
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2026, 3, 4), new DateTime(2026, 3, 27), "1", "0,5", "1", "1", " ");

            List<Presence> month = CreateMonth(context, emma, March);

            // Every calendar day gets a row, weekends and days outside the enrolment included;
            // those rows carry the blank type and a price of 0.
            Assert.Equal(31, month.Count);
            void Day(int day, string abbreviation, double prix)
            {
                Presence p = month.Single(x => x.Jour.Day == day);
                Assert.Equal(abbreviation, Abbreviation(context, p));
                Assert.Equal(prix, p.Prix);
            }
            Day(2, " ", 0);    // Monday before the entry date
            Day(4, "1", 30);   // Wednesday, full day
            Day(10, "0,5", 18); // Tuesday, half day
            Day(6, " ", 0);    // Friday, blank in the schedule
            Day(7, " ", 0);    // Saturday
            Day(13, "CC", 0);  // Friday, closure
            Day(14, " ", 0);   // Saturday inside the closure
            Day(16, "CC", 0);  // Monday, closure
            Day(30, " ", 0);   // Monday after the exit date
        }

        [Fact]
        public void ClosureDaysTurnPresencesToCCAndBackToTheSchedule()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2026, 1, 5), new DateTime(2027, 6, 30), "1", "0,5", "1", "1", " ");
            List<Presence> month = CreateMonth(context, emma, March);
            Conge conge = new Conge { DateDebut = new DateTime(2026, 3, 9), DateFin = new DateTime(2026, 3, 10) };
            context.Conge.Add(conge);
            context.SaveChanges();
            // The closure covers Monday the 9th and Tuesday the 10th, so range holds two
            // presences: first the full day, then the half day.
            List<Presence> range = month.Where(x => x.Jour >= conge.DateDebut && x.Jour <= conge.DateFin).ToList();

            // Adding the closure does not change the existing presences by itself; each one is
            // recomputed through UpdatePresence.
            foreach (Presence p in range) emma.UpdatePresence(context, p.Jour, p);
            Assert.All(range, p => Assert.Equal(("CC", 0d), (Abbreviation(context, p), p.Prix)));

            context.Conge.Remove(conge);
            context.SaveChanges();
            // Once the closure is removed, the same call restores each day's type and price from
            // the schedule.
            foreach (Presence p in range) emma.UpdatePresence(context, p.Jour, p);
            Assert.Equal(("1", 30d), (Abbreviation(context, range[0]), range[0].Prix));
            Assert.Equal(("0,5", 18d), (Abbreviation(context, range[1]), range[1].Prix));
        }

        [Fact]
        public void PricesFollowTheTypeAndTheScheduledDay()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2026, 1, 5), new DateTime(2027, 6, 30), "1", "0,5", "1", "1", " ");
            DateTime monday = new DateTime(2026, 3, 2), tuesday = new DateTime(2026, 3, 3);
            // type, day, price from the child's prices (30 / 18), price from defined prices (40 / 25)
            var cases = new (string Type, DateTime Day, double Child, double Defined)[]
            {
                ("1", tuesday, 30, 40), ("0,5", monday, 18, 25), ("FP", monday, 18, 25),
                ("AI", monday, 21, 28), ("AI", tuesday, 12.6, 17.5), ("M", monday, 0, 0)
            };
            // The AI expectations are 70 % of the scheduled day's price: on Monday, a full day, 21
            // of 30 and 28 of 40; on Tuesday, a half day, 12.6 of 18 and 17.5 of 25. FP is priced
            // as a half day, and a type set to 1 keeps the full price even on a half-day Tuesday.
            foreach (var c in cases)
            {
                Presence p = new Presence { EnfantFk = emma.EnfantId, Jour = c.Day, TypePresenceId = TypeId(context, c.Type) };
                context.Presences.Add(p);
                p.UpdatePrix(context);
                Assert.Equal(c.Child, p.Prix, 2);
                // UpdateWithDefinedPrices uses the given 40 and 25 instead of the child's Prix1
                // and Prix2.
                p.UpdateWithDefinedPrices(context, 40, 25);
                Assert.Equal(c.Defined, p.Prix, 2);
            }
        }

        [Fact]
        public void TypeSetByHandIsKeptUnlessForced()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2026, 1, 5), new DateTime(2027, 6, 30), "1", "0,5", "1", "1", " ");
            Presence Make(string type, int day)
            {
                Presence p = new Presence { EnfantFk = emma.EnfantId, Jour = new DateTime(2026, 3, day), TypePresenceId = TypeId(context, type) };
                context.Presences.Add(p);
                return p;
            }
            // Monday the 2nd is a full day in the schedule and Tuesday the 3rd a half day.
            Presence maladie = Make("M", 2), demi = Make("0,5", 2), blank = Make(" ", 3);

            // Without the force flag, M is left as it is, while the 0,5 and blank types are
            // replaced by the schedule's type for that day.
            maladie.UpdateTypeAndPrix(context);
            demi.UpdateTypeAndPrix(context);
            blank.UpdateTypeAndPrix(context);
            Assert.Equal(("M", 0d), (Abbreviation(context, maladie), maladie.Prix));
            Assert.Equal(("1", 30d), (Abbreviation(context, demi), demi.Prix));
            Assert.Equal(("0,5", 18d), (Abbreviation(context, blank), blank.Prix));

            // With force set to true, the schedule wins over M too.
            maladie.UpdateTypeAndPrix(context, true);
            Assert.Equal(("1", 30d), (Abbreviation(context, maladie), maladie.Prix));
        }

        [Fact]
        public void PreviousPFPIsTheLastFullDayPriceBeforeTheDate()
        {
            using SQLiteDatabaseContext context = Create();
            Enfant emma = AddEnfant(context, "Emma", new DateTime(2026, 1, 5), new DateTime(2027, 6, 30), "1", "0,5", "1", "1", " ");
            void Add(int month, int day, string type, double prix) =>
                context.Presences.Add(new Presence { EnfantFk = emma.EnfantId, Jour = new DateTime(2026, month, day), TypePresenceId = TypeId(context, type), Prix = prix });
            Add(2, 2, "1", 25);
            Add(2, 18, "1", 28);
            Add(2, 24, "0,5", 15);
            Add(3, 2, "1", 30);
            context.SaveChanges();

            // Before March, the latest full day is 18 February at 28; the half day of the 24th and
            // the full day of 2 March are not taken.
            Assert.Equal(28, Presence.PreviousPFP(context, emma.EnfantId, March));
            // No full day lies before 1 February, which gives 0.
            Assert.Equal(0, Presence.PreviousPFP(context, emma.EnfantId, new DateTime(2026, 2, 1)));
        }
    }
}
