using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Other names the pieces of the combo box use for its fields: the e-signature "esign"; the
    /// font is that of the item list.
    /// </summary>
    public partial class GComboBox
    {
        private GEsignConfig esignConfig { get => esign; set => esign = value; }

        private GFont font
        {
            get => itemsList?.Font;
            set { if (itemsList != null) itemsList.Font = value; }
        }
    }
}
