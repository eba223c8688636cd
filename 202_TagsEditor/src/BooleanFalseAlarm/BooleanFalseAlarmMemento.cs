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

namespace BooleanFalseAlarm
{
    /// <summary>
    /// Manage restoring the state of the tag's IsBooleanAlarmFalseEnabled property
    /// </summary>
    internal class BooleanFalseAlarmMemento : TagMemento
    {
        // the tag id, the alarm list cell index, the tag name, Is Enable, message, priority
        public BooleanFalseAlarmMemento(int tagId, int tagIndex, string tagName, bool isEnable, string message, int priority)
        {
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
            // The name is split on '.' into a lookup path; the ITagBool cast yields null for a
            // non-boolean tag.
            var tag = tagWrapper.GetTagFromTagObject(tagWrapper.TagObject, this.value.ToString().Split('.').ToList()) as ITagBool;

            IMemento<VirtualizingCollection<TagWrapper>> memento;
            // create an undo to revert back to the value which just got replaced
            if (tag.BooleanAlarmFalse != null)
            {
                // Message and Priority may be null on this alarm object, so empty text and
                // priority 0 stand in when capturing the inverse snapshot.
                string messageToUse = tag.BooleanAlarmFalse.Message == null ? string.Empty : tag.BooleanAlarmFalse.Message.ValueString;
                int priorityToUse = tag.BooleanAlarmFalse.Priority == null ? 0 : tag.BooleanAlarmFalse.Priority.ValueInt;
                // The replaced state is captured before writing so undo and redo can alternate;
                // only the name segment after the first '/' is stored.
                memento = new BooleanFalseAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], tag.BooleanAlarmFalse.IsEnabled.ValueBool, messageToUse, priorityToUse);
            }
            else
            {
                // A missing false-alarm object is recorded as disabled with default message and
                // priority.
                memento = new BooleanFalseAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], false, "", 0);
            }
            tagWrapper.Index = tagId;
            tag.IsBooleanAlarmFalseEnabled = isEnabled;
            if (tag.BooleanAlarmFalse != null)
            {
                tag.BooleanAlarmFalse.IsEnabled.Value = isEnabled;

                // Only enabling writes message and priority, each only when its object exists,
                // matching the null checks used above.
                if (isEnabled)
                {
                    if (tag.BooleanAlarmFalse.Message != null)
                        tag.BooleanAlarmFalse.Message.Value = this.message;
                    if (tag.BooleanAlarmFalse.Priority != null)
                        tag.BooleanAlarmFalse.Priority.Value = this.priority;
                }
            }

            // The view row is changed only when the view exists and valueIndex lies within its
            // items.
            if (this.valueIndex >= 0 && tagWrapper.View != null && tagWrapper.View.AlarmView != null && tagWrapper.View.AlarmView.Items.Count > this.valueIndex)
            {
                TagAlarmItem update = tagWrapper.View.AlarmView.Items[this.valueIndex];
                update.FalseIsEnabled = isEnabled;
                update.FalseMessage = (string)this.message;
                update.FalsePriority = this.priority.ToString();
            }
            return memento;
        }
    }
}
