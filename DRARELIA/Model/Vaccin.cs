/*
 * Describes one entry of a vaccine and check-up schedule: its name, its NbreMois value, a
 * free-text remark and an active flag. Mandatories produces the default set of thirteen entries as
 * new in-memory objects. Each of them is marked active, and VaccinId is left at 0.
 */
using System.Collections.Generic;

namespace DRARELIA.Model
{
    public class Vaccin
    {
        public Vaccin()
        {

        }
        public int VaccinId { get; set; }
        public string Nom { get; set; }
        public int NbreMois { get; set; }
        public string Remarque { get; set; }
        /// <summary>
        /// Every entry seeded by Mandatories sets this flag to true.
        /// </summary>
        public bool Actif { get; set; }

        /// <summary>
        /// Entries are added in a fixed order that is not sorted by NbreMois. For example, ROTA 1
        /// at 2 comes after INF. 3 at 4, so a caller that needs chronological order has to sort on
        /// NbreMois itself.
        /// </summary>
        public static List<Vaccin> Mandatories()
        {
            var list = new List<Vaccin>();

            var v1 = new Vaccin();
            v1.Nom = "INF. 2";
            v1.Actif = true;
            v1.NbreMois = 3;
            v1.Remarque = "Diphtérie. Tétanos. Coqueluche. Poliomyélite. HépatiteB. Haemophilus influenzae b";
            list.Add(v1);

            var v2 = new Vaccin();
            v2.Nom = "INF. 3";
            v2.Actif = true;
            v2.NbreMois = 4;
            // INF. 2 and INF. 3 carry the same Remarque text, as do both ROTA doses, so Remarque
            // names the diseases covered rather than the dose.
            v2.Remarque = "Diphtérie. Tétanos. Coqueluche. Poliomyélite. HépatiteB. Haemophilus influenzae b";
            list.Add(v2);

            var v3 = new Vaccin();
            v3.Nom = "ROTA 1";
            v3.Actif = true;
            v3.NbreMois = 2;
            v3.Remarque = "Rotavirus (vaccin oral)";
            list.Add(v3);

            var v4 = new Vaccin();
            v4.Nom = "ROTA 2";
            v4.Actif = true;
            v4.NbreMois = 3;
            v4.Remarque = "Rotavirus (vaccin oral)";
            list.Add(v4);

            var v5 = new Vaccin();
            v5.Nom = "PNEUMO 1";
            v5.Actif = true;
            v5.NbreMois = 2;
            v5.Remarque = "Pneumocoque ";
            list.Add(v5);

            var v6 = new Vaccin();
            v6.Nom = "PNEUMO 2";
            v6.Actif = true;
            v6.NbreMois = 4;
            v6.Remarque = "Pneumocoque ";
            list.Add(v6);

            var v7 = new Vaccin();
            v7.Nom = "BILAN 9 MOIS";
            v7.Actif = true;
            v7.NbreMois = 9;
            v7.Remarque = "";
            list.Add(v7);

            var v8 = new Vaccin();
            v8.Nom = "R.R.O";
            v8.Actif = true;
            // R.R.O and RAPPEL PNEUMO both use 12, and RAPPEL INF and MENU both use 15, so
            // NbreMois alone does not single out an entry.
            v8.NbreMois = 12;
            v8.Remarque = "Rougeole - Rubéole - Oreillons";
            list.Add(v8);

            var v9 = new Vaccin();
            v9.Nom = "RAPPEL PNEUMO";
            v9.Actif = true;
            v9.NbreMois = 12;
            v9.Remarque = "Pneumocoque ";
            list.Add(v9);

            var v10 = new Vaccin();
            v10.Nom = "RAPPEL INF";
            v10.Actif = true;
            v10.NbreMois = 15;
            v10.Remarque = "";
            list.Add(v10);

            var v11 = new Vaccin();
            v11.Nom = "MENU";
            v11.Actif = true;
            v11.NbreMois = 15;
            v11.Remarque = "";
            list.Add(v11);

            var v12 = new Vaccin();
            v12.Nom = "BILAN 18 MOIS";
            v12.Actif = true;
            v12.NbreMois = 18;
            v12.Remarque = "";
            list.Add(v12);

            var v13 = new Vaccin();
            v13.Nom = "BILAN SORTIE";
            v13.Actif = true;
            v13.NbreMois = 30;
            v13.Remarque = "";
            list.Add(v13);

            return list;
        }
    }
}
