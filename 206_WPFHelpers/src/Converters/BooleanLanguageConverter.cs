/*
 * Turns a boolean into its localized text from StringTable, and parses that text back into a
 * boolean for two-way bindings.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows.Data;
using ConfigSuite.Internationalization;

/// <summary>
/// <remarks>
/// Usage: <code>xmlns:Converters="clr-namespace:WPFHelpers.Converters;assembly=WPFHelpers"</code>
/// </remarks>
/// </summary>
public class BooleanLanguageConverter : IValueConverter
{
	public object Convert(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		// Non-boolean values pass through as their string form, and null becomes an empty string.
		if (value is not bool)
			return value?.ToString() ?? string.Empty;

		if ((bool)value)
		{
			return StringTable.BooleanType_True;
		}

		return StringTable.BooleanType_False;
	}

	public object ConvertBack(object value,
		Type targetType,
		object? parameter,
		CultureInfo culture)
	{
		if (value == null)
			return false;

		if (string.IsNullOrEmpty(value.ToString()))
			return false;

		// Only an exact, case-sensitive match with the localized true text gives true; the
		// localized false text and any other string give false.
		if (value.ToString() == StringTable.BooleanType_True)
			return true;
		else
			return false;
	}
}
