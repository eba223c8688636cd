/*
 * Keeps an in-memory list of connected viewers, each with an id, a web flag, an IP and connection
 * and last-ping times, and answers lookups, removals, timeout queries and JSON reports over it.
 * The list is created in the constructor and every method reads or changes that one list. Most
 * lookups compare the Viewer string exactly, while the IP lookup and the web disconnect ignore
 * case.
 */
using ConfigSuite.ProjectSettings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Kernel.ProjectInfo
{
    public class ConnectedViewers
    {
        /// <summary>
        /// Entries stay in insertion order, and because Add does no duplicate check, several
        /// entries can share a Viewer value.
        /// </summary>
        private List<ConnectedViewer> connectedClients;

        /// <summary>
        /// Determines whether viewer is connected.
        /// </summary>
        /// <param name="viewer"></param>
        public bool ContainsKey(string viewer)
        {
            foreach (ConnectedViewer cv in connectedClients)
            {
                if (cv.Viewer == viewer)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Removes viewer from connected viewers.
        /// </summary>
        /// <param name="viewer"></param>
        public void Remove(string viewer)
        {
            ConnectedViewer conn = null;

            // The loop runs over the whole list without stopping, so with duplicate Viewer values
            // only the last match is removed.
            foreach (var item in connectedClients)
            {
                if (item.Viewer == viewer)
                    conn = item;
            }
            if (conn == null)
                return;
            connectedClients.Remove(conn);
        }
        /// <summary>
        /// Get connected viewer informations 
        /// </summary>
        /// <param name="viewer"></param>
        public ConnectedViewer GetConnectedViewer(string viewer)
        {
            ConnectedViewer result = null;
            // Like Remove, this returns the last matching entry, or null when none matches.
            foreach (var item in connectedClients)
            {
                if(item.Viewer == viewer)
                     result=item;
            }
            return result;
        }
        /// <summary>
        /// Get timeout viewers
        /// </summary>
        public List<string> GetTimeoutedViews()
        {
            var connInfo = new List<string>();
            foreach (var item in connectedClients)
            {
                // The timeout decision is left to each entry; this only collects names and does
                // not remove the entries.
                if (item.Timeout())
                    connInfo.Add(item.Viewer);
            }
            return connInfo;
        }
        /// <summary>
        /// Get connected viewers count
        /// </summary>
        public int Count()
        {
            return connectedClients.Count();
        }
        /// <summary>
        /// Add viewer to connected viewers
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isWeb"></param>
        /// <param name="ip"></param>
        public void Add(string id, bool isWeb, string ip)
        {
            // Both timestamps use local time from two separate reads of DateTime.Now.
            connectedClients.Add(
                new ConnectedViewer()
                {
                    ConnectionTime = DateTime.Now,
                    IsWeb = isWeb,
                    LastPingTime = DateTime.Now,
                    Viewer = id,
                    Ip = ip
                });
        }


        public List<string> GetConnectedViewers(bool formatted)
        {
            List<string> connInfo = new List<string>();
            
            foreach (ConnectedViewer t in connectedClients)
            {
                var jsonObject = new JsonObject
                {
                    {"IsWeb",t.IsWeb },

                };
                // For web viewers the Viewer string itself is reported as the address, matching
                // how DisconnectWebByIp looks web viewers up by Viewer; other viewers report both
                // the Ip field and the id.
                if (t.IsWeb)
                    jsonObject.Add("Ip",t.Viewer);
                else
                {
                    jsonObject.Add("Ip",t.Ip);
                    jsonObject.Add("Id",t.Viewer);

                }

                // Invariant culture keeps the text the same on every machine for a given project
                // format string.
                jsonObject.Add("Connection Time", t.ConnectionTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture));
                jsonObject.Add("Last Ping Time",t.LastPingTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture));

                // JsonNode.ToString gives indented JSON, while ToJsonString gives compact
                // single-line JSON.
                connInfo.Add( formatted?jsonObject.ToString():jsonObject.ToJsonString());
            }
            return connInfo;
        }

        public List<string> GetViewersIdByIp(string ip)
        {
            List<string> connInfo = new();
            if (string.IsNullOrEmpty(ip))
                return connInfo;
            if (connectedClients != null)
            {
                foreach (ConnectedViewer t in connectedClients)
                {
                    // This matches on the Ip field rather than Viewer, returning ids in list
                    // order, and an empty list for a null or empty ip.
                    if (!string.IsNullOrEmpty(t.Ip) && t.Ip.Equals(ip, StringComparison.OrdinalIgnoreCase))
                        connInfo.Add(t.Viewer);
                    
                }
            }

            return connInfo;
        }

        public int DisconnectWebByIp(string ip)
        {
            int countResult = 0;

            if (connectedClients == null)
                return 0;

            countResult += RemoveConnectedWebViewer(ip);
            // When ip is this machine's address, loopback entries are removed too, for example 1
            // match for the ip plus 2 loopback matches returns 3.
            if (Helpers.NetworkHelper.LocalIPAddress == ip)
            {
                countResult += RemoveConnectedWebViewer("localhost");
                countResult += RemoveConnectedWebViewer("127.0.0.1");
            }
            return countResult;
        }

        private int RemoveConnectedWebViewer(string ip)
        {
            if (connectedClients != null)
                return connectedClients.RemoveAll(v => v.Viewer.Equals(ip, StringComparison.OrdinalIgnoreCase));
            return 0;
        }

        public ConnectedViewers()
        {
            connectedClients = new List<ConnectedViewer>();
        }
    }
}
