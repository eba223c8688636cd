namespace WPFHelpers.Converters
{
	using System.Windows.Data;

	/// <summary>
	/// Converter from tag name to whether adding is enabled for its type.
	/// </summary>
	public class TagsGridDriverDivAddEnableConverter : IValueConverter
	{
		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to convert</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Not used</param>
		/// <param name="culture">Not used</param>
		/// <returns>The converted value</returns>
		public object Convert(
			object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (value != null)
			{
				// The value's text is used as the tag name for the lookup.
				Kernel.Tag.ITag iTag = Kernel.Tag.TagManager.GetITag(value.ToString());
				if (iTag == null)
				{
					// An unknown tag name disables adding.
					return false;
				}
				else if (iTag.Type == Kernel.Tag.EnumTagType.Boolean)
				{
					return true;
				}

				return iTag.Type == Kernel.Tag.EnumTagType.Integer;
			}

			// A null value disables adding rather than throwing.
			return false;
		}

		/// <summary>Convert the source to target</summary>
		/// <param name="value">Value to combine</param>
		/// <param name="targetType">Not used</param>
		/// <param name="parameter">Value appended after the separator</param>
		/// <param name="culture">Not used</param>
		/// <returns>The combined string, or an empty string without parameter</returns>
		public object ConvertBack(
			object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// A null value becomes empty text, so with a parameter the result starts with the
			// separator.
			if (value == null)
			{
				value = string.Empty;
			}

			if (parameter != null)
			{
				// The "¨" character joins the two parts; example: value "A" and parameter "B" give
				// "A¨B".
				return value.ToString() + "¨" + parameter.ToString();
			}

			// Without a parameter the value is dropped and only empty text is returned.
			return string.Empty;
		}
	}
}
