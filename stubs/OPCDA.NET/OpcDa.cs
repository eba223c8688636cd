// Stand-in for OPCDA.NET (namespaces OPC, OPCDA, OPCDA.NET): the outside .NET wrapper of the COM
// OPC DA interfaces. There is no COM here: every connect fails with OPC_E_NOSERVER ("no server"),
// so groups, items and browsing are never reached with a live server. The data bind's form is taken
// as an object: no Windows Forms type in a signature, so its callers also run where Windows Forms
// is missing (the Linux runtime).
using System;
using System.Runtime.InteropServices;

namespace OPC
{
    public static class HRESULTS
    {
        public const int S_OK = 0;
        public const int S_FALSE = 1;
        public const int E_FAIL = unchecked((int)0x80004005);
        /// <summary>No OPC server can be reached (no COM here).</summary>
        public const int OPC_E_NOSERVER = unchecked((int)0xC0040202);

        public static bool Failed(int hr) => hr < 0;
        public static bool Succeeded(int hr) => hr >= 0;

        public static string Text(int hr)
        {
            if (hr == OPC_E_NOSERVER) return "No OPC server: COM OPC servers are not available on this machine";
            if (hr == E_FAIL) return "Unspecified error";
            return Succeeded(hr) ? "" : "Error 0x" + hr.ToString("X8");
        }
    }
}

namespace OPC
{
    /// <summary>An OPC call's failure HRESULT as an exception.</summary>
    public class OPCException : Exception
    {
        public int Result { get; }

        public OPCException(int hr) : base(HRESULTS.Text(hr))
        {
            Result = hr;
            HResult = hr;
        }
    }
}

namespace OPCDA
{
    public enum OPCBROWSEDIRECTION { OPC_BROWSE_UP = 1, OPC_BROWSE_DOWN = 2, OPC_BROWSE_TO = 3 }

    public enum OPCBROWSETYPE { OPC_BRANCH = 1, OPC_LEAF = 2, OPC_FLAT = 3 }

    [Flags]
    public enum OPCACCESSRIGHTS { OPC_READABLE = 1, OPC_WRITEABLE = 2 }

    public enum OpcServerState { RUNNING = 1, FAILED = 2, NOCONFIG = 3, SUSPENDED = 4, TEST = 5, COMM_FAULT = 6 }

    public class SERVERSTATUS
    {
        public OpcServerState eServerState = OpcServerState.FAILED;
        public DateTime ftStartTime;
        public DateTime ftCurrentTime;
        public string szVendorInfo = "";
    }
}

namespace OPCDA.NET
{
    public enum browseFilter { all = 1, branch = 2, item = 3 }

    public class OPCItemDef
    {
        public string ItemID;
        public bool Active;
        public int HandleClient;
        public VarEnum RequestedDataType;
        public string AccessPath = "";

        public OPCItemDef() { }

        public OPCItemDef(string id, bool active, int handleClient, VarEnum requestedDataType)
        {
            ItemID = id;
            Active = active;
            HandleClient = handleClient;
            RequestedDataType = requestedDataType;
        }
    }

    public class OPCItemResult
    {
        public int Error;
        public int HandleServer;
        public VarEnum CanonicalDataType;
        public int AccessRights;
    }

    public class OPCItemState
    {
        public int Error;
        public int HandleClient;
        public object DataValue;
        public long TimeStamp;
        public short Quality;
    }

    public class OPCWriteResult
    {
        public int Error;
        public int HandleClient;
    }

    public class DataChangeEventArgs : EventArgs
    {
        public int transactionID;
        public int groupHandleClient;
        public int masterQuality;
        public int masterError;
        public OPCItemState[] sts = new OPCItemState[0];
    }

    public class WriteCompleteEventArgs : EventArgs
    {
        public int transactionID;
        public int groupHandleClient;
        public int masterError;
        public OPCWriteResult[] res = new OPCWriteResult[0];
    }

    public delegate void DataChangeEventHandler(object sender, DataChangeEventArgs e);
    public delegate void WriteCompleteEventHandler(object sender, WriteCompleteEventArgs e);
    public delegate void DataBindCallbackErrorEventHandler(object sender, Exception e);

    public class BrowseElement
    {
        public string Name;
        public string ItemID;
        public bool HasChildren;
        public bool IsItem;
    }

    public class OpcGroup
    {
        public string Name { get; }
        public bool Active { get; set; }
        public int UpdateRate { get; set; }
        public int HandleClient { get; }

