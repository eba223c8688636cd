/*
 * Refreshes a report's flow document before output. It reloads the document from `Report.fdBytes`
 * and replaces each "@"-prefixed tag reference in its text with that tag's current value. When
 * `IsCancelled` is set, it splits RTF text runs into words, collects tables, renders every chart
 * to a PNG image at its marker and detaches images from `Report.visualTreeContainer`. Otherwise,
 * for .html or .pdf file names, it removes every table held inside a `Figure`. The edited
 * `ReportDocument` is written back to `Report.doc` at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Kernel.Tag;
using ReportEditor.Objects;
using WPFHelpers.Converters;

namespace ReportEditor.Utils {
    public abstract partial class ReportUtil {

        private sealed partial class LazyInstanceHolder {

            internal void RenderReportContent() {
                // When `IsComplete` is set, the calling thread blocks for two seconds before any
                // rendering starts.
                if (IsComplete)
                    Thread.Sleep(2000);

                ReportDocument doc = Report.doc;
                doc.Output = Report.doc.Output;
                Report.doc = doc;
                // `Report.fd` is replaced by the document loaded from the stored bytes, and the
                // `RichTextBox` below wraps that same document, so every later edit lands in
                // `Report.fd`.
                Report.fd = ReportUtil.LoadFlowDocument(Report.fdBytes);

                RichTextBox rtb = new RichTextBox(Report.fd);
                TextRange sRange = new TextRange(rtb.Document.ContentStart, rtb.Document.ContentEnd);
                List<string> localvaTrobleUsed = new List<string>();
                // Tags are taken from the plain text of the whole document, so only references
                // that appear as text are found.
                List<string> tags = ReportUtil.GetTagList(sRange.Text);

                if (tags != null) {
                    // Sorting longest first keeps a short tag from being replaced inside a longer
                    // one; for example, "@AB" is replaced before "@A", so "@A" cannot cut "@AB"
                    // into a stray "B".
                    tags.Sort((left, right) => right.Length.CompareTo(left.Length));

                    foreach (string s in tags) {
                        if (!s.StartsWith("@"))
                            continue;

                        // A tag that appears several times is resolved once, because
                        // `ReplaceInAllBlocks` already replaces every occurrence.
                        if (localvaTrobleUsed.Contains(s))
                            continue;

                        localvaTrobleUsed.Add(s);

                        string tagName = s.Substring(1);
                        GeneralTagEnumerator enumt = new GeneralTagEnumerator(("@" + tagName), null);

                        if (enumt.MoveNext()) {
                            KeyValuePair<EnumTagStringErrors, string> result = enumt.Current.ErrorCode;

                            // Tags that fail to parse or resolve are skipped, and their reference
                            // text stays in the document unchanged.
                            if (result.Key == EnumTagStringErrors.NoError) {
                                ITag foundTag = enumt.FindTag(enumt.Current) as ITag;

                                if (foundTag != null) {
                                    // The runtime tag property is preferred; the found tag's own
                                    // value and type are used only when no runtime property
                                    // exists.
                                    ITagProperty tag = TagManager.GetRuntimeTagPropertyFromTagName(tagName, true);
                                    string tagValue = (tag != null) ? tag.ValueString : foundTag.Value.ValueString;
                                    tagValue = tagValue.Replace("\t", "");

                                    bool isNumeric = (tag != null)
                                        ? tag.Type == EnumTagType.Float
                                        : foundTag.Type == EnumTagType.Float;

                                    if (isNumeric) {
                                        // Float values pass through `ExponentialToDoubleConverter`
                                        // with the current thread culture, and the result is
                                        // turned back into a string for insertion.
                                        tagValue = new ExponentialToDoubleConverter().Convert(tagValue,
                                            typeof(string), null, System.Threading.Thread.CurrentThread.CurrentCulture).ToString();
                                    }

                                    ReportUtil.ReplaceInAllBlocks(doc, Report.fd, s, tagValue);
                                }
                            }
                        }

                        // The enumerator is disposed after each tag, whether or not a value was
                        // found.
                        enumt.Dispose();
                    }
                }

                if (IsCancelled) {
                    // A relative file name is resolved against `doc.Folder` through `Uri`
                    // combination, and `LocalPath` turns the result back into a file path.
                    string filePath = Report.doc.IsRelativePath
                        ? new Uri(new Uri(Report.doc.Folder), Report.fileName).LocalPath
                        : Report.fileName;
                    // When the path has no dot, `LastIndexOf` returns -1, and the whole path
                    // becomes the "extension".
                    string extension = filePath.Substring(filePath.LastIndexOf('.') + 1).ToUpper();

                    if (extension == "RTF") {
                        for (int i = 0; i < rtb.Document.Blocks.Count; i++) {
                            Paragraph para = rtb.Document.Blocks.ElementAt(i) as Paragraph;

                            if (para == null)
                                continue;

                            // Inlines are walked from last to first, so inserting pieces after the
                            // current run and removing it never shifts the runs still to be
                            // visited.
                            for (int j = para.Inlines.Count - 1; j >= 0; j--) {
                                Run run = para.Inlines.ElementAt(j) as Run;

                                if (run == null)
                                    continue;

                                // `Split()` with no arguments splits on whitespace, so each extra
                                // consecutive separator yields an empty string; for example, "a
                                // b" gives ["a", "", "b"].
                                String[] parts = run.Text.Split();
                                List<string> _parts = Array.ConvertAll(parts, x => x.Trim().Replace("\t", "").Replace("\n", "").Replace("\r", "")).ToList();

                                // Adjacent blank parts are merged and `k` steps back to recheck
                                // the merged entry; for example, ["a", "", "", "b"] becomes ["a",
                                // "", "b"].
                                for (int k = 0; k < _parts.Count - 1; k++) {
                                    if (string.IsNullOrWhiteSpace(_parts[k]) && string.IsNullOrWhiteSpace(_parts[k + 1])) {
                                        _parts[k] = _parts[k] + _parts[k + 1];
                                        _parts.RemoveAt(k + 1);
                                        k--;
                                    }
                                }

                                // Each piece is inserted directly after the original run, so going
                                // in reverse leaves the pieces in their original order.
                                for (int k = _parts.Count - 1; k >= 0; k--) {
                                    Run partRun = new Run(_parts[k]);
                                    // Blank pieces get 60% of the original font size, and word
                                    // pieces keep the full size.
                                    partRun.FontSize = string.IsNullOrWhiteSpace(_parts[k]) ? run.FontSize * 0.6 : run.FontSize;
                                    para.Inlines.InsertAfter(run, partRun);
                                }

                                para.Inlines.Remove(run);
                            }
                        }
                    }

                    // `tableIndex` starts at -1 and is advanced by `CollectTables` through `ref`,
                    // together with `Tables`. Each inline is passed as a `Figure`, which is null
                    // when the inline is not one.
                    int tableIndex = -1;
                    foreach (Block block in rtb.Document.Blocks) {
                        Paragraph para = block as Paragraph;

                        if (para == null)
                            continue;

                        for (int i = 0; i < para.Inlines.Count; i++) {
                            ReportUtil.CollectTables(para.Inlines.ElementAt(i) as Figure, ref Tables, ref tableIndex);
                        }
                    }

                    // This maps image names to their positions in the document, and the chart loop
                    // looks up those positions by the name "Chart" plus the chart id.
                    Dictionary<string, TextPointer> ChartListPosition = ReportUtil.FindAllImagesFromFlowDocumentEx(rtb.Document, doc.Images);

                    foreach (KeyValuePair<int, MyChart> pair in Report.chartIDToMyChart) {
                        MyChart MyChart = pair.Value;
                        Chart chart = MyChart;

                        foreach (IAxis axis in MyChart.ActualAxes)
                            ((Control)axis).Foreground = MyChart.AxisColor;

                        MyChart.UpdateLegendColor();
                        MyChart.UpdateGridLinesVisibility();

                        // The bitmap is sized from the chart's `Width` and `Height`, truncated to
                        // int, at 96 DPI.
                        RenderTargetBitmap bmpSource = new RenderTargetBitmap((int)chart.Width, (int)chart.Height, 96, 96, PixelFormats.Pbgra32);
                        Size chartSize = new Size(chart.Width, chart.Height);

                        // Measure, arrange, layout update and `DoEvents` give the chart a laid-out
                        // visual before it is drawn into the bitmap.
                        chart.Measure(chartSize);
                        chart.Arrange(new Rect(new Point(), chartSize));
                        chart.UpdateLayout();
                        WPFHelpers.WPFHelper.DoEvents();
                        bmpSource.Render(chart);

                        PngBitmapEncoder png = new PngBitmapEncoder();
                        png.Frames.Add(BitmapFrame.Create(bmpSource));

                        // The live chart is taken out of the container, so only its PNG snapshot
                        // stays in the document.
                        if (Report.visualTreeContainer != null) {
                            if (Report.visualTreeContainer.Children.Contains(chart))
                                Report.visualTreeContainer.Children.Remove(chart);
                        }

                        Image newImage = new Image();
                        newImage.Source = png.Frames[0];
                        newImage.Width = chartSize.Width;
                        newImage.Height = chartSize.Height;
                        newImage.Name = "Chart" + pair.Key.ToString();

                        if (ChartListPosition.ContainsKey(newImage.Name)) {
                            TextPointer start = ChartListPosition[newImage.Name];
                            // One insertion position at the marker is deleted first, and the image
                            // is then inserted at that same pointer.
                            new TextRange(start, start.GetNextInsertionPosition(LogicalDirection.Forward)).Text = "";

                            // A chart with no matching marker is rendered but never inserted.
                            doc.InsertElement(newImage, start, rtb.Document, rtb, false);
                        }
                    }

                    if (doc.Images != null) {
                        foreach (RImage item in doc.Images) {
                            // Names starting with "Chart" are skipped, since charts were handled
                            // in the loop above.
                            if (item.Name.StartsWith("Chart"))
                                continue;

                            Image image = item.Image;

                            if (Report.visualTreeContainer != null) {
                                if (Report.visualTreeContainer.Children.Contains(image))
                                    Report.visualTreeContainer.Children.Remove(image);
                            }
                        }
                    }
                } else {
                    rtb.SelectAll();

                    if (!rtb.Selection.IsEmpty) {
                        // Table removal applies only to file names ending in .html or .pdf,
                        // compared case-insensitively after trimming.
                        if (Report.fileName.ToLower().Trim().EndsWith(".html") || Report.fileName.ToLower().Trim().EndsWith(".pdf")) {
                            TextPointer position = rtb.Selection.Start;
                            Dictionary<Figure, Table> foundTable = new Dictionary<Figure, Table>();

                            // The walk goes through every context position in the selection, so
                            // the same paragraph is scanned many times. The dictionary keyed by
                            // `Figure` keeps each figure only once.
                            while (position != null && rtb.Selection.Contains(position)) {
                                if (position.Paragraph != null) {
                                    foreach (Inline inline in position.Paragraph.Inlines) {
                                        if (!(inline is Figure))
                                            continue;

                                        foreach (Block blockofFigure in ((Figure)inline).Blocks) {
                                            if (!(blockofFigure is Table))
                                                continue;

                                            Figure figure = inline as Figure;

                                            if (figure == null)
                                                continue;

                                            if (!foundTable.ContainsKey(figure)) {
                                                foundTable.Add(figure, blockofFigure as Table);
                                            }
                                        }
                                    }
                                }

                                position = position.GetNextContextPosition(LogicalDirection.Forward);
                            }

                            foreach (KeyValuePair<Figure, Table> tablePair in foundTable) {
                                // Each found table is wrapped in an `RTable` that knows its
                                // containing figure before `RemoveTable` is called.
                                RTable table = new RTable(tablePair.Value); table._figure = tablePair.Key;
                                ReportUtil.RemoveTable(table, rtb);
                            }
                        }
                    }
                }

                // The edited `ReportDocument` is assigned back to `Report.doc`, in both branches.
                Report.doc = doc;
            }
        }
    }
}
