/*
 * Stores a doctor's name, phone and email; Mandatories returns the single fixed doctor with id 1.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DRARELIA.Model
{
    public class Medecin
    {
        public int MedecinId { get; set; }

        public string Nom { get; set; }

        public string Tel { get; set; }

        public string Email { get; set; }

        /// <summary>
        /// Get-only and never assigned in this class.
        /// </summary>
        public List<Enfant> Enfants { get; }

        public static List<Medecin> Mandatories()
        {
            return new List<Medecin> { new Medecin { MedecinId = 1, Nom = "DOCTEUR", Tel = "071 33 33 33", Email = "" } };
        }
    }
}
