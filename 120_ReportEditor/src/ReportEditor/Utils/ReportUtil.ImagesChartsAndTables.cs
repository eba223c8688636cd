/*
 * Walks WPF flow content (FlowDocument and RichTextBox documents) to find embedded images, charts
 * and tables, and builds chart series from a chart configuration. FindAllImagesFromFlowDocumentEx
 * passes each top-level block to FindAllImagesFromBlock, which points image controls at files in
 * the images folder and recurses into figures. GetImage walks the paragraphs and passes one shared
 * dictionary to GetInnerImages, which fills it while recursing through figures, table cells and
 * spans. Image controls are split into images and charts only by the name prefix "Image" or
 * "Chart". GetRChartSeries turns each configured serie into a chart series, and GetTables collects
 * tables held in figures.
 */
using Kernel.Helpers;
using Kernel.Messages;
using RtfPipe;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows;
using System.IO;
using OpenHtmlToPdf;
using Window = System.Windows.Window;
using ReportEditor.Objects;
using Path = System.IO.Path;
using System.Runtime.Versioning;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using ConfigSuite.ProjectSettings;
using Editors.PropertyObjects;
using System.Windows.Controls.DataVisualization;
using System.Windows.Controls.DataVisualization.Charting;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        /// <summary>
        /// Runs the holder's RenderReportContent on the UI thread and returns the tables and report
        /// the holder ends up with. Dispatcher.Invoke is synchronous, so the holder's fields are
        /// complete when they are read after the try block. Any exception from the render is
        /// swallowed, so the caller then gets whatever the holder held at that point.
        /// </summary>
        private static ReportInfo CollectTables(ReportInfo reportInfo, ref List<Table> tables, bool includeAssets = false, bool pre_process = true)
        {
            LazyInstanceHolder holder = new LazyInstanceHolder();
            // The holder fields are filled from the parameters exactly as written: includeAssets
            // goes to IsComplete and pre_process goes to IsCancelled.
            holder.IsComplete = includeAssets;
            holder.Report = reportInfo;
            holder.IsCancelled = pre_process;
            holder.Tables = new List<Table>();
            List<string> aux = new List<string>();

            try
            {
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(holder.RenderReportContent));
            }
            catch
            {

            }
            finally
            {
                foreach (string asset in aux)
                {
                    if (System.IO.File.Exists(asset))
                        System.IO.File.Delete(asset);
                }
            }
            // The tables from the holder replace the caller's list through the ref parameter.
            tables = holder.Tables;
            return holder.Report;
        }

        /// <summary>
        /// Finds all images inside a <see cref="FlowDocument"/>.
        /// </summary>
        /// <param name="flowDocument"></param>
        /// <param name="rImages"></param>
        /// <returns></returns>
        public static Dictionary<string, TextPointer> FindAllImagesFromFlowDocumentEx(FlowDocument flowDocument, IList<RImage> rImages)
        {
            // Keyed by image name. If a name occurs in more than one top-level block, the last
            // occurrence replaces the earlier one.
            Dictionary<string, TextPointer> result = new Dictionary<string, TextPointer>();

            // Only top-level blocks are passed on, and FindAllImagesFromBlock handles only
            // BlockUIContainer and Paragraph. Images inside other block types, such as a table
            // placed directly in the document, are not found.
            foreach (Block block in flowDocument.Blocks)
            {
                // Recursivity is evil in this case... doesn't matter...
                foreach (KeyValuePair<string, TextPointer> kvp in FindAllImagesFromBlock(block, rImages))
                {
                    if (!result.ContainsKey(kvp.Key))
                    {
                        result.Add(kvp.Key, kvp.Value);
                    }
                    else
                    {
                        result[kvp.Key] = kvp.Value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns image name to position for the images in one block, and reloads each image from
        /// the images folder when its RImage is known. A BlockUIContainer gives at most one image.
        /// A Paragraph gives its inline images plus, through recursion, the images in its figures.
        /// </summary>
        public static Dictionary<string, TextPointer> FindAllImagesFromBlock(Block block, IList<RImage> rImages)
        {
            Dictionary<string, TextPointer> result = new Dictionary<string, TextPointer>();

            switch (block)
            {
                case BlockUIContainer blockUIContainer:

                    if (blockUIContainer.Child is Image image)
                    {
                        // The RImage is matched to the control by name. With no match, the image
                        // keeps its current source but is still recorded below.
                        RImage rImage = rImages.FirstOrDefault(x => x.Name == image.Name);
                        
                        // Only the file name of the stored source path is kept and looked up in
                        // Paths.ImagesPath. For example, a Source.Path ending in "old/pic.png"
                        // becomes ImagesPath + "pic.png".
                        if (rImage != null && System.IO.File.Exists(Paths.ImagesPath + System.IO.Path.GetFileName(rImage.Source.Path)))
                        {
                            // BeginInit and EndInit bracket the UriSource assignment, so the
                            // bitmap loads with the new URI set.
                            var bitmapImage = new BitmapImage();
                            bitmapImage.BeginInit();

                            bitmapImage.UriSource = new Uri(Paths.ImagesPath + System.IO.Path.GetFileName(rImage.Source.Path));
                            bitmapImage.EndInit();
                            image.Source = bitmapImage;
                        }

                        // The image is recorded even when its source was not reloaded.
                        result.Add(image.Name, block.ContentStart);
                    }

                    break;
                case Paragraph paragraph:

                    // Only the paragraph's direct inlines are checked here; images inside a Span
                    // are not found by this method.
                    foreach (Inline inline in paragraph.Inlines)
                    {
                        if (inline is InlineUIContainer inlineUIContainer)
                        {
                            if (inlineUIContainer.Child is Image innerImage)
                            {
                                RImage rImageInner = rImages.FirstOrDefault(x => x.Name == innerImage.Name);

                                if(rImageInner != null)
                                {
                                    string imageFile = Paths.ImagesPath + System.IO.Path.GetFileName(rImageInner.Source.Path);
                                    // As in the block-level case, an inline image is only
                                    // reloaded when the file exists in the images folder.
                                    if (System.IO.File.Exists(imageFile))
                                    {
                                        var bitmapImage = new BitmapImage();
                                        bitmapImage.BeginInit();
                                        bitmapImage.UriSource = new Uri(imageFile);
                                        bitmapImage.EndInit();
                                        innerImage.Source = bitmapImage;
                                    }
                                    
                                }
                                
                                // Add throws if the same name appears twice among this paragraph's
                                // direct inline images. Images from figures are merged with
                                // replacement instead.
                                result.Add(innerImage.Name, inlineUIContainer.ContentStart);
                            }
                        }
                        else if (inline is Figure innerFigureContainer)
                        {
                            // Each block in the figure is searched by the same method, so a
                            // figure's nested paragraphs and figures are covered at any depth.
                            foreach (Block innerBlock in innerFigureContainer.Blocks)
                            {
                                // Recursivity
                                foreach (KeyValuePair<string, TextPointer> kvp in FindAllImagesFromBlock(innerBlock, rImages))
                                {
                                    if (!result.ContainsKey(kvp.Key))
                                    {
                                        result.Add(kvp.Key, kvp.Value);
                                    }
                                    else
                                    {
                                        result[kvp.Key] = kvp.Value;
                                    }
                                }
                            }
                        }
                    }

                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Gets the images/charts from a <see cref="RichTextBox"/> text.
        /// </summary>
        /// <param name="rtb"></param>
        /// <param name="isChart">True if want to get charts</param>
        /// <returns></returns>
        public static Dictionary<Image, TextPointer> GetImage(ref RichTextBox rtb, bool isChart = false)
        {
            TextPointer start = rtb.Document.ContentStart;
            TextPointer end = rtb.Document.ContentEnd;
            Dictionary<Image, TextPointer> result = new Dictionary<Image, TextPointer>();
            if (start == null || end == null)
            {
                return null;
            }

            // First pass: start from the paragraph holding the document start and follow
            // NextBlock. The walk ends at the first block that is not a Paragraph, and it does not
            // run at all if the document does not begin with one.
            Paragraph pr = start.Paragraph;
            while (pr != null)
            {
                // GetInnerImages adds matches straight into result and returns that same
                // dictionary. Each key yielded here is therefore already present, so this check
                // skips it; the call itself is what fills result.
                foreach (KeyValuePair<Image, TextPointer> kp in GetInnerImages(pr, ref rtb, isChart, result))
                {
                    if (!result.ContainsKey(kp.Key))
                    {
                        Image img = kp.Key;
                        if (isChart && img.Name.StartsWith("Chart"))
                        {
                            result.Add(kp.Key, kp.Value);
                        }
                        else if(!isChart && img.Name.StartsWith("Image"))
                        {
                            result.Add(kp.Key, kp.Value);
                        }
                    }
                }
                
                pr = pr.NextBlock as Paragraph;
            }

            // Second pass over every top-level Paragraph, including those after a non-paragraph
            // block where the first pass stopped. Images already in result are kept and not added
            // twice.
            foreach (Block block in rtb.Document.Blocks)
            {
                if (block is Paragraph block_p)
                {
                    foreach (KeyValuePair<Image, TextPointer> kp in GetInnerImages(block_p, ref rtb, isChart, result))
                    {
                        if (!result.ContainsKey(kp.Key))
                        {
                            Image img = kp.Key;
                            if (isChart && img.Name.StartsWith("Chart"))
                            {
                                result.Add(kp.Key, kp.Value);
                            }
                            else if (!isChart && img.Name.StartsWith("Image"))
                            {
                                result.Add(kp.Key, kp.Value);
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds to oImageList every image control whose name starts with "Chart" (when isChart) or
        /// "Image" (otherwise). It scans this paragraph, the sibling paragraphs after it, and
        /// anything nested inside their spans, figures and table cells. The same dictionary is
        /// filled in place and returned, so recursive calls share it and never add the same control
        /// twice.
        /// </summary>
        public static Dictionary<Image, TextPointer> GetInnerImages(Paragraph paragraph, ref RichTextBox rtb, bool isChart, Dictionary<Image, TextPointer> oImageList)
        {
            int comp = 0;

            TextPointer start = rtb.Document.ContentStart;
            TextPointer end = rtb.Document.ContentEnd;

            try
            {
                // The paragraph is compared with the end of the current selection. CompareTo
                // throws when the two pointers are not in the same document; that error is logged
                // and the dictionary is returned unchanged.
                comp = paragraph.ContentStart.CompareTo(rtb.Selection.End);
            }
            catch (Exception ex) { Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex); return oImageList; }

            // comp is computed once, for the first paragraph only. If that paragraph starts before
            // the selection end, the loop follows NextBlock through all later sibling paragraphs.
            // If it does not, nothing is added.
            while (paragraph != null && comp < 0)
            {
                foreach (Inline inline in paragraph.Inlines)
                {
                    if (inline is InlineUIContainer && (inline as InlineUIContainer).Child is Image)
                    {
                        // The container must lie between the document start and end, and the
                        // control must not already be listed.
                        if (start.CompareTo((inline as InlineUIContainer).ContentStart) <= 0 &&
                            end.CompareTo((inline as InlineUIContainer).ContentEnd) >= 0 &&
                            !oImageList.ContainsKey((inline as InlineUIContainer).Child as Image))
                        {
                            Image img = (inline as InlineUIContainer).Child as Image;
                            if (isChart && img.Name.StartsWith("Chart"))
                            {
                                oImageList.Add((inline as InlineUIContainer).Child as Image, inline.ContentStart);
                            }
                            else if (!isChart && img.Name.StartsWith("Image"))
                            {
                                oImageList.Add((inline as InlineUIContainer).Child as Image, inline.ContentStart);
                            }
                        }
                    }
                    else if (inline is Span)
                    {
                        // Only the span's direct children are checked; a Span nested inside this
                        // span is not descended into.
                        for (Inline spanInline = (inline as Span).Inlines.FirstInline; spanInline != null; spanInline = spanInline.NextInline)
                        {
                            if (spanInline is InlineUIContainer && (spanInline as InlineUIContainer).Child is Image)
                            {
                                if (start.CompareTo((spanInline as InlineUIContainer).ContentStart) <= 0 &&
                                    end.CompareTo((spanInline as InlineUIContainer).ContentEnd) >= 0 &&
                                    !oImageList.ContainsKey((spanInline as InlineUIContainer).Child as Image))
                                {
                                    Image img = (spanInline as InlineUIContainer).Child as Image;
                                    if (isChart && img.Name.StartsWith("Chart"))
                                    {
                                        oImageList.Add((spanInline as InlineUIContainer).Child as Image, spanInline.ContentStart);
                                    }
                                    else if (!isChart && img.Name.StartsWith("Image"))
                                    {
                                        oImageList.Add((spanInline as InlineUIContainer).Child as Image, spanInline.ContentStart);
                                    }
                                }
                            }
                            else if (spanInline is Figure)
                            {
                                bool retryGetFigureBlocks = false;
                                // The pass over the figure's blocks runs once. If it throws, the
                                // error is logged and the pass ends, keeping the images already
                                // added.
                                while (!retryGetFigureBlocks)
                                {
                                    try
                                    {
                                        foreach (Block fblock in (spanInline as Figure).Blocks)
                                        {
                                            // Tables in a figure are searched cell by cell. Each
                                            // cell paragraph is passed to this method, which also
                                            // walks the later paragraphs in the same cell.
                                            if (fblock is Table table)
                                            {
                                                foreach (TableRowGroup trg in table.RowGroups)
                                                {
                                                    foreach (TableRow tr in trg.Rows)
                                                    {
                                                        foreach (TableCell tc in tr.Cells)
                                                        {
                                                            foreach (Block tc_p in tc.Blocks)
                                                            {
                                                                if (tc_p is Paragraph)
                                                                {
                                                                    GetInnerImages(tc_p as Paragraph, ref rtb, isChart, oImageList);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else if (fblock is Paragraph)
                                            {
                                                GetInnerImages(fblock as Paragraph, ref rtb, isChart, oImageList);
                                            }
                                        }
                                        retryGetFigureBlocks = true;
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                                        retryGetFigureBlocks = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (inline is Figure)
                    {
                        bool retryGetFigureBlocks = false;
                        // Same rule as for figures inside spans: an error is logged and ends the
                        // pass over the blocks.
                        while (!retryGetFigureBlocks)
                        {
                            try
                            {
                                foreach (Block fblock in (inline as Figure).Blocks)
                                {
                                    if (fblock is Table table)
                                    {
                                        foreach (TableRowGroup trg in table.RowGroups)
                                        {
                                            foreach (TableRow tr in trg.Rows)
                                            {
                                                foreach (TableCell tc in tr.Cells)
                                                {
                                                    foreach (Block tc_p in tc.Blocks)
                                                    {
                                                        if (tc_p is Paragraph)
                                                        {
                                                            GetInnerImages(tc_p as Paragraph, ref rtb, isChart, oImageList);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else if (fblock is Paragraph)
                                    {
                                        GetInnerImages(fblock as Paragraph, ref rtb, isChart, oImageList);
                                    }
                                }
                                retryGetFigureBlocks = true;
                            }
                            catch (Exception ex)
                            {
                                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                                retryGetFigureBlocks = true;
                            }
                        }
                    }
                }
                paragraph = paragraph.NextBlock as Paragraph;
            }

            return oImageList;
        }

        /// <summary>
        /// Builds one chart series per configured serie, or a single pie series for the whole
        /// chart. ChartType.SelectedIndex picks the type: 0 column, 1 pie, 2 area, 3 bar, 4
        /// scatter, 5 line. Any exception ends the build, and the series created so far are
        /// returned.
        /// </summary>
        public static List<DataPointSeries> GetRChartSeries(RChart rChart)
        {
            // The capacity is sized to the serie count. The pie case adds only one series.
            List<DataPointSeries> result = new List<DataPointSeries>(rChart.Config.Series.Count);
            try
            {
                List<KeyValuePair<object, object>> pairValues = new List<KeyValuePair<object, object>>();
                DataPointSeries dataSeries = null;
                // A pie chart has a single series. Each serie becomes one slice, named after the
                // serie and with a colour from the palette.
                if (rChart.Config.ChartType.SelectedIndex == 1)
                {
                    // Pie chart is a bit sppecial
                    dataSeries = new PieSeries();
                    ResourceDictionaryCollection rdColl = new ResourceDictionaryCollection();
                    foreach (Serie s in rChart.Config.Series)
                    {
                        rdColl.Add(PropChartConfig.GenerateDataPointColor(s.Color));

                        // Try parse the first
                        double value = 0;
                        if (s.DataValues.Count > 0)
                        {
                            // The slice value is the first member that ExtractMembers gives for
                            // the serie's first data value header. If that member does not parse,
                            // TryParse leaves value at 0, and a serie with no data values also
                            // gives 0.
                            double.TryParse(PropChartConfig.ExtractMembers(s.DataValues.First().Header, true).First().ToString(), out value);
                        }
                        pairValues.Add(new KeyValuePair<object, object>(s.NameSerie, value));
                    }

                    // The palette is set only when there is at least one serie; with none, the pie
                    // keeps its default palette.
                    if(rdColl.Count > 0)
                    {
                        ((PieSeries)dataSeries).Palette = rdColl;
                    }

                    dataSeries.Title = rChart.Name;
                    dataSeries.ItemsSource = pairValues;
                    // The points are KeyValuePairs, so the dependent value binds to Value (the
                    // number) and the independent value binds to Key (the serie or category name).
                    dataSeries.DependentValuePath = "Value";
                    dataSeries.IndependentValuePath = "Key";
                    result.Add(dataSeries);
                }
                else
                {
                    foreach (Serie s in rChart.Config.Series)
                    {
                        // A new series object is created for each serie. An index outside 0 and
                        // 2–5 leaves dataSeries as set for the previous serie, or null on the
                        // first serie.
                        switch (rChart.Config.ChartType.SelectedIndex)
                        {
                            case 2:

                                // With ShowMarkers off, the Editors.Controls variants without
                                // markers are used for area and line charts.
                                if(rChart.Config.ShowMarkers.Value)
                                {
                                    dataSeries = new AreaSeries();
                                }
                                else
                                {
                                    dataSeries = new Editors.Controls.AreaSeriesWithoutMarkers();
                                }

                                break;
                            case 3:
                                dataSeries = new BarSeries();
                                break;
                            case 0:
                                dataSeries = new ColumnSeries();
                                break;
                            case 4:
                                dataSeries = new ScatterSeries();
                                break;
                            case 5:

                                if (rChart.Config.ShowMarkers.Value)
                                {
                                    dataSeries = new LineSeries();
                                }
                                else
                                {
                                    dataSeries = new Editors.Controls.LineSeriesWithoutMarker();
                                }

                                break;
                        }
                        pairValues = new List<KeyValuePair<object, object>>();
                        
                        // The serie colour is applied as the Background of every data point
                        // through a DataPointStyle.
                        if(s.Color != null)
                        {
                            Style style = new Style();
                            style.Setters.Add(new Setter(Control.BackgroundProperty, s.Color));
                            dataSeries.DataPointStyle = style;
                        }
                        
                        // Each category value makes one data point. The numbers come from the data
                        // value headers, each of which can hold several members.
                        var yEnumerator = s.CategoryValues.GetEnumerator(); // Nomes
                        var xEnumerator = s.DataValues.GetEnumerator(); // Valores

                        List<object> xList = new List<object>();
                        bool firstIter = true;

                        while(yEnumerator.MoveNext())
                        {
                            double value = 0;
                            // Update the X-axis dataset
                            if (firstIter && xEnumerator.MoveNext())
                            {
                                xList = PropChartConfig.ExtractMembers(xEnumerator.Current.Header, true);
                            }

                            ChartValue xValue;
                            if (xList.Count > 0)
                            {
                                firstIter = false;
                                string xValueStr = xList[0].ToString();

                                // A member that is not numeric is marked with a leading "@", so
                                // the TryParse below fails and the point gets 0.
                                if (!double.TryParse(xValueStr, out value))
                                {
                                    xValueStr = "@" + xValueStr;
                                }

                                xValue = new ChartValue(xValueStr);
                                xList.RemoveAt(0);
                            }
                            else
                            {
                                // When no members remain, value is still the 0 set above, so the
                                // point is "0".
                                xValue = new ChartValue(value.ToString());
                            }

                            // Once the current header's members are used up, the next iteration
                            // reads the next data value header.
                            if(xList.Count == 0)
                            {
                                firstIter = true;
                            }

                            // Worked example: categories A, B and C with one header whose members
                            // are "5" and "x". A gets 5. B gets "@x", which parses to 0, and
                            // empties xList. C finds no further header and gets 0.
                            double.TryParse(xValue.Header, out value);
                            pairValues.Add(new KeyValuePair<object, object>(yEnumerator.Current.Header, value));
                        }
                        dataSeries.Title = s.NameSerie;
                        dataSeries.ItemsSource = pairValues;
                        dataSeries.DependentValuePath = "Value";
                        dataSeries.IndependentValuePath = "Key";
                        result.Add(dataSeries);
                    }
                }
            }
            catch { }

            return result;
        }

        /// <summary>
        /// Gets all tables in a FlowDocument.
        /// </summary>
        /// <param name="fDoc"></param>
        /// <returns>A lsit with all tables found in a FlowDocument</returns>
        public static List<Table> GetTables(FlowDocument fDoc)
        {
            List<Table> tblist = new List<Table>();
            TextPointer start = fDoc.ContentStart;
            TextPointer end = fDoc.ContentEnd;

            if (start == null || end == null)
                return null;

            // When the document start is not inside a paragraph, the walk starts from the first
            // block if that block is a Paragraph.
            Paragraph pr = start.Paragraph ?? fDoc.Blocks.FirstBlock as Paragraph;
            // The walk follows NextBlock while it meets paragraphs that start before the document
            // end. It stops at the first block that is not a Paragraph.
            while (pr != null && pr.ContentStart.CompareTo(end) < 0)
            {
                foreach (Inline inline in pr.Inlines)
                {
                    if (inline is Figure)
                    {
                        foreach (Block fblock in (inline as Figure).Blocks)
                        {
                            if (fblock is Table)
                            {
                                tblist.Add(fblock as Table);
                            }
                        }
                    }
                    else if (inline is Span)
                    {
                        for (Inline spanInline = (inline as Span).Inlines.FirstInline; spanInline != null; spanInline = spanInline.NextInline)
                        {
                            if(spanInline is Figure)
                            {
                                foreach (Block fblock in (spanInline as Figure).Blocks)
                                {
                                    if (fblock is Table)
                                    {
                                        tblist.Add(fblock as Table);
                                    }
                                }
                            }
                        }
                    }
                }
                pr = pr.NextBlock as Paragraph;
            }
            return tblist; ;
        }

        /// <summary>
        /// Logs a warning for the Reports source, using the localized invalid-path message
        /// formatted with the rejected path.
        /// </summary>
        private static void LogInvalidSavePath(object wrongPath)
        {
            string msg = string.Format(ConfigSuite.Internationalization.StringTable.SVReport_SaveFile_InvalidPath, wrongPath);
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Reports, msg);
        }

    }
}
