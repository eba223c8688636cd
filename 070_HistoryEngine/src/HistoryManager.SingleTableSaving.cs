/*
 * Keeps a database table in step with a HistoryDocument's tags, one row per save, and writes rows
 * into it. Each tag gets a "_value" column, plus a "_quality" column while the document stores
 * quality. CheckSingleTable connects, creates the table when absent, adds and drops columns to
 * match the tags in the shared documentTags map, and caches the final column positions on the
 * document. SaveSingleTable builds a row with BuildDatabaseColumns and passes it to
 * WriteSingleTable, which saves it under a non-blocking lock on the document. UnloadSingleTable
 * removes the document from documentTags and documentsByName and clears the cached column order.
 */
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using HistoryEditor;
using Kernel;
using Kernel.Collections;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.History;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using HistoryItem = HistoryEditor.HistoryItem;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        /// <summary>
        /// A null document is ignored.
        /// </summary>
        public void UnloadSingleTable(HistoryDocument doc)
        {
            if(doc == null)
            {
                return;
            }

            if (this.documentTags != null)
            {
                // The tag entry is found by TableName, not by reference, so another document
                // instance with the same table name is removed in its place; only the first match
                // goes.
                HistoryDocument singleDoc = this.documentTags.Keys.FirstOrDefault(x => x.TableName == doc.TableName);

                if (singleDoc != null && this.documentTags.ContainsKey(singleDoc))
                {
                    this.documentTags.TryRemove(singleDoc, out List<ITag> mTags);
                }
            }

            // Matching entries are copied with ToList first, so the map is not changed while it is
            // being enumerated; every key pointing at this document is removed.
            var tableToRemove = this.documentsByName.Where(x => x.Value == doc).ToList();
            foreach (var tableKeyValue in tableToRemove)
            {
                if (this.documentsByName.ContainsKey(tableKeyValue.Key))
                {
                    this.documentsByName.TryRemove(tableKeyValue.Key, out HistoryDocument mDoc);
                }
            }

            // Clearing the cached order means CheckSingleTable must run again before the column
            // positions are used.
            doc.SingleTableColumnsOrder = null;
        }

        /// <summary>
        /// Returns false early when there is no default item, no connection string, no registered
        /// tags or no database manager, when the connection fails within TryConnect(10), or when
        /// table creation fails; otherwise returns whether every column change succeeded.
        /// </summary>
        public bool CheckSingleTable(HistoryDocument doc, bool checkIsEnabled)
        {
            if(doc == null)
            {
                return false;
            }

            HistoryItem defItem = doc.DefaultItem;
            if (defItem == null) return false;
            if (String.IsNullOrEmpty(defItem.DatabaseConnection)) return false;

            //GetTags
            if (!this.documentTags.TryGetValue(doc, out List<ITag> tags)) return false;

            DatabaseManager dbm = GetDatabaseManager(defItem.DatabaseConnection);

            if (dbm == null) return false;

            // With checkIsEnabled set, a save trigger that evaluates false stops the check before
            // any connection attempt.
            if (checkIsEnabled && !doc.EvaluateSaveTrigger())
            {
                return false;
            }

            if (!dbm.TryConnect(10))
            {
                return false;
            }

            if (!dbm.CheckTableExists(doc.TableName))
            {
                List<DataBaseItems> columnsToCreate = BuildDatabaseColumns(doc);
                if (columnsToCreate != null)
                {
                    if (!dbm.CreateTable(doc.TableName, columnsToCreate))
                    {
                        return false;
                    }

                    string exceptionMsg = string.Format(StringTable.History_SingleTable_CreateTable, doc.Name, doc.TableName);

                    RuntimeLogger.Log((MessageSeverity)Convert.ToInt32(LogSeverity.Debug), (RuntimeSource)Convert.ToInt32(SourceExceptionOrigin.HistoryManager), exceptionMsg);
                }
            }

            // Starts true and is AND-ed with each schema change, so one failed change yields false
            // while the remaining changes still run.
            bool result = true;

            var dictionaryColumns = dbm.GetColumnsName(doc.TableName);
            // A case-insensitive copy lets "TSFORMATTED" or "Pump1_Value" as reported by the
            // database match the lowercase names built below.
            var caseInsesitiveDictionaryColumns = new Dictionary<string, string>(dictionaryColumns, StringComparer.InvariantCultureIgnoreCase);

            // The tsformatted column is added only for a nonzero TsFormatTypeIndex and is never
            // dropped here.
            if (doc.DefaultItem != null && doc.DefaultItem.TsFormatTypeIndex != 0 && !caseInsesitiveDictionaryColumns.ContainsKey("tsformatted"))
            {
                // Oracle and ODBC MySQL get VARCHAR(1000), SQL Server gets VARCHAR(MAX), and any
                // other provider gets plain VARCHAR.
                string typeValue = "VARCHAR";

                if (dbm.IsOracle || dbm.IsOdbcMySql())
                {
                    typeValue += "(1000)";
                }
                else if (dbm.IsSqlClient)
                {
                    typeValue += "(MAX)";
                }

                // A CreateColumn return of -1 counts as success.
                result &= dbm.CreateColumn(doc.TableName, "tsformatted", typeValue) == (-1);
            }

            List<string> listNames = new List<string>();
            foreach (ITag tag in tags)
            {
                // For a tag mapped by ToTableName to "Pump1", the columns checked are
                // "pump1_value" and "pump1_quality".
                string cName = ToTableName(tag.Name.ValueString);

                if (!caseInsesitiveDictionaryColumns.ContainsKey(cName.ToLower() + "_value"))
                {
                    string columnType = "VARCHAR";
                    if (dbm.IsOracle || dbm.IsOdbcMySql())
                    {
                        columnType += "(1000)";
                    }
                    else if (dbm.IsSqlClient)
                    {
                        columnType += "(MAX)";
                    }

                    result &= dbm.CreateColumn(doc.TableName, cName.ToLower() + "_value", columnType) == -1;
                }

                // Quality columns follow StoreQuality: added while it is on, dropped once it is
                // off.
                if (doc.StoreQuality)
                {
                    if (!caseInsesitiveDictionaryColumns.ContainsKey(cName.ToLower() + "_quality"))
                    {
                        result &= dbm.CreateColumn(doc.TableName, cName.ToLower() + "_quality", "INTEGER") == -1;
                    }
                }
                else if (caseInsesitiveDictionaryColumns.ContainsKey(cName.ToLower() + "_quality"))
                {
                    // Here a DeleteColumn return of -1 counts as failure, the opposite reading
                    // from CreateColumn.
                    result &= !(dbm.DeleteColumn(doc.TableName, cName.ToLower() + "_quality") == -1);
                }

                listNames.Add(cName);
            }

            // Uses the column list read before this method's additions, which only adds columns
            // for current tags, so those need no check.
            var dataColumns = caseInsesitiveDictionaryColumns.Keys
                .Where(x => x.EndsWith("_value", StringComparison.InvariantCultureIgnoreCase) || x.EndsWith("_quality", StringComparison.InvariantCultureIgnoreCase))
                .ToList();

            foreach (string columnName in dataColumns)
            {
                // Cuts at the last underscore, so "pump_1_value" gives "pump_1"; columns whose
                // base name is not a current tag, such as those of a removed tag, are dropped.
                string valueName = columnName.Substring(0, columnName.LastIndexOf("_"));
                if (listNames.FirstOrDefault(x => string.Equals(x, valueName, StringComparison.InvariantCultureIgnoreCase)) == null)
                {
                    result &= !(dbm.DeleteColumn(doc.TableName, columnName) == -1);
                }
            }

            var columnsOrder = new Dictionary<string, int>(StringComparer.InvariantCultureIgnoreCase);
            // Positions are read after all schema changes so the cache matches the final table;
            // names differing only in case keep the first position.
            var oldColumnsInOrder = dbm.GetColumnsNameOrderByPostion(doc.TableName);
            foreach (var cItem in oldColumnsInOrder)
            {
                if (!columnsOrder.ContainsKey(cItem.Key))
                {
                    columnsOrder.Add(cItem.Key, cItem.Value);
                }
            }

            doc.SingleTableColumnsOrder = columnsOrder;
            return result;
        }

        /// <summary>
        /// Null data or a missing default item writes nothing.
        /// </summary>
        private void WriteSingleTable(HistoryDocument doc, List<DataBaseItems> data)
        {
            if(data == null || doc.DefaultItem == null)
            {
                return;
            }

            HistoryItem defItem = doc.DefaultItem;
            Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
            stopWatch.Start();

            // TryEnter does not wait: if a write for this document still holds the lock, this row
            // is skipped and logged, not queued.
            if (System.Threading.Monitor.TryEnter(doc))
            {
                DatabaseManager dbm = GetDatabaseManager(defItem.DatabaseConnection);
                if(dbm is null)
                {
                    // The lock must be released by hand here because the finally block has not
                    // been entered yet.
                    Monitor.Exit(doc);
                    return;
                }

                try
                {
                // SaveItem takes a list of rows, so the single row is wrapped in a one-item list.
                List<List<DataBaseItems>> dataToSave = new List<List<DataBaseItems>>() { data };
                bool saved = dbm.SaveItem(doc.TableName, dataToSave, "", "", true, false);

                if (saved)
                {
                    RuntimeLogger.Log((MessageSeverity)Convert.ToInt32(LogSeverity.Debug), (RuntimeSource)Convert.ToInt32(SourceExceptionOrigin.HistoryManager), string.Format(StringTable.HistoryManager_DebugHistorySave_Database, doc.Name));
                }
                else
                {
                    // Falls back to the generic connection error text when the manager reports
                    // none.
                    RuntimeLogger.Log((MessageSeverity)Convert.ToInt32(LogSeverity.Error), (RuntimeSource)Convert.ToInt32(SourceExceptionOrigin.HistoryManager), string.Format(StringTable.HistoryManager_DebugHistorySave_Database_Error, doc.Name, string.IsNullOrEmpty(dbm.ConnectionError) ? StringTable.Database_Connection_Error : dbm.ConnectionError));
                }

                }
                finally
                {
                    Monitor.Exit(doc);
                }

                // The time covers the manager lookup and the save, read after the lock is
                // released.
                string concludedMessage = string.Format("The single table write of the document '{0}' was concluded in {1}ms", doc.Name, stopWatch.ElapsedMilliseconds);
                Kernel.Helpers.RuntimeLogger.Log((ConfigSuite.ProjectSettings.LogLevel.MessageSeverity)Convert.ToInt32(ConfigSuite.ProjectSettings.LogLevel.LogSeverity.Debug), (Kernel.Messages.RuntimeSource)Convert.ToInt32(Kernel.Messages.SourceExceptionOrigin.TimeConversion), concludedMessage);
            }
            else
            {
                string exceptionMessage = string.Format("The single table write of the document '{0}' was skipped because its last write did not finished yet", doc.Name);
                Kernel.Helpers.RuntimeLogger.Log((ConfigSuite.ProjectSettings.LogLevel.MessageSeverity)Convert.ToInt32(ConfigSuite.ProjectSettings.LogLevel.LogSeverity.Debug), (Kernel.Messages.RuntimeSource)Convert.ToInt32(Kernel.Messages.SourceExceptionOrigin.TimeConversion), exceptionMessage);

            }
        }

        /// <summary>
        /// A null document or default item is ignored; the row is rebuilt by BuildDatabaseColumns
        /// on every call.
        /// </summary>
        private void SaveSingleTable(HistoryDocument doc)
        {
            if (doc is null)
            {
                return;
            }
            if (doc.DefaultItem is null)
            {
                return;
            }
            this.WriteSingleTable(doc, BuildDatabaseColumns(doc));
        }
    }
}
