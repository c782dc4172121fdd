/*
 * Stores one leave period as a start date and an end date.
 */
using System;

namespace DRARELIA.Model
{
    public class Conge
    {
        public int CongeId { get; set; }

        public DateTime DateDebut { get; set; }

        public DateTime DateFin { get; set; }
    }
}
