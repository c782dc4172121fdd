/*
 * Describes one weekly report row: child identity and birth date, Monday-to-Friday cells and a
 * note, all text.
 */
namespace DRARELIA.Utilities
{
    public class ReportPlanningRow
    {
        public string NomEnfant { get; set; }
        public string PrenomEnfant { get; set; }
        public string DateNaissance { get; set; }

        public string Lundi { get; set; }
        public string Mardi { get; set; }
        public string Mercredi { get; set; }
        public string Jeudi { get; set; }
        public string Vendredi { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// The four kind flags default to false and the class sets none itself.
        /// </summary>
        public bool IsTitleRow { get; set; }
        public bool IsTotalRow { get; set; }
        public bool IsContentRow { get; set; }
        public bool IsEmptyRow { get; set; }
    }
}
