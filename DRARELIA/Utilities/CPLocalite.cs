/*
 * Holds one postal code paired with its locality name, both settable after construction.
 */
namespace DRARELIA.Utilities
{
    public class CPLocalite
    {
        public string CodePostal { get; set; }
        public string Localite { get; set; }

        public CPLocalite(string code, string city)
        {
            CodePostal = code;
            Localite = city;
        }
    }
}
