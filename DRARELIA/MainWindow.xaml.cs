namespace DRARELIA
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    // Local imports
    using Model;

    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public SQLiteDatabaseContext DbContext;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // Created here rather than in the constructor so the window has already rendered its
            // progress bar before database preparation starts.
            DbContext = new SQLiteDatabaseContext();

            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            // InitializeDB runs on the worker thread; ProgressChanged is raised back on the UI
            // thread, where the progress bar can be updated.
            bw.DoWork += DbContext.InitializeDB;
            bw.ProgressChanged += Worker_ProgressChanged;
            bw.RunWorkerCompleted += Worker_RunWorkerCompleted;
            bw.RunWorkerAsync();            
        }

        public void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in InitializeDB never reaches 100: it is shown, and the window closes
            // instead of waiting.
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                Close();
            }
        }

        public void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e) 
        {
            // Update progress bar
            initializationStatus.Value = e.ProgressPercentage;

            // When the database initialization is completed
            if (e.ProgressPercentage == 100) 
            {
                // Open new window
                DashboardWindow dashboard = new DashboardWindow();
                dashboard.Show();

                // Close current window
                Close();                
            }
        }
    }    
}
