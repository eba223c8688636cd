/*
 * Acts as an OPC DA client. It opens a server through OpcDataBind, keeps named groups in a
 * dictionary, adds items to them, writes values, and browses the server's address space. Connect
 * must succeed before anything else, because AddGroup needs the stored server and AddItems and
 * Write need both a group and the binding. Item value changes and write completions come back from
 * the server as callbacks and are passed on through DataChangedEvent and FinishWriteEvent. Writes
 * share a pending counter: Write raises it, and completion callbacks or failures lower it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using OPC;
using OPCDA.NET;
using System.Dynamic;
using System.Threading;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Linq;
using SvOpcDA;

namespace SvOpcDA
{
    public partial class Runtime
    {
	private OpcDataBind dataBind;

	private OpcServer opcServer;

	/// <summary>
	/// Maps each group name to its server group. AddGroup replaces any entry that has the same
	/// name.
	/// </summary>
	private Dictionary<string, OPCDA.NET.OpcGroup> groups;

	/// <summary>
	/// Its length supplies the next client handle. It grows on every AddItems call, even when the
	/// server rejects the item.
	/// </summary>
	private List<OPCItemDef> itemDefs;

	private bool forceV2;

	/// <summary>
	/// Counts writes whose completion has not been handled yet. Write blocks while it is 10 or
	/// more.
	/// </summary>
	private int pendingWrites;

	/// <summary>
	/// Builds a per-group semaphore name. For example, group "G1" gives "OPCDAGroupTagChanged_G1".
	/// </summary>
	private static string groupTagChangedFormat = "OPCDAGroupTagChanged_{0}";

	/// <summary>
	/// Holds the mode of the most recent Write call, which OnWriteCompleted reads later.
	/// </summary>
	private bool syncWrite;

	/// <summary>
	/// Dotted path of the branches entered by V2 browsing. It is used to build full IDs for leaves.
	/// </summary>
	private string browsePath;

	public event DataChangedHandler DataChangedEvent;

	public event FinishWriteHandler FinishWriteEvent;

	/// <summary>
	/// Returns an empty string on success and an error message otherwise. The binding and itemDefs
	/// are replaced before any check, so client handles restart at 0 after every Connect.
	/// </summary>
	public string Connect(string serverName, bool forceV2 = false)
	{
		string result = null;
		try
		{
			this.dataBind = new OpcDataBind(null, serverName);
			this.forceV2 = forceV2;
			this.itemDefs = new List<OPCItemDef>();
			if (this.dataBind.OpcSrv == null)
			{
				result = "Unspecified error";
				return result;
			}
			int hresult = this.dataBind.OpcSrv.Connect(serverName);
			if (hresult != 0)
			{
				result = this.dataBind.OpcSrv.GetErrorString(hresult, 0);
				return result;
			}
			// opcServer is set only after a successful connect, so AddGroup returns false after a
			// failed one.
			this.opcServer = this.dataBind.OpcSrv;
			this.groups = new Dictionary<string, OpcGroup>();
			result = "";
		}
		catch (System.Exception ex)
		{
			result = ex.Message;
		}
		return result;
	}

	/// <summary>
	/// Returns true only when a binding existed and teardown threw nothing. Exceptions are
	/// swallowed and give false.
	/// </summary>
	public bool Disconnect()
	{
		try
		{
			if (this.dataBind != null)
			{
				if (this.dataBind.CheckServer())
				{
					this.dataBind.Disconnect();
				}
				this.dataBind.Dispose();
				this.dataBind = null;
				this.itemDefs.Clear();
				this.itemDefs = null;
				if (this.groups != null)
				{
					this.groups.Clear();
					this.groups = null;
				}
				this.opcServer = null;
				return true;
			}
		}
		catch
		{
		}
		return false;
	}

	public bool IsConnected()
	{
		try
		{
			if (this.dataBind == null)
			{
				return false;
			}
			return this.dataBind.CheckServer();
		}
		catch
		{
		}
		return false;
	}

	/// <summary>
	/// Creates the group inactive whatever setActive says. Subscribe or UpdateGroupActive must
	/// activate it before data changes arrive.
	/// </summary>
	public bool AddGroup(string groupName, bool setActive, int requestedUpdateRate, int ClientHandle)
	{
		if (this.groups == null)
		{
			this.groups = new Dictionary<string, OpcGroup>();
		}
		if (this.opcServer != null)
		{
			this.opcServer.ErrorsAsExecptions = true;
			// RemoveGroup deletes the key, so this loop runs at most once for a name.
			while (this.groups.ContainsKey(groupName))
			{
				RemoveGroup(groupName);
			}
			OpcGroup opcGroup = this.opcServer.AddGroup(groupName, setActive, requestedUpdateRate, ClientHandle);
			opcGroup.Active = false;
			opcGroup.DataChanged += OnDataChanged;
			// Registers for server callbacks so that DataChanged, handled by OnDataChanged, can
			// fire.
			opcGroup.AdviseIOPCDataCallback();
			this.groups.Add(groupName, opcGroup);
			return true;
		}
		return false;
	}

	public bool RemoveGroup(string groupName)
	{
		if (this.opcServer != null)
		{
			OpcGroup group;
			if (this.groups != null)
			{
				if (this.groups.ContainsKey(groupName))
				{
					group = this.groups[groupName];
					this.groups.Remove(groupName);
					this.opcServer.RemoveGroup(group, true);
					return true;
				}
				return false;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Installs the callback error handler when activating and clears it when deactivating. It
	/// returns false in every case, so the result carries no status.
	/// </summary>
	public bool Subscribe(bool activate, string groupName)
	{
		if (this.dataBind != null)
		{
			this.dataBind.UserCallbackErrorHandler = (activate ? new DataBindCallbackErrorEventHandler(OnCallbackError) : null);
			if (this.groups != null)
			{
				if (this.groups.ContainsKey(groupName))
				{
					this.groups[groupName].Active = activate;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Returns {server handle, client handle, item error}, or null when the binding, the group or
	/// the add fails. The client handle is itemDefs.Count before the add: the third item added
	/// since Connect gets 2.
	/// </summary>
	public int[] AddItems(string groupName, string id, bool active)
	{
		if (this.dataBind != null)
		{
			if (this.groups != null)
			{
				if (this.groups.ContainsKey(groupName))
				{
					OpcGroup opcGroup = this.groups[groupName];
					OPCItemDef[] items = new OPCItemDef[1]
					{
						new OPCItemDef(id, active, this.itemDefs.Count, VarEnum.VT_EMPTY)
					};
					this.itemDefs.Add(items[0]);
					OPCItemResult[] res;
					if (OPC.HRESULTS.Failed(opcGroup.AddItems(items, out res)))
					{
						return null;
					}
					if (res.Length == 0)
					{
						return null;
					}
					if (items.Length == 0)
					{
						return null;
					}
					return new int[3]
					{
						res[0].HandleServer,
						items[0].HandleClient,
						res[0].Error
					};
				}
				return null;
			}
			return null;
		}
		return null;
	}

	public void Write(string groupName, int handleServer, object value, int handleClient, bool sync)
	{
		// Set before any check, so even a call that writes nothing changes what OnWriteCompleted
		// does.
		syncWrite = sync;
		OpcGroup group;
		if (this.dataBind != null && this.groups != null && !string.IsNullOrEmpty(groupName) && groups.TryGetValue(groupName, out group))
		{
			if (IsConnected())
			{
				// Polls every 100 ms on the calling thread. Only OnWriteCompleted, or a failed
				// write, can lower the count.
				while (pendingWrites >= 10)
				{
					Thread.Sleep(100);
				}
				// One WriteCompleted handler is kept per group. Detaching before attaching keeps
				// it from being added twice, so every completion is reported once.
				group.AdviseIOPCDataCallback();
				group.WriteCompleted -= OnWriteCompleted;
				group.WriteCompleted += OnWriteCompleted;
				// Counted before the write so the throttle sees it at once. A completion callback
				// or one of the failure paths below lowers it again.
				pendingWrites++;
				if (syncWrite)
				{
					try
					{
						// Waits on a named system semaphore if it exists. If it cannot be opened,
						// the error is ignored and the write goes ahead.
						Semaphore.OpenExisting("WaitSuiteRuntimeStarted").WaitOne();
					}
					catch
					{
					}
					// Creates a named per-group semaphore with count 0 and maximum 1. The handle
					// is not kept.
					new Semaphore(0, 1, string.Format(groupTagChangedFormat, groupName));
				}
				int cancelId;
				int[] Errors;
				int hresult;
				try
				{
					hresult = group.Write(new int[1]
					{
						handleServer
					}, new object[1]
					{
						value
					}, 1, out cancelId, out Errors);
				}
				catch
				{
					// Undoes the increment so a thrown write does not hold a throttle slot.
					pendingWrites--;
					throw;
				}
				string error = "OK";
				// An item rejected at submission is reported at once, with the server's error
				// text.
				if (Errors != null && Errors.Length != 0 && OPC.HRESULTS.Failed(Errors[0]))
				{
					error = opcServer.GetErrorString(Errors[0], 0);
					FinishWriteEvent?.Invoke(handleClient, Errors[0], error);
				}
				// A result of 1 is COM's S_FALSE, meaning the item was rejected. No completion is
				// expected for it, so its count is released here.
				if (hresult == 1)
				{
					pendingWrites--;
				}
			}
		}
	}

	/// <summary>
	/// Lowers pendingWrites once per callback, however many results it holds. In sync mode it first
	/// releases the named semaphore that Write waited on.
	/// </summary>
	private void OnWriteCompleted(object ct, WriteCompleteEventArgs e)
	{
		if (syncWrite)
		{
			try
			{
				Semaphore.OpenExisting("WaitSuiteRuntimeStarted").Release();
			}
			catch
			{
			}
		}
		for (int i = 0; i < e.res.Count(); i++)
		{
			try
			{
				int clientHandle = e.res[i].HandleClient;
				int error = e.res[i].Error;
				// A failure carries the server's error text, while a success is reported with an
				// empty message.
				if (error != 0)
				{
					string message = opcServer.GetErrorString(error, 0);
					FinishWriteEvent?.Invoke(clientHandle, error, message);
					continue;
				}
				FinishWriteEvent?.Invoke(clientHandle, error, string.Empty);
			}
			catch (ArgumentOutOfRangeException)
			{
			}
		}
		pendingWrites--;
	}

	private void OnDataChanged(object ct, DataChangeEventArgs e)
	{
		// Copied to a local so the handler cannot become null between the check and the calls.
		DataChangedHandler dataChangedHandler = this.DataChangedEvent;
		if (dataChangedHandler == null)
		{
			return;
		}
		OPCItemState[] sts = e.sts;
		for (int i = 0; i < sts.Length; i++)
		{
			OPCItemState itemState = sts[i];
			dataChangedHandler(itemState.HandleClient, itemState.DataValue, itemState.Quality, itemState.TimeStamp, itemState.Error);
		}
	}

	private void OnCallbackError(object ct, System.Exception e)
	{
	}

	public void UpdateGroupActive(string groupName, bool active)
	{
		if (this.dataBind != null)
		{
			if (this.groups != null)
			{
				if (this.groups.ContainsKey(groupName))
				{
					this.groups[groupName].Active = active;
				}
			}
		}
	}

	/// <summary>
	/// An empty hostName browses the local machine. Any failure gives an empty array rather than
	/// null.
	/// </summary>
	public string[] GetServers(string hostName)
	{
		try
		{
			OpcServerBrowser opcServerBrowser;
			if (hostName == "")
			{
				opcServerBrowser = new OpcServerBrowser();
			}
			else
			{
				opcServerBrowser = new OpcServerBrowser(hostName);
			}
			opcServerBrowser.GetServerList(out string[] ppServers);
			return ppServers;
		}
		catch
		{
			return new string[0];
		}
	}

	/// <summary>
	/// Moves the server's browse position to the root and empties browsePath, so the next V2 Browse
	/// starts from the top.
	/// </summary>
	public void ClearBrowseV2()
	{
		try
		{
			if (this.dataBind != null)
			{
				this.dataBind.OpcSrv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_TO, "");
				this.browsePath = "";
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Returns null when disconnected or on any unhandled error. With forceV2 a non-empty itemId
	/// moves down one level from the current position: browsing "Area1" and then "Tank" leaves
	/// browsePath "Area1.Tank". An empty itemId lists the current level.
	/// </summary>
	public object[] Browse(string itemId)
	{
		try
		{
			if (this.dataBind != null)
			{
				string pToken = "";
				bool pMoreElements = false;
				BrowseElement[] array = null;
				try
				{
					if (this.forceV2)
					{
						if (!string.IsNullOrEmpty(itemId))
						{
							this.dataBind.OpcSrv.ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION.OPC_BROWSE_DOWN, itemId);
							browsePath = browsePath + (string.IsNullOrEmpty(browsePath) ? "" : ".") + itemId;
						}
						string[] branchIds;
						string[] leafIds;
						this.dataBind.OpcSrv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_BRANCH, "", null, OPCDA.OPCACCESSRIGHTS.OPC_READABLE | OPCDA.OPCACCESSRIGHTS.OPC_WRITEABLE, out branchIds);
						this.dataBind.OpcSrv.BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE.OPC_LEAF, "", null, OPCDA.OPCACCESSRIGHTS.OPC_READABLE | OPCDA.OPCACCESSRIGHTS.OPC_WRITEABLE, out leafIds);
						List<BrowseElement> elements = new List<BrowseElement>();
						elements.AddRange(CreateBrowseElements(branchIds, true));
						elements.AddRange(CreateBrowseElements(leafIds, false));
						array = elements.ToArray();
					}
					else
					{
						// Fetches at most 500 elements per call. pToken carries the continuation
						// point for the loop below.
						array = this.dataBind.OpcSrv.Browse(itemId, ref pToken, 500, browseFilter.all, string.Empty, string.Empty, true, true, new int[0], out pMoreElements);
					}
				}
				catch
				{
					// Any failure above, V2 included, switches the library to V2 mode and retries
					// with the same Browse call.
					this.dataBind.OpcSrv.DeclareV2 = true;
					array = this.dataBind.OpcSrv.Browse(itemId, ref pToken, 500, browseFilter.all, string.Empty, string.Empty, true, true, new int[0], out pMoreElements);
				}
				if (array != null)
				{
					List<BrowseElement> list = new List<BrowseElement>();
					list.AddRange(array);
					// Keeps fetching pages until the server reports no more elements and no
					// continuation token. V2 listing leaves both empty, so it never loops.
					while (pMoreElements || !string.IsNullOrEmpty(pToken))
					{
						array = this.dataBind.OpcSrv.Browse(itemId, ref pToken, 500, browseFilter.all, string.Empty, string.Empty, true, true, new int[0], out pMoreElements);
						if (array == null)
						{
							break;
						}
						list.AddRange(array);
					}
					SvBrowseItem[] browseItems = new SvBrowseItem[list.Count];
					int browseIndex = 0;
					foreach (BrowseElement item in list)
					{
						SvBrowseItem value = new SvBrowseItem
						{
							Name = item.Name,
							ItemID = item.ItemID,
							HasChildren = item.HasChildren,
							IsItem = item.IsItem
						};
						browseItems[browseIndex] = value;
						browseIndex++;
					}
					return browseItems;
				}
			}
		}
		catch
		{
		}
		return null;
	}

	/// <summary>
	/// Branch IDs stay bare names so passing one back to Browse moves one level down, while leaf
	/// IDs get the path. With browsePath "Area1.Tank", leaf "Level" becomes "Area1.Tank.Level" and
	/// branch "Pumps" stays "Pumps".
	/// </summary>
	private List<BrowseElement> CreateBrowseElements(string[] names, bool isBranch)
	{
		List<BrowseElement> list = new List<BrowseElement>();
		foreach (string text in names)
		{
			BrowseElement browseElement = new BrowseElement
			{
				HasChildren = isBranch,
				IsItem = !isBranch,
				Name = text
			};
			string prefix;
			if (!isBranch)
			{
				prefix = browsePath + (string.IsNullOrEmpty(browsePath) ? "" : ".");
			}
			else
			{
				prefix = "";
			}
			browseElement.ItemID = prefix + text;
			list.Add(browseElement);
		}
		return list;
	}

	public Runtime()
	{
		// Starts empty so leaves at the root get no prefix.
		browsePath = "";
	}
}
}
