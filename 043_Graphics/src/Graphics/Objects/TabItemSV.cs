/*
 * Extends the WPF TabItem with three dependency properties: corner radius, margin and header
 * background. Each CLR wrapper only forwards to GetValue and SetValue, so styles, bindings and
 * code all read the same stored value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Graphics.Objects
{
    public class TabItemSV : TabItem
    {
		/// <summary>
		/// Corner radius and margin both default to zero, so an unstyled item keeps square, flush
		/// edges.
		/// </summary>
		public static readonly DependencyProperty TabItemCornerRadiusProperty = DependencyProperty.Register("TabItemCornerRadius", typeof(CornerRadius), typeof(TabItemSV), new PropertyMetadata(new CornerRadius(0)));  
		public static readonly DependencyProperty TabItemMarginProperty = DependencyProperty.Register("TabItemMargin", typeof(Thickness), typeof(TabItemSV), new PropertyMetadata(new Thickness(0)));
		/// <summary>
		/// The default is the shared Brushes.Transparent instance, so unset headers show what lies
		/// behind them.
		/// </summary>
		public static readonly DependencyProperty TabItemHeaderBackgroundProperty = DependencyProperty.Register("TabItemHeaderBackground", typeof(Brush), typeof(TabItemSV), new PropertyMetadata(Brushes.Transparent));

		public CornerRadius TabItemCornerRadius
		{
			get
			{
				return (CornerRadius)GetValue(TabItemCornerRadiusProperty);
			}
			set
			{
				SetValue(TabItemCornerRadiusProperty, value);
			}
		}

		/// <summary>
		/// This is separate from FrameworkElement.Margin, so it changes layout only where something
		/// reads it.
		/// </summary>
		public Thickness TabItemMargin
		{
			get
			{
				return (Thickness)GetValue(TabItemMarginProperty);
			}
			set
			{
				SetValue(TabItemMarginProperty, value);
			}
		}

		public Brush TabItemHeaderBackground
		{
			get
			{
				return (Brush)GetValue(TabItemHeaderBackgroundProperty);
			}
			set
			{
				SetValue(TabItemHeaderBackgroundProperty, value);
			}
		}
	}
}
