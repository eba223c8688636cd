using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace WPFHelpers.Utils
{
    /// <summary>
    /// Dispatcher and visual tree helpers shared by the editors.
    /// </summary>
    public static class UIHelper
    {
        private static Dispatcher auxDispatcher;

        /// <summary>
        /// The dispatcher the editors marshal their document work and alerts to: the one the host
        /// sets, else the application's. Null where no WPF application runs.
        /// </summary>
        public static Dispatcher AuxDispatcher
        {
            get { return auxDispatcher ?? Application.Current?.Dispatcher; }
            set { auxDispatcher = value; }
        }

        /// <summary>
        /// The nearest visual ancestor of the element of type T, or null.
        /// </summary>
        public static T FindVisualAncestorByType<T>(DependencyObject element) where T : DependencyObject
        {
            for (DependencyObject parent = element == null ? null : VisualTreeHelper.GetParent(element); parent != null; parent = VisualTreeHelper.GetParent(parent))
            {
                if (parent is T found)
                    return found;
            }
            return null;
        }
    }
}
