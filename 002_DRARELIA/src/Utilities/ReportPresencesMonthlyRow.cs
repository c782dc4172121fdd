/*
 * Carries one child's line of a monthly presence report: a display name, one text value for each
 * day of the month from 1 to 31, then counts and amounts for full and half days and a grand total.
 * It holds data only, and whoever builds the row fills every value.
 */
using DRARELIA.Model;

namespace DRARELIA.Utilities
{
    public class ReportPresencesMonthlyRow
    {
		/// <summary>
		/// A public field rather than a property, so property-based tooling such as WPF data
		/// binding does not see it.
		/// </summary>
		public SQLiteDatabaseContext DbContext;

		public string NomEnfant { get; set; }
		
		/// <summary>
		/// Day properties are numbered by day of month, and a string lets each cell show any label
		/// rather than only a number.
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

		public string PresenceDay11{ get; set; }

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

		public int TotalJC { get; set; }

		public int TotalFami { get; set; }

		public double AmountJC { get; set; }

		public double TotalAmountJC { get; set; }

		public int TotalDemi { get; set; }

		public double AmountDemi { get; set; }

		public double TotalAmountDemi { get; set; }

		public double TotalAmount { get; set; }
    }
}
