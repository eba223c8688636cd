/*
 * Tears down an OPC UA client session and offers browse, read and connection-status helpers over
 * the wrapped client. Disconnect deletes subscriptions, closes the session and disconnects. It
 * then cancels the shutdown token and drops the reconnect and poll timers, updating the driver
 * status tag before and after. Browse and BrowseNext go through CheckClient, which reconnects on
 * demand, while both Read overloads call the client without that check. Tag quality helpers move
 * monitored tags to NotConnected on loss and back to Good on restore.
 */
using ConfigSuite.Internationalization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using LibUA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Timers;
using static LibUA.Core.MessageSecurityMode;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Timer = System.Timers.Timer;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// Contains is a substring test, so "Basic256Sha256" must be tested before "Basic256" or it
        /// would resolve to Basic256. A name matching none of the three falls through to None, and
        /// a null name throws on Contains.
        /// </summary>
        private SecurityPolicy ParseSecurityPolicy(string policyName)
        {
            if (policyName.Contains("Basic256Sha256"))
            {
                return SecurityPolicy.Basic256Sha256;
            }
            if (policyName.Contains("Basic128Rsa15"))
            {
                return SecurityPolicy.Basic128Rsa15;
            }
            if (policyName.Contains("Basic256"))
            {
                return SecurityPolicy.Basic256;
            }
            return SecurityPolicy.None;
        }
        /// <summary>
        /// Every monitored tag gets NotConnected quality and one error log line built from nodeText
        /// and the tag's item; nothing happens when the list is null.
        /// </summary>
        private void MarkTagsLostConnection(string nodeText)
        {
            if (lTagsMonitored != null)
            {
                foreach (var tag in lTagsMonitored)
                {
                    tag.Quality.Value = (int)EnumQuality.NotConnected;
                    var message = string.Format(StringTable.OPCUaClient_LostConnection_Tag, nodeText, tag.CommUri.Item, EnumQuality.NotConnected);
                    RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.OPCUA_Client, message);
                }
            }
        }
        private void RestoreTagQualities(string nodeText)
        {
            if (lTagsMonitored != null)
            {
                foreach (var tag in lTagsMonitored)
                {
                    // Only tags still at NotConnected are promoted to Good, so any other quality
                    // set meanwhile is kept.
                    if (tag.Quality.ValueInt == (int)EnumQuality.NotConnected)
                    {
                        tag.Quality.Value = (int)EnumQuality.Good;
                    }
                }
            }
        }
        /// <summary>
        /// All tracked subscriptions go in a single delete call.
        /// </summary>
        private void DeleteSubscriptions()
        {
            if (subscriptionIds == null)
            {
                return;
            }
            try
            {
                uaClient.DeleteSubscription(subscriptionIds.ToArray(), out var _);
            }
            catch
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.OPCUA_Client, StringTable.OPCUaClient_FailedToUnsubscribe);
            }
            // The list is cleared and nulled even after a failed delete, so later calls return
            // early instead of retrying.
            subscriptionIds.Clear();
            subscriptionIds = null;
        }
        public void Disconnect()
        {
            try
            {
                // Status is set here before teardown and to -1 at the end; the catch swallows any
                // exception, so a throw partway skips the remaining steps and the final status
                // update.
                UpdateDriverStatusTag(2, 0, null);
                // Disconnect session otherwise server can heap up sessions and you got in an deadlock for login on server
                if (uaClient != null)
                {
                    if (uaClient.IsConnected)
                    {
                        // Subscriptions are deleted while the session is still open, before it is
                        // closed.
                        DeleteSubscriptions();
                        uaClient.CloseSession();
                        uaClient.Disconnect();
                    }
                }
                if (ShutdownSource != null)
                {
                    ShutdownSource.Cancel();
                    ShutdownSource.Dispose();
                }
                if (ReconnectTimer != null)
                {
                    // The reconnect timer is stopped and dropped here but not disposed.
                    ReconnectTimer.Stop();
                    ReconnectTimer = null;
                }
                DisposeReconnectTimers();
                if (PollTimer != null)
                {
                    PollTimer.Dispose();
                    PollTimer = null;
                }
                UpdateDriverStatusTag(-1, 0, null);
            }
            catch
            {
                return;
            }
        }
        /// <summary>
        /// Disposes each per-client timer, then clears and nulls the list so a second call returns
        /// at once.
        /// </summary>
        private void DisposeReconnectTimers()
        {
            if (Timers == null)
            {
                return;
            }
            foreach (var i in Timers)
            {
                i.Dispose();
            }
            Timers.Clear();
            Timers = null;
        }
        /// <summary>
        /// Static, so it clears the heartbeat timer and client registry shared by every wrapper
        /// instance.
        /// </summary>
        public static void DisposeTryReconnectTimer()
        {
            if (HeartbeatTimer != null)
            {
                // Cleared before the dispose: the heartbeat loop resumes inside Dispose and must
                // find the field cleared, or it waits on the disposed timer again and again.
                PeriodicTimer timer = HeartbeatTimer;
                HeartbeatTimer = null;
                timer.Dispose();
            }
            if (RegisteredClients == null)
            {
                return;
            }
            RegisteredClients.Clear();
            RegisteredClients = null;
        }
        public bool IsConnected()
        {
            if (uaClient == null)
            {
                return false;
            }
            return uaClient.IsConnected;
        }
        /// <summary>
        /// Without a live connection this reports the last recorded status; once connected it
        /// always reports Good, whatever LastStatus holds.
        /// </summary>
        public StatusCode GetStatusCode()
        {
            if (uaClient == null)
            {
                return LastStatus;
            }
            if (!uaClient.IsConnected)
            {
                return LastStatus;
            }
            return StatusCode.Good;
        }
        public bool CheckClient()
        {
            if ((uaClient != null) && uaClient.IsConnected)
            {
                return true;
            }
            // Connect is attempted only when there is no live client; the return value shows
            // whether a client object exists afterwards, not whether it connected.
            Connect();
            return uaClient != null;
        }
        public BrowseResult[] Browse(NodeId node, bool includeSubtypes, BrowseDirection direction)
        {
            BrowseResult[] res = null;
            if (CheckClient() && (uaClient != null))
            {
                // Up to 2500 references per node are requested; NodeId.Zero with uint.MaxValue
                // asks for every reference type and node class. Results beyond the limit come back
                // with a continuation point for BrowseNext.
                var min = (uint) 2500;
                uaClient.Browse(new[] { new BrowseDescription(node, direction, LibUA.Core.NodeId.Zero, includeSubtypes, uint.MaxValue, BrowseResultMask.All) }, min, out res);
            }
            return res;
        }
        public BrowseResult[] BrowseNext(IList<byte[]> contPoints, bool releaseContinuationPoints)
        {
            BrowseResult[] res = null;
            if (!CheckClient())
            {
                return res;
            }
            if (uaClient != null)
            {
                // Continuation points come from an earlier Browse result; passing true for
                // releaseContinuationPoints frees them on the server instead of fetching more.
                uaClient.BrowseNext(contPoints, releaseContinuationPoints, out res);
            }
            return res;
        }
        public DataValue[] Read(NodeId nodeId)
        {
            if (nodeId == null)
            {
                return null;
            }
            // Reads only the Value attribute, and uaClient must already exist because CheckClient
            // is not called here.
            uaClient.Read(new[] { new ReadValueId(nodeId, NodeAttribute.Value, null, default(QualifiedName)) }, out var res);
            return res;
        }
        public DataValue[] Read(List<NodeId> nodes)
        {
            DataValue[] res = null;
            if (nodes != null)
            {
                List<ReadValueId> valueList = new List<ReadValueId>();
                // One ReadValueId per node keeps result index i aligned with nodes[i]; an empty
                // list still sends a read with no items.
                foreach (var node in nodes)
                {
                    ReadValueId read_val = new ReadValueId(node, NodeAttribute.Value, null, default(QualifiedName));
                    valueList.Add(read_val);
                }
                uaClient.Read(valueList.ToArray(), out res);
            }
            return res;
        }
    }
}
