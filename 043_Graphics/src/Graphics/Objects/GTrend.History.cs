using System;

namespace Graphics.Objects
{
    public partial class GTrend
    {
        /// <summary>
        /// A history reload of the trend's time window, queued by ScheduleHistoryUpdate when the
        /// trend object asks for history (scroll, zoom, new window).
        /// </summary>
        private sealed class HistoryUpdateRequest
        {
            public GTrend Owner;
            public DateTime StartDate;
            public DateTime EndDate;
            /// <summary>The trend object asked for its pens to be refreshed after the load.</summary>
            public bool IsRefreshPending;

            public void Refresh()
            {
                if (Owner == null || Owner.suiteTrend == null)
                    return;
                Owner.ReloadTrendHistory(StartDate, EndDate, IsRefreshPending);
            }
        }

        /// <summary>
        /// After a history load, adds the values the trend received online since the end of the
        /// loaded history (not yet in the history), on the trend's dispatcher.
        /// </summary>
        private void ProcessPendingHistoryAsync()
        {
            if (suiteTrend == null)
                return;
            DateTime start = suiteTrend.trendObject.LastHistoryEndDate;
            suiteTrend.Dispatcher.BeginInvoke(new Action(() => GetOnlineHistoryValues(start, DateTime.Now)));
        }
    }
}
