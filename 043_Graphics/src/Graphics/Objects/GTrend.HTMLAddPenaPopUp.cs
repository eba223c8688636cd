/*
 * Builds the HTML for a hidden dialog form that collects settings for a new trend pen, and exposes
 * it through a read-only property on the partial GTrend class. The getter concatenates the markup
 * from scratch on every read. The tag field is either a drop-down or a free-text box, depending on
 * the trend definitions. In kiosk mode, the text boxes also get an onmousedown hook. The remaining
 * fields cover marker, line style, thickness, interpolation, colour, legend and a group of SPC
 * checkboxes.
 */
namespace Graphics.Objects
{
  using System;
  using ConfigSuite.AttributeHelper;
  using Graphics.Objects.Trend;
  using Kernel.Tag;
  using Graphics;
  using System.Xaml;
  using Memento;
  using Internationalization = ConfigSuite.Internationalization;

  #region GTrend object
  /// <summary>
  /// Trend graphic object.
  /// </summary>
  public partial class GTrend : AbstractGObjectWithoutAction, IEventHandler, Properties.INumberOfDecimals
  {
    /// <summary>
    /// Hidden from the property browser because it is generated markup, not an editable setting;
    /// nothing is cached, so each read rebuilds the whole string.
    /// </summary>
    [System.ComponentModel.Browsable(false)]
    public string HTMLAddPenaPopUp
    {
      get
      {
        string html = "";
        string tr,
          tab,
          td;

        // These prefixes only indent the generated source for readability and do not affect
        // rendering. tab is a newline plus two tabs, tr adds one tab and td adds two more, so td
        // is a newline followed by five tabs.
        tab = "\n\t\t";
        tr = tab + "\t";
        td = tr + "\t\t";

        // The display:none style keeps the dialog invisible when it is inserted into the page; the
        // title comes from the localized string table.
        html += tab + "<div id=\"dialog-form\" title='" + Internationalization.StringTable.NewPen_Title + "' style =\"overflow:auto; display:none;\">";

        html += tr + "<table style=\"width:100%; margin-top:5px; margin-left:2px;\">";
        html += tr + "\t<tr>";

        html += td + "<td><label for=\"tagname\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_Tag + "</label></td>";
        // A drop-down is used only when trendDefinitions exists and LimitAdditionalPens is true; a
        // null trendDefinitions falls through to the free-text input below.
        if (trendDefinitions != null && trendDefinitions.LimitAdditionalPens)
        {
          html += td + "<td colspan=\"4\" style=\"vertical-align:center\"><select name=\"tagname\" id=\"tagname\" style=\"width:180px; height:30px; font-size:12px;\">";
          // The additional pens are listed first, then the initial pens; nothing removes
          // duplicates, so a tag present in both lists appears twice.
          foreach (string tagname in trendDefinitions.AdditionalPens)
          {
            html += "<option value=\"" + tagname + "\">" + tagname + "</option>";
          }
          foreach (Pena pena in trendDefinitions.InitialPens)
          {
            // Every "@" is stripped from both the value and the label, so a tag such as "@Tank1"
            // is offered as "Tank1".
            html += "<option value=\"" + pena.Tag.Replace("@", "") + "\">" + pena.Tag.Replace("@", "") + "</option>";
          }
          html += "</select></td>";
        }
        else
        {
          // The onmousedown attribute is added only when KioskMode is set, and the element id is
          // passed unquoted; the description and thickness inputs follow the same pattern.
          html += td + "<td colspan=\"4\" style=\"vertical-align:center\"><input type=\"text\" name=\"tagname\" id=\"tagname\"" +
              (ConfigSuite.ProjectSettings.ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(tagname)\"" : "") +
          " style=\"width:180px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>";
        }
        html += tr + "\t</tr>";

        html += tr + "\t<tr>";
        html += td + "<td><label for=\"description\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_Description + "</label></td>";
        html += td + "<td colspan=\"4\" style=\"vertical-align:center\"><input type=\"text\" name=\"description\" id=\"description\" value=\"\"" +
            (ConfigSuite.ProjectSettings.ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(description)\"" : "") +
        " style=\"width:180px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>";
        html += tr + "\t</tr>";

        html += tr + "\t<tr>";
        html += td + "<td><label for=\"marker\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_Marker + "</label></td>";
        html += td + "<td colspan=\"4\" style=\"vertical-align:center\">";
        html += td + "\t<select name=\"marker\" id=\"marker\" style=\"width:180px; height:30px; font-size:12px;\">";
        // Marker options carry numeric values 0 to 2 with fixed English labels that do not go
        // through the string table.
        html += td + "\t\t<option value=0>" + "None" + "</option>";
        html += td + "\t\t<option value=1>" + "Circle" + "</option>";
        html += td + "\t\t<option value=2>" + "Triangle" + "</option>";
        html += td + "\t</select>";
        html += tr + "\t</tr>";

        html += tr + "\t<tr>";
        html += td + "<td><label for=\"lstyle\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_LineStyle + "</label></td>";
        html += td + "<td colspan=\"4\" style=\"vertical-align:center\">";
        html += td + "\t<select name=\"lstyle\" id=\"lstyle\" value=\"\" style=\"width:180px; height:28px; font-size:12px;\">";
        // Line style values run from 0 to 4, and each label is a character sketch of the dash
        // pattern.
        html += td + "\t\t<option value=0>" + "___" + "</option>";
        html += td + "\t\t<option value=1>" + "- -" + "</option>";
        html += td + "\t\t<option value=2>" + "_.</option>";
        html += td + "\t\t<option value=3>" + "_.." + "</option>";
        html += td + "\t\t<option value=4>" + "..." + "</option>";
        html += td + "\t</select>";
        html += td + "</td>";
        html += tr + "\t</tr>";

        html += tr + "\t<tr>";
        html += td + "<td style=\"vertical-align:center\"><label for=\"lthick\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_LineThickness + "</label></td>";
        // Thickness defaults to "1". As a plain text input, the markup does not restrict it to
        // numbers.
        html += td + "<td><input type=\"text\" name=\"lthick\" id=\"lthick\" value=\"1\"" + (ConfigSuite.ProjectSettings.ProjectSettingsHandler.KioskMode ? " onmousedown=\"VirtualKeyboardToPopups(lthick)\"" : "") +
        " style=\"width:50px; height:25px; text-indent:4px; font-size:12px; background-color:#FFFFFF; border-color:darkgray; outline:none; overflow:hidden;\"/></td>\n";

        //// Interpolated
        html += td + "<td style=\"vertical-align:center\"><label for=\"interpolated\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_IsInterpol + "</label></td>";
        // Interpolation starts checked, as does the legend checkbox further down, so both default
        // to on unless the user clears them.
        html += td + "<td><input type=\"checkbox\" name=\"interpolated\" id=\"interpolated\" checked style=\"display:inline-block; margin-top:-5px;\"/></td>";
        html += tr + "\t</tr>";

        //Set Colors
        html += tr + "\t<tr>";
        html += td + "<td><label for=\"pencolor\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_PenColor + "</label></td>";
        // The colour starts as "000" and carries the pick-a-color class, which page scripts can
        // select on.
        html += td + "<td colspan=\"4\" style=\"vertical-align:center\"><input id=\"pencolor\" type=\"text\" value=\"000\" class=\"pick-a-color\" style=\"width:180px; height:25px\"></td>";
        html += tr + "\t</tr>";

        html += tr + "\t<tr>";
        html += td + "<td><label for=\"legend\" size=\"1\">" + Internationalization.StringTable.TrendPenaDlg_ShowLegend + "</label></td>";
        html += td + "<td><input type=\"checkbox\" name=\"legend\" id=\"legend\" checked style=\"display:inline-block; margin-top:-5px;\"/></td>";
        html += tr + "\t</tr>";

        ////Controle Estatístico de Processos
        html += tr + "\t<tr>";
        // A nested table inside a fieldset holds the SPC options. The first row has the minimum
        // and maximum checkboxes, and the second row has average and standard deviation plus the
        // sigma selector; each is addressed by its id.
        html += td + "<td colspan=\"4\">";
        html += td + "\t<fieldset style=\"margin:0px; margin-top:5px\">";
        html += td + "\t\t<legend style=\"font-size:16px; margin:0px\">" + Internationalization.StringTable.SPC_Name + ":</legend>";
        html += td + "\t\t<table style=\"width:100%; margin:0px; margin-top:2px\">";
        html += td + "\t\t\t<tr>";
        html += td + "\t\t\t\t<td style=\"vertical-align:center; margin-bottom:-5px\"><input type='checkbox' id='spcMin' style='display: inline-block;vertical-align: top;'>"
          + "<label style='display: inline-block;margin-right:2px'> " + Internationalization.StringTable.SPC_Min + "</label></input></td>";

        html += td + "\t\t\t\t<td style=\"vertical-align:center\"><input type='checkbox' id='spcMax' style='display: inline-block;vertical-align: top;'>"
            + "<label style='display: inline-block;margin-right:2px'> " + Internationalization.StringTable.SPC_Max + "</label></input></td>";
        html += td + "\t\t\t</tr>";

        html += td + "\t\t\t<tr>";

        html += td + "\t\t\t\t<td style=\"vertical-align:center\"><input type='checkbox' id='spcAverage' style='display: inline-block;vertical-align: top;'>"
          + "<label style='display: inline-block;margin-right:2px'> " + Internationalization.StringTable.SPC_Average + "</label></input></td>";

        html += td + "\t\t\t\t<td style=\"vertical-align:center\"><input type='checkbox' id='spcStandardDeviation' style='display: inline-block;vertical-align: top;'>"
          + "<label style='display: inline-block;'> " + Internationalization.StringTable.SPC_StandardDeviation +
          "</label></input></td>";
        html += td + "\t\t\t\t<td style=\"vertical-align:center\">";
        // None of the sigma options is marked selected, so the first option, value 1, is the
        // initial choice.
        html += td + "\t\t\t\t\t<select id='spcStandardDeviationSigmaIndex' style='display: inline-block; width:50px; height:28px; font-size:12px;'>";
        html += td + "\t\t\t\t\t\t<option value=1>1s</option>";
        html += td + "\t\t\t\t\t\t<option value=2>2s</option>";
        html += td + "\t\t\t\t\t\t<option value=3>3s</option>";
        html += td + "\t\t\t\t\t</select>";
        html += td + "\t\t\t\t</td>";
        html += td + "\t\t\t</tr>";
        html += td + "\t\t</table>";
        html += td + "\t</fieldset>";
        html += td + "</td>";
        html += tr + "\t</tr>";

        // Closes the outer table and the dialog div opened at the start, at their original
        // indentation levels.
        html += tr + "</table>";
        html += tab + "</div>";

        // The caller receives the complete fragment as a single string.
        return html;
      }
    }
  }
  #endregion
}
