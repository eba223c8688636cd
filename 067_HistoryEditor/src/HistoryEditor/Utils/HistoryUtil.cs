/*
 * Provides static operations over history configuration documents: finding them by file name or by
 * configured tag, reading their tags and header settings, and creating, deleting and editing them
 * (tags, deadbands, storage type, retention, save modes, table layout). Each operation finds its
 * document through GetHistoryDocument, which walks the names listed by one shared HistEditor and
 * loads the match with CreateDocument. It then changes the document, saves it and invokes the
 * matching static delegate so registered listeners can apply the change. Most public operations
 * catch exceptions, log them through RuntimeLogger and return false or an empty list. Listeners
 * attach through the Register methods, which do nothing while
 * LogicalCompiler.ValidatingApplication is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace HistoryEditor.Utils
{
    public class HistoryUtil
    {
        /// <summary>
        /// The one HistEditor shared by every method here. It lists the document names, loads
        /// documents through CreateDocument, supplies the file extension used by Create and is set
        /// as the Editor of newly created documents.
        /// </summary>
        private static readonly HistEditor historyEditor = new HistEditor();

        /// <summary>
        /// Notifies listeners that a history document was created; Create invokes it with the bare
        /// file name after saving.
        /// </summary>
        public delegate void UpdateHistoryRuntime(string historyName);
        /// <summary>
        /// Kept as a public static delegate field rather than an event, so it is shared across the
        /// process and combined with += and -= by the Register and Unregister methods; null means
        /// no listener.
        /// </summary>
        public static UpdateHistoryRuntime UpdateHistoryRuntimeEvent;
        /// <summary>
        /// Adds a listener once: any earlier entry with the same method is removed first, so
        /// registering the same handler twice leaves a single entry.
        /// </summary>
        public static void RegisterUpdateHistoryRuntimeEvent(UpdateHistoryRuntime handler)
        {
            // While LogicalCompiler.ValidatingApplication is true, nothing is registered and
            // earlier entries stay as they were.
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateHistoryRuntimeEvent != null) UnregisterUpdateHistoryRuntimeEvent(handler);

            // += appends to the invocation list, so listeners run in registration order.
            UpdateHistoryRuntimeEvent += handler;
        }
        /// <summary>
        /// Removes at most one entry, the first whose Method equals the handler's Method. The
        /// comparison ignores the delegate's target, so an entry bound to another instance of the
        /// same method also counts as a match. A null list leaves the field unchanged.
        /// </summary>
        public static void UnregisterUpdateHistoryRuntimeEvent(UpdateHistoryRuntime handler)
        {
            // Reads the field into a local so the loop walks one snapshot of the invocation list
            // while the field itself is reassigned by -=.
            UpdateHistoryRuntime proxy = UpdateHistoryRuntimeEvent;
            if (proxy != null)
            {
                // GetInvocationList returns the combined delegate's entries in call order, one
                // delegate per registration.
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    // Matching on MethodInfo alone means the handler does not need to be the same
                    // delegate object that was registered.
                    if (d.Method == handler.Method)
                    {
                        // Subtracting the stored entry d rather than handler gives -= an exact
                        // match in the list; break stops after the first removal.
                        UpdateHistoryRuntimeEvent -= (UpdateHistoryRuntime)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Tells listeners which tags were added to the named history (isAppend true, from
        /// AppendTags) or removed from it (isAppend false, from RemoveTags and Delete).
        /// </summary>
        public delegate void UpdateTagsHistory(string historyName, bool isAppend, List<String> tags);
        public static UpdateTagsHistory UpdateTagsHistoryEvent;
        /// <summary>
        /// Same once-only registration as RegisterUpdateHistoryRuntimeEvent, for tag list changes.
        /// </summary>
        public static void RegisterUpdateTagsHistoryEvent(UpdateTagsHistory handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateTagsHistoryEvent != null) UnregisterUpdateTagsHistoryEvent(handler);
            UpdateTagsHistoryEvent += handler;
        }
        /// <summary>
        /// Same first-match removal by Method as UnregisterUpdateHistoryRuntimeEvent.
        /// </summary>
        public static void UnregisterUpdateTagsHistoryEvent(UpdateTagsHistory handler)
        {
            UpdateTagsHistory proxy = UpdateTagsHistoryEvent;
            if (proxy != null)
            {
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        UpdateTagsHistoryEvent -= (UpdateTagsHistory)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Carries a map from tag name to deadband. UpdateTagsDeadband passes its dictionary
        /// through unchanged, including keys that matched no item, and no history name is part of
        /// the call.
        /// </summary>
        public delegate void UpdateHistTagsDeadband(Dictionary<string,double> tags);
        public static UpdateHistTagsDeadband UpdateTagsDeadbandEvent;
        /// <summary>
        /// Same once-only registration pattern, for deadband changes.
        /// </summary>
        public static void RegisterUpdateTagsDeadbandEvent(UpdateHistTagsDeadband handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateTagsDeadbandEvent != null) UnregisterUpdateTagsDeadbandEvent(handler);
            UpdateTagsDeadbandEvent += handler;
        }
        /// <summary>
        /// Same first-match removal by Method, for deadband listeners.
        /// </summary>
        public static void UnregisterUpdateTagsDeadbandEvent(UpdateHistTagsDeadband handler)
        {
            UpdateHistTagsDeadband proxy = UpdateTagsDeadbandEvent;
            if (proxy != null)
            {
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        UpdateTagsDeadbandEvent -= (UpdateHistTagsDeadband)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports a storage type change. isProperty true means proprietary storage, false means
        /// database storage through connectionItem, and tags lists every item of the changed
        /// document.
        /// </summary>
        public delegate void UpdateHistType(List<string> tags, bool isProperty, string connectionItem);
        public static UpdateHistType UpdateHistTypeEvent;
        /// <summary>
        /// Same once-only registration pattern, for storage type changes.
        /// </summary>
        public static void RegisterUpdateHistTypeEvent(UpdateHistType handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateHistTypeEvent != null) UnregisterUpdateHistTypeEvent(handler);
            UpdateHistTypeEvent += handler;
        }
        /// <summary>
        /// Same first-match removal by Method, for storage type listeners.
        /// </summary>
        public static void UnregisterUpdateHistTypeEvent(UpdateHistType handler)
        {
            UpdateHistType proxy = UpdateHistTypeEvent;
            if (proxy != null)
            {
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        UpdateHistTypeEvent -= (UpdateHistType)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports retention settings that ChangeSettings copied onto every item of a document.
        /// </summary>
        public delegate void UpdateHistSettings(List<string> tags, bool neverDelete, int daysToKeep);
        public static UpdateHistSettings UpdateHistSettingsEvent;
        /// <summary>
        /// Same once-only registration pattern, for retention changes.
        /// </summary>
        public static void RegisterUpdateHistSettingsEvent(UpdateHistSettings handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateHistSettingsEvent != null) UnregisterUpdateHistSettingsEvent(handler);
            UpdateHistSettingsEvent += handler;
        }
        /// <summary>
        /// Same first-match removal by Method, for retention listeners.
        /// </summary>
        public static void UnregisterUpdateHistSettingsEvent(UpdateHistSettings handler)
        {
            UpdateHistSettings proxy = UpdateHistSettingsEvent;
            if (proxy != null)
            {
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        UpdateHistSettingsEvent -= (UpdateHistSettings)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports a save mode change. isAdd true carries the type and parameter from AddSaveMode;
        /// false carries an empty parameter from RemoveSaveMode. type 0 is on tag change, 1 is time
        /// frequency and any other value is trigger.
        /// </summary>
        public delegate void UpdateSaveMode(string historyName, bool isAdd, int type, string param);
        public static UpdateSaveMode UpdateSaveModeEvent;
        /// <summary>
        /// Same once-only registration pattern, for save mode changes.
        /// </summary>
        public static void RegisterUpdateSaveModeEvent(UpdateSaveMode handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateSaveModeEvent != null) UnregisterUpdateSaveModeEvent(handler);
            UpdateSaveModeEvent += handler;
        }
        /// <summary>
        /// Same first-match removal by Method, for save mode listeners.
        /// </summary>
        public static void UnregisterUpdateSaveModeEvent(UpdateSaveMode handler)
        {
            UpdateSaveMode proxy = UpdateSaveModeEvent;
            if (proxy != null)
            {
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        UpdateSaveModeEvent -= (UpdateSaveMode)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Reports a table layout change from ChangeTableType: tableType 0 is one table per tag, 1
        /// is a single table with the document's TableName and StoreQuality.
        /// </summary>
        public delegate void UpdateTableType(string docName, int tableType, string tablename, bool? storeQuality);
        public static UpdateTableType UpdateTableTypeEvent;
        /// <summary>
        /// Same once-only registration pattern, for table layout changes.
        /// </summary>
        public static void RegisterUpdateTableTypeEvent(UpdateTableType handler)
        {
            if (LogicalCompiler.ValidatingApplication) return;

            //Unregister first to void duplicate register 
            if (UpdateTableTypeEvent != null) UnregisterUpdateTableTypeEvent(handler);
            UpdateTableTypeEvent += handler;
        }
        /// <summary>
        /// Same first-match removal by Method, for table layout listeners.
        /// </summary>
        public static void UnregisterUpdateTableTypeEvent(UpdateTableType handler)
        {
            UpdateTableType proxy = UpdateTableTypeEvent;
            if (proxy != null)
            {
                Delegate[] delegates = proxy.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    Delegate d = delegates[i];
                    if (d.Method == handler.Method)
                    {
                        UpdateTableTypeEvent -= (UpdateTableType)d;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks that a history name (optionally with folders) holds only valid path parts.
        /// </summary>
        private static bool IsValidHistoryName(string historyName)
        {
            // The platform separator is tried first. When the name holds it, only that character
            // splits the name, and '/' is checked only when it is absent. A null name throws here,
            // and Create's catch turns that into false.
            if (historyName.Contains(Path.DirectorySeparatorChar))
            {
                // A trailing separator is refused outright. Leading or doubled separators fail
                // later, because Split yields an empty part that IsValidNamePart rejects.
                if (historyName.EndsWith(Path.DirectorySeparatorChar))
                    return false;

                // For example "Plant/Line1/Hist" is split into three parts and passes only if none
                // holds an invalid folder character, while "Plant//Line1" fails on its empty
                // middle part.
                foreach (string part in historyName.Split(Path.DirectorySeparatorChar))
                {
                    if (!IsValidNamePart(part))
                        return false;
                }
                return true;
            }

            // Forward slashes are also accepted as folder separators, so a name written with '/'
            // is checked the same way on a platform whose separator is a backslash.
            if (historyName.Contains('/'))
            {
                if (historyName.EndsWith('/'))
                    return false;

                foreach (string part in historyName.Split('/'))
                {
                    if (!IsValidNamePart(part))
                        return false;
                }
                return true;
            }

            // A name without folders is checked as a single part.
            return IsValidNamePart(historyName);
        }

        /// <summary>
        /// Each folder or file part must be non-empty and must hold none of
        /// Constants.InvalidFolderChars.
        /// </summary>
        private static bool IsValidNamePart(string part)
        {
            if (string.IsNullOrEmpty(part))
                return false;

            // Any single forbidden character rejects the whole part.
            return !part.Any(c => Constants.InvalidFolderChars.Contains(c));
        }

        /// <summary>
        /// Exposes the document names that the shared editor lists.
        /// </summary>
        public static IList<string> HistoryDocs
        {
            get
            {
                // Each access calls GetAllDocuments again, so every lookup below starts from the
                // editor's current list rather than a list kept by this class.
                return historyEditor.GetAllDocuments();
            }
        }

        /// <summary>
        /// Gets the history document of tag.
        /// </summary>
        /// <returns>The history document of tag.</returns>
        /// <param name="tagName">Tag name.</param>
        public static HistoryDocument GetHistoryDocumentOfTag(string tagName)
        {
            string item;
            HistoryDocument historyDocument;
            // A null tag returns null. An empty tag is searched like any other value and matches
            // items whose Tag is empty.
            if (tagName == null) 
                return null;
            
            // Loads every document in turn with CreateDocument and returns the first one with an
            // item whose Tag equals tagName, ignoring case through ToUpper. The cost grows with
            // the number of documents and items. The match uses the item's Tag property, while the
            // editing methods below match on TagName.
            IEnumerator<string> enumerator = HistoryDocs.GetEnumerator(); 
            try
            {
                while (enumerator.MoveNext())
                {
                    item = enumerator.Current;
                    // Names that CreateDocument does not turn into a HistoryDocument are skipped
                    // by the as cast.
                    historyDocument = historyEditor.CreateDocument(item) as HistoryDocument;
                    if (historyDocument != null)
                    {
                        foreach (HistoryItem histItem in historyDocument.Items)
                        {
                            if (histItem.Tag != null && histItem.Tag.ToUpper() == tagName.ToUpper())
                                return historyDocument;
                        }
                    }
                }
                return null;
            }
            finally
            {
                // The finally disposes the enumerator on both the found and the not-found paths.
                if (enumerator != null)
                    enumerator.Dispose();
            }
        }

        /// <summary>
        /// Gets the builder document of an specific file.
        /// </summary>
        /// <param name="historyFile">History file.</param>
        public static HistoryDocument GetHistoryDocument(string historyFile)
        {
            string item, replaced;
            HistoryDocument document;

            // A null or empty name returns null without touching the editor.
            if (string.IsNullOrEmpty(historyFile))
                return null;

            IEnumerator<string> enumerator = null;
            try
            {
                // First pass: compares the whole document name with historyFile after turning
                // every backslash into '/', ignoring case under the current culture. For example
                // "History\History1.his" and "history/HISTORY1.HIS" match.
                enumerator = HistoryDocs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    item = enumerator.Current;
                    if (item.Replace("\\", "/").Equals(historyFile.Replace("\\", "/"),
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        // A document is loaded only after its name matches. The as cast returns
                        // null if CreateDocument yields another kind of document.
                        document = historyEditor.CreateDocument(item) as HistoryDocument;
                        return document;
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                    enumerator.Dispose();
            }

            //Not found, try without extension
            if (historyFile.Contains("/"))
                historyFile = historyFile.Split('.')[0];
            // Second pass compares historyFile with only the last '/' segment of each normalized
            // document name. A historyFile holding '/' was cut before its first '.', while one
            // without '/' keeps its extension. So "History1.his" matches a document named
            // "C:\Proj\History\History1.his", whose last segment is "History1.his". Backslashes in
            // historyFile are not converted in this pass.
            try
            {
                enumerator = HistoryDocs.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    item = enumerator.Current;
                    replaced = item.Replace("\\", "/");
                    // A name without '/' splits into one segment, the whole name.
                    replaced = replaced.Split('/')[replaced.Split('/').Length - 1];
                    if (replaced.Equals(historyFile, StringComparison.CurrentCultureIgnoreCase))
                    {
                        document = historyEditor.CreateDocument(item) as HistoryDocument;
                        return document;
                    }
                }
                // Neither pass matched.
                return null;
            }
            finally
            {
                if (enumerator != null)
                    enumerator.Dispose();
            }
        }

        /// <summary>
        /// Gets the history tags list
        /// </summary>
        /// <returns>The history tag name</returns>
        /// <param name="historyName">File name</param> (ex. History1.his)
        public static List<string> GetHistoryTagsList(string historyName)
        {
            // Logs and returns an empty list when the name is empty, the document is not found or
            // an exception occurs, so callers cannot tell these cases from a document with no
            // items.
            try
            {
                List<string> tagNames = new List<string>();

                if (string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.GetHistoryTagsList");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return tagNames;
                }

                // The lookup goes through GetHistoryDocument, so a bare file name such as
                // "History1.his" also finds a document stored inside a folder.
                HistoryDocument historyDoc = GetHistoryDocument(historyName);
                if (historyDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.GetHistoryTagsList", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return tagNames;
                }

                // Returns one name per item, in item order, with duplicates included.
                foreach (HistoryItem histItem in historyDoc.Items)
                {
                    tagNames.Add(histItem.TagName);
                }


                return tagNames;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.GetHistoryTagsList", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets the history header
        /// </summary>
        /// <param name="historyName"></param>
        /// <returns>Default information of History Document</returns>
        public static List<string> GetHistoryHeader(string historyName)
        {
            // On success the list always has 15 entries at fixed positions: 0 Enable, 1
            // on-tag-change flag, 2 time-frequency flag, 3 frequency, 4 trigger flag, 5 trigger, 6
            // never-delete flag, 7 days to keep, 8 storage kind, 9 connection, 10 table layout, 11
            // table name, 12 store quality, 13 and 14 timestamp format indexes. Any failure gives
            // an empty list.
            try
            {

                if (string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.GetHistoryHeader");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return new List<string>();
                }

                HistoryDocument historyDoc = GetHistoryDocument(historyName);
                if (historyDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.GetHistoryHeader", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return new List<string>();
                }

                // A null DefaultItem makes this throw, and the catch below then logs it and
                // returns an empty list. Boolean values go through ToString, so they appear as
                // "True" or "False".
                List<string> info = new List<string>() { historyDoc.Enable,
                                                         historyDoc.DefaultItem.IsOnTagChanged.ToString(),
                                                         historyDoc.DefaultItem.IsTimeFrequency.ToString(),
                                                         historyDoc.DefaultItem.TimeFrequency.ToString(),
                                                         historyDoc.DefaultItem.IsTrigger.ToString(),
                                                         historyDoc.Trigger.ToString(),
                                                         historyDoc.DefaultItem.NeverDeleteHistory.ToString(),
                                                         historyDoc.DefaultItem.DaysToKeep.ToString() };
                // Configuration type 0 = Propietary - 1 = Database
                if (historyDoc.DefaultItem.HistoryType == 0)
                {
                    // Proprietary storage has no connection or table settings, so positions 9 to
                    // 12 are filled with empty strings to keep the later indexes fixed.
                    info.Add("Proprietary");
                    info.Add("");
                    info.Add("");
                    info.Add("");
                    info.Add("");
                }
                else
                {
                    info.Add("Database");
                    info.Add(historyDoc.DefaultItem.DatabaseConnection.ToString());
                    // TableType 0 is shown as OneTablePerTag and every other value as SingleTable.
                    info.Add(historyDoc.TableType == 0 ? "OneTablePerTag" : "SingleTable");
                    // Table name and quality are filled only for exactly 1. Any other value,
                    // including non-zero values labeled SingleTable, gets two empty strings so the
                    // count stays 15.
                    if (historyDoc.TableType == 1)
                    {
                        info.Add(historyDoc.TableName);
                        info.Add(historyDoc.StoreQuality.ToString());
                    }
                    else
                    {
                        info.Add("");
                        info.Add("");
                    }
                }

                // The timestamp format indexes always occupy the last two positions, 13 and 14.
                info.Add(historyDoc.DefaultItem.TsFormatTypeIndex.ToString());
                info.Add(historyDoc.DefaultItem.TsFormatIndex.ToString());

                return info;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.GetHistoryHeader", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return new List<string>();
            }
        }

        /// <summary>
        /// Create a history file.
        /// </summary>
        /// <param name="historyName">Name of the history.</param>
        /// <param name="connectionItem">Connection item.</param>
        /// <param name="tags">Tags.</param>
        public static bool Create(string historyName, string connectionItem, List<string> tags)
        {
            // Any exception, including those from a null name, connectionItem or tags list in the
            // checks below, ends in the catch, which logs it and returns false.
            try
            {
                // Checks run in order: history name, connection item, tags, then that no document
                // already exists. The first failure logs which part was wrong and returns false.
                if (!IsValidHistoryName(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_Create_Error, "history name");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // The connection item may be empty but may not hold any invalid folder character.
                if (connectionItem.Any(c => Constants.InvalidFolderChars.Contains(c)))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_Create_Error, "connection item");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // Brackets and dots are removed before every remaining character is checked with
                // TagManager.IsValidTagChar. For example "Area.[Pump1].Speed" is checked as
                // "AreaPump1Speed". Empty tags pass here and are skipped when items are built.
                if (tags.Any(t => t.Replace("[", "").Replace("]", "").Replace(".", "").Any(d => !TagManager.IsValidTagChar(d))))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_Create_Error, "tag name");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // GetHistoryDocument's second pass compares last segments, so a name without
                // folders is refused when a document in any folder has that exact file name,
                // extension included.
                HistoryDocument historyDocument = GetHistoryDocument(historyName);

                if (historyDocument != null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_Create_DocumentExits, historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                historyDocument = new HistoryDocument();
                historyDocument.Editor = historyEditor;
                // The path is Paths.HistoryPath joined with the name as given, folders included.
                // For example "Line1/Hist" becomes HistoryPath/Line1/Hist.
                historyDocument.Path = Path.Combine(Paths.HistoryPath, historyName);

                // The editor's extension is appended only when the path does not already end with
                // "." plus Extention, so a name given with the extension is not doubled.
                if (!historyDocument.Path.EndsWith("." + historyEditor.Extention))
                    historyDocument.Path += "." + historyEditor.Extention;

                // A fresh default item. It is switched to database storage (HistoryType 1) only
                // when a connection item is given; otherwise its type stays as HistoryItem sets
                // it.
                historyDocument.DefaultItem = new HistoryItem();
                if (!string.IsNullOrEmpty(connectionItem))
                {
                    historyDocument.DefaultItem.HistoryType = 1; //For database type
                    historyDocument.DefaultItem.DatabaseConnection = connectionItem;
                }

                if (tags.Count > 0)
                {
                    // The item list is cleared before tags are added, and only when at least one
                    // tag was passed. With an empty list the items are left as the HistoryDocument
                    // constructor created them.
                    historyDocument.Items.Clear();

                    foreach (string tag in tags)
                    {
                        if (!string.IsNullOrEmpty(tag))
                        {
                            // Each item is created with its owning document; empty tag names add
                            // no item.
                            HistoryItem historyItem = new HistoryItem(historyDocument);
                            historyItem.TagName = tag;
                            historyDocument.Items.Add(historyItem);
                        }
                    }
                }

                // Only the last path segment is passed to SaveAs and to the creation listeners, so
                // "Line1/Hist" is announced as "Hist".
                historyName = Path.GetFileName(historyName);
                historyDocument.SaveAs(historyName);

                // Listeners are told only after SaveAs returns without throwing.
                UpdateHistoryRuntimeEvent?.Invoke(historyName);

                string logMsg = string.Format(StringTable.ValleTor_Create_Debug, historyName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Editor, logMsg);

                return true;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.Create", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Gets the history information.
        /// </summary>
        /// <returns>The history information.</returns>
        /// <param name="tagName">Tag name.</param>
        public static List<string> GetHistoryInfo(string tagName)
        {
            // Returns an empty list when the tag is empty or no document holds it. Otherwise it
            // returns the document's FullNameDocument followed by that item's TagChangeDeadBand as
            // text. This method has no try block, so exceptions raised while loading documents
            // reach the caller.
            List<string> historyInformation = new List<string>();

            if (!string.IsNullOrEmpty(tagName))
            {
                HistoryDocument historyDocumentOfTag = GetHistoryDocumentOfTag(tagName);
                if (historyDocumentOfTag != null)
                {
                    historyInformation.Add(historyDocumentOfTag.FullNameDocument);

                    foreach (HistoryItem historyItem in historyDocumentOfTag.Items)
                    {
                        // Uses the same case-insensitive match on Tag as GetHistoryDocumentOfTag,
                        // so the item found there is found again. break keeps a single deadband
                        // even if several items share the tag.
                        if (historyItem.Tag != null && historyItem.Tag.ToUpper() == tagName.ToUpper()) {
                            // double.ToString uses the current culture, so a deadband of 0.5 can
                            // be written as "0,5" on some systems.
                            historyInformation.Add(historyItem.TagChangeDeadBand.ToString());
                            break;
                        }
                    }
                }
            }

            return historyInformation;
        }

        /// <summary>
        /// Deletes the history file.
        /// </summary>
        /// <returns><c>true</c>, if history file was deleted, <c>false</c> otherwise.</returns>
        /// <param name="historyName">File name</param> (ex. History1.his)
        public static bool Delete(string historyName)
        {
            // success is assigned only on the exception path; every other path returns directly.
            bool success;
            HistoryDocument historyDoc;
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.Delete");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // The lookup accepts the same name forms as GetHistoryDocument, and the file
                // deleted is the loaded document's Path, not historyName itself.
                historyDoc = GetHistoryDocument(historyName);
                if (historyDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.Delete", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }
                // Tag names are collected before the file is removed, so listeners can be told
                // which tags leave runtime history.
                List<string> tags = new List<string>();
                foreach (HistoryItem item in historyDoc.Items)
                    tags.Add(item.TagName);

                //Event to clear running History with name "historyName"
                UpdateTagsHistoryEvent?.Invoke(historyName, false, tags);

                // Listeners are notified before the file is deleted. A file already gone from disk
                // still counts as a successful delete.
                if (File.Exists(historyDoc.Path))
                    File.Delete(historyDoc.Path);

                string logArgs = string.Format(StringTable.ValleTor_Delete_Debug, historyName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Editor, logArgs);
                return true;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.Delete", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Appends a tag list to history document.
        /// </summary>
        /// <returns><c>true</c>, if history file was appended with tags, <c>false</c> otherwise.</returns>
        public static bool AppendTags(string historyName, List<string> tags)
        {
            bool isDocModified;
            HistoryDocument hisDoc;
            try
            {
                // A null or empty list and an empty name are refused here.
                if (tags == null || tags.Count == 0 || string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AppendTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // A list holding only one empty string is also refused. A list of several empty
                // strings passes both checks and later returns false because nothing is added.
                if (tags.Count == 1 && tags.First() == "")
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AppendTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                hisDoc = GetHistoryDocument(historyName);
                if (hisDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.AppendTags", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // find already configured tags on another document, and remove them from the list
                List<string> alreadyConfiguredTags = new List<string>();
                // Loads every document, the target included, and collects each requested tag that
                // is already in any of them, comparing TagName case-insensitively. Because the
                // target is part of this scan, a tag already in it is collected and logged here
                // with the another-document message.
                foreach (string histDocName in HistoryDocs)
                {
                    HistoryDocument docToCompare = GetHistoryDocument(histDocName);
                    
                    // Casting to object makes this a plain reference null check that bypasses any
                    // == or != operator HistoryDocument may define.
                    if ((object)docToCompare != null)
                        foreach (var tag in tags)
                        {
                                // An item with a null TagName throws on ToUpper, and the catch
                                // then returns false for the whole call.
                                if (! String.IsNullOrEmpty(tag) && docToCompare.Items.FirstOrDefault(h => h.TagName.ToUpper() == tag.ToUpper()) != null)
                                {
                                    string logMessage = string.Format(StringTable.ValleTor_AppendTags_AlreadyConfiguredAnotherDoc, tag, historyName, histDocName);
                                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logMessage);
                                    alreadyConfiguredTags.Add(tag);
                                }
                        }
                }

                // Except removes the collected tags by exact string and also drops duplicates from
                // the request. For example ["T1", "T1", "T2"], with "T2" found in another
                // document, leaves ["T1"].
                tags = tags.Except(alreadyConfiguredTags).ToList();
                isDocModified = false;
                foreach (string item in tags)
                {
                    if (!string.IsNullOrEmpty(item.ToString()))
                    {
                        // A tag already in the target is logged and skipped without failing the
                        // whole call.
                        if (hisDoc.Items.FirstOrDefault(h => h.TagName.ToUpper() == item.ToUpper()) != null)
                        {
                            string logMessage = string.Format(StringTable.ValleTor_AppendTags_AlreadyConfigured, item, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logMessage);
                            continue;
                        }

                        // Only tags that exist as a runtime tag and are not a dummy tag are added;
                        // the rest are logged and skipped.
                        var runtimeItem = TagManager.GetRuntimeTagFromTagName(item);
                        if (runtimeItem is null || TagManager.IsDummyTag(runtimeItem))
                        {
                            string logMessage = string.Format(StringTable.ValleTor_AppendTags_TagNotExist, item, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logMessage);
                            continue;
                        }

                        HistoryItem histItem = new HistoryItem(hisDoc);
                        histItem.TagName = item;

                        // Each new item is inserted before the current last item, not after it.
                        // With items [A, B, C] the index is 2, so adding X then Y gives [A, B, X,
                        // Y, C]. With no items the index is 0.
                        int index = hisDoc.Items.Count > 0 ? hisDoc.Items.Count - 1 : 0;
                        hisDoc.Items.Insert(index, histItem);
                        isDocModified = true;

                        string logMsg = string.Format(StringTable.ValleTor_AppendTags_Debug, item, historyName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Editor, logMsg);
                    }
                }

                // The document is saved and listeners are told only when at least one item was
                // added; otherwise the result is false. Listeners receive the request after the
                // Except step, so it can still hold tags that were skipped as already present or
                // unknown.
                if (isDocModified)
                {
                    hisDoc.Save();

                    UpdateTagsHistoryEvent?.Invoke(historyName, true, tags);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.AppendTags", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Removes a tag list to history document configuration.
        /// </summary>
        /// <returns><c>true</c>, if tag was removed, <c>false</c> otherwise.</returns>
        public static bool RemoveTags(string historyName, List<string> tags)
        {
            try
            {
                // Uses the same input checks as AppendTags, except that a lone empty tag is not
                // refused up front. Empty entries are skipped, and the result is false if nothing
                // else is removed.
                if (tags == null || tags.Count == 0 || string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.RemoveTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                var hisDoc = GetHistoryDocument(historyName);
                if (hisDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.RemoveTags", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                var removedTags = new List<string>();
                foreach (var tag in tags)
                {
                    if (!String.IsNullOrEmpty(tag))
                    {
                        // Removes only the first item whose TagName matches ignoring case, so a
                        // second item with the same tag stays. A tag with no item is logged as not
                        // configured and the loop goes on.
                        var histItem = hisDoc.Items.FirstOrDefault(t => t.TagName.ToUpper() == tag.ToUpper());
                        if (histItem != null)
                        {
                            hisDoc.Items.Remove(histItem);
                            removedTags.Add(tag);

                            string logMsg = string.Format(StringTable.ValleTor_RemoveTags_Debug, tag, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Editor, logMsg);
                        }
                        else
                        {
                            string logMessage = string.Format(StringTable.ValleTor_RemoveTags_NotConfigured, tag, historyName);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logMessage);
                        }
                    }
                }

                // Listeners receive exactly the removed tags, and they are told before Save. If
                // Save throws, they have already been notified and the catch returns false.
                if(removedTags.Count > 0)
                {
                    UpdateTagsHistoryEvent?.Invoke(historyName, false, removedTags);
                    hisDoc.Save();
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.RemoveTags", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Updates the tags deadband of an history file configuration.
        /// </summary>
        public static bool UpdateTagsDeadband(string historyName, Dictionary<string, double> tags)
        {
            // There is no input check here: an empty name finds no document and returns false, and
            // a null dictionary throws on Keys and is caught.
            try
            {
                HistoryDocument historyDoc = GetHistoryDocument(historyName);
                bool modified = false;
                if (historyDoc != null)
                {
                    if (historyDoc.Items != null)
                    {
                        // Matching here is exact and case-sensitive, unlike the ToUpper
                        // comparisons elsewhere. For example a key "pump1" does not update an item
                        // named "Pump1".
                        List<string> tagsName = tags.Keys.ToList();
                        foreach (HistoryItem item in historyDoc.Items)
                        {
                            if (tagsName.Contains(item.TagName))
                            {
                                item.TagChangeDeadBand = tags[item.TagName];
                                modified = true;
                            }
                        }


                        if (modified)
                        {
                            historyDoc.Save();

                        }
                        // Listeners get the whole dictionary whenever the document has an item
                        // list, even if no item matched and nothing was saved. The return value
                        // reports only whether an item changed.
                        UpdateTagsDeadbandEvent?.Invoke(tags);
                    }
                }
                return modified;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.UpdateTagsDeadband", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Changes the type of a history (propretary or database).
        /// </summary>
        /// <returns><c>true</c>, if type was changed, <c>false</c> otherwise.</returns>
        public static bool ChangeType(string historyName, bool isProperty, string connectionItem)
        {
            bool isDocModified;
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.ChangeType");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }


                HistoryDocument hisDoc = GetHistoryDocument(historyName);
                if (hisDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.CjangeType", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                // A document without a default item gets a new one, so the change can be stored
                // and then copied to every item.
                if (hisDoc.DefaultItem == null)
                    hisDoc.DefaultItem = new HistoryItem();

                isDocModified = false;
                List<string> tags = new List<string>();

                // isProperty true selects proprietary storage (HistoryType 0) and leaves the
                // stored database connection as it was. false selects database storage with
                // connectionItem and applies it when either the type or the connection differs.
                if (isProperty)
                {
                    if (hisDoc.DefaultItem.HistoryType != 0) // Not proprietary
                    {
                        hisDoc.DefaultItem.HistoryType = 0; // Proprietary

                        // Every item takes the default's type, so the whole document uses one
                        // storage kind; tags gathers each item name for the listeners.
                        foreach (HistoryItem item in hisDoc.Items)
                        {
                            item.HistoryType = hisDoc.DefaultItem.HistoryType;
                            tags.Add(item.TagName);
                        }
                        isDocModified = true;
                    }
                }
                else if (hisDoc.DefaultItem.HistoryType != 1 || hisDoc.DefaultItem.DatabaseConnection != connectionItem)
                {
                    hisDoc.DefaultItem.HistoryType = 1; // Database
                    hisDoc.DefaultItem.DatabaseConnection = connectionItem;

                    foreach (HistoryItem item in hisDoc.Items)
                    {
                        item.HistoryType = hisDoc.DefaultItem.HistoryType;
                        item.DatabaseConnection = hisDoc.DefaultItem.DatabaseConnection;

                        tags.Add(item.TagName);
                    }
                    isDocModified = true;
                }

                // Saving and notifying happen only on an actual change, but the method returns
                // true either way, so true also covers a request that matched the current
                // settings.
                if (isDocModified)
                {
                    hisDoc.Save();

                    UpdateHistTypeEvent?.Invoke(tags, isProperty, connectionItem);
                }

                return true;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.ChangeType", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Changes the advanced settings of a history file.
        /// </summary>
        public static bool ChangeSettings(string historyName, bool neverDelete, int daysToKeep)
        {
            bool isDocModified;
            HistoryDocument hisDoc;
            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.ChangeSettings");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                hisDoc = GetHistoryDocument(historyName);
                if (hisDoc == null)
                {
                    string logerrorArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.ChangeSettings", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logerrorArgs);
                    return false;
                }

                if (hisDoc.DefaultItem == null)
                    hisDoc.DefaultItem = new HistoryItem();

                isDocModified = false;
                List<string> tags = new List<string>();

                // neverDelete true only sets the flag and leaves DaysToKeep as it was. false
                // writes both the flag and daysToKeep when either differs. For example, with the
                // flag off and 30 days stored, (false, 30) changes nothing and (false, 60) writes
                // 60 to the default and to every item. daysToKeep is stored without a range check.
                if (neverDelete)
                {
                    if (!hisDoc.DefaultItem.NeverDeleteHistory)
                    {
                        hisDoc.DefaultItem.NeverDeleteHistory = neverDelete;

                        foreach (HistoryItem item in hisDoc.Items)
                        {
                            item.NeverDeleteHistory = hisDoc.DefaultItem.NeverDeleteHistory;
                            tags.Add(item.TagName);
                        }
                        isDocModified = true;
                    }
                }
                else if (hisDoc.DefaultItem.NeverDeleteHistory || hisDoc.DefaultItem.DaysToKeep != daysToKeep)
                {
                    hisDoc.DefaultItem.NeverDeleteHistory = neverDelete;
                    hisDoc.DefaultItem.DaysToKeep = daysToKeep;

                    foreach (HistoryItem item in hisDoc.Items)
                    {
                        item.NeverDeleteHistory = hisDoc.DefaultItem.NeverDeleteHistory;
                        item.DaysToKeep = hisDoc.DefaultItem.DaysToKeep;
                        tags.Add(item.TagName);
                    }
                    isDocModified = true;
                }

                // Returns true even when nothing changed; only Save and the listener call depend
                // on a change.
                if (isDocModified)
                {
                    hisDoc.Save();

                    UpdateHistSettingsEvent?.Invoke(tags, neverDelete, daysToKeep);
                }

                return true;
            }
            catch (Exception e)
            {
                string logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.ChangeSettings", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Changes the save mode of a history file.
        /// A type = 0 saves on tag change.
        /// A type = 1 sets a save frequency, given in param as a number or a tag name.
        /// Any other type sets a trigger, with param being a tag name.
        /// </summary>
        public static bool AddSaveMode(string historyName, int type, string param)
        {
            HistoryDocument hisDoc;
            bool docSaveSave;
            string msg1;
            string msg2;
            ITypeString itag;

            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    msg1 = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg1);
                    return false;
                }

                hisDoc = GetHistoryDocument(historyName);
                if (hisDoc == null)
                {
                    msg1 = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.AddSaveMode", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg1);
                    return false;
                }

                if (hisDoc.DefaultItem == null)
                    hisDoc.DefaultItem = new HistoryItem();

                // docSaveSave records whether any setting changed. When it stays false the method
                // returns false without saving, while ChangeType and RemoveSaveMode return true
                // when nothing changes.
                docSaveSave = false;
                itag = null;

                // The three modes are separate flags, so enabling one does not clear the others,
                // and a document can save on change, by frequency and by trigger at once.
                switch (type)
                {
                    case 0: // Save on tag change
                        // If the mode is already enabled there is no change, and the result is
                        // false.
                        if (!hisDoc.DefaultItem.IsOnTagChanged)
                        {
                            hisDoc.DefaultItem.IsOnTagChanged = true;

                            foreach (HistoryItem item in hisDoc.Items)
                            {
                                item.IsOnTagChanged = true;
                            }
                            docSaveSave = true;
                        }
                        break;

                    case 1: // Save frequency, numeric value or tag name
                        // The parameter is validated only when the frequency mode is off or the
                        // stored value differs. Repeating the current setting returns false before
                        // any check.
                        if (!hisDoc.DefaultItem.IsTimeFrequency || hisDoc.DefaultItem.TimeFrequency != param)
                        {
                            // Text that parses as an int is stored as is without further checks,
                            // including values such as "0" or "-5". Any other text must name an
                            // existing runtime tag that is an ITag. For example "5" is taken as a
                            // number and "Speed" is looked up.
                            if (!int.TryParse(param, out _))
                            {
                                itag = TagManager.GetRuntimeTagFromTagName(param);
                                if (itag is null || TagManager.IsDummyTag(itag))
                                {
                                    msg1 = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                                    msg2 = string.Format(StringTable.ValleTor_Error_TagNotFound, param);
                                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg1 + ". " + msg2);
                                    return false;
                                }

                                // A tag that exists but is not an ITag is refused with its own
                                // message.
                                if (!(itag is ITag))
                                {
                                    msg1 = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                                    msg2 = string.Format(StringTable.ValleTor_Error_ITagNotFound, param);
                                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg1 + ". " + msg2);
                                    return false;
                                }
                            }

                            hisDoc.DefaultItem.IsTimeFrequency = true;
                            // The raw text, a number or a tag name, is stored in both the default
                            // item and every item.
                            hisDoc.DefaultItem.TimeFrequency = param;

                            foreach (HistoryItem item in hisDoc.Items)
                            {
                                item.IsTimeFrequency = true;
                                item.TimeFrequency = param;
                            }
                            docSaveSave = true;
                        }
                        break;

                    default: // Trigger tag
                        // Here the tag is validated on every call, before the change test, so an
                        // invalid trigger is refused even when it equals the stored one.
                        itag = TagManager.GetRuntimeTagFromTagName(param);
                        if (itag is null || TagManager.IsDummyTag(itag))
                        {
                            msg1 = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                            msg2 = string.Format(StringTable.ValleTor_Error_TagNotFound, param);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg1 + ". " + msg2);
                            return false;
                        }

                        if (!(itag is ITag))
                        {
                            msg1 = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.AddSaveMode");
                            msg2 = string.Format(StringTable.ValleTor_Error_ITagNotFound, param);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg1 + ". " + msg2);
                            return false;
                        }

                        if (!hisDoc.DefaultItem.IsTrigger || hisDoc.DefaultItem.SaveTrigger != param)
                        {
                            hisDoc.DefaultItem.IsTrigger = true;
                            // The trigger is kept in two places, the document's Trigger and the
                            // default item's SaveTrigger, and each item gets SaveTrigger;
                            // GetHistoryHeader reports the document's Trigger.
                            hisDoc.Trigger = param;
                            hisDoc.DefaultItem.SaveTrigger = param;

                            foreach (HistoryItem item in hisDoc.Items)
                            {
                                item.IsTrigger = true;
                                item.SaveTrigger = param;
                            }
                            docSaveSave = true;
                        }
                        break;
                }

                if (!docSaveSave)
                    return false;

                hisDoc.Save();

                // Listeners get isAdd true with the same type and parameter that were saved.
                UpdateSaveModeEvent?.Invoke(historyName, true, type, param);

                return true;
            }
            catch (Exception e)
            {
                string msg = string.Format(StringTable.ValleTor_Exception, "ValleTor.AddSaveMode", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg);
                return false;
            }
        }

        /// <summary>
        /// Removes the save mode of a history file.
        /// </summary>
        /// <returns><c>true</c>, if save mode was removed, <c>false</c> otherwise.</returns>
        public static bool RemoveSaveMode(string historyName, int type)
        {
            bool isDocSave;
            HistoryDocument hisDoc;
            string logMsg, err;

            try
            {
                if (string.IsNullOrEmpty(historyName))
                {
                    err = string.Format(StringTable.ValleTor_InvalidParameter, "ValleTor.RemoveSaveMode");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, err);
                    return false;
                }

                hisDoc = GetHistoryDocument(historyName);
                if (hisDoc == null)
                {
                    logMsg = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.RemoveSaveMode", historyName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logMsg);
                    return false;
                }

                if (hisDoc.DefaultItem == null)
                    hisDoc.DefaultItem = new HistoryItem();

                isDocSave = false;
                // Type values mirror AddSaveMode: 0 is on tag change, 1 is frequency and anything
                // else is trigger. Only the flag is cleared; the stored frequency or trigger text
                // stays in the document.
                switch (type)
                {
                    case 0:
                        if (hisDoc.DefaultItem.IsOnTagChanged)
                        {
                            hisDoc.DefaultItem.IsOnTagChanged = false;
                            foreach (HistoryItem item in hisDoc.Items)
                            {
                                item.IsOnTagChanged = false;
                            }
                            isDocSave = true;
                        }
                        break;

                    case 1:
                        if (hisDoc.DefaultItem.IsTimeFrequency)
                        {
                            hisDoc.DefaultItem.IsTimeFrequency = false;
                            foreach (HistoryItem item in hisDoc.Items)
                            {
                                item.IsTimeFrequency = false;
                            }
                            isDocSave = true;
                        }
                        break;

                    default:
                        if (hisDoc.DefaultItem.IsTrigger)
                        {
                            hisDoc.DefaultItem.IsTrigger = false;
                            foreach (HistoryItem item in hisDoc.Items)
                            {
                                item.IsTrigger = false;
                            }
                            isDocSave = true;
                        }
                        break;
                }

                // Listeners are told, with isAdd false and an empty parameter, only when a flag
                // was on. The method returns true in both cases.
                if (isDocSave)
                {
                    hisDoc.Save();

                    //remove all save mode parameters
                    UpdateSaveModeEvent?.Invoke(historyName, false, type, "");

                }

                return true;
            }
            catch (Exception e)
            {
                logMsg = string.Format(StringTable.ValleTor_Exception, "ValleTor.RemoveSaveMode", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logMsg);
                return false;
            }

        }

        /// <summary>
        /// Changes the type or table name of a history file.
        /// </summary>
        public static bool ChangeTableType(string docName, int type, string tableName = null, bool? storeQuality = null)
        {
            HistoryDocument doc;
            string logArgs;
            bool isModified;

            try
            {
                if (string.IsNullOrEmpty(docName))
                {
                    logArgs = string.Format(StringTable.ValleTor_InvalidParameter1, "docName", "ValleTor.ChangeTableType");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                    return false;
                }

                doc = GetHistoryDocument(docName);
                if (doc == null)
                {
                    logArgs = string.Format(StringTable.ValleTor_DocumentNotFound, "ValleTor.ChangeTableType", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                    return false;
                }

                // Only 0 (one table per tag) and 1 (single table) are accepted.
                if (type != 0 && type != 1)
                {
                    logArgs = string.Format(StringTable.ValleTor_InvalidParameter1, "tableType", "ValleTor.ChangeTableType");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                    return false;
                }

                // Table layout applies only to database storage. A missing default item or the
                // proprietary type is logged and returns false.
                if (doc.DefaultItem != null && doc.DefaultItem.HistoryType != 0)
                {
                    isModified = false;
                    if (doc.TableType != type)
                    {
                        doc.TableType = type;
                        isModified = true;
                    }

                    // tableName and storeQuality are applied only when the resulting layout is
                    // single table, and null for either keeps the stored value. For example type 0
                    // with a tableName changes only the layout and ignores the name.
                    if (doc.TableType == 1)
                    {
                        if (tableName != null && doc.TableName != tableName)
                        {
                            doc.TableName = tableName;
                            isModified = true;
                        }

                        // storeQuality is a nullable bool compared with the stored bool through
                        // lifted !=, and the HasValue test keeps null from counting as a change.
                        if (storeQuality.HasValue && doc.StoreQuality != storeQuality)
                        {
                            doc.StoreQuality = storeQuality.Value;
                            isModified = true;
                        }
                    }

                    // Any change drops tables before saving. With a single-table layout every
                    // per-tag table is dropped, and this also runs when only the name or quality
                    // changed. With one table per tag, TableName still holds the earlier
                    // single-table name, which is the table dropSingleTable drops.
                    if (isModified)
                    {
                        if (doc.TableType == 1)
                            cleanTables(doc);
                        else //OneTablePerTag
                            dropSingleTable(doc);

                        doc.Save();
                        // Listeners get the requested type with the table name and quality as
                        // stored after the change.
                        UpdateTableTypeEvent?.Invoke(docName, type, doc.TableName, doc.StoreQuality);
                    }

                    return true;
                }
                else
                {
                    string msg = string.Format(StringTable.ChangeTableType_Proprietary_Error, docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, msg);
                    return false;
                }
            }
            catch (Exception e)
            {
                logArgs = string.Format(StringTable.ValleTor_Exception, "ValleTor.ChangeTableType", e.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Editor, logArgs);
                return false;
            }
        }

        /// <summary>
        /// Drops the per-tag history tables of a document through one DatabaseManager opened on the
        /// default item's connection. The parameter is typed object and cast to HistoryDocument on
        /// each use, so another type throws InvalidCastException, which ChangeTableType catches. A
        /// null document, a missing default item or an empty connection returns without touching
        /// the database.
        /// </summary>
        private static void cleanTables(object c)
        {
            if (c == null)
            {
                return;
            }

            if (((HistoryDocument)c).DefaultItem == null || string.IsNullOrEmpty(((HistoryDocument)c).DefaultItem.DatabaseConnection))
            {
                return;
            }

            string tableName;
            DatabaseManager database;
            database = new DatabaseManager(((HistoryDocument)c).DefaultItem.DatabaseConnection);
            foreach (HistoryItem item in ((HistoryDocument)c).Items)
            {
                // Table names come from each item's Tag; items without one are skipped.
                tableName = item.Tag;
                if (string.IsNullOrEmpty(tableName))
                {
                    continue;
                }

                // A Tag that DatabaseManager does not accept as a table name is converted with
                // TagNameToTableName before the full name is built.
                if (!DatabaseManager.ValidateTableName(tableName))
                {
                    tableName = DatabaseManager.TagNameToTableName(tableName);
                }

                // The full name is "hist_", the table name, "_" and the suffix that GetSuffix
                // gives for the item's own connection. For a tag "Pump1" and a suffix "x" this
                // yields "hist_Pump1_x".
                string tableFullName = "hist_" + tableName + "_" + database.GetSuffix(item.DatabaseConnection);

                database.DropTable(tableFullName);
            }

            // The connection is closed once, after every item has been handled.
            database.Close();
        }

        /// <summary>
        /// Drops the document's single history table, named exactly by TableName with no prefix or
        /// suffix, on the default item's connection. It returns without action when the document,
        /// default item, connection or table name is missing.
        /// </summary>
        private static void dropSingleTable(object c)
        {
            if (c == null)
                return;
            
            if (((HistoryDocument)c).DefaultItem == null)
                return;

            if (string.IsNullOrEmpty(((HistoryDocument)c).DefaultItem.DatabaseConnection))
                return;
            
            if (string.IsNullOrEmpty(((HistoryDocument)c).TableName))
                return;
            
            DatabaseManager database = new DatabaseManager(((HistoryDocument)c).DefaultItem.DatabaseConnection);
            database.DropTable(((HistoryDocument)c).TableName);
            database.Close();
        }
    }
}
