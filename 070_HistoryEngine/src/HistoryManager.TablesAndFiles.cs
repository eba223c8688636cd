/*
 * Builds the column values for one history row and works out where a history document keeps its
 * data: one table for single-table documents or documents without a connection, otherwise one
 * table per tag with the database manager's suffix, or one .HF file per tag. CheckOneTablePerTag
 * connects to the document's database, creates missing tables and adds a tsFormatted column where
 * a formatted timestamp is configured. BuildDatabaseColumns reads the tags held for the document
 * in documentTags. GetAllTagsNames supplies the names behind both table and file naming.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using HistoryEditor;
using Kernel;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.History;
using HistoryItem = HistoryEditor.HistoryItem;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;
using Editors;
using Kernel.DataBaseHelper;
using static Kernel.Helpers.Paths;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        /// <summary>
        /// Returns null when the document has no default item; otherwise ts always comes first,
        /// holding UTC ticks as a decimal.
        /// </summary>
        private List<DataBaseItems> BuildDatabaseColumns(HistoryDocument c)
        {
            var item = c.DefaultItem;
            if (item == null)
                return null;

            List<DataBaseItems> tags = new List<DataBaseItems>();
            var now = DateTime.Now;

            var ts = new DataBaseItems("ts", now.ToUniversalTime().Ticks, "DECIMAL", DbType.Decimal, false, false);
            tags.Add(ts);

            if (item.TsFormatTypeIndex != 0)
            {
                string dateFormat = formatStrings[item.TsFormatIndex];
                // Format type 1 formats UTC time and any other nonzero type formats local time;
                // both are rebuilt from ticks, so the DateTime kind is Unspecified.
                DateTime val = item.TsFormatTypeIndex == 1
                    ? new DateTime(now.ToUniversalTime().Ticks)
                    : new DateTime(now.Ticks);
                string timestamp = val.ToString(dateFormat, CultureInfo.InvariantCulture);
                DataBaseItems ts1 = new DataBaseItems("tsFormatted", timestamp, "VARCHAR", DbType.String, false, false);
                tags.Add(ts1);
            }

            // A document with no entry in documentTags yields only the timestamp columns.
            if (documentTags.TryGetValue(c, out var tagitems))
            {
                foreach (var tagitem in tagitems)
                {
                    // Boolean tags are stored as "1" or "0" and all other tags as their string
                    // value, so every value column is VARCHAR.
                    string tag = tagitem is ITagBool ? (tagitem.Value.ValueBool ? 1 : 0).ToString() : tagitem.Value.ValueString;
                    // The column prefix comes from ToTableName, so "Area/Pump" gives columns named
                    // from "Pump", such as the converted name plus "_Value".
                    var vl = ToTableName(tagitem.Name.ValueString);
                    DataBaseItems valueIDB = new DataBaseItems(vl + "_Value", tag, "VARCHAR", DbType.String, false, false);
                    tags.Add(valueIDB);

                    if (c.StoreQuality)
                    {
                        int qlt = tagitem.Quality.ValueInt;
                        DataBaseItems qlIDB = new DataBaseItems(vl + "_Quality", qlt, "INTEGER", DbType.Int32, false, false);
                        tags.Add(qlIDB);
                    }
                }
            }

            return tags;
        }

        #region Public Methods
        /// <summary>
        /// Returns null for an empty name or one not found in documentsByName.
        /// </summary>
        public HistoryDocument GetSingleTableDocument(string tagName)
        {
            return !string.IsNullOrEmpty(tagName) && documentsByName.TryGetValue(tagName, out var c)
                ? c
                : null;
        }

        public bool IsSingleTable(string tagName)
        {
            return !string.IsNullOrEmpty(tagName) && documentsByName != null && documentsByName.ContainsKey(tagName);
        }

        /// <summary>
        /// Keeps only the segment after the first '/', so "A/B/C" gives "B", then converts it with
        /// TagNameToTableName; the argument must be a string or the cast throws.
        /// </summary>
        private static string ToTableName(object c)
        {
            if (((string)c).Contains('/'))
            {
                c = ((string)c).Split('/')[1];
            }

            return DatabaseManager.TagNameToTableName((string)c);
        }

        /// <summary>
        /// Returns false at once for a null document, a missing default item or connection, no
        /// manager, or a failed TryConnect(10); otherwise true only if every table exists or was
        /// created and each needed tsFormatted column was added.
        /// </summary>
        public bool CheckOneTablePerTag(HistoryDocument doc)
        {
            if (doc == null)
                return false;

            bool created = true;
            HistoryItem item = null;
            DatabaseManager manager = null;
            List<DataBaseItems> dbitems;

            item = doc.DefaultItem;
            if (item == null || item.DatabaseConnection == null)
                return false;

            manager = GetDatabaseManager(item.DatabaseConnection);
            if (manager == null)
                return false;

            if (!manager.TryConnect(10))
                return false;

            dbitems = manager.GetDefaultDataBaseItems(doc.DefaultItem.TsFormatTypeIndex != 0);

            foreach (string tableName in GetDatabaseTables(doc))
            {
                // Create the table when it does not exist yet
                bool tableReady = manager.CheckTableExists(tableName) || manager.CreateTable(tableName, dbitems);

                // A table that already exists may lack tsFormatted, so its column names are
                // compared case-insensitively before adding it.
                if (tableReady && doc.DefaultItem.TsFormatTypeIndex != 0)
                {
                    var columns = new Dictionary<string, string>(manager.GetColumnsName(tableName), StringComparer.InvariantCultureIgnoreCase);
                    if (!columns.ContainsKey("tsFormatted"))
                    {
                        string colType = "VARCHAR";
                        // Oracle and ODBC MySQL get VARCHAR(1000), SQL Server gets VARCHAR(MAX),
                        // and any other provider a bare VARCHAR.
                        if (manager.IsOracle || manager.IsOdbcMySql())
                            colType += "(1000)";
                        else if (manager.IsSqlClient)
                            colType += "(MAX)";

                        // A CreateColumn result of -1 is counted as success.
                        created &= manager.CreateColumn(tableName, "tsformatted", colType) == -1;
                    }
                }

                // One failed table makes the result false, but the loop still checks the remaining
                // tables.
                created &= tableReady;
            }

            return created;
        }

        /// <summary>
        /// Get the names of the real tags referenced by the document items.
        /// </summary>
        /// <param name="historyDocument"> history document.</param>
        public List<string> GetAllTagsNames(HistoryDocument historyDocument)
        {
            // Skips blank names, unresolved tags and dummy tags. A vector expands to one converted
            // name per ITag element, while a plain tag keeps the item's name unconverted;
            // duplicates are kept.
            var tagsName = new List<string>();

            foreach (var item in historyDocument.Items)
            {
                if (string.IsNullOrWhiteSpace(item.Tag))
                    continue;

                var tag = TagManager.GetRuntimeTagFromTagName(item.Tag);

                if (tag == null || TagManager.IsDummyTag(tag))
                    continue;

                if(tag is AbstractVector vec)
                {
                    foreach(var t in vec.GetTags())
                    {
                        if (t is ITag tItem)
                            tagsName.Add(ToTableName(tItem.AtomicName));
                    }
                }
                else if(tag is ITag)
                {
                    tagsName.Add(item.Tag);
                }
            }

            return tagsName;
        }

        /// <summary>
        /// Get the table names used by the document: its own table for single table documents, one table per tag otherwise.
        /// </summary>
        /// <param name="historyDocument"> history document.</param>
        public List<string> GetDatabaseTables(HistoryDocument historyDocument)
        {
            if (historyDocument.DefaultItem.DatabaseConnection == null || historyDocument.IsSingleTable)
                return new List<string>() { historyDocument.TableName };
            
            DatabaseManager manager = TryGetDocumentDatabaseManager(historyDocument);
            // With no manager the suffix is null, and concatenating null leaves each name
            // unchanged.
            var suffix = manager?.GetSuffix();

            return GetAllTagsNames(historyDocument).Select(x => x + suffix).ToList();
        }

        public DatabaseManager TryGetDocumentDatabaseManager(HistoryDocument historyDocument)
        {
            return GetDatabaseManager(historyDocument.DefaultItem.DatabaseConnection);
        }

        public List<string> GetProprietaryFiles(HistoryDocument historyDocument)
        {
            // Each tag name is uppercased and given the .HF extension inside the project's history
            // files folder.
            return GetAllTagsNames(historyDocument).Select(fm => Path.Combine(Paths.AppendProjectPath(HistoryFilesFolder), fm.ToUpper() + ".HF")).ToList();
        }
        #endregion Public Methods

        private void Reinitialize()
        {
            // Reinitialize does nothing beyond processing the database write queue.
            ProcessDatabaseWriteQueue();
        }

        private void Cleanup()
        {
            ProcessHistoryWriteQueue();
        }
    }
}
