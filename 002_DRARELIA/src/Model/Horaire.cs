/*
 * Holds a weekly schedule as five presence-type keys, Monday to Friday, plus an IsVariable flag;
 * TypePresenceIdForDay picks the key for a given weekday.
 */
using System;

namespace DRARELIA.Model
{
    public class Horaire
    {
        public int HoraireId { get; set; }

        public bool IsVariable { get; set; }

        public int Presence1Fk { get; set; }

        public int Presence2Fk { get; set; }

        public int Presence3Fk { get; set; }

        public int Presence4Fk { get; set; }

        public int Presence5Fk { get; set; }

        public int TypePresenceIdForDay(DayOfWeek dow)
        {
            switch (dow)
            {
                case DayOfWeek.Monday: return Presence1Fk;
                case DayOfWeek.Tuesday: return Presence2Fk;
                case DayOfWeek.Wednesday: return Presence3Fk;
                case DayOfWeek.Thursday: return Presence4Fk;
                case DayOfWeek.Friday: return Presence5Fk;
                // Saturday and Sunday return -1 instead of a stored key.
                default: return -1;
            }
        }
    }
}
