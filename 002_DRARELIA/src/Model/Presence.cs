/*
 * Stores one attended day for a child: date, price, child key and type key, with TypePresence
 * attached on demand. UpdatePrix reprices from the child's price, and ListPresencesEnfant loads a
 * child's days in date order with their types attached. AllTypes is NotMapped, so Entity Framework
 * neither stores nor loads it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace DRARELIA.Model
{
    public class Presence
    {
        public int PresenceId { get; set; }

        public DateTime Jour { get; set; }

        public double Prix { get; set; }

        public int EnfantFk { get; set; }

        public int TypePresenceId { get; set; }

        public TypePresence TypePresence { get; set; }

        [NotMapped]
        public List<TypePresence> AllTypes { get; set; }  

        public void UpdatePrix(SQLiteDatabaseContext Context, TypePresence Type)
        {

            // Full-day types (Jour_type 1) take the child's whole price and any other type takes
            // half, so a price of 20 gives 20 or 10.
            if (Type.Jour_type == 1)
                this.Prix = Utilities.CalculatePriceForEnfant(Context.Enfants.Where(e => e.EnfantId == EnfantFk).FirstOrDefault());
            else
                this.Prix = Utilities.CalculatePriceForEnfant(Context.Enfants.Where(e => e.EnfantId == EnfantFk).FirstOrDefault()) / 2;
            this.TypePresenceId = Type.TypePresenceId; 
        }

        public bool IsJC(SQLiteDatabaseContext Context)
        {
            // An id that matches no type counts as not a full day.
            TypePresence type = Context.TypePresences.Where(tp => tp.TypePresenceId == TypePresenceId).FirstOrDefault();
            if (type != null && type.Jour_type == 1)
                return true;
            return false;
        }

        public static List<Presence> ListPresencesEnfant(SQLiteDatabaseContext Context, int EnfantId, DateTime DateStart, DateTime DateStop)
        {
            List<Presence> presences = new List<Presence>();
            if (Context == null) return presences;
            // Both bounds are inclusive and compared with the time of day.
            IQueryable<Presence> query = from p in Context.Presences
                                         where p.EnfantFk == EnfantId && p.Jour >= DateStart && p.Jour <= DateStop
                                         orderby p.Jour
                                         select p;
            presences = query.ToList();
            foreach (Presence p in presences)
            {
                if (p.Jour.Date < DateStart.Date || p.Jour.Date > DateStop.Date) continue;
                // Single throws when no type, or more than one, has this id; the counts workbook
                // later reads TypePresence.Jour_type and Visible from it.
                p.TypePresence = Context.TypePresences.Where(tp => tp.TypePresenceId == p.TypePresenceId).Single();
            }
            return presences;
        }
    }
}
