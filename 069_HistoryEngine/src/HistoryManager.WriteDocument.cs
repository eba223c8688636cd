/*
 * Turns a history document into write work for the history engine, doing nothing while the engine
 * is paused. Single-table documents become database rows queued on DocumentItemQueue, followed by
 * a deferred refresh task. Other documents are expanded tag by tag, and element by element for
 * vector tags, into timestamped HistoryEngItem entries keyed by file path on TimedItemQueue,
 * followed by a deferred cleanup task. BuildHistoryEntry maps one tag to its file path and returns
 * a null value when nothing should be written. WriteHistoryEntry and WriteVectorEntries reuse it
 * to save directly through TrySaveHistoryItem instead of queueing.
 */
using HistoryEditor;
using Kernel;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.History;
using Kernel.Tag;
using ConfigSuite.ProjectSettings;
using System.Collections.Concurrent;
using Kernel.Messages;
using Editors;
using ConfigSuite.Internationalization;
using Kernel.Engine;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace HistoryEngine;
public partial class HistoryManager
{
    #region public functions

    public void WriteDocument(HistoryDocument historyDocument, IEngine engine)
    {
        if (engine.EnginePauseState == EnginePauseState.Paused)
            return;

        if (historyDocument.IsSingleTable)
        {
            // The database manager is kept across calls and replaced only when the document's
            // default item uses a different connection; if none can be obtained, the write is
            // abandoned.
            if (DataBaseManager == null || DataBaseManager.DatabaseConnection != historyDocument.DefaultItem.DatabaseConnection)
            {
                DataBaseManager = GetOrCreateDatabaseManager(historyDocument.DefaultItem.DatabaseConnection);

                if (DataBaseManager == null)
                    return;
            }

            List<DataBaseItems> dataBaseItems = BuildSingleTableItems(historyDocument);

            if (dataBaseItems == null || dataBaseItems.Count == 0)
                return;

            // When 1024 documents are already waiting, this one is dropped with a warning rather
            // than blocking, but a refresh is still scheduled below so the backlog can drain.
            if (DocumentItemQueue.Count >= 1024)
            {
                string exceptionMessage = string.Format(StringTable.HistoryManager_ValueSkipped_SystemOverload, historyDocument.Name);
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.HistoryManager, exceptionMessage);
            }
            else
            {
                DocumentItemQueue.Enqueue(new(historyDocument, dataBaseItems));
            }

            // RetryCount limits how many deferred refresh tasks this method starts to 16.
            if (RetryCount >= 16)
                return;

            RetryCount++;
            Task.Run(RunDeferredRefresh);
            return;
        }

        // One timestamp is taken for the whole document, so every entry it produces gets the same
        // time in its file name.
        DateTime now = DateTime.Now;

        foreach (HistoryItem item in historyDocument.Items)
        {
            // At 65536 queued entries the loop stops, skipping this item and all remaining items
            // of the document after a single warning.
            if (TimedItemQueue.Count >= 65536)
            {
                string exceptionMessage = string.Format(StringTable.HistoryManager_ValueSkipped_SystemOverload, historyDocument.Name);
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.HistoryManager, exceptionMessage);
                break;
            }

            string tagName = item.TagName;
            TagEnumerator tagEnumerator = new GeneralTagEnumerator("@" + tagName, null);

            // The name is parsed with an "@" prefix, and the runtime tag is looked up only if the
            // first parsed element reports no error.
            if (tagEnumerator.MoveNext() && tagEnumerator.Current.ErrorCode.Key == EnumTagStringErrors.None)
            {
                ITypeString runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName);

