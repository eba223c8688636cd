/*
 * Manages tags-group documents and the alarm notification entries stored in them, through static
 * methods that share one TGroupEditor instance. Most operations first resolve a group name to a
 * document with GetTagsGroupDocument, which scans the editor's document list and matches on the
 * full path or the last path segment. They then read or edit the document's Tags or
 * AlarmNotification lists, and call Save only after a change succeeds. Tag-list operations return
 * a bool and log why they failed, while notification operations return numeric status codes. The
 * dictionary built by AlarmNotificationItemAsDictionary uses the same keys that CreateNotification
 * recognizes.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.Notifications;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Messages;
using System.Collections.Generic;
using System.IO;
using System;
using System.Reflection;
using System.Linq;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace TagsGroupEditor.Util
{
    public class TagsGroupUtil
    {
        /// <summary>
        /// Shared by every method here: it lists existing group documents, creates document objects
        /// from their paths, and supplies the file extension used when a new group is created.
        /// </summary>
        private static readonly TGroupEditor _editor = new TGroupEditor();

        /// <summary>
        /// Creates the specified tags group
        /// </summary>
        /// <param name="groupName">Name of the tags groups</param>
        /// <returns>Return true in case of success, otherwise false</returns>
        public static bool CreateTagsGroup(string groupName)
        {
            // Stays false on every path except a completed SaveAs, so an invalid name, an existing
            // group or an exception all return false.
            bool result = false;
            try
            {
                // Names rejected by TagManager.CheckPathName are only logged; nothing is created
                // and the method returns false.
                if (!TagManager.CheckPathName(groupName))
                {
                    string error = String.Format(StringTable.SVTags_Exception_InvalidCharacteres, "group name", "SVTags.CreateTagsGroup");
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTags, error);
                }
                else
                {
                    // Looks for an existing group through the same name matching the other methods
                    // use. A match on the last segment alone also counts, so "Area2/Pumps" is
                    // refused when "Area1/Pumps" already exists.
                    TagsGroupDocument doc = GetTagsGroupDocument(groupName);
                    if (doc != null)
                    {
                        string str = string.Format(StringTable.SVTags_CreateTagsGroup_DocumentExits, groupName);
                        RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, str);
                    }
                    else
                    {
                        doc = new TagsGroupDocument();
                        doc.Editor = _editor;
                        // The name may contain subfolders. For example, "Area1/Pumps" becomes the
                        // tags-group folder joined with "Area1/Pumps", and the editor's extension
                        // is then appended to it.
                        doc.Path = Path.Combine(Paths.TagsGroupPath, groupName);

                        // Appends the extension only when it is missing, so "Pumps" and
                        // "Pumps.<ext>" both end up at the same file path.
                        if (!doc.Path.EndsWith("." + _editor.Extention))
                        {
                            doc.Path = doc.Path + "." + _editor.Extention;
                        }
                        // After the path is fixed, only the last segment is kept as the document
                        // name. "Area1/Pumps" is saved under the name "Pumps" at the full path
                        // built above.
                        groupName = Path.GetFileName(groupName);

                        doc.SaveAs(groupName);
                        string str = string.Format(StringTable.CreateTagsGroup_Debug, groupName);
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SmartToolTagsDatabase, str);
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from lookup, path handling or saving is logged with its message
                // and turned into a false result rather than rethrown.
                string str = string.Format(StringTable.SVTags_Exception, "SVTags.CreateTagsGroup", e.Message);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, str);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Deletes the specified tags group
        /// </summary>
        /// <param name="groupName">Name of tags group </param>
        /// <returns>Return true in case of success, otherwise false</returns>
        public static bool DeleteTagsGroup(string groupName)
        {
            bool result = false;
            try
            {
                TagsGroupDocument doc;

                if (string.IsNullOrEmpty(groupName))
                {
                    string error = string.Format(StringTable.SVTags_InvalidParam, "SVTags.DeleteTagsGroup");
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                }
                else
                {
                    // A group that cannot be found is logged and returns false without touching
                    // the file system.
                    doc = GetTagsGroupDocument(groupName);
                    if (doc == null)
                    {
                        string error = string.Format(StringTable.SVTags_DocumentNotFound, "SVTags.DeleteTagsGroup", groupName);
                        RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                    }
                    else
                    {
                        // The file is deleted only if it is still on disk. A group that is listed
                        // but whose file is already gone is still reported as deleted.
                        if (File.Exists(doc.Path))
                        {
                            File.Delete(doc.Path);
                        }
                        string info = string.Format(StringTable.DeleteTagsGroup_Debug, groupName);
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.SmartToolTagsDatabase, info);
                        // True means the group was found. It does not show that a file was
                        // actually removed.
                        result = true;
                    }
                }
            }
            catch (Exception e)
            {
                string str = string.Format(StringTable.SVTags_Exception, "SVTags.DeleteTagsGroup", e.Message);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, str);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Adds the tags in the specified tags group
        /// </summary>
        /// <param name="groupName">Name of the group tags</param>
        /// <param name="tagsName">Tags name</param>
        /// <returns>Return true in case of success</returns>
        public static bool AddTagsToGroup(string groupName, List<string> tagsName)
        {
            try
            {
                // Each early return here happens before anything is changed, so the document on
                // disk stays untouched.
                if (string.IsNullOrEmpty(groupName))
                {
                    string error = string.Format(StringTable.SVTags_InvalidParam, "SVTags.AddTagsToGroup");
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                    return false;
                }

                TagsGroupDocument doc = GetTagsGroupDocument(groupName);
                if (doc == null)
                {
                    string error = string.Format(StringTable.SVTags_DocumentNotFound, "SVTags.AddTagsToGroup", groupName);
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                    return false;
                }
                
                bool added = false;
                // A null tagsName throws at this loop, and the catch below turns that into false.
                foreach (string tagName in tagsName)
                {
                    if (string.IsNullOrEmpty(tagName))
                        continue;
                    
                    // This pass only logs a notice for exact, case-sensitive duplicates. Whether a
                    // tag is added is decided by the case-insensitive lookup that follows, so
                    // "PUMPA" against an existing "pumpA" is skipped without a notice.
                    foreach (TagsGroupItem item in doc.Tags)
                    {
                        if (item.TagName.Equals(tagName))
                        {
                            RuntimeLogger.Log(MessageSeverity.Notice, RuntimeSource.SmartToolTagsDatabase, string.Format(StringTable.SVTags_Exception_AlreadyUsedTag, tagName, groupName));
                        }
                    }
                    // Adds the name only when no existing entry matches it ignoring case. Names
                    // repeated within tagsName are therefore added once, because the first copy is
                    // already in doc.Tags when the second is checked.
                    TagsGroupItem tgItem = doc.Tags.FirstOrDefault(i => i.TagName.ToUpper() == tagName.ToUpper());
                    if (tgItem == null)
                    {
                        ITypeString runtimeTag = TagManager.GetRuntimeTagFromTagName(tagName);
                        {
                            // Only names that resolve to a real runtime tag are accepted. A
                            // missing tag, a dummy tag, or a result that is not an ITag is logged
                            // and skipped, and the remaining names are still processed.
                            if (runtimeTag != null && !TagManager.IsDummyTag(runtimeTag) && runtimeTag is ITag)
                            {
                                tgItem = new TagsGroupItem(tagName);
                                // Keeps a trailing entry with an empty name in last place. With
                                // Tags [A, B, ""], Count is 3, so the new item goes to index 2 and
                                // the list becomes [A, B, new, ""].
                                if (doc.Tags.Count > 0 && String.IsNullOrEmpty(doc.Tags[doc.Tags.Count - 1].TagName))
                                {
                                    doc.Tags.Insert(doc.Tags.Count - 1, tgItem);
                                }
                                else
                                {
                                    doc.Tags.Add(tgItem);
                                }

                                added = true;

                            }
                            else
                            {
                                string error = String.Format(StringTable.AddTagsToGroup_InvalidTag, tagName, groupName);
                                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                            }
                        }
                    }
                }
                // Saves only if at least one tag was added. A call whose tags were all already
                // present or all invalid returns false and writes nothing.
                if (!added)
                    return false;
                doc.Save();
                return true;
            }
            catch (Exception e)
            {
                string str = string.Format(StringTable.SVTags_Exception, "SVTags.AddTagsToGroup", e.Message);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, str);
                return false;
            }
        }

        /// <summary>
        /// Removes the tags, if it is possible
        /// </summary>
        /// <param name="groupName">Name of the group tags</param>
        /// <param name="tagsName">Tags name</param>
        /// <returns>Return true in case of success</returns>
        public static bool RemoveTagsFromGroup(string groupName, List<string> tagsName)
        {
            try
            {
                if (string.IsNullOrEmpty(groupName))
                {
                    string error = string.Format(StringTable.SVTags_InvalidParam, "SVTags.RemoveTagsFromGroup");
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                    return false;
                }

                TagsGroupDocument doc = GetTagsGroupDocument(groupName);
                if (doc == null)
                {
                    string error = string.Format(StringTable.SVTags_DocumentNotFound, "SVTags.RemoveTagsFromGroup", groupName);
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                    return false;
                }

                bool removed = false;
                // A null tagsName throws here and is turned into false by the catch, as in
                // AddTagsToGroup.
                foreach (string tagName in tagsName)
                {
                    if (string.IsNullOrEmpty(tagName))
                        continue;
                    // Matches ignoring case and removes only the first matching entry for each
                    // requested name.
                    TagsGroupItem tagItem = doc.Tags.FirstOrDefault(i => i.TagName.ToUpper() == tagName.ToUpper());
                    if (tagItem != null)
                    {
                        doc.Tags.Remove(tagItem);
                        removed = true;
                    }
                }

                // As with adding, the document is saved only when something changed. If no name
                // matched, the method returns false.
                if (!removed)
                    return false;
                doc.Save();
                return true;
            }
            catch (Exception e)
            {
                string str = string.Format(StringTable.SVTags_Exception, "SVTags.RemoveTagsFromGroup", e.Message);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, str);
                return false;
            }
        }

        /// <summary>
        /// Gets the tags names in the specified tags group
        /// </summary>
        /// <param name="docName">Name of the tags group</param>
        /// <param name="showError">Informs if an exception should be displayed</param>
        /// <returns>Returns all tags of the tags group</returns>
        public static List<string> GetTagsFromGroup(string docName, bool showError = false)
        {
            List<string> tagsName = new List<string>();

            // Unlike the other methods, this one has no try/catch, and a missing group returns an
            // empty list rather than null. The not-found message is logged only when showError is
            // true.
            TagsGroupDocument doc = GetTagsGroupDocument(docName);
            if (doc == null)
            {
                if (showError)
                {
                    string error = string.Format(StringTable.SVTags_DocumentNotFound, "SVTags.GetTagsFromGroup", docName);
                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, error);
                }
                return tagsName;
            }

            // Keeps the stored order and letter case, and drops entries with empty names such as a
            // trailing blank entry.
            foreach (TagsGroupItem tag in doc.Tags)
            {
                if (!string.IsNullOrEmpty(tag.TagName))
                    tagsName.Add(tag.TagName);
            }

            return tagsName;
        }

        /// <summary>
        /// Gets the tags names in the specified tags group id
        /// </summary>
        /// <param name="groupId">Id of the tags group</param>        
        /// <returns>Returns all tags of the tags group</returns>
        public static List<string> GetTagsFromGroupId(string groupId)
        {
            List<string> tagsName = new List<string>();

            // An empty id, or one that TagManager cannot map to a name, returns an empty list.
            // GetTagsFromGroup is called with its default showError=false, so nothing is logged
            // either.
            if (!string.IsNullOrEmpty(groupId))
            {
                string name = TagManager.GetTagsGroupName(groupId);
                if (!string.IsNullOrEmpty(name))
                {
                    tagsName = GetTagsFromGroup(name);
                }
            }
            return tagsName;
        }

        /// <summary>
        /// Gets all existing tags in all tags group
        /// </summary>
        /// <param name="upperDocName">Informs if document name should be uppercase</param>
        /// <returns>Return all tags in all tags group</returns>
        public static Dictionary<string, List<string>> GetAllTagsGroup(bool upperDocName)
        {
            Dictionary<string, List<string>> result = new Dictionary<string, List<string>>();
            // Reloads every listed document through the editor instead of using
            // GetTagsGroupDocument, so each group appears once under its own listed path.
            foreach (string path in TagsGroupDocs)
            {
                // The key is the listed path with backslashes turned into forward slashes. For
                // example, "Area1\Pumps" becomes "Area1/Pumps", or "AREA1/PUMPS" when upperDocName
                // is true.
                string name = path.Replace("\\", "/");
                TagsGroupDocument td = _editor.CreateDocument(path) as TagsGroupDocument;
                if (td != null)
                {
                    List<string> tags = new List<string>();
                    foreach (TagsGroupItem tagItem in td.Tags)
                    {
                        // Tag names are always uppercased and empty names are dropped, whatever
                        // upperDocName is set to.
                        if (!string.IsNullOrEmpty(tagItem.TagName))
                            tags.Add(tagItem.TagName.ToUpper());
                    }
                    
                    if (upperDocName)
                        name = name.ToUpper();

                    // Dictionary.Add throws ArgumentException if two paths produce the same key,
                    // such as "Area1/pumps" and "AREA1/Pumps" when upperDocName is true. There is
                    // no catch in this method.
                    result.Add(name, tags);
                }
            }
            return result;
        }

        /// <summary>
        /// Populates tags groups dictionary
        /// </summary>
        public static void PopulateTagsGroupDic()
        {
            // Uses LoadAllDocuments rather than the path list from TagsGroupDocs. Entries that are
            // not tags-group documents, or that have an empty Id, are left out of the map.
            IList<IDocument> tagsGroupDocs = _editor.LoadAllDocuments();
            Dictionary<string, string> groupDic = new Dictionary<string, string>();
            foreach (IDocument document in tagsGroupDocs)
            {
                TagsGroupDocument document_ = document as TagsGroupDocument;
                if (document_ == null)
                    continue;

                if (string.IsNullOrEmpty(document_.Id))
                    continue;

                // When two documents share an Id, the one loaded later replaces the earlier name,
                // so the map holds one name per Id.
                if (!groupDic.ContainsKey(document_.Id))
                    groupDic.Add(document_.Id, document_.FullNameDocument);
                else
                    groupDic[document_.Id] = document_.FullNameDocument;
            }
            // Gives TagManager the whole Id-to-full-name map in a single call once all documents
            // have been read.
            TagManager.PopulateTagsGroupDic(groupDic);
        }

        /// <summary>
        /// Gets all tags group
        /// </summary>
        public static IList<string> TagsGroupDocs
        {
            // Asks the editor again on every access, so each GetTagsGroupDocument lookup and each
            // GetAllTagsGroup call lists the documents afresh. The entries are paths that can be
            // passed to CreateDocument.
            get { return _editor.GetAllDocuments(); }
        }

        /// <summary>
        ///  Gets the notification info of a specifiec tag group
        /// </summary>
        /// <param name="groupName">Tag group name</param>
        /// <returns>returns notification info</returns>
        public static List<AlarmNotificationItem> GetNotificationInfo(string groupName)
        {
            // An empty name and an unknown group both return null, not an empty list, so callers
            // have to check for null.
            if (string.IsNullOrEmpty(groupName))
            {

                string info = string.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.GetNotificationInfo");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return null;
            }

            TagsGroupDocument doc = GetTagsGroupDocument(groupName);
            if (doc == null)
            {
                string info = string.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.GetNotificationInfo", groupName);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return null;
            }

            var result = new List<AlarmNotificationItem>();
            // Copies the item references into a new list. Adding to or removing from the returned
            // list leaves the document's own list unchanged, but the items are the same objects.
            foreach (AlarmNotificationItem notification in doc.AlarmNotification.AlarmNotificationItems)
            {
                result.Add(notification);
            }

            return result;
        }

        /// <summary>
        ///  Gets the notification info of a specifiec tag group and alias
        /// </summary>
        /// <param name="groupName">Tag group name</param>
        /// <param name="notificationAlias">Notification alias</param>
        /// <returns>returns notification info</returns>
        public static AlarmNotificationItem GetNotificationInfo(string groupName, string notificationAlias)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                string info = string.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.GetNotificationInfo");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return null;
            }

            if (string.IsNullOrEmpty(notificationAlias))
            {
                string info = string.Format(StringTable.SVTags_EmptyNotification, "SVTags.GetNotificationInfo");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return null;
            }

            TagsGroupDocument doc = GetTagsGroupDocument(groupName);
            if (doc == null)
            {
                string info = string.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.GetNotificationInfo", groupName);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return null;
            }
            
            // The alias is matched ignoring case. CreateNotification and DeleteNotification
            // compare aliases with ==, so they match letter case exactly.
            AlarmNotificationItem notification = doc.AlarmNotification.AlarmNotificationItems.FirstOrDefault(delegate (AlarmNotificationItem notification) { return String.Equals(notification.Alias, notificationAlias, StringComparison.OrdinalIgnoreCase); });

            if (notification != null)
                return notification;

            // A missing alias, like an empty input or an unknown group, is logged and returns
            // null, so callers cannot tell these cases apart by the result.
            string info2 = string.Format(StringTable.SVTags_InvalidNotification, "SVTags.GetNotificationInfo", groupName);
            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info2);
            return null;
        }

        /// <summary>
        /// Converts the AlarmNotificationItem to Dictionary
        /// </summary>
        /// <param name="item">AlarmNotificationItem</param>
        /// <returns>Returns a dictionary with the AlarmNotificationItem</returns>
        public static Dictionary<string, string> AlarmNotificationItemAsDictionary(AlarmNotificationItem item)
        {
            // Flattens one notification into strings. The keys match ignoring case, bool flags
            // become "True" or "False", and the Email and WhatsApp entries join the aliases of
            // that type with ";", for example "ops;shift". These keys are the ones
            // CreateNotification recognizes. A null item throws.
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                { "Alias", item.Alias},
                { "LoLo", item.IsLoLo.ToString()},
                { "Lo", item.IsLo.ToString()},
                { "Hi", item.IsHi.ToString()},
                { "HiHi", item.IsHiHi.ToString()},
                { "Deviation", item.IsDeviation.ToString()},
                { "Freeze", item.IsFreeze.ToString()},
                { "True", item.IsTrue.ToString()},
                { "False", item.IsFalse.ToString()},
                { "Email", String.Join(";", item.NotificationItems.Where(notification => notification.NotificationType == NotificationType.EmailUser).Select(notification => notification.Alias).ToList())},
                { "WhatsApp", String.Join(";", item.NotificationItems.Where(notification => notification.NotificationType == NotificationType.WhatsAppUser).Select(notification => notification.Alias).ToList())},
                { "Subject", item.Subject},
                { "Body", item.Body},
                { "IsEnabled", item.IsEnabled},
            };
        }

        /// <summary>
        /// Gets the notification info of a specifiec tag group as a list of dictionaries
        /// </summary>
        /// <param name="groupName">Tag group name</param>
        /// <returns>returns notification info</returns>
        public static List<Dictionary<string, string>> GetNotificationInfoAsDictionaryList(string groupName)
        {
            // Returns null exactly when GetNotificationInfo does, meaning an empty or unknown
            // group. A group with no notifications gives an empty list.
            List<AlarmNotificationItem> notificationItems = GetNotificationInfo(groupName);
            if (notificationItems == null)
                return null;

            return notificationItems.Select(item => AlarmNotificationItemAsDictionary(item)).ToList();
        }

        /// <summary>
        ///  Gets the notification info of a specifiec tag group and alias as a dictionary
        /// </summary>
        /// <param name="groupName">Tag group name</param>
        /// <param name="notificationAlias">Notification alias</param>
        /// <returns>returns notification info as a Dictionary<string, string></returns>
        public static Dictionary<string, string> GetNotificationInfoAsDictionary(string groupName, string notificationAlias)
        {
            // Returns null for an empty name, an empty alias, an unknown group or an unknown
            // alias. The reason is only written to the log.
            var notificationItem = GetNotificationInfo(groupName, notificationAlias);
            if (notificationItem == null)
                return null;
            
            return AlarmNotificationItemAsDictionary(notificationItem);
        }

        /// <summary>
        ///  Create notification item in alarm notification
        /// </summary>
        /// <param name="groupName">Tag group name</param>
        /// <param name="alias">Notification item alias</param>
        /// <param name="properties">Dictionary with properties</param>
        /// <returns>
        /// 0 - success
        /// 1 - empty Tags Group
        /// 2 - empty Notification
        /// 3 - tag group not found
        /// 4 - invalid property
        /// 5 - invalid property value
        /// 6 - whatsapp invalid
        /// 7 - whatsapp not found
        /// 8 - email invalid
        /// 9 - email not found
        /// 10 - duplicate notification
        /// </returns>
        public static int CreateNotification(string groupName, string alias, Dictionary<string, string> properties)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                string info = String.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.CreateNotification");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return 1;
            }

            if (string.IsNullOrEmpty(alias))
            {
                string info = String.Format(StringTable.SVTags_EmptyNotification, "SVTags.CreateNotification");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return 2;
            }

            TagsGroupDocument doc = GetTagsGroupDocument(groupName);
            if (doc == null)
            {
                string info = String.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.CreateNotification", groupName);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return 3;
            }

            // Works as create-or-update: an item with exactly this alias is edited, and otherwise
            // a new one is built. Aliases here match letter case, so "Alarm1" does not find
            // "alarm1".
            var oldNotification = doc.AlarmNotification.AlarmNotificationItems.Find(alarmNotification => alarmNotification.Alias == alias);
            // Stays -1 for a new item, so it is appended at the end. For an existing item it holds
            // that item's index, so the edited copy replaces it in place.
            int position = -1;
            AlarmNotificationItem newNotification;

            if (oldNotification == null)
            {
                newNotification = new AlarmNotificationItem(alias);
            }
            else
            {
                position = doc.AlarmNotification.AlarmNotificationItems.IndexOf(oldNotification);
                // Edits are made on a clone, and the document list is changed only after every
                // property is validated. Any early return below therefore leaves the stored list
                // as it was and saves nothing.
                newNotification = (AlarmNotificationItem)oldNotification.Clone();
            }
            // With null or empty properties, the item is stored and saved as it is, either a new
            // item with only its alias or an unchanged copy of the existing one.
            if (properties != null && properties.Count > 0)
            {
                // Makes property keys case-insensitive. When the caller's dictionary already uses
                // OrdinalIgnoreCase it is used directly, so the Remove calls below also delete
                // "Alias", "WhatsApp" and "Email" from the caller's own dictionary.
                if (properties.Comparer != StringComparer.OrdinalIgnoreCase)
                    properties = new Dictionary<string, string>(properties, StringComparer.OrdinalIgnoreCase);

                // The Alias key is only checked: an empty value returns 2 and a clash with another
                // item returns 10. It is then removed so that the reflection loop does not see it.
                if (properties.TryGetValue("Alias", out var property))
                {
                    if (String.IsNullOrEmpty(property))
                    {
                        string info = String.Format(StringTable.SVTags_EmptyNotification, "SVTags.CreateNotification");
                        RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                        return 2;
                    }

                    // The search uses the supplied value, and the entry being edited is not
                    // counted as a duplicate of itself.
                    var duplicateNotification = doc.AlarmNotification.AlarmNotificationItems.Find(alarmNotification => alarmNotification.Alias == property);
                    if (duplicateNotification != null && duplicateNotification != oldNotification)
                    {
                        string info = String.Format(StringTable.SVTags_DuplicatedNotification, "SVTags.CreateNotification", property);
                        RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                        return 10;
                    }
                    // Removed so that the generic property loop below does not look for an "Alias"
                    // property.
                    properties.Remove("Alias");
                }

                // A WhatsApp value replaces every existing WhatsApp entry. The old ones are
                // cleared first, so a blank value just removes them all.
                if (properties.TryGetValue("WhatsApp", out property))
                {
                    foreach (NotificationItem item in newNotification.NotificationItems.Where(notification => notification.NotificationType == NotificationType.WhatsAppUser).ToList())
                    {
                        newNotification.NotificationItems.Remove(item);
                    }
                    if (property.Trim() != "")
                    {
                        // The value is a ";" list. For example, " ops ; shift " gives "ops" and
                        // "shift" after trimming, and each is checked in turn.
                        string[] properties_ = property.Split(";");
                        foreach (string prop_ in properties_)
                        {
                            string whatsappAlias = prop_.Trim();
                            // Each alias must exist in the project's WhatsApp settings, matched
                            // ignoring case. Otherwise the method returns 7.
                            if (ProjectSettingsHandler.WhatsApps.FirstOrDefault(whatsAppSetting => String.Equals(whatsAppSetting.Alias, whatsappAlias, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                string info = String.Format(StringTable.SVTags_InvalidWhatsApp, "SVTags.CreateNotification", whatsappAlias);
                                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                                return 7;
                            }
                            // Checks all of the item's entries, emails included, with an exact
                            // alias match. A repeat such as "ops;ops" returns 9 at the second
                            // "ops".
                            if (newNotification.NotificationItems.FirstOrDefault(item => item.Alias == whatsappAlias) != null)
                            {
                                string info = String.Format(StringTable.SVTags_DuplicatedWhatsApp, "SVTags.CreateNotification", whatsappAlias);
                                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                                return 9;
                            }
                            // The second argument is false for WhatsApp entries and true in the
                            // Email block below.
                            newNotification.AddItem(whatsappAlias, false);
                        }
                    }
                    properties.Remove("WhatsApp");
                }

                // Works like the WhatsApp block: existing email entries are replaced by the ";"
                // list, and each alias is checked against the project's email settings ignoring
                // case.
                if (properties.TryGetValue("Email", out property))
                {
                    // A null Email value skips this block and leaves the key in place. The
                    // reflection loop then handles it under the name "IsEmail".
                    if (property != null)
                    {
                        foreach (NotificationItem item in newNotification.NotificationItems.Where(notification => notification.NotificationType == NotificationType.EmailUser).ToList())
                        {
                            newNotification.NotificationItems.Remove(item);
                        }
                        if (property.Trim() != "")
                        {
                            string[] properties_ = property.Split(";");
                            foreach (string prop_ in properties_)
                            {
                                string mailAlias = prop_.Trim();
                                // An alias with no matching email setting returns 6.
                                if (ProjectSettingsHandler.Emails.FirstOrDefault(emailSetting => String.Equals(emailSetting.Alias, mailAlias, StringComparison.OrdinalIgnoreCase)) == null)
                                {
                                    string info = String.Format(StringTable.SVTags_InvalidEmail, "SVTags.CreateNotification", mailAlias);
                                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                                    return 6;
                                }
                                // The check covers all entries, including WhatsApp ones added just
                                // above. An exact alias already present returns 8.
                                if (newNotification.NotificationItems.FirstOrDefault(item => item.Alias == mailAlias) != null)
                                {
                                    string info = String.Format(StringTable.SVTags_DuplicatedEmail, "SVTags.CreateNotification", mailAlias);
                                    RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                                    return 8;
                                }
                                newNotification.AddItem(mailAlias, true);
                            }
                        }
                        // Removed only when the block ran, so that the generic loop below does not
                        // also handle the Email key.
                        properties.Remove("Email");
                    }
                }

                // IgnoreCase lets keys such as "subject" find a property named Subject. Only
                // public instance properties are considered.
                const BindingFlags flags = BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance;
                foreach (var prop in properties)
                {
                    // Flag-style keys map by position to their Is-prefixed property names, so
                    // "HiHi" becomes "IsHiHi". Any key not in this list, such as "Subject" or
                    // "IsEnabled", is looked up by its own name.
                    string[] mappingProperties = {"LoLo", "Lo", "Hi", "HiHi", "Deviation", "Freeze", "True", "False", "Email"};
                    string[] equivalentMappingProperties = {"IsLoLo", "IsLo", "IsHi", "IsHiHi", "IsDeviation", "IsFreeze", "IsTrue", "IsFalse", "IsEmail"};
                    string n;
                    // Matching ignores case, so "lolo" maps to "IsLoLo" just as "LoLo" does.
                    if (!Array.Exists(mappingProperties, e => string.Equals(e, prop.Key, StringComparison.OrdinalIgnoreCase)))
                    {
                        n = prop.Key;
                    }
                    else
                    {
                        n = equivalentMappingProperties[Array.FindIndex(mappingProperties, e => string.Equals(e, prop.Key, StringComparison.OrdinalIgnoreCase))];
                    }
                    // A key with no matching property returns 4. Properties set before it stay
                    // only on the unsaved copy, so the document is unchanged.
                    PropertyInfo propertyInfo = newNotification.GetType().GetProperty(n, flags);
                    if (propertyInfo == null)
                    {
                        string info = String.Format(StringTable.SVTags_InvalidProperty, "SVTags.CreateNotification", n);
                        RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                        return 4;
                    }
                    // Only string and bool properties can be set. A string value is assigned as
                    // given, including null or empty.
                    if (propertyInfo.PropertyType == typeof(string))
                        propertyInfo.SetValue((object)newNotification, prop.Value);
                    else if (propertyInfo.PropertyType == typeof(bool))
                    {
                        bool result;
                        // bool.TryParse accepts "true" or "False" in any letter case, but rejects
                        // values like "1" or "yes", which return 5.
                        if (!bool.TryParse(prop.Value, out result))
                        {
                            string info = String.Format(StringTable.SVTags_InvalidPropertyValue, "SVTags.CreateNotification", n);
                            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                            return 5;
                        }
                        propertyInfo.SetValue((object)newNotification, (object)result);
                    }
                    else
                    {
                        // A matching property of any other type is treated as invalid, and the
                        // method returns 4.
                        string info = String.Format(StringTable.SVTags_InvalidProperty, "SVTags.CreateNotification", n);
                        RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                        return 4;
                    }
                }
            }

            // The edited or new item is put into the list only after every property is checked,
            // which keeps failed calls from changing the document.
            if (position == -1)
            {
                doc.AlarmNotification.AlarmNotificationItems.Add(newNotification);
            }
            else
            {
                doc.AlarmNotification.AlarmNotificationItems[position] = newNotification;
            }
            // Success saves the whole document and returns 0.
            doc.Save();
            return 0;
        }

        /// <summary>
        ///  Delete notification item in alarm notification
        /// </summary>
        /// <param name="groupName">Tag group name</param>
        /// <param name="alias">Notification item alias</param>
        /// <returns>
        /// 0 - success
        /// 1 - empty Tags Group
        /// 2 - empty Notification
        /// 3 - tag group not found
        /// 4 - notification not found in Tags Group
        /// </returns>
        public static int DeleteNotification(string groupName, string alias)
        {
            if (string.IsNullOrEmpty(groupName))
            {
                string info = String.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.DeleteNotification");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return 1;
            }

            if (string.IsNullOrEmpty(alias))
            {
                string info = String.Format(StringTable.SVTags_EmptyNotification, "SVTags.DeleteNotification");
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return 2;
            }

            TagsGroupDocument doc = GetTagsGroupDocument(groupName);
            if (doc == null)
            {
                string info = String.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.DeleteNotification", groupName);
                RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info);
                return 3;
            }

            // Matches the alias exactly, including letter case, and removes only the first match
            // before saving.
            AlarmNotificationItem deleteNotification = doc.AlarmNotification.AlarmNotificationItems.FirstOrDefault(notification => notification.Alias == alias);

            if (deleteNotification != null)
            {
                doc.AlarmNotification.AlarmNotificationItems.Remove(deleteNotification);
                doc.Save();
                return 0;
            }

            // An alias with no exact match returns 4 and saves nothing.
            string info2 = String.Format(StringTable.SVTags_InvalidNotification, "SVTags.DeleteNotification", groupName);
            RuntimeLogger.Log(MessageSeverity.Information, RuntimeSource.SmartToolTagsDatabase, info2);
            return 4;
        }

        /// <summary>
        /// Gets the tags group document
        /// </summary>
        /// <param name="docPath">Tags group doc path</param>
        /// <returns>Returns the tags group document</returns>
        public static TagsGroupDocument GetTagsGroupDocument(string docPath)
        {
            // An empty or null name returns null without listing documents.
            if (!string.IsNullOrEmpty(docPath))
            {
                // Keeps only the text before the first '.', which drops an extension:
                // "Area1/Pumps.<ext>" becomes "Area1/Pumps". A name that contains a dot, such as
                // "v1.2/Pumps", is cut to "v1".
                docPath = docPath.Split('.')[0];
                foreach (string path in TagsGroupDocs)
                {
                    // Listed paths are compared with forward slashes, so backslash and slash forms
                    // of the same path match.
                    string format = path.Replace("\\", "/");
                    // The first test is a full-path match, ignoring case, with slashes normalized
                    // on both sides. "area1\pumps" finds "Area1/Pumps".
                    if (format.Equals(docPath.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase))
                    {
                        return _editor.CreateDocument(path) as TagsGroupDocument;
                    }

                    // A top-level document is compared with the whole name. A nested one is
                    // compared by its last segment only, so "Pumps" also finds "Area1/Pumps".
                    if (!format.Contains("/"))
                    {
                        if (format.Equals(docPath, StringComparison.CurrentCultureIgnoreCase))
                            return _editor.CreateDocument(path) as TagsGroupDocument;
                    }
                    else
                    {
                        // Takes the last segment of the listed path. The first listed path that
                        // matches wins, so two folders that both hold "Pumps" resolve to whichever
                        // the editor lists first.
                        format = format.Split('/')[format.Split('/').Length - 1];

                        if (format.Equals(docPath, StringComparison.CurrentCultureIgnoreCase))
                            return _editor.CreateDocument(path) as TagsGroupDocument;
                    }
                }
            }

            // Reached when no listed path matches. A match whose created document is not a
            // TagsGroupDocument also gives null, through the 'as' cast above.
            return null;
        }
    }
}
