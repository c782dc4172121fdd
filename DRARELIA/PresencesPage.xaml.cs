/*
 * A WPF page that shows and edits one child's daily attendance for a month, using the calendar
 * only as a month picker. The constructor loads the presence types, then FetchChildren lists the
 * children active in the shown month and picks one, and FetchData loads that child's presences,
 * creating one per day when the month is empty. FetchData also checks that day prices agree, fills
 * the summary and header, and rebinds the grid. Editing a row's type, repricing, correcting prices
 * and building an invoice all work on the shared childPresences list and SelectedEnfant, save
 * through DbContext, and then call FetchData again.
 */
using DRARELIA.Model;
using DRARELIA.Reports;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;

namespace DRARELIA
{
    /// <summary>
    /// Interaction logic for PresencesPage.xaml
    /// </summary>
    public partial class PresencesPage : Page
    {

        private readonly SQLiteDatabaseContext DbContext;
        /// <summary>
        /// Starts as a new, unsaved Enfant, so on the first load it is not in the list and
        /// FetchChildren selects the first active child instead.
        /// </summary>
        public Enfant SelectedEnfant = new Enfant();
        public List<Enfant> ListEnfants = new List<Enfant>();
        public List<Presence> childPresences = new List<Presence>();
        /// <summary>
        /// All presence types, loaded once in the constructor; PresencesTable_LoadingRow looks up
        /// each row's colour here.
        /// </summary>
        public List<TypePresence> ListTypes { get; set; } = new List<TypePresence>();
        /// <summary>
        /// These nine types are resolved once in the constructor and used to count days for the
        /// summary and the invoice.
        /// </summary>
        private readonly TypePresence TypePresenceJC;
        private readonly TypePresence TypePresenceDemi;
        private readonly TypePresence TypePresenceAbs;
        private readonly TypePresence TypePresenceMaladie;
        private readonly TypePresence TypePresenceCM;
        private readonly TypePresence TypePresenceCongeEnfant;
        private readonly TypePresence TypePresenceCongeCreche;
        private readonly TypePresence TypePresenceFami;
        private readonly TypePresence TypePresenceFamiP;
        /// <summary>
        /// The last month loaded; Calendar_DisplayModeChanged reloads only when the calendar's
        /// display date differs from this value.
        /// </summary>
        private DateTime CurrentDate = DateTime.Today;

        public PresencesPage(SQLiteDatabaseContext context)
        {
            InitializeComponent();

            this.DbContext = context;

            this.ListTypes = this.DbContext.TypePresences.ToList();
            this.presencesCalendar.IsTodayHighlighted = false;

            this.TypePresenceJC = TypePresence.TypePresenceJC(this.DbContext);
            this.TypePresenceDemi = TypePresence.TypePresenceDemi(this.DbContext);
            this.TypePresenceAbs = TypePresence.TypePresenceAbs(this.DbContext);
            this.TypePresenceMaladie = TypePresence.TypePresenceMaladie(this.DbContext);
            this.TypePresenceCM = TypePresence.TypePresenceCM(this.DbContext);
            this.TypePresenceCongeEnfant = TypePresence.TypePresenceCongeEnfant(this.DbContext);
            this.TypePresenceCongeCreche = TypePresence.TypePresenceCongeCreche(this.DbContext);
            this.TypePresenceFami = TypePresence.TypePresenceFami(this.DbContext);
            this.TypePresenceFamiP = TypePresence.TypePresenceFamiP(this.DbContext);

            this.FetchChildren();
        }

