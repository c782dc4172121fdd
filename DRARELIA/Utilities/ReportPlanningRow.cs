/*
 * Builds the rows of a weekly attendance report, one object per row, with the Is...Row flags
 * telling which kind an instance is. The parameterless constructor gives a blank spacer, the
 * string one a title, the single-child one that child's presence abbreviation for each weekday
 * plus notes, and the two list ones a count of children present on each weekday. Counting uses the
 * presence types returned by TypePresenceJC and TypePresenceDemi: type 0 counts both, any other
 * type counts JC only, and the group version labels these as morning and afternoon totals. Every
 * value is read from the given context during construction, so afterwards a row is a plain set of
 * strings.
 */
using DRARELIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;


namespace DRARELIA.Utilities {
    /// <summary>
    /// Class de initialisation du planning des présences des enfants pour le reporting
    /// </summary>
    public class ReportPlanningRow {
        /// <summary>
        /// Only the constructors use it, for their lookups.
        /// </summary>
        private readonly SQLiteDatabaseContext DbContext;

        public string NomEnfant { get; set; }
        public string PrenomEnfant { get; set; }
        public string DateNaissance { get; set; }
        public string Lundi { get; set; }
        public string Mardi { get; set; }
        public string Mercredi { get; set; }
        public string Jeudi { get; set; }
        public string Vendredi { get; set; }
        public string Note { get; set; }

        /// <summary>
        /// No constructor sets more than one of these to true.
        /// </summary>
        public bool IsTitleRow { get; set; }
        public bool IsTotalRow { get; set; }
        public bool IsContentRow { get; set; }
        public bool IsEmptyRow { get; set; }

        /// <summary>
        /// Spacer row: every text property stays null.
        /// </summary>
        public ReportPlanningRow() {
            IsEmptyRow = true;
            IsTitleRow = false;
            IsContentRow = false;
            IsTotalRow = false;
        }

        /// <summary>
        /// Title row reusing the child columns: nom fills NomEnfant, referente fills PrenomEnfant
        /// and the date fills DateNaissance as dd-MM-yyyy, while the weekday cells stay null.
        /// </summary>
        public ReportPlanningRow(string nom, string referente, DateTime date) {
            IsEmptyRow = false;
            IsTitleRow = true;
            IsContentRow = false;
            IsTotalRow = false;

            NomEnfant = nom;
            PrenomEnfant = referente;
            DateNaissance = date.ToString("dd-MM-yyyy");
        }

        /// <summary>
        /// With a null child only the flags are set and every text cell stays null.
        /// </summary>
        public ReportPlanningRow(SQLiteDatabaseContext context, Enfant enfant, DateTime dateStart) {
            DbContext = context;
            IsEmptyRow = false;
            IsTitleRow = false;
            IsContentRow = true;
            IsTotalRow = false;

            if (enfant != null) {
                PrenomEnfant = enfant.Prenom;
                NomEnfant = enfant.Nom;
                DateNaissance = enfant.DateDeNaissance.ToString("dd-MM-yyyy");

                // Each Find below is dereferenced at once, so the child's schedule and all five
                // presence types it points to must exist; Presence1Fk to Presence5Fk map to Monday
                // through Friday.
                var horaire = DbContext.Horaires.Find(enfant.HoraireFk);

                if (horaire.IsVariable) {
                    Note = "!! Horaire variable !!";
                }

                // The exit note is appended with +=, so a variable schedule shows both notes in
                // one cell. With dateStart on the first of a month, any exit before the first of
                // the next month adds it; AddMonths clamps to the month's end, so the 31st becomes
                // the last day of a shorter next month.
                if (enfant.DateSortie < dateStart.AddMonths(1)) {
                    Note += " =>  Fin de garde le " + enfant.DateSortie.ToString("dd/MM/yyyy");
                }

                Lundi = DbContext.TypePresences.Find(horaire.Presence1Fk).Abbreviation;
                Mardi = DbContext.TypePresences.Find(horaire.Presence2Fk).Abbreviation;
                Mercredi = DbContext.TypePresences.Find(horaire.Presence3Fk).Abbreviation;
                Jeudi = DbContext.TypePresences.Find(horaire.Presence4Fk).Abbreviation;
                Vendredi = DbContext.TypePresences.Find(horaire.Presence5Fk).Abbreviation;
            }
        }

