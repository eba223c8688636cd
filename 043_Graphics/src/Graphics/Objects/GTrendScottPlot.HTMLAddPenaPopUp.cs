/*
 * Builds, on every read, the HTML for a hidden dialog used to add a pen to a trend, and returns it
 * as one string. Visible text comes from the localized StringTable, and the rows emitted depend on
 * trendDefinitions and ProjectSettingsHandler.KioskMode at the moment of the read. When
 * trendDefinitions is null, no tag, description or extra y-axis controls are produced. When
 * LimitAdditionalPens is set, the tag becomes a dropdown of the initial pens' tags and an extra
 * fieldset of operator selects appears; otherwise tag and description are free-text inputs. The
 * element ids written here are what the page can look up, so renaming one changes what any reading
 * script must use.
 */
using Graphics.Objects.Trend;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, Kernel.Tag.IEventHandler
    {
    #region HTML
        /// <summary>
        /// Hides the property from designer property grids, which
        /// System.ComponentModel.BrowsableAttribute controls; it has no effect on the generated
        /// markup.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string HTMLAddPenaPopUp
        {
            // Nothing is cached, so every access rebuilds the whole string with repeated
            // concatenation and picks up the current trendDefinitions and kiosk setting.
            get
            {
                // Starts empty, so each piece below is appended in document order, and the order
                // of the appends is the order of the elements in the dialog.
                string PenPopUp = "";
                // The indent helpers only shape the emitted source text; browsers ignore this
                // whitespace between tags, so changing them does not change the rendered layout.
                string thinSpace = "\t";
                // A newline followed by two tabs; lineendplus1 below adds one more tab for
                // elements nested inside the dialog div.
                string lineend = "\n\t\t";
                string lineendplus1 = lineend + thinSpace;

                //Dialog
                PenPopUp += lineend + "<div id=\"dialog-form\" title='" + StringTable.NewPen_Title + "' style =\"overflow:auto; display:none;\">";
                // First fieldset: one table row of SPC statistic checkboxes plus the sigma
                // selector, emitted regardless of trendDefinitions.
                PenPopUp += lineendplus1 + "<fieldset style=\"margin:0px; margin-top:5px\">";
                PenPopUp += lineendplus1 + "\t<legend style=\"font-size:16px; margin:0px\">" + StringTable.SPC_Name + ":</legend>";
                PenPopUp += lineendplus1 + "\t\t<table style=\"width:100%; margin:0px; margin-top:2px\">";
                PenPopUp += lineendplus1 + "\t\t\t<tr>";
                // Each checkbox is paired with an inline-block label whose text comes from
                // StringTable, so the label sits beside the box in the same cell.
                PenPopUp += lineendplus1 + "\t\t\t\t<td style=\"vertical-align:center\"><input type='checkbox' id='spcAverage' style='display: inline-block;vertical-align: top;'><label style='display: inline-block;margin-right:2px'> " + StringTable.SPC_Average + "</label></input></td>";
                PenPopUp += lineendplus1 + "\t\t\t\t<td style=\"vertical-align:center\"><input type='checkbox' id='spcMax' style='display: inline-block;vertical-align: top;'><label style='display: inline-block;margin-right:2px'> " + StringTable.SPC_Max + "</label></input></td>";
                PenPopUp += lineendplus1 + "\t\t\t\t<td style=\"vertical-align:center; margin-bottom:-5px\"><input type='checkbox' id='spcMin' style='display: inline-block;vertical-align: top;'><label style='display: inline-block;margin-right:2px'> " + StringTable.SPC_Min + "</label></input></td>";
                PenPopUp += lineendplus1 + "\t\t\t\t<td style=\"vertical-align:center\"><input type='checkbox' id='spcStandardDeviation' style='display: inline-block;vertical-align: top;'><label style='display: inline-block;'> " + StringTable.SPC_StandardDeviation + "</label></input></td>";
                PenPopUp += lineendplus1 + "\t\t\t\t<td style=\"vertical-align:center\">";
                // The sigma dropdown's option values are the integers 1 to 3, each displayed as
                // the number followed by "s".
                PenPopUp += lineendplus1 + "\t\t\t\t\t<select id='spcStandardDeviationSigmaIndex' style='display: inline-block; width:55px; height:28px; font-size:12px;'>";
                PenPopUp += lineendplus1 + "\t\t\t\t\t\t<option value=1>1s</option>";
                PenPopUp += lineendplus1 + "\t\t\t\t\t\t<option value=2>2s</option>";
                PenPopUp += lineendplus1 + "\t\t\t\t\t\t<option value=3>3s</option>";
                PenPopUp += lineendplus1 + "\t\t\t\t\t</select>";
                PenPopUp += lineendplus1 + "\t\t\t\t</td>";
                PenPopUp += lineendplus1 + "\t\t\t</tr>";
                PenPopUp += lineendplus1 + "\t\t</table>";
                PenPopUp += lineendplus1 + "\t</fieldset>";
                // Second fieldset, titled by TrendPenaDlg_General, holds marker, line style,
                // thickness and, when definitions exist, the tag-related rows.
                PenPopUp += lineendplus1 + "\t<fieldset style=\"margin:0px; margin-top:5px\">";
                PenPopUp += lineendplus1 + "\t\t<legend style=\"font-size:16px; margin:0px\">" + StringTable.TrendPenaDlg_General + ":</legend>";
                PenPopUp += lineendplus1 + "\t\t<table style=\"width:100%; margin:0px; margin-top:2px\">";
                PenPopUp += lineendplus1 + "\t\t\t<tr>";
                PenPopUp += lineendplus1 + "<td><label for=\"marker\" size=\"1\">" + StringTable.TrendPenaDlg_Marker + "</label></td>";
                // The null check guards the property access; when the limit is on, the label shows
                // the configured count in fixed text, for example MaxNumberAdditionalPens of 2
                // gives "Max 2 y-akser".
                if (trendDefinitions != null && trendDefinitions.LimitAdditionalPens)
                {
                    PenPopUp += lineendplus1 + "<td><label for=\"additionallimit\" style=\"font-size:14px; display: inline-block; float:right; width:100%; margin:0px; color:Orange;\">Max " + trendDefinitions.MaxNumberAdditionalPens.ToString() + " y-akser</label></td>";
                }
                PenPopUp += lineendplus1 + "\t\t\t</tr>";
                PenPopUp += lineendplus1 + "\t\t\t<tr>";
                PenPopUp += lineendplus1 + "<td colspan=\"4\" style=\"vertical-align:center\">";
                // The same condition narrows the marker dropdown to 100px when the limit is on and
                // leaves it at 180px otherwise; only the width differs between the branches.
                if (trendDefinitions != null && trendDefinitions.LimitAdditionalPens)
                {
                    PenPopUp += lineendplus1 + "<select name=\"marker\" id=\"marker\" style=\"width:100px; height:30px; font-size:12px;\">";
                }
                else
                {
                    PenPopUp += lineendplus1 + "<select name=\"marker\" id=\"marker\" style=\"width:180px; height:30px; font-size:12px;\">";
                }

                // Marker option values run 0 to 3 in this order; the submitted value is the
                // number, not the display text.
                PenPopUp += lineendplus1 + "\t\t<option value=0>None</option>";
                PenPopUp += lineendplus1 + "\t\t<option value=1>Circle</option>";
                PenPopUp += lineendplus1 + "\t\t<option value=2>Triangle</option>";
                PenPopUp += lineendplus1 + "\t\t<option value=3>...........</option>";
                PenPopUp += lineendplus1 + "\t</select>";
                PenPopUp += lineendplus1 + "</td>";
                PenPopUp += lineendplus1 + "\t\t\t</tr>";
                PenPopUp += lineendplus1 + "\t\t\t<tr>";
                // Style and thickness labels share one row, while both controls share a single
                // colspan cell in the next row.
                PenPopUp += lineendplus1 + "<td style=\"vertical-align:center\"><label for=\"lstyle\" size=\"1\">" + StringTable.TrendPenaDlg_LineStyle + "</label></td>";
                PenPopUp += lineendplus1 + "<td style=\"vertical-align:center\"><label for=\"lthick\" size=\"1\">" + StringTable.TrendPenaDlg_LineThickness + "</label></td>";

                PenPopUp += lineendplus1 + "\t\t\t</tr>";
                PenPopUp += lineendplus1 + "\t\t\t<tr>";
                PenPopUp += lineendplus1 + "<td colspan=\"4\" style=\"vertical-align:center\">";
                // Line style option values 0 to 3 are shown as character patterns that sketch
                // solid, dashed, dotted and dash-dot style lines.
                PenPopUp += lineendplus1 + "\t<select name=\"lstyle\" id=\"lstyle\" value=\"\" style=\"width:100px; height:28px; font-size:12px;\">";
                PenPopUp += lineendplus1 + "\t\t<option value=0>_______</option>";
                PenPopUp += lineendplus1 + "\t\t<option value=1>_  _  _  _  _</option>";
                PenPopUp += lineendplus1 + "\t\t<option value=2>.  .  .  .  .  .</option>";
                PenPopUp += lineendplus1 + "\t\t<option value=3>-  -  -  -  -  -</option>";
                PenPopUp += lineendplus1 + "\t</select>";
                // Appended without an indent prefix, so the thickness input follows the closing
                // select directly in the source; its initial value is "1".
                PenPopUp += "<input type=\"text\" name=\"lthick\" id=\"lthick\" value=\"1\"";
                // In kiosk mode a mousedown handler is added that passes the element id as a bare
                // identifier to VirtualKeyboardToPopups; otherwise an empty string adds nothing.
                PenPopUp += ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(lthick)\"" : "";
                PenPopUp += " style=\"width:50px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/>";
                // A bare newline only breaks the source line before the cell is closed.
                PenPopUp += "\n";
                PenPopUp += "</td>";
                PenPopUp += lineendplus1 + "\t\t\t</tr>";
                // Every tag, description and extra y-axis row is inside this block, so a null
                // trendDefinitions yields a dialog with no tagname element at all.
                if (trendDefinitions != null)
                {
                    PenPopUp += lineendplus1 + "\t\t\t<tr>";
                    PenPopUp += lineendplus1 + "<td><label for=\"tagname\" size=\"1\">" + StringTable.TrendPenaDlg_Tag + "</label></td>";
                    PenPopUp += lineendplus1 + "<td><label for=\"description\" size=\"1\">" + StringTable.TrendPenaDlg_Description + "</label></td>";
                    PenPopUp += lineendplus1 + "\t\t\t</tr>";
                    PenPopUp += lineendplus1 + "\t\t\t<tr>";
                    // Both branches open and close their own rows; the description label above is
                    // emitted in both, but only the else branch adds a description input.
                    if (trendDefinitions.LimitAdditionalPens)
                    {
                        PenPopUp += lineendplus1 + "<td colspan=\"4\" style=\"vertical-align:center\"><select name=\"tagname\" id=\"tagname\" style=\"width:180px; height:30px; font-size:12px;\">";
                        // The explicit enumerator with Dispose in finally behaves like a foreach
                        // loop. Each pen's Tag has every "@" removed for both value and text, for
                        // example "@Tank1.Level" becomes "Tank1.Level". An empty InitialPens gives
                        // an empty select, and a null Tag would throw on Replace.
                        IEnumerator<Pena> PenIterator = trendDefinitions.InitialPens.GetEnumerator();
                        try
                        {
                            while (PenIterator.MoveNext())
                            {
                                Pena pena = PenIterator.Current;
                                PenPopUp += "<option value=\"" + pena.Tag.Replace("@", "") + "\">" + pena.Tag.Replace("@", "") + "</option>";
                            }
                        }
                        finally
                        {
                            PenIterator.Dispose();
                        }
                        // Closes the select and the cell opened with it; the row is closed on the
                        // next line.
                        PenPopUp += "</select></td>";
                        PenPopUp += lineendplus1 + "\t\t\t</tr>";
                    }
                    else
                    {
                        // Free-text tag and description inputs each get their own row, and each
                        // gets the kiosk handler with its own id.
                        PenPopUp += lineendplus1 + "<td colspan=\"4\" style=\"vertical-align:center\"><input type=\"text\" name=\"tagname\" id=\"tagname\"";
                        PenPopUp += ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(tagname)\"" : "";
                        PenPopUp += " style=\"width:180px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>";
                        PenPopUp += lineendplus1 + "\t\t\t</tr>";
                        PenPopUp += lineendplus1 + "\t\t\t<tr>";
                        PenPopUp += lineendplus1 + "<td colspan=\"4\" style=\"vertical-align:center\"><input type=\"text\" name=\"description\" id=\"description\" value=\"\"";
                        PenPopUp += ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(description)\"" : "";
                        PenPopUp += " style=\"width:180px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>";
                        PenPopUp += lineendplus1 + "\t\t\t</tr>";
                    }
                    // This row is always written inside the block; when the limit is off it
                    // contains only an empty cell, because the fieldset is skipped.
                    PenPopUp += lineendplus1 + "\t\t\t<tr>";
                    PenPopUp += lineendplus1 + "<td colspan=\"4\" style=\"vertical-align:center\">";
                    // The extra y-axis fieldset pairs each setting with an operator dropdown whose
                    // values 0, 1 and 2 are shown as "=", "<" and ">".
                    if (trendDefinitions.LimitAdditionalPens)
                    {
                        PenPopUp += lineendplus1 + "<fieldset style=\"margin:0px; margin-top:2px\">";
                        PenPopUp += lineendplus1 + "\t<legend style=\"font-size:16px; margin:0px\">extra y-akser</legend>";
                        PenPopUp += lineendplus1 + "\t\t<table style=\"width:100%; margin:0px; margin-top:2px\">";

                        PenPopUp += lineendplus1 + "\t\t\t<tr>";
                        PenPopUp += lineendplus1 + "<td><label for=\"color\" size=\"1\">" + StringTable.TrendPenaDlg_PenColor + "</label></td>";
                        PenPopUp += lineendplus1 + "<td><label for=\"lstyle\" size=\"1\">" + StringTable.TrendPenaDlg_LineStyle + "</label></td>";
                        PenPopUp += lineendplus1 + "<td><label for=\"lthick\" size=\"1\">" + StringTable.TrendPenaDlg_LineThickness + "</label></td>";
                        PenPopUp += lineendplus1 + "\t\t\t</tr>";

                        PenPopUp += lineendplus1 + "\t\t\t<tr>";
                        PenPopUp += lineendplus1 + "<td style=\"vertical-align:center;\">";
                        PenPopUp += lineendplus1 + "\t<select name=\"colorop\" id=\"colorop\" style=\"width:75px; height:25px;\">";
                        PenPopUp += lineendplus1 + "\t\t<option value=0>=</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=1><</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=2>></option>";
                        PenPopUp += lineendplus1 + "\t</select>";
                        // The colour input starts with the value "000" and carries the
                        // pick-a-color class; it shares the cell with the colour operator
                        // dropdown.
                        PenPopUp += "<input id=\"pencolor\" type=\"text\" value=\"000\" class=\"pick-a-color\" style=\"width:100px; height:25px\">";
                        PenPopUp += "</td>";
                        PenPopUp += lineendplus1 + "<td style=\"vertical-align:center\">";
                        PenPopUp += lineendplus1 + "\t<select name=\"lstyleop\" id=\"lstyleop\" style=\"width:75px; height:30px; font-size:12px;\">";
                        PenPopUp += lineendplus1 + "\t\t<option value=0>=</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=1><</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=2>></option>";
                        PenPopUp += lineendplus1 + "\t</select>";
                        // Uses the id lstyle2 so it is distinct from the first lstyle dropdown;
                        // its option values and patterns match the first one.
                        PenPopUp += lineendplus1 + "<select name=\"lstyle2\" id=\"lstyle2\" value=\"\" style=\"width:100px; height:30px; font-size:12px;\">";
                        PenPopUp += lineendplus1 + "\t\t<option value=0>_______</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=1>_  _  _  _  _</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=2>.  .  .  .  .  .</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=3>-  -  -  -  -  -</option>";
                        PenPopUp += lineendplus1 + "\t</select>";
                        PenPopUp += lineendplus1 + "</td>";
                        PenPopUp += lineendplus1 + "<td style=\"vertical-align:center\"><select name=\"lthickop\" id=\"lthickop\" style=\"width:75px; height:25px;\">";
                        PenPopUp += lineendplus1 + "\t\t<option value=0>=</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=1><</option>";
                        PenPopUp += lineendplus1 + "\t\t<option value=2>></option>";
                        PenPopUp += lineendplus1 + "\t</select>";
                        // The second thickness input likewise starts at "1" and takes the kiosk
                        // handler keyed to lthick2.
                        PenPopUp += "<input type=\"text\" name=\"lthick2\" id=\"lthick2\" value=\"1\"";
                        PenPopUp += ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(lthick2)\"" : "";
                        PenPopUp += " style=\"width:50px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/>";
                        PenPopUp += lineendplus1 + "</td>";
                        PenPopUp += lineendplus1 + "\t\t\t</tr>";
                        PenPopUp += lineendplus1 + "\t\t</table>";
                        PenPopUp += lineendplus1 + "\t</fieldset>";
                    }
                    // Closes the cell opened before the branch in both cases, which keeps the
                    // table structure valid whether or not the fieldset was written.
                    PenPopUp += "</td>";
                    PenPopUp += lineendplus1 + "\t\t\t</tr>";
                }
                // Closes the General table and fieldset opened earlier; this runs even when
                // trendDefinitions is null.
                PenPopUp += lineendplus1 + "\t\t</table>";
                PenPopUp += lineendplus1 + "\t</fieldset>";

                // A third table, outside both fieldsets, holds the legend and interpolation
                // options, each as a label row followed by a checkbox row.
                PenPopUp += lineendplus1 + "<table style=\"width:100%; margin-top:5px; margin-left:2px;\">";

                PenPopUp += lineendplus1 + "\t<tr>";
                PenPopUp += lineendplus1 + "<td><label for=\"legend\" size=\"1\">" + StringTable.TrendPenaDlg_ShowLegend + "</label></td>";
                PenPopUp += lineendplus1 + "</tr>";
                PenPopUp += lineendplus1 + "<tr>";
                // The legend checkbox is rendered checked, so a user who does not touch it keeps
                // the legend on.
                PenPopUp += lineendplus1 + "<td><input type=\"checkbox\" name=\"legend\" id=\"legend\" checked style=\"display:inline-block; margin-top:-5px;\"/></td>";
                PenPopUp += lineendplus1 + "</tr>";

                PenPopUp += lineendplus1 + "<tr>";
                PenPopUp += lineendplus1 + "<td><label for=\"interpolated\" size=\"1\">" + StringTable.TrendPenaDlg_IsInterpol + "</label></td>";
                PenPopUp += lineendplus1 + "</tr>";
                PenPopUp += lineendplus1 + "<tr>";
                // The interpolation checkbox is also checked by default.
                PenPopUp += lineendplus1 + "<td><input type=\"checkbox\" name=\"interpolated\" id=\"interpolated\" checked style=\"display:inline-block; margin-top:-5px;\"/></td>";
                PenPopUp += lineendplus1 + "</tr>";
                PenPopUp += lineendplus1 + "</table>";
                // Uses lineend rather than lineendplus1 so the closing div lines up with the
                // opening div in the source.
                PenPopUp += lineend + "</div>";

                // The returned string begins with a newline and two tabs from the first append,
                // not with the div tag itself.
                return PenPopUp;
            }
        }

    #endregion
    }
}
