/*
 * Plain data record that keeps the father's and the mother's name, first name, phone, email and
 * national number side by side, with a boolean debiteur flag for each; it has no behaviour.
 */
namespace DRARELIA.Model
{
    public class Parents
    {
        public Parents() { }

        public int ParentsId { get; set; }
        public string NomPere { get; set; }
        public string PrenomPere { get; set; }
        public string TelPere { get; set; }
        public string EmailPere { get; set; }
        public string NomMere { get; set; }
        public string PrenomMere { get; set; }
        public string TelMere { get; set; }
        public string EmailMere { get; set; }

        public string nationalNumberPere { get; set; }
        public string nationalNumberMere { get; set; }

        public bool debiteurPere { get; set; }
        public bool debiteurMere { get; set; }
    }
}
