/*
 * Exposes static viewer-side tag queries and commands that pass straight to the shared tagsClient.
 * It also holds the current user's name, profile, activation time and last interaction in static
 * fields behind properties. UpdateViewerTags reads those properties and, when a runtime connection
 * exists, writes them to fixed viewer tags through UpdateViewerTag. It then writes the host name
 * and an IPv4 address. The user properties must be set before an update for the user tags to carry
 * values.
 */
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
            // Each query forwards to tagsClient when it is set and otherwise returns a fixed
            // fallback, such as the engine error text or -1.
            if (tagsClient != null)
                return tagsClient.GetChartValuesName(tagNames, chartType, serieName);
            else
                return new string[] { StringTable.ViewerTagManager_EngineError };
        }

        public static string GetManagerNameFromTagName(string tagName)
        {
            if (tagsClient != null)
                return tagsClient.GetManagerNameFromTagName(tagName);
            else
                return StringTable.ViewerTagManager_EngineError;
        }

        /// <summary>
        /// A return of -1 means there was no client to ask.
        /// </summary>
        public static int GetRowStructTypeFromTagName(string tagName)   
        {
            if (tagsClient != null)
                return tagsClient.GetRowStructTypeFromTagName(tagName);
            else
                return -1;
        }

        /// <summary>
        /// With no client this call does nothing, so a caller gets no sign that simulation did not
        /// change.
        /// </summary>
        public static void StartStopTagSimulation(string tagName, bool startSimulation)
        {
            if (tagsClient != null)
                tagsClient.StartStopTagSimulation(tagName, startSimulation);
        }

        public static void RemoveTagCommunication(string tagName)
        {
            if (tagsClient != null)
                tagsClient.RemoveTagCommunication(tagName);
        }

        public static List<DataWatcherItem> LoadAllTagsDataWatcher(bool loadSystemTags, bool LoadAll, List<string> tagsToImport = null)
        {
            // The result stays null when tagsClient is unset, so callers get null rather than an
            // empty list.
            List<DataWatcherItem> ret = null;

            if (tagsClient != null)
                ret = tagsClient.LoadAllTagsDataWatcher(loadSystemTags, LoadAll, tagsToImport);

            return ret;
        }

        /// <summary>
        /// Each property value is unsubscribed, but the entries stay in tagProperties afterwards.
        /// </summary>
        public static void UnsubscribeAll()
        {
            if (tagProperties != null)
            {
                foreach (var kv in tagProperties)
                {
                    // This assumes tagsClient is set whenever tagProperties is, because unlike the
                    // other members there is no null check here.
                    tagsClient.UnsubscribeProperty(kv.Value);
                }
            }
        }

        /// <summary>
        /// An empty or null value here makes UpdateViewerTags reset every user tag instead of
        /// publishing it.
        /// </summary>
        public static string CurrentUserName
        {
            get { return firstText; }
            set { firstText = value; }
        }

        public static string CurrentUserProfileName
        {
            get { return secondText; }
            set { secondText = value; }
        }

        public static DateTime LastActivatedTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public static DateTime LastUserInteraction
        {
            get { return lastUpdateTime; }
            set { lastUpdateTime = value; }
        }

        #region Internal

        public static void UpdateViewerTags()
        {
            // Without a runtime connection nothing is written, including the machine name and IP
            // tags.
            if (HelpersServiceClients.HasRuntimeConnection())
            {
                if (!string.IsNullOrEmpty(CurrentUserName))
                {
                    UpdateViewerTag("CurrentUser", CurrentUserName);
                    UpdateViewerTag("CurrentUserProfile", CurrentUserProfileName);
                    // The cast truncates: activation 90.7 seconds ago publishes 90.
                    UpdateViewerTag("UserActiveTime", (int)(DateTime.Now - LastActivatedTime).TotalSeconds);
                    // These two tags carry raw DateTime ticks, not elapsed durations, so
                    // InactiveTime holds the timestamp of the last interaction.
                    UpdateViewerTag("UserActivatedTime", LastActivatedTime.Ticks);
                    UpdateViewerTag("InactiveTime", LastUserInteraction.Ticks);
                }
                else
                {
                    // The logged-out state clears the tags with empty strings and zeros rather
                    // than leaving the previous user's values.
                    UpdateViewerTag("CurrentUser", "");
                    UpdateViewerTag("CurrentUserProfile", "");
                    UpdateViewerTag("UserActiveTime", 0);
                    UpdateViewerTag("UserActivatedTime", 0);
                    UpdateViewerTag("InactiveTime", 0);
                }
                // Machine identity is published whether or not a user is logged in.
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

        /// <summary>
        /// The name arrives as object and is cast to string, so a non-string argument throws at the
        /// cast.
        /// </summary>
        private static string GetViewerMachineIP(object ViewerMachineName)
        {
            // Dns.GetHostEntry resolves the host name, and nothing here catches a failed lookup,
            // so its exception reaches the caller.
            IPAddress[] addresslist = Dns.GetHostEntry((string)ViewerMachineName).AddressList;
            for (int i = 0; i < addresslist.Length; i++)
            {
                IPAddress ipAddress = addresslist[i];
                // Only IPv4 addresses qualify, and the first one in resolver order wins; IPv6
                // entries are skipped.
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ipAddress.ToString();
                }
            }
            // Reached when the lookup yields no IPv4 address, for example a host with only IPv6
            // addresses.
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
