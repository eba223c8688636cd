/*
 * Menu item with an extra SelectedColor brush, stored as a WPF dependency property so styles and
 * bindings can set it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    public class MenuItemSV : MenuItem
    {
        public Brush SelectedColor {
            get {
                return (Brush)GetValue(SelectedColorProperty);
            }
            set {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// Unless a value is set, the property reads Brushes.Transparent.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = 
            DependencyProperty.Register(
            "SelectedColor", 
            typeof(Brush), 
            typeof(MenuItemSV), new PropertyMetadata(Brushes.Transparent));
    }
}
