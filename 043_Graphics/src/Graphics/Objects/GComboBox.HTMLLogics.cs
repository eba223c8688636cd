/*
 * Produces the client-side JavaScript for a combo box in the HTML export and registers its
 * selection-changed script for C#-to-JavaScript translation. HTMLLogics starts from the base
 * script and may add an Enter-key handler on the companion edit box that writes the typed value to
 * a tag. It then wires the combo's change event to an e-signature flow, to expression callbacks or
 * to a plain SelectionChanged function, and can append a window-load block that reloads dynamic
 * options. CsToJsObjectsList adds the parsed SelectionChanged code under the name from
 * GenerateCsToJsFunctionName, the same name HTMLLogics passes to GetJsCodeByFunctionName to fetch
 * the translated body.
 */
using System;
using System.Collections.Generic;
using Editors;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Exceptions;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        public override string HTMLLogics
        {
            get
            {
                string HTMLLogics = "";

                HTMLLogics = base.HTMLLogics;

                // The Enter-key handler is emitted only when input is enabled, and it targets the
                // element whose id is the combo name followed by "Edit".
                if (InputEnabled.ExpressionBool)
                {
                    string TextBoxEditName = Name.Text + "Edit";

                    HTMLLogics += string.Format("\t$('#{0}').keypress(function(e)\n", TextBoxEditName);
                    HTMLLogics += "\t{\n";

                    // keyCode 13 is Enter, and the emitted handler returns false so the key's
                    // default action is suppressed.
                    HTMLLogics += string.Format("\t\tif (e.keyCode == 13 ) {{\n");
                    HTMLLogics += string.Format("\t\t\tvar tb = document.getElementById('{0}');\n", TextBoxEditName);

                    string TextTag = "";
                    ParentDocument.Parse(selectedText.Expression, out TextTag, false, false);

                    if (!string.IsNullOrEmpty(TextTag))
                    {
                        // Parse's output is split at ';': the first part is the read function and
                        // the second the tag name with '$' removed, so "f;$T1" gives f and T1.
                        string ReadFunctionHTML = TextTag.Split(';')[0];
                        string WriteTagName = TextTag.Split(';')[1].Replace("$", "");

                        HTMLLogics += "\t\t\tWriteTag(\"" + ReadFunctionHTML + "\"," + WriteTagName + ", '" + TextBoxEditName + "', 'Value');\n" +
                        " \t\t  \n";
                    }

                    HTMLLogics += string.Format("\t\t\treturn false;\n");

                    HTMLLogics += "\t\t}\n";
                    HTMLLogics += string.Format("\t}});\n");
                }

                HTMLLogics += string.Format("\t\t$(document).ready(function() {{\n\t\t\t$('#{0}').change(function()\t{{\n", Name.Text);

                // With an e-signature, the change handler stores the new value in nextValue, puts
                // the combo and edit box back to lastValue, and opens the signature window with
                // the SelectionChanged function as its callback.
                if (Esign.HasEsign)
                {
                    HTMLLogics += string.Format("\t\t\t\t{0}.nextValue = {0}.comboBox.value;\n" +
                                                "\t\t\t\t{0}.comboBox.value = {0}.lastValue;\n" +
                                                "\t\t\t\tif ({0}.edit) {0}.edit.value = {0}.lastValue == undefined ? '' : {0}.lastValue;\n" +
                                                "\t\t\t\tShowEsignWindow('{1}', '{0}', '{0}_SelectionChanged');\n"
                                                , Name.Text, ParentName);
                }
                else if (SelectedIndex.IsExpression(SelectedIndex.Expr) || SelectedText.IsExpression(SelectedText.Expr))
                {
                    // The typeof guards call the expression functions only if they are defined on
                    // the page.
                    HTMLLogics += "\t\t\t\tif(typeof Expr_" + Name.Text + "_ChangeSelectedIndex !== 'undefined')\n\t\t\t\t\tExpr_" + Name.Text + "_ChangeSelectedIndex();\n";
                    HTMLLogics += "\t\t\t\tif(typeof Expr_" + Name.Text + "_ChangeSelectedText !== 'undefined')\n\t\t\t\t\tExpr_" + Name.Text + "_ChangeSelectedText();\n";
                }
                else
                {
                    HTMLLogics += "\t\t\t\t" + Name.Text + "_SelectionChanged();\n";
                }

                HTMLLogics += "\t\t\t});\n\t\t});\n";

                if (Esign.HasEsign)
                {
                    // In the e-signature variant the function takes a flag: false discards the
                    // pending choice by resetting nextValue to lastValue, while true commits
                    // nextValue to lastValue, the combo and the edit box.
                    HTMLLogics += string.Format("\t\tfunction {0}_SelectionChanged(changed) {{ " +
                                                "\n\t\t\tif (!changed) {{\n\t\t\t\t" +
                                                "{0}.nextValue = {0}.lastValue;\n\t\t\t\treturn;" +
                                                "\n\t\t\t}}\n\t\t\t\t{0}.lastValue = {0}.nextValue;\n\t\t\t\t{0}.comboBox.value = {0}.nextValue;\n"
                                                , Name.Text);

                    HTMLLogics += string.Format("\t\t\t\tif ({0}.edit) {0}.edit.value = {0}.nextValue;\n", Name.Text);
                }
                else
                {
                    HTMLLogics += "\t\tfunction " + Name.Text + "_SelectionChanged() { \n";
                }

                // The function body is still open here, so the user script is indented inside it
                // before the closing brace is appended.
                if (!string.IsNullOrEmpty(SelectionChanged.Code))
                {
                    string fInitSelectionChanged = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(SelectionChanged.FunctionName), false, null);

                    HTMLLogics += ParentDocument.MakeLeftIdentation(fInitSelectionChanged.TrimStart(), "\t\t\t\t");
                }

                HTMLLogics += "\n\t\t}";

                // While options are toggled and reloaded, the load block sets isReloading to true
                // on the combo object and sets it back to false at the end.
                if (emitWindowLoad)
                {
                    HTMLLogics += "\t\t\t$(window).load(function(){\n";
                    HTMLLogics += "\t\t\t\t" + Name.Text + ".isReloading = true;\n";

                    // Each dynamic option is hidden and then shown before ReloadDynamic runs, and
                    // all of them are hidden again afterwards.
                    foreach (string option in dynamicNames)
                    {
                        HTMLLogics += string.Format("\t\t\t\tjQuery({0}).toggleOption(false);\n", option);
                        HTMLLogics += string.Format("\t\t\t\tjQuery({0}).toggleOption(true);\n", option); // Tutte le opzioni vengono mostrate
                    }

                    HTMLLogics += "\t\t\t\t" + Name.Text + ".ReloadDynamic(\"" + Name.Text + "\");\n";

                    foreach (string option in dynamicNames)
                        HTMLLogics += string.Format("\t\t\t\tjQuery({0}).toggleOption(false);\n", option);

                    // When both are set, the SelectedIndex expression takes precedence over
                    // SelectedText.
                    if (!string.IsNullOrEmpty(SelectedIndex.Expr))
                    {
                        HTMLLogics += "\t\t\t\tExpr_" + Name.Text + "_SelectedIndex();\n";
                    }
                    else if (!string.IsNullOrEmpty(SelectedText.Expr))
                    {
                        HTMLLogics += "\t\t\t\tExpr_" + Name.Text + "_SelectedText();\n";
                    }

                    HTMLLogics += "\t\t\t\t" + Name.Text + ".isReloading = false;\n";

                    HTMLLogics += "\t\t\t});";
                }

                HTMLLogics = base.RemovePHIFunctionPolymorphism(HTMLLogics);

                return HTMLLogics;
            }
        }

        public override IList<WPFHelpers.Compilers.CsToJsObject> CsToJsObjectsList
        {
            get
            {
                var cs = base.CsToJsObjectsList;

                string JsFunctionScript = "";
                string HTMLFunction = "";

                if (!string.IsNullOrEmpty(SelectionChanged.Code))
                {
                    // A syntax error is logged and the document is flagged, but the code is still
                    // parsed and added below.
                    if (SelectionChanged.HasError)
                    {
                        Editors.AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(new ScriptSyntaxException(string.Format(StringTable.HTMLSave_ExprException,
                        Name.Text, SelectionChanged.DisplayFunctionName, StringTable.HTMLSave_ScriptSyntaxMessage)), ParentDocument);

                        ParentDocument.HasError = true;
                    }

                    // Only the returned script is used; the HTMLFunction output of Parse is
                    // discarded.
                    JsFunctionScript = ParentDocument.Parse(SelectionChanged.Code, out HTMLFunction, false, false);

                    cs.Add(new WPFHelpers.Compilers.CsToJsObject(GenerateCsToJsFunctionName(SelectionChanged.FunctionName), JsFunctionScript, true, "void"));
                }

                JsFunctionScript = null;
                HTMLFunction = null;

                return cs;
            }
        }
    }
}
