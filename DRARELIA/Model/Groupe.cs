/*
 * Supplies the group records that must always exist, built as unsaved objects.
 */
using System.Collections.Generic;

namespace DRARELIA.Model
{
    public class Groupe
    {
        public int GroupeId { get; set; }
        public string Nom { get; set; }

        public Groupe()
        {
        }

        /// <summary>
        /// Returns two new Groupe objects named NID and COLLINE, with GroupeId left at 0.
        /// </summary>
        public static List<Groupe> Mandatories()
        {
            List<Groupe> lstGroupeBase = new List<Groupe>();
            Groupe nid = new Groupe();
            nid.Nom = "NID";
            lstGroupeBase.Add(nid);

            Groupe colline = new Groupe();
            colline.Nom = "COLLINE";
            lstGroupeBase.Add(colline);

            return lstGroupeBase;
        }
    }
}
