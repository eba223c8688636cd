/*
 * Undo/redo step for the true-state alarm of a Boolean tag. Restore finds the tag in the
 * virtualized list by position and dotted name path, and snapshots the tag's current enabled flag,
 * message and priority into a new memento. It then writes this memento's stored values into the
 * tag and into the matching alarm-grid row. The returned memento is the inverse of the applied
 * one, so restoring each result in turn toggles between two states.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace BooleanTrueAlarm
{
    /// <summary>
    /// Manage restoring the state of the tag's IsBooleanAlarmTrueEnabled property
    /// </summary>
    internal class BooleanTrueAlarmMemento : TagMemento
    {
        // the tag id, the alarm list cell index, the tag name, Is Enable, message, priority
        public BooleanTrueAlarmMemento(int tagId, int tagIndex, string tagName, bool isEnable, string message, int priority)
        {
            // tagId is the position in the tags collection; tagIndex is the row in the alarm view.
            this.tagId = tagId;
            this.valueIndex = tagIndex;
            this.value = tagName;
            this.isEnabled = isEnable;
            this.message = message;
            this.priority = priority;
        }

        private int tagId;
        private int valueIndex;
        private object value;
        private bool isEnabled;
        private object message;
        private int priority;

        // Restore the state
        // tags is what is provided and the Undo/Redo functions
        public override IMemento<VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tags)
        {
            var tagWrapper = tags[tagId].Data;
            var tag = tagWrapper.GetTagFromTagObject(tagWrapper.TagObject, this.value.ToString().Split('.').ToList()) as ITagBool;

            IMemento<VirtualizingCollection<TagWrapper>> memento;
            // create an undo to revert back to the value which just got replaced
            if (tag.BooleanAlarm != null)
            {
                // Only the second '/'-segment of the name is kept, e.g. "Group/Pump.Speed" gives
                // "Pump.Speed", which the next Restore splits on '.' into ["Pump", "Speed"];
                // "A/B/C" would give "B".
                memento = new BooleanTrueAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], tag.BooleanAlarm.IsEnabled.ValueBool, tag.BooleanAlarm.Message.ValueString, tag.BooleanAlarm.Priority.ValueInt);
            }
            else
            {
                // Without an alarm object the inverse records a disabled alarm with empty message
                // and priority 0.
                memento = new BooleanTrueAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], false, "", 0);
            }
            tagWrapper.Index = tagId;
            tag.IsBooleanAlarmTrueEnabled = isEnabled;
            if (tag.BooleanAlarm != null)
            {
                tag.BooleanAlarm.IsEnabled.Value = isEnabled;

                // Disabling changes only IsEnabled, leaving the model's message and priority as
                // they were.
                if (isEnabled)
                {
                    tag.BooleanAlarm.Message.Value = this.message;
                    tag.BooleanAlarm.Priority.Value = this.priority;
                }
            }

            // The grid row is touched only when the index falls inside the view's items.
            if (this.valueIndex >= 0 && tagWrapper.View != null && tagWrapper.View.AlarmView != null && tagWrapper.View.AlarmView.Items.Count > this.valueIndex)
            {
                TagAlarmItem update = tagWrapper.View.AlarmView.Items[this.valueIndex];
                update.TrueIsEnabled = isEnabled;
                update.TrueMessage = (string)this.message;
                update.TruePriority = this.priority.ToString();
            }
            return memento;
        }
    }
}
