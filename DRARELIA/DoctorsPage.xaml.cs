/*
 * Manages doctors: keeps the Medecins table in a grid sorted by name, copies the selected doctor
 * into text fields and lists the children linked to it. Every create, save or delete writes
 * through the shared DbContext with SaveChanges, then calls FetchMedecins to reload the grid and
 * reselect a record. SelectedMedecin is the state all handlers share: ReadRecord copies it to the
 * form, and ActionSave copies the form back into it.
 */
using DRARELIA.Model;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour DoctorsPage.xaml
    /// </summary>
    public partial class DoctorsPage : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Medecin> ListMedecins;
        public List<Enfant> ListEnfants;
        public Medecin SelectedMedecin = new Medecin();

        public DoctorsPage(SQLiteDatabaseContext context)
        {
            InitializeComponent();
            DbContext = context;

            FetchMedecins();
        }

        void ActionCreateMedecin(object sender, RoutedEventArgs e)
        {
            SelectedMedecin = new Medecin();
            SelectedMedecin.Nom = "Nouveau médecin";
            SelectedMedecin.Tel = "";
            SelectedMedecin.Email = "";
            DbContext.Medecins.Add(SelectedMedecin);
            DbContext.SaveChanges();
            // Passing the new entity keeps it selected after the reload, so its placeholder name
            // can be edited right away.
            FetchMedecins(SelectedMedecin);
        }

        private void FetchMedecins(Medecin selected = null)
        {
            ListMedecins = DbContext.Medecins.OrderBy(x => x.Nom).ToList();
            listMedecins.ItemsSource = ListMedecins;

            // With no argument, the first doctor by name is selected. With an empty table nothing
            // is selected, and the form keeps its previous values.
            if (ListMedecins.Count > 0 && selected == null)
            {
                SelectedMedecin = ListMedecins.First();
                listMedecins.SelectedItem = ListMedecins.First();
                ReadRecord();
            } else if (selected != null) {
                SelectedMedecin = selected;
                listMedecins.SelectedItem = selected;
                ReadRecord();
            }
        }

        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            // Ignores changes that leave no row selected, such as an emptied grid.
            if (listMedecins.SelectedItem != null)
            {
                SelectedMedecin = (Medecin)listMedecins.SelectedItem;
                ReadRecord();
            }

        }

        private void ReadRecord()
        {
            TNom.Text = SelectedMedecin.Nom;
            TEmail.Text = SelectedMedecin.Email;
            TTel.Text = SelectedMedecin.Tel;
            // Children are matched through MedecinFk and are reread from the database on every
            // selection.
            ListEnfants = DbContext.Enfants.Where(x => x.MedecinFk == SelectedMedecin.MedecinId).OrderBy(x => x.Nom).ToList();
            listEnfants.ItemsSource = ListEnfants;
        }


        void ActionSave(object sender, RoutedEventArgs e)
        {
            // Only the name is required; email and phone may be empty.
            if (TNom.Text.Length > 0) {
                SelectedMedecin.Nom = TNom.Text;
                SelectedMedecin.Email = TEmail.Text;
                SelectedMedecin.Tel = TTel.Text;
                DbContext.Medecins.Update(SelectedMedecin);
                DbContext.SaveChanges();
                MessageBox.Show("Les informations du médecin '" + SelectedMedecin.Nom + "' ont été enregistrées avec succès.", "Petits Pas Gestion", MessageBoxButton.OK, MessageBoxImage.Information);
                FetchMedecins(SelectedMedecin);
            } else {
                MessageBox.Show("Veuillez entrer un nom", "Petits Pas Gestion", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        void ActionDelete(object sender, RoutedEventArgs e)
        {
            if(SelectedMedecin.MedecinId != 0)
            {
                // Deletion is refused while any child still references this doctor through
                // MedecinFk.
                if (DbContext.Enfants.Any(x => x.MedecinFk == SelectedMedecin.MedecinId))
                {
                    MessageBox.Show("Impossible de supprimer ce médecin. Il est lié à au moins un enfant.", "Petits Pas Gestion", MessageBoxButton.OK, MessageBoxImage.Error);
                } else
                {
                    DbContext.Medecins.Remove(SelectedMedecin);
                    DbContext.SaveChanges();
                }
            }
            
            // Runs even when nothing was deleted, which resets the selection to the first doctor
            // by name.
            FetchMedecins();
        }
    }
}
