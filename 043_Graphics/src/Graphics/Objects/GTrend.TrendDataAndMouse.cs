/*
 * Fills and clears the pens of the trend chart from history and online sources, and filters mouse
 * input to the chart. Each method that changes pen data first takes a Monitor lock on the Penas
 * collection, so reload, clear and online fetch never interleave their pen updates.
 * ReloadTrendHistory gathers the tags, then FetchAndAddHistory queries the history client and
 * hands each pen its own rows. ScheduleHistoryUpdate queues a refresh at background priority. The
 * mouse handlers swallow events while the object is not subscribed.
 */
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel;
using Kernel.AppClient;
using Kernel.History;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.DataSources.OneDimensional;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        #region Update trend data
        void ReloadTrendHistory(DateTime ts, DateTime te, bool clear)
        {
            var penas = this.suiteTrend.trendObject.Penas;
            // Passing lockEntered by ref lets the finally block release the lock only when Enter
            // actually acquired it.
            bool lockEntered = false;
            try
            {
                System.Threading.Monitor.Enter(penas, ref lockEntered);

                try
                {

                    var tags = new List<string>();
                    foreach (Pena pen in this.suiteTrend.trendObject.Penas)
                    {
                        // Tags starting with "#" are left out of the history query, but their pens
                        // still receive an empty array in FetchAndAddHistory.
                        if (!pen.Tag.StartsWith("#"))
                            tags.Add(pen.Tag);
                    }

                    FetchAndAddHistory(tags, ts, te, suiteTrend.trendObject.Interval);

                    // This runs only when the fetch did not throw; an exception skips it and the
                    // needUpdatePens flag, so the previous end date stays in place.
                    this.suiteTrend.trendObject.LastHistoryEndDate = te;

                    if (clear)
                        this.suiteTrend.trendObject.needUpdatePens = true;
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                if (lockEntered)
                    System.Threading.Monitor.Exit(penas);
            }
        }

        void FetchAndAddHistory(List<string> tags, DateTime ts, DateTime te, long interval)
        {
            HistoryItem[] buffer = HistoryClientHelper.getTagsHistory(tags, ts, te, interval);
            // The client is closed right after the query, before the rows are handed to the pens.
            HistoryClientHelper.Close();
            if (buffer != null)
            {
                foreach (Pena v in this.suiteTrend.trendObject.Penas)
                {
                    // Rows are matched by exact tag name, so with three pens the whole buffer is
                    // scanned three times.
                    var data = buffer.Where(q => q.TagName == v.Tag).ToArray();
                    v.AddHistory(data, interval, this.suiteTrend.trendObject.Dispatcher);
                }
            }

            // Pending history is processed only when a label is set.
            if (!string.IsNullOrEmpty(label))
            {
                ProcessPendingHistoryAsync();
            }
        }

        /// <summary>
        /// Clear all data in the penas display in the trend control.
        /// </summary>
        void ClearPenaData()
        {
            var penas = suiteTrend.trendObject.Penas;
            bool lockEntered = false;
            try
            {
                System.Threading.Monitor.Enter(penas, ref lockEntered);
                foreach (Pena p in suiteTrend.trendObject.Penas)
                {
                    // Clearing each pen's point collection empties what the chart draws for it,
                    // while the pens themselves stay in place.
                    p.Source.Collection.Clear();
                }
            }
            finally
            {
                if (lockEntered)
                    System.Threading.Monitor.Exit(penas);
            }
        }
        #endregion
        public void GetOnlineHistoryValues(DateTime start, DateTime end)
        {
            var penas = suiteTrend.trendObject.Penas;
            bool lockEntered = false;
            try
            {
                System.Threading.Monitor.Enter(penas, ref lockEntered);
                foreach (Pena p in suiteTrend.trendObject.Penas)
                {
                    var data = suiteTrend.GetTagOnlineValues(p.Tag, start, end);
                    // Each pen gets its online values for the same start and end, spaced by the
                    // trend's interval.
                    p.SetPoints(data, this.suiteTrend.trendObject.Interval, suiteTrend.trendObject.Dispatcher);
                }
            }
            finally
            {
                if (lockEntered)
                    System.Threading.Monitor.Exit(penas);
            }
        }
        void ScheduleHistoryUpdate(DateTime ds, DateTime de)
        {
            var request = new HistoryUpdateRequest();
            request.Owner = this;
            request.StartDate = ds;
            request.EndDate = de;
            // Equal start and end dates mean an empty range, so no refresh is queued.
            if (request.StartDate != request.EndDate)
            {
                request.IsRefreshPending = this.suiteTrend.trendObject.CanUpdateHistory;
                // Background priority on the calling thread's dispatcher lets input and rendering
                // run before the refresh.
                System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(request.Refresh));
            }
        }
        #region Window size

        /// <summary>
        /// Handle the size changed event of the control.
        /// </summary>
        void OnTrendSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the first size change before subscription does any work, because setting
            // isLoaded turns every later call into a no-op.
            if (!this.IsSubscribed && !this.isLoaded)
            {
                if (!ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    this.UpdatePreview();
                }

                this.isLoaded = true;
            }
        }
        #endregion

        #region Mouse events
        void OnTrendMouseButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Swallowing the press keeps the chart from reacting while the object is not
            // subscribed.
            if (!this.IsSubscribed) { e.Handled = true; return; }
        }
        void OnTrendMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Unlike the button handler, this does not return, so the checks below still run.
            if (!this.IsSubscribed) { e.Handled = true; }

            if (suiteTrend != null)
            {
                // Wheel events within two seconds of the last mouse action are swallowed. With a
                // last action at 10:00:00, a wheel at 10:00:01.5 is dropped and one at 10:00:02.1
                // passes.
                if (lastMouseActionTime.AddSeconds(2) > DateTime.Now)
                {
                    e.Handled = true;
                    return;
                }

                if (!suiteTrend.trendObject.CanHandleMouseAction)
                {
                    e.Handled = true;
                    return;
                }
            }
        }
        #endregion
    }
}
