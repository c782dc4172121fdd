/*
 * Builds one row of the medical report for a child: a short display name and up to twenty cells,
 * one per vaccine in the catalogue ordered by NbreMois. Each cell shows the child's matching
 * vaccination as its estimated date, followed on a new line by the effective date or a lateness
 * marker. All values are read from the given context inside the constructor, after which the row
 * only holds strings.
 */
using DRARELIA.Model;
using System.Linq;

namespace DRARELIA.Utilities
{
    /// <summary>
    /// Classe de la feuille médicale de chaque enfant
    /// </summary>
    public class ReportMedicalRow
    {
        /// <summary>
        /// Used only by the constructor's queries.
        /// </summary>
        private readonly SQLiteDatabaseContext DbContext;

        public string NomEnfant { get; set; }
        public string Date1 { get; set; }
        public string Date2 { get; set; }
        public string Date3 { get; set; }
        public string Date4 { get; set; }
        public string Date5 { get; set; }
        public string Date6 { get; set; }
        public string Date7 { get; set; }
        public string Date8 { get; set; }
        public string Date9 { get; set; }
        public string Date10 { get; set; }
        public string Date11 { get; set; }
        public string Date12 { get; set; }
        public string Date13 { get; set; }
        public string Date14 { get; set; }
        public string Date15 { get; set; }
        public string Date16 { get; set; }
        public string Date17 { get; set; }
        public string Date18 { get; set; }
        public string Date19 { get; set; }
        public string Date20 { get; set; }

        public ReportMedicalRow(SQLiteDatabaseContext context, Enfant enfant)
        {
            DbContext = context;
            if (enfant != null)
            {
                // The display name is the first name, a space, the surname's first letter and a
                // period; an empty surname makes Substring throw.
                NomEnfant = enfant.Prenom + " " + enfant.Nom.Substring(0, 1) + ".";
                // Liste des vaccins réalisés
                var vaccinsEnfant = DbContext.Vaccinations.Where(x => x.EnfantFk == enfant.EnfantId).OrderBy(x => x.DateEstimee).ToList();
                
                // Liste des vaccins DRARELIA
                var ListVaccins = DbContext.Vaccins.OrderBy(x => x.NbreMois).ToList();

                // Column i is the vaccine's position in NbreMois order; vaccines past the
                // twentieth match no switch case, and a vaccine with no vaccination for this child
                // leaves its column null.
                for (int i = 1; i <= ListVaccins.Count; i++)
                {
                    // Find takes the first match in DateEstimee order, so of two vaccinations for
                    // one vaccine the earlier estimate is shown.
                    var vaccin = vaccinsEnfant.Find(x => x.VaccinId == ListVaccins.ElementAt(i - 1).VaccinId);
                    if (vaccin != null)
                    {
                        string status = "";
                        // Finished states are tested first, so IsNotFinishedAndLate only picks the
                        // marker for unfinished vaccines; any value but -1 or 1 gives the
                        // over-30-days marker.
                        if (vaccin.IsFinished && !vaccin.IsSelfManaged)
                        {
                            status = vaccin.DateEffectivee.ToString("dd-MM-yyyy");
                        }
                        else if (vaccin.IsFinished && vaccin.IsSelfManaged)
                        {
                            status = "";
                        }
                        else if (vaccin.IsNotFinishedAndLate() == -1)
                        {
                            status = "---";
                        }
                        else if (vaccin.IsNotFinishedAndLate() == 1)
                        {
                            status = "Ret < 30j";
                        }
                        else
                        {
                            status = "Ret > 30j !";
                        }

                        // Self-managed vaccines leave the cell empty even when unfinished,
                        // dropping the lateness marker computed above.
                        string result = "";
                        if (!vaccin.IsSelfManaged)
                        {
                            // For example, an unfinished vaccine whose lateness check returns -1
                            // gives its estimated date, a newline, then "---".
                            result = vaccin.DateEstimee.ToString("dd-MM-yyyy") + "\n" + status;
                        }
                            

                        switch (i)
                        {
                            case 1: Date1 = result; break;
                            case 2: Date2 = result; break;
                            case 3: Date3 = result; break;
                            case 4: Date4 = result; break;
                            case 5: Date5 = result; break;
                            case 6: Date6 = result; break;
                            case 7: Date7 = result; break;
                            case 8: Date8 = result; break;
                            case 9: Date9 = result; break;
                            case 10: Date10 = result; break;
                            case 11: Date11 = result; break;
                            case 12: Date12 = result; break;
                            case 13: Date13 = result; break;
                            case 14: Date14 = result; break;
                            case 15: Date15 = result; break;
                            case 16: Date16 = result; break;
                            case 17: Date17 = result; break;
                            case 18: Date18 = result; break;
                            case 19: Date19 = result; break;
                            case 20: Date20 = result; break;
                        }
                    }
                }
            }
        }
    }
}
