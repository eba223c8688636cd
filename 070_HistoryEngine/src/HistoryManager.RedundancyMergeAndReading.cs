/*
 * Merges received redundancy history files into the local history files and reads history back
 * from those files or from databases, converting stored items to Kernel.History.HistoryItem. The
 * merge and the file reader both lock a file through a named Mutex built the same way from its
 * path: separators become "_" and the name is upper-cased. Database reads go through one cached
 * DatabaseManager per connection string. GetHistoryItemFromDatabase reads either a multi-column
 * single table described by a HistoryDocument or a per-tag "hist_" table, and for the per-tag
 * table it also adds items that are not yet saved.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Data;
using System.IO;

using Kernel.DataBaseHelper;
using Kernel.Helpers;
using ProtoBuf;

using Kernel;
using Kernel.Tag;
using Kernel.History;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;
using Kernel.Messages;
using HistoryEditor;

namespace HistoryEngine
{
   
	public partial class HistoryManager
	{
        /// <summary>
        /// Each file ending in ".HF_redundancy" is merged, with its lock held, into the matching
        /// local file, which is rewritten as one timestamp-sorted list. The received file is
        /// deleted only after the rewrite succeeds. On any exception the catch logs at Debug level
        /// and leaves the file in place, so a later call retries it and the pending flag stays set.
        /// </summary>
        public void ProcessHistoryRedundancyFileMerge()
        {
            string[] files = Directory.GetFiles(Paths.HistoryPath);
            string currentHistoryFile;
            Mutex mtx = null;
            FileStream mainHistFile = null;
            for (int i = 0; i < files.Length; i++)
            {
                currentHistoryFile = files[i];
                if (!currentHistoryFile.EndsWith(".HF_redundancy"))
                    continue;

                mtx = null;
                try
                {
                    try
                    {
                        FileStream file = new FileStream(currentHistoryFile, FileMode.Open, FileAccess.Read, FileShare.Read);

                        // DeserializeItems is lazy, so ToList reads every length-prefixed item
                        // before the stream is closed.
                        List<HistoryEngItem> list = Serializer.DeserializeItems<HistoryEngItem>(file, ProtoBuf.PrefixStyle.Base128, 0).ToList();
                        file.Close();
                        file.Dispose();

                        // The local file name is everything before the last underscore, so
                        // "X.HF_redundancy" maps to "X.HF".
                        string LocalFileName = currentHistoryFile.Substring(0, currentHistoryFile.LastIndexOf("_"));

                        // With initiallyOwned true, a newly created mutex is already owned by this
                        // thread. When it already exists this thread does not own it yet, so it
                        // must WaitOne first. For example, "D:\h\A.HF" becomes the name
                        // "D:_H_A.HF".
                        mtx = new Mutex(true, LocalFileName.Replace(Path.DirectorySeparatorChar.ToString(), "_").ToUpper(), out bool isNew);
                        if (!isNew)
                        {
                            mtx.WaitOne();
                        }

                        // An empty file is created first so that FileMode.Open below cannot fail
                        // for a tag that has no local history yet.
                        if (!File.Exists(LocalFileName))
                            File.Create(LocalFileName).Dispose();

                        mainHistFile = new FileStream(LocalFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.Write);

                        // Union removes items that compare equal under HistoryEngItem's equality.
                        // OrderBy is stable, so items with equal timestamps keep their union
                        // order.
                        IEnumerable<HistoryEngItem> result = Serializer.DeserializeItems<HistoryEngItem>(mainHistFile, PrefixStyle.Base128, 0).ToList().Union(list);
                        var newlist = result.OrderBy(x => x.Timestamp).ToList();
                        // Reading left the position at the end of the file, and truncating to zero
                        // moves it back to 0. The serialized list therefore overwrites the file
                        // from the start instead of being appended.
                        mainHistFile.SetLength(0);
                        mainHistFile.Flush();

                        foreach (var item in newlist)
                        {
                            Serializer.SerializeWithLengthPrefix<HistoryEngItem>(mainHistFile, item, PrefixStyle.Base128);
                        }

                        mainHistFile.Close();
                        mainHistFile.Dispose();
                        mainHistFile = null;

                        File.Delete(currentHistoryFile);
                    }
                    catch
                    {
                        RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.History, "Redundancy - Error merging received history file");
                    }
                }
                finally
                {
                    // The finally releases the lock on the success path and the error path alike,
                    // so another thread or process waiting on the same name is not blocked.
                    if(mtx != null)
                    {
                        mtx.ReleaseMutex();
                        mtx.Dispose();
                    }
                }
            }

            // The pending-work flag is cleared only when no received file ending in
            // ".HF_redundancy" is left in the history folder.
            string fileName = Array.Find(Directory.GetFiles(Paths.HistoryPath), x => x.EndsWith(".HF_redundancy"));
            if (fileName == null || fileName.Equals(""))
                RedundancyHelper.HasHFFileToProcess = false;
        }
        /// <summary>
        /// The lookup key is upper-cased, so tag names match regardless of case. The method returns
        /// null for a null or empty name and for an unknown tag.
        /// </summary>
        public HistoryEditor.HistoryItem GetHistoryItem(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return null;
            HistoryEditor.HistoryItem hItem;
            historyItemsByTag.TryGetValue(tagName.ToUpper(), out hItem);
            return hItem;
        }

        /// <summary>
        /// Returns an empty list when the day file for the tag does not exist or cannot be read.
        /// The file name comes from BuildHistoryFileName(tagName, date).
        /// </summary>
        List<HistoryEngItem> getHistoryDataFromFile(string tagName, DateTime date)
        {
            List<HistoryEngItem> items = new List<HistoryEngItem>();

            string Folder = Paths.AppendProjectPath(HistoryFilesFolder);
            string FileName = BuildHistoryFileName(tagName, date);
            string FilePath = Folder + Path.DirectorySeparatorChar + FileName;

            if (File.Exists(FilePath))
            {
                Mutex mtx = null;
                FileStream file = null;
                try
                {
                    // The name is upper-cased here and in the merge, so both sides share one
                    // lock whatever the case of the path.
                    mtx = new Mutex(true, FilePath.Replace(Path.DirectorySeparatorChar.ToString(), "_").ToUpper(), out bool isNew);
                    if (!isNew)
                        mtx.WaitOne();

                    file = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                    items = Serializer.DeserializeItems<HistoryEngItem>(file, ProtoBuf.PrefixStyle.Base128, 0).ToList();

                    foreach (HistoryEngItem item in items)
                    {
                        // TimeFormatted is converted to local time, and ConvertItems uses it as
                        // the timestamp.
                        item.TimeFormatted = item.TimeFormatted.ToLocalTime();
                    }
                }
                catch (Exception ex)
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, RuntimeSource.History, "getHistoryDataFromFile -- ", ex);
                }
                finally
                {
                    // The stream is closed only if it was opened. After Close, CanRead is false.
                    if (file != null && file.CanRead)
                    {
                        file.Close();
                        file.Dispose();
                        file = null;
                    }
                    mtx.ReleaseMutex();
                    mtx.Dispose();
                    mtx = null;
                }
            }

            return items;
        }
        
        
        /// <summary>
        /// When interval is positive, items are thinned: an item is kept only if at least interval
        /// ms have passed since the last kept one. Example with interval 1000 and times 0, 400,
        /// 1100, 1500, 2200 ms: 0 is kept, 400 is skipped, 1100 is kept, 1500 is skipped (400 ms
        /// after 1100), and 2200 is kept. An interval of zero or less keeps every item.
        /// </summary>
        public List<Kernel.History.HistoryItem> ConvertItems(string tagName, List<HistoryEngItem> items, long interval)
        {
            List<Kernel.History.HistoryItem> result = new List<Kernel.History.HistoryItem>();
            if (items != null)
            {
                bool isFirst = true;
                DateTime previous = default(DateTime);
                foreach (HistoryEngItem item in items)
                {
                    DateTime timestamp = item.TimeFormatted;

                    if (interval > 0)
                    {
                        if (isFirst)
                        {
                            isFirst = false;
                            previous = timestamp;
                        }
                        else
                        {
                            if ((timestamp - previous).TotalMilliseconds < interval)
                                continue;
                            else
                                previous = timestamp;
                        }
                    }
                    Kernel.History.HistoryItem hItem = new Kernel.History.HistoryItem();
                    hItem.TagName = tagName;
                    hItem.Quality = item.Quality;
                    hItem.Timestamp = timestamp;
                    double value;
                    string ValueString = item.Value;

                    // The decimal separator in the stored text is swapped to match the current
                    // culture before parsing. Under "." the text "3,5" becomes "3.5" and parses as
                    // 3.5. Text that still fails to parse, such as "1,234.5" which becomes
                    // "1.234.5", is kept verbatim. Parsed values are rendered again with the
                    // current culture.
                    if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                    {
                        if(ValueString.Contains(","))
                        {
                            ValueString = ValueString.Replace(",",".") ;
                        }
                    }
                    else if(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                    {
                        if (ValueString.Contains("."))
                        {
                            ValueString = ValueString.Replace(".",",");
                        }
                    }

                    if (double.TryParse(ValueString, out value))
                        hItem.Value = value.ToString();
                    else
                        hItem.Value = item.Value;
                    result.Add(hItem);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null for a blank connection string. Otherwise the dictionary is created on first
        /// use and one manager per connection string is built and cached, so later calls reuse it.
        /// </summary>
        private DatabaseManager GetDatabaseManager(string databaseConnection)
        {
            if (string.IsNullOrWhiteSpace(databaseConnection))
                return null;
            if (databaseManagers == null){
                databaseManagers = new System.Collections.Concurrent.ConcurrentDictionary<string, DatabaseManager>();
            }

            if (!databaseManagers.TryGetValue(databaseConnection, out DatabaseManager databaseManager))
            {
                databaseManager = new DatabaseManager(databaseConnection);
                databaseManagers.TryAdd(databaseConnection, databaseManager);
            }
            return databaseManager;
        }

        /// <summary>
        /// Falls back to DateTime.Now when the tag is unknown or has no usable database connection.
        /// PI tags are answered by the external library. The tag is converted to table form only
        /// when ValidateTableName rejects it, and the table name is "hist_" + tag + "_" + the
        /// connection's suffix.
        /// </summary>
        public DateTime GetFirstHistoricDate(string tagName)
        {
            
            HistoryEditor.HistoryItem item = GetHistoryItem(tagName);
            if (item == null)
                return DateTime.Now;

            if (item.HistoryType == Generics.HistoryType.PI)
                return ZentaDex.Libs.ValleTor.getFirstHistoricDate(tagName);
            
            DatabaseManager dM = GetDatabaseManager(item.DatabaseConnection);
            if (dM == null)
                return DateTime.Now;

            string TagName = item.Tag;
            if (!DatabaseManager.ValidateTableName(TagName))
                TagName = DatabaseManager.TagNameToTableName(TagName); 
            var histTableName = "hist_" + TagName + "_" + dM.GetSuffix(item.DatabaseConnection);

            return dM.GetFirstHistoricDate(histTableName);
        }
        public List<Kernel.History.HistoryItem> GetHistoryItemFromDatabase(string tagName, List<string> allTags, string databaseConnection, DateTime start, DateTime end)
        {
            DatabaseManager databaseManager = GetDatabaseManager(databaseConnection);
            List<Kernel.History.HistoryItem> result = new List<Kernel.History.HistoryItem>();
            if (databaseManager == null)
                return result;

            HistoryDocument doc = null;
            // A tag name found in documentsByName selects the single-table path. CheckSingleTable
            // is called once to load a missing column map, and without a column map the result is
            // empty.
            if (documentsByName.TryGetValue(tagName, out doc))
            {
                if (doc == null)
                    return result;
                if (doc.SingleTableColumnsOrder == null || doc.SingleTableColumnsOrder.Count == 0)
                    CheckSingleTable(doc, false);
                if (doc.SingleTableColumnsOrder == null || doc.SingleTableColumnsOrder.Count == 0)
                    return result;
            }

            List<object[]> items = null;

            if (doc != null)
                items = databaseManager.GetHistSingleTableItems(doc.TableName, start, end);

            // This fallback runs when there is no document or the single-table query returned
            // null. _tagName keeps the original name for the item TagName and the unsaved lookup,
            // while tagName becomes the table form.
            if (items == null)
            {
                string _tagName = tagName;
                if (!DatabaseManager.ValidateTableName(tagName))
                    tagName = DatabaseManager.TagNameToTableName(tagName); 
                var histTableName = "hist_" + tagName + "_" + databaseManager.GetSuffix(databaseConnection);


                // Unsaved items are added only when the range ends less than two minutes before
                // now or later. With now 10:00, end 9:59 gives 10:01 > 10:00 and they are
                // included, while end 9:57 gives 9:59 and they are not. They come before the
                // database rows and are not thinned.
                if (end.AddMinutes(2) > DateTime.Now)
                {
                    List<HistoryEngItem> unsavedItems = GetUnsavedHistories(_tagName);
                    result.AddRange(ConvertItems(_tagName, unsavedItems, 0));
                }
                result.AddRange(databaseManager.GetHistItems(histTableName, _tagName, start, end));
                return result;
            }

            if (items.Count == 0)
                return result;


            int indexTimestamp = -1;


            if(!doc.SingleTableColumnsOrder.TryGetValue("ts", out indexTimestamp))
                return result;


            if (indexTimestamp < 0)
                return result;

            bool hasTsFormatIndex = doc.DefaultItem != null && doc.DefaultItem.TsFormatIndex != 0;
            // Minimum row width: one value column per DB item, doubled when quality is stored,
            // plus 2, plus 1 when a timestamp-format column is used. For example, 3 DB items with
            // quality and no format column need 8 columns. Only the first row is checked.
            int count = doc.Items.Where(_ => _.HistoryType == Kernel.Generics.HistoryType.DB).Count() * (doc.StoreQuality ? 2 : 1) + 2 + (hasTsFormatIndex ? 1 : 0);

            if (items[0].Length < count)
                return result;

            // With no tags requested, the document name itself is used as the only tag.
            if(allTags == null || allTags.Count == 0)
            {
                allTags = new List<string> { (tagName) };
            }

            foreach (var dnm in allTags)
            {
               
                var docItem = doc.Items.FirstOrDefault(_ => _.TagName == dnm);
                if (docItem == null)
                {
                    // A name that matches no item but ends in "]" is treated as an indexed
                    // element: the text from the last "[" on is cut off and the base item is
                    // looked up, so "Motor[2]" resolves to "Motor". Any other unmatched name is
                    // skipped.
                    if (string.IsNullOrEmpty(dnm) || !dnm.TrimEnd().EndsWith("]"))
                        continue;

                    int bracketIndex = dnm.LastIndexOf("[");
                    if (bracketIndex >= 0)
                    {
                        string baseTagName = dnm.Substring(0, bracketIndex);
                        docItem = doc.Items.FirstOrDefault(_ => _.TagName == baseTagName);
                    }

                    if (docItem == null)
                        continue;
                }

                List<Kernel.Tag.ITag> listI = TagManager.GetAllITags(docItem.TagName, null);
                if(listI == null || listI.Count == 0)
                {
                    continue;
                }
                

                foreach (var Iitem in listI)
                {
                    string iName;
                    // The output name is the part after the first '/', so "Udt/Speed" gives
                    // "Speed" and "A/B/C" gives "B". The column key always uses the full name
                    // converted by ToTableName and lower-cased.
                    if (Iitem.Name.ValueString.Contains('/'))
                    {
                        iName = Iitem.Name.ValueString.Split('/')[1];
                    }
                    else
                    {
                        iName = Iitem.Name.ValueString;
                    }

                    string UDTIname = ToTableName(Iitem.Name.ValueString).ToLower();
                    int ivalueIndex = -1;

                    // An ITag without a value column is skipped. When quality is stored, a missing
                    // quality column also skips it.
                    if(!doc.SingleTableColumnsOrder.TryGetValue(UDTIname + "_value", out ivalueIndex))
                        continue;

                    if (ivalueIndex < 0)
                        continue;

                    int iqualityIndex = -1;
                    if (doc.StoreQuality && !doc.SingleTableColumnsOrder.TryGetValue(UDTIname + "_quality", out iqualityIndex))
                        continue;

                    if (doc.StoreQuality && iqualityIndex < 0)
                        continue;

                    // Every row gives one item per ITag, so the result is grouped by tag and then
                    // by row order. A non-DateTime timestamp becomes default(DateTime). A missing
                    // or unparsable quality becomes Good, and a missing or null value becomes "".
                    foreach (object[] row in items)
                    {
                        result.Add(new Kernel.History.HistoryItem { 
                            TagName = iName, 
                            Timestamp = row[indexTimestamp] is DateTime ? (DateTime)row[indexTimestamp] : default(DateTime),
                            Quality = doc.StoreQuality && row.Length > iqualityIndex && row[iqualityIndex] != null && Int32.TryParse(row[iqualityIndex].ToString(), out int quality) ? quality : (int)Kernel.Tag.EnumQuality.Good,
                            Value = (row.Length > (ivalueIndex) && row[ivalueIndex] != null ? row[ivalueIndex].ToString() : "") 
                        });
                    }
                }
            }


            return result;
        }
        /// <summary>
        /// Unlike the other readers, the tag is always passed through TagNameToTableName, even when
        /// it is already valid. The method returns null, not an empty list, when the item has no
        /// usable connection.
        /// </summary>
        public List<Kernel.History.HistoryEngItem> GetHistoryEngItemFromDatabase(HistoryEditor.HistoryItem item, DateTime start, DateTime end)
        {
            DatabaseManager databaseManager = GetDatabaseManager(item.DatabaseConnection);
            string TagName = DatabaseManager.TagNameToTableName(item.Tag);
            if (databaseManager == null)
                return null;

            return databaseManager.GetHistoryEngItem(TagName, start, end, true, true);
        }
    }
}
