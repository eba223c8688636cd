/*
 * Turns a TunDirection into an arrow string for string targets or its integer value otherwise,
 * turns integers back into the enum, and serves one shared instance to XAML.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace TunnelingEditor;

public sealed class TunItemDirectionConverter : MarkupExtension, IValueConverter
{
	private static TunItemDirectionConverter? _instance;

	public object Convert(object? value, Type? targetType, object? parameter, CultureInfo culture)
	{
		TunDirection TunDirection = (TunDirection)value;
		if (targetType == typeof(string))
		{
			checked
			{
				switch (TunDirection)
				{
				case TunDirection.FromTo:
					return "->";
				case TunDirection.ToFrom:
					return "<-";
				case TunDirection.Both:
					return "<->";
				}
				// Any value outside the three listed cases shows as an empty string.
				return "";
			}
		}
		return ((IConvertible)TunDirection).ToInt32(NumberFormatInfo.CurrentInfo);
	}

	public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
	{
		// Reverses the integer path; value must be a boxed int or the cast throws.
		return Enum.ToObject(typeof(TunDirection), (int)value);
	}

	public override object ProvideValue(IServiceProvider serviceProvider)
	{
		// Every XAML use gets the same lazily created converter.
		return _instance ??= new TunItemDirectionConverter();
	}
}
