using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a list box (the item API of the combo box, IComboBox); each overload of
    /// InsertItemsFromTag fills the list from a tag.
    /// </summary>
    public interface IListBox : IAbstractGObjectRotatable
    {
        List<string> Items { get; }
        int SelectedIndex { get; set; }
        string SelectedText { get; set; }
        void InsertItem(string item);
        void InsertItemsFromTag(string tag);
        /// <summary>
        /// Set isScreenTag to read a screen variable instead of a normal tag.
        /// </summary>
        void InsertItemsFromTag(string tag, bool isScreenTag);
        /// <summary>
        /// member names which field of the tag the items come from.
        /// </summary>
        void InsertItemsFromTag(string tag, string member);
        void InsertItemsFromTag(string tag, string member, bool isScreenTag);
        void RemoveSelectedItem();
        /// <summary>
        /// index is the position of the item within Items.
        /// </summary>
        void RemoveItem(int index);
        void RemoveAllItems();
        string FontColor { get; set; }
    }
}
