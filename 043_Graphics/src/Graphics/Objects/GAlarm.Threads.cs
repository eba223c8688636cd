/*
 * Loads alarm history and events from the alarm service on background threads and hands the
 * results to the UI dispatcher. The alarm path runs RunAlarmThread, then TryAdvanceWindow for the
 * configured date window, then the two-argument QueryAlarmHistory, then a queued
 * RefreshAlarmCollection. The event path runs RunEventThread, which picks its window from
 * LastAlarmTime, the configured window or the oldest stored event, then LoadEvents. Both paths
 * share alarmConfiguration, the lazily connected alarmService and _timeout_cts. A cancellation of
 * cancellationToken2 or eventToken ends a run between steps and clears _timeout_cts.
 */
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {

        #region Threads

        /// <summary>
        /// Thread for the alarms.
        /// </summary>
        private void RunAlarmThread()
        {
            DateTime? startDate = null;
            DateTime? endDate = null;
            try
            {
                ThrowIfStopRequested(cancellationToken2);

                startDate = null;
                endDate = null;

                // With no usable window, the run ends here: nothing is queried and no refresh is
                // dispatched.
                if (!TryAdvanceWindow(ref startDate, ref endDate))
                {
                    return;
                }

                ThrowIfStopRequested(cancellationToken2);

                //Load
                this.QueryAlarmHistory(startDate.Value, endDate.Value);

                //Dispatch
                lock (this.Component.Dispatcher)
                {
                    // BeginInvoke queues the refresh on the UI thread and returns without waiting
                    // for it.
                    this.Component.Dispatcher.BeginInvoke(new ThreadStart(this.RefreshAlarmCollection));
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation counts as a normal stop: it is not logged, and the timeout source
                // is dropped.
                _timeout_cts = null;
            }
            catch (Exception ex)
            {
                // Interrupt and abort mean the thread is being stopped, so only other exceptions
                // are logged as errors.
                if (!(ex is ThreadInterruptedException || (ex is ThreadAbortException)))
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, "GAlarm.threadAlarm", ex);
                }
            }
        }

        /// <summary>
        /// Reads the configured start and end dates and checks that they form a valid interval.
        /// </summary>
        /// <param name="a">Start date.</param>
        /// <param name="b">End data.</param>
        private bool TryAdvanceWindow(ref DateTime? a, ref DateTime? b)
        {
            // A missing start date means no window, so the method returns false before the end
            // date is even read.
            a = alarmConfiguration.AlarmDates.StartDate;

            if (!a.HasValue)
            {
                return false;
            }

            b = alarmConfiguration.AlarmDates.EndDate;

            if (!b.HasValue)
            {
                // A missing end date becomes the current time, and the method returns true without
                // comparing it to the start.
                b = DateTime.Now;
                return true;
            }

            //Non ci sono eventi nell'intervallo di tempo selezionato e nemmeno ultimo evento
            if (b.Value == a.Value)
            {
                // An empty interval counts as no window.
                return false;
            }

            if (b.Value < a.Value)
            {
                // Reversed bounds are swapped: a start of 10:00 and an end of 08:00 become 08:00
                // to 10:00.
                DateTime swap = a.Value;
                a = b.Value;
                b = swap;
            }

            // An end in the future is clamped to now, so 08:00 to tomorrow becomes 08:00 to the
            // current time.
            if (b.Value > DateTime.Now)
            {
                b = DateTime.Now;
            }

            return true;
        }

        /// <summary>
        /// Thread for the events.
        /// </summary>
        private void RunEventThread()
        {
            DateTime startDate;
            DateTime endDate;
            try
            {
                ThrowIfStopRequested(eventToken);

                // After the first successful load, each run reads only from the last end time up
                // to now.
                if (LastAlarmTime.HasValue)
                {
                    startDate = LastAlarmTime.Value;
                    endDate = DateTime.Now;
                }
                else
                {
                    DateTime? windowStart = null;
                    DateTime? windowEnd = null;

                    if (TryAdvanceWindow(ref windowStart, ref windowEnd))
                    {
                        startDate = windowStart.Value;
                        endDate = windowEnd.Value;
                    }
                    else
                    {
                        // Without a configured window, the first load reaches back to the oldest
                        // event the service reports.
                        startDate = alarmService.getOldestEvent();
                        endDate = DateTime.Now;
                    }
                }

                ThrowIfStopRequested(eventToken);
                this.LoadEvents(startDate, endDate);

                ThrowIfStopRequested(eventToken);
                // LastAlarmTime advances only after a load that was not cancelled, so a cancelled
                // run reloads the same range next time.
                LastAlarmTime = endDate;

                // Unlike the alarm path, Invoke blocks this thread until the UI refresh has run.
                this.Component.Dispatcher.Invoke(new ThreadStart(this.RefreshAlarmCollection));
            }
            catch (OperationCanceledException)
            {
                _timeout_cts = null;
            }
            catch (Exception ex)
            {
                if (!(ex is ThreadInterruptedException || (ex is ThreadAbortException)))
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, "GAlarm.threadEvent", ex);
                }
            }
        }

        /// <summary>
        /// Raises OperationCanceledException when the token is cancelled, and the callers' catch
        /// blocks handle it.
        /// </summary>
        private void ThrowIfStopRequested(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                token.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Converts each item to a tag name and field pair, and queries the service only when the
        /// selected alarm type includes history.
        /// </summary>
        private void QueryAlarmHistory(System.Collections.Generic.List<Tuple<GAlarmItem, AlarmFields>> items, DateTime startDate, DateTime endDate)
        {
            AlarmHistItem[]? alarmHist = null;
            DateTime rangeStart = startDate;
            DateTime rangeEnd = endDate;

            System.Collections.Generic.List<Tuple<string, AlarmFields>> alarms = new System.Collections.Generic.List<Tuple<string, AlarmFields>>();

            foreach (Tuple<GAlarmItem, AlarmFields> tpl in items)
            {
                alarms.Add(new Tuple<string, AlarmFields>(tpl.Item1.TagName, tpl.Item2));
            }

            ThrowIfStopRequested(cancellationToken2);
            // The selected index of the alarm type control is read directly as an AlarmTypes
            // value.
            switch ((AlarmTypes)alarmConfiguration.AlarmType.SelectedIndex)
            {
                case AlarmTypes.History:
                case AlarmTypes.EventAndHistory:

                    if (alarmService == null)
                    {
                        // The service is connected on first use, so a run can start before any
                        // connection exists.
                        ConnectAlarmService();
                    }

                    // This object's hash code is passed along with the tag list and range.
                    alarmHist = alarmService.getAlarmHistory(alarms, rangeStart, rangeEnd, this.GetHashCode(), null);

                    //Raggruppare gli eventi duplicati (se richiesto dall'utente)
                    if (alarmHist != null && AlarmConfiguration.GroupHistAlarms.Value)
                    {
                        // Duplicate entries are merged only when the GroupHistAlarms option is
                        // set.
                        alarmHist = MergeAlarmHistory(alarmHist.ToList()).ToArray();
                    }

                    break;

                default:
                    // Other alarm types return without any dispatch.
                    return;
            }

            ThrowIfStopRequested(cancellationToken2);
            // A null or empty result dispatches nothing.
            if (alarmHist != null && alarmHist.Length != 0)
            {
                try
                {
                    // The earliest activation time ends the next range; a failure here is logged as a
                    // warning and does not stop the dispatch below.
                    rangeEnd = new DateTime(alarmHist.Min(ev => ev.StartTimeDate.Ticks));
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, "queryService -- ", ex);
                }

                foreach (Tuple<GAlarmItem, AlarmFields> tpl in items)
                {
                    // For a renamed item, its OriginalName is written onto every returned entry;
                    // if several items are renamed, the last one's name remains on all of them.
                    if (!tpl.Item1.OriginalName.Equals(tpl.Item1.TagName))
                    {
                        foreach (var item in alarmHist)
                        {
                            item.OriginalName = tpl.Item1.OriginalName;
                        }
                    }
                }

                //Dispatch
                this.Component.Dispatcher.Invoke(
                    new Callbacks.HistoryDelegate(this.RebuildAlarmList), new object[] { alarmHist });
            }

            ThrowIfStopRequested(cancellationToken2);
            return;
        }

        /// <summary>
        /// Loads events only when the selected alarm type includes events, and passes non-empty
        /// results on to ProcessEventsAsync.
        /// </summary>
        private void LoadEvents(DateTime startDate, DateTime endDate)
        {
            EventItem[]? events = null;

            ThrowIfStopRequested(eventToken);

            switch ((AlarmTypes)alarmConfiguration.AlarmType.SelectedIndex)
            {
                case AlarmTypes.Event:
                case AlarmTypes.EventAndHistory:

                    if (alarmService == null)
                    {
                        ConnectAlarmService();
                    }

                    events = alarmService.getEvents(startDate, endDate, null);

                    ThrowIfStopRequested(eventToken);
                    if (events != null && events.Length != 0)
                    {
                        // The event token is passed on, so cancellation can also reach the
                        // processing step.
                        ProcessEventsAsync(events, eventToken);
                    }

                    ThrowIfStopRequested(eventToken);
                    return;

                default:
                    return;
            }
        }

        #endregion

    }
}
