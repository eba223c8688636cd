/*
 * Takes a history document and hands it either to the database write queue, for single-table
 * documents, or to the history-file write queue, with one entry per scalar tag or per vector
 * element. BuildHistoryEntry builds each file entry: a map from one full file path to a list
 * holding a single timestamped item. A paused engine returns before anything is queued. The
 * database branch returns early, so the file loop, the Cleanup task and the redundancy merge run
 * only for file-based documents. QueueItemWrite and QueueVectorWrites build entries the same way
 * but pass them to DispatchItemSave and may apply the dead band.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using HistoryEditor;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.History;
using HistoryItem = HistoryEditor.HistoryItem;
using Kernel.Messages;
using Kernel.Tag;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        public void WriteDocument(HistoryDocument historyDocument, IEngine engine)
        {
            string message;
            DateTime timestamp;

            #region Engine state

            // When paused, nothing is queued, no background task is started and no redundancy
            // merge is attempted.
            if (engine.EnginePauseState == EnginePauseState.Paused)
                return;

            #endregion

            #region Database table

            // Single-table documents always leave at the return below, so they never reach the
            // history-file loop or the merge.
            if (historyDocument.IsSingleTable)
            {
                if (GetDatabaseManager(historyDocument.DefaultItem.DatabaseConnection) == null)
                    return;

                List<DataBaseItems> columns = BuildDatabaseColumns(historyDocument);

                if (columns == null)
                    return;

                if (columns.Count == 0)
                    return;

                // Pending database writes are capped at 1024 documents; past that the document is
                // dropped with a warning instead of blocking the caller.
                if (databaseWriteQueue.Count < 1024)
                {
                    databaseWriteQueue.Enqueue(new ValueTuple<HistoryDocument, List<DataBaseItems>>(historyDocument, columns));
                }
                else
                {
                    message = string.Format(StringTable.HistoryManager_ValueSkipped_SystemOverload, historyDocument.Name);

                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, message);
                }

                // Each call increments the counter and starts Reinitialize on the thread pool
                // without awaiting it; once the counter reaches 16, no further task is started
                // from here.
                if (engineRetryCount < 16)
                {
                    engineRetryCount++;

                    Task.Run(Reinitialize);
                }

                return;
            }

            #endregion

            #region History files

            // One timestamp is taken before the loop, so every entry from this document carries
            // the same time and lands in files chosen by that time.
            timestamp = DateTime.Now;

            foreach (HistoryItem item in historyDocument.Items)
            {
                // At 65536 queued entries, the break drops this item and every later item of the
                // document, but the Cleanup and merge steps after the loop still run.
                if (historyWriteQueue.Count >= 65536)
                {
                    message = string.Format(StringTable.HistoryManager_ValueSkipped_SystemOverload, historyDocument.Name);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.History, message);
                    break;
                }

                string tagName = item.TagName;

                // Only the first parse result of "@" plus the tag name is checked; the runtime tag
                // is looked up only when that result reports NoError.
                TagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + tagName);

                if (tagEnumerator.MoveNext())
                {
                    KeyValuePair<EnumTagStringErrors, string> error = tagEnumerator.Current.ErrorCode;

                    if (error.Key == EnumTagStringErrors.NoError)
                    {
                        ITypeString runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName);

                        if (runtimeTag == null)
                            continue;

                        // A tag that implements ITag gives one entry named after the document
                        // item; a vector gives one entry per element, named by atomic name; any
                        // other type is logged as an error and skipped.
                        ITag tag = runtimeTag as ITag;

                        if (tag != null && !string.IsNullOrWhiteSpace(tagName))
                        {
                            KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> entry;

                            entry = BuildHistoryEntry(tag, item, timestamp, false, false);

                            if (entry.Value != null)
                                historyWriteQueue.Enqueue(entry);
                        }
                        else if (runtimeTag is AbstractVector vector)
                        {
                            #region Vector elements

                            KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> elementEntry;

                            foreach (AbstractTypeString element in vector.GetTags())
                            {
                                ITag elementTag = element as ITag;

                                if (elementTag == null)
                                    continue;

                                elementEntry = BuildHistoryEntry(elementTag, item, timestamp, false, true);

                                if (elementEntry.Value == null)
                                    continue;

                                historyWriteQueue.Enqueue(elementEntry);
                            }

                            #endregion
                        }
                        else
                        {
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.History, StringTable.HistoryManager_DataType_Not_Allowed);
                        }
                    }
                }

                tagEnumerator.Dispose();
            }

            // Works like the engine retry counter above, but starts Cleanup for the history files.
            if (hfFileRetryCount < 16)
            {
                hfFileRetryCount++;

                Task.Run(Cleanup);
            }

            #endregion

            #region Redundancy merge

            // The merge runs synchronously on the calling thread after the entries are queued.
            if (RedundancyHelper.HasHFFileToProcess)
                ProcessHistoryRedundancyFileMerge();

            #endregion
        }

        private KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> BuildHistoryEntry(ITag tag, HistoryItem item,
            DateTime timestamp, bool checkDeadBand, bool useAtomicName = false)
        {
            // On a redundant application whose server is not available or on standby, the item
            // comes back with a null map, and every caller treats that as "write nothing".
            if (ProjectSettingsHandler.IsAppRedundant && (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.NotAvailable
                || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.StandBy || RedundancyHelper.ServerStatus ==
                RedundancyHelper.StatusOfServer.NotAvailable))
            {
                #region Redundancy state

                return new KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(item, null);

                #endregion
            }

            #region Entry

            var files = new Dictionary<string, List<HistoryEngItem>>();

            var engItems = new List<HistoryEngItem>();

            var engItem = new HistoryEngItem(tag);

            // WriteDocument always passes false here, so it queues every value; the two dispatch
            // helpers forward their own flag, and a failed dead-band check yields the null map.
            if (checkDeadBand)
            {
                if (!engItem.WriteItemDeadBand(item))
                    return new KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(item, null);
            }

            // The file name below is rebuilt from these ticks, so the stored time and the chosen
            // file always agree.
            engItem.Timestamp = timestamp.Ticks;

            engItems.Add(engItem);

            var fileTagName = useAtomicName ? tag.AtomicName : item.TagName;

            #region Vector element name

            // A vector element whose full name contains '/' is named by its last path segment,
            // e.g. "Line1/Temp[3]" becomes "Temp[3]".
            if (tag.AtomicName.Contains('[') && TagManager.GetRuntimeTagFromTagName(item.TagName) is AbstractVector &&
                tag.Name.ValueString.Contains('/'))
            {
                fileTagName = tag.Name.ValueString.Split("/").Last();
            }

            #endregion

            // Upper-casing makes the file name independent of the tag name's case.
            var fileName = BuildHistoryFileName(fileTagName.ToUpper(), new DateTime(engItem.Timestamp));
            var filePath = $"{Paths.AppendProjectPath(HistoryFilesFolder)}{Path.DirectorySeparatorChar}{fileName}";

            files.Add(filePath, engItems);

            return new KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(item, files);

            #endregion
        }

        /// <summary>
        /// Builds a scalar entry like WriteDocument does, but dispatches it at once instead of
        /// queuing it; entries filtered out by redundancy or dead band are dropped silently.
        /// </summary>
        private void QueueItemWrite(ITag tag, HistoryItem item, DateTime timestamp,
            bool checkDeadBand, bool rotate = true)
        {
            KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> entry;

            entry = BuildHistoryEntry(tag, item, timestamp, checkDeadBand, false);

            if (entry.Value == null)
                return;

            DispatchItemSave(entry, rotate);
        }

        /// <summary>
        /// Each element that implements ITag becomes its own entry with its atomic name; elements
        /// that fail the cast or return a null map are skipped without stopping the rest.
        /// </summary>
        private void QueueVectorWrites(AbstractVector vector, HistoryItem item, DateTime timestamp,
            bool checkDeadBand, bool rotate = true)
        {
            KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> entry;

            foreach (AbstractTypeString element in vector.GetTags())
            {
                ITag elementTag = element as ITag;

                if (elementTag == null)
                    continue;

                entry = BuildHistoryEntry(elementTag, item, timestamp, checkDeadBand, true);

                if (entry.Value == null)
                    continue;

                DispatchItemSave(entry, rotate);
            }
        }
    }
}
