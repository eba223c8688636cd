/*
 * Handles the report view's property-change event, undo/redo counts, document properties and chart
 * placement. InsertChart registers a new named RChart, places a placeholder image at the editor's
 * selection end and records a matching RImage under the same name. RemoveImage uses that name to
 * find and remove the chart container from the document. FindChart walks paragraph inlines to
 * locate a rendered chart by name, which UpdateChart2 reuses when asked to use the cache instead
 * of building a new MyChart.
 */
using Editors;
using ReportEditor.Objects;
using ReportEditor.Objects.Properties;
using ReportEditor.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView : ScrollViewer, INotifyPropertyChanged, IView
    {
        /// <summary>
        /// INotifyPropertyChanged interface member
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are kept in the propertyChanged field so that SetChanged can raise the
            // event.
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        /// <summary>
        /// Raises PropertyChanged for the given property name, and does nothing when there are no
        /// subscribers.
        /// </summary>
        public void SetChanged(string prop)
        {
            if (propertyChanged != null)
                propertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        /// <summary>
        /// IView interface member
        /// </summary>
        public int UndoCount { get { return this.undoManager.UndoCount; } }

        /// <summary>
        /// IView interface member
        /// </summary>
        public int RedoCount { get { return this.undoManager.RedoCount; } }

        /// <summary>
        /// IView interface member - the property driving desriter
        /// </summary>
        public IPropertyContainer getPropertyForDoc()
        {
            // Built on the first call from the current Document, and the same instance is returned
            // on later calls.
            if (docProperty == null)
                docProperty = new ReportDocProperty((ReportDocument)Document);

            return docProperty;
        }

        private MyChart UpdateChart2(RChart rChart, bool useCache = false)
        {
            // The series are computed before choosing a branch, so a cached chart also gets fresh
            // series.
            List<DataPointSeries> dataPointSeries = ReportUtil.GetRChartSeries(rChart);

            // On the cache path, if no rendered chart has this name, rChart.Chart becomes null and
            // null is returned; no new chart is built.
            if (useCache)
            {
                rChart.Chart = FindChart(rChart.Name);
                if (rChart.Chart != null)
                    rChart.Chart.Update(rChart, dataPointSeries);

                return rChart.Chart;
            }

            // Otherwise a new MyChart replaces whatever rChart.Chart held before.
            rChart.Chart = new MyChart(rChart, dataPointSeries);

            return rChart.Chart;
        }

        public void InsertChart(TextPointer insertPointer)
        {
            try
            {
                // Cleanup and PushReportMemento run before the document changes.
                reportDocument.CleanupParallelDataLists();
                PushReportMemento(null);
                string cName = reportDocument.GetNewChartName();
                RChart rChart = new RChart(cName);
                hoverChart = rChart;
                this._insertPointer = insertPointer;
                this.firstKeyDown = true;

                reportDocument.Charts.Add(hoverChart);

                reportDocument.IsDirty = true;
                // A 200 by 200 placeholder image stands in for the chart in the text.
                Image iChart = new Image();
                BitmapImage src = new BitmapImage();
                src.BeginInit();
                src.UriSource = new Uri("pack://application:,,,/ReportEditor;component/images/piechartimage.png");
                src.EndInit();
                iChart.Source = src;
                iChart.Stretch = Stretch.Uniform;
                iChart.Width = 200;
                iChart.Height = 200;

                string iName = cName;
                // Tag and Name both carry the chart name, which links this image to its RChart and
                // RImage.
                iChart.Tag = iName;
                iChart.Name = iName;
                iChart.MinWidth = 0.1234567;

                // The image goes at the editor's current selection end; insertPointer is only
                // stored, not used here.
                reportDocument.InsertElement(iChart, reportDocument.Editor.Selection.End, reportDocument.Editor.Document, reportDocument.Editor, false);

                RImage rImage = new RImage(iChart);
                rImage.Name = iName;

                reportDocument.Images.Add(rImage);
                this.SubscribeEvents(rImage);
            }
            catch (Exception exp)
            {
                // Errors are logged and swallowed, and any steps done before the failure, such as
                // adding the chart or setting the dirty flag, are not undone.
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, exp);
            }
            return;
        }

        #region RemoveImage
        /// <summary>
        /// Removes the chart container of the image from the document and the image from the report's image list
        /// </summary>
        /// <param name="rImage">Image to be removed</param>
        /// <returns>TextPointer after completion of RemoveImage operation</returns>
        public TextPointer RemoveImage(RImage rImage)
        {
            TextPointer returnCaret;
            returnCaret = null;
            if (rImage == null)
                return returnCaret;
            try
            {
                foreach (Block b in rtbReport.Document.Blocks)
                {
                    Paragraph p = b as Paragraph;
                    if (p == null)
                        continue;
                    // The container lookup does not depend on p, so it repeats for every
                    // paragraph; it is removed only from the paragraph that contains it, and the
                    // loop then stops.
                    InlineUIContainer container = this.FindChartContainer(rImage.Name);

                    if (container == null)
                        continue;

                    if (p.Inlines.Contains(container))
                    {
                        (container.Child as Chart).Series.Clear();
                        p.Inlines.Remove(container);
                        break;
                    }
                }

                // The image is dropped from the list and the selection is reset even when no
                // container was found.
                reportDocument.Images.Remove(rImage);
                _selectedChart = null;
                firstKeyDown = true;
                // The handler receives the document-level property container, with no chart
                // attached.
                if (chartClickHandler2 != null)
                    chartClickHandler2(getPropertyForDoc(), null);
                if (returnCaret != null)
                    rtbReport.CaretPosition = returnCaret;
            }
            catch (Exception)
            {
            }

            return returnCaret;
        }
        #endregion
        private MyChart FindChart(string cName)
        {
            Inline img = null;
            // Only top-level blocks are walked, and non-paragraph blocks are skipped.
            for (Block b = (rtbReport.Document.Blocks.FirstBlock); b != null; b = b.NextBlock)
            {
                if (!(b is Paragraph))
                    continue;

                for (img = ((b as Paragraph).Inlines.FirstInline); img != null; img = img.NextInline)
                {
                    // Each inline is checked in document order, and the first match by name is
                    // returned.
                    MyChart chart = FindChartInBlocks(img, cName);
                    if (chart != null)
                        return chart;
                }
            }
            // Null means that no top-level paragraph holds a chart with this name.
            return null;
        }
    }
}
