/*
 * Builds the JavaScript a chart object adds to a generated HTML page. HTMLExpressions gathers
 * tooltip code, a title function registered through AddExpressionToList, and dynamic background
 * and plot-area brush code. It then adds a document-ready block that runs the text from
 * HTMLLanguageCode and calls each collected function name, and appends the base class output last.
 * HTMLLanguageCode emits code only when language support is enabled: it translates a static title,
 * a tooltip without tag expressions, and legend labels in series order.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Kernel.Logic;
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel.Tag;
using Kernel.Helpers;
using System.Linq;
using Editors;

#endregion

namespace Graphics.Objects.ChartObjects;

public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
{
    /// <summary>
    /// Get the HTML translation code
    /// </summary>
    public override string HTMLExpressions
    {
        get
        {
            // The base output is read first but appended after the chart's own script, so the
            // functions built here come before it in the result.
            var source = base.HTMLExpressions;
            var script = "";

            // Tooltip code is added only when the tooltip references tags; a static tooltip is
            // translated in HTMLLanguageCode instead.
            if ((Tooltip.LogicalExpr != null))
            {
                if ((Tooltip.LogicalExpr as ILogicalUnit).HasTagExpression)
                {
                    script += HTMLToolTipCode;
                }
            }

            if ((Title.LogicalExpr != null))
            {
                if ((Title.LogicalExpr as ILogicalUnit).HasTagExpression)
                {
                    String newSource;

                    // Titre
                    var titleExpression = "Expr_" + Name.Text + "_Title";
                    // Parse returns the JavaScript expression and reports tag information through
                    // parameter; the trailing newline is trimmed so the expression can be wrapped
                    // inline below.
                    var exp1 = ParentDocument.Parse(Title.Expression, out var parameter, false, false).TrimEnd('\n');
                    exp1 = $"ValueWithLowQuality({exp1}, '{parameter}')";
                    // The registered entry is the function name and the parameter joined by '$';
                    // for a chart named Chart1 it starts with "Expr_Chart1_Title$".
                    var addExpression = titleExpression + "$" + parameter;
                    exp1 = "(" + exp1 + ")";

                    var valueTypeTag1 = parameter;

                    // Float tags are formatted with NumberOfDecimals and Integer tags with
                    // ParseTagIntHtml; any other type keeps the wrapped expression unchanged.
                    if (GetTagType(Title.Expression) == "Float")
                    {
                        exp1 = ParseTagFloatHtml(exp1, NumberOfDecimals.Value);
                    }
                    else if (GetTagType(Title.Expression) == "Integer")
                    {
                        exp1 = ParseTagIntHtml(exp1);
                    }

                    String variable1 = "";

                    // Only the text before the first ';' becomes the tag written by the SetTitle
                    // function; for "a;b" that is "a", and without a ';' it stays empty.
                    if (valueTypeTag1.Contains(";"))
                    {
                        variable1 = valueTypeTag1.Split(';')[0];
                    }

                    newSource = "\n\t\t\tfunction " + titleExpression + "()\n\t\t\t{\n";
                    newSource += "\t\t\t\tlet title = " + exp1 + ";\n";
                    // When the plot already exists, the generated function sets the title and
                    // redraws it. Otherwise it stores the title in options for when the plot is
                    // created.
                    newSource += "\t\t\t\tif (" + Name.Text + ".plot) {\n";
                    newSource += "\t\t\t\t\t" + Name.Text + ".plot.title.text = title.toString();\n";
                    newSource += "\t\t\t\t\t" + Name.Text + ".plot.redraw();\n";
                    newSource += "\t\t\t\t} else {\n";
                    newSource += "\t\t\t\t\t" + Name.Text + ".options.title.text = title.toString();\n";
                    newSource += "\t\t\t\t}\n";
                    newSource += "\t\t\t}\n";

                    newSource += $"\t\t\tAddExpressionToList('{ParentDocument.ParseAddExpressionTags(addExpression)}');\n";

                    newSource += "\n";
                    newSource += "\t\t\tfunction Expr_" + Name.Text + "_SetTitle(value)\n";

                    newSource += "\t\t\t{\n";
                    newSource += "\t\t\t\tDirectWriteTag(\"" + variable1 + "\", 0, value);\n";
                    newSource += "\t\t\t}\n";

                    script = script + newSource;
                }
            }

            List<string> valueList = new();
            // The brush is rebuilt from the color property on every read, so
            // Config.BackgroundBrush always matches the current color.
            Config.BackgroundBrush = PropBrushToGPropBrush(Config.BackgroundColor);

            if (Config.BackgroundBrush != null && Config.BackgroundColor.IsDynamic)
            {
                // valueList is passed by reference and collects the names of functions to call
                // once the document is ready.
                script += Config.BackgroundBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "background", ref valueList);
            }

            Config.PlotAreaBrush = PropBrushToGPropBrush(Config.PlotAreaColor);

            if (Config.PlotAreaBrush != null && Config.PlotAreaColor.IsDynamic)
            {
                script += Config.PlotAreaBrush.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "plot", ref valueList);
                // The plot-area function applies the color code and then calls the chart's
                // tagChanged_ function to refresh it.
                script += "\n\t\t\tfunction Expr_" + Name.Text + "_plotArea() {\n";
                script += getPlotAreaColorHtml("\t\t\t");
                script += "\t\t\t\ttagChanged_" + Name.Text + "();\n";
                script += "\t\t\t}";
            }

            var languageCode = HTMLLanguageCode;

            // The ready block is emitted only when there is language code or at least one
            // collected function to run.
            if ((valueList.Count > 0) || !string.IsNullOrEmpty(languageCode))
            {
                script += "\n\t\t\t$(document).ready(function() {\n";

                if (!string.IsNullOrEmpty(languageCode))
                {
                    script += languageCode;
                }

                foreach (var item in valueList)
                {
                    script += "\t\t\t" + item + "();\n";
                }

                script += "\t\t\t});\n";
            }

            return script + source;
        }
    }

    public override string HTMLLanguageCode
    {
        get
        {
            var divTitle = Name.Text;
            var retValue = "";

            if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled)
            {
                // Titles that contain '#' or '@' are not translated here.
                if (!string.IsNullOrEmpty(Title.Expression)
                    && !Title.Expression.Contains('#')
                    && !Title.Expression.Contains('@'))
                {
                    retValue = $"{retValue}\t\t\t\tvar divTitle = document.getElementById('{divTitle}').getElementsByClassName('jqplot-title');\n";
                    retValue += "\t\t\t\tif(divTitle.length > 0)\n";
                    retValue += "\t\t\t\t\tdivTitle[0].innerText = " + LanguageHelper.GetHtmlLanguegeValue(Title.Expression, true);
                }

                if (!string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // A missing LogicalExpr is built from the expression first, so the
                    // HasTagExpression check below has an expression to read.
                    if (Tooltip.LogicalExpr == null)
                    {
                        Tooltip.UpdateLanguageExpression(Tooltip.Expression);
                    }

                    if (!(Tooltip.LogicalExpr as ILogicalUnit).HasTagExpression)
                    {
                        retValue = retValue + "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                    }
                }

                // This builds a JavaScript array of translated series names. The trailing ", " is
                // removed only when a series was added, so two series give "[a, b]" and none gives
                // "[]".
                var languageListHeader = "var languageSeriesKeys = [";

                foreach (var item in Config.Series)
                {
                    languageListHeader = $"{languageListHeader}{LanguageHelper.GetHtmlLanguegeValue(item.NameSerie, false)}, ";
                }

                if (languageListHeader.Length > "var languageSeriesKeys = [".Length)
                {
                    languageListHeader = languageListHeader.Remove(languageListHeader.Length - 2);
                }

                languageListHeader = "\t\t\t\t" + languageListHeader + "];\n";
                // Legend labels are matched to the array by index i, so the order of Config.Series
                // decides which translation each label receives.
                languageListHeader += "\t\t\t\t$('#" + divTitle + "').find('.jqplot-table-legend-label').each((i, td) => {\n";
                languageListHeader += "\t\t\t\t\t$(td).text(languageSeriesKeys[i]);\n";
                languageListHeader += "\t\t\t\t});\n";

                retValue += languageListHeader;
            }

            return retValue;
        }
    }
}
