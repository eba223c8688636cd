/*
 * Undoes or redoes a change to a TagPicker's tag name, keyed by the picker's index in the target
 * list. Restore captures the current TPNameTag in a new memento before writing the stored name
 * back, so each restore yields its own reverse step.
 */
using System.Collections;
using System.Windows;
using Editors.Controls;
using ReportEditor.Objects;
using WPFHelpers.Controls;
using Editors;
using System.Windows.Controls;
using Kernel.Helpers;
using System.Printing;
using System.Windows.Markup;
using ReportEditor.Mementos;



namespace ReportEditor.TagPickerMementos
{
    /// <summary>
    /// The memento to undo/redo a tag picker tag change.
    /// </summary>
    internal class TagPickerMemento : HistoryModel.FlagMemento
    {
        private object _oldValue;
        private int _position;


        public TagPickerMemento(int position, object oldValue)
        {
            _oldValue = oldValue;
            _position = position;
        }


        public override global::Memento.IMemento<ArrayList> Restore(ArrayList target)
        {
            TagPicker lineObject = (TagPicker)(UIElement)target[_position];
            var memento = new TagPickerMemento(_position, lineObject.TPNameTag);

            // The stored value must be a string or null, or the cast throws InvalidCastException.
            lineObject.TPNameTag = (string)_oldValue;

            return memento;
        }
    }
}
