/*
 * Shows a PDF invoice read from an absolute path and lets the user either save a copy of it or
 * email it to the child's parents. Sending builds a MIME message with a text body, the logo and
 * the PDF, then connects over SMTP with STARTTLS. It then gets an OAuth2 token through the shared
 * App.ClientApp MSAL client, authenticates, sends and reports the recipients. Whether the send
 * succeeds, fails or has no recipient, the page then navigates back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Microsoft.Identity.Client;

using MailKit;
using MailKit.Net.Smtp;
using MailKit.Security;

using MimeKit;
using DRARELIA.Model;

namespace DRARELIA.Reports
{
    /// <summary>
    /// Logique d'interaction pour PdfViewer.xaml
    /// </summary>
    public partial class PDFViewer : Page
    {
        /// <summary>
        /// Supplies the recipient addresses; SelectedEnfant supplies the names used in the subject.
        /// </summary>
        private readonly Parents SelectedParent;
        private readonly Enfant SelectedEnfant;
        private readonly Uri pdfURI;
        /// <summary>
        /// The same path is used to display the PDF, to read it as the attachment and as the source
        /// when saving a copy.
        /// </summary>
        private readonly string fullPath;

        public PDFViewer(string filename, Parents parents, Enfant enfant)
        {
            this.InitializeComponent();
            this.SelectedParent = parents;
            this.SelectedEnfant = enfant;
            fullPath = filename;
            // UriKind.Absolute makes this constructor throw for a relative filename, so callers
            // must pass a full path.
            pdfURI = new Uri(fullPath, UriKind.Absolute);
            PDFBrowser.OpenFile(fullPath);
        }

        /// <summary>
        /// The bool returned by Send is discarded; Send reports every outcome to the user itself.
        /// </summary>
        private async void SendMail(object sender, RoutedEventArgs e)
        {
            await Send();
        }

        private async Task<bool> Send()
        {
                if ((this.SelectedParent.EmailMere != null && this.SelectedParent.EmailMere != "") ||
                (this.SelectedParent.EmailPere != null && this.SelectedParent.EmailPere != ""))
                {
                    try
                    {
                        using var message = new MimeMessage();

                        message.From.Add(new MailboxAddress(Properties.Settings.Default.Expediteur, Properties.Settings.Default.AdresseMail));
                        // The father is added first, so with both addresses set the To list holds
                        // two entries in father-then-mother order.
                        if (this.SelectedParent.EmailPere != null && this.SelectedParent.EmailPere != "")
                        {
                            message.To.Add(new MailboxAddress("", this.SelectedParent.EmailPere));
                        }
                        if (this.SelectedParent.EmailMere != null && this.SelectedParent.EmailMere != "")
                        {
                            message.To.Add(new MailboxAddress("", this.SelectedParent.EmailMere));
                        }


                        // For example, Prenom "Léa" and Nom "Martin" give the subject "Facture Léa
                        // Martin".
                        message.Subject = "Facture " + SelectedEnfant.Prenom + " " + SelectedEnfant.Nom;

                        var builder = new BodyBuilder
                        {
                            TextBody = Properties.Settings.Default.MailContent
                        };
                        // The logo is read beside the program, whatever the working directory is
                        // after a save dialog.
                        builder.Attachments.Add(AppContext.BaseDirectory + "Reports/logo.png");

                        // The PDF is sent base64-encoded under the fixed name Facture.pdf,
                        // whatever the source file is called.
                        var fileAttachment = new MimePart("application", "octet-stream")
                        {
                            Content = new MimeContent(System.IO.File.OpenRead(fullPath), ContentEncoding.Default),
                            ContentDisposition = new ContentDisposition(ContentDisposition.Attachment),
                            ContentTransferEncoding = ContentEncoding.Base64,
                            FileName = "Facture.pdf"
                        };
                      
                        builder.Attachments.Add(fileAttachment);

                        message.Body = builder.ToMessageBody();
                        using (var client = new SmtpClient())
                        {
                            client.AuthenticationMechanisms.Remove("XOAUTH2");
                            await client.ConnectAsync(Properties.Settings.Default.Smtp, Properties.Settings.Default.Port, SecureSocketOptions.StartTls);

                            // Passing "SMTP" selects the SMTP send scope; the account's username
                            // becomes the SASL user name.
                            var authresult = await GetPublicClientOAuth2CredentialsAsync("SMTP", Properties.Settings.Default.AdresseMail);
                            var oauth2 = new SaslMechanismOAuth2(authresult.Account.Username, authresult.AccessToken);
                            await client.AuthenticateAsync(oauth2);

                            await client.SendAsync(message);
                            await client.DisconnectAsync(true);

                            // The singular wording is used for one recipient and the plural for
                            // more, and each address is listed on its own line.
                            var s = message.To.Count <= 1 ? "La facture a bien été envoyée à l'adresse \n" : "La facture a bien été envoyée aux adresses suivantes: \n";
                            foreach (var item in message.To)
                            {
                                s += item + "\n";
                            }
                            MessageBox.Show(s, "Les Petites Pousses", MessageBoxButton.OK, MessageBoxImage.Information);
                            // Navigation back happens only after the message has been sent and the
                            // confirmation has been dismissed.
                            NavigationService.GoBack();
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as opening the PDF, connecting, token acquisition,
                        // authentication or sending, lands here and shows the full exception text.
                        MessageBox.Show(ex.ToString(), "Les Petites Pousses", MessageBoxButton.OK, MessageBoxImage.Error);
                        NavigationService.GoBack();
                        return false;
                    }
                }
                else
                {
                    // This branch is reached only when both parent addresses are null or empty;
                    // nothing is sent.
                    MessageBox.Show("Aucune adresse mail n'est définie pour cet enfant !", "Les Petites Pousses", MessageBoxButton.OK, MessageBoxImage.Warning);
                    NavigationService.GoBack();
                    return false;
                }

        }

        private void SaveFile(object sender, RoutedEventArgs e)
        {
            // The filter restricts the dialog to .pdf files and proposes "Facture" as the default
            // name.
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "PDF document (*.pdf)|*.pdf";
            saveFileDialog.FileName = "Facture";


            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Overwrite is true, so an existing file at the chosen path is replaced;
                // cancelling the dialog leaves the disk untouched.
                File.Copy(fullPath, saveFileDialog.FileName, true);
            }
        }

        /// <summary>
        /// "IMAP" and "POP" are matched case-insensitively, and every other protocol value falls
        /// through to the SMTP send scope. offline_access asks for a refresh token so later calls
        /// can succeed silently.
        /// </summary>
        static async Task<AuthenticationResult> GetPublicClientOAuth2CredentialsAsync(string protocol, string emailAddress)
        {
            string[] scopes;
            if (protocol.Equals("IMAP", StringComparison.OrdinalIgnoreCase))
                scopes = new string[] { "email", "offline_access", "https://outlook.office.com/IMAP.AccessAsUser.All" };
            else if (protocol.Equals("POP", StringComparison.OrdinalIgnoreCase))
                scopes = new string[] { "email", "offline_access", "https://outlook.office.com/POP.AccessAsUser.All" };
            else
                scopes = new string[] { "email", "offline_access", "https://outlook.office.com/SMTP.Send" };

            try
            {
                // Looks up a cached token for the account matching the address;
                // MsalUiRequiredException is thrown when no usable cached account or token exists.
                var cachedResult = await App.ClientApp.AcquireTokenSilent(scopes, emailAddress).ExecuteAsync();

                return cachedResult;
            }
            catch (MsalUiRequiredException)
            {
                // If no existing account was found in the client cache
                // Request access with login_hint so we get a refresh token in cache
                return await App.ClientApp.AcquireTokenInteractive(scopes).WithLoginHint(emailAddress).ExecuteAsync();
            }
        }
    }
}
