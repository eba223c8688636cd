/*
 * Keeps the registries a history engine works from: history items keyed by upper-cased tag name,
 * with those flagged IsTimeFrequency also kept in a separately locked timed map, and history
 * documents whose save expressions are loaded against an engine as each document is added and
 * unloaded together later. Documents are looked up by exact, case-sensitive name. A static list of
 * active documents, shared by every instance, has same-named entries swapped in place under a
 * lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using Kernel.Tag;
using Kernel;
using Kernel.History;
using HistoryItem = HistoryEditor.HistoryItem;
using DatabaseManager = Kernel.DataBaseHelper.DatabaseManager;
using ConfigSuite;
using System.IO;
using Kernel.Engine;
using HistoryEditor;
using Google.Protobuf.Collections;
using System.Collections.Concurrent;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using WebAppServerApi;
using Kernel.DataBaseHelper;

namespace HistoryEngine
{
    public partial class HistoryManager
    {
        //History document that contains start-stop expression
        private List<HistoryDocument> documentList = new List<HistoryDocument>();

        /// <summary>
        /// Keys are tag names upper-cased by AddHistoryItem and RemoveHistoryItem, so "tank1" and
        /// "TANK1" name one entry.
        /// </summary>
        private Dictionary<string, HistoryItem> historyItemsByTag = new Dictionary<string, HistoryItem>();
        /// <summary>
        /// Holds only items whose IsTimeFrequency was set when added; every access in this code
        /// locks on the dictionary itself, so other code touching it should take the same lock.
        /// </summary>
        public Dictionary<string, HistoryItem> m_timedHistoryItems = new Dictionary<string, HistoryItem>();
        private ConcurrentDictionary<HistoryDocument, List<ITag>> documentTags;
        private ConcurrentDictionary<string, HistoryDocument> documentsByName;
        private ConcurrentDictionary<string, DatabaseManager> databaseManagers;

        /// <summary>
        /// Static like savedTimestamps, so shared by all HistoryManager instances rather than owned
        /// by one.
        /// </summary>
        private static List<HistoryDocument> activeDocuments = new List<HistoryDocument>();
        private static List<DateTime> savedTimestamps = new List<DateTime>();
        public const string HistoryFilesFolder = "History";
        private string dataFolderPath = Kernel.Helpers.Paths.HistoryPath;
        
        private Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> historyBuffer = new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>();
        private Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>> alternateHistoryBuffer = new Dictionary<HistoryItem, Dictionary<string, List<HistoryEngItem>>>();


        private static Thread timerThread;

        private static CancellationToken cancellationToken;
        private static CancellationTokenSource cancellationSource;
        private Dictionary<string, Dictionary<string, List<HistoryEngItem>>> dayCache = new Dictionary<string, Dictionary<string, List<HistoryEngItem>>>();
        
        private Timer flushTimer;
        private static int hfFileRetryCount = 0;
        private int activeWriteCount;
        private static int engineRetryCount = 0;
        private bool isInitialized = false;
        
        private BackgroundWorker discrepancyWorker;
        private readonly string[] formatStrings = { "HistoryDB_", "HistoryData" };
        public bool _isUndoRedo = false;
        
        static ConcurrentQueue<KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>> historyWriteQueue = new ConcurrentQueue<KeyValuePair<HistoryItem, Dictionary<string, List<HistoryEngItem>>>>();
        static ConcurrentQueue<(HistoryDocument,List<DataBaseItems>)> databaseWriteQueue = new ConcurrentQueue<(HistoryDocument, List<DataBaseItems>)>();

        static int flushCounter = 0;
        private int activeSaveCount=0;
        private static HistoryManager Instance;

        /// <summary>
        /// Turns forward slashes into the platform separator, takes the last path segment and
        /// returns the text before its last underscore: "logs/Tank1_data" gives "Tank1", and a
        /// segment "A_B_C" gives "A_B".
        /// </summary>
        private string ExtractTagFromPath(string path)
        {
            path = path.Replace("/", System.IO.Path.DirectorySeparatorChar.ToString());
            int startIndex = path.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1;
            return path.Substring(startIndex, path.Substring(startIndex).LastIndexOf("_"));
        }

        public void AddHistoryItem(string sTagName, HistoryItem item)
        {

            if (string.IsNullOrEmpty(sTagName) || item == null) return;
            // A name already present keeps its first item; the new one is not stored here, though
            // it can still enter the timed map below if that map lacks the name.
            if (!historyItemsByTag.ContainsKey(sTagName.ToUpper()))
            {
                historyItemsByTag.Add(sTagName.ToUpper(), item);
            }
            if (item.IsTimeFrequency)
            {
                lock (m_timedHistoryItems)
                {
                    if (!m_timedHistoryItems.ContainsKey(sTagName.ToUpper()))
                    m_timedHistoryItems.Add(sTagName.ToUpper(), item);
                }

            }

        }

        public void RemoveHistoryItem(string sTagName, HistoryItem item)
        {
            if (string.IsNullOrEmpty(sTagName) || item == null) return;
            if (historyItemsByTag.ContainsKey(sTagName.ToUpper()))
                historyItemsByTag.Remove(sTagName.ToUpper());
            // Any entry for the name is also removed from the timed list, whatever the flag of
            // the item passed in.
            lock (m_timedHistoryItems)
            {
                if (m_timedHistoryItems.ContainsKey(sTagName.ToUpper()))
                m_timedHistoryItems.Remove(sTagName.ToUpper());
            }
        }

        public void LoadSaveIsEnabled(HistoryDocument doc, IEngine eng)
        {
            if (doc != null)
            {
                // The save expression is loaded before the document is listed; no duplicate check
                // is made, so adding the same document again loads its expression again and lists
                // it a second time.
                doc.LoadSaveExpression(eng);
                documentList.Add(doc);
            }
        }

        public void RemoveDocumentLis(HistoryDocument doc)
        {
            // List.Remove drops only the first matching entry, and the document's save expression
            // is not unloaded here.
            if (doc != null && documentList != null)
                documentList.Remove(doc);
        }

        public HistoryDocument GetCurrentDocument(string docName)
        {
            if (string.IsNullOrEmpty(docName))
                return null;
            if (documentList == null)
                return null;
            // Returns the first document whose Name matches exactly, case included, unlike the
            // upper-cased tag keys; null when none matches.
            return documentList.FirstOrDefault(X => X.Name.Equals(docName));
        }

        public void UnloadSaveTriggers(IEngine eng)
        {
            // Unloads every listed document's expression but leaves the list intact, so
            // GetCurrentDocument still finds these documents afterwards.
            foreach (var doc in documentList)
            {
                doc.UnloadSaveExpression(eng);
            }
        }

        /// <summary>
        /// Matching is by case-sensitive Name, as in GetCurrentDocument; the lock is on the static
        /// list, so it orders updates coming from every HistoryManager instance.
        /// </summary>
        public void UpdateActiveHistoryDocuments(HistoryDocument doc)
        {
            if (doc == null)
                return;
            if (activeDocuments == null)
                return;
            lock (activeDocuments)
            {
                // The lookup runs under the lock, so a concurrent update can neither change the
                // list while it is searched nor leave two documents with the same name.
                var docToRemove = activeDocuments.FirstOrDefault(X => X.Name.Equals(doc.Name));
                // The new document takes the old one's place, keeping its due time in
                // savedTimestamps (the two lists go by the same index); a document the timer does
                // not save is not added, as it has no due time.
                if (docToRemove != null)
                {
                    activeDocuments[activeDocuments.IndexOf(docToRemove)] = doc;
                }
            }
        }

    }
}
