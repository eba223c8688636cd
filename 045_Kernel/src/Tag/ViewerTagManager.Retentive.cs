/*
 * Keeps viewer tags in static shared state: the static constructor sets up the name set, the value
 * map and the other fields, and lookups upper-case the tag name before they use the set or map.
 * Retentive values are read lazily from the ViewerTags.rv file under the remote tags path on the
 * first load for a known viewer tag, then cached. Alarm configuration and history-saving calls
 * pass straight to tagsClient, with fallback results when it is not set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceCommonTypes.Tags;
using ServiceCommonTypes;
using Kernel.Clients;
using System.Timers;
using Kernel.Tag.Retentive;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        static ViewerTagManager()
        {
            tagProperties = new Dictionary<TagKey, ITagProperty>();
            // Appending the program's ProcessGuid gives the mutex name a per-process suffix.
            CLEAR_LOCK_MUTEX_NAME = "ClearLock" + ConfigSuite.RuntimeConfiguration.Program.ProcessGuid;
            Id = default(Guid);
            viewerTagNames = new HashSet<string>();
            viewerTagValues = new Dictionary<string, object>();
            timer = null;
            retentiveValue = null;
            changeCounter = 0;
            // Pending changes are grouped under a long key, starting from an empty map with a
            // change counter of zero.
            pendingChanges = new Dictionary<long, List<ChangedItemWithTypeServer>>();
            CanAddSubscriptions = true;
            firstText = "";
            secondText = "";
            startTime = DateTime.MinValue;
            lastUpdateTime = DateTime.MinValue;
            boolTag = null;
            dateTimeTag = null;
            floatTag = null;
            firstHelper = null;
            secondHelper = null;
        }

        /// <summary>
        /// Returns null for an empty name, for a name not in viewerTagValues, or when the retentive
        /// file yields nothing; otherwise returns the value stored for tagName.
        /// </summary>
        public static object LoadViewerTagRetentive(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return null;
            }

            if (viewerTagValues == null)
            {
                return null;
            }

            if (!viewerTagValues.ContainsKey(tagName.ToUpper()))
            {
                return null;
            }

            // The file is read only while retentiveValue is null, so a null result from Load makes
            // the next call try again.
            if (retentiveValue == null)
            {
                ReadFileRetentive(); //if retentive file hasn't been read, read it now
            }
            if (retentiveValue != null)
            {
                // The retentive lookup uses tagName as passed, while the membership check above
                // used the upper-cased form.
                return retentiveValue[tagName];
            }
            return null;
        }

        private static void ReadFileRetentive()
        {
            retentiveValue = RetentiveValue.Load(Helpers.Paths.FormPath(Helpers.Paths.RemoteTagsPath, "ViewerTags.rv"));
        }

        /// <summary>
        /// Only overwrites values of names already in viewerTagValues; an unknown name is not
        /// added, so this cannot register new viewer tags.
        /// </summary>
        public static void CheckViewerTagRetentive(string tagName, object newValue)
        {
            if (string.IsNullOrEmpty(tagName) || viewerTagValues == null)
            {
                return;
            }

            if (viewerTagValues.ContainsKey(tagName.ToUpper()))
            {
                viewerTagValues[tagName.ToUpper()] = newValue;
            }
        }

        /// <summary>
        /// The input is upper-cased before the lookup, so "pump1" and "PUMP1" are both looked up as
        /// "PUMP1".
        /// </summary>
        public static bool IsViewerTag(string tagName)
        {
            if (string.IsNullOrEmpty(tagName) || viewerTagNames == null)
            {
                return false;
            }

            return viewerTagNames.Contains(tagName.ToUpper());
        }


        public static List<string> GetAlarmConfig(string docName)
        {
            // Callers get an empty list instead of null when tagsClient is not set.
            if (tagsClient == null)
                return new List<string>();

            return tagsClient.GetAlarmConfig(docName);
        }

        public static bool SetAlarmConfig(string docName, int saveType, string connItem)
        {
            // Returning false reports the setting as not applied when tagsClient is not set.
            if (tagsClient == null)
                return false;

            return tagsClient.SetAlarmConfig(docName, saveType, connItem);
        }

        public static List<string> GetSaveHist(string tagName)
        {
            // Callers get an empty list instead of null when tagsClient is not set.
            if (tagsClient == null)
                return new List<string>();

            return tagsClient.GetSaveHist(tagName);
        }

        /// <summary>
        /// The SaveAlarmHist flag and daysToKeep go to tagsClient unchanged; no range check is made
        /// here.
        /// </summary>
        public static bool SetSaveHist(string tagName, bool SaveAlarmHist, int daysToKeep)
        {
            // Returning false reports the retention as not changed when tagsClient is not set.
            if (tagsClient == null)
                return false;

            return tagsClient.SetSaveHist(tagName, SaveAlarmHist, daysToKeep);
        }
    }
}
