/*
 * Builds a new SVClientUa for the configured address, port and server name, and brings it up in
 * two passes. The first pass opens an unsecured channel to read the server descriptions and
 * endpoints, then disconnects. The second pass reconnects with the chosen endpoint's security
 * mode, policy and certificate, creates a session and activates it with an anonymous or username
 * token. Each failing step logs a message, stores its status code in LastStatus and returns false.
 * After a successful activation in runtime mode, a five-second timer drives the
 * ConnectionWatchdog.
 */
using System;
using System.Linq;
using System.Text;

namespace LibUA
{

    public partial class SVClientUaWrapper
    {
        /// <summary>
        /// Returns true only when connect, secure channel, session creation and activation all
        /// return Good. When an exception is caught, LastStatus keeps whatever value it already
        /// had.
        /// </summary>
        private bool ConnectToServer()
        {
            // The watchdog's NodeText is also the server name used in every later message. The
            // watchdog is hooked to a timer only after a successful activation in runtime mode.
            ConnectionWatchdog watchdog = new ConnectionWatchdog();
            watchdog.Owner = this;
            string message;
            try
            {
                // The driver status tag is set to 1 at the start, to -1 on most failures and to 0
                // once the session is active.
                UpdateDriverStatusTag(1, 0, null);

                Application = new Core.ApplicationDescription("url:qs:SVUaClient", "http://vendor.example/", new Core.LocalizedText("SV Ua Client"), Core.ApplicationType.Client, null, null, null);
                // A new client replaces uaClient on every call. Assigning Engine also sets
                // EngineInfo.Engine, which data change notifications pass to the tags.
                uaClient = new SVClientUa(ServerAddress, ServerPort, ServerName, Timeout, Status);
                uaClient.Engine = Engine;

                // NodeText is not set yet, so this message builds the URL from the configured
                // fields. For example, address "host", port 4840 and name "srv" give
                // "host:4840/srv", and an empty name gives "host:4840".
                Core.StatusCode discoveryStatus = uaClient.Connect();
                if (discoveryStatus != Core.StatusCode.Good)
                {
                    var serverRoute = string.IsNullOrEmpty(ServerName) ?
                      "" : "/" + ServerName;
                    string serverUrl = ServerAddress + ":" + ServerPort.ToString() + serverRoute;
                    message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_Conenct, serverUrl, discoveryStatus);
                    LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                    LastStatus = discoveryStatus;
                    UpdateDriverStatusTag(-1, 0, null);
                    return false;
                }

                // The status codes of these discovery calls are not read. If EndpointDescriptions
                // stays null, no endpoint is chosen and the method fails with
                // BadSecurityPolicyRejected.
                uaClient.OpenSecureChannel(Core.MessageSecurityMode.None, Core.SecurityPolicy.None, null);
                uaClient.FindServers(out ApplicationDescriptions, new string[] { "en-US" });
                uaClient.GetEndpoints(out EndpointDescriptions, new string[] { "en-US" });
                // Disconnecting here means the second Connect starts a fresh connection for the
                // secured channel.
                uaClient.Disconnect();

                Core.EndpointDescription selectedEndpoint = null;
                // The first endpoint wins if its security mode name equals MessageSecurity's name
                // and its policy URI contains "128" exactly when Policy's name does. For example,
                // if Policy's name lacks "128", an endpoint with the right mode but a URI
                // containing "128" is skipped.
                bool policyIs128 = Policy.ToString().Contains("128");
                if (EndpointDescriptions != null)
                {
                    Core.EndpointDescription[] endpoints = EndpointDescriptions;
                    int index;
                    for (index = 0; index < endpoints.Length; index++)
                    {
                        Core.EndpointDescription endpoint = endpoints[index];
                        var endpointMode = endpoint.SecurityMode;
                        bool modeMatch = endpointMode.ToString().Equals(MessageSecurity.ToString());
                        if (modeMatch == false)
                            continue;
                        bool endpointIs128 = endpoint.SecurityPolicyUri.ToString().Contains("128");
                        if (endpointIs128 == policyIs128)
                        {
                            selectedEndpoint = endpoint;
                            break;
                        }
                    }
                }

                var route = string.IsNullOrEmpty(ServerName) ?
                  "" : "/" + ServerName;
                // The route is the server name with a leading slash, or empty when no name is set.
                watchdog.NodeText = uaClient.Target + route;

                if (selectedEndpoint == null)
                {
                    message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_BadSecurityPolicy, watchdog.NodeText);
                    Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.OPCUA_Client, message);
                    LastStatus = Core.StatusCode.BadSecurityPolicyRejected;
                    return false;
                }

                // IsRunning is only ever set to true here, and only when the first application
                // description has this URI.
                if (ApplicationDescriptions != null && ApplicationDescriptions.Length != 0 && ApplicationDescriptions[0].ApplicationUri == "url:qs:SVOpcUaServer")
                    IsRunning = true;

                // The chosen endpoint's certificate is handed to OpenSecureChannel for the secured
                // pass.
                byte[] serverCert = selectedEndpoint.ServerCertificate;

