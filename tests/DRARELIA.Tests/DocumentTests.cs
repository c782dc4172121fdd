/*
 * Builds real documents through ReportUtilities and reads their text back: an invoice PDF read
 * with PdfPig and a Word contract read with the Open XML SDK. The constructor fixes the working
 * directory and the fr-BE culture before each test, so relative file names land in
 * TestDatabase.Folder and amounts and dates come out as 30,00 and 14/03/2025.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DRARELIA.Model;
using DRARELIA.Properties;
using DRARELIA.Reports;
using UglyToad.PdfPig;
using Xunit;

namespace DRARELIA.Tests
{
    public class DocumentTests
    {
        public DocumentTests()
        {
            // A save dialog may leave the working directory elsewhere: the templates are read from
            // the program's own folder.
            Environment.CurrentDirectory = TestDatabase.Folder;
            CultureInfo.CurrentCulture = new CultureInfo("fr-BE");
        }

        private static string InvoiceText(Enfant enfant, int nbreAIJC)
        {
            string file = Path.Combine(TestDatabase.Folder, "Facture-EmmaDupont.pdf");
            // Only the file name is passed, so the invoice is written to the working directory set
            // by the constructor, which is where file points; after the month come 10 days at 30,
            // 4 half days at 18, then nbreAIJC.
            ReportUtilities.CreateInvoice("Facture-EmmaDupont.pdf", enfant, new DateTime(2026, 11, 1), 10, 30, 4, 18, nbreAIJC, 0);
            using PdfDocument pdf = PdfDocument.Open(file);
            // Words from every page are joined with single spaces, so an assertion can match a
            // row's cells as one string, such as Journées 10 30,00 300,00.
            return string.Join(" ", pdf.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
        }

        [Fact]
        public void InvoiceHoldsTheChildTheMonthTheAmountsAndTheBankAccount()
        {
            // The bank account is read from the application settings, so it is set before the
            // invoice is built.
            Settings.Default.BankAccount = "BE71096123456769";
            Enfant enfant = new Enfant { Nom = "Dupont", Prenom = "Emma", DateDeNaissance = new DateTime(2025, 3, 14) };

            string text = InvoiceText(enfant, 0);
            Assert.Contains("Dupont Emma", text);
            Assert.Contains("NOVEMBRE 2026", text);
            Assert.Contains("14/03/2025", text);
            // 10 × 30,00 = 300,00 and 4 × 18,00 = 72,00, which gives the total of 372,00 checked
            // below.
            Assert.Contains("Journées 10 30,00 300,00", text);
            Assert.Contains("Demi-journées 4 18,00 72,00", text);
            Assert.Contains("372,00", text);
            Assert.Contains("BE71096123456769", text);
            Assert.DoesNotContain("Injustif", text);

            // With nbreAIJC at 2 the invoice gains a line of 42,00, and the total rises from
            // 372,00 to 414,00.
            text = InvoiceText(enfant, 2);
            Assert.Contains("Injustif. : 2 42,00", text);
            Assert.Contains("414,00", text);
        }

        [Fact]
        public void ContractHoldsTheChildTheParentsAndTheSchedule()
        {
            using SQLiteDatabaseContext context = TestDatabase.Create();
            // The schedule has full days on three weekdays and half days on two, hence 3 journées
            // et 2 demi-journées, and four times that, 12 and 8.
            Enfant enfant = TestDatabase.AddEnfant(context, "Emma", new DateTime(2026, 1, 5), new DateTime(2027, 9, 14), "1", "1", "0,5", "1", "0,5");
            enfant.NumNational = "25011512345";
            enfant.Adresse = "Rue Haute 3";
            enfant.CodePostal = "4680";
            enfant.Localite = "Oupeye";
            // The mother's surname and phone number are not set in this test, so Martin and
            // 0470111111 in the assertions come from the child and parents that AddEnfant stores.
            Parents parents = context.Parents.Find(enfant.ParentsFk);
            parents.PrenomMere = "Julie";
            parents.EmailMere = "julie@example.org";
            parents.EmailPere = "";
            context.SaveChanges();
            string file = Path.Combine(TestDatabase.Folder, "Contrat Dupont Emma.docx");

            Assert.True(ReportUtilities.CreateContrat(context, enfant, file));

            using WordprocessingDocument doc = WordprocessingDocument.Open(file, false);
            string text = doc.MainDocumentPart.Document.Body.InnerText;
            // Every #...# marker of the template must have been replaced, even with the father's
            // email set to empty above.
            Assert.DoesNotMatch("#[A-Z0-9]+#", text);
            Assert.Contains("Dupont Emma", text);
            Assert.Contains("15/01/2025", text);
            Assert.Contains("Rue Haute 3 4680 Oupeye", text);
            Assert.Contains("25011512345", text);
            Assert.Contains("Martin Julie", text);
            Assert.Contains("0470111111", text);
            Assert.Contains("julie@example.org", text);
            Assert.Contains("3 journées et 2 demi-journées", text);
            Assert.Contains("12 journées et 8 demi-journées", text);
            Assert.Contains("05/01/2026", text);
            Assert.Contains("14/09/2027", text);
        }
    }
}
