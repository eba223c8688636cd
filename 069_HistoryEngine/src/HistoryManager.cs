using HistoryEditor;
using Kernel.DataBaseHelper;
using Kernel.Engine;
using Kernel.History;
using Kernel.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;

namespace HistoryEngine
{
  public partial class HistoryManager {
    private Dictionary<string, HistoryEditor.HistoryItem> ItemsByName;
    private ConcurrentDictionary<HistoryDocument, List<ITag>> DocumentTags;
    private ConcurrentDictionary<string, HistoryDocument> DocumentsByName;
    private Dictionary<string, DatabaseManager> databaseManagers;
    public Dictionary<string, HistoryEditor.HistoryItem> m_timedHistoryItems;
    private List<HistoryDocument> OpenDocuments;

    public const string HistoryFilesFolder = "History";
    private string HistoryFolder;
    private Dictionary<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>> PendingItemRecords;
    private Dictionary<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>> ProcessedItemRecords;
    private Mutex m_historyEngineGlobalLock;
    private static List<HistoryDocument> SavedDocuments;
    private static List<DateTime> SavedTimestamps;
    private static Thread timerThread;
    private static CancellationToken cancellationToken;
    private static CancellationTokenSource cancellationSource;

    static int SequenceNumber = 0;
    static int RetryCount = 0;
    static ConcurrentQueue<KeyValuePair<HistoryEditor.HistoryItem, Dictionary<string, List<HistoryEngItem>>>> TimedItemQueue;
    static ConcurrentQueue<(HistoryDocument, List<DataBaseItems>)> DocumentItemQueue;
    static int ActiveWorkers = 0;

    private DatabaseManager DataBaseManager;
    private Dictionary<string, Dictionary<string, List<HistoryEngItem>>> NestedRecordsByName;
    private System.Threading.Timer saveTimer;
    private int pendingWorkers;
    private bool isWorkerBusy;
    private readonly string[] TimestampFormats;
    public bool _isUndoRedo;
    BackgroundWorker writeWorker;
    private int pendingWriteCount;
    static HistoryManager Instance;

    /// <summary>
    /// Get the part of the file name before its last underscore.
    /// </summary>
    /// <param name="path">the file path.</param>
    private string NormalizePath(string path)
    {
      // Forward slashes are turned into the platform separator first, so paths written with either
      // separator find the same file name start.
      path = path.Replace("/", Path.DirectorySeparatorChar.ToString());
      int start = path.LastIndexOf(Path.DirectorySeparatorChar) + 1;
      // Two worked cases: "C:/h/Plant_Line1_2023.dat" gives "Plant_Line1"; a name with no
      // underscore gives a length of -1, so Substring throws ArgumentOutOfRangeException.
      int length = path.Substring(start).LastIndexOf("_");
      return path.Substring(start, length);
    }

    /// <summary>
    /// Add a history item in the dictionary.
    /// The key is the tag's name.
    /// </summary>
    /// <param name="sTagName">the key.</param>
    /// <param name="item">the Value.</param>
    public void AddHistoryItem(string sTagName, HistoryEditor.HistoryItem item)
    {
      if (string.IsNullOrEmpty(sTagName) || (item == null))
        return;

      // Keys are stored upper-cased, so "tank1" and "TANK1" share one entry; a later item for a
      // name already present is ignored rather than replacing the first.
      if (!ItemsByName.ContainsKey(sTagName.ToUpper()))
        ItemsByName.Add(sTagName.ToUpper(), item);

      // Only items flagged as timed also go into the timed dictionary, which is the only map here
      // guarded by a lock.
      if (item.IsTimeFrequency) {
        Dictionary<string, HistoryEditor.HistoryItem> timedItems = m_timedHistoryItems;
        bool lockTaken = false;
        try
        {
          Monitor.Enter(timedItems, ref lockTaken);
          // Returning inside the try still runs the finally block, so the lock is released on this
          // path too.
          if (m_timedHistoryItems.ContainsKey(sTagName.ToUpper()))
            return;

          m_timedHistoryItems.Add(sTagName.ToUpper(), item);
        }
        finally
        {
          if (lockTaken) Monitor.Exit(timedItems);
        }
      }
    }

