/*
 * Loads rows for a data grid from one of three sources chosen by dgType: a delimited file when
 * dgType is 3, history values between two dates when dgType is 2, and otherwise a SQL query run
 * through DatabaseManager on connectionItem. Before use, tag references in the filter, dates, sort
 * clause and query are resolved through TagManager. Each path returns a list of rows, each row a
 * list of cell values, or an empty list when there is nothing to read. After a file read,
 * UpdateTagError writes the reader's error text back to a named tag.
 */
using System.Text.RegularExpressions;
using Editors.PropertyObjects;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Tag;
using ServiceCommonTypes.Tags;

namespace WebAppServerApi.Helpers
{
    public class DataGridHelper
    {
        public static List<List<object>> GetValues(string connectionItem, string query, string filter, int maxColumns, int dgType,
            int offset, string startDate, string endDate, string dateTimeFields, string csvPath, string csvSeparator, string tagError, string orderBy, string columnsInfo, string headers, string isRelativePath)
        {
            // This branch is tested before connectionItem, so a file read runs even when no
            // connection is given.
            if (dgType == 3)
            {
                string tagErrorPath = "";
                List<string[]> columnProperties = new List<string[]>();
                // Entries are pipe-separated, and only the first two comma parts of each column
                // entry are kept, so "Name,string|Age,int" gives ["Name","string"] and
                // ["Age","int"]; an entry with fewer than two parts throws when indexed.
                string[] headersColumn = headers.Replace("\"", "").Split("|", StringSplitOptions.RemoveEmptyEntries);
                string[] columns = columnsInfo.Split("|", StringSplitOptions.RemoveEmptyEntries);
                if (filter != null)
                {
                    filter = TagManager.UpdateTagsFromDataGridFilter(filter, false, true);
                }
                foreach (var column in columns)
                {
                    string[] columnValues = column.Split(",", StringSplitOptions.RemoveEmptyEntries);
                    columnProperties.Add(new[] { columnValues[0], columnValues[1] });
                }
                // bool.Parse accepts only true/false text and throws on anything else; the project
                // path is joined by plain concatenation, with no separator added.
                if (bool.Parse(isRelativePath))
                {
                    csvPath = Paths.ProjectPath + csvPath;
                }
                // The reader fills tagErrorPath by ref, and it is always written to the error tag,
                // so an empty result clears any earlier error text.
                List<List<object>> t = FileHelper.GetCsvValues(csvPath, csvSeparator, false, ref tagErrorPath, filter, columnProperties, headersColumn, false);
                UpdateTagError(tagError, tagErrorPath);
                return t;
            }

            // For the history and query paths, an empty connectionItem yields an empty result.
            if (string.IsNullOrEmpty(connectionItem))
            {
                return new List<List<object>>();
            }

            if (dgType == 2)
            {
                // Both bounds default to now and keep that value when an '@' name is not a
                // TagDateTime tag; other text is read as ticks if it is all digits, otherwise by
                // DateTime.Parse.
                DateTime start = DateTime.Now;
                DateTime end = DateTime.Now;
                if (startDate.StartsWith('@'))
                {
                    if (TagManager.GetITag(startDate) is TagDateTime tag)
                    {
                        start = tag.Value.ValueDateTime;
                    }
                }
                else
                {
                    start = long.TryParse(startDate, out var tickStart) ? new DateTime(tickStart) : DateTime.Parse(startDate);
                }

                if (endDate.StartsWith('@'))
                {
                    if (TagManager.GetITag(endDate) is TagDateTime tag)
                    {
                        end = tag.Value.ValueDateTime;
                    }
                }
                else
                {
                    end = long.TryParse(endDate, out var tickEnd) ? new DateTime(tickEnd) : DateTime.Parse(endDate);
                }

                // Here connectionItem carries column definitions rather than a connection, parsed
                // by GetDataGridColumns.
                return PropDataGridConfig.GetHistoryValues(start, end, offset, GetDataGridColumns(connectionItem));
            }

            if (!string.IsNullOrEmpty(query))
            {
                // The filter is added only when the upper-cased query has no " WHERE "; the query
                // is cut at its last ';', so "SELECT * FROM T;" with "A=1" becomes "SELECT * FROM
                // T WHERE A=1".
                if (!string.IsNullOrEmpty(filter) && !query.ToUpper().Contains(" WHERE "))
                {
                    filter = TagManager.UpdateTagsFromDataGridFilter(filter, false, true);
                    if (query.TrimEnd().EndsWith(";"))
                    {
                        query = query.Substring(0, query.LastIndexOf(";"));
                    }
                    query += " WHERE " + filter;
                }

                if (!string.IsNullOrEmpty(orderBy))
                {
                    // A value containing @ or # is treated as a tag name and replaced by the tag's
                    // string value; any "ORDER BY" text is then stripped regardless of case, so
                    // "order by Name" and "Name" both append " ORDER BY Name".
                    if (orderBy.Contains("@") || orderBy.Contains("#"))
                    {
                        orderBy = ((TagProperty)((AbstractTag)TagManager.GetRuntimeTagFromTagName(orderBy)).Value).ValueString;
                    }
                    if (!string.IsNullOrEmpty(orderBy))
                    {
                        if (query.TrimEnd().EndsWith(";"))
                        {
                            query = query.Substring(0, query.LastIndexOf(";"));
                        }
                        query += " ORDER BY " + Regex.Replace(orderBy, "ORDER BY", "", RegexOptions.IgnoreCase).Trim();
                    }
                }

                if (!string.IsNullOrEmpty(query))
                {
                    // Tags are resolved across the whole query only after the WHERE and ORDER BY
                    // clauses are added.
                    query = TagManager.UpdateTagsFromDataGridFilter(query, false, false);
                }

                DatabaseManager db = new DatabaseManager(connectionItem);
                if (db != null)
                {
                    return db.ReadTable(query, maxColumns, true, dateTimeFields);
                }
            }
            return new List<List<object>>();
        }

