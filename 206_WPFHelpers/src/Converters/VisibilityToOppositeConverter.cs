/*
 * Swaps visibility between Visible and Collapsed in both directions.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class VisibilityToOppositeConverter : IValueConverter
{
	public object Convert(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		// Hidden is treated like Collapsed and becomes Visible, so neither method ever returns
		// Hidden.
		if ((Visibility)value != Visibility.Visible)
			return Visibility.Visible;

		return Visibility.Collapsed;
	}

	public object ConvertBack(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		// ConvertBack mirrors Convert, so Hidden again maps to Visible.
		if ((Visibility)value == Visibility.Visible)
			return Visibility.Collapsed;

		return Visibility.Visible;
	}
}
