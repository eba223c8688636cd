/*
 * Wraps one OPC HDA server connection and hands results back as plain object arrays. Connect
 * creates the server and subscribes the read and update callbacks, and Disconnect detaches them
 * and drops the server. The handle, read and insert methods return null unless a server exists and
 * reports itself connected. Synchronous calls return {result, packed items, errors}, and
 * asynchronous ones return {result, cancelID, errors}. Asynchronous read data later arrives
 * through OnReadComplete, which packs each item and raises DataChangedEvent. Browse keeps at most
 * one browse tree form alive and disposes the old one before making a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using OPCHDA.NET;


namespace DalbeTix
{
    public class Runtime
    {
        /// <summary>
        /// Values holds one entry per item in the completed request, in request order, each being
        /// the five-element array built by PackOPCHDAvals.
        /// </summary>
        public delegate void DataChangedHandler(int transactionID, object[] Values);
        public event DataChangedHandler DataChangedEvent;

        /// <summary>
        /// Connect assigns a new instance on every call, and Disconnect sets it back to null.
        /// </summary>
        private OpcHDAServer server = null;
        /// <summary>
        /// Holds the single live browse form so it can be disposed when Browse runs again or
        /// DisposeBrowse is called.
        /// </summary>
        private ShowHDABrowseTree browserForm = null;

        #region Interface functions
        /// <summary>
        /// The error message changes from its initial value only when the connect call reports
        /// failure or throws, so callers can compare it against that initial value.
        /// </summary>
        public string Connect(string remotePC, string serverName)
        {
            string errMsg = "";
            try
            {
                server = new OpcHDAServer();
                int Result = server.Connect(remotePC, serverName);
                // The callbacks are wired only after a successful connect, so a failed attempt
                // leaves the server object assigned but with no handlers attached.
                if (OPC.HRESULTS.Failed(Result))
                    errMsg = server.GetErrorString(Result);
                else
                {
                    // set up data changed delegate
                    server.CallbackHandler.ReadComplete += new ReadCompleteEventHandler(OnReadComplete);
                    // UpdateComplete is subscribed here, but its handler does nothing.
                    server.CallbackHandler.UpdateComplete += new UpdateCompleteEventHandler(OnUpdateComplete);
                }
                
            }
            catch(Exception err)
            {
                errMsg = err.Message;
            }
            return errMsg;
        }

        // new data in async request
        private void OnReadComplete(object Source, ReadCompleteEventArgs e)
        {
            // data[serverHandles][readvalues] = arrays of HDA item values
            object[] data = new object[e.Values.Length];
            // Each output slot i matches e.Values[i], so callers can line results up with the
            // handles they requested.
            for (int i = 0; i < e.Values.Length; ++i)
            {
                OPCHDAitem vals = e.Values[i];

                // pack up all the data for this server handle
                object[] serverHandleData = PackOPCHDAvals(vals);

                // store in array for passing back
                if (serverHandleData != null)
                    data[i] = serverHandleData;
            }

            // call delegate to send data back if it exists
            DataChangedHandler handler = DataChangedEvent;
            // Because the event was copied to a local first, the null check and the call act on
            // the same delegate even if a subscriber detaches in between.
            if (handler != null)
                handler(e.TransactionID, data);
        }

        // onupdatecomplete does nothing - do nothing in update
        private void OnUpdateComplete(object Source, UpdateCompleteEventArgs e)
        {
        }

        // takes a HDAitem object and returns an array of its values
        private static object[] PackOPCHDAvals(object ItemValue)
        {
            // Callers read this layout by position: [0] values, [1] qualities, [2] timestamps, [3]
            // aggregate, [4] client handle. The cast throws if the argument is not an OPCHDAitem.
            return new object[] {((OPCHDAitem)ItemValue).DataValues,    // values
                                    ((OPCHDAitem)ItemValue).Qualities,       // qualities
                                    ((OPCHDAitem)ItemValue).TimeStamps,     // timestamps
                                    ((OPCHDAitem)ItemValue).Aggregate,       // aggregate
                                    ((OPCHDAitem)ItemValue).Client };        // client ID          
        }

        /// <summary>
        /// Returns true both when no server exists and after a normal teardown. It returns false
        /// only when something throws, and in that case the server field keeps its old value.
        /// </summary>
        public bool Disconnect()
        {
            bool disconnected;
            try
            {
                if (server != null)
                {
                    // remove callbacks
                    server.CallbackHandler.ReadComplete -= new ReadCompleteEventHandler(OnReadComplete);
                    // A freshly built delegate can remove the handler because delegate equality
                    // compares the target and the method, so this detaches the handlers added in
                    // Connect.
                    server.CallbackHandler.UpdateComplete -= new UpdateCompleteEventHandler(OnUpdateComplete);

                    // The server is dropped even if it was no longer connected, so the next
                    // Connect starts from a fresh object.
                    if (server.isConnected())
                        server.Disconnect();

                    server = null;
                    disconnected = true;
                }
                else
                {
                    disconnected = true;
                }
            }
            catch
            {
                disconnected = false;
            }

            return disconnected;
        }

        public bool IsConnected()
        {
            if (server != null)
                return server.isConnected();

            return false;
        }

        /// <summary>
        /// Returns null when there is no server or it is not connected. Otherwise it returns
        /// {result code, server handles, client handles}.
        /// </summary>
        public object[] GetItemHandles(string[] itemID, int[] client)
        {
            int[] serverHandles;
            int[] clientHandles;

            int result;
            if (server != null)
                if (server.isConnected())
                    result = server.GetItemHandles(itemID, client, out serverHandles, out clientHandles);
                else
                    return null;
            else
                return null;

            return new object[] { result, serverHandles, clientHandles };
        }

        /// <summary>
        /// A synchronous raw read. It returns null if not connected or if the server gives back no
        /// item array, and in that second case the result code is not passed on.
        /// </summary>
        public object[] ReadRaw(DateTime startTime, DateTime endTime, int numValues, bool bounds, int[] serverHandles)
        {
            OPCHDAtime startOpcTime;
            OPCHDAtime endOpcTime;
            int result;
            OPCHDAitem[] OpcValues;
            int[] errors;

            startOpcTime = new OPCHDAtime();
            startOpcTime.Time = startTime;

            endOpcTime = new OPCHDAtime();
            endOpcTime.Time = endTime;

            // Unlike ReadRawAsync, both times are always sent, even when they hold the default
            // DateTime.
            if(server != null && server.isConnected())
                result = server.ReadRaw(startOpcTime, endOpcTime, numValues, bounds, serverHandles, out OpcValues, out errors);
            else
                return null;
            
            if (OpcValues == null)
                return null;

            // Each element of errors is left as the server returned it, and values gets one packed
            // array per returned item.
            object[] values = new object[OpcValues.Length];
            for (int i = 0; i < OpcValues.Length; ++i)
            {
                OPCHDAitem OpcValue = OpcValues[i];

                values[i] = PackOPCHDAvals(OpcValue);
            }

            return new object[] { result, values, errors };
        }

        /// <summary>
        /// The int[] parameter named server shadows the field, which is why the field is reached as
        /// this.server throughout.
        /// </summary>
        public object[] ReadRawAsync(int transactionID, DateTime startTime, DateTime endTime, int numValues, bool bounds, int[] server)
        {
            OPCHDAtime startOpcTime;
            OPCHDAtime endOpcTime;
            int result, cancelID;
            int[] errors;

            if (this.server == null || this.server.isConnected() == false)
                return null;

            // An unset start time, default(DateTime), is sent as a null time rather than as an
            // OPCHDAtime wrapping DateTime.MinValue.
            if (startTime == default(DateTime))
                startOpcTime = null;
            else
            {
                startOpcTime = new OPCHDAtime();
                startOpcTime.Time = startTime;
            }

            if (endTime == default(DateTime))
                endOpcTime = null;
            else
            {
                endOpcTime = new OPCHDAtime();
                endOpcTime.Time = endTime;
            }

            // Only the request is made here. The values come back through OnReadComplete, which
            // forwards transactionID to DataChangedEvent so callers can match replies to requests.
            result = this.server.ReadRaw(transactionID, startOpcTime, endOpcTime, numValues, bounds, server, out cancelID, out errors);

            return new object[] { result, cancelID, errors };
        }

        /// <summary>
        /// Returns the same {result, packed items, errors} shape as ReadRaw, with aggregates and
        /// resampleInterval passed straight to the server.
        /// </summary>
        public object[] ReadProcessed(DateTime startTime, DateTime endTime, TimeSpan resampleInterval, int[] server, int[] aggregates)
        {
            OPCHDAtime startOpcTime;
            OPCHDAtime endOpcTime;
            int result;
            OPCHDAitem[] OpcValues;
            int[] errors;

            if (this.server != null && this.server.isConnected())
            {
                startOpcTime = new OPCHDAtime();
                startOpcTime.Time = startTime;

                endOpcTime = new OPCHDAtime();
                endOpcTime.Time = endTime;

                // read processed data from the server
                result = this.server.ReadProcessed(startOpcTime, endOpcTime, resampleInterval, server, aggregates, out OpcValues, out errors);

                if (OpcValues == null)
                    return null;

                object[] values = new object[OpcValues.Length];
                for (int i = 0; i < OpcValues.Length; ++i)
                {
                    OPCHDAitem OpcValue = OpcValues[i];

                    values[i] = PackOPCHDAvals(OpcValue);
                }

                return new object[] { result, values, errors };
            }

            return null;
        }

        /// <summary>
        /// Unlike ReadRawAsync, this always converts both times and never sends null. The request's
        /// transactionID is returned only through the library call, and this class ignores update
        /// callbacks.
        /// </summary>
        public object[] ReadProcessedAsync(int transactionID, DateTime startTime, DateTime endTime, TimeSpan resampleInterval, int[] server, int[] aggregates)
        {
            OPCHDAtime startOpcTime;
            OPCHDAtime endOpcTime;
            int result, cancelID;
            int[] errors;

            if (this.server != null && this.server.isConnected())
            {
                startOpcTime = new OPCHDAtime();
                startOpcTime.Time = startTime;

                endOpcTime = new OPCHDAtime();
                endOpcTime.Time = endTime;

                // read processed data from the server
                result = this.server.ReadProcessed(transactionID, startOpcTime, endOpcTime, resampleInterval, server, aggregates, out cancelID, out errors);

                return new object[] { result, cancelID, errors };
            }

            return null;
        }

        /// <summary>
        /// The handle, timestamp, value and quality arrays are passed as given. The result is
        /// {result code, per-item errors}, or null when not connected.
        /// </summary>
        public object[] InsertReplace(int[] server, DateTime[] timeStamps, object[] dataValues, int[] qualities)
        {
            int result;
            int[] errors;

            if (this.server != null && this.server.isConnected())
            {
                result = this.server.InsertReplace(server, timeStamps, dataValues, qualities, out errors);
                return new object[] { result, errors };
            }

            return null;
        }

        /// <summary>
        /// Same as InsertReplace but asynchronous, adding the cancel ID returned by the library
        /// call.
        /// </summary>
        public object[] InsertReplaceAsync(int transactionID, int[] server, DateTime[] timeStamps, object[] dataValues, int[] qualities)
        {
            int result, cancelID;
            int[] errors;

            if (this.server != null && this.server.isConnected())
            {
                result = this.server.InsertReplace(transactionID, server, timeStamps, dataValues, qualities, out cancelID, out errors);
                return new object[] { result, cancelID, errors };
            }

            return null;
        }

        // Returns a list of available HDA servers running on given server.
        public string[] GetServers(string hostName)
        {
            string[] servers;
            OPCHDA.OpcHDAServerBrowser browser;

            try
            {
                // An empty host name uses the browser constructor without a host, and any other
                // value is passed as the target machine.
                if (hostName == "")
                    browser = new OPCHDA.OpcHDAServerBrowser();
                else
                    browser = new OPCHDA.OpcHDAServerBrowser(hostName);

                browser.GetServerList(out servers);
            }
            catch
            {
                // Any exception gives an empty list, so the caller cannot tell "no servers" apart
                // from a failed browse.
                servers = new string[0];
            }
            
            return servers;
        }

        /// <summary>
        /// Needs a server object but does not check that it is connected. A null or empty itemValue
        /// leaves aggID at 0 and returns true whenever the server reports an aggregate list. An
        /// unknown name returns false before the server is asked.
        /// </summary>
        public bool CheckItemTypeImplemented(object itemValue)
        {
            Dictionary<string, OPCHDA_AGGREGATE> aggDict = new Dictionary<string, OPCHDA_AGGREGATE>();
            int[] aggIDs;
            string[] aggNames, aggDescs;
            int aggID, ind = 0;

            if (server == null)
                return false;

            // GetNames and GetValues list members in the same order, so pairing them by index maps
            // each name to its own value.
            string[] names = Enum.GetNames(typeof(OPCHDA_AGGREGATE));
            foreach (OPCHDA_AGGREGATE o in Enum.GetValues(typeof(OPCHDA_AGGREGATE)))
            {
                aggDict.Add(names[ind], o);
                ++ind;
            }
            aggID = 0;
            OPCHDA_AGGREGATE agg;
            if(itemValue != null && !string.IsNullOrEmpty(itemValue.ToString()))
            {
                if (!aggDict.TryGetValue(itemValue.ToString(), out agg))
                    return false;
                aggID = (int)agg;
            }

            server.GetAggregates(out aggIDs, out aggNames, out aggDescs);
            if (aggIDs != null)
            {
                // An aggID of zero or below counts as "no specific aggregate" and is accepted
                // without checking the server's list.
                if (aggID <= 0)
                    return true;
                if (aggIDs.Contains(aggID))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Builds "OPCHDA_" plus the upper-cased name, so "average" becomes "OPCHDA_AVERAGE". This
        /// version of TryParse is case-sensitive, so the upper-casing decides which members can
        /// match, and -1 means empty or unknown.
        /// </summary>
        public int GetAggregatesIndex(string name)
        {
            OPCHDA_AGGREGATE aggregateId;
            if(!string.IsNullOrEmpty(name) && Enum.TryParse<OPCHDA_AGGREGATE>("OPCHDA_" + name.ToUpper(), out aggregateId))
                return (int)aggregateId;

            return -1;
        }

        // Variable and functions for the Browser
        public object Browse(TreeView tv)
        {
            // If server is null, the CreateBrowse call throws and the catch below turns that into
            // a null return.
            try
            {
                int[] serverHandles;
                OPCHDABrowser browser;
                if (OPC.HRESULTS.Succeeded(server.CreateBrowse(null, out browser, out serverHandles)))
                {
                    if (browserForm != null)
                        browserForm.Dispose();

                    // The earlier form is disposed above before it is replaced, so only one browse
                    // form exists at a time.
                    browserForm = new ShowHDABrowseTree(browser, tv);
                    // Returns the same TreeView the caller passed in, filled by the browse form,
                    // or falls through to null if Show reports failure.
                    if (OPC.HRESULTS.Succeeded(browserForm.Show()))
                        return tv;
                }
            }
            catch
            { }

            return null;
        }

        public void DisposeBrowse()
        {
            if (browserForm != null)
            {
                // Clearing the field afterward stops a later Browse or DisposeBrowse call from
                // disposing the same form twice.
                browserForm.Dispose();
                browserForm = null;
            }
        }
        #endregion
    }
}
