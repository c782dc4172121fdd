/*
 * Manages closure periods (Conge rows). It lists those starting in the month shown by
 * offDayCalendar, shows the chosen one as a range in newCongeCalendar, and saves or deletes it
 * through the shared SQLiteDatabaseContext. FetchConges reloads the month's list and picks a row,
 * and ReadRecord copies that row into the calendars. SelectedConge is the state every handler
 * reads and writes. Saving turns weekday presences in the range into the "CC" type at zero price,
 * while deleting hands presences back to each child's UpdatePresence.
 */
using DRARELIA.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;


namespace DRARELIA
{
    public partial class OffDayPage : Page
    {
        public SQLiteDatabaseContext DbContext;
        public List<Conge> ListConges;
        /// <summary>
        /// Starts as an empty Conge so ReadRecord and the handlers always have an object to read; a
        /// CongeId of zero marks one not yet stored.
        /// </summary>
        public Conge SelectedConge = new Conge();
        public OffDayPage(SQLiteDatabaseContext context)
        {
            InitializeComponent();
            DbContext = context;
            // DbContext must be set before this call. With no argument, the month's latest
            // closure, if any, is selected.
            FetchConges();
            offDayCalendar.IsTodayHighlighted = false;
            newCongeCalendar.IsTodayHighlighted = false;
        }
        private void ActionCreateConge(object sender, RoutedEventArgs e)
        {
            // A new Conge is a single day, the first of the displayed month, with CongeId zero, so
            // ActionSave adds it instead of replacing a row.
            SelectedConge = new Conge
            {
                DateDebut = new DateTime(offDayCalendar.DisplayDate.Year, offDayCalendar.DisplayDate.Month, 1),
                DateFin = new DateTime(offDayCalendar.DisplayDate.Year, offDayCalendar.DisplayDate.Month, 1),
            };
            ReadRecord();
            groupBoxContent2.Visibility = Visibility.Visible;
        }
        private void Calendar_DisplayModeChanged(object sender, CalendarModeChangedEventArgs e)
        {
            if (DbContext != null)
            {
                FetchConges();
            }
            // Returns the calendar to Month view whenever the user switches to the year or decade
            // view.
            offDayCalendar.DisplayMode = CalendarMode.Month;
        }

