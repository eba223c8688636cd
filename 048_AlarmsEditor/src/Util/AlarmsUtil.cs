using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Editors;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace AlarmsEditor.Util
{
    public partial class AlarmsUtil
    {
        /// <param name="docName"></param>
        /// <param name="alarmType"></param>
        /// <param name="connItem"></param>
        public delegate void UpdateAlarmConfig(string docName, int alarmType, string connItem);

        /// <param name="docName"></param>
        /// <param name="appended"></param>
        /// <param name="tags">If appended is false, this parameter is not used and always is null.</param>
        /// <param name="forceRemove">If true the function not remove otherwise remove only the values that are not in use.</param>
        public delegate void UpdateTagsAlarm(string docName, bool appended, Dictionary<string, List<int>> tags, bool forceRemove);

        /// <summary>
        /// Both delegates are public static fields, so callers outside this class can also
        /// overwrite or invoke them directly; the Register and Unregister methods keep at most one
        /// handler per method.
        /// </summary>
        public static UpdateTagsAlarm UpdateTagsAlarmEvent;
        public static UpdateAlarmConfig UpdateAlarmConfigEvent;

        private static readonly AEditor DocumentEditor = new AEditor();
        private static Dictionary<string, AlarmEnumeration> AlarmEnumerationDictionary = null;

        #region Update Event Methods

        /// <summary>
        /// Method to register the update tag event for the alarm document.
        /// </summary>
        /// <param name="handler"> Handler reference to update the event.</param>
        public static void RegisterUpdateTagsAlarmEvent(UpdateTagsAlarm handler)
        {
            // While the application is being validated no handler is attached, so every raise
            // below finds a null delegate and notifies nobody.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Removing any handler with the same method first means that registering the same
            // method twice leaves a single subscription instead of two.
            if (UpdateTagsAlarmEvent != null)
                UnregisterUpdateTagsAlarmEvent(handler);

            UpdateTagsAlarmEvent += handler;
        }

        /// <summary>
        /// Method to unregister the update tag event for the alarm document.
        /// </summary>
        /// <param name="handler">Handler reference to update the event</param>
        public static void UnregisterUpdateTagsAlarmEvent(UpdateTagsAlarm handler)
        {
            if (UpdateTagsAlarmEvent == null)
                return;

            var delegates = UpdateTagsAlarmEvent.GetInvocationList();

            for (int x = 0; x < delegates.Length; x++)
            {
                var d = delegates[x];
                // Matching is by method only, not by target, so a handler bound to one instance
                // can remove the handler bound to another instance of the same method.
                if (d.Method == handler.Method)
                {
                    // Only the first match is removed; the loop stops right after it because the
                    // invocation list it walks is a snapshot of the delegate before the removal.
                    UpdateTagsAlarmEvent -= (UpdateTagsAlarm)d;
                    break;
                }
            }
        }

        /// <summary>
        /// Method to register the update config alarm event for the alarm documents.
        /// </summary>
        /// <param name="handler">Handler reference to update the event.</param>
        public static void RegisterUpdateAlarmConfigEvent(UpdateAlarmConfig handler)
        {
            // As in the tags event, validation runs never subscribe, so configuration changes are
            // not forwarded to the editors.
            if (LogicalCompiler.ValidatingApplication)
                return;

            // Unregister first, so a handler whose method is already subscribed is replaced rather
            // than being added a second time.
            if (UpdateAlarmConfigEvent != null)
                UnregisterUpdateAlarmConfigEvent(handler);

            UpdateAlarmConfigEvent += handler;
        }

        /// <summary>
        /// Method to unregister the update config alarm event for the alarm documents.
        /// </summary>
        /// <param name="handler">Handler reference to update the event</param>
        public static void UnregisterUpdateAlarmConfigEvent(UpdateAlarmConfig handler)
        {
            if (UpdateAlarmConfigEvent == null)
                return;

            var delegates = UpdateAlarmConfigEvent.GetInvocationList();

            for (int x = 0; x < delegates.Length; x++)
            {
                var d = delegates[x];
                // Matching by method alone means that instances sharing a method replace each
                // other's subscription.
                if (d.Method == handler.Method)
                {
                    UpdateAlarmConfigEvent -= (UpdateAlarmConfig)d;
                    break;
                }
            }
        }

        #endregion

        #region Documents

        /// <summary>
        /// Method to create a new alarm document.
        /// </summary>
        /// <param name="alarmName">Name of the alarm document.</param>
        /// <param name="connectionItem">Connection string if the alarms are saved in database.</param>
        /// <returns>True if the document was created otherwise false.</returns>
        public static bool Create(string alarmName, string connectionItem)
        {
            try
            {
                // An empty name fails before any lookup, so GetAlarmDocument never runs with it.
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarm.Create");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                // The lookup ignores case and any extension, so "Alarms" and "alarms.alm" both
                // count as an existing document and block the create.
                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument != null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_Create_DocumentExits, alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                alarmDocument = new ADocument();
                alarmDocument.Editor = DocumentEditor;
                // The file lives under the alarms folder; a name that contains subfolders keeps
                // them in the combined path.
                alarmDocument.Path = Path.Combine(Paths.AlarmsPath, alarmName);

                // The extension is added only when it is missing; for example "Plant" becomes
                // "Plant.<ext>", while "Plant.<ext>" is left as it is.
                if (!alarmDocument.Path.EndsWith("." + DocumentEditor.Extention))
                    alarmDocument.Path = alarmDocument.Path + "." + DocumentEditor.Extention;

                // With no connection string the document keeps its default storage type, which is
                // not set here.
                if (!string.IsNullOrEmpty(connectionItem))
                {
                    // Save in database
                    alarmDocument.AlarmType = (int)AlarmTypes.Database;
                    alarmDocument.DatabaseConnection = connectionItem;
                }

                // SaveAs receives only the last path segment, while Path above still carries any
                // folders from the original name.
                alarmName = Path.GetFileName(alarmName);
                alarmDocument.SaveAs(alarmName);

                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one raised by SaveAs, is logged and turned into a false
                // result instead of being thrown.
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.Create", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return false;
        }

        /// <summary>
        /// Method to delete an alarm document.
        /// </summary>
        /// <param name="alarmName">Name of the alarm document.</param>
        /// <returns>True if the document was deleted otherwise false.</returns>
        public static bool Delete(string alarmName)
        {
            try
            {
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarm.Delete");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarm.Delete", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                // Every tag is sent with a null list because removal listeners only need the
                // names.
                var tags = new Dictionary<string, List<int>>();

                foreach (AlarmItem item in alarmDocument.Alarms)
                {
                    // Dictionary.Add throws if the document holds the same tag twice with
                    // identical case; the catch below then turns that into a failed delete and the
                    // file is kept.
                    tags.Add(item.Tag, null);
                }

                // Remove the alarm configurations from the tags in the editor.
                var handler = UpdateTagsAlarmEvent;
                // Listeners are told to strip the alarm settings before the file is removed, so
                // they can still resolve the document while they react.
                if (handler != null)
                    handler(alarmName, false, tags, false);

                // A document that the editor lists but that has no file on disk still counts as
                // deleted.
                if (File.Exists(alarmDocument.Path))
                    File.Delete(alarmDocument.Path);

                string debugMessage = string.Format(StringTable.SVAlarms_Delete_Debug, alarmName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, debugMessage);

                return true;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.Delete", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return false;
        }

        /// <summary>
        /// Method to append or update tags in an alarm document.
        /// </summary>
        /// <param name="alarmName">Name of the alarm document.</param>
        /// <param name="tags">Tag names with the alarm types to save.</param>
        /// <param name="neverDelete">If the history is never deleted.</param>
        /// <param name="daysToKeep">Number of days to keep the history.</param>
        /// <returns>True if the tags were saved otherwise false.</returns>
        public static bool UpdateTags(string alarmName, Dictionary<string, List<int>> tags, bool neverDelete, int daysToKeep)
        {
            try
            {
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.AppendTag");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.AppendTag", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                // A null tags dictionary throws here and is reported through the catch rather than
                // as an invalid parameter.
                foreach (KeyValuePair<string, List<int>> entry in tags)
                {
                    string tagName = entry.Key;
                    List<int> alarmTypes = entry.Value;

                    ITypeString typeString = TagManager.GetRuntimeTagFromTagName(tagName);
                    // Dummy tags are treated like unknown names, so the whole update stops on the
                    // first of them.
                    ITag tag = (typeString != null && !TagManager.IsDummyTag(typeString)) ? typeString as ITag : null;

                    // Returning here skips Save, so earlier entries already changed in memory are
                    // dropped and nothing is written.
                    if (tag == null)
                    {
                        string errorMessage = string.Format(StringTable.SVAlarm_UpdateTags_InvalidTag, tagName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                        return false;
                    }

                    bool isNewAlarm = false;
                    // Tag names are compared ignoring case throughout, so "Pump1" and "PUMP1"
                    // refer to the same alarm item.
                    AlarmItem alarm = alarmDocument.Alarms.FirstOrDefault(a => a.Tag.ToUpper() == tagName.ToUpper());

                    if (alarm == null)
                    {
                        // A tag can be configured in only one alarm document.
                        bool configuredInAnotherDocument = false;
                        // Each document is opened again for this check; the current document was
                        // already searched above, so any match found here belongs to another
                        // document.
                        foreach (string docName in AlarmsDocs)
                        {
                            ADocument otherDocument = GetAlarmDocument(docName);
                            if (otherDocument != null && otherDocument.Alarms.FirstOrDefault(a => a.Tag.ToUpper() == tagName.ToUpper()) != null)
                            {
                                string errorMessage = string.Format(StringTable.SVAlarm_AppendTags_AlreadyConfiguredAnotherDoc, tagName, alarmName, docName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                                configuredInAnotherDocument = true;
                                break;
                            }
                        }

                        // A tag that belongs to another document is logged and skipped, and the
                        // remaining tags are still processed.
                        if (configuredInAnotherDocument)
                            continue;

                        alarm = new AlarmItem();
                        isNewAlarm = true;
                    }

                    // The stored name takes the casing of the latest call, even when the item
                    // already existed.
                    alarm.Tag = tagName;
                    // Retention settings are shared: every tag in one call gets the same
                    // neverDelete and daysToKeep values.
                    alarm.TagDescription = tag.Description.ValueString;
                    alarm.NeverDeleteHistory = neverDelete;
                    alarm.Days = daysToKeep;

                    bool isNumeric = tag is ITagNumeric;
                    bool isBool = false;

                    // Only numeric and boolean tags can carry alarms; any other type aborts the
                    // call without saving.
                    if (!isNumeric)
                    {
                        isBool = tag is ITagBool;
                        if (!isBool)
                        {
                            string errorMessage = string.Format(StringTable.SVAlarm_UpdateTags_InvalidTagType, tagName, typeString.StringType);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                            return false;
                        }
                    }

                    // Fields are rebuilt from alarmTypes on every call, so types left out of the
                    // list are cleared, not kept. A null list throws here.
                    alarm.Fields = 0;

                    foreach (int alarmType in alarmTypes)
                    {
                        AlarmFields field = 0;

                        // Codes mean different things per tag type: 0 and 1 map to LoLo and Lo for
                        // numeric tags but to AlarmBit and AlarmBitFalse for boolean tags. Codes 2
                        // to 6 apply to numeric tags only, and on a boolean tag they add no flag
                        // and log nothing.
                        switch (alarmType)
                        {
                            case 0:
                                if (isNumeric)
                                    field = AlarmFields.LoLo;
                                else if (isBool)
                                    field = AlarmFields.True;
                                break;
                            case 1:
                                if (isNumeric)
                                    field = AlarmFields.Lo;
                                else if (isBool)
                                    field = AlarmFields.False;
                                break;
                            case 2:
                                if (isNumeric)
                                    field = AlarmFields.Hi;
                                break;
                            case 3:
                                if (isNumeric)
                                    field = AlarmFields.HiHi;
                                break;
                            case 4:
                                if (isNumeric)
                                    field = AlarmFields.Deviation;
                                break;
                            case 5:
                                if (isNumeric)
                                    field = AlarmFields.Freeze;
                                break;
                            case 6:
                                if (isNumeric)
                                    field = AlarmFields.WatchDog;
                                break;
                            // An unknown code is logged but not fatal; its field stays 0, so the
                            // OR below changes nothing.
                            default:
                                string errorMessage = string.Format(StringTable.SVAlarm_UpdateTags_InvalidType, alarmType);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                                break;
                        }

                        alarm.Fields |= field;
                    }

                    if (isNewAlarm)
                        alarmDocument.Alarms.Add(alarm);
                }

                // The document is saved once after the loop, so a failure after this point leaves
                // every tag in the call saved or every tag unsaved together.
                alarmDocument.Save();

                // Send the update tag alarm event to apply the alarm configurations on the tags in the editor.
                var handler = UpdateTagsAlarmEvent;
                // Listeners receive the dictionary exactly as passed, including tags skipped
                // because another document owns them.
                if (handler != null)
                    handler(alarmName, true, tags, false);

                return true;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.AppendTag", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return false;
        }

        /// <summary>
        /// Method to remove tags from an alarm document.
        /// </summary>
        /// <param name="alarmName">Name of the alarm document.</param>
        /// <param name="tags">Names of the tags to remove.</param>
        /// <returns>True if no error occurred otherwise false.</returns>
        public static bool RemoveTags(string alarmName, List<string> tags)
        {
            try
            {
                // A null or empty list is rejected as an invalid parameter, unlike UpdateTags,
                // which lets an empty dictionary save and raise the event.
                if (tags == null || tags.Count == 0 || string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.RemoveTags");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.RemoveTags", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return false;
                }

                var removedTags = new Dictionary<string, List<int>>();

                foreach (string tagName in tags)
                {
                    if (string.IsNullOrEmpty(tagName))
                        continue;

                    // Only the first item that matches ignoring case is removed; any further
                    // duplicates stay.
                    AlarmItem alarm = alarmDocument.Alarms.FirstOrDefault(a => a.Tag.ToUpper() == tagName.ToUpper());
                    if (alarm != null)
                    {
                        alarmDocument.Alarms.Remove(alarm);
                        // Add throws if the same name appears twice in the input with identical
                        // case; the first item is then already removed in memory but never saved.
                        removedTags.Add(tagName, null);
                    }
                }

                // With nothing matched there is no event and no save, yet the call still returns
                // true.
                if (removedTags.Count > 0)
                {
                    var handler = UpdateTagsAlarmEvent;
                    if (handler != null)
                        handler(alarmName, false, removedTags, false);

                    alarmDocument.Save();
                }

                return true;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.RemoveTags", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return false;
        }

        #endregion

        #region XMLRPC Calls

        //
        // XMLRPC support calls
        //

        /// <summary>
        /// Gets all alarm documents in the project
        /// </summary>
        /// <returns>A list of alarm documents</returns>
        public static IList<string> AlarmsDocs
        {
            // Every access asks the editor again, so the loops below re-enumerate the project each
            // time they start.
            get { return DocumentEditor.GetAllDocuments(); }
        }


        /// <summary>
        /// Method to get the informations of the alarm history
        /// </summary>
        /// <param name="tagName">Name of tag to get save hist</param>
        /// <returns>A string list with:
        /// 1º path to alarm document
        /// 2º NeverDeleteHistory
        /// 3º Days
        /// 4º LoLo
        /// 5º Lo
        /// 6º Hi
        /// 7º HiHi
        /// 8º Deviation
        /// 9º Freeze
        /// 10º WatchDogAlarm
        /// 11º Alarm bit
        /// 12º Alarm bit false
        /// </returns>
        public static List<string> GetAlarmHistoryInfo(string tagName)
        {
            // An empty list means an empty name, no owning document, or no item; otherwise the
            // list always holds exactly 12 entries in the order documented above.
            List<string> alarmHistInfo = new List<string>();

            if (!string.IsNullOrEmpty(tagName))
            {
                // The owning document is found by scanning for the tag, not by the tag's root name
                // as GetSaveHist does, so the two lookups can disagree.
                ADocument doc = GetAlarmHistoryDocumentOfTag(tagName);

                if (doc != null)
                {
                    foreach (AlarmItem item in doc.Alarms)
                    {
                        if (item.Tag != null && item.Tag.ToUpper() == tagName.ToUpper())
                        {
                            alarmHistInfo.Add(doc.FullNameDocument);
                            alarmHistInfo.Add(item.NeverDeleteHistory.ToString());
                            alarmHistInfo.Add(item.Days.ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.LoLo).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Lo).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Hi).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.HiHi).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Deviation).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Freeze).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.WatchDog).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.True).ToString());
                            alarmHistInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.False).ToString());
                            break;
                        }
                    }
                }
            }

            return alarmHistInfo;
        }

        /// <summary>
        /// Method to get the alarm history document of the tag.
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns></returns>
        public static ADocument GetAlarmHistoryDocumentOfTag(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
                return null;

            foreach (string docName in AlarmsDocs)
            {
                // Documents are opened directly by editor name here, without the extension
                // stripping and slash handling used in GetAlarmDocument.
                ADocument doc = DocumentEditor.CreateDocument(docName) as ADocument;
                if (doc != null)
                {
                    foreach (AlarmItem item in doc.Alarms)
                    {
                        // The first document that holds the tag wins; since UpdateTags refuses a
                        // tag already in another document, at most one is expected.
                        if (item.Tag != null && item.Tag.ToUpper() == tagName.ToUpper())
                        {
                            return doc;
                        }
                    }

                }
            }

            return null;
        }

        /// <summary>
        /// Method to get the alarm document related to the tag by the name.
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>Name of the document associated with an tag.</returns>
        public static string GetAlarmDocumentNameByTagName(string tagName)
        {
            ITag tag = TagManager.GetRuntimeTagFromTagName(tagName) as ITag;

            // Both a missing tag and the placeholder returned for unknown names give null.
            if (tag == null || tag.AtomicName == "Invalid Tag")
                return null;

            TagManager tagManager = tag.GetParent();

            // The name of the topmost tag manager is taken as the alarm document name for the tag.
            while (tagManager != null && tagManager.GetParent() != null)
                tagManager = tagManager.GetParent();

            if (tagManager == null)
                return null;

            return tagManager.Name;
        }


        /// <summary>
        /// Method to get the alarm document related to the tag by the name.
        /// </summary>
        /// <param name="tagName">Tag name</param>
        /// <returns>Alarm document or null if the function does not find it.</returns>
        public static ADocument GetAlarmDocumentByTagName(string tagName)
        {
            string docName = GetAlarmDocumentNameByTagName(tagName);

            // The name comes from the tag tree, so a null result can also mean that no alarm
            // document with the root's name exists yet.
            if (!string.IsNullOrEmpty(docName))
            {
                ADocument doc = GetAlarmDocument(docName);
                if (doc != null)
                    return doc;
            }
            return null;
        }

        /// <summary>
        /// Method to get the alarm document.
        /// </summary>
        /// <param name="alarmFile">Alarm file name.</param>
        /// <returns>The alarm document.</returns>
        public static ADocument GetAlarmDocument(string alarmFile)
        {
            if (!string.IsNullOrEmpty(alarmFile))
            {
                // Test without the alarm extension.
                alarmFile = alarmFile.Split('.')[0];

                foreach (string alarmName in AlarmsDocs)
                {
                    // Backslashes are treated as slashes on both sides, and names match ignoring
                    // case in the current culture.
                    if (alarmName.Replace("\\", "/").Equals(alarmFile.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase)
                        || alarmName.Replace("\\", "/").Equals(alarmFile, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return (ADocument)DocumentEditor.CreateDocument(alarmName);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Method to create the string type column for save event tag.
        /// </summary>
        /// <param name="alarmDocument">Document with save events configured.</param>
        /// <param name="column">Name of column.</param>
        /// <returns>True if created column otherwise false.</returns>
        public static bool CreateStringColumnAlarm(ref ADocument alarmDocument, string column)
        {
            // The document is passed by reference but is never reassigned, so the caller's
            // variable is left as it was.
            string connection = alarmDocument.DatabaseConnection;
            /* If alarmDocument.AlarmType is 0 the alarm is saved in file */
            if (!string.IsNullOrEmpty(connection) && alarmDocument.AlarmType == 1)
            {
                DatabaseManager dataBaseManager = new DatabaseManager(connection);
                string documentDirectory = alarmDocument.FullNameDocument;

                // Folders become part of the table name: for "Area\\Sub\\Doc" the prefix is
                // "Area_Sub_", giving "alr_Area_Sub_" + Name + "_" + suffix.
                documentDirectory = documentDirectory.Contains("\\")
                    ? documentDirectory.Substring(0, documentDirectory.LastIndexOf("\\")).Replace("\\", "_") + "_"
                    : "";

                string table = "alr_" + documentDirectory + alarmDocument.Name + "_" + dataBaseManager.GetSuffix(connection);

                // Existing rows get an empty string, which the NOT NULL column requires.
                int result = dataBaseManager.CreateColumn(table, column, "VARCHAR(255) NOT NULL DEFAULT ''");

                // Only a result of -1 counts as success; any other value returned by CreateColumn
                // is reported as false.
                return result == -1;
            }

            return false;
        }

        #endregion

        #region Events

        /// <summary>
        /// Method to get a list of all tags records in an alarm document.
        /// </summary>
        /// <param name="alarmName">Name of the alarm document with the tag.</param>
        /// <returns></returns>
        public static List<string> GetAlarmHistoryTagsList(string alarmName)
        {
            try
            {
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.GetAlarmHistoryTagsList");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return new List<string>();
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.GetAlarmHistoryTagsList", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return new List<string>();
                }

                List<string> tagsList = new List<string>();

                foreach (AlarmItem item in alarmDocument.Alarms)
                {
                    // Items are listed in stored order and a null tag name is returned as null.
                    tagsList.Add(item.Tag);
                }

                return tagsList;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.GetAlarmHistoryTagsList", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return new List<string>();
        }

        /// <summary>
        /// Method to get the alarm header configurations
        /// </summary>
        /// <param name="alarmName">Name of the alarm document</param>
        /// <returns>A string list with:
        /// 1º Connection Type
        /// 2º Connection String (if in database)
        /// </returns>
        public static List<string> GetAlarmHistoryHeader(string alarmName)
        {
            try
            {
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.GetAlarmHistoryHeader");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return new List<string>();
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.GetAlarmHistoryHeader", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return new List<string>();
                }

                List<string> alarmInfo = new List<string>();

                // Any storage type other than File is reported as database, so the list has one
                // entry for file storage and two otherwise.
                if (alarmDocument.AlarmType == (int)AlarmTypes.File)
                {
                    alarmInfo.Add("Proprietary");
                }
                else
                {
                    alarmInfo.Add("Database");
                    alarmInfo.Add(alarmDocument.DatabaseConnection);
                }

                return alarmInfo;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.GetAlarmHistoryHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return new List<string>();
        }

        /// <summary>
        /// Method to query the tag alarm history configurations.
        /// </summary>
        /// <param name="alarmName">Name of the alarm document with the tag.</param>
        /// <param name="tagName">Tag name</param>
        /// <returns>A string list with:
        /// 1º NeverDeleteHistory
        /// 2º Days
        /// 3º Hi
        /// 4º HiHi
        /// 5º Lo
        /// 6º LoLo
        /// 7º Deviation
        /// 8º Freeze
        /// 9º WatchDogAlarm
        /// 10º Alarm bit
        /// 11º Alarm bit false
        /// </returns>
        public static List<string> GetAlarmHistoryTagProperties(string alarmName, string tagName)
        {
            try
            {
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.GetAlarmHistoryTagProperties");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return new List<string>();
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.GetAlarmHistoryTagProperties", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return new List<string>();
                }

                List<string> tagListInfo = new List<string>();

                foreach (AlarmItem item in alarmDocument.Alarms)
                {
                    // Unlike the other lookups this match is exact and case-sensitive, and if the
                    // tag appears more than once its 11 values are appended again.
                    if (item.Tag == tagName)
                    {
                        tagListInfo.Add(item.NeverDeleteHistory.ToString());
                        tagListInfo.Add(item.Days.ToString());
                        // The order here is Hi, HiHi, Lo, LoLo, which differs from
                        // GetAlarmHistoryInfo's LoLo, Lo, Hi, HiHi; callers must index each list
                        // by its own order.
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Hi).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.HiHi).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Lo).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.LoLo).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Deviation).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.Freeze).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.WatchDog).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.True).ToString());
                        tagListInfo.Add(AlarmUtils.IsChecked(item.Fields, AlarmFields.False).ToString());
                    }
                }

                return tagListInfo;
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.GetAlarmHistoryTagProperties", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }

            return new List<string>();
        }

        /// <summary>
        /// Method to save the configurations of conection type from alarm
        /// </summary>
        /// <param name="alarmName">Name of the alarm document</param>
        /// <param name="connectionItem">Connection String</param>
        public static void SetAlarmHistoryHeader(string alarmName, string connectionItem)
        {
            try
            {
                if (string.IsNullOrEmpty(alarmName))
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_InvalidParameter, "SVAlarms.SetAlarmHistoryHeader");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return;
                }

                ADocument alarmDocument = GetAlarmDocument(alarmName);

                if (alarmDocument == null)
                {
                    string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVAlarms.SetAlarmHistoryHeader", alarmName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
                    return;
                }

                // Switching to file storage leaves the stored connection string in place, so it
                // reappears if database storage is chosen again.
                if (string.IsNullOrEmpty(connectionItem))
                {
                    // Save in file
                    alarmDocument.AlarmType = (int)AlarmTypes.File;
                    alarmDocument.Save();
                }
                else
                {
                    // Save in database
                    alarmDocument.AlarmType = (int)AlarmTypes.Database;
                    alarmDocument.DatabaseConnection = connectionItem;
                    alarmDocument.Save();
                }
            }
            catch (Exception ex)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_Exception, "SVAlarms.SetAlarmHistoryHeader", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, errorMessage);
            }
        }

        /// <summary>
        /// Method to get alarm history items
        /// </summary>
        /// <param name="doc">Alarm document</param>
        /// <returns></returns>
        public static List<AlarmHistItem> GetAlarmHistItems(ADocument doc)
        {
            List<AlarmHistItem> tmp = new List<AlarmHistItem>();

            if (doc != null)
            {
                if (doc.AlarmType == (int)AlarmTypes.File)
                {
                    // Every .ALR file under the alarms folder is listed and then filtered by
                    // name: the document path, "_" and the eight-digit day, so the files of a
                    // document whose path extends this one, such as "AB" for "A", are left out.
                    string[] files = Paths.GetFiles(Paths.AlarmsPath, "*.ALR", SearchOption.AllDirectories);
                    // Forward slashes are turned into backslashes so the prefix test matches the
                    // backslash paths returned for the files.
                    var relatedDocPath = Paths.FormPath(Paths.ProjectPath, doc.FullName).Replace("/", "\\");
                    foreach (string file in files)
                    {
                        // The data files of the current alarm document are stored in paths started with the document path.
                        if (file.StartsWith(relatedDocPath + "_", StringComparison.OrdinalIgnoreCase) && file.Length == relatedDocPath.Length + 13 && File.Exists(file))
                        {
                            Mutex fileMutex = null;
                            FileStream alrStream = null;
                            StreamReader alrReader = null;
                            try
                            {
                                bool createdNew;
                                // The mutex is named after the file path with separators replaced
                                // by underscores, so any process using the same name is serialised
                                // with this read.
                                fileMutex = new Mutex(true, file.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                                // When the mutex was created here, initiallyOwned already gives
                                // ownership; only an existing mutex has to be waited for.
                                if (!createdNew)
                                    fileMutex.WaitOne();

                                alrStream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                                alrReader = new StreamReader(alrStream);
                                while (!alrReader.EndOfStream)
                                {
                                    // Lines that fail to parse or have no tag name are skipped,
                                    // and the file is still read to the end.
                                    AlarmEngItem item = AlarmEngItem.Deserialize(alrReader.ReadLine());
                                    if (item != null && !string.IsNullOrEmpty(item.TagName))
                                        tmp.Add(new AlarmHistItem(item));
                                }
                            }
                            catch (Exception ex)
                            {
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, "getAlarmDataFromFile -- ", ex);
                            }
                            finally
                            {
                                // The reader is closed only while its stream is still readable,
                                // which stops the stream below from being closed twice.
                                if (alrReader != null && alrReader.BaseStream.CanRead)
                                {
                                    alrReader.Close();
                                    alrReader = null;
                                }

                                if (alrStream != null && alrStream.CanRead)
                                {
                                    alrStream.Close();
                                    alrStream.Dispose();
                                    alrStream = null;
                                }

                                // If WaitOne was never reached because of an exception,
                                // ReleaseMutex throws from inside finally and the exception leaves
                                // the method.
                                if (fileMutex != null)
                                {
                                    fileMutex.ReleaseMutex();
                                    fileMutex = null;
                                }
                            }
                        }
                    }
                }
                else if (doc.AlarmType == (int)AlarmTypes.Database)
                {
                    string dbConnection = doc.DatabaseConnection;

                    DatabaseManager dataBaseManager = new DatabaseManager(dbConnection);
                    string documentDirectory = doc.FullNameDocument;

                    // This builds the same table name as in CreateStringColumnAlarm, and the two
                    // must stay in sync or the reads miss the table.
                    documentDirectory = documentDirectory.Contains("\\")
                        ? documentDirectory.Substring(0, documentDirectory.LastIndexOf("\\")).Replace("\\", "_") + "_"
                        : "";

                    string tableName = "alr_" + documentDirectory + doc.Name + "_" + dataBaseManager.GetSuffix(dbConnection);

                    // The list built above is replaced with the one returned for the table, so
                    // this branch never mixes in file items.
                    tmp = dataBaseManager.GetAlarmItems(tableName, null, null);
                }
            }

            return tmp;
        }

        /// <summary>
        /// Method to remove the alarm document with the file path.
        /// </summary>
        /// <param name="path">Tags document path (not alarms document path).</param>
        public static void RemoveAlarmDocument(string path)
        {
            if (string.IsNullOrEmpty(path))
                return;

            try
            {
                // A path outside the tags folder becomes an empty string, which File.Exists
                // reports as missing, so nothing is deleted.
                string alarmPath = ConvertTagDocumentPathToAlarmDocumentPath(path);

                if (File.Exists(alarmPath))
                {
                    File.Delete(alarmPath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Method to rename a alarm document with the file path.
        /// </summary>
        /// <param name="oldPath">Old Tags document path (not alarms document path).</param>
        /// <param name="newPath">New Tags document path (not alarms document path).</param>
        public static void RenameAlarmDocument(string oldPath, string newPath)
        {
            if (string.IsNullOrEmpty(oldPath))
                return;

            try
            {
                string oldAlarmPath = ConvertTagDocumentPathToAlarmDocumentPath(oldPath);
                string newAlarmPath = ConvertTagDocumentPathToAlarmDocumentPath(newPath);

                // Sometimes, tag alarm documents even not exist, in this case, we do nothing.
                if (File.Exists(oldAlarmPath))
                {
                    // In some cases File.Move can fail if the file is not closed yet so
                    // we copy them and then delete them.
                    if (File.Exists(newAlarmPath))
                    {
                        File.Delete(newAlarmPath);
                    }

                    File.Copy(oldAlarmPath, newAlarmPath);
                    // If the delete fails after the copy succeeded, both files remain and the
                    // error is swallowed.
                    File.Delete(oldAlarmPath);
                }
            }
            catch { }
        }

        /// <summary>
        /// Method to convert the tag document path to the alarm document path.
        /// </summary>
        /// <param name="tagDocumentPath">Tag document path</param>
        /// <returns>Alarms document path</returns>
        public static string ConvertTagDocumentPathToAlarmDocumentPath(string tagDocumentPath)
        {
            // Contains and Replace match anywhere in the string, so every ".tg" is replaced,
            // including one inside a folder name; "Tags/A/x.tg" becomes "Alarms/A/x.alm" when
            // those are the two folders.
            if (!string.IsNullOrEmpty(tagDocumentPath) && tagDocumentPath.Contains(Paths.TagsPath))
                return tagDocumentPath.Replace(Paths.TagsPath, Paths.AlarmsPath).Replace(".tg", ".alm");
            return "";
        }

        #endregion

        #region Config Window

        /// <summary>
        /// Method to load the configurations of alarm window
        /// </summary>
        /// <param name="docName">Name of the alarm case</param>
        /// <returns>A string list with:
        /// 1º Save type
        /// 2º String connection if save in database
        /// or
        /// A null if error to get the alarm document</returns>
        public static List<string> GetAlarmConfig(string docName)
        {
            List<string> result = null;

            ADocument doc = GetAlarmDocument(docName);
            if (doc != null)
            {
                // The storage type is returned as its integer text, unlike GetAlarmHistoryHeader,
                // which returns "Proprietary" or "Database".
                result = new List<string>
                {
                     doc.AlarmType.ToString(),
                     doc.DatabaseConnection != null ? doc.DatabaseConnection : "",
                };
            }
            else
            {
                string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVTags.GetAlarmConfig", docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);
            }

            return result;
        }

        /// <summary>
        /// Method to save the configurations of alarm window in the alarm document
        /// </summary>
        /// <param name="docName">Name of the alarm document</param>
        /// <param name="saveType">Save type alarm document</param>
        /// <param name="connItem">Connection string if saveType was Database Type</param>
        /// <returns>True if saved with success otherwise false.</returns>
        public static bool SetAlarmConfig(string docName, int saveType, string connItem)
        {
            ADocument doc = GetAlarmDocument(docName);

            if (doc == null)
            {
                string errorMessage = string.Format(StringTable.SVAlarms_DocumentNotFound, "SVTags.SetAlarmConfig", docName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Alarm, errorMessage);
                return false;
            }

            // saveType is stored without any range check, and the connection string is stored even
            // for file storage.
            doc.AlarmType = saveType;
            doc.DatabaseConnection = connItem;

            doc.Save();

            // Update all alarm documents in Designer editors.
            var handler = UpdateAlarmConfigEvent;
            // Listeners receive the name exactly as passed in, which can differ in case or
            // extension from the stored document name.
            if (handler != null)
                handler(docName, saveType, connItem);

            return true;
        }
        #endregion
    }
}
