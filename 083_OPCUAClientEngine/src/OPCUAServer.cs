using System;
using System.Collections.Generic;
using System.Threading;
using Kernel;
using OPC;
using OPCDA.NET;
using OPCUAClientEditor;
using ConfigSuite.Internationalization;
using System.Linq;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Paths = Kernel.Helpers.Paths;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace OPCUAClientEngine
{
	/// <summary>
	/// Contains all the methods to handle an OPC server.
	/// </summary>
	public class OPCUAServer : IDisposable
	{
        #region Attributes

		private Dictionary<string, OPCUAGroup> _groups;
		private bool _currentActivateState;
		private Timer _timer;
		private OpcServer _server;
		private string _serverName;
        internal static OPCUAServer instance;
		
		#endregion

		#region Constructors

		/// <summary>
        /// Creates a new instance of the OPC server object given its name.
		/// </summary>
		/// <param name="serverName"></param> The server name
		public OPCUAServer(string serverName)
		{
            _groups = new Dictionary<string, OPCUAGroup>();
			_serverName = serverName;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The server name
		/// </summary>
		public string ServerName
		{
			get
            {
                // The "ua:" prefix is added once and matched case-insensitively, so "MyServer"
                // becomes "ua:MyServer" and "UA:MyServer" is left unchanged.
                if (!_serverName.ToLower().StartsWith("ua:"))
                    return "ua:" + _serverName;
                else
                    return _serverName;
            }
		}

		/// <summary>
		/// The OPC server object itself.
		/// </summary>
		public OpcServer Server
		{
			get { return _server; }
			set
			{
				if(_server != value)
					_server = value;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Restores a closed/corrupted OPC server
		/// </summary>
		public void RestoreServer()
		{
			if(_groups.Count == 0)
				return;
			try
			{
				// Rebuilds every group on the current _server, which CheckServerStatus replaces
				// just before calling this; the lock is taken on that new instance.
				lock (_server)
				{
					foreach (OPCUAGroup doc in _groups.Values)
					{
						AddGroup(doc.Doc);
						// Item info from the lost connection is cleared first, so each item is
						// re-added fresh to the rebuilt group.
						doc.ClearItemsInfo();
						foreach (OPCUAItem newItem in doc.Items)
						{
							doc.Add(newItem, false);
						}
						// Groups are resubscribed as active regardless of _currentActivateState.
						doc.Subscribe(_serverName, true);
					}
				}
			}
			catch (Exception e)
			{
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.GENERAL, e);
			}
		}

		/// <summary>
		/// Subscribes all the items to the timer.
		/// </summary>
		public void Subscribe(IEngine eng, bool activate)
		{
			foreach (OPCUAGroup document in _groups.Values)
				document.Subscribe(eng, _serverName, activate);

			if (!activate && Server != null)
			{
				// RemoveGroup deletes the entry from _groups, so this loop always takes the first
				// entry until none remain; a foreach here would modify the collection while
				// iterating it.
				while (_groups.Values.Count > 0)
				{
					OPCUAGroup firstGroup = _groups.Values.ElementAt(0);
					RemoveGroup(firstGroup.Doc);
				}

				if (_timer != null)
				{
					_timer.Dispose();
					_timer = null;
				}

				if (_server != null)
				{
					// Disconnect comes only after every group is removed, since RemoveGroup still
					// calls _server.RemoveGroup.
					_server.Disconnect();
					_server = null;
				}
			}

			_currentActivateState = activate;
		}

		/// <summary>
		/// Adds a new group (one per client window).
		/// </summary>
		/// <param name="doc"></param> The client window
		public bool AddGroup(OPCUADocument doc)
		{
			const int refreshFrequency = 200;

			string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
			bool result;
			try
			{
				OPCUAGroup opcuaGroup = null;
				if (_groups.ContainsKey(groupName))
				{
					opcuaGroup = _groups[groupName];
				}
				else
				{
					opcuaGroup = new OPCUAGroup(doc);
					// A name already held is reused, so RestoreServer can call this for existing
					// groups without duplicating dictionary entries.
					_groups.Add(groupName, opcuaGroup);
				}

				opcuaGroup.Server = _server;
				// Library errors are raised as exceptions here, so a failed AddGroup goes to the
				// catch blocks and returns false.
				_server.ErrorsAsExecptions = true;
				// The handle is the group's index after insertion; with two groups already held, a
				// third gets handle 2. Re-adding an existing name during restore gives the last
				// index to every group.
				int groupHandle = _groups.Count - 1;
				OpcGroup group = _server.AddGroup(groupName, true, refreshFrequency, groupHandle);
				// Block subscribe if not activated
				group.Active = false;
				opcuaGroup.Group = group;
			}
			catch (ThreadAbortException)
			{
				result = false;
				return result;
			}
			catch (ThreadInterruptedException)
			{
				result = false;
				return result;
			}
			catch (Exception ex)
			{
				RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.ENGINE, String.Format(StringTable.OPCDA_ServerNotRegister, _serverName, "OPC UA Client"), ex);
				result = false;
				return result;
			}

			result = true;
			return result;
		}

		/// <summary>
		/// Removes a group.
		/// </summary>
		/// <param name="doc"></param> The client window
		public void RemoveGroup(OPCUADocument doc)
		{
			string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
			
			OPCUAGroup opcuaGroup = GetGroup(groupName);
			if (opcuaGroup == null)
			{
				return;
			}
			if (opcuaGroup.Group != null)
			{
				// Disable subscribe when closing the document
				opcuaGroup.Group.Active = false;
				_server.RemoveGroup(opcuaGroup.Group, true);
			}
			opcuaGroup.Server = null;
			opcuaGroup.Group = null;
			// The entry is removed by opcuaGroup.Name, so this relies on that name matching the
			// compiled key used by AddGroup.
			_groups.Remove(opcuaGroup.Name);
		}

		/// <summary>
		/// Returns a boolean indicating if the given document already has a group associated to it.
		/// </summary>
		/// <param name="doc"></param> The document to check
		public bool ContainsGroup(OPCUADocument doc)
		{
			return _groups.ContainsKey(Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory));
		}

		/// <summary>
		/// Returns the group associated to the given document.
		/// </summary>
		/// <param name="doc"></param> The document
		public OPCUAGroup GetGroup(OPCUADocument doc)
		{
			string groupName = Paths.ReturnCompiledGroupName(doc.FullName, doc.Editor.DocDirectory);
			return GetGroup(groupName);
		}

		/// <summary>
		/// Returns the group given its name.
		/// </summary>
		/// <param name="groupName"></param> The group name
		public OPCUAGroup GetGroup(string groupName)
		{
			if (_groups.ContainsKey(groupName))
				return _groups[groupName];
			else
				return null;
		}

		#endregion
		
		#region Private Methods

		/// <summary>
		/// Checks the server status. If it has stopped working/failed, it restores it automatically.
		/// </summary>
		/// <param name="i"></param> The client window
		private void CheckServerStatus(object i)
		{
			try
			{
				OPCDA.SERVERSTATUS status;
				OPCUADocument doc = (OPCUADocument)i;
				int hr;
				// Status is checked only while the window's enable logic evaluates to true.
				if (!((ILogicalUnit)doc.EnableLogic).Execute<bool>(null))
					return;

				_server.GetStatus(out status);
				// Any state other than running is treated as a lost server: a new connection is
				// built and all groups restored onto it.
				if (status.eServerState == OPCDA.OpcServerState.OPC_STATUS_RUNNING)
					return;

				OpcServer.UaAppConfigFileAutoCreate = "Runtime";
				_server = new OpcServer();
				_server.UaAccessWithoutSecurityPreferred = true;
				hr = _server.Connect(ServerName);
				if (HRESULTS.Failed(hr))
					throw new OPCException(hr);

				RestoreServer();
			}
			catch (Exception)
			{
			}
		}

		#endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            // After this _groups is null, so any other member that touches it will throw.
            if (_groups != null)
            {
                foreach (OPCUAGroup doc in _groups.Values)
                    doc.Dispose();

                _groups.Clear();
                _groups = null;
            }

            _server = null;
            _serverName = null;
        }

        #endregion

        #region Singleton

        internal static bool HasNoInstance() { return instance == null; }

        internal static OPCUAServer GetInstance() { return instance; }

        #endregion
        }
}
