namespace WPFHelpers.Converters;

using System;
using System.Globalization;
using System.Windows.Data;

/// <summary>
/// Base of the converters of this folder: each converts one way and, unless it overrides
/// ConvertBack, leaves the source unchanged.
/// </summary>
public abstract class ValueConverter : IValueConverter
{
	public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

	public virtual object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return Binding.DoNothing;
	}
}
