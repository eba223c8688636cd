/*
 * Generates the browser-side HTML and JavaScript for a list box when the document is saved as
 * HTML. GetHtmlItemsTags writes one option per atomic tag under a tag name, or a single
 * placeholder option for a dynamic vector. GetHtmlExpressionTags writes matching functions that
 * refresh each option's text from its tag value. Both share a counter passed by ref so that option
 * ids line up. HTMLLogics emits the change handling and the SelectionChanged function, and adds a
 * dynamic reload that depends on listDynOpt and m_bIsDynamicTag, which in this file are set only
 * by GetHtmlItemsTags. CsToJsObjectsList supplies the translated SelectionChanged script that
 * HTMLLogics later looks up by name.
 */
using Graphics.Objects.Properties;
using System;
using System.Collections.Generic;
using WPFHelpers.Compilers;
using Kernel.Tag;
using Kernel.Helpers;
using Editors;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Each option's id is "opt" + cont + objName and its value is cont, so cont must keep
        /// running across calls for ids to stay unique; for example, cont 3 with objName "L1" gives
        /// id "opt3L1" and value '3'.
        /// </summary>
        private string GetHtmlItemsTags(string tagName, string objName, ref int cont)
        {
            string stringToReturn = "";
            string dir = "";
            ITypeString objTag = TagManager.GetRuntimeTagFromTagName(tagName);
            List<ITag> atomicTagNames = new List<ITag>();

            // Horizontal alignment index 2 adds a right-to-left direction to each option's style.
            if (ItemsList.SelectedIndexHorizontal == 2)
                dir = " direction: rtl;";

            if (objTag is DynamicVector)
            {
                // dir is inserted before the last character of the legend style string. A dynamic
                // vector gets one option carrying the vector's atomic name, and its id is
                // remembered for the reload script in HTMLLogics.
                stringToReturn += "\t\t\t\t<option id=\"opt" + cont + objName + "\" " + GetLegendStyle.Insert(GetLegendStyle.Length - 1, dir) + "value='" + cont + "'>" + "@" + objTag.AtomicName + "</option>\n";

                if (listDynOpt == null)
                    listDynOpt = new List<string>();

                listDynOpt.Add("opt" + cont.ToString() + objName);
                m_bIsDynamicTag = true;
                cont++;
            }
            else
            {
                // Otherwise the tag is expanded into its atomic tags, and each one gets an option
                // and advances the counter.
                TagManager.GetAllITags(objTag, atomicTagNames);

                for (int i = 0; i < atomicTagNames.Count; i++)
                {
                    stringToReturn += "\t\t\t\t<option id=\"opt" + cont + objName + "\" " + GetLegendStyle.Insert(GetLegendStyle.Length - 1, dir) + "value='" + cont + "'>" + "@" + atomicTagNames[i].AtomicName + "</option>\n";
                    cont++;
                }
            }

            return stringToReturn;
        }

        public override string HTMLLogics
        {
            get
            {
                string newHTMLLogic;
                newHTMLLogic = base.HTMLLogics;
                newHTMLLogic += "\t\t$(document).ready(function() {\n";
                newHTMLLogic += "\t\t\t$('#" + Name.Text + "').change(function()\t{\n";

                // With an e-signature, the new value is parked in nextValue and the select is
                // reset to lastValue, which the click handler below records. The change is applied
                // only when the signature window calls back into _SelectionChanged.
                if (Esign.HasEsign)
                {
                    newHTMLLogic += "\t\t\t\t" + Name.Text + ".nextValue = document.getElementById('" + Name.Text + "').value;\n";
                    newHTMLLogic += "\t\t\t\tdocument.getElementById('" + Name.Text + "').value = " + Name.Text + ".lastValue;\n";
                    newHTMLLogic += "\t\t\t\tShowEsignWindow('" + this.ParentName + "','" + Name.Text + "', '" + Name.Text + "_SelectionChanged');\n";
                }
                else
                {
                    // Without an e-signature, the selection is handled immediately with canWrite
                    // true.
                    newHTMLLogic += "\t\t\t\t" + Name.Text + "_SelectionChanged(true);\n";
                }

                newHTMLLogic += "\t\t\t});\n";

                if (Esign.HasEsign)
                {
                    newHTMLLogic += "\t\t\t$('#" + Name.Text + "').click(function()\t{\n";
                    newHTMLLogic += "\t\t\t\t" + Name.Text + ".lastValue = document.getElementById('" + Name.Text + "').value;\n";
                    newHTMLLogic += "\t\t\t});\n";
                }

                newHTMLLogic += "\t\t});\n";
                newHTMLLogic += "\t\tfunction " + Name.Text + "_SelectionChanged(canWrite) { \n";
                newHTMLLogic += "\t\t\tif(canWrite) { \n";

                if (Esign.HasEsign)
                    newHTMLLogic += "\t\t\t\tdocument.getElementById('" + Name.Text + "').value = " + Name.Text + ".nextValue\n";

                if (!string.IsNullOrEmpty(SelectionChanged.Code))
                {
                    // Fetches the JavaScript that CsToJsObjectsList registered under the same
                    // generated function name.
                    string jsCode = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(SelectionChanged.FunctionName), false, null);
                    newHTMLLogic += ParentDocument.MakeLeftIdentation(jsCode.TrimStart(), "\t\t\t\t");
                }

                // The typeof guards call the selected-index and selected-text expression functions
                // only if the page defines them.
                newHTMLLogic += "\t\t\t\tif(typeof Expr_" + Name.Text + "_ChangeSelectedIndex !== 'undefined')\n";
                newHTMLLogic += "\t\t\t\t\tExpr_" + Name.Text + "_ChangeSelectedIndex();\n";
                newHTMLLogic += "\t\t\t\tif(typeof Expr_" + Name.Text + "_ChangeSelectedText !== 'undefined')\n";
                newHTMLLogic += "\t\t\t\t\tExpr_" + Name.Text + "_ChangeSelectedText();\n";
                newHTMLLogic += "\t\t\t}\n\t\t}";

                // On window load, each dynamic placeholder is toggled off and on, ReloadDynamic
                // runs while isReloading is true, and then every placeholder is hidden again.
                if (m_bIsDynamicTag)
                {
                    newHTMLLogic += "\t\t\t$(window).load(function(){\n";
                    newHTMLLogic += "\t\t\t\t" + Name.Text + ".isReloading = true;\n";

                    foreach (string item in listDynOpt)
                    {
                        newHTMLLogic += "\t\t\t\tjQuery(" + item + ").toggleOption(false);\n";
                        newHTMLLogic += "\t\t\t\tjQuery(" + item + ").toggleOption(true);\n";
                    }

                    newHTMLLogic += "\t\t\t\t" + Name.Text + ".ReloadDynamic(\"" + Name.Text + "\");\n";

                    foreach (string item in listDynOpt)
                    {
                        newHTMLLogic += "\t\t\t\tjQuery(" + item + ").toggleOption(false);\n";
                    }

                    newHTMLLogic += "\t\t\t\t" + Name.Text + ".isReloading = false;\n";
                    newHTMLLogic += "\t\t\t});";
                }

                newHTMLLogic = RemovePHIFunctionPolymorphism(newHTMLLogic);

                return newHTMLLogic;
            }
        }

        /// <summary>
        /// Adds the translated SelectionChanged script only when it has code. A syntax error is
        /// logged and flags the document, but the code is still parsed and added.
        /// </summary>
        public override IList<CsToJsObject> CsToJsObjectsList
        {
            get
            {
                IList<CsToJsObject> list = base.CsToJsObjectsList;

                string strClass = "";
                string strHeader = "";
                if (!string.IsNullOrEmpty(SelectionChanged.Code))
                {
                    if (SelectionChanged.HasError)
                    {
                        AbstractPropertyContainer.GenerateLogMessageOnSaveHTML(new Kernel.Exceptions.ScriptSyntaxException(string.Format(ConfigSuite.Internationalization.StringTable.HTMLSave_ExprException, this.Name.Text, SelectionChanged.DisplayFunctionName, ConfigSuite.Internationalization.StringTable.HTMLSave_ScriptSyntaxMessage)), ParentDocument);
                        ParentDocument.HasError = true;
                    }

                    string code = ParentDocument.Parse(SelectionChanged.Code, out strHeader, false, false);
                    list.Add(new CsToJsObject(GenerateCsToJsFunctionName(SelectionChanged.FunctionName), code, true, "void"));
                }

                strClass = null;
                strHeader = null;

                return list;
            }
        }

        /// <summary>
        /// Must advance count in step with GetHtmlItemsTags. A dynamic vector consumes one count
        /// and emits nothing, so the ids of later options still match.
        /// </summary>
        private string GetHtmlExpressionTags(string tagName, string objName, ref int count, bool addSelectedText)
        {
            string stringToReturn = "";
            string outParameterFunctionGeneration = "";

            ITypeString objTag = TagManager.GetRuntimeTagFromTagName(tagName);

            if (objTag is DynamicVector)
            {
                count++;
                return stringToReturn;
            }

            List<ITag> atomicTagNames = new List<ITag>();
            TagManager.GetAllITags(objTag, atomicTagNames);
            for (int i = 0; i < atomicTagNames.Count; i++)
            {
                outParameterFunctionGeneration = "";

                string tag = atomicTagNames[i].Name.ValueString;

                // Tag names containing a slash are shortened with Paths.GetParcialPath before they
                // are parsed.
                if (tag.Contains("/"))
                {
                    tag = Paths.GetParcialPath(tag);
                }

                // Wraps the tag in a one-line assignment so the parser can translate it. The text
                // after the first '=' with the trailing semicolon removed is the JavaScript
                // expression; for example, "var a = X;" yields "X".
                string data = "var a = @" + tag + ";";
                string JsVarString = "Expr_opt" + count + objName + "_Text";

                stringToReturn += "\t\t\tfunction " + JsVarString + "()\n\t\t\t{\n";

                data = ParentDocument.Parse(data, out outParameterFunctionGeneration, false, false).TrimEnd('\n');
                data = data.Substring(data.IndexOf('=') + 1).Trim().TrimEnd(';');

                // When the parser's header output contains "#", the assignment is guarded against
                // an undefined value.
                string checkDefined = outParameterFunctionGeneration.Contains("#") ? "\t\t\t\tif(" + data + " != undefined)\n" : "";
                stringToReturn += checkDefined + "\t\t\t\tdocument.getElementById('opt" + count + objName + "').text = ";

                // The function name plus "$" plus the parser header becomes the key passed to
                // AddExpressionToList.
                string compiledDataName = JsVarString + "$" + outParameterFunctionGeneration;

                // A parsed expression with a header is emitted as a value converted to a string,
                // and Float tags are first formatted to NumberOfDecimals. Any other result is
                // emitted as a string literal, with double quotes replaced by spaces.
                if (data != string.Empty && outParameterFunctionGeneration != string.Empty)
                {
                    if (GetTagType("@" + atomicTagNames[i].Name.ValueString) == "Float")
                    {
                        data = ParseTagFloatHtml(data, NumberOfDecimals.Value);
                    }

                    stringToReturn += data + ".toString();\n";
                }
                else
                    stringToReturn += "\"" + data.Replace('"', ' ').Trim() + "\";\n";

                // If this option is currently selected, the list's selected-text expression is
                // refreshed as well.
                if (addSelectedText)
                {
                    stringToReturn += "\t\t\t\tif(document.getElementById('opt" + count + objName + "').selected)\n";
                    stringToReturn += "\t\t\t\t\tExpr_" + objName + "_ChangeSelectedText();\n";
                }

                stringToReturn += "\t\t\t}\n\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(compiledDataName) + "');\n";
                count++;
            }

            return stringToReturn;
        }
    }
}
