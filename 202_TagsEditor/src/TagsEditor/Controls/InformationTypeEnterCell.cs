using System.Windows.Controls;

namespace TagsEditor.Controls
{
    /// <summary>
    /// The check box of a tags grid row that takes the Delete key for itself while it has the
    /// focus (TView.OnTagListPreviewKeyDown then keeps the tag).
    /// </summary>
    public class InformationTypeEnterCell : CheckBox
    {
    }
}