                Core.StatusCode connectStatus = uaClient.Connect();
                if (connectStatus != Core.StatusCode.Good)
                {
                    message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_Conenct, watchdog.NodeText, connectStatus);
                    LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                    LastStatus = connectStatus;
                    UpdateDriverStatusTag(-1, 0, null);
                    return false;
                }

                Core.StatusCode channelStatus = uaClient.OpenSecureChannel(MessageSecurity, Policy, serverCert);
                if (channelStatus != Core.StatusCode.Good)
                {
                    message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_SecureChannel, watchdog.NodeText, channelStatus);
                    LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                    LastStatus = channelStatus;
                    UpdateDriverStatusTag(-1, 0, null);
                    return false;
                }
                message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_SecureChannel, watchdog.NodeText);
                LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, message);

                Core.StatusCode sessionStatus = uaClient.CreateSession(Application, "SV Client", 120);
                if (sessionStatus != Core.StatusCode.Good)
                {
                    message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_CreateSession, watchdog.NodeText, sessionStatus);
                    LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                    LastStatus = sessionStatus;
                    UpdateDriverStatusTag(-1, 0, null);
                    return false;
                }
                message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_CreateSession, watchdog.NodeText);
                LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, message);

                // activateStatus starts as BadCommunicationError, so an empty
                // EncryptionAlgorithmUris list leaves it non-Good and the method fails.
                Core.StatusCode activateStatus = Core.StatusCode.BadCommunicationError;
                if (IsAnonymous)
                {
                    // "anonymous" is used as the PolicyId when the endpoint lists no Anonymous
                    // token policy. Otherwise the PolicyId of the first Anonymous policy is used.
                    string policyId = "anonymous";
                    Core.UserTokenPolicy[] userTokens = selectedEndpoint.UserIdentityTokens;
                    int tokenIndex;
                    for (tokenIndex = 0; tokenIndex < userTokens.Length; tokenIndex++)
                    {
                        Core.UserTokenPolicy token = userTokens[tokenIndex];
                        if (token.TokenType == Core.UserTokenType.Anonymous)
                        {
                            policyId = token.PolicyId;
                            break;
                        }
                    }
                    activateStatus = uaClient.ActivateSession(new Core.UserIdentityAnonymousToken(policyId), new string[] { "en-US" });
                }
                else
                {
                    // UserTokenPolicyId is overwritten only when a policy passes the cached
                    // predicate; otherwise it keeps its earlier value. The password is UTF-8
                    // encoded, and each algorithm URI is tried in order until activation returns
                    // Good.
                    Core.UserTokenPolicy userNamePolicy = selectedEndpoint.UserIdentityTokens.FirstOrDefault(DelegateCache.Instance.IsUserNamePolicy);
                    if (userNamePolicy != null)
                    { UserTokenPolicyId = userNamePolicy.PolicyId; }
                    byte[] passwordBytes = new UTF8Encoding().GetBytes(Password);
                    foreach (string algorithm in EncryptionAlgorithmUris)
                    {
                        activateStatus = uaClient.ActivateSession(new Core.UserIdentityUsernameToken(UserTokenPolicyId, Username, passwordBytes.ToArray(), algorithm), new string[] { "en-US" });
                        if (activateStatus == Core.StatusCode.Good)
                            break;
                    }
                }

                if (activateStatus != Core.StatusCode.Good)
                {
                    message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_Error_ActiveSession, watchdog.NodeText, activateStatus);
                    LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, message);
                    LastStatus = activateStatus;
                    // This failure calls Disconnect before returning, because the channel and
                    // session already exist at this step.
                    Disconnect();
                    UpdateDriverStatusTag(-1, 0, null);
                    return false;
                }
                message = string.Format(ConfigSuite.Internationalization.StringTable.OpcUaClient_ActiveSession, watchdog.NodeText);
                LogMessage(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, message);
                UpdateDriverStatusTag(0, 0, null);

                // In runtime mode, ConnectionLost is set to true and a 5000 ms timer calls
                // OnTimerElapsed on each tick. ReconnectTimer is replaced on every successful
                // connect.
                if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                {
                    watchdog.ConnectionLost = true;
                    ReconnectTimer = new System.Timers.Timer(5000d);
                    ReconnectTimer.Elapsed += watchdog.OnTimerElapsed;
                    ReconnectTimer.Start();
                }
                LastStatus = Core.StatusCode.Good;
                // Every earlier failure has already returned, so all four statuses are Good here
                // and this returns true.
                return connectStatus == Core.StatusCode.Good && channelStatus == Core.StatusCode.Good && sessionStatus == Core.StatusCode.Good && activateStatus == Core.StatusCode.Good;
            }
            catch (Exception ex)
            {
                // Any exception thrown by the steps above sets the status tag to -1 and is logged
                // under the OPC UA client source.
                UpdateDriverStatusTag(-1, 0, null);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Kernel.Messages.RuntimeSource.OPCUA_Client, ex);
                return false;
            }
        }
    }
}
