/*
 * Nested helpers of ReportUtil that hold state for callbacks. The chart renderer builds a hidden
 * WPF window that hosts one chart control per report chart, and records the charts by numeric ID
 * on the current report. The timer handler closes the report's window and sends the report to MAPI
 * or the printer. The matcher classes compare a data grid's name with a stored table's name. The
 * RTF state object saves a report's flow document into a memory stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using ConfigSuite.ProjectSettings;
using ReportEditor.Objects;

namespace ReportEditor.Utils
{
    public abstract partial class ReportUtil
    {
        private sealed partial class ChartRenderer
        {
            internal void CreateNonScreenChart()
            {
                // The whole rebuild of the chart map, window and container runs under this lock.
                // The rebuild replaces the report's previous window and container.
                lock (CurrentReport.doc.Name)
                {
                    var rDoc = GetReportDocument(CurrentReport.doc.Name);
                    // The output kind is copied from the current report onto the document looked
                    // up by name.
                    rDoc.Output = CurrentReport.doc.Output;

                    CurrentReport.chartIDToMyChart.Clear();

                    CurrentReport.window = new Window();
                    CurrentReport.visualTreeContainer = new Grid() { Width = 0, Height = 0, Opacity = 0 };
                    CurrentReport.window.Content = CurrentReport.visualTreeContainer;

                    MyChart chart = null;

                    using (var enumerator = rDoc.Charts.GetEnumerator())
                    {
                        while (enumerator.MoveNext() == true)
                        {
                            var rChart = enumerator.Current;

                            var series = rChart.Config.GetSeries(rChart.Config.ShowLine.Value ? 1 : 0, ProjectSettingsHandler.Decimals);

                            MyChart myChart = new MyChart(rChart, series);

                            int chartID;

                            // The first five characters are dropped and the rest is parsed; a name
                            // of "abcde7" gives 7. If parsing fails, chartID is 0.
                            int.TryParse(rChart.Name.ToString().Substring(5), out chartID);

                            // With duplicate IDs only the first chart is kept in the map. Every
                            // chart is still added to the container below.
                            if (!CurrentReport.chartIDToMyChart.ContainsKey(chartID))
                            {
                                CurrentReport.chartIDToMyChart.Add(chartID, myChart);
                            }

                            chart = myChart;

                            // The container starts at 0×0 and grows to the largest chart width and
                            // height. Charts of 300 and 500 wide give a width of 500.
                            CurrentReport.visualTreeContainer.Width = Math.Max(CurrentReport.visualTreeContainer.Width, chart.Width);

                            CurrentReport.visualTreeContainer.Height = Math.Max(CurrentReport.visualTreeContainer.Height, chart.Height);

                            // Left and top alignment make every chart overlap at the container's
                            // top-left corner.
                            chart.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;

                            chart.VerticalAlignment = System.Windows.VerticalAlignment.Top;

                            CurrentReport.visualTreeContainer.Children.Add(chart);
                        }
                    }

                    CurrentReport.window.Width = 0;
                    CurrentReport.window.Height = 0;
                    CurrentReport.window.Top = -100;
                    // Show followed by Hide makes WPF load and lay out the charts while the
                    // window, sized 0×0 and placed above the screen, stays unseen.
                    CurrentReport.window.Show();
                    CurrentReport.window.Hide();
                }
            }
        }

        private sealed class PrintTimerHandler
        {
            public DispatcherTimer Timer;

            internal void OnTimerTick()
            {
                // The timer is stopped first so this work runs once per start.
                Timer.Stop();

                // Tag must hold a ReportInfo, or this cast throws.
                var info = (ReportInfo)Timer.Tag;

                if (info.window != null)
                {
                    info.window.Close();
                }

                // Any output other than MAPI or Printer does nothing here.
                if (info.doc.Output == eReportOutput.MAPI)
                {
                    ProcessFileOutput(info, false);
                }
                else if (info.doc.Output == eReportOutput.Printer)
                {
                    PrintReport(info);
                }
            }
        }

        private sealed class GridNameMatcher
        {
            public Table TargetTable;

            /// <summary>
            /// TargetTable must be set before this is called.
            /// </summary>
            internal bool MatchesTable(RDataGrid dg)
            {
                return dg.Name == TargetTable.Name;
            }
        }

        private sealed class InlineTableScope
        {
            public Table TargetTable;

            internal bool MatchesTable(RDataGrid dg)
            {
                return dg.Name == TargetTable.Name;
            }
        }

        private sealed class RtfBuildState
        {
            public ReportInfo CurrentReport;
            public MemoryStream OutputStream;

            internal void WriteRtf()
            {
                // The range spans the flow document from start to end, so all of its content is
                // written as RTF.
                new TextRange(CurrentReport.fd.ContentStart, CurrentReport.fd.ContentEnd).Save(OutputStream, DataFormats.Rtf);
            }
        }

        private sealed partial class LazyInstanceHolder
        {
            public bool IsComplete;
            public ReportInfo Report;
            public bool IsCancelled;
            public List<Table> Tables;
        }
    }
}
