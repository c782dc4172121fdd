/*
 * Stores the name, first name, phone and email of a father and of a mother under one ParentsId.
 */
namespace DRARELIA.Model
{
    public class Parents
    {
        public int ParentsId { get; set; }

        public string NomPere { get; set; }

        public string PrenomPere { get; set; }

        public string TelPere { get; set; }

        public string EmailPere { get; set; }

        public string NomMere { get; set; }

        public string PrenomMere { get; set; }

        public string TelMere { get; set; }

        public string EmailMere { get; set; }
    }
}
