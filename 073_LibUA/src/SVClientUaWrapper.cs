using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.Tag;
using System;
using LibUA.Core;

using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using Kernel.Engine;
using Timer = System.Threading.Timer;

namespace LibUA
{
    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// The connection to the OPC UA server
        /// </summary>
        private SVClientUa uaClient;
        private LibUA.Core.StatusCode LastStatus;
        private ApplicationDescription[] ApplicationDescriptions;
        private EndpointDescription[] EndpointDescriptions;
        private ApplicationDescription Application;
        private readonly string ServerAddress;
        private readonly int ServerPort;
        private readonly string ServerName;
        private readonly int Timeout;
        private readonly List<string> Documents = new List<string>();
        private List<TagMonitoredItem> monitoredItems;
        private MessageSecurityMode MessageSecurity = MessageSecurityMode.None;
        private SecurityPolicy Policy = SecurityPolicy.None;
        private string Username;
        private string Password;
        private string UserTokenPolicyId;
        private bool IsAnonymous;
        /// <summary>
        /// Defaults used until UpdateSubscriptionSettings is called: publish every 1000 ms, sample
        /// every 500 ms, queue one value per item.
        /// </summary>
        private int PublishingInterval = 1000;
        private uint MaxNotificationsPerPublish = 1000;
        private byte Priority;
        private int SamplingInterval = 500;
        private uint QueueSize = 1;
        private bool DiscardOldest;
        private Actions PendingAction = Actions.NONE;
        private Dictionary<ITag, string> TagToDocument;
        public List<ITag> lTagsMonitored=new();
        private Kernel.Helpers.Drivers.DriverStatus Status;
        private readonly CancellationTokenSource ShutdownSource;

        private System.Timers.Timer ReconnectTimer;
        private System.Threading.Timer PollTimer;
        private List<System.Threading.Timer> Timers;
        public Dictionary<ITag, string> itemsToSubscribe;

        List<string> DocumentList = new();
        List<uint> subscriptionIds = new();
        List<string> EncryptionAlgorithmUris = new() { "http://www.w3.org/2001/04/xmlenc#rsa-oaep", "http://www.w3.org/2001/04/xmlenc#rsa-1_5", "http://opcfoundation.org/UA/security/rsa-oaep-sha2-256", "http://opcfoundation.org/UA/security/rsa-pss-sha2-256" };
        private static List<SVClientUaWrapper> RegisteredClients;
        private static PeriodicTimer HeartbeatTimer;
        bool IsRunning;
        private IEngine Engine;

        #region Constructor
        private static SVClientUaWrapper Instance;


        public SVClientUaWrapper(string ip, int port, string serverName, int timeout, bool isAnonymous, string username, string password, string messageSecurity, string securityPolicy, bool tryReconnect, string docName, IEngine engine, DriverStatus driverStatus)
        {
            #region Set Default

            this.Username = username;
            this.Password = password;
            this.IsAnonymous = isAnonymous;

            this.ServerAddress = ip;
            this.ServerPort = port;

            this.ServerName = serverName;
            this.Timeout = timeout;
            // The creating document is counted at once, so GetNumberOfDocuments never returns less
            // than 1 for a fresh instance.
            this.Documents.Add(docName);
            // Each policy pairs with a user token policy id the server must offer; Basic256Sha256
            // and both Aes policies reuse the basic256 username id. A None policy or an
            // unrecognised name always forces anonymous login, even if credentials were given.
            if (securityPolicy == "Basic128Rsa15")
            {
                this.Policy = SecurityPolicy.Basic128Rsa15;
                this.UserTokenPolicyId = isAnonymous ? "anonymous" : "username_basic128";
            }
            else if (securityPolicy == "Basic256")
            {
                this.Policy = SecurityPolicy.Basic256;
                this.UserTokenPolicyId = isAnonymous ? "anonymous" : "username_basic256";
            }
            else if (securityPolicy == "Basic256Sha256")
            {
               
                this.Policy = SecurityPolicy.Basic256Sha256;
                this.UserTokenPolicyId = isAnonymous ? "anonymous" : "username_basic256";

            }
            else if (securityPolicy == "None")
            {
                this.Policy = SecurityPolicy.None;
                this.UserTokenPolicyId = "anonymous";

            }
            else if (securityPolicy == "Aes128Sha256RsaOaep")
            {
                this.Policy = SecurityPolicy.Aes128_Sha256_RsaOaep;
                this.UserTokenPolicyId = isAnonymous ? "anonymous" : "username_basic256";

            }
            else if (securityPolicy == "Aes256Sha256RsaPss")
            {
                this.Policy = SecurityPolicy.Aes256_Sha256_RsaPss;
                this.UserTokenPolicyId = isAnonymous ? "anonymous" : "username_basic256";

            }
            else
            {
                this.Policy = SecurityPolicy.None;
                this.UserTokenPolicyId = "anonymous";
            }

            // An unrecognised mode string leaves the field default of MessageSecurityMode.None.
            if (messageSecurity == "None")
            {
                this.MessageSecurity = MessageSecurityMode.None;
            }
            else if (messageSecurity == "Sign")
            {
                this.MessageSecurity = MessageSecurityMode.Sign;
            }
            else if (messageSecurity == "SignEncrypt")
            {
                this.MessageSecurity = MessageSecurityMode.SignAndEncrypt;
            }

            this.Engine = engine;

            // A copy is taken so status tags added through this wrapper do not change the caller's
            // DriverStatus.
            this.Status = driverStatus != null ? driverStatus.Copy() : new DriverStatus();
            #endregion

            // On a successful first connection the wrapper is never registered and ShutdownSource
            // stays null, so no periodic retry exists for it.
            if (Connect())
            {
                return;
            }

            // With tryReconnect false and a failed Connect, the wrapper stays disconnected and
            // nothing retries.
            if (tryReconnect)
            {
                this.ShutdownSource = new CancellationTokenSource();
                RegisterClient(ShutdownSource);
            }
        }
        #endregion

