/*
 * Moves report content between a ReportDocument and the editor, and sends finished reports to a
 * printer. GetTextRange loads the document's stored bytes into a RichTextBox as XAML.
 * GetExpressionDictionary and GetTagList scan the editor's plain text with regular expressions for
 * Expr<...> blocks and @-prefixed tag paths. GetTablesInfo walks the flow document to collect each
 * embedded table's horizontal alignment and the grid-line setting of its matching RDataGrid.
 * PrintReport builds a print ticket from the document's printer settings, calls ProcessFileOutput
 * with a fresh temporary path, then either keeps the file as a named PDF or prints it through
 * SumatraPDF and deletes it.
 */
using Kernel.Logic;
using ReportEditor.Objects;
using ReportEditor.Util;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Printing;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Color = System.Windows.Media.Color;
using Clipboard = System.Windows.Clipboard;
using Rectangle = System.Windows.Shapes.Rectangle;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using WPFHelpers;
using ConfigSuite.ProjectSettings;
using Kernel.Messages;
using Kernel.Helpers;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Threading;
using System;

namespace ReportEditor.Utils
{
    /// <summary>
    /// Utilidades para el ReportEditor
    /// </summary>
    public abstract partial class ReportUtil
    {
        #region Public Methods

        /// <summary>
        /// Ejecuta la acción del timer en el hilo de la interfaz
        /// </summary>
        /// <param name="sender">Instancia del timer</param>
        /// <param name="e">Argumentos del timer</param>
        private static void StartTimerOnUiThread(object sender, object e)
        {
            // Any exception while building the handler or running the tick is caught and dropped,
            // so this callback never throws, and DoEvents below still runs.
            try
            {
                PrintTimerHandler handler = new PrintTimerHandler();
                // The cast uses as, so a callback raised by something other than a DispatcherTimer
                // leaves Timer null and the tick is skipped.
                handler.Timer = sender as System.Windows.Threading.DispatcherTimer;

                if (handler.Timer != null)
                {
                    // Invoke is synchronous: it returns only after OnTimerTick has finished on the
                    // application dispatcher.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(handler.OnTimerTick));
                }
            }
            catch (Exception)
            {

            }

            // Runs after every tick, whether the tick succeeded, failed or was skipped.
            WPFHelpers.WPFHelper.DoEvents();
        }
        /// <summary>
        /// Obtiene el documento del editor como TextRange
        /// </summary>
        /// <param name="doc">Documento a guardar</param>
        /// <returns>Rango de texto con el contenido del documento</returns>
        public static TextRange GetTextRange(ReportDocument doc, RichTextBox rtb)
        {
            // The range spans the whole RichTextBox document, so Load below replaces all existing
            // content instead of inserting at the caret.
            TextRange txr = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
            try
            {
                // A null FDocument makes the MemoryStream constructor throw, which sends control
                // to the catch below, the same as unreadable content.
                MemoryStream ms = new MemoryStream(doc.FDocument);


                try
                {
                    // Load throws if the bytes are not a valid XAML flow-document fragment; the
                    // finally disposes the stream before the outer catch runs.
                    txr.Load(ms, DataFormats.Xaml);
                }
                finally
                {
                    ms?.Dispose();
                }

            }
            catch
            {
                // On failure the document calls LoadFlowDocumentContent, is marked dirty so Save
                // writes it, and is saved at once. The range is not loaded again afterwards.
                doc.LoadFlowDocumentContent();
                doc.IsDirty = true;
                doc.Save();
            }


            // The range is returned in both cases, so after a failure the caller gets whatever the
            // RichTextBox held at that point.
            return txr;
        }
        /// <summary>
        /// Obtiene el diccionario de expresiones para guardar en el reporte
        /// </summary>
        /// <param name="doc">Documento editado que contiene las expresiones</param>
        /// <param name="plainText">Contenido del texto plano del editor</param>
        /// <param name="lfactory">fábrica de expresiones</param>
        /// <returns>Colección de expresiones lógicas</returns>
        public static Dictionary<string, ILogicalExpr> GetExpressionDictionary(ReportDocument doc, string plainText, LogicalFactory lfactory)
        {

            // The lazy *? together with [^\r\n] keeps each match on one line and stops it at the
            // first '>', so "Expr<a> Expr<b>" gives two matches and any source code containing '>'
            // is cut at that character.
            string patron = @"Expr<[^\r\n]*?>";
            var exprDictionary = new Dictionary<string, ILogicalExpr>();


            var regEstelar = new Regex(patron);
            var listaExpresiones = regEstelar.Matches(plainText);
            if (listaExpresiones.Count > 0)
            {
                // A compiler is created only when at least one Expr<...> was found in the text.
                var compiler = lfactory.CreateCompiler(true);
                foreach (Match matchExpr in listaExpresiones)
                {
                    // Every expression gets the same name: the compiled group name for this
                    // document and its editor's directory, followed by "_Enable". The cast
                    // requires doc to derive from Editors.AbstractDocument, or it throws
                    // InvalidCastException.
                    var expr = lfactory.CreateExpr($"{Paths.ReturnCompiledGroupName(doc.FullName, ((Editors.AbstractDocument)doc).Editor.DocDirectory)}_Enable", false);
                    var regExpr = new Regex(@"Expr<([^\r\n]*?)>");
                    // Each pass reads the source code from its own match in the list, so the key
                    // and the stored expression always come from the same Expr<...>.
                    var match = regExpr.Match(matchExpr.Value);
                    // An empty "Expr<>" also matches the outer pattern, but its group 1 is empty,
                    // so it is skipped and adds no entry.
                    if (match != null && match.Groups[1].Value.Length > 0)
                    {
                        expr.SourceCode = match.Groups[1].Value;
                        // The full text, such as "Expr<x+1>", is the key. A repeated Expr<...>
                        // keeps only the first expression; the expressions created for later
                        // copies go neither into the dictionary nor into the compiler.
                        if (!exprDictionary.ContainsKey(matchExpr.Value))
                        {
                            exprDictionary.Add(matchExpr.Value, expr);
                            compiler.Units.Add(expr);
                        }

                        // Replace removes every copy of this exact text, not just the first.
                        plainText = plainText.Replace(match.Value, "");
                    }
                }
            }
            return exprDictionary;
        }
        /// <summary>
        /// Obtiene la lista de elementos
        /// </summary>
        /// <param name="plainText">Contenido del texto plano del editor</param>
        /// <returns>Colección de elementos</returns>
        public static List<string> GetTagList(string plainText)
        {
            // Each dot-separated segment starts with a letter or underscore and may carry an index
            // of one to three integers, with one optional whitespace after each comma.
            // "@Tank_1.Level" and "@Motor[2, 3].Speed" match whole; in "@Motor[1,2,3,4]" only
            // "@Motor" matches, because a fourth number stops the index group from reaching ']';
            // "@9x" does not match.
            Regex rgx = new Regex(@"@[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?)(\.[_A-Za-z]([_A-Za-z0-9]*(\[[0-9]+(,\s?[0-9]+){0,2}\])?))*");
            var tags = rgx.Matches(plainText);
            List<string> tagNames = new List<string>();

            // The list already exists before this check, so text with no tags yields an empty
            // list, never null. Matches keep text order, duplicates included.
            if (tags.Count > 0)
            {
                tagNames = new List<string>();
                foreach (Match matchTag in tags)
                {

                    tagNames.Add(matchTag.Value);
                }
            }

            return tagNames;
        }
        /// <summary>
        /// Obtengo la info de la tabla dentro del documento rtb
        /// </summary>
        /// <param name="blocks">Colección de bloques dentro del rtb</param>
        /// <returns>Alineaciones de las tablas y visibilidad de sus líneas de cuadrícula</returns>
        public static TablesInfo GetTablesInfo(BlockCollection blocks, List<RDataGrid> rDataGrids)
        {
            // The two lists fill independently: a table with no matching grid, or whose grid has
            // no Config, still adds an alignment, so entries line up by position only when every
            // table has a configured grid.
            var tableAlingments = new List<string>();
            var gridLineVisibilities = new List<int>();
            // With null blocks both lists stay empty.
            if (blocks != null)
            {

                foreach (var block in blocks)
                {
                    // Only inlines of top-level paragraphs are searched; a Table placed directly
                    // among the blocks is not visited.
                    if (block is Paragraph ph)
                    {
                        foreach (var inline in ph.Inlines)
                        {
                            if (inline is Figure f)
                            {
                                // Every block in the figure is checked; blocks that are not tables
                                // leave TargetTable null and are skipped.
                                foreach (Block tableBlock in f.Blocks)
                                {
                                    GridNameMatcher matcher = new GridNameMatcher();
                                    matcher.TargetTable = tableBlock as Table;
                                    if (matcher.TargetTable != null)
                                    {
                                        // When several grids match, the first in rDataGrids
                                        // supplies the setting.
                                        var ds = rDataGrids.FirstOrDefault(matcher.MatchesTable);
                                        if (ds != null && ds.Config != null)
                                        {
                                            gridLineVisibilities.Add(ds.Config.GridLinesVisibility);
                                        }
                                        // Page anchors keep their own side and every Column anchor
                                        // is recorded as "Left". Content anchors match no case, so
                                        // such a table adds no alignment at all.
                                        switch ((inline as Figure).HorizontalAnchor)
                                        {
                                            case FigureHorizontalAnchor.PageCenter:
                                                tableAlingments.Add("Center");
                                                break;
                                            case FigureHorizontalAnchor.PageLeft:
                                                tableAlingments.Add("Left");
                                                break;
                                            case FigureHorizontalAnchor.PageRight:
                                                tableAlingments.Add("Right");
                                                break;
                                            case FigureHorizontalAnchor.ColumnLeft:
                                            case FigureHorizontalAnchor.ColumnCenter:
                                            case FigureHorizontalAnchor.ColumnRight:
                                                tableAlingments.Add("Left");
                                                break;

                                        }


                                    }
                                }

                            }
                            else
                            {
                                if (inline is Span sp)
                                {
                                    // Figures wrapped in a span are found by walking that span's
                                    // direct children; a span nested inside it is not searched.
                                    Inline span = sp.Inlines.FirstInline;

                                    while (span != null)
                                    {
                                        InlineTableScope scope = new InlineTableScope();

                                        if (span is Figure fg)
                                        {
                                            // Only the figure's first block is examined here,
                                            // while the branch above checks every block of a
                                            // figure.
                                            var tb = fg.Blocks.FirstBlock;
                                            scope.TargetTable = tb as Table;

                                            if (scope.TargetTable != null)
                                            {

                                                // InlineTableScope fills the same role here that
                                                // GridNameMatcher fills above.
                                                var ds = rDataGrids.FirstOrDefault(scope.MatchesTable);
                                                if (ds != null && ds.Config != null)
                                                {
                                                    gridLineVisibilities.Add(ds.Config.GridLinesVisibility);
                                                }
                                                switch (fg.HorizontalAnchor)
                                                {
                                                    case FigureHorizontalAnchor.PageCenter:
                                                        tableAlingments.Add("Center");
                                                        break;
                                                    case FigureHorizontalAnchor.PageLeft:
                                                        tableAlingments.Add("Left");
                                                        break;
                                                    case FigureHorizontalAnchor.PageRight:
                                                        tableAlingments.Add("Right");
                                                        break;
                                                    case FigureHorizontalAnchor.ColumnLeft:
                                                    case FigureHorizontalAnchor.ColumnCenter:
                                                    case FigureHorizontalAnchor.ColumnRight:
                                                        tableAlingments.Add("Left");
                                                        break;

                                                }

                                            }

                                        }

                                        // The walk ends when the last child returns a null
                                        // NextInline.
                                        span = span.NextInline;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return new TablesInfo(tableAlingments, gridLineVisibilities);
        }
        /// <summary>
        /// Envía el PDF a imprimir de forma silenciosa a través de SumatraPDF.exe,
        /// o lo guarda como archivo si la impresora es de tipo PDF o XPS
        /// </summary>
        /// <param name="reportInfo">Información del reporte para el envío a imprimir</param>
        public static void PrintReport(ReportInfo reportInfo)
        {
            try
            {
                var doc = reportInfo.doc;

                // GetRandomFileName gives a name such as "x3k2m9qz.t1a"; the last '.' is at index
                // 8, so Substring(0, 9) keeps "x3k2m9qz." and the result is "x3k2m9qz.PDF".
                string tempPath = Path.GetRandomFileName();
                string filePath;

                tempPath = tempPath.Substring(0, tempPath.LastIndexOf('.') + 1) + "PDF";

                // The temporary path is stored on both the document and reportInfo before
                // ProcessFileOutput runs, and File.Move and File.Delete below act on this same
                // path.
                filePath = Path.Combine(Paths.ReportPath, tempPath);

                doc.FileName = filePath;
                reportInfo.fileName = filePath;

                var printerSettings = doc.RPrinterSettings;
                var devmode = printerSettings.devMode;
                PrintTicket printTicket = new PrintTicket();


                // These are Win32 DEVMODE codes: paper size 1 is Letter and orientation 2 is
                // landscape. Any other paper size, A3 for example, is printed as A4.
                if (devmode.dmPaperSize == 1)
                {
                    printTicket.PageMediaSize = new PageMediaSize(PageMediaSizeName.NorthAmericaLetter);

                    if (devmode.dmOrientation == 2)
                    {
                        printTicket.PageOrientation = PageOrientation.Landscape;
                    }
                    else
                    {
                        printTicket.PageOrientation = PageOrientation.Portrait;
                    }
                }
                else
                {
                    printTicket.PageMediaSize = new PageMediaSize(PageMediaSizeName.ISOA4);

                    if (devmode.dmOrientation == 2)
                    {
                        printTicket.PageOrientation = PageOrientation.Landscape;
                    }
                    else
                    {
                        printTicket.PageOrientation = PageOrientation.Portrait;
                    }

                }

                ProcessFileOutput(reportInfo, false);

                PrintDialog pd = new System.Windows.Controls.PrintDialog();

                // GetPrinterSettings fills settings through the ref parameter, and the printer
                // name is then read from it through mock.printerName.
                System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
                printerSettings.GetPrinterSettings(ref settings);
                var mock = WPFHelpers.MockHelper.Mock.notification;
                mock.printerName = settings.PrinterName;
                string printerName = mock.printerName;
                string printServerName = null;


                // A shared printer such as "\\srv01\Laser" splits at the last backslash into
                // server "\\srv01" and queue "Laser".
                if (printerName.StartsWith(@"\\"))
                {
                    int stPos = printerName.LastIndexOf(@"\");
                    printServerName = printerName.Substring(0, stPos);
                    printerName = printerName.Substring(stPos + 1);
                }

                // For a local printer printServerName is still null, which makes PrintServer use
                // the local print server.
                PrintServer server = new PrintServer(printServerName);

                // The file for PDF and XPS printers is named after the document, so each print
                // replaces the earlier file of the same name.
                string filePSPath = Path.Combine(Paths.ReportPath, doc.FullNameDocument + ".pdf");
                PrintQueue queue = new PrintQueue(server, printerName);
                pd.PageRangeSelection = System.Windows.Controls.PageRangeSelection.AllPages;
                pd.UserPageRangeEnabled = true;
                // The merged ticket is read from ValidatedPrintTicket, so this call must come
                // first.
                mock.MergeAndValidatePrintTicket(queue, printTicket);
                pd.PrintTicket = mock.ValidatedPrintTicket;
                pd.PrintQueue = queue;

                // A printer whose name contains "pdf" or "xps" in any case, such as "Save as PDF",
                // counts as file output: the temporary file is moved to the document-named path
                // rather than printed.
                if (printerName.Contains("pdf", StringComparison.OrdinalIgnoreCase) || printerName.Contains("xps", StringComparison.OrdinalIgnoreCase))
                {
                    if (File.Exists(filePSPath))
                    {
                        File.Delete(filePSPath);
                    }

                    File.Move(filePath, filePSPath);
                }
                else
                {
                    // Double quotes are removed so the name cannot close the quoted command-line
                    // argument early.
                    string quotedPrinterName = printerName.Replace("\"", string.Empty);

                    Process pPDF = new Process();
                    pPDF.StartInfo.FileName = "SumatraPDF.exe";
                    pPDF.StartInfo.Arguments = $"-print-to \"{quotedPrinterName}\" \"{filePath}\"";
                    pPDF.StartInfo.RedirectStandardError = false;
                    pPDF.StartInfo.RedirectStandardOutput = false;
                    pPDF.StartInfo.UseShellExecute = true;

                    pPDF.Start();
                    // WaitForExit blocks until SumatraPDF exits, so the temporary file is not
                    // deleted while it may still be read.
                    pPDF.WaitForExit();
                    pPDF.Dispose();

                    RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Reports, $"File: {filePath} has been sent to the printer: {printerName} and will be deleted.");

                    File.Delete(filePath);
                }

                // Logged in both branches, including when the file went to a physical printer.
                RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Reports, filePSPath);

            }
            catch (Exception ex)
            {

                // Any failure, such as a missing file, an unknown printer or SumatraPDF not being
                // found, is logged and not rethrown; a temporary file created before the failure
                // is not deleted.
                Logger.Log(MessageSeverity.Error, ex);


            }

        }

        #endregion
    }
}
