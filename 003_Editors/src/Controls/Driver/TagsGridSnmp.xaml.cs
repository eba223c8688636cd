using System.Windows;

namespace Editors.Controls.Driver;
/// <summary>
/// Interaction logic for TagsGridSnmp.xaml
/// </summary>
public partial class TagsGridSnmp
{
    /// <summary>
    /// Markup supplies the base type, so this partial class declares none.
    /// </summary>
    public TagsGridSnmp()
    {
        // Builds the grid defined in the XAML; call before touching named elements.
        InitializeComponent();
    }
}
