/*
 * Builds the HTML markup for a text box as an input, or as a textarea when TextWrapping's index is
 * 1, carrying class, tooltip, id, type, style, value and vertical-alignment attributes between
 * [KIOSKCODE] markers. The expression is first sorted into a binding or a value, then a template
 * is assembled by concatenation and filled by string.Format with the name, type, style, binding,
 * alignment and value.
 */
using ConfigSuite;
using Graphics;
using Graphics.Objects.Properties;
using Kernel.Tag;
using System;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace Graphics.Objects
{
    public partial class GTextBox : AbstractGObjectWithActionRotatable, INumberOfDecimals, IEventHandler, Properties.IScriptSetText
    {
        public override string HTMLBodyCode
        {
            get
            {
                string _type = "";
                // Password only changes the type string; the tag choice depends on TextWrapping
                // alone.
                if (Password.Value == true)
                    _type = "password";

                string HTMLType = _type;
                string HTMLTag = "<input ";
                string eHTMLTag = "";

                // A textarea needs a closing tag, while an input leaves eHTMLTag empty.
                if (TextWrapping.SelectedIndex == 1)
                {
                    HTMLTag = "<textarea ";
                    eHTMLTag = "</textarea>";
                }

                var setAction = "";

                // HtmlEncode turns quotes into entities, so the tooltip cannot end the title
                // attribute whether it is delimited by single or double quotes.
                var tooltipValue = System.Net.WebUtility.HtmlEncode(GetTooltipValue()).Replace("{", "{{").Replace("}", "}}");

                setAction += HTMLActionClass();
                // The class attribute is emitted only when HTMLActionClass returns text, so no
                // empty class="" appears.
                if (!string.IsNullOrEmpty(setAction))
                    setAction = $" class=\"{setAction}\"";

                var cssClasses = setAction;

                string ExpressionBinding = "";
                string ExpressionValue = "";

                // A quoted literal becomes a binding prefixed with "@", with its quotes turned
                // into &quot; so it fits inside value="...". For example, "abc" becomes
                // @&quot;abc&quot;.
                if (Expression.Expression.StartsWith("\""))
                {
                    // An expression that starts with a quote but ends in neither form leaves both
                    // binding and value empty.
                    if (Expression.Expression.EndsWith("\";"))
                    {
                        ExpressionBinding = "@" + Expression.Expression.Replace("\"", "&quot;");
                    }
                    else if (Expression.Expression.EndsWith("\""))
                    {
                        ExpressionBinding = "@" + Expression.Expression.Replace("\"", "&quot;");
                    }
                } else
                {

                    // Doubled at-signs collapse to one, so @@x becomes the binding @x; otherwise
                    // double quotes become single quotes, so "a" + b becomes the value 'a' + b.
                    if (Expression.Expression.Contains("@@"))
                    {
                        ExpressionBinding = Expression.Expression.Replace("@@", "@");
                    }
                    else if (Expression.Expression.Contains("\""))
                    {
                        ExpressionValue = Expression.Expression.Replace("\"", "'");
                    }
                }



                string script = "";
                // Replacing \r\n first keeps each Windows line break to one space, so "a\r\nb"
                // becomes "a b".
                script = ExpressionValue.Replace("\r\n", " ").Replace("\r", " ");

                var vAlign = "Top";

                // Indices outside 0 to 2 keep the Top default.
                switch (TextVerticalAlign.SelectedIndex)
                {
                    case 0:
                        vAlign = "Top";
                        break;
                    case 1:
                        vAlign = "Center";
                        break;
                    case 2:
                        vAlign = "Bottom";
                        break;
                }

                // The template begins with a marker, and another marker sits just before the
                // closing >.
                var HTML = "[KIOSKCODE]";

                if (TextWrapping.SelectedIndex == 1)
                {
                    // The tooltip and classes are joined into the format string before
                    // string.Format runs, so the tooltip's braces are doubled beforehand.
                    HTML = HTML + HTMLTag + cssClasses + HTMLType + " title='" + tooltipValue + "' id=\"{0}\" type=\"{1}\" {2} value=\"{3}\" data-vertical-align=\"{4}\"[KIOSKCODE]>{5}" + eHTMLTag;
                }
                else if (Password.Value == true)
                {
                    HTML = HTML + HTMLTag + cssClasses + HTMLType + " title=\"" + tooltipValue + "\" id=\"{0}\" type=\"{1}\" {2} value=\"{3}\" data-vertical-align=\"{4}\"[KIOSKCODE]>" + eHTMLTag;
                }
                else
                {
                    HTML = HTML + HTMLTag + cssClasses + HTMLType + " title=\"" + tooltipValue + "\" id=\"{0}\" type=\"{1}\" {2} value=\"{3}\" data-vertical-align=\"{4}\"[KIOSKCODE]>{5}" + eHTMLTag;
                }

                StringBuilder Body = new StringBuilder();
                // Here {5} receives the unflattened ExpressionValue; the password template has no
                // {5}, so string.Format ignores it.
                if (TextWrapping.SelectedIndex == 1 || Password.Value == true)
                {
                    Body.AppendLine(string.Format(HTML, Name.Text, HTMLType, GetStyle, ExpressionBinding, vAlign, ExpressionValue));
                } else if (Password.Value == false)
                {
                    // The plain single-line field fills value from the binding or the flattened
                    // script, whichever is set.
                    Body.AppendLine(string.Format(HTML, Name.Text, HTMLType, GetStyle, ExpressionBinding + script, vAlign, ""));
                }

                // AppendLine leaves a trailing newline after the element.
                return Body.ToString();
            }
        }
    }
}
