/*
 * Registers history documents for timed saving, runs one background save-loop thread, and updates
 * per-tag history settings and routes tag-change events. timerCreateByTagFrequency validates the
 * document's default item, computes its first due time, and appends the document and that time
 * together under the activeDocuments lock before starting the thread. Every lookup into
 * historyItemsByTag upper-cases the tag name first, so keys are expected in upper case.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using HistoryEditor;
using Kernel.Engine;
using Kernel.History;
using Kernel.Tag;

namespace HistoryEngine;

public partial class HistoryManager
{
    public void timerCreateByTagFrequency(HistoryDocument doc, IEngine engine)
    {
        if (doc == null)
            return;
        // Only an explicit "false" disables the document; an empty or unparsable Enable counts as
        // enabled.
        if (bool.TryParse(doc.Enable, out var isEnable) && !isEnable)
            return;
        if (doc.Items.Count == 0)
            return;
        // A lone item with no tag leaves nothing to record.
        if (doc.Items.Count == 1 && string.IsNullOrEmpty(doc.Items[0].Tag))
            return;
        if (doc.DefaultItem == null)
            return;
        if (!doc.DefaultItem.IsTimeFrequency)
            return;
        if (string.IsNullOrEmpty(doc.DefaultItem.TimeFrequency))
            return;
        if (doc.DefaultItem.TimeFrequency.StartsWith('@'))
            return;
        if (!double.TryParse(doc.DefaultItem.TimeFrequency, out var seconds))
            return;
        if (seconds <= 0)
            return;
        lock (activeDocuments)
        {
            activeDocuments.Add(doc);
            var time = DateTime.Now;
            // Rounds to the whole millisecond before adding the period: at 10:00:00.250 with 5
            // seconds, it adds 4750 ms, giving about 10:00:05.000.
            time = time.AddMilliseconds(seconds * 1000 - time.Millisecond);
            // A period shorter than the current millisecond offset lands in the past: 0.1 s at
            // .250 adds -150 ms, so one full period is added.
            if (time < DateTime.Now)
                time = time + TimeSpan.FromSeconds(seconds);
            savedTimestamps.Add(time);
            flushCounter += doc.Items.Count;
        }

        StartTimerThread(engine);
    }

    public void StartTimerThread(IEngine engine)
    {
        var holder = new EngineHolder();
        holder.Manager = this;
        holder.Engine = engine;
        // Only the first call creates the thread, so a later call's engine never reaches the
        // running loop.
        if (timerThread == null)
        {
            timerThread = new Thread(holder.RunSaveLoop);
            // The token is set before Start so the loop can read it from its first pass.
            cancellationSource = new CancellationTokenSource();
            cancellationToken = cancellationSource.Token;
            timerThread.Priority = ThreadPriority.Highest;
            timerThread.Name = "History Manager Timer";

            timerThread.Start();
        }
    }

    public void StopTagFrequencyTimer()
    {
        if (timerThread != null)
        {
            if (cancellationSource != null)
            {
                // Cancellation only signals the loop; the thread is not joined, and clearing the
                // reference lets a later StartTimerThread create a new one.
                cancellationSource.Cancel();
                cancellationSource.Dispose();
                cancellationSource = null;
                timerThread = null;
            }
        }
    }

    private void ProcessHistoryWriteQueue()
    {
        while (historyWriteQueue.TryDequeue(out var pair))
            DispatchItemSave(pair, true);
        // The retry counter drops once per drain, however many entries were dequeued.
        hfFileRetryCount--;
    }

    private void ProcessDatabaseWriteQueue()
    {
        while (databaseWriteQueue.TryDequeue(out var tuple))
        {
            var (item1, item2) = tuple;
            WriteSingleTable(item1, item2);
        }
        engineRetryCount--;
    }

    public bool IsTagMonitored(string sTag)
    {
        return historyItemsByTag.ContainsKey(sTag.ToUpper());
    }

    public void UpdateTagsDeadband(Dictionary<string, double> dic)
    {
        // Tags not already monitored are ignored.
        foreach (var pair in dic)
            if (historyItemsByTag.ContainsKey(pair.Key.ToUpper()))
                historyItemsByTag[pair.Key.ToUpper()].TagChangeDeadBand = pair.Value;
    }

    public void UpdateHistoryType(List<string> tags, bool isProperty, string connectionItem)
    {
        foreach (var tag in tags)
            if (historyItemsByTag.ContainsKey(tag.ToUpper()))
                if (isProperty)
                {
                    // The PI branch leaves any earlier DatabaseConnection in place.
                    historyItemsByTag[tag.ToUpper()].HistoryType = Kernel.Generics.HistoryType.PI;
                }
                else
                {
                    historyItemsByTag[tag.ToUpper()].HistoryType = Kernel.Generics.HistoryType.DB;
                    historyItemsByTag[tag.ToUpper()].DatabaseConnection = connectionItem;
                }
    }

    public void UpdateHistorySettings(List<string> tags, bool neverDelete, int daysToKeep)
    {
        foreach (var tag in tags)
            if (historyItemsByTag.ContainsKey(tag.ToUpper()))
                if (neverDelete)
                {
                    // With neverDelete set, the previous DaysToKeep is left as it was.
                    historyItemsByTag[tag.ToUpper()].NeverDeleteHistory = true;
                }
                else
                {
                    historyItemsByTag[tag.ToUpper()].NeverDeleteHistory = false;
                    historyItemsByTag[tag.ToUpper()].DaysToKeep = daysToKeep;
                }
    }

    public void OnTagEvent(string sTagName, HistoryEngItem item, bool tryConnect)
    {
        // The timestamp is taken before lookup so every write from this event shares one time.
        var now = DateTime.Now;
        if (!historyItemsByTag.TryGetValue(sTagName.ToUpper(), out var historyItem))
            return;
        if (!historyItem.IsOnTagChanged)
            return;
        var runtimeTagFromTagName = TagManager.GetRuntimeTagFromTagName(sTagName);
        // A tag with an empty TagName skips this branch and, unless it is a vector, is written to
        // disk directly.
        if (runtimeTagFromTagName is ITag tag && !string.IsNullOrWhiteSpace(historyItem.TagName))
            QueueItemWrite(tag, historyItem, now, true, tryConnect);
        else if (runtimeTagFromTagName is AbstractVector vector)
            QueueVectorWrites(vector, historyItem, now, true, tryConnect);
        else
            WriteHistoryItemOnDisk(historyItem, item, sTagName.ToUpper());
    }
}
