/*
 * Builds the JavaScript that configures a chart once the page's document is ready: it sets the
 * title text, hides the legend when needed, calls the chart's refresh function, and, for graphs
 * other than pies, fills the series label and colour arrays. Title and tag-based series names
 * become script expressions through the parent document's parse and JS lookup helpers, then are
 * formatted by tag type. Every statement targets a script object named after Name.Text, plus a
 * refreshData_ function with that same suffix.
 */
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Media;

namespace Graphics.Objects.ChartObjects
{
    public partial class GAbstractGraph : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {

        public override string HTMLLogics
        {
            get
            {
                string name;
                string s_title;
                string l_title;
                string init_chart;
                string colors;
                string series;
                string chart_instance;
                double? legend_width;
                double? legend_height;

                name = Name.Text;
                s_title = ParentDocument.ParseExpression(Title.Expression);

                // When the title parses to an empty string, the raw expression is used as a quoted
                // literal, or 'NoTitle' if there is none.
                if (!String.IsNullOrEmpty(Title.Expression))
                    l_title = "'" + Title.Expression + "'";
                else
                    l_title = "'NoTitle'";

                if (s_title != "")
                {
                    // A parsed title is live: only the right side of the first '=' in the title
                    // function's JS code is kept, without trailing semicolons, so "x = f();"
                    // becomes "f()", which ValueWithLowQuality then wraps.
                    l_title = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName(Title.LogicalExpr.FunctionName), false, null);
                    l_title = l_title.Substring(l_title.IndexOf('=') + 1).Trim().TrimEnd(';');
                    l_title = $"ValueWithLowQuality({l_title}, '{s_title}')";
                }

                init_chart = "\n\t\t\t$(document).ready(function(){";

                chart_instance = l_title;
                // Float titles are formatted to NumberOfDecimals places, Integer titles go through
                // ParseTagIntHtml, and any other type is turned to text with toString().
                if (GetTagType(Title.Expression) == "Float")
                    chart_instance = ParseTagFloatHtml(chart_instance, NumberOfDecimals.Value);
                else if (GetTagType(Title.Expression) == "Integer")
                    chart_instance = ParseTagIntHtml(chart_instance);
                else
                    chart_instance += ".toString()";

                init_chart += String.Format("\n\t\t\t\t{0}.options.title.text = {1};", name, chart_instance);

                legend_width = LegendSize.Width.Value;
                // A zero legend width hides the legend without reading its height; a width or
                // height with no value counts as zero.
                if (legend_width.GetValueOrDefault() == 0)
                {
                    init_chart += "\n\t\t\t\t" + name + ".options.legend = { show:false };";
                }
                else
                {
                    legend_height = LegendSize.Height.Value;
                    // The legend is also hidden when its height is zero or there are no series;
                    // otherwise options.legend is not written and stays as the chart already has
                    // it.
                    if ((legend_height.GetValueOrDefault() == 0) || (Config.Series.Count == 0))
                        init_chart += "\n\t\t\t\t" + name + ".options.legend = { show:false };";
                }
                init_chart += "\n\t\t\t\trefreshData_" + name + "(true);";

                // Pie graphs return here, so they get no series labels or colours.
                if (this is GPieGraph)
                    return init_chart;

                colors = String.Format("\n\t\t\t\t{0}.options.seriesColors = [", name);
                series = String.Format("\n\t\t\t\t{0}.options.series = [", name);

                // The list is a copy, so reversing it for bar subtype 0 leaves Config.Series in
                // its order; colours and labels come from the same loop, so they stay paired.
                List<Serie> series_list = new List<Serie>(Config.Series);
                if ((this is GBarGraph) && (Config.SubType.SelectedIndex == 0))
                    series_list.Reverse();

                foreach (Serie serie in series_list)
                {
                    int count;
                    string serie_name;
                    string name_type;
                    Brush color;

                    color = serie.Color;
                    // For scatter subtype 2 the brush alpha is cut to a fifth, e.g. 255 becomes
                    // 51. The change is made on a copy, so the serie's own brush keeps its
                    // colour.
                    if ((this is GScatterGraph) && (Config.SubType.SelectedIndex == 2))
                    {
                        color = color?.Clone();
                        if (color is SolidColorBrush solid_brush)
                        {
                            var c = solid_brush.Color;
                            c.A = (byte)Math.Round(solid_brush.Color.A * 0.2);
                            solid_brush.Color = c;
                        }
                        else if (color is GradientBrush gradient_brush)
                        {
                            foreach (GradientStop stop in gradient_brush.GradientStops)
                            {
                                var c = stop.Color;
                                c.A = (byte)Math.Round(stop.Color.A * 0.2);
                                stop.Color = c;
                            }
                        }
                    }
                    // The i-th colour matches the i-th label; each entry ends in ", " and the last
                    // one stays before the closing bracket.
                    colors += "'" + GetHTMLBrushWithOpacity(color) + "', ";

                    // Names starting with # or @ are tag references; s_title only receives the out
                    // value here and is not read again.
                    if (serie.NameSerie.StartsWith("#") || serie.NameSerie.StartsWith("@"))
                    {
                        serie_name = ParentDocument.Parse(serie.NameSerie, out s_title, false, false).TrimEnd('\n');
                        name_type = GetTagType(serie.NameSerie);
                        if (!String.IsNullOrEmpty(name_type))
                        {
                            if (name_type == "Float")
                                serie_name = ParseTagFloatHtml(serie_name, NumberOfDecimals.Value);
                            else if (name_type == "Integer")
                                serie_name = ParseTagIntHtml(serie_name);
                            // A scalar tag label becomes a live expression, passed through
                            // ReplaceZeroOnLowQuality and shown with toString().
                            serie_name = ReplaceZeroOnLowQuality(serie_name);
                            series += "{label: " + serie_name + ".toString()},";
                        }
                        else
                        {
                            // A name with no scalar type is checked as an array tag; its length
                            // becomes the label, and -1 falls back to the literal name.
                            count = GetArrayTagLength(serie.NameSerie);
                            if (count != -1)
                                series += "{label: '" + count + "' },";
                            else
                                series += "{label: '" + serie.NameSerie + "'},";
                        }
                    }
                    else
                        series += "{label: '" + serie.NameSerie + "'},";
                }

                colors += "];";
                series += "];";
                // The series array is written before the colours array.
                init_chart += series + colors;
                return init_chart;
            }
        }
    }
}
