/*
 * Builds script text that creates one pen for each initial trend pen and adds it, along with its
 * SPC pens, to the chart object named by Name.Text. Each pen is first classed as a screen tag or
 * not, and screen-tag pens are wrapped in a GetKey guard. Numbering starts at 1, so pens become
 * Pena1, Pena2 and so on.
 */
using System;
using System.Windows;
using Kernel.Tag;
using Graphics.Objects.Trend;
using SWTB.SymbolFactory.API;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, INumberOfDecimals
    {
        #region Private Methods
        private string BuildPenScript()
        {
            string s = "";
            Int32 PenNr = 1;
            if (TrendDefinitions.InitialPens.Count > 0)
            {
                foreach (Pena pen in TrendDefinitions.InitialPens)
                {
                    bool isScreenTag = false;
                    if (pen.Tag.StartsWith("#"))
                    {
                        isScreenTag = true;
                    }
                    else
                    {
                        // Tags without "#" get one prepended so the enumerator parses them as
                        // screen tags; the first entry valid in the parent document's screen tag
                        // dictionary ends the search.
                        ScreenTagEnumerator tagEnumerator = new ScreenTagEnumerator("#" + pen.Tag);
                        while (tagEnumerator.MoveNext())
                        {
                            if (tagEnumerator.Current.IsValid(ParentDocument.ScreenTags.Dic))
                            {
                                isScreenTag = true;
                                break;
                            }
                        }
                        tagEnumerator.Dispose();
                    }
                    string Prefix = "";
                    if (isScreenTag)
                    {
                        string strScreenTag = FormatScreenTag(pen.Tag);
                        // Strips the leading "#" before formatting, so "#Level" is formatted as
                        // "Level".
                        if (pen.Tag.StartsWith("#")) strScreenTag = FormatScreenTag(pen.Tag.Substring(1));
                        s += "\n\t\t\t\tif(GetKey(\"" + strScreenTag + "\") >= 0)";
                        s += "\n\t\t\t\t{";
                        // The extra tab indents the pen lines inside the guard block.
                        Prefix = "\t";
                    }
                    // Single quotes in the description are escaped to keep the script literal
                    // intact. The first three characters of the color text are dropped and "#" is
                    // put back in front.
                    s += "\n" + Prefix + "\t\t\t\tPena" + PenNr.ToString() + " = createPen('" + pen.Tag +
                        "', " + isScreenTag.ToString().ToLower() + ", '" + pen.Description.Replace("'", "\\'") + "', '#" +
                        pen.PenColor.ToString().Substring(3) + "', '" + pen.IndexMarkerType +
                        "', " + pen.Thickness + ", " + pen.IsInterpol.ToString().ToLower() + ", " +
                        pen.IndexLineStyle + ", " + pen.ShowInLegend.ToString().ToLower() +
                        ", false, " + pen.SPC_Min.ToString().ToLower() + ", " + pen.SPC_Max.ToString().ToLower() +
                        ", " + pen.SPC_Average.ToString().ToLower() + ", " + pen.SPC_StandardDeviation.ToString().ToLower() +
                        ", " + pen.Spc_StandardDeviationSigma + ");";
                    s += "\n" + Prefix + "\t\t\t\t" + Name.Text + ".addPen(Pena" + PenNr.ToString() + ");";
                    // This emitted script loop adds every SPC pen that createPen attached to the
                    // main pen.
                    s += "\n" + Prefix + "\t\t\t\tfor(var i=0;i<Pena" + PenNr.ToString() + ".spcPens.length;i++)";
                    s += "\n" + Prefix + "\t\t\t\t\t" + Name.Text + ".addPen(Pena" + PenNr.ToString() + ".spcPens[i]);";
                    // Closes the guard; with no leading newline, the brace ends up on the same
                    // line as the last addPen call.
                    if (isScreenTag) s += "\t\t\t\t}";
                    PenNr++;
                }
            }
            // Returns an empty string when there are no initial pens.
            return s;
        }
        #endregion Private Methods

    }
}
