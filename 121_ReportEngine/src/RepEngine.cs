/*
 * Keeps a registry of report documents and reacts to tag-change events by building and delivering
 * reports, and also holds helpers that turn report content into HTML, Word, XPS and table markup.
 * Reports are held in the reports map under their upper-cased group name, and a trigger
 * subscription stores its event in tagEvents so that unsubscribing can hand the same event object
 * back to the tag. When a subscribed tag changes, OnEvent receives that event's Info array and
 * starts ProcessDocumentAsync, which rebuilds the report on an STA thread and sends it to a file
 * or a printer. CreateWordDocument fills imageSizes through CollectImageSizes before it converts
 * any HTML, and InsertTables only changes the HTML once tables has been filled.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Editors;
using Itenso.Rtf;
using Itenso.Rtf.Converter.Html;
using Itenso.Rtf.Converter.Image;
using Itenso.Rtf.Support;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using NotesFor.HtmlToOpenXml;
using ReportEditor;
using ReportEditor.Util;
using ReportEditor.Utils;
using Paragraph = DocumentFormat.OpenXml.Wordprocessing.Paragraph;
using Size = System.Windows.Size;

namespace ReportEngine
{
    public partial class RepEngine : AbstractEngine
    {
        /// <summary>
        /// Report documents keyed by their compiled group name in upper case, so lookups ignore
        /// case. LoadAllReports and Stopping lock on it while clearing or adding.
        /// </summary>
        private Dictionary<string, ReportDocument> reports = new Dictionary<string, ReportDocument>();

        /// <summary>
        /// One tag event per subscribed report. Unsubscribing must pass the exact event object that
        /// was used to subscribe, so SubscribeTrigger keeps it here.
        /// </summary>
        private Dictionary<ReportDocument, ITagEvent> tagEvents = new Dictionary<ReportDocument, ITagEvent>();

        // Made when first used (CollectImageSizes): Size is a WPF type, and the engine must load on
        // Linux, where WPF is missing.
        private Dictionary<string, Size> imageSizes;

        // Not made with the engine: TableInfo holds a WPF value (its alignment), and the engine
        // must load on Linux, where WPF is missing.
        private List<TableInfo> tables;

        /// <summary>
        /// Rebuilds the registry: clears it, then for each document the editor loads, builds its
        /// DLL, subscribes this engine, runs EnableChanged and adds it under its group name. A
        /// second document with the same upper-cased group name makes Dictionary.Add throw.
        /// </summary>
        private void LoadAllReports()
        {
            lock (reports)
            {
                reports.Clear();
            }

            using (IEnumerator<IDocument> enumerator = new RepEditor().LoadAllDocuments().GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var reportDocument = (ReportDocument)enumerator.Current;
                    reportDocument.BuildDll(true);
                    reportDocument.Subscribe(this, true);
                    reportDocument.EnableChanged();
                    var groupName = Paths.ReturnCompiledGroupName(reportDocument.FullName, ((AbstractDocument)reportDocument).Editor.DocDirectory);
                    lock (reports)
                    {
                        reports.Add(groupName.ToUpper(), reportDocument);
                    }
                }
            }
        }

        /// <summary>
        /// Overrides the base engine's watched directory with the fixed name "Reports".
        /// </summary>
        protected override string WatchedDirectory
        {
            get { return "Reports"; }
        }

        /// <summary>
        /// Rotates every section whose page orientation differs from orientation, and saves the
        /// document only if at least one section changed. A section with no Orient attribute counts
        /// as portrait, so it is rotated only when landscape is asked for.
        /// </summary>
        private void ApplyPageOrientation(PageOrientationValues orientation, WordprocessingDocument document)
        {
            var changed = false;
            var mainDocumentPart = document.MainDocumentPart;
            foreach (var section in mainDocumentPart.Document.Descendants<SectionProperties>())
            {
                var swap = false;
                var pageSize = section.Descendants<PageSize>().FirstOrDefault();
                if (pageSize == null) continue;

                if (pageSize.Orient != null)
                {
                    if (pageSize.Orient.Value != orientation)
                    {
                        pageSize.Orient.Value = orientation;
                        swap = true;
                        changed = true;
                    }
                }
                else if (orientation != PageOrientationValues.Portrait)
                {
                    swap = true;
                    changed = true;
                    pageSize.Orient = new EnumValue<PageOrientationValues>(orientation);
                }

                if (!swap) continue;

                // A rotated page swaps width and height, so a 12240 x 15840 portrait page becomes
                // 15840 x 12240.
                var width = pageSize.Width;
                var height = pageSize.Height;
                pageSize.Width = height;
                pageSize.Height = width;

                var pageMargin = section.Descendants<PageMargin>().FirstOrDefault<PageMargin>();
                if (pageMargin == null) continue;

                // Margins turn with the page: the old left becomes the top, right becomes bottom,
                // bottom becomes left and top becomes right. Top and Bottom are signed in Open XML
                // while Left and Right are unsigned, so negative values are clamped to 0 before
                // the cast.
                var top = pageMargin.Top.Value;
                var bottom = pageMargin.Bottom.Value;
                var left = pageMargin.Left.Value;
                var right = pageMargin.Right.Value;
                pageMargin.Top = new Int32Value((int)left);
                pageMargin.Bottom = new Int32Value((int)right);
                pageMargin.Left = new UInt32Value((uint)Math.Max(0, bottom));
                pageMargin.Right = new UInt32Value((uint)Math.Max(0, top));
            }

            if (changed)
                mainDocumentPart.Document.Save();
        }

        /// <summary>
        /// Replaces imageSizes with the width, height and src of every &lt;img&gt; tag in html. For
        /// &lt;img width="120" height="80" src="a.png"&gt; it stores "a.png" -&gt; (120, 80). The
        /// string is cut just past each "&lt;img", so the next search begins inside the current
        /// tag. A src that appears twice makes Dictionary.Add throw.
        /// </summary>
        private void CollectImageSizes(string html)
        {
            imageSizes = new Dictionary<string, Size>();
            var start = html.IndexOf("<img");
            while (start >= 0)
            {
                html = html.Substring(start + 4);
                var widthStart = html.IndexOf("width=\"");
                var widthLength = html.Substring(widthStart + 7).IndexOf("\"");
                var width = Convert.ToDouble(html.Substring(widthStart + 7, widthLength));
                var heightStart = html.IndexOf("height=\"");
                var heightLength = html.Substring(heightStart + 8).IndexOf("\"");
                var height = Convert.ToDouble(html.Substring(heightStart + 8, heightLength));
                var sourceStart = html.IndexOf("src=\"");
                var sourceLength = html.Substring(sourceStart + 5).IndexOf("\"");
                var source = html.Substring(sourceStart + 5, sourceLength);
                imageSizes.Add(source, new Size(width, height));
                start = html.IndexOf("<img");
            }
        }

        /// <summary>
        /// Turns HTML into a .docx held in memory. It converts the HTML to Open XML elements,
        /// appends them to the body, then adds section properties that set page size, margins and
        /// orientation, and returns the package bytes.
        /// </summary>
        private byte[] CreateWordDocument(string path, string html, ReportDocument reportDocument)
        {
            CollectImageSizes(html);
            byte[] array = null;
            using (var memoryStream = new MemoryStream())
            {
                using (var wordprocessingDocument = WordprocessingDocument.Create(memoryStream,
                    WordprocessingDocumentType.Document))
                {
                    var mainDocumentPart = wordprocessingDocument.MainDocumentPart;
                    // A document created on a fresh stream has no main part yet, so one is added
                    // with an empty body for the converter to fill.
                    if (mainDocumentPart == null)
                    {
                        mainDocumentPart = wordprocessingDocument.AddMainDocumentPart();
                        new Document(new OpenXmlElement[]
                        {
                            new Body()
                        }).Save(mainDocumentPart);
                    }

                    var htmlConverter = new HtmlConverter(mainDocumentPart);
                    var firstChild = mainDocumentPart.Document.Body;
                    var list = htmlConverter.Parse(html);
                    var sectionProperties = new SectionProperties
                    {
                        RsidR = "003556A5",
                        RsidSect = "00F600BD"
                    };
                    for (var i = 0; i < list.Count; i++)
                    {
                        firstChild.Append(list[i]);

                        // Each converted paragraph goes to RemoveSpacingAfter after it is
                        // appended.
                        if (list[i] is Paragraph) RemoveSpacingAfter(list[i] as Paragraph);
                    }

                    mainDocumentPart.Document.Save();

                    UInt32Value width = 0u;
                    UInt32Value height = 0u;
                    PageOrientationValues orient;

                    // Sizes are in twentieths of a point (1440 per inch): Letter portrait is 8.5 x
                    // 11 in = 12240 x 15840. A page size other than A4 or Letter leaves both at 0.
                    switch (reportDocument.PageSize)
                    {
                        case eReportPageSize.A4:
                            switch (reportDocument.Orientation)
                            {
                                case eReportOrientation.Portrait:
                                    width = 11907u;
                                    height = 16839u;
                                    break;
                                case eReportOrientation.Landscape:
                                    width = 16839u;
                                    height = 11907u;
                                    break;
                            }
                            break;
                        case eReportPageSize.Letter:
                            switch (reportDocument.Orientation)
                            {
                                case eReportOrientation.Portrait:
                                    width = 12240u;
                                    height = 15840u;
                                    break;
                                case eReportOrientation.Landscape:
                                    width = 15840u;
                                    height = 12240u;
                                    break;
                            }
                            break;
                    }

                    orient = reportDocument.Orientation == eReportOrientation.Portrait
                        ? PageOrientationValues.Portrait
                        : PageOrientationValues.Landscape;

                    // The document-level section properties must be the last child of the body, so
                    // they are appended after all converted content.
                    firstChild.Append(sectionProperties);
                    sectionProperties.Append(new PageSize
                    {
                        Width = width,
                        Height = height,
                        Orient = orient
                    });
                    // Margins are also in twentieths of a point: 1440 is one inch top and bottom,
                    // 720 is half an inch on the right and for header and footer.
                    sectionProperties.Append(new PageMargin
                    {
                        Top = 1440,
                        Right = 720u,
                        Bottom = 1440,
                        Left = 288u,
                        Header = 720u,
                        Footer = 720u,
                        Gutter = 0u
                    });
                    sectionProperties.Append(new Columns
                    {
                        Space = "720"
                    });
                    sectionProperties.Append(new DocGrid
                    {
                        LinePitch = 299
                    });
                    ApplyPageOrientation(orient, wordprocessingDocument);
                }

                // The bytes are read only after the using block has disposed the
                // WordprocessingDocument, because disposing is what writes its parts into the
                // stream.
                array = memoryStream.ToArray();
            }

            return array;
        }

        /// <summary>
        /// Converts an RTF stream to HTML and extracts embedded images into a folder named after
        /// the file. For fileName "C:\r\rep.rtf", text is "rep" and images go to "C:\r\rep\". The
        /// path is split at '\', so the name is expected to use backslashes and to contain a dot
        /// after the last one.
        /// </summary>
        private string ConvertRtfToHtml(Stream rtfStream, string fileName)
        {
            var dotIndex = fileName.LastIndexOf('.');
            var slashIndex = fileName.LastIndexOf('\\');
            var text = fileName.Substring(slashIndex + 1, dotIndex - slashIndex - 1);
            var imagesPath = fileName.Substring(0, slashIndex + 1) + text + "\\";
            var rtfVisualImageAdapter = new RtfVisualImageAdapter(imagesPath + "{0}{1}");
            var rtfImageConverter = new RtfImageConverter(new RtfImageConvertSettings(rtfVisualImageAdapter)
            {
                ImagesPath = imagesPath
            });
            // The image converter is passed as an interpreter listener, so images are written to
            // imagesPath while the RTF is parsed, before the HTML conversion runs.
            var rtfDocument = RtfInterpreterTool.BuildDoc(rtfStream, new IRtfInterpreterListener[]
            {
                null,
                rtfImageConverter
            });
            // In the HTML, tab characters become a span of fifteen non-breaking spaces, spaces
            // become non-breaking, and the page links to "default.css".
            return new RtfHtmlConverter(rtfDocument, new RtfHtmlConvertSettings(rtfVisualImageAdapter)
            {
                UseNonBreakingSpaces = true,
                SpecialCharsRepresentation = Convert.ToString(RtfVisualSpecialCharKind.Tab) + "=" +
                                             "<span>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</span>",
                StyleSheetLinks =
                {
                    "default.css"
                }
            }).Convert();
        }

        /// <summary>
        /// Does nothing when path is null or empty, so callers may pass no path to skip writing the
        /// file.
        /// </summary>
        private void WriteFile(string path, byte[] data)
        {
            if (!string.IsNullOrEmpty(path))
                File.WriteAllBytes(path, data);
        }

        /// <summary>
        /// Sets the FlowDocument page to A4 (8.27 x 11.69 in) or Letter (8.5 x 11 in), converted to
        /// WPF units at 96 per inch. Printer output always uses A4, while file output uses A4 only
        /// when the report asks for it. An A4 landscape page gives PageWidth 1122.24 and PageHeight
        /// 793.92.
        /// </summary>
        private void ApplyPageSize(FlowDocument flowDocument, ReportDocument reportDocument)
        {
            Size size;
            switch (reportDocument.Output)
            {
                case eReportOutput.Printer:
                    size = new Size(8.27, 11.69);
                    break;
                case eReportOutput.File:
                    switch (reportDocument.PageSize)
                    {
                        case eReportPageSize.A4:
                            size = new Size(8.27, 11.69);
                            break;
                        default:
                            size = new Size(8.5, 11.0);
                            break;
                    }

                    break;
                default:
                    size = new Size(8.5, 11.0);
                    break;
            }

            size = new Size(size.Width * 96.0, size.Height * 96.0);
            flowDocument.PageWidth = reportDocument.Orientation == eReportOrientation.Portrait ? size.Width : size.Height;
            flowDocument.PageHeight = reportDocument.Orientation == eReportOrientation.Portrait ? size.Height : size.Width;
            // Making the column as wide as the page keeps the content in a single column instead
            // of the several narrow ones FlowDocument may lay out.
            flowDocument.ColumnWidth = flowDocument.PageWidth;
        }

        /// <summary>
        /// Paginates the flow document into an XPS package held in memory and returns its bytes.
        /// </summary>
        private byte[] CreateXpsDocument(FlowDocument flowDocument, ReportDocument reportDocument)
        {
            byte[] result;
            var memoryStream = new MemoryStream();
            Package package = Package.Open(memoryStream, FileMode.Create);
            using (var xpsDocument = new XpsDocument(package))
            {
                XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(((IDocumentPaginatorSource)flowDocument).DocumentPaginator);
            }

            package.Close();
            // The package is closed before ToArray so its parts are flushed into the stream.
            result = memoryStream.ToArray();
            memoryStream.Close();
            return result;
        }

        /// <summary>
        /// Replaces each "Table N" placeholder in html with an HTML table built from the matching
        /// entry in tables, where N is the entry's position in the list. Returns html unchanged
        /// when there are no tables.
        /// </summary>
        private string InsertTables(string html, double scale)
        {
            if (tables == null || tables.Count == 0)
                return html;
            var index = 0;
            using (var enumerator = tables.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    // The placeholder is tried in three forms: a justified paragraph, then a plain
                    // paragraph, then the bare text. A paragraph match replaces the whole <p>
                    // wrapper so the table does not end up inside a paragraph. Only the first form
                    // found is replaced, but every occurrence of it is.
                    var justifiedMarker = string.Format(
                        "<p align=\"justify\"><span style=\"background-color:#FFFFFF;font-family:Segoe UI;font-size:12pt;\">Table&nbsp;{0}</span></p>",
                        index.ToString());
                    var paragraphMarker = string.Format(
                        "<p><span style=\"background-color:#FFFFFF;font-family:Segoe UI;font-size:12pt;\">Table&nbsp;{0}</span></p>",
                        index.ToString());
                    var plainMarker = string.Format("Table&nbsp;{0}", index.ToString());

                    // Table width is the sum of the column widths truncated to pixels, so columns
                    // 100.6 and 150 give 250px.
                    var totalWidth = 0;
                    foreach (var t in current.ColumnWidth)
                        totalWidth += (int)t;

                    var tableHtml = "";
                    var align = "";
                    // Any anchor other than PageLeft, PageCenter or PageRight leaves align empty.
                    switch (current.Alignment)
                    {
                        case FigureHorizontalAnchor.PageLeft:
                            align = "left";
                            break;
                        case FigureHorizontalAnchor.PageCenter:
                            align = "center";
                            break;
                        case FigureHorizontalAnchor.PageRight:
                            align = "right";
                            break;
                    }

                    if (current.GridVisible)
                        tableHtml = string.Concat("<table border='1' style='width:", totalWidth.ToString(), "px' align='", align, "'>\n");
                    else
                        tableHtml = string.Concat("<table style='width:", totalWidth.ToString(), "px' align='", align, "'>\n");

                    foreach (var t in current.ColumnWidth)
                    {
                        var columnWidth = (int)t;
                        tableHtml = string.Concat(tableHtml, "\t\t<col style='width:", columnWidth.ToString(), "px'>\n");
                    }

                    // Cell [0, 0] becomes a centred header spanning all columns. The other cells
                    // of row 0 are never written, and data rows start at row 1.
                    tableHtml = string.Concat(tableHtml, "\t\t<tr>\n\t\t\t<th colspan='", current.ColumnsCount.ToString(),
                        "' style='text-align:center;vertical-align:middle'>", current.CellContent[0, 0], "</th>\n\t\t</tr>\n");

                    for (var row = 1; row < current.RowsCount; row++)
                    {
                        tableHtml += "\t\t<tr>\n";
                        for (var column = 0; column < current.ColumnsCount; column++)
                            tableHtml = string.Concat(tableHtml, "\t\t\t<td>", current.CellContent[row, column], "</td>\n");

                        tableHtml += "\t\t</tr>\n";
                    }

                    tableHtml += "\t\t</table>\n";

                    if (html.Contains(justifiedMarker))
                        html = html.Replace(justifiedMarker, tableHtml);
                    else if (html.Contains(paragraphMarker))
                        html = html.Replace(paragraphMarker, tableHtml);
                    else if (html.Contains(plainMarker))
                        html = html.Replace(plainMarker, tableHtml);

                    index++;
                }
            }

            return html;
        }

        /// <summary>
        /// Returns the range of the first match of text at or after position, or null when there is
        /// none. Only text runs are searched, one run at a time, so a match split across two runs
        /// is not found.
        /// </summary>
        private TextRange FindText(TextPointer position, string text)
        {
            while (position != null)
            {
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    var offset = position.GetTextInRun(LogicalDirection.Forward).IndexOf(text);
                    if (offset >= 0)
                    {
                        var textPointer = position.GetPositionAtOffset(offset);
                        var positionAtOffset = textPointer.GetPositionAtOffset(text.Length);
                        return new TextRange(textPointer, positionAtOffset);
                    }
                }

                position = position.GetNextContextPosition(LogicalDirection.Forward);
            }

            return null;
        }

        /// <summary>
        /// Comparison that sorts strings by descending number of dots: "a.b.c" (2) comes before
        /// "a.b" (1). Both arguments are cast to character sequences, so they must be strings.
        /// </summary>
        private static int CompareDotCount(object first, object second)
        {
            var firstCount = ((IEnumerable<char>)first).Count(c => c == '.');
            var secondCount = ((IEnumerable<char>)second).Count(c => c == '.');
            return secondCount.CompareTo(firstCount);
        }

        #region EventHandling

        /// <summary>
        /// Handles tag events by their Id. The Info array follows SubscribeTrigger's layout:
        /// report, expressions, values, tables.
        /// </summary>
        public override void OnEvent(IEvent ev)
        {
            var eventType = (EngineEventTypes)ev.Id;
            var info = ev.Info as object[];
            switch (eventType)
            {
                case EngineEventTypes.ValueChanged:
                {
                    var reportDocument = info[0] as ReportDocument;
                    // Enabled is a string parsed as a bool, so a report switched off ignores
                    // trigger changes.
                    if (!bool.Parse(reportDocument.Enabled))
                        return;
                    // The returned task is not awaited, so OnEvent returns while the report is
                    // still being produced.
                    ProcessDocumentAsync(reportDocument, info);
                    break;
                }
                case EngineEventTypes.EnableChanged:
                {
                    // EnableChanged events carry the document in the second slot. Shorter arrays
                    // or a non-report value are ignored.
                    var reportDocument = info.Length > 1 ? info[1] as ReportDocument : null;
                    if (ReferenceEquals(reportDocument, null))
                        return;
                    reportDocument.EnableChanged();
                    break;
                }
            }
        }

        /// <summary>
        /// Produces one report on a dedicated STA scheduler, since WPF documents and printing need
        /// STA threads. The scheduler is disposed only after the work has finished.
        /// </summary>
        private async Task ProcessDocumentAsync(ReportDocument document, object[] arguments)
        {
            if (document == null || arguments == null)
                return;

            var scheduler = new StaTaskScheduler(4);
            await Task.Factory.StartNew(() =>
            {
                // The document is fetched again by its full name, and arguments 1 to 3 are read as
                // the expressions, values and tables stored by SubscribeTrigger.
                var reportDocument = ReportUtil.GetReportDocument(document.FullNameDocument);
                if (reportDocument == null)
                    return;

                var reportInfo = ReportUtil.CreateReportInfo(reportDocument,
                    arguments[1] as Dictionary<string, ILogicalExpr>, arguments[2] as string[],
                    arguments[3] as TablesInfo, null);
                Thread.Sleep(100);

                // The window belongs to the UI thread, so it is closed through the application
                // dispatcher.
                if (reportInfo.window != null)
                    Application.Current.Dispatcher.Invoke(() => reportInfo.window.Close());

                // File output stops here. Printer output is printed, and any other output kind
                // produces nothing.
                if (reportInfo.doc.Output == eReportOutput.File)
                {
                    ReportUtil.ProcessFileOutput(reportInfo, false);
                    return;
                }

                if (reportInfo.doc.Output == eReportOutput.Printer)
                    ReportUtil.PrintReport(reportInfo);
            }, CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Dispose();
        }

        private void SubscribeTrigger(ReportDocument reportDocument, Dictionary<string, ILogicalExpr> expressions, string[] values, TablesInfo tablesInfo, bool subscribe)
        {
            ITagEvent tagEvent = null;
            var prefix = "";
            prefix += "@";
            var trigger = reportDocument.Trigger;
            if (trigger.StartsWith(prefix))
                trigger = trigger.Substring(1);
            var generalTagEnumerator = new GeneralTagEnumerator("@" + trigger, null);
            TagManager tagManager = null;
            if (generalTagEnumerator.MoveNext())
            {
                tagManager = TagManager.GetManagerFromTagName(generalTagEnumerator.Current.MainTag);
                if (ReferenceEquals(tagManager, null))
                {
                    generalTagEnumerator.Dispose();
                    generalTagEnumerator = null;
                    return;
                }

                var tag = tagManager.GetTag(trigger, false);
                // Subscribing creates a new event and stores it in tagEvents, so subscribing the
                // same report twice makes Add throw. Unsubscribing reuses the stored event, and a
                // report that was never subscribed raises KeyNotFoundException.
                if (subscribe)
                {
                    tagEvent =
                        CreateEvent(EngEventType.Simple, TagEventType.Asynchronous) as ITagEvent;
                    tagEvent.Id = 1;
                    tagEvent.Tag = tag;
                    // This array reaches OnEvent as ev.Info, and its order must match the indexes
                    // read there and in ProcessDocumentAsync.
                    var info = new object[]
                    {
                        reportDocument,
                        expressions,
                        values,
                        tablesInfo
                    };
                    tagEvent.Info = info;
                    tagEvents.Add(reportDocument, tagEvent);
                }
                else
                {
                    tagEvent = tagEvents[reportDocument];
                }

                tag.Value.Subscribe(tagEvent, subscribe, false);
            }

            generalTagEnumerator.Dispose();
            generalTagEnumerator = null;
        }

        #endregion

        #region UTILITY METHODS

        /// <summary>
        /// Copies a marshalable structure into a byte array by way of an unmanaged buffer of
        /// Marshal.SizeOf bytes, which is freed before returning.
        /// </summary>
        private static byte[] StructureToBytes(object structure)
        {
            var size = Marshal.SizeOf(structure);
            var array = new byte[size];
            var intPtr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(structure, intPtr, true);
            Marshal.Copy(intPtr, array, 0, size);
            Marshal.FreeHGlobal(intPtr);
            return array;
        }

        /// <summary>
        /// Name used in this engine's log messages and by the base engine.
        /// </summary>
        public override string EngineName
        {
            get { return "Report"; }
        }

        /// <summary>
        /// Wraps the base reload with log entries before and after it.
        /// </summary>
        protected override void Reloading()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, string.Format(StringTable.ReloadingEngine, "Report"));
            base.Reloading();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, string.Format(StringTable.ReloadedEngine, "Report"));
        }

        /// <summary>
        /// Unsubscribes each registered report's trigger while the reports are still listed. It
        /// then empties both maps before the base engine stops.
        /// </summary>
        protected override void Stopping()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, string.Format(StringTable.StoppingEngine, "Report"));
            using (var enumerator = reports.Values.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var current = enumerator.Current;
                    SubscribeTrigger(current, null, null, null, false);
                }
            }

            lock (reports)
            {
                reports.Clear();
            }

            tagEvents.Clear();
            base.Stopping();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.Reports, string.Format(StringTable.StoppedEngine, "Report"));
        }

        #endregion

        #region TAG FUNCTIONS

        /// <summary>
        /// Reads the current values behind a tag path. A vector gives one entry per element of its
        /// last dimension, a tag manager gives one entry per flat child tag, and anything else
        /// gives one value. Returns null when no tag manager owns the path, and an empty array when
        /// the enumerator finds nothing.
        /// </summary>
        private object[] GetTagValues(string tagPath)
        {
            var tagName = tagPath;
            if (tagName.StartsWith("@"))
                tagName = tagName.Substring(1);
            var generalTagEnumerator = new GeneralTagEnumerator("@" + tagName, null);
            TagManager tagManager = null;
            object tagObject = null;
            var count = 0;
            if (generalTagEnumerator.MoveNext())
            {
                tagManager = TagManager.GetManagerFromTagName(generalTagEnumerator.Current.MainTag);
                if (ReferenceEquals(tagManager, null))
                {
                    generalTagEnumerator.Dispose();
                    generalTagEnumerator = null;
                    return null;
                }

                // A path containing '[' names one element and is fetched with GetTag, while other
                // paths are fetched with Get and may return a vector or a whole manager.
                if (tagName.LastIndexOf('[') >= 0)
                    tagObject = tagManager.GetTag(tagName, false);
                else
                    tagObject = tagManager.Get(tagName);

                if (tagObject is Vector1Dim)
                    count = (tagObject as Vector1Dim).Size1.ValueInt;
                else if (tagObject is Vector2Dim)
                    count = (tagObject as Vector2Dim).Size2.ValueInt;
                else if (tagObject is Vector3Dim)
                    count = (tagObject as Vector3Dim).Size3.ValueInt;
                else if (tagObject is TagManager)
                    count = (tagObject as TagManager).FlatTags.Count;
                else
                    count = 1;
            }

            var array = new object[count];
            if (tagObject is TagManager manager)
            {
                var index = 0;
                using (var enumerator = manager.FlatTags.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        array[index] = enumerator.Current.Value.Value;
                        index++;
                    }
                }
            }
            else
            {
                // For a vector path "@V" of size 3, the tags "V[0]", "V[1]" and "V[2]" are read.
                // Any tag that is not found leaves null in its slot.
                for (var i = 0; i < count; i++)
                {
                    var name = tagObject is AbstractVector ? tagPath + "[" + i.ToString() + "]" : tagPath;
                    if (name.StartsWith("@"))
                        name = name.Substring(1);
                    var tag = tagManager.GetTag(name, false);
                    if (tag != null)
                        array[i] = tag.Value.Value;
                }
            }

            generalTagEnumerator.Dispose();
            generalTagEnumerator = null;
            return array;
        }

        #endregion
    }
}
