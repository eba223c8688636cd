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
            Nmqy6NhQYe = new Dictionary<TagKey, ITagProperty>();
            // Appending the process GUID gives each runtime process its own lock name, so separate
            // processes do not share the clear lock.
            CLEAR_LOCK_MUTEX_NAME = "ClearLock" + ConfigSuite.RuntimeConfiguration.Program.ProcessGuid;
            Id = default(Guid);
            zLKysLUW8y = new HashSet<string>();
            t1QyMVTbtn = new Dictionary<string, object>();
            p0By41uCMs = null;
            // Left null so the retentive file is read lazily on the first load request.
            LIByOtR1ap = null;
            changeCounter = 0;
            NmPySvjmT0 = new Dictionary<long, List<ChangedItemWithTypeServer>>();
            CanAddSubscriptions = true;
            znjyLLMB1K = "";
            l24y8oCFEy = "";
            kiHy3swIb5 = DateTime.MinValue;
            R1fyT28Un8 = DateTime.MinValue;
            XkoycKr38Z = null;
            gQ1yUar7S1 = null;
            uUJyi5jOHg = null;
            ACKyEgYIUv = null;
            wicypnNoX8 = null;
        }

        public static object LoadViewerTagRetentive(string tagName)
        {
            if (string.IsNullOrEmpty(tagName))
            {
                return null;
            }

            if (t1QyMVTbtn == null)
            {
                return null;
            }

            // Names are kept upper-case, so this membership check ignores the caller's casing.
            if (!t1QyMVTbtn.ContainsKey(tagName.ToUpper()))
            {
                return null;
            }

            // If the load still yields null, the file is read again on the next call rather than
            // cached as missing.
            if (LIByOtR1ap == null)
            {
                ReadFileRetentive(); //if retentive file hasn't been read, read it now
            }
            if (LIByOtR1ap != null)
            {
                return LIByOtR1ap[tagName];
            }
            return null;
        }

        private static void ReadFileRetentive()
        {
            LIByOtR1ap = RetentiveValue.Load(Helpers.Paths.FormPath(Helpers.Paths.RemoteTagsPath, "ViewerTags.rv"));
        }

        public static void CheckViewerTagRetentive(string tagName, object newValue)
        {
            if (string.IsNullOrEmpty(tagName) || t1QyMVTbtn == null)
            {
                return;
            }

            // Only names already registered are updated; an unknown name is ignored and never
            // added.
            if (t1QyMVTbtn.ContainsKey(tagName.ToUpper()))
            {
                t1QyMVTbtn[tagName.ToUpper()] = newValue;
            }
        }

        public static bool IsViewerTag(string tagName)
        {
            if (string.IsNullOrEmpty(tagName) || zLKysLUW8y == null)
            {
                return false;
            }

            return zLKysLUW8y.Contains(tagName.ToUpper());
        }


        public static List<string> GetAlarmConfig(string docName)
        {
            // Callers get an empty list instead of null when Iu5fzUe1uV is not set.
            if (Iu5fzUe1uV == null)
                return new List<string>();

            return Iu5fzUe1uV.GetAlarmConfig(docName);
        }

        public static bool SetAlarmConfig(string docName, int saveType, string connItem)
        {
            // Returning false reports the setting as not applied when Iu5fzUe1uV is not set.
            if (Iu5fzUe1uV == null)
                return false;

            return Iu5fzUe1uV.SetAlarmConfig(docName, saveType, connItem);
        }

        public static List<string> GetSaveHist(string tagName)
        {
            // Callers get an empty list instead of null when Iu5fzUe1uV is not set.
            if (Iu5fzUe1uV == null)
                return new List<string>();

            return Iu5fzUe1uV.GetSaveHist(tagName);
        }

        public static bool SetSaveHist(string tagName, bool SaveAlarmHist, int daysToKeep)
        {
            // Returning false reports the retention as not changed when Iu5fzUe1uV is not set.
            if (Iu5fzUe1uV == null)
                return false;

            return Iu5fzUe1uV.SetSaveHist(tagName, SaveAlarmHist, daysToKeep);
        }
    }
}
