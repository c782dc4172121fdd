using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;



namespace DRARELIA.Model
{
    public class SousGroupe
    {
        public SousGroupe() { }
        public int SousGroupeId { get; set; }
        public int GroupeFk { get; set; }

        public string Nom { get; set; }

        /// <summary>
        /// Needs seeded groups named "NID" and "COLLINE"; First throws if either is missing. Gives
        /// two subgroups for each.
        /// </summary>
        public static List<SousGroupe> Mandatories(List<Groupe> groupes)
        {
            List<SousGroupe> mandatories = new List<SousGroupe>();

            SousGroupe cajou = new SousGroupe();
            cajou.Nom = "NID 1";
            cajou.GroupeFk = groupes.First(x => x.Nom == "NID").GroupeId;
            mandatories.Add(cajou);
            SousGroupe framboise = new SousGroupe();
            framboise.Nom = "NID 2";
            framboise.GroupeFk = groupes.First(x => x.Nom == "NID").GroupeId;
            mandatories.Add(framboise);

            SousGroupe abricot = new SousGroupe();
            abricot.Nom = "COLLINE 1";
            abricot.GroupeFk = groupes.First(x => x.Nom == "COLLINE").GroupeId;
            mandatories.Add(abricot);
            SousGroupe citron = new SousGroupe();
            citron.Nom = "COLLINE 2";
            citron.GroupeFk = groupes.First(x => x.Nom == "COLLINE").GroupeId;
            mandatories.Add(citron);

            return mandatories;

        }
    }
}
