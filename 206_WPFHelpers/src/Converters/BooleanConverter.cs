/*
 * Passes a bound boolean through or negates it, depending on IsOpposite. IsOpposite defaults to
 * true, so a plain instance inverts.
 */
namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows.Data;

public class BooleanConverter : ValueConverter
{
	public bool IsOpposite { get; set; }

	public BooleanConverter()
	{
		this.IsOpposite = true;
	}

	public override object Convert(object value,
		Type targetType, object? parameter, CultureInfo culture)
	{
		// Any non-boolean value, including null, yields false whatever IsOpposite is set to.
		bool result = false;

		if (value is bool b)
		{
			if (this.IsOpposite == false)
				result = b;
			else
				result = !b;
		}

		return result;
	}

	// Do not Convert Back.
	public override object ConvertBack(object value,
		Type targetType, object? parameter, CultureInfo culture)
	{
		// Binding.DoNothing leaves the source untouched, so the binding only works in one
		// direction.
		return Binding.DoNothing;
	}
}
