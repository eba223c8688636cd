using System.Windows.Controls;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    /// <summary>
    /// Other names the pieces of the combo box use for its fields: the WPF combo box is
    /// "template", the e-signature "esign", the selected-index expression "selectedIndex_", the
    /// font that of the item list.
    /// </summary>
    public partial class GComboBox
    {
        private ComboBox comboBox { get => template; set => template = value; }
        private ComboBox comboBoxControl => template;
        private ComboBox _combobox => template;
        private ComboBox m_changingComponent => template;
        private GEsignConfig esignConfig { get => esign; set => esign = value; }

        private GFont font
        {
            get => itemsList?.Font;
            set { if (itemsList != null) itemsList.Font = value; }
        }
    }
}
