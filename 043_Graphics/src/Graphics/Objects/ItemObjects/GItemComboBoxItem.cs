namespace Graphics.Objects.ItemObjects
{
    /// <summary>
    /// An entry of a combo box cell: a list box item (ItemValue) under the name the combo box
    /// cells use.
    /// </summary>
    public class GItemComboBoxItem : GItemListBoxItem
    {
        public GItemComboBoxItem()
        {
        }

        public GItemComboBoxItem(string itemValue) : base(itemValue)
        {
        }
    }
}
