/*
 * Builds the JavaScript that a combo box adds to an exported HTML page, appending it to the base
 * class's expressions. The selected-index and selected-text expressions are trimmed, and a value
 * starting with '@' or '#' is treated as a tag reference. For a tag reference, functions are
 * generated that copy the tag value into the combo and write the user's choice back to the tag. A
 * literal index or text sets a fixed initial selection instead. Language-dependent option and
 * tooltip texts, plus background and foreground color expressions, are collected and run together
 * in one document-ready handler at the end.
 */
using System;
using System.Collections.Generic;

using ConfigSuite;

using Kernel;
using Kernel.Logic;

using Kernel.Tag;

using Graphics.Objects.Properties;
using Kernel.Helpers;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, Kernel.Tag.IEventHandler, Properties.INumberOfDecimals
    {

        public override string HTMLExpressions
        {
            get
            {
                // The state holds the trimmed selected-text expression, and its Matches predicate
                // is later passed to FindIndex to locate the literal selected item.
                ExpressionState state = new ExpressionState();
                string id = Name.Text;
                // Counts generated option elements, whose ids are 'opt' + index + id.
                // BuildOptionScript advances it by ref for '@' items, and the other branch
                // advances it by one per item.
                int optionIndex = 0;

                string ret = base.HTMLExpressions;

                // Collects statements that are emitted only inside the document-ready handler near
                // the end.
                string tb = string.Empty;

                state.Value = selectedText.Expression != null ? selectedText.Expression.Trim() : string.Empty;
                bool textEmpty = string.IsNullOrEmpty(state.Value);
                // True only for a non-empty expression beginning with '@' or '#'. For example,
                // "@Level" counts as a tag, while "Red" is literal text.
                bool isTagText = !textEmpty && (state.Value.StartsWith('@') || state.Value.StartsWith('#'));

                string indexExpr = selectedIndex.Expression != null ? selectedIndex.Expression.Trim() : string.Empty;
                bool indexEmpty = string.IsNullOrEmpty(indexExpr);
                bool isTagIndex = !indexEmpty && (indexExpr.StartsWith('@') || indexExpr.StartsWith('#'));

                for (int itemIndex = 0; itemIndex < CBItems.Count; itemIndex++)
                {
                    string itemText = comboItems[itemIndex].Text.Expression;

                    // '@' items get their script from BuildOptionScript, which is also told
                    // whether the selected text is tag-bound.
                    if (itemText.StartsWith('@'))
                    {
                        ret += BuildOptionScript(itemText, id, ref optionIndex, isTagText);
                    }
                    else
                    {
                        // Only literal, non-empty items get a language lookup. The counter still
                        // advances for '#' and empty items, so option ids keep matching item
                        // positions.
                        if (!itemText.StartsWith('#') && LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(itemText))
                            tb += "\t\t\t\tdocument.getElementById('opt" + optionIndex + id + "').firstChild.textContent = " + LanguageHelper.GetHtmlLanguegeValue(itemText, true);
                        optionIndex++;
                    }
                }

                // Both names are fixed here because the index branch may call the text-change
                // function and the text branch may call the index-change function.
                string changeIndexFunc = "Expr_" + id + "_ChangeSelectedIndex";
                string changeTextFunc = "Expr_" + id + "_ChangeSelectedText";

                // The index functions are generated only when the expression resolves to a known
                // tag.
                if (isTagIndex && TagManager.GetITag(selectedIndex.Expression) != null)
                {
                    string indexFunc = "Expr_" + id + "_SelectedIndex";
                    ParentDocument.Parse(selectedIndex.Expression, out string indexTag, false, false);
                    // The parsed tag has its trailing '$' removed and is split on ';'. The first
                    // part is the tag name and the second is the index argument, defaulting to
                    // "0". For example, "Tank;3$" gives writeTag "Tank" and writeIndex "3".
                    string[] indexParts = indexTag.TrimEnd('$').Split(';');
                    string writeTag = indexParts.Length != 0 ? indexParts[0] : "";
                    string writeIndex = indexParts.Length > 1 ? indexParts[1] : "0";

                    // The generated function selects the entry only when the index is in range and
                    // differs from lastSelectedIndex, so SelectionChanged is not re-fired on every
                    // identical tag update.
                    ret += "\n\t\t\tfunction " + indexFunc + "() \n\t\t\t{\n\t\t\t\tlet combo = document.getElementById('" + id + "');\n\t\t\t\tlet index = ScriptTagValues[GetKey('" + indexTag.TrimEnd('$') + "')].toString(); \n\t\t\t\tif (combo.length > index && index >= 0 && combo.lastSelectedIndex != index) {\n\t\t\t\t\tcombo[index].selected = true;\n\t\t\t\t\tcombo.lastSelectedIndex = index;\n";

                    if (isTagText)
                        ret += "\n\t\t\t\t\t" + changeTextFunc + "();\n";

                    // The function is registered with its tag, joined by '$'. The change function
                    // writes combo.selectedIndex back to the same tag.
                    ret += "\t\t\t\t\t" + id + "_SelectionChanged();\n\t\t\t\t}\n\t\t\t}\n\t\t\tAddExpressionToList('" + indexFunc + "$" + indexTag.TrimEnd('$') + "'); \n\n\t\t\tfunction " + changeIndexFunc + "() {\n\t\t\t\tlet combo = document.getElementById('" + id + "');\n\t\t\t\tif (combo != undefined)\n\t\t\t\t\tDirectWriteTag('" + writeTag + "', " + writeIndex + " , combo.selectedIndex);\n\t\t\t}\n";
                }

                // A numeric literal index wins; otherwise literal text is looked up by FindIndex.
                // With index empty and text "Blue", this gives the matching item's position, or -1
                // when nothing matches.
                int selIndex = -1;
                if (!indexEmpty && !isTagIndex && int.TryParse(indexExpr, out int parsedIndex))
                    selIndex = parsedIndex;
                else if (!textEmpty && !isTagText)
                    selIndex = comboItems.FindIndex(state.Matches);

                ret += $"\t\t\t{Name.Text}.comboBox.selectedIndex = {selIndex};\n";
                // An edit box, when present, starts with the combo's value.
                ret += $"\t\t\tif ({Name.Text}.edit) {Name.Text}.edit.value = {Name.Text}.comboBox.value;\n";

                if (isTagText)
                {
                    // Starts as the raw expression and is replaced by the tag's registered name
                    // when the tag resolves. The '#' checks below test this name.
                    string tag_name = selectedText.Expression;
                    ITag iTag = TagManager.GetITag(tag_name);

                    if (iTag != null)
                        tag_name = iTag.Name.Value.ToString();

                    ParentDocument.Parse(selectedText.Expression, out string textTag, false, false);

                    string gp = "Expr_" + id + "_SelectedText";
                    ret += "\n\t\t\t" + "function " + gp + "() {\n\t\t\t\tlet combo = document.getElementById('" + id + "');\n";

                    if (InputEnabled.ExpressionBool)
                        ret += "\t\t\tlet comboEdit = document.getElementById('" + id + "Edit');";

                    // A '#' screen tag is read through the screen tag, any other tag directly; the
                    // matching entry is then selected the same way for both.
                    if (tag_name.StartsWith("#"))
                        ret += "\t\t\t\tlet text = GetTagFromScreenTag('" + FormatScreenTag(tag_name.Substring(1)) + "');\n\t\t\t\ttext = ScriptTagValues[GetKey(text)];\n";
                    else
                        ret += "\t\t\t\tlet text = ScriptTagValues[GetKey('" + textTag.TrimEnd('$') + "')].toString();\n";
                    // The generated loop compares the tag text with each option's text, and clears
                    // the selection when none matches.
                    ret += "\t\t\t\tlet found = false;\n\t\t\t\tfor (let i = 0; i < combo.length; i++) {\n\t\t\t\t\tif (text == combo[i].text) {\n\t\t\t\t\t\tfound = true;\n\t\t\t\t\t\tcombo[i].selected=true;\n\t\t\t\t\t\tbreak;\n\t\t\t\t}\n\t\t\t\t}\n\t\t\t\tif (!found) combo.selectedIndex = -1;";

                    if (InputEnabled.ExpressionBool)
                        ret += "\n\n\t\t\t\tcomboEdit.value = text;\n";

                    // After the text is synced, the index tag is also written so both tags agree.
                    if (isTagIndex && TagManager.GetITag(selectedIndex.Expression) != null)
                        ret += "\n\t\t\t\t" + changeIndexFunc + "()";

                    ret += "\n\t\t\t\t" + id + "_SelectionChanged();\n\n\t\t\t}\n\t\t\tAddExpressionToList('" + gp + "$" + textTag.TrimEnd('$') + "');\n\t\t\tfunction " + changeTextFunc + "()\n\t\t\t{\n\t\t\t\tlet combo = document.getElementById('" + id + "');\n\t\t\t\tlet text = '';\n";

                    if (InputEnabled.ExpressionBool)
                        ret += "\t\t\t\tcomboEdit = document.getElementById('" + id + "Edit');\n";

                    // The written text is the selected option's text, or the edit box text when
                    // input is enabled and nothing is selected.
                    ret += "\t\t\t\tif(combo.selectedIndex >= 0)\n\t\t\t\t\ttext = combo[combo.selectedIndex].text;\n";

                    if (InputEnabled.ExpressionBool)
                        ret += "\t\t\t\telse\n\t\t\t\t\ttext = comboEdit.value;\n";

                    string[] textParts = textTag.TrimEnd('$').Split(';');

                    // '#' screen tags are written through WriteScreenTag with their property info.
                    // Other tags use DirectWriteTag with the name and index split from the parsed
                    // tag.
                    if (tag_name.StartsWith("#"))
                    {
                        string screenTag = FormatScreenTag(tag_name.Substring(1));
                        ret += "\n\t\t\t\tWriteScreenTag(GetTagFromScreenTag('" + screenTag + "'), GetScreenTagPropertyInfo('" + screenTag + "'), '" + id + "', 'Value');\n";
                    }
                    else
                        ret += "\t\t\t\tDirectWriteTag(\"" + (textParts.Length != 0 ? textParts[0] : "") + "\"," + (textParts.Length > 1 ? textParts[1] : "0") + ",text.toString());";

                    ret += "\n\t\t\t}\n";
                }

                if (Tooltip.LogicalExpr != null)
                {
                    // A tag-driven tooltip gets its own code, while a static language-dependent
                    // tooltip is deferred to the ready handler.
                    if (Tooltip.LogicalExpr.HasTagExpression)
                        ret += HTMLToolTipCode;
                    else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                        tb += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                }

                List<string> variableList = new List<string>();

                // variableList gathers the names of functions generated by the color expressions,
                // and these are called once the document is ready.
                ret += Background.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref variableList, null, false, "", "", "", "");

                List<string> optionIds = new List<string>();
                // The option ids are passed so the foreground color also reaches each option
                // element, using the same 'opt' + index + name pattern as above.
                for (int i = 0; i < CBItems.Count; i++)
                    optionIds.Add("opt" + i + Name.Text);

                ret += Foreground.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "color", ref variableList, optionIds, false, "", "", "", "");

                // The ready handler is emitted only when there is something to run in it.
                if (variableList.Count > 0 || !string.IsNullOrEmpty(tb))
                {
                    ret += "\n\t\t\t$(document).ready(function() {\n";

                    if (!string.IsNullOrEmpty(tb))
                        ret += tb;

                    foreach (string s in variableList)
                        ret += "\t\t\t" + s + "();\n";

                    if (InputEnabled.ExpressionBool)
                    {
                        // When input is enabled, the edit box is initialized with the selected
                        // option's text, or an empty string when nothing is selected.
                        ret += "\t\t\t\tvar selIndex = document.getElementById('" + Name.Text + "').selectedIndex;\n";
                        ret += "\t\t\t\tvar newValue = selIndex >= 0 ?  document.getElementById('" + Name.Text  + "').options[selIndex].text : '';\n";
                        ret += $"\t\t\t\tdocument.getElementById('{Name.Text}Edit').value = newValue;\n";
                    }

                    ret += "\t\t\t});\n";
                }

                return ret;
            }
        }
    }
}
