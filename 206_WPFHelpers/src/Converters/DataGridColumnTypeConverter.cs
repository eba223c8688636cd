/*
 * Maps an integer code to a Visibility according to a keyword passed as the converter parameter.
 * The code can be any bound value whose text parses as an int. The keyword is upper-cased before
 * matching, so "csv" and "CSV" behave alike, and conversion back is never performed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace WPFHelpers.Converters
{
	public class DataGridColumnTypeConverter : ValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Collapsed is returned for a null value, a null parameter, unparsable text or any
			// keyword not listed below.
			Visibility @default = Visibility.Collapsed;
			if ((value != null) && (int.TryParse(value.ToString(), out var result) && (parameter != null)))
			{
				string text = parameter.ToString().ToUpper();
				switch (text)
				{
				case "CSV":
					if (result == 4)
					{
						@default = Visibility.Visible;
					}
					break;
				// Inverse of CSV: for example, a value of 2 shows the element and 4 hides it.
				case "-CSV":
					if (result != 4)
					{
						@default = Visibility.Visible;
					}
					break;
				case "AUDIT":
					if (result == 0)
					{
						@default = Visibility.Visible;
					}
					break;
				case "HISTORY":
					if (result == 3)
					{
						@default = Visibility.Visible;
					}
					break;
				case "AUDIT+CSV":
					if (result == 0 || result == 4)
					{
						@default = Visibility.Visible;
					}
					break;
				case "AUDIT+TABLE+CSV":
					if (result == 0 || result == 2 || result == 4)
					{
						@default = Visibility.Visible;
					}
					break;
				case "TABLE_FREEQUERY":
					if (result == 2)
					{
						@default = Visibility.Visible;
					}
					break;
				case "TABLE_TABLEQUERY":
					if (result == 1)
					{
						@default = Visibility.Visible;
					}
					break;
				}
			}
			return @default;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Binding.DoNothing;
		}
	}
}
