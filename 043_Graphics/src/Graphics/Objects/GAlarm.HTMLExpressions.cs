/*
 * Builds the browser script for one alarm object as a single string. Global functions are appended
 * to the base output as they are made, while per-instance settings are collected in one jQuery
 * document-ready block that is appended last. The alarm type index picks the path. Indexes 1 and 3
 * add a start/end date window, and possibly a function that reloads history when a date expression
 * changes. Index 2 loads event history with a filter. Any other index registers the configured
 * tags, subscribes to them and emits the change handlers the page calls by name.
 */
using ConfigSuite;
using ConfigSuite.AttributeHelper;
using ConfigSuite.ProjectSettings;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, Kernel.Tag.IEventHandler
    {
        /// <summary>
        /// Nothing is cached: each read rebuilds the whole string from the current brushes,
        /// configuration and tag state.
        /// </summary>
        public override String HTMLExpressions
        {
            get
            {
                // Each brush becomes a quoted JS string literal assigned to the page object named
                // by Name.Text inside the ready block.
                string activeAckColor = activeAckBrush.GetSelectedColorHexaWithOpacity(null, null, null);
                string activeUnackColor = activeUnackBrush.GetSelectedColorHexaWithOpacity(null, null, null);
                string returnedUnackColor = returnedUnackBrush.GetSelectedColorHexaWithOpacity(null, null, null);
                string eventColor = eventBrush.GetSelectedColorHexaWithOpacity(null, null, null);

                // Global function text goes into html as it is built. initCode is appended only at
                // the very end, so the ready block follows every function definition in the
                // output.
                string html = base.HTMLExpressions;

                string initCode = string.Empty;
                // Every initCode addition until the closing "});" at the end of the getter runs
                // inside this ready callback.
                initCode += "\t\t\t$(document).ready(function() {\n";

                initCode += "\t\t\t\t" + Name.Text + ".activeAckBrush = '" + activeAckColor + "';\n";
                initCode += "\t\t\t\t" + Name.Text + ".activeUnackBrush = '" + activeUnackColor + "';\n";
                initCode += "\t\t\t\t" + Name.Text + ".returnedUnackBrush = '" + returnedUnackColor + "';\n";
                initCode += "\t\t\t\t" + Name.Text + ".eventBrush = '" + eventColor + "';\n";

                // isAlarmOnline is true only for type index 0. ToLower turns the C# "True"/"False"
                // into the JS literals true/false.
                initCode += "\t\t\t\t" + Name.Text + ".isAlarmOnline = " + (alarmConfiguration.AlarmType.SelectedIndex == 0).ToString().ToLower() + ";\n";

                // The data script is global, while the table script must run inside the ready
                // block.
                html += BuildAlarmDataScript() + "\n";
                initCode += BuildAlarmTableScript() + "\n";

                // The date window applies only to history types 1 and 3.
                if (alarmConfiguration.AlarmType.SelectedIndex == 1 || alarmConfiguration.AlarmType.SelectedIndex == 3)
                {
                    // relativeDate is emitted as a quoted string. The generated
                    // timeStrToMilliseconds later splits it as "h:m:s".
                    initCode += "\t\t\t\t" + Name.Text + ".dateIsAbsolut = " + (alarmConfiguration.AlarmDates.IsAbsolut).ToString().ToLower() + ";\n";
                    initCode += "\t\t\t\t" + Name.Text + ".dateIsForward = " + (alarmConfiguration.AlarmDates.IsForward).ToString().ToLower() + ";\n";
                    initCode += "\t\t\t\t" + Name.Text + ".dateIsBackward = " + (alarmConfiguration.AlarmDates.IsBackward).ToString().ToLower() + ";\n";
                    initCode += "\t\t\t\t" + Name.Text + ".relativeDate = '" + alarmConfiguration.AlarmDates.DateRelative + "';\n";

                    // p and r hold JS expressions, not values: a quoted formatted date, a
                    // generated expression, or the literal 'Now'.
                    string p = "";
                    string r = "";
                    bool startIsExpression = false;
                    bool endIsExpression = false;

                    // The date is formatted with the project date format and time format joined by
                    // one space, then quoted.
                    if (alarmConfiguration.AlarmDates.IndexCBStart == 0)
                        p = "'" + alarmConfiguration.AlarmDates.StartDate.Value.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat) + "'";
                    else if (alarmConfiguration.AlarmDates.IndexCBStart == 1)
                    {
                        // The generated code for the start expression is trimmed of whitespace and
                        // trailing semicolons so it can be embedded as an expression.
                        p = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName("startDatemExpr"), false, null).Trim().TrimEnd(';');
                        // "var a = " is exactly 8 characters, so Substring(8) keeps only the
                        // right-hand side. For example "var a = x + 1" becomes "parseDatetime(x +
                        // 1)". Code in any other shape is used unchanged.
                        if (p.StartsWith("var a = "))
                        {
                            p = p.Substring(8);
                            p = "parseDatetime(" + p + ")";
                        }

                        // Marks that a reload function must be generated so the start date is
                        // re-evaluated later.
                        startIsExpression = true;
                    }
                    else
                        p = "'Now'";

                    // Sets the initial start date when the page loads. An expression start is
                    // assigned again inside the generated reload function.
                    initCode += "\t\t\t\t" + Name.Text + ".startDate = " + p + ";\n";

                    if (alarmConfiguration.AlarmDates.IndexCBEnd == 0)
                        r = "'" + alarmConfiguration.AlarmDates.EndDate.Value.ToString(ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat) + "'";
                    else if (alarmConfiguration.AlarmDates.IndexCBEnd == 1)
                    {
                        // Mirrors the start-date handling: trim, strip "var a = ", wrap in
                        // parseDatetime.
                        r = ParentDocument.GetJsCodeByFunctionName(GenerateCsToJsFunctionName("endDatemExpr"), false, null).Trim().TrimEnd(';');
                        if (r.StartsWith("var a = "))
                        {
                            r = r.Substring(8);
                            r = "parseDatetime(" + r + ")";
                        }

                        endIsExpression = true;
                    }
                    else
                        r = "'Now'";

                    // Sets the initial end date, with the same re-evaluation rule as the start
                    // date.
                    initCode += "\t\t\t\t" + Name.Text + ".endDate = " + r + ";\n";

                    string dateExpressionCode = string.Empty;

                    // Generates a global function named Expr_<Name>_StartEndDate. It re-evaluates
                    // both date expressions, clears the rows and reloads history. It is then
                    // registered once for each date that is an expression.
                    if (startIsExpression || endIsExpression)
                    {
                        string eventName = "Expr_" + Name.Text + "_StartEndDate";

                        dateExpressionCode = "\n\t\t\tfunction " + eventName + "()\n\t\t\t{\n";
                        // The reload runs only when tagsAlarmTypes.dicKeys is non-empty.
                        dateExpressionCode += "\t\t\t\tif (" + Name.Text + ".tagsAlarmTypes.dicKeys.length > 0) {\n";
                        // Both dates are re-emitted even if only one is an expression; a fixed
                        // date simply re-assigns the same literal.
                        dateExpressionCode += "\t\t\t\t\t" + Name.Text + ".startDate = " + p + ";\n";
                        dateExpressionCode += "\t\t\t\t\t" + Name.Text + ".endDate = " + r + ";\n";
                        dateExpressionCode += "\n\t\t\t\t\t" + Name.Text + ".ClearAlarmRows();\n";

                        // Chooses the history loader that matches the alarm type, so the reload
                        // fetches the same kind of data as the initial load.
                        if (alarmConfiguration.AlarmType.SelectedIndex == 3)
                        {
                            dateExpressionCode += "\t\t\t\t\t" + Name.Text + ".LoadAlarmAndEventHistory();\n";
                        }
                        else if (alarmConfiguration.AlarmType.SelectedIndex == 1)
                        {
                            dateExpressionCode += "\t\t\t\t\t" + Name.Text + ".LoadAlarmHistory();\n";
                        }
                        else if (alarmConfiguration.AlarmType.SelectedIndex == 2)
                        {
                            dateExpressionCode += "\t\t\t\t\t" + Name.Text + ".LoadEventHistory();\n";
                        }

                        dateExpressionCode += "\t\t\t\t}\n\t\t\t}\n";

                        // A tag name without an '@' or '#' prefix gets '@' before parsing. The
                        // reload function name and the parsed code are joined with '$' and passed
                        // to ParseAddExpressionTags.
                        if (startIsExpression)
                        {
                            string startExpression = alarmConfiguration.AlarmDates.TagNameStartDate;
                            if (!startExpression.StartsWith('@') && !startExpression.StartsWith('#'))
                                startExpression = "@" + startExpression;

                            ParentDocument.Parse(startExpression, out string startEventCode, false, false);

                            dateExpressionCode += "\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(eventName + "$" + startEventCode) + "');\n";
                        }

                        // Same registration as the start date, using the end-date tag name and the
                        // same reload function.
                        if (endIsExpression)
                        {
                            string endExpression = alarmConfiguration.AlarmDates.TagNameEndDate;
                            if (!endExpression.StartsWith('@') && !endExpression.StartsWith('#'))
                                endExpression = "@" + endExpression;

                            ParentDocument.Parse(endExpression, out string endEventCode, false, false);

                            dateExpressionCode += "\t\t\tAddExpressionToList('" + ParentDocument.ParseAddExpressionTags(eventName + "$" + endEventCode) + "');\n";
                        }
                    }

                    // Empty when neither date is an expression, so nothing is added then.
                    html += dateExpressionCode;
                }

                // Events-only path: the filter text is emitted first, then history is loaded, then
                // Filter(dicFilter) is called. This relies on the emitted filter text defining
                // dicFilter in the same scope.
                if (alarmConfiguration.AlarmType.SelectedIndex == 2)
                {
                    initCode += alarmConfiguration.EventsFilter.GetHTMLDicFilter("\t\t\t\t");
                    initCode += "\t\t\t\t" + Name.Text + ".LoadEventHistory();\n";
                    initCode += "\t\t\t\t" + Name.Text + ".Filter(dicFilter);\n";
                }
                else
                {
                    // hasAlarmTags becomes true for every non-empty, non-'#' item, even when the
                    // tag does not resolve. In that case AddAlarmTags and Subscribe are still
                    // emitted, with fewer or no pushed objects.
                    bool hasAlarmTags = false;
                    bool hasTagValueType = HasTagValueType();
                    string tagValueChangedCode = "";

                    // Declared once in the ready block and filled by the push calls emitted below.
                    initCode += "\t\t\t\tvar alarmsTags = [];\n";

                    // Flattens the configuration. Groups expand into new GAlarmItem objects, one
                    // per member tag, and plain items are added as the same configured objects.
                    // Initialization below therefore alters configured items directly but only
                    // copies for group members.
                    List<GAlarmItem> listDevs = new List<GAlarmItem>();
                    foreach (var item in alarmConfiguration.TagConfig.Items)
                    {
                        if (item.IsGroup)
                        {
                            foreach (var tag in TagsGroupEditor.Util.TagsGroupUtil.GetTagsFromGroup(item.TagName, false))
                                listDevs.Add(new GAlarmItem(tag, false));
                        }
                        else
                        {
                            listDevs.Add(item);
                        }
                    }

                    bool hasScreenTags = false;

                    foreach (GAlarmItem dev in listDevs)
                    {
                        ITag tag = null;
                        string desc = "";
                        string tagName = dev.TagName;

                        // Items with no tag name add nothing.
                        if (string.IsNullOrEmpty(tagName))
                            continue;

                        // Names starting with '#' are screen tags. They only set the flag here and
                        // are emitted later through AddScreenTag.
                        if (tagName.StartsWith("#"))
                        {
                            hasScreenTags = true;
                            continue;
                        }

                        // Names are normalized to the '@' form expected by the enumerator and the
                        // tag manager.
                        if (!tagName.StartsWith("@"))
                            tagName = "@" + tagName;

                        GExpr.CanAssingValueToTag(tagName, null);

                        // Only the first element the enumerator yields is checked, and only an
                        // error-free result leads to tag lookup.
                        var enumerator = new TagEnumerator(tagName, ParentDocument.ScreenTags.Dic);
                        if (enumerator.MoveNext() && enumerator.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                        {
                            // The runtime tag is preferred. Otherwise the tag is taken from the
                            // enumerated property, or from the member's property.
                            tag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

                            if (tag == null)
                            {
                                if (enumerator.Current.Prop != null)
                                    tag = enumerator.Current.Prop.Tag as ITag;
                                else if (enumerator.Current.Member.Prop != null)
                                    tag = enumerator.Current.Member.Prop.Tag as ITag;
                            }

                            // Copies alarm settings from the tag into the item according to its
                            // interface; other tag kinds leave the item unchanged.
                            if (tag is ITagNumeric)
                                dev.InitializeNumericAlarmProperties((ITagNumeric)tag);
                            else if (tag is ITagBool)
                                dev.InitializeBooleanAlarmProperties((ITagBool)tag);
                        }

                        // Disposed after the lookup whether or not the first element matched.
                        enumerator.Dispose();

                        hasAlarmTags = true;

                        if (tag != null)
                        {
                            // Keeps the text after the last '/'. "Area/Pump1" gives "Pump1". With
                            // no '/', LastIndexOf returns -1, so the whole name is kept.
                            string tagNorm = tag.Name.ValueString.Substring(tag.Name.ValueString.LastIndexOf('/') + 1);
                            // The description is JS-escaped because it is placed inside single
                            // quotes; tagNorm is inserted as is.
                            desc = System.Web.HttpUtility.JavaScriptStringEncode(tag.Description.ValueString);

                            // This test uses the concrete TagNumeric class, not the ITagNumeric
                            // interface used above. A numeric tag gets eight alarm objects, one
                            // per limit or condition kind.
                            if (tag is TagNumeric)
                            {
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','LoLo'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','Lo'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','Hi'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','HiHi'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','Deviation'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','Freeze'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','WatchDog'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','Enumeration'));\n";
                            }
                            else if (tag is TagBool)
                            {
                                // A boolean tag gets two alarm objects, one for each state that
                                // can raise the alarm.
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','AlarmTrue'));\n";
                                initCode += "\t\t\t\talarmsTags.push(" + Name.Text + ".CreateAlarmObject('" +
                                            tagNorm + "','" + desc + "','AlarmFalse'));\n";
                            }

                            hasAlarmTags = true;
                        }

                        // For online alarms with a tag value column, this builds a handler. It
                        // reads the tag's value from ScriptTagValues under the key "<tag>;0" and
                        // writes it into every element named "Tag Value_<tag>" whose
                        // great-grandparent has class "Online".
                        if (hasTagValueType && alarmConfiguration.AlarmType.SelectedIndex == 0)
                        {
                            string tabs = "\t\t\t";
                            string functionName = "Expr_" + Name.Text + "_TagValueChanged";

                            tagValueChangedCode += tabs + "function " + functionName + "(tagName) {\n";
                            tagValueChangedCode += tabs + "\tvar newValue = ScriptTagValues[GetKey(tagName + ';0')];\n";
                            tagValueChangedCode += tabs + "\tvar list = document.getElementsByName('Tag Value_' + tagName);\n";
                            tagValueChangedCode += tabs + "\tfor(var i=0;i<list.length;i++){\n";
                            tagValueChangedCode += tabs + "\t\tif (list[i].parentElement.parentElement.parentElement.className == \"Online\")\n";
                            tagValueChangedCode += tabs + "\t\t\tlist[i].textContent = newValue;\n";
                            tagValueChangedCode += tabs + "\t}\n";
                            tagValueChangedCode += tabs + "}\n";
                        }
                    }

                    // Emitted after all pushes, so the alarm objects are added before the
                    // subscription call.
                    if (hasAlarmTags)
                    {
                        initCode += "\t\t\t\t" + Name.Text + ".AddAlarmTags(alarmsTags);\n";
                        initCode += "\t\t\t\t" + Name.Text + ".Subscribe(true);\n";
                    }

                    // Screen tags are added only after the regular alarm tags have been registered
                    // and subscribed.
                    if (hasScreenTags)
                    {
                        // This iterates over all devices but registers only '#' ones. Substring(1)
                        // drops the first character of the name, which is the '#' for screen tags.
                        foreach (GAlarmItem dev in listDevs)
                        {
                            if (!string.IsNullOrEmpty(dev.TagName) && dev.TagName.StartsWith("#"))
                                initCode += $"\t\t\t\t{Name.Text}.AddScreenTag('{FormatScreenTag(dev.TagName.Substring(1))}');\n";
                        }
                    }

                    // History types record the time the page was initialized before loading, so
                    // later changes can be compared with it.
                    if (alarmConfiguration.AlarmType.SelectedIndex == 3)
                    {
                        initCode += "\t\t\t\t" + Name.Text + ".HistInitTime = new Date();\n";
                        initCode += "\t\t\t\t" + Name.Text + ".LoadAlarmAndEventHistory();\n";
                    }
                    else if (alarmConfiguration.AlarmType.SelectedIndex == 1)
                    {
                        initCode += "\t\t\t\t" + Name.Text + ".HistInitTime = new Date();\n";
                        initCode += "\t\t\t\t" + Name.Text + ".LoadAlarmHistory();\n";
                    }

                    // If the instance's order equals 1, the regular table is sorted on column
                    // index 2 with AlarmSort, and the result replaces AlarmData.
                    initCode += "\t\t\t\tconst orderByPriority = 1;\n" +
                                "\t\t\t\tif (" + Name.Text + ".order == orderByPriority) {\n" +
                                "\t\t\t\t\tconst priorityColumnIndex = 2;\n" +
                                "\t\t\t\t\tlet sortedData = AlarmSort(" + Name.Text + ".regularTable, priorityColumnIndex, " + Name.Text + ");\n" +
                                "\t\t\t\t\t" + Name.Text + ".AlarmData = sortedData\n" +
                                "\t\t\t\t}\n";

                    // The filter is applied last, after loading and sorting, for every type except
                    // 2.
                    initCode += alarmConfiguration.EventsFilter.GetHTMLDicFilter("\t\t\t\t");
                    initCode += "\t\t\t\t" + Name.Text + ".Filter(dicFilter);\n";

                    // Emits global helpers and <Name>_AlarmChanged. Unknown tags and state 0 are
                    // ignored. For alarms that are not online and have both dates set, the
                    // relevant time is AckTime if acknowledged, else ReturnTime if returned, else
                    // StartTime, and it must fall inside the window. In relative mode the offset
                    // extends the end forward or moves the start back. Example: "00:10:00" gives
                    // 600000 ms, so backward from 'Now' means the last ten minutes.
                    html += "\r\n\t\t\tfunction getAlarmTagPropertyValue(alarmTag, propertyName) {\r\n\t\t\t\treturn ScriptTagValues[GetKey(RemoveTagFullName(alarmTag.properties[propertyName]))]\r\n\t\t\t}\r\n\r\n            function timeStrToMilliseconds(timeStr) {\r\n                let hms = timeStr.split(':');\r\n                let seconds = (+hms[0]) * 60 * 60 + (+hms[1]) * 60 + (+hms[2]); \r\n                return seconds * 1000;\r\n            }\r\n\r\n\t\t\tfunction " + Name.Text + "_AlarmChanged(tagPropertyName) {\r\n\t\t\t\tlet alarmTag = " + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()];\r\n\r\n\t\t\t\tif (alarmTag === undefined)\r\n\t\t\t\t\treturn;\r\n\r\n\t\t\t\tlet state = getAlarmTagPropertyValue(alarmTag, 'State');\r\n\t\t\t\tif (state === 0)\r\n\t\t\t\t\treturn;\r\n\r\n\t\t\t\t// Check if updated tag is in the time range\r\n\t\t\t\tif (" + Name.Text + ".startDate !== undefined && " + Name.Text + ".endDate !== undefined && !" + Name.Text + ".isAlarmOnline) {\r\n\t\t\t\t\tlet isAck = !!getAlarmTagPropertyValue(alarmTag, 'IsAck');\r\n\t\t\t\t\tlet returnTime = getAlarmTagPropertyValue(alarmTag, 'ReturnTime');\r\n\t\t\t\t\tlet isReturn = (returnTime && !isEmptyDate(returnTime));\r\n\t\t\t\t\tlet timeProperty = isAck ? 'AckTime' : isReturn ? 'ReturnTime' : 'StartTime';\r\n\t\t\t\t\tlet time = getAlarmTagPropertyValue(alarmTag, timeProperty);\r\n                    time = time === 'Now' ? Date.now() : ParseTimeStringToTime(time);\r\n\t\t\t\t\tlet startDate = " + Name.Text + ".startDate === 'Now' ? Date.now() : ParseTimeStringToTime(" + Name.Text + ".startDate);\r\n                    let endDate;\r\n                    if (" + Name.Text + ".dateIsAbsolut) {\r\n\t\t\t\t\t    endDate = " + Name.Text + ".endDate === 'Now' ? Date.now() : ParseTimeStringToTime(" + Name.Text + ".endDate);\r\n                    } else {\r\n                        endDate = startDate;\r\n                        let offset = timeStrToMilliseconds(" + Name.Text + ".relativeDate);\r\n                        if (" + Name.Text + ".dateIsForward)\r\n                            endDate += offset;\r\n                        if (" + Name.Text + ".dateIsBackward)\r\n                            startDate -= offset;\r\n                    }\r\n\t\t\t\t\tif (time < startDate || time > endDate)\r\n\t\t\t\t\t\treturn;\r\n\t\t\t\t}\r\n\r\n\t\t\t\talarmTag.AlarmChanged();\r\n\t\t\t}\r\n\r\n";

                    // Each handler looks up alarmTags by the upper-cased property name, so keys
                    // must be stored in upper case. A name with no entry is ignored.
                    string ackFunctionChangedCode = "\t\t\tfunction " + Name.Text + "_AlarmAckChanged(tagPropertyName) {\n";
                    ackFunctionChangedCode += "\t\t\t\tif (" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()] !== undefined)\n";
                    ackFunctionChangedCode += "\t\t\t\t\t" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()].AlarmAckChanged();\n";
                    ackFunctionChangedCode += "\t\t\t}\n\n";

                    html += ackFunctionChangedCode;

                    // Same lookup pattern; it forwards date changes to the alarm object's
                    // DatesChanged.
                    string dateFunctionChangedCode = "\t\t\tfunction " + Name.Text + "_DateChanged(tagPropertyName) {\n";
                    dateFunctionChangedCode += "\t\t\t\tif (" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()] !== undefined)\n";
                    dateFunctionChangedCode += "\t\t\t\t\t" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()].DatesChanged();\n";
                    dateFunctionChangedCode += "\t\t\t}\n\n";

                    html += dateFunctionChangedCode;

                    // Same lookup pattern; it asks the alarm object to re-check its condition.
                    string checkFunctionCode = "\t\t\tfunction " + Name.Text + "_CheckAlarm(tagPropertyName) {\n";
                    checkFunctionCode += "\t\t\t\tif (" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()] !== undefined)\n";
                    checkFunctionCode += "\t\t\t\t\t" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()].CheckAlarm();\n";
                    checkFunctionCode += "\t\t\t}\n\n";

                    html += checkFunctionCode;

                    // Same lookup pattern; it forwards enable-state changes.
                    string enableFunctionChangedCode = "\t\t\tfunction " + Name.Text + "_EnableChanged(tagPropertyName) {\n";
                    enableFunctionChangedCode += "\t\t\t\tif (" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()] !== undefined)\n";
                    enableFunctionChangedCode += "\t\t\t\t\t" + Name.Text + ".alarmTags[tagPropertyName.toUpperCase()].EnableChanged();\n";
                    enableFunctionChangedCode += "\t\t\t}\n\n";

                    html += enableFunctionChangedCode;

                    // Empty unless the instance is online and has a tag value column.
                    html += tagValueChangedCode;
                }

                string toolTipCode = string.Empty;

                // A tooltip with tag references uses the shared tooltip code. A plain tooltip is
                // set as the element title, and only when translation is enabled and text exists.
                if (Tooltip.LogicalExpr != null)
                {
                    if (Tooltip.LogicalExpr.HasTagExpression)
                    {
                        html += HTMLToolTipCode;
                    }
                    else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        // The title is set in its own ready block, apart from initCode.
                        toolTipCode += "\t\t\t\tdocument.getElementById('" + Name.Text + "').title = " +
                                       LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                    }

                    // This extra ready block is emitted only when there is a title statement to
                    // run.
                    if (!string.IsNullOrEmpty(toolTipCode))
                    {
                        html += "\n\t\t\t$(document).ready(function() {\n";
                        html += toolTipCode;
                        html += "\t\t\t});\n";
                    }
                }

                // Closes the ready callback opened when initCode was started. Everything added to
                // initCode before this line runs at document load.
                initCode += "\t\t\t});\n";

                // Appending the ready block last keeps all global functions defined before the
                // block that uses them.
                html += initCode;
                return html;
            }
        }
    }
}
