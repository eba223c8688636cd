#nullable disable
namespace Editors;
using System.Windows.Controls;
/// <summary>
/// This interface implement actions necessary by the property grid to works for all classes. Example: Add code action only for ChannelDriver and devices to save tag's address. 
/// </summary>
public interface IPropertyGridActions
{
    /// <summary>
    /// Called before the object is shown on the property grid.
    /// </summary>
    void OnBeforeShowOnPropertyGrid();
}
