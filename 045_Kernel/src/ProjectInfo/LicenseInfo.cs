using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

namespace Kernel.ProjectInfo
{
    /// <summary>
    /// LicenseInfo is a class that provides information about the license of the project.
    /// </summary>
    public class LicenseInfo
    {
        #region fields

        /// <summary>
        /// NumberOfTags is a field that stores the number of tags allowed by the license.
        /// </summary>
        public static int NumberOfTags = 1000;

        /// <summary>
        /// NumberOfViewers is a field that stores the number of viewers allowed by the license.
        /// </summary>
        public static int NumberOfViewers = 2;

        /// <summary>
        /// Educational is a field that stores whether the license is for educational purposes or not.
        /// </summary>
        public static bool Educational = false;

        /// <summary>
        /// LicenseSerialNumber is a field that stores the serial number of the license.
        /// </summary>
        public static string LicenseSerialNumber;

        /// <summary>
        /// LicenseType is a field that stores the type of the license.
        /// </summary>
        public static string LicenseType = String.Empty;

        /// <summary>
        /// LicenseVersion is a property that stores the version of the license.
        /// </summary>
        public static string LicenseVersion
        {
            get
            {
                if (LicenseFileName == null)
                {
                    // With no licence file name set, a fixed default version string is reported;
                    // once the setter runs, the getter returns the stored file name instead.
                    return "4.0.X.Y";
                }
                else
                {
                    return LicenseFileName;
                }
            }
            set
            {
                LicenseFileName = value;
            }
        }

        /// <summary>
        /// LicenseExpirationDate is a field that stores the expiration date of the license.
        /// </summary>
        public static DateTime LicenseExpirationDate;

        /// <summary>
        /// MapIdsConnected is a field that maps the IDs of the connected viewers.
        /// </summary>
        public static ConnectedViewers MapIdsConnected = new ConnectedViewers();

        /// <summary>
        /// lWebUrls is a list of web URLs.
        /// </summary>
        public static List<string> lWebUrls = new List<string>();

        /// <summary>
        /// LicenseFileName is a field that stores the file name of the license.
        /// </summary>
        private static string LicenseFileName = null;

        /// <summary>
        /// _ListIpAtDisconnectedWeb is a list of IP addresses that have been disconnected from the web.
        /// </summary>
        private static List<string> _ListIpAtDisconnectedWeb = null;

        #endregion fields

        #region ViewerManage

        /// <summary>
        /// UpdateConnectedViewerPing is a method that updates the connected viewer.
        /// </summary>
        /// <param name="id">is the ID of the viewer.</param>
        /// <param name="isWeb">is a boolean that indicates whether the viewer is a web viewer or not.</param>
        /// <param name="ip">is the IP address of the viewer.</param>
        public static void UpdateConnectedViewerPing(string id, bool isWeb, string ip)
        {
            if (!String.IsNullOrEmpty(id))
            {
                ConnectedViewers pairs = MapIdsConnected;
                bool lockTaken = false;
                try
                {
                    // The lock is taken on the ConnectedViewers instance itself, so the lock
                    // statement in GetConnectedViewers excludes the same callers. If
                    // MapIdsConnected were reassigned, the local copy in pairs keeps Exit paired
                    // with the object that was entered.
                    Monitor.Enter(pairs, ref lockTaken);
                    ConnectedViewer viewer = MapIdsConnected.GetConnectedViewer(id);
                    if (viewer == null)
                    {
                        // AddViewerConnected enters the same monitor again on this thread; Monitor
                        // is re-entrant, so this does not deadlock. The return skips the ping
                        // refresh, since adding sets up the new entry.
                        AddViewerConnected(id, isWeb, ip);
                        return;
                    }
                    viewer.IsWeb = isWeb;
                    viewer.LastPingTime = DateTime.Now;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(pairs);
                }
            }
        }

