/*
 * Part of a scatter chart object: it supplies the default size and the "scatter" index key, runs a
 * background polling loop, colors the axes, and tears the object down. Every 200 ms, RunUpdateLoop
 * posts RefreshChart to the stored dispatcher, unless isLoaded shows a refresh is already running.
 * Dispose cancels cancellationSource and clears the dispatcher, after which the loop posts nothing
 * more.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Threading;

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
        private enum DateIndexKind
        {
            Tag = 1,
            Now = 2,
        }

        public GScatterGraph()
        {
        }

        public override System.Windows.Size getDefaultSize()
        {
            return new System.Windows.Size(380, 250);
        }

        public override string getIndex()
        {
            return "scatter";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                // A local copy keeps the null check and Cancel on the same object, even if the
                // field is reassigned in between.
                CancellationTokenSource tokenSource = cancellationSource;
                if (tokenSource != null)
                {
                    tokenSource.Cancel();
                }
                // With dispatcher null, RunUpdateLoop's null check skips posting further
                // refreshes.
                dispatcher = null;
                if (chartSeries != null)
                {
                    for (int i = 0; i < chartSeries.Count; i++)
                    {
                        chartSeries[i] = null;
                    }
                    chartSeries.Clear();
                    chartSeries = null;
                }
                exponentialConverter = null;
            }
            base.Dispose(disposing);
        }

        static GScatterGraph()
        {
            UnixEpoch = new DateTime(1970, 1, 1);
        }

        private void RunUpdateLoop()
        {
            do
            {
                if (!isLoaded)
                {
                    // A local copy is used because Dispose may null the field from another thread.
                    Dispatcher currentDispatcher = dispatcher;
                    if (currentDispatcher != null)
                    {
                        currentDispatcher.BeginInvoke(new System.Action(RefreshChart), Array.Empty<object>());
                    }
                }
                // WaitOne(200) returns true once the token is signaled, so the loop ends there or
                // here; otherwise it repeats every 200 ms.
                if (cancellationSource == null || cancellationToken.IsCancellationRequested)
                {
                    break;
                }
            }
            while (!cancellationToken.WaitHandle.WaitOne(200));
        }

        private void RefreshChart()
        {
            if (_chart == null || !_chart.IsLoaded)
            {
                return;
            }
            try
            {
                isLoaded = true;
                ApplySeriesStyles();
            }
            catch { }
            isLoaded = false;
        }

        private void OnSeriesTaskContinued(Task task)
        {
            updateAxisColor();
        }

        private void OnAxisTaskContinued(Task task)
        {
            updateAxisColor();
        }

        private void ApplyAxisColor()
        {
            if (disposed)
            {
                return;
            }
            // Each axis is cast to Control for its Foreground, and the finally block disposes the
            // enumerator as foreach would.
            IEnumerator<IAxis> enumerator = _chart.ActualAxes.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    ((Control)enumerator.Current).Foreground = Config.AxisColor.SelectedBrush;
                }
            }
            finally
            {
                if (enumerator != null) {
                    enumerator.Dispose();
                }
            }
        }
    }
}