                if (runtimeTag is ITag tag && !string.IsNullOrWhiteSpace(tagName))
                {
                    var kv = BuildHistoryEntry(tag, item, now, false);
                    if (kv.Value != null)
                        TimedItemQueue.Enqueue(kv);
                }
                else if (runtimeTag is AbstractVector vector)
                {
                    // Each vector element that is an ITag gets its own entry, named by its atomic
                    // name because isAtomic is true.
                    foreach (AbstractTypeString vectorItem in vector.GetTags())
                    {
                        if (vectorItem is not ITag vectorTag)
                            continue;

                        var vectorKv = BuildHistoryEntry(vectorTag, item, now, false, true);
                        if (vectorKv.Value != null)
                            TimedItemQueue.Enqueue(vectorKv);
                    }
                }
                else if (runtimeTag != null)
                {
                    // A runtime tag of another kind is logged as an error, while a failed lookup
                    // returning null is skipped silently.
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.HistoryManager, StringTable.HistoryManager_DataType_Not_Allowed);
                }
            }

            // The enumerator is disposed for every item, including items whose name failed to
            // parse.
            tagEnumerator.Dispose();
        }

        // SequenceNumber limits how many deferred cleanup tasks this method starts to 16.
        if (SequenceNumber < 16)
        {
            SequenceNumber++;
            Task.Run(RunDeferredCleanup);
        }

        if (RedundancyHelper.HasHFFileToProcess)
            ProcessHistoryRedundancyFileMerge();
    }

    #endregion

    #region private functions

    private KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> BuildHistoryEntry(ITag tag, HistoryItem item, DateTime now, bool checkDeadBand, bool isAtomic = false)
    {
        if (ProjectSettingsHandler.IsAppRedundant)
        {
            // On a redundant application in Backup1, Master or SingleStation status, a null value
            // is returned, so every caller writes nothing.
            if (RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Backup1 || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.Master
                || RedundancyHelper.ServerStatus == RedundancyHelper.StatusOfServer.SingleStation)
            {
                return new KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(item, null);
            }
        }

        Dictionary<string, List<HistoryEngItem>> keyValueDict = new();
        List<HistoryEngItem>? histList = new();

        HistoryEngItem hist = new(tag);
        // The dead band is checked only when requested; WriteDocument always passes false.
        if (checkDeadBand && hist.WriteItemDeadBand(item) == false)
        {
            return new KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>(item, null);
        }
        hist.Timestamp = now.Ticks;

        histList.Add(hist);

        string tagName = isAtomic ? tag.AtomicName : item.TagName;

        // For a vector element whose full name contains "/", the part after the last "/" becomes
        // the name, e.g. "Group/Level[2]" gives "Level[2]".
        if (tag.AtomicName.Contains('[') && TagManager.GetRuntimeTagFromTagName(item.TagName) is AbstractVector && tag.Name.ValueString.Contains('/'))
            tagName = tag.Name.ValueString.Split("/").Last();

        string fileName = BuildDiscrepancyFileName(tagName.ToUpper(), new DateTime(hist.Timestamp));

        // The result holds exactly one path with a one-item list.
        string histPath = Paths.AppendProjectPath(HistoryFilesFolder) + Path.DirectorySeparatorChar + fileName;

        keyValueDict.Add(histPath, histList);

        return new(item, keyValueDict);
    }

    private void WriteHistoryEntry(ITag tag, HistoryItem item, DateTime now, bool checkDeadBand, bool createItem = true)
    {
        KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>> kv = BuildHistoryEntry(tag, item, now, checkDeadBand);
        if (kv.Value == null)
            return;

        // Unlike WriteDocument, this saves at once instead of queueing.
        TrySaveHistoryItem(kv, createItem);
    }

    private void WriteVectorEntries(AbstractVector vect, HistoryItem item, DateTime now, bool checkDeadBand, bool createItem = true)
    {
        foreach (var tag in vect.GetTags())
        {
            switch (tag)
            {
                case ITag historyItem:
                    var kv = BuildHistoryEntry(historyItem, item, now, checkDeadBand, true);
                    if (kv.Value == null) 
                        break;

                    TrySaveHistoryItem(kv, createItem);
                    break;
                default:
                    continue;
            }
        }
        return;

    }

    #endregion
}
