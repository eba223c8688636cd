/*
 * Undo/redo step for the low-low limit alarm of a numeric tag. Restore looks up the tag by
 * position in the virtualized list and by the dotted path kept in value, then builds an inverse
 * memento from the tag's current low-low state. It writes its own enabled flag, message, priority
 * and limit into the tag and the alarm-grid row, and returns the inverse so a later Restore undoes
 * this one.
 */
using System;
using System.Linq;
using AlarmsEditor;
using Kernel;
using Kernel.Tag;
using Memento;
using TagsEditor.Controls;
using TagsEditor.Controls.TagsList;
using TagsEditor.Mementos;
using WPFHelpers.DataVirtualization;

namespace LowLowLimitAlarm
{
    /// <summary>
    /// Manage restoring the state of the tag's LoLoAlarmEnabled property
    /// </summary>
    internal class LowLowLimitAlarmMemento : TagMemento
    {
        // the tag id, the alarm list cell index, the tag name, Is Enable, message, priority, limit
        public LowLowLimitAlarmMemento(int tagId, int tagIndex, string tagName, bool isEnable, string message, int priority, string limit)
        {
            // tagId indexes the tags collection, while tagIndex is kept as the alarm-view row
            // number.
            this.tagId = tagId;
            this.valueIndex = tagIndex;
            // The name becomes the path for GetTagFromTagObject after splitting on '.', e.g.
            // "Pump.Level" gives ["Pump", "Level"].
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
        private object limit;

        // Restore the state
        // tags is what is provided and the Undo/Redo functions
        public override IMemento<VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tags)
        {
            var tagWrapper = tags[tagId].Data;
            var tag = tagWrapper.GetTagFromTagObject(tagWrapper.TagObject, this.value.ToString().Split('.').ToList()) as ITagNumeric;

            Memento.IMemento<WPFHelpers.DataVirtualization.VirtualizingCollection<TagsEditor.Controls.TagsList.TagWrapper>> memento;
            // create an undo to revert back to the value which just got replaced
            if (tag.IsLimitAlarmLoLoEnabled)
            {
                // The snapshot is keyed on IsLimitAlarmLoLoEnabled, reading LimitAlarmLoLo fields
                // only when that flag is set.
                memento = new LowLowLimitAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], tag.LimitAlarmLoLo.IsEnabled.ValueBool, tag.LimitAlarmLoLo.Message.ValueString, tag.LimitAlarmLoLo.Priority.ValueInt, tag.LimitAlarmLoLo.Limit.ValueString);
            }
            else
            {
                // Defaults for a disabled tag: empty message, priority 0 and limit "0".
                memento = new LowLowLimitAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], false, "", 0, "0");
            }
            // The wrapper's Index is set to the position it was fetched from.
            tagWrapper.Index = tagId;
            tag.IsLimitAlarmLoLoEnabled = isEnabled;
            if (tag.LimitAlarmLoLo != null)
            {
                tag.LimitAlarmLoLo.IsEnabled.Value = isEnabled;

                // Disabling writes only IsEnabled; stored message, priority and limit are applied
                // just when enabling.
                if (isEnabled)
                {
                    tag.LimitAlarmLoLo.Message.Value = this.message;
                    tag.LimitAlarmLoLo.Priority.Value = this.priority;
                    tag.LimitAlarmLoLo.Limit.Value = this.limit;
                }
            }
            // The guard skips the grid when the view, its alarm list or the row is missing, or
            // when the index is negative.
            if (this.valueIndex >= 0 && tagWrapper.View != null && tagWrapper.View.AlarmView != null && tagWrapper.View.AlarmView.Items.Count > this.valueIndex)
            {
                TagAlarmItem update = tagWrapper.View.AlarmView.Items[this.valueIndex];
                update.LoLoIsEnabled = isEnabled;
                update.LoLoLimit = (string)this.limit;
                update.LoLoMessage = (string)this.message;
                update.LoLoPriority = this.priority.ToString();
            }
            return memento;
        }
    }
}
