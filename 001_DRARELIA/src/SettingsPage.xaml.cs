using System.Windows;
using System.Windows.Controls;
using DRARELIA.Properties;


namespace DRARELIA {
    /// <summary>
    /// Page d'édition des préférences
    /// </summary>
    public partial class SettingsPage : Page {
        public SettingsPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Enregistrement des réglages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e) {
            // Only persists whatever Settings.Default already holds; this handler copies nothing
            // from the text boxes into it before saving.
            Settings.Default.Save();
            MessageBox.Show("Les préférences ont été enregistrées avec succès.", "Les Petits Lutins", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
