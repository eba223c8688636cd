using System.Reflection;

namespace WPFHelpers.Utils
{
    /// <summary>
    /// Reads the value a binding path (such as a TreeView's SelectedValuePath) names on an item.
    /// </summary>
    public static class BindingHelper
    {
        /// <summary>
        /// Follows the dotted property path from the item; an empty path gives the item itself,
        /// a missing property gives the default of T.
        /// </summary>
        public static T Eval<T>(object item, string path)
        {
            object value = item;
            if (!string.IsNullOrEmpty(path))
            {
                foreach (string name in path.Split('.'))
                {
                    if (value == null)
                        break;
                    PropertyInfo property = value.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    value = property?.GetValue(value);
                }
            }

            return value is T result ? result : default(T);
        }

        /// <summary>
        /// Pushes the binding of the element's default property (a TextBox's Text, a Selector's
        /// SelectedValue, a ToggleButton's IsChecked) to its source.
        /// </summary>
        public static void UpdateSourceDefaultProperty(System.Windows.FrameworkElement element)
        {
            System.Windows.DependencyProperty property =
                element is System.Windows.Controls.TextBox ? System.Windows.Controls.TextBox.TextProperty :
                element is System.Windows.Controls.Primitives.Selector ? System.Windows.Controls.Primitives.Selector.SelectedValueProperty :
                element is System.Windows.Controls.Primitives.ToggleButton ? System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty : null;
            if (property != null)
                element.GetBindingExpression(property)?.UpdateSource();
        }
    }
}
