using System.Windows;
using System.Windows.Controls;

namespace WPFHelpers.Converters
{
	/// <summary>Converter used in the bindings of the resizegrip</summary>
	public sealed class GripAlignmentConverter : ValueConverter
	{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Orientation of the alignment to return</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public override object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// The parameter is cast without a check, so a missing or non-Orientation parameter
			// throws instead of returning UnsetValue.
			Orientation orientation = (Orientation)parameter;
			Controls.ResizeDirection rD = (Controls.ResizeDirection)value;

			// East corners sit on the right and all other directions, including any unlisted
			// value, fall to the left.
			if (orientation == Orientation.Horizontal)
			{
				if (rD == Controls.ResizeDirection.NorthEast || rD == Controls.ResizeDirection.SouthEast)
				{
					return HorizontalAlignment.Right;
				}
				return HorizontalAlignment.Left;
			}

			if (orientation == Orientation.Vertical)
			{
				// North corners sit on top; every other direction ends at the bottom.
				if (rD == Controls.ResizeDirection.NorthEast || rD == Controls.ResizeDirection.NorthWest)
				{
					return VerticalAlignment.Top;
				}
				return VerticalAlignment.Bottom;
			}

			// Reached only when the orientation is neither Horizontal nor Vertical, which leaves
			// the binding unset.
			return DependencyProperty.UnsetValue;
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
