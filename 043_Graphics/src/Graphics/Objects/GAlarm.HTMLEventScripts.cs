/*
 * Generates the JavaScript that drives an alarm grid in an HTML page, building each script as a
 * string from the alarm configuration and this object's name. The data script holds the table's
 * rows column by column in the page variable named after the object, with five extra hidden
 * columns (enumeration flag, last state, state, tag name, type) after the configured ones unless
 * the alarm type index is 2. The table script declares the headers, wires the grid to the
 * data-model function from the data script, and adds selection, sorting and, for alarm type index
 * 0, acknowledge handlers. The hidden-column layout in the data script and the `data.length - 3`
 * state lookups in the table script depend on each other, so column order must stay in step
 * between them.
 */
using Graphics.Objects.Properties;
using ICSharpCode.AvalonEdit.CodeCompletion;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using Rect = System.Windows.Rect;


namespace Graphics.Objects
{
    public partial class GAlarm : AbstractGObjectWithoutAction, ICloneable, IEventHandler
    {
        #region GetParameters Events Function

        private string BuildAlarmDataScript()
        {
            // Alarm type index 2 gets no hidden columns; every other index reserves five after the
            // configured ones.
            int extraFields = alarmConfiguration.AlarmType.SelectedIndex != 2 ? 5 : 0;

            // The grid's data model slices columns with x and rows with y, because AlarmData is
            // stored as AlarmData[column][row]; the row count comes from the first column's
            // length, so an empty column list reports zero rows.
            string value = @"
            async function Alarm_" + Name.Text + @"_data_model(x0, y0, x1, y1)
            {
                return {
                    num_rows: (num_rows = " + Name.Text + @".AlarmData.length > 0 ? " + Name.Text + @".AlarmData[0].length : 0),
                    num_columns: " + Name.Text + @".AlarmHeaders.length,
                    column_headers: " + Name.Text + @".AlarmHeaders.slice(x0, x1).map((x) => [x]),
                    data: " + Name.Text + @".AlarmData.slice(x0, x1).map((col) => col.slice(y0, y1)),
                };
            }
            function Alarm_" + Name.Text + @"_UpdateTable(values)
            {
                var max = values.length;
                " + Name.Text + @".AlarmData = Array((" + Name.Text + @".AlarmHeaders != null ? " + Name.Text + @".AlarmHeaders.length : 0) + " + extraFields.ToString() + @").fill().map(() => Array(max).fill());
                for (var i = 0; i < max; i++)
                {
                    var alarm = values[i];";

            string initialTab = "\t\t\t\t\t";
            // Each configured column index becomes the AlarmData slot that receives the alarm
            // property chosen for it, so slot order matches header order.
            for (int fieldIndex = 0; fieldIndex < alarmConfiguration.GridConfig.ColumnsFields.Count; fieldIndex++)
            {
                var column = alarmConfiguration.GridConfig.ColumnsFields[fieldIndex];
                value += $"\n{initialTab}{Name.Text}.AlarmData[{fieldIndex}][i] = alarm.{column.ParseAlarmProp()};";
            };

            if (alarmConfiguration.AlarmType.SelectedIndex != 2)
            {
                // Hidden columns are addressed from AlarmHeaders.length at run time; with 3
                // configured columns the state lands in slot 5, which equals data.length - 3 for
                // the 8 slots allocated, the index the acknowledge handler reads.
                value += $"\n{initialTab}{Name.Text}.AlarmData[{Name.Text}.AlarmHeaders.length][i] = alarm.Type == 'Enumeration';";
                value += $"\n{initialTab}{Name.Text}.AlarmData[{Name.Text}.AlarmHeaders.length + 1][i] = alarm.LastState;";
                value += $"\n{initialTab}{Name.Text}.AlarmData[{Name.Text}.AlarmHeaders.length + 2][i] = alarm.State;";
                value += $"\n{initialTab}{Name.Text}.AlarmData[{Name.Text}.AlarmHeaders.length + 3][i] = alarm.Name;";
                value += $"\n{initialTab}{Name.Text}.AlarmData[{Name.Text}.AlarmHeaders.length + 4][i] = alarm.Type;";
            }

            // Closes the generated for loop and the UpdateTable function opened in the first
            // literal.
            value += "\r\n                }\r\n            }\r\n        ";

            return value;
        }

        /// <summary>
        /// Builds three script fragments from the configured columns: the headers array literal,
        /// per-column assignment lines, and header-info tuples of web path, label and width.
        /// </summary>
        private void BuildColumnDefinitions(ref string headers, ref string dataRows, ref string headerInfo)
        {
            headers = "[";
            dataRows = "";
            headerInfo = "";
            for (int fieldIndex = 0; fieldIndex < alarmConfiguration.GridConfig.ColumnsFields.Count; fieldIndex++)
            {
                GAlarmPropItem column = alarmConfiguration.GridConfig.ColumnsFields[fieldIndex];
                // The header is JavaScript-string-encoded before quoting so quotes or backslashes
                // in it cannot end the literal early.
                string text = "'" + HttpUtility.JavaScriptStringEncode(column.Header) + "'";
                string languegeValue = text;

                if (LanguageHelper.IsLanguageEnabled)
                    languegeValue = LanguageHelper.GetHtmlLanguegeValue(column.Header, false);


                // Only the first entry gets no leading separator, giving e.g. "[['A'], ['B']]" for
                // two headers.
                string comma = fieldIndex == 0 ? "" : ", ";
                headers += $"{comma}[{languegeValue}]";
                headerInfo += $"{comma}['{column.GetWebPath()}', {languegeValue}, {column.Width}]";
                dataRows += $"\n\t\t\t\t\t{Name.Text}.AlarmData[{fieldIndex}][i] = alarm.{column.ParseAlarmProp()};";
            };
            headers += "]";

            // These five entries follow the order of the hidden data columns and are appended
            // whatever the alarm type is.
            headerInfo += ", ['IsEnumeration', 'IsEnumeration',  false]";
            headerInfo += ", ['Last State', 'Last State',  0]";
            headerInfo += ", ['State', 'State',  0]";
            headerInfo += ", ['Tag Name', 'Tag Name',  0]";
            headerInfo += ", ['Type', 'Type',  0]";
        }

        private string BuildAlarmTableScript()
        {
            string[] arr = {null, null, null};
            // arr[0] receives the headers literal and arr[2] the header-info tuples used in the
            // returned script.
            BuildColumnDefinitions(ref arr[0], ref arr[1], ref arr[2]);

            string acknowledgeEvent = "";
            // A double-click acknowledge handler is emitted only for alarm type index 0.
            if (alarmConfiguration.AlarmType.SelectedIndex == 0)
            {
                string task = "\n";
                string initialTab = "\t\t\t\t\t\t\t";

                // An e-signature takes precedence over commentary; the window is given the parent
                // name, this object's name and the name of the acknowledge function to call.
                if (Esign.HasEsign)
                {
                    task += initialTab + "ShowEsignWindow('" + ParentName + "','" + Name.Text + "', '" + Name.Text + "_Ack');\n";
                }
                else if (AlarmConfiguration.EnableCommentary.Value)
                {
                    task += initialTab + "var data = " + Name.Text + ".AlarmData;\n";
                    task += initialTab + "if (data.length > 3) {\n";
                    // The state is read from the hidden state column, three slots from the end,
                    // for the double-clicked row meta.y; rows already acknowledged return without
                    // opening the commentary.
                    task += initialTab + "\tvar state = data[data.length - 3][meta.y];\n";
                    task += initialTab + "\tif (state == enumAlarmState.ActiveAck || state == enumAlarmState.ReturnedAck)\n";
                    task += initialTab + "\t\treturn;\n";
                    task += initialTab + "}\n";
                    task += initialTab + "ShowAlarmCommentary('" + Name.Text + "_Ack');\n";
                }
                else
                {
                    // Without e-signature or commentary the acknowledge function is called
                    // directly with true.
                    task += initialTab + Name.Text + "_Ack(true);\n";
                }

                // The outer check reads the state at selectedGridIndex, which the mousedown
                // listener sets for the row, and skips rows whose state is ActiveAck.
                acknowledgeEvent = "table" + Name.Text + ".addEventListener('dblclick', (event) => {\r\n                    const meta = table" + Name.Text + ".getMeta(event.target);\r\n                        var data = " + Name.Text + ".AlarmData;\r\n                        if (data !== undefined && data[data.length - 3][" + Name.Text + ".selectedGridIndex] != enumAlarmState.ActiveAck)\r\n                        {\r\n                            if (meta && meta.y >= 0) {" + task + "\r\n                            }\r\n                        }              \r\n\t\t\t\t    });";
            }

            int extraFields = alarmConfiguration.AlarmType.SelectedIndex != 2 ? 5 : 0;

            string selectedIndexCode = "";
            // When the selected-index property is bound to a tag expression, the parsed expression
            // becomes the target of an assignment from the grid's selected index.
            if (SelectedGridIndex.LogicalExpr != null && SelectedGridIndex.LogicalExpr.HasTagExpression)
            {
                string update = ParentDocument.Parse(SelectedGridIndex.Expression, out _).TrimEnd('\n') + " = " + Name.Text + ".selectedGridIndex;\n";
                if (update.Contains("ScriptTagValues[GetKey("))
                {
                    // The first ScriptTagValues[GetKey(...)] reference, up to and including its
                    // ")]", is copied into an undefined check so the update runs only when that
                    // tag value exists.
                    int start = update.IndexOf("ScriptTagValues[GetKey(", 0);
                    int end = update.IndexOf(")]", start) + 2;
                    selectedIndexCode += "if (" + update.Substring(start, end - start) + " != undefined)\n";
                    selectedIndexCode += ParentDocument.InjectUpdateTagCode(update, "\t\t\t\t\t\t\t\t") + "\n";
                }
            }

            // The table script starts with empty AlarmData columns sized for headers plus hidden
            // fields, then binds the grid to the data-model function from BuildAlarmDataScript;
            // the style listener gets the header count so it can find the hidden columns.
            return $@"                              
                {Name.Text}.AlarmHeaderInfo = [{arr[2]}];
                {Name.Text}.AlarmHeaders = {arr[0]};
			    {Name.Text}.AlarmData = Array({Name.Text}.AlarmHeaders.length + {extraFields}).fill().map(() => Array(0).fill());;
                const table{Name.Text} = document.getElementById('{Name.Text}');
                if (table{Name.Text} !== undefined) {{
                    table{Name.Text}.setDataListener(Alarm_{Name.Text}_data_model, {{ virtual_mode: 'both'}});
                    table{Name.Text}.draw();
                    table{Name.Text}.addStyleListener(() => {{
                        AlarmStateStyleListener(table{Name.Text}, {Name.Text}, {Name.Text}.AlarmHeaders.length);
				    }});
                    table{Name.Text}.addEventListener('mousedown', (event) => {{
                        const meta = table{Name.Text}.getMeta(event.target);
                        if (meta && meta.y >= 0) {{
                            {Name.Text}.selectedGridIndex = meta.y;                            
                            table{Name.Text}.draw();
                            {selectedIndexCode}
                        }} else if (event.target.id !== '{Name.Text}') {{
                            var newData = AlarmSort(table{Name.Text}, event, {Name.Text});
                            {Name.Text}.AlarmData = newData;
                            table{Name.Text}.draw();
                        }}
                    }});
                    {acknowledgeEvent}
                 }}
                ";
        }

        #endregion

        #region Dynamic Events

        private string BuildSetAlarmEventScript()
        {
            // The event name is derived from the object name, so each alarm object subscribes its
            // own handler.
            string eventName = Name.Text + "_SetAlarmEvent";

            string returnValue = "";

            // The subscription and the generated function share eventName; the function forwards
            // its parameters to the page object's SetAlarmEvent.
            returnValue += "\t\t\tSubscribeEventObject(\"" + eventName + "\");\n";
            returnValue += "\t\t\tfunction " + eventName + "(parameters)\n";
            returnValue += "\t\t\t{\n";
            returnValue += "\t\t\t\t" + Name.Text + ".SetAlarmEvent(parameters);\n";
            returnValue += "\t\t\t}\n\n";

            return returnValue;
        }

        #endregion
    }
}
