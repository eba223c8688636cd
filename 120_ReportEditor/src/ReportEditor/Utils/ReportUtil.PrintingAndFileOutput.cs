/*
 * Prints a report file line by line and writes a report to disk as HTML, PDF, CSV, TXT or RTF.
 * Printing opens the file into a shared static reader and font, and RenderPage draws from that
 * reader one page per PrintPage event until it runs out. ProcessFileOutput resolves and checks the
 * target path and serializes writers of the same path through a named mutex. For every format
 * except TXT and CSV it first builds RTF through GenerateRtf, a fixed chain of RTF rewrites. HTML
 * and PDF are converted from that RTF, while TXT and CSV take the plain text of the report's
 * document.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Kernel.Messages;
using OpenHtmlToPdf;
using RtfPipe;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Threading;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        #region Printing

        /// <summary>
        /// Fills the static reportReader and defaultFont that RenderPage reads, so these must be
        /// set before Print is called; any failure, including a missing file or printer, is shown
        /// in a message box instead of being thrown.
        /// </summary>
        public static void Printing(string filePath, string printerName)
        {
            try
            {
                //Read the file
                reportReader = new StreamReader(filePath);

                //Print
                try
                {
                    defaultFont = new System.Drawing.Font("Arial", 10);
                    PrintDocument document = new PrintDocument
                    {
                        PrinterSettings =
                        {
                            PrinterName = printerName
                        }
                    };

                    // Print raises PrintPage once per page and keeps raising it while RenderPage
                    // sets HasMorePages.
                    document.PrintPage += RenderPage;
                    document.Print();
                }

                //Close stream
                finally
                {
                    // Closed only after Print returns, because every page reads from this same
                    // reader.
                    reportReader.Close();
                }
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);
            }
        }

        /// <summary>
        /// Each call continues reading where the previous page stopped, since the reader is shared
        /// across calls.
        /// </summary>
        private static void RenderPage(object sender, PrintPageEventArgs e)
        {
            float linesPerPage = 0;
            float yPos;
            int count = 0;
            Rectangle marginBounds = e.MarginBounds;

            // Calculate the number of lines per page.
            linesPerPage = marginBounds.Height / defaultFont.GetHeight(e.Graphics);

            // Print each line of the file.
            string line = null;
            float topMargin = marginBounds.Top;
            float leftMargin = marginBounds.Left;
            // With a margin height of 900 and a font height of 15, linesPerPage is 60, so lines
            // are drawn for counts 0 to 59; the count test comes first, so no line is read and
            // lost once the page is full.
            while (count < linesPerPage && ((line = reportReader.ReadLine()) != null))
            {
                // Lines are stacked by font height from the top margin, so with a height of 15 the
                // third line (count 2) sits 30 below it.
                yPos = topMargin + (count * defaultFont.GetHeight(e.Graphics));
                e.Graphics.DrawString(line, defaultFont, Brushes.Black, leftMargin, yPos, new StringFormat());
                count++;
            }

            // If more lines exist, print another page.
            e.HasMorePages = line != null;
        }

        #endregion Printing

        /// <summary>
        /// Each step below takes the previous step's output, so their order decides what each
        /// rewrite sees.
        /// </summary>
        public static void GenerateRtf(ReportInfo reportInfo, out string treatedRtfText)
        {
            string rtfText = string.Empty;
            MemoryStream newDoc = new MemoryStream();

            try
            {
                // The report is turned into a stream synchronously on the application dispatcher;
                // the text rewrites that follow run on the calling thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    newDoc =
                        ReportInfo.FromStringToMemoryStream(
                            ReportInfo.FromReportInfoToString(reportInfo));
                })
                );

                rtfText = Encoding.UTF8.GetString(newDoc.ToArray());

                rtfText = SetPageLayout(rtfText, reportInfo.doc.Orientation == eReportOrientation.Portrait, reportInfo.doc.PageSize == eReportPageSize.A4);
                rtfText = ResolveRtfFontTable(rtfText);
                rtfText = FixBulletStyle(rtfText);
                rtfText = IndentNumberedParagraphs(rtfText);
                rtfText = ApplyRtfHighlight(rtfText);
                treatedRtfText = ApplyTableAlignment(rtfText, reportInfo);
            }
            finally
            {
                newDoc?.Dispose();
            }
        }

        public static void ProcessFileOutput(ReportInfo reportInfo, bool fromTimer)
        {
            List<Table> hiddenTables = new List<Table>();
            reportInfo = CollectTables(reportInfo, ref hiddenTables, true, true);

            string filePath = reportInfo.fileName;

            if (reportInfo.doc.IsRelativePath)
            {
                try
                {
                    // The file name is resolved against the folder as a base URI, so "out.pdf"
                    // with "C:\Reports\" gives "C:\Reports\out.pdf"; without the trailing
                    // separator the last folder segment is replaced.
                    filePath = new Uri(new Uri(reportInfo.doc.Folder), reportInfo.fileName).LocalPath;
                }
                catch
                {
                    LogInvalidSavePath(reportInfo.fileName);

                    return;
                }
            }

            FileInfo fileInfo = string.IsNullOrEmpty(reportInfo.fileName) ? null : new FileInfo(reportInfo.fileName);

            string message;

            if (string.IsNullOrEmpty(filePath) || (fileInfo != null && fileInfo.Exists && IsFileInUse(filePath)))
            {
                message = string.Format(StringTable.Report_OpenFile, filePath);
                Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, message);

                return;
            }

            // For "C:\r.v1\out" the name is "out", which has no dot and is rejected, so a dot in a
            // folder name is not taken as the extension.
            string fileName = filePath.Substring(filePath.LastIndexOf('\\') + 1);

            if (fileName.LastIndexOf('.') == -1)
            {
                LogInvalidSavePath(filePath);

                return;
            }

            // For "C:\Reports\out.pdf" this gives "PDF", the form the switch below matches.
            string ext = filePath.Substring(filePath.LastIndexOf('.') + 1).ToUpper();

            if (!IsValidFormat(ext))
            {
                LogInvalidSavePath(filePath);

                return;
            }

            if (!IsValidDirectoryPath(filePath))
            {
                // Calls from a timer return without logging a bad directory.
                if (!fromTimer)
                {
                    LogInvalidSavePath(filePath);
                }

                return;
            }

            //Create mutex to avoid to generate two times the same file
            Mutex outputFileMutex = null;
            bool outputMutex;

            try
            {
                // Backslashes are swapped because the mutex name cannot use them for anything but
                // a namespace prefix; a newly created mutex is owned at once, and otherwise this
                // thread blocks until the other writer of the same path releases it.
                outputFileMutex = new Mutex(true, filePath.Replace("\\", "/"), out outputMutex);

                if (!outputMutex)
                {
                    outputFileMutex.WaitOne();
                }

                string rtfText = null;

                if (ext != "TXT" && ext != "CSV")
                {
                    GenerateRtf(reportInfo, out rtfText);
                    // The RTF is built only for the formats that need it; TXT and CSV read the
                    // document text directly.
                    rtfText = rtfText.Replace("$$sp", " ");
                }

                switch (ext)
                {
                    case "HTML":
                    {
                        string htmlText;

                        htmlText = Rtf.ToHtml(rtfText);
                        // Tab markers become real tabs after HTML conversion; "$$tb" is replaced
                        // before "$$*", so an escaped "$$*tb" ends as the literal "$$tb" rather
                        // than a tab.
                        htmlText = BuildHtmlDocument(htmlText, reportInfo.tablesInfo).Replace("$$tb", "\t").Replace("$$*", "$$");

                        File.WriteAllText(filePath, htmlText);
                        break;
                    }
                    case "PDF":
                    {
                        OpenHtmlToPdf.PaperSize printPaperSize;

                        // Tab markers become RTF tab words and a default tab width is inserted
                        // before the RTF is converted to HTML for the PDF.
                        rtfText = rtfText.Replace("$$tb", "\\tab ").Replace("$$*", "$$").Insert(11, "\\deftab1000");

                        if (reportInfo.doc.PageSize == eReportPageSize.Letter)
                        {
                            printPaperSize = reportInfo.doc.Orientation == eReportOrientation.Portrait ? OpenHtmlToPdf.PaperSize.Letter : OpenHtmlToPdf.PaperSize.LetterRotated;
                        }
                        else
                        {
                            printPaperSize = reportInfo.doc.Orientation == eReportOrientation.Portrait ? OpenHtmlToPdf.PaperSize.A4 : OpenHtmlToPdf.PaperSize.A4Rotated;
                        }

                        // The page size follows the report settings, for example Letter with
                        // landscape orientation gives LetterRotated.
                        byte[] pdfContent = Pdf.From(BuildHtmlDocument(Rtf.ToHtml(rtfText), reportInfo.tablesInfo))
                            .OfSize(printPaperSize)
                            .Content();

                        File.WriteAllBytes(filePath, pdfContent);
                        break;
                    }
                    case "CSV":
                    {
                        // The plain text of the whole document is passed to WriteSplitLines for
                        // the CSV output.
                        string exportedFileText = new TextRange(reportInfo.fd.ContentStart, reportInfo.fd.ContentEnd).Text;
                        WriteSplitLines(exportedFileText, filePath);
                        break;
                    }
                    case "TXT":
                        TryWriteFile(filePath, new TextRange(reportInfo.fd.ContentStart, reportInfo.fd.ContentEnd).Text, null);
                        break;
                    case "RTF":
                        // Same marker handling as PDF but with a wider default tab width, written
                        // as RTF with no HTML step.
                        rtfText = rtfText.Replace("$$tb", "\\tab ").Replace("$$*", "$$").Insert(11, "\\deftab1100");
                        TryWriteFile(filePath, rtfText, null);
                        break;
                }
            }
            catch (Exception err)
            {
                Kernel.Helpers.RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Reports, string.Format(StringTable.Report_Error_OnGenerate, fileName, err.Message));
            }
            finally
            {
                // Releases the per-path mutex so that a writer waiting on the same file can go on.
                outputFileMutex?.ReleaseMutex();
            }
        }
    }
}
