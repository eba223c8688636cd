/*
 * Helpers on the report utility class for table and flow document work. One rewrites the first
 * text run of each table cell so its font, colour, size, bold, italic and underline are carried as
 * marker tokens inside the text. Another walks from a text position up to its enclosing table and
 * figure. The rest load a flow document from XAML bytes, run a replace over each top-level block,
 * and load a report through a chart renderer on the application dispatcher.
 */
using Kernel.Helpers;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        /// <summary>
        /// Rewrites cells in place and strips the bold, italic and underline it has encoded, so
        /// that formatting then lives only in the markers; a null table is ignored.
        /// </summary>
        public static void ThreatTableToRFTConvert(ref Table table)
        {
            if (table == null)
            {
                return;
            }

            // Only the first row group is visited, and First throws if the table has none.
            foreach (TableRow row in table.RowGroups.First().Rows)
            {
                foreach (TableCell cell in row.Cells)
                {
                    // Only the first block of each cell is read, and First throws on a cell with
                    // no blocks.
                    Paragraph paragraph = cell.Blocks.First() as Paragraph;
                    if (paragraph == null)
                    {
                        continue;
                    }

                    // The inline is cast to Run and the cell foreground to SolidColorBrush below.
                    // Each step prepends to Text, so the size marker ends up first, then colour,
                    // then font. PadLeft(1) turns empty text into one space. For size, FontSize 16
                    // gives round(11.84) = 12, times 2 = 24.
                    Inline inline = paragraph.Inlines.FirstInline;
                    if (inline == null)
                    {
                        continue;
                    }

                    ((Run)inline).Text = ((Run)inline).Text.Replace(" ", "$R3BLAC0SPACEHERE$");
                    ((Run)inline).Text = "$R3BLAC0HERE$f$R3BLAC0HEREFF$" + cell.FontFamily.Source.Replace(" ", "_") + "$R3BLAC0HEREFFEND$" + ((Run)inline).Text.PadLeft(1);
                    ((Run)inline).Text = "$R3BLAC0HERE$cf$R3BLAC0HEREFG$\\red" + ((SolidColorBrush)cell.Foreground).Color.R + "\\green" + ((SolidColorBrush)cell.Foreground).Color.G + "\\blue" + ((SolidColorBrush)cell.Foreground).Color.B + "$R3BLAC0HEREFGEND$" + ((Run)inline).Text.PadLeft(1);
                    ((Run)inline).Text = "$R3BLAC0HERE$fs" + (int)(Math.Round(inline.FontSize * 0.74) * 2) + ((Run)inline).Text.PadLeft(1);

                    // Weights are compared by their string form, so only an exact Bold match is
                    // encoded.
                    if (string.Equals(inline.FontWeight.ToString(), System.Windows.FontWeights.Bold.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        ((Run)inline).Text = "$R3BLAC0HERE$b" + ((Run)inline).Text.PadLeft(1).PadRight(1) + "$R3BLAC0HEREEND$b0";
                        // Weight 400 is normal, so the run is not also shown bold.
                        inline.FontWeight = System.Windows.FontWeight.FromOpenTypeWeight(400);
                    }

                    if (string.Equals(inline.FontStyle.ToString(), System.Windows.FontStyles.Italic.ToString(),StringComparison.OrdinalIgnoreCase))
                    {
                        ((Run)inline).Text = "$R3BLAC0HERE$i" + ((Run)inline).Text.PadLeft(1).PadRight(1) + "$R3BLAC0HEREEND$i0";
                        inline.FontStyle = (FontStyle)new FontStyleConverter().ConvertFrom("Normal");
                    }

                    if (inline.TextDecorations != null && inline.TextDecorations.Count > 0)
                    {
                        // Only the first underline decoration is encoded and removed; other
                        // decorations stay.
                        TextDecoration dec = inline.TextDecorations.FirstOrDefault(x => (x.Location == System.Windows.TextDecorationLocation.Underline));
                        if (dec != null)
                        {
                            ((Run)inline).Text = "$R3BLAC0HERE$ul" + ((Run)inline).Text.PadLeft(1).PadRight(1) + "$R3BLAC0HEREEND$ul0";
                            inline.TextDecorations.Remove(dec);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Succeeds only when the paragraph sits directly in a cell, the cell in a row, the row in
        /// a row group and the group in a table; otherwise it returns null and leaves figure as it
        /// was.
        /// </summary>
        public static Table GetTable(TextPointer currentTP, ref Figure figure)
        {
            while(true)
            {
                if (currentTP.Paragraph != null)
                {
                    if (currentTP.Paragraph.Parent is TableCell)
                    {
                        var cell = currentTP.Paragraph.Parent as TableCell;

                        if (cell.Parent is TableRow)
                        {
                            var row = cell.Parent as TableRow;

                            if (row.Parent is TableRowGroup)
                            {
                                var group = row.Parent as TableRowGroup;

                                if (group.Parent is Table)
                                {
                                    var table = group.Parent as Table;

                                    if(table != null)
                                    {
                                        // Null when the table's direct parent is not a Figure.
                                        figure = table.Parent as Figure;
                                        return table;
                                        
                                    }
                                }
                            }
                        }
                    }
                }

                // The loop body always ends here or returns, so it runs once.
                break;
            }

            return null;
        }

        static FlowDocument LoadFlowDocument(Object data)
        {
            FlowDocument result = default(FlowDocument);
            
            try
            {
                FlowDocument document = new FlowDocument();

                // A failed cast or parse is logged and the empty document created above is
                // returned rather than null.
                try
                {
                    using (var stream = new MemoryStream((byte[])data))
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                        // A XAML root that is not a FlowDocument gives null here.
                        document = XamlReader.Load(stream) as FlowDocument;
                    }
                }
                catch (Exception e)
                {
                    Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, e);
                }

                result = document;
            }
            catch { result = null; }

            return result;
        }

        static void ReplaceInAllBlocks(object report, object document, object searchText, object replaceText)
        {
            int index, count;

            // The count is taken once before the loop, and blocks are fetched by position at each
            // step.
            for (index = 0, count = ((FlowDocument)document).Blocks.Count; count > index; index++)
            {
                Block block = ((FlowDocument)document).Blocks.ElementAt(index);

                ((ReportDocument)report).ReplaceAllInBlock(block, (string)searchText, (string)replaceText);
            }
        }

        static ReportInfo OpenReportOnDispatcher(ReportInfo reportInfo)
        {
            ChartRenderer renderer = new ChartRenderer();
            renderer.CurrentReport = reportInfo;

            try
            {
                // Invoke runs LoadReport on the UI thread and blocks the caller until it finishes.
                Application.Current.Dispatcher.Invoke(new Action(renderer.LoadReport));
            }
            catch (Exception e)
            {
                Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, e);
            }

            // Returned even after a logged failure, holding whatever LoadReport left in
            // CurrentReport.
            return renderer.CurrentReport;
        }
    }
}
