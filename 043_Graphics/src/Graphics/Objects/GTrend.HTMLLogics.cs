/*
 * Generates the client-side JavaScript for a trend control and returns it as one string from the
 * HTMLLogics getter. Every emitted function and variable name includes the trend's name, which
 * keeps them distinct for each trend. The script sets up the plotter, the context menu, the
 * optional cursor and date tags, the add-pen button and the plot background colour, then wraps the
 * BuildPenScript output in an addInitialPens function. Each initial pen whose tag counts as a
 * screen tag also gets an Expr function that rebuilds the pen when that tag resolves to a new
 * name, and this function is registered through AddExpressionToList.
 */
using ConfigSuite;
using Graphics.Objects.Properties;
using Graphics.Objects.Trend;
using Kernel.Tag;
using System;
using System.Drawing;
using System.Xml.Serialization;
namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Gets the logics of the trend.
        /// </summary>
        /// <value>The HTML logics.</value>
        public override string HTMLLogics
        {
            get
            {
                string Nom;
                string _s;
                string s1, s2;
                int ctr;
                // Nom and Name.Text are the same value and are used interchangeably as the prefix
                // of every JavaScript identifier below.
                Nom= Name.Text;
                string s = "\n\t\t\t$(document).ready($.scoped());";

                // The initCursor call is appended to the ready argument list only when StartCursor
                // is set; otherwise s1 adds nothing.
                if (TrendDefinitions.StartCursor)
                    s1 = ", " + Nom + ".initCursor()";
                else
                    s1 = "";

                s2 = ", " + Nom + ".InitDateTag('";
                // Only a date tag starting with "@" is passed to InitDateTag; a null or other
                // value gives an empty string argument, so the call is always emitted with two
                // quoted arguments.
                if (TrendDefinitions.TagInitialDate != null && TrendDefinitions.TagInitialDate.StartsWith("@"))
                    s2 += TrendDefinitions.TagInitialDate;
                else
                    s2 += "";
                s2 += "', '";
                if (TrendDefinitions.TagEndDate != null && TrendDefinitions.TagEndDate.StartsWith("@"))
                    s2 += TrendDefinitions.TagEndDate;
                else
                    s2 += "";
                s2 += "')";

                // These calls are arguments to ready, so they run left to right as soon as the
                // script executes: idPlotter, then the pens, then initPlotter, then the context
                // menu, and then s1 and s2.
                s+="\n\t\t\t$(document).ready( " + Nom + ".idPlotter(), addInitialPens" + Name.Text + "(), " + Nom +
                    ".initPlotter(), $(\"#" + Nom + "_Chart\").contextMenu('menu', " + Nom + ".contextmenu(), { mouseClick:'right',  triggerOn: 'click'})" + s1 + s2 + "); ";
                s += "\n\t\t\t$(document).on(\"click\",function(){ $(\"#" + Nom + "_Chart\").close; });";
                s += "\n\t\t\t$(\"#" + Nom + "_addPen\").button().click(function () { $(\"#dialog-form\").dialog(\"open\"); });";
                // update choosen color for plotter
                s += "\n\t\t\t" + Nom + ".options.grid = { background:\"" + PlotAreaBrush.GetSelectedColorHexaWithOpacity(null, null, default(int?)) + "\" };";
                // The colour is also copied onto the plotter's current options, guarded for a
                // plotter without options or without a grid.
                s += "\n\t\t\tvar _opt = " + Nom + ".plotter.getOptions();";
                s += "\n\t\t\tif (_opt != undefined && _opt.grid != undefined)";
                s += "\n\t\t\t\t_opt.grid.backgroundColor = " + Nom + ".options.grid.background;";

                // The function name carries Name.Text so that it matches the addInitialPens call
                // emitted in the ready line.
                s += "\n\t\t\tfunction addInitialPens" + Name.Text + "(){";
                s += BuildPenScript();
                s += "\n\t\t\t }";

                s += "\n\t\t\t$(\"#" + Nom + "_StartDateDuration\")";
                s += "\n\t\t\t// event handler";
                s += "\n\t\t\t.keyup(resizeInputTrend)";
                s += "\n\t\t\t// resize on page load";
                s += "\n\t\t\t.each(resizeInputTrend);";

                // ctr counts only the pens that are emitted, so the Expr and Pena numbers stay
                // consecutive when pens are skipped.
                ctr = 0;

                foreach (Pena item in TrendDefinitions.InitialPens)
                {
                    bool issig = false;
                    // A tag already starting with "#" is taken as a screen tag directly; otherwise
                    // it qualifies only if its first enumerated entry, prefixed with "#", is valid
                    // in the document's screen tag dictionary.
                    if (item.Tag.StartsWith("#"))
                        issig = true;
                    else
                    {
                        ScreenTagEnumerator list = new ScreenTagEnumerator("#" + item.Tag);
                        try
                        {
                            if (list.MoveNext() && list.Current.IsValid(ParentDocument.ScreenTags.Dic))
                                issig = true;
                        }
                        finally
                        {
                            // The enumerator is disposed even if IsValid throws.
                            list.Dispose();
                        }
                    }
                    if (!issig)
                        continue;

                    // When the tag starts with "#", that character is removed before formatting,
                    // so _s holds the bare screen tag.
                    _s = FormatScreenTag(item.Tag);
                    if (item.Tag.StartsWith("#"))
                        _s = FormatScreenTag(item.Tag.Substring(1));

                    s += "\n\t\t\tvar screenTag_" + Nom + "_" + ctr + " = \"undefined\"";
                    s += "\n\t\t\tfunction Expr_" + Nom + "_" + ctr + "()";
                    s += "\n\t\t\t{";
                    s += "\n\t\t\t\tvar tagName = GetTagFromScreenTag('" + _s + "');";
                    // The stored name starts as the string "undefined", so the first call builds
                    // the pen, and later calls rebuild it only when the resolved tag name changes.
                    s += "\n\t\t\t\tif(tagName == screenTag_" + Nom + "_" + ctr + ")";
                    s += "\n\t\t\t\t\treturn;";
                    s += "\n\t\t\t\tscreenTag_" + Nom + "_" + ctr + " = tagName;";
                    // issig is always true at this point, so createPen always receives true;
                    // single quotes in the description are escaped for the quoted JavaScript
                    // string.
                    s += "\n\t\t\t\tPena" + ctr + " = createPen('" + item.Tag + "', " + issig.ToString().ToLower() + ", '" + item.Description.Replace("'", "\\'") + "', '#" + item.PenColor.ToString().Substring(3) + "', '" + item.IndexMarkerType.ToString() + "', " + item.Thickness.ToString() + ", " + item.IsInterpol.ToString().ToLower() + ", " + item.IndexLineStyle.ToString() + ", " + item.ShowInLegend.ToString().ToLower() + ", false, " + item.SPC_Min.ToString().ToLower() + ", " + item.SPC_Max.ToString().ToLower() + ", " + item.SPC_Average.ToString().ToLower() + ", " + item.SPC_StandardDeviation.ToString().ToLower() + ", " + item.Spc_StandardDeviationSigma.ToString() + ");";
                    s += "\n\t\t\t\tPena" + ctr + ".screenTag = \"" + (item.Tag.Contains("#") ? item.Tag.Substring(1) : item.Tag) + "\";";
                    s += "\n\t\t\t\t" + Nom + ".addPen(Pena" + ctr + ");";
                    s += "\n\t\t\t\tfor(var i=0;i<Pena" + ctr + ".spcPens.length;i++)";
                    s += "\n\t\t\t\t\t" + Nom + ".addPen(Pena" + ctr + ".spcPens[i]);";
                    s += "\n\t\t\t}";
                    // The registered entry joins the function name and the screen tag with "$".
                    s += "\n\t\t\tAddExpressionToList('Expr_" + Nom + "_" + ctr + "$" + _s + "');\n";
                    ctr++;
                }

                return s;
            }
        }

    }

}
