/*
 * Drives one TCP/IP connection to an S7-1200/1500 PLC through the AGLink AGL4 API, reads and
 * writes values by symbol path, and lists the PLC's tags. Connect walks a state machine from
 * NotInit through DevOpened and InitAdapter to Connected. It then loads a symbol table,
 * downloading it from the PLC or a TIA project into a cached .agl file when needed, and always
 * takes the live handle from that file; Disconnect walks the same states back down. Read and Write
 * share Transfer, which resolves each item's path against that handle, sends one batched request
 * and reports every item through ReadFinishEvent or WriteFinishEvent. GetPLCTags walks the symbol
 * tree into a .nodes text file and parses it back into items with a path and a type, using the
 * handle, connection number and timeout that Connect leaves in the shared context struct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Accon.AGLink;
using System.Threading;
using System.IO;
using ArrayFormatting;

namespace DorvaRex
{
    public class Runtime
    {        
        /// <summary>
        /// Device type code passed to SetDevType, to the device number search and to SetParas; all
        /// three must use the same value.
        /// </summary>
        private const int AglDevTypeTcpIpTia = 21;

        /// <summary>
        /// True from construction and after every Disconnect, false after every Connect returns;
        /// IsConnected waits on the connect and close flags only while it is true.
        /// </summary>
        private bool isDisconnected;

        /// <summary>
        /// Kept as a field, not a property, so Connect and Disconnect can change its members in
        /// place and pass plcConnectionNumber and symbolHandle as out and ref arguments; through a
        /// property getter each change would land on a copy of the struct.
        /// </summary>
        private ConnectionContext context;

        /// <summary>
        /// Set after the first successful symbol file load and never cleared in this class, so
        /// later connects skip the download and reuse the cached file, even when
        /// ForceDonwloadPoints is set.
        /// </summary>
        private bool pointsLoaded = false;
        private bool isConnecting = false;
        private bool isClosing = false;

        /// <summary>
        /// Static, so Connect and Disconnect are serialized across every Runtime instance, not just
        /// this one. Connect calls Disconnect while holding it, which works because a C# lock can
        /// be re-entered by the thread that holds it.
        /// </summary>
        private static object _syncLockHelperConnect = new object();

        /// <summary>
        /// Name of the .nodes text file that GetPLCTags writes and parses; Connect sets it from IP
        /// and connection number, so GetPLCTags needs a Connect first.
        /// </summary>
        string TiaPoints;
        string TiaProjectPath;

        /// <summary>
        /// Open only while GetPLCTags runs its symbol walk; the walk helpers write their lines
        /// through it.
        /// </summary>
        private StreamWriter symbolGetter;
        /// <summary>
        /// Last configuration passed to Connect, used by GetPLCTags when it logs a failure.
        /// </summary>
        private Configuration runconfig;

        public delegate void ReadFinishHandler(DriverItem data);
        public delegate void WriteFinishHandler(DriverItem data);
        public delegate void SendLogHandler(int level, string info);

        public event ReadFinishHandler ReadFinishEvent;
        public event WriteFinishHandler WriteFinishEvent;
        public event SendLogHandler SendLogEvent;

        /// <summary>
        /// Per-instance lock serializing Transfer; Transfer can take the static connect lock inside
        /// it through Disconnect, so the order is always this lock first, then the connect lock.
        /// </summary>
        private object _syncLockHelperCallback = new object();

        /// <summary>
        /// Returns 0 when connected with symbols loaded, 6 when a connection or symbol step fails,
        /// and 5 on any exception. Most failures tear down through Disconnect first; a SetParas
        /// failure returns 6 without it. A call made while already Connected returns 0 at once
        /// without reloading symbols. The attributes let the catch block receive an
        /// AccessViolationException from the native AGLink calls on .NET Framework.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] // allow to catch AccessViolationException
        [System.Security.SecurityCritical] // needed for HandleProcessCorruptedStateExceptions
        public int Connect(Configuration config)
        {
            try
            {
                lock (_syncLockHelperConnect)
                {
                    int result = 0;
                    string finalMLFB;
                    string symbolName;
                    string error;

                    // Stored before the early return, so GetPLCTags can log with this config even
                    // when the connection was already up.
                    runconfig = config;

                    if (context.state == ConnectionState.Connected)
                    {
                        return 0;
                    }

                    // Read by IsConnected on other threads; the finally block clears it on every
                    // way out of this method.
                    isConnecting = true;
                    // The connection number is replaced only inside the NotInit branch, so a call
                    // that starts at a later state keeps 0 here for PLCConnect and for the cache
                    // file names.
                    context.deviceNumber = 0;
                    context.connectionNumber = 0;
                    // Stays -1 until PLCConnect assigns the real connection handle.
                    context.plcConnectionNumber = -1;

                    // The configured timeout is in seconds, and zero or negative falls back to 30.
                    // Example: Timeout 5 gives timeoutMs 5000, and Timeout 0 gives 30000.
                    int timeout = config.Timeout;
                    if (timeout <= 0)
                    {
                        timeout = 30;
                    }
                    context.timeoutMs = timeout * 1000;

                    AGL4.Activate("<AGLINK_LICENSE_KEY>");
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - v1.2b2");

                    // Each stage below runs only when the state matches, then advances it. One
                    // call can therefore run every stage from NotInit to Connected in order, or
                    // resume from whichever stage was already reached.
                    if (context.state == ConnectionState.NotInit)
                    {
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - NotInit");

                        string devTypeError = "";
                        // The error text returned here is not used. The device type is set again
                        // on the chosen number, and a failure there is only logged.
                        context.deviceNumber = GetFreeDeviceNumber(ref devTypeError);

                        result = AGL4.SetDevType(context.deviceNumber, AglDevTypeTcpIpTia);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(4, "Driver Siemens-TIA: " + result.ToString("x") + " - " + error);
                        }

                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - DevNr: " + context.deviceNumber.ToString());

                        AGL4.S7tcpipTia cp = new AGL4.S7tcpipTia();
                        // The parameters go into slot 0 of the Conn array, because
                        // connectionNumber was reset to 0 above; only PlcNr below carries the 1 to
                        // 4 value.
                        AGL4.S7tcpipTia1 connParams = cp.Conn[context.connectionNumber];

                        string connType = config.ConnType;

                        // The connection type text picks a connection number and a ConnTypeEx: HMI
                        // gives 1, ES gives 2, Other gives 3 and DL gives 4. Any other text,
                        // including null, falls back to HMI with 1. The same number is used by
                        // PLCConnect and in the cache file names.
                        if (connType == "HMI")
                        {
                            context.connectionNumber = 1;
                            connParams.ConnTypeEx = AGL4.ConnTypeEx.HMI;
                        }
                        else if (connType == "ES")
                        {
                            context.connectionNumber = 2;
                            connParams.ConnTypeEx = AGL4.ConnTypeEx.ES;
                        }
                        else if (connType == "Other")
                        {
                            context.connectionNumber = 3;
                            connParams.ConnTypeEx = AGL4.ConnTypeEx.Other;
                        }
                        else if (connType == "DL")
                        {
                            context.connectionNumber = 4;
                            connParams.ConnTypeEx = AGL4.ConnTypeEx.DL;
                        }
                        else
                        {
                            context.connectionNumber = 1;
                            connParams.ConnTypeEx = AGL4.ConnTypeEx.HMI;
                        }

                        connParams.Address = config.IP;  //string ip
                        connParams.PlcNr = (ushort)context.connectionNumber;
                        connParams.TimeOut = context.timeoutMs;

                        connParams.PLCClassEx = AGL4.PLC_ClassEx.SIMATIC_S7_1200_1500_PLCsEx; //what type of PLC we are talking about

                        // The only device setup step whose failure aborts the connect. An
                        // OpenDevice failure below is only logged, and the state still moves to
                        // DevOpened.
                        result = AGL4.SetParas<object>(context.deviceNumber, AglDevTypeTcpIpTia, cp);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(1, "Driver Siemens-TIA: " + error);
                            return 6;
                        }

                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - OpenDevice");
                        result = AGL4.OpenDevice(context.deviceNumber);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(4, "Error Driver Siemens-TIA: " + error);
                        }

                        context.state = ConnectionState.DevOpened;
                    }

                    if (context.state == ConnectionState.DevOpened)
                    {
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - DevOpened");
                        // A DialUp failure is only logged; the state still advances, and
                        // PLCConnect then decides whether the connection is usable.
                        result = AGL4.DialUp(context.deviceNumber, context.timeoutMs);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(4, "Error Driver Siemens-TIA: " + error);
                        }

                        context.state = ConnectionState.InitAdapter;
                    }

                    if (context.state == ConnectionState.InitAdapter)
                    {
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - InitAdapter");
                        // Fills plcConnectionNumber, which every later order number read, symbol
                        // download, read, write and disconnect uses.
                        result = AGL4.PLCConnect(context.deviceNumber, context.connectionNumber, out context.plcConnectionNumber, context.timeoutMs);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA: " + error);
                            Disconnect();
                            return 6;
                        }

                        context.state = ConnectionState.Connected;
                    }

                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - ReadMLFBNr ConnNr: " + context.plcConnectionNumber.ToString());

                    finalMLFB = "";
                    // The order number check runs only when symbols come from the PLC or no
                    // project path is set. An empty answer counts as a failure and tears the
                    // connection down.
                    if (config.GetSymbols == "PLC" || config.TiaProjectPath == "")
                    {
                        result = AGL4.ReadMLFBNr(context.plcConnectionNumber, out finalMLFB, context.timeoutMs);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA: " + error);
                            Disconnect();
                            return 6;
                        }

                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - MLFBNr: " + finalMLFB);

                        if (finalMLFB == "")
                        {
                            SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA - MLFBNr is empty ");
                            SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Disconnecting");
                            Disconnect();
                            return 6;
                        }
                    }

                    // Cache names come from the IP and the connection number. Example: IP "PLC1"
                    // with ConnType "ES" gives TiaPointsPLC1_2.agl and TiaPointsPLC1_2.nodes.
                    string pointsFile = "TiaPoints" + config.IP + "_" + context.connectionNumber.ToString() + ".agl";
                    TiaPoints = "TiaPoints" + config.IP + "_" + context.connectionNumber.ToString() + ".nodes";
                    TiaProjectPath = config.TiaProjectPath;
                    symbolName = "";

                    // A download happens only while no symbols have been loaded in this instance,
                    // and then only when forced or when the cached file is missing.
                    if (!pointsLoaded && (config.ForceDonwloadPoints || !File.Exists(pointsFile)))
                    {
                        // Symbols come from the TIA project only when a path is set and GetSymbols
                        // is exactly "TIA Project"; every other combination downloads them from
                        // the PLC.
                        if (config.TiaProjectPath != "" && config.GetSymbols == "TIA Project")
                        {
                            SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_LoadTIAProjectSymbols");
                            result = AGL4.Symbolic_LoadTIAProjectSymbols(config.TiaProjectPath, ref context.symbolHandle);
                        }
                        else
                        {
                            SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_LoadAGLinkSymbolsFromPLC");
                            result = AGL4.Symbolic_LoadAGLinkSymbolsFromPLC(context.plcConnectionNumber, ref context.symbolHandle);
                        }

                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA: " + error);
                            Disconnect();
                            return 6;
                        }

                        if (config.TiaProjectPath != "")
                        {
                            SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_LoadTIAProjectSymbols OK");
                        }
                        else
                        {
                            SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_LoadAGLinkSymbolsFromPLC OK");
                        }

                        // The downloaded table is saved, its name logged, and its handle freed and
                        // zeroed. The handle used afterwards therefore always comes from the file
                        // load below.
                        result = AGL4.Symbolic_SaveAGLinkSymbolsToFile(context.symbolHandle, pointsFile);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA: " + error);
                            Disconnect();
                            return 6;
                        }

                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_SaveAGLinkSymbolsToFile OK");

                        AGL4.Symbolic_GetName(context.symbolHandle, ref symbolName);
                        AGL4.Symbolic_FreeHandle(context.symbolHandle);
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_GetName 1:" + symbolName);
                        context.symbolHandle = IntPtr.Zero;
                    }

                    // Runs on every connect that gets this far, whether or not a download
                    // happened, and puts a handle from the cached file into context.symbolHandle.
                    result = AGL4.Symbolic_LoadAGLinkSymbolsFromFile(pointsFile, ref context.symbolHandle);
                    if (result != 0)
                    {
                        error = "";
                        AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                        SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA: " + error);
                        Disconnect();
                        return 6;
                    }

                    AGL4.Symbolic_GetName(context.symbolHandle, ref symbolName);
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_GetName 2:" + symbolName);
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Symbolic_LoadAGLinkSymbolsFromFile OK");

                    pointsLoaded = true;
                    return 0;
                }
            }
            catch (Exception conex) 
            {
                // Any exception, including an access violation that the attributes let through, is
                // logged and returns 5 without calling Disconnect, so the state may stay at an
                // intermediate stage.
                SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA - Unexpected exception on connect: " + conex.Message);
                return 5;
            }
            finally
            {
                // Runs after every return, including the early one and the failure paths that
                // already called Disconnect, so isDisconnected ends false whatever the outcome.
                isConnecting = false;
                isDisconnected = false;
            }
        }

        /// <summary>
        /// Tries SetDevType on device numbers 0, 1, 2 and so on, moving on while the call returns
        /// -1048570, and returns the first number where it returns anything else. error holds the
        /// message for the last code tried and is emptied when that code is 0.
        /// </summary>
        private int GetFreeDeviceNumber(ref string error)
        {
            int deviceNumber = 0;
            int maxDeviceNumber = 1024;

            int result = AGL4.SetDevType(deviceNumber, AglDevTypeTcpIpTia);

            while (result == -1048570 || deviceNumber > maxDeviceNumber)
            {
                deviceNumber++;
                result = AGL4.SetDevType(deviceNumber, AglDevTypeTcpIpTia);
                AGL4.GetErrorMsg(result, out error);
            }

            if (result == 0)
            {
                error = "";
            }

            return deviceNumber;
        }

        /// <summary>
        /// Answers from context.state. While the instance is marked disconnected, it first blocks
        /// the caller while a connect and then a close is in progress, polling every 5 seconds and
        /// logging each wait. The flags are read without taking any lock.
        /// </summary>
        public bool IsConnected()
        {
            if (isDisconnected)
            {
                while (isConnecting)
                {
                    Thread.Sleep(5000);
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Is Connecting... ");
                }

                while (isClosing)
                {
                    Thread.Sleep(5000);
                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Is Disconnecting...");
                }
            }

            return context.state == ConnectionState.Connected;
        }
        
        /// <summary>
        /// Unwinds the stages in reverse: PLCDisconnect from Connected, ExitAdapter from
        /// InitAdapter and CloseDevice from DevOpened. Each step moves the state down even when it
        /// fails, so the state ends at NotInit unless an exception stops it. Returns the code of
        /// the last step that ran (0 when none ran, as from NotInit), or 4 on an exception; the
        /// success log reflects only that last step too.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] // allow to catch AccessViolationException
        [System.Security.SecurityCritical] // needed for HandleProcessCorruptedStateExceptions
        public int Disconnect()
        {
            int result = 0;
            int returnValue = 0;
            string error;

            try
            {
                lock(_syncLockHelperConnect)
                {
                    // Clearing isConnecting here stops IsConnected from waiting on a connect that
                    // is failing through this call.
                    isConnecting = false;
                    isClosing = true;

                    if (context.state == ConnectionState.Connected)
                    {
                        result = AGL4.PLCDisconnect(context.plcConnectionNumber, context.timeoutMs);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(4, "Error Driver Siemens-TIA: " + error);
                        }

                        context.state = ConnectionState.InitAdapter;
                    }

                    if (context.state == ConnectionState.InitAdapter)
                    {
                        result = AGL4.ExitAdapter(context.deviceNumber, context.timeoutMs);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(4, "Error Driver Siemens-TIA: " + error);
                        }

                        context.state = ConnectionState.DevOpened;
                    }

                    if (context.state == ConnectionState.DevOpened)
                    {
                        result = AGL4.CloseDevice(context.deviceNumber);
                        if (result != 0)
                        {
                            error = "";
                            AGL4.GetErrorMsg(result, out error); //this will return a error description from code
                            SendLogEvent?.Invoke(4, "Error Driver Siemens-TIA: " + error);
                        }

                        context.state = ConnectionState.NotInit;
                    }

                    if (result == 0)
                    {
                        SendLogEvent?.Invoke(4, "Driver Siemens-TIA - Disconnected Successfully");
                    }
                    else
                    {
                        SendLogEvent?.Invoke(1, "Driver Siemens-TIA - Disconnected NOT Successfully");
                    }

                    // Freed on every disconnect, also when no stage ran; later calls then see
                    // IntPtr.Zero instead of the freed value.
                    AGL4.Symbolic_FreeHandle(context.symbolHandle);
                    context.symbolHandle = IntPtr.Zero;

                    SendLogEvent?.Invoke(4, "Driver Siemens-TIA - ConnectionState: " + context.state.ToString());
                    returnValue = result;
                }
            }
            catch (Exception discoex)
            {
                SendLogEvent?.Invoke(1, "Driver Siemens-TIA - Unexpected exception on disconnecting: " + discoex.Message);
                returnValue = 4;
            }
            finally
            {
                // Set even after an exception, so IsConnected goes back to its waiting checks.
                isClosing = false;
                isDisconnected = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Look for the error code description if it exists
        /// </summary>
        /// <param name="error"></param>
        /// <returns></returns>
        public string GetErrorInfo(int error)
        {
            // Looks the code up in Errors.TableOfErrors, not through AGL4.GetErrorMsg, and returns
            // null for any code not in that table.
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }

            return null;
        }

        /// <summary>
        /// Reads the items by their symbol paths ("Blocks.Data.Speed") in one request; each item is
        /// reported through ReadFinishEvent, a failed one through HandlerCallback.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] // allow to catch AccessViolationException
        [System.Security.SecurityCritical] // needed for HandleProcessCorruptedStateExceptions
        public int Read(Configuration config, List<DriverItem> items)
        {
            // The config argument is not passed on; Transfer works only from the state that
            // Connect left in context.
            return Transfer(items, true);
        }

        /// <summary>
        /// Writes each item's first value to its symbol path in one request; each item is reported
        /// through WriteFinishEvent, a failed one through HandlerCallback.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions] // allow to catch AccessViolationException
        [System.Security.SecurityCritical] // needed for HandleProcessCorruptedStateExceptions
        public int Write(Configuration config, List<DriverItem> items)
        {
            return Transfer(items, false);
        }

        /// <summary>
        /// Resolves every item's path into an access handle, sends all resolved items in one
        /// ReadMixEx or WriteMixEx call, then reports each item through its finish event. It
        /// returns 0 when the call succeeds or when nothing resolved, 7 for a read or 9 for a write
        /// when the batched call fails, and 2 or 3 on an exception. A failure on a single item does
        /// not change the return value.
        /// </summary>
        private int Transfer(List<DriverItem> items, bool isRead)
        {
            try
            {
                lock (_syncLockHelperCallback)
                {
                    // requested and accesses are always appended together, so index i of the
                    // request array belongs to requested[i]; the result loop below depends on that
                    // pairing.
                    List<DriverItem> requested = new List<DriverItem>();
                    List<AGL4.SymbolicRW_t> accesses = new List<AGL4.SymbolicRW_t>();

                    // An item whose path is not in the loaded symbols fails alone.
                    foreach (DriverItem item in items)
                    {
                        IntPtr access = IntPtr.Zero;
                        int result = AGL4.Symbolic_CreateAccessByPath(context.symbolHandle, item.Address, ref access);
                        if (result != 0)
                        {
                            HandlerCallback(item, result, isRead);
                            continue;
                        }

                        requested.Add(item);
                        // Reads, and writes of an item with no values, send a null Value. A write
                        // sends only Values[0]; any further values are ignored.
                        accesses.Add(new AGL4.SymbolicRW_t { AccessHandle = access, Value = isRead || item.Values == null || item.Values.Count == 0 ? null : item.Values[0] });
                    }

                    // Nothing is sent when every path failed; those items were already reported,
                    // and 0 is returned.
                    if (requested.Count == 0)
                    {
                        return 0;
                    }

                    AGL4.SymbolicRW_t[] list = accesses.ToArray();
                    int res = isRead
                        ? AGL4.Symbolic_ReadMixEx(context.plcConnectionNumber, list, list.Length, context.timeoutMs)
                        : AGL4.Symbolic_WriteMixEx(context.plcConnectionNumber, list, list.Length, context.timeoutMs);

                    for (int i = 0; i < requested.Count; i++)
                    {
                        // A nonzero code for the whole call overrides each element's own Result.
                        // Example: res 0 with list[1].Result nonzero fails only item 1, while a
                        // nonzero res fails every item with res.
                        int status = res != 0 ? res : list[i].Result;
                        if (status != 0)
                        {
                            HandlerCallback(requested[i], status, isRead);
                            continue;
                        }

                        // Success sets Status to 0. A read replaces Values with a one-element list
                        // holding the returned value.
                        requested[i].Status = 0;
                        if (isRead)
                        {
                            requested[i].Values = new List<object> { list[i].Value };
                            ReadFinishEvent?.Invoke(requested[i]);
                        }
                        else
                        {
                            WriteFinishEvent?.Invoke(requested[i]);
                        }
                    }

                    // A failed request drops the connection, so that the engine connects again.
                    if (res != 0)
                    {
                        // Runs only after every item has been reported, so the handlers see each
                        // item's result before the connection is closed.
                        Disconnect();
                        return isRead ? 7 : 9;
                    }

                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Every item in the input list is marked 2 for a read or 3 for a write and
                // reported again, including items already reported before the exception.
                SendLogEvent?.Invoke(1, "Error - Driver Siemens-TIA - Unexpected exception on " + (isRead ? "read: " : "write: ") + ex.Message);
                foreach (DriverItem item in items)
                {
                    item.Status = isRead ? 2 : 3;
                    if (isRead)
                        ReadFinishEvent?.Invoke(item);
                    else
                        WriteFinishEvent?.Invoke(item);
                }

                return isRead ? 2 : 3;
            }
        }

        /// <summary>
        /// Callback function for result of read and write to protocol
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isRead"></param>
        private void HandlerCallback(DriverItem data, int status, bool isRead)
        {
            // A null item is skipped without logging. Otherwise Status becomes the AGLink code and
            // Values is cleared, so the item carries no value. The message, the code in hex and
            // the address are logged at level 1 before the matching finish event fires.
            if (data == null)
                return;

            data.Status = status;
            data.Values = null;

            string error = "";

            AGL4.GetErrorMsg(status, out error);

            if (isRead)
            {
                SendLogEvent?.Invoke(1, "Error on read - Driver Siemens-TIA: " + error + " : " + status.ToString("x") + " : " + data.Address);
                ReadFinishEvent?.Invoke(data);
                return;
            }

            SendLogEvent?.Invoke(1, "Error on write - Driver Siemens-TIA: " + error + " : " + status.ToString("x") + " : " + data.Address);
            WriteFinishEvent?.Invoke(data);
        }

        /// <summary>
        /// Walks the loaded symbol tree into the .nodes file named by Connect, closes it, then
        /// reads it back line by line. Each "node path:" line starts a block. STRUCTURE nodes are
        /// skipped, an ITEM node gives one DriverItem and an ARRAY node gives one DriverItem per
        /// element, each with an Address and an SVType from ConvertType. Any exception is logged at
        /// level 4, and the items collected so far are returned.
        /// </summary>
        public List<DriverItem> GetPLCTags()
        {
            List<DriverItem> tags_list = new List<DriverItem>();
            try
            {
                // The writer must be assigned before the walk, because GetTagCharacteristics and
                // its helpers write through this field, and closed before the reader opens the
                // same file.
                this.symbolGetter = new StreamWriter(TiaPoints);

                string level = "";
                GetPLCTagSymbols(context.symbolHandle, context.symbolHandle, 0, level);
                this.symbolGetter.Close();

                using (StreamReader reader = new StreamReader(TiaPoints))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Contains("node path:"))
                        {
                            // Skips the 11-character "node path: " prefix.
                            string path = line.Substring(11);
                            // The line after a path is always the hierarchy-type line, which
                            // GetHierarchyCharacteristics writes right after the path.
                            line = reader.ReadLine();

                            if (!line.Contains("hierarchy-type: STRUCTURE"))
                            {
                                string type;
                                int elementCount;
                                bool isTag;

                                // Cuts everything before the segment, so the path starts with
                                // "Blocks." or "Tags.". Example: "X.Blocks.DB1.Speed" becomes
                                // "Blocks.DB1.Speed".
                                if (path.Contains(".Blocks."))
                                {
                                    int blocksIndex = path.IndexOf(".Blocks.");
                                    path = path.Substring(blocksIndex + 1);
                                }

                                // isTag also decides which of the following lines holds the data
                                // type below.
                                isTag = false;
                                if (path.Contains(".Tags."))
                                {
                                    int tagsIndex = path.IndexOf(".Tags.");
                                    path = path.Substring(tagsIndex + 1);
                                    isTag = true;
                                }

                                if (line.Contains("hierarchy-type: ITEM"))
                                {
                                    // For tag paths the type is taken from the second line after
                                    // hierarchy-type, expected to be "tag-system-type: " (17
                                    // characters). Other paths take it from the next line,
                                    // "system-type: " (13 characters).
                                    if (isTag)
                                    {
                                        line = reader.ReadLine();
                                        line = reader.ReadLine();
                                        type = line.Substring(17);
                                    }
                                    else
                                    {
                                        line = reader.ReadLine();
                                        type = line.Substring(13);
                                    }

                                    DriverItem item = new DriverItem();
                                    item.Address = path;
                                    item.SVType = ConvertType(type);
                                    tags_list.Add(item);
                                }
                                else if (line.Contains("hierarchy-type: ARRAY"))
                                {
                                    // An ARRAY block is read in the order it was written:
                                    // array-bounds, system-type (skipped), array-type and
                                    // array-element-count. The lower bound is the text after a
                                    // fixed 16-character skip, up to the first '.'.
                                    line = reader.ReadLine();
                                    string bounds = line.Substring(16);
                                    int lowerBound = Convert.ToInt32(bounds.Substring(0, bounds.IndexOf('.')));

                                    line = reader.ReadLine();
                                    line = reader.ReadLine();
                                    // Skips the 12-character "array-type: " prefix.
                                    type = line.Substring(12);

                                    line = reader.ReadLine();
                                    // Skips the 21-character "array-element-count: " prefix.
                                    elementCount = Convert.ToInt32(line.Substring(21));

                                    // Creates one element for each index, starting at the lower
                                    // bound. Example: lower bound 1 and count 3 give path[1],
                                    // path[2] and path[3].
                                    for (int index = lowerBound; index < elementCount + lowerBound; index++)
                                    {
                                        DriverItem element = new DriverItem();
                                        element.Address = path + "[" + index.ToString() + "]";
                                        element.SVType = ConvertType(type);
                                        tags_list.Add(element);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(4, string.Format("It wasn't possible to get PLC tags from document '{0}' because '{1}'", this.runconfig.IP, ex.Message));
            }

            // Returns a new list holding the collected items.
            return tags_list.ToList();
        }

        /// <summary>
        /// Maps a type name, as it was written into the .nodes file, to the driver's type name.
        /// Integer kinds give "Integer", S7_Real and S7_LReal give "Float", S7_Date and
        /// S7_Date_And_Time give "DateTime" and S7_Bool gives "Boolean". Null, empty and any
        /// unlisted name give "String".
        /// </summary>
        private string ConvertType(string s7type)
        {
            if (string.IsNullOrEmpty(s7type))
                return "String";

            switch (s7type)
            {
                case "S7_Byte":
                case "S7_USInt":
                    return "Integer";
                case "S7_Int":
                case "S7_ULInt":
                case "S7_Word":
                case "S7_UInt":
                case "S7_DWord":
                case "S7_DInt":
                case "S7_UDInt":
                case "S7_LInt":
                    return "Integer";
                case "S7_Real":
                case "S7_LReal":
                    return "Float";
                case "S7_Date":
                case "S7_Date_And_Time":
                    return "DateTime";
                case "S7_Bool":
                    return "Boolean";
                case "S7_String":
                    return "String";
                default:
                    return "String";
            }
        }
        
        /// <summary>
        /// Depth-first walk. GetTagCharacteristics writes the current symbol's block, builds its
        /// dotted path and reports its hierarchy type, and the walk recurses only into the children
        /// of STRUCTURE nodes. A child that cannot be fetched is skipped, and a failed child count
        /// ends this branch. ARRAY and ITEM nodes are leaves here; GetPLCTags later lists array
        /// elements from the element count.
        /// </summary>
        private void GetPLCTagSymbols(IntPtr phRootSym, IntPtr phSym, int level, string parentPath)
        {
            // Keeps this initial value when GetTagCharacteristics returns early for a ".UDTs"
            // path, because the hierarchy is then never read.
            AGL4.HierarchyType type = (AGL4.HierarchyType)(-1);
            int child_count = 0, count = 0;
            IntPtr hChild;
            string leveltext = "";

            GetTagCharacteristics(phRootSym, phSym, level, parentPath, ref leveltext, ref type);

            if (type != AGL4.HierarchyType.STRUCTURE)
                return;

            //Get child symbol count
            if (AGL4.Symbolic_GetChildCount(phSym, ref child_count) != 0)
                return;

            count = 0;
            while (count < child_count)
            {
                hChild = IntPtr.Zero;
                if (AGL4.Symbolic_GetChild(phSym, count, ref hChild) != 0)
                {
                    count++;
                    continue;
                }

                // The child's parent path is this node's full path, so names build up from the
                // root down.
                GetPLCTagSymbols(phRootSym, hChild, level + 1, leveltext);

                count++;
            }
        }

        //Read some information about the variable
        private void GetTagCharacteristics(IntPtr hRootSym, IntPtr hCurrSym, int level, string parentPath, ref string path, ref AGL4.HierarchyType type)
        {
            // Builds this node's name. A NAME segment gets a '.' prefix from level 2 on, and an
            // INDEX segment appends the formatted index with no dot. Example: level 1 "Blocks",
            // level 2 ".DB1" and level 3 ".Speed" give "Blocks.DB1.Speed". The root at level 0
            // leaves path unchanged, so it keeps the empty text from the caller.
            AGL4.SegmentType segmentType = (AGL4.SegmentType)(-1);
            int result;
            string name;

            result = AGL4.Symbolic_GetSegmentType(hCurrSym, ref segmentType);
            name = "";

            if (segmentType == AGL4.SegmentType.NAME)
            {
                if (level > 1)
                {
                    name += ".";
                }

                name += GetSymbolName(hCurrSym);
            }
            else if (segmentType == AGL4.SegmentType.INDEX)
            {
                uint linearIndex = 0;
                result = AGL4.Symbolic_GetLinearIndex(hCurrSym, ref linearIndex);
                name += SymbolicArrayFormatter.FormatVector(hCurrSym);
            }

            if (level > 0)
            {
                path = parentPath + name;
            }

            // A node whose path contains ".UDTs" gets no block in the file and no hierarchy type,
            // so GetPLCTags never lists it.
            if (path.Contains(".UDTs"))
            {
                return;
            }

            // Block order from here: node path, hierarchy-type, array-bounds for arrays,
            // system-type, tag-system-type when the system scope is ST_TAG_TABLE, array-type and
            // array-element-count for arrays, then a blank line. GetPLCTags reads the block back
            // by these positions.
            symbolGetter.WriteLine("node path: {0}", path);

            AGL4.SystemType systemScope = (AGL4.SystemType)(-1);
            AGL4.SystemTypeState pState = (AGL4.SystemTypeState)(-1);
            AGL4.TypeState pTypeState = (AGL4.TypeState)(-1);
            GetHierarchyCharacteristics(hCurrSym, ref systemScope, ref pState, ref pTypeState, ref type);

            if (type == AGL4.HierarchyType.ARRAY)
            {
                string bounds = SymbolicArrayFormatter.FormatArrayBounds(hCurrSym);
                symbolGetter.WriteLine("array-bounds: {0}", bounds);
            }

            AGL4.SystemType systemType = (AGL4.SystemType)(-1);
            result = AGL4.Symbolic_GetSystemType(hCurrSym, ref systemType);
            symbolGetter.WriteLine("system-type: {0}", systemType);

            if (systemScope == AGL4.SystemType.ST_TAG_TABLE)
            {
                WriteTagSystemType(hCurrSym);
            }

            if (type == AGL4.HierarchyType.ARRAY)
            {
                result = AGL4.Symbolic_Expand(hCurrSym, 0);
                WriteArrayInfo(hCurrSym);
            }

            ReadPermissionTypeOfVariableSymbol(result, hCurrSym);
            symbolGetter.Write("\r\n");
        }

        private void ReadValueTypeOfVariableSymbol(IntPtr phSym)
        {
            AGL4.ValueType eValueType = (AGL4.ValueType)(-1);
            AGL4.Symbolic_GetValueType(phSym, ref eValueType);
        }

        private AGL4.PermissionType ReadPermissionTypeOfVariableSymbol(int iRet, IntPtr phSym)
        {
            AGL4.PermissionType enWritable = (AGL4.PermissionType)(-1);
            iRet = AGL4.Symbolic_GetPermissionType(phSym, ref enWritable);
            return enWritable;
        }

        /// <summary>
        /// Writes the symbol's maximum string size as a "string-size:" line.
        /// </summary>
        private void WriteStringSize(IntPtr phSym)
        {
            int iSize = 0;
            AGL4.Symbolic_GetMaxStringSize(phSym, ref iSize);
            symbolGetter.WriteLine("string-size: {0}", iSize);
        }

        /// <summary>
        /// Writes the system type of the symbol's type handle, not of the symbol itself, as the
        /// tag-system-type line that GetPLCTags reads for tag paths.
        /// </summary>
        private void WriteTagSystemType(IntPtr phSym)
        {
            IntPtr hType = IntPtr.Zero;
            AGL4.SystemType eSystemType1;

            AGL4.Symbolic_GetType(phSym, ref hType);
            eSystemType1 = (AGL4.SystemType)(-1);
            AGL4.Symbolic_GetSystemType(hType, ref eSystemType1);
            symbolGetter.WriteLine("tag-system-type: {0}", eSystemType1);
        }

        /// <summary>
        /// Just to catch the symbol name but using UTF8 properly
        /// </summary>
        /// <param name="phSym"></param>
        /// <returns></returns>
        private string GetSymbolName(IntPtr phSym)
        {
            // Fetches the raw name and returns the escaped form produced by Symbolic_EscapeString,
            // passing 513 as the size argument. The escaped name is what goes into the paths, so
            // the addresses built by GetPLCTags use escaped names.
            string name = "";

            AGL4.Symbolic_GetName(phSym, ref name);

            string sName = "";
            int pnLen = 0;

            AGL4.Symbolic_EscapeString(name, ref sName, 513, ref pnLen);

            return sName;
        }

        /// <summary>
        /// Writes the array's element type, taken from its type handle, and its element count: the
        /// two lines that GetPLCTags reads after skipping system-type.
        /// </summary>
        private void WriteArrayInfo(IntPtr phSym)
        {
            IntPtr hType = IntPtr.Zero;
            AGL4.SystemType eSystemType1;
            int iElementCount;

            AGL4.Symbolic_GetType(phSym, ref hType);
            eSystemType1 = (AGL4.SystemType)(-1);
            AGL4.Symbolic_GetSystemType(hType, ref eSystemType1);
            symbolGetter.WriteLine("array-type: {0}", eSystemType1);

            iElementCount = 0;
            AGL4.Symbolic_GetArrayElementCount(phSym, ref iElementCount);
            symbolGetter.WriteLine("array-element-count: {0}", iElementCount);
        }

        /// <summary>
        /// Only the system scope and the hierarchy type are fetched; the two state arguments are
        /// left as they were passed. The hierarchy-type line written here is the one GetPLCTags
        /// reads right after each path.
        /// </summary>
        private void GetHierarchyCharacteristics(IntPtr phSym, ref AGL4.SystemType eSystemType, ref AGL4.SystemTypeState eSystemTypeState, ref AGL4.TypeState eTypeState, ref AGL4.HierarchyType eHierarchyType)
        {
            AGL4.Symbolic_GetSystemScope(phSym, ref eSystemType);
            AGL4.Symbolic_GetHierarchyType(phSym, ref eHierarchyType);
            symbolGetter.WriteLine("hierarchy-type: {0}", eHierarchyType);
        }

        public Runtime()
        {
            // Starts marked disconnected, so IsConnected waits on a connect in progress from its
            // very first call.
            isDisconnected = true;
        }

        private struct ConnectionContext
        {
            /// <summary>
            /// Handle to the loaded symbol table. It is IntPtr.Zero between a download and the file
            /// load, and after Disconnect.
            /// </summary>
            public IntPtr symbolHandle;
            public ConnectionState state;
            public int deviceNumber;
            public int connectionNumber;
            /// <summary>
            /// Handle returned by PLCConnect; -1 until then.
            /// </summary>
            public int plcConnectionNumber;
            public int timeoutMs;
        }
    }
}
