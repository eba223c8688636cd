/*
 * Undo/redo step for the enumeration alarm of a numeric tag. Restore resolves the tag from its
 * position and dotted path, and records whether the alarm is effectively on and its name in an
 * inverse memento. It then applies this memento's enabled flag and name to the tag and to the
 * alarm-grid row. Returning the inverse lets undo and redo alternate by calling Restore on each
 * result.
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

namespace EnumerationAlarm
{
    /// <summary>
    /// Manage restoring the state of the tag's IsEnumerationAlarmEnabled property
    /// </summary>
    internal class EnumerationAlarmMemento : TagMemento
    {
        // the tag id, the alarm list cell index, the tag name, Is Enable, Message
        public EnumerationAlarmMemento(int tagId, int tagIndex, string tagName, bool isEnable, string message)
        {
            this.tagId = tagId;
            this.valueIndex = tagIndex;
            this.value = tagName;
            this.isEnabled = isEnable;
            this.message = message;
        }

        private int tagId;
        private int valueIndex;
        private object value;
        private bool isEnabled;
        private object message;

        // Restore the state
        // tags is what is provided and the Undo/Redo functions
        public override IMemento<VirtualizingCollection<TagWrapper>> Restore(VirtualizingCollection<TagWrapper> tags)
        {
            var tagWrapper = tags[tagId].Data;
            var tag = tagWrapper.GetTagFromTagObject(tagWrapper.TagObject, this.value.ToString().Split('.').ToList()) as ITagNumeric;

            IMemento<VirtualizingCollection<TagWrapper>> memento;
            // Enabled only when the tag flag, the alarm object and the alarm's own IsEnabled all
            // hold; e.g. flag true but IsEnabled false yields false, so the inverse records
            // disabled with an empty message.
            bool isEnable = tag.IsEnumerationAlarmEnabled && tag.EnumerationAlarm != null && tag.EnumerationAlarm.IsEnabled.ValueBool;
            // The "message" of this memento is the enumeration alarm's Name, and restoring writes
            // it back to Name.
            string message = isEnable ? tag.EnumerationAlarm.Name.ValueString : "";
            // create an undo to revert back to the value which just got replaced
            if (isEnable)
            {
                memento = new EnumerationAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], isEnable, message);
            }
            else
            {
                memento = new EnumerationAlarmMemento(tagId, valueIndex, tag.Name.ValueString.Split('/')[1], false, "");
            }
            tagWrapper.Index = tagId;
            // The tag flag is set even when there is no alarm object to update.
            tag.IsEnumerationAlarmEnabled = isEnabled;
            if(tag.EnumerationAlarm != null)
            {
                tag.EnumerationAlarm.IsEnabled.Value = isEnabled;

                if (isEnabled)
                {
                    // Only enabling overwrites the name; disabling keeps the model's current name.
                    tag.EnumerationAlarm.Name.Value = this.message;
                }                
            }
            // The grid row receives the stored name even when disabling, so the row can show an
            // empty name while the model keeps the old one.
            if (this.valueIndex >= 0 && tagWrapper.View != null && tagWrapper.View.AlarmView != null && tagWrapper.View.AlarmView.Items.Count > this.valueIndex)
            {
                TagAlarmItem update = tagWrapper.View.AlarmView.Items[this.valueIndex];
                update.EnumerationIsEnabled = isEnabled;
                update.EnumerationName = (string)this.message;
            }
            return memento;
        }
    }
}
