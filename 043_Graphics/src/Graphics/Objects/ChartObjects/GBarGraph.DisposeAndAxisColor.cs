/*
 * Handles disposal, guarded chart reloads and axis colouring for the bar chart. Dispose cancels
 * pending work through cancellationSource, drops the dispatcher and series list, then defers to
 * the base class. AcquireReloadMutex runs AddSeriesToChart under a named mutex only when a reload
 * was requested. ApplyAxisForeground paints every axis with the configured axis brush. The two
 * task callbacks both route to updateAxisColor.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows;
using ConfigSuite.AttributeHelper;
using System.Xml.Serialization;
using WPFHelpers;
using WPFHelpers.Converters;

namespace Graphics.Objects.ChartObjects
{
    /// <summary>
    /// Russian: "Класс представляет столбчатую диаграмму."
    /// </summary>
    public partial class GBarGraph : GAbstractGraph
    {
       #region мой код
        public override string getIndex()
        {
            return "bar";
        }

        #region IDisposable Members

        /// <summary>
        /// Russian: "Освобождающий ресурсы указываемых объектов. Поток, маркер образающий поток, Serie для хранения статистики."
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls no-ops; base disposal and setting the
            // flag happen whether disposing is true or false.
            if (!disposed)
            {
                if (disposing)
                {
                    // Free managed resources
                    exponentialConverter = null;
                    // Cancelling signals any work observing this source's token; the source object
                    // itself is kept, not disposed here.
                    if (cancellationSource != null)
                        cancellationSource.Cancel();
                    dispatcher = null;
                    if (seriesList != null)
                    {
                        // Each slot is nulled before Clear, and the list reference is then
                        // dropped, so later code finds seriesList null.
                        for (int i = 0; i < seriesList.Count; i++)
                        {
                            seriesList[i] = null;
                        }
                        seriesList.Clear();
                    }
                    seriesList = null;
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }

        #endregion
        /// <summary>
        /// Russian: "Конструктор –"
        /// </summary>
        public GBarGraph()
        {
        }

        private void ReleaseResources()
        {
            MonitorDispatcherThread();
        }
        /// <summary>
        /// Russian: "Перезагружает диаграмму"
        /// </summary>
        void AcquireReloadMutex()
        {
            // Exits early unless the object is still alive and a reload has been flagged through
            // isReloadStarted.
            if (disposed)
                return;
            if (!isReloadStarted)
                return;

            // it is important to prevent other threads from updating the chart at the same time.
            Mutex fr = null;
            try
            {
                bool mutexFlag = true; // false is mutex already taken
                // The mutex name joins RELOAD_CHART_MUTEX with Name.Text, so charts with the same
                // name share one system mutex. mutexFlag comes back true only when this call
                // created it, and only then are series added.
                fr = new Mutex(true, RELOAD_CHART_MUTEX + Name.Text, out mutexFlag);
                if (mutexFlag)
                    AddSeriesToChart();
            }
            catch (Exception)
            {
            }
            finally
            {
                // Errors from releasing or closing are swallowed. isReloadStarted is reset in
                // every case, so the next reload request can run.
                try
                {
                    if (fr != null)
                    {
                        fr.ReleaseMutex();
                        fr.Close();
                    }
                    fr = null;
                }
                catch (Exception)
                {
                }
                isReloadStarted = false;
            }
        }

        private void OnAxisColorUpdated(Task a)
        {
            updateAxisColor();
        }

        private void OnAxisColorUpdateCompleted(Task a)
        {
            updateAxisColor();
        }
        /// <summary>
        /// Russian: "Обновляет цвет оси графика"
        /// </summary>
        private void ApplyAxisForeground()
        {
            if (disposed)
                return;
            // Every axis in ActualAxes gets the configured brush as its Foreground; the cast
            // treats each axis as a Control.
            foreach (var axis in _chart.ActualAxes)
            {
#pragma warning disable CS8604 // Возможно, аргумент-ссылка, допускающий значение NULL.
                (axis as Control).Foreground = Config.AxisColor.SelectedBrush;
#pragma warning restore CS8604 // Возможно, аргумент-ссылка, допускающий значение NULL.
            }

        }
       #endregion

    }
}
