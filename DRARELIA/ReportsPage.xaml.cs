/*
 * Builds reports in a WPF data grid and writes them to Excel files: monthly or annual presence
 * tables with amounts, a table of vaccine dates per child, or a weekly planning for chosen groups.
 * The combo boxes, the group list and the calendar set ReportType and PeriodType, then call
 * initFetchData. initFetchData resets the panels and starts a BackgroundWorker on FetchData with
 * the calendar's date. FetchData reads the database off the UI thread, pushes columns and rows
 * into the grid through Dispatcher.Invoke and reports progress; at 100 the data box replaces the
 * progress box. The export buttons reuse what the last fetch left in ListEnfants and
 * ListAnnualyRows.
 */
using Microsoft.Win32;
using DRARELIA.Model;
using DRARELIA.Reports;
using DRARELIA.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DRARELIA
{
    public partial class ReportsPage : Page
    {
        /// <summary>
        /// Stored by the constructor; every query on this page goes through it, whether it runs on
        /// the worker thread or on the UI thread.
        /// </summary>
        private readonly DRARELIA.Model.SQLiteDatabaseContext DbContext;
        /// <summary>
        /// Groups active today or starting later, loaded once in the constructor; they are the
        /// items of listBoxGroupes, so a planning can only cover these groups.
        /// </summary>
        private readonly List<GroupeItem> ListGroupes = new List<GroupeItem>();
        /// <summary>
        /// Children of the last presence or medical fetch, replaced on the worker thread by each
        /// run. Generate_Report exports this list for the monthly file, so the file covers the
        /// children of the month last fetched.
        /// </summary>
        public List<Enfant> ListEnfants;
        /// <summary>
        /// Groups picked in listBoxGroupes, copied when the report type becomes 2 and on every
        /// selection change in that mode; CreatePlannings and Generate_Horaire read it.
        /// </summary>
        List<GroupeItem> ListSelectedGroupes = new List<GroupeItem>();
        /// <summary>
        /// A new worker is made for each fetch; initFetchData starts one only when this is null or
        /// not busy, so a request made during a running fetch is dropped, not queued.
        /// </summary>
        private BackgroundWorker Worker;
        /// <summary>
        /// Rows of the annual grid in display order, blank group separators and the final total row
        /// included; rebuilt by each annual fetch and handed as is to the annual Excel export.
        /// </summary>
        public List<ReportPresencesAnnuallyRow> ListAnnualyRows = new List<ReportPresencesAnnuallyRow>();
        /// <summary>
        /// Display date that last started a fetch from Calendar_DisplayModeChanged; a mode change
        /// that keeps the same date does not fetch again.
        /// </summary>
        private DateTime CurrentDate = DateTime.Today;

        /// <summary>
        /// 0 for one month, 1 for a whole year; set from comboTypeCalender's index. It picks the
        /// calendar mode, the export file and, with ReportType 0, the branch of FetchData and
        /// CreateColumns.
        /// </summary>
        private int PeriodType;
        /// <summary>
        /// 0 for presence reports, 1 for the vaccine table, 2 for the group planning; set from
        /// comboTypeReport's index and read on the worker thread as well as on the UI thread.
        /// </summary>
        private int ReportType;

        /// <summary>
        /// Binding paths of the 24 month columns of the annual grid, two per month in calendar
        /// order: an even index is the JC count, an odd one the 1/2 count. Index 2 × (month − 1) is
        /// a month's JC column, e.g. 6 for April.
        /// </summary>
        private readonly string[] MonthBindingArray = {"JanuaryJC", "JanuaryDemi", "FebruaryJC", "FebruaryDemi", "MarchJC", "MarchDemi", "AprilJC", "AprilDemi",
                                                      "MayJC", "MayDemi", "JuneJC", "JuneDemi", "JulyJC", "JulyDemi", "AugustusJC", "AugustusDemi",
                                                      "SeptemberJC", "SeptemberDemi", "OctoberJC", "OctoberDemi", "NovemberJC", "NovemberDemi", "DecemberJC", "DecemberDemi"};

        /// <summary>
        /// Each SelectedIndex assignment below that changes a selection raises its handler, which
        /// calls initFetchData. RunWorkerAsync marks the worker busy at once, so a second such call
        /// made here before the first fetch ends is ignored.
        /// </summary>
        public ReportsPage(DRARELIA.Model.SQLiteDatabaseContext context)
        {
            InitializeComponent();
            DbContext = context;
            // Groups are taken as of today, not as of the calendar date, and are not reloaded when
            // the calendar moves.
            ListGroupes = GroupeItem.ListGroupeItemsActifsAndFutures(DbContext, DateTime.Today);
            listBoxGroupes.ItemsSource = ListGroupes;
            listBoxGroupes.DisplayMemberPath = "Nom";

            comboTypeCalender.SelectedIndex = 0;
            comboTypeReport.SelectedIndex = 0;
            // While ReportType is not 2, ListBoxGroupes_SelectionChanged ignores selection
            // changes, so ComboTypeReport_SelectionChanged takes this preselection when "Horaire"
            // is picked.
            listBoxGroupes.SelectedIndex = 0;

            // The group list only matters for the planning; ComboTypeReport_SelectionChanged
            // enables it when index 2 is chosen.
            listBoxGroupes.IsEnabled = false;
            // Year mode lists months to pick, matching the monthly report selected above;
            // Calendar_DisplayModeChanged keeps the calendar from going down to the day view.
            reportsCalendar.DisplayMode = CalendarMode.Year;
        }

        /// <summary>
        /// Runs whenever the calendar changes mode, which also happens when a month or a year is
        /// clicked. If the display date moved, data is fetched again for the new date. The mode is
        /// then forced back: Year, to pick a month, for monthly and planning reports, and Decade,
        /// to pick a year, for the annual one.
        /// </summary>
        private void Calendar_DisplayModeChanged(object sender, CalendarModeChangedEventArgs e)
        {
            // Skips calls made before the constructor has stored the context. CurrentDate is
            // updated only after initFetchData, so if the mode assignment below raises this
            // handler again, the dates already match and no second fetch starts.
            if(DbContext != null && CurrentDate != (sender as Calendar).DisplayDate)
            {
                initFetchData();
                CurrentDate = (sender as Calendar).DisplayDate;
            }

            if (PeriodType == 0 || ReportType == 2)
            {
                reportsCalendar.DisplayMode = CalendarMode.Year;
            } else
            {
                reportsCalendar.DisplayMode = CalendarMode.Decade;
            }
        }

        /// <summary>
        /// Index 0 gives presence reports, 1 the vaccine table and 2 the planning. Each branch sets
        /// which controls may be used, then starts a fetch. The vaccine table ignores both the
        /// period and the groups; the planning reads the groups and the calendar date but not the
        /// period.
        /// </summary>
        private void ComboTypeReport_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if((sender as ComboBox).SelectedIndex == 0)
            {
                ReportType = 0;
                reportsCalendar.IsEnabled = true;
                comboTypeCalender.IsEnabled = true;
                listBoxGroupes.IsEnabled = false;
                initFetchData();
            } else if ((sender as ComboBox).SelectedIndex == 1)
            {
                ReportType = 1;
                reportsCalendar.IsEnabled = true;
                comboTypeCalender.IsEnabled = false;
                listBoxGroupes.IsEnabled = false;
                initFetchData();
            } else {
                listBoxGroupes.IsEnabled = true;
                reportsCalendar.IsEnabled = true;
                comboTypeCalender.IsEnabled = false;

                ReportType = 2;
                // Takes the selection as it stands, because ListBoxGroupes_SelectionChanged
                // ignored every change made while another report type was shown.
                ListSelectedGroupes = listBoxGroupes.SelectedItems.Cast<GroupeItem>().ToList();
                initFetchData();
            }
        }

        /// <summary>
        /// Index 0 selects one month and index 1 a whole year. Either way the calendar jumps back
        /// to the first day of the current month, which is the start date FetchData's monthly
        /// branch counts a month from.
        /// </summary>
        private void ComboTypeCalender_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if((sender as ComboBox).SelectedIndex == 0)
            {
                PeriodType = 0;
                // Year mode lets the user pick a month.
                reportsCalendar.DisplayMode = CalendarMode.Year;
                reportsCalendar.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                initFetchData();
            } else { 
                PeriodType = 1;
                // Decade mode lets the user pick a year; FetchData then widens whatever date it
                // gets to that whole calendar year.
                reportsCalendar.DisplayMode = CalendarMode.Decade;
                reportsCalendar.DisplayDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                initFetchData();
            }
        }

        /// <summary>
        /// Resets the page for a new run and starts it. The three remarks show only for the annual
        /// presence report; bGenerate shows for both presence reports, bGeneratePlanning for the
        /// planning, and neither for the vaccine table. The calendar is disabled for the vaccine
        /// table, whose children are taken as of today.
        /// </summary>
        private void initFetchData()
        {
            // While a fetch runs nothing happens at all; the caller's request is lost, not
            // delayed.
            if (Worker == null || !Worker.IsBusy)
            {
                dataBox.Visibility = Visibility.Hidden;
                remark1.Visibility = Visibility.Hidden;
                remark2.Visibility = Visibility.Hidden;
                remark3.Visibility = Visibility.Hidden;
                // A hidden element still takes its layout space, so the heights drop to 0 as well;
                // only the annual branch gives the remarks back a height of 30.
                remark1.Height = 0;
                remark2.Height = 0;
                remark3.Height = 0;
                progressBox.Visibility = Visibility.Visible;

                if (ReportType == 0 && PeriodType == 0)
                {
                    bGenerate.Visibility = Visibility.Visible;
                    bGeneratePlanning.Visibility = Visibility.Hidden;
                    reportsCalendar.IsEnabled = true;
                } else if(ReportType == 0 && PeriodType == 1)
                {
                    remark1.Visibility = Visibility.Visible;
                    remark2.Visibility = Visibility.Visible;
                    remark3.Visibility = Visibility.Visible;
                    remark1.Height = 30;
                    remark2.Height = 30;
                    remark3.Height = 30;

                    bGenerate.Visibility = Visibility.Visible;
                    bGeneratePlanning.Visibility = Visibility.Hidden;
                    reportsCalendar.IsEnabled = true;
                } else if(ReportType == 2)
                {
                    bGenerate.Visibility = Visibility.Hidden;
                    bGeneratePlanning.Visibility = Visibility.Visible;
                    reportsCalendar.IsEnabled = true;
                } else
                {
                    bGenerate.Visibility = Visibility.Hidden;
                    bGeneratePlanning.Visibility = Visibility.Hidden;
                    reportsCalendar.IsEnabled = false;
                }

                // Rows are cleared here on the UI thread before the worker starts, so FetchData
                // only ever appends.
                reportDataGrid.Items.Clear();
                // A fresh worker every run, so handlers from an earlier run are never attached
                // twice.
                Worker = new BackgroundWorker();
                Worker.WorkerReportsProgress = true;
                Worker.DoWork += new DoWorkEventHandler(FetchData);
                Worker.ProgressChanged += new ProgressChangedEventHandler(Worker_ProgressChanged);
                Worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(Worker_RunWorkerCompleted);
                // The calendar date is read here on the UI thread and passed as the argument, so
                // FetchData gets its start date without reading the control.
                Worker.RunWorkerAsync(reportsCalendar.DisplayDate);
            } 
        }

        /// <summary>
        /// Runs on the UI thread for each ReportProgress call. Only exactly 100 swaps the progress
        /// box for the data box and enables again the three controls FetchData disabled. The loops
        /// add one integer step per child, so they can reach 100 early: with 4 children each adds
        /// 25 and the total row arrives after the data box shows; with 3 the loop stops at 99 and
        /// FetchData's final call gives 100.
        /// </summary>
        public void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
            if(e.ProgressPercentage == 100)
            {
                progressBox.Visibility = Visibility.Hidden;
                dataBox.Visibility = Visibility.Visible;
                reportsCalendar.IsEnabled = true;
                comboTypeCalender.IsEnabled = true;
                comboTypeReport.IsEnabled = true;
            }
        }

        /// <summary>
        /// Runs on the UI thread. An exception in FetchData is shown, and the page is left as at
        /// 100, with its controls enabled again.
        /// </summary>
        public void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On success nothing is done here, since FetchData's own report of 100 already showed
            // the data.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Error);
                // A fresh 100 event puts the page in its finished state, so the progress box does
                // not stay on screen after a failure.
                Worker_ProgressChanged(sender, new ProgressChangedEventArgs(100, null));
            }
        }

        /// <summary>
        /// Runs on the worker thread. Every change to a control goes through Dispatcher.Invoke. The
        /// last call reports 100, and that is what shows the data box; an exception skips it and
        /// is shown by Worker_RunWorkerCompleted.
        /// </summary>
        public void FetchData(object sender, DoWorkEventArgs e)
        {
            // Calendar date passed by initFetchData; the annual branch widens it to its year,
            // while the medical and planning branches do not use it.
            DateTime DateStart = (DateTime)e.Argument;
            (sender as BackgroundWorker).ReportProgress(0);

            // Monthly presence report: one row per child returned for the end of the month, a
            // blank row between groups and one total row at the bottom.
            if (ReportType == 0 && PeriodType == 0)
            {
                // Last second of the month: a start of 1 March at 00:00 gives 31 March at
                // 23:59:59.
                DateTime DateEnd = DateStart.AddMonths(1).AddSeconds(-1);

                ListEnfants = Enfant.ListEnfantsReportActifs(DbContext, DateEnd, true);
 
                // Dispatcher.Invoke blocks the worker until the UI thread has locked the controls
                // and rebuilt the columns, so the first row never arrives before its columns
                // exist.
                Dispatcher.Invoke(() =>
                {
                    reportsCalendar.IsEnabled = false;
                    comboTypeCalender.IsEnabled = false;
                    comboTypeReport.IsEnabled = false;
                    CreateColumns(DateStart);
                });

                // Seeded with the first child's group, so no blank row goes before the first
                // group; it is 0 when there is no child, and the loop then does not run.
                int lastGroupeItemId = ListEnfants.FirstOrDefault()?.GroupeFk ?? 0;
                // Presence types are loaded once and shared by every row instead of being read per
                // child.
                var ListTypesPresences = DbContext.TypePresences.ToList();
                // Integer step per child; Math.Max avoids a division by zero when there is no
                // child. With more than 100 children the step is 0 and the bar stays at 0 until
                // the final 100.
                int progressBasePercent = 100 / Math.Max(ListEnfants.Count, 1);
                int progessCurrentPercent = 0;

                foreach (Enfant tmpEnfant in ListEnfants)
                {
                    // A blank row marks each change of group between consecutive children, so
                    // groups are separated cleanly only as far as ListEnfants keeps each group's
                    // children together.
                    if(lastGroupeItemId != tmpEnfant.GroupeFk)
                    {
                        ReportPresencesMonthlyRow reportEmptyData = new ReportPresencesMonthlyRow();
                        Dispatcher.Invoke(() =>
                        {
                            reportDataGrid.Items.Add(reportEmptyData);
                        });

                        lastGroupeItemId = tmpEnfant.GroupeFk;
                    }

                    // Built on the worker thread, where its database reads run; only the Items.Add
                    // goes to the UI thread.
                    ReportPresencesMonthlyRow reportData = new ReportPresencesMonthlyRow(DbContext, tmpEnfant, DateStart, DateEnd, ListTypesPresences);

                    Dispatcher.Invoke(() =>
                    {
                        reportDataGrid.Items.Add(reportData);
                    });

                    progessCurrentPercent += progressBasePercent;
                    (sender as BackgroundWorker).ReportProgress(progessCurrentPercent);
                }

                // The count is read through the dispatcher because the grid may only be touched on
                // the UI thread. The row built with a null child is the total row, and it is left
                // out when no row was added.
                if(Dispatcher.Invoke(() => reportDataGrid.Items.Count) > 0)
                {
                    ReportPresencesMonthlyRow reportData = new ReportPresencesMonthlyRow(DbContext, null, DateStart, DateEnd, ListTypesPresences);

                    Dispatcher.Invoke(() =>
                    {
                        reportDataGrid.Items.Add(reportData);
                    });
                }
            }
            else if(ReportType == 0 && PeriodType == 1)
            {
                // Whole calendar year of the chosen date; DateEnd is 31 December at midnight.
                DateStart = new DateTime(DateStart.Year, 1, 1);
                DateTime DateEnd = new DateTime(DateStart.Year, 12, 31);
                // A new list every run, so the export button never mixes rows of two fetches.
                ListAnnualyRows = new List<ReportPresencesAnnuallyRow>();
                ListEnfants = Enfant.ListReportAnnuelEnfantsActifs(DbContext, DateStart, DateEnd, true);

                Dispatcher.Invoke(() =>
                {
                    reportsCalendar.IsEnabled = false;
                    comboTypeCalender.IsEnabled = false;
                    comboTypeReport.IsEnabled = false;
                    CreateColumns(DateStart);
                });

                // The full-day and half-day types are found by their abbreviations. First throws
                // when either is missing, which ends the fetch and is shown by
                // Worker_RunWorkerCompleted.
                var tmpTypePresenceJC = DbContext.TypePresences.First(x => x.Abbreviation.Equals("1"));
                var tmpTypePresenceDemi = DbContext.TypePresences.First(x => x.Abbreviation.Equals("0,5"));
                int lastGroupeItemId = ListEnfants.FirstOrDefault()?.GroupeFk ?? 0;
                int progressBasePercent = 100 / Math.Max(ListEnfants.Count, 1);
                int progessCurrentPercent = 0;

                foreach (Enfant tmpEnfant in ListEnfants)
                {
                    if (lastGroupeItemId != tmpEnfant.GroupeFk)
                    {
                        ReportPresencesAnnuallyRow reportEmptyData = new ReportPresencesAnnuallyRow();
                        ListAnnualyRows.Add(reportEmptyData);

                        Dispatcher.Invoke(() =>
                        {
                            reportDataGrid.Items.Add(reportEmptyData);
                        });

                        lastGroupeItemId = tmpEnfant.GroupeFk;
                    }

                    List<Presence> tmpPresenceList = new List<Presence>();

                    if (tmpEnfant != null)
                    {
                        // Every presence of the child in the chosen year, in date order; the order
                        // matters because each price change cuts the list into periods.
                        var presencesEnfant = DbContext.Presences.Where(x => x.EnfantFk == tmpEnfant.EnfantId && x.Jour.Year == DateStart.Year).OrderBy(x => x.Jour).ToList();             
                        // A price of 0 means none has been seen yet for that type in the current
                        // period; modifPrice, once set, stays true for all of the child's later
                        // rows.
                        double prixJC = 0;
                        double prixDemi = 0;
                        bool modifPrice = false;

                        foreach (var presenceTmp in presencesEnfant)
                        {
                            // Splitting rule, traced on full days priced 20, 20 and 22: the first
                            // sets prixJC to 20, the second matches and falls to the last branch,
                            // the third differs and emits a row of the first two at 20 before the
                            // list restarts with it at 22. Half days work the same way; presences
                            // of any other type are only added to the current list.
                            if(prixJC == 0 && presenceTmp.TypePresenceId == tmpTypePresenceJC.TypePresenceId)
                            {
                                prixJC = presenceTmp.Prix;
                                tmpPresenceList.Add(presenceTmp);
                            } else if(presenceTmp.TypePresenceId == tmpTypePresenceJC.TypePresenceId && presenceTmp.Prix != prixJC)
                            {
                                modifPrice = true;
                                ReportPresencesAnnuallyRow tmpRow = new ReportPresencesAnnuallyRow(DbContext, tmpEnfant, tmpPresenceList, prixJC, prixDemi, modifPrice);
                                ListAnnualyRows.Add(tmpRow);

                                Dispatcher.Invoke(() =>
                                {
                                    reportDataGrid.Items.Add(tmpRow);
                                });

                                prixJC = presenceTmp.Prix;
                                // Clearing the other price lets the next half day set a new one
                                // without causing a split of its own.
                                prixDemi = 0;
                                tmpPresenceList.Clear();
                                tmpPresenceList.Add(presenceTmp);
                            } else if (prixDemi == 0 && presenceTmp.TypePresenceId == tmpTypePresenceDemi.TypePresenceId)
                            {
                                prixDemi = presenceTmp.Prix;
                                tmpPresenceList.Add(presenceTmp);
                            }
                            else if (presenceTmp.TypePresenceId == tmpTypePresenceDemi.TypePresenceId && presenceTmp.Prix != prixDemi)
                            {
                                modifPrice = true;
                                ReportPresencesAnnuallyRow tmpRow = new ReportPresencesAnnuallyRow(DbContext, tmpEnfant, tmpPresenceList, prixJC, prixDemi, modifPrice);
                                ListAnnualyRows.Add(tmpRow);

                                Dispatcher.Invoke(() =>
                                {
                                    reportDataGrid.Items.Add(tmpRow);
                                });

                                prixDemi = presenceTmp.Prix;
                                prixJC = 0;
                                tmpPresenceList.Clear();
                                tmpPresenceList.Add(presenceTmp);
                            } else
                            {
                                tmpPresenceList.Add(presenceTmp);
                            }
                        }

                        // The last open period is emitted even when it holds no presence, so each
                        // child has at least one row.
                        ReportPresencesAnnuallyRow tmpRow2 = new ReportPresencesAnnuallyRow(DbContext, tmpEnfant, tmpPresenceList, prixJC, prixDemi, modifPrice);
                        ListAnnualyRows.Add(tmpRow2);

                        Dispatcher.Invoke(() =>
                        {
                            reportDataGrid.Items.Add(tmpRow2);
                        });
                    } else
                    {
                        ReportPresencesAnnuallyRow tmpRow2 = new ReportPresencesAnnuallyRow(DbContext, null, DateStart.Year);
                        ListAnnualyRows.Add(tmpRow2);

                        Dispatcher.Invoke(() =>
                        {
                            reportDataGrid.Items.Add(tmpRow2);
                        });
                    }

                    progessCurrentPercent += progressBasePercent;
                    (sender as BackgroundWorker).ReportProgress(progessCurrentPercent);
                }

                // The total row is built from the year alone, with no child.
                if (Dispatcher.Invoke(() => reportDataGrid.Items.Count) > 0)
                {
                    ReportPresencesAnnuallyRow reportData = new ReportPresencesAnnuallyRow(DbContext, null, DateStart.Year);
                    ListAnnualyRows.Add(reportData);

                    Dispatcher.Invoke(() =>
                    {
                        reportDataGrid.Items.Add(reportData);
                    });
                }
            }
            else if(ReportType == 1)
            {
                // The columns are built once, just before the first row; with no child they are
                // not rebuilt and the controls are not disabled.
                bool fistColumnCreated = false;

                // Children active today, whatever date the calendar shows.
                ListEnfants = Enfant.ListEnfantsActifs(DbContext, DateTime.Today, true);
                int progressBasePercent = 100 / Math.Max(ListEnfants.Count, 1);
                int progessCurrentPercent = 0;

                foreach (Enfant tmpEnfant in ListEnfants)
                {
                    if(!fistColumnCreated)
                    {
                        // The controls stay disabled while rows are being added, as in the attendance
                        // reports, so the report type cannot change under the medical rows.
                        Dispatcher.Invoke(() =>
                        {
                            reportsCalendar.IsEnabled = false;
                            comboTypeCalender.IsEnabled = false;
                            comboTypeReport.IsEnabled = false;
                            // The date is not used when the vaccine columns are built.
                            CreateColumns(new DateTime());
                        });

                        fistColumnCreated = true;
                    }

                    ReportMedicalRow row = new ReportMedicalRow(DbContext, tmpEnfant);

                    Dispatcher.Invoke(() =>
                    {
                        reportDataGrid.Items.Add(row);
                    });

                    progessCurrentPercent += progressBasePercent;
                    (sender as BackgroundWorker).ReportProgress(progessCurrentPercent);
                }
            }
            else if (ReportType == 2)
            {
                // The whole planning, database reads included, is built inside this one
                // Dispatcher.Invoke, so the worker only reports 0 and 100 and the UI thread stays
                // busy for the duration.
                Dispatcher.Invoke(() =>
                {
                    reportDataGrid.Columns.Clear();

                    headerDataGrid.Columns.Clear();
                    headerDataGrid.Visibility = Visibility.Hidden;

                    topHeaderDataGrid.Columns.Clear();
                    topHeaderDataGrid.Visibility = Visibility.Hidden;

                    subtopHeaderDataGrid.Columns.Clear();
                    subtopHeaderDataGrid.Visibility = Visibility.Hidden;

                    CreatePlannings();
                });
            }

            (sender as BackgroundWorker).ReportProgress(100);
        }

        /// <summary>
        /// Builds the columns of reportDataGrid for the current report and shows the three header
        /// grids only for the annual presence report. It touches controls, so it must run on the UI
        /// thread; FetchData calls it through Dispatcher.Invoke. Each binding path names a property
        /// of the row class FetchData adds, and a path with no matching property just leaves its
        /// cells empty.
        /// </summary>
        private void CreateColumns(DateTime date)
        {
            if (ReportType == 0 && PeriodType == 0)
            {
                reportDataGrid.Columns.Clear();

                headerDataGrid.Columns.Clear();
                headerDataGrid.Visibility = Visibility.Hidden;

                topHeaderDataGrid.Columns.Clear();
                topHeaderDataGrid.Visibility = Visibility.Hidden;

                subtopHeaderDataGrid.Columns.Clear();
                subtopHeaderDataGrid.Visibility = Visibility.Hidden;

                DataGridTextColumn tmpColumn = new DataGridTextColumn();
                tmpColumn.Header = "Nom Enfant";
                tmpColumn.Binding = new System.Windows.Data.Binding("NomEnfant");
                reportDataGrid.Columns.Add(tmpColumn);

                // One day column per day of that month, bound to PresenceDay1 onward: February of
                // a leap year gives 29 columns, up to PresenceDay29.
                int MonthLength = DateTime.DaysInMonth(date.Year, date.Month);
                for (int i = 1; i <= MonthLength; i++)
                {
                    DataGridTextColumn tmpColumnDay = new DataGridTextColumn();
                    tmpColumnDay.Header = " " + i.ToString() + " ";
                    tmpColumnDay.Binding = new System.Windows.Data.Binding("PresenceDay" + i.ToString());
                    reportDataGrid.Columns.Add(tmpColumnDay);
                }

                DataGridTextColumn tmpColumnTotalJC = new DataGridTextColumn();
                tmpColumnTotalJC.Header = " JC ";
                tmpColumnTotalJC.Binding = new System.Windows.Data.Binding("TotalJC");
                reportDataGrid.Columns.Add(tmpColumnTotalJC);

                DataGridTextColumn tmpColumnAmountJC = new DataGridTextColumn();
                tmpColumnAmountJC.Header = " € ";
                tmpColumnAmountJC.Binding = new System.Windows.Data.Binding("AmountJC");
                reportDataGrid.Columns.Add(tmpColumnAmountJC);

                DataGridTextColumn tmpColumnTotalAmountJC = new DataGridTextColumn();
                tmpColumnTotalAmountJC.Header = " Total ";
                tmpColumnTotalAmountJC.Binding = new System.Windows.Data.Binding("TotalAmountJC");
                reportDataGrid.Columns.Add(tmpColumnTotalAmountJC);

                DataGridTextColumn tmpColumnTotalDemi = new DataGridTextColumn();
                tmpColumnTotalDemi.Header = " 1/2 ";
                tmpColumnTotalDemi.Binding = new System.Windows.Data.Binding("TotalDemi");
                reportDataGrid.Columns.Add(tmpColumnTotalDemi);

                DataGridTextColumn tmpColumnAmountDemi = new DataGridTextColumn();
                tmpColumnAmountDemi.Header = " € ";
                tmpColumnAmountDemi.Binding = new System.Windows.Data.Binding("AmountDemi");
                reportDataGrid.Columns.Add(tmpColumnAmountDemi);

                DataGridTextColumn tmpColumnTotalAmountDemi = new DataGridTextColumn();
                tmpColumnTotalAmountDemi.Header = " Total ";
                tmpColumnTotalAmountDemi.Binding = new System.Windows.Data.Binding("TotalAmountDemi");
                reportDataGrid.Columns.Add(tmpColumnTotalAmountDemi);

                DataGridTextColumn tmpColumnAmount = new DataGridTextColumn();
                tmpColumnAmount.Header = " Facturé ";
                tmpColumnAmount.Binding = new System.Windows.Data.Binding("TotalAmount");
                reportDataGrid.Columns.Add(tmpColumnAmount);
            } else if(ReportType == 0 && PeriodType == 1)
            {
                // Three stacked header grids sit above the data grid with fixed column widths
                // meant to line up with it; each month header is 58 wide, the width of the two
                // 29-wide JC and 1/2 columns under it.
                reportDataGrid.Columns.Clear();

                headerDataGrid.Columns.Clear();
                headerDataGrid.Visibility = Visibility.Visible;

                topHeaderDataGrid.Columns.Clear();
                topHeaderDataGrid.Visibility = Visibility.Visible;

                subtopHeaderDataGrid.Columns.Clear();
                subtopHeaderDataGrid.Visibility = Visibility.Visible;

                DataGridTextColumn topColumn1 = new DataGridTextColumn();
                topColumn1.Header = "";
                topColumn1.Width = 85;
                topHeaderDataGrid.Columns.Add(topColumn1);

                DataGridTextColumn topColumn2 = new DataGridTextColumn();
                topColumn2.Header = "Journées de présence réelle";
                topColumn2.Width = 1048;
                topHeaderDataGrid.Columns.Add(topColumn2);

                // 116 spans the four 29-wide absence columns at the right end of the data grid.
                DataGridTextColumn topColumn3 = new DataGridTextColumn();
                topColumn3.Header = "Journées d'absence";
                topColumn3.Width = 116;
                topHeaderDataGrid.Columns.Add(topColumn3);

                // The blank cell covers the presence part; Injust. and Justif. are each 58 wide,
                // over two 29-wide absence columns.
                DataGridTextColumn subTopColumn1 = new DataGridTextColumn();
                subTopColumn1.Header = "";
                subTopColumn1.Width = 1133;
                subtopHeaderDataGrid.Columns.Add(subTopColumn1);

                DataGridTextColumn subTopColumn2 = new DataGridTextColumn();
                subTopColumn2.Header = "Injust.";
                subTopColumn2.Width = 58;
                subtopHeaderDataGrid.Columns.Add(subTopColumn2);

                DataGridTextColumn subTopColumn3 = new DataGridTextColumn();
                subTopColumn3.Header = "Justif.";
                subTopColumn3.Width = 58;
                subtopHeaderDataGrid.Columns.Add(subTopColumn3);

                DataGridTextColumn headerColumn1 = new DataGridTextColumn();
                headerColumn1.Header = "";
                headerColumn1.Width = 85;
                headerDataGrid.Columns.Add(headerColumn1);

                DataGridTextColumn headerColumn2 = new DataGridTextColumn();
                headerColumn2.Header = "Janvier";
                headerColumn2.Width = 58;
                headerDataGrid.Columns.Add(headerColumn2);

                DataGridTextColumn headerColumn3 = new DataGridTextColumn();
                headerColumn3.Header = "Février";
                headerColumn3.Width = 58;
                headerDataGrid.Columns.Add(headerColumn3);

                DataGridTextColumn headerColumn4 = new DataGridTextColumn();
                headerColumn4.Header = "Mars";
                headerColumn4.Width = 58;
                headerDataGrid.Columns.Add(headerColumn4);

                DataGridTextColumn headerColumn5 = new DataGridTextColumn();
                headerColumn5.Header = "Avril";
                headerColumn5.Width = 58;
                headerDataGrid.Columns.Add(headerColumn5);

                DataGridTextColumn headerColumn6 = new DataGridTextColumn();
                headerColumn6.Header = "Mai";
                headerColumn6.Width = 58;
                headerDataGrid.Columns.Add(headerColumn6);

                DataGridTextColumn headerColumn7 = new DataGridTextColumn();
                headerColumn7.Header = "Juin";
                headerColumn7.Width = 58;
                headerDataGrid.Columns.Add(headerColumn7);

                DataGridTextColumn headerColumn8 = new DataGridTextColumn();
                headerColumn8.Header = "Juillet";
                headerColumn8.Width = 58;
                headerDataGrid.Columns.Add(headerColumn8);

                DataGridTextColumn headerColumn9 = new DataGridTextColumn();
                headerColumn9.Header = "Août";
                headerColumn9.Width = 58;
                headerDataGrid.Columns.Add(headerColumn9);

                DataGridTextColumn headerColumn10 = new DataGridTextColumn();
                headerColumn10.Header = "Septembre";
                headerColumn10.Width = 58;
                headerDataGrid.Columns.Add(headerColumn10);

                DataGridTextColumn headerColumn11 = new DataGridTextColumn();
                headerColumn11.Header = "Octobre";
                headerColumn11.Width = 58;
                headerDataGrid.Columns.Add(headerColumn11);

                DataGridTextColumn headerColumn12 = new DataGridTextColumn();
                headerColumn12.Header = "Novembre";
                headerColumn12.Width = 58;
                headerDataGrid.Columns.Add(headerColumn12);

                DataGridTextColumn headerColumn13 = new DataGridTextColumn();
                headerColumn13.Header = "Décembre";
                headerColumn13.Width = 58;
                headerDataGrid.Columns.Add(headerColumn13);

                DataGridTextColumn headerColumnDesc1 = new DataGridTextColumn();
                headerColumnDesc1.Header = "";
                headerColumnDesc1.Width = 20;
                headerDataGrid.Columns.Add(headerColumnDesc1);

                DataGridTextColumn headerColumnDesc2 = new DataGridTextColumn();
                headerColumnDesc2.Header = "Total";
                headerColumnDesc2.Width = 146;
                headerDataGrid.Columns.Add(headerColumnDesc2);

                DataGridTextColumn headerColumnDesc3 = new DataGridTextColumn();
                headerColumnDesc3.Header = "";
                headerColumnDesc3.Width = 20;
                headerDataGrid.Columns.Add(headerColumnDesc3);

                DataGridTextColumn headerColumnDesc4 = new DataGridTextColumn();
                headerColumnDesc4.Header = "Total";
                headerColumnDesc4.Width = 145;
                headerDataGrid.Columns.Add(headerColumnDesc4);

                DataGridTextColumn headerColumnDesc5 = new DataGridTextColumn();
                headerColumnDesc5.Header = "";
                headerColumnDesc5.Width = 20;
                headerDataGrid.Columns.Add(headerColumnDesc5);

                DataGridTextColumn headerColumnDesc6 = new DataGridTextColumn();
                headerColumnDesc6.Header = "Total";
                headerColumnDesc6.Width = 116;
                headerDataGrid.Columns.Add(headerColumnDesc6);


                // Right-aligns the cells of the price and total columns.
                Style styleAmount = new Style();
                styleAmount.Setters.Add(new Setter(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Right));

                DataGridTextColumn tmpColumn = new DataGridTextColumn();
                tmpColumn.Header = "Nom Enfant";
                tmpColumn.Width = 80;
                tmpColumn.Binding = new System.Windows.Data.Binding("NomEnfant");
                reportDataGrid.Columns.Add(tmpColumn);

                // 24 month columns with JC and 1/2 headers alternating, in the same order as
                // MonthBindingArray.
                for(int i = 0; i < 24; i++)
                {
                    DataGridTextColumn tmpMonthColumn = new DataGridTextColumn();
                    tmpMonthColumn.Width = 29;

                    if(i % 2 == 0)
                    {
                        tmpMonthColumn.Header = "JC";
                    } else
                    {
                        tmpMonthColumn.Header = "1/2";
                    }
   
                    tmpMonthColumn.Binding = new System.Windows.Data.Binding(MonthBindingArray[i]);
                    reportDataGrid.Columns.Add(tmpMonthColumn);
                }

                // Unbound narrow columns only leave a gap between the monthly counts and the
                // totals, and between the total blocks.
                DataGridTextColumn tmpSubTotalColumn1 = new DataGridTextColumn();
                tmpSubTotalColumn1.Header = "";
                tmpSubTotalColumn1.Width = 20;
                reportDataGrid.Columns.Add(tmpSubTotalColumn1);

                DataGridTextColumn tmpSubTotalColumnTotalJC = new DataGridTextColumn();
                tmpSubTotalColumnTotalJC.Header = "JC";
                tmpSubTotalColumnTotalJC.Width = 29;
                tmpSubTotalColumnTotalJC.Binding = new System.Windows.Data.Binding("TotalJC");
                reportDataGrid.Columns.Add(tmpSubTotalColumnTotalJC);

                DataGridTextColumn tmpSubTotalColumnPriceJC = new DataGridTextColumn();
                tmpSubTotalColumnPriceJC.Header = "Prix";
                tmpSubTotalColumnPriceJC.Width = 58;
                tmpSubTotalColumnPriceJC.Binding = new System.Windows.Data.Binding("AmountJC");
                tmpSubTotalColumnPriceJC.CellStyle = styleAmount;
                reportDataGrid.Columns.Add(tmpSubTotalColumnPriceJC);

                DataGridTextColumn tmpSubTotalColumnTotalAmountJC = new DataGridTextColumn();
                tmpSubTotalColumnTotalAmountJC.Header = "Total";
                tmpSubTotalColumnTotalAmountJC.Width = 58;
                tmpSubTotalColumnTotalAmountJC.Binding = new System.Windows.Data.Binding("TotalAmountJC");
                tmpSubTotalColumnTotalAmountJC.CellStyle = styleAmount;
                reportDataGrid.Columns.Add(tmpSubTotalColumnTotalAmountJC);

                DataGridTextColumn tmpSubTotalColumn2 = new DataGridTextColumn();
                tmpSubTotalColumn2.Header = "";
                tmpSubTotalColumn2.Width = 5;
                reportDataGrid.Columns.Add(tmpSubTotalColumn2);

                DataGridTextColumn tmpSubTotalColumnTotalDemi = new DataGridTextColumn();
                tmpSubTotalColumnTotalDemi.Header = "1/2";
                tmpSubTotalColumnTotalDemi.Width = 29;
                tmpSubTotalColumnTotalDemi.Binding = new System.Windows.Data.Binding("TotalDemi");
                reportDataGrid.Columns.Add(tmpSubTotalColumnTotalDemi);

                DataGridTextColumn tmpSubTotalColumnPriceDemi = new DataGridTextColumn();
                tmpSubTotalColumnPriceDemi.Header = "Prix";
                tmpSubTotalColumnPriceDemi.Width = 58;
                tmpSubTotalColumnPriceDemi.Binding = new System.Windows.Data.Binding("AmountDemi");
                tmpSubTotalColumnPriceDemi.CellStyle = styleAmount;
                reportDataGrid.Columns.Add(tmpSubTotalColumnPriceDemi);

                DataGridTextColumn tmpSubTotalColumnTotalAmountDemi = new DataGridTextColumn();
                tmpSubTotalColumnTotalAmountDemi.Header = "Total";
                tmpSubTotalColumnTotalAmountDemi.Width = 58;
                tmpSubTotalColumnTotalAmountDemi.Binding = new System.Windows.Data.Binding("TotalAmountDemi");
                tmpSubTotalColumnTotalAmountDemi.CellStyle = styleAmount;
                reportDataGrid.Columns.Add(tmpSubTotalColumnTotalAmountDemi);

                DataGridTextColumn tmpSubTotalColumn3 = new DataGridTextColumn();
                tmpSubTotalColumn3.Header = "";
                tmpSubTotalColumn3.Width = 5;
                reportDataGrid.Columns.Add(tmpSubTotalColumn3);

                // Absence columns: unjustified JC and 1/2, then justified JC and 1/2, matching the
                // Injust. and Justif. headers above them.
                DataGridTextColumn tmpSubTotalColumnAbsenceInjJC = new DataGridTextColumn();
                tmpSubTotalColumnAbsenceInjJC.Header = "JC";
                tmpSubTotalColumnAbsenceInjJC.Width = 29;
                tmpSubTotalColumnAbsenceInjJC.Binding = new System.Windows.Data.Binding("TotalAbsencesInjJC");
                reportDataGrid.Columns.Add(tmpSubTotalColumnAbsenceInjJC);

                DataGridTextColumn tmpSubTotalColumnAbsenceInjDemi = new DataGridTextColumn();
                tmpSubTotalColumnAbsenceInjDemi.Header = "1/2";
                tmpSubTotalColumnAbsenceInjDemi.Width = 29;
                tmpSubTotalColumnAbsenceInjDemi.Binding = new System.Windows.Data.Binding("TotalAbsencesInjDemi");
                reportDataGrid.Columns.Add(tmpSubTotalColumnAbsenceInjDemi);

                DataGridTextColumn tmpSubTotalColumnAbsenceJustJC = new DataGridTextColumn();
                tmpSubTotalColumnAbsenceJustJC.Header = "JC";
                tmpSubTotalColumnAbsenceJustJC.Width = 29;
                tmpSubTotalColumnAbsenceJustJC.Binding = new System.Windows.Data.Binding("TotalAbsencesJustJC");
                reportDataGrid.Columns.Add(tmpSubTotalColumnAbsenceJustJC);

                DataGridTextColumn tmpSubTotalColumnAbsenceJustDemi = new DataGridTextColumn();
                tmpSubTotalColumnAbsenceJustDemi.Header = "1/2";
                tmpSubTotalColumnAbsenceJustDemi.Width = 29;
                tmpSubTotalColumnAbsenceJustDemi.Binding = new System.Windows.Data.Binding("TotalAbsencesJustDemi");
                reportDataGrid.Columns.Add(tmpSubTotalColumnAbsenceJustDemi);
            } else if(ReportType == 1)
            {
                reportDataGrid.Columns.Clear();

                headerDataGrid.Columns.Clear();
                headerDataGrid.Visibility = Visibility.Hidden;

                topHeaderDataGrid.Columns.Clear();
                topHeaderDataGrid.Visibility = Visibility.Hidden;

                subtopHeaderDataGrid.Columns.Clear();
                subtopHeaderDataGrid.Visibility = Visibility.Hidden;

                DataGridTextColumn tmpColumn = new DataGridTextColumn();
                tmpColumn.Header = "Nom Enfant";
                tmpColumn.Binding = new System.Windows.Data.Binding("NomEnfant");
                reportDataGrid.Columns.Add(tmpColumn);

                // Vaccines ordered by NbreMois give the column order, and column i binds Date i,
                // so a row's Date1 belongs to the vaccine with the lowest NbreMois.
                List<Vaccin> ListVaccins = DbContext.Vaccins.OrderBy(x => x.NbreMois).ToList();
                for (int i = 1; i <= ListVaccins.Count; i++)
                {
                    // Each vaccine is looked up again by its id to get the name for the header.
                    Vaccin tmpVaccin = DbContext.Vaccins.Find(ListVaccins.ElementAt(i-1).VaccinId);

                    DataGridTextColumn tmpMedicalColumn = new DataGridTextColumn();
                    tmpMedicalColumn.Header = tmpVaccin.Nom;
                    tmpMedicalColumn.Width = 72;
                    tmpMedicalColumn.Binding = new System.Windows.Data.Binding("Date" + i.ToString());
                    reportDataGrid.Columns.Add(tmpMedicalColumn);
                }
            }
        }

        /// <summary>
        /// Exports the presence report of the current period type. The monthly file is rebuilt from
        /// ListEnfants and the calendar month; the annual file is written from ListAnnualyRows
        /// exactly as the last fetch computed it. The flag returned by ReportUtilities picks the
        /// message.
        /// </summary>
        private void Generate_Report(object sender, RoutedEventArgs e)
        {
            DateTime DateStart = reportsCalendar.DisplayDate;
            // One month from the calendar date, less one second, as in FetchData's monthly branch;
            // the annual export uses neither date.
            DateTime DateEnd = reportsCalendar.DisplayDate.AddMonths(1).AddSeconds(-1);

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            saveFileDialog.Filter = "Excel |*.xlsx";
            if(PeriodType == 0)
            {
                saveFileDialog.FileName = "Relevé de présences - " + DateStart.ToString("MM-yyyy") + ".xlsx";
            } else
            {
                saveFileDialog.FileName = "Relevé de présences " + DateStart.Year.ToString() + ".xlsx";
            }

            if (saveFileDialog.ShowDialog() == true)
            {
                if (PeriodType == 0)
                {
                    // A new list ordered by NumOrdre is passed, so ListEnfants itself keeps the
                    // order the grid was built from.
                    if (ReportUtilities.CreateExcelReport(DbContext, new List<Enfant>(ListEnfants.OrderBy(x => x.NumOrdre)), DateStart, DateEnd, saveFileDialog.FileName))
                    {
                        MessageBox.Show("Le fichier a été créé avec succès.", "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("Une erreur s'est produite lors de la création du fichier !", "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                } else
                {
                    if (ReportUtilities.CreateExcelAnnualReport(DbContext, ListAnnualyRows, saveFileDialog.FileName))
                    {
                        MessageBox.Show("Le fichier a été créé avec succès.", "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show("Une erreur s'est produite lors de la création du fichier !", "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the planning of the selected groups for the calendar's date to an Excel file; the
        /// flag returned by ReportUtilities picks the message.
        /// </summary>
        private void Generate_Horaire(object sender, RoutedEventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            saveFileDialog.Filter = "Excel |*.xlsx";
            saveFileDialog.FileName = "Horaire.xlsx";

            if (saveFileDialog.ShowDialog() == true)
            {
                if (ReportUtilities.CreateExcelPlanningReport(DbContext, ListSelectedGroupes, saveFileDialog.FileName, reportsCalendar.DisplayDate))
                {
                    MessageBox.Show("Le fichier a été créé avec succès.", "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    MessageBox.Show("Une erreur s'est produite lors de la création du fichier !", "Les Petits Bourgeons", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// For each selected group it adds a title row, one row per active child, then a morning
        /// total, an afternoon total and a blank row. It ends with grand totals over all the
        /// selected groups.
        /// </summary>
        private void CreatePlannings()
        {
            // Runs on the UI thread, from FetchData through Dispatcher.Invoke, so it may touch the
            // grid directly.
            reportDataGrid.Items.Clear();
            reportDataGrid.Columns.Clear();

            CreateColumnsHeaders();

            foreach (GroupeItem tmpGroupe in ListSelectedGroupes)
            {
                // Every child is loaded, then filtered in memory by group and by IsActif for the
                // calendar date, and ordered by NumOrdre.
                List<Enfant> ListEnfantsTmp = DbContext.Enfants.ToList().Where(x => x.GroupeFk == tmpGroupe.GroupeItemId && x.IsActif(reportsCalendar.DisplayDate)).OrderBy(x => x.NumOrdre).ToList();
                // The title row carries the group's name, Referente and DateDebut.
                reportDataGrid.Items.Add(new ReportPlanningRow(tmpGroupe.Nom, tmpGroupe.Referente, tmpGroupe.DateDebut));

                foreach (Enfant tmpEnfant in ListEnfantsTmp)
                {
                    ReportPlanningRow row = new ReportPlanningRow(DbContext, tmpEnfant, reportsCalendar.DisplayDate);
                    reportDataGrid.Items.Add(row);
                }

                // The 0 and 1 arguments select the morning and the afternoon total. A group with no
                // active child gets neither, and it gets no blank separator either.
                if(ListEnfantsTmp.Count > 0)
                {
                    ReportPlanningRow TotalMatinRow = new ReportPlanningRow(DbContext, ListEnfantsTmp, 0, reportsCalendar.DisplayDate);
                    ReportPlanningRow TotalApresMidiRow = new ReportPlanningRow(DbContext, ListEnfantsTmp, 1, reportsCalendar.DisplayDate);

                    reportDataGrid.Items.Add(TotalMatinRow);
                    reportDataGrid.Items.Add(TotalApresMidiRow);
                    reportDataGrid.Items.Add(new ReportPlanningRow());
                }
            }

            // The grand totals are built from the groups instead of the children; they are added
            // even when no selected group has an active child.
            if(ListSelectedGroupes.Count > 0)
            {
                ReportPlanningRow TotalMatinRow = new ReportPlanningRow(DbContext, ListSelectedGroupes, 0, reportsCalendar.DisplayDate);
                ReportPlanningRow TotalApresMidiRow = new ReportPlanningRow(DbContext, ListSelectedGroupes, 1, reportsCalendar.DisplayDate);

                reportDataGrid.Items.Add(TotalMatinRow);
                reportDataGrid.Items.Add(TotalApresMidiRow);
            }
        }

        /// <summary>
        /// Planning columns: first name, name, birth date, Monday to Friday at 60 wide each, and a
        /// Note column without a header.
        /// </summary>
        private void CreateColumnsHeaders()
        {
            int DayColumnWidth = 60;

            reportDataGrid.Columns.Clear();
            DataGridTextColumn tmpColumn1 = new DataGridTextColumn();
            tmpColumn1.Header = "Prénom";
            tmpColumn1.Width = 150;
            tmpColumn1.Binding = new System.Windows.Data.Binding("PrenomEnfant");
            reportDataGrid.Columns.Add(tmpColumn1);

            DataGridTextColumn tmpColumn2 = new DataGridTextColumn();
            tmpColumn2.Header = "Nom";
            tmpColumn2.Width = 150;
            tmpColumn2.Binding = new System.Windows.Data.Binding("NomEnfant");
            reportDataGrid.Columns.Add(tmpColumn2);

            DataGridTextColumn tmpColumn3 = new DataGridTextColumn();
            tmpColumn3.Header = "D.N";
            tmpColumn3.Binding = new System.Windows.Data.Binding("DateNaissance");
            reportDataGrid.Columns.Add(tmpColumn3);

            DataGridTextColumn tmpColumn4 = new DataGridTextColumn();
            tmpColumn4.Header = "Lundi";
            tmpColumn4.Width = DayColumnWidth;
            tmpColumn4.Binding = new System.Windows.Data.Binding("Lundi");
            reportDataGrid.Columns.Add(tmpColumn4);

            DataGridTextColumn tmpColumn5 = new DataGridTextColumn();
            tmpColumn5.Header = "Mardi";
            tmpColumn5.Width = DayColumnWidth;
            tmpColumn5.Binding = new System.Windows.Data.Binding("Mardi");
            reportDataGrid.Columns.Add(tmpColumn5);

            DataGridTextColumn tmpColumn6 = new DataGridTextColumn();
            tmpColumn6.Header = "Mercredi";
            tmpColumn6.Width = DayColumnWidth;
            tmpColumn6.Binding = new System.Windows.Data.Binding("Mercredi");
            reportDataGrid.Columns.Add(tmpColumn6);

            DataGridTextColumn tmpColumn7 = new DataGridTextColumn();
            tmpColumn7.Header = "Jeudi";
            tmpColumn7.Width = DayColumnWidth;
            tmpColumn7.Binding = new System.Windows.Data.Binding("Jeudi");
            reportDataGrid.Columns.Add(tmpColumn7);

            DataGridTextColumn tmpColumn8 = new DataGridTextColumn();
            tmpColumn8.Header = "Vendredi";
            tmpColumn8.Width = DayColumnWidth;
            tmpColumn8.Binding = new System.Windows.Data.Binding("Vendredi");
            reportDataGrid.Columns.Add(tmpColumn8);

            DataGridTextColumn tmpColumn9 = new DataGridTextColumn();
            tmpColumn9.Header = "";
            tmpColumn9.Binding = new System.Windows.Data.Binding("Note");
            reportDataGrid.Columns.Add(tmpColumn9);
        }

        /// <summary>
        /// Colours planning rows by kind as the grid loads them. Only for ReportType 2, since only
        /// then are the items ReportPlanningRow and the cast can succeed; the index check guards
        /// GetItemAt. A row whose item has none of the four flags keeps the background it already
        /// has.
        /// </summary>
        private void ReportTable_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            if(ReportType == 2 && e.Row != null && e.Row.GetIndex() < reportDataGrid.Items.Count)
            {
                ReportPlanningRow currentRow = (ReportPlanningRow)reportDataGrid.Items.GetItemAt(e.Row.GetIndex());

                if(currentRow.IsEmptyRow)
                {
                    e.Row.Background = new SolidColorBrush(Colors.LightGray);
                } else if (currentRow.IsTitleRow)
                {
                    e.Row.Background = new SolidColorBrush(Colors.Yellow);
                }
                else if (currentRow.IsContentRow)
                {
                    e.Row.Background = new SolidColorBrush(Colors.FloralWhite);
                }
                else if (currentRow.IsTotalRow)
                {
                    e.Row.Background = new SolidColorBrush(Colors.Azure);
                }
            }
        }

        /// <summary>
        /// Only in planning mode does a selection change rebuild ListSelectedGroupes and start a
        /// fetch; in other modes the list box keeps the selection, and
        /// ComboTypeReport_SelectionChanged copies it when index 2 is chosen.
        /// </summary>
        private void ListBoxGroupes_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ReportType == 2)
            {
                ListSelectedGroupes = new List<GroupeItem>();

                foreach(var item in listBoxGroupes.SelectedItems)
                {
                    ListSelectedGroupes.Add(item as GroupeItem);
                }

                initFetchData();
            }
        }

        /// <summary>
        /// Scrolls the outer scrollviewer by a third of the wheel delta: one standard notch of 120
        /// moves 40 units, upward for a positive delta.
        /// </summary>
        private void ReportDataGrid_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - (e.Delta / 3));
        }

        /// <summary>
        /// After a click the calendar can keep the mouse captured, so the next click elsewhere
        /// would go to it first; releasing a capture held by a CalendarItem lets that click reach
        /// its target.
        /// </summary>
        private void ReportsCalendar_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (System.Windows.Input.Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                System.Windows.Input.Mouse.Capture(null);
            }
        }
    }
}
