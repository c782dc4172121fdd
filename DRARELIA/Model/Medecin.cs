/*
 * Holds a doctor's contact details and the linked Enfant records, and supplies the seed rows
 * written when the doctor table is empty.
 */
using System.Collections.Generic;

namespace DRARELIA.Model
{
    public class Medecin
    {
        public Medecin() { }

        public int MedecinId { get; set; }
        public string Nom { get; set; }
        public string Tel { get; set; }
        public string Email { get; set; }


        public List<Enfant> Enfants { get; } = new List<Enfant>();

        public static List<Medecin> Mandatories()
        {
            List<Medecin> mandatories = new List<Medecin>();

            // The single seeded placeholder is named AUCUN and has empty strings for Email and
            // Tel.
            Medecin aucun = new Medecin();
            aucun.Nom = "AUCUN";
            aucun.Email = "";
            aucun.Tel = "";
            mandatories.Add(aucun);



            return mandatories;

        }
    }
}
