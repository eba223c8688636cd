/*
 * Lets TypeConverter users, such as XAML attribute parsing, turn a string into the same inline
 * array by delegating ConvertFrom to a private FormattedTextConverter with no target type or
 * parameter.
 */
namespace WPFHelpers.Converters {
	using System;
	using System.ComponentModel;
	using System.Globalization;

	public class FormattedTextTypeConverter : TypeConverter {
		private readonly FormattedTextConverter converter = new FormattedTextConverter();

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) {
			return this.converter.Convert(value, null, null, culture);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) {
			// Always returns null, so converting back to a string yields nothing.
			return null;
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) {
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) {
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
	}
}
