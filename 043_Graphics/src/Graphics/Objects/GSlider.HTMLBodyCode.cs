/*
 * Builds the HTML markup for a slider: a range input inside a div that carries the object's style.
 * The getter escapes the step, minimum, maximum and start-value expressions for use inside
 * double-quoted attributes. When no step is given and the value expression references a Float tag,
 * it falls back to step "any". It then works out a vertical offset and pixel sizes from the
 * object's geometry and puts everything into the input's attributes with a single string.Format
 * call, whose onchange handler calls a script function named after the object.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Editors;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Tag;
using Memento;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GSlider : AbstractGObjectWithActionRotatable, IEventHandler
    {
        public override string HTMLBodyCode
        {
            get
            {
                // The tooltip text is HTML-encoded and inserted into a single-quoted title attribute;
                // its braces are doubled because it becomes part of the string.Format pattern.
                var value = System.Net.WebUtility.HtmlEncode(GetTooltipValue()).Replace("{", "{{").Replace("}", "}}");
                var prefix = "";
                var divStart = "<div " + GetStyle + "><input ";
                var divEnd = "</div>";
                var sbuilder = new StringBuilder();
                var step = "";
                var max = "";
                var min = "";
                var hidden = "";

                double? sizeF = 0;
                double pxLocation = 0;
                double pxSize = 0;
                int newSize = 0;

                // A quoted literal, with or without a trailing semicolon, keeps its quotes as
                // &quot; so it can sit inside the double-quoted attribute. The same three-way
                // escaping is repeated below for min, max and the start value.
                if ((stepFrequency.Expression.StartsWith("\"") && stepFrequency.Expression.EndsWith("\"")) ||
                    (stepFrequency.Expression.StartsWith("\"") && stepFrequency.Expression.EndsWith("\";")))
                {
                    // A quoted literal keeps its quotes as &quot;, so the literal survives inside
                    // the double-quoted step attribute.
                    step = stepFrequency.Expression.Contains("\"") ?
                                stepFrequency.Expression.Replace("\"", "&quot;") : stepFrequency.Expression;
                }
                else if (stepFrequency.Expression.Contains("@@"))
                {
                    // Doubled "@@" collapses to a single "@", and double quotes become single
                    // quotes so they cannot close the attribute early.
                    step = stepFrequency.Expression.Contains("\"") ?
                                stepFrequency.Expression.Replace("@@", "@").Replace("\"", "'") : stepFrequency.Expression.Replace("@@", "@");
                }
                else
                {
                    step = stepFrequency.Expression.Contains("\"") ?
                                stepFrequency.Expression.Replace("\"", "'") : stepFrequency.Expression;
                }

                // The fallback applies only when a value expression exists and no step was given.
                // The first tag whose type is "Float" sets step "any", so the input accepts
                // fractional values. For example, an empty step with value "#Level", where Level
                // is a Float tag, gives step="any".
                if (!string.IsNullOrEmpty(Value.Expression) && string.IsNullOrEmpty(step))
                {
                    if (Value.Expression.Contains('#') || Value.Expression.Contains('@'))
                    {
                        List<string> tags = AbstractGObject.GetTagsInExpression(Value.Expression);
                        for (int i = 0; i < tags.Count; i++)
                        {
                            if (GetTagType(tags[i]) == "Float")
                            {
                                step = "any";
                                break;
                            }
                        }
                    }
                }

                // Minimum is escaped the same three ways as the step and fills the min attribute.
                if ((minimum.Expression.StartsWith("\"") && minimum.Expression.EndsWith("\"")) ||
                    (minimum.Expression.StartsWith("\"") && minimum.Expression.EndsWith("\";")))
                {
                    min = minimum.Expression.Contains("\"") ?
                               minimum.Expression.Replace("\"", "&quot;") : minimum.Expression;
                }
                else if (minimum.Expression.Contains("@@"))
                {
                    min = minimum.Expression.Contains("\"") ?
                               minimum.Expression.Replace("@@", "@").Replace("\"", "'") : minimum.Expression.Replace("@@", "@");
                }
                else
                {
                    min = minimum.Expression.Contains("\"") ?
                               minimum.Expression.Replace("\"", "'") : minimum.Expression;
                }

                // Maximum is escaped the same three ways as the step and fills the max attribute.
                if ((maximum.Expression.StartsWith("\"") && maximum.Expression.EndsWith("\"")) ||
                    (maximum.Expression.StartsWith("\"") && maximum.Expression.EndsWith("\";")))
                {
                    max = maximum.Expression.Contains("\"") ?
                               maximum.Expression.Replace("\"", "&quot;") : maximum.Expression;
                }
                else if (maximum.Expression.Contains("@@"))
                {
                    max = maximum.Expression.Contains("\"") ?
                               maximum.Expression.Replace("@@", "@").Replace("\"", "'") : maximum.Expression.Replace("@@", "@");
                }
                else
                {
                    max = maximum.Expression.Contains("\"") ?
                               maximum.Expression.Replace("\"", "'") : maximum.Expression;
                }

                // This reads valueExpression, not the Value property checked above. It is escaped
                // the same way and becomes the input's value attribute.
                if ((valueExpression.Expression.StartsWith("\"") && valueExpression.Expression.EndsWith("\"")) ||
                    (valueExpression.Expression.StartsWith("\"") && valueExpression.Expression.EndsWith("\";")))
                {
                    hidden = valueExpression.Expression.Contains("\"") ?
                                valueExpression.Expression.Replace("\"", "&quot;") : valueExpression.Expression;
                }
                else if (valueExpression.Expression.Contains("@@"))
                {
                    hidden = valueExpression.Expression.Contains("\"") ?
                                valueExpression.Expression.Replace("@@", "@").Replace("\"", "'") : valueExpression.Expression.Replace("@@", "@");
                }
                else
                {
                    hidden = valueExpression.Expression.Contains("\"") ?
                                valueExpression.Expression.Replace("\"", "'") : valueExpression.Expression;
                }

                // The offset is half the height minus half the input height, and the input height
                // is four times the thickness plus 18. For example, height 100 and thickness 2
                // give 50 - (8 + 18) / 2 = 37.
                pxLocation = Math.Round(Size._Height / 2d - (Thickness.Thickness * 4d + 18d) / 2d);

                // With the example above, "Top" makes the offset -37 and "Center" makes it 0. Any
                // other alignment keeps 37.
                if (this.VerticalAlignment.SelectedValue.Equals("Top"))
                    pxLocation *= -1;
                else if (this.VerticalAlignment.SelectedValue.Equals("Center"))
                    pxLocation = 0;

                sizeF = Size.Width.Value;

                // Width is rounded through decimal to whole pixels. The decimal cast throws
                // OverflowException for NaN or out-of-range values, and midpoints round to even.
                pxSize = Convert.ToInt32(Math.Round((decimal)sizeF.Value));

                sizeF = Size.Height.Value;

                // Height is rounded the same way and sets the input's CSS height.
                newSize = Convert.ToInt32(Math.Round((decimal)sizeF.Value));

                // The name fills both the id and the onchange handler name, so it must be a valid
                // HTML id and script identifier. Commas in the step become dots, so a step such as
                // "0,5" is emitted as "0.5". The step is written to both step and data-step, and
                // divEnd, placed as argument {7}, closes the wrapper div.
                sbuilder.AppendLine(string.Format(divStart + prefix + "title='" + value + @"' id=""{0}"" type=""{1}"" step=""{2}"" min=""{3}"" max=""{4}"" {5} value=""{6}"" onchange=""{0}_OnChange(this.value)"" data-step=""{2}"">{7}", Name.Text, "range", step.Replace(",", "."), min, max, "style=\"position:absolute; left:-2px; top:" + pxLocation + "px; width:" + pxSize + "px; height:" + newSize + "px;\"", hidden, divEnd));

                // Because the markup is added with AppendLine, the returned string ends with a
                // line break.
                return sbuilder.ToString();
            }
        }
    }
}
