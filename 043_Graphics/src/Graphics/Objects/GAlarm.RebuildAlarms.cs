/*
 * Adds incoming alarm event items to the shared alarm collection, skipping any the collection
 * already holds. It also provides static comparison helpers and removes a single alarm. The
 * collection is locked for every read and write here. A snapshot is copied under the lock, the new
 * view models are built outside it, and the lock is taken again to add them. Cancellation is
 * checked before, during and after the build.
 */
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using ICSharpCode.AvalonEdit.Document;
using Kernel;
using Kernel.Alarm;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Serialization;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, System.ICloneable, Kernel.Tag.IEventHandler
    {
        private void RebuildAlarms(Kernel.Alarm.EventItem[] items, CancellationToken cancelToken)
        {
            if (cancelToken.IsCancellationRequested) return;

            if (this.alarmEvents == null)
            {
                alarmEvents = new ObservableCollection<IOrderedAlarmEvent>();
            }

            HashSet<IOrderedAlarmEvent> hist;
            var m = alarmEvents;
            lock (m)
            {
                // The membership test runs against this copy, so the lock is not held while view
                // models are built.
                hist = new HashSet<IOrderedAlarmEvent>(alarmEvents);
            }

            List<VMAlarm> l = new List<VMAlarm>(items.Length);

            foreach (var item in items)
            {
                if (cancelToken.IsCancellationRequested) return;

                VMAlarm v = new VMAlarm(item, DispatchAlarm, alarmConfiguration.AlarmDates);
                // A new view model that the snapshot already contains is disposed at once instead
                // of being added.
                if (!hist.Contains(v)) l.Add(v);
                else v.Dispose();
            }

            if (cancelToken.IsCancellationRequested) return;

            if (l.Count > 0)
            {
                m = alarmEvents;
                lock (m)
                {
                    foreach (var i in l)
                    {
                        this.alarmEvents.Add(i);
                    }
                }
                // The refresh runs only when at least one alarm was added.
                RefreshAlarmCollection();
            }
        }

        /// <summary>
        /// This needs the same tag and type and strictly greater ticks: 200 against a reference of
        /// 100 gives true, and equal ticks give false here and in the earlier check.
        /// </summary>
        private static bool IsLaterThanReference(AlarmHistItem reference, AlarmHistItem item)
        {
            return item.TagName == reference.TagName
                && item.Type == reference.Type
                && item.OrderTime.Ticks > reference.OrderTime.Ticks;
        }

        private static bool IsEarlierThanReference(AlarmHistItem reference, AlarmHistItem item)
        {
            return item.TagName == reference.TagName
                && item.Type == reference.Type
                && item.OrderTime.Ticks < reference.OrderTime.Ticks;
        }

        private static bool MatchesText(string textValue, object value)
        {
            if (value == null) return false;
            return value.ToString() == textValue;
        }

        private static bool MatchesTagName(string tagText, GAlarmItem item)
        {
            // Both sides are upper-cased, so tag names match regardless of case.
            return item.TagName.ToUpper().Equals(tagText.ToUpper());
        }

        private void RemoveItem(VMAlarm item)
        {
            try
            {
                var m = alarmEvents;
                lock (m)
                {
                    // This is checked inside the lock, so a disposed control's collection is left
                    // untouched.
                    if (this.disposed) return;

                    this.alarmEvents.Remove(item);
                    item.Dispose();
                }
            }
            catch { }
        }
    }
}
