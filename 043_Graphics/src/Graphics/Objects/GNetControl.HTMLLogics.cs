/*
 * Extends the inherited HTMLLogics text with generated JavaScript for two kinds of hosted control,
 * and returns the inherited text unchanged for unsupported controls or any other control type. For
 * a slider it initialises the jQuery UI slider, emits one script block per mapped property, and
 * adds slide handlers that write back to the bound tag. For a DateTimePicker it sets the element's
 * value from the bound tag, then adds change and Enter-key handlers that write the value back
 * through WriteTag or WriteScreenTag. Every generated line passes through
 * ParentDocument.ParseLine, whose expression output decides whether the line is wrapped in a
 * registered function or emitted inline.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using Graphics.Dialogs.Controls;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// Application controls
    /// </summary>
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        public override string HTMLLogics
        {
            get
            {
                // Generated script is appended to the inherited text, so the base output always
                // comes first.
                string lHTMLAx = base.HTMLLogics;

                if (!IsSupported)
                {
                    return lHTMLAx;
                }

                Dictionary<String, String> PropertyToHTMLMap = null;
                string lControlType = this.controlTypeName;

                if (lControlType == "System.Windows.Controls.Slider")
                {
                    lHTMLAx += "\t\t\t$('#" + this.Name.Text + "').slider();\n";
                    // Maps control property names to slider option names; any configured property
                    // not listed here is skipped.
                    PropertyToHTMLMap = new Dictionary<string, string>() { { "IsEnabled", "disabled" }, { "Maximum", "max" }, { "Minimum", "min" }, { "Value", "value" } };

                    foreach (PropertiesConfiguration lProperty in this.content.ControlProperties)
                    {
                        if (!PropertyToHTMLMap.ContainsKey(lProperty.PropertyName))
                            continue;

                        // Value and tag name both start as PropertyTag. lValue switches to the
                        // "@"-prefixed name only when the tag manager recognises its main tag. For
                        // example, "Speed" becomes lTagName "@Speed", and lValue becomes "@Speed"
                        // only if a manager is found.
                        string lValue = lProperty.PropertyTag;
                        string lTagName = lProperty.PropertyTag;
                        if (lValue == null)
                            continue;
                        if (lTagName == null)
                            continue;

                        if (!lTagName.StartsWith("@"))
                            lTagName = "@" + lTagName;

                        VectorTagEnumerator lTagEnum = new VectorTagEnumerator(lTagName, null);
                        if (lTagEnum.MoveNext() && TagManager.GetManagerFromTagName(lTagEnum.Current.MainTag) != null)
                            lValue = lTagName;

                        // Function name joins control name and property, for example
                        // "Slider1_Value", and also prefixes the registered expression name.
                        string lFunctionName = this.Name.Text + "_" + lProperty.PropertyName;
                        string lFunctionHeader = "\t\t\tfunction " + lFunctionName + "()\n\t\t\t{\n";

                        string lLine = "";
                        // Negated because the slider option is "disabled", the inverse of
                        // IsEnabled.
                        if (lProperty.PropertyName == "IsEnabled")
                            lLine = "\t\t\t\t$('#" + this.Name.Text + "').slider('option', '" + PropertyToHTMLMap[lProperty.PropertyName] + "', !" + lValue + ");\n";
                        else
                            lLine = "\t\t\t\t$('#" + this.Name.Text + "').slider('option', '" + PropertyToHTMLMap[lProperty.PropertyName] + "', " + lValue + ");\n";

                        string lExpression = "";
                        // ParseLine rewrites the line and reports an expression through
                        // lExpression. When one is reported, the line is wrapped in the named
                        // function and registered with AddExpressionToList as
                        // "function$expression". Otherwise the parsed line is appended as a
                        // one-off statement.
                        lLine = ParentDocument.ParseLine(lLine, 0, ref lExpression, 0, false, false);

                        if (lExpression != "")
                        {
                            lHTMLAx += lFunctionHeader + lLine + "\t\t\t}\n";
                            string lExpressionName = lFunctionName + "$" + lExpression;
                            lHTMLAx += "\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(lExpressionName) + "');\n";

                            // Only the Value property gets write-back handlers. Both slide and
                            // slidechange assign to the raw tag name, and ParseLine is reused on
                            // each handler line.
                            if (lProperty.PropertyName.ToLower() == "value")
                            {
                                lLine = "\t\t\t$( '#" + this.Name.Text + "' ).on( 'slide', function( event, ui ) {" + lTagName + " = ui.value;} );";
                                lLine = ParentDocument.ParseLine(lLine, 0, ref lExpression, 0, false, false);
                                lHTMLAx += lLine + "\n";

                                lLine = "\t\t\t$( '#" + this.Name.Text + "' ).on( 'slidechange', function( event, ui ) {" + lTagName + " = $( '#" + this.Name.Text + "' ).slider( 'value' );} );";
                                lLine = ParentDocument.ParseLine(lLine, 0, ref lExpression, 0, false, false);
                                lHTMLAx += lLine + "\n";
                            }
                        }
                        else
                        {
                            lHTMLAx += lLine;
                        }
                    }

                    // Slider output ends here, so the DateTimePicker section never runs for
                    // sliders.
                    return lHTMLAx;
                }

                if (lControlType != "System.Windows.Forms.DateTimePicker")
                {
                    return lHTMLAx;
                }

                // Holds the tag bound to Value. If several Value entries exist, the last one wins.
                // If none exists, it stays empty and the handlers below are still emitted with an
                // empty tag name and address 0.
                string lExec = "";
                PropertyToHTMLMap = new Dictionary<string, string>() { { "IsEnabled", "disabled" }, { "Value", "value" } };

                foreach (PropertiesConfiguration lProperty in this.content.ControlProperties)
                {
                    if (!PropertyToHTMLMap.ContainsKey(lProperty.PropertyName))
                        continue;

                    string lValue = lProperty.PropertyTag;
                    string lTagName = lProperty.PropertyTag;
                    if (lValue == null)
                        continue;
                    if (lTagName == null)
                        continue;

                    if (!lTagName.StartsWith("@"))
                        lTagName = "@" + lTagName;

                    VectorTagEnumerator lTagEnum = new VectorTagEnumerator(lTagName, null);
                    if (lTagEnum.MoveNext() && TagManager.GetManagerFromTagName(lTagEnum.Current.MainTag) != null)
                        lValue = lTagName;

                    string lFunctionName = this.Name.Text + "_" + lProperty.PropertyName;
                    string lFunctionHeader = "\t\t\tfunction " + lFunctionName + "()\n\t\t\t{\n";

                    string lLine = "";
                    if (lProperty.PropertyName != "IsEnabled")
                    {
                        if (lProperty.PropertyName == "Value")
                        {
                            // A "#" screen-tag prefix is kept as is. Any other name gets "@", so
                            // the checks below can tell screen tags from regular tags.
                            lExec = lProperty.PropertyTag;
                            if (!lProperty.PropertyTag.StartsWith("#") && !lProperty.PropertyTag.StartsWith("@"))
                                lExec = "@" + lProperty.PropertyTag;
                            lLine = "\t\t\t\tdocument.getElementById('" + this.Name.Text + "').value = " + lExec + ";\n";
                        }
                        else
                        {
                            lLine = "\t\t\t\t$('#" + this.Name.Text + "').datapicker('option', '" + PropertyToHTMLMap[lProperty.PropertyName] + "', " + lValue + ");\n";
                        }
                    }

                    string lExpression = "";
                    lLine = ParentDocument.ParseLine(lLine, 0, ref lExpression, 0, false, false);

                    if (lExpression != "")
                    {
                        lHTMLAx += lFunctionHeader + lLine + "\t\t\t}\n";
                        string lExpressionName = lFunctionName + "$" + lExpression;
                        lHTMLAx += "\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(lExpressionName) + "');\n";
                    }
                    else
                    {
                        lHTMLAx += lLine;
                    }
                }

                // Property index passed to WriteTag. It stays 0 unless a dotted property name
                // resolves to a non-negative index on the tag.
                Int32 lAddress = 0;
                if (lExec.StartsWith("@"))
                {
                    ITag lTag = Kernel.Tag.TagManager.GetITag(lExec);
                    string lPropertName = "";
                    // For "@Motor.Speed" the text after the last dot, "Speed", is looked up on the
                    // tag. A negative index leaves the address at 0.
                    if (lExec.Contains("."))
                    {
                        lPropertName = lExec.Substring(lExec.LastIndexOf(".") + 1);
                        if (lTag != null && lTag.GetPropertyIndex(lPropertName) >= 0)
                            lAddress = lTag.GetPropertyIndex(lPropertName);
                    }
                    // Replaces the "@" reference with the tag's own name value. If the tag is not
                    // found, lExec keeps its "@" form.
                    if (lTag != null)
                        lExec = lTag.Name.Value.ToString();
                }

                // The change handler writes the element's current value back whenever the picker
                // changes.
                lHTMLAx += "\t$('#" + this.Name.Text + "').change(function(e)\n";
                lHTMLAx += "\t{\n";
                // Screen tags drop the "#" and go through FormatScreenTag. The tag and property
                // info are then looked up at runtime from that formatted name.
                if (lExec.StartsWith("#"))
                {
                    string lScreenTag = FormatScreenTag(lExec.Substring(1));
                    lHTMLAx += "\t\tWriteScreenTag(GetTagFromScreenTag('" + lScreenTag + "'), GetScreenTagPropertyInfo('" + lScreenTag + "'), '" + this.Name.Text + "', 'Value');\n";
                }
                else
                {
                    lHTMLAx += "\t\tWriteTag(\"" + lExec + "\", " + lAddress + ", '" + this.Name.Text + "', 'Value');\n";
                }
                lHTMLAx += "\t});\n";

                // Pressing Enter (keyCode 13) performs the same write as the change handler.
                // Returning false stops the browser's default handling of the key.
                lHTMLAx += "\t$('#" + this.Name.Text + "').keypress(function(e)\n";
                lHTMLAx += "\t{\n";
                lHTMLAx += "\t\tif (e.keyCode == 13) {\n";
                lHTMLAx += "\t\t\tvar tb = document.getElementById('" + this.Name.Text + "');\n";
                if (lExec.StartsWith("#"))
                {
                    string lScreenTag = FormatScreenTag(lExec.Substring(1));
                    lHTMLAx += "\t\t\tWriteScreenTag(GetTagFromScreenTag('" + lScreenTag + "'), GetScreenTagPropertyInfo('" + lScreenTag + "'), '" + this.Name.Text + "', 'Value');\n";
                }
                else
                {
                    lHTMLAx += "\t\t\tWriteTag(\"" + lExec + "\"," + lAddress + ", '" + this.Name.Text + "', 'Value');\n";
                }
                lHTMLAx += "\t\t\treturn false;\n";
                lHTMLAx += "\t\t}\n";
                lHTMLAx += "\t});\n";

                return lHTMLAx;
            }
        }
    }
}
