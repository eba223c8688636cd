// Stand-in for LibUA.Client (the outside OPC UA library's client). The OPC UA protocol itself is
// not here: every call answers as it does when no server can be reached (Connect gives
// BadConnectionRejected, the rest BadNotConnected with no results).
using System;
using System.Collections.Generic;
using LibUA.Core;

namespace LibUA
{
    public class Client : IDisposable
    {
        public string Target { get; }
        public int Port { get; }
        public int Timeout { get; }

        public Client(string target, int port, int timeout)
        {
            Target = target;
            Port = port;
            Timeout = timeout;
        }

        public bool IsConnected => false;

        public StatusCode Connect() => StatusCode.BadConnectionRejected;
        public StatusCode Disconnect() => StatusCode.Good;

        public StatusCode OpenSecureChannel(MessageSecurityMode messageSecurityMode, SecurityPolicy securityPolicy, byte[] serverCert) => StatusCode.BadNotConnected;

        public StatusCode FindServers(out ApplicationDescription[] results, string[] localeIds)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode GetEndpoints(out EndpointDescription[] endpointDescs, string[] localeIds)
        {
            endpointDescs = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode CreateSession(ApplicationDescription clientDescription, string sessionName, int requestedSessionTimeout) => StatusCode.BadNotConnected;
        public StatusCode ActivateSession(object identityToken, string[] localeIds) => StatusCode.BadNotConnected;
        public StatusCode CloseSession() => StatusCode.BadNotConnected;

        public StatusCode Read(ReadValueId[] readValueIds, out DataValue[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode Write(WriteValue[] writeValues, out uint[] respStatuses)
        {
            respStatuses = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode Browse(BrowseDescription[] requests, uint requestedMaxReferencesPerNode, out BrowseResult[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode BrowseNext(IList<byte[]> continuationPoints, bool releaseContinuationPoints, out BrowseResult[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode TranslateBrowsePathsToNodeIds(BrowsePath[] requests, out BrowsePathResult[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode CreateSubscription(double requestedPublishingInterval, uint maxNotificationsPerPublish, bool publishingEnabled, byte priority, out uint subscriptionId)
        {
            subscriptionId = 0;
            return StatusCode.BadNotConnected;
        }

        public StatusCode DeleteSubscription(uint[] subscriptionIds, out uint[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode CreateMonitoredItems(uint subscriptionId, TimestampsToReturn timestampsToReturn, MonitoredItemCreateRequest[] requests, out MonitoredItemCreateResult[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode DeleteMonitoredItems(uint subscriptionId, uint[] monitorIds, out uint[] respStatuses)
        {
            respStatuses = null;
            return StatusCode.BadNotConnected;
        }

        public StatusCode Call(CallMethodRequest[] requests, out CallMethodResult[] results)
        {
            results = null;
            return StatusCode.BadNotConnected;
        }

        /// <summary>Called by a real client for each publish response of a subscription; never here.</summary>
        public virtual void NotifyDataChangeNotifications(uint subscrId, uint[] clientHandles, DataValue[] notifications)
        {
        }

        public void Dispose()
        {
        }
    }
}
