using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// The font of the combo box is that of its item list.
    /// </summary>
    public partial class GComboBox
    {
        private GFont font
        {
            get => itemsList?.Font;
            set { if (itemsList != null) itemsList.Font = value; }
        }
    }
}
