/*
 * Turns a string with bracketed tags into WPF inline elements for binding, with each
 * CR/LF-separated line becoming a root Span followed by a LineBreak. Convert walks each line
 * character by character and keeps the current Span as a cursor. An opening tag gets its element
 * from GetConverter and GetInline, nests it in the cursor and moves the cursor into it. A closing
 * tag moves the cursor back to its parent.
 */
namespace WPFHelpers.Converters {
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Windows.Data;
	using System.Windows.Documents;

	[ValueConversion(typeof(string), typeof(IEnumerable<Inline>))]
	public class FormattedTextConverter : ValueConverter {
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
			string str = (string)value;
			if (string.IsNullOrEmpty(str))
				return Binding.DoNothing;

			var list = new List<Inline>();
			char ch = '\0';
			char? nextChar;
			// Empty entries are removed, so blank lines and CRLF pairs add no output; "a\r\n\r\nb"
			// gives two lines.
			var strArray = str.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < strArray.Length; i++) {
				string line = strArray[i];
				var builder = new StringBuilder();
				var span = new Span();
				for (int j = 0; j < line.Length; j++) {
					ch = line[j];
					if ((j + 1) < line.Length) {
						nextChar = line[j + 1];
					} else {
						nextChar = null;
					}

					// A single '[' starts a tag, while "[[" falls to the else branch, which skips
					// the second bracket and keeps one literal '['.
					if ((ch == '[') && (nextChar != '[')) {
						string text = builder.ToString();
						builder = new StringBuilder();
						// Skips the '[' and, for a closing tag, the '/', so the name is read up to
						// ']'; the loop's j++ then steps past ']'.
						j += (nextChar == '/') ? 2 : 1;
						while ((j < line.Length) && ((ch = line[j]) != ']')) {
							builder.Append(ch);
							j++;
						}

						if (text.Length > 0)
							span.Inlines.Add(text);

						// A closing tag pops one level whatever name it holds, so "a [b]x[/b]"
						// yields Span{"a ", Bold{"x"}}.
						if ((nextChar == '/') && (span.Parent != null)) {
							span = (Span)span.Parent;
						} else {
							// Only the first word picks the element and the second word is its
							// argument, so "[h target]" passes "target". A trailing '/' as in
							// "[nl/]" is trimmed, and unknown names add nothing and leave the
							// cursor in place.
							var tagParts = builder.ToString().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
							if (tagParts.Length != 0) {
								var converter = FormattedTextConverter.GetConverter(tagParts[0].TrimEnd('/'));
								if (converter == SpecialOutputMode.NewLine) {
									span.Inlines.Add(new LineBreak());
								} else if (converter != SpecialOutputMode.Text) {
									string tagArgument;
									if (tagParts.Length > 1)
										tagArgument = tagParts[1];
									else
										tagArgument = null;

									var inline = FormattedTextConverter.GetInline(converter, tagArgument);
									span.Inlines.Add(inline);
									span = inline;
								}
							}
						}
						builder = new StringBuilder();
					} else {
						if (ch == '[')
							j++;

						builder.Append(ch);
					}
				}
				if (builder.Length > 0) {
					span.Inlines.Add(builder.ToString());
				}
				// Every line, the last included, is followed by a LineBreak.
				list.Add(span);
				list.Add(new LineBreak());
			}
			return list.ToArray();
		}

		private static Span GetInline(SpecialOutputMode specialOutputMode, object parameter) {
			switch (specialOutputMode) {
				case SpecialOutputMode.Underline:
					return new Underline();

				case SpecialOutputMode.Italic:
					return new Italic();

				case SpecialOutputMode.GoToURL:
					var span = new Hyperlink();
					// NavigateUri is set only when the argument parses as an absolute URI;
					// otherwise the Hyperlink has no target.
					if (System.Uri.TryCreate((string)parameter, UriKind.Absolute, out var result))
						span.NavigateUri = result;

					return span;

				case SpecialOutputMode.Bold:
					return new Bold();
			}
			return new Span();
		}

		private static SpecialOutputMode GetConverter(object parameter) {
			if ((string)parameter == "b")
				return SpecialOutputMode.Bold;

			if ((string)parameter == "i")
				return SpecialOutputMode.Italic;

			if ((string)parameter == "u")
				return SpecialOutputMode.Underline;

			if ((string)parameter == "h")
				return SpecialOutputMode.GoToURL;

			if ((string)parameter == "nl")
				return SpecialOutputMode.NewLine;
			return SpecialOutputMode.Text;
		}

		#region Nested type: SpecialOutputMode

		private enum SpecialOutputMode {
			Text = 0, NewLine = 1, GoToURL = 2, Bold = 3, Italic = 4, Underline = 5
		}

		#endregion
	}
}
