using System.Windows;
using System.Windows.Threading;

namespace WPFHelpers.Utils
{
    /// <summary>
    /// Dispatcher and visual tree helpers shared by the editors.
    /// </summary>
    public static class UIHelper
    {
        /// <summary>
        /// The dispatcher the editors marshal their document work and alerts to: the application's.
        /// Null where no WPF application runs.
        /// </summary>
        public static Dispatcher AuxDispatcher => Application.Current?.Dispatcher;

        /// <summary>
        /// The nearest visual ancestor of the element of type T, or null.
        /// </summary>
        public static T FindVisualAncestorByType<T>(DependencyObject element) where T : DependencyObject
            => MockHelper.Mock.GetVisualParent<T>(element);
    }
}