        /// <summary>
        /// The input is split on ';' into "field|flag" pairs, so "Id|true;Name|false" makes two
        /// columns with Id as primary key; a flag that does not parse becomes false, and a part
        /// without '|' throws.
        /// </summary>
        private static List<DataGridColumn> GetDataGridColumns(object dataGridValue)
        {
            List<DataGridColumn> dataGridValues = new List<DataGridColumn>();

            List<string> columnsInfo = ((string)dataGridValue).Split(';').ToList();

            foreach (string column in columnsInfo)
            {
                List<string> splitedValues = column.Split("|").ToList();
                string sourceField = splitedValues[0];
                string isPrimaryKey = splitedValues[1];
                bool.TryParse(isPrimaryKey, out var resultBool);
                DataGridColumn dataGridColumn = new DataGridColumn("", "", sourceField, 0, resultBool, false, 0, "", 1, 0);
                dataGridValues.Add(dataGridColumn);
            }
            return dataGridValues;
        }

        /// <summary>
        /// Does nothing for an empty tag name and strips a leading '@'. While the viewer runs, the
        /// property is looked up with index 0 and assigned below; otherwise the runtime tag's value
        /// is set directly when the tag is found.
        /// </summary>
        public static void UpdateTagError(string tagError, string error)
        {
            if(!string.IsNullOrEmpty(tagError))
            {
                string tagErrorName = tagError;
                if(tagError.StartsWith('@'))
                {
                    tagErrorName = tagError.Substring(1);
                }
                TagKey key = new TagKey(tagErrorName, 0);
                ITagProperty property = null;
                if (ViewerTagManager.IsRunning)
                {
                    property = ViewerTagManager.GetTagProperty(key, true);
                }
                else
                {
                    ITag tagTest = TagManager.GetRuntimeTagFromTagName(tagErrorName) as ITag;
                    if(tagTest != null)
                    {
                        tagTest.Value.Value = error;
                    }
                }

                if(property != null)
                {
                    property.Value = error;
                }
            }
        }
    }
}
