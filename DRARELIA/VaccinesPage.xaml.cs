using DRARELIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;


namespace DRARELIA
{
    /// <summary>
    /// Interaction logic for VaccinesPage.xaml
    /// </summary>
    public partial class VaccinesPage : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Enfant> ListEnfants;
        public List<Vaccination> ListVaccins;
        public Enfant SelectedEnfant = new();

        public VaccinesPage(SQLiteDatabaseContext context)
        {
            this.InitializeComponent();
            DbContext = context;
            // Setting the index raises SelectionChanged, which fills the children list on
            // construction.
            comboSort.SelectedIndex = 0;
        }

        /// <summary>
        /// Index 0 lists children active today via Enfant.ListEnfantsActifs; any other index lists
        /// every child ordered by NumOrdre.
        /// </summary>
        private void ResetChildrenList(int index)
        {
            if(index == 0)
            {
                // ItemsSource is cleared before reassignment so the grid rebuilds from the new
                // list.
                listEnfants.ItemsSource = null;
                ListEnfants = Enfant.ListEnfantsActifs(DbContext, DateTime.Today, false);
                listEnfants.ItemsSource = ListEnfants;

            }
            else
            {
                listEnfants.ItemsSource = null;
                ListEnfants = DbContext.Enfants.OrderBy(x => x.NumOrdre).ToList();
                listEnfants.ItemsSource = ListEnfants;
            }
            
            // Sélection du premier enfant de la liste
            if (ListEnfants.Count > 0)
            {
                // SelectedEnfant is set from this selection only through DataGridSelectionChanged;
                // ReadRecord then reads SelectedEnfant.
                listEnfants.SelectedItem = ListEnfants.First();
                ReadRecord();
            }
        }

        private void ComboSort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var cb = sender as ComboBox;
            ResetChildrenList(cb.SelectedIndex);
        }

        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (listEnfants.SelectedItem != null)
            {
                SelectedEnfant = (Enfant)listEnfants.SelectedItem;
                ReadRecord();
            }                
        }

        /// <summary>
        /// Afficher les vaccins de l'enfant sélectionné
        /// </summary>
        private void ReadRecord()
        {
            // SelectedEnfant starts as a new Enfant, so this guard only skips an explicit null.
            if (SelectedEnfant != null)
            {
                vaccinsTable.ItemsSource = null;
                ListVaccins = SelectedEnfant.ListVaccinations(DbContext);
                vaccinsTable.ItemsSource = ListVaccins;
            }
        }

        /// <summary>
        /// Changement de couleur de la ligne des vaccins
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VaccinsTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Row colour is taken by index, so ListVaccins must stay in the same order as the
            // grid's ItemsSource.
            if (ListVaccins.Count > 0)
            {
                if (e.Row != null)
                {
                    // Guards against row indexes beyond the list, such as a placeholder row.
                    if (e.Row.GetIndex() < ListVaccins.Count)
                    {
                        var vaccin = ListVaccins[e.Row.GetIndex()];
                        if (vaccin != null)
                        {
                            e.Row.Background = vaccin.GetColor();
                        }
                    }
                }
            }
                
        }

        /// <summary>
        /// Changement de la date effective d'un vaccin
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DatePicker_SelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            // The picker's own row gives the vaccine, whichever row is selected. A cleared picker
            // gives the default date, not yet given.
            var vaccin = (sender as DatePicker).DataContext as Vaccination;
            DateTime date = (sender as DatePicker).SelectedDate ?? new DateTime();
            // Loading a row also raises this event, with the date the vaccine already has.
            if (vaccin != null && vaccin.DateEffectivee != date)
            {
                // Writes only when the row's vaccine belongs to the displayed child, so a stale
                // row cannot update another child's record.
                if (SelectedEnfant.EnfantId == vaccin.EnfantFk)
                {
                    // The binding is OneWay, so the new date reaches the entity only through this
                    // assignment.
                    vaccin.DateEffectivee = date;
                    DbContext.Update(vaccin);
                    DbContext.SaveChanges();

                    // Reloading rebuilds every row, which reapplies GetColor to the changed
                    // vaccine.
                    ReadRecord();
                }
            }
        }

        /// <summary>
        /// Event du bouton Géré
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void CheckedManaged(object sender, RoutedEventArgs e)
        {
            // Acts on the row whose checkbox raised the event, whichever row is selected. Loading a
            // row also raises it, for a vaccine already managed, which changes nothing.
            var vaccin = (sender as CheckBox).DataContext as Vaccination;
            if (vaccin != null && !vaccin.IsSelfManaged)
            {
                // The checkbox binding is OneWay, so the flag is stored here and saved at once.
                vaccin.IsSelfManaged = true;
                DbContext.Update(vaccin);
                DbContext.SaveChanges();

                DataGridRow.GetRowContainingElement(sender as CheckBox).Background = new SolidColorBrush(Colors.GreenYellow);
            }
        }

        /// <summary>
        /// Event du bouton Géré
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void UncheckedManaged(object sender, RoutedEventArgs e)
        {
            var vaccin = (sender as CheckBox).DataContext as Vaccination;
            if (vaccin != null && vaccin.IsSelfManaged)
            {
                vaccin.IsSelfManaged = false;
                DbContext.Update(vaccin);
                DbContext.SaveChanges();

                DataGridRow.GetRowContainingElement(sender as CheckBox).Background = new SolidColorBrush(Colors.Red);
            }
        }
    }
}
