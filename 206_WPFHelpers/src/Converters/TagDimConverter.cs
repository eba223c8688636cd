using System.Windows.Data;

namespace WPFHelpers.Converters{
	/// <summary>
	/// Converter telling whether a value reaches the level given as parameter
	/// </summary>
	public class TagDimConverter : ValueConverter{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Level to compare with, or "Dyn"</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture){
			// A null value, a null parameter or a non-integer value all end at true, so the entry
			// stays undimmed.
			if (value != null){
				int parameterNumber;
				int valueNumber;
				if (parameter != null){
					if (int.TryParse(value.ToString(), out valueNumber)){
						// "Dyn" is checked before parsing, so it needs the value to be exactly 1
						// rather than at least a level.
						if (parameter.ToString() == "Dyn"){
							return (valueNumber == 1);
						} else if (int.TryParse(parameter.ToString(), out parameterNumber))
							return (valueNumber >= parameterNumber);
					}
				}
			}

			// This is also reached when the parameter is neither "Dyn" nor an integer.
			return true; 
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
