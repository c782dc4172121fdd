/*
 * Records one child's attendance on one day, with its type and price, and derives that price from
 * the child's rates and weekly schedule. UpdateTypeAndPrix first resets the type from the schedule
 * for that weekday when the current type is full-day, half-day or null, or when forced, and then
 * calls UpdatePrix. Both price methods save the context right away. Static helpers list a child's
 * presences over a date range and find the most recent full-day price before a date.
 */
using Microsoft.EntityFrameworkCore;
using DRARELIA.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace DRARELIA.Model
{
    public class Presence
    {
        /// <summary>
        /// Opens its own context, disposed at once, and loads every presence type for each
        /// instance, including instances that EF materialises from queries.
        /// </summary>
        public Presence()
        {
            using (SQLiteDatabaseContext context = new SQLiteDatabaseContext())
                AllTypes = context.TypePresences.ToList();
        }
       



        public int PresenceId { get; set; }
        public DateTime Jour { get; set; }
        public double Prix { get; set; }

        public int EnfantFk { get; set; }
        public int TypePresenceId { get; set; }
        public TypePresence TypePresence { get; set; }


        /// <summary>
        /// Kept out of the table mapping; the constructor fills it on every instance.
        /// </summary>
        [NotMapped]
        public List<TypePresence> AllTypes { get; set; }


        /// <summary>
        /// Types that are not billed cost 0. The full-day type takes Prix1, while the half-day and
        /// FamiP types take Prix2. Any other billed type is priced from the child's scheduled type
        /// for that weekday: Prix1 if it is full-day, otherwise Prix2, and type AI pays 70% rounded
        /// to 2 decimals. Example: Prix1 = 30 and a Monday scheduled full-day with type AI gives
        /// 21.
        /// </summary>
        public void UpdatePrix(SQLiteDatabaseContext Context)
        {
            // Expects both the child and the presence type to exist, since Find returns null when
            // no row matches and the fields are read next.
            Enfant enfant = Context.Enfants.Find(EnfantFk);
            TypePresence typePresence = Context.TypePresences.Find(this.TypePresenceId);
            if (typePresence.Facturation)
            {
                if (typePresence.TypePresenceId == TypePresence.TypePresenceJC(Context).TypePresenceId)
                {
                    Prix = enfant.Prix1;
                }
                else if (typePresence.TypePresenceId == TypePresence.TypePresenceDemi(Context).TypePresenceId)
                {
                    Prix = enfant.Prix2;
                }
				else if (typePresence.TypePresenceId == TypePresence.TypePresenceFamiP(Context).TypePresenceId)
                {
                    Prix = enfant.Prix2;
                }
				else 
				{
					if (IsJC(Context))
						if (typePresence.Abbreviation == "AI")
							Prix = Math.Round(enfant.Prix1 * 0.7, 2);
						else
							Prix = enfant.Prix1;
					else
						if (typePresence.Abbreviation == "AI")
                            Prix = Math.Round(enfant.Prix2 * 0.7, 2);
						else
							Prix = enfant.Prix2;
					
				}
            }
            else
            {
                Prix = 0;
            }
            // Commits the new Prix together with any other change pending on this context.
            Context.SaveChanges();
        }
        /// <summary>
        /// Follows the same rules as UpdatePrix but uses the given rates instead of the child's.
        /// IsJC still reads the child's schedule: with PrixDemi = 12, type AI and a day not
        /// scheduled full-day, the price is 8.4.
        /// </summary>
        public void UpdateWithDefinedPrices(SQLiteDatabaseContext Context, double PrixJC, double PrixDemi)
        {
            TypePresence typePresence = Context.TypePresences.Find(this.TypePresenceId);
            if (typePresence.Facturation)
            {
                if (typePresence.TypePresenceId == TypePresence.TypePresenceJC(Context).TypePresenceId)
                {
                    Prix = PrixJC;
                }
                else if (typePresence.TypePresenceId == TypePresence.TypePresenceDemi(Context).TypePresenceId)
                {
                    Prix = PrixDemi;
                }
                else if (typePresence.TypePresenceId == TypePresence.TypePresenceFamiP(Context).TypePresenceId)
                {
                    Prix = PrixDemi;
                }
                else
                {
                    if (IsJC(Context))
                        if (typePresence.Abbreviation == "AI")
                            Prix = Math.Round(PrixJC * 0.7, 2);
                        else
                            Prix = PrixJC;
                    else
                        if (typePresence.Abbreviation == "AI")
                        Prix = Math.Round(PrixDemi * 0.7, 2);
                    else
                        Prix = PrixDemi;

                }
            }
            else
            {
                Prix = 0;
            }
            Context.SaveChanges();
        }
        /// <summary>
        /// Returns true only when the current type is full-day, half-day or null. Any other type
        /// keeps its value in UpdateTypeAndPrix unless that call is forced.
        /// </summary>
        private bool CanUpdateType(SQLiteDatabaseContext Context)
        {
            int JC = TypePresence.TypePresenceJC(Context).TypePresenceId;
            int Demi = TypePresence.TypePresenceDemi(Context).TypePresenceId;
            int Null = TypePresence.TypePresenceNull(Context).TypePresenceId;
            if ((this.TypePresenceId == JC) || (this.TypePresenceId == Demi) || (this.TypePresenceId == Null))
                return true;
            else
                return false;
                
        }
        public void UpdateTypeAndPrix(SQLiteDatabaseContext Context, bool force = false)
        {
            if (CanUpdateType(Context) || force)
            { 
				Enfant enfant = Context.Enfants.Find(this.EnfantFk);
				Horaire horaire = Context.Horaires.Find(enfant.HoraireFk);
				// Takes the schedule's type for this weekday; weekend days get Monday's type
				// through TypePresenceIdForDay.
				this.TypePresenceId = horaire.TypePresenceIdForDay(this.Jour.DayOfWeek);
			}
			// The price is recomputed even when the type was kept.
			UpdatePrix(Context);

        }

        /// <summary>
        /// Compares the schedule entry for this weekday with the full-day type id. Unlike
        /// TypePresenceIdForDay, weekend days return false rather than falling back to Monday.
        /// </summary>
        public bool IsJC(SQLiteDatabaseContext Context)
        {
            Enfant enfant = Context.Enfants.Find(this.EnfantFk);
            Horaire horaire = Context.Horaires.Find(enfant.HoraireFk);

            TypePresence tp = TypePresence.TypePresenceJC(Context);

            switch (this.Jour.DayOfWeek)
            {
                case DayOfWeek.Monday: return horaire.Presence1Fk == tp.TypePresenceId;
                case DayOfWeek.Tuesday: return horaire.Presence2Fk == tp.TypePresenceId;
                case DayOfWeek.Wednesday: return horaire.Presence3Fk == tp.TypePresenceId;
                case DayOfWeek.Thursday: return horaire.Presence4Fk == tp.TypePresenceId;
                case DayOfWeek.Friday: return horaire.Presence5Fk == tp.TypePresenceId;
                default: return false;
            }
        }
        /// <summary>
        /// Half-day version of IsJC; weekend days also return false.
        /// </summary>
        public bool IsDemi(SQLiteDatabaseContext Context)
        {
            Enfant enfant = Context.Enfants.Find(this.EnfantFk);
            Horaire horaire = Context.Horaires.Find(enfant.HoraireFk);

            TypePresence tp = TypePresence.TypePresenceDemi(Context);

            switch (this.Jour.DayOfWeek)
            {
                case DayOfWeek.Monday: return horaire.Presence1Fk == tp.TypePresenceId;
                case DayOfWeek.Tuesday: return horaire.Presence2Fk == tp.TypePresenceId;
                case DayOfWeek.Wednesday: return horaire.Presence3Fk == tp.TypePresenceId;
                case DayOfWeek.Thursday: return horaire.Presence4Fk == tp.TypePresenceId;
                case DayOfWeek.Friday: return horaire.Presence5Fk == tp.TypePresenceId;
                default: return false;
            }
        }


        public static List<Presence> ListPresencesEnfant(SQLiteDatabaseContext Context, int EnfantId, DateTime DateStart, DateTime DateStop)
        {
            // Both bounds are inclusive and compare full DateTime values, so a DateStop at
            // midnight excludes later times on that day.
            return Context.Presences.Where(x => (x.EnfantFk == EnfantId) && (x.Jour >= DateStart) && (x.Jour <= DateStop)).OrderBy(x => x.Jour).ToList();
        }

        /// <summary>
        /// Walks the child's presences before BeforeDate from newest to oldest and returns the
        /// price of the first full-day one, or 0 if none exists. Example: full-day at 30 on the
        /// 3rd, half-day on the 5th, BeforeDate the 6th gives 30.
        /// </summary>
        public static double PreviousPFP(SQLiteDatabaseContext Context, int EnfantId, DateTime BeforeDate)
        {
            double result = 0;
            TypePresence tpJC = TypePresence.TypePresenceJC(Context);
            // Loads all matching rows into memory before the loop, even though it may stop at the
            // first one.
            foreach (Presence p in Context.Presences.Where(x => x.EnfantFk == EnfantId && x.Jour < BeforeDate).OrderByDescending(x => x.Jour).ToList())
            {
                if (p.TypePresenceId == tpJC.TypePresenceId) { return p.Prix; }
            }

            return result;
        }
    }



}
