/*
 * Models a child's record (identity, address, attendance dates, two daily prices, reduction flags
 * and foreign keys) and builds data from the SQLite context. The CreatePresence overloads add one
 * Presence per call for a given day. For a school day they pick the type from the child's Horaire
 * and price it from Prix1 or Prix2; for a holiday (Conge) day they use the "CC" type; every other
 * day gets the blank type. UpdatePresence reprices an existing row. The static list methods filter
 * Enfants by DateEntree and DateSortie. When sorted, most of them attach the unmapped GroupeItem
 * so results order by the group's DateFin and then NumOrdre. CreatePresence leaves saving to the
 * caller, while UpdatePresence and ListVaccinations call SaveChanges themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using DRARELIA.Utilities;

namespace DRARELIA.Model
{
    /// <summary>
    /// Entity stored in context.Enfants; EnfantId is the key that Presence.EnfantFk and
    /// Vaccination.EnfantFk point to.
    /// </summary>
    public class Enfant
    {
        public int EnfantId { get; set; }
        /// <summary>
        /// Secondary sort key in every list method, after the group end date when sorted.
        /// </summary>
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
        /// <summary>
        /// Upper bound, inclusive, for IsActif, the presence builders and the active/inactive
        /// filters; ListEnfantsInactifs uses strict "&lt;" against it.
        /// </summary>
        public DateTime DateSortie { get; set; }
        /// <summary>
        /// Daily price used when the day's TypePresence has TypeFacturation 0; Prix2 is used for
        /// any other TypeFacturation.
        /// </summary>
        public double Prix1 { get; set; }
        public double Prix2 { get; set; }
        public bool Vaccination { get; set; }
        public bool SecondEnfant { get; set; }
        public bool BigFamily { get; set; }
        /// <summary>
        /// Bounds of the reduced-price window read by PrixReduit; when both hold the zero-tick
        /// DateTime the window is treated as open.
        /// </summary>
        public DateTime DateDebutReduit { get; set; }
        public DateTime DateFinReduit { get; set; }
        public DateTime DatePFPModified { get; set; }

        /// <summary>
        /// Matched against GroupeItems.GroupeItemId, not against Groupe, when the sorted lists
        /// attach GroupeItem.
        /// </summary>
        public int GroupeFk { get; set; }
        public int SousGroupeFk { get; set; }
        public int ParentsFk { get; set; }
        /// <summary>
        /// Looked up with Horaires.Find to get the TypePresence for each weekday.
        /// </summary>
        public int HoraireFk { get; set; }
        public int MedecinFk { get; set; }

        /// <summary>
        /// Not persisted; only the sorted list methods fill it, so it is null on children loaded
        /// any other way.
        /// </summary>
        [NotMapped]
        public GroupeItem GroupeItem;

        public Enfant()
        {
        }

        /// <summary>
        /// Check if we have to use the reduce price for this kid
        /// </summary>
        public bool PrixReduit(DateTime reportDate)
        {
            if (this.BigFamily || this.SecondEnfant )
            {
                if (reportDate >= this.DateDebutReduit && reportDate <= this.DateFinReduit)
                {
                    return true;
                }
                else if (this.DateDebutReduit == new DateTime(0) && this.DateFinReduit == new DateTime(0))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Check DateSortie to know if the kid is still in the crechee at that date
        /// </summary>
        public bool IsActif(DateTime date)
        {
            return this.DateSortie >= date;
        }

        /// <param name="dateEntree">During monthly report for these who leave that month we have to create</param>
        public void CreatePresence(SQLiteDatabaseContext context, DateTime dateToCreate , DateTime dateEntree)
        {
            // Any Conge whose inclusive DateDebut..DateFin span contains the day counts; all
            // holidays apply to every child.
            List<Conge> lstConge = context.Conge.Where(x => x.DateDebut <= dateToCreate && x.DateFin >= dateToCreate).ToList();
            if (dateToCreate >= dateEntree && dateToCreate <= this.DateSortie && lstConge.Count == 0 && dateToCreate.DayOfWeek != DayOfWeek.Saturday && dateToCreate.DayOfWeek != DayOfWeek.Sunday)
            {
                Presence presence = new Presence();
                presence.EnfantFk = this.EnfantId;
                presence.Jour = dateToCreate;
                // Find gives null when the row is absent, so this path expects the child's Horaire
                // and the returned TypePresence to exist.
                Horaire Horaire = context.Horaires.Find(this.HoraireFk);
                presence.TypePresenceId = Horaire.TypePresenceIdForDay(dateToCreate.DayOfWeek);
                TypePresence typepresence = context.TypePresences.Find(presence.TypePresenceId);
                // Price rule: a non-billed type costs 0. A billed type takes Prix1 when
                // TypeFacturation is 0, otherwise Prix2, and "AI" takes 70 percent of that price.
                // For example, Prix2 20 with "AI" gives 14.
                if (typepresence.Facturation == true)
                {
                    if (typepresence.TypeFacturation == 0)
                    {
                        if (typepresence.Abbreviation == "AI")
                        {
                            presence.Prix = this.Prix1 * 0.7;
                        }
                        else
                        {
                            presence.Prix = this.Prix1;
                        }
                    }
                    else
                    {
                        if (typepresence.Abbreviation == "AI")
                        {
                            presence.Prix = this.Prix2 * 0.7;
                        }
                        else
                        {
                            presence.Prix = this.Prix2;
                        }
                    }
                }
                else
                {
                    presence.Prix = 0;
                }

                context.Presences.Add(presence);
            }
            else if (lstConge.Count > 0 && dateToCreate.DayOfWeek != DayOfWeek.Saturday && dateToCreate.DayOfWeek != DayOfWeek.Sunday)
            {
                Presence presence = new Presence();
                presence.EnfantFk = this.EnfantId;
                presence.Jour = dateToCreate;
                presence.Prix = 0;
                // First throws InvalidOperationException if no TypePresence has Abbreviation "CC";
                // the same holds for the single-space type below.
                presence.TypePresenceId = context.TypePresences.Where(x => x.Abbreviation == "CC").First().TypePresenceId;
                context.Presences.Add(presence);
            }
            else
            { 
            Presence presence = new Presence();
            presence.EnfantFk = this.EnfantId;
            presence.Jour = dateToCreate;
            presence.Prix = 0;
            presence.TypePresenceId = context.TypePresences.Where(x => x.Abbreviation == " ").First().TypePresenceId;
            context.Presences.Add(presence);
            }
        }

        /// <summary>
        /// Same three-way rule as the overload above, with the child's own DateEntree as the lower
        /// bound of the billed range.
        /// </summary>
        public void CreatePresence(SQLiteDatabaseContext context, DateTime dateToCreate)
        {
            List<Conge> lstConge = context.Conge.Where(x => x.DateDebut <= dateToCreate && x.DateFin >= dateToCreate).ToList();
            if (dateToCreate >= this.DateEntree && dateToCreate <= this.DateSortie && lstConge.Count == 0 && dateToCreate.DayOfWeek != DayOfWeek.Saturday && dateToCreate.DayOfWeek != DayOfWeek.Sunday)
            {
                Presence presence = new Presence();
                presence.EnfantFk = this.EnfantId;
                presence.Jour = dateToCreate;
                Horaire Horaire = context.Horaires.Find(this.HoraireFk);
                presence.TypePresenceId = Horaire.TypePresenceIdForDay(dateToCreate.DayOfWeek);
                TypePresence typepresence = context.TypePresences.Find(presence.TypePresenceId);
                if (typepresence.Facturation == true)
                {
                    if (typepresence.TypeFacturation == 0)
                    {
                        if (typepresence.Abbreviation == "AI")
                        {
                            presence.Prix = this.Prix1 * 0.7;
                        }
                        else
                        {
                            presence.Prix = this.Prix1;
                        }
                    }
                    else
                    {
                        if (typepresence.Abbreviation == "AI")
                        {
                            presence.Prix = this.Prix2 * 0.7;
                        }
                        else
                        {
                            presence.Prix = this.Prix2;
                        }
                    }
                }
                else
                {
                    presence.Prix = 0;
                }

                context.Presences.Add(presence);
            }
            else if(lstConge.Count > 0 && dateToCreate.DayOfWeek != DayOfWeek.Saturday && dateToCreate.DayOfWeek != DayOfWeek.Sunday)
            {
                Presence presence = new Presence();
                presence.EnfantFk = this.EnfantId;
                presence.Jour = dateToCreate;
                presence.Prix = 0;
                presence.TypePresenceId = context.TypePresences.Where(x => x.Abbreviation == "CC").First().TypePresenceId;
                context.Presences.Add(presence);
            }
            else
            { 
            Presence presence = new Presence();
            presence.EnfantFk = this.EnfantId;
            presence.Jour = dateToCreate;
            presence.Prix = 0;
            presence.TypePresenceId = context.TypePresences.Where(x => x.Abbreviation == " ").First().TypePresenceId;
            context.Presences.Add(presence);
            }
        }

        public void UpdatePresence(SQLiteDatabaseContext context, DateTime dateToCreate , Presence presence)
        {
                      
            List<Conge> lstConge = context.Conge.Where(x => x.DateDebut <= dateToCreate && x.DateFin >= dateToCreate).ToList();
            
            if (lstConge.Count > 0  && dateToCreate.DayOfWeek != DayOfWeek.Saturday && dateToCreate.DayOfWeek != DayOfWeek.Sunday)
            {
                TypePresence typepresence = context.TypePresences.Where(x => x.Abbreviation == "CC").First();
                // Only this branch also sets the TypePresence navigation; the schedule branch sets
                // the id alone.
                presence.TypePresence = typepresence;
                presence.TypePresenceId = typepresence.TypePresenceId;
                presence.Prix = 0;
                context.Presences.Update(presence);
                context.SaveChanges();
            }
            else if (dateToCreate.DayOfWeek != DayOfWeek.Saturday && dateToCreate.DayOfWeek != DayOfWeek.Sunday)
            {
                
                Horaire Horaire = context.Horaires.Find(this.HoraireFk);
                presence.TypePresenceId = Horaire.TypePresenceIdForDay(dateToCreate.DayOfWeek);
                TypePresence typepresence = context.TypePresences.Find(presence.TypePresenceId);
                if (typepresence.Facturation == true)
                {
                    if (typepresence.TypeFacturation == 0)
                    {
                        if (typepresence.Abbreviation == "AI")
                        {
                            presence.Prix = this.Prix1 * 0.7;
                        }
                        else
                        {
                            presence.Prix = this.Prix1;
                        }
                    }
                    else
                    {
                        if (typepresence.Abbreviation == "AI")
                        {
                            presence.Prix = this.Prix2 * 0.7;
                        }
                        else
                        {
                            presence.Prix = this.Prix2;
                        }
                    }
                }
                else
                {
                    presence.Prix = 0;
                }

                context.Presences.Update(presence);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// List of vaccin for each kid
        /// </summary>
        public List<Vaccination> ListVaccinations(SQLiteDatabaseContext Context)
        {
            List<Vaccination> tmpVaccination = new List<Vaccination>();
            List<Vaccination> tmpVaccinations = Context.Vaccinations.Where(x => x.EnfantFk == this.EnfantId).OrderBy(x => x.DateEstimee).ToList();
            foreach (Vaccination vaccination in tmpVaccinations)
            {
                vaccination.Vaccin = Context.Vaccins.Find(vaccination.VaccinId);
                vaccination.NomVaccin = vaccination.Vaccin.Nom;
                if (vaccination.Vaccin.Actif == true)
                {
                    tmpVaccination.Add(vaccination);
                }

                //Mise à jour des dates si le vaccin n'est pas marqué comme fait
                if (vaccination.IsNotFinished && vaccination.NomVaccin != "Visite d'entrée")
                {
                    vaccination.DateEstimee = this.DateDeNaissance.AddMonths(vaccination.Vaccin.NbreMois);
                }
            }
            // Persists the recalculated DateEstimee values through the context's change tracking,
            // so each call can write to the database.
            Context.SaveChanges();
            return tmpVaccination.OrderBy(x => x.Vaccin.NbreMois).ToList();
        }

        /// <summary>
        /// Get list of enfants that are active at the date gived in arg
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// </summary>
        public static List<Enfant> ListEnfantsActifs(SQLiteDatabaseContext context, DateTime DateStop, bool sorted= false)
        {
            if (sorted == true)
            {
                List<Enfant> tmp = new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= DateStop).OrderBy(x=>x.NumOrdre));
                
                foreach (Enfant tmpEnfant in tmp)
                {
                    if (context.GroupeItems.Any(x=> x.GroupeItemId == tmpEnfant.GroupeFk))
                    {
                        tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).First();
                    }
                    else
                    {
                        GroupeItem groupeItem = new GroupeItem();
                        groupeItem.Nom = "";
                        groupeItem.DateFin = new DateTime();
                        tmpEnfant.GroupeItem = groupeItem;
                    }
                }
                // Descending DateFin puts the latest-ending groups first and children with a
                // placeholder group last; NumOrdre breaks ties.
                return tmp.OrderByDescending(x => x.GroupeItem.DateFin).ThenBy(x=>x.NumOrdre).ToList();
            }
            else
            {
                return new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= DateStop).OrderBy(x=>x.NumOrdre));
            }
        }

        /// <summary>
        /// Get list of enfants that are active at the date gived in arg
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// For the monthly report we have to include kid that are not date gone but the gone is in the month of the report !!!
        /// </summary>
        public static List<Enfant> ListEnfantsReportActifs(SQLiteDatabaseContext context, DateTime DateStop, bool sorted = false)
        {
            DateTime firstOfMonth = new DateTime(DateStop.Year, DateStop.Month, 1);
            if (sorted == true)
            {
                List<Enfant> tmp = new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= firstOfMonth).OrderBy(x => x.NumOrdre));

                foreach (Enfant tmpEnfant in tmp)
                {
                    // When GroupeFk is 0, GroupeItem stays unset and the sort below takes the
                    // default DateFin for that child, as for a missing group.
                    if (tmpEnfant.GroupeFk > 0)
                    {
                        if (context.GroupeItems.Any(x => x.GroupeItemId == tmpEnfant.GroupeFk))
                        {
                            tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).First();
                        }
                        else
                        {
                            GroupeItem groupeItem = new GroupeItem();
                            groupeItem.Nom = "";
                            groupeItem.DateFin = new DateTime();
                            tmpEnfant.GroupeItem = groupeItem;
                        }
                    }
                }
                // Ascending here, so children with no group or the default DateFin come first,
                // unlike the descending order of ListEnfantsActifs.
                return tmp.OrderBy(x => x.GroupeItem?.DateFin ?? new DateTime()).ThenBy(x => x.NumOrdre).ToList();
            }
            else
            {
                return new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= firstOfMonth).OrderBy(x => x.NumOrdre));
            }
        }

        /// <summary>
        /// Get list of enfants that are active at the date gived in arg
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// </summary>
        public static List<Enfant> ListEnfantsActifs(SQLiteDatabaseContext context, DateTime DateStart,  DateTime DateStop, bool sorted = false)
        {
            if (sorted == true)
            {
                List<Enfant> tmp = new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= DateStop || x.DateEntree <= DateStart && x.DateSortie >= DateStart));


                foreach (Enfant tmpEnfant in tmp)
                {

                    if (tmpEnfant.GroupeFk > 0)
                    {
                        if (context.GroupeItems.Any(x => x.GroupeItemId == tmpEnfant.GroupeFk))
                        {
                            tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).First();
                        }
                        else
                        {
                            GroupeItem groupeItem = new GroupeItem();
                            groupeItem.Nom = "";
                            groupeItem.DateFin = new DateTime();
                            tmpEnfant.GroupeItem = groupeItem;
                        }
                    }
                }
                // The query has no NumOrdre order in this branch; ThenBy supplies it after the
                // ascending group DateFin.
                return tmp.OrderBy(x => x.GroupeItem?.DateFin ?? new DateTime()).ThenBy(x => x.NumOrdre).ToList();
            }
            else
            {
                return new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= DateStop || x.DateEntree <= DateStart && x.DateSortie >= DateStart).OrderBy(x => x.NumOrdre));
            }
        }

        /// <summary>
        /// Get list of enfants that are active at the date gived in arg
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// </summary>
        public static List<Enfant> ListReportAnnuelEnfantsActifs(SQLiteDatabaseContext context, DateTime DateStart, DateTime DateStop, bool sorted = false)
        {
            if (sorted == true)
            {
                // Sorted filter: any overlap with DateStart..DateStop, meaning the child left on
                // or after DateStart and entered on or before DateStop.
                List<Enfant> tmp = new List<Enfant>(context.Enfants.Where(x => x.DateSortie >= DateStart && x.DateEntree <= DateStop ));


                foreach (Enfant tmpEnfant in tmp)
                {
                    if (tmpEnfant.GroupeFk > 0)
                    {
                        if (context.GroupeItems.Any(x => x.GroupeItemId == tmpEnfant.GroupeFk))
                        {
                            tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).First();
                        }
                        else
                        {
                            GroupeItem groupeItem = new GroupeItem();
                            groupeItem.Nom = "";
                            groupeItem.DateFin = new DateTime();
                            tmpEnfant.GroupeItem = groupeItem;
                        }
                    }
                }
                return tmp.OrderBy(x => x.GroupeItem?.DateFin ?? new DateTime()).ThenBy(x => x.NumOrdre).ToList();
            }
            else
            {
                // Unsorted filter: active on either endpoint, the same test as the two-date
                // ListEnfantsActifs.
                return new List<Enfant>(context.Enfants.Where(x => x.DateEntree <= DateStop && x.DateSortie >= DateStop || x.DateEntree <= DateStart && x.DateSortie >= DateStart).OrderBy(x => x.NumOrdre));
            }
        }

        /// <summary>
        /// Get list of all the enfants
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// </summary>
        public static List<Enfant> ListEnfants(SQLiteDatabaseContext context, bool sorted = false)
        {
            if (sorted == true)
            {
                var tmp = new List<Enfant>(context.Enfants);

                foreach (Enfant tmpEnfant in tmp)
                {
                    if (tmpEnfant.GroupeFk > 0)
                    {
                        // A missing group row leaves GroupeItem unset, as GroupeFk 0 does, and the
                        // sort then takes the default DateFin.
                        tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).FirstOrDefault();
                    }
                }
                return tmp.OrderByDescending(x => x.GroupeItem?.DateFin ?? new DateTime()).ThenBy(x => x.NumOrdre).ToList();
            }
            else
            {
                return context.Enfants.OrderBy(x=>x.NumOrdre).ToList();
            }
        }

        /// <summary>
        /// Single-letter flag from the Vaccination property, for tabular output.
        /// </summary>
        public string GetVaccination()
        {
            if (this.Vaccination == false)
            {
                return "N";
            }
            else
            {
                return "O";
            }
        }

        /// <summary>
        /// Same flag format as GetVaccination, driven by PrixReduit for the same date.
        /// </summary>
        public string GetPrixReduit(DateTime reportDate)
        {
            if (this.PrixReduit(reportDate) == false)
            {
                return "N";
            }
            else
            {
                return "O";
            }
        }

        /// <summary>
        /// Returns a new list of seven postcode and locality pairs on each call; some postcodes
        /// appear with more than one locality.
        /// </summary>
        public static List<CPLocalite> ListCP()
        {
            return new List<CPLocalite>()
            {
                new CPLocalite("4680","Oupeye"),
                new CPLocalite("4680","Hermée"),
                new CPLocalite("4681","Hermalle-sous-argenteau"),
                new CPLocalite("4682","Heure-le-Romain"),
                new CPLocalite("4682","Houtain-st-Siméon"),
                new CPLocalite("4683","Vivegnis"),
                new CPLocalite("4684","Haccourt")
            };
        }

        /// <summary>
        /// Joins Adresse, CodePostal and Localite with single spaces. An empty field is replaced by
        /// one space, so all-empty fields give five spaces. A null field fails the == "" test and
        /// concatenates as nothing, which gives a shorter string.
        /// </summary>
        public string getAdresse()
        {
            string text = "";

            text += this.Adresse == "" ? " " : this.Adresse;
            text += " ";
            text += this.CodePostal == "" ? " " : this.CodePostal;
            text += " ";
            text += this.Localite == "" ? " " : this.Localite;

            return text;
        }

        /// <summary>
        /// Get list of enfants that are active at the date gived in arg and for futur inscription
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// </summary>
        public static List<Enfant> ListEnfantsActifsAndFutures(SQLiteDatabaseContext context, DateTime DateStop, bool sorted = false)
        {
            if (sorted == true)
            {
                List<Enfant> tmp = new List<Enfant>(context.Enfants.Where(x => x.DateSortie >= DateStop).OrderBy(x => x.NumOrdre));

                foreach (Enfant tmpEnfant in tmp)
                {
                    if (context.GroupeItems.Any(x => x.GroupeItemId == tmpEnfant.GroupeFk))
                    {
                        tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).First();
                    }
                    else
                    {
                        GroupeItem groupeItem = new GroupeItem();
                        groupeItem.Nom = "";
                        groupeItem.DateFin = new DateTime();
                        tmpEnfant.GroupeItem = groupeItem;
                    }
                }
                return tmp.OrderByDescending(x => x.GroupeItem.DateFin).ThenBy(x => x.NumOrdre).ToList();
            }
            else
            {
                return new List<Enfant>(context.Enfants.Where(x => x.DateSortie >= DateStop).OrderBy(x => x.NumOrdre));
            }
        }

        /// <summary>
        /// Get list of enfants that have left before the date gived in arg
        /// Sort by numorder and sometimes by date fin group , ahh because of the samedi crechee...
        /// </summary>
        public static List<Enfant> ListEnfantsInactifs(SQLiteDatabaseContext context, DateTime DateStop, bool sorted = false)
        {
            if (sorted == true)
            {
                List<Enfant> tmp = new List<Enfant>(context.Enfants.Where(x => x.DateSortie < DateStop).OrderBy(x => x.NumOrdre));

                foreach (Enfant tmpEnfant in tmp)
                {
                    // A GroupeFk with no matching row, 0 included, gets the placeholder, which
                    // sorts last under the descending DateFin order.
                    if (context.GroupeItems.Any(x => x.GroupeItemId == tmpEnfant.GroupeFk))
                    {
                        tmpEnfant.GroupeItem = context.GroupeItems.Where(x => x.GroupeItemId == tmpEnfant.GroupeFk).First();
                    }
                    else
                    {
                        GroupeItem groupeItem = new GroupeItem();
                        groupeItem.Nom = "";
                        groupeItem.DateFin = new DateTime();
                        tmpEnfant.GroupeItem = groupeItem;
                    }
                }
                return tmp.OrderByDescending(x => x.GroupeItem.DateFin).ThenBy(x => x.NumOrdre).ToList();
            }
            else
            {
                return new List<Enfant>(context.Enfants.Where(x => x.DateSortie < DateStop).OrderBy(x => x.NumOrdre));
            }
        }
    }
}
