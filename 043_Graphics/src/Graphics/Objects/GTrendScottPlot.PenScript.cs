/*
 * Builds the text of a script that creates one pen per initial trend pen and adds it to the chart
 * object named by Name.Text. Each pen is written as a numbered variable (Pena1, Pena2 and so on),
 * and its statistic pens are added right after it.
 */
using System;
using System.Globalization;
using System.Windows;

using Kernel;
using Kernel.Tag;
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using Graphics.Objects;


using Graphics.Objects.Trend;
using Kernel.Utils;

using ScottPlot;
using Microsoft.Win32;
using System.Windows.Controls;

namespace Graphics.Objects;

public partial class GTrendScottPlot : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
{
    #region Studio

    private string BuildPenScript()
    {
        string script = "";
        // Numbering starts at 1 and goes up once per pen, so each pen gets its own variable name.
        int pen = 1;

        if (TrendDefinitions.InitialPens.Count > 0)
        {
            foreach (Graphics.Objects.Trend.Pena pena in TrendDefinitions.InitialPens)
            {
                bool SPC = false;

                // A tag counts as a screen tag if it already starts with '#', or if '#' plus the
                // tag is valid in the parent document's screen tag dictionary.
                if (pena.Tag.StartsWith("#"))
                {
                    SPC = true;
                }
                else
                {
                    ScreenTagEnumerator enumerator = new ScreenTagEnumerator("#" + pena.Tag);
                    if (enumerator.MoveNext() && enumerator.Current.IsValid(ParentDocument.ScreenTags.Dic))
                    {
                        SPC = true;
                    }
                    enumerator.Dispose();
                }

                string TAB = "";
                if (SPC)
                {
                    string s = FormatScreenTag(pena.Tag);
                    if (pena.Tag.StartsWith("#"))
                    {
                        s = FormatScreenTag(pena.Tag.Substring(1));
                    }
                    // For screen tags, the pen is only created in the script when GetKey finds the
                    // tag, so missing keys are skipped.
                    script += $"\n\t\t\t\tif(GetKey(\"{s}\") >= 0)";
                    script += $"\n\t\t\t\t{{";
                    TAB = "\t";
                }

                // Single quotes are escaped because the description goes inside a single-quoted
                // script literal.
                string description = pena.Description.Replace("'", "\\'");
                // Drops the first three characters. If the text is "#FF1E90FF", this leaves
                // "1E90FF", which is written as '#1E90FF'.
                string color = pena.PenColor.ToString().Substring(3);
                // Invariant culture keeps '.' as the decimal point, so 1.5 is written as 1.5 and
                // not 1,5.
                string thickness = pena.Thickness.ToString(CultureInfo.InvariantCulture);
                script += $"\n{TAB}\t\t\t\tPena{pen} = createPen('{pena.Tag}', {SPC.ToString().ToLower()}, '{description}', '#{color}', '{pena.IndexMarkerType}', {thickness}, {pena.IsInterpol.ToString().ToLower()}, {pena.IndexLineStyle}, {pena.ShowInLegend.ToString().ToLower()}, false, {pena.SPC_Min.ToString().ToLower()}, {pena.SPC_Max.ToString().ToLower()}, {pena.SPC_Average.ToString().ToLower()}, {pena.SPC_StandardDeviation.ToString().ToLower()}, {pena.Spc_StandardDeviationSigma});";
                script += $"\n{TAB}\t\t\t\t{Name.Text}.addPen(Pena{pen});";
                script += $"\n{TAB}\t\t\t\tfor(var i=0;i<Pena{pen}.spcPens.length;i++)";
                script += $"\n{TAB}\t\t\t\t\t{Name.Text}.addPen(Pena{pen}.spcPens[i]);";

                if (SPC)
                {
                    script += "\t\t\t\t}";
                }

                pen++;
            }
        }

        // Returns an empty string when there are no initial pens.
        return script;
    }
    #endregion
}
