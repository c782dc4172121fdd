/*
 * Stores a group's id and name; Mandatories returns two fixed groups with ids 1 and 2.
 */
using System.Collections.Generic;

namespace DRARELIA.Model
{
    public class Groupe
    {
        public int GroupeId { get; set; }

        public string Nom { get; set; }

        public static List<Groupe> Mandatories()
        {
            return new List<Groupe> { new Groupe { GroupeId = 1, Nom = "Maternelle" }, new Groupe { GroupeId = 2, Nom = "Primaire" } };
        }
    }
}
