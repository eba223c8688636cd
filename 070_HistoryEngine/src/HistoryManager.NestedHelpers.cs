/*
 * Runs the periodic save of history documents and provides small predicate and helper objects for
 * the manager. EngineHolder.RunSaveLoop ticks about every 100 ms. Under a lock on the active
 * document list, it builds one DocumentProcessor stamped with the current time and calls
 * ProcessDocumentAt for each index. The calls run in parallel once flushCounter exceeds 2000.
 * ProcessDocumentAt pairs each document with the savedTimestamps entry at the same index, writes
 * due documents and moves that timestamp forward by the document's frequency in seconds. The other
 * classes hold one captured value for tag, document and key comparisons and for connecting a
 * database.
 */
using ConfigSuite.Internationalization;
using HistoryEditor;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ConfigSuite.ProjectSettings.LogLevel;

namespace HistoryEngine
{
    /// <summary>
    /// Manages the periodic saving of history documents.
    /// </summary>
    public partial class HistoryManager
    {
        private sealed partial class EngineHolder
        {
            internal HistoryManager Manager;
            internal Kernel.Engine.IEngine Engine;

            internal void RunSaveLoop()
            {
                // Schedule anchor, advanced in fixed 100 ms steps instead of being reset each
                // pass, so the ticks keep a steady cadence.
                System.DateTime now = System.DateTime.Now;
                while (true)
                {
                    // The list reference is read once, so the same object that was entered is also
                    // exited.
                    List<HistoryDocument> list = activeDocuments;
                    bool lockTaken = false;
                    try
                    {
                        Monitor.Enter(list, ref lockTaken);
                        DocumentProcessor processor = new DocumentProcessor();
                        processor.Owner = this;
                        // Every document in this pass is checked against this single instant.
                        processor.CutoffTime = System.DateTime.Now;
                        Action<int> process = processor.ProcessDocumentAt;
                        if (flushCounter > 2000)
                        {
                            System.Threading.Tasks.Parallel.For(0, activeDocuments.Count, process);
                        }
                        else
                        {
                            for (int i = 0; i < activeDocuments.Count; i++)
                            {
                                process(i);
                            }
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            Monitor.Exit(list);
                        }
                    }
                    now += System.TimeSpan.FromMilliseconds(100.0);
                    System.DateTime current = System.DateTime.Now;
                    // Example: the anchor was T and becomes T+100; if the pass finished at T+30,
                    // the wait is 70 ms.
                    int waitMilliseconds = (int)(now - current).TotalMilliseconds;
                    // Cancellation is checked even when no wait is needed, so an overrunning loop
                    // still stops.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                    if (waitMilliseconds > 0)
                    {
                        // WaitOne returns true when cancellation is signalled during the wait,
                        // which ends the loop, and false on timeout.
                        if (cancellationToken.WaitHandle.WaitOne(waitMilliseconds))
                        {
                            return;
                        }
                        continue;
                    }
                    // On overrun, missed ticks are dropped. Example: with the anchor at T+100 and
                    // the time now T+250, the anchor steps to T+300 and then back to T+200, so the
                    // next pass starts at once and plans for T+300.
                    while (now < current)
                    {
                        now += System.TimeSpan.FromMilliseconds(100.0);
                    }
                    now -= System.TimeSpan.FromMilliseconds(100.0);
                }
            }
        }

        private sealed class DocumentProcessor
        {
            public System.DateTime CutoffTime;
            public EngineHolder Owner;

            internal void ProcessDocumentAt(int i)
            {
                HistoryDocument historyDocument = activeDocuments[i];
                // A document with no default item or a non-integer TimeFrequency is never saved
                // and its timestamp stays unchanged.
                if (historyDocument.DefaultItem == null || !int.TryParse(historyDocument.DefaultItem.TimeFrequency, out var result))
                {
                    return;
                }
                System.DateTime dateTime = savedTimestamps[i];
                // The stored timestamp is the next due time; a later one means the document is not
                // due yet.
                if (CutoffTime < dateTime)
                {
                    return;
                }
                // If the trigger declines, the timestamp is kept, so the document is checked again
                // on the next tick.
                if (!historyDocument.EvaluateSaveTrigger())
                {
                    return;
                }
                Owner.Manager.WriteDocument(historyDocument, Owner.Engine);
                dateTime += System.TimeSpan.FromSeconds(result);
                bool skipped = false;
                // Example: due at 10:00, frequency 60, cutoff 10:03:30. The time becomes 10:01,
                // then 10:02, 10:03 and 10:04, the skip is logged, and 10:04 is stored. A
                // frequency of zero or less bypasses this loop.
                while (result > 0 && dateTime < CutoffTime)
                {
                    dateTime += System.TimeSpan.FromSeconds(result);
                    skipped = true;
                }
                if (skipped)
                {
                    string message = string.Format(ConfigSuite.Internationalization.StringTable.HistoryManager_OverloadSkip, historyDocument.Name);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.System, message);
                }
                savedTimestamps[i] = dateTime;
            }
        }

        private sealed class TagMatcher
        {
            public string ExpectedTag;

            internal bool MatchesTag(HistoryItem item)
            {
                // Items without a tag name never match; names are compared ordinally, ignoring
                // case.
                if (string.IsNullOrEmpty(item.TagName))
                {
                    return false;
                }
                return string.Equals(item.TagName, ExpectedTag, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class TagNameMatcher
        {
            public string Tag;

            internal bool MatchesTagName(HistoryItem item)
            {
                // Same rule as TagMatcher: empty names never match, and case is ignored.
                if (string.IsNullOrEmpty(item.TagName))
                {
                    return false;
                }
                return string.Equals(item.TagName, Tag, StringComparison.OrdinalIgnoreCase);
            }
        }

        private sealed class DatabaseConnector
        {
            public string ConnectionName;
            public HistoryManager Manager;
            public int ConnectTimeout;

            internal void TryConnectDatabase()
            {
                // No connection attempt is made without a name or when the manager has no database
                // for it.
                if (string.IsNullOrEmpty(ConnectionName))
                {
                    return;
                }
                DatabaseManager databaseManager = Manager.GetDatabaseManager(ConnectionName);
                if (databaseManager == null)
                {
                    return;
                }
                databaseManager.TryConnect(ConnectTimeout);
            }
        }

        private sealed class DocumentPairMatcher
        {
            public HistoryDocument SourceDocument;
            public HistoryDocument TargetDocument;

            internal bool IsSameDocument(HistoryDocument keyDoc)
            {
                // Documents count as the same when their FullName strings are equal.
                return keyDoc.FullName == SourceDocument.FullName;
            }

            internal bool ValueIsTargetDocument(KeyValuePair<string, HistoryDocument> i)
            {
                return i.Value == TargetDocument;
            }
        }

        private sealed class CaseInsensitiveTagComparer
        {
            public string Tag;

            internal bool IsMatch(string tag)
            {
                return tag.ToLower() == Tag.ToLower();
            }
        }

        private sealed class HistoryKeyBuilder
        {
            public string Suffix;

            internal string BuildHistoryKey(string tagName)
            {
                // Keys take the form hist_, then the ToTableName result, an underscore and Suffix.
                return "hist_" + ToTableName(tagName) + "_" + Suffix;
            }
        }
    }
}
