/*
 * Drives a WPF page for keeping children's records: a list fed by one of four filters, and a form
 * for the child, the parents, the weekly schedule, the doctor and the group. The Selected* fields
 * hold the entities being edited. ReadRecord copies them into the controls, and ActionSave copies
 * the controls back, adjusts presences and vaccinations when dates, prices or the schedule change,
 * then writes through the one DbContext passed to the constructor. A new child is marked by
 * EnfantId 0, which makes the save insert rather than update. Typing a locality offers inline
 * completion from a fixed list and fills the postal code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DRARELIA.Model;
using DRARELIA.Reports;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour ChildrenPage.xaml
    /// </summary>
    public partial class ChildrenPage : Page
    {
        /// <summary>
        /// Shared by every query and save on the page, so entities loaded here are tracked together
        /// and one SaveChanges commits all pending edits, removals and inserts.
        /// </summary>
        private readonly SQLiteDatabaseContext DbContext;
        /// <summary>
        /// The child shown in the form; an EnfantId of 0 means it has not been inserted yet, which
        /// ActionSave and ResetChildrenList both test.
        /// </summary>
        public Enfant SelectedEnfant = new Enfant();
        /// <summary>
        /// The parents, schedule, doctor and group linked to SelectedEnfant, loaded by key when a
        /// row is picked and created fresh for a new child.
        /// </summary>
        public Parents SelectedParents = new Parents();
        public Horaire SelectedHoraire = new Horaire();
        public Medecin SelectedMedecin = new Medecin();
        public GroupeItem SelectedGroupe = new GroupeItem();

        /// <summary>
        /// Backing list of the data grid, replaced by ResetChildrenList each time the filter
        /// changes.
        /// </summary>
        public List<Enfant> ListEnfants;
        /// <summary>
        /// Only the three presence types kept by the constructor's filter, shared by the five
        /// weekday combo boxes.
        /// </summary>
        public List<TypePresence> ListPresences;
        public List<Medecin> ListMedecins;
        public List<GroupeItem> ListGroupes;

        /// <summary>
        /// Text of the locality box as of the previous change, used to tell typing (text grows)
        /// from deleting.
        /// </summary>
        private string _currentInput = "";
        /// <summary>
        /// Last completion offered; it is also the text the box holds right after completion, which
        /// lets the handler skip its own re-entrant call.
        /// </summary>
        private string _currentSuggestion = "";
        /// <summary>
        /// Locality the postal code is chosen from; it changes only when a completion is found or
        /// ReadRecord clears it.
        /// </summary>
        private string _currentText = "";

        /// <summary>
        /// Start and length of the completed tail that is left selected, so the next keystroke
        /// replaces it.
        /// </summary>
        private int _selectionStart;
        private int _selectionLength;

        /// <summary>
        /// Order matters: the first value starting with the typed text wins, so "He" completes to
        /// "Hermée" and "Heu" to "Heure-le-Romain".
        /// </summary>
        private static readonly string[] SuggestionValues =
        {
            "Hermée", "Oupeye", "Hermalle-sous-argenteau", "Heure-le-Romain", "Houtain-st-Siméon", "Vivegnis", "Haccourt"
        };

        public ChildrenPage(SQLiteDatabaseContext context)
        {
            // Controls must exist before any of them is filled below.
            InitializeComponent();
            DbContext = context;

            //Retreive data
            ListPresences = DbContext.TypePresences.Where(x => x.Abbreviation == "1" || x.Abbreviation == "0,5" || x.Abbreviation == " ").ToList();
            // Overwritten by ResetChildrenList at the end of the constructor, which loads the list
            // for the chosen filter.
            ListEnfants = DbContext.Enfants.ToList();

            // The "AUCUN" doctor is moved to index 0 so that index 0 means no doctor, the fallback
            // used by ReadRecord; First throws if no doctor has that name.
            ListMedecins = DbContext.Medecins.Where(x => x.Nom != "AUCUN").ToList();
            ListMedecins.Insert(0, DbContext.Medecins.Where(x => x.Nom == "AUCUN").First());

            // Only groups active today or starting later can be picked.
            ListGroupes = GroupeItem.ListGroupeItemsActifsAndFutures(DbContext, DateTime.Today).ToList();

            //Fill comboBoxes
            comboMedecin.ItemsSource = ListMedecins;
            comboMedecin.DisplayMemberPath = "Nom";

            comboGroupe.ItemsSource = ListGroupes;
            comboGroupe.DisplayMemberPath = "Nom";

            PresenceLundi.ItemsSource = ListPresences;
            PresenceLundi.DisplayMemberPath = "Nom";

            PresenceMardi.ItemsSource = ListPresences;
            PresenceMardi.DisplayMemberPath = "Nom";

            PresenceMercredi.ItemsSource = ListPresences;
            PresenceMercredi.DisplayMemberPath = "Nom";

            PresenceJeudi.ItemsSource = ListPresences;
            PresenceJeudi.DisplayMemberPath = "Nom";

            PresenceVendredi.ItemsSource = ListPresences;
            PresenceVendredi.DisplayMemberPath = "Nom";


            //Set page interface
            comboSort.SelectedIndex = 0;
            // Hooked after the combos are filled; ReadRecord later sets the locality text and so
            // also runs this handler.
            tLocalite.TextChanged += CPBoxOnTextChanged;
            // Loads the children active today and fills the form from the first one, or hides the
            // form when there are none.
            ResetChildrenList(0);
        }

        /// <summary>
        /// Inline completion: when the text grows, it is replaced by the first matching locality
        /// and the added tail is selected. Example: typing "Her" sets the text to "Hermée" with
        /// start 3 and length 3 selected; typing "m" over the selection gives "Herm", which still
        /// matches "Hermée".
        /// </summary>
        private void CPBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            var input = tLocalite.Text;

            // Setting tLocalite.Text below fires this handler again with the full suggestion; the
            // second test makes that nested call skip the lookup and go straight to the postal
            // code.
            if(input.Length > _currentInput.Length && input != _currentSuggestion)
            {
                // StartsWith here is case-sensitive, so "her" finds nothing; a null result leaves
                // the text as typed and keeps the previous _currentText.
                _currentSuggestion = SuggestionValues.FirstOrDefault(x => x.StartsWith(input));

                if(_currentSuggestion != null)
                {
                    _currentText = _currentSuggestion;
                    _selectionStart = input.Length;
                    _selectionLength = _currentSuggestion.Length - input.Length;

                    tLocalite.Text = _currentText;
                    tLocalite.Select(_selectionStart, _selectionLength);
                }
                
                
            }

            // After a completion the nested call has already stored the full suggestion; this
            // outer call then stores the typed prefix, so the next keystroke counts as growth
            // again.
            _currentInput = input;

            // The postal code follows the last completed locality, not the raw text; on deletion,
            // or when no completion was found, the previous code stays in place.
            switch (_currentText)
            {
                case "Hermée":
                    tCodePostal.Text = "4680";
                    break;
                case "Oupeye":
                    tCodePostal.Text = "4680";
                    break;
                case "Hermalle-sous-argenteau":
                    tCodePostal.Text = "4681";
                    break;
                case "Heure-le-Romain":
                    tCodePostal.Text = "4682";
                    break;
                case "Houtain-st-Siméon":
                    tCodePostal.Text = "4682";
                    break;
                case "Vivegnis":
                    tCodePostal.Text = "4683";
                    break;
                case "Haccourt":
                    tCodePostal.Text = "4684";
                    break;
            }
        }

        /// <summary>
        /// Prepares an unsaved child with placeholder values and shows the form; nothing is written
        /// until ActionSave, which inserts because EnfantId stays 0.
        /// </summary>
        private void ActionCreateChildren(object sender, RoutedEventArgs e)
        {
            SelectedEnfant = new Enfant();
            SelectedParents = new Parents();
            SelectedHoraire = new Horaire();
            SelectedHoraire.IsVariable = false;
            // Index 0 is the "AUCUN" doctor placed there by the constructor.
            SelectedMedecin = ListMedecins.First() ?? new Medecin();
            SelectedGroupe = ListGroupes.FirstOrDefault() ?? new GroupeItem();

            SelectedEnfant.Nom = "Nom enfant";
            SelectedEnfant.Prenom = "Prénom enfant";
            // A birth date of today is what DatePickerNaissance_SelectedDateChanged treats as
            // unset, so no exit date is proposed until a real birth date is picked.
            SelectedEnfant.DateDeNaissance = DateTime.Today;
            SelectedEnfant.DateEntree = DateTime.Today;
            // DateTime's default value is the unset exit date that
            // DatePickerNaissance_SelectedDateChanged looks for before proposing a default.
            SelectedEnfant.DateSortie = default(DateTime);
            SelectedEnfant.Vaccination = false;
            SelectedEnfant.SecondEnfant = false;
            SelectedEnfant.BigFamily = false;

            ReadRecord();
            groupBoxContent.Visibility = Visibility.Visible;
            groupBoxContent2.Visibility = Visibility.Visible;
            groupBoxContent3.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Loads the linked rows by the foreign keys stored on the picked child. Find returns the
        /// instance already tracked by the shared context when there is one, so the combo boxes can
        /// match the doctor and group by reference.
        /// </summary>
        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (listEnfants.SelectedItem != null)
            {
                SelectedEnfant = (Enfant) listEnfants.SelectedItem;
                SelectedParents = DbContext.Parents.Find(SelectedEnfant.ParentsFk);
                SelectedHoraire = DbContext.Horaires.Find(SelectedEnfant.HoraireFk);
                SelectedMedecin = DbContext.Medecins.Find(SelectedEnfant.MedecinFk);
                SelectedGroupe = DbContext.GroupeItems.Find(SelectedEnfant.GroupeFk);
                ReadRecord();
            }
        }

        /// <summary>
        /// Copies the Selected* entities into the controls. It does not read the database; callers
        /// must load the linked entities first.
        /// </summary>
        private void ReadRecord()
        {
            // Cleared before the locality is set, so the completion handler fired by the next
            // assignment starts from no locality.
            _currentText = String.Empty;

            TNom.Text = SelectedEnfant.Nom;
            TPrenom.Text = SelectedEnfant.Prenom;
            TRue.Text = SelectedEnfant.Adresse;
            
            // Setting the locality may fire completion and overwrite the postal code; the
            // assignment just after restores the stored code, so the order of these two lines
            // matters.
            tLocalite.Text = SelectedEnfant.Localite;
            tCodePostal.Text = SelectedEnfant.CodePostal;
            TNumeroNational.Text = SelectedEnfant.NumNational;
            TNumeroOrdre.Text = SelectedEnfant.NumOrdre.ToString();

            DatePickerEntree.SelectedDate = SelectedEnfant.DateEntree;
            CheckVacc.IsChecked = SelectedEnfant.Vaccination;
            CheckSecond.IsChecked = SelectedEnfant.SecondEnfant;
            CheckBigFamily.IsChecked = SelectedEnfant.BigFamily;
            DatePickerDebut70.SelectedDate = SelectedEnfant.DateDebutReduit;
            DatePickerFin70.SelectedDate = SelectedEnfant.DateFinReduit;
            DatePickerSortie.SelectedDate = SelectedEnfant.DateSortie;
            DatePickerNaissance.SelectedDate = SelectedEnfant.DateDeNaissance;
            TPrix1.Text = SelectedEnfant.Prix1.ToString();
            TPrix2.Text = SelectedEnfant.Prix2.ToString();

            TNomPapa.Text = SelectedParents.NomPere;
            TPrenomPapa.Text = SelectedParents.PrenomPere;
            TNomMaman.Text = SelectedParents.NomMere;
            TPrenomMaman.Text = SelectedParents.PrenomMere;

            TTelPapa.Text = SelectedParents.TelPere;
            TNationalPapa.Text = SelectedParents.nationalNumberPere;
            CheckDebiteurPapa.IsChecked = SelectedParents.debiteurPere;
            TMailPapa.Text = SelectedParents.EmailPere;

            TTelMaman.Text = SelectedParents.TelMere;
            TNationalMaman.Text = SelectedParents.nationalNumberMere;
            CheckDebiteurMaman.IsChecked = SelectedParents.debiteurMere;
            TMailMaman.Text = SelectedParents.EmailMere;

            // HoraireId 0 marks a schedule never saved, so the defaults are shown instead of
            // stored choices.
            if (SelectedHoraire.HoraireId != 0)
            {
                CheckVariable.IsChecked = SelectedHoraire.IsVariable;

                // Find returns null when the stored type is not among the three listed types,
                // which leaves that weekday box empty.
                PresenceLundi.SelectedItem = ListPresences.Find(x => x.TypePresenceId == SelectedHoraire.Presence1Fk);
                PresenceMardi.SelectedItem = ListPresences.Find(x => x.TypePresenceId == SelectedHoraire.Presence2Fk);
                PresenceMercredi.SelectedItem = ListPresences.Find(x => x.TypePresenceId == SelectedHoraire.Presence3Fk);
                PresenceJeudi.SelectedItem = ListPresences.Find(x => x.TypePresenceId == SelectedHoraire.Presence4Fk);
                PresenceVendredi.SelectedItem = ListPresences.Find(x => x.TypePresenceId == SelectedHoraire.Presence5Fk);
            }
            else
            {
                CheckVariable.IsChecked = false;

                PresenceLundi.SelectedIndex = 0;
                PresenceMardi.SelectedIndex = 0;
                PresenceMercredi.SelectedIndex = 0;
                PresenceJeudi.SelectedIndex = 0;
                PresenceVendredi.SelectedIndex = 0;
            }

            // A MedecinId of 0 falls back to index 0, the "AUCUN" entry.
            if (SelectedMedecin.MedecinId != 0)
            {
                comboMedecin.SelectedItem = SelectedMedecin;
            }
            else
            {
                comboMedecin.SelectedIndex = 0;
            }

            // GroupeItems.Find yields null when GroupeFk matches no row, hence the null test
            // before the id test.
            if (SelectedGroupe != null && SelectedGroupe.GroupeItemId != 0)
            {
                comboGroupe.SelectedItem = SelectedGroupe;
            }
            else
            {
                comboGroupe.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Validates the form, reconciles presences and vaccinations with changed dates, then
        /// either inserts a new child with its parents, schedule and vaccinations, or updates the
        /// existing one and reprices its presences. Removals and presence edits made on the way are
        /// only committed by the SaveChanges calls further down.
        /// </summary>
        private void ActionSave(object sender, RoutedEventArgs e)
        {
            // A cleared date field stops the save before anything is changed.
            if (DatePickerEntree.SelectedDate == null || DatePickerSortie.SelectedDate == null || DatePickerNaissance.SelectedDate == null || DatePickerDebut70.SelectedDate == null || DatePickerFin70.SelectedDate == null)
            {
                MessageBox.Show("Veuillez entrer des dates correctes !", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // CHECK PRICE UPDATE
            bool priceChanged = false;
            // Set further down only for an existing child whose weekday choices differ from the
            // stored schedule.
            bool horaireChanged = false;

            // Both PFP fields must parse, and a price change must be confirmed. Otherwise the save
            // stops before anything is changed; the new prices are set after the entry and exit
            // dates are handled.
            if (double.TryParse(TPrix1.Text, out double prix1) && double.TryParse(TPrix2.Text, out double prix2))
            {
                if (SelectedEnfant.Prix1 != prix1 || SelectedEnfant.Prix2 != prix2)
                {
                    // A new child has no presences yet, so its prices are accepted without
                    // confirmation and priceChanged stays false.
                    if (SelectedEnfant.EnfantId != 0)
                    {

                        var msgBox = MessageBox.Show("Les PFP ont changé, toutes les présences de ce mois et des mois futurs vont être mises à jour avec ces prix. Voulez-vous continuer ?",
                    "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                        if (msgBox == MessageBoxResult.No)
                        {
                            // On refusal the boxes are reset to the stored prices and nothing is
                            // saved, not even the other edited fields.
                            TPrix1.Text = SelectedEnfant.Prix1.ToString();
                            TPrix2.Text = SelectedEnfant.Prix2.ToString();
                            return;

                        }
                        else
                        {
                            priceChanged = true;
                            SelectedEnfant.DatePFPModified = DateTime.Today;
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show("Veuillez entrer des montants correctes !", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }      

            SelectedEnfant.Nom = TNom.Text;
            SelectedEnfant.Prenom = TPrenom.Text;
            SelectedEnfant.Adresse = TRue.Text;
            SelectedEnfant.CodePostal = tCodePostal.Text;
            SelectedEnfant.Localite = tLocalite.Text;
            SelectedEnfant.NumNational = TNumeroNational.Text;
            SelectedEnfant.Vaccination = CheckVacc.IsChecked ?? false;
            SelectedEnfant.SecondEnfant = CheckSecond.IsChecked ?? false;
            SelectedEnfant.BigFamily = CheckBigFamily.IsChecked ?? false;
            SelectedEnfant.DateDebutReduit = DatePickerDebut70.SelectedDate.Value;
            SelectedEnfant.DateFinReduit = DatePickerFin70.SelectedDate.Value;

            // A number that does not parse is stored as 0 rather than stopping the save.
            if (int.TryParse(TNumeroOrdre.Text, out int ordre))
            {
                SelectedEnfant.NumOrdre = ordre;
            }
            else
            {
                SelectedEnfant.NumOrdre = 0;
            }

            DateTime newDate = DatePickerEntree.SelectedDate.Value;
            // Stays fixed as the new entry date, while newDate is advanced day by day in the
            // creation loop below.
            DateTime newDateValue =  DatePickerEntree.SelectedDate.Value;

            // Entry moved earlier. Example: stored entry 10/03, new entry 03/03 and the first
            // presence on 10/03; answering Yes creates presences for 03/03 through 09/03, seven
            // days.
            if(SelectedEnfant.DateEntree > newDate)
            {
                // The estimated date of the "Visite d'entrée" vaccination follows the new entry
                // date; if that vaccine does not exist, this step is skipped.
                Vaccin vaccinEntree = DbContext.Vaccins.Where(x => x.Nom == "Visite d'entrée").FirstOrDefault();

                if(vaccinEntree != null)
                {
                    var listAll = SelectedEnfant.ListVaccinations(DbContext).Where(x => x.VaccinId == vaccinEntree.VaccinId).ToList();

                    if(listAll.Count > 0)
                    {
                        listAll.First().DateEstimee = newDate;
                    }
                }

                //Select the presences after current date
                var presences = DbContext.Presences.Where(x => x.EnfantFk == SelectedEnfant.EnfantId && x.Jour > newDate).OrderBy(x => x.Jour).ToList();

                if (presences.Any())
                {
                    // The question names the day before the first existing presence, the last day
                    // the loop will fill.
                    var myResult = MessageBox.Show($"La date d'entrée a changé, voulez-vous créer les présences entre le {newDate.ToShortDateString()} et le {presences.First().Jour.AddDays(-1).ToShortDateString()}?",
                    "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                    //Create new presences
                    if (myResult == MessageBoxResult.Yes)
                    {
                        while(newDate < presences.First().Jour)
                        {
                            // Receives both the day to create and the fixed new entry date.
                            SelectedEnfant.CreatePresence(DbContext, newDate, newDateValue);
                            newDate = newDate.AddDays(1);
                        }    
                    }
                }
            }
            else if(SelectedEnfant.DateEntree < newDate)
            {
                // Entry moved later: the entry visit is moved as above, then presences before the
                // new entry date may be removed.
                Vaccin vaccinEntree = DbContext.Vaccins.Where(x => x.Nom == "Visite d'entrée").FirstOrDefault();

                if (vaccinEntree != null)
                {
                    var listAll = SelectedEnfant.ListVaccinations(DbContext).Where(x => x.VaccinId == vaccinEntree.VaccinId).ToList();

                    if (listAll.Count > 0)
                    {
                        listAll.First().DateEstimee = newDate;
                    }
                }

                var presences = DbContext.Presences.Where(x => x.EnfantFk == SelectedEnfant.EnfantId && x.Jour < newDate).OrderBy(x => x.Jour).ToList();

                if (presences.Any())
                {
                    var myResult = MessageBox.Show($"La date d'entrée a changé, voulez-vous supprimer les présences datées d'avant le {newDate.ToShortDateString()}?",
                    "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning);

                    if (myResult == MessageBoxResult.Yes)
                    {
                        foreach (var pres in presences)
                        {
                            // Only marked for removal here; the rows go away at the SaveChanges
                            // below.
                            DbContext.Remove(pres);
                        }
                    }
                }
            }

            // Assigned only after both branches, which compare against the stored entry date.
            SelectedEnfant.DateEntree = DatePickerEntree.SelectedDate.Value;

            // Exit moved later. Example: stored exit 31/05, new exit 30/06; existing presences
            // from 31/05 to 30/06 are recomputed, skipping weekends and days up to today, so past
            // presences stay as they were.
            if (SelectedEnfant.DateSortie < DatePickerSortie.SelectedDate.Value)
            {
                var newDateSortie = DatePickerSortie.SelectedDate.Value;
                // For a new child the stored exit date is DateTime's default value, so this range
                // starts at the earliest date and the query looks up presences stored under
                // EnfantId 0.
                var presences = DbContext.Presences.Where(x => x.EnfantFk == SelectedEnfant.EnfantId && x.Jour >= SelectedEnfant.DateSortie && x.Jour <= newDateSortie);
                foreach (var pres in presences.ToList())
                {
                    if(pres.Jour.DayOfWeek != DayOfWeek.Saturday && pres.Jour.DayOfWeek != DayOfWeek.Sunday)
                    {
                        if (pres.Jour > DateTime.Today)
                        {
                            SelectedEnfant.UpdatePresence(DbContext, pres.Jour, pres);
                        }
                    }
                }
            }
            else if(SelectedEnfant.DateSortie > DatePickerSortie.SelectedDate.Value)
            {
                var newDateSortie = DatePickerSortie.SelectedDate.Value;
                var presences = DbContext.Presences.Where(x => x.EnfantFk == SelectedEnfant.EnfantId && x.Jour > newDateSortie).ToList();
                // First throws if no presence type has that abbreviation; the constructor's filter
                // relies on the same type.
                var presenceEmpty = DbContext.TypePresences.Where(x => x.Abbreviation == " ").First();

                foreach (var pres in presences)
                {

                    if (pres.Jour > DateTime.Today)
                    {
                        pres.Prix = 0;
                        pres.TypePresenceId = presenceEmpty.TypePresenceId;
                    }
                }
            }

            SelectedEnfant.DateSortie = DatePickerSortie.SelectedDate.Value;
            SelectedEnfant.DateDeNaissance = DatePickerNaissance.SelectedDate.Value;

            SelectedEnfant.Prix1 = prix1;
            SelectedEnfant.Prix2 = prix2;
            SelectedParents.NomPere = TNomPapa.Text;
            SelectedParents.PrenomPere = TPrenomPapa.Text;
            SelectedParents.NomMere = TNomMaman.Text;
            SelectedParents.PrenomMere = TPrenomMaman.Text;

            SelectedParents.TelPere = TTelPapa.Text;
            SelectedParents.nationalNumberPere = TNationalPapa.Text;
            SelectedParents.debiteurPere = CheckDebiteurPapa.IsChecked ?? false;
            SelectedParents.EmailPere = TMailPapa.Text;

            SelectedParents.TelMere = TTelMaman.Text;
            SelectedParents.nationalNumberMere = TNationalMaman.Text;
            SelectedParents.debiteurMere = CheckDebiteurMaman.IsChecked ?? false;
            SelectedParents.EmailMere = TMailMaman.Text;


            // CHECK HOURAIRE UPDATE
            if (SelectedEnfant.EnfantId != 0)
            {
                // The casts rely on each weekday box having a selection; ReadRecord sets index 0
                // for a new schedule.
                if (SelectedHoraire.Presence1Fk != ((TypePresence)PresenceLundi.SelectedItem).TypePresenceId ||
                    SelectedHoraire.Presence2Fk != ((TypePresence)PresenceMardi.SelectedItem).TypePresenceId ||
                    SelectedHoraire.Presence3Fk != ((TypePresence)PresenceMercredi.SelectedItem).TypePresenceId ||
                    SelectedHoraire.Presence4Fk != ((TypePresence)PresenceJeudi.SelectedItem).TypePresenceId ||
                    SelectedHoraire.Presence5Fk != ((TypePresence)PresenceVendredi.SelectedItem).TypePresenceId)
                {
                    horaireChanged = true;
                }
            }

            SelectedHoraire.IsVariable = CheckVariable.IsChecked ?? false;
            SelectedHoraire.Presence1Fk = ((TypePresence) PresenceLundi.SelectedItem).TypePresenceId;
            SelectedHoraire.Presence2Fk = ((TypePresence)PresenceMardi.SelectedItem).TypePresenceId;
            SelectedHoraire.Presence3Fk = ((TypePresence)PresenceMercredi.SelectedItem).TypePresenceId;
            SelectedHoraire.Presence4Fk = ((TypePresence)PresenceJeudi.SelectedItem).TypePresenceId;
            SelectedHoraire.Presence5Fk = ((TypePresence)PresenceVendredi.SelectedItem).TypePresenceId;

            SelectedEnfant.MedecinFk = ((Medecin)comboMedecin.SelectedItem).MedecinId;
            SelectedEnfant.GroupeFk = ((GroupeItem) comboGroupe.SelectedItem).GroupeItemId;


            // Insert path. Parents and schedule are saved first so their generated ids exist
            // before the child's foreign keys are set; the child is then saved so its EnfantId
            // exists before the vaccinations refer to it.
            if (SelectedEnfant.EnfantId == 0)
            {
                DbContext.Horaires.Add(SelectedHoraire);
                DbContext.Parents.Add(SelectedParents);

                DbContext.SaveChanges();

                SelectedEnfant.HoraireFk = SelectedHoraire.HoraireId;
                SelectedEnfant.ParentsFk = SelectedParents.ParentsId;

                DbContext.Enfants.Add(SelectedEnfant);

                DbContext.SaveChanges();

                // One vaccination row is planned for each active vaccine. NbreMois 0 means at
                // entry; otherwise the date is birth plus that many months, e.g. born 15/01/2023
                // with NbreMois 2 gives 15/03/2023.
                var listAll = DbContext.Vaccins.Where(x => x.Actif == true).ToList();

                foreach(var vaccin in listAll)
                {
                    Vaccination vacc = new Vaccination();
                    vacc.VaccinId = vaccin.VaccinId;

                    if (vaccin.NbreMois == 0)
                    {
                        vacc.DateEstimee = SelectedEnfant.DateEntree;
                    }
                    else
                    {
                        vacc.DateEstimee = SelectedEnfant.DateDeNaissance.AddMonths(vaccin.NbreMois);
                    }

                    vacc.EnfantFk = SelectedEnfant.EnfantId;
                    vacc.IsSelfManaged = false;

                    DbContext.Vaccinations.Add(vacc);
                }

                DbContext.SaveChanges();

                MessageBox.Show("L'enfant a été ajouté avec succès", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                // Update path: presences from the first day of the current month up to five years
                // ahead are reworked when the schedule or the prices changed. Example: today 18/05
                // gives firstDate 01/05, so presences from 01/05 onward are reworked.
                if(horaireChanged || priceChanged)
                {
                    var currentDate = DateTime.Today;
                    var firstDate = new DateTime(currentDate.Year, currentDate.Month, 1);
                    var presences = Presence.ListPresencesEnfant(DbContext, SelectedEnfant.EnfantId, firstDate, currentDate.AddYears(5));

                    foreach (var elem in presences)
                    {
                        // Weekends are skipped. A schedule change, with or without a price change,
                        // recomputes type and price; a price change alone only updates the price.
                        if(elem.Jour >= firstDate && ( elem.Jour.DayOfWeek != DayOfWeek.Saturday && elem.Jour.DayOfWeek != DayOfWeek.Sunday))
                        {
                            if (priceChanged && horaireChanged)
                            {
                                elem.UpdateTypeAndPrix(DbContext, false);
                            }
                            else if (horaireChanged)
                            {
                                elem.UpdateTypeAndPrix(DbContext, false);
                            }
                            else if (priceChanged)
                            {
                                elem.UpdatePrix(DbContext);
                            }
                        }
                    }
                }

                // This SaveChanges also commits the presence removals, creations and edits made
                // above.
                DbContext.Enfants.Update(SelectedEnfant);
                DbContext.Horaires.Update(SelectedHoraire);
                DbContext.Parents.Update(SelectedParents);
                DbContext.SaveChanges();

                MessageBox.Show("Les informations ont été mises à jour avec succès", "Crèche Exemple", MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }

            // Reloads the list with the current filter and reselects the child just saved.
            ResetChildrenList(comboSort.SelectedIndex);
            listEnfants.SelectedItem = SelectedEnfant;
        }

        private void ComboSort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ResetChildrenList((sender as ComboBox).SelectedIndex);
        }

        /// <summary>
        /// Reloads the grid for the filter index: 0 active today, 1 active or starting later, 2
        /// inactive, and any other value all children. ItemsSource is cleared before each
        /// reassignment so the grid rebinds to the new list. Then the form is shown and filled, or
        /// hidden when the list is empty.
        /// </summary>
        private void ResetChildrenList(int index)
        {
            if (index == 0)
            {
                listEnfants.ItemsSource = null;
                ListEnfants = Enfant.ListEnfantsActifs(DbContext, DateTime.Today, false).ToList();
                listEnfants.ItemsSource = ListEnfants;
            }
            else if(index == 1)
            {
                listEnfants.ItemsSource = null;
                ListEnfants = Enfant.ListEnfantsActifsAndFutures(DbContext, DateTime.Today, false).ToList();
                listEnfants.ItemsSource = ListEnfants;
            }
            else if(index == 2)
            {
                listEnfants.ItemsSource = null;
                ListEnfants = Enfant.ListEnfantsInactifs(DbContext, DateTime.Today, false).ToList();
                listEnfants.ItemsSource = ListEnfants;
            }
            else
            {
                listEnfants.ItemsSource = null;
                ListEnfants = Enfant.ListEnfants(DbContext, false);
                listEnfants.ItemsSource = ListEnfants;
            }

            // With no child in the form (EnfantId 0, as after a delete or at start) the first
            // child in the list is selected; otherwise the current child stays selected.
            if (ListEnfants.Count > 0 && SelectedEnfant.EnfantId == 0)
            {
                groupBoxContent.Visibility = Visibility.Visible;
                groupBoxContent2.Visibility = Visibility.Visible;
                groupBoxContent3.Visibility = Visibility.Visible;

                listEnfants.SelectedItem = ListEnfants.First();
                ReadRecord();
            }
            else if (ListEnfants.Count > 0 && SelectedEnfant.EnfantId != 0)
            {
                groupBoxContent.Visibility = Visibility.Visible;
                groupBoxContent2.Visibility = Visibility.Visible;
                groupBoxContent3.Visibility = Visibility.Visible;

                listEnfants.SelectedItem = SelectedEnfant;
                ReadRecord();
            }
            else
            {
                groupBoxContent.Visibility = Visibility.Hidden;
                groupBoxContent2.Visibility = Visibility.Hidden;
                groupBoxContent3.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Only an existing child can be deleted, and only the Yes answer deletes; No and Cancel
        /// both leave the record as it is.
        /// </summary>
        private void ActionDelete(object sender, RoutedEventArgs e)
        {
            if (SelectedEnfant.EnfantId != 0)
            {
                var msgResult = MessageBox.Show("Souhaitez-vous vraiment supprimer cet enfant ? \nToutes les informations liées seront perdues également (Suivi médical, présences, factures).",
                    "Crèche Exemple", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning);

                if (msgResult == MessageBoxResult.Yes)
                {
                    DeleteChildren(SelectedEnfant);
                    ResetChildrenList(comboSort.SelectedIndex);
                }
            }
        }

        /// <summary>
        /// Removes the child's schedule, parents, presences and vaccinations along with the child,
        /// all in one SaveChanges. SelectedEnfant is reset to a blank child so ResetChildrenList
        /// selects the first child in the list.
        /// </summary>
        private void DeleteChildren(Enfant enfant)
        {
            // DELETE HORAIRE
            var hor = DbContext.Horaires.Find(enfant.HoraireFk);
            // Remove receives whatever Find returned, so the child's HoraireFk and ParentsFk must
            // point to existing rows.
            DbContext.Horaires.Remove(hor);
            // DELETE PARENTS
            var parent = DbContext.Parents.Find(enfant.ParentsFk);
            DbContext.Parents.Remove(parent);
            // DELETE PRESENCES
            var presences = DbContext.Presences.Where(x => x.EnfantFk == enfant.EnfantId).ToList();
            DbContext.Presences.RemoveRange(presences);
            // DELETE VACCINATIONS
            var vaccinations = DbContext.Vaccinations.Where(x => x.EnfantFk == enfant.EnfantId).ToList();
            DbContext.RemoveRange(vaccinations);
            // DELETE ENFANT
            DbContext.Enfants.Remove(enfant);
            DbContext.SaveChanges();
            SelectedEnfant = new Enfant();

            ResetChildrenList(comboSort.SelectedIndex);
        }

        private void DatePickerNaissance_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // A default exit date is proposed only when none is set and the birth date is set and
            // not today, which is the placeholder for a new child. The default is birth plus 30
            // months, e.g. 01/03/2021 gives 01/09/2023.
            if(DatePickerSortie.SelectedDate == default(DateTime) && DatePickerNaissance.SelectedDate != null && DatePickerNaissance.SelectedDate != DateTime.Today)
            {
                DatePickerSortie.SelectedDate = DatePickerNaissance.SelectedDate.Value.AddMonths(30);
            }   
        }

        /// <summary>
        /// Asks for a .docx path in the user's Documents folder, defaulting to "Contrat" plus the
        /// child's last and first name, and reports whether ReportUtilities.CreateContrat
        /// succeeded; cancelling the dialog does nothing.
        /// </summary>
        private void Generate_Contrat(object sender, RoutedEventArgs e)
        {
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments),
                Filter = "Word |*.docx",
                FileName = "Contrat " + SelectedEnfant.Nom + " " + SelectedEnfant.Prenom + ".docx"
            };

            bool? result = saveFileDialog.ShowDialog();
            if (result == true)
            {
                // Uses the saved SelectedEnfant, so unsaved edits in the form are not in the
                // contract.
                if(ReportUtilities.CreateContrat(DbContext, SelectedEnfant, saveFileDialog.FileName))
                {
                    MessageBox.Show("Le fichier a été créé avec succès.", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Une erreur s'est produite lors de la création du fichier !", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }
        
    }
}