        #region Public Methods

        public void AddStatusTag(ITag tag, int type, IDriverAsDeviceDocument doc)
        {
            Status?.AddStatusTag(tag, type, doc);
        }

        public void RemoveStatusTag(ITag tag, int type, IDriverAsDeviceDocument doc)
        {
            Status?.RemoveStatusTag(tag, type, doc);
        }

        /// <summary>
        /// The client receives the engine before the field is set; when no client exists yet, only
        /// the field keeps it.
        /// </summary>
        public void SetEngine(IEngine engine)
        {
            if (uaClient != null)
            {
                uaClient.Engine = engine;
            }

            Engine = engine;
        }
        /// <summary>
        /// Method to update all the settings of the tags to monitor in the subscription
        /// </summary>
        /// <param name="publishingInterval">Interval in milliseconds by the server sends updated values</param>
        /// <param name="maxNotificationPerPublish">Max number of data per updated pack</param>
        /// <param name="priority">Priority of the subscription</param>
        /// <param name="samplingInterval">Max frequency of updates for values of change</param>
        /// <param name="queueSize">Max frequency of update for cyclic updates</param>
        /// <param name="discardOldest"> old update discarding policy</param>
        public void UpdateSubscriptionSettings(int publishingInterval, uint maxNotificationPerPublish, byte priority, int samplingInterval, uint queueSize, bool discardOldest)
        {
            // Only the stored values change; subscriptions that already exist keep their old
            // timing until they are created again.
            this.PublishingInterval = publishingInterval;
            this.MaxNotificationsPerPublish = maxNotificationPerPublish;
            this.Priority = priority;
            this.SamplingInterval = samplingInterval;
            this.QueueSize = queueSize;
            this.DiscardOldest = discardOldest;
        }

        /// <summary>
        /// Documents list that use this instance of driver
        /// </summary>
        public List<string> DocsReadOnly
        {
            get
            {
                // DocumentList is separate from Documents, which AddSubscription fills, so this
                // list does not reflect documents added there.
                if (this.DocumentList == null)
                {
                    this.DocumentList = new List<string>();
                }
                return this.DocumentList;
            }
        }

        /// <summary>
        /// Add a document to share this instance with other documents
        /// </summary>
        /// <param name="docName">Name of document</param>
        public void AddSubscription(string docName)
        {
            if (Documents != null)
            {
                // Duplicate names are ignored, keeping the count equal to the number of distinct
                // documents.
                if (!Documents.Contains(docName))
                    Documents.Add(docName);
            }
        }

        /// <summary>
        /// Get the number of documents using this instance
        /// </summary>
        /// <returns>Number of document using this instance</returns>
        public int GetNumberOfDocuments()
        {
            if (Documents == null)
                return 0;
            return this.Documents.Count;
        }

        #endregion

        #region Private methods
        private void RegisterClient(object state)
        {
            // The list is created outside the lock, so two clients registering at the same moment
            // can each create a list.
            if (RegisteredClients == null)
            {
                RegisteredClients = new List<SVClientUaWrapper>();
            }

            lock (RegisteredClients)
            {
                if (!RegisteredClients.Contains(this))
                    RegisteredClients.Add(this);
            }

            // HeartbeatTimer is static, so one five-second tick serves all wrappers in the
            // process.
            if (HeartbeatTimer == null)
            {
                HeartbeatTimer = new PeriodicTimer(TimeSpan.FromSeconds(5));
                // Not awaited: the heartbeat loop runs in the background and the constructor
                // returns at once. Only the first registering client starts it, so every later
                // client is served by that same loop.
                RegisterClientAsync(state);
            }
        }

        /// <summary>
        /// Method that checks the connection and reconnects if there is no connection
        /// </summary>
        /// <param name="state">Token of the first registering client (not read; each client's own
        /// ShutdownSource takes it out of the retries)</param>
        /// <returns>Task</returns>
        private async Task RegisterClientAsync(object state)
        {
            try
            {
                while (true)
                {
                    if (HeartbeatTimer == null)
                    {
                        HeartbeatTimer = new PeriodicTimer(TimeSpan.FromSeconds(5));
                    }

                    // WaitForNextTickAsync yields false once the timer is disposed, dropping to
                    // the outer loop, which recreates the timer if the static field was cleared;
                    // an ObjectDisposedException ends the loop instead.
                    while (await HeartbeatTimer.WaitForNextTickAsync())
                    {

                        List<SVClientUaWrapper> clients = null;
                        List<SVClientUaWrapper> registered = RegisteredClients;
                        if (registered != null)
                        {
                            lock (registered)
                            {
                                // Cancelled clients leave the list (a disconnected client's
                                // source is also disposed, so its Token is not read).
                                registered.RemoveAll(c => c.ShutdownSource.IsCancellationRequested);
                                clients = new List<SVClientUaWrapper>(registered);
                            }
                        }
                        // The shared timer is disposed and cleared only when no client is left
                        // (or the registry was dropped), so a later registration restarts it.
                        if (clients == null || clients.Count == 0)
                        {
                            HeartbeatTimer?.Dispose();
                            HeartbeatTimer = null;
                            return;
                        }
                        // Calls Connect on each entry of RegisteredClients.
                        foreach (SVClientUaWrapper client in clients)
                        {
                            client.Connect();
                        }

                    }

                }
            }
            catch (ObjectDisposedException ex)
            {
                //The timer was disabled
                return;
            }
        }
        #endregion
    }



}
