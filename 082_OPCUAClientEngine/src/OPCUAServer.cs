using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace OPCUAClientEngine
{
    #region Usings

    using OPCDA.NET;
    using OPC;
    using Kernel.Helpers;
    using Kernel;
    using Kernel.Messages;
    using ConfigSuite;
    using ConfigSuite.Internationalization;
    using Kernel.Engine;
    using Editors;
    using OPCUAClientEditor;
    using Kernel.Logic;
    using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

    #endregion

    /// <summary>
    /// Class which describes the information of the currently connected OPC server.
    /// </summary>
    public class OPCUAServer : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// The list of groups available on the selected server.
        /// </summary>
        private Dictionary<string, OPCUAGroup> gruppe = null;

        /// <summary>
        /// Defines if the engine was activated.
        /// </summary>
        private bool _activated = false;

        /// <summary>
        /// Reconnection timer.
        /// </summary>
        private Timer _timer = null;

        /// <summary>
        /// The current OPC server object.
        /// </summary>
        private OpcServer _server = null;

        /// <summary>
        /// The server name.
        /// </summary>
        private string _serverName = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="serverName">The OPC server name.</param>
        public OPCUAServer(string serverName)
        {
            // Init
            this.gruppe = new Dictionary<string, OPCUAGroup>();

            // Init member
            this._serverName = serverName;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the server name.
        /// </summary>
        public string ServerName
        {
            get
            {
                // The prefix check ignores case, so "UA:x" is returned unchanged while "x" becomes
                // "ua:x".
                if (!this._serverName.ToLower().StartsWith("ua:"))
                    return "ua:" + this._serverName;
                return this._serverName;
            }
        }

        /// <summary>
        /// Gets or sets the current server .
        /// </summary>
        public OpcServer Server
        {
            get
            {
                return this._server;
            }
            set
            {
                if (this._server == value)
                    return;

                // Set member
                this._server = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Restores the connection to the server.
        /// </summary>
        public void RestoreServer()
        {
            // Add default groups
            if (this.gruppe.Count == 0)
                return;

            // Any failure stops restoring the remaining groups; it is only logged, and the next
            // timer tick tries again only if the server is still not running.
            try
            {
                // ADD GROUPS
                lock (this._server)
                {
                    // AddGroup finds each group already in the dictionary, so it reuses the entry
                    // and only creates a new server-side group for it.
                    foreach (OPCUAGroup g in this.gruppe.Values)
                    {
                        // Add Group
                        this.AddGroup(g.Doc);

                        // Item info from the old connection is cleared before the items are added
                        // again to the new server group.
                        g.ClearItemsInfo();

                        // Add items
                        foreach (OPCUAItem item in g.Items)
                            g.Add(item, false);

                        // Set data subscription
                        g.Subscribe(this._serverName, true);
                    }
                }
            }
            catch (Exception exc)
            {
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.System, exc);
            }
        }

        /// <summary>
        /// Calculates item addresses and subscribe the group.
        /// </summary>
        /// <param name="eng">The engine.</param>
        /// <param name="activate">Value if engine should be activated.</param>
        public void Subscribe(IEngine eng, bool activate)
        {
            // Set data subscription
            foreach (OPCUAGroup g in this.gruppe.Values)
                g.Subscribe(eng, this._serverName, activate);

            // Teardown runs only on deactivation with a live server; activating, or deactivating
            // after the server was already dropped, just records the flag.
            if (activate == false && this.Server != null)
            {
                // Remove added groups
                while (this.gruppe.Values.Count > 0)
                {
                    // Always takes the first remaining value, because RemoveGroup deletes from the
                    // dictionary and a foreach over Values would fail on modification. The loop
                    // ends only if every group's Name matches the key it was stored under.
                    OPCUAGroup g = this.gruppe.Values.ElementAt(0);
                    this.RemoveGroup(g.Doc);
                }

                // Remove timer
                if (this._timer != null)
                {
                    // Dispose timer
                    this._timer.Dispose();
                    this._timer = null;
                }

                // Disconnect server
                if (this._server != null)
                    this._server.Disconnect();
                // Cleared even when it was already null, so a later AddGroup or tm_Elapsed call on
                // this object needs a new server to be set first.
                this._server = null;
            }

            this._activated = activate;
        }

        /// <summary>
        /// Adds a group to the list of available groups for the specified doc.
        /// </summary>
        /// <param name="doc">Doc to get the group.</param>
        /// <returns>Value if the group was created on the server.</returns>
        public bool AddGroup(OPCUADocument doc)
        {
            // The group key is built from the document path, so documents that map to the same
            // compiled name share one group.
            string gruppenName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            bool result = false;

            try
            {
                OPCUAGroup gruppe = null;
                OPCDA.NET.OpcGroup group = null;

                // Check if group exists already
                if (this.gruppe.ContainsKey(gruppenName))
                {
                    // Set group
                    gruppe = this.gruppe[gruppenName];
                }
                else
                {
                    // Create group
                    gruppe = new OPCUAGroup(doc);

                    // Add group to dictionary
                    this.gruppe.Add(gruppenName, gruppe);
                }

                // The group shares the current server object, so after a reconnect each group must
                // be given the new server again through this method.
                gruppe.Server = this._server;
                this._server.ErrorsAsExecptions = true;

                // Create server group
                int updateRate = int.Parse("200");
                // The new group always gets the last position in the dictionary as its handle, so
                // the first group gets 0 and a third group gets 2.
                int index = this.gruppe.Count - 1;

                // Create group object
                group = this._server.AddGroup(gruppenName, true, updateRate, index);
                // The group starts inactive; Subscribe is what turns data delivery on.
                group.Active = false;
                gruppe.Group = group;

                result = true;
            }
            catch (Exception exc)
            {
                // When the thread is being aborted, nothing is logged and false is returned.
                if (exc is ThreadAbortException)
                    return false;

                // Interruptions are not logged, but they still report failure.
                if (!(exc is ThreadInterruptedException))
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.OPC,
                        string.Format(StringTable.OPCDA_ServerNotRegister, this._serverName, "OPC UA Client"), exc);

                result = false;
            }
            return result;
        }


        /// <summary>
        /// Removes a group from the list of available groups.
        /// </summary>
        /// <param name="doc">Doc to remove the group.</param>
        public void RemoveGroup(OPCUADocument doc)
        {
            OPCUAGroup gruppe = null;
            string gruppenName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);

            // A document without a registered group is ignored, so calling this twice is harmless.
            gruppe = this.GetGroup(gruppenName);

            // Check group
            if (gruppe == null)
                return;

            // Group can be null if AddGroup failed after the dictionary entry was created; only
            // the dictionary entry is removed then.
            if (gruppe.Group != null)
            {
                // Disable group
                gruppe.Group.Active = false;

                // Remove group
                this._server.RemoveGroup(gruppe.Group, true);
            }

            gruppe.Server = null;
            gruppe.Group = null;

            // Remove group from dictionary
            this.gruppe.Remove(gruppe.Name);
        }

        /// <summary>
        /// Determines whether the group is contained in the engine.
        /// </summary>
        /// <param name="doc">Document to check</param>
        /// <returns>A value indicating whether the group is contained in the engine.</returns>
        public bool ContainsGroup(OPCUADocument doc)
        {
            string gruppenName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            return this.gruppe.ContainsKey(gruppenName);
        }

        /// <summary>
        /// Gets the group object for the given document object.
        /// </summary>
        /// <param name="doc">Document to get the group.</param>
        /// <returns>OPC group object. <i>Null</i> if group does not exist.</returns>
        public OPCUAGroup GetGroup(OPCUADocument doc)
        {
            string gruppenName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
            return this.GetGroup(gruppenName);
        }

        /// <summary>
        /// Gets the group object for the given group name.
        /// </summary>
        /// <param name="groupName">Group name to get the group.</param>
        /// <returns>OPC group object. <i>Null</i> if group does not exist.</returns>
        public OPCUAGroup GetGroup(string groupName)
        {
            if (this.gruppe.ContainsKey(groupName))
                return this.gruppe[groupName];

            return null;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Checks the server state and reconnects the server if it is not running.
        /// </summary>
        /// <param name="i">Parameter object.</param>
        private void tm_Elapsed(object i)
        {
            int cancel = 0;
            OPCDA.SERVERSTATUS status;

            try
            {
                // Nothing is checked or reconnected while the document's enable logic evaluates to
                // false.
                if (((OPCUADocument)i).EnableLogic.Execute<Boolean>(null) == false)
                    return;

                // Throws if the server was never connected or has gone away; the empty catch below
                // swallows that and every other error, so the next tick simply retries.
                this._server.GetStatus(out status);
                if (status.eServerState == OPCDA.OpcServerState.RUNNING)
                    return;

                // Create server
                OpcServer.UaAppConfigFileAutoCreate = "Runtime";
                this._server = new OpcServer();
                this._server.UaAccessWithoutSecurityPreferred = true;

                // A nonzero failure HRESULT is turned into an exception so RestoreServer is
                // skipped for this tick.
                cancel = this._server.Connect(this.ServerName);
                if (HRESULTS.Failed(cancel))
                    throw new OPCException(cancel);

                this.RestoreServer();
            }
            catch (Exception) { }

        }

        #endregion

        #region IDisposable Member

        /// <summary>
        /// IDisposable interface implementation.
        /// </summary>
        public void Dispose()
        {
            // Disposing only drops the server reference and does not disconnect it; the caller
            // must call Subscribe with false first to remove groups and disconnect.
            if (this._timer != null)
                this._timer.Dispose();
            this._timer = null;

            this._server = null;
            this._serverName = null;

            if (this.gruppe != null)
            {
                // The values are disposed before Clear, because the dictionary holds the only
                // references kept here.
                Dictionary<string, OPCUAGroup>.ValueCollection.Enumerator iterator = this.gruppe.Values.GetEnumerator();
                while (iterator.MoveNext())
                    iterator.Current.Dispose();

                this.gruppe.Clear();
                this.gruppe = null;
            }
        }

        #endregion
    }
}