        /// <summary>
        /// AddViewerConnected is a method that adds a viewer to the connected viewers.
        /// </summary>
        /// <param name="id">is the ID of the viewer.</param>
        /// <param name="isWeb">is a boolean that indicates whether the viewer is a web viewer or not.</param>
        /// <param name="ip">is the IP address of the viewer.</param>
        public static void AddViewerConnected(string id, bool isWeb, string ip)
        {
            if (!String.IsNullOrEmpty(id))
            {
                ConnectedViewers pairs = MapIdsConnected;

                bool lockTaken = false;
                try
                {
                    Monitor.Enter(pairs, ref lockTaken);

                    string msg;
                    if (MapIdsConnected.ContainsKey(id))
                    {
                        // A repeat add for a known id only refreshes its ping time and logs
                        // nothing, so calling this twice for one id never creates a duplicate
                        // entry or a second log line.
                        MapIdsConnected.GetConnectedViewer(id).LastPingTime = DateTime.Now;

                    }
                    else
                    {
                        if (isWeb)
                        {
                            // Web ids are also kept in lWebUrls so that the timeout sweep can tell
                            // web clients from other viewers and log the matching stop message.
                            if (lWebUrls == null) lWebUrls = new List<string>();
                            if (!lWebUrls.Contains(id))
                            {
                                lWebUrls.Add(id);
                            }
                            string texto = String.Format(StringTable.WebStarting, id);
                            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Web, texto);
                        }
                        else
                        {
                            // The format string gets ". {1}" appended so that the ip, as the
                            // second argument, is printed after the localized connect text.
                            msg = String.Format(StringTable.Runtime_ViewerConnected + ". {1}", id, ip);
                            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Viewer, msg);
                        }

                        MapIdsConnected.Add(id, isWeb, ip);
                    }

                }
                finally
                {
                    if (lockTaken) Monitor.Exit(pairs);
                }
            }
        }


        /// <summary>
        /// RemoveViewer is a method that removes a viewer from the connected viewers.
        /// </summary>
        /// <param name="id">is the ID of the viewer.</param>
        public static void RemoveViewer(string id)
        {
            ConnectedViewers pairs = MapIdsConnected;

            bool lockTaken = false;
            try
            {
                Monitor.Enter(pairs, ref lockTaken);
                MapIdsConnected.Remove(id);
            }
            finally
            {
                if (lockTaken) Monitor.Exit(pairs);
            }
        }

        /// <summary>
        /// tryRemoveViewerConnected is a method that tries to remove a viewer connected.
        /// </summary>
        public static void tryRemoveViewerConnected()
        {
            string msg;
            ConnectedViewers pairs = MapIdsConnected;

            bool lockTaken = false;
            try
            {
                Monitor.Enter(pairs, ref lockTaken);
                // Timed-out ids are gathered before the loop, and the loop removes them from
                // MapIdsConnected; all of this happens under the lock so that no ping can refresh
                // an id between the check and its removal.
                foreach (string id in MapIdsConnected.GetTimeoutedViews())
                {
                    // An id found in lWebUrls is treated as a web client and logged at info level;
                    // every other id is logged at debug level as a viewer.
                    if (lWebUrls != null && lWebUrls.Contains(id))
                    {
                        lWebUrls.Remove(id);
                        msg = String.Format(StringTable.WebStopping, id);
                        RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.Web, msg);
                    }
                    else
                    {
                        msg = String.Format(StringTable.Runtime_ViewerDisconnected, id);
                        RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Viewer, msg);
                    }

                    MapIdsConnected.Remove(id);
                    // Tag subscriptions held for the viewer are released after it leaves the map,
                    // so a timed-out client stops receiving updates.
                    TagManager.UnsubscribeFromViewerClosed(id);
                }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(pairs);
            }
        }

        //
        // Summary:
        //      retorna o número de viewers conectados
        public static int NumberOfViewersConnected()
        {
            // This read takes no lock, so the count may lag behind a concurrent add or remove.
            return MapIdsConnected.Count();
        }

        //
        // Summary:
        //      verifica se número de viewers conectados é menor que o número máximo de viewers permitido
        public static bool CheckNumberOfViewers()
        {
            // The test is strict: with NumberOfViewers = 2, a third client is refused once two are
            // connected, because 2 < 2 is false.
            return MapIdsConnected.Count() < NumberOfViewers;
        }

        /// <summary>
        ///  verifica se o ip está conectado
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool CanAddNewViewer(string ip)
        {
            // A key already in the map always passes, even when the limit is full, so a reconnect
            // or repeat request from the same key is not refused. The map is keyed by viewer id
            // here, and the ip argument is used as that key.
            if (MapIdsConnected.ContainsKey(ip))
            {
                return true;
            }
            else
            {
                return CheckNumberOfViewers();
            }
        }

        /// <summary>
        /// verifica se a licença é para engenharia ou RT
        /// </summary>
        /// <returns></returns>
        public static bool CheckEngineeringLicense()
        {
            // Only "RT" and "RED" count as non-engineering licences; any other value, including
            // the empty default, counts as engineering.
            switch (LicenseType)
            {
                case "RT":
                    return false;
                case "RED":
                    return false;
                default:
                    return true;
            }
        }

        //
        // Summary:
        //      verifica se o número de tags a ser criada cabe no limite da licença RT
        public static bool CanCreateNewTagRT(int qtdeTags)
        {
            int alreadyTags = TagManager.findNumberOfTags();
            // The check passes when the total after creation equals the limit exactly. For
            // example, with 1000 allowed, 990 existing and 10 new, the total is 1000 and the check
            // returns true.
            return NumberOfTags >= alreadyTags + qtdeTags;
        }

        //
        // Summary:
        //      verifica se o número de tags a ser criada cabe no limite de engenharia das configurações do projeto
        public static bool CanCreateNewTag(int qtdeTags)
        {
            // A missing or non-numeric engineering setting blocks all tag creation instead of
            // lifting the limit.
            if (Int32.TryParse(ProjectSettingsHandler.EngineeringNumberOfTags, out int nTotalTags))
            {
                int alreadyTags = TagManager.findNumberOfTags();
                if (nTotalTags >= alreadyTags + qtdeTags)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        //
        // Summary:
        //      captura os clientes conectados
        public static List<string> GetConnectedViewers(bool formatted)
        {
            lock (MapIdsConnected)
            {
                return MapIdsConnected.GetConnectedViewers(formatted);
            }
        }

        /// <summary>
        /// GetViewersIdByIp is a method that returns the IDs of the viewers by IP.
        /// </summary>
        /// <param name="ip">is the IP address of the viewer.</param>
        /// <returns>a list of strings.</returns>
        public static List<string> GetViewersIdByIp(string ip)
        {
            return MapIdsConnected?.GetViewersIdByIp(ip);
        }

        /// <summary>
        /// DisconnectWebByIp is a method that disconnects a web viewer by IP.
        /// </summary>
        /// <param name="ip">is the IP address of the web viewer.</param>
        /// <returns>an integer.</returns>
        public static int DisconnectWebByIp(string ip)
        {
            // The blocked list is created on first use. It is not locked, unlike the viewer map.
            if (_ListIpAtDisconnectedWeb == null)
                _ListIpAtDisconnectedWeb = new List<string>();

            if (!_ListIpAtDisconnectedWeb.Contains(ip))
            {
                _ListIpAtDisconnectedWeb.Add(ip);
            }

            // When the blocked ip is this machine's own address, the loopback names are blocked
            // too, so the same client cannot come back through localhost or 127.0.0.1.
            if (NetworkHelper.LocalIPAddress == ip)
            {
                if (!_ListIpAtDisconnectedWeb.Contains("localhost"))
                {
                    _ListIpAtDisconnectedWeb.Add("localhost");
                }
                if (!_ListIpAtDisconnectedWeb.Contains("127.0.0.1"))
                {
                    _ListIpAtDisconnectedWeb.Add("127.0.0.1");
                }
            }

            if (MapIdsConnected == null)
                return 0;

            // The return value comes from ConnectedViewers.DisconnectWebByIp. The ip stays on the
            // blocked list until RemoveDisconnectedIpAtWeb is called, whatever this returns.
            return MapIdsConnected.DisconnectWebByIp(ip);
        }

        /// <summary>
        /// CheckDisconnectedIpAtWeb is a method that checks if an IP is disconnected from the web.
        /// </summary>
        /// <param name="ip">is the IP address to check.</param>
        /// <returns>true if the IP is disconnected, false otherwise.</returns>
        public static bool CheckDisconnectedIpAtWeb(string ip)
        {
            if (_ListIpAtDisconnectedWeb != null)
            {
                if (_ListIpAtDisconnectedWeb.Contains(ip))
                    return true;

                //if we are at localhost, also check for the local addresses
                if (Kernel.Helpers.NetworkHelper.LocalIPAddress == ip)
                {
                    if (_ListIpAtDisconnectedWeb.Contains("localhost"))
                    {
                        return true;
                    }
                    else
                        return _ListIpAtDisconnectedWeb.Contains("127.0.0.1");

                }
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// RemoveDisconnectedIpAtWeb is a method that removes a disconnected IP from the web.
        /// </summary>
        /// <param name="ip">is the IP address to remove.</param>
        public static void RemoveDisconnectedIpAtWeb(string ip)
        {
            if (_ListIpAtDisconnectedWeb != null)
            {
                _ListIpAtDisconnectedWeb.Remove(ip);

                //if we are at localhost, also remove the local addresses
                if (Kernel.Helpers.NetworkHelper.LocalIPAddress == ip)
                {
                    // Unblocking the local address also clears both loopback entries, even if they
                    // were added separately.
                    _ListIpAtDisconnectedWeb.Remove("localhost");
                    _ListIpAtDisconnectedWeb.Remove("127.0.0.1");
                }
            }
        }

        #endregion
    }
}