    /// <summary>
    /// Remove the history item from the dictionary.
    /// </summary>
    public void RemoveHistoryItem(string sTagName, HistoryEditor.HistoryItem item)
    {
      if (item is null)
        return;
      if (string.IsNullOrEmpty(sTagName))
        return;
      if (ItemsByName.ContainsKey(sTagName.ToUpper()))
        ItemsByName.Remove(sTagName.ToUpper());
      // Any entry for the name is also removed from the timed dictionary, whatever the flag of the
      // item passed in.
      {
        Dictionary<string, HistoryEditor.HistoryItem> timedHistoryItems = m_timedHistoryItems;
        bool lockTaken = false;
        try
        {
          Monitor.Enter(timedHistoryItems, ref lockTaken);
          // A dictionary holds each key at most once, so this loop ends after one removal.
          while (m_timedHistoryItems.ContainsKey(sTagName.ToUpper()))
            m_timedHistoryItems.Remove(sTagName.ToUpper());
        }
        finally
        {
          if (lockTaken) Monitor.Exit(timedHistoryItems);
        }
      }
    }

    /// <summary>
    /// Load the save triggers of the document and add it to the open documents.
    /// </summary>
    public void LoadSaveIsEnabled(HistoryDocument doc, IEngine eng)
    {
      if (doc == null)
        return;
      // Triggers are loaded before the document is listed, so an exception from loading leaves it
      // out of the open documents. The same document can be added twice.
      doc.LoadSaveExpression(eng);
      OpenDocuments.Add(doc);
    }

    /// <summary>
    /// Remove the document from the open documents.
    /// </summary>
    public void RemoveDocumentLis(HistoryDocument doc)
    {
      if (doc == null)
        return;
      if (OpenDocuments == null)
        return;
      OpenDocuments.Remove(doc);
    }


    public HistoryDocument GetCurrentDocument(string docName)
    {
      if (OpenDocuments == null)
        return null;
      // The loop body returns at once, so this acts as a single check. Matching ignores case
      // through ToLower, and a null or empty name gives null.
      while (!string.IsNullOrEmpty(docName))
        return OpenDocuments.FirstOrDefault(item => item.Alias.ToLower().Equals(docName.ToLower()));
      return null;
    }

    /// <summary>
    /// Unregister the save triggers of the open documents.
    /// </summary>
    public void UnloadSaveTriggers(IEngine eng)
    {
      // This throws when OpenDocuments is null. Entries stay in the list after their triggers are
      // unloaded.
      foreach (HistoryDocument list in OpenDocuments)
        list.UnloadSaveExpression(eng);
    }

    /// <summary>
    /// Replace the saved entry of the document.
    /// </summary>
    public void UpdateActiveHistoryDocuments(HistoryDocument doc)
    {
      if (SavedDocuments == null)
        return;
      List<HistoryDocument> activeDocList = SavedDocuments;
      bool lockTaken = false;
      try
      {
        Monitor.Enter(activeDocList, ref lockTaken);
        // The lookup runs under the lock, so it skips downsampled entries and sees no change made
        // by another thread while it searches.
        HistoryDocument historyDocument = SavedDocuments.FirstOrDefault((obj) => (obj.Alias == doc.Alias) && (!obj.IsDataRepresentationDownsampled));
        // The new document takes the old one's place, keeping its time in SavedTimestamps (the
        // two lists go by the same index); a document with no entry is not added, as it has no time.
        if (historyDocument != null)
          SavedDocuments[SavedDocuments.IndexOf(historyDocument)] = doc;
      }
      finally
      {
        if (lockTaken) Monitor.Exit(activeDocList);
      }
    }
  }
}
