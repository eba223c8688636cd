/*
 * Maps a boolean to visibility inversely: true collapses the element and false shows it.
 * ConvertBack reverses that mapping.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class InverseBooleanVisibilityConverter : IValueConverter
{
	public object Convert(object value,
	Type targetType,
	object? parameter,
	CultureInfo culture)
	{
		if (((bool)value))
		{
			return Visibility.Collapsed;
		}

		return Visibility.Visible;
	}

	public object ConvertBack(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		// Both Hidden and Collapsed count as not visible, so both map back to true.
		var isVisible = (Visibility)value == Visibility.Visible;
		if (isVisible)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
}
