/*
 * Runs Modbus function 23 (read/write multiple registers) transactions against one device over
 * TCP. Connect stores the configuration and opens a TcpClient wrapped by an NModbus master.
 * ReadWrite then splits caller items into reads and writes and packs them into a Memory planner.
 * It runs ReadWriteMemory on a worker thread while WaitForReadFinish polls an inactivity timer
 * that the worker refreshes before each request. Per-item results and failures go out through
 * ReadFinishEvent and WriteFinishEvent, and diagnostics through SendLogEvent. Requests go only
 * through the master that Connect creates, and the worker decodes with the stored configuration's
 * ByteSwap, so Connect is expected first.
 */
using NModbus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics.Metrics;
using static DorvaRex.Runtime;
using Microsoft.VisualBasic;


namespace DorvaRex
{
    
    public class Runtime
    {
        /// <summary>
        /// Socket held from Connect until Disconnect; IsConnected also drops this reference once
        /// the client reports it is not connected.
        /// </summary>
        private TcpClient Connection = null;
        private IModbusMaster master = null;
        private Configuration driverConfig = null; //When connect
        private Memory memory; //When connect
        /// <summary>
        /// Orders write items by address in ReadWrite; Disconnect clears it and ReadWrite recreates
        /// it when it is null.
        /// </summary>
        private AddressComparer comparer = new AddressComparer();

        /// <summary>
        /// Raised for each finished or failed item, either on the calling thread for configuration
        /// errors or on the worker thread that ReadWrite starts.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent; 
        public delegate void ReadFinishHandler(DriverItem item);
        public event WriteFinishHandler WriteFinishEvent;
        public delegate void WriteFinishHandler(DriverItem item);
        public event SendLogHandler SendLogEvent;
        public delegate void SendLogHandler(int level, string msg);
        /// <summary>
        /// Last time the worker reported progress; ResetThreadTimer writes it from the worker
        /// thread and WaitForReadFinish reads it from the caller's thread.
        /// </summary>
        private DateTime lastActive;

        /// <summary>
        /// Returns 0 on success, 1 for a null configuration, -1 for an unsupported connection type
        /// and -10 on an exception; only this outer catch also tears the connection down.
        /// </summary>
        public int Connect(Configuration config) {
            int status = 0;
            try
            {
                if (config == null)
                {
                    status = 1;
                }
                else
                {
                    driverConfig = config; //Driver Configuration Loading (only if connect)
                    status = ModbusConnectProcess();
                }

            }
            catch (Exception ex)
            {
                if (SendLogEvent!=null)
                    SendLogEvent(FullLogLevel.LL_ERROR, "Modbus-FC23 - Unexpected exception on connect: " +  ex.Message);
                ModbusDisconnectProcess();
                status = -10;

            }
            return status;
        }

