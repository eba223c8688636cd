using System.Windows.Controls;

namespace Editors.Controls.Driver;

/// <summary>
///     Interaction logic for TagsGridMqtt.xaml
/// </summary>
public partial class TagsGridMqtt : WPFHelpers.Controls.DataGridFix
{
    #region Constructors

    /// <summary>
    /// Layout and the gridMqtt name come from TagsGridMqtt.xaml, not code.
    /// </summary>
    public TagsGridMqtt()
    {
        // Must run first; it builds the markup-defined grid and registers its name.
        InitializeComponent();
    }

    #endregion
}
