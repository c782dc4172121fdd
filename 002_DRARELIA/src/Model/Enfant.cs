/*
 * Holds one child's record: identity, address, entry and exit dates, two prices, discount flags
 * and integer keys to group, subgroup, parents, schedule and doctor. DateTime.MinValue in
 * DateSortie means no exit date, both in Actif and in the ListEnfantsActifs queries. Presences are
 * written, and child lists read, through the SQLiteDatabaseContext passed in; the list queries
 * return an empty list when it is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DRARELIA.Model
{
    public class Enfant
    {
        public int EnfantId { get; set; }

        public int NumOrdre { get; set; }

        public string Nom { get; set; }

        public string Prenom { get; set; }

        public DateTime DateDeNaissance { get; set; }

        public string NumNational { get; set; }

        public string Adresse { get; set; }

        public string CodePostal { get; set; }

        public string Localite { get; set; }

        public string Note { get; set; }

        public DateTime DateEntree { get; set; }

        public DateTime DateSortie { get; set; }

        public double Prix1 { get; set; }

        public double Prix2 { get; set; }

        public bool Vaccination { get; set; }

        public bool SecondEnfant { get; set; }

        public bool BigFamily { get; set; }
        
        public int GroupeFk { get; set; }

        public int SousGroupeFk { get; set; }

        public int ParentsFk { get; set; }

        public int HoraireFk { get; set; }

        public int MedecinFk { get; set; }

        /// <summary>
        /// Active when no exit date is set or the exit date is strictly after today, so a child
        /// leaving today counts as inactive here.
        /// </summary>
        public bool Actif() => DateSortie == DateTime.MinValue || DateSortie > DateTime.Today;

        /// <summary>
        /// Either flag alone is enough for the reduced price; GetPrixReduit renders the result as
        /// Oui or Non.
        /// </summary>
        public bool PrixReduit() => SecondEnfant || BigFamily;

        public void CreatePresence(SQLiteDatabaseContext context, DateTime dateToCreate)
        {
            // A new row always starts with price 0.0 and type id 3, and Jour takes the caller's
            // date with its time part unchanged.
            Presence presence = new Presence
            {
                Jour = dateToCreate,
                Prix = 0.0,
                EnfantFk = this.EnfantId,
                TypePresenceId = 3
            };
            context.AddPresence(presence);
        }

        public void UpdatePresence(SQLiteDatabaseContext context, DateTime dateToCreate, Presence presence)
        {
            // Overwrites every field except PresenceId on the given instance, so an existing row
            // ends up with the same values CreatePresence gives a new one.
            presence.Jour = dateToCreate;
            presence.Prix = 0.0;
            presence.EnfantFk = this.EnfantId;
            presence.TypePresenceId = 3;
            context.UpdatePresence(presence);
        }

        //////////////////////////////////////////////////////////
        // Some querry optimizations
        //
        //////////////////////////////////////////////////////////
        public List<Vaccination> ListVaccinations(SQLiteDatabaseContext Context)
        {
            List<Vaccination> vaccinations = new List<Vaccination>();
            if (Context == null) return vaccinations;
            // The query has no filter on this child, so every row of Context.Vaccinations is
            // returned.
            IQueryable<Vaccination> query = from v in Context.Vaccinations
                                            select v;
            vaccinations = query.ToList();
            return vaccinations;
        }

        public static List<Enfant> ListEnfantsActifs(SQLiteDatabaseContext context, DateTime DateStop)
        {
            List<Enfant> enfants = new List<Enfant>();
            if (context == null) return enfants;
            // Keeps children who entered by DateStop and have not left before today: with today as
            // day 10, a child who left on day 9 is dropped, while one leaving on day 10 stays.
            IQueryable<Enfant> query = from e in context.Enfants
                                       where e.DateEntree <= DateStop && (e.DateSortie >= DateTime.Today || e.DateSortie == DateTime.MinValue)
                                       select e;
            enfants = query.ToList();
            return enfants;
        }

        public static List<Enfant> ListEnfantsActifs(SQLiteDatabaseContext context, DateTime DateStart, DateTime DateStop)
        {
            List<Enfant> enfants = new List<Enfant>();
            if (context == null) return enfants;
            // Overlap test between the stay and the range, both ends inclusive: entry on day 1 and
            // exit on day 10 match a range from day 5 to day 20, and a MinValue exit leaves the
            // stay open-ended.
            IQueryable<Enfant> query = from e in context.Enfants
                                        where e.DateEntree <= DateStop && (e.DateSortie >= DateStart || e.DateSortie == DateTime.MinValue)
                                        select e;
            enfants = query.ToList();
            return enfants;
        }

        //////////////////////////////////////////////////////////
        // Some querry utilities
        // 
        //////////////////////////////////////////////////////////
        public string GetVaccination()
        {
            return Vaccination ? $"{"Oui"}" : $"{"Non"}";
        }

        public string GetPrixReduit()
        {
            return PrixReduit() ? $"{"Oui"}" : $"{"Non"}";
        }
    }
}
