/*
 * Describes one child's row in a yearly report, with a JC count and a Demi count for each month,
 * then yearly totals and absence totals in the same split.
 */
namespace DRARELIA.Utilities
{
    public class ReportPresencesAnnuallyRow
    {
        public string NomEnfant { get; set; }

        /// <summary>
        /// Counts are ints, so a month never set reads as 0.
        /// </summary>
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
        /// Totals are plain settable values, not computed from the monthly counts, so setting
        /// JanuaryJC to 3 leaves TotalJC unchanged.
        /// </summary>
        public int TotalJC { get; set; }
        public int TotalDemi { get; set; }
        public int TotalAbsencesJustJC { get; set; }
        public int TotalAbsencesJustDemi { get; set; }
        public int TotalAbsencesInjJC { get; set; }
        public int TotalAbsencesInjDemi { get; set; }
    }

}
