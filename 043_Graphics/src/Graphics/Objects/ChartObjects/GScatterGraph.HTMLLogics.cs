/*
 * Generates the browser script for a scatter chart as one string, based on jqPlot calls such as
 * $.jqplot and Chart_Replot. The string joins three parts in this order: an optional tag
 * subscription, the base class initialisation text with the plot setup added, and helper
 * functions. As the configuration is walked, the code gathers the live tag references into
 * subscribeTag and records each live data point's series and position in screenValues. The
 * refreshData_ function built here fills every value on its first call and afterwards updates only
 * the recorded live points. When historical data is on, a document-ready block also sets the
 * history settings and calls UpdateHistory.
 */
#region Libraries ...

using Editors.PropertyObjects;

using Kernel;
using Kernel.Tag;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

using Editors;

using WPFHelpers;

using Xceed.Wpf.Toolkit;
using System.Linq.Expressions;
using System.Windows.Input;
using Editors.Controls;

#endregion

namespace Graphics.Objects.ChartObjects
{
    public partial class GScatterGraph : GAbstractGraph
    {
        #region Generics ...
        //=============================================================
        public override string HTMLLogics
        {
            get
            {
                // The control's name is put into every generated JavaScript identifier, so two
                // charts on one page get separate functions and separate data.
                string varName = Name.Text;
                string subscribeTag = "";

                // The tooltip shows the raw value stored in plot.data at the hovered series and
                // point, not the text jqPlot passes in str.
                string script = "\n\t\t\tfunction tooltipContentEditor" + varName + "(str, seriesIndex, pointIndex, plot) {";
                script += "\n\t\t\t\treturn plot.data[seriesIndex][pointIndex];";
                script += "\n\t\t\t}";

                // StartDate and EndDate must both have values here, because both millisecond
                // values are computed before the start and end kinds are checked.
                if (Config.HistoricalData.Value)
                {
                    DateIndexKind startKind = (DateIndexKind)Config.HistoricalDataDates.IndexCBStart;
                    DateIndexKind endKind = (DateIndexKind)Config.HistoricalDataDates.IndexCBEnd;
                    // The offset is read for the current UTC instant, so one offset is used for
                    // both dates, even when they fall on different sides of a daylight-saving
                    // change.
                    TimeSpan utcOffset = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow);

                    DateTime? date = Config.HistoricalDataDates.StartDate;
                    // Taking away the local UTC offset turns the local date into milliseconds
                    // since UnixEpoch in UTC; with an offset of +02:00, a local time two hours
                    // after UnixEpoch gives 0.
                    TimeSpan span = date.Value - UnixEpoch - utcOffset;
                    long startMilliseconds = (long)span.TotalMilliseconds;

                    date = Config.HistoricalDataDates.EndDate;
                    span = date.Value - UnixEpoch - utcOffset;
                    long endMilliseconds = (long)span.TotalMilliseconds;

                    string startTagName = Config.HistoricalDataDates.TagNameStartDate;
                    string endTagName = Config.HistoricalDataDates.TagNameEndDate;

                    // A tag-bound date becomes a quoted tag name, and a leading '#' is moved to
                    // the end, so "#Start" becomes "Start#"; Now becomes the string "Now", and any
                    // other kind gives the bare millisecond number.
                    string subscribeStartDate;
                    if (startKind == DateIndexKind.Tag)
                        subscribeStartDate = "\"" + (startTagName.StartsWith('#') ? startTagName.Substring(1) + "#" : startTagName) + "\"";
                    else
                        subscribeStartDate = startKind == DateIndexKind.Now ? "\"Now\"" : startMilliseconds.ToString();

                    string subscribeEndDate;
                    if (endKind == DateIndexKind.Tag)
                        subscribeEndDate = "\"" + (endTagName.StartsWith('#') ? endTagName.Substring(1) + "#" : endTagName) + "\"";
                    else
                        subscribeEndDate = endKind == DateIndexKind.Now ? "\"Now\"" : endMilliseconds.ToString();

                    // Each series Values reference is quoted, with the same move of a leading '#'
                    // to the end, and the list fills config.series in series order.
                    List<string> subscribeHotTags = new List<string>();
                    for (int index = 0; index < Config.Series.Count; index++)
                    {
                        string values = Config.Series[index].Values;
                        if (values.StartsWith('#'))
                            values = values.Substring(1) + "#";
                        subscribeHotTags.Add("\"" + values + "\"");
                    }

                    // Booleans are lower-cased because C# writes True/False while JavaScript needs
                    // true/false.
                    script += "\r\n\r\n            $(document).ready(() => {\r\n                " + varName + ".config = { x: {}, y: {} };\r\n                " + varName + ".config.series = [" + string.Join(",", subscribeHotTags) + "];\r\n                " + varName + ".config.startDate = " + subscribeStartDate + ";\r\n                " + varName + ".config.endDate = " + subscribeEndDate + ";\r\n                " + varName + ".config.x.showGridline = " + Config.ShowVerticalLines.Value.ToString().ToLower() + ";\r\n                " + varName + ".config.y.showGridline = " + Config.ShowHorizontalLines.Value.ToString().ToLower() + ";\r\n                " + varName + ".UpdateHistory();\r\n            });\r\n\r\n";
                }

                // The generated function has two branches: a call with firstRefresh true builds
                // every array and option, and any other call only rewrites the live points.
                script += "\n\t\t\tfunction refreshData_" + varName + "(firstRefresh) {";
                script += "\n\t\t\t\tif (firstRefresh != undefined && firstRefresh == true) {";

                // The ticks string is filled by chained replacements of its "{0}" slot. Each
                // category puts in its value followed by ",{0} ", which keeps one slot for the next
                // category. The final replacement fills it with "" to close the list. For example,
                // categories A and B give [ "A",  "B",  ].
                string ticks = "\n\t\t\t\t\t" + varName + ".options.axes.xaxis.ticks = [{0}];";

                // The category loop is skipped only when there is exactly one category and its
                // header is empty, so ticks ends up as an empty list "[]"; with zero categories
                // the short-circuit keeps Categories[0] from being read.
                if (Config.Categories.Count != 1 || !string.IsNullOrEmpty(Config.Categories[0].Header))
                {
                    foreach (ChartValue category in Config.Categories)
                    {
                        string tagsList = "";

                        // A header starting with '@' names a tag; it is looked up as a vector
                        // first and otherwise as a single tag, and any other lookup result adds no
                        // tick.
                        if (category.Header.StartsWith('@'))
                        {
                            string tagName = category.Header.Substring(1);
                            // The full header, '@' included, is given to the enumerator, while
                            // tagName without the '@' is used for parsing and in the generated
                            // expressions.
                            VectorGeneralTagEnumerator enumerator = new VectorGeneralTagEnumerator(category.Header, null);
                            if (enumerator.MoveNext())
                            {
                                object found = enumerator.FindTag(enumerator.Current);
                                if (found is Vector1Dim vector)
                                {
                                    // A vector gets one tick per element, from 0 to Size1 minus
                                    // one, each one subscribed through Parse with the indexed name
                                    // such as "Name[2]".
                                    for (int index = 0; index < vector.Size1.ValueInt; index++)
                                    {
                                        ParentDocument.Parse(tagName + "[" + index.ToString() + "]", out tagsList, true, false);
                                        subscribeTag += tagsList;

                                        string template = getTagTemplate;
                                        object item = vector[index];
                                        // The getTagTemplate text is changed to show floats with
                                        // NumberOfDecimals and integers in integer form only for
                                        // those two types; other element types keep the plain
                                        // template.
                                        if (item is ITag itemTag && itemTag.Type == EnumTagType.Float)
                                            template = ParseTagFloatHtml(template, NumberOfDecimals.Value);
                                        else if (item is ITag itemIntTag && itemIntTag.Type == EnumTagType.Integer)
                                            template = ParseTagIntHtml(template);

                                        // Each element tick is the formatted read expression
                                        // wrapped in parentheses and converted with toString(),
                                        // and it leaves a fresh "{0}" slot for the next tick.
                                        ticks = ticks.Replace("{0}", "(" + string.Format(template, tagName + "[" + index.ToString() + "]") + ").toString(),{0} ");
                                    }
                                }
                                else if (found is ITag tag)
                                {
                                    ParentDocument.Parse(tagName, out tagsList, true, false);
                                    subscribeTag += tagsList;

                                    string template = getTagTemplate;
                                    if (tag.Type == EnumTagType.Float)
                                        template = ParseTagFloatHtml(template, NumberOfDecimals.Value);
                                    else if (tag.Type == EnumTagType.Integer)
                                        template = ParseTagIntHtml(template);

                                    string tagValue = "(" + string.Format(template, tagName) + ")";
                                    // Rounding to DecimalCount is added only when categories are
                                    // shown as integers and rounding is turned on; vector elements
                                    // above never get this wrapper.
                                    if (Config.ShowCategoriesAsInt.Value && Config.RoundValues.Value)
                                        tagValue = "roundValue(" + tagValue + ", " + Config.DecimalCount.Value.ToString() + ")";

                                    ticks = ticks.Replace("{0}", tagValue + ".toString(),{0} ");
                                }
                            }
                            // The enumerator is disposed whether or not MoveNext found anything.
                            enumerator.Dispose();
                        }
                        else if (category.Header.StartsWith('#'))
                        {
                            // For a '#' header, Parse with the first flag false returns the value
                            // expression itself, and its trailing newline is cut off so it fits
                            // inside the array literal.
                            string screenValue = ParentDocument.Parse(category.Header, out tagsList, false, false).TrimEnd('\n');
                            subscribeTag += tagsList;
                            if (Config.ShowCategoriesAsInt.Value && Config.RoundValues.Value)
                                screenValue = "roundValue(" + screenValue + ", " + Config.DecimalCount.Value.ToString() + ")";

                            ticks = ticks.Replace("{0}", screenValue + ",{0} ");
                        }
                        else
                        {
                            // A plain header becomes a quoted string label unless it parses as a
                            // number while rounding is on; then it becomes a rounding call on that
                            // number.
                            string label = "\"" + category.Header + "\"";
                            // number.ToString() follows the current culture, so a comma decimal
                            // separator is replaced with a dot for JavaScript, turning 2,5 into
                            // 2.5.
                            if (Config.ShowCategoriesAsInt.Value && Config.RoundValues.Value && double.TryParse(category.Header, out double number))
                                label = "roundValue(" + number.ToString().Replace(",", ".") + ", " + Config.DecimalCount.Value.ToString() + ")";

                            ticks = ticks.Replace("{0}", label + ",{0} ");
                        }
                    }
                }

                // The last replacement removes the remaining slot; two categories A and B end as [
                // "A",  "B",  ] with the trailing comma left in.
                ticks = ticks.Replace("{0}", "");

                // Keyed by series index, then by the point's position in that series; refreshData_
                // uses these to update only tag-bound and screen-bound points.
                Dictionary<int, Dictionary<int, string>> screenValues = new Dictionary<int, Dictionary<int, string>>();
                string dataLine = "\n\t\t\t\t\t" + varName + ".data = [";
                string serieTemplate = "\n\t\t\t\t\tvar s{0} = [";
                string seriesData = "";
                string seriesOptions = string.Format("\n\t\t\t\t\t{0}.options.series = [", varName);
                string labelTags = "";

                // Each series becomes a JavaScript array variable s0, s1, and so on; its name is
                // added to the data list and its label to options.series, so all three lists keep
                // the same series order.
                for (int serieIndex = 0; serieIndex < Config.Series.Count; serieIndex++)
                {
                    Serie serie = Config.Series[serieIndex];
                    // The variable number comes from IndexOf on the series list, while
                    // screenValues uses the loop index serieIndex.
                    int serieNumber = Config.Series.IndexOf(serie);
                    string serieValues = string.Format(serieTemplate, serieNumber);
                    dataLine += string.Format("s{0}, ", serieNumber);

                    // memberIndex counts only values actually written into the series array, so a
                    // recorded position matches the JavaScript array index across all data values
                    // of the series.
                    int memberIndex = 0;
                    for (int valueIndex = 0; valueIndex < serie.DataValues.Count; valueIndex++)
                    {
                        string tagsList = "";
                        double number = 0d;

                        // One data value header can hold several members, and each member written
                        // out becomes its own entry in the series array.
                        foreach (object member in PropChartConfig.ExtractMembers(serie.DataValues[valueIndex].Header, false))
                        {
                            string memberName = member.ToString();

                            if (memberName.StartsWith('@'))
                            {
                                ITag tag = TagManager.GetITag(memberName);
                                // A tag that can't be found or has no parent is skipped by the
                                // continue below, which also skips memberIndex++, so the positions
                                // of later points don't move.
                                if (tag != null && tag.GetParent() != null)
                                {
                                    ParentDocument.Parse(memberName, out tagsList, true, false);
                                    subscribeTag += tagsList;

                                    // Every tag read is wrapped in ZeroOnLowQuality; floats are
                                    // also rounded to NumberOfDecimals through
                                    // ParseTagFloatToString and turned back into numbers with
                                    // parseFloat.
                                    string template = "ZeroOnLowQuality(" + getTagTemplate + ")";
                                    if (tag.Type == EnumTagType.Float)
                                        template = "parseFloat(ParseTagFloatToString(ZeroOnLowQuality(" + getTagTemplate + "), " + NumberOfDecimals.Value.ToString() + "))";

                                    string tagValue = string.Format(template, memberName.Replace("@", string.Empty).ToUpper());

                                    if (!screenValues.ContainsKey(serieIndex))
                                        screenValues.Add(serieIndex, new Dictionary<int, string>());
                                    // A position is added only once per series because memberIndex
                                    // only goes up, so Add never meets a duplicate key.
                                    screenValues[serieIndex].Add(memberIndex, tagValue);

                                    serieValues += tagValue + ",";
                                }
                                else
                                    continue;
                            }
                            else if (memberName.StartsWith('#'))
                            {
                                // A '#' member drops its prefix and goes through FormatScreenTag;
                                // the result both extends the subscription list and forms the read
                                // expression.
                                string screenTag = FormatScreenTag(memberName.Substring(1));
                                subscribeTag += string.Format(getScreenTagListTemplate, screenTag);
                                string screenValue = string.Format(getScreenTagTemplate, screenTag);

                                if (!screenValues.ContainsKey(serieIndex))
                                    screenValues.Add(serieIndex, new Dictionary<int, string>());
                                screenValues[serieIndex].Add(memberIndex, screenValue);

                                serieValues += screenValue + ",";
                            }
                            else
                            {
                                // A member that isn't a number leaves number at 0 after TryParse,
                                // so a non-numeric constant becomes a 0 point; invariant culture
                                // then makes sure a dot is written.
                                double.TryParse(memberName, out number);
                                serieValues += number.ToString(CultureInfo.InvariantCulture) + ",";
                            }

                            memberIndex++;
                        }
                    }

                    // A series name starting with '#' or '@' is parsed into a live expression; any
                    // other name is written as a quoted literal label.
                    if (serie.NameSerie.StartsWith('#') || serie.NameSerie.StartsWith('@'))
                    {
                        string label = ParentDocument.Parse(serie.NameSerie, out labelTags, false, false).TrimEnd('\n');
                        subscribeTag += labelTags;

                        string tagType = GetTagType(serie.NameSerie);
                        // GetTagType returns a non-empty type only for a resolvable tag; such a
                        // label is formatted by type, wrapped for low quality, and subscribed
                        // separately with the name stripped of '@' and spaces plus ";0$".
                        if (!string.IsNullOrEmpty(tagType))
                        {
                            if (tagType == "Float")
                                label = ParseTagFloatHtml(label, NumberOfDecimals.Value);
                            else if (tagType == "Integer")
                                label = ParseTagIntHtml(label);

                            label = ReplaceZeroOnLowQuality(label);
                            seriesOptions += "{label: " + label + "},";
                            subscribeTag += serie.NameSerie.Replace("@", "").Replace(" ", "") + ";0$";
                        }
                        else
                        {
                            // When no tag type is found, GetArrayTagLength is tried; -1 falls back
                            // to the raw name as a quoted label, and any other value uses the
                            // length as the label.
                            int length = GetArrayTagLength(serie.NameSerie);
                            if (length == -1)
                                seriesOptions += "{label: '" + serie.NameSerie + "'},";
                            else
                                seriesOptions += "{label: " + length.ToString() + "},";
                        }
                    }
                    else
                    {
                        seriesOptions += "{label: '" + serie.NameSerie + "'},";
                    }

                    // The trailing comma inside each series array stays in place; an empty series
                    // gives "var sN = [];".
                    seriesData += serieValues + "];";
                }

                // Subscription entries end with a '$' separator, so the trailing ones are cut
                // before the list is put into subscribeTemplate.
                subscribeTag = subscribeTag.TrimEnd(new char[] { '$' });
                dataLine += "];";
                seriesOptions += "];";

                // Minimum and maximum are swapped when entered in reverse order, so min 100 and
                // max 0 give the range 0 to 100.
                double minX = Config.MinAxisX.Value > Config.MaxAxisX.Value ? Config.MaxAxisX.Value : Config.MinAxisX.Value;
                double maxX = Config.MinAxisX.Value > Config.MaxAxisX.Value ? Config.MinAxisX.Value : Config.MaxAxisX.Value;
                double minY = Config.MinAxisY.Value > Config.MaxAxisY.Value ? Config.MaxAxisY.Value : Config.MinAxisY.Value;
                double maxY = Config.MinAxisY.Value > Config.MaxAxisY.Value ? Config.MinAxisY.Value : Config.MaxAxisY.Value;

                // With an automatic value axis the y range is computed in the browser from the
                // data; otherwise a fixed y axis is written only when the range isn't empty.
                if (Config.AutoValueAxis.Value)
                {
                    script += "\n\t\t\t\t\tUpdateAxis_" + varName + "();\n";
                }
                else if (minY != maxY)
                {
                    // An interval of zero or less defaults to a fifth of the range: 0 to 50 gives
                    // a tickInterval of 10, so five steps.
                    double intervalY = Config.IntervalAxisY.Value <= 0d ? (maxY - minY) * 0.2 : Config.IntervalAxisY.Value;
                    script += "\n\t\t\t\t\t" + varName + ".options.axes.yaxis = {min:" + minY.ToString(CultureInfo.InvariantCulture) + ", max:" + maxY.ToString(CultureInfo.InvariantCulture) + ", tickInterval:" + intervalY.ToString(CultureInfo.InvariantCulture) + "};\n";
                }

                // The fixed x range is written only when the x axis is visible and the range isn't
                // empty; otherwise jqPlot's own x axis settings are used.
                if (Config.AxisXVisibility == Visibility.Visible && minX != maxX)
                {
                    double intervalX = Config.IntervalAxisX.Value <= 0d ? (maxX - minX) * 0.2 : Config.IntervalAxisX.Value;
                    script += "\n\t\t\t\t\t" + varName + ".options.axes.xaxis = {min:" + minX.ToString(CultureInfo.InvariantCulture) + ", max:" + maxX.ToString(CultureInfo.InvariantCulture) + ", tickInterval:" + intervalX.ToString(CultureInfo.InvariantCulture) + "};\n";
                }

                // Order counts in the first-refresh branch: the s arrays must be declared before
                // the data line lists them, and the axis settings above come before the ticks.
                script += ticks + seriesData + dataLine + seriesOptions + "\n";
                script += getPlotAreaColorHtml("\t\t\t\t\t");
                script += getTitleFormatHtml();
                script += "\t\t\t\t}\n";
                // Later refreshes keep the existing arrays and only write the recorded live points
                // again, and they reset the ticks so live category labels update.
                script += "\t\t\t\telse {\n";
                script += "\t\t\t\t\t" + ticks + "\n";

                foreach (KeyValuePair<int, Dictionary<int, string>> serieScreenValues in screenValues)
                {
                    foreach (KeyValuePair<int, string> screenValue in serieScreenValues.Value)
                    {
                        // Each write is guarded by length checks, so a data array replaced by
                        // [[null]] or cut shorter causes no out-of-range assignment.
                        script += "\t\t\t\t\tif (" + serieScreenValues.Key.ToString() + " < " + varName + ".data.length && " + screenValue.Key.ToString() + " < " + varName + ".data[" + serieScreenValues.Key.ToString() + "].length)\n";
                        script += "\t\t\t\t\t\t" + varName + ".data[" + serieScreenValues.Key.ToString() + "][" + screenValue.Key.ToString() + "] = " + screenValue.Value + "\n";
                    }
                }

                script += "\t\t\t\t}\n";
                script += "\t\t\t}\n\n";

                // UpdateAxis_ is generated only in automatic mode; the first refresh, the initial
                // setup and tagChanged_ call it only when automatic mode is on.
                if (Config.AutoValueAxis.Value)
                {
                    script += "\t\t\tfunction UpdateAxis_" + varName + "() {\n";
                    script += "\t\t\t\tif (" + varName + ".data == undefined || " + varName + ".data == null || " + varName + ".data.length == 0 ||\t\t\t\t\t" + varName + ".options == undefined || " + varName + ".options.axes == undefined)\n";
                    script += "\t\t\t\t\treturn;\n\n";
                    // The scan finds the smallest and largest value over all series and the
                    // longest series length; with no values, or all values equal, the axis is left
                    // unchanged.
                    script += "\t\t\t\tvar valueCount = 0, minValue, maxValue;\n";
                    script += "\t\t\t\tfor (var i = 0; i < " + varName + ".data.length; i++) {\n";
                    script += "\t\t\t\t\tfor (var j = 0; j < " + varName + ".data[i].length; j++) {\n";
                    script += "\t\t\t\t\t\tif (minValue === undefined || " + varName + ".data[i][j] < minValue)\n";
                    script += "\t\t\t\t\t\t\tminValue = " + varName + ".data[i][j];\n";
                    script += "\t\t\t\t\t\tif (maxValue === undefined || " + varName + ".data[i][j] > maxValue)\n";
                    script += "\t\t\t\t\t\t\tmaxValue = " + varName + ".data[i][j];\n";
                    script += "\t\t\t\t\t}\n";
                    script += "\t\t\t\t\tif (" + varName + ".data[i].length > valueCount)\n";
                    script += "\t\t\t\t\t\tvalueCount = " + varName + ".data[i].length;\n";
                    script += "\t\t\t\t}\n";
                    script += "\t\t\t\tif (valueCount > 0 && minValue != maxValue) {\n";
                    // Both ends are padded by a twentieth of the largest absolute value and
                    // floored; data from 0 to 100 gives hiNumber 100, min -5 and max 105.
                    script += "\t\t\t\t\tvar hiNumber = Math.abs(maxValue) >=  Math.abs(minValue) ? Math.abs(maxValue) : Math.abs(minValue);\n";
                    script += "\t\t\t\t\tminValue = Math.floor(minValue - (hiNumber /20));\n";
                    script += "\t\t\t\t\tmaxValue = Math.floor(maxValue + (hiNumber / 20));\n";
                    script += "\t\t\t\t\n";
                    // The span is divided by the first of 2, 3, 5, 7, 11 that divides it evenly,
                    // by 4 when it is even and by 10 otherwise; a span of 10 or less gets interval
                    // 1. The span 110 from the example is even, so round(27.5) gives 28.
                    script += "\t\t\t\t\tvar interval = Math.round((maxValue - minValue), 0);\n";
                    script += "\t\t\t\t\tif (interval <= 10)\n";
                    script += "\t\t\t\t\t\tinterval = 1;\n";
                    script += "\t\t\t\t\telse if (interval % 2 === 0)\n";
                    script += "\t\t\t\t\t\tinterval = Math.round(interval / 4, 0);\n";
                    script += "\t\t\t\t\telse if (interval % 3 === 0)\n";
                    script += "\t\t\t\t\t\tinterval = Math.round(interval / 3, 0);\n";
                    script += "\t\t\t\t\telse if (interval % 5 === 0)\n";
                    script += "\t\t\t\t\t\tinterval = Math.round(interval / 5, 0);\n";
                    script += "\t\t\t\t\telse if (interval % 7 === 0)\n";
                    script += "\t\t\t\t\t\tinterval = Math.round(interval / 7, 0);\n";
                    script += "\t\t\t\t\telse if (interval % 11 === 0)\n";
                    script += "\t\t\t\t\t\tinterval = Math.round(interval / 11, 0);\n";
                    script += "\t\t\t\t\telse\n";
                    script += "\t\t\t\t\t\tinterval = Math.round(interval / 10, 0);\n";
                    script += "\t\t\t\t\n";
                    // The tick counts above and below zero are rounded ratios with a minimum of 1:
                    // 105/28 gives 4, and 5/28 gives 0, which becomes 1.
                    script += "\t\t\t\t\tpercentMax = Math.round((Math.abs(maxValue) / interval), 0) === 0 ? 1 : Math.round((Math.abs(maxValue) / interval), 0);\n";
                    script += "\t\t\t\t\tpercentMin = Math.round((Math.abs(minValue) / interval), 0) === 0 ? 1 : Math.round((Math.abs(minValue) / interval), 0);\n";
                    // A count goes up by one when interval times that end's absolute value is more
                    // than hiNumber; in the example 28*5 and 28*105 both exceed 100, giving 2
                    // below zero and 5 above.
                    script += "\t\t\t\t\t\tif(interval * Math.abs(minValue) > hiNumber && minValue <= 0)\n";
                    script += "\t\t\t\t\t\tpercentMin++;\n";
                    script += "\t\t\t\t\tif(interval * Math.abs(maxValue) > hiNumber && maxValue >= 0)\n";
                    script += "\t\t\t\t\t\tpercentMax++;\n";
                    // An end on the other side of zero gets no ticks; the lower count is negated,
                    // so the example axis runs from -56 to 140 with ticks every 28.
                    script += "\t\t\t\t\t\t\t\tpercentMax = maxValue >= 0 ? percentMax : 0; \n";
                    script += "\t\t\t\t\t\t\t\tpercentMin = minValue <= 0 ? percentMin * -1 : 0; \n";
                    script += "\t\t\t\t\n";
                    script += "\n\t\t\t\t" + varName + ".options.axes.yaxis = { min: interval * percentMin , max: interval * percentMax , tickInterval: interval };\n";
                    script += "\t\t\t\t}\n";
                    script += "\t\t\t}\n\n";
                }

                // Tag change events do nothing until the plot exists. After that they refresh only
                // the live points, copy the data into the plot, rescale when the value axis is
                // automatic, and redraw.
                script += "\t\t\tfunction tagChanged_" + varName + "() {\n";
                // The plot.data reassignment copies the updated data into the live plot before the
                // replot.
                script += "\t\t\t\tif (" + varName + ".plot != null) {\n";
                script += "\t\t\t\t\trefreshData_" + varName + "();\n";
                script += "\t\t\t\t\t" + varName + ".plot.data = " + varName + ".data;\n";
                if (Config.AutoValueAxis.Value)
                    script += "\t\t\t\t\tUpdateAxis_" + varName + "();\n";
                script += "\t\t\t\t\tChart_Replot(" + varName + ", " + varName + ".options);\n";
                script += "\t\t\t\t}\n\t\t\t}";

                // The initialisation lines below are added after the text from the base class, so
                // they run after its setup, including the creation of options.
                string ret = base.HTMLLogics;

                // The highlighter with the tooltip editor is turned on for every chart sub-type
                // except the one at index 2.
                if (Config.SubType.SelectedIndex != 2)
                    ret += "\n\t\t\t\t" + varName + ".options.highlighter = {show: true, showMarker: false, tooltipContentEditor:tooltipContentEditor" + varName + "};";

                if (Config.AutoValueAxis.Value)
                    ret += "\n\t\t\t\tUpdateAxis_" + varName + "();";

                // Empty data, or a first series with no points, is replaced by a single null point
                // before the plot is created.
                ret += "\n\t\t\t\tif(" + varName + ".data.length === 0 || " + varName + ".data[0].length === 0)";
                ret += "\n\t\t\t\t\t" + varName + ".data = [[null]];";
                // With no series at all, [[null]] is passed straight to jqPlot instead of the data
                // array.
                ret += "\n\t\t\t\t" + varName + ".plot = $.jqplot(" + varName + ".id, " + (Config.Series.Count == 0 ? "[[null]]" : varName + ".data") + ", " + varName + ".options);";
                // Gridline settings are put on the created plot's axes and followed by replot, and
                // only when the plot has axes.
                ret += "\n\t\t\t\tif (" + varName + ".plot.axes != undefined && " + varName + ".plot.axes != null) {";
                ret += "\n\t\t\t\t\t" + varName + ".plot.axes.yaxis.tickOptions = { showGridline: " + Config.ShowHorizontalLines.Value.ToString().ToLower() + "};";
                ret += "\n\t\t\t\t\t" + varName + ".plot.axes.xaxis.tickOptions = { showGridline: " + Config.ShowVerticalLines.Value.ToString().ToLower() + "};";
                ret += "\n\t\t\t\t\t" + varName + ".plot.replot();";
                ret += "\n\t\t\t\t}\n";
                ret += getTitleHorizontalAlignmentHtml();
                ret += getLegendFormatHtml();
                ret += "\t\t\t})";

                // качаем данные
                string subscribe = string.IsNullOrEmpty(subscribeTag) ? "" : string.Format(subscribeTemplate, varName, subscribeTag);
                // The subscription goes first, then the base and plot setup, then the function
                // definitions; subscribe is empty when no tag or screen value was referenced.
                return subscribe + ret + script;
            }
        }
        //=============================================================
        #endregion
    }
}
