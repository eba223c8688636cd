using ConfigSuite.Internationalization;
using Editors;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using OPCDA.NET;
using OPCDAClientEditor;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace OPCDAClientEngine
{
    /// <summary>
    /// The runtime's OPC DA client engine ("OPC Client"). At start it connects the server of each
    /// enabled OPC DA client document (.opcdacl) through the OPC DA library; a server that cannot
    /// be reached is logged and kept in ServerErrors until the next start.
    /// </summary>
    public class OPCDAEngine : AbstractEngine
    {
        private readonly Dictionary<string, OpcServer> servers = new Dictionary<string, OpcServer>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> serverErrors = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public override string EngineName => "OPC Client";

        protected override string WatchedDirectory => RuntimeInformation.IsOSPlatform(OSPlatform.Linux) ? "Driver/OPC DA Client" : @"Driver\OPC DA Client";

        /// <summary>The error text of each document's server that did not connect, by document full name.</summary>
        public IReadOnlyDictionary<string, string> ServerErrors => serverErrors;

        protected override void Starting()
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, RuntimeSource.System, string.Format(StringTable.StartingEngine, EngineName));
            IsStartingOPCDA = true;
            try
            {
                serverErrors.Clear();
                ConnectDocuments();
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, EngineName, e);
            }
            finally
            {
                IsStartingOPCDA = false;
            }
            base.Starting();
        }

        protected override void Stopping()
        {
            foreach (OpcServer server in servers.Values)
            {
                try
                {
                    server.Disconnect();
                }
                catch
                {
                }
            }
            servers.Clear();
            base.Stopping();
        }

        // Kept out of Starting: the editor's types are loaded only here, so a failure to load them
        // (WPF missing) is caught and logged by Starting.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ConnectDocuments()
        {
            IList<IDocument> docs = new OPCDAEditor().LoadAllDocuments();
            if (docs != null)
                foreach (IDocument d in docs)
                    if (d is OPCDADocument doc && !doc.IsDriverDevice && IsEnabled(doc))
                        Connect(doc);
        }

        private static bool IsEnabled(OPCDADocument doc)
        {
            // A literal enable is read as such; an expression is evaluated once here.
            if (bool.TryParse(doc.Enable, out bool enabled))
                return enabled;
            try
            {
                doc.EnableChanged();
                return bool.TryParse(doc.Enable, out enabled) && enabled;
            }
            catch
            {
                return false;
            }
        }

        private void Connect(OPCDADocument doc)
        {
            // Documents of one server share its connection.
            string key = (doc.RemotePC ?? "") + "\\" + doc.Server;
            if (servers.ContainsKey(key))
                return;

            OpcServer server = new OpcServer();
            int hr;
            try
            {
                hr = string.IsNullOrEmpty(doc.RemotePC) ? server.Connect(doc.Server) : server.Connect(doc.RemotePC, doc.Server);
            }
            catch (Exception e)
            {
                Report(doc, e.Message);
                return;
            }

            if (OPC.HRESULTS.Failed(hr))
            {
                Report(doc, server.GetErrorString(hr, 0));
                return;
            }
            servers.Add(key, server);
        }

        private void Report(OPCDADocument doc, string error)
        {
            serverErrors[doc.FullNameDocument] = error;
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System, StringTable.OPCDA_ServerNotRegister + " " + doc.Server + ": " + error);
        }
    }
}
