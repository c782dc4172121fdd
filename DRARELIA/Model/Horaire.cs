/*
 * Describes a weekly schedule as five presence-type keys, one for each weekday from Monday to
 * Friday. It answers which type applies on a given day and how many weekdays use the full-day or
 * half-day type, comparing against the ids that the TypePresence helpers return for the given
 * context.
 */
using System;

namespace DRARELIA.Model
{
    public class Horaire
    {
        public Horaire(){}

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
                // Saturday and Sunday fall back to Monday's key, so callers get a type id for
                // every day of the week.
                default: return Presence1Fk;
            }
        }

        /// <summary>
        /// Counts the weekdays whose key equals the JC type id, so the result is 0 to 5; for
        /// example keys JC, JC, Demi, JC, Demi give 3.
        /// </summary>
        public int NumberOfJC(SQLiteDatabaseContext context)
        {
            TypePresence typeJC = TypePresence.TypePresenceJC(context);
            int NbJC = 0;

            if (Presence1Fk == typeJC.TypePresenceId) { NbJC++; }
            if (Presence2Fk == typeJC.TypePresenceId) { NbJC++; }
            if (Presence3Fk == typeJC.TypePresenceId) { NbJC++; }
            if (Presence4Fk == typeJC.TypePresenceId) { NbJC++; }
            if (Presence5Fk == typeJC.TypePresenceId) { NbJC++; }

            return NbJC;
        }
        /// <summary>
        /// Same count as NumberOfJC, but against the half-day type id.
        /// </summary>
        public int NumberOfDemi(SQLiteDatabaseContext context)
        {
            TypePresence typeDemi = TypePresence.TypePresenceDemi(context);
            int Nbdemi = 0;

            if (Presence1Fk == typeDemi.TypePresenceId) { Nbdemi++; }
            if (Presence2Fk == typeDemi.TypePresenceId) { Nbdemi++; }
            if (Presence3Fk == typeDemi.TypePresenceId) { Nbdemi++; }
            if (Presence4Fk == typeDemi.TypePresenceId) { Nbdemi++; }
            if (Presence5Fk == typeDemi.TypePresenceId) { Nbdemi++; }

            return Nbdemi;
        }
    }


}