        /// <summary>
        /// With selected given, the calendar jumps to its month and that row is reselected. Without
        /// it, the last row by start date is chosen, or the detail box hides if the month has none.
        /// </summary>
        private void FetchConges(Conge selected = null)
        {
            if (selected != null)
            {
                offDayCalendar.DisplayDate = new DateTime(selected.DateDebut.Year, selected.DateDebut.Month, 1);
            }
            else
            {
                offDayCalendar.DisplayDate = new DateTime(offDayCalendar.DisplayDate.Year, offDayCalendar.DisplayDate.Month, 1);
            }
            DateTime DateStart = offDayCalendar.DisplayDate, DateStop;
            // DateStop is one second before the next month's first day, e.g. the last day of a
            // 30-day month at 23:59:59, so the inclusive bounds cover the whole month.
            DateStop = offDayCalendar.DisplayDate.AddMonths(1).AddSeconds(-1);
            // Only DateDebut is filtered, so a closure that starts in the previous month and runs
            // into this one is not listed here.
            ListConges = DbContext.Conge.Where(x => x.DateDebut >= DateStart && x.DateDebut <= DateStop).OrderBy(x => x.DateDebut).ToList();
            listConges.ItemsSource = ListConges;
            if (ListConges.Count > 0 && selected == null)
            {
                SelectedConge = ListConges.Last();
                listConges.SelectedItem = ListConges.Last();
                ReadRecord();
            }
            else
            {
                if (selected != null)
                {
                    SelectedConge = selected;
                    listConges.SelectedItem = selected;
                    ReadRecord();
                }
                else
                {
                    groupBoxContent2.Visibility = Visibility.Hidden;
                }
            }
        }
        private void DataGridSelectionChanged(object sender, SelectedCellsChangedEventArgs e)
        {
            if (listConges.SelectedItem != null)
            {
                SelectedConge = (Conge)listConges.SelectedItem;
                groupBoxContent2.Visibility = Visibility.Visible;
                ReadRecord();
            }
            else
            {
                groupBoxContent2.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// A multi-day closure becomes a selected range and also moves offDayCalendar to its start
        /// month; a one-day closure becomes a single selected date.
        /// </summary>
        private void ReadRecord()
        {
            newCongeCalendar.SelectedDates.Clear();
            if (SelectedConge.DateDebut != SelectedConge.DateFin)
            {
                newCongeCalendar.SelectedDates.AddRange(SelectedConge.DateDebut, SelectedConge.DateFin);
                newCongeCalendar.DisplayDate = SelectedConge.DateDebut;
                offDayCalendar.DisplayDate = SelectedConge.DateDebut;
                return;
            }
            newCongeCalendar.SelectedDate = SelectedConge.DateDebut;
            newCongeCalendar.DisplayDate = SelectedConge.DateDebut;
            newCongeCalendar.DisplayDate = SelectedConge.DateDebut;
        }
        private void ActionSave(object sender, RoutedEventArgs e)
        {
            // An existing closure whose range changed is replaced: the row is removed, its old
            // weekdays are restored from each child's schedule, and a new Conge is created for the
            // new range. Throws if no date is selected in newCongeCalendar.
            if ((newCongeCalendar.SelectedDates.Min() != SelectedConge.DateDebut || newCongeCalendar.SelectedDates.Max() != SelectedConge.DateFin) && SelectedConge.CongeId > 0)
            {
                DbContext.Conge.Remove(SelectedConge);
                DbContext.SaveChanges();
                // The loop reads the removed row's old dates, which is why SelectedConge is
                // replaced only afterwards.
                foreach (var item in DbContext.Presences.Where(x => x.Jour >= SelectedConge.DateDebut && x.Jour <= SelectedConge.DateFin).ToList())
                {
                    if (item.Jour.DayOfWeek != DayOfWeek.Saturday && item.Jour.DayOfWeek != DayOfWeek.Sunday)
                    {
                        DbContext.Enfants.Find(item.EnfantFk).UpdatePresence(DbContext, item.Jour, item);
                    }
                }
                SelectedConge = new Conge();
            }
            // SelectedDates keeps the order in which the range was dragged, so Min and Max give its
            // ends whichever way it was picked.
            SelectedConge.DateDebut = newCongeCalendar.SelectedDates.Min();
            SelectedConge.DateFin = newCongeCalendar.SelectedDates.Max();
            if (SelectedConge.CongeId == 0)
            {
                DbContext.Conge.Add(SelectedConge);
            }
            var presences = DbContext.Presences.Where(x => x.Jour >= SelectedConge.DateDebut && x.Jour <= SelectedConge.DateFin).ToList();
            // First throws if no presence type has the abbreviation "CC".
            var congeType = DbContext.TypePresences.Where(x => x.Abbreviation == "CC").First();
            foreach (Presence p in presences)
            {
                if (p.Jour.DayOfWeek != DayOfWeek.Saturday && p.Jour.DayOfWeek != DayOfWeek.Sunday)
                {
                    p.TypePresence = congeType;
                    p.TypePresenceId = congeType.TypePresenceId;
                    p.Prix = 0;
                }
            }
            DbContext.SaveChanges();
            // The confirmation is shown only once SaveChanges has succeeded.
            MessageBox.Show("Le congé a été sauvegardé avec succès", "Les Petits Pas", MessageBoxButton.OK, MessageBoxImage.Information);
            // Passing the saved Conge moves the list to its month and keeps it selected.
            FetchConges(SelectedConge);
        }

        private void ActionDelete(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show("Voulez-vous supprimer ce congé ? \n" +
                "Les prestations liées à ce congé seront modifiées suivant l'horaire de chaque enfant." +
                "Voulez-vous continuer ?", "Question", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
            {
                return;
            }
            // A Conge never saved has no row to remove, but its range still has its presences
            // recomputed below.
            if (SelectedConge.CongeId != 0)
            {
                DbContext.Conge.Remove(SelectedConge);
                DbContext.SaveChanges();
            }
            foreach (var item in DbContext.Presences.Where(x => x.Jour >= SelectedConge.DateDebut && x.Jour <= SelectedConge.DateFin).ToList())
            {
                // Every presence in the range, weekend days included, is handed to its child's
                // UpdatePresence before one final save.
                DbContext.Enfants.Find(item.EnfantFk).UpdatePresence(DbContext, item.Jour, item);
            }
            DbContext.SaveChanges();
            FetchConges();
        }
        
        private void OffDayCalendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing a capture still held by a CalendarItem keeps the calendar from swallowing
            // the first click on another control.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }
    }
}
