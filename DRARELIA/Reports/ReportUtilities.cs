/*
 * Builds the daycare's output documents from the SQLite context and the application settings: a
 * monthly PDF invoice for one child, three Excel workbooks (monthly attendance per class, annual
 * attendance, weekly schedule by class) and a Word contract. Each builder fills a fixed template
 * or header layout, then writes values taken from Enfant, Presence, Horaire and Parents records.
 * The Excel builders all use EPPlus the same way: create a package, add a named worksheet, load
 * header arrays, style ranges, load body arrays, then call SaveAs, returning false only when the
 * save throws. CreateInvoice uses WriteBlob to keep a copy of the PDF in the user's application
 * data folder and still returns the bytes to its caller. No state is kept between calls because
 * every member is static.
 */
using DRARELIA.Model;
using DRARELIA.Utilities; //code related to excel export
using OfficeOpenXml;
using PdfSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using TheArtOfDev.HtmlRenderer.PdfSharp;

namespace DRARELIA.Reports
{
    /// <summary>
    /// Holds only static methods and no fields; each method opens and releases its own package,
    /// stream or document.
    /// </summary>
    public class ReportUtilities
    {

        /// <summary>
        /// Produces an A4 PDF invoice from Reports/Invoice.html and returns its bytes, also saving
        /// them as filename in the application data folder. nbreJC and nbreDemi are billed at the
        /// full unit price. nbreAIJC and nbreAIDemi each add 70% of the matching unit price. Any
        /// earlier file of the same name is removed first.
        /// </summary>
        public static byte[] CreateInvoice(string filename, Enfant enfant, DateTime date, int nbreJC, double amountJC, int nbreDemi, double amountDemi, int nbreAIJC, int nbreAIDemi)
        {
            //cleanup old file

            string fileLocationAppdata = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The path is joined with a forward slash, which the Windows file APIs accept as a
            // separator.
            if (File.Exists(fileLocationAppdata + "/" + filename))
            {
                // If Delete throws, for example because the file is locked, the catch lets invoice
                // creation continue. The later write in WriteBlob uses FileMode.Create, so it
                // overwrites the old file when it can.
                try
                {
                    File.Delete(fileLocationAppdata + "/" + filename);
                }
                catch (Exception)
                {
                    //Silent fail
                }

            }

            // Unjustified absences are charged at 70% of the unit price each. Example: amountJC 30
            // and nbreAIJC 2 give 30 × 0.7 × 2 = 42, printed as 42.00.
            double amountJCAbsentInjustifiee = amountJC * 0.7 * nbreAIJC;
            double amountDemiAbsentInjustifiee = amountDemi * 0.7 * nbreAIDemi;
            // Regular totals are count times unit price. Example: 18 full days at 30 give 540, and
            // 4 half days at 20 give 80.
            double totalJC = nbreJC * amountJC;
            double totalDemi = nbreDemi * amountDemi;
            //Load the html base
            string toLoad = File.ReadAllText(AppContext.BaseDirectory + "Reports/Invoice.html");
            //Fills it with the information
            toLoad = toLoad.Replace("#MOIS#", date.ToString("MMMM yyyy").ToUpper());
            // The family name comes before the first name on the invoice.
            toLoad = toLoad.Replace("#NAME#", enfant.Nom + " " + enfant.Prenom);
            toLoad = toLoad.Replace("#NAISSANCE#", enfant.DateDeNaissance.ToString("dd/MM/yyyy"));
            //Add the absence Injustifiées in lines JC and Demi
            if (amountJCAbsentInjustifiee > 0d)
            {
                // The label and the amount appear only when the charge is positive. A zero count
                // or a zero price leaves both placeholders blank.
                toLoad = toLoad.Replace("#COUNTAIJC#", "Injustif. : " + nbreAIJC);
                toLoad = toLoad.Replace("#MONTAIJC#", amountJCAbsentInjustifiee.ToString("N2"));
            }
            else
            {
                toLoad = toLoad.Replace("#COUNTAIJC#", "");
                toLoad = toLoad.Replace("#MONTAIJC#", "");
            }
            // The half-day line follows the same rule and is decided independently of the full-day
            // line.
            if (amountDemiAbsentInjustifiee > 0d)
            {
                toLoad = toLoad.Replace("#COUNTAIDEMI#", "Injustif. : "+ nbreAIDemi);
                toLoad = toLoad.Replace("#MONTAIDEMI#", amountDemiAbsentInjustifiee.ToString("N2"));
            }
            else
            {
                toLoad = toLoad.Replace("#COUNTAIDEMI#", "");
                toLoad = toLoad.Replace("#MONTAIDEMI#", "");
            }
            // #HIDDEN# becomes a CSS visibility value. The unjustified-absence block shows when
            // either charge is positive and is hidden only when both are zero.
            if (amountJCAbsentInjustifiee > 0d || amountDemiAbsentInjustifiee > 0d)
            {
                toLoad = toLoad.Replace("#HIDDEN#", "visible");
            }
            else
            {
                toLoad = toLoad.Replace("#HIDDEN#", "hidden");
            }

            // These counts and amounts are always written, even when zero. N2 formats with the
            // current culture, so the separators follow the user's regional settings.
            toLoad = toLoad.Replace("#COUNTJC#", nbreJC.ToString());
            toLoad = toLoad.Replace("#MONTJC#", amountJC.ToString("N2"));
            toLoad = toLoad.Replace("#TOTALJC#", totalJC.ToString("N2"));
            toLoad = toLoad.Replace("#COUNTDEMI#", nbreDemi.ToString());
            toLoad = toLoad.Replace("#MONTDEMI#", amountDemi.ToString("N2"));
            toLoad = toLoad.Replace("#TOTALDEMI#", totalDemi.ToString("N2"));
            // The grand total adds both regular totals and both absence charges. With 540, 80 and
            // 42 it prints 662.00.
            toLoad = toLoad.Replace("#GRANDTOTAL#", (totalJC + totalDemi + amountJCAbsentInjustifiee + amountDemiAbsentInjustifiee).ToString("N2"));

            // The creche's contact details come from the user settings and are inserted as stored,
            // including empty strings.
            toLoad = toLoad.Replace("#BANKACCOUNT#", Properties.Settings.Default.BankAccount);
            toLoad = toLoad.Replace("#RESPONSABLE#", Properties.Settings.Default.Responsable);
            toLoad = toLoad.Replace("#RUE#", Properties.Settings.Default.Adresse);
            toLoad = toLoad.Replace("#CODEPOSTAL#", Properties.Settings.Default.CodePostal);
            toLoad = toLoad.Replace("#LOCALITE#", Properties.Settings.Default.Localite);
            toLoad = toLoad.Replace("#TEL#", Properties.Settings.Default.Telephone);
            byte[] bytes = null;
            using (MemoryStream stream = new MemoryStream())
            {

                // HtmlRenderer lays out the filled HTML on A4 pages with a margin of 20.
                var pdf = PdfGenerator.GeneratePdf(toLoad, PageSize.A4, 20);
                
                // The PDF is saved into memory first, so the same bytes can be written to disk and
                // also returned.
                pdf.Save(stream);
                bytes = stream.ToArray();
                // WriteBlob catches its own errors, so the bytes are returned even when the disk
                // copy could not be written.
                ReportUtilities.WriteBlob(bytes, fileLocationAppdata + "/" + filename);
                stream.Close();
            }



            return bytes;

        }
        /// <summary>
        /// Writes buff to fileName, creating the file or truncating an existing one. Any exception
        /// while opening or writing is caught and only its message is printed to the console, so
        /// the caller gets no signal that the write failed.
        /// </summary>
        public static void WriteBlob(byte[] buff, string fileName)
        {
            try
            {
                // Open file for writing
                var writer = new System.IO.BinaryWriter(new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite));
                writer.Write(buff);
                writer.Close();
            }
            catch (Exception FileOpenError)
            {
                Console.WriteLine(FileOpenError.Message);

            } // end try
        }
        /// <summary>
        /// This function creates the monthly list for one class
        /// </summary>
        /// <param name="context">The Database handle</param>
        /// <param name="enfants">The kids list of the class for whom we want to produce a report</param>
        /// <param name="dateStart">The start of the desired period</param>
        /// <param name="dateStop">The end of the desired period</param>
        /// <param name="pathToFile">The complete adress of the file</param>
        /// <returns></returns>
        public static bool CreateExcelReport(SQLiteDatabaseContext context, List<Enfant> enfants, DateTime dateStart, DateTime dateStop, string pathToFile)
        {
            // Builds one row for each child who has any attendance or absence in the period.
            // Returns false only when the final save fails; exceptions from database lookups
            // earlier in the method reach the caller.
            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                //Create presences type objects
                TypePresence tpJC = TypePresence.TypePresenceJC(context);
                // Each presence type is fetched once. Its TypePresenceId is then compared against
                // every presence, instead of querying the database again for each child.
                TypePresence tpDemi = TypePresence.TypePresenceDemi(context);
                TypePresence tpAbs = TypePresence.TypePresenceAbs(context);
                TypePresence tpCM = TypePresence.TypePresenceCM(context);
                TypePresence tpMaladie = TypePresence.TypePresenceMaladie(context);
                TypePresence tpFamiP = TypePresence.TypePresenceFamiP(context);
                //set the Excel worksheet info
                FileInfo fileOut = new FileInfo(pathToFile);
                // The sheet is added by name and then fetched back by that same name, so the two
                // strings must stay identical.
                excelPackage.Workbook.Worksheets.Add("Relevés de présences");
                var worksheet = excelPackage.Workbook.Worksheets["Relevés de présences"];
                List<string[]> headerRow;
                //Create the header based on the year of the report as we need to add a Column
                if (dateStart.Year > 2022)
                {
                    // From 2023 onward the sheet has 14 columns, because the PFP remark is split
                    // into a 70% reason and an off-scale reason. The body rows further down must
                    // use the same year test, or the values will not line up under these headers.
                    headerRow = new List<string[]>()
                    {
                    new string[] { "Nom", "Prenom", "Date de naissance",  "Jours", "Demi-Jours", "Jours Absences Justifiées","Demi-Jours Absences Justifiées","Jours Absences Injustifiées", "Demi-Jours Absences Injustifiées", "PFP", "Taux 70%?", "Motif PFP Taux 70%", "Motif PFP Hors barème", "Vaccination" }
                    };
                }
                else
                {
                    // Earlier years keep 13 columns. The header range letter is 64 plus the column
                    // count read as a character, so 14 gives N (A1:N1) and 13 gives M. This
                    // produces a single letter, so the calculation holds only up to 26 columns.
                    headerRow = new List<string[]>()
                    {
                    new string[] { "Nom", "Prenom", "Date de naissance",  "Jours", "Demi-Jours", "Jours Absences Justifiées","Demi-Jours Absences Justifiées","Jours Absences Injustifiées", "Demi-Jours Absences Injustifiées", "PFP", "PFP réduite 70%?", "Motif Pfp non conforme", "Vaccination" }
                };
                }
                // Determine the header range (e.g. A1:D1)
                string headerRange = "A1:" + Char.ConvertFromUtf32(headerRow[0].Length + 64) + "1";
                // Popular header row data
                worksheet.Cells[headerRange].LoadFromArrays(headerRow);
                //Sets some styles
                worksheet.Cells[headerRange].Style.Font.Color.SetColor(Color.White);
                // The header gets white bold Calibri 12 on a royal blue fill over exactly the
                // computed range.
                worksheet.Cells[headerRange].Style.Font.Bold = true;
                worksheet.Cells[headerRange].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[headerRange].Style.Fill.BackgroundColor.SetColor(Color.RoyalBlue);
                worksheet.Cells[headerRange].Style.Font.Name = "Calibri";
                worksheet.Cells[headerRange].Style.Font.Size = 12;
                // This autofit runs on the header cells only; the body is fitted separately after
                // it is loaded.
                worksheet.Cells[headerRange].AutoFitColumns();

                //Creates the body Array
                List<object[]> detailsRows = new List<object[]>();
                //Go through all the children given by the function to create the report
                foreach (Enfant enf in enfants)
                {
                    //Gets all the Presences from this child
                    List<Presence> presences = Presence.ListPresencesEnfant(context, enf.EnfantId, dateStart, dateStop);
                    //Filters the presences by type for counting purposes
                    int nbreDemi = presences.Count(x => (x.TypePresenceId == tpDemi.TypePresenceId) || (x.TypePresenceId == tpFamiP.TypePresenceId));

                    // Half days, counted just above, include both the Demi type and the FamiP
                    // type. Full days count only the JC type. Example: 8 JC, 3 Demi and 1 FamiP
                    // presences give nbreJC 8 and nbreDemi 4.
                    int nbreJC = presences.Count(x => x.TypePresenceId == tpJC.TypePresenceId);
                    // The AI counters hold unjustified absences and the AbsJust counters hold
                    // justified ones. Each kind is split by whether the absence weighs as a full
                    // day or a half day.
                    int nbreAIDemi = 0;
                    int nbreAIJC = 0;

                    int nbreAbsJustJC = 0;
                    int nbreAbsJustDemi = 0;
                    // PFP is the unit price reported for this child in this period.
                    double PFP = 0;
                    //Calculate the PFP and the reduced PFP
                    if (nbreJC>0)
                    {
                        // When the child has at least one full day in the period, the price stored
                        // on the first such presence is reported, even if later full-day presences
                        // carry a different price.
                        PFP = presences.First(x => x.TypePresenceId == tpJC.TypePresenceId).Prix;
                        
                    }
                    else
                    {
                        // When there are no full days, the child's Prix1 applies if the price was
                        // last modified before the period starts. Otherwise the price in force
                        // before dateStart is looked up. Example: DatePFPModified on the 15th and
                        // dateStart on the 1st of the same month lead to PreviousPFP.
                        if (dateStart > enf.DatePFPModified)
                        {
                            PFP = enf.Prix1;
                        }
                        else
                        {
                            var previousPFP = Presence.PreviousPFP(context,enf.EnfantId,dateStart);
                            // A PreviousPFP result of 0 is treated as no earlier price, and Prix1
                            // is used instead.
                            if (previousPFP == 0)
                            {
                                PFP = enf.Prix1;
                            }
                            else
                            {
                                PFP = previousPFP;
                            }
                        }

                    }
                    // Only the tpAbs type counts as unjustified. IsJC decides, for each presence,
                    // whether it counts as a full day or a half day.
                    IEnumerable<Presence> presenceType = presences.Where(x => x.TypePresenceId == tpAbs.TypePresenceId);
                    foreach (Presence p in presenceType)
                    {
                        if (p.IsJC(context))
                        {
                            nbreAIJC++;
                        }
                        else
                        {
                            nbreAIDemi++;
                        }
                    }
                    // Both tpMaladie and tpCM count as justified absences, split the same way by
                    // IsJC. Presences of any type other than JC, Demi, FamiP, Abs, Maladie and CM
                    // appear in no column.
                    IEnumerable<Presence> presenceType2 = presences.Where(x => x.TypePresenceId == tpMaladie.TypePresenceId || x.TypePresenceId == tpCM.TypePresenceId);
                        foreach (Presence p in presenceType2)
                    {
                        if (p.IsJC(context))
                        {
                            nbreAbsJustJC++;
                        }
                        else
                        {
                            nbreAbsJustDemi++;
                        }
                    }
                    //Fill the array for the row if there is data
                    if ((nbreDemi > 0) || (nbreAIDemi > 0) || (nbreAbsJustDemi > 0) || (nbreJC > 0) || (nbreAIJC > 0) || (nbreAbsJustJC > 0))
                    {
                        // Children with all six counts at zero are skipped, so the sheet can have
                        // fewer rows than the input list. The row layout uses the same year test
                        // as the header: after 2022 two empty cells fill the two reason columns,
                        // and before that one empty cell does.
                        if (dateStart.Year > 2022)
                        {
                            // The birth date is written as a French short date whatever the user's
                            // culture, and GetPrixReduit is evaluated at the period start.
                            detailsRows.Add(new object[] { enf.Nom, enf.Prenom, enf.DateDeNaissance.ToString("d", CultureInfo.CreateSpecificCulture("fr-FR")), nbreJC, nbreDemi, nbreAbsJustJC, nbreAbsJustDemi, nbreAIJC, nbreAIDemi, PFP, enf.GetPrixReduit(dateStart), "", "", enf.GetVaccination() });

                        }
                        else
                        {
                            detailsRows.Add(new object[] { enf.Nom, enf.Prenom, enf.DateDeNaissance.ToString("d", CultureInfo.CreateSpecificCulture("fr-FR")), nbreJC, nbreDemi, nbreAbsJustJC, nbreAbsJustDemi, nbreAIJC, nbreAIDemi, PFP, enf.GetPrixReduit(dateStart), "", enf.GetVaccination() });

                        }
                    }
                }
                // Sets the style
                worksheet.Cells[2, 1].Style.Font.Name = "Calibri";
                // These font settings apply to cell A2 only; the other body cells keep the default
                // style.
                worksheet.Cells[2, 1].Style.Font.Size = 12;
                //Sets the body
                worksheet.Cells[2, 1].LoadFromArrays(detailsRows);
                // The body is loaded starting at row 2, directly under the header, in the same
                // column order as the header.
                worksheet.Cells[2, 1].AutoFitColumns();
                try
                {
                    // SaveAs writes to pathToFile and replaces any existing file. An exception
                    // here, such as the file being held open by another program, becomes a false
                    // result.
                    excelPackage.SaveAs(fileOut);
                }
                catch (Exception)
                {
                    return false;
                }
                
            }
            // This line is reached only after a successful save.
            return true;
        }
        /// <summary>
        /// This function creat the excel file for the annual reports
        /// </summary>
        /// <param name="context">The Database handle</param>
        /// <param name="items">The items to put inside the excel</param>
        /// <param name="pathToFile">The file complete path</param>
        /// <returns></returns>
        public static bool CreateExcelAnnualReport(SQLiteDatabaseContext context, List<ReportPresencesAnnuallyRow> items, string pathToFile)
        {
            // Lays out a fixed 38-column grid from A to AL: three rows of merged group headers,
            // then a row of column labels. Each ReportPresencesAnnuallyRow is then written on its
            // own line from row 5. Returns false only when saving fails.
            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                //Create the differents types of Presence objects
                TypePresence tpJC = TypePresence.TypePresenceJC(context);
                TypePresence tpDemi = TypePresence.TypePresenceDemi(context);
                TypePresence tpAbs = TypePresence.TypePresenceAbs(context);
                TypePresence tpCM = TypePresence.TypePresenceCM(context);
                TypePresence tpMaladie = TypePresence.TypePresenceMaladie(context);
                TypePresence tpFamiP = TypePresence.TypePresenceFamiP(context);
                //Creates the excel file
                FileInfo fileOut = new FileInfo(pathToFile);
                excelPackage.Workbook.Worksheets.Add("Relevés de présences");
                var worksheet = excelPackage.Workbook.Worksheets["Relevés de présences"];
                // Build Column Header
                worksheet.Cells["B1:B1"].Value = "Journées de présence réelle";
                // Row 1 groups columns B to AH under actual attendance and AI to AL under
                // absences. A merged range shows the value of its top-left cell, which is why each
                // value is set on the first cell before the range is merged.
                worksheet.Cells["B1:AH1"].Merge = true;
                worksheet.Cells["AI1:AI1"].Value = "Journées d'absence";
                worksheet.Cells["AI1:AL1"].Merge = true;
                // Row 2 splits the absence block into unjustified (AI:AJ) and justified (AK:AL).
                // Each pair has a JC label and a 1/2 label in row 4.
                worksheet.Cells["AI2:AI2"].Value = "Injustifiées";
                worksheet.Cells["AI2:AJ2"].Merge = true;
                worksheet.Cells["AK2:AK2"].Value = "Justifiées";
                worksheet.Cells["AK2:AL2"].Merge = true;
                // Build Row Header
                worksheet.Cells["B3:B3"].Value = "Janvier";
                worksheet.Cells["B3:C3"].Merge = true;
                worksheet.Cells["D3:D3"].Value = "Février";
                worksheet.Cells["D3:E3"].Merge = true; 
                worksheet.Cells["F3:F3"].Value = "Mars";
                worksheet.Cells["F3:G3"].Merge = true;
                worksheet.Cells["H3:H3"].Value = "Avril";
                worksheet.Cells["H3:I3"].Merge = true;
                worksheet.Cells["J3:J3"].Value = "Mai";
                worksheet.Cells["J3:K3"].Merge = true;
                worksheet.Cells["L3:L3"].Value = "Juin";
                worksheet.Cells["L3:M3"].Merge = true;
                worksheet.Cells["N3:N3"].Value = "Juillet";
                worksheet.Cells["N3:O3"].Merge = true;
                worksheet.Cells["P3:P3"].Value = "Août";
                worksheet.Cells["P3:Q3"].Merge = true;
                worksheet.Cells["R3:R3"].Value = "Septembre";
                worksheet.Cells["R3:S3"].Merge = true;
                worksheet.Cells["T3:T3"].Value = "Octobre";
                worksheet.Cells["T3:U3"].Merge = true;
                worksheet.Cells["V3:V3"].Value = "Novembre";
                worksheet.Cells["V3:W3"].Merge = true;
                worksheet.Cells["X3:X3"].Value = "Décembre";
                worksheet.Cells["X3:Y3"].Merge = true;
                // Build Column and Row Header
                worksheet.Cells["AA3:AA3"].Value = "Total";
                // AA:AC holds the full-day totals (count, price, amount) and AE:AG holds the
                // half-day totals, with AD and AH left empty. The label row names these same
                // positions, so any change here must be matched there.
                worksheet.Cells["AA3:AC3"].Merge = true;
                //Total Jours de présence réelle Total1/2
                worksheet.Cells["AE3:AE3"].Value = "Total";
                worksheet.Cells["AE3:AG3"].Merge = true;
                //Total Jours de présence réelle Prix Total

                worksheet.Cells["AI3:AI3"].Value = "Total";
                // The row 3 label over the absence block spans all four absence columns.
                worksheet.Cells["AI3:AL3"].Merge = true;
                
                //Column and Row headers
                List<string[]> headerRow = new List<string[]>()
                {
                    new string[] {"Nom Enfant", "JC", "1/2","JC", "1/2","JC", "1/2", "JC", "1/2","JC", "1/2","JC", "1/2", "JC", "1/2", "JC", "1/2","JC", "1/2","JC", "1/2","JC", "1/2", "JC", "1/2","","JC","Prix","Total","","1/2","Prix","Total","","JC","1/2","JC","1/2"}

                };
                //Build Top-Left Headers
                string mergeRange = "A1:AL1";
                // headerRow has 38 entries, one for each column from A (1) to AL (38). They are
                // the child name, 24 month cells, the two total groups and the four absence cells,
                // with empty strings at Z, AD and AH.
                string headerRange = "A2:AL2";
                string headerRange2 = "A3:AL3";

                string headerRange3 = "A4:AL4";
                //Style for the Merges headers
                worksheet.Cells[mergeRange].Style.Font.Color.SetColor(Color.White);
                worksheet.Cells[mergeRange].Style.Font.Bold = true;
                worksheet.Cells[mergeRange].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[mergeRange].Style.Fill.BackgroundColor.SetColor(Color.RoyalBlue);
                worksheet.Cells[mergeRange].Style.Font.Name = "Calibri";
                worksheet.Cells[mergeRange].Style.Font.Size = 12;
                worksheet.Cells[mergeRange].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells[mergeRange].AutoFitColumns();

                // All four header rows get the same bold, centred, white-on-royal-blue style. Rows
                // 1 to 3 are filled cell by cell above; only row 4 is loaded from an array.
                worksheet.Cells[headerRange].Style.Font.Color.SetColor(Color.White);
                worksheet.Cells[headerRange].Style.Font.Bold = true;
                worksheet.Cells[headerRange].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[headerRange].Style.Fill.BackgroundColor.SetColor(Color.RoyalBlue);
                worksheet.Cells[headerRange].Style.Font.Name = "Calibri";
                worksheet.Cells[headerRange].Style.Font.Size = 12;
                worksheet.Cells[headerRange].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells[headerRange].AutoFitColumns();

                worksheet.Cells[headerRange2].Style.Font.Color.SetColor(Color.White);
                worksheet.Cells[headerRange2].Style.Font.Bold = true;
                worksheet.Cells[headerRange2].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[headerRange2].Style.Fill.BackgroundColor.SetColor(Color.RoyalBlue);
                worksheet.Cells[headerRange2].Style.Font.Name = "Calibri";
                worksheet.Cells[headerRange2].Style.Font.Size = 12;
                worksheet.Cells[headerRange2].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells[headerRange2].AutoFitColumns();
                //Adding the column Header

                worksheet.Cells[headerRange3].LoadFromArrays(headerRow);
                // Row 4 is styled after the labels are loaded, and the labels written by
                // LoadFromArrays take this format.
                worksheet.Cells[headerRange3].Style.Font.Color.SetColor(Color.White);
                worksheet.Cells[headerRange3].Style.Font.Bold = true;
                worksheet.Cells[headerRange3].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[headerRange3].Style.Fill.BackgroundColor.SetColor(Color.RoyalBlue);
                worksheet.Cells[headerRange3].Style.Font.Name = "Calibri";
                worksheet.Cells[headerRange3].Style.Font.Size = 12;
                worksheet.Cells[headerRange3].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells[headerRange3].AutoFitColumns();

                // Data starts at row 5, directly under the four header rows, and moves down one
                // row per item.
                int rowIndex = 5;
                List<object[]> detailsRows = new List<object[]>();
                //Loop through the ReportPresensesAnnualyRow
                foreach (ReportPresencesAnnuallyRow r in items)
                {
                    // The list is rebuilt on every pass, so LoadFromArrays writes exactly one row
                    // at the current line. If the list were reused, earlier items would be written
                    // again below the current row.
                    detailsRows = new List<object[]>();
                    // Example: for rowIndex 5 the range becomes A5:AL5.
                    mergeRange = "A"+rowIndex.ToString();
                    mergeRange = mergeRange + ":AL" + rowIndex.ToString();
                    //convert the row to an array to load it in the excel file
                    detailsRows.Add(r.ToArray());
                    // r.ToArray supplies the cell values, which are placed in column order
                    // starting at column A.
                    worksheet.Cells[mergeRange].LoadFromArrays(detailsRows);
                    // Rows flagged with HasMultiplePrices get an orange font over A to AL; other
                    // rows keep the default colour.
                    if (r.HasMultiplePrices)
                    {
                        worksheet.Cells[mergeRange].Style.Font.Color.SetColor(Color.Orange);
                    }
                    
                    rowIndex++;
                }
                try
                {
                    // The same save rule applies as in the monthly report: only an exception from
                    // SaveAs turns into false.
                    excelPackage.SaveAs(fileOut);
                }
                catch (Exception)
                {
                    return false;
                }
          
            }
            return true;
        }
        /// <summary>
        /// Creates the excel report for planning (horaires)
        /// </summary>
        /// <param name="context">The Database handle</param>
        /// <param name="groupes">The list of all classes</param>
        /// <param name="pathToFile">The file complete path</param>
        /// <param name="dateStart">The month originating the report</param>
        /// <returns></returns>
        public static bool CreateExcelPlanningReport(SQLiteDatabaseContext context, List<GroupeItem> groupes, string pathToFile, DateTime dateStart)
        {
            // Produces a weekly schedule sheet with one row per active child, grouped by class.
            // Each row shows the parents' phone numbers and, for each weekday, whether the child's
            // Horaire books a full day, a half day or nothing. Two rows of morning and afternoon
            // totals follow.
            using (ExcelPackage excelPackage = new ExcelPackage())
            {
                //creating the types of Presences objects
                TypePresence tpJC = TypePresence.TypePresenceJC(context);
                // Only the JC and Demi types matter here; any other type on a weekday shows as a
                // slash.
                TypePresence tpDemi = TypePresence.TypePresenceDemi(context);
                //set the Excel worksheet info
                FileInfo fileOut = new FileInfo(pathToFile);
                excelPackage.Workbook.Worksheets.Add("Horaire");
                var worksheet = excelPackage.Workbook.Worksheets["Horaire"];
                //Create the header
                List<string[]> headerRow = new List<string[]>()
                {
                    new string[] { "Prénom", "D.N", "Tél. Maman", "Tél. Papa",  "Lundi",  "Mardi",  "Mercredi",  "Jeudi", "Vendredi", ""}
                };
                // Determine the header range (e.g. A1:D1)
                string headerRange = "A1:" + Char.ConvertFromUtf32(headerRow[0].Length + 64) + "1";
                // Popular header row data
                worksheet.Cells[headerRange].LoadFromArrays(headerRow);
                //Sets some styles
                worksheet.Cells[headerRange].Style.Font.Color.SetColor(Color.White);
                // The header spans A1:J1, since ten labels give 10 + 64, the letter J. The last
                // label is empty and heads the notes column.
                worksheet.Cells[headerRange].Style.Font.Bold = true;
                worksheet.Cells[headerRange].Style.Fill.PatternType = OfficeOpenXml.Style.ExcelFillStyle.Solid;
                worksheet.Cells[headerRange].Style.Fill.BackgroundColor.SetColor(Color.LightGreen);
                worksheet.Cells[headerRange].Style.Font.Name = "Calibri";
                worksheet.Cells[headerRange].Style.Font.Size = 18;
                worksheet.Cells[headerRange].AutoFitColumns();
                //Creates the body Array
                List<object[]> detailsRows = new List<object[]>();
                // The morning counters count every booked child per weekday, full day or half day.
                // The S counters count only full days, and they feed the afternoon total row.
                int placesOccupiesLundi = 0;
                int placesOccupiesMardi = 0;
                int placesOccupiesMercredi = 0;
                int placesOccupiesJeudi = 0;
                int placesOccupiesVendredi = 0;
                int placesOccupiesLundiS = 0;
                int placesOccupiesMardiS = 0;
                int placesOccupiesMercrediS = 0;
                int placesOccupiesJeudiS = 0;
                int placesOccupiesVendrediS = 0;
                //This variable is used to skip the line between the two classes
                GroupeItem prevGroupe = null;
                //Walk through all the class asked in the report
                foreach (GroupeItem tmpGroupe in groupes)
                {
                    // Every class after the first is preceded by an empty ten-cell row, which
                    // separates the classes visually.
                    if (prevGroupe!= null)
                    {
                        detailsRows.Add(new object[] { "", "", "", "", "", "", "", "", "", "" });

                    }
                    prevGroupe = tmpGroupe;
                    //Filter the kids by class after ordering the kids by their order number
                    List<Enfant> enfantsInThisGroupe = context.Enfants.ToList().Where(x => x.GroupeFk == tmpGroupe.GroupeItemId && x.IsActif(dateStart)).OrderBy(x => x.NumOrdre).ToList();
                    //Loop through all the kids from this class
                    foreach (Enfant enf in enfantsInThisGroupe)
                    {
                        // Each child's schedule and parents are looked up by key. The slots
                        // Presence1Fk to Presence5Fk map to Monday through Friday.
                        Horaire hor = context.Horaires.Find(enf.HoraireFk);
                        Parents par = context.Parents.Find(enf.ParentsFk);
                        //Created the arrayy for the line in the excell
                        string mon = "/", tue = "/", wed = "/", thu = "/", fri = "/";
                        //Test if the presences are by day of the half day to set the assume the number of half day
                        string note = "";
                        // Example: a child booked JC on Monday and Demi on Tuesday shows Journée
                        // and 1/2. This adds 1 to both Monday counters and 1 only to the Tuesday
                        // morning counter.
                        if (context.TypePresences.Find(hor.Presence1Fk).TypePresenceId == tpJC.TypePresenceId) { mon = "Journée"; placesOccupiesLundi++; placesOccupiesLundiS++; }
                        else if (context.TypePresences.Find(hor.Presence1Fk).TypePresenceId == tpDemi.TypePresenceId) { mon = "1/2"; placesOccupiesLundi++; }

                        if (context.TypePresences.Find(hor.Presence2Fk).TypePresenceId == tpJC.TypePresenceId) { tue = "Journée"; placesOccupiesMardi++; placesOccupiesMardiS++; }
                        else if (context.TypePresences.Find(hor.Presence2Fk).TypePresenceId == tpDemi.TypePresenceId) { tue = "1/2"; placesOccupiesMardi++; }

                        if (context.TypePresences.Find(hor.Presence3Fk).TypePresenceId == tpJC.TypePresenceId) { wed = "Journée"; placesOccupiesMercredi++; placesOccupiesMercrediS++; }
                        else if (context.TypePresences.Find(hor.Presence3Fk).TypePresenceId == tpDemi.TypePresenceId) { wed = "1/2"; placesOccupiesMercredi++; }

                        if (context.TypePresences.Find(hor.Presence4Fk).TypePresenceId == tpJC.TypePresenceId) { thu = "Journée"; placesOccupiesJeudi++; placesOccupiesJeudiS++; }
                        else if (context.TypePresences.Find(hor.Presence4Fk).TypePresenceId == tpDemi.TypePresenceId) { thu = "1/2"; placesOccupiesJeudi++; }

                        if (context.TypePresences.Find(hor.Presence5Fk).TypePresenceId == tpJC.TypePresenceId) { fri = "Journée"; placesOccupiesVendredi++; placesOccupiesVendrediS++; }
                        else if (context.TypePresences.Find(hor.Presence5Fk).TypePresenceId == tpDemi.TypePresenceId) { fri = "1/2"; placesOccupiesVendredi++; }                    

                        // A variable schedule starts the note with a warning. The end-of-care text
                        // is appended after it, so both can appear in the same note.
                        if (hor.IsVariable) {
                            note = "!! Horaire variable !!";
                        }
                        // The end-of-care notice appears when DateSortie is earlier than dateStart
                        // plus one month. Example: with dateStart on 1 March, any exit date up to
                        // 31 March qualifies, and so does any earlier date.
                        if (enf.DateSortie < dateStart.AddMonths(1))
                        {
                            note = note + " =>  Fin de garde le " + enf.DateSortie.ToString("dd/MM/yyyy");
                        }

                        // Birth dates use the short dd-MM-yy form. The phone cells take the
                        // mother's number, then the father's.
                        detailsRows.Add(new object[] { enf.Prenom, enf.DateDeNaissance.ToString("dd-MM-yy"), par.TelMere, par.TelPere, mon, tue, wed, thu, fri , note });
                    }

                }
                //Add the lines for the top summary lines
                detailsRows.Add(new object[] { "", "", "", "Total Matin", placesOccupiesLundi, placesOccupiesMardi, placesOccupiesMercredi, placesOccupiesJeudi, placesOccupiesVendredi, "" });
                // The totals are added after all the class rows, so they are always the last two
                // lines of the sheet.
                detailsRows.Add(new object[] { "", "", "", "Total après-midi", placesOccupiesLundiS, placesOccupiesMardiS, placesOccupiesMercrediS, placesOccupiesJeudiS, placesOccupiesVendrediS, "" });
                // Popular table detail data
                worksheet.Cells["A2"].LoadFromArrays(detailsRows);

                //Just some code to add style to the last cells
                var lastRowNum = worksheet.Dimension.End.Row;

                // Dimension.End.Row is the last used row, which is the afternoon total. So
                // lastRowNum - 2 is the last row above the totals, and it gets a double green
                // bottom border. Example: one class of 5 children fills rows 2 to 6, the totals go
                // in rows 7 and 8, and the border goes under row 6.
                String letter1 = "A1:A" + lastRowNum.ToString();
                String letter2 = "B1:B" + lastRowNum.ToString();
                String letter3 = "C1:C" + lastRowNum.ToString();
                String letter4 = "D1:D" + lastRowNum.ToString();
                String letter5 = "E1:E" + lastRowNum.ToString();
                String letter6 = "F1:F" + lastRowNum.ToString();
                String letter7 = "G1:G" + lastRowNum.ToString();
                String letter8 = "H1:H" + lastRowNum.ToString();
                String letter9 = "I1:I" + lastRowNum.ToString();
                String letter10 = "J1:J" + lastRowNum.ToString();

                // Columns A to D (names, dates, phones) use 14-point text. Columns E to J use
                // 18-point text. All are bold and centred.
                worksheet.Cells[letter1].Style.Font.Name = "Calibri";
                worksheet.Cells[letter1].Style.Font.Bold = true;
                worksheet.Cells[letter1].Style.Font.Size = 14;
                worksheet.Cells[letter1].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["A"+(lastRowNum-2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["A"+ (lastRowNum - 2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);
                worksheet.Cells[letter1].Style.Border.Left.Style = OfficeOpenXml.Style.ExcelBorderStyle.Medium;

                worksheet.Cells[letter2].Style.Font.Name = "Calibri";
                worksheet.Cells[letter2].Style.Font.Bold = true;
                worksheet.Cells[letter2].Style.Font.Size = 14;
                worksheet.Cells[letter2].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["B" + (lastRowNum - 2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["B" + (lastRowNum - 2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter3].Style.Font.Name = "Calibri";
                worksheet.Cells[letter3].Style.Font.Bold = true;
                worksheet.Cells[letter3].Style.Font.Size = 14;
                worksheet.Cells[letter3].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["C" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["C" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter4].Style.Font.Name = "Calibri";
                worksheet.Cells[letter4].Style.Font.Bold = true;
                worksheet.Cells[letter4].Style.Font.Size = 14;
                // A double right border on column D separates the contact columns from the weekday
                // columns.
                worksheet.Cells[letter4].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells[letter4].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["D" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["D" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter5].Style.Font.Name = "Calibri";
                worksheet.Cells[letter5].Style.Font.Bold = true;
                worksheet.Cells[letter5].Style.Font.Size = 18;
                worksheet.Cells[letter5].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["E" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["E" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter6].Style.Font.Name = "Calibri";
                worksheet.Cells[letter6].Style.Font.Bold = true;
                worksheet.Cells[letter6].Style.Font.Size = 18;
                worksheet.Cells[letter6].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["F" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["F" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter7].Style.Font.Name = "Calibri";
                worksheet.Cells[letter7].Style.Font.Bold = true;
                worksheet.Cells[letter7].Style.Font.Size = 18;
                worksheet.Cells[letter7].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["G" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["G" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter8].Style.Font.Name = "Calibri";
                worksheet.Cells[letter8].Style.Font.Bold = true;
                worksheet.Cells[letter8].Style.Font.Size = 18;
                worksheet.Cells[letter8].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["H" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["H" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);

                worksheet.Cells[letter9].Style.Font.Name = "Calibri";
                worksheet.Cells[letter9].Style.Font.Bold = true;
                worksheet.Cells[letter9].Style.Font.Size = 18;
                worksheet.Cells[letter9].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["I" + (lastRowNum -2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["I" + (lastRowNum -2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);
                worksheet.Cells[letter9].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Medium;

                worksheet.Cells[letter10].Style.Font.Name = "Calibri";
                worksheet.Cells[letter10].Style.Font.Bold = true;
                worksheet.Cells[letter10].Style.Font.Size = 18;
                worksheet.Cells[letter10].Style.HorizontalAlignment = OfficeOpenXml.Style.ExcelHorizontalAlignment.Center;
                worksheet.Cells["J" + (lastRowNum - 2).ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Double;
                worksheet.Cells["J" + (lastRowNum - 2).ToString()].Style.Border.Bottom.Color.SetColor(Color.LightGreen);
                worksheet.Cells[letter10].Style.Border.Right.Style = OfficeOpenXml.Style.ExcelBorderStyle.Medium;

                // Medium top and bottom borders close the frame on the header row and on the last
                // total row.
                worksheet.Cells["A1:J1"].Style.Border.Top.Style = OfficeOpenXml.Style.ExcelBorderStyle.Medium;
                worksheet.Cells["A" + lastRowNum.ToString()+ ":J" + lastRowNum.ToString()].Style.Border.Bottom.Style = OfficeOpenXml.Style.ExcelBorderStyle.Medium;
                // The final autofit covers every used column after all font sizes are set, so the
                // widths reflect the larger weekday fonts.
                worksheet.Cells.AutoFitColumns();
                try
                {
                    // An exception while saving becomes false; exceptions from the lookups above
                    // reach the caller instead.
                    excelPackage.SaveAs(fileOut);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Creates the docx file for the contract for the child.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="enfant"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static bool CreateContrat(SQLiteDatabaseContext context, Enfant enfant, string filename)
        {
            // Copy the base file template to the new location with the good name
            File.Copy(AppContext.BaseDirectory + "Reports/Contrat.docx", filename,true);
            // Call the FindAndReplace function and put all the child information inside the file
            FindAndReplace.FlatDocument doc1 = new FindAndReplace.FlatDocument(filename);
            // Copies Reports/Contrat.docx to filename, overwriting any existing file. It then
            // replaces the # tokens with values from the child, the schedule, the parents and the
            // settings. Throughout, an empty text value is replaced by a single space rather than
            // an empty string.
            doc1.FindAndReplace("#NOM#", enfant.Nom == "" ? " " : enfant.Nom);
            doc1.FindAndReplace("#PRENOM#", enfant.Prenom == "" ? " " : enfant.Prenom);
            // All dates in the contract use the dd/MM/yyyy form whatever the user's culture.
            doc1.FindAndReplace("#DATENAISSANCE#", enfant.DateDeNaissance.ToString("dd/MM/yyyy"));
            // getAdresse fills the child's address and, further down, both parents' addresses.
            doc1.FindAndReplace("#ADRESSE#", enfant.getAdresse());
            doc1.FindAndReplace("#NATIONAL#", enfant.NumNational == "" ? " " : enfant.NumNational);

            Horaire h = context.Horaires.Where(x => x.HoraireId == enfant.HoraireFk).First(); //ca ne souffre pas normalement
            // #TOTALJC# and #TOTALDEMI# are four times the counts returned by NumberOfJC and
            // NumberOfDemi. Example: 3 full days give 12.
            doc1.FindAndReplace("#JC#", h.NumberOfJC(context).ToString());
            doc1.FindAndReplace("#DEMI#", h.NumberOfDemi(context).ToString());
            doc1.FindAndReplace("#TOTALJC#", (h.NumberOfJC(context) * 4).ToString());
            doc1.FindAndReplace("#TOTALDEMI#", (h.NumberOfDemi(context) * 4).ToString());
            doc1.FindAndReplace("#DATEDEBUT#", enfant.DateEntree.ToString("dd/MM/yyyy"));
            doc1.FindAndReplace("#DATEFIN#", enfant.DateSortie.ToString("dd/MM/yyyy"));
            // The signing date is the day the contract is generated.
            doc1.FindAndReplace("#DATESIGNATURE#", DateTime.Today.ToString("dd/MM/yyyy"));
            doc1.FindAndReplace("#LIEUSIGNATURE#", Properties.Settings.Default.Localite == "" ? " " : Properties.Settings.Default.Localite);
            doc1.FindAndReplace("#MAILCRECHE#", Properties.Settings.Default.AdresseMail == "" ? " " : Properties.Settings.Default.AdresseMail);
            Parents par = context.Parents.Where(x => x.ParentsId == enfant.ParentsFk).First(); //ca ne souffre pas normalement
            // P1 takes the mother's fields and P2 the father's, each as family name then first
            // name. An empty part becomes a space, so two empty parts give three spaces.
            doc1.FindAndReplace("#P1#", (par.NomMere == "" ? " " : par.NomMere) + " " + (par.PrenomMere == "" ? " " : par.PrenomMere));
            doc1.FindAndReplace("#P2#", (par.NomPere == "" ? " " : par.NomPere) + " " + (par.PrenomPere == "" ? " " : par.PrenomPere));
            doc1.FindAndReplace("#P1ADRESSE#", enfant.getAdresse());
            doc1.FindAndReplace("#P2ADRESSE#", enfant.getAdresse());
            doc1.FindAndReplace("#P1TEL#", par.TelMere == "" ? " " : par.TelMere);
            doc1.FindAndReplace("#P2TEL#", par.TelPere == "" ? " " : par.TelPere);
            doc1.FindAndReplace("#P1MAIL#", par.EmailMere == "" ? " " : par.EmailMere);
            doc1.FindAndReplace("#P2MAIL#", par.EmailPere == "" ? " " : par.EmailPere);
            // Dispose is called once, after all the replacements.
            doc1.Dispose();


                // The method only ever returns true. Failures from the copy, the lookups or the
                // replacements reach the caller as exceptions.
                return true;
        }


    }

}
