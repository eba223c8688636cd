/*
 * Builds the HTML markup for a trend chart on a web page as one string. Heights for the toolbar,
 * chart, timestamp area and pen grid come from the object's size and its `TrendDefinitions` flags,
 * and each height feeds into the next. `TrendShownSettings` flags decide which toolbar buttons and
 * grid columns are hidden with `display:none`. Every element id starts with `Name.Text`. Button
 * handlers call methods on a script object of that same name, so the page script must define it.
 */
using System;
using ConfigSuite.AttributeHelper;
using Kernel.Tag;
using System.Windows.Input;
using System.Xaml;
using System.Windows.Markup;
using System.Windows.Controls.DataVisualization.Charting;
using System.Windows.Media;
using System.Windows;
using System.Web;
using ConfigSuite.Internationalization;
using Microsoft.Research.DynamicDataDisplay.Internationalization;
using ScottPlot;
using TagsGroupEditor;
using System.Windows.Controls;
using WPFHelpers;
using Editors;

namespace Graphics.Objects
{
  public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
  {
    /// <summary>
    /// Returns nested divs in this order: the outer box, the toolbar, the chart placeholder, then a
    /// details block that holds the timestamp fields and the pen grid header. The chart height is
    /// whatever is left after the toolbar, the details block and a fixed 52px are subtracted from
    /// the object height.
    /// </summary>
    public override string HTMLBodyCode
    {
      get
      {
        // The markup is built by appending strings in document order. The closing tags at the end
        // depend on every div opened along the way.
        string ret = "";

        // Used without encoding as the element id prefix and as the script object name in every
        // `onclick`, so it must be valid as both.
        string strId = Name.Text;
        int toolBarHeight = 0;
        int detailsHeight = 0;
        // The timestamp area is a fixed 55px when shown and takes no space otherwise. It is later
        // carved out of the pen area's share.
        int timestampAreaHeight;

        if (TrendDefinitions.ShowTimestampArea)
          timestampAreaHeight = 55;
        else
          timestampAreaHeight = 0;

        int penAreaHeight = 0;
        // HTML-encoded because it goes inside the double-quoted `title` attribute of the outer
        // div.
        string lastPenTt = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
        // Cast truncates before the 15px is subtracted; for example, a width of 300.7 gives 285.
        int labelWidth = (int)Size._Width - 15;

        // The outer div height uses `Math.Round` on a decimal, which rounds halves to even. The
        // percentage-based heights below truncate with `(int)` instead.
        ret += "\n\t\t\t<div id=\"" + strId + "\" title=\"" + lastPenTt + "\" style=\"position:absolute; top:" + (int)Location._Top
                     + "px; left:" + (int)Location._Left + "px; width:" + labelWidth + "px; height:" + (int)System.Math.Round((decimal)Size._Height, 0)
                     + "px; border:none; border-color:black; margin:0px; z-index:" + ZIndex + "; background:" + Background.GetSelectedColorHexaWithOpacity()
                     + ";\">";

        // The toolbar counts as hidden unless both the definition and the shown setting enable it.
        bool isToolbarHidden = TrendDefinitions.ShowToolbar ? !TrendShownSettings.ShowToolbar : true;

        // Integer math gives 10% of the truncated height; a height of 300 gives 30.
        toolBarHeight = isToolbarHidden ? 0 : ((int)Size._Height * 10 / 100);

        int penTemp;

        // Pen area gets 40% of the height minus the timestamp area. For a height of 400 with
        // timestamps shown, that is 160 - 55 = 105.
        if (TrendDefinitions.ShowPenArea)
          penTemp = (int)Size._Height * 40 / 100 - timestampAreaHeight;
        else
          penTemp = 0;

        penAreaHeight = penTemp;


        // When the pen area is shown, this always equals the 40% share, because the timestamp
        // height is subtracted above and added back here. When it is hidden, only the timestamp
        // height remains.
        detailsHeight = penAreaHeight + timestampAreaHeight;

        // Clamps the toolbar to at most 37px. A height of 500 gives 50, which is clamped to 37.
        if (toolBarHeight > 37)
          toolBarHeight = 37;
        else if (toolBarHeight < 10)
        {
          // Raises a small toolbar to 10px whenever the definition enables it. This also applies
          // when the shown setting hides it, so a hidden toolbar can still occupy 10px.
          if (TrendDefinitions.ShowToolbar)
            toolBarHeight = 10;
        }

        // Chart height is what remains. For a height of 400 with the toolbar and both areas shown:
        // toolbar 40 is clamped to 37, details are 160, so the chart is 400 - 197 - 52 = 151.
        int cursorHideToolBar = (int)System.Math.Round((decimal)Size._Height) - (detailsHeight + toolBarHeight) - 52;

        string hideTimestampArea;
        // The timestamp area uses `visibility`, so when hidden it keeps its layout slot. Its
        // height is already 0 in that case.
        if (TrendDefinitions.ShowTimestampArea)
          hideTimestampArea = "visibility: visible;";
        else
          hideTimestampArea = "visibility: hidden;";

        string hideToolbar;

        if (isToolbarHidden)
        {
          hideToolbar = "visibility: hidden;";
        }
        else
        {
          hideToolbar = "visibility: visible;";
        }

        string hidePenArea;
        if (TrendDefinitions.ShowPenArea)
          hidePenArea = "visibility: visible;";
        else
          hidePenArea = "visibility: hidden;";

        // Each of these holds either an empty string or an unquoted `style=display:none;`
        // attribute. The value is spliced into a `td` or `th` tag, so a hidden cell takes no
        // space.
        string showPlay;
        string displayPause;
        string displayAddPen;
        string displaySingleMultiScale;
        string displayScale;
        string displayDetails;
        string showZoomPositive;
        string showZoomNegative;
        string showCursorColor;

        if (TrendShownSettings.ShowPlay.Value)
          showPlay = "";
        else
          showPlay = "style=display:none;";

        if (TrendShownSettings.ShowPause.Value)
          displayPause = "";
        else
          displayPause = "style=display:none;";

        if (TrendShownSettings.ShowAddPen.Value)
          displayAddPen = "";
        else
          displayAddPen = "style=display:none;";

        if (TrendShownSettings.ShowSingleMultiScale.Value)
          displaySingleMultiScale = "";
        else
          displaySingleMultiScale = "style=display:none;";

        if (TrendShownSettings.ShowAdjustScale.Value)
          displayScale = "";
        else
          displayScale = "style=display:none;";

        if (TrendShownSettings.ShowPensDatagrid.Value)
          displayDetails = "";
        else
          displayDetails = "style=display:none;";

        if (TrendShownSettings.ShowZoomPositive.Value)
          showZoomPositive = "";
        else
          showZoomPositive = "style=display:none;";

        if (TrendShownSettings.ShowZoomNegative.Value)
          showZoomNegative = "";
        else
          showZoomNegative = "style=display:none;";

        if (TrendShownSettings.ShowCursorColor.Value)
          showCursorColor = "";
        else
          showCursorColor = "style=display:none;";

        // The toolbar div uses `visibility` and always sits in the flow with height
        // `toolBarHeight`.
        ret += "\n\t\t\t<div id=\"" + strId + "_ToolBar\" style=\"position:relative;width:100%;height:" + toolBarHeight + "px;overflow:visible;margin-left:10px;margin-bottom:7px;" + hideToolbar + "\" >";
        ret += "\n\t\t\t\t<table class=\"trendTools\">";
        ret += "\n\t\t\t\t\t<tr>";
        // Play is rendered disabled while Pause is not. The boolean passed to `playPause` tells
        // the script which button was pressed.
        ret += "\n\t\t\t\t\t\t<td " + showPlay + "><button id=\"" + strId + "_Play\" type=\"button\" onclick=\"" + strId + ".playPause(false)\"";
        // Icon paths are prefixed with the parent document's `WebRelativePath`, so images resolve
        // relative to the page's folder.
        ret += " class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/play.png);background-size:contain;\" disabled=\"disabled\"";
        ret += " title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_Menu_Play + "\"></button></td>";
        ret += "\n\t\t\t\t\t\t<td " + displayPause + "><button id=\"" + strId + "_Pause\" type=\"button\" onclick=\"" + strId + ".playPause(true)\"";
        ret += " class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/pause.png);background-size:contain;\"";
        ret += " title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_Menu_Pause + "\"></button></td>";
        // Button titles come from the localized string tables. The visible header texts further
        // down are fixed English.
        ret += "\n\t\t\t\t\t\t<td " + displayAddPen + "><button id=\"" + strId + "_addPen\" type=\"button\" onclick=\"" + strId + ".idPlotter()\" class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/Add_Pen.png);background-size:contain;\"" + " title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_Menu_AddPen + "\"></button></td>";

        string imageName;
        string imageText;

        // The icon and tooltip show the opposite of the current scale mode. When multiple scales
        // are on, the button offers single scale.
        if (TrendDefinitions.ShowMultipleScales)
          imageName = "htmlImages/SingleScale.png";
        else
          imageName = "htmlImages/MultiScales.png";

        if (TrendDefinitions.ShowMultipleScales)
          imageText = ConfigSuite.Internationalization.StringTable.Trend_Menu_SingleScale;
        else
          imageText = ConfigSuite.Internationalization.StringTable.Trend_Menu_MultipleScales;

        // Unlike the other buttons, this handler calls a global `ChangeScaleIcon` function, not a
        // method on the per-chart script object.
        ret += "\n\t\t\t\t\t\t<td " + displaySingleMultiScale + "><button id=\"" + strId + "_showYAxis\" type=\"button\" onclick=\"ChangeScaleIcon();\" class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + imageName + ");background-size:contain;\" title=\"" + imageText + "\" ></button></td>";
        ret += "\n\t\t\t\t\t\t<td " + displayScale + "><button id=\"" + strId + "_autoScale\" type=\"button\" onclick=\"" + strId + ".autoScale();\" class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/auto_scale.ico);background-size:contain;\"" + " title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_Menu_AutoScale + "\"></button></td>";
        ret += "\n\t\t\t\t\t\t<td " + displayDetails + "><button id=\"" + strId + "_showDetails\" type=\"button\" onclick=\"" + strId + ".showDetails();\" class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/collapse.png);background-size:contain;\"" + " title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_Show_DataGrid_Pens + "\"></button></td>";
        ret += "\n\t\t\t\t\t\t<td " + showZoomPositive + "><button id=\"" + strId + "_zoomIn\" type=\"button\" onclick=\"" + strId + ".zoomIn();\" class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/zoom_in.png);background-size:contain;\" title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_ZoomIn + "\"></button></td>";
        ret += "\n\t\t\t\t\t\t<td " + showZoomNegative + "><button id=\"" + strId + "_zoomOut\" type=\"button\" onclick=\"" + strId + ".zoomOut();\" class=\"trendTools\" style=\"width: 30px; height: 30px; background-image:url(" + ParentDocument.WebRelativePath + "htmlImages/zoom_out.png);background-size:contain;\" title=\"" + Microsoft.Research.DynamicDataDisplay.Internationalization.StringTable.Trend_ZoomOut + "\"></button></td>";
        // The cursor colour input starts at "000" and carries the `pick-a-color` class. Its change
        // event calls `changeCursorColor` on the chart's script object.
        ret += "\n\t\t\t\t\t\t<th " + showCursorColor + ">Cursor Color</th>\n\t\t\t\t\t\t<td " + showCursorColor + "><input id=\"" + strId + "_CursorColor\" type=\"text\" onchange=\"" + strId + ".changeCursorColor();\" value=\"000\" class=\"pick-a-color\" style=\"width:50px;background:white;\"></td>";
        ret += "\n\t\t\t\t\t</tr>";
        ret += "\n\t\t\t\t</table>\n\t\t\t</div>";

        // Empty placeholder sized to the remaining height. The negative margins pull it slightly
        // right and up.
        ret += "\n\t\t\t<div id=\"" + strId + "_Chart\" style=\"position:relative;height:" + cursorHideToolBar + "px;margin-right:-15px;margin-top:-2px;\"></div>";
        // Details container sized to pen area plus timestamp area. It stays open until the final
        // closing tags.
        ret += "\n\t\t\t<div id=\"" + strId + "_Details\" style=\"width:100%;height:" + detailsHeight + "px;\">";

        // Fixed-height strip for the date fields, with overflow clipped in both directions.
        ret += "\n\t\t\t<div style=\"position:relative;width:100%;height:" + timestampAreaHeight + "px;" + hideTimestampArea + "overflow-x:hidden;overflow-y:hidden;\">";

        // The empty 50%-wide header cells on both sides center the four date and cursor fields in
        // the row.
        ret += "\n\t\t\t<table style=\"width:100%;text-align:center; vertical-align:middle;\"><tr><th style=\"width:50%;\"></th>";
        ret += "\n\t\t\t<th><span style='height:20px;vertical-align:middle;display:inline-block;'>Start Date</span>";
        ret += "\n\t\t\t<div id=\"" + strId + "_StartDate\" class=\"input-append date\">";
        ret += "\n\t\t\t<input type=\"text\" id=\"" + strId + "_StartDateText\" style='text-align:center; width:170px; height:30px; background:white;'>";
        ret += "\n\t\t\t<span class=\"add-on\">\n\t\t\t<i data-time-icon=\"icon-time\" data-date-icon=\"icon-calendar\"></i>\n\t\t\t</span></div></th>";
        ret += "\n\t\t\t<th><span style='height:20px;vertical-align:middle;display:inline-block;'>Duration</span>";
        ret += "\n\t\t\t<div id='" + strId + "_Duration' class=\"input-append date\" style='margin-left:2px;margin-right:2px;'>";
        // The duration input has no calendar add-on, unlike the start and end date fields.
        ret += "\n\t\t\t<input type='text' id=\"" + strId + "_StartDateDuration\" mw=25 style=\"text-align:center; width:80px; height:30px; background:white;\" value=\"\">";
        ret += "\n\t\t\t</div></th>";
        ret += "\n\t\t\t<th><span style='height:20px;vertical-align:middle;display:inline-block;'>End Date</span>";
        ret += "\n\t\t\t<div id=\"" + strId + "_EndDate\" class=\"input-append date\">";
        ret += "\n\t\t\t<input type=\"text\" id=\"" + strId + "_EndDateText\" style='text-align:center; width:170px; height:30px; background:white;'>";
        ret += "\n\t\t\t<span class=\"add-on\">\n\t\t\t<i data-time-icon=\"icon-time\" data-date-icon=\"icon-calendar\"></i>\n\t\t\t</span></div></th>";
        // The label has its own id, separate from its input, so it can be reached on its own.
        ret += "\n\t\t\t<th><span id=\"" + strId + "_LabelCursorTimestamp\" style='height:20px;vertical-align:middle;display:inline-block;'>Cursor (Timestamp)</span>";
        ret += "\n\t\t\t<div id='" + strId + "_CursorTimestamp' class=\"input-append date\" style='margin-left:2px;'>";
        ret += "\n\t\t\t<input type='text' id=\"" + strId + "_DateCursorTimestamp\" mw=25 style=\"text-align:center; width:170px; height:30px; background:white;\" value=\"\">";
        ret += "\n\t\t\t</div></th><th style=\"width:50%;\"></th></tr>\n\t\t\t</table></div>";

        // Same pattern as the toolbar flags: an empty string or `style=display:none;`, one per pen
        // grid column.
        string showTag;
        string showDescription;
        string showSample;
        string showLineStyle;
        string showThickness;
        string showPenColor;
        string showInterpolated;
        string showMin;
        string showCursorValue;
        string showTagValue;
        string showMax;
        string displayResetScales;
        string showMarker;
        string showShowLegend;
        string showPenVisible;
        string showSPC;
        string showRemove;

        if (TrendShownSettings.ShowTag.Value)
          showTag = "";
        else
          showTag = "style=display:none;";

        if (TrendShownSettings.ShowDescription.Value)
          showDescription = "";
        else
          showDescription = "style=display:none;";

        if (TrendShownSettings.ShowSample.Value)
          showSample = "";
        else
          showSample = "style=display:none;";

        if (TrendShownSettings.ShowLineStyle.Value)
          showLineStyle = "";
        else
          showLineStyle = "style=display:none;";

        if (TrendShownSettings.ShowThickness.Value)
          showThickness = "";
        else
          showThickness = "style=display:none;";

        if (TrendShownSettings.ShowPenColor.Value)
          showPenColor = "";
        else
          showPenColor = "style=display:none;";

        if (TrendShownSettings.ShowInterpolated.Value)
          showInterpolated = "";
        else
          showInterpolated = "style=display:none;";

        if (TrendShownSettings.ShowMin.Value)
          showMin = "";
        else
          showMin = "style=display:none;";

        if (TrendShownSettings.ShowCursorValue.Value)
          showCursorValue = "";
        else
          showCursorValue = "style=display:none;";

        if (TrendShownSettings.ShowTagValue.Value)
          showTagValue = "";
        else
          showTagValue = "style=display:none;";

        if (TrendShownSettings.ShowMax.Value)
          showMax = "";
        else
          showMax = "style=display:none;";

        if (TrendShownSettings.ShowReset.Value)
          displayResetScales = "";
        else
          displayResetScales = "style=display:none;";

        if (TrendShownSettings.ShowMarker.Value)
          showMarker = "";
        else
          showMarker = "style=display:none;";

        if (TrendShownSettings.ShowShowLegend.Value)
          showShowLegend = "";
        else
          showShowLegend = "style=display:none;";

        if (TrendShownSettings.ShowHide.Value)
          showPenVisible = "";
        else
          showPenVisible = "style=display:none;";

        // This one has no `style=` prefix, because it is placed inside the SPC header's own
        // `style` attribute next to `min-width`.
        if (TrendShownSettings.ShowSPC.Value)
          showSPC = "";
        else
          showSPC = "display:none;";

        if (TrendShownSettings.ShowRemove.Value)
          showRemove = "";
        else
          showRemove = "style=display:none;";

        // Uses `penAreaHeight`, not `detailsHeight`, so the scrolling grid fills only the pen
        // share.
        string penGridHeight = "height: " + penAreaHeight + "px;";

        // The grid scrolls inside its fixed-height div. When hidden it uses `visibility`, like the
        // timestamp strip.
        ret += "\n\t\t\t<div style=\"" + penGridHeight + "overflow:auto;" + hidePenArea + "\">\n\t\t\t<table class=\"gridtable\" id=\"" + strId + "_Grid\" border=\"1\" >";

        // Only the header row is written here. Each `th` has a class naming its column, and hidden
        // columns get `display:none`.
        ret += "\n\t\t\t<tr><th class=\"tag\" " + showTag + "> Tag</th><th class=\"desc\" " + showDescription + "> Description</th><th class=\"sample\" " + showSample + ">Sample</th><th class=\"lstyle\" " + showLineStyle + ">Line Style</th>";
        ret += "\n\t\t\t<th class=\"thick\" " + showThickness + ">Thickness</th><th class=\"pencolor\" " + showPenColor + ">Pen Color</th><th class=\"interpol\" " + showInterpolated + ">Interpol</th>";
        ret += "\n\t\t\t<th class=\"min\" " + showMin + ">Min</th><th class=\"cursorValue\" " + showCursorValue + ">Cursor Value</th><th class=\"tagValue\" " + showTagValue + ">Tag Value</th>";
        ret += "\n\t\t\t<th class=\"max\" " + showMax + ">Max</th><th class=\"resetScales\" " + displayResetScales + ">Reset</th>";
        // The SPC column keeps a 460px minimum width when shown. The remove column has no header
        // text.
        ret += "\n\t\t\t<th class=\"marker\" " + showMarker + ">Marker</th><th class=\"legend\" " + showShowLegend + ">Legend</th><th class=\"hidePen\" " + showPenVisible + ">Hide</th><th class=\"spc\" style='" + showSPC + "min-width:460px'>Statistical Process Control (SPC)</th><th class=\"remove\" " + showRemove + "></th></tr>";

        // Closes the grid table, then the pen area div, the details div and the outer chart div,
        // in that order.
        ret += "\n\t\t\t</table>\n\t\t\t</div>\n\t\t\t</div>\n\t\t\t</div>";
        return ret;
      }
    }
  }
}