        int ModbusConnectProcess()
        {
            int status;
            try
            {
                int blockSize;
                // A BlockSize of zero falls back to 114, the same rule ReadWrite applies to its
                // own planner.
                if (driverConfig.BlockSize == 0)
                {
                    blockSize = 114; //default value 
                }
                else
                {
                    blockSize = driverConfig.BlockSize;
                }
                // ReadWrite consults this instance's packet size to accept write payloads; the
                // planner that carries the transaction is a separate local there.
                memory = new Memory(blockSize);

                if (SendLogEvent != null)
                    SendLogEvent(FullLogLevel.LL_DEBUG, "Connecting Modbus-FC23 v1.0");

                var uFactory = new ModbusFactory();
                int timeout_value;
                // A Timeout of zero or less becomes 180000 ms, for example Timeout 0 gives a
                // three-minute socket timeout.
                if (driverConfig.Timeout > 0)
                {
                    timeout_value = driverConfig.Timeout;  //Modbus library requires milliseconds
                }
                else
                {
                    timeout_value = 180000;   //In case of no timeout value provided by user, default value = 3 minutes (expressed in milliseconds, which is what the Modbus library expects).
                }


                status = 0;


                // Only the exact string "TCP/IP" is accepted; any other Type returns -1 without
                // opening a socket.
                if (driverConfig.Type == "TCP/IP")
                {
                    // This constructor connects immediately; if the host is unreachable it throws,
                    // and the catch below returns -10.
                    Connection = new TcpClient(driverConfig.Ip, driverConfig.Port);
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, "Connection Type: TCP/IP");

                    // Both branches build the same TCP master, so any Protocol value ends in
                    // Modbus TCP.
                    if (driverConfig.Protocol == "Modbus TCP")
                    {
                        if (SendLogEvent != null)
                            SendLogEvent(FullLogLevel.LL_DEBUG, "Protocol: Modbus TCP");
                        master = uFactory.CreateMaster(Connection);
                    }
                    else //ModbusTcp by default
                    {
                        if (SendLogEvent != null)
                            SendLogEvent(FullLogLevel.LL_DEBUG, "Protocol(Default): Modbus TCP");
                        master = uFactory.CreateMaster(Connection);
                    }

                    //Set timeouts
                    Connection.ReceiveTimeout = timeout_value;
                    Connection.SendTimeout = timeout_value;
                    // The transport timeouts repeat the same default, so the socket and the Modbus
                    // transport wait for the same length of time on one request.
                    master.Transport.ReadTimeout = (driverConfig.Timeout > 0 ? driverConfig.Timeout : 180000);
                    master.Transport.WriteTimeout = (driverConfig.Timeout > 0 ? driverConfig.Timeout : 180000);
                }
                else
                {
                    status = -1;
                }
            }
            catch (Exception ex)
            {
                if (SendLogEvent != null)
                    SendLogEvent(FullLogLevel.LL_ERROR, "Modbus-FC23 - Unexpected exception on connect: " + ex.Message);
                status = -10;
                
            }
            return status;
        }

