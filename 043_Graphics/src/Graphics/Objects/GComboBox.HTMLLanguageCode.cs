/*
 * Generates JavaScript text for the HTML export of a combo box. BuildOptionScript expands a named
 * tag into its tags and, for each, emits a function that writes the tag's value into a numbered
 * option element, then registers it through AddExpressionToList. The ref counter opt advances once
 * per tag, so callers keep option ids aligned across calls. HTMLLanguageCode emits the
 * language-dependent tooltip and item texts when languages are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

using ConfigSuite.AttributeHelper;
using Memento;
using Kernel;

using System.Windows.Interop;
using System.Security.Policy;
using Graphics.Objects.Properties;
using ImagesEditor;
using ServiceCommonTypes;
using WPFHelpers;
using Kernel.Helpers;
using Kernel.Tag;
using System.Windows.Forms;

namespace Graphics.Objects
{
    public partial class GComboBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        string BuildOptionScript(string tagName, string listName, ref int opt, bool withSelectionHandler)
        {
            string document = string.Empty;
            string name, name2, jsParsM;

            ITypeString runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName);
            // A DynamicVector emits no script but still uses up one option index, so later option
            // ids stay in step.
            if (runtimeTag is DynamicVector)
            {
                opt = opt + 1;
                return document;
            }

            List<ITag> tags = new List<ITag>();
            TagManager.GetAllITags(runtimeTag, tags);

            for (int index = 0; index < tags.Count; index++)
            {
                string tag = "";
                string tagPath = tags[index].Name.ValueString;
                if (tagPath.Contains("/"))
                {
                    // Tag paths containing '/' are shortened with Paths.GetParcialPath before
                    // being placed in the expression.
                    tagPath = Paths.GetParcialPath(tagPath);
                }
                // The tag is wrapped in a dummy assignment so ParentDocument.Parse can translate
                // it. The next steps keep only the right-hand side: "var a = X;" becomes "X".
                jsParsM = "var a = @" + tagPath + ";";

                // With opt = 2 and listName "Cb1", the function is named "Expr_opt2Cb1_Text" and
                // targets the element 'opt2Cb1'.
                name = $"Expr_opt{opt}{listName}_Text";
                document += $"\t\t\tfunction {name}()\n\t\t\t{{\n";

                jsParsM = ParentDocument.Parse(jsParsM, out tag, false, false).TrimEnd('\n');
                jsParsM = jsParsM.Substring(jsParsM.IndexOf('=') + 1).Trim().TrimEnd(';');

                // When the parsed tag contains '#', the assignment is guarded so an undefined
                // value is not written.
                if (tag.Contains('#'))
                {
                    document += $"\t\t\t\tif({jsParsM} != undefined)\n";
                }
                document += $"\t\t\t\tdocument.getElementById('opt{opt.ToString()}{listName}').text = ";

                // The function name and the tag are joined with '$' so ParseAddExpressionTags can
                // register the function together with its tag.
                name2 = name + "$" + tag;

                // With no parsed expression or no tag, a string literal is written instead, with
                // double quotes turned into spaces so the literal stays valid.
                if (jsParsM == string.Empty || tag == string.Empty)
                {
                    document += "\"" + jsParsM.Replace('"', ' ').Trim() + "\";\n";
                }
                else
                {
                    // Float tags are formatted to the control's NumberOfDecimals before conversion
                    // to text.
                    if (GetTagType("@" + tags[index].Name.ValueString) == "Float")
                    {
                        jsParsM = ParseTagFloatHtml(jsParsM, NumberOfDecimals.Value);
                    }
                    document += $"{jsParsM}.toString();\n";
                }

                // When input is enabled, the value is also copied into the list element and, if
                // this option is selected, into the edit box.
                if (InputEnabled.ExpressionBool)
                {
                    document += $"\t\t\t\tdocument.getElementById('opt{opt.ToString()}{Name.Text}List').value = {jsParsM}.toString();\n";
                    document += $"\t\t\t\tif(document.getElementById('opt{opt.ToString()}{Name.Text}').selected)\n";
                    document += $"\t\t\t\t\tdocument.getElementById('{Name.Text}Edit').value = {jsParsM}.toString();\n";
                }

                if (withSelectionHandler)
                {
                    document += $"\t\t\t\tif(document.getElementById('opt{opt.ToString()}{listName}').selected)\n";
                    document += $"\t\t\t\t\tExpr_{listName}_ChangeSelectedText();\n";
                }

                document += $"\t\t\t}}\n";
                document += $"\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(name2)}');\n";

                opt = opt + 1;
            }

            return document;
        }
        public override string HTMLLanguageCode
        {
            get
            {
                int opt = 0;
                string Name;
                string document;
                Name = this.Name.Text;
                document = string.Empty;
                if (LanguageHelper.IsLanguageEnabled)
                {
                    if (!string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        // LogicalExpr is built lazily from the expression before HasTagExpression
                        // is checked; tooltips that contain tag expressions are not emitted here.
                        if (Tooltip.LogicalExpr == null)
                        {
                            Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                        }
                        if (!Tooltip.LogicalExpr.HasTagExpression)
                        {
                            document += $"\t\t\t\tdocument.getElementById('{Name}').title = {LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true)}";
                        }
                    }

                    foreach (var item in CBItems)
                    {
                        // opt indexes comboItems while iterating CBItems, so comboItems needs at
                        // least as many entries as CBItems.
                        string text = comboItems[opt].Text.Expression;
                        if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(text))
                        {
                            document += $"\t\t\t\t$('#opt{opt}{Name}').text({LanguageHelper.GetHtmlLanguegeValue(text, false)});\n";
                        }
                        opt++;
                    }
                }
                return document;
            }
        }
    }
}
