/*
 * Lets the user browse, create, edit and delete GroupeItem records through DbContext, and shows a
 * weekly planning grid of the children attached to the item on display. ResetGroupList fills the
 * listGroupes grid from one of four queries chosen by comboSort, selects the first row and calls
 * ReadRecord. ReadRecord copies SelectedGroupeItem into the form controls and combo boxes, reloads
 * ListEnfants for it and rebuilds the planning through CreatePlannings. ActionSave and
 * ActionDelete write SelectedGroupeItem back or remove it, then call ResetGroupList, so a
 * non-empty list selects its first row again. DeleteGroupe relies on ListEnfants having been
 * loaded by ReadRecord for the same item.
 */
using DRARELIA.Model;
using DRARELIA.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DRARELIA
{
    /// <summary>
    /// Interaction logic for EditGroupesPage.xaml
    /// </summary>
    public partial class EditGroupesPage : Page
    {
        /// <summary>
        /// Context passed in by the caller; every query and save on this page goes through it.
        /// </summary>
        private readonly SQLiteDatabaseContext DbContext;
        /// <summary>
        /// Loaded once by the constructor in descending name order and not reloaded by this page,
        /// so index 0 in comboGroupe is the group whose name sorts last.
        /// </summary>
        public List<Groupe> ListGroupes;
        public List<SousGroupe> ListSousGroupes;
        /// <summary>
        /// Rows shown in listGroupes; replaced by each ResetGroupList call.
        /// </summary>
        public List<GroupeItem> ListGroupeItems;
        /// <summary>
        /// Children whose GroupeFk equals the displayed item's GroupeItemId, in NumOrdre order; set
        /// by ReadRecord and used by CreatePlannings and DeleteGroupe.
        /// </summary>
        public List<Enfant> ListEnfants;

        public Groupe SelectedGroupe = new Groupe();
        public SousGroupe SelectedSousGroupe = new SousGroupe();
        /// <summary>
        /// Starts as an empty instance so ReadRecord and ActionSave have an object before any row
        /// is chosen; ActionSave treats a GroupeItemId of 0 as a record not yet stored.
        /// </summary>
        public GroupeItem SelectedGroupeItem = new GroupeItem();

        public EditGroupesPage(SQLiteDatabaseContext context)
        {
            this.InitializeComponent();
            DbContext = context;
            ListGroupes = DbContext.Groupes.OrderByDescending(x => x.Nom).ToList();
            ListSousGroupes = DbContext.SousGroupes.OrderByDescending(x => x.Nom).ToList();
            ListGroupeItems = GroupeItem.ListGroupeItemsActifs(DbContext, DateTime.Today).ToList();
            comboGroupe.ItemsSource = ListGroupes;
            comboGroupe.DisplayMemberPath = "Nom";
            // Until a record is read, the sub-group list holds only names starting with "NID";
            // ReadRecord replaces this source.
            comboSousGroupe.ItemsSource = ListSousGroupes.Where(x => x.Nom.StartsWith("NID"));
            comboSousGroupe.DisplayMemberPath = "Nom";
            comboSort.SelectedIndex = 0;
            // Fills the list for the first sort choice and shows its first record.
            ResetGroupList(0);
        }
        private void ActionCreateGroupe(object sender, RoutedEventArgs e)
        {
            // Nothing is stored here; ActionSave inserts the new item as long as its GroupeItemId
            // is still 0.
            SelectedGroupeItem = new();
            SelectedGroupeItem.Nom = "Nom du groupe";
            SelectedGroupeItem.Referente = "Référente du groupe";
            SelectedGroupeItem.DateDebut = DateTime.Today;
            SelectedGroupeItem.DateFin = DateTime.Today;
            // First throws if no sub-group is named exactly "NID 1"; the non-zero SousGroupeFk
            // makes ReadRecord select that sub-group and its parent group.
            SelectedGroupeItem.SousGroupeFk = ListSousGroupes.First(x => x.Nom == "NID 1").SousGroupeId;
            ReadRecord();
            groupBoxContent.Visibility = Visibility.Visible;
            groupBoxContent2.Visibility = Visibility.Visible;
        }
        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (listGroupes.SelectedItem != null)
            {
                // The form follows the grid: each change of selected row reloads the controls and
                // the planning from that row's item.
                SelectedGroupeItem = listGroupes.SelectedItem as GroupeItem;
                ReadRecord();
            }
        }
        private void ReadRecord()
        {
            tNom.Text = SelectedGroupeItem.Nom;
            tReferente.Text = SelectedGroupeItem.Referente;
            datePickerStart.SelectedDate = SelectedGroupeItem.DateDebut;
            datePickerStop.SelectedDate = SelectedGroupeItem.DateFin;
            // A SousGroupeFk of 0 means no sub-group is set, so the defaults of the else branch
            // apply.
            if (SelectedGroupeItem.SousGroupeFk != 0)
            {
                SousGroupe tmpSousGroupe = ListSousGroupes.First(x => x.SousGroupeId == SelectedGroupeItem.SousGroupeFk);
                Groupe tmpGroupe = ListGroupes.First(x => x.GroupeId == tmpSousGroupe.GroupeFk);
                // Sub-groups are tied to a group here by name prefix, not by GroupeFk: a group
                // named "NID" lists "NID 1" and any other name starting with "NID".
                comboSousGroupe.ItemsSource = ListSousGroupes.Where(x => x.Nom.StartsWith(tmpGroupe.Nom)).OrderBy(x => x.Nom);
                comboGroupe.SelectedItem = tmpGroupe;
                // The sub-group is selected after the group because, if
                // ComboGroupe_SelectionChanged runs for the group change, it replaces the
                // sub-group list and selects its first entry, which would overwrite this choice.
                comboSousGroupe.SelectedItem = tmpSousGroupe;
            }
            else
            {
                comboSousGroupe.ItemsSource = ListSousGroupes.Where(x => x.Nom.StartsWith("NID")).OrderBy(x => x.Nom);
                // Index 0 is the group whose name sorts last, since ListGroupes is in descending
                // name order.
                comboGroupe.SelectedIndex = 0;
                comboSousGroupe.SelectedIndex = 0;
            }
            // Reloaded from the database on every read, so the planning and a later DeleteGroupe
            // work on the children of this same item.
            ListEnfants = DbContext.Enfants.Where(x => x.GroupeFk == SelectedGroupeItem.GroupeItemId).OrderBy(x => x.NumOrdre).ToList();
            CreatePlannings();
        }
        private void ActionSave(object sender, RoutedEventArgs e)
        {
            SelectedGroupeItem.Nom = tNom.Text;
            SelectedGroupeItem.Referente = tReferente.Text;
            // A cleared date is saved as the default date, which for DateFin means no end date.
            SelectedGroupeItem.DateDebut = datePickerStart.SelectedDate ?? new DateTime();
            SelectedGroupeItem.DateFin = datePickerStop.SelectedDate ?? new DateTime();
            SelectedGroupeItem.SousGroupeFk = (comboSousGroupe.SelectedItem as SousGroupe).SousGroupeId;
            // An id of 0 means the item came from ActionCreateGroupe and is not in the database
            // yet; Add inserts it, otherwise Update marks the existing row as changed, and
            // SaveChanges writes either at once.
            if (SelectedGroupeItem.GroupeItemId == 0)
            {
                DbContext.GroupeItems.Add(SelectedGroupeItem);
                DbContext.SaveChanges();
                MessageBox.Show("Le groupe a été ajouté avec succès", "Crèche Arc-en-ciel", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                DbContext.GroupeItems.Update(SelectedGroupeItem);
                DbContext.SaveChanges();
                MessageBox.Show("Les informations ont été mises à jour avec succès", "Crèche Arc-en-ciel", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // Reloading re-selects the first row, so after saving, the form may show a different
            // item than the one just saved.
            ResetGroupList(comboSort.SelectedIndex);
        }
        private void ComboSort_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ResetGroupList((sender as ComboBox).SelectedIndex);
        }
        private void ResetGroupList(int index)
        {
            if(index == 0)
            {
                // Clearing ItemsSource first makes the grid drop its old rows before binding to
                // the new list.
                listGroupes.ItemsSource = null;
                ListGroupeItems = GroupeItem.ListGroupeItemsActifs(DbContext, DateTime.Today);
                listGroupes.ItemsSource = ListGroupeItems;
            }
            else if(index == 1)
            {
                listGroupes.ItemsSource = null;
                ListGroupeItems = GroupeItem.ListGroupeItemsActifsAndFutures(DbContext, DateTime.Today);
                listGroupes.ItemsSource = ListGroupeItems;
            }
            else if(index == 2)
            {
                listGroupes.ItemsSource = null;
                ListGroupeItems = GroupeItem.ListGroupeItemsInactifs(DbContext, DateTime.Today);
                listGroupes.ItemsSource = ListGroupeItems;
            }
            else
            {
                listGroupes.ItemsSource = null;
                // Any other index lists every item, latest start date first.
                ListGroupeItems = DbContext.GroupeItems.OrderByDescending(x => x.DateDebut).ToList();
                listGroupes.ItemsSource = ListGroupeItems;
            }
            // An empty result hides both edit panels and leaves SelectedGroupeItem as it was.
            if(ListGroupeItems.Count > 0)
            {
                groupBoxContent.Visibility = Visibility.Visible;
                groupBoxContent2.Visibility = Visibility.Visible;
                // Selecting the first row makes it the grid's current item; ReadRecord then
                // refreshes the form and planning from SelectedGroupeItem.
                listGroupes.SelectedItem = ListGroupeItems.First();
                ReadRecord();
            }
            else
            {
                groupBoxContent.Visibility = Visibility.Collapsed;
                groupBoxContent2.Visibility = Visibility.Collapsed;
            }
        }
        private void ActionDelete(object sender, RoutedEventArgs e)
        {
            // Items never saved have nothing to delete, so the dialog only appears for stored
            // ones; No and Cancel both leave everything unchanged.
            if(SelectedGroupeItem.GroupeItemId != 0)
            { 
                switch (MessageBox.Show("Souhaitez-vous vraiment supprimer ce groupe ?", "Crèche Arc-en-ciel", MessageBoxButton.YesNoCancel, MessageBoxImage.Warning))
                {
                    case MessageBoxResult.Cancel:
                        break;
                    case MessageBoxResult.Yes:
                        DeleteGroupe(SelectedGroupeItem);
                        // Update the listGroupes
                        ResetGroupList(comboSort.SelectedIndex);
                        break;
                }
            }
        }
        private void DeleteGroupe(GroupeItem groupe)
        {
            // Children are detached, not deleted: each child loaded by ReadRecord for the
            // displayed item gets GroupeFk 0 before the group row is removed, and one SaveChanges
            // writes both.
            foreach (Enfant enfant in ListEnfants)
            {
                enfant.GroupeFk = 0;

            }
            DbContext.Enfants.UpdateRange(ListEnfants);
            DbContext.GroupeItems.Remove(groupe);
            DbContext.SaveChanges();
            ResetGroupList(comboSort.SelectedIndex);
        }
        private void ComboGroupe_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Sub-groups are matched to the chosen group by name prefix, as in ReadRecord, sorted
            // ascending, and the first one is selected.
            comboSousGroupe.ItemsSource = ListSousGroupes.Where(x => x.Nom.StartsWith((comboGroupe.SelectedItem as Groupe).Nom)).OrderBy(x => x.Nom);
            comboSousGroupe.SelectedIndex = 0;
        }
        private void CreatePlannings()
        {
            // Rows are added through Items rather than ItemsSource, so rows and columns are
            // cleared first to avoid stacking them on every ReadRecord.
            planningDataGrid.Items.Clear();
            planningDataGrid.Columns.Clear();
            CreateColumnsHeaders();
            // One row per child active today, in NumOrdre order; children not active today get no
            // row of their own.
            foreach (Enfant enfant in ListEnfants.ToList().Where(x => x.IsActif(DateTime.Today)).OrderBy(x => x.NumOrdre).ToList())
            {
                ReportPlanningRow child_planning = new(DbContext, enfant, DateTime.Today);
                planningDataGrid.Items.Add(child_planning);
            }
            // The two summary rows receive the whole ListEnfants, including children not active
            // today, with the flags 0 and 1; they are added last so they sit under the child rows.
            var totalMatin = new ReportPlanningRow(DbContext, ListEnfants, 0, DateTime.Today);
            var totalApresMidi = new ReportPlanningRow(DbContext, ListEnfants, 1, DateTime.Today);
            planningDataGrid.Items.Add(totalMatin);
            planningDataGrid.Items.Add(totalApresMidi);
        }
        private void CreateColumnsHeaders()
        {

            // Width shared by the five weekday columns.
            int sizehoraires = 60;
            planningDataGrid.Columns.Clear();
            // Each column binds by property name to the rows added in CreatePlannings; a name that
            // does not match leaves its cells empty without raising an error.
            var firstnameheader = new DataGridTextColumn();
            firstnameheader.Header = "Prénom";
            firstnameheader.Width = 150;
            firstnameheader.Binding = new System.Windows.Data.Binding("PrenomEnfant");
            planningDataGrid.Columns.Add(firstnameheader);
            var lastnameheader = new DataGridTextColumn();
            lastnameheader.Header = "Nom";
            lastnameheader.Width = 150;
            lastnameheader.Binding = new System.Windows.Data.Binding("NomEnfant");
            planningDataGrid.Columns.Add(lastnameheader);
            var datenaissanceheader = new DataGridTextColumn();
            datenaissanceheader.Header = "D.N";
            datenaissanceheader.Binding = new System.Windows.Data.Binding("DateNaissance");
            planningDataGrid.Columns.Add(datenaissanceheader);
            var mondayheader = new DataGridTextColumn();
            mondayheader.Header = "Lundi";
            mondayheader.Width = sizehoraires;
            mondayheader.Binding = new System.Windows.Data.Binding("Lundi");
            planningDataGrid.Columns.Add(mondayheader);
            var tuesdayheader = new DataGridTextColumn();
            tuesdayheader.Header = "Mardi";
            tuesdayheader.Width = sizehoraires;
            tuesdayheader.Binding = new System.Windows.Data.Binding("Mardi");
            planningDataGrid.Columns.Add(tuesdayheader);
            var wednesdayheader = new DataGridTextColumn();
            wednesdayheader.Header = "Mercredi";
            wednesdayheader.Width = sizehoraires;
            wednesdayheader.Binding = new System.Windows.Data.Binding("Mercredi");
            planningDataGrid.Columns.Add(wednesdayheader);
            var thursdayheader = new DataGridTextColumn();
            thursdayheader.Header = "Jeudi";
            thursdayheader.Width = sizehoraires;
            thursdayheader.Binding = new System.Windows.Data.Binding("Jeudi");
            planningDataGrid.Columns.Add(thursdayheader);
            var fridayheader = new DataGridTextColumn();
            fridayheader.Header = "Vendredi";
            fridayheader.Width = sizehoraires;
            fridayheader.Binding = new System.Windows.Data.Binding("Vendredi");
            planningDataGrid.Columns.Add(fridayheader);
            // Untitled last column showing each row's Note value.
            var noteheader = new DataGridTextColumn();
            noteheader.Header = "";
            noteheader.Binding = new System.Windows.Data.Binding("Note");
            planningDataGrid.Columns.Add(noteheader);
        }
    }
}
