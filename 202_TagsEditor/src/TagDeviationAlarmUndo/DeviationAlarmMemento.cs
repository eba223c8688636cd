/*
 * Undo and redo step for a numeric tag's deviation alarm. Restore finds the tag inside the wrapper
 * at the stored row, saves the tag's present alarm settings in a new memento, and writes the
 * stored settings onto the tag and onto the matching row of the view's alarm list. It then returns
 * the new memento, so restoring that one reverses this step.
 */
using System;
using System.Linq;
using Kernel.Tag;
using Kernel.Alarm;
using TagsEditor.Mementos;
using TagsEditor.Controls;
using WPFHelpers.DataVirtualization;
using TagsEditor.Controls.TagsList;

namespace TagDeviationAlarmUndo
{
    class DeviationAlarmMemento : TagMemento
    {
        /// <summary>
        /// Row of the wrapper in the collection. alarmItemIndex is the row in the view's alarm
        /// list, and a negative value leaves that list untouched.
        /// </summary>
        private int index;
        private int alarmItemIndex;
        private object tagPath;
        private bool isDeviationAlarmEnabled;
        /// <summary>
        /// Restore writes these values to the tag only when isDeviationAlarmEnabled is true, but
        /// writes them to a matching alarm row in either case.
        /// </summary>
        private object currentDeviationMessage;
        private int currentDeviationPriority;
        private int currentDeviationTimeToLevelUp;
        private double currentDeviationVariance;

        public DeviationAlarmMemento(int i, int itemIndex, string path, bool bValue, string message, int priority, int time, double variance)
        {
            tagPath = "";
            index = i;
            alarmItemIndex = itemIndex;
            tagPath = path;
            isDeviationAlarmEnabled = bValue;
            currentDeviationMessage = message;
            currentDeviationPriority = priority;
            currentDeviationTimeToLevelUp = time;
            currentDeviationVariance = variance;
        }

        public override Memento.IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tagWrapperCollection)
        {
            TagWrapper container = tagWrapperCollection[index].Data;
            // The dotted path is split into segments to reach the nested tag, e.g. "a.b" gives the
            // list a, b.
            ITagNumeric tag = container.GetTagFromTagObject(container.TagObject, ((string)tagPath).Split('.').ToList()) as ITagNumeric;

            Memento.IMemento<VirtualizingCollection<TagWrapper>> memento;
            if (true == tag.IsDeviationAlarmEnabled)
            {
                // The new memento's path is the second '/'-separated part of the tag name, e.g.
                // "x/y/z" gives "y".
                memento = new DeviationAlarmMemento(index, alarmItemIndex, tag.Name.ValueString.Split('/')[1], tag.DeviationAlarm.IsEnabled.ValueBool, tag.DeviationAlarm.Message.ValueString, tag.DeviationAlarm.Priority.ValueInt, tag.DeviationAlarm.TimeToLevelUp.ValueInt, Convert.ToDouble(tag.DeviationAlarm.Variance.Value));
            }
            else
            {
                // With the alarm off the current values are not read. These defaults mean that
                // restoring this memento turns the alarm off and leaves the tag's alarm values as
                // they are.
                memento = new DeviationAlarmMemento(index, alarmItemIndex, tag.Name.ValueString.Split('/')[1], false, "", 0, 0, 0);
            }

            container.Index = index;

            tag.IsDeviationAlarmEnabled = isDeviationAlarmEnabled;

            if (tag.DeviationAlarm != null)
            {
                tag.DeviationAlarm.IsEnabled.Value = isDeviationAlarmEnabled;

                if (isDeviationAlarmEnabled)
                {
                    tag.DeviationAlarm.Message.Value = currentDeviationMessage;
                    tag.DeviationAlarm.Priority.Value = currentDeviationPriority;
                    tag.DeviationAlarm.TimeToLevelUp.Value = currentDeviationTimeToLevelUp;
                    tag.DeviationAlarm.Variance.Value = currentDeviationVariance;
                }
            }

            // The row is updated only when the view and its alarm list exist and alarmItemIndex
            // falls inside the list. The numbers are stored there as text.
            if (alarmItemIndex >= 0 && container.View != null && container.View.AlarmView != null && container.View.AlarmView.Items.Count > alarmItemIndex)
            {
                TagAlarmItem tagAlarmItem = container.View.AlarmView.Items[alarmItemIndex];
                tagAlarmItem.DeviationIsEnabled = isDeviationAlarmEnabled;
                tagAlarmItem.Variance = currentDeviationVariance.ToString();
                tagAlarmItem.TimeToLevelUp = currentDeviationTimeToLevelUp.ToString();
                tagAlarmItem.DeviationMessage = (string)currentDeviationMessage;
                tagAlarmItem.DeviationPriority = currentDeviationPriority.ToString();
            }

            return memento;
        }
    }
}
