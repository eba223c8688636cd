/*
 * Builds the HTML markup that stands in for a hosted control on a web page, choosing an element by
 * the control's type name: a div for list views, a datetime-local input for date pickers, a range
 * input for sliders and track bars, and a select for list boxes. Tags from the control's
 * configured properties supply values for the markup. A control flagged as unsupported gets a div
 * holding a localized message instead, and a supported type matching no branch yields an empty
 * string.
 */
#region

using System;
using System.Text;
using ConfigSuite.Internationalization;
using Graphics.Dialogs.Controls;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Newtonsoft.Json;
using Environment = System.Environment;

#endregion

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        public override string HTMLBodyCode
        {
            get
            {
                var sb = new StringBuilder();
                // Encoded once up front so each branch can place it inside a title attribute.
                var tooltip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
                if (!IsSupported)
                {
                    // The style text gets a closing quote appended here and in each branch below.
                    sb.AppendLine(string.Format("<div id=\"{0}\"{1}>{2}</div>", Name.Text, GetStyle + "\"",
                        StringTable.GNetControl_WebNotSupported));
                    return sb.ToString();
                }

                var typeName = controlTypeName;

                if (typeName == "System.Windows.Forms.ListView")
                {
                    sb.AppendLine(string.Format("<div id=\"{0}\" title=\"{2}\" {1}></div>", Name.Text, GetStyle + "\"",
                        tooltip));
                }
                else if (typeName == "System.Windows.Forms.DateTimePicker")
                {
                    var value = "";
                    // Each property with a non-null tag passes through the prefix check, so once
                    // any such property exists the value carries a leading '@'; if none has a tag
                    // it stays empty.
                    foreach (var pr in content.ControlProperties)
                    {
                        if (pr.PropertyTag == null)
                            continue;
                        if (pr.PropertyName == "Value")
                            value = pr.PropertyTag;
                        // Tag references are passed with a leading '@'
                        if (!value.StartsWith("@"))
                            value = "@" + value;
                    }

                    sb.AppendLine(string.Format("<input id=\"{0}\" title=\"{3}\" type=\"datetime-local\" {1} value=\"{2}\">", Name.Text,
                        GetStyle + "\"", value, tooltip));
                }
                else if (typeName == "System.Windows.Controls.Slider" || typeName == "System.Windows.Forms.TrackBar")
                {
                    string min = "";
                    string max = "";
                    var value = "";
                    // Each attribute is built as a whole string so the defaults below can test it
                    // for emptiness.
                    foreach (var pr in content.ControlProperties)
                    {
                        if (pr.PropertyName == null)
                            continue;
                        if (pr.PropertyName == "Maximum")
                            max = "max=\"" + pr.PropertyTag + "\"";
                        else if (pr.PropertyName == "Minimum")
                            min = "min=\"" + pr.PropertyTag + "\"";
                        else if (pr.PropertyName == "Value")
                            value = "value=\"" + pr.PropertyTag + "\" onChange=\"OnChange_" + Name.Text + "()\"";
                    }

                    // Missing properties fall back to defaults; for example, only Minimum tagged
                    // "5" gives min="5" max="10" value="0".
                    if (string.IsNullOrEmpty(min)) min = "min=\"0\"";
                    if (string.IsNullOrEmpty(max)) max = "max=\"10\"";
                    if (string.IsNullOrEmpty(value)) value = "value=\"0\"";
                    sb.AppendLine(string.Format("<input id=\"{0}\" type=\"range\" title=\"{2}\" {1} {3} {4} {5}></input>", Name.Text,
                        GetStyle + "\"", tooltip, min, max, value));
                }
                else if (typeName == "System.Windows.Forms.ListBox")
                {
                    // Rendered empty with two visible rows; no options are added here.
                    sb.AppendLine(string.Format("<select id=\"{0}\" title=\"{2}\" {1} size=\"2\" ></select>", Name.Text,
                        GetStyle + "\"", tooltip));
                }

                // Reached with an empty builder when the type matches no branch.
                return sb.ToString();
            }
        }
    }
}
