/*
 * Shows an element only when the bound string has characters, and collapses it for null or empty
 * text.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

public class EmptyStringToVisibilityConverter : IValueConverter
{
	public object Convert(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		if (value == null)
			return Visibility.Collapsed;

		// A non-null value that is not a string throws on this cast.
		var str = (string)value;
		if (str.Length > 0)
			return Visibility.Visible;
		else
			return Visibility.Collapsed;
	}

	public object ConvertBack(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		// Visible maps back to the non-empty text "error" and any other visibility to an empty
		// string, so a round trip keeps the visibility but not the original text.
		if ((Visibility)value == Visibility.Visible)
			return "error";
		else
			return "";
	}
}
