/*
 * Stores a dated group with its name, referent, date span and subgroup key, and offers three
 * name-ordered lists of groups read from the context. Each filter compares DateDebut and DateFin
 * with today's date: groups running now through DateStop, those plus groups starting today or
 * later, or only the latter. A null context gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRARELIA.Model
{
    public class GroupeItem
    {
        public int GroupeItemId { get; set; }

        public string Nom { get; set; }

        public string Referente { get; set; }

        public DateTime DateDebut { get; set; }

        public DateTime DateFin { get; set; }

        public int SousGroupeFk { get; set; }

        //////////////////////////////////////////////////////////
        // Some querry optimizations
        // 
        //////////////////////////////////////////////////////////
        public static List<GroupeItem> ListGroupeItemsActifs(SQLiteDatabaseContext context, DateTime DateStop)
        {
            List<GroupeItem> groupes = new List<GroupeItem>();
            if (context == null) return groupes;
            // Started by today and still running on DateStop: a group spanning day 1 to day 30
            // with DateStop on day 20 qualifies from day 1 onward.
            IQueryable<GroupeItem> query = from g in context.GroupeItems
                                           where g.DateDebut <= DateTime.Today && g.DateFin >= DateStop
                                           orderby g.Nom
                                           select g;
            groupes = query.ToList();
            return groupes;
        }

        public static List<GroupeItem> ListGroupeItemsActifsAndFutures(SQLiteDatabaseContext context, DateTime DateStop)
        {
            List<GroupeItem> groupes = new List<GroupeItem>();
            if (context == null) return groupes;
            // A group starting exactly today satisfies both sides of the OR, yet it appears once
            // because this is a single filter.
            IQueryable<GroupeItem> query = from g in context.GroupeItems
                                           where (g.DateDebut <= DateTime.Today && g.DateFin >= DateStop) || g.DateDebut >= DateTime.Today
                                           orderby g.Nom
                                           select g;
            groupes = query.ToList();
            return groupes;
        }

        public static List<GroupeItem> ListGroupeItemsFutures(SQLiteDatabaseContext context, DateTime DateStop)
        {
            List<GroupeItem> groupes = new List<GroupeItem>();
            if (context == null) return groupes;
            // Keeps only groups whose start is today or later.
            IQueryable<GroupeItem> query = from g in context.GroupeItems
                                           where g.DateDebut >= DateTime.Today
                                           orderby g.Nom
                                           select g;
            groupes = query.ToList();
            return groupes;
        }
    }
}
