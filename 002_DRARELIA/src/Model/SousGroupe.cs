/*
 * Stores a subgroup tied to a group by GroupeFk; Mandatories builds the two fixed subgroups.
 */
using System.Collections.Generic;
using System.Linq;

namespace DRARELIA.Model
{
    public class SousGroupe
    {
        public int SousGroupeId { get; set; }

        public string Nom { get; set; }

        public int GroupeFk { get; set; }

        public static List<SousGroupe> Mandatories(List<Groupe> groupes)
        {
            // Each GroupeFk is found by exact name in groupes; when the name is absent,
            // FirstOrDefault returns null and reading GroupeId throws.
            return new List<SousGroupe> { 
                new SousGroupe { SousGroupeId = 1, 
                    Nom = "Maternelle", GroupeFk = groupes.Where(g => g.Nom == "Maternelle").FirstOrDefault().GroupeId },
                new SousGroupe { SousGroupeId = 2, 
                    Nom = "Primaire", GroupeFk = groupes.Where(g => g.Nom == "Primaire").FirstOrDefault().GroupeId }
            };
        }
    }
}
