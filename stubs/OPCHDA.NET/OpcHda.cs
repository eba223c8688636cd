// Stand-in for OPCHDA.NET (namespaces OPCHDA, OPCHDA.NET): the outside .NET wrapper of the COM OPC
// HDA interfaces. There is no COM here: Connect fails with OPC_E_NOSERVER ("no server") and the
// server stays unconnected, so reads, writes and browsing are never reached with a live server.
using System;
using System.Windows.Forms;
using OPC;

namespace OPCHDA
{
    /// <summary>Lists the OPC HDA servers registered on a host: none here.</summary>
    public class OpcHDAServerBrowser
    {
        public string Host { get; }

        public OpcHDAServerBrowser() : this("") { }

        public OpcHDAServerBrowser(string host) { Host = host; }

        public void GetServerList(out string[] servers) => servers = new string[0];
    }
}

namespace OPCHDA.NET
{
    public enum OPCHDA_AGGREGATE
    {
        OPCHDA_NOAGGREGATE = 0, OPCHDA_INTERPOLATIVE = 1, OPCHDA_TOTAL = 2, OPCHDA_AVERAGE = 3,
        OPCHDA_TIMEAVERAGE = 4, OPCHDA_COUNT = 5, OPCHDA_STDEV = 6, OPCHDA_MINIMUMACTUALTIME = 7,
        OPCHDA_MINIMUM = 8, OPCHDA_MAXIMUMACTUALTIME = 9, OPCHDA_MAXIMUM = 10, OPCHDA_START = 11,
        OPCHDA_END = 12, OPCHDA_DELTA = 13, OPCHDA_REGSLOPE = 14, OPCHDA_REGCONST = 15,
        OPCHDA_REGDEV = 16, OPCHDA_VARIANCE = 17, OPCHDA_RANGE = 18, OPCHDA_DURATIONGOOD = 19,
        OPCHDA_DURATIONBAD = 20, OPCHDA_PERCENTGOOD = 21, OPCHDA_PERCENTBAD = 22,
        OPCHDA_WORSTQUALITY = 23, OPCHDA_ANNOTATIONS = 24
    }

    public class OPCHDAtime
    {
        public DateTime Time;
        public string RelTime;
    }

    public class OPCHDAitem
    {
        public int Client;
        public int Aggregate;
        public object[] DataValues = new object[0];
        public int[] Qualities = new int[0];
        public DateTime[] TimeStamps = new DateTime[0];
    }

    public class ReadCompleteEventArgs : EventArgs
    {
        public int TransactionID;
        public int MasterError;
        public OPCHDAitem[] Values = new OPCHDAitem[0];
    }

    public class UpdateCompleteEventArgs : EventArgs
    {
        public int TransactionID;
        public int MasterError;
        public int[] ClientHandles = new int[0];
        public int[] Errors = new int[0];
    }

    public delegate void ReadCompleteEventHandler(object sender, ReadCompleteEventArgs e);
    public delegate void UpdateCompleteEventHandler(object sender, UpdateCompleteEventArgs e);

    public class HDACallbackHandler
    {
        public event ReadCompleteEventHandler ReadComplete;
        public event UpdateCompleteEventHandler UpdateComplete;
    }

    public class OPCHDABrowser
    {
    }

    /// <summary>Shows an HDA server's browse space in a tree view: never shown here (no server).</summary>
    public class ShowHDABrowseTree : IDisposable
    {
        public OPCHDABrowser Browser { get; }
        public TreeView Tree { get; }

        public ShowHDABrowseTree(OPCHDABrowser browser, TreeView tree)
        {
            Browser = browser;
            Tree = tree;
        }

        public int Show() => HRESULTS.OPC_E_NOSERVER;

        public void Dispose() { }
    }

    public class OpcHDAServer
    {
        public HDACallbackHandler CallbackHandler { get; } = new HDACallbackHandler();

        public int Connect(string remotePC, string serverName) => HRESULTS.OPC_E_NOSERVER;

        public int Disconnect() => HRESULTS.S_OK;

        public bool isConnected() => false;

        public string GetErrorString(int hr) => HRESULTS.Text(hr);

        public int GetItemHandles(string[] itemIDs, int[] clientHandles, out int[] serverHandles, out int[] clientHandlesOut)
        {
            serverHandles = new int[0];
            clientHandlesOut = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int ReadRaw(OPCHDAtime start, OPCHDAtime end, int numValues, bool bounds, int[] serverHandles, out OPCHDAitem[] values, out int[] errors)
        {
            values = new OPCHDAitem[0];
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int ReadRaw(int transactionID, OPCHDAtime start, OPCHDAtime end, int numValues, bool bounds, int[] serverHandles, out int cancelID, out int[] errors)
        {
            cancelID = 0;
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int ReadProcessed(OPCHDAtime start, OPCHDAtime end, TimeSpan resampleInterval, int[] serverHandles, int[] aggregates, out OPCHDAitem[] values, out int[] errors)
        {
            values = new OPCHDAitem[0];
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int ReadProcessed(int transactionID, OPCHDAtime start, OPCHDAtime end, TimeSpan resampleInterval, int[] serverHandles, int[] aggregates, out int cancelID, out int[] errors)
        {
            cancelID = 0;
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int InsertReplace(int[] serverHandles, DateTime[] timeStamps, object[] dataValues, int[] qualities, out int[] errors)
        {
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int InsertReplace(int transactionID, int[] serverHandles, DateTime[] timeStamps, object[] dataValues, int[] qualities, out int cancelID, out int[] errors)
        {
            cancelID = 0;
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int GetAggregates(out int[] aggIDs, out string[] aggNames, out string[] aggDescs)
        {
            aggIDs = null;
            aggNames = null;
            aggDescs = null;
            return HRESULTS.OPC_E_NOSERVER;
        }

        public int CreateBrowse(object filters, out OPCHDABrowser browser, out int[] errors)
        {
            browser = null;
            errors = new int[0];
            return HRESULTS.OPC_E_NOSERVER;
        }
    }
}
