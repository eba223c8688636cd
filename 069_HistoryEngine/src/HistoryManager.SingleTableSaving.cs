/*
 * Keeps a database table per history document in step with that document's tags and appends the
 * tags' current values to it. CheckSingleTable connects and creates the table if it is missing,
 * using the layout from BuildSingleTableItems. It then adds the missing value, quality and
 * formatted-timestamp columns, drops columns that match no tag, and caches the column positions on
 * the document. SaveSingleTable builds one set of column values and hands it to SingleTableSave,
 * which locks on the document object so that writes to the same document never overlap.
 * DocumentTags supplies each document's tags, and DocumentsByName backs the name lookups at the
 * end.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using HistoryEditor;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        /// <summary>
        /// Returns false as soon as a prerequisite fails: no document, default item, connection
        /// string or registered tags, a false save trigger when checkIsEnabled is set, or no
        /// connection within TryConnect(10). Past that point, the result is the AND of every column
        /// create or delete outcome, so a single failed schema change makes it false while the
        /// others still run.
        /// </summary>
        public bool CheckSingleTable(HistoryDocument doc, bool checkIsEnabled)
        {
            HistoryItem documentItem;
            List<ITag> current;
            List<String> columns;
            Dictionary<string, int> columnOrder;
            List<DataBaseItems> columnsTable;
            String exceptionMessage, colType, columnName, colTypeData;
            bool result;

            if (doc == null || doc.DefaultItem == null)
            {
                return false;
            }
            documentItem = doc.DefaultItem;
            if (string.IsNullOrEmpty(documentItem.DatabaseConnection))
            {
                return false;
            }

            if (DocumentTags.TryGetValue(doc, out current) == false)
            {
                return false;
            }
            // The shared DataBaseManager field is replaced only when the connection string
            // differs, so documents on the same connection reuse one manager.
            if (DataBaseManager == null || DataBaseManager.DatabaseConnection != documentItem.DatabaseConnection)
            {
                DataBaseManager = GetOrCreateDatabaseManager(documentItem.DatabaseConnection);
            }
            if (checkIsEnabled == true)
            {
                if (!doc.EvaluateSaveTrigger())
                {
                    return false;
                }
            }
            if (!DataBaseManager.TryConnect(10))
            {
                return false;
            }
            // The new table's schema comes from BuildSingleTableItems, so its columns match the
            // current tags. If that returns null, no table is created and the column checks below
            // still run.
            if (DataBaseManager.CheckTableExists(doc.TableName) == false)
            {
                columnsTable = BuildSingleTableItems(doc);
                if (columnsTable != null)
                {
                    if (DataBaseManager.CreateTable(doc.TableName, columnsTable) == false)
                    {
                        return false;
                    }
                    else
                    {
                        exceptionMessage = string.Format(StringTable.History_SingleTable_CreateTable, doc.Name, doc.TableName);
                        RuntimeLogger.Log(MessageSeverity.INFORMATION, RuntimeSource.HISTORY_ENGINE, exceptionMessage);
                    }
                }
            }

            result = true;
            // A case-insensitive lookup lets "Motor_Value" in the database match the lowercased
            // "motor_value" built below.
            Dictionary<String, String> colData = new Dictionary<string, string>(DataBaseManager.GetColumnsName(doc.TableName), StringComparer.InvariantCultureIgnoreCase);

            columns = new List<String>();

            // The formatted-timestamp column is needed only when a timestamp format type is
            // selected, which is any TsFormatTypeIndex other than zero.
            if (doc.DefaultItem != null && doc.DefaultItem.TsFormatTypeIndex != 0)
            {
                if (colData.ContainsKey("tsformatted") == false)
                {
                    if (DataBaseManager.IsOdbcMySql() == true)
                    {
                        colType = "VARCHAR(1000)";
                    }
                    else if (DataBaseManager.IsOracle == true)
                    {
                        colType = "VARCHAR(1000)";
                    }
                    else if (DataBaseManager.IsSqlClient == true)
                    {
                        colType = "VARCHAR(MAX)";
                    }
                    else
                    {
                        colType = "VARCHAR";
                    }

                    result &= DataBaseManager.CreateColumn(doc.TableName, "tsformatted", colType) == -1;
                }
            }

            foreach (ITag tag in current)
            {
                columnName = GetTableNameFromTag(tag.Name.ValueString);
                colTypeData = "VARCHAR";

                // Value columns are sized per provider: 1000 characters for Oracle and ODBC MySQL,
                // MAX for SqlClient, and plain VARCHAR otherwise.
                if (DataBaseManager.IsOracle == true || DataBaseManager.IsOdbcMySql() == true)
                {
                    colTypeData += "(1000)";
                }
                else if (DataBaseManager.IsSqlClient == true)
                {
                    colTypeData += "(MAX)";
                }

                // Column names are lowercased before the check. For example, a tag whose column
                // name is "Pump2" checks and creates "pump2_value".
                if (colData.ContainsKey(columnName.ToLower() + "_value") == false)
                {
                    result &= DataBaseManager.CreateColumn(doc.TableName, columnName.ToLower() + "_value", colTypeData) == -1;
                }
                if (doc.StoreQuality)
                {
                    if (colData.ContainsKey(columnName.ToLower() + "_quality") == false)
                    {
                        result &= DataBaseManager.CreateColumn(doc.TableName, columnName.ToLower() + "_quality", "INTEGER") == -1;
                    }
                }

                // The bare tag column name is recorded here so that the cleanup loop below can
                // tell which columns still belong to a tag.
                columns.Add(columnName);
                // Turning StoreQuality off removes any quality columns left from an earlier
                // configuration.
                if (doc.StoreQuality == false)
                {
                    if (colData.ContainsKey(columnName.ToLower() + "_quality"))
                    {
                        result &= DataBaseManager.DeleteColumn(doc.TableName, columnName.ToLower() + "_quality") != -1;
                    }
                }
            }

            // Every column except ts and tsformatted is a candidate for removal, and it is kept
            // only if its prefix matches a current tag.
            var toDelete = colData.Keys.Where(c => c.ToLower() != "ts" && c.ToLower() != "tsformatted");
            List<String> columnsToPreserve = toDelete.ToList();

            foreach (var colToDelete in columnsToPreserve)
            {
                var col = colToDelete;
                // The prefix is whatever comes before the last underscore, so "Line_1_Value"
                // becomes "Line_1". A name with no underscore is compared whole.
                if (col.LastIndexOf("_") != -1)        // Manage cases in which columnsToPreserve contains columns like "Tag_Value"  or "Tag_Quality"
                {
                    col = col.Substring(0, col.LastIndexOf("_"));
                }

                // The comparison ignores case. For example, "PUMP2_QUALITY" is kept while "pump2"
                // is still among the tag columns.
                if (columns.FirstOrDefault(c => c.Equals(col, StringComparison.InvariantCultureIgnoreCase)) == null)  // Column to delete
                {
                    result &= DataBaseManager.DeleteColumn(doc.TableName, colToDelete) != -1;  // delete column
                }
            }

            // Only the first position seen for each name is kept, without regard to case. The map
            // is stored on the document for later single-table work.
            var columnsNameOrderBy = DataBaseManager.GetColumnsNameOrderByPostion(doc.TableName).ToList();
            columnOrder = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
            foreach (var item in columnsNameOrderBy)
                if (!columnOrder.ContainsKey(item.Key))
                    columnOrder.Add(item.Key, item.Value);
            doc.SingleTableColumnsOrder = columnOrder;

            return result;
        }

        /// <summary>
        /// Builds the row from the tags' current values at call time, then writes it. A document
        /// without a default item is ignored.
        /// </summary>
        private void SaveSingleTable(HistoryDocument doc)
        {
            if (doc == null || doc.DefaultItem == null)
            {
                return;
            }

            SingleTableSave(doc, BuildSingleTableItems(doc));
        }

        private void SingleTableSave(HistoryDocument doc, List<DataBaseItems> columns)
        {
            // The stopwatch covers the lock attempt and the database write. The timing message is
            // logged only when a write was attempted, not when the call is skipped.
            var wt = Stopwatch.StartNew();

            if (columns == null || doc.DefaultItem == null)
            {
                return;
            }

            HistoryItem historyItem = doc.DefaultItem;

            // TryEnter without a timeout never waits. If a write for this document is still
            // running, this save is dropped and logged rather than queued.
            if (!Monitor.TryEnter(doc))
            {
                string skipMsg = $"The single table write of the document '{doc.Name}' was skipped because its last write did not finished yet";
                RuntimeLogger.Log(MessageSeverity.INFORMATION, RuntimeSource.HISTORY_MANAGER, skipMsg);

                return;
            }

            try
            {
            // The write uses a manager looked up for this document's connection. The error message
            // below reads ConnectionError from the shared DataBaseManager field.
            DatabaseManager dbSaveManager = GetOrCreateDatabaseManager(historyItem.DatabaseConnection);
            var columnsList = new List<List<DataBaseItems>>
                {
                    columns
                };

            // SaveItem takes a list of rows, so the single row is wrapped in an outer list.
            if (dbSaveManager.SaveItem(doc.TableName, columnsList, "", "", true, false))
            {
                RuntimeLogger.Log(MessageSeverity.INFORMATION, RuntimeSource.HISTORY_ENGINE, string.Format(StringTable.HistoryManager_DebugHistorySave_Database, doc.Name));
            }
            else
            {
                RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.HISTORY_ENGINE, string.Format(StringTable.HistoryManager_DebugHistorySave_Database_Error, doc.Name, string.IsNullOrEmpty(DataBaseManager.ConnectionError) ? StringTable.Database_Connection_Error : DataBaseManager.ConnectionError));
            }

            }
            finally
            {
                // The lock is released on every path, including an exception from SaveItem.
                Monitor.Exit(doc);
            }

            var historyManagerSbstbSaveMsg =
                $"The single table write of the document '{doc.Name}' was concluded in {wt.ElapsedMilliseconds}ms";

            RuntimeLogger.Log(MessageSeverity.INFORMATION, RuntimeSource.HISTORY_MANAGER, historyManagerSbstbSaveMsg);
        }

        /// <summary>
        /// Produces the full column set for one row: ts, optionally tsFormatted, then a value
        /// column and an optional quality column per tag. It also serves as the schema template
        /// when CheckSingleTable creates the table.
        /// </summary>
        private List<DataBaseItems> BuildSingleTableItems(HistoryDocument doc)
        {
            var historyItem = doc.DefaultItem;
            if (historyItem == null)
            {
                return null;
            }

            List<DataBaseItems> columns = new List<DataBaseItems>();
            DateTime now = DateTime.Now;
            // ts holds UTC ticks stored as DECIMAL, taken from the same "now" as the formatted
            // value so that the two always agree.
            var DBtsCol = new DataBaseItems("ts", now.ToUniversalTime().Ticks, "DECIMAL", System.Data.DbType.Decimal, false, false);
            columns.Add(DBtsCol);

            if (historyItem.TsFormatTypeIndex != 0)
            {

                // The format string is chosen by TsFormatIndex, while TsFormatTypeIndex only
                // decides whether it is applied to UTC (value 1) or to local time (any other
                // non-zero value).
                var tsFormatted = TimestampFormats[historyItem.TsFormatIndex];
                DateTime dateTime = historyItem.TsFormatTypeIndex == 1 ? new DateTime(now.ToUniversalTime().Ticks) : new DateTime(now.Ticks);
                var formattedDate = dateTime.ToString(tsFormatted, CultureInfo.InvariantCulture);

                var DBtsFormattedCol = new DataBaseItems("tsFormatted", formattedDate, "VARCHAR", System.Data.DbType.String, false, false);
                columns.Add(DBtsFormattedCol);
            }

            List<ITag> current;

            // A document with no registered tags still yields a row holding only the timestamp
            // columns.
            if (DocumentTags.TryGetValue(doc, out current) == false)
            {
                return columns;
            }

            foreach (var tag in current)
            {
                var colName = GetTableNameFromTag(tag.Name.ValueString);
                // Boolean tags are stored as "1" or "0", and every other tag as its string value.
                var val = tag is ITagBool ? (tag.Value.ValueBool ? 1 : 0).ToString() : tag.Value.ValueString;

                var DBValCol = new DataBaseItems(colName + "_Value", val, "VARCHAR", System.Data.DbType.String, false, false);
                columns.Add(DBValCol);

                if (doc.StoreQuality)
                {
                    // Quality is stored as an INTEGER and added only when StoreQuality is set,
                    // matching the columns that CheckSingleTable creates or removes.
                    var qualityVal = tag.Quality.ValueInt;

                    var DBqualityCol = new DataBaseItems(colName + "_Quality", qualityVal, "INTEGER", System.Data.DbType.Int32, false, false);
                    columns.Add(DBqualityCol);
                }
            }

            return columns;
        }

        /// <summary>
        /// Looks up a document by name and returns null for an empty name or an unknown one.
        /// </summary>
        public HistoryDocument GetSingleTableDocument(String tagName)
        {
            HistoryDocument doc;

            if (string.IsNullOrEmpty(tagName))
            {
                return null;
            }

            if (DocumentsByName.TryGetValue(tagName, out doc) == true)
            {
                return doc;
            }
            return null;
        }

        /// <summary>
        /// Returns false for an empty name or while DocumentsByName is null; otherwise it reports
        /// whether a document with that name exists.
        /// </summary>
        public bool IsSingleTable(String tagName)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return false;
            }
            if (DocumentsByName == null)
            {
                return false;
            }
            return DocumentsByName.ContainsKey(tagName);
        }
    }
}
