/*
 * Acknowledges the alarms shown in the grid and changes the start and end of the time window the
 * alarm view covers. AckAll can first collect an e-signature covering every listed alarm, then
 * acknowledges each one. The start and end setters take a date, a parseable string, the "now"
 * marker or a tag name. Before storing a new value they unbind any tag that is currently bound
 * (index 1). An accepted change ends in ResetAlarmState, which empties the alarm collection and
 * restarts polling, monitoring or both, depending on the selected alarm type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Graphics.Helpers;
using Graphics.Objects.ViewModel;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Memento;
using WPFHelpers.Controls;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region Public methods

        /// <summary>
        /// Ack all visible alarms
        /// </summary>
        public void AckAll(string commentary)
        {
            // The grid's current items are the set acted on; entries that are not VMAlarm are
            // skipped in both passes below.
            var events = alarmGrid.ItemsSource as IList<IOrderedAlarmEvent>;
            IEnumerator<IOrderedAlarmEvent> enumerator;

            if (ProjectSettingsHandler.AuditEnabled && HasEsign())
            {
                // Cleared first so text from an earlier acknowledgement does not accumulate; two
                // alarms give "T1 - High;T2 - Low;".
                esignConfig.ValueParam = string.Empty;

                enumerator = events.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        var a = enumerator.Current as VMAlarm;
                        if (a != null)
                        {
                            esignConfig.ValueParam += a.TagName + " - " + a.AlarmType + ";";
                        }
                    }
                }
                finally
                {
                    if (enumerator != null) enumerator.Dispose();
                }

                // If the signature window is not confirmed, no alarm is acknowledged.
                if (!EsignHelper.ShowEsignWindow(this, ""))
                    return;

                // A caller-supplied commentary is kept; only null falls back to the commentary
                // entered in the e-sign window.
                if (commentary == null)
                    commentary = EsignHelper.EsignCommentary;
            }

            enumerator = events.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    var a = enumerator.Current as VMAlarm;
                    if (a == null)
                        continue;

                    // A null or empty commentary skips storing it, but the alarm is still
                    // acknowledged.
                    if (!string.IsNullOrEmpty(commentary))
                    {
                        alarmService.SetCommentary(a.TagName, a.Type, commentary);
                    }
                    a.doAck(commentary);
                }
            }
            finally
            {
                if (enumerator != null) enumerator.Dispose();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns true only when a tag is bound. The now marker sets the end to the current time
        /// and returns false, and an unknown tag logs a warning and leaves the configuration
        /// unchanged.
        /// </summary>
        private bool TrySetEndTag(string a)
        {
            if (a.Equals(StringTable.AlamDatesNow))
            {
                alarmConfiguration.AlarmDates.IndexCBEnd = 2;
                SetAbsolutEndDate(DateTime.Now);
                return false;
            }

            if (GetVariableData(a) == null)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, StringTable.AlarmDateError);
                return false;
            }

            // Unbinds the end tag that is currently bound before another name replaces it; the
            // third BindAlarmTag argument is false for the end date and true for the start date.
            if (alarmConfiguration.AlarmDates.IndexCBEnd == 1)
                BindAlarmTag(engine, false, false, 1, alarmConfiguration.AlarmDates.TagNameEndDate);

            alarmConfiguration.AlarmDates.IndexCBEnd = 1;
            alarmConfiguration.AlarmDates.TagNameEndDate = a;
            BindAlarmTag(engine, true, false, 1, alarmConfiguration.AlarmDates.TagNameEndDate);
            ResetAlarmState();
            return true;
        }

        /// <summary>
        /// With alarm type 1 only polling restarts, with 2 only monitoring, and with 3 both.
        /// LastAlarmTime is cleared before monitoring restarts. The collection is created here if
        /// it does not exist yet.
        /// </summary>
        private void ResetAlarmState()
        {
            if (alarmEvents != null)
                ClearOrderedAlarms();
            else
                alarmEvents = new ObservableCollection<IOrderedAlarmEvent>();

            if (alarmConfiguration.AlarmType.SelectedIndex == 1 || alarmConfiguration.AlarmType.SelectedIndex == 3)
                RestartPolling(true);

            if (alarmConfiguration.AlarmType.SelectedIndex == 2 || alarmConfiguration.AlarmType.SelectedIndex == 3)
            {
                LastAlarmTime = null;
                RestartMonitor(true);
            }
        }

        /// <summary>
        /// Reset all alarm events in grid
        /// </summary>
        private void ClearOrderedAlarms()
        {
            // The lock is taken on a local reference, so Enter and Exit use the same object even
            // if the field is reassigned meanwhile. Each disposable event is disposed before the
            // list is cleared.
            ObservableCollection<IOrderedAlarmEvent> localReference = alarmEvents;
            if (alarmEvents != null)
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(localReference, ref lockTaken);

                    for (var i = 0; i < alarmEvents.Count; i++)
                    {
                        var disposable = alarmEvents[i] as IDisposable;
                        disposable?.Dispose();
                    }
                    alarmEvents.Clear();
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(localReference);
                }
            }
        }

        /// <summary>
        /// Mirrors TrySetEndTag for the start date, except that the now marker returns true here.
        /// </summary>
        private bool TrySetStartTag(string a)
        {
            if (a.Equals(StringTable.AlamDatesNow))
            {
                alarmConfiguration.AlarmDates.IndexCBStart = 2;
                SetAbsolutStartDate(DateTime.Now);
                return true;
            }

            if (GetVariableData(a) == null)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, StringTable.AlarmDateError);
                return false;
            }

            if (alarmConfiguration.AlarmDates.IndexCBStart == 1)
                BindAlarmTag(engine, false, true, 1, alarmConfiguration.AlarmDates.TagNameStartDate);

            alarmConfiguration.AlarmDates.IndexCBStart = 1;
            alarmConfiguration.AlarmDates.TagNameStartDate = a;
            BindAlarmTag(engine, true, true, 1, alarmConfiguration.AlarmDates.TagNameStartDate);
            ResetAlarmState();
            return true;
        }
        #endregion

        #region Public API
        /// <summary>
        ///     Set the absolut start time
        /// </summary>
        public void SetAbsolutStartDate(DateTime date)
        {
            // Does nothing unless the dates are absolute; in that case no tag is unbound and the
            // state is not reset.
            if (alarmConfiguration.AlarmDates.IsAbsolut)
            {
                if (alarmConfiguration.AlarmDates.IndexCBStart == 1)
                    BindAlarmTag(engine, false, true, 1, alarmConfiguration.AlarmDates.TagNameStartDate);
                alarmConfiguration.AlarmDates.IndexCBStart = 0;
                alarmConfiguration.AlarmDates.StartDate = date;
                ResetAlarmState();
            }
        }

        /// <summary>
        /// A string that parses as a date is applied directly; any other string is tried as the now
        /// marker or a tag name, and that result is discarded.
        /// </summary>
        public void SetAbsolutStartDate(string date)
        {
            DateTime obj;
            if (!DateTime.TryParse(date, out obj))
            {
                TrySetStartTag(date);
                return;
            }
            SetAbsolutStartDate(obj);
        }

        /// <summary>
        /// Set the absolut end  date
        /// </summary>
        public void SetAbsolutEndDate(DateTime date)
        {
            // Same steps as SetAbsolutStartDate, applied to the end tag, index and date.
            if (alarmConfiguration.AlarmDates.IsAbsolut)
            {
                if (alarmConfiguration.AlarmDates.IndexCBEnd == 1)
                    BindAlarmTag(engine, false, false, 1, alarmConfiguration.AlarmDates.TagNameEndDate);
                alarmConfiguration.AlarmDates.IndexCBEnd = 0;
                alarmConfiguration.AlarmDates.EndDate = date;
                ResetAlarmState();
            }
        }
        #endregion
    }
}
