namespace Editors.Controls.Driver {
    /// <summary>
    /// Interaction logic for TagsGridAB.xaml
    /// </summary>
    public partial class TagsGridAB : WPFHelpers.Controls.DataGridFix {
        /// <summary>
        /// Markup-defined layout is loaded only by InitializeComponent here.
        /// </summary>
        public TagsGridAB() {
            InitializeComponent();
        }

    }
}
