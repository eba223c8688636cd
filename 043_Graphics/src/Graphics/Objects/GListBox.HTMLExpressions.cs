/*
 * Builds the JavaScript that a list box adds to the generated HTML page, starting from the base
 * object's script. Item texts and the selected-index and selected-text expressions are sorted into
 * literal values and tag references (those starting with '@' or '#'). Tag references produce named
 * functions registered through AddExpressionToList, and literal values set the initial selection
 * directly. Translated texts and screen-tag calls are collected along the way and emitted together
 * inside one $(document).ready block at the end.
 */
using System;
using System.Collections.Generic;
using Kernel.Helpers;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Logic;

namespace Graphics.Objects
{
	partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
	{
		#region GObject Membres

		public override string HTMLExpressions
		{
			get
			{
				string html, name, optionTexts, selectedIndexExpr;
				List<string> screenTags;
				List<string> tempScreenTags;
				bool selectedTextEmpty, selectedTextIsTag, selectedIndexEmpty, selectedIndexIsTag;
				int optionIndex, itemIndex, selectedIndex, parsedIndex;
				ItemMatcher matcher = new ItemMatcher();

				name = Name.Text;
				optionIndex = 0;
				itemIndex = 0;
				html = base.HTMLExpressions;
				optionTexts = string.Empty;

				// A null expression is treated as empty, and only a leading '@' or '#' marks it as
				// bound to a tag.
				matcher.selectedTextExpression = this.m_exprSelectedText.Expression != null ? this.m_exprSelectedText.Expression.Trim() : string.Empty;
				selectedTextEmpty = string.IsNullOrEmpty(matcher.selectedTextExpression);
				selectedTextIsTag = !selectedTextEmpty && (matcher.selectedTextExpression.StartsWith('@') || matcher.selectedTextExpression.StartsWith('#'));

				selectedIndexExpr = this.m_exprSelectedIndex.Expression != null ? this.m_exprSelectedIndex.Expression.Trim() : string.Empty;
				selectedIndexEmpty = string.IsNullOrEmpty(selectedIndexExpr);
				selectedIndexIsTag = !selectedIndexEmpty && (selectedIndexExpr.StartsWith('@') || selectedIndexExpr.StartsWith('#'));

				// itemIndex walks _items in step with LBItems. optionIndex is passed by ref for
				// '@' items so the helper can advance it, keeping the 'opt{n}{name}' element ids
				// aligned with the options.
				foreach (GText item in LBItems)
				{
					string itemText = _items[itemIndex].Text.Expression;
					if (itemText.StartsWith("@"))
						html += GetHtmlExpressionTags(itemText, name, ref optionIndex, selectedTextIsTag);
					else
					{
						// Only non-empty literal texts get a translation line, and these lines run
						// later in the ready block.
						if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(itemText) && !itemText.StartsWith("#"))
							optionTexts += "\t\t\t\tdocument.getElementById('opt" + optionIndex.ToString() + name + "').firstChild.textContent = " + LanguageHelper.GetHtmlLanguegeValue(itemText, true);
						optionIndex++;
					}
					itemIndex++;
				}

				string changeSelectedIndexFunc = "Expr_" + name + "_ChangeSelectedIndex";
				string changeSelectedTextFunc = "Expr_" + name + "_ChangeSelectedText";

				if (selectedIndexIsTag)
				{
					// When the index expression names a known tag, the generated function reads
					// the tag, adds one for the leading empty entry, and selects that option or
					// clears the selection. For example, a tag value of 2 selects listBox[3] if
					// the box has more than 3 entries.
					if (TagManager.GetITag(m_exprSelectedIndex.Expression) != null)
					{
						string indexTag;
						string selectedIndexFunc = "Expr_" + name + "_SelectedIndex";
						// The return value of Parse is discarded, and only the indexTag out value
						// is used.
						ParentDocument.Parse(m_exprSelectedIndex.Expression, out indexTag, false, false).TrimEnd('\n');

						html += "\n\t\t\tfunction " + selectedIndexFunc + "() \n\t\t\t{ \n\t\t\t\tvar listBox = document.getElementById('" + name + "'); \n";
						html += "\t\t\t\tvar index = parseInt(ScriptTagValues[GetKey('" + indexTag.TrimEnd('$') + "')]); \n";
						html += "\t\t\t\tif (index == " + Name.Text + ".get_SelectedIndex()) return;\n";
						html += "\t\t\t\t++index; // Offset by one to compensate for empty entry\n";
						html += "\t\t\t\tif(listBox.length > index && index >= -1)\n";
						html += "\t\t\t\t\tlistBox[index].selected=true;\n";
						html += "\t\t\t\telse\n\t\t\t";
						html += "\t\tlistBox.selectedIndex = -1;";
						if (selectedTextIsTag)
							html += "\n\t\t\t\t" + changeSelectedTextFunc + "();";
						html += "\n\t\t" + name + "_SelectionChanged(true);\n";
						html += "\n\t\t\t}\n\t\t\tAddExpressionToList('" + selectedIndexFunc + "$" + indexTag.TrimEnd('$') + "'); \n";

						html += "\t\t\tfunction " + changeSelectedIndexFunc + "()\n";
						// The parsed tag string has its trailing '$' removed and is split on ';'.
						// The first part is the tag name, and the second part, or "0" if there is
						// none, becomes WriteTag's second argument.
						string[] tags = indexTag.TrimEnd('$').Split(';');
						html += "\t\t\t{\n\t\t\t\tWriteTag(\"" + (tags.Length != 0 ? tags[0] : "") + "\"," + (tags.Length > 1 ? tags[1] : "0") + ",'" + name + "','SelectedIndex');";
						html += "\n\t\t\t}";
					}
					else
					{
						try
						{
							// This branch handles an '@' or '#' expression that matches no tag. A
							// negative number becomes -1, and text that is not a number throws
							// FormatException, which is caught so nothing is emitted.
							int index = Convert.ToInt32(m_exprSelectedIndex.Expression) >= 0 ? Convert.ToInt32(m_exprSelectedIndex.Expression) : -1;
							html += $"\n\t\t//{ name } - Selected Index contains a number\n";
							html += $"\t\t$(\"#{ name }\").prop('selectedIndex', { index })\n";
						}
						catch (FormatException) { }
					}
				}

				// The initial selection is written every time, and it stays -1 when either
				// expression is a tag. A literal "2" gives 3, and literal text matching _items[0]
				// gives 1, so both skip the empty entry.
				selectedIndex = -1;
				if (!selectedIndexEmpty && !selectedIndexIsTag && int.TryParse(selectedIndexExpr, out parsedIndex))
					selectedIndex = parsedIndex + 1;
				else if (!selectedTextEmpty && !selectedTextIsTag)
				{
					selectedIndex = _items.FindIndex(matcher.MatchesSelectedText);
					if (selectedIndex != -1)
						selectedIndex++;
				}
				html += $"\t\t\t{Name.Text}.listBox.selectedIndex = {selectedIndex};\n";

				if (selectedTextIsTag)
				{
					string textTag, textTagValue;
					string selectedTextFunc = "Expr_" + name + "_SelectedText";

					// If the tag resolves, its name replaces the raw expression, and the '#' test
					// below runs on that value.
					textTag = m_exprSelectedText.Expression;
					ITag tag = TagManager.GetITag(textTag);
					if (tag != null)
						textTag = tag.Name.Value.ToString();
					ParentDocument.Parse(m_exprSelectedText.Expression, out textTagValue, false, false).TrimEnd('\n');

					html += $"\n\t\t\tfunction { selectedTextFunc }() \n\t\t\t{{ \n\t\t\t\tvar combo = document.getElementById('{ name }');";
					if (textTag.StartsWith("#"))
					{
						// The '#' is dropped and the rest is formatted, so the real tag is looked
						// up from the screen tag in the browser.
						string tg = FormatScreenTag(textTag.Substring(1));
						html += $"\n\t\t\t\tvar text = GetTagFromScreenTag('{ tg }');";
						html += "\n\t\t\t\ttext = ScriptTagValues[GetKey(text)];";
					}
					else
						html += "\n\t\t\t\tvar text = ScriptTagValues[GetKey('" + textTagValue.TrimEnd('$') + "')].toString();";

					// The generated loop selects the first option whose text equals the tag value
					// and clears the selection when none matches.
					html += "" +
					"\n\t\t\t\tvar found = false; " +
					"\n\t\t\t\tfor(var cont = 0; cont < combo.length; cont++)" +
					"\n\t\t\t\t{ " +
					"\n\t\t\t\t\tif(text == combo[cont].text)" +
					"\n\t\t\t\t\t{" +
					"\n\t\t\t\t\t\tfound = true;" +
					"\n\t\t\t\t\t\tcombo[cont].selected=true; " +
					"\n\t\t\t\t\t\tbreak;" +
					"\n\t\t\t\t\t}" +
					"\n\t\t\t\t} " +
					"\n\t\t\t\tif(!found)" +
					"\n\t\t\t\t\tcombo.selectedIndex = -1;";

					// After a text-driven change, this call also writes the new index back to the
					// index tag.
					if (selectedIndexIsTag && TagManager.GetITag(m_exprSelectedIndex.Expression) != null)
						html += "\n\t\t\t\t" + changeSelectedIndexFunc + "()";
					html += "\n\t\t" + name + "_SelectionChanged(true);\n";
					html +=
					"\n\t\t\t}\n" +
					"\t\t\tAddExpressionToList('" + selectedTextFunc + "$" + textTagValue.TrimEnd('$') + "');\n";

					html +=
					"\t\t\tfunction " + changeSelectedTextFunc + "()\n" +
					"\t\t\t{\n" +
					"\t\t\t\tvar combo = document.getElementById('" + name + "');\n" +
					"\t\t\t\tvar text = \"\";\n";
					// With no selection, an empty string is written.
					html += "\t\t\t\tif(combo.selectedIndex >= 0)\n\t\t\t\t\ttext = combo[combo.selectedIndex].text;\n";

					string[] tags = textTagValue.TrimEnd('$').Split(';');
					if (textTag.StartsWith('#'))
					{
						string screenTag = FormatScreenTag(textTag.Substring(1));
						html += "\n\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + screenTag + "'), GetScreenTagPropertyInfo('" + screenTag + "'), '" + name + "', 'Value');\n";
					}
					else
						html += "\t\t\t\tDirectWriteTag(\"" + (tags.Length != 0 ? tags[0] : "") + "\"," + (tags.Length > 1 ? tags[1] : "0") + ",text.toString());";
					html += "\n\t\t\t}\n";
				}

				// A tooltip bound to a tag gets dynamic code, while a literal tooltip only gets a
				// translated title line.
				if (Tooltip.LogicalExpr != null)
				{
					if (Tooltip.LogicalExpr.HasTagExpression)
						html += HTMLToolTipCode;
					else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
						optionTexts += string.Format("\t\t\t\tdocument.getElementById('{0}').title = {1}", Name.Text, LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true));
				}

				// Both helpers append to screenTags by ref, and every entry is later called as a
				// function on document ready.
				screenTags = new List<string>();
				html += Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref screenTags, null, false, "", "", "", "");

				// The option ids 'opt0{name}', 'opt1{name}', and so on are given to the foreground
				// helper along with the list box name.
				tempScreenTags = new List<string>();
				for (int i = 0; i < LBItems.Count; i++)
					tempScreenTags.Add("opt" + i + Name.Text);
				html += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "color", ref screenTags, tempScreenTags, false, "", "", "", "");

				// The ready block is emitted only when there is at least one call or translation
				// line to run.
				if (screenTags.Count > 0 || !string.IsNullOrEmpty(optionTexts))
				{
					html += "\n\t\t\t$(document).ready(function() {\n";
					if (!string.IsNullOrEmpty(optionTexts))
						html += optionTexts;
					foreach (string screenTag in screenTags)
						html += "\t\t\t" + screenTag + "();\n";
					html += "\t\t\t});\n";
				}

				return html;
			}
		}

		#endregion
	}
}