        public event DataChangeEventHandler DataChanged;
        public event WriteCompleteEventHandler WriteCompleted;

        public OpcGroup(string name, bool active, int updateRate, int handleClient)
        {
            Name = name;
            Active = active;
            UpdateRate = updateRate;
            HandleClient = handleClient;
        }

        public void AdviseIOPCDataCallback() { }

        public int AddItems(OPCItemDef[] items, out OPCItemResult[] results)
        {
            results = new OPCItemResult[0];
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public int RemoveItems(int[] serverHandles, out int[] errors)
        {
            errors = new int[serverHandles?.Length ?? 0];
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public int Write(int[] serverHandles, object[] values, int transactionID, out int cancelID, out int[] errors)
        {
            cancelID = 0;
            errors = new int[serverHandles?.Length ?? 0];
            for (int i = 0; i < errors.Length; i++) errors[i] = OPC.HRESULTS.OPC_E_NOSERVER;
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public int Write(int[] serverHandles, object[] values, out int[] errors)
        {
            return Write(serverHandles, values, 0, out _, out errors);
        }

        public int Read(int[] serverHandles, out OPCItemState[] states)
        {
            states = new OPCItemState[0];
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public void Remove(bool force) { }
    }

    public class OpcServer
    {
        /// <summary>Name of the OPC UA application configuration the library creates for UA ("ua:") servers.</summary>
        public static string UaAppConfigFileAutoCreate { get; set; }
        public bool UaAccessWithoutSecurityPreferred { get; set; }
        public bool ErrorsAsExecptions { get; set; }
        public bool DeclareV2 { get; set; }
        public string ServerName { get; private set; }

        public int Connect(string serverName)
        {
            ServerName = serverName;
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public int Connect(string host, string serverName) => Connect(serverName);

        public int Disconnect() => OPC.HRESULTS.S_OK;

        public bool isConnected() => false;

        public int GetStatus(out OPCDA.SERVERSTATUS status)
        {
            status = new OPCDA.SERVERSTATUS();
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public string GetErrorString(int hr, int localeID) => OPC.HRESULTS.Text(hr);

        public OpcGroup AddGroup(string groupName, bool setActive, int requestedUpdateRate, int clientHandle)
        {
            if (ErrorsAsExecptions) throw new COMException(OPC.HRESULTS.Text(OPC.HRESULTS.OPC_E_NOSERVER), OPC.HRESULTS.OPC_E_NOSERVER);
            return new OpcGroup(groupName, setActive, requestedUpdateRate, clientHandle);
        }

        public int RemoveGroup(OpcGroup group, bool force) => OPC.HRESULTS.S_OK;

        public int ChangeBrowsePosition(OPCDA.OPCBROWSEDIRECTION direction, string name) => OPC.HRESULTS.OPC_E_NOSERVER;

        public int BrowseOPCItemIDs(OPCDA.OPCBROWSETYPE type, string filter, Type dataTypeFilter, OPCDA.OPCACCESSRIGHTS accessRights, out string[] ids)
        {
            ids = new string[0];
            return OPC.HRESULTS.OPC_E_NOSERVER;
        }

        public BrowseElement[] Browse(string itemID, ref string continuationPoint, int maxElementsReturned, browseFilter filter,
            string elementNameFilter, string vendorFilter, bool returnAllProperties, bool returnPropertyValues, int[] propertyIDs, out bool moreElements)
        {
            continuationPoint = "";
            moreElements = false;
            return null;
        }
    }

    /// <summary>Binds a form's controls to an OPC server's items; here it only holds the (never connected) server.</summary>
    public class OpcDataBind : IDisposable
    {
        public OpcServer OpcSrv { get; private set; }
        public DataBindCallbackErrorEventHandler UserCallbackErrorHandler { get; set; }

        public OpcDataBind(object form, string serverName)
        {
            OpcSrv = new OpcServer();
        }

        public bool CheckServer() => OpcSrv != null && OpcSrv.isConnected();

        public void Disconnect() => OpcSrv?.Disconnect();

        public void Dispose() => OpcSrv = null;
    }

    /// <summary>Lists the OPC DA servers registered on a host: none here.</summary>
    public class OpcServerBrowser
    {
        public string Host { get; }

        public OpcServerBrowser() : this("") { }

        public OpcServerBrowser(string host) { Host = host; }

        public void GetServerList(out string[] servers) => servers = new string[0];
    }
}