        private void FetchChildren()
        {
            // The period runs from the display date to one second before the same date a month
            // later, e.g. 1 March 00:00 to 31 March 23:59:59.
            var startDate = this.presencesCalendar.DisplayDate;
            var endDate = startDate.AddMonths(1).AddSeconds(-1.0);

            this.ListEnfants = Enfant.ListEnfantsActifs(this.DbContext, this.presencesCalendar.DisplayDate, endDate, false);
            this.listEnfants.ItemsSource = this.ListEnfants;

            if (this.ListEnfants.Count > 0)
            {
                this.presencesTable.Visibility = Visibility.Visible;
                this.summary.Visibility = Visibility.Visible;
                // The previous child is kept across months when the new list contains it, as
                // decided by Enfant's equality; otherwise the first active child becomes selected.
                if (this.SelectedEnfant != null && this.ListEnfants.Contains(this.SelectedEnfant))
                {
                    this.listEnfants.SelectedItem = this.SelectedEnfant;
                }
                else
                {
                    this.listEnfants.SelectedItem = this.ListEnfants.First();
                    this.SelectedEnfant = this.ListEnfants.First();
                }
                this.FetchData();
            }
            else
            {
                // With no active child the grid and panels are hidden, and childPresences and
                // SelectedEnfant stay null until a later month lists a child.
                this.presencesTable.ItemsSource = null;
                this.childPresences = null;
                this.SelectedEnfant = null;
                this.presencesTable.Visibility = Visibility.Hidden;
                this.summary.Visibility = Visibility.Hidden;
                this.correction.Visibility = Visibility.Hidden;
            }
        }

        private void FetchData()
        {
            // The correction panel is hidden first and shown again only if the price check below
            // finds a mismatch.
            this.correction.Visibility = Visibility.Hidden;
            var startDate = this.presencesCalendar.DisplayDate;
            var endDate = this.presencesCalendar.DisplayDate.AddMonths(1).AddSeconds(-1.0);

            this.childPresences = Presence.ListPresencesEnfant(this.DbContext, this.SelectedEnfant.EnfantId, startDate, endDate);

            // An empty month gets one presence per day from startDate to endDate; a 31-day month
            // starting on the 1st yields 31 rows.
            if (this.childPresences.Count == 0)
            {
                for (var d = startDate; d <= endDate; d = d.AddDays(1.0))
                {
                    this.SelectedEnfant.CreatePresence(this.DbContext, d);
                }
                // The new rows are saved before the query is run again, so the re-query returns
                // them.
                this.DbContext.SaveChanges();
                this.childPresences = Presence.ListPresencesEnfant(this.DbContext, this.SelectedEnfant.EnfantId, startDate, endDate);
                this.presencesTable.ItemsSource = this.childPresences;
            }
            else
            {
                //check if any difference in child prices, the trigger might be on
                double currentJCPrix = 0.0;
                // The first nonzero JC price and the first nonzero half-day price become the
                // reference values; any later row of the same type with another price shows the
                // correction panel. For example, JC prices 50, 50, 45 trigger the panel on the
                // third row.
                int demiTypeId = TypePresence.TypePresenceDemi(this.DbContext).TypePresenceId;
                double currentDemiPrix = 0.0;
                int jcTypeId = TypePresence.TypePresenceJC(this.DbContext).TypePresenceId;
                foreach (Presence p in this.childPresences)
                {
                    if (p.TypePresenceId == jcTypeId && currentJCPrix == 0.0)
                    {
                        currentJCPrix = p.Prix;
                    }
                    else if (p.TypePresenceId == demiTypeId && currentDemiPrix == 0.0)
                    {
                        currentDemiPrix = p.Prix;
                    }
                    else
                    {
                        if (p.TypePresenceId == jcTypeId && currentJCPrix != 0.0 && currentJCPrix != p.Prix)
                        {
                            //different price
                            this.correction.Visibility = Visibility.Visible;
                            break;
                        }
                        else if (p.TypePresenceId == demiTypeId && currentDemiPrix != 0.0 && currentDemiPrix != p.Prix)
                        {
                            //different price
                            this.correction.Visibility = Visibility.Visible;
                            break;
                        }
                    }
                }
            }
            // The summary and header are rebuilt after every load, so type edits, repricing and
            // corrections all refresh the counts.
            this.MakeSummary();
            //set grouxbox title
            this.groupBox.Header = this.getBoxHeader();
            //must reset source to recreate rows.
            this.presencesTable.ItemsSource = null;
            this.presencesTable.ItemsSource = this.childPresences;
        }

