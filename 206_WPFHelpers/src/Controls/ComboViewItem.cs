namespace WPFHelpers.Controls;

/// <summary>
/// A <see cref="System.Windows.Controls.ComboBoxItem"/> that keeps a reference to the <see cref="System.Windows.Controls.ComboBox"/> it belongs to.
/// </summary>
public class ComboViewItem : System.Windows.Controls.ComboBoxItem
{
    /// <summary>
    /// Gets or sets the parent <see cref="System.Windows.Controls.ComboBox"/> that this <see cref="System.Windows.Controls.ComboBoxItem"/> belongs to.
    /// </summary>
    public System.Windows.Controls.ComboBox ComboBoxParent { get; set; }

    /// <summary>
    /// Creates a new <see cref="ComboViewItem"/>.
    /// </summary>
    /// <param name="comboBoxParent">The <see cref="System.Windows.Controls.ComboBox"/> that is the parent of this <see cref="System.Windows.Controls.ComboBoxItem"/>.</param>
    public ComboViewItem(System.Windows.Controls.ComboBox comboBoxParent)
    {
        // The reference is only stored; the item is not added to the combo box's Items, and a null
        // argument is kept as is, so callers must add the item and may reassign the public
        // property later.
        ComboBoxParent = comboBoxParent;
    }
}
