/*
 * Describes one report row: a child's name followed by up to twenty date cells, all held as plain
 * strings.
 */
namespace DRARELIA.Utilities
{
    public class ReportMedicalRow
    {

        public string NomEnfant { get; set; }
        /// <summary>
        /// Dates are strings, so any date formatting is done by whoever fills the row; unused cells
        /// stay null.
        /// </summary>
        public string Date1 { get; set; }
        public string Date2 { get; set; }
        public string Date3 { get; set; }
        public string Date4 { get; set; }
        public string Date5 { get; set; }
        public string Date6 { get; set; }
        public string Date7 { get; set; }
        public string Date8 { get; set; }
        public string Date9 { get; set; }
        public string Date10 { get; set; }
        public string Date11 { get; set; }
        public string Date12 { get; set; }
        public string Date13 { get; set; }
        public string Date14 { get; set; }
        public string Date15 { get; set; }
        public string Date16 { get; set; }
        public string Date17 { get; set; }
        public string Date18 { get; set; }
        public string Date19 { get; set; }
        public string Date20 { get; set; }
    }
}