        /// <summary>
        /// Counts the month's days for each of the nine known types; rows of any other type are not
        /// counted anywhere in the summary.
        /// </summary>
        private void MakeSummary()
        {
            //journée complète
            this.summaryJC.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceJC.TypePresenceId).Count().ToString() 
                + " journée(s) complète(s)";
            //demi-journée
            this.summaryDemi.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceDemi.TypePresenceId).Count().ToString()
                + " demi-journée(s)"; 
            //maladie
            this.summaryMaladie.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceMaladie.TypePresenceId).Count().ToString()
                + " jour(s) de maladie";
            this.summaryCM.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceCM.TypePresenceId).Count().ToString()
                + " jour(s) de certificat maladie";
            this.summaryInjust.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId).Count().ToString()
                + " jour(s) d'absence injustifiée";
            this.summaryCongeCreche.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceCongeCreche.TypePresenceId).Count().ToString()
                + " jour(s) de congé (crèche)";
            this.summaryCongeEnfant.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceCongeEnfant.TypePresenceId).Count().ToString()
                + " jour(s) de congé";
            this.summaryFami.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceFami.TypePresenceId).Count().ToString()
                + " jour(s) gratuit(s) de familiarisation";
            this.summaryFamiP.Text = childPresences.Where(x => x.TypePresenceId == TypePresenceFamiP.TypePresenceId).Count().ToString()
                + " jour(s) payant(s) de familiarisation";

        }

        //the calendar is used as a month picker: reload when the month changes
        //and keep the calendar in year mode
        private void Calendar_DisplayModeChanged(object sender, CalendarModeChangedEventArgs e)
        {
            // DbContext is null if this event fires before the constructor assigns it, and the
            // date test stops a reload when the mode changes but the month does not.
            if (this.DbContext != null && this.CurrentDate != this.presencesCalendar.DisplayDate)
            {
                this.FetchChildren();
                this.CurrentDate = this.presencesCalendar.DisplayDate;
            }
            // Forcing Year mode after every change keeps the calendar showing months, so a click
            // picks a month and never opens the day view.
            this.presencesCalendar.DisplayMode = CalendarMode.Year;
        }

        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            //SelectedEnfant becomes something when user clicks a row in the datagrid
            if (this.listEnfants.SelectedItem != null)
            {
                // Choosing another child in the list reloads that child's month for the currently
                // shown period.
                this.SelectedEnfant = (Enfant)this.listEnfants.SelectedItem;
                this.FetchData();
            }
        }

        private void PresencesTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row indexes match childPresences because the grid is bound to that list; the bounds
            // test guards rows that have no matching entry.
            if (this.childPresences.Count > 0 && e.Row != null && e.Row.GetIndex() < this.childPresences.Count)
            {
                Presence tmpPresence = this.childPresences[e.Row.GetIndex()];
                if (tmpPresence != null)
                {
                    TypePresence tmpType = this.ListTypes.Find(x => x.TypePresenceId == tmpPresence.TypePresenceId);
                    if (tmpType != null)
                    {
                        // Each row is coloured with its type's hex colour, and rows whose type is
                        // not in ListTypes keep their default background.
                        e.Row.Background = new SolidColorBrush(tmpType.GetColorFromHex());
                    }
                }
            }
        }

        private void TypeSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs when a row's type combo box changes; it needs both the combo box and the grid's
            // selected Presence.
            if (sender is not ComboBox senderBox) return;
            if (this.presencesTable.SelectedItem is not Presence selectedPresence) return;
            // The row must belong to the shown child and the type must actually change, so
            // rebinding the grid in FetchData does not save anything again.
            if (senderBox.SelectedItem is TypePresence selectedType
                && this.SelectedEnfant.EnfantId == selectedPresence.EnfantFk
                && selectedPresence.TypePresenceId != selectedType.TypePresenceId)
            {
                // The new type is saved at once, before the presence is repriced.
                selectedPresence.TypePresenceId = selectedType.TypePresenceId;
                this.DbContext.SaveChanges();

                //Get child's prices
                //find prices
                double jcPrix = 0.0;
                double demiPrix = 0.0;
                int demiTypeId = TypePresence.TypePresenceDemi(this.DbContext).TypePresenceId;
                int jcTypeId = TypePresence.TypePresenceJC(this.DbContext).TypePresenceId;
                // Reference prices come from the first other JC and half-day rows; the edited row
                // is skipped because it still holds its old price.
                foreach (Presence p in this.childPresences)
                {
                    if (p.TypePresenceId == jcTypeId && jcPrix == 0.0 && p.PresenceId != selectedPresence.PresenceId )
                    {
                        jcPrix = p.Prix;
                    }
                    else if (p.TypePresenceId == demiTypeId && demiPrix == 0.0 && p.PresenceId != selectedPresence.PresenceId )
                    {
                        demiPrix = p.Prix;
                    }
                }
                // Without another JC row the child's Prix1 is used. A half-day price that is
                // missing or equal to the JC price falls back to Prix2, e.g. jcPrix 40 and
                // demiPrix 40 gives demiPrix = Prix2.
                if (jcPrix == 0.0)
                {
                    jcPrix = this.SelectedEnfant.Prix1;
                }
                if (demiPrix == 0.0 || demiPrix == jcPrix)
                {
                    demiPrix = this.SelectedEnfant.Prix2;
                }
                // The edited presence gets prices that match the rest of the month, then the
                // change is saved and the view is reloaded.
                selectedPresence.UpdateWithDefinedPrices(this.DbContext, jcPrix, demiPrix);
                this.DbContext.SaveChanges();

                //refresh view
                this.FetchData();
            }
        }

        /// <summary>
        /// Builds the month's invoice from counts of day types in childPresences and opens it in
        /// the PDF viewer.
        /// </summary>
        private void CreateInvoice(object sender, RoutedEventArgs e)
        {
            if (this.SelectedEnfant != null)
            {
                //find prices
                int nbjc = this.childPresences.FindAll(x => x.TypePresenceId == TypePresenceJC.TypePresenceId).Count;
                // The JC unit price comes from the first JC row of the month, so mixed prices bill
                // at that first value; with no JC days it falls back to Prix1.
                double prixjc = this.SelectedEnfant.Prix1;
                if (nbjc > 0)
                {
                    prixjc = this.childPresences.First(x => (x.TypePresenceId == this.TypePresenceJC.TypePresenceId)).Prix;
                }
                int nbdemi = this.childPresences.FindAll(x => x.TypePresenceId == TypePresenceDemi.TypePresenceId).Count;
                // The half-day price works the same way, using the first half-day row or else
                // Prix2.
                double prixdemi = this.SelectedEnfant.Prix2;
                if (nbdemi > 0)
                {
                    prixdemi = this.childPresences.First(x => (x.TypePresenceId == this.TypePresenceDemi.TypePresenceId)).Prix;
                }
                // Each paid familiarisation day is added to the half-day count, so it is billed at
                // the half-day price.
                foreach (Presence p in this.childPresences.FindAll(x => x.TypePresenceId == TypePresenceFamiP.TypePresenceId))
                {
                    nbdemi += 1;
                }
                int nbreAIJC = 0;
                int nbreAIDemi = 0;
                // Unjustified absences are split in two: those where IsJC is true are counted in
                // nbreAIJC, all others in nbreAIDemi.
                foreach (Presence p in this.childPresences.Where(x => x.TypePresenceId == TypePresenceAbs.TypePresenceId))
                {
                    if (p.IsJC(this.DbContext))
                    {
                        nbreAIJC += 1;
                    }
                    else
                    {
                        nbreAIDemi += 1;
                    }
                }

                //create pdf from parts
                ReportUtilities.CreateInvoice(
                    "Facture-" + this.SelectedEnfant.Prenom + this.SelectedEnfant.Nom + ".pdf",
                    this.SelectedEnfant,
                    this.presencesCalendar.DisplayDate,
                    nbjc,
                    prixjc,
                    nbdemi,
                    prixdemi,
                    nbreAIJC,
                    nbreAIDemi
                    );

                //save dossier and create invoice with the child name and month
                string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                // The viewer opens the invoice file name under the roaming application-data
                // folder, and it needs a Parents row matching ParentsFk, since First throws when
                // none exists.
                PDFViewer pdfViewer = new PDFViewer(path + "/" + "Facture-" + this.SelectedEnfant.Prenom + this.SelectedEnfant.Nom + ".pdf", this.DbContext.Parents.First(x => x.ParentsId == this.SelectedEnfant.ParentsFk), this.SelectedEnfant);
                this.NavigationService.Navigate(pdfViewer);
            }
            else
            {
                MessageBox.Show("Aucun enfant sélectionné !", "Les Petits Explorateurs",
                MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //trigger update with set prices
        private void UpdatePresences(object sender, RoutedEventArgs e)
        {
            // Only a No answer cancels; the dialog text shows the child's Prix1 and Prix2, and
            // UpdatePrix is expected to apply those values to every presence.
            if (MessageBox.Show("Vous êtes sur le point de mettre à jour les PFP de ce mois avec les valeurs suivantes: \n" +
                "Journée complète : " + this.SelectedEnfant.Prix1.ToString() + "\n" +
                "Demi journée : " + this.SelectedEnfant.Prix2.ToString() + "\n" +
                "Voulez-vous continuer ?", "Question",
                MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No) return;
            else
            {
                // Every presence of the month is repriced, whatever its type, and all changes are
                // saved in one SaveChanges before the reload.
                foreach (Presence p in this.childPresences)
                {
                    p.UpdatePrix(this.DbContext);
                }
                this.DbContext.SaveChanges();
                this.FetchData();
            }
        }

        private void PresencesCalendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releases the mouse capture that a CalendarItem keeps after a month is clicked;
            // otherwise the first click elsewhere on the page goes to the calendar.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        /// <summary>
        /// Both Save and Cancel only reread the month from the context and rebuild the grid; type
        /// edits have already been saved when they were made.
        /// </summary>
        private void SavePresences(object sender, RoutedEventArgs e)
        {
            this.FetchData();
        }

        private void CancelPresences(object sender, RoutedEventArgs e)
        {
            this.FetchData();
        }

        private void PresencesCorrection(object sender, RoutedEventArgs e)
        {
            //check valid values in jcValue and demiValue
            double jc;
            double demi;
            // Both fields must parse as numbers in the current culture; if either fails, no
            // presence is changed.
            if (double.TryParse(this.jcValue.Text, out jc) && double.TryParse(this.demiValue.Text, out demi))
            {
                foreach (Presence p in this.childPresences)
                {
                    // The typed JC and half-day prices are passed to every presence of the month,
                    // which makes all prices agree again.
                    p.UpdateWithDefinedPrices(this.DbContext, jc, demi);
                }
                this.DbContext.SaveChanges();
                this.FetchData();
                // The input fields are cleared only after a successful correction, so a rejected
                // entry stays on screen to be fixed.
                this.jcValue.Text = "";
                this.demiValue.Text = "";
            }
            else
            {
                MessageBox.Show("Veuillez entrer des montants correctes !", "Les Petits Explorateurs",
                MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
        }

        private string getBoxHeader()
        {
            //return date (month, year) and child name
            string output = " Présences ";
            // With a child selected the header reads " Présences M/YYYY pour Prénom Nom", where
            // the month has no leading zero, e.g. "3/" for March; without a child only " Présences
            // " is shown.
            if (this.SelectedEnfant != null)
            {
                output += this.presencesCalendar.DisplayDate.Month.ToString() + "/" + this.presencesCalendar.DisplayDate.Year.ToString();
                output += " pour " + this.SelectedEnfant.Prenom + " " + this.SelectedEnfant.Nom;
            }
            return output;
        }
    }
}
