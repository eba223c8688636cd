/*
 * Adds the binding parameter to the bound value as doubles, and returns zero instead of any sum
 * that is not positive.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;

public class AddDoubleConverter : ValueConverter
{
	public override object Convert(object value,
		Type targetType, object? parameter, CultureInfo culture)
	{
		double result = System.Convert.ToDouble(value) + System.Convert.ToDouble(parameter);
		if (result > 0)
			return result;

		return 0;
	}
}
