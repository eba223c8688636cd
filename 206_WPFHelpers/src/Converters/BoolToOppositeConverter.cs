/*
 * Negates a bound boolean in both directions, so a binding shows and writes back the opposite of
 * its source value.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows.Data;


public class BoolToOppositeConverter : IValueConverter
{
	public object Convert(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		// The value must be a boolean; the cast throws on anything else, including null.
		return !((bool)value);
	}

	public object ConvertBack(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		return !((bool)value);
	}
}
