/*
 * Helper types for GAlarm live here, and Initialize and ProcessAsync hand off to RunAlarmThread
 * and RunEventThread. DelegateCache pairs static delegate fields with instance methods that return
 * sort keys such as order time, priority and start ticks, or test a path or tag name. The small
 * filter classes each capture one value, usually a VMAlarm, and compare an incoming object's text
 * form with it, mostly without regard to case. AlarmDateSync turns one event into a VMAlarm,
 * checks it against a configured date window and against alarms already held, then adds it through
 * Owner.AddAlarm and inserts it into historyAlarms.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Graphics.Objects.ViewModel;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using Memento;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        /// <summary>
        /// Startup work is left entirely to RunAlarmThread.
        /// </summary>
        private void Initialize()
        {
            RunAlarmThread();
        }

        private async Task ProcessAsync()
        {
            RunEventThread();
        }

        /// <summary>
        /// The static delegate fields start out null, and the shared Instance provides methods
        /// whose signatures match each field.
        /// </summary>
        [Serializable]
        private sealed class DelegateCache
        {
            public static Func<IOrderedAlarmEvent, DateTime> OnlineOrderTimeSelector;
            public static Func<IOrderedAlarmEvent, int> PrioritySelector;
            public static Func<IOrderedAlarmEvent, DateTime> OrderTimeSelector;
            public static Func<AlarmHistItem, long> StartTicksSelector;
            public static Func<Graphics.Objects.Properties.GAlarmPropItem, bool> CommentaryPathPredicate;
            public static readonly DelegateCache Instance = new DelegateCache();
            public static Func<Graphics.Objects.Properties.GAlarmItem, bool> HashTagPredicate;
            public static Func<IOrderedAlarmEvent, DateTime> OrderTimeSelectorAlt;
            public static Func<IOrderedAlarmEvent, int> PrioritySelectorAlt;
            public static Func<IOrderedAlarmEvent, DateTime> OrderTimeSelectorSecond;

            internal DateTime GetOnlineOrderTime(IOrderedAlarmEvent alarm)
            {
                return alarm.OnlineOrderTime;
            }

            internal int GetPriority(IOrderedAlarmEvent alarm)
            {
                return alarm.PriorityInt;
            }

            internal DateTime GetOrderTime(IOrderedAlarmEvent alarm)
            {
                return alarm.OrderTime;
            }

            /// <summary>
            /// Returns the start time as raw ticks, where one tick is 100 ns, so history items can
            /// be ordered by a plain long.
            /// </summary>
            internal long GetStartTicks(AlarmHistItem histItem)
            {
                DateTime time = histItem.StartTimeDate;
                return time.Ticks;
            }

            /// <summary>
            /// Returns the same OrderTime as GetOrderTime, so sorting with it gives the same order.
            /// </summary>
            internal DateTime GetOrderTimeAlt(IOrderedAlarmEvent alarm)
            {
                return alarm.OrderTime;
            }

            internal int GetPriorityAlt(IOrderedAlarmEvent alarm)
            {
                return alarm.PriorityInt;
            }

            internal DateTime GetOrderTimeSecond(IOrderedAlarmEvent alarm)
            {
                return alarm.OrderTime;
            }

            /// <summary>
            /// Upper-casing first lets "commentary" and "Commentary" match as well.
            /// </summary>
            internal bool IsCommentaryPath(Graphics.Objects.Properties.GAlarmPropItem c)
            {
                return c.Path.ToUpper() == "COMMENTARY";
            }

            /// <summary>
            /// A tag such as "#Pump1" matches, while "Pump1" does not.
            /// </summary>
            internal bool HasHashTag(Graphics.Objects.Properties.GAlarmItem item)
            {
                return item.TagName.StartsWith("#");
            }
        }

        /// <summary>
        /// Captures one name so that its match method can serve as a one-argument predicate over
        /// filter items.
        /// </summary>
        private sealed class NameFilterClosure
        {
            public string FilterName;

            internal bool MatchesFilterName(object filterItem)
            {
                if (filterItem != null)
                    return filterItem.ToString().Equals(FilterName, StringComparison.InvariantCultureIgnoreCase);
                return false;
            }
        }

        private sealed class AlarmHolder
        {
            public Graphics.Objects.ViewModel.VMAlarm Alarm;

            internal bool MatchesGroup(object a)
            {
                // Returns false when either the object or the alarm's group is null, and otherwise
                // compares both lower-cased.
                if (a != null && Alarm.Event.GroupString != null)
                    return a.ToString().ToLower() == Alarm.Event.GroupString.ToLower();
                return false;
            }

            internal bool MatchesTag(string tag)
            {
                if (tag == null)
                    return false;
                return tag.ToLower() == Alarm.TagName.ToLower();
            }
        }

        private sealed class PriorityFilterClosure
        {
            public Graphics.Objects.ViewModel.VMAlarm Alarm;

            /// <summary>
            /// Compares text with the decimal form of PriorityInt, so the integer 5 and the string
            /// "5" both match priority 5.
            /// </summary>
            internal bool MatchesPriority(object a)
            {
                if (a != null)
                {
                    string text = a.ToString().ToLower();
                    int num = Alarm.PriorityInt;
                    return text == num.ToString().ToLower();
                }
                return false;
            }
        }

        private sealed class AlarmTypeFilterClosure
        {
            public Graphics.Objects.ViewModel.VMAlarm Alarm;

            internal bool MatchesAlarmType(object a)
            {
                // Matches when the object's text equals the text form of AlarmType, ignoring case.
                if (a != null)
                    return a.ToString().ToLower() == Alarm.AlarmType.ToString().ToLower();
                return false;
            }
        }

        /// <summary>
        /// Stores a sender and its arguments so that forwarding them to HandlePropertyChanged
        /// becomes a parameterless call.
        /// </summary>
        private sealed class PropertyChangedNotifier
        {
            public GAlarm Owner;
            public object Sender;
            public PropertyChangedEventArgs PropertyArgs;

            internal void RaisePropertyChanged()
            {
                Owner.HandlePropertyChanged(Sender, PropertyArgs);
            }
        }

        private sealed class PathFilterClosure
        {
            public string Path;

            /// <summary>
            /// Unlike the other filters this is an exact, case-sensitive comparison.
            /// </summary>
            internal bool MatchesPath(Graphics.Objects.Properties.GAlarmPropItem a)
            {
                return a.Path == Path;
            }
        }

        private sealed class AlarmDateSync
        {
            public Kernel.Alarm.EventItem Event;
            public GAlarm Owner;

            internal void SyncAlarmDates()
            {
                // Any exception in the body is caught and discarded, so a failing event is dropped
                // and never reaches the caller.
                try
                {
                    // The new VMAlarm reports back through Owner.DispatchAlarm and is given the
                    // configured dates.
                    VMAlarm processingAlarm = new VMAlarm(Event, new VMAlarm.AlarmHandler(Owner.DispatchAlarm), Owner.alarmConfiguration.AlarmDates);
                    bool inRange = true;
                    // The date window applies only when the selector is at index 3; otherwise
                    // inRange stays true and every alarm passes.
                    if (Owner.alarmConfiguration.AlarmType.SelectedIndex == 3)
                    {
                        inRange = false;
                        DateTime startDate = Owner.alarmConfiguration.AlarmDates.StartDate.Value;
                        DateTime endDate = Owner.alarmConfiguration.AlarmDates.EndDate.Value;
                        bool startIsNow = Owner.alarmConfiguration.AlarmDates.IndexCBStart == 2;
                        bool endIsNow = Owner.alarmConfiguration.AlarmDates.IndexCBEnd == 2;
                        // Swapping keeps start before end and moves each flag with its date, so
                        // start 12:00 and end 10:00 become the window 10:00 to 12:00.
                        if (startDate > endDate)
                        {
                            DateTime swapDate = endDate;
                            endDate = startDate;
                            startDate = swapDate;
                            bool swapFlag = endIsNow;
                            endIsNow = startIsNow;
                            startIsNow = swapFlag;
                        }
                        // With IndexCBEnd at 2 the end moves five minutes later, so an end of
                        // 10:00 accepts OrderTime up to 10:05; both ends are inclusive.
                        if (endIsNow)
                            endDate += TimeSpan.FromMinutes(5d);
                        if (processingAlarm.OrderTime >= startDate && processingAlarm.OrderTime <= endDate)
                            inRange = true;
                    }
                    // An alarm outside the window is disposed and not added.
                    if (!inRange)
                    {
                        processingAlarm.Dispose();
                        return;
                    }
                    if (Owner.alarmEvents.Contains(processingAlarm))
                        return;
                    // When ContainsItem finds a match, the existing entry stays and the newly
                    // built alarm is disposed.
                    if (ExtensionObservableCollection.ContainsItem(Owner.alarmEvents, processingAlarm))
                    {
                        processingAlarm.Dispose();
                        return;
                    }
                    // The index returned by AddAlarm is reused for historyAlarms, and a negative
                    // value skips that insert.
                    int insertIndex = Owner.AddAlarm(processingAlarm);
                    if (insertIndex >= 0)
                        Owner.historyAlarms.Insert(insertIndex, processingAlarm);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Holds the alarm item and type index to look for, so IsSameAlarm can be used as a search
        /// predicate.
        /// </summary>
        private sealed class AlarmEqualityClosure
        {
            public Graphics.Objects.Properties.GAlarmItem Item;
            public int AlarmTypeIndex;

            internal bool IsSameAlarm(IOrderedAlarmEvent alarm)
            {
                if (alarm is VMAlarm vmAlarm)
                {
                    if (vmAlarm.CompareTo(Item) == 0)
                        return vmAlarm.AlarmTypeIndex == AlarmTypeIndex;      // Instances of VMAlarm can be equal, so search for the one with the right AlarmType
                    return false;
                }
                // Events that are not VMAlarm fall back to their own Equals against the item, and
                // the type index is not checked.
                return alarm.Equals(Item);
            }
        }

        private sealed partial class AlarmBatchState
        {
            /// <summary>
            /// Groups a cancellation token, the owning GAlarm and an event array into one object.
            /// </summary>
            public CancellationToken CancelToken;
            public GAlarm Owner;
            public EventItem[] Events;
        }
    }
}
