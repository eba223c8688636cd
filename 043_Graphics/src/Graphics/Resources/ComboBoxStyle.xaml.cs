using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Graphics.Resources
{
    /// <summary>
    /// Interaction logic for ComboBoxStyle.xaml
    /// </summary>
    public partial class ComboBoxStyle : UserControl
    {
        /// <summary>
        /// Loads the XAML that defines the keyed style and template resources.
        /// </summary>
        public ComboBoxStyle()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns the ComboBox style
        /// </summary>
        public Style GetComboBoxStyle()
        {
            // Returns null if the resource is missing or is not a Style. FindResource throws when
            // the key cannot be resolved at all.
            return FindResource("ComboBoxStyle") as Style;
        }
        /// <summary>
        /// Returns the ControlTemplate for ComboBox
        /// </summary>
        public ControlTemplate GetComboBoxTemplate()
        {
            // The key must match the template's x:Key in ComboBoxStyle.xaml.
            return FindResource("CustomComboBoxControlTemplate") as ControlTemplate;
        }
    }
}
