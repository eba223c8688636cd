using System;
using System.Collections.Generic;
using System.Linq;
using Kernel.Helpers;
using Kernel.Tag;
using Kernel.Tag.Retentive;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        /// <summary>
        /// Returns the list of alarms
        /// </summary>
        /// <param name="startDate">the start date</param>
        /// <param name="types">alarm types</param>
        /// <param name="state">alarm state</param>
        /// <returns>list of alarms</returns>
        public static List<string> GetAllNormalizedTags(DateTime? startDate, List<string> types, int state)
        {
            // The alarm queries have no null check on the tag service, so they depend on it being
            // set before any call.
            return tagsClient.GetAllNormalizedTags(startDate, types, state);
        }

        /// <summary>
        /// Returns the number of active alarms
        /// </summary>
        /// <param name="startDate">start date</param>
        /// <returns>the number of tags</returns>
        public static int GetAlarmedTagsNumber(DateTime? startDate, List<string> types, int state)
        {
            return tagsClient.GetAlarmedTagsNumber(startDate, types, state);
        }

        /// <summary>
        /// Returns the number of acknowledged alarms
        /// </summary>
        /// <param name="startDate">start date</param>
        /// <returns>the number of tags</returns>
        public static int GetAcknowledgedTagsNumber(DateTime? startDate, List<string> types, int state)
        {
            return tagsClient.GetAcknowledgedTagsNumber(startDate, types, state);
        }

        /// <summary>
        /// Returns the number of normalized alarms
        /// </summary>
        /// <param name="startDate">start date</param>
        /// <returns>the number of tags</returns>
        public static int GetNormalizedTagsNumber(DateTime? startDate, List<string> types, int state)
        {
            return tagsClient.GetNormalizedTagsNumber(startDate, types, state);
        }

        /// <summary>
        /// Get the tag alarm status
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <param name="type">tag type</param>
        /// <returns>the state of the tag</returns>
        public static string GetTagAlarmStatus(string tagName, string type)
        {
            return tagsClient.GetTagAlarmStatus(tagName, type);
        }

        /// <summary>
        /// Get the tag alarm list
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <param name="state">alarm state</param>
        /// <returns>the list of alarms</returns>
        public static List<string> GetTagAlarmsByState(string tagName, int state)
        {
            return tagsClient.GetTagAlarmsByState(tagName, state);
        }

        /// <summary>
        /// Ack the alarms
        /// </summary>
        /// <param name="tagName">tag name</param>
        public static void Ack(string tagName, List<string> types)
        {
            tagsClient.Ack(tagName, types);
        }

        /// <summary>
        /// Returns a List copy of whatever sequence the tag service gives back, so callers can
        /// modify the result.
        /// </summary>
        public static List<string> Filter(string tagName, Dictionary<string, List<string>> filters, bool satisfies, bool excludeMembers)
        {
            return tagsClient.Filter(tagName, filters, satisfies, excludeMembers).ToList();
        }

        /// <summary>
        /// Get the tags that are member of a tag group
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <returns>the list of tag names</returns>
        public static List<string> GetTagsFromGroup(string groupName, bool showError = true)
        {
            return tagsClient.GetTagsFromGroup(groupName, showError);
        }

        /// <summary>
        /// Get the tags that are member of a tag group using its id
        /// </summary>
        /// <param name="groupId">group id</param>
        /// <returns>the list of tag names</returns>
        public static List<string> GetTagsFromGroupId(string groupId)
        {
            return tagsClient.GetTagsFromGroupId(groupId);
        }

        /// <summary>
        /// Get the notification contacts
        /// </summary>
        /// <param name="groupName">the group of the param</param>
        /// <returns>a list of param</returns>
        public static List<Dictionary<string, string>> GetNotificationInfo(string groupName)
        {
            return tagsClient.GetNotificationInfo(groupName);
        }

        /// <summary>
        /// Get the notification contacts
        /// </summary>
        /// <param name="groupName">the group of the param</param>
        /// <param name="notificationAlias">alias of the notification</param>
        public static Dictionary<string, string> GetNotificationInfo(string groupName, string notificationAlias)
        {
            return tagsClient.GetNotificationInfo(groupName, notificationAlias);
        }

        /// <summary>
        /// Creates a new notification contact
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <param name="alias">name alias</param>
        /// <param name="properties">properties</param>
        /// <returns>int 0-fail 1-ok</returns>
        public static int CreateNotification(string groupName, string alias, Dictionary<string, string> properties)
        {
            return tagsClient.CreateNotification(groupName, alias, properties);
        }

        /// <summary>
        /// Deletes a notification contact
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <param name="alias">name alias</param>
        /// <returns>int 0-fail 1-ok</returns>
        public static int DeleteNotification(string groupName, string alias)
        {
            return tagsClient.DeleteNotification(groupName, alias);
        }

        /// <summary>
        /// Get the fake tag type
        /// </summary>
        /// <param name="tagType">the tag type</param>
        /// <returns>the fake tag</returns>
        public static ITypeString GetFakeTag(string tagType)
        {
            TagFactory factory = new TagFactory();
            // Each typed fake tag is created on the first request for that type and cached in its
            // own static field. Later calls return the same instance. The comparison uses the enum
            // member name, for example "Boolean", and is case-sensitive.
            if (tagType == EnumTagType.Boolean.ToString()) return boolTag ??= factory.Create(EnumTagType.Boolean) as TagBool;
            else if (tagType == EnumTagType.DateTime.ToString()) return dateTimeTag ??= factory.Create(EnumTagType.DateTime) as TagDateTime;
            else if (tagType == EnumTagType.Float.ToString()) return floatTag ??= factory.Create(EnumTagType.Float) as TagFloat;
            else if (tagType == EnumTagType.Integer.ToString()) return firstHelper ??= factory.Create(EnumTagType.Integer) as TagInteger;
            else if (tagType == EnumTagType.String.ToString()) return secondHelper ??= factory.Create(EnumTagType.String) as TagString;
            // Unknown types get a fresh None tag on every call; this result is not cached.
            return factory.Create(EnumTagType.None);
        }

        /// <summary>
        /// Creates a tag in the project
        /// </summary>
        /// <param name="docName">document name</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool Create(string docName)
        {
            // Without a tag service the creation and deletion methods report failure as false
            // instead of throwing.
            if (tagsClient == null) return false;
            return tagsClient.Create(docName);
        }

        /// <summary>
        /// Creates a tag in the project
        /// </summary>
        /// <param name="docName">document name</param>
        /// <param name="tagName">tag name</param>
        /// <param name="type">tag type</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool CreateTag(string docName, string tagName, string type)
        {
            if (tagsClient == null) return false;
            return tagsClient.CreateTag(docName, tagName, type);
        }

        /// <summary>
        /// Creates a tag array
        /// </summary>
        /// <param name="docName">document name</param>
        /// <param name="tagName">tag name</param>
        /// <param name="type">tag type</param>
        /// <param name="dim1">dimension 1 size</param>
        /// <param name="dim2">dimension 2 size</param>
        /// <param name="dim3">dimension 3 size</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool CreateArray(string docName, string tagName, string type, int dim1, int dim2, int dim3)
        {
            if (tagsClient == null) return false;
            return tagsClient.CreateArray(docName, tagName, type, dim1, dim2, dim3);
        }

        /// <summary>
        /// Copy data type fields
        /// </summary>
        /// <param name="tagToCopy">the tags that we want to copy p. ej #EntradaAnalogica.ALARMA.OFF para copiar uno en concreto o #EntradaAnalogica para copiar todos lo parámetros de las alarmas</param>
        /// <param name="tagToPaste">the tags that we want to paste the fields p. ej #AIOEmuladaOK.ALARMA </param>
        /// <param name="CopyAllProperties">True if we want to copy al properties False otherwise</param>
        /// <returns>-1 source data type doesn't found, -2 destination data type doesn't found, -3 source &amp; destination data types aren't compatibles. if ok returns 1</returns>
        public static int CopyDataTypes(string tagToCopy, string tagToPaste, bool CopyAllProperties)
        {
            // There is no null check on the tag service here either. The negative result codes
            // described above come straight from the service.
            return tagsClient.CopyDataTypes(tagToCopy, tagToPaste, CopyAllProperties);
        }

        /// <summary>
        /// CreatesDynamicTag
        /// </summary>
        /// <param name="docName">document name</param>
        /// <param name="tagName">tag name</param>
        /// <param name="type">tag type</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool CreateDynamicTag(string docName, string tagName, string type)
        {
            if (tagsClient == null) return false;
            return tagsClient.CreateDynamicTag(docName, tagName, type);
        }

        /// <summary>
        /// Deletes a tag in the project
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool DeleteTag(string tagName)
        {
            if (tagsClient == null) return false;
            return tagsClient.DeleteTag(tagName);
        }

        /// <summary>
        /// Returns the communication information regarding this tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>the list of properties</returns>
        public static List<string> GetCommunicationInfo(string tagName)
        {
            // Without a tag service the info queries return a new empty list, so callers can
            // iterate without a null check.
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetCommunicationInfo(tagName);
        }

        /// <summary>
        /// Returns the simulation information regarding this tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>the list of properties</returns>
        public static List<string> GetSimulationInfo(string tagName)
        {
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetSimulationInfo(tagName);
        }

        /// <summary>
        /// Returns the history information regarding this tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>the list of properties</returns>
        public static List<string> GetHistoryInfo(string tagName)
        {
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetHistoryInfo(tagName);
        }

        /// <summary>
        /// Returns the alarm history information regarding this tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>the list of properties</returns>
        public static List<string> GetAlarmHistoryInfo(string tagName)
        {
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetAlarmHistoryInfo(tagName);
        }

        /// <summary>
        /// Returns the alarm information regarding this tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>the list of properties</returns>
        public static List<string> GetAlarmInfo(string tagName)
        {
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetAlarmInfo(tagName);
        }

        /// <summary>
        /// Returns the trigger information regarding this tag
        /// </summary>
        /// <param name="tagName">tag name</param>
        /// <returns>the list of properties</returns>
        public static List<string> GetTriggersInfo(string tagName)
        {
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetTriggersInfo(tagName);
        }

        /// <summary>
        /// Gets the list of tags linked to a document
        /// </summary>
        /// <param name="docName">document name</param>
        /// <returns>the list of tag names</returns>
        public static List<string> GetListOfTags(string docName)
        {
            if (tagsClient is null) return new List<string>();
            return tagsClient.GetListOfTags(docName);
        }

        /// <summary>
        /// Creates a tag group in the project
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool CreateTagsGroup(string groupName)
        {
            if (tagsClient == null) return false;
            return tagsClient.CreateTagsGroup(groupName);
        }

        /// <summary>
        /// Deletes a tag group in the project
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool DeleteTagsGroup(string groupName)
        {
            if (tagsClient == null) return false;
            return tagsClient.DeleteTagsGroup(groupName);
        }

        /// <summary>
        /// Adds tags to group
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <param name="tagsName">tags name list</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool AddTagsToGroup(string groupName, List<string> tagsName)
        {
            if (tagsClient == null) return false;
            return tagsClient.AddTagsToGroup(groupName, tagsName);
        }

        /// <summary>
        /// Removes tags from group
        /// </summary>
        /// <param name="groupName">group name</param>
        /// <param name="tagsName">tags name list</param>
        /// <returns>true-ok, false-fail</returns>
        public static bool RemoveTagsFromGroup(string groupName, List<string> tagsName)
        {
            if (tagsClient == null) return false;
            return tagsClient.RemoveTagsFromGroup(groupName, tagsName);
        }

        /// <summary>
        /// Rebuilds the viewer tag set from the tag service and, when the service reports hardware
        /// tags, starts the one-second save timer. Calling it again replaces the earlier timer.
        /// Without a tag service it returns without touching any state.
        /// </summary>
        public static void FillViewerTags()
        {
            if (tagsClient is null) return;
            var hardwareTags = new List<string>();
            // The service fills the hardware tag list through the ref argument while returning the
            // viewer tags. The list must be created first so the call has somewhere to write.
            var viewerTags = tagsClient.GetViewerTags(ref hardwareTags);
            // The set is cleared and reused rather than replaced, so code holding a reference to
            // it sees the new contents.
            if (viewerTagNames is null)
                viewerTagNames = new HashSet<string>();
            else
                viewerTagNames.Clear();
            viewerTagNames.UnionWith(viewerTags);
            // With no hardware tags, no timer is created and nothing is saved, even if viewer tags
            // exist.
            if (hardwareTags.Count > 0)
            {
                // The pending-value dictionary is created once and kept across calls. Keys from
                // earlier calls stay in it.
                if (viewerTagValues is null)
                    viewerTagValues = new Dictionary<string, object?>();

                foreach (var tag in hardwareTags)
                    viewerTagValues.TryAdd(tag.ToUpper(), null);

                // The previous timer is disposed before a new one is made, so repeated calls leave
                // only one timer raising saves.
                if (timer is not null)
                {
                    timer.Dispose();
                    timer = null;
                }

                // The interval is in milliseconds, so 1000 means one save check per second.
                // System.Timers.Timer repeats by default.
                timer = new System.Timers.Timer(1000);
                timer.Elapsed += OnTimerTriggered;
                timer.Start();
            }
        }

        /// <summary>
        /// Event that saves the changed hardware tag values to the retentive file
        /// </summary>
        private static void OnTimerTriggered(Object? sender, Object? args)
        {
            // Runs on a thread-pool thread every second. Locking the pending-value dictionary
            // keeps one tick from overlapping the next. Any writer that fills in values needs to
            // take the same lock. The timer is only started after this dictionary exists, so the
            // lock target is never null here.
            lock (viewerTagValues)
            {
                try
                {
                    // The retentive store is created lazily on the first tick and retried on later
                    // ticks. If creation still leaves it null, this tick does nothing and the
                    // pending values stay queued.
                    if (retentiveValue is null)
                        ReadFileRetentive();
                    if (retentiveValue is not null)
                    {
                        // All viewer tags are saved to one file, ViewerTags.rv, under the remote
                        // tags path.
                        var path = Paths.FormPath(Paths.RemoteTagsPath, "ViewerTags.rv");
                        // Despite its name, this flag means "at least one value was moved this
                        // tick". When nothing changed, the file is not rewritten.
                        var firstTime = false;
                        foreach (var tag in viewerTagValues)
                        {
                            // A null entry means there is no change since the last save. This also
                            // means a tag whose new value is genuinely null can never be queued
                            // for saving.
                            if (tag.Value == null)
                                continue;
                            object? value = viewerTagValues[tag.Key];
                            // The entry is reset to null before the value is copied into the
                            // store, so the same value is not written again on the next tick. Only
                            // the value of an existing key is replaced, and no keys are added or
                            // removed during the loop.
                            viewerTagValues[tag.Key] = null;
                            retentiveValue[tag.Key] = value;
                            firstTime = true;
                        }
                        // The whole store is saved once per tick, after every pending value has
                        // been copied. For example, three changed tags in one second produce one
                        // file write, not three.
                        if (firstTime)
                            retentiveValue.Save(path);
                    }
                }
                catch { }
            }
        }
    }
}
