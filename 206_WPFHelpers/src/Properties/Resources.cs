using System.Drawing;

namespace WPFHelpers.Properties
{
    /// <summary>
    /// Resources of the Windows Forms message box (PhiMessageBoxHelper).
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// The product's window icon is not in the tree; the system application icon stands in.
        /// </summary>
        public static Icon Quamelin => SystemIcons.Application;
    }
}
