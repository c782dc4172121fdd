/*
 * Builds the application's output documents: a one-page A4 invoice PDF returned as bytes, a
 * presence-count workbook and an activity planning workbook, both saved to a path. The invoice and
 * the counts workbook read values from Application.Current.Properties, so those keys must be set
 * before either runs. The counts workbook gets each child's days through
 * Presence.ListPresencesEnfant, whose attached TypePresence gives day type and visibility, and
 * prices them with Utilities.CalculatePriceForEnfant. The planning workbook gets each group's
 * children through Enfant.ListEnfantsActifs. WriteBlob saves invoice bytes to disk, and both Excel
 * methods return false on any exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Layout.Properties;
using iText.Kernel.Colors;
using DRARELIA.Model;
using Application = System.Windows.Application;

namespace DRARELIA.Reports
{
    public class ReportUtilities
    {
        /// <summary>
        /// nbreAIJC and nbreAIDemi are counted inside nbreJC and nbreDemi: they are subtracted from
        /// the regular rows and billed on rows of their own at a higher unit price. For example,
        /// nbreJC 10, nbreAIJC 2 and amountJC 20 give 8 × 20 = 160 and 2 × 20.70 = 41.40; nbreDemi
        /// 4, nbreAIDemi 1 and amountDemi 10 give 30 and 10.35; the total is 241.75.
        /// </summary>
        public static byte[] CreateInvoice(string filename, Enfant enfant, DateTime date, int nbreJC, double amountJC, int nbreDemi, double amountDemi, int nbreAIJC, int nbreAIDemi)
        {
            //global colors
            DeviceRgb darkBlue = new DeviceRgb(54, 84, 144);
            DeviceRgb lightBlue = new DeviceRgb(34, 101, 255);
            DeviceRgb middleBlue = new DeviceRgb(107, 162, 211);
            // The PDF is built entirely in memory, and doc.Close at the end flushes it into ms
            // before the bytes are read.
            MemoryStream ms = new MemoryStream();
            PdfWriter writer = new PdfWriter(ms);
            PdfDocument pdfDoc = new PdfDocument(writer);
            Document doc = new(pdfDoc, PageSize.A4);
            double leftmargin = 36.0;
            double rightmargin = 36.0;
            double topmargin = 36.0;
            double bottommargin = 36.0;
            // SetMargins takes top, right, bottom and left in that order.
            doc.SetMargins((float)topmargin, (float)rightmargin, (float)bottommargin, (float)leftmargin);

            //print drarelia logo
            Style picStyle = new Style().SetWidth((float)120).SetHeight((float)120).SetBorder(iText.Layout.Borders.Border.NO_BORDER);
            // The relative file name resolves against the process working directory; if the file
            // is absent, ImageDataFactory throws and no invoice is returned.
            Image picture = new(iText.IO.Image.ImageDataFactory.Create("headerimg.jpg"));
            // A one-column inner table, with the banner row first and the logo row second, that
            // becomes the middle cell of the header.
            Table logoTable = new Table(1).SetWidth(354).SetTextAlignment(TextAlignment.CENTER).SetHorizontalAlignment(HorizontalAlignment.CENTER);
            iText.Layout.Borders.SolidBorder cellBorder = new(lightBlue, (float)0.5);
            // The later SetFontColor wins, so the banner text is white on middleBlue.
            logoTable.AddCell(new Paragraph("ASSOCIATION EXEMPLE").SetFontColor(darkBlue).SetFontSize(14).SetBackgroundColor(middleBlue).SetFontColor(ColorConstants.WHITE).SetBold());
            picStyle.SetHorizontalAlignment(HorizontalAlignment.CENTER);
            picture.AddStyle(picStyle);
            Cell cell = new Cell().Add(picture);
            logoTable.AddCell(cell);

            //print drarelia info
            Paragraph drarelia = new();
            // Left header block: a fixed name and contact lines, centred by styleDRARELIA.
            drarelia.Add(new Text("\nAssociation Exemple\n").SetBold().SetFontColor(ColorConstants.DARK_GRAY).SetFontSize(10));
            drarelia.Add(new Text("Rue de l'Exemple, 1 \n").SetFontSize(8));
            drarelia.Add(new Text("1000 Villexemple\n").SetFontSize(8));
            drarelia.Add(new Text("000/00.00.00\n").SetFontSize(8));
            Style styleDRARELIA = new Style().SetTextAlignment(TextAlignment.CENTER);
            drarelia.AddStyle(styleDRARELIA);

            //print invoice info
            Paragraph invoice = new();
            invoice.Add(new Text("\nFACTURE\n").SetFontColor(darkBlue).SetFontSize(14).SetBold());
            invoice.Add(new Text("Date : ").SetFontSize(8));
            // The weekday is written in French capitals through ConvertDayOfWeek, followed by the
            // short date in the current culture's format.
            invoice.Add(new Text($"{ConvertDayOfWeek(date.DayOfWeek)} ").SetFontSize(8).SetBold());
            invoice.Add(new Text($"{date.Date.ToShortDateString()}\n").SetFontSize(8));
            invoice.Add(new Text($"\nMaison d'accueil : ").SetFontSize(8));
            // Host details come from the Properties keys Lieu, AdresseAccueil, CPAccueil,
            // LocaliteAccueil and GSMAccueil; a missing key yields null, which interpolates as an
            // empty string.
            invoice.Add(new Text($"{Application.Current.Properties["Lieu"]}\n").SetFontSize(8).SetBold());
            invoice.Add(new Text($"{Application.Current.Properties["AdresseAccueil"]}\n").SetFontSize(8));
            invoice.Add(new Text($"{Application.Current.Properties["CPAccueil"]} {Application.Current.Properties["LocaliteAccueil"]}\n").SetFontSize(8));
            invoice.Add(new Text($"tél : {Application.Current.Properties["GSMAccueil"]}\n").SetFontSize(7));
            Style styleInvoice = new Style().SetTextAlignment(TextAlignment.CENTER);
            invoice.AddStyle(styleInvoice);

            //table layout
            Table layoutTable = new Table(3).SetTextAlignment(TextAlignment.CENTER).SetHorizontalAlignment(HorizontalAlignment.CENTER).SetWidth(595).SetBorder(iText.Layout.Borders.Border.NO_BORDER);
            // Three borderless columns: association details on the left, logo table in the centre,
            // invoice details on the right.
            layoutTable.AddCell(new Cell().Add(drarelia).SetBorder(iText.Layout.Borders.Border.NO_BORDER));
            layoutTable.AddCell(new Cell().Add(logoTable).SetBorder(iText.Layout.Borders.Border.NO_BORDER));
            layoutTable.AddCell(new Cell().Add(invoice).SetBorder(iText.Layout.Borders.Border.NO_BORDER));

            //add table to doc
            doc.Add(layoutTable);

            //new line
            doc.SetProperty(Property.MARGIN_BOTTOM, 20);

            //add a third table
            Table layoutChildName = new Table(new float[] { 10, 5, 5, 5 }).SetWidth(354).UseAllAvailableWidth().SetHorizontalAlignment(HorizontalAlignment.CENTER);
            // The relative widths 10:5:5:5 give the label column 40% of the width, and
            // UseAllAvailableWidth, called after SetWidth(354), sets the width to 100%. This title
            // row spans all four columns.
            layoutChildName.AddCell(new Cell(0, 4).Add(new Paragraph($"{enfant.Prenom} {enfant.Nom}").SetFontColor(ColorConstants.WHITE).SetFontSize(14)).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder).SetTextAlignment(TextAlignment.CENTER));

            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Journée(s)").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Quantité").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Prix unitaire").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Montant").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));

            // Two data rows: i == 0 for full days and i == 1 for half days, each showing the count
            // net of the AI days, the unit amount and their product.
            for (int i = 0; i < 2; i++)
            {
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? "Jours Complets" : "Demi-Jours")}")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? $"{(nbreJC - nbreAIJC)}" : $"{(nbreDemi - nbreAIDemi)}")}")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString(amountJC)}" : $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString(amountDemi)}")} €")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString((nbreJC - nbreAIJC) * amountJC)}" : $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString((nbreDemi - nbreAIDemi) * amountDemi)}")} €")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
            }

            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Amis Individuel Journée").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Quantité").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Prix unitaire").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"Montant").SetFontColor(ColorConstants.WHITE).SetFontSize(10)).SetTextAlignment(TextAlignment.CENTER).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder));

            // Same two-row pattern for the AI days, whose unit price is amountJC + 0.70 or
            // amountDemi + 0.35; amountDemi 10 shows 10.35 €.
            for (int i = 0; i < 2; i++)
            {
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? "Amis Indiv. JC" : "Amis Indiv. Demi-JC")}")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? $"{nbreAIJC}" : $"{nbreAIDemi}")}")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString(amountJC + 0.70)}" : $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString(amountDemi + 0.35)}")} €")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
                layoutChildName.AddCell(new Cell().Add(new Paragraph($"{(i == 0 ? $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString(nbreAIJC * (amountJC + 0.70))}" : $"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString(nbreAIDemi * (amountDemi + 0.35))}")} €")).SetTextAlignment(TextAlignment.CENTER).SetBorder(cellBorder));
            }

            // The label spans the first three columns, so the grand total sits under Montant.
            layoutChildName.AddCell(new Cell(0, 3).Add(new Paragraph("Total").SetFontColor(ColorConstants.WHITE).SetFontSize(8)).SetBold().SetTextAlignment(TextAlignment.CENTER).SetBackgroundColor(middleBlue).SetBorder(cellBorder));
            // Sums the four unrounded row amounts and rounds only once.
            layoutChildName.AddCell(new Cell().Add(new Paragraph($"{DRARELIA.Model.Utilities.ConvertDoubleToRoundedString((nbreJC - nbreAIJC) * amountJC + (nbreDemi - nbreAIDemi) * amountDemi + nbreAIJC * (amountJC + 0.70) + nbreAIDemi * (amountDemi + 0.35))} €")).SetTextAlignment(TextAlignment.CENTER).SetFontSize(8).SetBold().SetBackgroundColor(middleBlue).SetBorder(cellBorder).SetFontColor(ColorConstants.WHITE));

            Paragraph PaymentDue = new Paragraph();
            PaymentDue.Add(new Text("Merci d'avance pour votre aimable paiement au plus tard le 5").SetFontSize(8));

            //layout the whole
            Table layoutWholeLayout = new Table(1).SetTextAlignment(TextAlignment.CENTER).SetHorizontalAlignment(HorizontalAlignment.CENTER).SetWidth(354).SetBorder(iText.Layout.Borders.Border.NO_BORDER);
            layoutWholeLayout.AddCell(new Cell().Add(layoutChildName).SetBorder(iText.Layout.Borders.Border.NO_BORDER));
            layoutWholeLayout.AddCell(new Cell().Add(PaymentDue).SetBorder(iText.Layout.Borders.Border.NO_BORDER));

            doc.Add(layoutWholeLayout);
            // Closing the document writes the PDF out and closes the writer together with its
            // stream.
            doc.Close();
            ms.Dispose();
            // MemoryStream.ToArray still returns the written bytes after the stream is closed or
            // disposed.
            return ms.ToArray();
        }

        /// <summary>
        /// FileMode.Create replaces any existing file, the using declaration closes the stream when
        /// the method returns, and a null buff throws at Length.
        /// </summary>
        public static void WriteBlob(Byte[] buff, string fileName)
        {
            using FileStream binWriter = new(fileName, FileMode.Create);
            binWriter.Write(buff, 0, buff.Length);
        }

        public static bool CreateExcelReport(SQLiteDatabaseContext context, List<Enfant> enfants, DateTime dateStart, DateTime dateStop, string pathToFile)
        {
            try
            {
                // Every cell is set in memory before the output file is opened, so an exception
                // while building leaves no file behind.
                using (var workbook = new XLWorkbook())
                {
                    var worksheet = workbook.Worksheets.Add("Décompte des présences");

                    // Headers
                    worksheet.Cell("B4").Value = "Nombre de Grands-Ducs";
                    // Summary block: labels in B1 to B4 and D2 to D4, figures in F2 to F4 and G2
                    // to G4.
                    worksheet.Cell("B4").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("B4").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    worksheet.Cell("B3").Value = "Milieu de vie";
                    worksheet.Cell("B3").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("B3").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    // A missing key leaves nothing after the colon.
                    worksheet.Cell("B2").Value = $"Prix 1 : {Application.Current.Properties["FirstPriceJourneeAccueil"]}";
                    worksheet.Cell("B2").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("B2").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    worksheet.Cell("B1").Value = "Prix enfants";
                    worksheet.Cell("B1").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("B1").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    worksheet.Cell("D2").Value = "Journée(s)";
                    worksheet.Cell("D2").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("D2").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    worksheet.Cell("D3").Value = "Fractions de journées";
                    worksheet.Cell("D3").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("D3").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    worksheet.Cell("D4").Value = "Total";
                    worksheet.Cell("D4").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("D4").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);

                    // Calcul des totaux : nb de jc, somme des montants, nb de djc, somme des montants et somme totale
                    int nbrejc = 0, nbredjc = 0;
                    // Running totals over all children: counts include hidden types, but amounts
                    // leave them out.
                    double sommejc = 0, sommedjc = 0, somme = 0;
                    foreach (Enfant enfant in enfants)
                    {
                        // ListPresencesEnfant attaches TypePresence to each result, and the
                        // Jour_type and Visible checks below depend on it.
                        List<Presence> presences = Presence.ListPresencesEnfant(context, enfant.EnfantId, dateStart, dateStop);
                        if (presences.Count > 0)
                        {
                            // One list holds the whole period: each day goes to the index
                            // WeekOfDay returns for its date, and any index other than 0 throws,
                            // which the outer catch turns into false.
                            List<Presence>[] weeksWithPresences = new List<Presence>[1];
                            for (int i = 0; i < weeksWithPresences.Length; i++) weeksWithPresences[i] = new List<Presence>();
                            foreach (Presence p in presences)
                                weeksWithPresences[DRARELIA.Model.Utilities.WeekOfDay(dateStart, p.Jour)].Add(p);

                            for (int i = 0; i < weeksWithPresences.Length; i++)
                            {
                                int jc = 0, fami = 0, djc = 0, famiDemi = 0;
                                foreach (Presence p in weeksWithPresences[i])
                                {
                                    // Jour_type 1 counts as a full day and 0.5 as a half day; any
                                    // other value is counted in neither.
                                    if (p.TypePresence.Jour_type == 1) jc++;
                                    if (p.TypePresence.Jour_type == 0.5) djc++;
                                    // A hidden presence type is deducted from the amount of its
                                    // own day type: full days in fami, half days in famiDemi.
                                    if (p.TypePresence.Visible == false && p.TypePresence.Jour_type == 1) fami++;
                                    if (p.TypePresence.Visible == false && p.TypePresence.Jour_type == 0.5) famiDemi++;
                                }
                                nbrejc += jc;
                                nbredjc += djc;
                                // Full days are billed at the child's price and half days at half
                                // of it: with a price of 20, 5 full days of which 1 is hidden give
                                // 80, and 2 half days with none hidden give 20, so somme becomes
                                // 100.
                                sommejc += (jc - fami) * DRARELIA.Model.Utilities.CalculatePriceForEnfant(enfant);
                                sommedjc += (djc - famiDemi) * DRARELIA.Model.Utilities.CalculatePriceForEnfant(enfant) / 2;
                            }
                        }
                    }
                    somme = sommejc + sommedjc;
                    worksheet.Cell("F2").Value = $"{nbrejc}";
                    worksheet.Cell("F3").Value = $"{nbredjc}";
                    // F4 is filled only when the key holds a non-empty value. A missing key makes
                    // ToString throw, and text that is not an integer makes Convert.ToInt32 throw;
                    // either way the method returns false.
                    if (!string.IsNullOrEmpty(Application.Current.Properties["FirstPriceJourneeGrandDucs"].ToString()))
                        worksheet.Cell("F4").Value = $"{nbrejc * Convert.ToInt32(Application.Current.Properties["FirstPriceJourneeGrandDucs"])}";
                    worksheet.Cell("F4").Style.Alignment.SetTextRotation(0);
                    worksheet.Cell("F4").Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Left);
                    // Amounts go in as interpolated strings with default double formatting.
                    worksheet.Cell("G2").Value = $"{sommejc}";
                    worksheet.Cell("G3").Value = $"{sommedjc}";
                    worksheet.Cell("G4").Value = $"{somme}";

                    // Années de naissances
                    worksheet.Cell("B6").Value = "Année de naissance";
                    // B6 is the heading; rows 7 to 35 (row i + 6 for i from 1 to 29) hold years
                    // counting down from two before the current year Y, so B7 is Y − 2 and B35 is
                    // Y − 30.
                    var rngTable = worksheet.Range("B6:B35");
                    rngTable.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                    for (int i = 1; i < 30; i++)
                    {
                        worksheet.Cell(i + 6, 2).Value = $"{DateTime.Today.Year - i - 1}";
                    }

                    // Mois de présence
                    worksheet.Cell("C5").Value = "Janvier";
                    // Month headers fill C5 to N5, one column per month.
                    worksheet.Cell("D5").Value = "Févier";
                    worksheet.Cell("E5").Value = "Mars";
                    worksheet.Cell("F5").Value = "Avril";
                    worksheet.Cell("G5").Value = "Mai";
                    worksheet.Cell("H5").Value = "Juin";
                    worksheet.Cell("I5").Value = "Juillet";
                    worksheet.Cell("J5").Value = "Août";
                    worksheet.Cell("K5").Value = "Septembre";
                    worksheet.Cell("L5").Value = "Octobre";
                    worksheet.Cell("M5").Value = "Novembre";
                    worksheet.Cell("N5").Value = "Décembre";
                    var rng = worksheet.Range("C5:N5");
                    rng.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);

                    // Both prices stay 0 when their key is empty; as with F4, a missing key or
                    // non-integer text ends in false.
                    int jcprice = 0, djcprice = 0;
                    if (!string.IsNullOrEmpty(Application.Current.Properties["PrixJourComplet"].ToString()))
                        jcprice = Convert.ToInt32(Application.Current.Properties["PrixJourComplet"]);
                    if (!string.IsNullOrEmpty(Application.Current.Properties["PrixSoleil"].ToString()))
                        djcprice = Convert.ToInt32(Application.Current.Properties["PrixSoleil"]);
                    // Rows 6 to 17 (row 5 + i for i from 1 to 12) repeat the same price line in
                    // columns C to I.
                    for (int i = 1; i < 13; i++)
                    {
                        worksheet.Cell("C" + Convert.ToString(5 + i)).Value = $"{Convert.ToString((int)jcprice)} €";
                        worksheet.Cell("D" + Convert.ToString(5 + i)).Value = $"{Convert.ToString((int)djcprice)} €";
                        worksheet.Cell("E" + Convert.ToString(5 + i)).Value = "50%";
                        worksheet.Cell("F" + Convert.ToString(5 + i)).Value = "";
                        worksheet.Cell("G" + Convert.ToString(5 + i)).Value = "Prix réduit";
                        // Reduced prices are 60% of the base, rounded by Convert.ToInt32 to the
                        // nearest integer with ties going to even: 25 gives 15, and 13 gives 8
                        // from 7.8.
                        worksheet.Cell("H" + Convert.ToString(5 + i)).Value = $"{Convert.ToString(Convert.ToInt32((double)jcprice * 0.6))} €";
                        worksheet.Cell("I" + Convert.ToString(5 + i)).Value = $"{Convert.ToString(Convert.ToInt32((double)djcprice * 0.6))} €";
                    }

                    // FileMode.Create overwrites any existing file at pathToFile.
                    using (var stream = new FileStream(pathToFile, FileMode.Create))
                    {
                        workbook.SaveAs(stream);
                    }
                    return true;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Lists each group followed by the children whose stay overlaps the group's dates, one
        /// merged A:F row per line, starting at row 4.
        /// </summary>
        public static bool CreateExcelPlanningReport(SQLiteDatabaseContext context, List<GroupeItem> groupes, string pathToFile)
        {
            try
            {
                // counter is the next free row; each group uses one header row, one row per child
                // and one blank spacer row.
                int counter = 4;
                using var workbook = new XLWorkbook();
                var worksheet = workbook.Worksheets.Add("Planning des activités extérieures");

                foreach (GroupeItem g in groupes)
                {
                    // Headers
                    var rng = worksheet.Range($"A{counter}:F{counter}");
                    rng.Merge();
                    rng.Value = $"Groupe {g.Nom} du {g.DateDebut.Date.ToShortDateString()} au {g.DateFin.Date.ToShortDateString()} avec les enfants suivants";
                    rng.Style.Alignment.SetTextRotation(0);
                    rng.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);

                    counter++;
                    // enfants names
                    var enfants = Enfant.ListEnfantsActifs(context, g.DateDebut, g.DateFin);

                    // Children are picked by the overlap of their stay with the group's DateDebut
                    // to DateFin.
                    foreach (Enfant enf in enfants)
                    {
                        rng = worksheet.Range($"A{counter}:F{counter}");
                        rng.Merge();
                        rng.Value = $"{enf.Nom} {enf.Prenom}";
                        rng.Style.Alignment.SetTextRotation(0);
                        // The fill follows the absolute row number, not the child's position: with
                        // the header on row 4, children on rows 5, 6 and 7 get counter % 3 values
                        // of 2, 0 and 1, the spacer is row 8 and the next header is row 9.
                        switch (counter % 3)
                        {
                            case 0: rng.Style.Fill.BackgroundColor = XLColor.FromArgb(255, 255, 255); break;
                            case 1: rng.Style.Fill.BackgroundColor = XLColor.FromArgb(255, 192, 203); break;
                            case 2: rng.Style.Fill.BackgroundColor = XLColor.FromArgb(135, 206, 250); break;
                            default: break;
                        }
                        rng.Style.Alignment.SetHorizontal(XLAlignmentHorizontalValues.Center);
                        counter++;
                    }
                    counter++;
                }

                // dimensions des colonnes
                worksheet.Column("A").Width = 25;
                // Six equal widths of 25, one for each column covered by the A:F merges.
                worksheet.Column("B").Width = 25;
                worksheet.Column("C").Width = 25;
                worksheet.Column("D").Width = 25;
                worksheet.Column("E").Width = 25;
                worksheet.Column("F").Width = 25;

                using (var stream = new FileStream(pathToFile, FileMode.Create))
                {
                    workbook.SaveAs(stream);
                }
                return true;
            }
            catch (Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a weekday to its French name in capitals for the invoice date line; the discard arm
        /// only handles values outside the enum.
        /// </summary>
        private static string ConvertDayOfWeek(DayOfWeek dayOfWeek)
        {
            return dayOfWeek switch
            {
                DayOfWeek.Monday => $"{ "LUNDI"}",
                DayOfWeek.Tuesday => $"{"MARDI"}",
                DayOfWeek.Wednesday => $"{"MERCREDI"}",
                DayOfWeek.Thursday => $"{"JEUDI"}",
                DayOfWeek.Friday => $"{"VENDREDI"}",
                DayOfWeek.Saturday => $"{"SAMEDI"}",
                DayOfWeek.Sunday => $"{"DIMANCHE"}",
                _ => $"",
            };
        }
    }
}
