/*
 * Builds the SQL query and the web-page markup and script for a data grid, all from its column
 * configuration. GetQuery picks a SELECT statement from the config type, the free-query flag and
 * the table name. GetColumnsInfo turns the columns into a script array literal. HTMLBodyCode
 * writes a positioned regular-table element with the id "<name>_table", and HTMLLogics adds a
 * document-ready script that looks up that same id, so both spellings must stay in step.
 * GetColumnsInfo also writes back into the configuration, replacing empty DateColumn values with
 * "null".
 */
using Editors.PropertyObjects;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Graphics.Objects
{
    public partial class GDataGrid : AbstractGObjectWithoutAction, IEventHandler
    {
        public string GetQuery()
        {
            // Type 0 reads the audit table. Each column name is lowercased, and every "timestamp"
            // substring in it is wrapped in double quotes, so a column "TimeStamp" becomes
            // "timestamp" inside quotes.
            if (Config.Type == 0)
            {
                var audit_columns = "";
                foreach (var item in Config.Columns)
                {
                    audit_columns += item.Name.ToString().ToLower().Replace("timestamp", "\"timestamp\"") + ", ";
                }
                // Removes the trailing ", " left by the loop, so columns a and b give "a, b".
                if (audit_columns.EndsWith(", "))
                {
                    audit_columns = audit_columns.Remove(audit_columns.Length - 2);
                }
                return "SELECT " + audit_columns + " FROM " + AuditHelper.GetAuditTable();
            }

            // A free query is returned exactly as stored and is checked before the table name, so
            // it works even when no table is set.
            if (Config.IsFreeQuery)
            {
                return Config.Query;
            }

            var table_name = Config.GetTableNameHtml();
            // A missing table name gives an empty string instead of a query.
            if (string.IsNullOrEmpty(table_name))
            {
                return "";
            }

            //- concat all columns
            var strings_for_insert = "";
            // MySQL ODBC connections get bare column names; all other connections get
            // double-quoted identifiers, so columns A and B become "A", "B".
            var style_letter = Config.IsOdbcMySql() ? "" : "\"";
            foreach (var item in Config.Columns)
            {
                strings_for_insert += style_letter + item.Name.ToString() + style_letter + ", ";
            }
            if (strings_for_insert.EndsWith(", "))
            {
                strings_for_insert = strings_for_insert.Remove(strings_for_insert.Length - 2);
            }

            // With no configured columns the query falls back to selecting every column.
            if (strings_for_insert == "")
            {
                return "SELECT " + "*" + " FROM " + table_name;
            }
            return "SELECT " + strings_for_insert + " FROM " + table_name;
        }

        /// <summary>
        /// Emits a script array literal of column objects; header, tag and date column are placed
        /// inside single quotes, with header and tag escaped.
        /// </summary>
        public string GetColumnsInfo()
        {
            var columns = "[";
            foreach (var item in Config.Columns)
            {
                // A comma is added before every item except the first, found by checking whether
                // anything follows the opening bracket yet.
                if (columns != "[")
                {
                    columns += ",";
                }
                if (string.IsNullOrEmpty(item.DateColumn))
                {
                    // This changes the configuration item itself, so the change lasts after this
                    // call, and the value is emitted inside quotes as the string 'null'.
                    item.DateColumn = "null";
                }
                // Width and TypeColumn are inserted unquoted as numbers, and IsDateTime is
                // lowercased into a script boolean literal.
                columns += $"{{ header: '{System.Web.HttpUtility.JavaScriptStringEncode(item.Header)}', tag: '{System.Web.HttpUtility.JavaScriptStringEncode(item.Tag)}', width: {item.Width}, isDatetime: {item.IsDateTime.ToString().ToLower()}, TypeColumn: {item.TypeColumn}, DateColumn: '{item.DateColumn}'}}";

            }
            return columns + "]";
        }

        /// <summary>
        /// Maps an alignment index to a CSS value: 0 gives left, 1 center and 2 right; any other
        /// value, including negative ones, gives justify.
        /// </summary>
        private string GetCellAlignment(int index)
        {
            switch (index)
            {
                case 0:
                    return "left";
                case 1:
                    return "center";
                case 2:
                    return "right";
                default:
                    return "justify";
            }
        }
        /// <summary>
        /// Builds the grid markup; the numeric bounds and z-index come from the element's stored
        /// geometry; the tooltip is HTML-encoded and the name is inserted without escaping.
        /// </summary>
        public override string HTMLBodyCode
        {
            get
            {
                var y = (int)Location._Top;
                var x = (int)Location._Left;
                // The stored width is reduced by 7 and the height by 2, each clamped at zero so
                // that small elements never produce negative CSS sizes; a width of 5 gives 0.
                var width = (int)Size._Width - 7;
                if (width < 0)
                {
                    width = 0;
                }
                var height = (int)Size._Height - 2;
                if (height < 0)
                {
                    height = 0;
                }
                var tooltip = System.Net.WebUtility.HtmlEncode(GetTooltipValue());
                var name = Name.Text;
                return "\r\n                <div id=\"div" + name + "\" name=\"div" + name + "\">" +
                       "\r\n                    <regular-table " +
                       "\r\n                        id=\"" + name + "_table\" " +
                       "\r\n                        class=\"datagrid rt-nocss\"" +
                       "\r\n                        style=\"top: " + y + "px;" +
                       "\r\n                                left: " + x + "px;" +
                       "\r\n                                z-index: " + ZIndex + ";" +
                       "\r\n                                width: " + width + "px;" +
                       "\r\n                                height: " + height + "px;" +
                       "\r\n                                padding-left: 5px;\"" +
                       "\r\n                        title=\"" + tooltip + "\">" +
                       "\r\n                    </regular-table>" +
                       "\r\n                </div>\r\n";
            }
        }

        public override string HTMLLogics
        {
            get
            {
                var gridName = Name.Text;
                var headerNames = new List<string>();
                var headerWidths = new List<string>();
                var headerAlign = new List<string>();
                var valuesAlign = new List<string>();

                foreach (var item in Config.Columns)
                {
                    // Each header name is wrapped in its own one-element array, so headers A and B
                    // produce [['A'], ['B']].
                    headerNames.Add($"['{System.Web.HttpUtility.JavaScriptStringEncode(item.Header)}']");
                    headerWidths.Add($"{item.Width}");
                    valuesAlign.Add($"'{GetCellAlignment(item.CellAlign)}'");
                    headerAlign.Add($"'{GetCellAlignment(item.HeaderAlign)}'");
                }

                var strHeaderNames = "[" + string.Join(", ", headerNames) + "]";
                var strHeaderWidths = "[" + string.Join(", ", headerWidths) + "]";
                var strHeaderAligns = "[" + string.Join(", ", headerAlign) + "]";
                var strValuesAligns = "[" + string.Join(", ", valuesAlign) + "]";

                // The base logics come first. The handler then sets headers and cells on the
                // script object named after the grid, with wrap settings written as raw selection
                // indexes. It binds the table by the "_table" id before setting multiselection and
                // calling Refresh.
                return base.HTMLLogics +
                       "\r\n\r\n$(document).ready(() => {" +
                       "\r\n    " + gridName + ".headers = {};" +
                       "\r\n    " + gridName + ".headers.names = " + strHeaderNames + ";" +
                       "\r\n    " + gridName + ".headers.widths = " + strHeaderWidths + ";" +
                       "\r\n    " + gridName + ".headers.aligns = " + strHeaderAligns + ";" +
                       "\r\n    " + gridName + ".cells = {};" +
                       "\r\n    " + gridName + ".cells.headerWrap = " + headerWrapping.SelectedIndex + ";    " +
                       "\r\n    " + gridName + ".cells.wordWrap = " + textWrapping.SelectedIndex + ";" +
                       "\r\n    " + gridName + ".cells.aligns = " + strValuesAligns + ";" +
                       "\r\n    " + gridName + ".SetTable(document.getElementById(\"" + gridName + "_table\"));" +
                       "\r\n    " + gridName + ".isMultiselection = " + dataGridConfig.MultiSelection.ToString().ToLower() + ";" +
                       "\r\n    " + gridName + ".Refresh();" +
                       "\r\n});\r\n                ";
            }
        }

    }
}
