/*
 * A WPF Thumb drag handle that stores an integer MarkerStyle as a dependency property, so that
 * styles, bindings and triggers can read or set it.
 */
using System.Windows;
using System.Windows.Controls.Primitives;

namespace Graphics.Objects.Thumbs
{
    public class ControlThumb : Thumb
    {
        /// <summary>
        /// The default value is 0, and each change to the value calls PropertyChanged.
        /// </summary>
        public static readonly DependencyProperty MarkerStyleProperty = DependencyProperty.Register("MarkerStyle", typeof(int), typeof(ControlThumb), new FrameworkPropertyMetadata(0, PropertyChanged));

        public int MarkerStyle
        {
            get => (int)GetValue(MarkerStyleProperty);
            set { SetValue(MarkerStyleProperty, value); }
        }

        private static void PropertyChanged(object d, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
