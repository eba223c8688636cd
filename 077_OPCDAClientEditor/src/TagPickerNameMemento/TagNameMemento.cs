/*
 * Saves a TagPicker's name by list index; Restore swaps it back in, focuses the picker and returns
 * the previous name wrapped as a new memento.
 */
using System.Collections;
using Memento;
using Editors.Controls;
using Mementos;

namespace TagPickerNameMemento
{
    class TagNameMemento : MementoBase
    {
        private object _tagName;
        private int _index;
        public TagNameMemento(int index, string tagName)
        {
            _tagName = tagName;
            _index = index;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            // A control at _index that is not a TagPicker throws InvalidCastException.
            TagPicker picker = (TagPicker)((System.Windows.UIElement)controls[_index]);
            TagNameMemento redo = new TagNameMemento(_index, picker.TPNameTag);
            picker.TPNameTag = (string)_tagName;
            picker.GetFocus();
            return redo;
        }
    }
}
