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
    }
}
