/*
 * Builds the HTML output for a grouping object. Its head script, logic and expression sections are
 * the group's own base output followed by its children's output. Its body is an absolutely
 * positioned div that wraps each child's body markup, styled by GetStyle. HTMLLanguageCode
 * supplies the language-dependent tooltip script that HTMLExpressions wraps, and HasError flags
 * the group when it, its brush or any item in childItems has an error. While a disabled group
 * generates its body, each action child temporarily carries a FALSE IsEnabled.
 */
using System;
using Kernel.Helpers;
using Kernel.Logic;

namespace Graphics.Objects
{
    public partial class GGrouping :  AbstractGObjectWithActionRotatable, ICloneable, IGraphicObject
    {
        // properties //
        /// <summary>
        /// Entêtes propres au composant
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string HTMLHeadScript
        {
            get
            {
                // The group's own header comes first, then each child's is appended in Children
                // order.
                string htmlExpr = base.HTMLHeadScript;
                foreach (IGraphicObject obj in Children)
                {
                    htmlExpr = htmlExpr + obj.HTMLHeadScript;
                }
                return htmlExpr;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string GetStyle
        {
            get
            {
                // Width and height are rounded to whole pixels before formatting, so a width of
                // 120.6 gives "width: 121px; ". Left and top are formatted with no decimals as
                // well.
                string style =
                    "width: " + string.Format("{0:0}", Math.Round((decimal)Size._Width, 0)) + "px; " +
                    "height: " + string.Format("{0:0}", Math.Round((decimal)Size._Height, 0)) + "px; " +
                    "left: " + string.Format("{0:0}", Location._Left) + "px; " +
                    "top: " + string.Format("{0:0}", Location._Top) + "px; ";

                // A transparent brush adds no background rule at all.
                if (!BackgroundBrush.IsTransparentBrush)
                    style = style + "background: " + BackgroundBrush.GetSelectedColorHexaWithOpacity(null, null, null) + "; ";

                style += "position: absolute; ";

                style += "z-index: " + ZIndex + ";";

                return style;
            }
        }

        /// <summary>
        /// Corps du Composant html
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string HTMLBodyCode
        {
            get
            {
                string tooltipExpression = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
                // The class attribute is left out entirely when HTMLActionClass returns null or
                // empty.
                string cssClass = !string.IsNullOrEmpty(HTMLActionClass()) ? " class=\"" + HTMLActionClass() + "\" " : "";
                // Name.Text becomes the element id, which HTMLLanguageCode later looks up with
                // getElementById, so both must use the same name. The tooltip is HTML-encoded
                // because it sits inside an attribute.
                string htmlExpr = "\n\t\t<div " + cssClass + "id=\"" + Name.Text + "\" style=\"" + GetStyle + "\" title =\"" + tooltipExpression + "\">\n";

                foreach (IGraphicObject obj in Children)
                {
                    // A disabled group replaces each action child's IsEnabled with a new FALSE
                    // value while the child's body code is generated. The original value is put
                    // back afterwards, so reading the body code does not alter the children.
                    AbstractGObjectWithAction disabledChild = null;
                    Properties.GBool savedIsEnabled = null;
                    // The override applies only when the group's own IsEnabled evaluates to false
                    // and the child is an action object; other children are emitted unchanged.
                    if (!IsEnabled.ExpressionBool && obj is AbstractGObjectWithAction)
                    {
                        disabledChild = obj as AbstractGObjectWithAction;
                        savedIsEnabled = disabledChild.IsEnabled;
                        Properties.GBool isEnabled = new Properties.GBool();
                        isEnabled.Text = "FALSE";
                        isEnabled.Expression = "false";
                        (obj as AbstractGObjectWithAction).IsEnabled = isEnabled;
                    }
                    try
                    {
                        // A GUserObject with no Component contributes no markup. The continue
                        // still runs the finally block, so the child's IsEnabled is restored.
                        if (obj is GUserObject && obj.Component == null)
                            continue;
                        htmlExpr = htmlExpr + "\t\t\t" + obj.HTMLBodyCode;
                    }
                    finally
                    {
                        if (disabledChild != null)
                            disabledChild.IsEnabled = savedIsEnabled;
                    }
                }

                htmlExpr = htmlExpr + "\t\t</div>\n";
                return htmlExpr;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string HTMLLogics
        {
            get
            {
                string htmlExpr = base.HTMLLogics;
                foreach (IGraphicObject obj in Children)
                {
                    htmlExpr = htmlExpr + obj.HTMLLogics;
                }

                return htmlExpr;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string HTMLExpressions
        {
            get
            {
                string htmlExpr = base.HTMLExpressions;

                foreach (IGraphicObject obj in Children)
                {
                    htmlExpr = htmlExpr + obj.HTMLExpressions;
                }

                // The language script is wrapped in a jQuery ready handler so it runs once the
                // element ids exist. If the script is empty, no ready block is emitted.
                string tooltipExpression = HTMLLanguageCode;

                if (!string.IsNullOrEmpty(tooltipExpression))
                {
                    htmlExpr = htmlExpr + "\n\t\t\t$(document).ready(function() {\n";
                    htmlExpr = htmlExpr + tooltipExpression;
                    htmlExpr = htmlExpr + "\t\t\t});\n";
                }

                return htmlExpr;
            }
        }

        public override string HTMLLanguageCode
        {
            get
            {
                string htmlLanguageExpr = "";

                // With languages disabled, the result is empty and the children are not visited
                // either.
                if (!LanguageHelper.IsLanguageEnabled)
                    return htmlLanguageExpr;

                string name = Name.Text;

                if (!string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // LogicalExpr is built from the tooltip expression on first use, so the
                    // HasTagExpression check below has something to read.
                    if (Tooltip.LogicalExpr == null)
                    {
                        Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                    }
                    // Tooltips containing a tag expression get no title assignment here.
                    if (!Tooltip.LogicalExpr.HasTagExpression)
                    {
                        htmlLanguageExpr = htmlLanguageExpr + "\t\t\t\tdocument.getElementById('" + name + "').title = " +
                            LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                    }
                }

                foreach (IGraphicObject obj in childItems)
                {
                    htmlLanguageExpr = htmlLanguageExpr + obj.HTMLLanguageCode;
                }

                return htmlLanguageExpr;
            }
        }

        public override bool HasError
        {
            get
            {
                // Returns true at the first error found, checking the base and the brush before
                // the children.
                if (base.HasError || BackgroundBrush.HasError)
                    return true;

                foreach (IGraphicObject obj in childItems)
                    if (obj.HasError)
                        return true;

                return false;
            }
        }
        // properties //
    }
}
