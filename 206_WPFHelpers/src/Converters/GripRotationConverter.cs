using System.Windows.Controls;

namespace WPFHelpers.Converters
{
	/// <summary>Converter used in the bindings of the resizegrip</summary>
	public sealed class GripRotationConverter : ValueConverter
	{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Angles in degrees rotate one grip drawing, drawn for SouthEast, to each corner; each
			// step is a quarter turn.
			switch ((Controls.ResizeDirection)value)
			{
				case Controls.ResizeDirection.NorthEast:
					return 270;
				case Controls.ResizeDirection.NorthWest:
					return 180;
				// Any direction that is not listed is treated as SouthEast and gets no rotation.
				default:
				case Controls.ResizeDirection.SouthEast:
					return 0;
				case Controls.ResizeDirection.SouthWest:
					return 90;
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
			return System.Windows.DependencyProperty.UnsetValue;
		}
	}
}
