/*
 * Exposes the window's SQLite database context as a public field and declares a handler matching
 * the ProgressChanged signature of a background worker.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DRARELIA.Model;

namespace DRARELIA
{
    /// <summary>
    /// Logique d'interaction pour MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public SQLiteDatabaseContext DbContext;

        public void Worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }
    }
}
