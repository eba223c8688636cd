/*
 * Pairs a list index with a tag name; Restore assigns that name to the TagPicker at the index,
 * focuses it and returns an opposite memento.
 */
using System.Collections;
using Memento;
using Editors.Controls;
using Mementos;

namespace TagPickerRestoreMemento
{
    class TagRestoreMemento : MementoBase
    {
        private object _tagName;
        private int _index;
        public TagRestoreMemento(int index, string tagName)
        {
            _tagName = tagName;
            _index = index;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            TagPicker picker = (TagPicker)((System.Windows.UIElement)controls[_index]);
            // Read before the write, so calling Restore on the result reverts this change.
            TagRestoreMemento redo = new TagRestoreMemento(_index, picker.TPNameTag);
            picker.TPNameTag = (string)_tagName;
            picker.GetFocus();
            return redo;
        }
    }
}
