/*
 * Lets the user browse, create, edit and delete vaccines through a grid and a form, and can also
 * plan a vaccination for every child present today. Each action writes through the shared context
 * and then calls FetchVaccins, which reloads the grid sorted by month count and picks the row to
 * show. SelectedVaccin is the state they share: the grid selection sets it, ReadRecord copies it
 * into the form, and ActionSave and ActionDelete act on it. ActionCreateVaccin must save the new
 * vaccine before AddVaccinToChildren runs, because the vaccinations use its key.
 */
namespace DRARELIA
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    // Local imports
    using Model;

    /// <summary>
    /// Logique d'interaction pour EditVaccins.xaml
    /// </summary>
    public partial class EditVaccins : Page
    {
        /// <summary>
        /// Context passed in by the caller and used for every read and save on this page; the page
        /// does not create one of its own.
        /// </summary>
        public SQLiteDatabaseContext DbContext;
        public List<Vaccin> ListVaccins;
        /// <summary>
        /// The vaccine that the form shows and that save and delete act on. It starts as an unsaved
        /// instance with VaccinId 0, which ActionDelete treats as nothing to remove.
        /// </summary>
        public Vaccin SelectedVaccin = new Vaccin();

        public EditVaccins(SQLiteDatabaseContext context)
        {
            InitializeComponent();
            DbContext = context;

            FetchVaccins();
        }

        // Fonctions
        private void ActionCreateVaccin(object sender, RoutedEventArgs e)
        {
            // The new vaccine is saved at once with defaults (12 months, inactive), so it has its
            // VaccinId before the question below; AddVaccinToChildren needs that key.
            SelectedVaccin = new Vaccin();
            SelectedVaccin.Nom = "Nouveau vaccin";
            SelectedVaccin.NbreMois = 12;
            SelectedVaccin.Remarque = "";
            SelectedVaccin.Actif = false;
            DbContext.Vaccins.Add(SelectedVaccin);
            DbContext.SaveChanges();
            FetchVaccins(SelectedVaccin);

            MessageBoxResult result = MessageBox.Show("Souhaitez-vous ajouter ce vaccin aux enfants actifs ?", "Crèche Exemple", MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    AddVaccinToChildren(SelectedVaccin);
                    break;
                // Cancel undoes the creation: the row just saved is removed again and the list
                // reloads with its first entry selected. No keeps the vaccine without adding any
                // vaccinations.
                case MessageBoxResult.Cancel:
                    if (SelectedVaccin.VaccinId != 0)
                    {
                        DbContext.Vaccins.Remove(SelectedVaccin);
                        DbContext.SaveChanges();
                        FetchVaccins();
                    }
                    break;
            }
        }

        /// <summary>
        /// Reloads all vaccines sorted by NbreMois ascending and rebinds the grid. With no argument
        /// the first row is selected; with an argument, that vaccine is selected again. With no
        /// argument and an empty table, the form keeps its previous text.
        /// </summary>
        private void FetchVaccins(Vaccin selected = null)
        {
            ListVaccins = DbContext.Vaccins.OrderBy(x => x.NbreMois).ToList();
            listVaccins.ItemsSource = ListVaccins;
            if (ListVaccins.Count > 0 && selected == null)
            {
                SelectedVaccin = ListVaccins.First();
                listVaccins.SelectedItem = ListVaccins.First();
                ReadRecord();
            }
            else if (selected != null)
            {
                SelectedVaccin = selected;
                listVaccins.SelectedItem = selected;
                ReadRecord();
            }
        }

        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // The selection is null while the grid is cleared or rebound; skipping that case keeps
            // SelectedVaccin on its last value.
            if (listVaccins.SelectedItem != null)
            {
                SelectedVaccin = (Vaccin)listVaccins.SelectedItem;
                ReadRecord();
            }
        }
        /// <summary>
        /// Copies SelectedVaccin into the form fields only; nothing is written back until
        /// ActionSave.
        /// </summary>
        private void ReadRecord()
        {
            TNom.Text = SelectedVaccin.Nom;
            TDate.Text = SelectedVaccin.NbreMois.ToString();
            TRemarque.Text = SelectedVaccin.Remarque;
            if (SelectedVaccin.Actif)
            {
                TActif.IsChecked = true;
            }
            else
            {
                TActif.IsChecked = false;
            }
        }

        private void ActionSave(object sender, RoutedEventArgs e)
        {
            // Both a non-empty name and a whole number of months are required: "18" passes, while
            // "" or "1.5" fails TryParse and nothing is changed.
            if (TNom.Text.Length > 0 && int.TryParse(TDate.Text, out int result))
            {
                SelectedVaccin.Nom = TNom.Text;
                SelectedVaccin.NbreMois = result;
                SelectedVaccin.Remarque = TRemarque.Text;
                SelectedVaccin.Actif = TActif.IsChecked.Value;

                DbContext.Vaccins.Update(SelectedVaccin);
                DbContext.SaveChanges();

                MessageBox.Show("Les informations du vaccin '" + SelectedVaccin.Nom + "' ont été enregistrées avec succès.", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Information);

                FetchVaccins(SelectedVaccin);
            }
            else
            {
                MessageBox.Show("Veuillez entrer un nom et un nombre de mois.", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void ActionDelete(object sender, RoutedEventArgs e)
        {
            if (SelectedVaccin.VaccinId != 0) {
                // A vaccine referenced by any Vaccination row is kept, so existing follow-ups
                // never point to a vaccine that no longer exists.
                if (DbContext.Vaccinations.Any(x => x.VaccinId == SelectedVaccin.VaccinId))
                {
                    MessageBox.Show("Impossible de supprimer cet élément. Il est lié à au moins un suivi médical.", "Crèche Exemple", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                else 
                {
                    DbContext.Vaccins.Remove(SelectedVaccin);
                    DbContext.SaveChanges();
                }
            }

            // Runs after every branch, so the first vaccine is selected again even when the
            // deletion was refused.
            FetchVaccins();
        }

        private void AddVaccinToChildren(Vaccin vaccin)
        {
            // Children present today: they entered on or before today and either have no exit date
            // or leave today or later. Sorting by NumOrdre only sets the order in which rows are
            // added.
            List<Enfant> ListEnfants = DbContext.Enfants.Where(x => x.DateEntree <= DateTime.Today && (x.DateSortie == null || x.DateSortie >= DateTime.Today)).OrderBy(x => x.NumOrdre).ToList();
            foreach (Enfant enfant in ListEnfants)
            {
                Vaccination vaccination = new Vaccination();
                vaccination.VaccinId = vaccin.VaccinId;
                // The due date is the birth date plus NbreMois months. With NbreMois 12 the due
                // date is the same day one year after birth; AddMonths moves a 31st to the last
                // day of a shorter month.
                vaccination.DateEstimee = enfant.DateDeNaissance.AddMonths(vaccin.NbreMois);
                vaccination.EnfantFk = enfant.EnfantId;

                DbContext.Vaccinations.Add(vaccination);
            }
            // All new rows are written in a single SaveChanges after the loop.
            DbContext.SaveChanges();
        }
    }   
}
