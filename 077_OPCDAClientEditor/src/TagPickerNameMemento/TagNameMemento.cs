using System.Collections;
using Memento;
using Editors.Controls;
using Mementos;

namespace TagPickerNameMemento
{
    /// <summary>
    /// Undo step for one tag picker: holds the list position of the picker and the name to write
    /// back into it.
    /// </summary>
    class TagNameMemento : MementoBase
    {
        private object _tagName;
        private int _index;
        public TagNameMemento(int index, string tagName)
        {
            _tagName = tagName;
            _index = index;
        }
        public override IMemento<ArrayList> Restore(ArrayList e)
        {
            TagPicker o = (TagPicker)((System.Windows.UIElement)e[_index]);
            // The current name is captured before overwriting, so the returned step reverses this
            // one.
            TagNameMemento p = new TagNameMemento(_index, o.TPNameTag);
            o.TPNameTag = (string)_tagName;
            o.GetFocus();
            return p;
        }
    }
}
