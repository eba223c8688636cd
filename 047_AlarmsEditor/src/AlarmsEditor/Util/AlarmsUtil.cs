/*
 * Provides static operations that keep alarm-history documents in step with the tags they cover:
 * creating, deleting and renaming documents, adding or removing tags from them, and reading or
 * writing their storage settings. All document access goes through the single shared editor: it
 * lists the project's alarm documents and loads each one by name, and every change is written back
 * with Save. Each tag lookup is case-insensitive and goes through the runtime tag manager. Changes
 * to tags or storage raise the two static delegates so registered listeners can follow along.
 * Reading history either parses per-document text files under a named mutex or queries a database
 * table whose name is built from the document's folder and name. Alarm enumerations are resolved
 * from project settings and cached by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

using Editors;

using Kernel;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

using LogLevel = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace AlarmsEditor.Util
{
    /// <summary>
    /// Class that has the alarms methods
    /// </summary>
    public partial class AlarmsUtil
    {
        /// <summary>
        /// One editor instance shared by every method. It gives the document extension, lists all
        /// alarm documents, loads a document from its listed name, and is set as the Editor of each
        /// newly created document.
        /// </summary>
        private static readonly AEditor editor = new AEditor();

        #region Events

        /// <summary>
        /// Event to Update Tags Alarm
        /// </summary>
        public static UpdateTagsAlarm UpdateTagsAlarmEvent;

        /// <summary>
        /// Method to register Update Tags Alarm Event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public static void RegisterUpdateTagsAlarmEvent(UpdateTagsAlarm handler)
        {
            // While the application is being validated, registration is skipped entirely, so no
            // handler is attached and nothing is raised to it later.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) return; // Avoid do events when validating application

            // On the first registration the handler is simply attached. Later registrations first
            // strip any entry with the same method and then add it once, so registering the same
            // method twice still leaves a single entry.
            if (UpdateTagsAlarmEvent == null)
                UpdateTagsAlarmEvent += handler;
            else
            {
                // Removal is done before the add so the handler cannot pile up in the invocation
                // list when registration is repeated.
                UnregisterUpdateTagsAlarmEvent(handler);
                UpdateTagsAlarmEvent += handler;
            }
        }

        /// <summary>
        /// Method to unregister Update Tags Alarm Event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public static void UnregisterUpdateTagsAlarmEvent(UpdateTagsAlarm handler)
        {
            // With no handlers attached there is nothing to remove, and calling GetInvocationList
            // on null would throw.
            if (UpdateTagsAlarmEvent == null)
                return;

            // The invocation list is copied to an array first, so the delegate can be reassigned
            // with -= while the loop walks the snapshot.
            Delegate[] delegates = UpdateTagsAlarmEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate d = delegates[i];
                // Entries are matched by method only, not by target instance. Every entry that
                // runs the same method is removed, whichever object it was bound to.
                if (d is UpdateTagsAlarm && d.Method == handler.Method)
                    UpdateTagsAlarmEvent -= (UpdateTagsAlarm)d;
            }
        }

        /// <summary>
        /// Event to Update Alarm Config
        /// </summary>
        public static UpdateAlarmConfig UpdateAlarmConfigEvent;

        /// <summary>
        /// Method to register Update Alarm Config Event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public static void RegisterUpdateAlarmConfigEvent(UpdateAlarmConfig handler)
        {
            // Same rule as the tag event: while the application is being validated, no handler is
            // attached.
            if (Kernel.Logic.LogicalCompiler.ValidatingApplication) return; // Avoid do events when validating application

            if (UpdateAlarmConfigEvent == null)
                UpdateAlarmConfigEvent += handler;
            else
            {
                // Any previous entry with the same method is removed before the add, so the
                // handler ends up in the list exactly once.
                UnregisterUpdateAlarmConfigEvent(handler);
                UpdateAlarmConfigEvent += handler;
            }
        }

        /// <summary>
        /// Method to unregister Update Alarm Config Event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public static void UnregisterUpdateAlarmConfigEvent(UpdateAlarmConfig handler)
        {
            // Mirrors the tag-event unregister: return early when nothing is attached, otherwise
            // remove every entry whose method matches.
            if (UpdateAlarmConfigEvent == null)
                return;

            Delegate[] delegates = UpdateAlarmConfigEvent.GetInvocationList();
            for (int i = 0; i < delegates.Length; i++)
            {
                Delegate d = delegates[i];
                if (d is UpdateAlarmConfig && d.Method == handler.Method)
                    UpdateAlarmConfigEvent -= (UpdateAlarmConfig)d;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Method to save tags list property
        /// </summary>
        /// <returns>Properties of events to save</returns>
        public static List<string> GetEventProperties()
        {
            // The list is positional: save-to-disk flag, never-delete flag and days to keep, then
            // the storage type. For example, with SaveType 0 the result is four entries ending in
            // "Proprietary". Otherwise it has five entries: "Database" followed by the connection,
            // or an empty string when none is set.
            List<string> properties = new List<string>
            {
                ProjectSettingsHandler.SaveEventsToDisk.ToString(),
                ProjectSettingsHandler.NeverDeleteEventsHistory.ToString(),
                ProjectSettingsHandler.DaysToKeepEvents.ToString()
            };
            // SaveType 0 is reported as proprietary file storage. Any other value is reported as
            // database storage.
            if (ProjectSettingsHandler.SaveType == 0)
                properties.Add("Proprietary");
            else
            {
                properties.Add("Database");
                if (!string.IsNullOrEmpty(ProjectSettingsHandler.DatabaseConnection))
                    properties.Add(ProjectSettingsHandler.DatabaseConnection);
                else
                    properties.Add("");
            }
            return properties;
        }

        /// <summary>
        /// Method to set events properties
        /// </summary>
        /// <param name="saveEventsToDisk">Save Events To Disk</param>
        /// <param name="neverDeleteEventsHistory">Never Delete Events History</param>
        /// <param name="daysToKeepEvents">Days To Keep Events</param>
        /// <param name="databaseConnection">Database connection</param>
        /// <returns>True if was possible to set properties</returns>
        public static bool SetEventProperties(bool saveEventsToDisk, bool neverDeleteEventsHistory, int daysToKeepEvents, string databaseConnection)
        {
            // Stays false if any settings assignment throws. The empty catch below swallows the
            // exception, so the only sign of failure is the return value.
            bool res = false;
            try
            {
                ProjectSettingsHandler.SaveEventsToDisk = saveEventsToDisk;
                ProjectSettingsHandler.NeverDeleteEventsHistory = neverDeleteEventsHistory;
                ProjectSettingsHandler.DaysToKeepEvents = daysToKeepEvents;

                // Database storage is chosen only when a connection is given and the day count is
                // zero or more. Otherwise the type falls back to 0, and the previously stored
                // connection string is left as it was.
                if (!string.IsNullOrEmpty(databaseConnection) && daysToKeepEvents >= 0)
                {
                    ProjectSettingsHandler.SaveType = 1;
                    ProjectSettingsHandler.DatabaseConnection = databaseConnection;
                }
                else
                    ProjectSettingsHandler.SaveType = 0;
                res = true;
            }
            catch
            {
            }
            return res;
        }

        #region Create Update Delete

        /// <summary>
        /// Method to create atm/atg document
        /// </summary>
        /// <param name="alarmName">Alarm name</param>
        /// <param name="connectionItem">Connection item</param>
        /// <returns>True if was possible to save</returns>
        public static bool Create(string alarmName, string connectionItem)
        {
            try
            {
                // Validation happens in order: an empty name, then a document that already exists
                // under that name. Each failure logs an error and returns false before any file is
                // written.
                ADocument a = null;
                string es;
                bool res = false;

                // Verifying parameters
                if (string.IsNullOrEmpty(alarmName))
                {
                    es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarm.Create");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
                // GetAlarmDocument drops everything from the first dot, so "Pumps" and "Pumps.ext"
                // count as the same existing document.
                a = GetAlarmDocument(alarmName);
                if (a != null)
                {
                    es = string.Format(StringTable.SVAlarms_Create_DocumentExits, alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }

                // Create alarm document
                a = new ADocument();
                // Set Editor
                a.Editor = editor;
                // Create parameters
                a.Path = Path.Combine(Paths.AlarmsPath, alarmName);
                // The editor's extension is appended only when missing. For example, "Area1/Pumps"
                // becomes AlarmsPath/Area1/Pumps plus the extension, while a name already ending
                // in it is kept as is.
                if (!a.Path.EndsWith("." + editor.Extention))
                    a.Path += "." + editor.Extention;
                // A non-empty connection item makes the new document database-backed (AlarmType
                // 1). Otherwise the document keeps whatever AlarmType a new ADocument starts with.
                if (!string.IsNullOrEmpty(connectionItem))
                {
                    a.AlarmType = 1;
                    a.DatabaseConnection = connectionItem;
                }
                // Only the file-name part is passed to SaveAs. The folder part of the name has
                // already gone into Path above.
                alarmName = Path.GetFileName(alarmName) ?? alarmName;
                a.SaveAs(alarmName);
                res = true;
                return res;
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.Create", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
            }
            return false;
        }

        /// <summary>
        /// Method to delete alarm document
        /// </summary>
        /// <param name="alarmName">Alarm name</param>
        /// <returns>True if was possible to delete document</returns>
        public static bool Delete(string alarmName)
        {
            string es;
            bool res = false;
            try
            {
                // Verifying parameters
                if (string.IsNullOrEmpty(alarmName))
                {
                    es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarm.Delete");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
                // The document must exist. A missing one is logged as not found and false is
                // returned without touching any file.
                ADocument a = GetAlarmDocument(alarmName);
                if (a != null)
                {
                    // Listeners receive every tag of the document with a null list of alarm codes,
                    // meaning the whole entry goes away. Dictionary.Add throws if a tag name
                    // repeats; the catch below then logs the error and the file is not deleted.
                    Dictionary<string, List<int>> Tags = new Dictionary<string, List<int>>();
                    foreach (AlarmItem t in a.Alarms)
                        Tags.Add(t.Tag, null);
                    // The removal is announced (second argument false) before the file is deleted,
                    // while the document's path and contents still exist.
                    UpdateTagsAlarmEvent?.Invoke(alarmName, false, Tags, false);

                    string docPath = a.Path;
                    // File.Delete is only attempted when the file is present. A document that is
                    // listed but has no file still counts as deleted and returns true.
                    if (File.Exists(docPath))
                        File.Delete(docPath);

                    es = string.Format(StringTable.SVAlarms_Delete_Debug, alarmName);
                    RuntimeLogger.Log(LogLevel.Information, RuntimeSource.Tags, es);
                    res = true;
                }
                else
                {
                    es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarm.Delete", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
            }
            catch (Exception ex)
            {
                es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.Delete", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
            }
            return res;
        }

        /// <summary>
        /// Method to update alarm tags
        /// </summary>
        /// <param name="alarmName">Alarm name</param>
        /// <param name="tags">Tag name to add or update</param>
        /// <param name="neverDelete">Never delete it from history</param>
        /// <param name="daysToKeep">Days to keep in history</param>
        /// <returns>True if was possible to update tags</returns>
        public static bool UpdateTags(string alarmName, Dictionary<string, List<int>> tags, bool neverDelete, int daysToKeep)
        {
            try
            {
                // Verifying parameters
                if (string.IsNullOrEmpty(alarmName))
                {
                    string es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.AppendTag");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
                ADocument a = GetAlarmDocument(alarmName);
                if (a == null)
                {
                    string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.AppendTag", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
                foreach (KeyValuePair<string, List<int>> kvp in tags)
                {
                    string tag = kvp.Key;
                    List<int> l = kvp.Value;

                    // Get tag
                    ITypeString t = TagManager.GetRuntimeTagFromTagName(tag);
                    // Only real, non-dummy ITag instances are accepted. An unknown tag stops the
                    // whole call with false, and changes made to earlier tags in this call are not
                    // saved because Save is never reached.
                    if (t != null && !TagManager.IsDummyTag(t) && t is ITag)
                    {
                        // Search alarm
                        bool add = false;
                        // Tag names are compared after ToUpper on both sides, so "pump1" updates
                        // the existing entry for "PUMP1".
                        AlarmItem alarm = a.Alarms.FirstOrDefault(aux => aux.Tag.ToUpper() == tag.ToUpper());
                        if (alarm == null)
                        {
                            // Doesn't exist
                            // Verify its another alarm file
                            bool exist = false;
                            // Before a new entry is added, every alarm document is loaded and
                            // searched. A tag already configured in any other document is logged
                            // and skipped, and the remaining tags are still processed.
                            foreach (string alarmDoc in AlarmsDocs)
                            {
                                ADocument doc = GetAlarmDocument(alarmDoc);
                                if (doc != null)
                                {
                                    AlarmItem alarmItem = doc.Alarms.FirstOrDefault(h => h.Tag.ToUpper() == tag.ToUpper());
                                    if (alarmItem != null)
                                    {
                                        string es = string.Format(StringTable.SVAlarm_AppendTags_AlreadyConfiguredAnotherDoc, tag, alarmName, alarmDoc);
                                        RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                                        exist = true;
                                        break;
                                    }
                                }
                            }
                            // The tag is skipped, not rejected, so one conflict does not make the
                            // call return false.
                            if (exist) continue;

                            // Create alarm
                            alarm = new AlarmItem();
                            add = true;
                        }

                        // Validate type
                        alarm.Tag = tag;
                        // The description comes from the live tag, so it is refreshed on every
                        // update, not only when the entry is first created.
                        alarm.TagDescription = ((ITag)t).Description.ValueString;
                        alarm.NeverDeleteHistory = neverDelete;
                        alarm.Days = daysToKeep;
                        // Only numeric and boolean tags can carry alarm history. Any other tag
                        // type ends the call with false before the new entry is added and before
                        // anything is saved.
                        bool isNumeric = t is ITagNumeric;
                        bool isBool = false;
                        if (!isNumeric)
                        {
                            isBool = t is ITagBool;
                            if (!isBool)
                            {
                                string es = string.Format(StringTable.SVAlarm_UpdateTags_InvalidTagType, tag, t.StringType);
                                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                                return false;
                            }
                        }
                        // The flags are rebuilt from scratch, so the codes in the list replace the
                        // entry's previous selection instead of adding to it.
                        alarm.Fields = AlarmFields.None;
                        // Set selected alarms
                        foreach (int alarmType in l)
                        {
                            AlarmFields alarmTypeAdd = AlarmFields.None;
                            // Each code maps to a flag according to the tag's kind. Codes 0 and 1
                            // map to LoLo and Lo on numeric tags, or to BooleanAlarm and
                            // BooleanAlarmFalse on boolean tags. Codes 2 to 6 map only on numeric
                            // tags, to Hi, HiHi, Deviation, Freeze and WatchDog. For example, [0,
                            // 2] on a numeric tag gives LoLo | Hi, while on a boolean tag it gives
                            // just BooleanAlarm.
                            switch (alarmType)
                            {
                                case 0:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.LoLo;
                                    else if (isBool) alarmTypeAdd = AlarmFields.BooleanAlarm;
                                    break;
                                case 1:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.Lo;
                                    else if (isBool) alarmTypeAdd = AlarmFields.BooleanAlarmFalse;
                                    break;
                                case 2:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.Hi;
                                    break;
                                case 3:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.HiHi;
                                    break;
                                case 4:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.Deviation;
                                    break;
                                case 5:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.Freeze;
                                    break;
                                case 6:
                                    if (isNumeric) alarmTypeAdd = AlarmFields.WatchDog;
                                    break;
                                // An unknown code is logged and contributes AlarmFields.None, so
                                // the remaining codes are still applied. A null code list throws
                                // in the foreach and ends up in the outer catch.
                                default:
                                    string es = string.Format(StringTable.SVAlarm_UpdateTags_InvalidType, alarmType);
                                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                                    break;
                            }
                            alarm.Fields |= alarmTypeAdd;
                        }

                        // Add if need
                        if (add)
                            a.Alarms.Add(alarm);
                    }
                    else
                    {
                        string es = string.Format(StringTable.SVAlarm_UpdateTags_InvalidTag, tag);
                        RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                        return false;
                    }
                }
                // Save
                a.Save();
                // Listeners get the caller's own dictionary with the second argument true (added
                // or updated), and this happens only after the document has been saved.
                UpdateTagsAlarmEvent?.Invoke(alarmName, true, tags, false);
                return true;
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.AppendTag", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                return false;
            }
        }

        /// <summary>
        /// Method to remove alarm tags
        /// </summary>
        /// <param name="alarmName">Alarm name</param>
        /// <param name="tags">Tag name to Remove</param>
        /// <returns>True if was possible to remove tag</returns>
        public static bool RemoveTags(string alarmName, List<string> tags)
        {
            try
            {
                // Verifying parameters
                if (tags == null || tags.Count == 0 || string.IsNullOrEmpty(alarmName))
                {
                    // Nothing is done for a null or empty tag list or an empty document name. The
                    // error is logged and false is returned.
                    string es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.RemoveTags");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
                // Tag names that are empty or not present in the document are silently skipped.
                // Only tags that were actually removed are collected for the event.
                ADocument a = GetAlarmDocument(alarmName);
                if (a == null)
                {
                    string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.RemoveTags", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return false;
                }
                // Build event
                Dictionary<string, List<int>> Tags = new Dictionary<string, List<int>>();
                foreach (string tag in tags)
                    if (!string.IsNullOrEmpty(tag))
                    {
                        // Search
                        AlarmItem alarm = a.Alarms.FirstOrDefault(t => t.Tag.ToUpper() == tag.ToUpper());
                        if (alarm != null)
                        {
                            a.Alarms.Remove(alarm);
                            // The key is the caller's spelling of the tag, which can differ in
                            // case from the stored entry. The value is null because the whole
                            // entry is removed.
                            Tags.Add(tag, null);
                        }
                    }
                // With no matches, nothing is raised and nothing is saved, yet the method still
                // returns true.
                if (Tags.Count > 0)
                {
                    // Listeners are notified before the save, so they see the removal even if Save
                    // throws afterwards. In that case the catch still returns false.
                    UpdateTagsAlarmEvent?.Invoke(alarmName, false, Tags, false);
                    // Update
                    a.Save();
                }
                return true;
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.RemoveTags", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                return false;
            }
        }

        #endregion

        #region Misc

        /// <summary>
        /// List of alarms file on current project
        /// </summary>
        public static IList<string> AlarmsDocs
        {
            get 
            {
                // The document list is fetched from the editor on every access. Callers that loop
                // over it and load documents rescan the project each time.
                return editor.GetAllDocuments();
            }
        }

        /// <summary>
        /// Method to get alarms history info
        /// </summary>
        /// <param name="tagName">Tag name to retrieve</param>
        /// <returns>List off info (document path, delete hist, days to keep and fields status)</returns>
        public static List<string> GetAlarmHistoryInfo(string tagName)
        {
            // Returns an empty list when the name is empty or no document holds the tag. On a
            // match it returns twelve strings: the document's full name, the never-delete flag,
            // the days, then nine flags in the order LoLo, Lo, Hi, HiHi, Deviation, Freeze,
            // WatchDog, BooleanAlarm, BooleanAlarmFalse.
            List<string> info = new List<string>();
            if (!string.IsNullOrEmpty(tagName))
            {
                ADocument doc = GetAlarmHistoryDocumentOfTag(tagName);
                if (doc != null)
                {
                    foreach (AlarmItem alarm in doc.Alarms)
                    {
                        // Case-insensitive match, and the loop stops at the first matching entry,
                        // so only one block of values is ever appended.
                        if (alarm.Tag != null && alarm.Tag.ToUpper() == tagName.ToUpper())
                        {
                            info.Add(doc.FullNameDocument);
                            info.Add(alarm.NeverDeleteHistory.ToString());
                            info.Add(alarm.Days.ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.LoLo).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.Lo).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.Hi).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.HiHi).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.Deviation).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.Freeze).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.WatchDog).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.BooleanAlarm).ToString());
                            info.Add(alarm.Fields.IsChecked(AlarmFields.BooleanAlarmFalse).ToString());
                            break;
                        }
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Method to get alarms history document path by tag
        /// </summary>
        /// <param name="tagName">Tag name (Full Name)</param>
        /// <returns>Alarm document, null if does not exist</returns>
        public static ADocument GetAlarmHistoryDocumentOfTag(string tagName)
        {
            // Documents are searched in the order the editor lists them, and the first one
            // containing the tag (case-insensitively) is returned. A null tag name skips the
            // search and returns null.
            if (tagName != null)
                foreach (string d in AlarmsDocs)
                {
                    // Each listed document is loaded in full just to inspect its entries. An entry
                    // that fails to load as an ADocument is skipped.
                    ADocument doc = editor.CreateDocument(d) as ADocument;
                    if (doc != null)
                        foreach (AlarmItem alarm in doc.Alarms)
                            if (alarm.Tag != null && alarm.Tag.ToUpper() == tagName.ToUpper())
                                return doc;
                }
            return null;
        }

        /// <summary>
        /// Method to get alarms history document name by tag
        /// </summary>
        /// <param name="tagName">Tag name (Full Name)</param>
        /// <returns>Full Name of document, null if does not exist</returns>
        public static string GetAlarmDocumentNameByTagName(string tagName)
        {
            ITag t = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
            // Tags that do not resolve, or that resolve to the entry whose AtomicName is "Invalid
            // Tag", give null.
            if (t != null && t.AtomicName != "Invalid Tag")
            {
                // The alarm document is named after the root of the tag's parent chain, so the
                // loop climbs parents until one has no parent of its own.
                TagManager doc = t.GetParent();
                if (doc != null)
                {
                    // Find root
                    while (((AbstractTypeString)doc).GetParent() != null)
                        doc = ((AbstractTypeString)doc).GetParent();

                    return doc.Name;
                }
            }
            return null;
        }

        /// <summary>
        /// Method to get alarms history document path by tag
        /// </summary>
        /// <param name="tagName">Tag name (Full Name)</param>
        /// <returns>Alarm document, null if does not exist</returns>
        public static ADocument GetAlarmDocumentByTagName(string tagName)
        {
            ADocument doc = null;
            // Resolves the tag to its root tag document's name, then loads the alarm document of
            // that name. Null comes back if either step finds nothing.
            string alarmDoc = GetAlarmDocumentNameByTagName(tagName);
            if (!string.IsNullOrEmpty(alarmDoc))
                doc = GetAlarmDocument(alarmDoc);
            else
                return null;

            return doc;
        }

        /// <summary>
        /// Method to get alarm document by name
        /// </summary>
        /// <param name="alarmFile">Alarm file name</param>
        /// <returns>ADocument, null case it doesn't find document</returns>
        public static ADocument GetAlarmDocument(string alarmFile)
        {
            if (!string.IsNullOrEmpty(alarmFile))
            {
                // Everything from the first dot on is dropped, so "Area/Pumps.alm" is searched as
                // "Area/Pumps". A name whose folder contains a dot loses the rest of its path
                // here.
                alarmFile = alarmFile.Split('.')[0];
                // Listed names have backslashes turned into forward slashes and are compared
                // ignoring case. The second test also normalises the requested name, so
                // "Area\Pumps" and "area/pumps" both match a document listed as "Area\Pumps".
                foreach (string d in AlarmsDocs)
                    if (d.Replace("\\", "/").Equals(alarmFile, StringComparison.CurrentCultureIgnoreCase) || d.Replace("\\", "/").Equals(alarmFile.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase))
                        return editor.CreateDocument(d) as ADocument;
            }
            return null;
        }

        /// <summary>
        /// Method to create string column alarm
        /// </summary>
        /// <param name="alarmDocument">Alarm document</param>
        /// <param name="column">Column name</param>
        /// <returns>True if was possible to create</returns>
        public static bool CreateStringColumnAlarm(ref ADocument alarmDocument, string column)
        {
            string db;
            // Only database-backed documents (AlarmType 1) with a connection set can get a column.
            // Anything else returns false without opening a database manager.
            if (alarmDocument.AlarmType == 1 && !string.IsNullOrEmpty(alarmDocument.DatabaseConnection))
                db = alarmDocument.DatabaseConnection;
            else
                return false;
            DatabaseManager dbMan = new DatabaseManager(db);

            string folder = alarmDocument.FullNameDocument;
            // The folder part of the document's full name becomes a prefix with backslashes
            // replaced by underscores. For example, "Plant\Line1\Pumps" gives "Plant_Line1_",
            // while a name with no backslash gives an empty prefix.
            folder = folder.Contains("\\") ? folder.Substring(0, folder.LastIndexOf("\\")).Replace("\\", "_") + "_" : "";

            // Continuing the example, a document named "Pumps" maps to table
            // "alr_Plant_Line1_Pumps_" followed by the suffix the database manager returns for
            // this connection. GetAlarmHistItems builds the same name to read the rows back.
            string table = "alr_" + folder + alarmDocument.Name + "_" + dbMan.GetSuffix(db);
            // The new column is a non-null VARCHAR(255) defaulting to an empty string, so rows
            // that already exist get a value. Success is reported only when CreateColumn returns
            // -1.
            return dbMan.CreateColumn(table, column, "VARCHAR(255) NOT NULL DEFAULT ''") == -1;
        }

        /// <summary>
        /// Method to get Tags history tags (Name List)
        /// </summary>
        /// <param name="alarmName">Alarm document name</param>
        /// <returns>Tags list with name</returns>
        public static List<string> GetAlarmHistoryTagsList(string alarmName)
        {
            try
            {
                // Verifying parameters
                if (string.IsNullOrEmpty(alarmName))
                {
                    string es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.GetAlarmHistoryTagsList");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return new List<string>();
                }
                ADocument a = GetAlarmDocument(alarmName);
                if (a == null)
                {
                    string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.GetAlarmHistoryTagsList", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return new List<string>();
                }
                // Build list
                List<string> tags = new List<string>();
                // Tag names are returned in the document's stored order and spelling. An empty
                // list comes back on any failure, so callers cannot tell an error from a document
                // with no tags.
                foreach (AlarmItem alarm in a.Alarms)
                    tags.Add(alarm.Tag);
                return tags;
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.GetAlarmHistoryTagsList", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                return new List<string>();
            }
        }

        /// <summary>
        /// Method to get Alarm history header
        /// </summary>
        /// <param name="alarmName">Alarm document name</param>
        /// <returns>List with header parameters</returns>
        public static List<string> GetAlarmHistoryHeader(string alarmName)
        {
            try
            {
                // Verifying parameters
                if (string.IsNullOrEmpty(alarmName))
                {
                    string es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.GetAlarmHistoryHeader");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return new List<string>();
                }
                ADocument a = GetAlarmDocument(alarmName);
                if (a == null)
                {
                    string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.GetAlarmHistoryHeader", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return new List<string>();
                }

                // Build info
                List<string> info = new List<string>();
                // AlarmType 0 gives the single entry "Proprietary". Any other type gives
                // "Database" followed by the stored connection.
                if (a.AlarmType == 0)
                    info.Add("Proprietary");
                else
                {
                    info.Add("Database");
                    info.Add(a.DatabaseConnection);
                }
                return info;
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.GetAlarmHistoryHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                return new List<string>();
            }
        }

        /// <summary>
        /// Method to get alarm tag properties
        /// </summary>
        /// <param name="alarmName">Document Name</param>
        /// <param name="tagName">Tag name</param>
        /// <returns>List with nunmeric properties</returns>
        public static List<string> GetAlarmHistoryTagProperties(string alarmName, string tagName)
        {
            try
            {
                // Verifying parameters
                if (string.IsNullOrEmpty(alarmName))
                {
                    string es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.GetAlarmHistoryTagProperties");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return new List<string>();
                }
                ADocument a = GetAlarmDocument(alarmName);
                if (a == null)
                {
                    string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.GetAlarmHistoryTagProperties", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return new List<string>();
                }
                // Build info
                List<string> info = new List<string>();
                // Unlike GetAlarmHistoryInfo, the tag is matched case-sensitively and without a
                // break, and the flags come in the order Hi, HiHi, Lo, LoLo, Deviation, Freeze,
                // WatchDog, BooleanAlarm, BooleanAlarmFalse. Each matching entry appends eleven
                // strings.
                foreach (AlarmItem alarm in a.Alarms)
                    if (alarm.Tag == tagName)
                    {
                        info.Add(alarm.NeverDeleteHistory.ToString());
                        info.Add(alarm.Days.ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.Hi).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.HiHi).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.Lo).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.LoLo).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.Deviation).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.Freeze).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.WatchDog).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.BooleanAlarm).ToString());
                        info.Add(alarm.Fields.IsChecked(AlarmFields.BooleanAlarmFalse).ToString());
                    }
                return info;
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.GetAlarmHistoryTagProperties", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                return new List<string>();
            }
        }

        /// <summary>
        /// Method to set alarm header
        /// </summary>
        /// <param name="alarmName">Document name</param>
        /// <param name="connectionItem">Connection item</param>
        public static void SetAlarmHistoryHeader(string alarmName, string connectionItem)
        {
            // Verifying parameters
            if (string.IsNullOrEmpty(alarmName))
            {
                string es = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.SetAlarmHistoryHeader");
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                return;
            }
            try
            {
                ADocument a = GetAlarmDocument(alarmName);
                if (a == null)
                {
                    string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.SetAlarmHistoryHeader", alarmName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
                    return;
                }
                // Build info
                if (!string.IsNullOrEmpty(connectionItem))
                {
                    // An empty connection item switches the document to proprietary storage but
                    // leaves the previous connection string in place.
                    a.AlarmType = 1;
                    a.DatabaseConnection = connectionItem;
                }
                else
                    a.AlarmType = 0;
                // Saved without raising UpdateAlarmConfigEvent. SetAlarmConfig is the path that
                // notifies listeners of a storage change.
                a.Save();
            }
            catch (Exception ex)
            {
                string es = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.SetAlarmHistoryHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, es);
            }
        }

        /// <summary>
        /// Method to get alarm history items
        /// </summary>
        /// <param name="doc">Document to get information</param>
        /// <returns>Items list</returns>
        public static List<AlarmHistItem> GetAlarmHistItems(ADocument doc)
        {
            // An empty list is returned for a null document or an AlarmType other than 0 or 1.
            List<AlarmHistItem> alarmsDataReaded = new List<AlarmHistItem>();
            if (doc != null)
            {
                if (doc.AlarmType == 0)
                {
                    // Proprietary history is read from every .ALR file under the alarms folder,
                    // including subfolders, whose full path starts with the document's project
                    // path.
                    foreach (string file in Paths.GetFiles(Paths.AlarmsPath, "*.ALR", System.IO.SearchOption.AllDirectories))
                    {
                        // The prefix is the project path joined with the document's full name,
                        // with forward slashes turned into backslashes so it can be compared with
                        // the paths the search returns.
                        string docPath = Paths.FormPath(Paths.ProjectPath, doc.FullName).Replace("/", "\\");
                        if (file.StartsWith(docPath, StringComparison.OrdinalIgnoreCase) && File.Exists(file))
                        {
                            Mutex mutex = null;
                            FileStream fs = null;
                            StreamReader sr = null;
                            try
                            {
                                bool rv;
                                // The mutex name is the file path with separators replaced by
                                // underscores, so any other code opening a mutex of that name is
                                // serialised with this read. The constructor asks for ownership;
                                // rv is false when the mutex already existed and ownership was not
                                // granted.
                                mutex = new Mutex(true, file.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out rv);
                                // When the mutex already existed, the read blocks here until the
                                // current holder releases it. That keeps this reader from
                                // overlapping with whoever holds the same file.
                                if (!rv)
                                    mutex.WaitOne();
                                // Read the file
                                fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                                sr = new StreamReader(fs);
                                while (!sr.EndOfStream)
                                {
                                    // Each line is deserialised on its own. Lines that give null
                                    // or an entry without a tag name are skipped, and the rest
                                    // become history items in file order.
                                    AlarmEngItem e = AlarmEngItem.Deserialize(sr.ReadLine());
                                    if (e != null && !string.IsNullOrEmpty(e.TagName))
                                        alarmsDataReaded.Add(new AlarmHistItem(e));
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on one file is logged and the loop goes on to the next
                                // file. Items already read from the failed file stay in the
                                // result.
                                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Tags, "getAlarmDataFromFile -- ", ex);
                            }
                            finally
                            {
                                // The reader and stream are closed only if still readable, and the
                                // mutex is released last so another holder cannot start before the
                                // file handle is gone.
                                if (sr != null && sr.BaseStream.CanRead)
                                {
                                    sr.Close();
                                    sr = null;
                                }
                                if (fs != null && fs.CanRead)
                                {
                                    fs.Close();
                                    fs.Dispose();
                                    fs = null;
                                }
                                if (mutex != null)
                                {
                                    mutex.ReleaseMutex();
                                    mutex = null;
                                }
                            }
                        }
                    }
                }
                else if (doc.AlarmType == 1)
                {
                    string db = doc.DatabaseConnection;
                    DatabaseManager dbMan = new DatabaseManager(db);

                    // Table
                    string folder = doc.FullNameDocument;
                    // Same folder-prefix rule as CreateStringColumnAlarm, so both methods address
                    // the same table for a given document.
                    folder = folder.Contains("\\") ? folder.Substring(0, folder.LastIndexOf("\\")).Replace("\\", "_") + "_" : "";

                    string table = "alr_" + folder + doc.Name + "_" + dbMan.GetSuffix(db);
                    // The database rows replace the empty list, so the result comes entirely from
                    // GetAlarmItems for this table.
                    alarmsDataReaded = dbMan.GetAlarmItems(table);
                }
            }
            return alarmsDataReaded;
        }
        
        /// <summary>
        /// Method to remove alarm document
        /// </summary>
        /// <param name="path">Document path</param>
        public static void RemoveAlarmDocument(string path)
        {
            if (string.IsNullOrEmpty(path)) return;

            try
            {
                // The tag document path is mapped onto the matching alarm path. Missing files and
                // any I/O error are ignored, so the caller gets no result either way.
                string oldPath = ConvertTagDocumentPathToAlarmDocumentPath(path);
                if (File.Exists(oldPath))
                    File.Delete(oldPath);
            }
            catch { }
        }

        /// <summary>
        /// Method to rename alarm document
        /// </summary>
        /// <param name="oldPath">Old document path</param>
        /// <param name="newPath">New document path</param>
        public static void RenameAlarmDocument(string oldPath, string newPath)
        {
            if (string.IsNullOrEmpty(oldPath)) return;

            // A path outside the tags folder converts to an empty string, which File.Exists
            // rejects, so nothing happens for such paths.
            oldPath = ConvertTagDocumentPathToAlarmDocumentPath(oldPath);
            if (!File.Exists(oldPath)) return;
            newPath = ConvertTagDocumentPathToAlarmDocumentPath(newPath);
            try
            {
                // Check if the new path already exists
                if (File.Exists(newPath))
                {
                    // If the new path already exists, delete it
                    File.Delete(newPath);
                }

                // Move the file to the new path
                File.Copy(oldPath, newPath);
                // The move is done as copy then delete. An existing file at the target was removed
                // first, so the old document replaces it, and any error is swallowed.
                File.Delete(oldPath);
            }
            catch { }
        }

        /// <summary>
        /// Method to convert tag document path to alarm document path
        /// </summary>
        /// <param name="tagDocumentPath">Tag document path</param>
        /// <returns>Tag document path converted to alarm document path</returns>
        public static string ConvertTagDocumentPathToAlarmDocumentPath(string tagDocumentPath)
        {
            // Only paths under the tags folder convert. Anything else, including null or empty
            // input, gives an empty string.
            if (string.IsNullOrEmpty(tagDocumentPath) || !tagDocumentPath.Contains(Paths.TagsPath))
                return "";
            // For example, TagsPath\Area\Pumps.tg becomes AlarmsPath\Area\Pumps.alm.
            return tagDocumentPath.Replace(Paths.TagsPath, Paths.AlarmsPath).Replace(".tg", ".alm");
        }

        /// <summary>
        /// Method to get alarm config
        /// </summary>
        /// <param name="docName">Document name</param>
        /// <returns>List with alarm config</returns>
        public static List<string> GetAlarmConfig(string docName)
        {
            List<string> res = null;
            ADocument doc = GetAlarmDocument(docName);
            // The result is two strings: AlarmType as a number and the connection, with a missing
            // connection shown as an empty string. Unlike most readers here, a missing document
            // gives null, not an empty list.
            if (doc != null)
                res = new List<string> { doc.AlarmType.ToString(), (doc.DatabaseConnection != null) ? doc.DatabaseConnection : "" };
            else
            {
                string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVTags.GetAlarmConfig", docName);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Alarm, es);
            }
            return res;
        }

        /// <summary>
        /// Method to set alarm config
        /// </summary>
        /// <param name="docName">Document name</param>
        /// <param name="saveType">save type</param>
        /// <param name="connItem">Pool name if its DB</param>
        /// <returns>True if was possible to set alarm config</returns>
        public static bool SetAlarmConfig(string docName, int saveType, string connItem)
        {
            ADocument doc = GetAlarmDocument(docName);
            if (doc != null)
            {
                // saveType and connItem are stored as given, with no check of their range or
                // emptiness.
                doc.AlarmType = saveType;
                doc.DatabaseConnection = connItem;
                doc.Save();

                // The delegate is copied to a local first, so a concurrent unregister between the
                // null check and the call cannot leave it null. Listeners are told only after the
                // save.
                UpdateAlarmConfig handler = UpdateAlarmConfigEvent;
                if (handler != null)
                    handler(docName, saveType, connItem);

                return true;
            }

            string es = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVTags.SetAlarmConfig", docName);
            RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Alarm, es);
            return false;
        }

        /// <summary>
        /// Method to get tag save configuration
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <param name="showLog">Show errors in log</param>
        /// <returns>Save config</returns>
        public static List<string> GetSaveHist(string tagName, bool showLog = true)
        {
            string es;
            // Null is returned for an empty name, an unknown tag, a tag with no parent document,
            // or a root document with no alarm document of the same name. showLog only controls
            // whether the first two cases are logged.
            if (string.IsNullOrEmpty(tagName))
            {
                if (showLog)
                {
                    es = string.Format(StringTable.SVTags_SaveHist_Error_Param, "SVTags.GetSaveHist");
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Alarm, es);
                }
                return null;
            }

            if (TagManager.GetRuntimeTagFromTagName(tagName) is ITag tg)
            {
                // Get Tag document
                TagManager doc = tg.GetParent();
                if (doc != null)
                {
                    // Climbs to the root tag document, whose name is also the name of its alarm
                    // document.
                    while (doc.GetParent() != null)
                        doc = doc.GetParent();

                    // Search config
                    ADocument alarm = GetAlarmDocument(doc.Name);
                    if (alarm != null)
                    {
                        List<string> vls = new List<string>();
                        // The stored tag is matched case-insensitively, and entries with no tag
                        // are ignored.
                        AlarmItem a = alarm.Alarms.FirstOrDefault(t => t.Tag != null && t.Tag.ToUpper() == tagName.ToUpper());
                        if (a != null)
                        {
                            // An alarmed tag gives ["True", days]. For example, an entry with Days
                            // 30 gives ["True", "30"].
                            vls.Add(true.ToString());
                            vls.Add(a.Days.ToString());
                        }
                        else
                        {
                            // A tag in a document with alarm history but no entry of its own gives
                            // ["False", "0"], not null.
                            vls.Add(false.ToString());
                            vls.Add(0.ToString());
                        }
                        return vls;
                    }
                }
            }
            else
            {
                if (showLog)
                {
                    string rs = string.Format(StringTable.SVTags_SaveHist_Error_NoTag, "SVTags.GetSaveHist", tagName);
                    RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Alarm, rs);
                }
                return null;
            }

            return null;
        }

        /// <summary>
        /// Method to set configuration to save tag history
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <param name="saveAlarmHist">Save alarm history</param>
        /// <param name="daysToKeep">Days to keep alarm history</param>
        /// <param name="tg">Tag whose parent is used when the runtime tag has none</param>
        /// <returns>True if success</returns>
        public static bool SetSaveHist(string tagName, bool saveAlarmHist, int daysToKeep, ITag tg)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                string es = string.Format(StringTable.SVTags_SaveHist_Error_Param, "SVTags.SetSaveHist");
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Alarm, es);
                return false;
            }

            // The runtime tag is required. When it resolves but has no parent, the parent of the
            // supplied tg is used to find the document.
            ITag t = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

            if (t != null)
            {
                // Get Tag document
                TagManager doc = t.GetParent() != null ? t.GetParent() : ((AbstractTag)tg).Parent;
                if (doc != null)
                {
                    // As in GetSaveHist, the alarm document is looked up by the name of the root
                    // tag document.
                    while (doc.GetParent() != null)
                        doc = doc.GetParent();

                    // Search config
                    ADocument alarm = GetAlarmDocument(doc.Name);
                    if (alarm != null)
                    {
                        Dictionary<string, List<int>> tags = new Dictionary<string, List<int>>();
                        List<int> vls = new List<int>();

                        // The flags are collected from the tag's enabled alarms only when history
                        // is being turned on. With saveAlarmHist false, f stays None and the code
                        // list stays empty.
                        AlarmFields f = AlarmFields.None;
                        if (saveAlarmHist)
                        {
                            if (t is TagNumeric numericTag)
                            {
                                // Numeric
                                if (numericTag.IsLimitAlarmLoLoEnabled)
                                {
                                    vls.Add(0);
                                    f |= AlarmFields.LoLo;
                                }
                                if (numericTag.IsLimitAlarmLoEnabled)
                                {
                                    vls.Add(1);
                                    f |= AlarmFields.Lo;
                                }
                                if (numericTag.IsLimitAlarmHiHiEnabled)
                                {
                                    vls.Add(2);
                                    f |= AlarmFields.HiHi;
                                }
                                if (numericTag.IsLimitAlarmHiEnabled)
                                {
                                    vls.Add(3);
                                    f |= AlarmFields.Hi;
                                }
                                if (numericTag.IsDeviationAlarmEnabled)
                                {
                                    vls.Add(0);
                                    f |= AlarmFields.Deviation;
                                }
                                if (numericTag.IsFreezeAlarmEnabled)
                                {
                                    vls.Add(1);
                                    f |= AlarmFields.Freeze;
                                }
                                if (numericTag.IsWatchDogAlarmEnabled)
                                {
                                    vls.Add(0);
                                    f |= AlarmFields.WatchDog;
                                }
                                if (numericTag.IsEnumerationAlarmEnabled)
                                {
                                    vls.Add(0);
                                    f |= AlarmFields.EnumerationAlarm;
                                }
                            }
                            else if (t is TagBool booleanTag)
                            {
                                // Boolean
                                if (booleanTag.BooleanAlarm.IsEnabled.ValueBool)
                                {
                                    vls.Add(0);
                                    f |= AlarmFields.BooleanAlarm;
                                }
                                if (booleanTag.BooleanAlarmFalse.IsEnabled.ValueBool)
                                {
                                    vls.Add(1);
                                    f |= AlarmFields.BooleanAlarmFalse;
                                }
                            }
                        }

                        // List updated tag
                        tags.Add(tagName, vls);

                        // Search alarm to check if tag already alarmed
                        AlarmItem a = alarm.Alarms.FirstOrDefault(v => v.Tag != null && v.Tag.ToUpper() == tagName.ToUpper());
                        // Four outcomes depend on whether an entry already exists and whether
                        // history is requested. A missing entry is created only when history is
                        // on. An existing entry has its retention updated but keeps its current
                        // Fields. An existing entry is removed when history is off. When there is
                        // no entry and history is off, nothing changes, but the document is still
                        // saved and the event still raised.
                        if (a == null)
                        {
                            if (saveAlarmHist)
                            {
                                a = new AlarmItem();
                                a.Tag = tagName;
                                alarm.Alarms.Add(a);
                                a.Fields = f;
                                // A day count of 0 marks the entry as never deleted. For example,
                                // daysToKeep 0 sets NeverDeleteHistory true and Days 0, while 15
                                // sets false and 15.
                                a.NeverDeleteHistory = daysToKeep == 0;
                                a.Days = daysToKeep;
                            }
                        }
                        else if (saveAlarmHist)
                        {
                            a.NeverDeleteHistory = daysToKeep == 0;
                            a.Days = daysToKeep;
                        }
                        else
                            alarm.Alarms.Remove(a);
                        // The save happens before listeners are told. The event carries the root
                        // tag document's name, the on/off flag, the single-tag dictionary and true
                        // as its last argument.
                        alarm.Save();

                        UpdateTagsAlarm ev = UpdateTagsAlarmEvent;
                        if (ev != null)
                            ev(doc.Name, saveAlarmHist, tags, true);
                        return true;
                    }
                }
            }
            else
            {
                string es = string.Format(StringTable.SVTags_SaveHist_Error_NoTag, "SVTags.SetSaveHist", tagName);
                RuntimeLogger.Log(LogLevel.Error, RuntimeSource.Alarm, es);
                return false;
            }
            return false;
        }

        /// <summary>
        /// Method to get alarm enumeration type by tag name
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>String with enumeration type</returns>
        public static string GetEnumerationTypeByTagName(string tagName)
        {
            if (tagName == null)
                return null;

            ITag t = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(tagName) as ITag;
            // Only numeric tags carry an alarm enumeration name. Any other tag, or one that does
            // not resolve, gives null.
            if (!(t is TagNumeric))
                return null;

            // The enumeration named on the tag is matched against the tag's current value text.
            string enName = ((TagNumeric)t).AlarmEnumeration;
            return GetEnumerationType(enName, t.ValueString);
        }

        /// <summary>
        /// A cache of enumerations already found, keyed by exact name and created on first use.
        /// </summary>
        private static Dictionary<string, AlarmEnumeration> alarmEnumerations = null;
        /// <summary>
        /// Method to get alarm enumeration
        /// </summary>
        /// <param name="enumName">Enumeration name</param>
        /// <returns>Alarm enumeration, null if not exist</returns>
        public static AlarmEnumeration GetAlarmEnumeration(string enumName)
        {
            if (string.IsNullOrEmpty(enumName))
                return null;
            if (alarmEnumerations == null)
                alarmEnumerations = new Dictionary<string, AlarmEnumeration>();
            // A hit returns the cached object without re-reading the settings. A miss rescans
            // every serialised enumeration in the project settings, and a name that is never found
            // is rescanned on each call.
            if (alarmEnumerations.TryGetValue(enumName, out AlarmEnumeration alarmEnumeration))
            {
                return alarmEnumeration;
            }
            foreach (string e in ProjectSettingsHandler.AlarmEnumerationConfig)
            {
                AlarmEnumeration al = AlarmEnumeration.Deserialize(e);
                // The first deserialised enumeration with exactly this name wins and is cached.
                // Entries that fail to deserialise are skipped.
                if (al != null && al.Name == enumName)
                {
                    alarmEnumerations.Add(enumName, al);
                    return al;
                }
            }
            return null;
        }

        /// <summary>
        /// Method to get alarm enumeration type
        /// </summary>
        /// <param name="enumName">Enumeration name</param>
        /// <param name="tagValue">Tag value</param>
        /// <returns>String with enumeration config type, null if not exist</returns>
        public static string GetEnumerationType(string enumName, string tagValue)
        {
            return GetEnumerationType(GetAlarmEnumeration(enumName), tagValue);
        }

        /// <summary>
        /// Method to get alarm enumeration type
        /// </summary>
        /// <param name="alarmEnumeration">Alarm enumeration object</param>
        /// <param name="tagValue">Tag value</param>
        /// <returns>String with enumeration type</returns>
        public static string GetEnumerationType(AlarmEnumeration alarmEnumeration, string tagValue)
        {
            // A null value or an unknown enumeration gives null. So does a value that matches no
            // item.
            if (tagValue == null) return null;
            if (alarmEnumeration != null)
            {
                AlarmEnumerationConfig e;
                // In plain mode the item's Value must equal the tag value text exactly. In hex
                // mode only items written with a 0x prefix take part, and they are compared by
                // their decimal value.
                if (!alarmEnumeration.IntAsHex)
                    e = alarmEnumeration.Items.FirstOrDefault(i => i.Value == tagValue);
                else
                    e = alarmEnumeration.Items.FirstOrDefault(i =>
                    {
                        if (!i.Value.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase)) return false;
                        // For example, an item "0x1A" converts to 26 and matches tag value "26". A
                        // Value with the prefix but invalid hex digits makes Convert throw out of
                        // this method.
                        uint a = Convert.ToUInt32(i.Value, 16);
                        return a.ToString() == tagValue;
                    });

                // A matching item's own Type is returned when set. Otherwise the result is
                // "Enumeration(" plus the enumeration name plus ")", for example
                // "Enumeration(PumpStates)".
                if (e != null)
                    if (string.IsNullOrEmpty(e.Type))
                        return string.Format("Enumeration({0})", alarmEnumeration.Name);
                    else
                        return e.Type;
            }
            return null;
        }

        #endregion

        #endregion
    }

}