        /// <summary>
        /// Reflects TcpClient.Connected, which reports the state of the last socket operation
        /// rather than probing the peer.
        /// </summary>
        public bool IsConnected()
        {
            if (Connection == null)
                return false;

            try
            {
                if (Connection.Connected)
                {
                    return true;
                }
                else
                {
                    // Dropping the reference makes every later call return false at the null check
                    // until Connect runs again.
                    Connection = null;
                    return false;
                }
            }
            catch (System.Net.Sockets.SocketException)
            {
                return false;
            }
            catch (System.ObjectDisposedException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns 0 on success or -12 if releasing the connection throws.
        /// </summary>
        public int Disconnect()
        {
            int status;
            try
            {
                ModbusDisconnectProcess();
                status = 0;
            }
            catch (Exception ex)
            {
                if (SendLogEvent != null)
                    SendLogEvent(FullLogLevel.LL_ERROR, "Modbus-FC23 - Unexpected exception on disconnect: " + ex.Message);
                status = -12;
            }
            return status;
        }

        /// <summary>
        /// Releases the socket and the master and clears the stored configuration and comparer.
        /// With Connection null, IsConnected is false, so a WaitForReadFinish poll started
        /// afterwards stops at once.
        /// </summary>
        void ModbusDisconnectProcess()
        {
            if (Connection != null)
            {
                Connection.Close();
            }
            if (Connection != null)
            {
                Connection.Dispose();
            }
            Connection = null;
            if (master != null)
            {
                master.Dispose();
            }
            master = null;
            if (driverConfig != null)
            {
                driverConfig = null;
            }
            if (comparer != null)
            {
                comparer = null;
            }
        }

        //Get a message that corresponds to the error state calculated by MRC_ functions
        public string GetErrorInfo(int error)
        {
            // Codes not present in Errors.TableOfErrors yield an empty string rather than an
            // exception.
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Uses the passed configuration only for the slave id and block size; ByteSwap comes from
        /// the configuration stored by Connect. Always returns 0 once it completes. Per-item
        /// outcomes arrive as Status codes through the events: 3 for a rejected read, 5 for a
        /// non-holding-register write, 8 for an empty converted write, 32 or 33 when the planner's
        /// address checks fail, and the worker's codes otherwise. Exceptions raised in this setup
        /// phase are not caught here.
        /// </summary>
        public int ReadWrite(Configuration config, List<DriverItem> items) {

            
            if (SendLogEvent != null)
                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 Exec Init");
            byte slaveId = Convert.ToByte(config.Slave);

            int blockSize;
            if (config.BlockSize == 0)
            {
                blockSize = 114; //default value 
            }
            else
            {
                blockSize = config.BlockSize;
            }           
            // This local planner shadows the field created by Connect; only this one is handed to
            // the worker.
            Memory memory = new Memory(blockSize);
            // Write payload: for each accepted write, numBytes zero placeholders followed by its
            // converted registers. For example, numBytes 2 and three converted registers append 0,
            // 0, r1, r2, r3.
            List<ushort> holdingValues = new List<ushort>();
           
            if (SendLogEvent != null)
                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 items.Count: " + items.Count.ToString());

            // A log-only counter shared by the read and write loops, so write numbering continues
            // after the reads.
            int count = 1;
            
                if (comparer == null)
                {
                    comparer = new AddressComparer();
                }

                // Modes are matched case-sensitively; items that are neither "Read" nor "Write"
                // are left out and get no event.
                List<DriverItem> itemsRead = items.Where(i => i.ReadWriteMode == "Read").ToList();

                // Address ordering keeps placeholders and values appended in the same order the
                // planner sees the writes.
                List<DriverItem> itemsWrite = items.Where(i => i.ReadWriteMode == "Write").OrderBy(i => i.Address, comparer).ToList();

                foreach (DriverItem item in itemsRead)
                {
                    int status = 0;
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 found read - count: " + count.ToString());
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 READ item.Length: " + item.Length.ToString());

                    // Only holding registers are supported for reads; any other IoParam, or a
                    // nonzero result from AddRead, reports status 3 immediately.
                    if (item.IoParam.ToLower() == "holdingregister")
                    {
                        status = memory.AddRead(item);
                    }
                    else
                    {
                        status = -1;
                    }
                    count++;
                    if (status != 0)
                    {
                        if (SendLogEvent != null)
                            SendLogEvent(FullLogLevel.LL_ERROR, "Modbus-FC23 - Invalid Address configuration: " + item.Address);
                        UpdateItemStatus(item, 3, true);

                    }
                }

                foreach (DriverItem item in itemsWrite)
                {
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 found write - count: " + count.ToString());
                    int numBytes = 0;
                    // A write that AddWrite rejects is skipped without any event and without
                    // advancing the counter.
                    if (memory.AddWrite(item, ref numBytes) == 0)
                    {
                        //add as control values
                        for (int i = 0; i < numBytes; i++)
                        {
                            holdingValues.Add(0);
                        }

                        if (item.IoParam.ToLower() == "holdingregister")
                        {
                            if (SendLogEvent != null)
                                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 case holdingregister ");
                            ushort[] bufferValues = Converters.ConvertValuesToUshortArray(item.Values, item.Length, item.Type, driverConfig.ByteSwap);

                            if (SendLogEvent != null)
                                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 case holdingregister item.Length: " + item.Length.ToString());
                            if (SendLogEvent != null)
                                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 case holdingregister holdingValues.Length: " + bufferValues.Length.ToString());
                           
                            if (bufferValues != null && bufferValues.Length > 0)
                            {
                                // Values are appended only when strictly shorter than the packet
                                // size; otherwise the item stays in the planner with only its
                                // placeholders and a debug log.
                                if (bufferValues.Length < this.memory.GetPacketSize(item))
                                {
                                if (SendLogEvent != null)
                                    SendLogEvent(FullLogLevel.LL_DEBUG, "Write Size ok");
                                holdingValues.AddRange(bufferValues);
                                }
                                else
                                {
                                    if (SendLogEvent != null)
                                        SendLogEvent(FullLogLevel.LL_DEBUG, "Write Size is bigger than block size");
                                }
                            }
                            else
                            {
                                // Status 8 here and 5 below are reported at once, but the item has
                                // already been added to the planner together with its
                                // placeholders.
                                UpdateItemStatus(item, 8, false);
                            }
                        
                        }
                        else
                        {
                            UpdateItemStatus(item, 5, false);
                        }
                        count++;
                    }
                }
                Thread readWriteThread = null;
                //Control that the addresses and exist or errors were created
                if (!memory.CheckNumberReadAddresses())
                {
                    // When either planner check fails, every caller item gets status 32 or 33,
                    // including items already reported above, and nothing is sent to the device.
                    foreach (DriverItem item in items)
                    {
                        UpdateItemStatus(item, 32, true);
                    }
                }else if (!memory.CheckNumberWriteAddresses())
                {
                    foreach (DriverItem item in items)
                    {
                        UpdateItemStatus(item, 33, true);
                    }
                }
                else{
                    // The token source is seen only by WaitForReadFinish, which cancels it when
                    // polling gives up.
                    CancellationTokenSource cts = new CancellationTokenSource();
                    // ToArray gives the worker its own array of the write payload at the moment
                    // the thread is started.
                    readWriteThread = new Thread(() => ReadWriteMemory(memory, slaveId, holdingValues.ToArray()));
                    readWriteThread.Start();
                    // This blocks the caller until the worker ends, because WaitForReadFinish
                    // finishes with a Join.
                    WaitForReadFinish(readWriteThread,cts);
                }
            if (readWriteThread != null)
            {
                readWriteThread = null;
            }
            
            
            if (SendLogEvent != null)
                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 Exec Finish");
            return 0;
        }

        /// <summary>
        /// Does nothing when the planner has no items. Each block from ReadNext becomes one FC23
        /// request carrying the full data array and the same write start. Each reply is placed in
        /// one buffer that covers the planner's whole range, and the items are decoded from that
        /// buffer once all blocks are done.
        /// </summary>
        public void ReadWriteMemory(Memory memory, byte slaveId, ushort[] data) {
           
           if (memory.HasItemsConfigured())
            {
                memory.Sort();
                try
                {
                    //Process Holding Register Read/Write
                    if (memory.GetMemoryType().ToLower() == "holdingregister")
                    {
                        // Sized for the whole planned range, so each block's reply can be placed
                        // at its own offset.
                        ushort[] readingValues = new ushort[memory.GetBufferLength()];

                        while (memory.ReadNext())
                        {
                            if (SendLogEvent != null)
                                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 - Read HoldingRegister");
                            if (SendLogEvent != null)
                                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 - Read GetReadBufferStart: " + memory.GetReadBufferStart().ToString());
                            if (SendLogEvent != null)
                                SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 - Read GetReadBufferLength: " + memory.GetReadBufferLength().ToString());

                            // Refreshing before each request makes WaitForReadFinish time out on a
                            // single stalled request rather than on the total transaction time.
                            ResetThreadTimer();

                            ushort[] response = ReadWriteRegisters(slaveId, (ushort)memory.GetReadBufferStart(), (ushort)memory.GetReadBufferLength(), memory.GetStartWriteAddress(), data);
                            // The offset is relative to the buffer start: with GetBufferStart 100
                            // and a block starting at 150 of length 20, the reply fills indexes 51
                            // to 70. An empty reply from ReadWriteRegisters makes this copy throw,
                            // and the general catch turns it into status 11.
                            Array.Copy(response, 0, readingValues, memory.GetReadBufferStart() - (memory.GetBufferStart() - 1), memory.GetReadBufferLength());
                        }

                        // Decoding uses ByteSwap from the configuration stored by Connect.
                        memory.SetItemsValue(readingValues, driverConfig.ByteSwap);

                        // Successful items get status 0; the planner's error lists are then
                        // reported with the Status they already carry.
                        foreach (DriverItem item in memory.GetItemsRead())
                        {
                            item.Status = 0;
                            if (ReadFinishEvent != null)
                                ReadFinishEvent(item);
                        }

                        foreach (DriverItem item in memory.GetItemsWrite())
                        {
                            item.Status = 0;
                            if (WriteFinishEvent != null)
                                WriteFinishEvent(item);
                        }

                        foreach (DriverItem item in memory.GetErrorReadItems())
                        {
                            UpdateItemStatus(item, item.Status, true);
                        }

                        foreach (DriverItem item in memory.GetErrorWriteItems())
                        {
                            UpdateItemStatus(item, item.Status, false);
                        }
                    }
                }
                catch (TimeoutException ex)
                {
                    // Timeouts, I/O errors and thread aborts all map to status 23; any other
                    // exception maps to 11. Every item the planner knows is reported through
                    // FailAllItems.
                    FailAllItems(memory, 23, "Modbus-FC23 - Timeout on read/write: " + ex.Message);
                }
                catch (System.IO.IOException ex)
                {
                    FailAllItems(memory, 23, "Modbus-FC23 - Unespected error on read/write: " + ex.Message);
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    FailAllItems(memory, 23, "Modbus-FC23 - Timeout (forced) on read/write: " + ex.Message);
                }
                catch (Exception ex)
                {
                    FailAllItems(memory, 11, "Modbus-FC23 - Unexpected exception on read: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns an empty array without contacting the device when there is no master or values
        /// is null.
        /// </summary>
        private ushort[] ReadWriteRegisters(byte slaveId, ushort readStart, ushort readCount, ushort writeStart, ushort[] values)
        {         
            if (master != null)
            {

                if (values != null)
                {
                    string readMsg = String.Format("Modbus-FC23 - Reading {0} points from position {1}", readCount, readStart);
                    // The write log lists every register value of the payload, placeholders
                    // included.
                    string writeMsg = String.Format("Modbus-FC23 - Writing {0} points from position {1}: '{2}'", values.Length, writeStart, String.Join(",", values));
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, readMsg);
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, writeMsg);
                    return master.ReadWriteMultipleRegisters(slaveId, readStart, readCount, writeStart, values);
                }
            }

            return new ushort[0];
        }

        /// <summary>
        /// Reports the status on both the normal and the error lists of the planner, then logs the
        /// message once. Items on the error lists may already have received an event earlier.
        /// </summary>
        private void FailAllItems(Memory memory, int status, string message)
        {
            foreach (DriverItem item in memory.GetItemsRead())
            {
                UpdateItemStatus(item, status, true);
            }
            foreach (DriverItem item in memory.GetErrorReadItems())
            {
                UpdateItemStatus(item, status, true);
            }
            foreach (DriverItem item in memory.GetItemsWrite())
            {
                UpdateItemStatus(item, status, false);
            }               
            foreach (DriverItem item in memory.GetErrorWriteItems())
            {
                UpdateItemStatus(item, status, false);
            }
            if (SendLogEvent != null)
                SendLogEvent(FullLogLevel.LL_ERROR, message);
            return;
        }
        /// <summary>
        /// Clears Values, so a failed item carries only its status; null items are ignored.
        /// </summary>
        private void UpdateItemStatus(DriverItem item, int status, bool isRead)
        {
            if (item != null)
            {
                item.Status = status;
                item.Values = null;
                if (isRead)
                {
                    if (ReadFinishEvent != null)
                        ReadFinishEvent(item);
                }
                else
                {
                    if (WriteFinishEvent != null)
                        WriteFinishEvent(item);
                }
            }
        }
        /// <summary>
        /// Polls every 10 ms and stops waiting when the connection reports down or the idle time
        /// exceeds Timeout plus a tenth. For example, Timeout 5000 gives up after more than 5500 ms
        /// since the last ResetThreadTimer. With Timeout 0 the threshold is 0, so polling stops
        /// after the first sleep. In every case the final Join still blocks until the worker
        /// returns, and cancellation is only signalled.
        /// </summary>
        public void WaitForReadFinish(Thread t,CancellationTokenSource cts)
        {
            long elapsed = 0;  //elapsed time in ms
            lastActive = DateTime.Now;
            while (t.IsAlive)
            {
                Thread.Sleep(10);

                DateTime now = DateTime.Now;
                // Converts the tick difference to whole milliseconds for comparison with Timeout.
                elapsed = (now.Ticks - lastActive.Ticks) / TimeSpan.TicksPerMillisecond;

                if ((driverConfig != null && driverConfig.Timeout + driverConfig.Timeout / 10 < elapsed) || !IsConnected())
                {
                    if (SendLogEvent != null)
                        SendLogEvent(FullLogLevel.LL_DEBUG, "Modbus-FC23 - (Timeout) read/write thread aborted after no return");
                    cts.Cancel();
                    break;
                }

                
            }           
            


            t.Join();           
        }


        //Used for control of timeout on write and read
        public void ResetThreadTimer()
        {
            // Called by the worker before each request to mark it as still active.
            lastActive = DateTime.Now;
        }
    }
}
