using System.Windows;

namespace WPFHelpers.InterfacesWpf
{
    /// <summary>
    /// A property object the property grid can show or hide.
    /// </summary>
    public interface IPGVisibility
    {
        Visibility Visibility { get; set; }
    }
}
