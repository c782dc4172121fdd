/*
 * Edits the stored application settings: the constructor fills each text box from
 * Settings.Default, and the save button copies every box back into its matching setting and
 * persists them. Both methods use the same box-to-setting pairs, so a new setting needs a line in
 * each. The port is the only non-text setting and the only field checked.
 */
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
            TNom.Text = Settings.Default.Responsable;
            TTel.Text = Settings.Default.Telephone;
            TNum.Text = Settings.Default.BankAccount;
            TRue.Text = Settings.Default.Adresse;
            tCodePostal.Text = Settings.Default.CodePostal;
            tLocalite.Text = Settings.Default.Localite;
            TMail.Text = Settings.Default.AdresseMail;
            TPass.Text = Settings.Default.MotDePasse;
            TExp.Text = Settings.Default.Expediteur;
            TSmtp.Text = Settings.Default.Smtp;
            // Port is stored as an int, so it is shown as text here and read back with
            // int.TryParse on save.
            TPort.Text = Settings.Default.Port.ToString();
        }

        /// <summary>
        /// Enregistrement des réglages
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e) {
            // Copies the text boxes into Settings.Default, then persists them; a port that is not a
            // number saves nothing.
            if (!int.TryParse(TPort.Text, out int port))
            {
                MessageBox.Show("Veuillez entrer un numéro de port.", "Les Petits Lutins", MessageBoxButton.OK, MessageBoxImage.Error);
                // Returning before the assignments leaves Settings.Default unchanged, even in
                // memory, so edits in the other boxes stay only on screen.
                return;
            }
            Settings.Default.Responsable = TNom.Text;
            Settings.Default.Telephone = TTel.Text;
            Settings.Default.BankAccount = TNum.Text;
            Settings.Default.Adresse = TRue.Text;
            Settings.Default.CodePostal = tCodePostal.Text;
            Settings.Default.Localite = tLocalite.Text;
            Settings.Default.AdresseMail = TMail.Text;
            Settings.Default.MotDePasse = TPass.Text;
            Settings.Default.Expediteur = TExp.Text;
            Settings.Default.Smtp = TSmtp.Text;
            Settings.Default.Port = port;
            // The assignments above change only the in-memory values; Save writes them so the next
            // page built reads them back.
            Settings.Default.Save();
            MessageBox.Show("Les préférences ont été enregistrées avec succès.", "Les Petits Lutins", MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }
}
