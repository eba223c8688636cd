/*
 * Undo/redo step for the low-limit alarm of a numeric tag. Restore resolves the tag by position
 * and dotted path, and snapshots its enabled state, message, priority and limit into an inverse
 * memento before applying its own stored values. The tag model and, when the row exists, the
 * alarm-grid row both receive those values. Restoring the returned memento reverts the change, so
 * undo and redo chain through successive results.
 */
using System;
using System.Linq;
using AlarmsEditor;
using Kernel;
using Kernel.Alarm;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace LowLimitAlarm
{
    /// <summary>
    /// Manage restoring the state of the tag's LoAlarm property
    /// </summary>
    internal class LowLimitAlarmMemento : TagMemento
    {
        // the tag id, the alarm list cell index, the tag name, Is Enable, Message, Priority, Limit
        public LowLimitAlarmMemento(int tagId, int tagIndex, string tagName, bool isEnable, string message, int priority, string limit)
        {
            this.tagId = tagId;
            this.valueIndex = tagIndex;
            this.value = tagName;
            this.isEnabled = isEnable;
            this.message = message;
            this.priority = priority;
            this.limit = limit;
        }

        private int tagId;
        private int valueIndex;
        private object value;
        private bool isEnabled;
        private object message;
        private int priority;
        /// <summary>
        /// Limit is held as the string read from Limit.ValueString; it goes back into the model
        /// unchanged and is cast to string for the grid.
        /// </summary>
        private object limit;

        // Restore the state
        // tags is what is provided and the Undo/Redo functions
        public override IMemento<VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tags)
        {
            var tagWrapper = tags[tagId].Data;
            var tag = tagWrapper.GetTagFromTagObject(tagWrapper.TagObject, this.value.ToString().Split('.').ToList()) as ITagNumeric;

            IMemento<VirtualizingCollection<TagWrapper>> memento;
             // create an undo to revert back to the value which just got replaced
            if (tag.IsLimitAlarmLoEnabled)
            {
                memento = new LowLimitAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], tag.LimitAlarmLo.IsEnabled.ValueBool, tag.LimitAlarmLo.Message.ValueString, tag.LimitAlarmLo.Priority.ValueInt, tag.LimitAlarmLo.Limit.ValueString);
            }
            else
            {
                // A disabled tag is recorded with defaults: empty message, priority 0 and limit
                // "0".
                memento = new LowLimitAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], false, "", 0, "0");
            }
            tagWrapper.Index = tagId;
            // The flag is written before the alarm object is checked, so it changes even when
            // LimitAlarmLo is null.
            tag.IsLimitAlarmLoEnabled = isEnabled;
            if (tag.LimitAlarmLo != null)
            {
                tag.LimitAlarmLo.IsEnabled.Value = isEnabled;

                // Message, priority and limit reach the model only when enabling.
                if (isEnabled)
                {
                    tag.LimitAlarmLo.Message.Value = this.message;
                    tag.LimitAlarmLo.Priority.Value = this.priority;
                    tag.LimitAlarmLo.Limit.Value = this.limit;
                }
            }

            // The row gets the stored limit, message and priority whatever isEnabled is; priority
            // becomes text, e.g. 3 shows as "3".
            if (this.valueIndex >= 0 && tagWrapper.View != null && tagWrapper.View.AlarmView != null && tagWrapper.View.AlarmView.Items.Count > this.valueIndex)
            {
                TagAlarmItem update = tagWrapper.View.AlarmView.Items[this.valueIndex];
                update.LoIsEnabled = isEnabled;
                update.LoLimit = (string)this.limit;
                update.LoMessage = (string)this.message;
                update.LoPriority = this.priority.ToString();
            }
            return memento;
        }
    }
}
