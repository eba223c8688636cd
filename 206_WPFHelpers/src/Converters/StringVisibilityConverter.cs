using System.Windows;

namespace WPFHelpers.Converters
{
	/// <summary>
	/// Converter to use for visibility bindings with sting references
	/// </summary>
	public class StringVisibilityConverter : ValueConverter
	{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">String the value is compared with</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Collapsed is the default, so a null value or a null parameter always hides the
			// element.
			Visibility retVal = Visibility.Collapsed;
			if (value != null)
			{
				if (parameter != null)
				{
					// The comparison ignores case by upper-casing both sides with the current
					// culture, so "top" matches "TOP"; this works on enum values too, through
					// their names.
					if (value.ToString().ToUpper() == parameter.ToString().ToUpper())
						retVal = Visibility.Visible;
				}
			}

			return retVal;
		}

		/// <summary>Convert the source to target</summary>
		/// <param name="value">Not used</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>Always DoNothing</returns>
		public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// DoNothing leaves the source untouched instead of writing back a visibility.
			return System.Windows.Data.Binding.DoNothing;
		}
	}
}
