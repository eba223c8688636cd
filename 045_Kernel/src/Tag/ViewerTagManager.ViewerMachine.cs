using System;
using System.Collections.Generic;

using Kernel.Helpers;
using ConfigSuite.Internationalization;
using ServiceCommonTypes.Tags;
using Kernel.Clients;
using System.Net;
using System.Net.Sockets;

namespace Kernel.Tag
{
    public partial class ViewerTagManager
    {
        public static string[] GetChartValuesName(string[] tagNames, int chartType, string serieName)
        {
            // Each query forwards to Iu5fzUe1uV when it is set and otherwise returns a fixed
            // fallback, such as the engine error text or -1.
            if (Iu5fzUe1uV != null)
                return Iu5fzUe1uV.GetChartValuesName(tagNames, chartType, serieName);
            else
                return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        public static string GetManagerNameFromTagName(string tagName)
        {
            if (Iu5fzUe1uV != null)
                return Iu5fzUe1uV.GetManagerNameFromTagName(tagName);
            else
                return StringTable.ViewerTagManager_EngineError;
        }

        public static int GetRowStructTypeFromTagName(string tagName)   
        {
            if (Iu5fzUe1uV != null)
                return Iu5fzUe1uV.GetRowStructTypeFromTagName(tagName);
            else
                return -1;
        }

        public static void StartStopTagSimulation(string tagName, bool startSimulation)
        {
            if (Iu5fzUe1uV != null)
                Iu5fzUe1uV.StartStopTagSimulation(tagName, startSimulation);
        }

        public static void RemoveTagCommunication(string tagName)
        {
            if (Iu5fzUe1uV != null)
                Iu5fzUe1uV.RemoveTagCommunication(tagName);
        }

        public static List<DataWatcherItem> LoadAllTagsDataWatcher(bool loadSystemTags, bool LoadAll, List<string> tagsToImport = null)
        {
            // The result stays null when Iu5fzUe1uV is unset, so callers get null rather than an
            // empty list.
            List<DataWatcherItem> ret = null;

            if (Iu5fzUe1uV != null)
                ret = Iu5fzUe1uV.LoadAllTagsDataWatcher(loadSystemTags, LoadAll, tagsToImport);

            return ret;
        }

        public static void UnsubscribeAll()
        {
            if (Nmqy6NhQYe != null)
            {
                foreach (var kv in Nmqy6NhQYe)
                {
                    // This assumes Iu5fzUe1uV is set whenever Nmqy6NhQYe is, because unlike the
                    // other members there is no null check here.
                    Iu5fzUe1uV.UnsubscribeProperty(kv.Value);
                }
            }
        }

        public static string CurrentUserName
        {
            get { return znjyLLMB1K; }
            set { znjyLLMB1K = value; }
        }

        public static string CurrentUserProfileName
        {
            get { return l24y8oCFEy; }
            set { l24y8oCFEy = value; }
        }

        public static DateTime LastActivatedTime
        {
            get { return kiHy3swIb5; }
            set { kiHy3swIb5 = value; }
        }

        public static DateTime LastUserInteraction
        {
            get { return R1fyT28Un8; }
            set { R1fyT28Un8 = value; }
        }

        #region Internal

        public static void UpdateViewerTags()
        {
            // Without a runtime connection no viewer tag is written, so the tags keep their last
            // published values, including a previous user's.
            if (HelpersServiceClients.HasRuntimeConnection())
            {
                // A null or empty user name counts as logged out. Every session tag is then reset
                // to "" or 0, so no stale user stays visible.
                if (!string.IsNullOrEmpty(CurrentUserName))
                {
                    UpdateViewerTag("CurrentUser", CurrentUserName);
                    UpdateViewerTag("CurrentUserProfile", CurrentUserProfileName);
                    // Whole seconds since activation, truncated toward zero, e.g. 90.7 s gives 90.
                    // Unlike the two tags below, which publish raw Ticks.
                    UpdateViewerTag("UserActiveTime", (int)(DateTime.Now - LastActivatedTime).TotalSeconds);
                    UpdateViewerTag("UserActivatedTime", LastActivatedTime.Ticks);
                    UpdateViewerTag("InactiveTime", LastUserInteraction.Ticks);
                }
                else
                {
                    UpdateViewerTag("CurrentUser", "");
                    UpdateViewerTag("CurrentUserProfile", "");
                    UpdateViewerTag("UserActiveTime", 0);
                    UpdateViewerTag("UserActivatedTime", 0);
                    UpdateViewerTag("InactiveTime", 0);
                }
                // Machine name and IP are published whether or not a user is logged in.
                UpdateViewerIPName();
            }
        }


        #region Viewer Machine Name (C#)

        // If the machine does not have configured a IP Address then return the "localhost" IP 127.0.0.1
        public static void UpdateViewerIPName()
        {
            string ViewerMachineName = GetViewerMachineName();
            UpdateViewerTag("ViewerMachineName", ViewerMachineName);
            UpdateViewerTag("ViewerIP", GetViewerMachineIP(ViewerMachineName));
        }

        private static string GetViewerMachineIP(object ViewerMachineName)
        {
            // Dns.GetHostEntry can throw on a lookup failure. Nothing here catches it, so the
            // exception propagates out of UpdateViewerTags.
            IPAddress[] addresslist = Dns.GetHostEntry((string)ViewerMachineName).AddressList;
            for (int i = 0; i < addresslist.Length; i++)
            {
                IPAddress ipAddress = addresslist[i];
                // Only IPv4 entries qualify. The first one in resolver order wins and IPv6
                // addresses are skipped.
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ipAddress.ToString();
                }
            }
            // Used when the host resolves to no IPv4 address at all.
            return "127.0.0.1";
        }

        private static string GetViewerMachineName()
        {
            return Dns.GetHostName();
        }

        #endregion

        #endregion Internal
    }
}
