/*
 * Builds, as one string, the JavaScript a page runs to set up one trend chart, using the chart's
 * name as the prefix for every script identifier. A document-ready call identifies the plotter,
 * runs the generated addInitialPens function, initialises scales and a right-click context menu,
 * and can also start a cursor and pass date tags. The script then sets the grid background, wires
 * the add-pen button and the resizing of the duration input, and optionally draws once. Each
 * initial pen that resolves to a screen tag also gets an Expr_ function that swaps the chart's pen
 * whenever that tag resolves to a different name.
 */
using System;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
        public override string HTMLLogics
        {
            get
            {
                var name = Name.Text;
                var htmlLogics = "\n\t\t\t$(document).ready($.scoped());";
                var resize = "";
                if (TrendDefinitions.StartCursor)
                {
                    // With StartCursor off, resize stays empty and nothing is added to the ready
                    // call.
                    resize = ", " + name + ".initCursor()";
                }

                // Only a value starting with "@" is passed, minus that character; for example
                // "@Start" gives "Start", while null or any other value gives an empty string.
                var initialDateTag = TrendDefinitions.TagInitialDate != null && TrendDefinitions.TagInitialDate.StartsWith("@") ? TrendDefinitions.TagInitialDate.Substring(1) : "";
                var endDateTag = TrendDefinitions.TagEndDate != null && TrendDefinitions.TagEndDate.StartsWith("@") ? TrendDefinitions.TagEndDate.Substring(1) : "";
                var dateTags = ", " + name + ".InitDateTag('" + initialDateTag + "', '" + endDateTag + "')";

                // The addInitialPens function is declared further down the same script as a
                // function declaration, so JavaScript hoisting makes it callable here.
                htmlLogics += "\n\t\t\t$(document).ready( " + name + ".idPlotter(), addInitialPens" + Name.Text + "(), " + name + ".initPlotter(), " + name + ".initScales(), $(\"#" + name + "_Chart\").contextMenu('menu', " + name + ".contextmenu(), { mouseClick:'right',  triggerOn: 'click'})" + resize + dateTags + "); ";

                htmlLogics += "\n\t\t\t$(document).on(\"click\",function(){ $(\"#" + name + "_Chart\").close; });";
                htmlLogics += "\n\t\t\t$(\"#" + name + "_addPen\").button().click(function () { $(\"#dialog-form\").dialog(\"open\"); });";

                // The background colour comes from PlotAreaBrush with opacity, and the generated
                // script copies it into the live plotter options only if those options and their
                // grid object already exist.
                htmlLogics += "\n\t\t\t" + name + ".options.grid = { background:\"" + PlotAreaBrush.GetSelectedColorHexaWithOpacity(null, null, null) + "\" };";
                htmlLogics += "\n\t\t\tvar _opt = " + name + ".plotter.getOptions();";
                htmlLogics += "\n\t\t\tif (_opt != undefined && _opt.grid != undefined)";
                htmlLogics += "\n\t\t\t\t_opt.grid.backgroundColor = " + name + ".options.grid.background;";

                htmlLogics += BuildAutocompleteScript();
                htmlLogics += "\n\t\t\t";

                // When StartPaused is set, the script issues a single draw at load.
                if (trendDefinitions.StartPaused)
                {
                    htmlLogics += "\n\t\t\t" + Name.Text + ".plotter.draw();\n";
                }

                htmlLogics += "\n\t\t\tfunction addInitialPens" + Name.Text + "(){";
                htmlLogics += BuildPenScript();
                htmlLogics += "\n\t\t\t }";

                htmlLogics += "\n\t\t\t$(\"#" + name + "_StartDateDuration\")";
                htmlLogics += "\n\t\t\t// event handler";
                htmlLogics += "\n\t\t\t.keyup(" + name + ".ResizeInputTrend)";
                htmlLogics += "\n\t\t\t// resize on page load";
                htmlLogics += "\n\t\t\t.each(" + name + ".ResizeInputTrend);";

                // count advances only for pens that pass the screen-tag test, so the generated
                // names Chart_0, Chart_1 and so on stay contiguous.
                int count = 0;
                foreach (Trend.Pena item in TrendDefinitions.InitialPens)
                {
                    bool isScreenTag = false;
                    // A tag starting with "#" counts as a screen tag outright; otherwise "#" is
                    // prepended and the tag is accepted only if the first enumerated screen tag is
                    // valid against the document's screen tag dictionary.
                    if (item.Tag.StartsWith("#"))
                    {
                        isScreenTag = true;
                    }
                    else
                    {
                        var tagEnumerator = new Kernel.Tag.ScreenTagEnumerator("#" + item.Tag);
                        if (tagEnumerator.MoveNext() && tagEnumerator.Current.IsValid(ParentDocument.ScreenTags.Dic))
                        {
                            isScreenTag = true;
                        }
                        tagEnumerator.Dispose();
                    }

                    if (!isScreenTag)
                        continue;

                    var formattedTag = FormatScreenTag(item.Tag.StartsWith("#") ? item.Tag.Substring(1) : item.Tag);
                    var screenTag = Name.Text + "_" + count;

                    // Holds the tag name the Expr function last resolved, so that a later call can
                    // remove the old pen before adding the new one.
                    htmlLogics += "\n\t\t\tvar screenTag_" + screenTag + " = \"undefined\"";
                    htmlLogics += "\n\t\t\tfunction Expr_" + screenTag + "()";
                    htmlLogics += "\t\t\t\t{";
                    htmlLogics += "\n\t\t\t\tvar tagName = GetTagFromScreenTag('" + formattedTag + "');";
                    // If the tag still resolves to the same name, the pen is left alone.
                    htmlLogics += "\n\t\t\t\tif(tagName == screenTag_" + screenTag + ")";
                    htmlLogics += "\n\t\t\t\t\treturn;";
                    htmlLogics += "\n\t\t\t\tif(screenTag_" + screenTag + " !== undefined)\n";
                    htmlLogics += "\n\t\t\t\t" + Name.Text + ".RemovePen(screenTag_" + screenTag + ", '" + Name.Text + "' + screenTag_" + screenTag + ");\n";
                    htmlLogics += "\n\t\t\t\tscreenTag_" + Name.Text + "_" + count + " = tagName;";

                    // Apostrophes in the description are escaped to fit the single-quoted script
                    // string, and the colour loses its first three characters; for example
                    // "#FF112233" is emitted as "#112233".
                    htmlLogics += "\n\t\t\t\tPena" + count + " = createPen('" + item.Tag + "', " + isScreenTag.ToString().ToLower() + ", '" + item.Description.Replace("'", "\\'") + "', '#" + item.PenColor.ToString().Substring(3) + "', '" + item.IndexMarkerType.ToString() + "', " + item.Thickness.ToString() + ", " + item.IsInterpol.ToString().ToLower() + ", " + item.IndexLineStyle.ToString() + ", " + item.ShowInLegend.ToString().ToLower() + ", false, " + item.SPC_Min.ToString().ToLower() + ", " + item.SPC_Max.ToString().ToLower() + ", " + item.SPC_Average.ToString().ToLower() + ", " + item.SPC_StandardDeviation.ToString().ToLower() + ", " + item.Spc_StandardDeviationSigma.ToString() + ");";

                    string tagName = item.Tag.Contains("#") ? item.Tag.Substring(1) : item.Tag;

                    htmlLogics += "\n\t\t\t\tPena" + count + ".screenTag = \"" + tagName + "\";";

                    htmlLogics += "\n\t\t\t\t" + Name.Text + ".addPen(Pena" + count + ");";
                    htmlLogics += "\n\t\t\t\tfor(var i=0;i<Pena" + count + ".spcPens.length;i++)";
                    htmlLogics += "\n\t\t\t\t\t" + Name.Text + ".addPen(Pena" + count + ".spcPens[i]);";

                    // One second later, only the scales for the newly resolved tag are
                    // recalculated; tagName here is the script's local variable, not the C# one.
                    htmlLogics += "\n\t\t\t\tsetTimeout(function () {";
                    htmlLogics += "\n\t\t\t\t\tvar pens = [];";
                    htmlLogics += "\n\t\t\t\t\tpens.push(tagName);";
                    htmlLogics += "\n\t\t\t\t\t" + Name.Text + ".initScales(pens);";
                    htmlLogics += "\n\t\t\t\t}, 1000);";
                    htmlLogics += "\n\t\t\t}";

                    // Registers the Expr function under its name joined to the formatted tag by
                    // "$".
                    htmlLogics += "\n\t\t\tAddExpressionToList('Expr_" + Name.Text + "_" + count + "$" + formattedTag + "');\n";

                    count++;
                }

                return htmlLogics;
            }
        }
    }
}
