/*
 * Shows an element only when the bound value's text parses as the integer 3. Null, unparsable or
 * other values collapse it, and nothing is pushed back to the source.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
	public class DatagridColumnTypeVisibilityConverter : ValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Visibility @default = Visibility.Collapsed;
			if (value != null && int.TryParse(value.ToString(), out int result) && result == 3)
			{
				@default = Visibility.Visible;
			}
			return @default;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => Binding.DoNothing;
	}
}
