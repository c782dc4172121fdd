/*
 * Stores a named record tied to SousGroupeFk for a start-to-end date span, with three static
 * queries that sort these records against a cutoff date. A DateFin left at the default DateTime
 * marks an open-ended record. Each query loads its matches into a new list sorted by SousGroupeFk,
 * highest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;



namespace DRARELIA.Model
{
    public class GroupeItem
    {
        public GroupeItem() { }
        public int GroupeItemId { get; set; }

        public int SousGroupeFk { get; set; }
        public string Nom { get; set; }
        public string Referente { get; set; }

        public DateTime DateDebut { get; set; }
        public DateTime DateFin { get; set; }

        public static List<GroupeItem> ListGroupeItemsActifs(SQLiteDatabaseContext context, DateTime DateStop)
        {
            // Matches a record if it started by DateStop and has no end, or if it ends on or after
            // DateStop; the second clause ignores DateDebut, so a record running Feb 1 to Mar 1
            // matches for DateStop Jan 10.
            return new List<GroupeItem>((context.GroupeItems.Where(x => (((x.DateDebut <= DateStop) && (x.DateFin == new DateTime()))) || ((x.DateFin >= DateStop))).OrderByDescending(x => x.SousGroupeFk)));
        }
        public static List<GroupeItem> ListGroupeItemsActifsAndFutures(SQLiteDatabaseContext context, DateTime DateStop)
        {
            // Matches every open-ended record whatever its start, plus any record ending on or
            // after DateStop.
            return new List<GroupeItem>((context.GroupeItems.Where(x => ((x.DateFin == new DateTime())) || ((x.DateFin >= DateStop))).OrderByDescending(x => x.SousGroupeFk)));
        }
        public static List<GroupeItem> ListGroupeItemsInactifs(SQLiteDatabaseContext context, DateTime DateStop)
        {
            // Open-ended items keep DateFin at DateTime.MinValue, which is always earlier, so they
            // are left out here: they are active or upcoming.
            return new List<GroupeItem>(context.GroupeItems.Where(x => x.DateFin < DateStop && x.DateFin != new DateTime()).OrderByDescending(x => x.SousGroupeFk));
        }
    }
}
