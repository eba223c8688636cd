/*
 * Generates the JavaScript lines that create one graphic object's script-side wrapper. It first
 * builds the constructor arguments in scriptAux, starting with the quoted object name and adding
 * fields for the object's kind. It then emits a "var Name = new Wrapper(...)" statement whose
 * class and extra arguments depend on the kind. Grouping and user objects call the method again on
 * each child before writing their own line, so every child variable is declared before the group
 * that lists it. After the declaration, the object's name is added under its wrapper name in the
 * shared RegexObjects map, and a push onto Window.listObjects ends the output.
 */
using ConfigSuite.Security;
using Editors;
using Graphics.Dialogs.Controls;
using Graphics.Objects;
using Graphics.Objects.ChartObjects;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ConfigSuite.ProjectSettings;



namespace Graphics
{
    public partial class GDocument : AbstractDocument, IGDocumentWrapper, ConfigSuite.Security.IGraphicSecurity, IEventHandler
    {
        /// <summary>
        /// Returns the script lines for one object, with any children first. Each object that
        /// reaches the end is recorded in RegexObjects and pushed onto Window.listObjects.
        /// </summary>
        private string BuildObjectScript(IGraphicObject obj)
        {
            // Every emitted line starts with tabs; scriptAux holds the constructor argument list
            // and scriptAux2 an optional statement appended to the final push line.
            string script = "", tabs = "\t\t\t", scriptAux, scriptAux2;

            // The view element yields only the Window declaration and returns at once, so it is
            // never added to RegexObjects or pushed onto listObjects.
            if (obj is GViewElement)
            {
                script += tabs + "var Window = new IGWindow();\n";
                return script;
            }

            // Every other argument list starts with the name as a single-quoted string; the
            // branches below append further arguments, each beginning with a comma.
            scriptAux = $"'{obj.Name.Text}'";

            if (obj is GCheckBox)
            {
                // bool.ToString gives "True" or "False", so ToLower turns it into a JavaScript
                // literal; the same pattern is used for every flag below.
                scriptAux += $",{(obj as GCheckBox).IsThreeState.Value.ToString().ToLower()}";
            }
            else if (obj is AbstractGObjectWithPoints || obj is GRectangle || obj is GEllipse)
            {
                AbstractGObjectWithActionRotatable rotatable = obj as AbstractGObjectWithActionRotatable;
                // Three HTML transform strings are passed; all shapes here except rectangles also
                // get left and top, written with the invariant culture so 12.5 never appears as
                // 12,5.
                scriptAux += $",'{rotatable.GetTranslateHTML()}','{rotatable.GetRotationCenterHTML()}','{rotatable.GetAngleHTML()}'";
                if (!(obj is GRectangle))
                {
                    scriptAux += "," + obj.Location._Left.ToString(CultureInfo.InvariantCulture) + "," + obj.Location._Top.ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (obj is GTab)
            {
                // The counter puts a comma only between entries, so two tab items give
                // ['P1;true;true','P2;false;true'].
                int counter = 0;
                scriptAux += ",[";
                foreach (GTabItem tItem in (obj as GTab).TabConfig.ColumnsFields)
                {
                    // Each item is encoded as path, enabled flag and visible flag joined by
                    // semicolons inside one quoted string.
                    string enabled = tItem.IsEnabled.ExpressionBool ? "true" : "false";
                    string visible = tItem.IsVisible.ExpressionBool ? "true" : "false";
                    var param = $"'{tItem.Path};{enabled};{visible}'";
                    scriptAux += (counter == 0 ? param : "," + param);
                    counter++;
                }
                scriptAux += "]";
            }
            else if (obj is GGrouping)
            {
                int i = 0;
                scriptAux += ",[";
                foreach (IGraphicObject item in (obj as GGrouping).Children)
                {
                    // The child's own script is added before this group's line, so its variable
                    // already exists when the group references it.
                    script += this.BuildObjectScript(item);
                    // Child names are written unquoted, as references to the JavaScript variables
                    // just declared.
                    scriptAux += (i++ == 0 ? item.Name.Text : "," + item.Name.Text);
                }
                scriptAux += "], true";
            }
            else if (obj is MultiTagViewer)
            {
                scriptAux += (obj as MultiTagViewer).GetHTMLParameters();
            }
            else if (obj is GMatrixGrid matrixGrid)
            {
                // Decimals are passed only for a Float source; any other source type gets -1.
                string decimals = matrixGrid.GetSourceType() == "Float" ? matrixGrid.NumberOfDecimals.Value.ToString() : "-1";
                // The grid height passed is the object height minus 59, so a 300-pixel object
                // gives 241.
                string gridHeight = ((double)obj.Size.Height.Value - 59d).ToString(CultureInfo.InvariantCulture);
                // Font flags become the CSS words used in the font array: "bold" or "normal",
                // "italic" or "normal".
                string bold = matrixGrid.Font.Bold == true ? "bold" : "normal";
                string italic = matrixGrid.Font.Italic == true ? "italic" : "normal";
                scriptAux += $", {matrixGrid.ColumnWidth.Value.ToString(CultureInfo.InvariantCulture)}, {matrixGrid.RowHeight.Value.ToString(CultureInfo.InvariantCulture)}, {gridHeight}, {matrixGrid.InputEnable.Value.ToString().ToLower()}" +
                    $", [\"{matrixGrid.Font.Size}px\", \"{matrixGrid.Font.Family}\", \"{bold}\", \"{italic}\"]" +
                    $", {matrixGrid.CellAutoSize.Value.ToString().ToLower()}, {decimals}, {matrixGrid.Esign.HasEsign.ToString().ToLower()}";
            }
            else if (obj is GTrend)
            {
                // This trend passes its initial duration in whole milliseconds, so 90 seconds
                // becomes 90000.
                scriptAux += $", {((int)(obj as GTrend).TrendDefinitions.InitialDuration.TotalMilliseconds).ToString()}";
                scriptAux += $", {((obj as GTrend).TrendDefinitions.ShowMultipleScales).ToString().ToLower()}";
                scriptAux += $", {(obj as GTrend).NumberOfDecimals.Value}, {(obj as GTrend).TrendShownSettings.HtmlPenAreaParam}";
            }
            else if (obj is GTrendScottPlot)
            {
                GTrendScottPlot currentTrend = obj as GTrendScottPlot;
                // This trend passes whole seconds instead, so the same 90 seconds becomes 90;
                // fractions are truncated by the int cast.
                scriptAux += $", {((int)currentTrend.TrendDefinitions.InitialDuration.TotalSeconds).ToString()}";
                scriptAux += $", {currentTrend.TrendDefinitions.ShowMultipleScales.ToString().ToLower()}";
                scriptAux += $", {currentTrend.NumberOfDecimals.Value}, {currentTrend.TrendShownSettings.HtmlPenAreaParam}";
            }

            // From here the chain chooses the statement to emit; graphs add their subtype index
            // and legend width and height, with GetValueOrDefault giving 0 for an unset size.
            if (obj is GAbstractGraph graph)
            {
                string markers = "", historical = "";
                if (obj is GScatterGraph scatter)
                {
                    bool showMarkers = scatter.Config.ShowMarkers.Value;
                    // For scatter subtype 0 markers are always on; other subtypes use the
                    // configured value. Only scatter graphs add the markers and historical
                    // arguments.
                    markers = ", " + (scatter.Config.SubType.SelectedIndex == 0 ? "true" : showMarkers.ToString().ToLower());
                    historical = ", " + (scatter.Config.HistoricalData.Value ? "true" : "false");
                }
                script += tabs + $"var {obj.Name.Text} = new {obj.GetType().Name}({scriptAux}, {graph.Config.SubType.SelectedIndex}, {graph.LegendSize.Width.Value.GetValueOrDefault().ToString(CultureInfo.InvariantCulture)}, {graph.LegendSize.Height.Value.GetValueOrDefault().ToString(CultureInfo.InvariantCulture)}{markers}{historical});\n";
            }
            else if (obj is GTrend || obj is GTrendScottPlot)
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.GetType().Name}({scriptAux});\n";
            }
            else if (obj is GNetControl)
            {
                GNetControl netControl = obj as GNetControl;
                // With no control type, no declaration line is produced for this object.
                if (netControl.ControlType != null)
                {
                    if (!netControl.IsSupported)
                    {
                        // Controls that are not supported get a class named NetControl_ plus the
                        // type's short name, called with no arguments.
                        script += tabs + $"var {obj.Name.Text} = new NetControl_{netControl.ControlType.Name}();\n";
                    }
                    else
                    {
                        // The full type name becomes a JavaScript identifier:
                        // System.Windows.Controls.Button gives Controls_Button, and a name outside
                        // that namespace such as A.B.C gives A_B_C.
                        string controlType = netControl.ControlType.FullName;
                        if (controlType.Contains("System.Windows."))
                        {
                            controlType = controlType.Replace("System.Windows.", "").Replace(".", "_");
                        }
                        controlType = controlType.Replace(".", "_");

                        // The leading style=" text is removed and the rest is wrapped in double
                        // quotes, to be passed as one string argument.
                        string style = "\"" + netControl.GetStyle.Replace("style=\"", "") + "\"";
                        if (style.Contains("top:"))
                        {
                            // Each top or left declaration is removed from its key through the
                            // next semicolon, so "width:10px;top:5px;left:3px;" keeps only
                            // "width:10px;".
                            int top = style.IndexOf("top:");
                            style = style.Replace(style.Substring(top, style.IndexOf(";", top) - top + 1), "");
                        }
                        if (style.Contains("left:"))
                        {
                            int left = style.IndexOf("left:");
                            style = style.Replace(style.Substring(left, style.IndexOf(";", left) - left + 1), "");
                        }
                        script += tabs + $"var {obj.Name.Text} = new {controlType}({scriptAux}, {style});\n";
                    }
                }
            }
            else if (obj is GBitmap)
            {
                GBitmap currentBitMap = obj as GBitmap;
                // Bitmaps pass the dynamic-source flag, GIF autoplay, the two repeat-mode flags,
                // the repeat count and the repeat duration in milliseconds.
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux}" +
                    $", {currentBitMap.Source.IsDynamic.Value.ToString().ToLower()}" +
                    $", {currentBitMap.GIFAutoPlay.Value.ToString().ToLower()}" +
                    $", {currentBitMap.GIFRepeatBehavior.IsInfinityLoop.ToString().ToLower()}" +
                    $", {currentBitMap.GIFRepeatBehavior.IsDuration.ToString().ToLower()}" +
                    $", {currentBitMap.GIFRepeatBehavior.Count}" +
                    $", {currentBitMap.GIFRepeatBehavior.TimeSpanDuration.TotalMilliseconds});\n";
            }
            else if (obj is GCheckBox || obj is GRadioButton)
            {
                // Only check boxes and radio buttons that implement IScriptSetText emit anything
                // here.
                if (obj is IScriptSetText setText)
                {
                    script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux},{setText.NeedCheckDecimals.ToString().ToLower()});\n";
                    // Each such control also gets its own one-member IGrouping named Grp plus its
                    // name.
                    script += tabs + $"var Grp{obj.Name.Text} = new IGrouping('Grp{obj.Name.Text}',[{obj.Name.Text}]);\n";
                }
            }
            else if (obj is GButton)
            {
                GButton btnTemp = obj as GButton;
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux},{btnTemp.NeedCheckDecimals.ToString().ToLower()});\n";

                Thickness border = btnTemp.BorderThickness.Thickness;
                // Borders are written in CSS order top, right, bottom, left, each truncated to
                // whole pixels, so a top of 2.9 becomes "2px".
                script += tabs + $"{obj.Name.Text}.ChangeBorderThickness(\"{(int)border.Top}px {(int)border.Right}px {(int)border.Bottom}px {(int)border.Left}px\");\n";
                Thickness borderPressed = btnTemp.PressedBorderThickness.Thickness;
                script += tabs + $"{obj.Name.Text}.ChangeBorderThicknessPressed(\"{(int)borderPressed.Top}px {(int)borderPressed.Right}px {(int)borderPressed.Bottom}px {(int)borderPressed.Left}px\");\n";

                string backgroundColor = btnTemp.Background.GetHTML("", btnTemp.Size._Width, btnTemp.Size._Height, btnTemp.ParentDocument?.WebRelativePath, false);
                // A leading colon in the background HTML is stripped before the value is quoted
                // into the script.
                if (backgroundColor.StartsWith(":"))
                {
                    backgroundColor = backgroundColor.Substring(1);
                }

                SolidColorBrush pressedSolidBrush = btnTemp.PressedBrush.SelectedBrush as SolidColorBrush;
                // A fully transparent solid pressed brush reuses the normal background, so the
                // button does not vanish when pressed; any other brush, including non-solid ones,
                // uses its own HTML.
                string backgroundColorPressed = (pressedSolidBrush != null && pressedSolidBrush.Color.A == 0)
                    ? backgroundColor
                    : btnTemp.PressedBrush.GetHTML("", btnTemp.Size._Width, btnTemp.Size._Height, btnTemp.ParentDocument?.WebRelativePath, false);
                if (backgroundColorPressed.StartsWith(":"))
                {
                    backgroundColorPressed = backgroundColorPressed.Substring(1);
                }

                script += tabs + $"{btnTemp.Name.Text}.SetCurrentBackground(\"{backgroundColor}\");\n";
                script += tabs + $"{btnTemp.Name.Text}.SetPressedBackground(\"{backgroundColorPressed}\");\n";
            }
            else if (obj is GSlider)
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux});\n";
            }
            else if (obj is GVideoPlayer video)
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux},{(int)video.VideoType},{video.Port.Value});\n";
            }
            else if (obj is GBrowser)
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux});\n";
            }
            else if (obj is GTab)
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux});\n";
                // A companion variable holding the selected tab index starts at 0.
                script += tabs + $"var {obj.Name.Text}SelectedIndex = 0;\n";
            }
            else if (obj is GUserObject)
            {
                GUserObject userObject = obj as GUserObject;
                string children = ", [";
                int i = 0;
                foreach (IGraphicObject item in userObject.Children)
                {
                    script += this.BuildObjectScript(item);
                    children += (i++ == 0 ? item.Name.Text : "," + item.Name.Text);
                }
                children += "]";

                // The flag is true if any one of the six mouse handlers has code.
                bool hasMouseCode = userObject.MouseUp.HasCode ||
                    userObject.MouseDown.HasCode ||
                    userObject.MouseWhile.HasCode ||
                    userObject.MouseRightUp.HasCode ||
                    userObject.MouseRightDown.HasCode ||
                    userObject.MouseDoubleClick.HasCode;

                // User objects are emitted as an IGrouping of their children, and the variable
                // named after the object with "Frame" appended is pushed onto LoadedTemplates.
                script += tabs + $"var {userObject.Name.Text} = new IGrouping({scriptAux}{children}, true, {hasMouseCode.ToString().ToLower()}); LoadedTemplates.push({userObject.Name.Text}Frame);\n";
            }
            else if (obj is GDataGrid dataGrid)
            {
                // Single quotes become double quotes and line breaks are removed, so the filter
                // fits in a single-quoted JavaScript string on one line.
                string filter = dataGrid.Config.Filter.Replace("'", "\"").Replace("\n", "").Replace("\r", "");
                if (filter.Contains('@'))
                {
                    // A filter containing '@' becomes a lookup into ScriptTagValues, evaluated at
                    // run time and passed without quotes.
                    filter = "ScriptTagValues[GetKey(\"" + filter + ";0\")]";
                }
                string orderBy = "'" + dataGrid.Config.OrderBy + "'";

                string start = "";
                // Start index 0 uses a fixed date written as .NET ticks; index 1 uses a tag name.
                // Any other index, or a missing date or tag, leaves start empty.
                if (dataGrid.Config.FilterDates.IndexCBStart == 0)
                {
                    if (dataGrid.Config.FilterDates.StartDate.HasValue)
                    {
                        start = dataGrid.Config.FilterDates.StartDate.Value.Ticks.ToString();
                    }
                }
                else if (dataGrid.Config.FilterDates.IndexCBStart == 1 && !string.IsNullOrEmpty(dataGrid.Config.FilterDates.TagNameStartDate))
                {
                    // A tag name without '@' or '#' gets an '@' prefix, so StartTag becomes
                    // @StartTag; the end date below follows the same rules.
                    string filterTag = (dataGrid.Config.FilterDates.TagNameStartDate.Contains('@') || dataGrid.Config.FilterDates.TagNameStartDate.Contains('#')) ? "" : "@";
                    start = filterTag + dataGrid.Config.FilterDates.TagNameStartDate;
                }

                string end = "";
                if (dataGrid.Config.FilterDates.IndexCBEnd == 0)
                {
                    if (dataGrid.Config.FilterDates.EndDate.HasValue)
                    {
                        end = dataGrid.Config.FilterDates.EndDate.Value.Ticks.ToString();
                    }
                }
                else if (dataGrid.Config.FilterDates.IndexCBEnd == 1 && !string.IsNullOrEmpty(dataGrid.Config.FilterDates.TagNameEndDate))
                {
                    string filterTag = (dataGrid.Config.FilterDates.TagNameEndDate.Contains('@') || dataGrid.Config.FilterDates.TagNameEndDate.Contains('#')) ? "" : "@";
                    end = filterTag + dataGrid.Config.FilterDates.TagNameEndDate;
                }

                // Indices of date-time columns are collected with a trailing comma that Trim
                // removes, so date columns 0 and 2 give "0,2".
                string dateColumns = "";
                for (int i = 0; i < dataGrid.Config.Columns.Count; i++)
                {
                    if (dataGrid.Config.Columns[i].IsDateTime)
                    {
                        dateColumns += i.ToString() + ",";
                    }
                }
                dateColumns = dateColumns.Trim(',');

                script += tabs + $"var columnInfo = {dataGrid.GetColumnsInfo()};\n";
                // Line breaks become spaces. Existing \" sequences are swapped for a marker,
                // remaining quotes are escaped, and the marker is restored, so a"b\"c becomes
                // a\"b\"c without escaping a quote twice.
                script += tabs + "var query = \"" + dataGrid.GetQuery().Replace("\r", " ").Replace("\n", " ").Replace(@"\""", "DONOTR3PL4C3").Replace("\"", @"\""").Replace("DONOTR3PL4C3", @"\""") + "\";\n";

                string filterParam = filter.Contains("ScriptTagValues[GetKey(") ? filter : "'" + filter + "'";
                // Backslashes in the CSV path are turned into forward slashes before it is quoted.
                string csvPath = dataGrid.Config.CsvConfig.Path.Replace(@"\", "/");
                script += tabs + $"var {obj.Name.Text} = new IGDataGrid('{obj.Name.Text}', '{dataGrid.GetConnItem()}', query, {filterParam}, columnInfo, {dataGrid.Config.Type}, {dataGrid.Config.HistoryOffset}" +
                    $", '{start}', '{end}', '{dateColumns}', '{csvPath}', '{dataGrid.Config.CsvConfig.Separator}', {dataGrid.Config.CsvConfig.IsReadOnly.ToString().ToLower()}" +
                    $", '{dataGrid.Config.TagError}', {orderBy}, '{dataGrid.Config.CsvConfig.RelativePath.ToString().ToLower()}');\n";
            }
            else if (obj is GAlarm alarm)
            {
                // Alarms pass the order index, the three state-filter flags, history grouping,
                // commentary, the alarm type index and the e-sign flag.
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux}, {alarm.Order.SelectedIndex}, {alarm.AlarmConfiguration.TypeFilter.ShowActivated.ToString().ToLower()}," +
                    $" {alarm.AlarmConfiguration.TypeFilter.ShowNormalized.ToString().ToLower()}, {alarm.AlarmConfiguration.TypeFilter.ShowAcked.ToString().ToLower()}," +
                    $" {alarm.AlarmConfiguration.GroupHistAlarms.Value.ToString().ToLower()}, {alarm.AlarmConfiguration.EnableCommentary.Value.ToString().ToLower()}, {alarm.AlarmConfiguration.AlarmType.SelectedIndex}," +
                    $" {alarm.Esign.HasEsign.ToString().ToLower()});\n";
            }
            else if (obj is GSmartMessage smart)
            {
                script += tabs + $"var {smart.Name.Text} = new {smart.getScriptWrapper().Name}({scriptAux}, '{smart.Expression.Expression}', '{smart.GetEncodedConfigJson()}');\n";
            }
            else if (obj is GTextBox textBox)
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux}, {textBox.NeedCheckDecimals.ToString().ToLower()}, {textBox.HTMLValueLimits});\n";
            }
            else if (obj is IScriptSetText scriptSetText)
            {
                // Any remaining object that can set text also gets its decimals-check flag; all
                // others get only the common arguments.
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux},{scriptSetText.NeedCheckDecimals.ToString().ToLower()});\n";
            }
            else
            {
                script += tabs + $"var {obj.Name.Text} = new {obj.getScriptWrapper().Name}({scriptAux});\n";
            }

            // Initial colors are set when at least one of the two colors is static; a dynamic
            // color is passed as an empty string.
            if (obj is GSymbol symbol && !(symbol.FillColor.IsDynamic && symbol.BackgroundColor.IsDynamic))
            {
                string fillColor = "\"" + (symbol.FillColor.IsDynamic ? "" : symbol.FillColor.SelectedBrush.ToString()) + "\"";
                string backgroundColor = "\"" + (symbol.BackgroundColor.IsDynamic ? "" : symbol.BackgroundColor.SelectedBrush.ToString()) + "\"";
                script += tabs + $"{obj.Name.Text}.setInitialColors({fillColor}, {backgroundColor});\n";
            }

            string objectKey;
            // The map key is the wrapper class name; a NetControl uses its control type's short
            // name when supported, otherwise "INetControl".
            if (obj is GNetControl)
            {
                GNetControl netControl = obj as GNetControl;
                objectKey = netControl.IsSupported ? netControl.ControlType.Name : "INetControl";
            }
            else
            {
                objectKey = obj.getScriptWrapper().Name;
            }

            // Names are accumulated per key, so two objects A and B with the same wrapper name W
            // leave W mapped to "A|B".
            if (!RegexObjects.ContainsKey(objectKey))
            {
                RegexObjects.Add(objectKey, obj.Name.Text);
            }
            else
            {
                RegexObjects[objectKey] = RegexObjects[objectKey] + "|" + obj.Name.Text;
            }

            scriptAux2 = "";
            // The hasCode flag is added only when the project setting is on and the object has
            // action code, or is a label with a non-empty URL expression.
            if (ProjectSettingsHandler.EventFallThroughObjects && obj is AbstractGObjectWithAction)
            {
                if ((obj as AbstractGObjectWithAction).hasCode() ||
                    (obj is GLabel && !string.IsNullOrEmpty((obj as GLabel).Url.Expression)))
                {
                    scriptAux2 = $" {obj.Name.Text}.hasCode = true;";
                }
            }

            // The push is the last line for each object, so after recursion children appear in
            // listObjects before their group.
            script += tabs + $"Window.listObjects.push({obj.Name.Text});{scriptAux2}\n";

            return script;
        }
    }
}
