/*
 * Reads and edits tags-group documents and the alarm notifications stored in them, all through one
 * shared static editor instance. Every operation that takes a group name resolves it with
 * GetTagsGroupDocument, which scans the editor's document list on each call and loads the first
 * match, so no lookup is cached. Adding and removing tags saves only when the collection actually
 * changed, while notification edits save once every supplied value has passed validation. Tag-list
 * methods report failure as false or an empty list after logging through RuntimeLogger, while the
 * notification methods return null or a numeric status code. AlarmNotificationItemAsDictionary
 * uses the key names that CreateNotification recognizes, so a notification can be read out as
 * strings, edited and passed back in.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using ConfigSuite.Notifications;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;

namespace TagsGroupEditor.Util
{
    #region TagsGroupUtil
    public class TagsGroupUtil
    {
        /// <summary>
        /// The one editor instance shared by every method: it lists documents (GetAllDocuments,
        /// LoadAllDocuments), loads them by path (CreateDocument), supplies the file extension, and
        /// is attached to each newly created document before it is saved.
        /// </summary>
        private static TGroupEditor TagsGroupEditor = new TGroupEditor();

        #region Public Methods

        /// <summary>
        /// Create SVTags Group Document
        /// </summary>
        /// <param name="groupName">Group name</param>
        /// <returns>True creation status</returns>
        public static bool CreateTagsGroup(string groupName)
        {
            bool ret = false;
            TagsGroupDocument tagsGroup = null;
            try
            {
                // The name is checked with TagManager.CheckPathName before anything touches the
                // disk; a rejected name is logged and returns false without an exception.
                if (!Kernel.Tag.TagManager.CheckPathName(groupName))
                {
                    string msg = string.Format(StringTable.SVTags_Exception_InvalidCharacteres, "group name", "SVTags.CreateTagsGroup");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    return ret;
                }

                // An existing document with a matching name makes creation fail, so an existing
                // group is never overwritten; see GetTagsGroupDocument for how names are matched.
                tagsGroup = TagsGroupUtil.GetTagsGroupDocument(groupName);
                if (tagsGroup != null)
                {
                    string msg = string.Format(StringTable.SVTags_CreateTagsGroup_DocumentExits, groupName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    return ret;
                }
                else
                {
                    tagsGroup = new TagsGroupDocument();
                    tagsGroup.Editor = TagsGroupEditor;
                    // The path is rooted at Paths.TagsGroupPath, so groupName may carry
                    // subfolders; for example "Area/Pumps" is combined with TagsGroupPath and then
                    // gets "." plus the editor's extension appended, unless the path already ends
                    // with it.
                    tagsGroup.Path = System.IO.Path.Combine(Paths.TagsGroupPath, groupName);
                    if (!tagsGroup.Path.EndsWith("." + TagsGroupEditor.Extention))
                    {
                        tagsGroup.Path += "." + TagsGroupEditor.Extention;
                    }
                }

                //Keep only the file name
                groupName = System.IO.Path.GetFileName(groupName);

                // SaveAs receives only the final path segment (in the example above, "Pumps"),
                // while the full location is already held in tagsGroup.Path; the debug message
                // below also uses this short name.
                tagsGroup.SaveAs(groupName);

                ret = true;
                string debugMsg = String.Format(StringTable.CreateTagsGroup_Debug, groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Tags, debugMsg);
            }
            catch (Exception ex)
            {
                // Any exception from validation, lookup or saving is logged with its message and
                // reported as false rather than rethrown.
                string msg = string.Format(StringTable.SVTags_Exception, "SVTags.CreateTagsGroup", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Delete SVTags Group Document
        /// </summary>
        /// <param name="groupName">Group name</param>
        /// <returns>True deletion status</returns>
        public static bool DeleteTagsGroup(string groupName)
        {
            bool ret = false;
            TagsGroupDocument tagsGroup;

            try
            {
                // A null or empty name is logged as an invalid parameter and returns false without
                // any lookup.
                if (!String.IsNullOrEmpty(groupName))
                {
                    tagsGroup = TagsGroupUtil.GetTagsGroupDocument(groupName);

                    if (tagsGroup != null)
                    {
                        // The file is deleted only if it exists on disk, but success is reported
                        // whenever the document was found in the editor's list, even if there was
                        // no file to delete.
                        if (System.IO.File.Exists(tagsGroup.Path))
                        {
                            System.IO.File.Delete(tagsGroup.Path);
                        }
                        string msg = string.Format(StringTable.DeleteTagsGroup_Debug, groupName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.Tags, msg);
                        ret = true;
                    }
                    else
                    {
                        string msg = string.Format(StringTable.SVTags_DocumentNotFound, "SVTags.DeleteTagsGroup", groupName);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    }
                }
                else
                {
                    string msg = string.Format(StringTable.SVTags_InvalidParam, "SVTags.DeleteTagsGroup");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                }
            }
            catch (Exception ex)
            {
                // Failures from File.Delete, such as an access or I/O error, end here and return
                // false.
                string msg = string.Format(StringTable.SVTags_Exception, "SVTags.DeleteTagsGroup", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Adds SV Tags to Group Document
        /// </summary>
        /// <param name="groupName">Group name</param>
        /// <param name="tagsName">Group Tags</param>
        /// <returns>True Addition Status</returns>
        public static bool AddTagsToGroup(string groupName, List<string> tagsName)
        {
            try
            {
                // Empty group names and unknown groups are logged and return false before tagsName
                // is read.
                if (string.IsNullOrEmpty(groupName))
                {
                    string msg = string.Format(StringTable.SVTags_InvalidParam, "SVTags.AddTagsToGroup");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    return false;
                }

                var document = TagsGroupUtil.GetTagsGroupDocument(groupName);

                if (document == null)
                {
                    string msg = string.Format(StringTable.SVTags_DocumentNotFound, "SVTags.AddTagsToGroup", groupName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    return false;
                }

                bool hasChanges = false;

                // A null tagsName throws when enumerated and the catch below logs it and returns
                // false; null or empty entries inside the list are skipped.
                foreach (var tagName in tagsName)
                {

                    if (!string.IsNullOrEmpty(tagName))
                    {
                        // This exact, case-sensitive match only logs a warning and does not stop
                        // the entry; the entry is rejected by the case-insensitive check that
                        // follows.
                        foreach (var item in document.Tags)
                        {
                            if (item.TagName.Equals(tagName))
                            {
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.Tags, string.Format(StringTable.SVTags_Exception_AlreadyUsedTag, tagName, groupName));
                            }
                        }

                        // Duplicate detection compares upper-cased names, so adding "pump1" to a
                        // group holding "PUMP1" adds nothing; only the exact-case spelling also
                        // triggers the warning above.
                        var tagsGroupItem = document.Tags.FirstOrDefault(i => i.TagName.ToUpper() == tagName.ToUpper());

                        if (tagsGroupItem == null)
                        {
                            // The name must resolve to a runtime tag that is not a dummy tag and
                            // is an ITag; anything else is logged as an invalid tag for this group
                            // and skipped, while the remaining names are still processed.
                            ITypeString realTag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(tagName);

                            if (realTag != null && !Kernel.Tag.TagManager.IsDummyTag(realTag) && realTag is ITag)
                            {

                                tagsGroupItem = new TagsGroupItem(tagName);

                                //Adicionar novo Tag antes do Row ""   
                                if (document.Tags.Count > 0 && String.IsNullOrEmpty(document.Tags[document.Tags.Count - 1].TagName))
                                {
                                    // Keeps a blank last row at the end: with Tags [A, B, ""] the
                                    // new item goes in at index 2, giving [A, B, New, ""]; without
                                    // a blank last row the item is appended.
                                    document.Tags.Insert(document.Tags.Count - 1, tagsGroupItem);
                                }
                                else
                                {
                                    document.Tags.Add(tagsGroupItem);
                                }
                                hasChanges = true;
                            }
                            else
                            {
                                string msgError = string.Format(StringTable.AddTagsToGroup_InvalidTag, tagName, groupName);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msgError);
                            }
                        }
                    }
                }

                // Returns false without saving when nothing was added, including a list whose
                // names were all blank, duplicate or invalid, so false does not by itself mean an
                // exception occurred.
                if (!hasChanges)
                    return false;

                // Save runs once for the whole batch, after every name was processed.
                document.Save();

                return true;
            }
            catch (Exception ex)
            {
                string msg = string.Format(StringTable.SVTags_Exception, "SVTags.AddTagsToGroup", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                return false;
            }
        }

        /// <summary>
        /// Remove SV Tags from Group Document
        /// </summary>
        /// <param name="groupName">Group name</param>
        /// <param name="tagsName">Group Tags</param>
        /// <returns>True remove status</returns>
        public static bool RemoveTagsFromGroup(string groupName, List<string> tagsName)
        {
            try
            {
                if (String.IsNullOrEmpty(groupName))
                {
                    string msg = String.Format(StringTable.SVTags_InvalidParam, "SVTags.RemoveTagsFromGroup");
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    return false;
                }

                var document = TagsGroupUtil.GetTagsGroupDocument(groupName);

                if (document == null)
                {
                    string msg = String.Format(StringTable.SVTags_DocumentNotFound, "SVTags.RemoveTagsFromGroup", groupName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                    return false;
                }

                bool hasChanges = false;

                // As in AddTagsToGroup, a null list throws and is caught below, and blank names
                // are skipped.
                foreach (var tagName in tagsName)
                {
                    if (!String.IsNullOrEmpty(tagName))
                    {
                        // Matching ignores case and removes only the first matching row per name;
                        // a name absent from the group is skipped without any log entry.
                        var item = document.Tags.FirstOrDefault(i => i.TagName.ToUpper() == tagName.ToUpper());

                        if (item != null)
                        {
                            document.Tags.Remove(item);
                            hasChanges = true;
                        }
                    }
                }

                // Only a change triggers Save; if no name matched, the method returns false and
                // the file is left as it was.
                if (!hasChanges)
                    return false;

                document.Save();

                return true;
            }
            catch (Exception ex)
            {
                string msg = String.Format(StringTable.SVTags_Exception, "SVTags.RemoveTagsFromGroup", ex.Message);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                return false;
            }
        }

        /// <summary>
        /// Get all tags of group
        /// </summary>
        /// <param name="docName">Group name</param>
        /// <returns>List of tags</returns>
        public static List<string> GetTagsFromGroup(string docName, bool showError = false)
        {
            // Never returns null: an unknown group yields an empty list, logged only when
            // showError is true.
            List<string> lTags = new List<string>();
            var document = TagsGroupUtil.GetTagsGroupDocument(docName);

            if (document == null)
            {
                if (showError)
                {
                    string msg = String.Format(StringTable.SVTags_DocumentNotFound, "SVTags.GetTagsFromGroup", docName);
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, msg);
                }
                return lTags;
            }

            // Rows with empty names, such as the trailing blank row kept by AddTagsToGroup, are
            // left out; names keep their stored case and order.
            foreach (var item in document.Tags)
            {
                if (!String.IsNullOrEmpty(item.TagName)) lTags.Add(item.TagName);
            }
            return lTags;
        }

        /// <summary>
        /// Get all tags of group by id
        /// </summary>
        /// <param name="groupId">Group Id</param>
        /// <returns>A list of tags</returns>
        public static List<string> GetTagsFromGroupId(string groupId)
        {
            List<string> tags = new List<string>();

            if (!string.IsNullOrEmpty(groupId))
            {
                // The id is translated to a group name through TagManager; an empty id, or an id
                // with no name, returns an empty list, and nothing is logged on any path because
                // showError is passed as false.
                string name = Kernel.Tag.TagManager.GetTagsGroupName(groupId);

                if (!string.IsNullOrEmpty(name))
                {
                    tags = GetTagsFromGroup(name, false);
                }
            }

            return tags;
        }

        /// <summary>
        /// Get all tags group of project
        /// </summary>
        /// <returns>A dictionary : tag Group name as key, associated tags list as value</returns>
        public static Dictionary<string, List<string>> GetAllTagsGroup(bool upperDocName)
        {
            Dictionary<string, List<string>> allTags = new Dictionary<string, List<string>>();

            // Loads every document in the editor's list with one CreateDocument call per path,
            // instead of going through GetTagsGroupDocument.
            foreach (var tagsGroupDoc in TagsGroupUtil.TagsGroupDocs)
            {
                // The key is the listed path with backslashes turned into forward slashes, for
                // example "Area\Pumps" becomes "Area/Pumps", or "AREA/PUMPS" when upperDocName is
                // true.
                string docName = tagsGroupDoc.Replace("\\", "/");
                TagsGroupDocument tgDoc = TagsGroupEditor.CreateDocument(tagsGroupDoc) as TagsGroupDocument;

                // Paths whose document does not load as a TagsGroupDocument are left out of the
                // result.
                if (tgDoc != null)
                {
                    List<string> tags = new List<string>();

                    foreach (var item in tgDoc.Tags)
                    {
                        // Tag names are always upper-cased, regardless of upperDocName, and blank
                        // rows are skipped.
                        if (!String.IsNullOrEmpty(item.TagName)) tags.Add(item.TagName.ToUpper());
                    }
                    if (upperDocName)
                        docName = docName.ToUpper();

                    // Dictionary.Add throws ArgumentException on a repeated key; with upperDocName
                    // this includes two paths that differ only in case, and the exception is not
                    // caught here.
                    allTags.Add(docName, tags);
                }
            }
            return allTags;
        }

        public static void PopulateTagsGroupDic()
        {
            // Builds a map from each document's Id to its FullNameDocument and passes it to
            // TagManager.PopulateTagsGroupDic.
            Dictionary<string, string> groups = new Dictionary<string, string>();

            // LoadAllDocuments is used here rather than TagsGroupDocs; items that are not a
            // TagsGroupDocument are ignored.
            foreach (IDocument document in TagsGroupEditor.LoadAllDocuments())
            {
                TagsGroupDocument doc = document as TagsGroupDocument;

                if (doc != null)
                {
                    // Documents with an empty Id are skipped; when two documents share an Id, the
                    // one enumerated last wins because the indexer overwrites the earlier entry.
                    if (!string.IsNullOrEmpty(doc.Id))
                    {
                        if (!groups.ContainsKey(doc.Id))
                        {
                            groups.Add(doc.Id, doc.FullNameDocument);
                        }
                        else
                        {
                            groups[doc.Id] = doc.FullNameDocument;
                        }
                    }
                }
            }

            Kernel.Tag.TagManager.PopulateTagsGroupDic(groups);
        }

        /// <summary>
        /// Return (with path) all SVTagsGroup Documents
        /// </summary>
        public static System.Collections.Generic.IList<string> TagsGroupDocs
        {
            // Calls GetAllDocuments on every access and nothing is cached in this class, so each
            // GetTagsGroupDocument call enumerates the list again.
            get { return TagsGroupEditor.GetAllDocuments(); }
        }

        /// <summary>
        /// Returns a list of all notification Information (email and/or WhatsApp)
        /// </summary>
        /// <param name="groupName">Group Name</param>
        /// <returns>The list of notification info</returns>
        public static List<AlarmNotificationItem> GetNotificationInfo(string groupName)
        {
            List<AlarmNotificationItem> notifications;

            // Both an empty name and an unknown group return null after logging, unlike
            // GetTagsFromGroup, which returns an empty list.
            if (string.IsNullOrEmpty(groupName))
            {
                string errorMessage = String.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.GetNotificationInfo");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return null;
            }

            var document = TagsGroupUtil.GetTagsGroupDocument(groupName);

            if (document == null)
            {
                string errorMessage = string.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.GetNotificationInfo", groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return null;
            }

            // A new list is filled from the document's AlarmNotificationItems, so callers can add
            // to or remove from it without changing the document's collection; a group with no
            // notifications yields an empty list.
            notifications = new List<AlarmNotificationItem>();

            foreach (AlarmNotificationItem notification in document.AlarmNotification.AlarmNotificationItems)
            {
                notifications.Add(notification);
            }

            return notifications;
        }

        /// <summary>
        /// Returns the notification information of the given notification withing it's group
        /// </summary>
        /// <param name="groupName">Group Name</param>
        /// <param name="notificationAlias">Notification Alias</param>
        /// <returns>The notification info</returns>
        public static AlarmNotificationItem GetNotificationInfo(string groupName, string notificationAlias)
        {
            string errorMessage;

            if (string.IsNullOrEmpty(groupName))
            {
                errorMessage = String.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.GetNotificationInfo");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return null;
            }

            if (string.IsNullOrEmpty(notificationAlias))
            {
                errorMessage = string.Format(StringTable.SVTags_EmptyNotification, "SVTags.GetNotificationInfo");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return null;
            }

            AlarmNotificationItem notification = null;

            var document = TagsGroupUtil.GetTagsGroupDocument(groupName);

            if (document == null)
            {
                errorMessage = string.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.GetNotificationInfo", groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return null;
            }

            // The alias match is ordinal and ignores case, whereas CreateNotification and
            // DeleteNotification match aliases with ==, which is case-sensitive; "Night" is found
            // here for "night", but not by those two methods.
            notification = document.AlarmNotification.AlarmNotificationItems.FirstOrDefault(n => string.Equals(n.Alias, notificationAlias, StringComparison.OrdinalIgnoreCase));

            // A missing alias returns null; the log message is formatted with the group name, not
            // the alias.
            if (notification == null)
            {
                errorMessage = string.Format(StringTable.SVTags_InvalidNotification, "SVTags.GetNotificationInfo", groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return null;
            }

            return notification;

        }

        /// <summary>
        /// Flattens a notification into string values keyed case-insensitively. The alarm flags use
        /// short keys (LoLo, Lo, Hi, HiHi, Deviation, Freeze, True, False) and become "True" or
        /// "False" through string interpolation, which bool.TryParse in CreateNotification accepts
        /// back. Email and WhatsApp hold the aliases of items of that type joined by ";", so two
        /// email items "ops" and "night" give "ops;night", and none gives an empty string.
        /// </summary>
        public static Dictionary<string, string> AlarmNotificationItemAsDictionary(AlarmNotificationItem item)
        {
            return new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                [nameof(item.Alias)] = item.Alias,
                ["LoLo"] = $"{item.IsLoLo}",
                ["Lo"] = $"{item.IsLo}",
                ["Hi"] = $"{item.IsHi}",
                ["HiHi"] = $"{item.IsHiHi}",
                ["Deviation"] = $"{item.IsDeviation}",
                ["Freeze"] = $"{item.IsFreeze}",
                ["True"] = $"{item.IsTrue}",
                ["False"] = $"{item.IsFalse}",
                ["Email"] = string.Join(";", item.NotificationItems.Where(notification => notification.NotificationType == NotificationItemType.Email).Select(notification => notification.Alias).ToList()),
                ["WhatsApp"] = string.Join(";", item.NotificationItems.Where(notification => notification.NotificationType == NotificationItemType.WhatsApp).Select(notification => notification.Alias).ToList()),
                [nameof(item.Subject)] = item.Subject,
                [nameof(item.Body)] = item.Body,
                [nameof(item.IsEnabled)] = item.IsEnabled
            };
        }

        /// <summary>
        /// Returns a list of all notification Information (email and/or WhatsApp) as dictionaries
        /// </summary>
        /// <param name="groupName">Group Name</param>
        /// <returns>The list of notification info</returns>
        public static List<Dictionary<string, string>> GetNotificationInfoAsDictionaryList(string groupName)
        {
            // Null from GetNotificationInfo (empty or unknown group) is passed on as null;
            // otherwise each item is converted, keeping its order.
            var notifications = GetNotificationInfo(groupName);

            if (notifications == null)
            {
                return null;
            }

            return notifications.Select(item => AlarmNotificationItemAsDictionary(item)).ToList();
        }

        /// <summary>
        /// Returns the notification information of the given notification withing it's group as a dictionary
        /// </summary>
        /// <param name="groupName">Group Name</param>
        /// <param name="notificationAlias">Notification Alias</param>
        /// <returns>The notification info</returns>
        public static Dictionary<string, string> GetNotificationInfoAsDictionary(string groupName, string notificationAlias)
        {
            // Null from the lookup, meaning an empty argument, an unknown group or an unknown
            // alias, is returned as is.
            var item = GetNotificationInfo(groupName, notificationAlias);

            if (item == null)
            {
                return null;
            }

            return AlarmNotificationItemAsDictionary(item);
        }

        /// <summary>
        /// Creates or updates the notification with the given alias and saves the group. Returns 0
        /// on success, or a code for the first failure: 1 empty group, 2 empty alias, 3 unknown
        /// group, 4 unknown property or unsupported property type, 5 unparseable bool, 6 unknown
        /// email alias, 7 unknown WhatsApp alias, 8 repeated email, 9 repeated WhatsApp, 10 alias
        /// held by another notification. No item is added to or replaced in the document, and
        /// nothing is saved, before every property has passed.
        /// </summary>
        public static int CreateNotification(string groupName, string alias, Dictionary<string, string> properties)
        {
            string errorMessage;

            if (string.IsNullOrEmpty(groupName))
            {
                errorMessage = String.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.CreateNotification");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 1;
            }

            if (string.IsNullOrEmpty(alias))
            {
                errorMessage = string.Format(StringTable.SVTags_EmptyNotification, "SVTags.CreateNotification");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 2;
            }

            var document = TagsGroupUtil.GetTagsGroupDocument(groupName);

            if (document == null)
            {
                errorMessage = string.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.CreateNotification", groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 3;
            }

            // The existing entry is found by exact, case-sensitive alias. Its index is kept so it
            // can be replaced in place at the end, and edits are made on a Clone of it; a new
            // alias starts from a fresh item with an index of -1, which means append.
            var notification = document.AlarmNotification.AlarmNotificationItems.Find(alarmNotification => alarmNotification.Alias == alias);
            int notificationIndex;

            if (notification == null)
            {
                notificationIndex = -1;
                notification = new AlarmNotificationItem(alias);
            }
            else
            {
                notificationIndex = document.AlarmNotification.AlarmNotificationItems.IndexOf(notification);
                notification = (AlarmNotificationItem)notification.Clone();
            }

            // With null or empty properties the item is stored as it is: a new alias is appended
            // as constructed, and an existing one is replaced by its clone, then saved.
            if (properties != null && properties.Count != 0)
            {
                // Keys are made case-insensitive by copying into a new dictionary, unless the
                // caller's dictionary already reports StringComparer.OrdinalIgnoreCase as its
                // Comparer; in that case it is used directly, so the Remove calls below change the
                // caller's dictionary.
                if (properties.Comparer != StringComparer.OrdinalIgnoreCase)
                {
                    properties = new Dictionary<string, string>(properties, StringComparer.OrdinalIgnoreCase);
                }

                // An Alias entry must not be empty (code 2) and must not belong to a different
                // notification (code 10).
                if (properties.TryGetValue(nameof(notification.Alias), out var setAlias))
                {
                    if (string.IsNullOrEmpty(setAlias))
                    {
                        errorMessage = string.Format(StringTable.SVTags_EmptyNotification, "SVTags.CreateNotification");
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                        return 2;
                    }

                    var duplicatedNotification = document.AlarmNotification.AlarmNotificationItems.Find(alarmNotification => alarmNotification.Alias == setAlias);

                    // Comparing indexes lets a notification keep its own alias: for an existing
                    // item at index 3, finding setAlias at index 3 passes while finding it at
                    // index 1 fails; for a new item the index is -1, so any existing match fails.
                    if (duplicatedNotification != null && document.AlarmNotification.AlarmNotificationItems.IndexOf(duplicatedNotification) != notificationIndex)
                    {
                        errorMessage = string.Format(StringTable.SVTags_DuplicatedNotification, "SVTags.CreateNotification", setAlias);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                        return 10;
                    }

                    // The Alias key is taken out after the check, so the reflection loop below
                    // does not process it.
                    properties.Remove(nameof(notification.Alias));
                }

                // A WhatsApp entry replaces the whole set of WhatsApp items: existing ones are
                // removed first and then each ";"-separated alias is added, so a blank or
                // whitespace-only value clears them all.
                if (properties.TryGetValue("WhatsApp", out var setWhatsApp))
                {
                    // ToList takes a snapshot, so removing from NotificationItems does not alter
                    // the sequence being looped over.
                    foreach (NotificationItem item in notification.NotificationItems.Where(item => item.NotificationType == NotificationItemType.WhatsApp).ToList())
                    {
                        notification.NotificationItems.Remove(item);
                    }

                    if (setWhatsApp.Trim() != "")
                    {
                        foreach (var whatsApp in setWhatsApp.Split(";"))
                        {
                            // Each segment is trimmed, so "ops; night" yields "ops" and "night";
                            // an empty segment, as in "ops;;night", is looked up like any other
                            // alias.
                            var whatsAppAlias = whatsApp.Trim();

                            // The alias must exist among the WhatsApp entries in
                            // ProjectSettingsHandler, compared without case (code 7), and must not
                            // already be on this notification (code 9). The second check is
                            // exact-case and spans items of both types, including ones added
                            // earlier in this same loop.
                            if (ProjectSettingsHandler.WhatsApps.FirstOrDefault(whatsAppSetting => string.Equals(whatsAppSetting.Alias, whatsAppAlias, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                errorMessage = string.Format(StringTable.SVTags_InvalidWhatsApp, "SVTags.CreateNotification", whatsAppAlias);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                                return 7;
                            }
                            else if (notification.NotificationItems.FirstOrDefault(item => item.Alias == whatsAppAlias) != null)
                            {
                                errorMessage = string.Format(StringTable.SVTags_DuplicatedWhatsApp, "SVTags.CreateNotification", whatsAppAlias);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                                return 9;
                            }

                            // AddItem takes false here and true in the Email branch below; the
                            // alias is passed in its trimmed form.
                            notification.AddItem(whatsAppAlias, false);
                        }
                    }

                    properties.Remove("WhatsApp");
                }

                // An Email entry is handled like WhatsApp, with codes 6 and 8 and
                // ProjectSettingsHandler.Emails. A null value skips this branch and leaves the key
                // in place, so the loop below maps it to the property name IsEmail.
                if (properties.TryGetValue("Email", out var setEmail) && setEmail != null)
                {
                    foreach (NotificationItem item in notification.NotificationItems.Where(item => item.NotificationType == NotificationItemType.Email).ToList())
                    {
                        notification.NotificationItems.Remove(item);
                    }

                    if (setEmail.Trim() != "")
                    {
                        foreach (var email in setEmail.Split(";"))
                        {
                            var emailAlias = email.Trim();

                            if (ProjectSettingsHandler.Emails.FirstOrDefault(emailSetting => string.Equals(emailSetting.Alias, emailAlias, StringComparison.OrdinalIgnoreCase)) == null)
                            {
                                errorMessage = string.Format(StringTable.SVTags_InvalidEmail, "SVTags.CreateNotification", emailAlias);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                                return 6;
                            }
                            else if (notification.NotificationItems.FirstOrDefault(item => item.Alias == emailAlias) != null)
                            {
                                errorMessage = string.Format(StringTable.SVTags_DuplicatedEmail, "SVTags.CreateNotification", emailAlias);
                                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                                return 8;
                            }

                            notification.AddItem(emailAlias, true);
                        }
                    }

                    properties.Remove("Email");
                }

                // IgnoreCase lets a key such as "subject" find a public instance property spelled
                // "Subject".
                var bindingFlags = BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public;

                // Keys still left here are set by reflection. The short alarm keys are mapped to
                // their Is* property names, for example "hihi" to IsHiHi; any other key, such as
                // Subject or Body, is used as the property name itself.
                foreach (KeyValuePair<string, string> keyValueProperty in properties)
                {
                    if (!new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                    {
                        ["LoLo"] = nameof(notification.IsLoLo),
                        ["Lo"] = nameof(notification.IsLo),
                        ["Hi"] = nameof(notification.IsHi),
                        ["HiHi"] = nameof(notification.IsHiHi),
                        ["Deviation"] = nameof(notification.IsDeviation),
                        ["Freeze"] = nameof(notification.IsFreeze),
                        ["True"] = nameof(notification.IsTrue),
                        ["False"] = nameof(notification.IsFalse),
                        ["Email"] = "IsEmail"
                    }.TryGetValue(keyValueProperty.Key, out var key))
                    {
                        key = keyValueProperty.Key;
                    }

                    var property = notification.GetType().GetProperty(key, bindingFlags);

                    // An unknown name stops processing with code 4, and the item is not added to
                    // or replaced in the document.
                    if (property == null)
                    {
                        errorMessage = string.Format(StringTable.SVTags_InvalidProperty, "SVTags.CreateNotification", key);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                        return 4;
                    }

                    // Only string and bool properties can be set: a string takes the value as
                    // given, and a bool must parse with bool.TryParse, so "true" or "False" pass
                    // while "1" or "yes" return code 5; any other property type returns code 4.
                    if (property.PropertyType == typeof(string))
                    {
                        property.SetValue(notification, keyValueProperty.Value);
                    }
                    else if (property.PropertyType == typeof(bool))
                    {
                        if (!bool.TryParse(keyValueProperty.Value, out var value))
                        {
                            errorMessage = string.Format(StringTable.SVTags_InvalidPropertyValue, "SVTags.CreateNotification", key);
                            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                            return 5;
                        }

                        property.SetValue(notification, value);
                    }
                    else
                    {
                        errorMessage = string.Format(StringTable.SVTags_InvalidProperty, "SVTags.CreateNotification", key);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                        return 4;
                    }
                }
            }

            // Appends a new notification, or puts the edited clone back at the index of the
            // original so its position in the list is kept.
            if (notificationIndex == -1)
            {
                document.AlarmNotification.AlarmNotificationItems.Add(notification);
            }
            else
            {
                document.AlarmNotification.AlarmNotificationItems[notificationIndex] = notification;
            }

            // The document is saved on every successful path, including when properties was empty.
            document.Save();

            return 0;
        }

        /// <summary>
        /// Removes the notification with the given alias and saves the group. Returns 0 on success,
        /// 1 for an empty group, 2 for an empty alias, 3 for an unknown group and 4 when no
        /// notification has that alias; code 4 here does not mean what it means in
        /// CreateNotification.
        /// </summary>
        public static int DeleteNotification(string groupName, string alias)
        {
            string errorMessage;

            if (string.IsNullOrEmpty(groupName))
            {
                errorMessage = String.Format(StringTable.SVTags_EmptyTagsGroup, "SVTags.DeleteNotification");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 1;
            }

            if (string.IsNullOrEmpty(alias))
            {
                errorMessage = string.Format(StringTable.SVTags_EmptyNotification, "SVTags.DeleteNotification");
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 2;
            }

            var document = TagsGroupUtil.GetTagsGroupDocument(groupName);

            if (document == null)
            {
                errorMessage = string.Format(StringTable.SVTags_InvalidTagsGroup, "SVTags.DeleteNotification", groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 3;
            }

            // The alias must match exactly, including case, and only the first matching entry is
            // removed.
            var notification = document.AlarmNotification.AlarmNotificationItems.FirstOrDefault(n => alias == n.Alias);

            if (notification == null)
            {
                errorMessage = string.Format(StringTable.SVTags_InvalidNotification, "SVTags.DeleteNotification", groupName);
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Tags, errorMessage);
                return 4;
            }

            document.AlarmNotification.AlarmNotificationItems.Remove(notification);

            document.Save();

            return 0;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns the group Document by it's name
        /// </summary>
        /// <param name="docPath">The group document name</param>
        /// <returns>The document</returns>
        public static TagsGroupDocument GetTagsGroupDocument(string docPath)
        {
            // An empty name returns null. Every name-based lookup in this class goes through this
            // method.
            if (string.IsNullOrEmpty(docPath)) return null;

            // Everything from the first '.' on is dropped, so "Pumps.ext" and "Pumps" both search
            // for "Pumps".
            docPath = docPath.Split('.')[0]; //Remove extension if exists

            // Scans the editor's full list in order and loads the first document that matches;
            // nothing is cached, so each call enumerates and loads again.
            foreach (var document in TagsGroupDocs)
            {
                // Backslashes become forward slashes and only the last segment is kept, so a
                // listed "Groups\Pumps" is compared as "Pumps".
                string d = document.Replace("\\", "/");

                if (d.Contains("/"))
                {
                    d = d.Split('/')[d.Split('/').Length - 1];//Extract file name from full path
                }

                // The first test matches the bare name against that last segment, ignoring case
                // under the current culture; the second matches a full path, with separators
                // normalized on both sides, so a caller may pass either form.
                if (d.Equals(docPath, StringComparison.CurrentCultureIgnoreCase))//vai buscar o documento que nos interessa
                {
                    return TagsGroupEditor.CreateDocument(document) as TagsGroupDocument;
                }
                else if (document.Replace("\\", "/").Equals(docPath.Replace("\\", "/"), StringComparison.CurrentCultureIgnoreCase))
                {
                    return TagsGroupEditor.CreateDocument(document) as TagsGroupDocument;
                }
            }

            // No match, including when the list is empty, returns null, which every caller here
            // treats as an unknown group.
            return null;
        }

        #endregion

    }
    #endregion
}
