/*
 * Finds a report document held by the static editor and turns it into a ReportInfo ready for
 * output. GetReportInfo looks the document up by name, gathers its expressions, tag names and
 * table information, and passes them to CreateReportInfo. CreateReportInfo loads the stored
 * FlowDocument and substitutes expression results and tag values into its text. It then fetches
 * each data grid's rows on separate STA threads, inserts the resulting tables, formats charts, and
 * serializes the document back to XAML bytes. For RTF, HTML and PDF targets, run formatting is
 * first rewritten as inline marker text, which is later translated into rtf commands.
 */
namespace ReportEditor.Utils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;
    using System.Windows.Media;
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Kernel.DataBaseHelper;
    using Kernel.Helpers;
    using Kernel.Logic;
    using Kernel.Messages;
    using Kernel.Tag;
    using ReportEditor.Objects;
    using ReportEditor.Util;
    using WPFHelpers.Converters;
    using System.Linq;

    public abstract partial class ReportUtil
    {
        /// <summary>
        /// Source of the document names and of document instances; ReportDocs and GetReportDocument
        /// dereference it, so it must be assigned before either is used.
        /// </summary>
        private static RepEditor editor;
        private static System.Drawing.Font defaultFont;
        private static StreamReader reportReader;
        private static bool isLoaded;
        public static IList<string> ReportDocs
        {
            get
            {
                // Each call asks the editor again, so a single lookup in GetReportDocument
                // enumerates one fresh list.
                return editor.GetAllDocuments();
            }
        }
        /// <summary>
        /// Returns null when no document matches report. Otherwise it builds a new LogicalFactory
        /// for this call and reads the document bytes as UTF-8 text, from which both the
        /// expressions and the tag names are extracted.
        /// </summary>
        public static ReportInfo? GetReportInfo(string report, string path, eReportOutput type)
        {
            var doc = GetReportDocument(report);

            if (doc != null)
            {
                var logFactory = new LogicalFactory();
                string docStr = Encoding.UTF8.GetString(doc.FDocument);
                var exprDictionary = GetExpressionDictionary(doc, docStr, logFactory);
                var tags = GetTagList(docStr);
                // estraggo le tabelle
                var tablesInfo = GetTablesInfo(null, doc.DataGrids.ToList());
                // The output type is stored on the document before CreateReportInfo runs, so the
                // document carries the requested format from then on.
                doc.Output = type;
                return CreateReportInfo(doc, exprDictionary, tags.ToArray(), tablesInfo, path);
            }

            return null;
        }

        public static void Save(string report, string path)
        {
            // Passes the name and path on unchanged; the saving itself happens in SaveReportAsync.
            SaveReportAsync(report, path);
        }

        /// <summary>
        /// Restituisce il report
        /// </summary>
        /// <param name="reportFile">Il file name di riferimento al report da trovare
        /// </param>
        /// <returns>Il ReportDocument</returns>
        public static ReportDocument GetReportDocument(string reportFile)
        {
            string msg;
            string requestedFile = reportFile;

            // A null or empty name is logged as a warning, with an empty name in the message, and
            // yields null without searching.
            if (string.IsNullOrEmpty(reportFile))
            {
                msg = string.Format(StringTable.ReportDocNotFound, reportFile);
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Reports, msg);
                return null;
            }
            else
            {
                // Keeps only the text before the first dot, so "Sales.Monthly.rtf" becomes "Sales"
                // and "Reports\Sales.rtf" becomes "Reports\Sales".
                reportFile = reportFile.Split('.')[0];
            }

            foreach (string d in ReportDocs)
            {
                string docName = d.Replace("\\", "/");

                if (docName.Contains("/"))
                {
                    //basta che il path contenga il nome del file
                    docName = docName.Split('/')[^1];
                }

                // A document matches if its last path segment, or its whole name with backslashes
                // turned into slashes, equals the stripped request, ignoring case under the
                // current culture. The first match in list order wins.
                if (docName.Equals(reportFile, StringComparison.CurrentCultureIgnoreCase) ||
                    d.Replace("\\", "/").Equals(reportFile.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase))
                {
                    return editor.CreateDocument(d) as ReportDocument;
                }
            }

            // The warning quotes the name exactly as it was passed in, extension included, not the
            // stripped form.
            msg = string.Format(StringTable.ReportDocNotFound, requestedFile);
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Reports, msg);
            return null;
        }

        /// <summary>
        /// Builds the ReportInfo in a fixed order: resolve the output file name, load the
        /// FlowDocument, mark run formatting for RTF, HTML or PDF, substitute expressions and then
        /// tags, fetch and insert data grids, format charts, recount tables and serialize. The tag
        /// and grid steps search the text that the earlier steps have already rewritten.
        /// </summary>
        public static ReportInfo CreateReportInfo(ReportDocument doc
            , Dictionary<string, ILogicalExpr> exprDictionary
            , string[] tags
            , TablesInfo ti, string fileName = null)
        {
            ReportInfo s = new();

            // Calls that lock the same FileName object run this whole build one at a time.
            lock (doc.FileName)
            {
                // Both dictionaries are shared by every grid-loading thread started below;
                // dataGridData maps each grid to the rows it fetched.
                Dictionary<string, DatabaseManager> dbm = new();
                Dictionary<RDataGrid, List<List<object>>> dataGridData = new();
                s.doc = doc;
                s.tablesInfo = ti;
                s.fileName = string.IsNullOrEmpty(fileName) ? doc.FileName : fileName;
                if (!string.IsNullOrEmpty(s.fileName))
                {
                    // A name starting with "@" is read as a tag reference and replaced by the
                    // tag's current string value. If no tag is found, the "@" text stays as the
                    // file name.
                    if (s.fileName.StartsWith("@"))
                    {
                        var findTag = TagManager.GetITag(s.fileName);
                        if (findTag != null)
                        {
                            s.fileName = findTag.Value.ValueString;
                        }
                    }
                }


                s.fd = LoadFlowDocument(s.doc.FDocument);


                // preparo la documentazione in formato rich-text 
                // in modo da poterla convertire correntemente in file rtf, 
                // inserendo una serie di tags che verranno successivamente 
                // tradotti in comandi rtf standard
                string upper4 = s.fileName.Split(".").Last().ToUpper();
                // upper4 is the text after the last dot, upper-cased; "report.pdf" gives "PDF".
                // Any other extension skips the marker rewriting here and in the table conversion
                // below.
                if (upper4 == "RTF" || upper4 == "HTML" || upper4 == "PDF")
                {
                    // Only Runs directly inside top-level Paragraphs are rewritten; runs nested in
                    // tables or figures keep their normal formatting.
                    for (int x1 = 0; x1 < s.fd.Blocks.Count; x1++)
                    {
                        if (s.fd.Blocks.ElementAt<Block>(x1) is Paragraph)
                        {
                            List<Inline> inlines = ((Paragraph)s.fd.Blocks.ElementAt<Block>(x1)).Inlines.ToList<Inline>();
                            for (int x2 = 0; x2 < inlines.Count; x2++)
                            {
                                if (inlines[x2] is Run)
                                {
                                    Run runW1 = inlines[x2] as Run;
                                    // "$$" is escaped to "$$*" before spaces and tabs become
                                    // "$$sp" and "$$tb", so the markers added here cannot be
                                    // confused with dollar signs already in the text.
                                    runW1.Text = runW1.Text.TrimEnd().Replace("$$", "$$*").Replace(" ", "$$sp").Replace("\t", "$$tb");
                                    // Each of these prefixes is placed in front of the text built
                                    // so far, so the finished order is size marker, colour marker,
                                    // font marker, then the text. Spaces in the font family name
                                    // become underscores.
                                    runW1.Text = "$R3BLAC0HERE$f$R3BLAC0HEREFF$" + runW1.FontFamily.Source.Replace(" ", "_") + "$R3BLAC0HEREFFEND$" + runW1.Text.PadLeft(1);
                                    // The red, green and blue bytes of the foreground colour are
                                    // written as rtf colour words; the brush is cast to
                                    // SolidColorBrush.
                                    runW1.Text = "$R3BLAC0HERE$cf$R3BLAC0HEREFG$\\red" + ((SolidColorBrush)runW1.Foreground).Color.R.ToString() + "\\green" + ((SolidColorBrush)runW1.Foreground).Color.G.ToString() + "\\blue" + ((SolidColorBrush)runW1.Foreground).Color.B.ToString() + "$R3BLAC0HEREFGEND$" + runW1.Text.PadLeft(1);
                                    // The WPF size is scaled by 0.74, rounded and doubled, because
                                    // rtf font sizes count half-points. For example, size 16 gives
                                    // 11.84, which rounds to 12 and becomes fs24.
                                    runW1.Text = "$R3BLAC0HERE$fs" + ((int)(Math.Round(runW1.FontSize * 0.74) * 2)).ToString() + runW1.Text.PadLeft(1);
                                    if (runW1.FontWeight.ToString().ToUpper() == "BOLD")
                                    {
                                        runW1.Text = "$R3BLAC0HERE$b" + runW1.Text.PadLeft(1).PadRight(1) + "$R3BLAC0HEREEND$b0";
                                        // Once bold is written as a marker, the real weight is
                                        // reset to normal (400) so that it is not applied a second
                                        // time. Italic and underline below follow the same
                                        // pattern.
                                        runW1.FontWeight = FontWeight.FromOpenTypeWeight(400);
                                    }
                                    if (runW1.FontStyle.ToString().ToUpper() == "ITALIC")
                                    {
                                        runW1.Text = "$R3BLAC0HERE$i" + runW1.Text.PadLeft(1).PadRight(1) + "$R3BLAC0HEREEND$i0";
                                        runW1.FontStyle = (FontStyle)new FontStyleConverter().ConvertFrom("Normal");
                                    }
                                    if (runW1.TextDecorations != null && runW1.TextDecorations.Count > 0)
                                    {
                                        // Only an underline decoration is converted; other
                                        // decorations stay on the run.
                                        TextDecoration textDecoration = runW1.TextDecorations.ToList().Where((TextDecoration a) => a.Location == TextDecorationLocation.Underline).FirstOrDefault();
                                        if (textDecoration != null)
                                        {
                                            runW1.Text = "$R3BLAC0HERE$ul" + runW1.Text.PadLeft(1).PadRight(1) + "$R3BLAC0HEREEND$ul0";
                                            runW1.TextDecorations.Remove(textDecoration);
                                        }
                                    }
                                }
                                if (inlines[x2] is Figure)
                                {
                                    Figure figTmp = inlines[x2] as Figure;
                                    // Walks the figure's blocks backwards, so a paragraph inserted
                                    // after a table never shifts the index of a block that is
                                    // still to be visited.
                                    for (int x3 = figTmp.Blocks.Count - 1; x3 >= 0; x3--)
                                    {
                                        Block bl = figTmp.Blocks.ElementAt<Block>(x3);
                                        if (bl is Table)
                                        {
                                            // inserisce il paragrafo vuoto
                                            Paragraph p = new(new Run());
                                            p.Margin = new Thickness(0);
                                            p.Padding = new Thickness(0);
                                            // The paragraph after each table is given no margin,
                                            // no padding and a near-zero line height, so it takes
                                            // almost no space.
                                            p.LineHeight = 0.01;
                                            figTmp.Blocks.InsertAfter(bl, p);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (var tag in exprDictionary.Keys)
                {
                    // Each expression key is replaced in every block with the result of running
                    // the expression with a null argument, converted to text.
                    ReplaceInAllBlocks(doc, s.fd, tag, exprDictionary[tag].Execute(null).ToString());
                }

                // ordino inversamente i tag per ordine alfabetico cosi da gestire i tags 
                // dentro i tag poiche' potrei avere il caso di tag distinti sotto le forme:
                // PJ e PJD (quindi anche PJDescription e PJDescription2).
                // Quello che potrebbe verificarsi e' l'errata sostituzione di tag se 
                // il codice inizia per l'altro, ad esempio: PJDescription2 diventa
                // PDescription2, che a sua volta diventa PDescriptionription2
                // Pertanto se li ordino inversamente mi trovo il PJDescription2 prima 
                // del PJDescription, e tutto funziona senza errori
                List<string> alreadyDone = new();
                if (tags != null)
                {
                    tags = tags.OrderByDescending((x) => x).ToArray();
                    // riempio tutti i nomi dei tag     
                    foreach (var expr in tags)
                    {
                        // Only names starting with "@" are resolved, and alreadyDone makes a
                        // repeated name count once. A tag that fails to resolve or has an error
                        // code leaves its placeholder text as it is.
                        if (expr.StartsWith("@") && !alreadyDone.Contains(expr))
                        {
                            alreadyDone.Add(expr);
                            String tag = expr.Substring(1);
                            GeneralTagEnumerator geTe = new GeneralTagEnumerator("@" + tag, null);
                            if (geTe.MoveNext())
                            {
                                KeyValuePair<EnumTagStringErrors, string> codeError = geTe.Current.ErrorCode;
                                if (codeError.Key == EnumTagStringErrors.NoError)
                                {
                                    // esiste un TAG corretto con nome expr.Substring(1)
                                    ITag iT = geTe.FindTag(geTe.Current) as ITag;
                                    if (iT != null)
                                    {
                                        // A property of the tag, when one was found, supplies the
                                        // value instead of the tag's own value.
                                        string value = (geTe.Current == null || geTe.Current.Prop == null) ? iT.Value.ValueString : geTe.Current.Prop.ValueString;
                                        if (iT.Type == EnumTagType.Float)
                                        {
                                            // Float values pass through
                                            // ExponentialToDoubleConverter under the current
                                            // thread culture before they are inserted.
                                            value = new ExponentialToDoubleConverter().Convert(value, null, null, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                                        }
                                        ReplaceInAllBlocks(doc, s.fd, expr, value);
                                    }
                                }
                            }
                            // The enumerator is disposed for every "@" name, whether or not it
                            // found a tag.
                            geTe.Dispose();
                            geTe = null;
                        }
                    }
                }

                var orderedTablesFigures = new TextRange(s.fd.ContentStart, s.fd.ContentEnd);

                // Test holds the grid placeholders and the positions where new tables go; myDict
                // maps the same keys to the Figure or Table objects currently in the document.
                var Test = s.doc.GetTableAndDataGrid(orderedTablesFigures);
                var myDict = s.doc.GetTableAndDataGridObjects(orderedTablesFigures);
                List<System.Threading.Thread> gridThreads = new();
                HashSet<string> doneds = new HashSet<string>();
                // One thread is started per distinct grid name, so a later grid with an
                // already-seen name loads nothing. Each thread gets its own item, because a
                // foreach variable is new on each pass.
                foreach (var item in s.doc.DataGrids)
                {
                    if (!doneds.Contains(item.Name))
                    {
                        doneds.Add(item.Name);
                        gridThreads.Add(new(() =>
                        {
                            item.GetReportDataSource(dataGridData, dbm);
                    }));

                    // The threads use STA apartment state, which WPF objects created while loading
                    // data require.
                    gridThreads.Last().SetApartmentState(System.Threading.ApartmentState.STA);
                    gridThreads.Last().Start();
                    }
                }

                foreach (var threads in gridThreads)
                {
                    // All threads are joined before any table is built, so dataGridData is
                    // complete when the next pass reads it.
                    threads.Join(); // attende il termine di tutti i threads
                };
                doneds.Clear();
                foreach (var item in s.doc.DataGrids)
                {
                    if (!doneds.Contains(item.Name))
                    {
                        doneds.Add(item.Name);
                        foreach (var data in Test)
                        {
                            // A placeholder belongs to the grid if its key, with
                            // "DatagridTableFigure" changed to "DataGrid", contains the grid name
                            // anywhere.
                            if (data.Key.Replace("DatagridTableFigure", "DataGrid").Contains(item.Name))
                            {
                                foreach (var myItem in myDict)
                                {
                                    if (myItem.Key == data.Key)
                                    {
                                        if (myItem.Value is Figure || myItem.Value is Table)
                                        {
                                            // The old placeholder is removed from its paragraph:
                                            // either the Figure itself, or the Figure that wraps a
                                            // Table.
                                            if (myItem.Value is Figure && ((Figure)myItem.Value).Parent is Paragraph)
                                            {
                                                ((Paragraph)((Figure)myItem.Value).Parent).Inlines.Remove(((Figure)myItem.Value));
                                            }
                                            else if (myItem.Value is Table && ((Table)myItem.Value).Parent is Figure && ((Figure)((Table)myItem.Value).Parent).Parent is Paragraph)
                                            {
                                                ((Paragraph)((Figure)((Table)myItem.Value).Parent).Parent).Inlines.Remove(((Table)myItem.Value).Parent as Inline);
                                            }
                                            // The table is built from the rows the grid's thread
                                            // stored under this grid.
                                            Table tmpTable = item.GetTable(true, dataGridData[item]);

                                            if (upper4 == "RTF" || upper4 == "HTML" || upper4 == "PDF")
                                            {
                                                ThreatTableToRFTConvert(ref tmpTable);
                                            }
                                            Figure fig = new(tmpTable);
                                            // A paragraph holding a line break in font size 1 is
                                            // placed before the table inside the new figure.
                                            fig.Blocks.InsertBefore(tmpTable, new Paragraph(new Run("\r\n") { FontSize = 1 }));

                                            item.SetAlign(fig);
                                            // The new figure is inserted at the position recorded
                                            // for this placeholder in Test.
                                            doc.InsertElement(fig, data.Value, s.fd);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The chart map is created empty before FormatChartsInReport receives s, and the
                // result of that call replaces s.
                s.chartIDToMyChart = new();

                s = FormatChartsInReport(s);

                // Re-calculating Table numbering after adding datagrids into the RTF file
                s.tablesInfo = GetTablesInfo(s.fd.Blocks, s.doc.DataGrids.ToList());

                using MemoryStream ms1 = new();
                // The finished FlowDocument is written as XAML into memory. fdBytes takes the
                // whole buffer, so the rewind is not what ToArray depends on.
                XamlWriter.Save(s.fd, ms1);
                ms1.Seek(0, SeekOrigin.Begin);
                s.fdBytes = ms1.ToArray();

                orderedTablesFigures = new TextRange(s.fd.ContentStart, s.fd.ContentEnd);
            }
            // The lock is already released here; the ReportInfo returned holds both the live
            // FlowDocument and its serialized bytes.
            return s;
        }

       
    }
}
