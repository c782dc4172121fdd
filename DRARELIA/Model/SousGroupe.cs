/*
 * Defines the subgroup entity, linked to its group by GroupeFk, and builds the four default
 * subgroups that database seeding adds after the groups are saved and have ids.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;



namespace DRARELIA.Model
{
    public class SousGroupe
    {
        public SousGroupe() { }
        public int SousGroupeId { get; set; }
        /// <summary>
        /// Holds the GroupeId of the owning group; GroupeItem rows point to a subgroup through
        /// their SousGroupeFk.
        /// </summary>
        public int GroupeFk { get; set; }

        public string Nom { get; set; }

        /// <summary>
        /// Needs seeded groups named "NID" and "COLLINE"; First throws if either is missing. Gives
        /// two subgroups for each.
        /// </summary>
        public static List<SousGroupe> Mandatories(List<Groupe> groupes)
        {
            List<SousGroupe> mandatories = new List<SousGroupe>();

            SousGroupe nid1 = new SousGroupe();
            nid1.Nom = "NID 1";
            // If two groups share a name, First takes the earlier one in list order.
            nid1.GroupeFk = groupes.First(x => x.Nom == "NID").GroupeId;
            mandatories.Add(nid1);
            SousGroupe nid2 = new SousGroupe();
            nid2.Nom = "NID 2";
            nid2.GroupeFk = groupes.First(x => x.Nom == "NID").GroupeId;
            mandatories.Add(nid2);

            SousGroupe colline1 = new SousGroupe();
            colline1.Nom = "COLLINE 1";
            colline1.GroupeFk = groupes.First(x => x.Nom == "COLLINE").GroupeId;
            mandatories.Add(colline1);
            SousGroupe colline2 = new SousGroupe();
            colline2.Nom = "COLLINE 2";
            colline2.GroupeFk = groupes.First(x => x.Nom == "COLLINE").GroupeId;
            mandatories.Add(colline2);

            // The new objects are not saved here, so SousGroupeId stays 0 until the caller adds
            // and saves them.
            return mandatories;

        }
    }
}
