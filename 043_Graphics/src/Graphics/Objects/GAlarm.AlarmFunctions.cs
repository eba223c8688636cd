using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel.Alarm;
using Kernel.Clients;
using Kernel.Tag;
using ServiceCommonTypes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using WPFHelpers.Converters;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region ..::: PUBLIC FUNCTIONS :::..

        /// <summary>
        /// Get the Commentary for a Tag using its Type and Name 
        /// </summary>
        public string GetCommentary(string tagName, string type)
        {
            if (alarmService != null)
            {
                return alarmService.GetCommentary(tagName, type);
            }
            // Without an alarm service the commentary is an empty string, never null.
            return "";

        }

        #endregion

        #region ..::: PRIVATE FUNCTIONS :::..

        /// <summary>
        /// The function insert a new itemsource in a correct position
        /// </summary>
        /// <param name="e">the alarm event to insert</param>
        private int AddAlarm(VMAlarm e)
        {
            ObservableCollection<IOrderedAlarmEvent> alarms;
            int pos = -1;
            if (e != null)
            {
                // For this alarm type the message tag value is refreshed before insertion, so it
                // is already set when the event appears in the list.
                if(AlarmConfiguration.AlarmType.SelectedIndex == (int)EnumAlarmState.ReturnedUnack)//for alarms of type not returned and not ackwnowledged i update the MessageTagVale
                {//without this the message tag displays the time when the alarm went off, with this the tag displays the time and the date  
                    e.UpdateMessageTagValue(false);
                }
                alarms = this.alarmEvents;
                // An event is kept only if its type passes the type filter and the selected alarm
                // type is 2 or equals the event's own state; otherwise nothing is inserted and -1
                // is returned.
                if (e.Event != null && AlarmConfiguration.TypeFilter.ShowAlarmType((int)e.AlarmStateEnum) && (this.AlarmConfiguration.AlarmType.SelectedIndex == 2 || this.AlarmConfiguration.AlarmType.SelectedIndex == (int)e.AlarmStateEnum))
                {
                    lock (alarms)
                    {
                        // The index is computed inside the lock so no other insert or removal can
                        // shift the list between finding the position and inserting.
                        pos = GetInsertIndex(e);
                        alarms.Insert(pos, e);
                    }
                    return pos;
                }
            }
            return -1;
        }

        /// <summary>
        /// Return the position at which to insert a new itemsource 
        /// on the base of the property Order
        /// </summary>
        private int GetInsertIndex(VMAlarm a)
        {
            int index = 0;
            // Only Order index 1 sorts; any other value inserts at the head, so the newest event
            // shows first.
            if (this.Order.SelectedIndex == 1)
            {
                // The sort runs on a copy that already holds the new event, so its index in the
                // sorted copy is where it belongs in the live list, e.g. three events plus the new
                // one give an index from 0 to 3.
                var list = new List<IOrderedAlarmEvent>(this.alarmEvents);
                list.Add(a);
                var query = new ObservableCollection<IOrderedAlarmEvent>(
                    list
                    .Cast<IOrderedAlarmEvent>()
                    .OrderBy(DelegateCache.Instance.GetPriorityAlt)
                    .ThenByDescending(DelegateCache.Instance.GetOrderTimeSecond));
                index = query.IndexOf(a);
                query.Clear();
            }
            return index;
        }

        /// <summary>
        /// Read the string value for the tag passed as a parameter
        /// </summary>
        /// <param name="a">the tag to read</param>
        /// <returns>a string that rapresent the value of the tag</returns>
        private string GetTagValueText(ITagProperty a)
        {
            // A null tag yields an empty string.
            string val = String.Empty;
            if (a != null)
            {
                val = a.ValueString;

            }
            // Analog values are passed through the exponential converter in the current thread
            // culture, so the text shows a plain decimal instead of exponent notation.
            if (a != null && a.Type == EnumTagType.Float)
            {
                ExponentialToDoubleConverter converter = new ExponentialToDoubleConverter();
                val = converter.Convert(val, typeof(Double), null, Thread.CurrentThread.CurrentCulture).ToString();
            }
            return val;
        }
        /// <summary>
        /// Function that removed a specific alarm type from Items source
        /// </summary>
        /// <param name="alarmIndex">the alarm state</param>
        private void RemoveAlarms(int alarmIndex, String tagFullname)
        {
            ObservableCollection<IOrderedAlarmEvent> unAlarms;
            List<IOrderedAlarmEvent> alarmToRemove;

            if (this.alarmEvents != null)
            {

                alarmToRemove = new List<IOrderedAlarmEvent>();

                // Matches are gathered first and removed afterwards, because removing while
                // enumerating the collection would throw.
                lock (this.alarmEvents)
                foreach (VMAlarm vmAlarm in this.alarmEvents)
                {
                    // Tag names are compared without regard to case; a null name on either side
                    // never matches.
                    if ((vmAlarm.TagName != null && tagFullname != null && vmAlarm.TagName.ToUpper().Equals(tagFullname.ToUpper())) && vmAlarm.AlarmTypeIndex == alarmIndex)
                    {
                        alarmToRemove.Add(vmAlarm);
                    }
                }

                // Removal and disposal happen under the same lock used when inserting.
                lock ((unAlarms = this.alarmEvents))
                {
                    foreach (var item in alarmToRemove)
                    {
                        this.alarmEvents.Remove(item);
                        // Removed events that are disposable are disposed here, so they must not
                        // be used after removal.
                        if (item is IDisposable)
                        {
                            ((IDisposable)item).Dispose();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// handler to update alarm fields in the graphics layer
        /// </summary>
        private void QueryAlarmHistory(DateTime a, DateTime b)
        {
            List<Tuple<GAlarmItem, AlarmFields>> list;
            list = new List<Tuple<GAlarmItem, AlarmFields>>();
            foreach (var item in this.alarmConfiguration.TagConfig.Items)
            {
                // Items whose full name starts with '#' are left out of the history query.
                if (!item.TagFullName.StartsWith('#'))
                {
                    AddAlarmFieldTuples(list, item);
                    // Cancellation is checked after each item, so a stop request ends the loop
                    // before the query runs.
                    ThrowIfStopRequested(cancellationToken2);
                }
            }
            QueryAlarmHistory(list, a, b);
        }
        /// <summary>
        /// Act as a wrapper and create a new List<Tuple<GAlarmItem, AlarmFields>> from a List<GAlarmItem>
        /// </summary>
        private void QueryAlarmItems(List<GAlarmItem> tagList, DateTime a, DateTime b)
        {
            List<Tuple<GAlarmItem, AlarmFields>> alarmFieldToMonitor = new List<Tuple<GAlarmItem, AlarmFields>>();
            foreach (GAlarmItem item in tagList)
            {
                AddAlarmFieldTuples(alarmFieldToMonitor, item);
            }
            QueryAlarmHistory(alarmFieldToMonitor, a, b);
        }
        /// <summary>
        /// Utility function to construct a List with all the fields to read from the dB
        /// </summary>
        /// <param name="list"> the list to extend</param>
        /// <param name="item"> the GAlarmItem to use</param>
        private void AddAlarmFieldTuples(List<Tuple<GAlarmItem, AlarmFields>> list, GAlarmItem item)
        {
            // A null list or null item adds nothing.
            if (list != null && item != null)
            {
                // Each item adds ten tuples, one per field read from the database; two items give
                // twenty entries.
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.ActiveDate));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.ReturnDate));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.AckDate));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.ReclamateDate));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.Operator));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.Text));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.MessageTagValue));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.TagExtraValue1));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.TagExtraValue2));
                list.Add(new Tuple<GAlarmItem, AlarmFields>(item, AlarmFields.TagExtraValue3));
            }
        }
        #endregion
    }
}
