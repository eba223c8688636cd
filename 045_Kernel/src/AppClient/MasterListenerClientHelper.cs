/*
 * Wraps a lazily created gRPC MasterListener client that talks over HTTPS to one peer address and
 * port, and exposes one wrapper method per remote call: pushing or pulling the project settings
 * file, setting or querying the master server, stopping redundancy, and reading status, version,
 * OS and tag values. Every wrapper catches all exceptions, sets the cached client to null and
 * returns a default value instead of throwing. Because the client is reset, the next access to
 * Client builds a fresh channel, so a failed call is retried on a new connection. GetOtherServerIP
 * chooses the peer address from the current project settings.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ConfigSuite.Configuration;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using GrpcProto.Protos;
using Kernel.Helpers;
using Grpc.Net.Client;
using Kernel.ProjectInfo;

#endregion

namespace Kernel.AppClient
{
    public partial class MasterListenerClientHelper
    {
        private readonly string ip;
        public int Port;
        /// <summary>
        /// Cached client shared by all wrappers; null means the next Client access creates a new
        /// channel.
        /// </summary>
        private MasterListener.MasterListenerClient _client;

        public MasterListenerClientHelper(string IPConn)
        {
            // Without an explicit port, the peer is assumed to listen on the default gRPC server
            // port.
            Port = ValroVoPorts.GrpcServerPort;
            ip = IPConn;
        }

        /// <summary>
        /// The port argument replaces the default, so the caller fully controls the target port.
        /// </summary>
        public MasterListenerClientHelper(string IPConn, int port)
        {
            Port = ValroVoPorts.GrpcServerPort;
            Port = port;
            ip = IPConn;
        }

        public MasterListener.MasterListenerClient Client
        {
            get
            {
                GrpcChannel channel;
                if (_client == null)
                {
                    channel = GrpcCertificateHelper.CreateGrpcChannel(
                        "https://" + ip + ":" + Port);
                    _client = new MasterListener.MasterListenerClient(channel);
                }

                return _client;
            }
        }

        /// <summary>
        /// Returns Server1 unless Server1 is one of this machine's own addresses, in which case
        /// Server2 is the peer; any exception, including one from a missing current setting, yields
        /// an empty string.
        /// </summary>
        public static string GetOtherServerIP()
        {
            string ret;
            try
            {
                ret = ProjectSettingsHandler.CurrentProjectSetting == null
                    ? ""
                    : ProjectSettingsHandler.CurrentProjectSetting.Server1;
                if (NetworkHelper.GetLocalIpAddresses()
                    .Contains(ProjectSettingsHandler.CurrentProjectSetting.Server1))
                    ret = ProjectSettingsHandler.CurrentProjectSetting.Server2;
            }
            catch
            {
                ret = "";
            }

            return ret;
        }

        public void SetMasterServer(ProjectInfo.ProjectInfo project, string masterIP, int masterPort)
        {
            try
            {
                // The project ID is sent as its string form because the proto field is a string.
                var projectProto = new ProjectInfoProto();
                projectProto.ProjectId = project.ProjectID.ToString();
                projectProto.ProjectName = project.ProjectName;
                projectProto.ProjectVersion = project.ProjectVersion;
                Client.SetMasterServer(new SetMasterServerRequest
                    {Project = projectProto, MasterIP = masterIP, MasterPort = masterPort});
            }
            catch
            {
                _client = null;
            }
        }

        /// <summary>
        /// On failure the result is new DateTime(0), i.e. DateTime.MinValue, which callers can use
        /// to tell that no stop time came back.
        /// </summary>
        public DateTime StopRedundancyServer(bool clearRedundancy = false)
        {
            var ret = new DateTime(0);
            try
            {
                ret = Client.StopRedundancyServer(new StopRedundancyServerRequest
                {
                    ClearRedundancy = clearRedundancy
                }).DateTimeStopped.ToDateTime();
                // The reply Timestamp converts to a UTC DateTime, so it is shifted to local time
                // here.
                ret = ret.ToLocalTime();
            }
            catch
            {
                _client = null;
            }

            return ret;
        }

        /// <summary>
        /// If the map has several entries only the last one survives; an empty map or a key that is
        /// not a valid Guid gives the default pair (Guid.Empty, 0).
        /// </summary>
        public KeyValuePair<Guid, int> HasMasterConfigured()
        {
            try
            {
                var ret = new KeyValuePair<Guid, int>();
                foreach (var kvp in Client.HasMasterConfigured(new HasMasterConfiguredRequest()).MasterConfig)
                    ret = new KeyValuePair<Guid, int>(new Guid(kvp.Key), kvp.Value);

                return ret;
            }
            catch
            {
                _client = null;
                return new KeyValuePair<Guid, int>();
            }
        }

        public void SendProjectSettings()
        {
            try
            {
                // With no local settings file nothing is sent and the client is left untouched.
                if (!File.Exists(ProjectSettingsHandler.ProjectSettingsPath))
                {
                    return;
                }

                var file = File.ReadAllBytes(ProjectSettingsHandler.ProjectSettingsPath);
                Client.SendProjectSettings(new SendProjectSettingsRequest
                    {File = ByteString.CopyFrom(file)});
            }
            catch
            {
                _client = null;
            }
        }

        public void GetProjectSettings()
        {
            try
            {
                var fileBT = Client.GetProjectSettings(new GetProjectSettingsRequest()).File.ToByteArray();

                // FileMode.Create truncates any existing file, so the local settings become an
                // exact copy of the peer's bytes.
                using (var fileStream = new FileStream(ProjectSettingsHandler.ProjectSettingsPath, FileMode.Create,
                    FileAccess.Write))
                {
                    fileStream.Write(fileBT, 0, fileBT.Length);
                }

                // Reloading must follow the write so the handler reads the new content rather than
                // the old file.
                ProjectSettingsHandler.initProjectSettings(ProjectSettingsHandler.ProjectSettingsPath);
            }
            catch
            {
                _client = null;
            }
        }

        public bool IsRedundancyServerLinux()
        {
            bool ret;
            try
            {
                // A failed call also returns false, so false cannot be told apart from an
                // unreachable peer.
                ret = Client.IsRedundancyServerLinux(new IsRedundancyServerLinuxRequest()).Ret;
            }
            catch
            {
                _client = null;
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// deadline is in milliseconds; the default 10000 gives the call ten seconds from now (UTC)
        /// before it fails and reports NotAvailable.
        /// </summary>
        public RedundancyHelper.StatusOfServer ServerStatus(double deadline = 10000)
        {
            RedundancyHelper.StatusOfServer ret;
            try
            {
                // The status integer from the reply is cast straight to the local enum, so both
                // sides must share the same numbering.
                ret = (RedundancyHelper.StatusOfServer) Client.ServerStatus(new ServerStatusRequest(),
                    deadline: DateTime.UtcNow.AddMilliseconds(deadline)).ServerStatus;
            }
            catch
            {
                _client = null;
                ret = RedundancyHelper.StatusOfServer.NotAvailable;
            }

            return ret;
        }

        public string GetServerVersion()
        {
            string ret;
            try
            {
                ret = Client.GetServerVersion(new GetServerVersionRequest()).Version;
            }
            catch
            {
                _client = null;
                ret = "";
            }

            return ret;
        }

        public void SynchronizeTagValue(string tagName, int propIndex, string newValue, DateTime timestamp)
        {
            try
            {
                // No call is made while the other server is known to be NotAvailable, avoiding a
                // timeout per tag change.
                if (RedundancyHelper.OtherServerStatus != RedundancyHelper.StatusOfServer.NotAvailable)
                    Client.SynchronizeTagValue(new SynchronizeTagValueRequest
                    {
                        TagName = tagName,
                        PropIndex = propIndex,
                        NewValue = newValue,
                        Timestamp = Timestamp.FromDateTime(timestamp.ToUniversalTime())
                    });
            }
            catch (Exception e)
            {
                _client = null;
            }
        }

        /// <summary>
        /// Builds a map from tag name to its key/value pairs; a duplicate key makes Add throw, and
        /// the catch then returns whatever was gathered so far.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> SendTagValues()
        {
            var ret = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                foreach (var kvp in Client.SendTagValues(new SendTagValuesRequest()).TagValues)
                {
                    var data = new Dictionary<string, string>();
                    foreach (var ls in kvp.Value.List) data.Add(ls.Key, ls.Value);

                    ret.Add(kvp.Key, data);
                }

                return ret;
            }
            catch
            {
                _client = null;
                return ret;
            }
        }


        #region Events

        /// <summary>
        /// Static, so these handlers are shared by every instance of the class.
        /// </summary>
        private static OnProcessHistItemRedundancyHandler onProcessHistItemRedundancy;
        private static OnProcessAlarmItemRedundancyHandler onProcessAlarmItemRedundancy;
        private static OnProcessEventItemRedundancyHandler onProcessEventItemRedundancy;

        #endregion
    }
}
