/*
 * Writes buffered history samples to disk on a background worker, and indexes which runtime tags
 * belong to which history document. The write handler regroups incoming samples by the file name
 * built from each bucket key and timestamp. It then resolves the tag named by the part of that key
 * before the last underscore, and passes each sample, together with any per-tag history item, to
 * the disk writer. LoadSingleTable resolves a document's items to runtime tags, caches that list
 * per document, and maps each short tag name to the first document that registers it.
 */
#region

using Kernel.History;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfigSuite.Internationalization;
using Editors;
using HistoryEditor;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;

#endregion

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        #region Methods

        private void OnWriteHistoryDoWork(object _, DoWorkEventArgs eventArgs)
        {
            // Interlocked keeps the shared save counter consistent when several worker runs
            // overlap.
            System.Threading.Interlocked.Increment(ref activeSaveCount);

            var argumentHistoryItems = eventArgs.Argument as Dictionary<string, List<Kernel.History.HistoryItem>>;

            //group the items that are in the same path,file and time bucket
            Dictionary<string, List<Kernel.History.HistoryItem>> bucketPathFileGroupDictionary = new Dictionary<string, List<Kernel.History.HistoryItem>>();
            foreach (KeyValuePair<string, List<Kernel.History.HistoryItem>> bucket in argumentHistoryItems)
            {
                foreach (Kernel.History.HistoryItem item in bucket.Value)
                {
                    // Samples from one bucket can split across several file keys when their
                    // timestamps differ. Samples from different buckets merge when they produce
                    // the same key.
                    string key = BuildHistoryFileName(bucket.Key, item.Timestamp);
                    // The first sample for a key creates its list, so each list keeps the samples
                    // in input order.
                    if (!bucketPathFileGroupDictionary.ContainsKey(key))
                        bucketPathFileGroupDictionary.Add(key, new List<Kernel.History.HistoryItem>());
                    bucketPathFileGroupDictionary[key].Add(item);
                }
            }

            foreach (KeyValuePair<string, List<Kernel.History.HistoryItem>> bucket in bucketPathFileGroupDictionary)
            {
                // Only the last underscore is cut, so a key such as "Pump_A_5" gives the tag name
                // "Pump_A".
                string fileName = bucket.Key.Substring(0, bucket.Key.LastIndexOf('_'));
                // A group whose name does not resolve to an ITag is skipped without being logged.
                ITag tag = TagManager.GetRuntimeTagFromTagName(fileName) as ITag;

                if (tag != null)
                {
                    // A failure on one sample abandons the rest of that file's group and is logged;
                    // other groups still get written.
                    try {
                        foreach (Kernel.History.HistoryItem item in bucket.Value)
                        {
                            HistoryEngItem newItem = new HistoryEngItem(tag);
                            // The sample's DateTime is stored as ticks.
                            newItem.Timestamp = item.Timestamp.Ticks;
                            newItem.Value = item.Value;
                            newItem.Quality = item.Quality;

                            HistoryEditor.HistoryItem oldItem = null;
                            // The per-tag lookup uses the upper-cased name; when nothing matches,
                            // oldItem stays null and is passed as null.
                            historyItemsByTag.TryGetValue($"{fileName.ToUpper()}", out oldItem);

                            WriteHistoryItemOnDisk(oldItem, newItem, fileName);
                        }
                    }
                    catch (Exception ex)
                    {
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                            RuntimeSource.History,
                            $"{fileName}: {ex.Message}");
                    }
                }
            }
        }


        public void LoadSingleTable(HistoryDocument doc)
        {
            if (doc == null)
                return;

            // The map is created on first use.
            if (documentTags == null)
                documentTags = new ConcurrentDictionary<HistoryDocument, List<ITag>>();

            List<ITag> tempList;

            // A document already cached skips the tag resolution, but its names are still
            // registered below.
            if (!documentTags.TryGetValue(doc, out tempList))
            {
                tempList = new List<ITag>();
                foreach (HistoryEditor.HistoryItem item in doc.Items)
                {
                    // An item with neither Tag nor TagName is skipped silently; one with only a
                    // TagName is logged as invalid.
                    if (string.IsNullOrEmpty(item.Tag))
                    {
                        if (string.IsNullOrEmpty(item.TagName))
                            continue;
                        string message = string.Format(StringTable.HistoryManager_InvalidTag, item.TagName, doc.Name);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                            RuntimeSource.History,
                            message);
                        continue;
                    }

                    ITypeString tag = TagManager.GetRuntimeTagFromTagName(item.Tag);

                    // A name that resolves to a dummy tag is treated as unresolved and logged.
                    if (TagManager.IsDummyTag(tag))
                    {
                        string message = string.Format(StringTable.HistoryManager_InvalidTag, item.Tag, doc.Name);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error,
                            RuntimeSource.History,
                            message);
                        continue;
                    }

                    List<ITag> tagList;
                    ITag t = tag as ITag;
                    if (t != null)
                        tagList = new List<ITag> {t};
                    else
                    {
                        AbstractVector av = tag as AbstractVector;
                        if (av != null)
                        {
                            // A vector contributes only its members that are ITag.
                            tagList = av.GetTags().Where(x => x is ITag).Select(y=>(ITag)y).ToList();
                        }
                        else
                        {
                            // A result that is neither a tag nor a vector is skipped without a log
                            // entry.
                            continue;
                        }
                    }
                    tempList.AddRange(tagList);
                }

                // If another caller cached this document first, TryAdd keeps that entry, and this
                // call still uses its own list below.
                documentTags.TryAdd(doc, tempList);
            }

            if (documentsByName == null)
                documentsByName = new ConcurrentDictionary<string, HistoryDocument>();

            foreach (var item in tempList)
            {
                string tagName;
                // For a name with slashes, the segment after the first slash is used, so
                // "Area/Pump/X" gives "Pump".
                if (!item.Name.ValueString.Contains('/'))
                    tagName = item.Name.ValueString;
                else
                    tagName = item.Name.ValueString.Split('/')[1];

                // The first document to register a name keeps it, and later documents with the
                // same name are ignored.
                if (documentsByName.ContainsKey(tagName))
                    continue;
                documentsByName.TryAdd(tagName, doc);
            }
        }

        #endregion
    }
}
