using System.Windows;
using System.Windows.Input;

namespace WPFHelpers.Converters
{
	/// <summary>
	/// Converter used in the bindings of the resizegrip
	/// </summary>
	public sealed class GripCursorConverter : ValueConverter
	{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null or non-ResizeDirection value makes this cast throw before any case is tried.
			switch ((Controls.ResizeDirection)value)
			{
				// Opposite corners share a diagonal, so each pair maps to one diagonal sizing
				// cursor.
				case Controls.ResizeDirection.NorthEast:
				case Controls.ResizeDirection.SouthWest:
					return Cursors.SizeNESW;

				case Controls.ResizeDirection.NorthWest:
				case Controls.ResizeDirection.SouthEast:
					return Cursors.SizeNWSE;

				// Directions that are not corners leave the cursor unset, so the inherited or
				// default cursor applies.
				default:
					return DependencyProperty.UnsetValue;
			}
		}

		/// <summary>Convert the source to target</summary>
		/// <param name="value">Not used</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>Always UnsetValue</returns>
		public override object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return DependencyProperty.UnsetValue;
		}
	}
}