        /// <summary>
        /// Count row for a list of children: for each weekday, the number of children active at
        /// dateStart whose presence type that day is one of the counted types.
        /// </summary>
        public ReportPlanningRow(SQLiteDatabaseContext context, List<Enfant> enfants, int type, DateTime dateStart) {
            DbContext = context;

            // Resolved once here and compared by TypePresenceId with each day's presence type.
            var typeJC = TypePresence.TypePresenceJC(DbContext);
            var typeDemi = TypePresence.TypePresenceDemi(DbContext);

            var count1 = 0;
            var count2 = 0;
            var count3 = 0;
            var count4 = 0;
            var count5 = 0;

            PrenomEnfant = "";
            NomEnfant = "";
            DateNaissance = "";

            // Children not active at dateStart add nothing; the NumOrdre order does not affect the
            // counts.
            var enfantActifs = enfants.ToList().Where(x => x.IsActif(dateStart)).OrderBy(x => x.NumOrdre).ToList();
            foreach (var enfant in enfantActifs) {
                var horaire = DbContext.Horaires.Find(enfant.HoraireFk);
                // For type 0 a day counts when its presence type is JC or Demi, otherwise only
                // when it is JC: a child with JC on Monday and Demi on Tuesday adds 1 to both days
                // for type 0, but only to Monday for any other type.
                if (type == 0) {
                    if (DbContext.TypePresences.Find(horaire.Presence1Fk).TypePresenceId == typeJC.TypePresenceId
                        || DbContext.TypePresences.Find(horaire.Presence1Fk).TypePresenceId == typeDemi.TypePresenceId) {
                        count1++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence2Fk).TypePresenceId == typeJC.TypePresenceId
                        || DbContext.TypePresences.Find(horaire.Presence2Fk).TypePresenceId == typeDemi.TypePresenceId) {
                        count2++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence3Fk).TypePresenceId == typeJC.TypePresenceId
                        || DbContext.TypePresences.Find(horaire.Presence3Fk).TypePresenceId == typeDemi.TypePresenceId) {
                        count3++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence4Fk).TypePresenceId == typeJC.TypePresenceId
                        || DbContext.TypePresences.Find(horaire.Presence4Fk).TypePresenceId == typeDemi.TypePresenceId) {
                        count4++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence5Fk).TypePresenceId == typeJC.TypePresenceId
                        || DbContext.TypePresences.Find(horaire.Presence5Fk).TypePresenceId == typeDemi.TypePresenceId) {
                        count5++;
                    }
                } else {
                    if (DbContext.TypePresences.Find(horaire.Presence1Fk).TypePresenceId == typeJC.TypePresenceId) {
                        count1++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence2Fk).TypePresenceId == typeJC.TypePresenceId) {
                        count2++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence3Fk).TypePresenceId == typeJC.TypePresenceId) {
                        count3++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence4Fk).TypePresenceId == typeJC.TypePresenceId) {
                        count4++;
                    }
                    if (DbContext.TypePresences.Find(horaire.Presence5Fk).TypePresenceId == typeJC.TypePresenceId) {
                        count5++;
                    }
                }
            }

            // Counts are stored as text to fill the same weekday columns as the abbreviation rows;
            // an empty or fully inactive list gives "0" for every day.
            Lundi = count1.ToString();
            Mardi = count2.ToString();
            Mercredi = count3.ToString();
            Jeudi = count4.ToString();
            Vendredi = count5.ToString();
        }

        /// <summary>
        /// Total row over several groups, with the same counting rule as above; children are
        /// fetched per group, so a group listed twice has its children counted twice.
        /// </summary>
        public ReportPlanningRow(SQLiteDatabaseContext context, List<GroupeItem> groupes, int type, DateTime dateStart) {
            IsEmptyRow = false;
            IsTitleRow = false;
            IsContentRow = false;
            IsTotalRow = true;

            DbContext = context;

            var typeJC = TypePresence.TypePresenceJC(DbContext);
            var typeDemi = TypePresence.TypePresenceDemi(DbContext);

            var count1 = 0;
            var count2 = 0;
            var count3 = 0;
            var count4 = 0;
            var count5 = 0;

            PrenomEnfant = "";
            NomEnfant = "";
            DateNaissance = type == 0 ? "Total Matin" : "Total Après-midi";

            foreach (var groupe in groupes) {
                // ToList brings every child into memory first, so the IsActif test runs in C# on
                // each one, once per group.
                var enfants = DbContext.Enfants.ToList().Where(x => x.GroupeFk == groupe.GroupeItemId && x.IsActif(dateStart)).OrderBy(x => x.NumOrdre).ToList();
                foreach (var enfant in enfants) {
                    var horaire = DbContext.Horaires.Find(enfant.HoraireFk);
                    if (type == 0) {
                        // The label is set before the loop as well, so groups without active
                        // children still show it.
                        DateNaissance = "Total Matin";
                        if (DbContext.TypePresences.Find(horaire.Presence1Fk).TypePresenceId == typeJC.TypePresenceId
                            || DbContext.TypePresences.Find(horaire.Presence1Fk).TypePresenceId == typeDemi.TypePresenceId) {
                            count1++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence2Fk).TypePresenceId == typeJC.TypePresenceId
                            || DbContext.TypePresences.Find(horaire.Presence2Fk).TypePresenceId == typeDemi.TypePresenceId) {
                            count2++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence3Fk).TypePresenceId == typeJC.TypePresenceId
                            || DbContext.TypePresences.Find(horaire.Presence3Fk).TypePresenceId == typeDemi.TypePresenceId) {
                            count3++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence4Fk).TypePresenceId == typeJC.TypePresenceId
                            || DbContext.TypePresences.Find(horaire.Presence4Fk).TypePresenceId == typeDemi.TypePresenceId) {
                            count4++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence5Fk).TypePresenceId == typeJC.TypePresenceId
                            || DbContext.TypePresences.Find(horaire.Presence5Fk).TypePresenceId == typeDemi.TypePresenceId) {
                            count5++;
                        }
                    } else {
                        DateNaissance = "Total Après-midi";
                        if (DbContext.TypePresences.Find(horaire.Presence1Fk).TypePresenceId == typeJC.TypePresenceId) {
                            count1++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence2Fk).TypePresenceId == typeJC.TypePresenceId) {
                            count2++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence3Fk).TypePresenceId == typeJC.TypePresenceId) {
                            count3++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence4Fk).TypePresenceId == typeJC.TypePresenceId) {
                            count4++;
                        }
                        if (DbContext.TypePresences.Find(horaire.Presence5Fk).TypePresenceId == typeJC.TypePresenceId) {
                            count5++;
                        }
                    }
                }
            }

            // With no groups, or no active children in them, every weekday shows "0" under the
            // label set before the loop.
            Lundi = count1.ToString();
            Mardi = count2.ToString();
            Mercredi = count3.ToString();
            Jeudi = count4.ToString();
            Vendredi = count5.ToString();
        }
    }
}
