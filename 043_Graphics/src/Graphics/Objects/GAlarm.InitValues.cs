/*
 * Prepares an alarm graphic object for running and resets it back to its configured state.
 * InitializeCacheFunctions may read the start and end dates from tags, calls RestartMonitor and
 * RestartPolling with true according to the selected alarm type, registers each configured tag
 * item with this alarm and connects the alarm service if none is held. SetObjectInitValues calls
 * the same restarts with false, syncs tag subscriptions with a rebuilt item list, applies the
 * initial events filter once, and copies InitialDates into AlarmDates. It then clears the ordered
 * alarms and disconnects the service.
 */
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Graphics.Objects
{
    /// <summary>
    /// Represents an alarm graphic object.
    /// </summary>
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region Functions

        #region Public Functions

        /// <summary>
        /// Inicialize cached function
        /// </summary>
        public override void InitializeCacheFunctions()
        {
            base.InitializeCacheFunctions();

            //
            // Variables
            LastAlarmTime = null;

            bool datesLoaded = true;
            AlarmTypes alarmType;

            // An index of 1 on either date selector means the date comes from a tag; datesLoaded
            // keeps only the result of the last lookup made, so a failed start read is overwritten
            // by an end read.
            if (alarmConfiguration.AlarmDates.IndexCBStart == 1)
                datesLoaded = TryLoadDateFromTag(true, alarmConfiguration.AlarmDates.TagNameStartDate);
            if (alarmConfiguration.AlarmDates.IndexCBEnd == 1)
                datesLoaded = TryLoadDateFromTag(false, alarmConfiguration.AlarmDates.TagNameEndDate);

            //
            // Update alarm type, depending on setting
            alarmType = (AlarmTypes)alarmConfiguration.AlarmType.SelectedIndex;

            // History polling starts only when the tag dates loaded, while Event monitoring starts
            // regardless of datesLoaded.
            switch (alarmType)
            {
                case AlarmTypes.History:
                    if (datesLoaded)
                        RestartPolling(true);
                    break;
                case AlarmTypes.Event:
                    RestartMonitor(true);
                    break;
                case AlarmTypes.EventAndHistory:
                    RestartMonitor(true);
                    if (datesLoaded)
                        RestartPolling(true);
                    break;
            }

            //
            // Add logging tags to logging engine
            foreach (var item in alarmConfiguration.TagConfig.Items)
                item.UpdateAlarm(this);

            // An AlarmType index of 0 triggers RestartPolling(true) again here, whatever
            // datesLoaded holds.
            if (alarmConfiguration.AlarmType.SelectedIndex == 0)
                RestartPolling(true);

            //
            // Get opened alarm client
            if (alarmService == null)
                ConnectAlarmService();
        }

        /// <summary>
        /// Returns true when the tag exists and is a DateTime or String tag; any other type, or a
        /// missing tag, returns false and leaves the date unchanged.
        /// </summary>
        private bool TryLoadDateFromTag(bool Start, string TagName)
        {
            DateTime dt;
            // "@" is removed from the name before it is formatted as a tag key, but GetTagType
            // below receives the raw name.
            ITagProperty t = ViewerTagManager.GetTagProperty(ServiceCommonTypes.Tags.TagKey.FormatTagName(TagName.Replace("@", "")), 0, true);
            if (t != null)
            {
                string type = ViewerTagManager.GetTagType(TagName);
                if (type == "DateTime")
                {
                    if (Start)
                        alarmConfiguration.AlarmDates.StartDate = t.ValueDateTime;
                    else
                        alarmConfiguration.AlarmDates.EndDate = t.ValueDateTime;
                }
                else
                    if (type == "String")
                {
                    // An unparsable string still counts as loaded: for example "abc" sets the date
                    // to DateTime.Now and the method returns true.
                    if (DateTime.TryParse(t.ValueString, out dt))
                    {
                        if (Start)
                            alarmConfiguration.AlarmDates.StartDate = dt;
                        else
                            alarmConfiguration.AlarmDates.EndDate = dt;
                    }
                    else
                    {
                        if (Start)
                            alarmConfiguration.AlarmDates.StartDate = DateTime.Now;
                        else
                            alarmConfiguration.AlarmDates.EndDate = DateTime.Now;
                    }
                }
                else
                    return false;

                return true;
            }

            return false;
        }
        /// <summary>
        /// Set initial values
        /// </summary>
        public override void SetObjectInitValues()
        {
            // isDisposed stays true until the last step, so it remains set if any call in between
            // throws.
            isDisposed = true;
            base.SetObjectInitValues();

            //
            // Update alarm type, depending on setting
            AlarmTypes alarmType = (AlarmTypes)alarmConfiguration.AlarmType.SelectedIndex;

            switch (alarmType)
            {
                case AlarmTypes.History:
                    RestartPolling(false);
                    break;
                case AlarmTypes.Event:
                    RestartMonitor(false);
                    break;
                case AlarmTypes.EventAndHistory:
                    RestartMonitor(false);
                    RestartPolling(false);
                    break;
            }

            // Except with GAlarmComparer yields two set differences: with configured tags {A,B}
            // and built {B,C}, A is removed and C is added. Each ToList is finished before its
            // loop runs.
            IList<GAlarmItem> alarmItems = BuildAlarmItems(true);

            if (GAlarmComparer == null)
                GAlarmComparer = new GAlarmItemComparer();

            //
            // Unsubscribe alarms
            foreach (var item in alarmConfiguration.TagConfig.Items.Except(alarmItems, GAlarmComparer).ToList<GAlarmItem>())
                RemoveTag(item.TagName);

            //
            // Subscribe new alarms
            foreach (var item in alarmItems.Except(alarmConfiguration.TagConfig.Items, GAlarmComparer).ToList<GAlarmItem>())
                AddTag(item.TagName, false);

            //
            // Compute initial filter
            if (EventsFilterEnabled)
            {
                // The initial filter is applied only once, because the flag is cleared right
                // after.
                Filter(AlarmConfiguration.EventsFilter.InitialEventsFilter, false);
                EventsFilterEnabled = false;
            }

            //
            // Allow updating row identifier
            if (selectedGridIndex != null)
            {
                // The row identifier is reset to its initial value only when it is not bound to a
                // tag expression.
                if (selectedGridIndex.LogicalExpr == null || !selectedGridIndex.LogicalExpr.HasTagExpression)
                {
                    selectedGridIndex.Expression = selectedGridIndex.InitialValue;
                }
            }

            alarmConfiguration.AlarmDates.IsAbsolut = alarmConfiguration.InitialDates.IsAbsolut;
            alarmConfiguration.AlarmDates.DateRelative = alarmConfiguration.InitialDates.DateRelative;
            // InitialDates.StartDate and EndDate must have values here, since Value on an empty
            // nullable throws InvalidOperationException.
            alarmConfiguration.AlarmDates.StartDate = alarmConfiguration.InitialDates.StartDate.Value;
            alarmConfiguration.AlarmDates.EndDate = alarmConfiguration.InitialDates.EndDate.Value;
            alarmConfiguration.AlarmDates.IsForward = alarmConfiguration.InitialDates.IsForward;
            alarmConfiguration.AlarmDates.IsBackward = alarmConfiguration.InitialDates.IsBackward;
            alarmConfiguration.AlarmDates.TagNameStartDate = alarmConfiguration.InitialDates.TagNameStartDate;
            alarmConfiguration.AlarmDates.TagNameEndDate = alarmConfiguration.InitialDates.TagNameEndDate;
            alarmConfiguration.AlarmDates.IndexCBStart = alarmConfiguration.InitialDates.IndexCBStart;
            alarmConfiguration.AlarmDates.IndexCBEnd = alarmConfiguration.InitialDates.IndexCBEnd;

            // The cached alarms are cleared and the service connection dropped, so the next
            // InitializeCacheFunctions reconnects through ConnectAlarmService.
            ClearOrderedAlarms();
            DisconnectAlarmService();

            isDisposed = false;
        }

        #endregion

        #endregion
    }
}
