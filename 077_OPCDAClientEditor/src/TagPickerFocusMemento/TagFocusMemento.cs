/*
 * Holds a tag name and list position; restoring writes the name into that TagPicker, focuses it,
 * and returns a memento of the replaced name for the reverse step.
 */
using System.Collections;
using Memento;
using Editors.Controls;
using Mementos;

namespace TagPickerFocusMemento
{
    class TagFocusMemento : MementoBase
    {
        private object _tagName;
        private int _index;
        public TagFocusMemento(int index, string tagName)
        {
            _tagName = tagName;
            _index = index;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            TagPicker picker = (TagPicker)((System.Windows.UIElement)controls[_index]);
            // Captured before overwriting, or it would hold the restored name.
            TagFocusMemento redo = new TagFocusMemento(_index, picker.TPNameTag);
            picker.TPNameTag = (string)_tagName;
            picker.GetFocus();
            return redo;
        }
    }
}
