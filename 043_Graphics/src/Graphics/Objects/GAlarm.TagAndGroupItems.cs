/*
 * Removes tags or whole groups from the alarm's tag configuration and dispatches the alarm events
 * already shown for them, reports the tag of the selected grid row, and rebuilds the event list
 * from history. RemoveGroup turns a group into tag names and passes each to RemoveTag. RemoveTag
 * normalizes the name, then drops the matching configured item and, unless disposed, dispatches
 * the matching events. RefreshItems refills the event list from history through the events filter.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using DynamicExpresso;
using Graphics.Controls;
using Graphics.Objects.ViewModel;
using Kernel.Alarm;
using Kernel.Engine;
using Kernel.Tag;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Runtime.Versioning;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using TagsGroupEditor.Util;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        string NormalizeTagName(string tagName)
        {
            if (tagName.Contains('\\'))
            {
                tagName = tagName.Split('\\')[1];
            }

            if (tagName.Contains('/'))
            {
                tagName = tagName.Split('/')[1];
            }

            if (tagName.StartsWith("@"))
            {
                tagName = tagName.Remove(0, 1);
            }

            return tagName;
        }

        bool TryAddField(Objects.Properties.GAlarmItem item, AlarmFields field, string text)
        {
            // Each field flag is set at most once per item, so DetermineAlarm runs only for a
            // field the item did not yet carry; the return value says whether it did.
            if (item.Fields.HasFlag(field)) return false;

            item.Fields |= field;
            DetermineAlarm(item, text, field.ToString());
            return true;
        }

        public void RemoveTag(string tagName)
        {
            Objects.Properties.GAlarmItem foundItem = null;
            if (tagName == null) return;

            tagName = NormalizeTagName(tagName);

            // The match ignores case through ToUpper, and only the first matching item is handled;
            // it is removed after the loop, since removing inside the foreach would break the
            // enumeration.
            foreach (var alarmItem in alarmConfiguration.TagConfig.Items)
            {
                if (alarmItem.TagName.ToUpper().Equals(tagName.ToUpper()))
                {
                    alarmItem.Subscribe(this, engine, false, HasDescriptionGroup());
                    foundItem = alarmItem;
                    break;
                }
            }

            if (foundItem != null)
            {
                alarmConfiguration.TagConfig.Items.Remove(foundItem);
            }

            // Once disposed, only the configuration is updated and displayed events stay
            // untouched.
            if (isDisposed) return;

            // Matching alarms are gathered first and only then dispatched, both under the lock.
            List<VMAlarm> list = new List<VMAlarm>();
            lock (alarmEvents)
            foreach (VMAlarm alarm in alarmEvents)
            {
                // Events without a tag name are skipped, so the ToUpper call never sees null.
                if (alarm.TagName != null && alarm.TagName.ToUpper() == tagName.ToUpper())
                {
                    list.Add(alarm);
                }
            }

            lock (alarmEvents)
            {
                foreach (VMAlarm item in list)
                {
                    DispatchAlarm(item);
                }
            }
        }



        public void RemoveGroup(string groupName)
        {

            if (string.IsNullOrEmpty(groupName))
            {
                return;
            }

            List<string> list;

            // Group members come from the viewer's tag manager while it runs, otherwise from the
            // group utility.
            if (ViewerTagManager.IsRunning)
            {
                list = ViewerTagManager.GetTagsFromGroup(groupName);
            }
            else
            {
                list = TagsGroupUtil.GetTagsFromGroup(groupName, false);
            }
            foreach (string item in list)
            {
                // Each name goes through RemoveTag, which normalizes it again.
                RemoveTag(item);
            }

        }

        public string GetTagNameSelected()
        {
            string text = "";
            // Returns the empty string when there is no grid or the selected row is not a VMAlarm.
            if (alarmGrid != null && alarmGrid.SelectedItem is VMAlarm vMAlarm)
            {
                return vMAlarm.TagName;
            }

            return text;
        }

        public void RefreshItems()
        {
            // Works only when the alarm type index is 2 and events are not saved to disk.
            if (alarmConfiguration.AlarmType.SelectedIndex != 2 || ProjectSettingsHandler.SaveEventsToDisk)
            {
                return;
            }

            ObservableCollection<IOrderedAlarmEvent> observableCollection;
            observableCollection = alarmEvents;
            lock (observableCollection)
            {
                alarmQueue = new ObservableCollection<IOrderedAlarmEvent>();

                for (int i = 0; i < historyAlarms.Count; i++)
                {
                    VMAlarm vMAlarm = historyAlarms[i] as VMAlarm;

                    if (alarmConfiguration.EventsFilter.AddEvent(vMAlarm.GroupString))
                    {
                        if (!ExtensionObservableCollection.ContainsItem(alarmQueue, vMAlarm))
                        {
                            // Inserting at the front reverses history order: history [a, b, c]
                            // becomes queue [c, b, a].
                            alarmQueue.Insert(0, vMAlarm);
                        }
                        else
                        {
                            // An event already in the queue is disposed instead of being added
                            // twice.
                            vMAlarm.Dispose();
                        }
                    }
                }

                // The displayed list is replaced only when both history and the new queue are
                // non-empty; otherwise the previous events stay.
                if (historyAlarms.Count > 0 && alarmQueue.Count > 0)
                {
                    alarmEvents = alarmQueue;
                }
            }
        }
    }
}
