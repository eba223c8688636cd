using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace WPFHelpers.Converters{
	/// <summary>
	/// Converter to a dimmed foreground brush when the value is below the level given as parameter
	/// </summary>
	public class TagDimForegroundConverter : ValueConverter{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Level to compare with</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture){
			if (value != null){
				int parameterNumber;
				int valueNumber;
				// Every check must pass before dimming; any null or non-integer input keeps the
				// normal black foreground.
				if (parameter != null)
					if (int.TryParse(parameter.ToString(), out parameterNumber))
						if (int.TryParse(value.ToString(), out valueNumber))
							if (valueNumber < parameterNumber) {
								// A new brush is built from the colour string on each call that
								// dims.
								return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFA2A4A5"));
							}
			}

		return Brushes.Black;
		}

		/// <summary>Convert the source to target</summary>
		/// <param name="value">Not used</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>Always DoNothing</returns>
		public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture){
			return Binding.DoNothing;
		}
	}
}
