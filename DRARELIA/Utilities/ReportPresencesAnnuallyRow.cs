/*
 * Builds one row of an annual presence report, either for one child or, when no child is given,
 * for every presence in the list or year. Each constructor looks up six presence types by their
 * abbreviation, counts the presences per calendar month into a JC column and a Demi column, sums
 * those into yearly totals, and counts absences across the whole year, split in two by
 * Presence.IsJC. The constructor that takes a list and prices also turns the totals into amounts.
 * The other one queries the context itself and leaves the amounts at zero. ToArray then flattens
 * the row into a fixed column order.
 */
using DRARELIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARELIA.Utilities
{
    /// <summary>
    /// Behaves as a value holder once constructed: every count and amount is computed in the
    /// constructor and stored in a settable property, so later edits to the presences are not
    /// reflected in the row.
    /// </summary>
    public class ReportPresencesAnnuallyRow
    {
        /// <summary>
        /// Kept for the type lookups and for the Presence.IsJC calls, which take the context as an
        /// argument.
        /// </summary>
        readonly SQLiteDatabaseContext DbContext;
        /// <summary>
        /// Each of these six types is found with First on its abbreviation, so constructing a row
        /// throws InvalidOperationException if any of the six abbreviations is missing from
        /// TypePresences.
        /// </summary>
        readonly TypePresence TypePresenceJC;
        readonly TypePresence TypePresenceDemi;
        readonly TypePresence TypePresenceAbs;
        readonly TypePresence TypePresenceMaladie;
        readonly TypePresence TypePresenceCM;
        readonly TypePresence TypePresenceFamiP;

        /// <summary>
        /// The first name, a space, the first letter of the last name and a dot, or an empty string
        /// when no child was given.
        /// </summary>
        public string NomEnfant { get; set; }
        public bool HasMultiplePrices { get; set; }
        public int JanuaryJC { get; set; }
        public int JanuaryDemi { get; set; }
        public int FebruaryJC { get; set; }
        public int FebruaryDemi { get; set; }
        public int MarchJC { get; set; }
        public int MarchDemi { get; set; }
        public int AprilJC { get; set; }
        public int AprilDemi { get; set; }
        public int MayJC { get; set; }
        public int MayDemi { get; set; }
        public int JuneJC { get; set; }
        public int JuneDemi { get; set; }
        public int JulyJC { get; set; }
        public int JulyDemi { get; set; }
        public int AugustusJC { get; set; }
        public int AugustusDemi { get; set; }
        public int SeptemberJC { get; set; }
        public int SeptemberDemi { get; set; }
        public int OctoberJC { get; set; }
        public int OctoberDemi { get; set; }
        public int NovemberJC { get; set; }
        public int NovemberDemi { get; set; }
        public int DecemberJC { get; set; }
        public int DecemberDemi { get; set; }

        /// <summary>
        /// Sums of the twelve monthly columns, so TotalDemi includes the "FP" presences as well as
        /// the "0,5" ones.
        /// </summary>
        public int TotalJC { get; set; }
        public int TotalDemi { get; set; }

        /// <summary>
        /// The amounts are unit prices, and the TotalAmount values are counts multiplied by those
        /// prices; only the list-based constructor sets them.
        /// </summary>
        public double AmountJC { get; set; }
        public double TotalAmountJC { get; set; }
        public double AmountDemi { get; set; }
        public double TotalAmountDemi { get; set; }
        public double TotalAmount { get; set; }

        /// <summary>
        /// Yearly counts of presences typed "CM" or "M", split by whether Presence.IsJC returns
        /// true.
        /// </summary>
        public int TotalAbsencesJustJC { get; set; }
        public int TotalAbsencesJustDemi { get; set; }

        /// <summary>
        /// Yearly counts of presences typed "AI", split the same way as the counts above.
        /// </summary>
        public int TotalAbsencesInjJC { get; set; }
        public int TotalAbsencesInjDemi { get; set; }

        /// <summary>
        /// Leaves every count and amount at zero, NomEnfant null and the type fields unset.
        /// </summary>
        public ReportPresencesAnnuallyRow() { }

        /// <summary>
        /// Returns 38 values in a fixed column order, so any consumer that reads them by position
        /// must be changed together with this list.
        /// </summary>
        public object[] ToArray()
        {
            // The layout is the name, then 24 month values alternating JC and Demi from January to
            // December, then three groups separated by empty strings: JC total, price and amount;
            // Demi total, price and amount; and the absences, with the AI counts placed before the
            // CM/M counts.
            return new object[]{
                NomEnfant,
                JanuaryJC,
                JanuaryDemi,
                FebruaryJC,
                FebruaryDemi,
                MarchJC,
                MarchDemi,
                AprilJC,
                AprilDemi,
                MayJC,
                MayDemi,
                JuneJC,
                JuneDemi,
                JulyJC,
                JulyDemi,
                AugustusJC,
                AugustusDemi,
                SeptemberJC,
                SeptemberDemi,
                OctoberJC,
                OctoberDemi,
                NovemberJC,
                NovemberDemi,
                DecemberJC,
                DecemberDemi,
                "",
                TotalJC,
                AmountJC,
                TotalAmountJC,
                "",
                TotalDemi,
                AmountDemi,
                TotalAmountDemi,
                "",
                TotalAbsencesInjJC,
                TotalAbsencesInjDemi,
                TotalAbsencesJustJC,
                TotalAbsencesJustDemi
            };
        }

        /// <summary>
        /// The caller supplies the presences, so this constructor does no year filtering: each
        /// presence is placed by Jour.Month alone. Presences from two different years in the same
        /// month would add up in one column. A null list throws on the first Count.
        /// </summary>
        public ReportPresencesAnnuallyRow(SQLiteDatabaseContext context, Enfant enfant, List<Presence> listPresences, double valueJC, double valueDemi, bool hasPrices = false)
        {
            // The prices are stored before the counts are taken, so that the amount calculation at
            // the end can read them from the properties.
            AmountJC = valueJC;
            AmountDemi = valueDemi;

            DbContext = context;
            HasMultiplePrices = hasPrices;
            // The lookups compare Abbreviation with string.Equals, which is case-sensitive and
            // ordinal. The Demi abbreviation is written with a comma, "0,5", and must match the
            // stored text exactly.
            TypePresenceJC = DbContext.TypePresences.First(x => x.Abbreviation.Equals("1"));
            TypePresenceDemi = DbContext.TypePresences.First(x => x.Abbreviation.Equals("0,5"));
            TypePresenceAbs = DbContext.TypePresences.First(x => x.Abbreviation.Equals("AI"));
            TypePresenceCM = DbContext.TypePresences.First(x => x.Abbreviation.Equals("CM"));
            TypePresenceMaladie = DbContext.TypePresences.First(x => x.Abbreviation.Equals("M"));
            TypePresenceFamiP = DbContext.TypePresences.First(x => x.Abbreviation.Equals("FP"));
            // With no child, the row carries an empty name; the counts still cover whatever the
            // list holds.
            if (enfant != null)
            {
                // For example, Prenom "Anna" and Nom "Berg" give "Anna B.". An empty Nom makes
                // Substring throw ArgumentOutOfRangeException, and a null Nom throws
                // NullReferenceException.
                NomEnfant = enfant.Prenom + " " + enfant.Nom.Substring(0, 1) + ".";
            }
            else
            {
                NomEnfant = "";
            }

            // Each month gets its own pass over the list, comparing TypePresenceId with the ids
            // looked up above. Presences of any other type, such as absences, fall into no monthly
            // column.
            JanuaryJC = listPresences.Count(x => x.Jour.Month == 1 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            // The Demi columns count both the "0,5" type and the "FP" type. For example, a March
            // with two "0,5" days and one "FP" day gives MarchDemi = 3.
            JanuaryDemi = listPresences.Count(x => x.Jour.Month == 1 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            FebruaryJC = listPresences.Count(x => x.Jour.Month == 2 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            FebruaryDemi = listPresences.Count(x => x.Jour.Month == 2 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            MarchJC = listPresences.Count(x => x.Jour.Month == 3 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            MarchDemi = listPresences.Count(x => x.Jour.Month == 3 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            AprilJC = listPresences.Count(x => x.Jour.Month == 4 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            AprilDemi = listPresences.Count(x => x.Jour.Month == 4 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            MayJC = listPresences.Count(x => x.Jour.Month == 5 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            MayDemi = listPresences.Count(x => x.Jour.Month == 5 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            JuneJC = listPresences.Count(x => x.Jour.Month == 6 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            JuneDemi = listPresences.Count(x => x.Jour.Month == 6 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            JulyJC = listPresences.Count(x => x.Jour.Month == 7 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            JulyDemi = listPresences.Count(x => x.Jour.Month == 7 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            AugustusJC = listPresences.Count(x => x.Jour.Month == 8 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            AugustusDemi = listPresences.Count(x => x.Jour.Month == 8 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            SeptemberJC = listPresences.Count(x => x.Jour.Month == 9 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            SeptemberDemi = listPresences.Count(x => x.Jour.Month == 9 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            OctoberJC = listPresences.Count(x => x.Jour.Month == 10 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            OctoberDemi = listPresences.Count(x => x.Jour.Month == 10 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            NovemberJC = listPresences.Count(x => x.Jour.Month == 11 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            NovemberDemi = listPresences.Count(x => x.Jour.Month == 11 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            DecemberJC = listPresences.Count(x => x.Jour.Month == 12 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            DecemberDemi = listPresences.Count(x => x.Jour.Month == 12 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));

            // Because every monthly count is limited to one month, each matching presence is
            // counted once in these totals.
            TotalJC = JanuaryJC + FebruaryJC + MarchJC + AprilJC + MayJC + JuneJC + JulyJC + AugustusJC + SeptemberJC + OctoberJC + NovemberJC + DecemberJC;
            TotalDemi = JanuaryDemi + FebruaryDemi + MarchDemi + AprilDemi + MayDemi + JuneDemi + JulyDemi + AugustusDemi + SeptemberDemi + OctoberDemi + NovemberDemi + DecemberDemi;

            // The count spans the whole list regardless of month. The && short-circuits, so IsJC
            // is only called for presences already of type "CM" or "M". Each such presence lands
            // in exactly one of the Just JC or Just Demi counts.
            TotalAbsencesJustJC = listPresences.Count(x => (x.TypePresenceId == TypePresenceCM.TypePresenceId ||
                                                    x.TypePresenceId == TypePresenceMaladie.TypePresenceId) && x.IsJC(DbContext));
            TotalAbsencesJustDemi = listPresences.Count(x => (x.TypePresenceId == TypePresenceCM.TypePresenceId ||
                                                        x.TypePresenceId == TypePresenceMaladie.TypePresenceId) && !x.IsJC(DbContext));
            // Same split as above for type "AI". A presence counted here never appears in a
            // monthly column.
            TotalAbsencesInjJC = listPresences.Count(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId && x.IsJC(DbContext));
            TotalAbsencesInjDemi = listPresences.Count(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId && !x.IsJC(DbContext));

            // Each product is rounded to two decimals with Math.Round's default midpoint-to-even
            // rule. For example, 10 JC at 12.5 gives 125, and 3 Demi at 7.333 gives 21.999, which
            // becomes 22.
            TotalAmountJC = Math.Round(TotalJC * AmountJC, 2);
            TotalAmountDemi = Math.Round(TotalDemi * AmountDemi, 2);
            // Adds the two already-rounded totals, so in the example above TotalAmount is 147.
            TotalAmount = TotalAmountDemi + TotalAmountJC;
        }

        /// <summary>
        /// Loads the presences for the given calendar year from the context itself. AmountJC,
        /// AmountDemi, the three TotalAmount values and HasMultiplePrices all stay at their
        /// defaults of zero and false.
        /// </summary>
        public ReportPresencesAnnuallyRow(SQLiteDatabaseContext context, Enfant enfant, int year)
        {
            DbContext = context;
            // Needs the same six abbreviations to exist as the other constructor does, or First
            // throws.
            TypePresenceJC = DbContext.TypePresences.First(x => x.Abbreviation.Equals("1"));
            TypePresenceDemi = DbContext.TypePresences.First(x => x.Abbreviation.Equals("0,5"));
            TypePresenceAbs = DbContext.TypePresences.First(x => x.Abbreviation.Equals("AI"));
            TypePresenceCM = DbContext.TypePresences.First(x => x.Abbreviation.Equals("CM"));
            TypePresenceMaladie = DbContext.TypePresences.First(x => x.Abbreviation.Equals("M"));
            TypePresenceFamiP = DbContext.TypePresences.First(x => x.Abbreviation.Equals("FP"));
            // Filled by one of the two queries below, and then counted exactly as in the
            // list-based constructor.
            List<Presence> listPresences;

            if (enfant != null)
            {
                // Limits the presences to this child's EnfantFk and to Jour.Year equal to year.
                // The ordering by Jour does not change any of the counts.
                listPresences = DbContext.Presences.Where(x => x.EnfantFk == enfant.EnfantId && x.Jour.Year == year).OrderBy(x => x.Jour).ToList();
                NomEnfant = enfant.Prenom + " " + enfant.Nom.Substring(0, 1) + ".";
            }
            else
            {
                // Without a child, every child's presences for the year are aggregated into one
                // unnamed row.
                listPresences = DbContext.Presences.Where(x => x.Jour.Year == year).OrderBy(x => x.Jour).ToList();
                NomEnfant = "";
            }

            // Since the query already limits the rows to one year, here each month column holds
            // only that year's presences.
            JanuaryJC = listPresences.Count(x => x.Jour.Month == 1 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            JanuaryDemi = listPresences.Count(x => x.Jour.Month == 1 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            FebruaryJC = listPresences.Count(x => x.Jour.Month == 2 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            FebruaryDemi = listPresences.Count(x => x.Jour.Month == 2 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            MarchJC = listPresences.Count(x => x.Jour.Month == 3 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            MarchDemi = listPresences.Count(x => x.Jour.Month == 3 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            AprilJC = listPresences.Count(x => x.Jour.Month == 4 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            AprilDemi = listPresences.Count(x => x.Jour.Month == 4 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            MayJC = listPresences.Count(x => x.Jour.Month == 5 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            MayDemi = listPresences.Count(x => x.Jour.Month == 5 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            JuneJC = listPresences.Count(x => x.Jour.Month == 6 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            JuneDemi = listPresences.Count(x => x.Jour.Month == 6 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            JulyJC = listPresences.Count(x => x.Jour.Month == 7 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            JulyDemi = listPresences.Count(x => x.Jour.Month == 7 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            AugustusJC = listPresences.Count(x => x.Jour.Month == 8 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            AugustusDemi = listPresences.Count(x => x.Jour.Month == 8 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            SeptemberJC = listPresences.Count(x => x.Jour.Month == 9 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            SeptemberDemi = listPresences.Count(x => x.Jour.Month == 9 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            OctoberJC = listPresences.Count(x => x.Jour.Month == 10 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            OctoberDemi = listPresences.Count(x => x.Jour.Month == 10 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            NovemberJC = listPresences.Count(x => x.Jour.Month == 11 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            NovemberDemi = listPresences.Count(x => x.Jour.Month == 11 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));
            DecemberJC = listPresences.Count(x => x.Jour.Month == 12 && x.TypePresenceId == TypePresenceJC.TypePresenceId);
            DecemberDemi = listPresences.Count(x => x.Jour.Month == 12 && (x.TypePresenceId == TypePresenceDemi.TypePresenceId || x.TypePresenceId == TypePresenceFamiP.TypePresenceId));

            // Yearly totals built the same way as in the list-based constructor; no prices are
            // applied to them here.
            TotalJC = JanuaryJC + FebruaryJC + MarchJC + AprilJC + MayJC + JuneJC + JulyJC + AugustusJC + SeptemberJC + OctoberJC + NovemberJC + DecemberJC;
            TotalDemi = JanuaryDemi + FebruaryDemi + MarchDemi + AprilDemi + MayDemi + JuneDemi + JulyDemi + AugustusDemi + SeptemberDemi + OctoberDemi + NovemberDemi + DecemberDemi;

            // Absences are counted over the whole year with the same IsJC split, so each CM or M
            // presence counts once.
            TotalAbsencesJustJC = listPresences.Count(x => (x.TypePresenceId == TypePresenceCM.TypePresenceId ||
                                                    x.TypePresenceId == TypePresenceMaladie.TypePresenceId) && x.IsJC(DbContext));
            TotalAbsencesJustDemi = listPresences.Count(x => (x.TypePresenceId == TypePresenceCM.TypePresenceId ||
                                                        x.TypePresenceId == TypePresenceMaladie.TypePresenceId) && !x.IsJC(DbContext));
            // "AI" presences are split the same way. Each IsJC call gets the same context that
            // loaded the presences.
            TotalAbsencesInjJC = listPresences.Count(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId && x.IsJC(DbContext));
            TotalAbsencesInjDemi = listPresences.Count(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId && !x.IsJC(DbContext));
        }
    }
}
