/*
 * Describes a vaccine with a name, a count of months, a remark and an active flag; Mandatories
 * supplies a fixed list of eleven entries with ids 1 to 11, all active.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace DRARELIA.Model
{
    public class Vaccin
    {
        public int VaccinId { get; set; }
        public string Nom { get; set; }
        /// <summary>
        /// Vaccination turns this into a window of NbreMois × 30 days; the value 2 gives 60 days
        /// and 12 gives 360.
        /// </summary>
        public int NbreMois { get; set; }
        public string Remarque { get; set; }
        public bool Actif { get; set; }
#pragma warning disable CA1822 // Marquer les membres comme étant static
        /// <summary>
        /// Builds a fresh list on every call without touching the database; the ids are set
        /// explicitly, so adding to it means picking an id not used by the others.
        /// </summary>
        public static List<Vaccin> Mandatories()
        {
            return new()
            {
                new Vaccin { VaccinId =1, Nom = "Coqueluche", NbreMois = 2, Actif = true},//2 mois
                new Vaccin { VaccinId =2, Nom = "Diphtérie", NbreMois = 2, Actif = true},//2 mois
                new Vaccin{ VaccinId =3,Nom = "Hépatite B", NbreMois = 2, Actif = true},//2 mois
                new Vaccin{ VaccinId =4,Nom = "Méningite C", NbreMois = 2, Remarque = "Facultatif", Actif = true},//2 mois
                new Vaccin{ VaccinId =5,Nom = "Pneumocoque", NbreMois = 2, Actif = true},//2 mois
                new Vaccin{ VaccinId =6,Nom = "Poliomyélite", NbreMois = 2, Actif = true},//2 mois
                new Vaccin{ VaccinId =7,Nom = "Rotavirus", NbreMois = 2, Remarque = "Facultatif", Actif = true},//2 mois
                new Vaccin{ VaccinId =8,Nom = "Rougeole", NbreMois = 12, Remarque = "Les oreillons et la rubéole", Actif = true},//12 mois
                new Vaccin{ VaccinId =9,Nom = "Oreillons", NbreMois = 12, Remarque = "Les rougeoles et la rubéole", Actif = true},//12 mois
                new Vaccin{ VaccinId =10,Nom = "Rubéole", NbreMois = 12, Remarque = "Les rougeoles et les oreillons", Actif = true},//12 mois
                new Vaccin{ VaccinId =11,Nom = "Tétanos", NbreMois = 2, Actif = true}//2 mois
            };
        }
#pragma warning restore CA1822 // Marquer les membres comme étant static
    }
}
