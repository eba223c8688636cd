/*
 * Keeps the viewer's alarm list in step with one alarm update. If a matching entry is already
 * listed, its tag value and properties are refreshed, and it is then removed or re-added depending
 * on the State and LastState properties read from the item. If no entry is listed, a new VMAlarm
 * is built and added unless the state rules skip it. Removal and re-adding run while holding the
 * Monitor lock on the alarmEvents collection.
 */
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace Graphics.Objects
{
    /// <summary>
    /// GAlarm - Alarm Graphic Object
    /// </summary>
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Updates the alarm viewer with alarm data.
        /// </summary>
        /// <param name="infoAlarm">The information alarm.</param>
        /// <param name="alarmType">Type of the alarm.</param>
        /// <param name="eFields">The alarm fields.</param>
        /// <param name="openGraphic">if set to <c>true</c> [open graphic].</param>
        public void updateAlarm(GAlarmItem infoAlarm, int alarmType, AlarmFields eFields, bool openGraphic = false)
        {
            // A non-null result means the alarm is already shown, so only its existing entry is
            // updated and the method returns early.
            IOrderedAlarmEvent alarm = FindAlarmEvent(infoAlarm, alarmType);

            var alarmState = infoAlarm.GetAlarmProperty(alarmType, "State");
            var alarmLastState = infoAlarm.GetAlarmProperty(alarmType, "LastState");

            if (alarm != null)
            {
                VMAlarm alarmItem = alarm as VMAlarm;
                if (alarmItem != null)
                {
                    if (HasTagValueType())
                    {
                        // The tag property key is the alarm's tag name followed by ";0".
                        ITagProperty valueAlarm = ViewerTagManager.GetTagProperty(alarmItem.TagName + ";" + 0, false);
                        if (valueAlarm != null)
                            alarmItem.TagValue = GetTagValueText(valueAlarm);
                    }
                    alarmItem.updateProperties("");
                }

                // Because && binds tighter than ||, the state-4 test only pairs with the
                // parenthesised group. For example, State 4 with LastState 1 and type 256 keeps
                // the entry, while State 4 with LastState 1 and type 512 removes it.
                bool removeAlarm = !AlarmConfiguration.TypeFilter.ShowAlarmType(alarmState.ValueInt)
                    || alarmState.ValueInt == 0
                    || alarmState.ValueInt == 4 && (alarmLastState.ValueInt == 2 || alarmLastState.ValueInt == 3 || alarmType == 512);

                // Enter and Exit both use this local reference, so Exit is called on the same
                // object that Enter locked.
                ObservableCollection<IOrderedAlarmEvent> events = alarmEvents;
                if (removeAlarm)
                {
                    bool state = false;
                    try
                    {
                        // The ref flag is set only once the lock is actually taken, so the finally
                        // block releases only a lock that is held.
                        Monitor.Enter(events, ref state);
                        alarmEvents.Remove(alarmItem);
                    }
                    finally
                    {
                        if (state) Monitor.Exit(events);
                    }

                    // This runs after the lock has been released.
                    alarmItem.UpdateMessageTagValue(true);
                }
                else if (alarmState.ValueInt == 1)
                {
                    bool state = false;
                    try
                    {
                        Monitor.Enter(events, ref state);
                        // In state 1, an entry that is still listed is taken out and passed back
                        // to AddAlarm, which places it again. If it is already gone, nothing is
                        // added.
                        if (alarmEvents.Contains(alarmItem))
                        {
                            alarmEvents.Remove(alarmItem);
                            AddAlarm(alarmItem);
                        }
                    }
                    finally
                    {
                        if (state) Monitor.Exit(events);
                    }
                }

                return;
            }

            // With no existing entry, state 0 or state 4 following state 2 or 3 adds nothing.
            // Unlike the removal test, type 512 plays no part here.
            bool alreadyReturned = alarmState.ValueInt == 4 &&
                (alarmLastState.ValueInt == 2 || alarmLastState.ValueInt == 3);

            if (alarmState.ValueInt == 0 || alreadyReturned)
                return;

            VMAlarm currentAlarm = new VMAlarm(infoAlarm, alarmType, null, alarmConfiguration.AlarmDates);

            // With index 0, a second VMAlarm is built from the same data. It is added unless
            // ContainsItem finds an equal entry, in which case it is disposed. When openGraphic is
            // set, state 4 adds nothing.
            if (alarmConfiguration.AlarmType.SelectedIndex == 0)
            {
                VMAlarm lastAlarm = new VMAlarm(infoAlarm, alarmType, null, alarmConfiguration.AlarmDates);

                if (openGraphic && (int)lastAlarm.AlarmStateEnum == 4)
                    return;

                if (alarmEvents.ContainsItem(lastAlarm))
                {
                    lastAlarm.Dispose();
                }
                else
                {
                    if (HasTagValueType())
                    {
                        ITagProperty valueAlarm = ViewerTagManager.GetTagProperty(lastAlarm.TagName + ";" + 0, false);
                        if (valueAlarm != null)
                            lastAlarm.TagValue = GetTagValueText(valueAlarm);
                    }

                    AddAlarm(lastAlarm);
                }
            }
            else
            {
                // Otherwise the current alarm's fields are copied into an AlarmHistItem, which is
                // then wrapped in a VMAlarm bound to DispatchAlarm.
                Kernel.Alarm.AlarmHistItem astHist = new Kernel.Alarm.AlarmHistItem();
                astHist.PriorityInt = currentAlarm.PriorityInt;
                astHist.MessageString = currentAlarm.MessageString;
                astHist.GroupString = currentAlarm.GroupString;
                System.Nullable<System.DateTime> r = currentAlarm.StartTimeDate;
                // StartTimeDate must have a value here, because Nullable.Value throws
                // InvalidOperationException when it is null.
                astHist.StartTimeDate = r.Value;
                astHist.ReturnTimeDate = currentAlarm.ReturnTimeDate;
                astHist.AckTimeDate = currentAlarm.AckTimeDate;
                astHist.AlarmStateEnum = currentAlarm.AlarmStateEnum;
                astHist.LastAlarmStateEnum = currentAlarm.LastAlarmStateEnum;
                astHist.TagName = currentAlarm.TagName;
                astHist.TagDescription = currentAlarm.TagDescription;
                astHist.TagValue = currentAlarm.TagValue;
                astHist.Type = currentAlarm.Type;
                astHist.AlarmType = currentAlarm.AlarmType;

                VMAlarm ackAlarm = new VMAlarm(astHist, DispatchAlarm, alarmConfiguration.AlarmDates);

                // Duplicates are disposed rather than added, so the list never holds two equal
                // entries from this path.
                if (!alarmEvents.ContainsItem(ackAlarm))
                    AddAlarm(ackAlarm);
                else
                    ackAlarm.Dispose();
            }

            // currentAlarm itself is never added to the list, so it is disposed here after either
            // branch.
            currentAlarm.Dispose();
        }
    }
}
