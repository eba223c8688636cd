using System.Windows;

namespace Graphics.Objects
{
    public partial class GLabel
    {
        /// <summary>
        /// The label drawn while the user places it (GOCreateTool clones it).
        /// </summary>
        public FrameworkElement GetPreviewObject()
        {
            return Component;
        }
    }
}
