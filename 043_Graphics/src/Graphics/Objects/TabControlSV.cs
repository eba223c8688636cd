/*
 * Adds to the WPF TabControl a TabCornerRadius dependency property that XAML can set, style or
 * bind.
 */
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
	public class TabControlSV : TabControl
	{
		/// <summary>
		/// The default metadata is a zero CornerRadius, so tabs stay square-cornered until a value
		/// is given.
		/// </summary>
		public static readonly DependencyProperty TabCornerRadiusProperty = DependencyProperty.Register("TabCornerRadius", typeof(CornerRadius), typeof(TabControlSV), new PropertyMetadata(new CornerRadius(0)));

		public CornerRadius TabCornerRadius
		{
			get
			{
				return (CornerRadius)GetValue(TabCornerRadiusProperty);
			}
			set
			{
				SetValue(TabCornerRadiusProperty, value);
			}
		}
	}
}
