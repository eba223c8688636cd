/*
 * Builds the static HTML markup for a trend object on a web page. The markup has an absolutely
 * positioned container holding, in order, a toolbar of buttons, an empty chart area, and a details
 * area with start, duration, end and cursor timestamp inputs followed by the header row of the
 * pens grid. Every element id starts with the object's name. The buttons call methods on a
 * client-side object with that same name, so the page script must define it. TrendDefinitions
 * decides which areas exist, and TrendShownSettings decides which individual buttons and grid
 * columns are displayed.
 */
using Graphics.Objects.Properties;
using Microsoft.Research.DynamicDataDisplay.Internationalization;
using System;

namespace Graphics.Objects
{
    public partial class GTrend :
        AbstractGObjectWithoutAction,
        Kernel.Tag.IEventHandler,
        INumberOfDecimals
    {
        #region HTML
        /// <summary>
        /// The markup is recomputed from the current size, location and settings on every read, so
        /// nothing is cached between calls.
        /// </summary>
        public override string HTMLBodyCode
        {
            get
            {
                string html = "";

                var name = this.Name.Text;

                // The timestamp area is a fixed 55 px strip, and the pen-table height below is
                // reduced by it.
                int timestampHeight = TrendDefinitions.ShowTimestampArea ? 55 : 0;

                // The tooltip is HTML-encoded because it goes inside an attribute value. The outer
                // width is 15 px narrower than the object, and the chart div gets
                // margin-right:-15px.
                html += $@"
			<div id=""{name}"" title=""{System.Net.WebUtility.HtmlEncode(GetTooltipValue())}"" style=""position:absolute; top:{(int)Location._Top}px; left:{(int)Location._Left}px; width:{(int)Size._Width - 15}px; height:{(int)Math.Round((decimal)Size._Height, 0)}px; border:none; border-color:black; margin:0px; z-index:{ZIndex}; background:{Background.GetSelectedColorHexaWithOpacity()};"">";

                // The toolbar counts as shown only when both the definition and the shown settings
                // enable it.
                bool widthToolBar = TrendDefinitions.ShowToolbar ? TrendShownSettings.ShowToolbar : false;
                // The toolbar gets 10% of the height, using integer division, so a height of 400
                // gives 40.
                int toolBar = widthToolBar ? (int)Size._Height * 10 / 100 : 0;

                // When the pen area is shown, the details block as a whole is 30% of the height,
                // and the pen table gets what is left after the timestamp strip. With a height of
                // 400, that is 120 - 55 = 65.
                int widthTable = TrendDefinitions.ShowPenArea ? (int)Size._Height * 30 / 100 - timestampHeight : 0;
                // Without a pen area this is just the timestamp height (55 or 0).
                int htmlDetail = widthTable + timestampHeight;

                // This clamps the toolbar to 10–37 px. A height of 60 gives 6, which is raised to
                // 10, and a height of 400 gives 40, which is lowered to 37. The raise depends only
                // on TrendDefinitions.ShowToolbar, so the 10 px is reserved even when the shown
                // settings hide the toolbar.
                if (toolBar < 10)
                {
                    if (TrendDefinitions.ShowToolbar)
                        toolBar = 10;
                }
                else if (toolBar > 37)
                    toolBar = 37;

                // The chart takes the remaining height after the details block, the toolbar and a
                // fixed 52 px. With a height of 400 and every area shown, that is 400 - (120 + 37)
                // - 52 = 191.
                int widthDetails = (int)Math.Round((decimal)Size._Height) - (htmlDetail + toolBar) - 52;

                // These areas use visibility:hidden rather than display:none, so a hidden area
                // still occupies its computed height.
                var timeStampDisplay = TrendDefinitions.ShowTimestampArea ? "visibility: visible;" : "visibility: hidden;";

                var toolBarVisibility = widthToolBar ? "visibility: visible;" : "visibility: hidden;";

                var penAreaVisibility = TrendDefinitions.ShowPenArea ? "visibility: visible;" : "visibility: hidden;";

                // Each toolbar cell is hidden with display:none when its shown setting is off, so
                // that button takes no space.
                html += $@"
			<div id=""{name}_ToolBar"" style=""position:relative;width:100%;height:{toolBar}px;overflow:visible;margin-left:10px;margin-bottom:7px;{toolBarVisibility}"" >
				<table class=""trendTools"">
					<tr>
						<td {(TrendShownSettings.ShowPlay.Value ? "" : "style=display:none;")}><button id=""{name}_Play"" type=""button"" onclick=""{name}.playPause(false)""";

                // The Play button is rendered disabled while Pause is enabled, and both call the
                // same playPause function with opposite flags.
                html += $@" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/play.png);background-size:contain;"" disabled=""disabled""";

                html += $@" title=""{StringTable.Trend_Menu_Play}""></button></td>
						<td {(TrendShownSettings.ShowPause.Value ? "" : "style=display:none;")}><button id=""{name}_Pause"" type=""button"" onclick=""{name}.playPause(true)""";

                html += $@" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/pause.png);background-size:contain;""";

                // Icon paths are prefixed with the document's web-relative path so the images
                // resolve from the page's location.
                html += $@" title=""{StringTable.Trend_Menu_Pause}""></button></td>
						<td {(TrendShownSettings.ShowAddPen.Value ? "" : "style=display:none;")}><button id=""{name}_addPen"" type=""button"" onclick=""{name}.idPlotter()"" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/Add_Pen.png);background-size:contain;""";

                html += $@" title=""{StringTable.Trend_Menu_AddPen}""></button></td>";

                // The icon and title show the mode the button switches to, not the current one.
                // Multiple scales being active shows the single-scale icon. The handler is a
                // global function, not a method of the named object.
                html += $@"
						<td {(TrendShownSettings.ShowSingleMultiScale.Value ? "" : "style=display:none;")}><button id=""{name}_showYAxis"" type=""button"" onclick=""ChangeScaleIcon();"" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}{(TrendDefinitions.ShowMultipleScales ? "htmlImages/SingleScale.png" : "htmlImages/MultiScales.png")});background-size:contain;"" title=""{(TrendDefinitions.ShowMultipleScales ? StringTable.Trend_Menu_SingleScale : StringTable.Trend_Menu_MultipleScales)}"" ></button></td>";

                html += $@"
						<td {(TrendShownSettings.ShowAdjustScale.Value ? "" : "style=display:none;")}><button id=""{name}_autoScale"" type=""button"" onclick=""{name}.autoScale();"" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/auto_scale.ico);background-size:contain;""";

                html += $@" title=""{StringTable.Trend_Menu_AutoScale}""></button></td>";

                html += $@"
						<td {(TrendShownSettings.ShowPensDatagrid.Value ? "" : "style=display:none;")}><button id=""{name}_showDetails"" type=""button"" onclick=""{name}.showDetails();"" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/collapse.png);background-size:contain;""";

                html += $@" title=""{StringTable.Trend_Show_DataGrid_Pens}""></button></td>";

                html += $@"
						<td {(TrendShownSettings.ShowZoomPositive.Value ? "" : "style=display:none;")}><button id=""{name}_zoomIn"" type=""button"" onclick=""{name}.zoomIn();"" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/zoom_in.png);background-size:contain;"" title=""{StringTable.Trend_ZoomIn}""></button></td>";

                html += $@"
						<td {(TrendShownSettings.ShowZoomNegative.Value ? "" : "style=display:none;")}><button id=""{name}_zoomOut"" type=""button"" onclick=""{name}.zoomOut();"" class=""trendTools"" style=""width: 30px; height: 30px; background-image:url({ParentDocument.WebRelativePath}htmlImages/zoom_out.png);background-size:contain;"" title=""{StringTable.Trend_ZoomOut}""></button></td>";

                // The cursor colour picker starts at the value 000. Its header cell and input cell
                // are hidden together by the same setting.
                html += $@"
						<th {(TrendShownSettings.ShowCursorColor.Value ? "" : "style=display:none;")}>Cursor Color</th>
						<td {(TrendShownSettings.ShowCursorColor.Value ? "" : "style=display:none;")}><input id=""{name}_CursorColor"" type=""text"" onchange=""{name}.changeCursorColor();"" value=""000"" class=""pick-a-color"" style=""width:50px;background:white;""></td>
					</tr>
				</table>
			</div>
			<div id=""{name}_Chart"" style=""position:relative;height:{widthDetails}px;margin-right:-15px;margin-top:-2px;""></div>
			<div id=""{name}_Details"" style=""width:100%;height:{htmlDetail}px;"">
			<div style=""position:relative;width:100%;height:{timestampHeight}px;{timeStampDisplay}overflow-x:hidden;overflow-y:hidden;"">
			<table style=""width:100%;text-align:center; vertical-align:middle;""><tr><th style=""width:50%;""></th>";

                // The two 50% empty header cells on either side centre the four date/time fields
                // within the timestamp strip.
                html += $@"
			<th><span style='height:20px;vertical-align:middle;display:inline-block;'>Start Date</span>
			<div id=""{name}_StartDate"" class=""input-append date"">
			<input type=""text"" id=""{name}_StartDateText"" style='text-align:center; width:170px; height:30px; background:white;'>
			<span class=""add-on"">
			<i data-time-icon=""icon-time"" data-date-icon=""icon-calendar""></i>
			</span></div></th>";

                // Duration uses a narrower 80 px input between the start and end date pickers.
                html += $@"
			<th><span style='height:20px;vertical-align:middle;display:inline-block;'>Duration</span>
			<div id='{name}_Duration' class=""input-append date"" style='margin-left:2px;margin-right:2px;'>
			<input type='text' id=""{name}_StartDateDuration"" mw=25 style=""text-align:center; width:80px; height:30px; background:white;"" value="""">
			</div></th>";

                html += $@"
			<th><span style='height:20px;vertical-align:middle;display:inline-block;'>End Date</span>
			<div id=""{name}_EndDate"" class=""input-append date"">
			<input type=""text"" id=""{name}_EndDateText"" style='text-align:center; width:170px; height:30px; background:white;'>
			<span class=""add-on"">
			<i data-time-icon=""icon-time"" data-date-icon=""icon-calendar""></i>
			</span></div></th>";

                // This closes the timestamp row, its table and the timestamp div, leaving the
                // Details div open for the pen table.
                html += $@"
			<th><span id=""{name}_LabelCursorTimestamp"" style='height:20px;vertical-align:middle;display:inline-block;'>Cursor (Timestamp)</span>
			<div id='{name}_CursorTimestamp' class=""input-append date"" style='margin-left:2px;'>
			<input type='text' id=""{name}_DateCursorTimestamp"" mw=25 style=""text-align:center; width:170px; height:30px; background:white;"" value="""">
			</div></th><th style=""width:50%;""></th></tr>
			</table></div>";

                // Only the header row of the pen grid is emitted here. Each column carries a class
                // name, and hidden columns use display:none. The SPC column combines its display
                // rule with a 460 px minimum width in a single style attribute, because an element
                // cannot have two style attributes.
                html += $@"
			<div style=""height: {widthTable}px;overflow:auto;{penAreaVisibility}"">
			<table class=""gridtable"" id=""{name}_Grid"" border=""1"" >
			<tr><th class=""tag"" {(TrendShownSettings.ShowTag.Value ? "" : "style=display:none;")}> Tag</th><th class=""desc"" {(TrendShownSettings.ShowDescription.Value ? "" : "style=display:none;")}> Description</th><th class=""sample"" {(TrendShownSettings.ShowSample.Value ? "" : "style=display:none;")}>Sample</th><th class=""lstyle"" {(TrendShownSettings.ShowLineStyle.Value ? "" : "style=display:none;")}>Line Style</th>
			<th class=""thick"" {(TrendShownSettings.ShowThickness.Value ? "" : "style=display:none;")}>Thickness</th><th class=""pencolor"" {(TrendShownSettings.ShowPenColor.Value ? "" : "style=display:none;")}>Pen Color</th><th class=""interpol"" {(TrendShownSettings.ShowInterpolated.Value ? "" : "style=display:none;")}>Interpol</th>
			<th class=""min"" {(TrendShownSettings.ShowMin.Value ? "" : "style=display:none;")}>Min</th><th class=""cursorValue"" {(TrendShownSettings.ShowCursorValue.Value ? "" : "style=display:none;")}>Cursor Value</th><th class=""tagValue"" {(TrendShownSettings.ShowTagValue.Value ? "" : "style=display:none;")}>Tag Value</th>
			<th class=""max"" {(TrendShownSettings.ShowMax.Value ? "" : "style=display:none;")}>Max</th><th class=""resetScales"" {(TrendShownSettings.ShowReset.Value ? "" : "style=display:none;")}>Reset</th>
			<th class=""marker"" {(TrendShownSettings.ShowMarker.Value ? "" : "style=display:none;")}>Marker</th><th class=""legend"" {(TrendShownSettings.ShowShowLegend.Value ? "" : "style=display:none;")}>Legend</th><th class=""hidePen"" {(TrendShownSettings.ShowHide.Value ? "" : "style=display:none;")}>Hide</th><th class=""spc"" style='{(TrendShownSettings.ShowSPC.Value ? "" : "display:none;")}min-width:460px'>Statistical Process Control (SPC)</th><th class=""remove"" {(TrendShownSettings.ShowRemove.Value ? "" : "style=display:none;")}></th></tr>";

                // These closing tags end the pen table, the pen-area div, the Details div, and the
                // outer container opened at the start.
                html += $@"
			</table>
			</div>
			</div>
			</div>";

                // The result is one concatenated string with the embedded tab and newline
                // indentation of the literals.
                return html;

            }
        }
        #endregion
    }
}
