/*
 * Talks to a PLC through the AS511 object. Connect hands that object either a TCP client or a
 * serial port, and Disconnect closes the channel and drops the object. Read first works out one
 * address span per register area. Under a lock it fetches each span and each cached data block
 * into memory, decodes every item from those bytes as high-byte-first values or single bits, and
 * reports each one through ReadFinishEvent. Write encodes each item's first value high byte first,
 * and for bit addresses merges the bit into freshly read bytes before sending; it reports each
 * item through WriteFinishEvent. Data block numbers, addresses and sizes stay cached in _dbs
 * between calls, so Connect must run before Read or Write, while the block cache outlives
 * Disconnect.
 */
#region references

using DorvaRex.MM;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;

#endregion

namespace DorvaRex
{
    /// <summary>
    /// Holds the state of one connection: the AS511 object, the open channel, the last
    /// configuration and the data block cache. Instance methods share these fields without locking,
    /// except that Read and Write each hold their own process-wide lock while they exchange data
    /// with the PLC.
    /// </summary>
    public class Runtime
    {
        #region variables

        /// <summary>
        /// Status an item must still carry for Read to store its decoded values and raise
        /// ReadFinishEvent for it; SetBadStatus overwrites it.
        /// </summary>
        private const int StatusSuccess = 0;
        /// <summary>
        /// Status that SetBadStatus gives a data block item whose block reports size 0; the same
        /// call also clears the item's Values.
        /// </summary>
        private const int StatusErrorAddress = 10;
        /// <summary>
        /// Timeout in milliseconds, three minutes, used for both directions of the TCP client or
        /// the serial port when the configured Timeout is zero or negative.
        /// </summary>
        private const int DefaultTimeout = 180000;

        /// <summary>
        /// Protocol object used for every RAM and module exchange in this class. Connect binds it
        /// to the open channel, and CloseConnection sets it to null, so Read and Write throw inside
        /// their try blocks until Connect runs again.
        /// </summary>
        private AS511 _as511;
        /// <summary>
        /// Counts Read calls that got past the empty-list check; it only appears in trace log
        /// messages.
        /// </summary>
        private int _readCounter;
        /// <summary>
        /// Cache of up to 50 data blocks filled by GetDBs. Each entry keeps its PLC address, size
        /// and last read bytes across Read and Write calls, and also across Disconnect, because
        /// CloseConnection never touches it.
        /// </summary>
        private DataBlock[] _dbs;
        /// <summary>
        /// Number of leading _dbs entries in use. GetDBPos searches only these, while bIsInserted
        /// and IsInserted scan the whole array.
        /// </summary>
        private int _dbsCount;

        #endregion

        /// <summary>
        /// Creates the AS511 object and the 50-entry block cache. Every entry starts with number 0
        /// and is marked free with 255 only on the first GetDBs call.
        /// </summary>
        public Runtime()
        {
            _as511 = new AS511();
            _dbs = new DataBlock[50];
        }

        #region eventss

        // Event that should be used by a driver during read action.
        // When driver has performed reading, registered handler should be executed.
        public delegate void ReadFinishHandler(DriverItem item);
        /// <summary>
        /// Backing field for ReadFinishEvent. Read and SetBadStatus raise it directly, and the
        /// accessors below replace it atomically.
        /// </summary>
        private ReadFinishHandler readFinishEvent;

        /// <summary>
        /// Adds and removes handlers without a lock. Each accessor builds a new invocation list
        /// from a snapshot and publishes it with Interlocked.CompareExchange. When another thread
        /// changed the field in between, the accessor retries, so concurrent subscriptions are
        /// never lost.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent
        {
            add
            {
                // Snapshot of the current list; Delegate.Combine with a null snapshot yields just
                // the new handler.
                var initHandler = readFinishEvent;
                ReadFinishHandler currentHandler;
                do
                {
                    currentHandler = initHandler;
                    var newHandler = (ReadFinishHandler)Delegate.Combine(currentHandler, value);
                    // CompareExchange returns the value it actually found. If that differs from
                    // the snapshot, another thread won the race, and the loop retries using that
                    // returned value rather than reading the field again.
                    initHandler = Interlocked.CompareExchange(ref readFinishEvent, newHandler, currentHandler);
                } while (initHandler != currentHandler);
            }

            remove
            {
                ReadFinishHandler initHandler;
                ReadFinishHandler currentHandler;
                do
                {
                    // Read afresh on every pass so a retry works on the latest list.
                    // Delegate.Remove returns the list unchanged when the handler is not in it,
                    // and null when it removes the last handler.
                    initHandler = readFinishEvent;
                    currentHandler = (ReadFinishHandler)Delegate.Remove(initHandler, value);
                } while (initHandler != Interlocked.CompareExchange(ref readFinishEvent, currentHandler, initHandler));
            }
        }

        // Event that should be used by a driver during write action.
        // When driver has performed writing, registered handler should be executed.
        public delegate void WriteFinishHandler(DriverItem item);
        /// <summary>
        /// Backing field for WriteFinishEvent. Write raises it once per processed item, and
        /// SetBadStatus raises it for failures when its read flag is false.
        /// </summary>
        private WriteFinishHandler writeFinishEvent;

        /// <summary>
        /// Uses the same compare-and-swap retry as ReadFinishEvent. A handler added while Write is
        /// raising the event takes part from the next raise on, because ?.Invoke reads the field
        /// only once.
        /// </summary>
        public event WriteFinishHandler WriteFinishEvent
        {
            add
            {
                var initHandler = writeFinishEvent;
                WriteFinishHandler currentHandler;
                do
                {
                    currentHandler = initHandler;
                    var newHandler = (WriteFinishHandler)Delegate.Combine(currentHandler, value);
                    initHandler = Interlocked.CompareExchange(ref writeFinishEvent, newHandler, currentHandler);
                } while (initHandler != currentHandler);
            }

            remove
            {
                WriteFinishHandler initHandler;
                WriteFinishHandler currentHandler;
                do
                {
                    initHandler = writeFinishEvent;
                    currentHandler = (WriteFinishHandler)Delegate.Remove(initHandler, value);
                } while (initHandler != Interlocked.CompareExchange(ref writeFinishEvent, currentHandler, initHandler));
            }
        }

        // Event that should be used by a driver during read and write actions to register log action
        public delegate void SendLogHandler(int severity, string message);
        /// <summary>
        /// Backing field for SendLogEvent. Every raise in this class uses ?.Invoke, so log messages
        /// are silently dropped when no handler is subscribed.
        /// </summary>
        private SendLogHandler sendLogEvent;

        /// <summary>
        /// Same lock-free add and remove pattern. Handlers receive severity 1 for failures and 4
        /// for progress and trace messages, the only two values this class sends.
        /// </summary>
        public event SendLogHandler SendLogEvent
        {
            add
            {
                var initHandler = sendLogEvent;
                SendLogHandler currentHandler;
                do
                {
                    currentHandler = initHandler;
                    var newHandler = (SendLogHandler)Delegate.Combine(currentHandler, value);
                    initHandler = Interlocked.CompareExchange(ref sendLogEvent, newHandler, currentHandler);
                } while (initHandler != currentHandler);
            }

            remove
            {
                SendLogHandler initHandler;
                SendLogHandler currentHandler;
                do
                {
                    initHandler = sendLogEvent;
                    currentHandler = (SendLogHandler)Delegate.Remove(initHandler, value);
                } while (initHandler != Interlocked.CompareExchange(ref sendLogEvent, currentHandler, initHandler));
            }
        }

        #endregion

        #region service properties and variables

        /// <summary>
        /// Open client when the TCP/IP transport is used. IsConnected sets it to null once the
        /// socket reports disconnected, which makes the next Connect build a new one.
        /// </summary>
        private System.Net.Sockets.TcpClient _client;
        /// <summary>
        /// Open port when the Serial transport is used; Connect replaces it on every call, and
        /// CloseConnection closes it and sets it to null.
        /// </summary>
        private SerialPort _serialPort;
        /// <summary>
        /// Configuration stored by the last Connect, even one that failed; CloseConnection sets it
        /// to null.
        /// </summary>
        private Configuration _config;

        // Module type of a data block, used when reading the block information
        public static byte DataBlockCode = 1;

        // Address type codes:
        public static byte SystemBlockCode = 2;
        public static byte PeripheralCode = 4;
        public static byte FlagCode = 8;
        public static byte DataCode = 12;
        public static byte OutputCode = 16;

        #endregion

        // Base addresses of the memory areas in the PLC RAM
        public static byte[] InputBytes = new byte[] { 0, 99 };
        /// <summary>
        /// BitConverter.ToUInt16 turns each pair into a base address, taking the first byte as the
        /// low byte on a little-endian host. For example, {128, 99} gives 99 × 256 + 128 = 25472,
        /// and {0, 99} for inputs gives 25344. These arrays are public static, so a change affects
        /// every Runtime instance.
        /// </summary>
        public static byte[] OutputBytes = new byte[] { 128, 99 };
        public static byte[] FlagBytes = new byte[] { 0, 97 };
        /// <summary>
        /// Worked out the same way: timers {0, 95} give 24320, counters {0, 96} give 24576 and
        /// flags {0, 97} give 24832 on a little-endian host.
        /// </summary>
        public static byte[] TimerBytes = new byte[] { 0, 95 };
        public static byte[] CounterBytes = new byte[] { 0, 96 };

        /// <summary>
        /// Connect to the PLC
        /// </summary>
        /// <param name="config"></param>
        /// <returns>0 on success, otherwise 1</returns>
        public int Connect(Configuration config)
        {
            // Stays 0 on success; an unknown Type or any exception sets it to 1.
            var ret = 0;
            try
            {
                // Stored before any transport is opened, so even a failed attempt leaves _config
                // set.
                _config = config;
                // Recreates the protocol object after Disconnect cleared it; an existing one is
                // reused and only gets its channel replaced below.
                _as511 ??= new AS511();
                sendLogEvent?.Invoke(4, "AS511 - Connecting... ");

                // Type selects the transport by exact, case-sensitive string match. Any other
                // value, a null Type included, falls to default and returns 1 without opening
                // anything.
                switch (_config.Type)
                {
                    case "TCP/IP":
                        // A live client is kept, so repeated Connect calls do not open a second
                        // socket. For a dead client, IsConnected has already set _client to null,
                        // which forces a new client below.
                        if (IsConnected() && _client != null)
                        {
                            break;
                        }
                        // This TcpClient constructor resolves the host and connects synchronously.
                        // It throws SocketException on failure, which the catch turns into a
                        // return value of 1.
                        _client = new System.Net.Sockets.TcpClient(_config.Ip, _config.Port);
                        // Both timeouts are in milliseconds. For example, Timeout 0 or -5 gives
                        // 180000, and Timeout 2000 gives 2000.
                        _client.ReceiveTimeout = _config.Timeout <= 0 ? DefaultTimeout : _config.Timeout;
                        _client.SendTimeout = _config.Timeout <= 0 ? DefaultTimeout : _config.Timeout;
                        // From here on the protocol object exchanges data through this client; its
                        // serialPort field is left as it was.
                        _as511.tcpClient = _client;
                        break;
                    case "Serial":
                        // Serial has no reuse check: the old port is closed and disposed, and a
                        // fresh one is opened on every Connect.
                        if (_serialPort != null)
                        {
                            _serialPort.Close();
                            _serialPort.Dispose();
                        }
                        _serialPort = new SerialPort(_config.SerialPort);
                        _serialPort.BaudRate = _config.BaudRate;
                        // Parity is converted from the configured string by Converters; data bits
                        // and stop bits are fixed at 8 and one.
                        _serialPort.Parity = Converters.ConvertStringToParity(_config.Parity);
                        _serialPort.DataBits = 8;
                        _serialPort.StopBits = StopBits.One;
                        _serialPort.ReadTimeout = _config.Timeout <= 0 ? DefaultTimeout : _config.Timeout;
                        _serialPort.WriteTimeout = _config.Timeout <= 0 ? DefaultTimeout : _config.Timeout;
                        // Open throws when the port does not exist or is in use. The catch logs
                        // this and returns 1, leaving _serialPort pointing at the unopened port,
                        // which IsConnected then reports as not open.
                        _serialPort.Open();
                        _as511.serialPort = _serialPort;
                        break;
                    default:
                        ret = 1;
                        break;
                }
            }
            catch (Exception ex)
            {
                // The exception message only reaches the log; the caller just receives 1.
                sendLogEvent?.Invoke(1, "AS511 - Unexpected exception on connect: " + ex.Message);
                ret = 1;
            }
            return ret;
        }

        /// <summary>
        /// Reports whether a channel is open, checking TCP first. While a client object exists, the
        /// serial port state is not consulted at all.
        /// </summary>
        public bool IsConnected()
        {
            if (_client != null)
            {
                try
                {
                    // TcpClient.Connected reflects the socket state as of its last I/O, so a peer
                    // that dropped silently is noticed only after a failed send or receive.
                    if (_client.Connected)
                    {
                        return true;
                    }
                    // Dropping the dead client here makes the next Connect create a new one
                    // instead of keeping the old one.
                    _client = null;
                    return false;
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    // A socket error counts as disconnected, but _client is not set to null here,
                    // unlike the plain not-connected case above.
                    sendLogEvent?.Invoke(1, "AS511 - TCP Socket Error : " + ex.Message);
                    return false;
                }
                catch (ObjectDisposedException ex)
                {
                    // A disposed client is reported as disconnected and also stays assigned to
                    // _client.
                    sendLogEvent?.Invoke(1, "AS511 - TCP Socket Error : " + ex.Message);
                    return false;
                }
            }
            else if (_serialPort != null)
            {
                // For serial, the state is simply whether the port is open; a port that Connect
                // failed to open reads as disconnected.
                return _serialPort.IsOpen;
            }
            else
            {
                // Neither channel exists, for example before the first Connect or after
                // Disconnect.
                sendLogEvent?.Invoke(4, "AS511 - Not Connected ");
                return false;
            }
        }

        /// <summary>
        /// Closes everything through CloseConnection. Returns 0, or -13 when closing throws, in
        /// which case the exception text goes only to the log.
        /// </summary>
        public int Disconnect()
        {
            // return value
            var returnValue = 0;

            // disconnecting from the PLC by closing the connection (null when isn't existing)
            try
            {
                CloseConnection();
            }
            catch (Exception ex)
            {
                returnValue = -13;
                sendLogEvent?.Invoke(1, "AS511 - Unexpected exception on disconnect: " + ex.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// Releases both channels, forgets the configuration and drops the protocol object, but
        /// leaves _dbs and _dbsCount intact. Cached block addresses and sizes are therefore reused
        /// after the next Connect. If closing the serial port throws, the TCP client and the
        /// remaining fields are left untouched.
        /// </summary>
        private void CloseConnection()
        {
            // Close and Kill the TCP Connection
            if (_serialPort != null)
            {
                _serialPort.Close();
                _serialPort.Dispose();
                _serialPort = null;
            }

            if (_client != null)
            {
                // Close and Dispose are followed by null so that IsConnected reports not connected
                // and Connect opens a new client.
                _client.Close();
                _client.Dispose();
                _client = null;
            }
            if (_config != null)
            {
                _config = null;
            }

            if (_as511 != null)
            {
                // _as511 is cleared here; the next Connect creates a new one.
                _as511 = null;
            }
        }

        /// <summary>
        /// Looks the code up in Errors.TableOfErrors and returns null for any code not in the
        /// table, so callers must handle a missing text.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
            {
                return Errors.TableOfErrors[error];
            }
            return null;
        }

        /// <summary>
        /// Returns 0 on success or for an empty list, and 1 as soon as any AS511 call returns a
        /// nonzero code. Items not yet decoded at that point get neither new values nor an event.
        /// Any exception during the batch makes it return 2.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            // An empty list returns 0 with only a trace log and no AS511 traffic.
            if (items.Count == 0)
            {
                sendLogEvent?.Invoke(4, "AS511 - Read Overlap");
                return 0;
            }

            try
            {
                sendLogEvent?.Invoke(4, "AS511 - Read Start");
                int ret_cod = 0;
                // One zero-filled 2550-byte buffer per non-block area, rebuilt on every call.
                // Offsets beyond what the PLC returned read as 0, and offsets of 2550 or more
                // throw IndexOutOfRangeException, which ends the call with 2.
                byte[] out_mem = new byte[2550];
                byte[] in_mem = new byte[2550];
                byte[] f_mem = new byte[2550];
                byte[] t_mem = new byte[2550];
                byte[] c_mem = new byte[2550];
                // Each begin and end pair holds the lowest and highest item address of one area,
                // and each flag below records whether that area has any item. All of them are
                // filled before the lock is taken.
                ushort q_begin = 0;
                ushort q_end = 0;
                ushort i_begin = 0;
                ushort i_end = 0;
                ushort f_begin = 0;
                ushort f_end = 0;
                ushort t_begin = 0;
                ushort t_end = 0;
                ushort c_begin = 0;
                ushort c_end = 0;
                bool q_block = false;
                bool f_block = false;
                bool i_block = false;
                bool t_block = false;
                bool c_block = false;
                bool db_block = false;

                List<DriverItem> items_type;

                // Data block items come first: GetDBs registers their block numbers in the shared
                // cache before any block is read.
                items_type = Util.GetRegistersList(items, "DB(Data Block)");
                if (items_type.Count > 0)
                {
                    GetDBs(items_type);
                    db_block = true;
                    // For each cached block, records the lowest and highest item address requested
                    // in it. DBIniAddr is later replaced by the block's PLC start inside the lock,
                    // so the whole block is read rather than this span.
                    for (int dbLoop = 0; dbLoop < _dbsCount; dbLoop++)
                    {
                        var auxList = Util.GetDBNumberList(items_type, _dbs[dbLoop].number);
                        var pos = 0;
                        var max = Util.GetMaxAddress(auxList, ref pos);
                        var pos1 = 0;
                        var min = Util.GetMinAddress(auxList, ref pos1);
                        _dbs[dbLoop].DBIniAddr = Convert.ToUInt16(min);
                        _dbs[dbLoop].DBEndAddr = Convert.ToUInt16(max);
                    }

                }
                // Each area gets one span from its lowest to its highest item address, as returned
                // by Util. For example, flag items at 20 and 24 give f_begin 20 and f_end 24.
                items_type = Util.GetRegistersList(items, "F(Flag)");
                if (items_type.Count > 0)
                {
                    f_block = true;

                    var pos = 0;
                    var max = Util.GetMaxAddress(items_type, ref pos);
                    var pos1 = 0;
                    var min = Util.GetMinAddress(items_type, ref pos1);
                    f_begin = Convert.ToUInt16(min);
                    f_end = Convert.ToUInt16(max);
                }
                // Inputs, outputs, timers and counters use the same span logic as flags, each with
                // its own begin, end and presence flag.
                items_type = Util.GetRegistersList(items, "I(Input)");
                
                if (items_type.Count > 0)
                {
                    i_block = true;
                    
                    var pos = 0;
                    var max = Util.GetMaxAddress(items_type, ref pos);
                    var pos1 = 0;
                    var min = Util.GetMinAddress(items_type, ref pos1);
                    i_begin = Convert.ToUInt16(min);
                    i_end = Convert.ToUInt16(max);
                }
                items_type = Util.GetRegistersList(items, "Q(Output)");
                if (items_type.Count > 0)
                {
                    q_block = true;
                    var pos = 0;
                    var max = Util.GetMaxAddress(items_type, ref pos);
                    var pos1 = 0;
                    var min = Util.GetMinAddress(items_type, ref pos1);
                    q_begin = Convert.ToUInt16(min);
                    q_end = Convert.ToUInt16(max);
                }


                items_type = Util.GetRegistersList(items, "T(Timer)");
                if (items_type.Count > 0)
                {
                    t_block = true;
                    var pos = 0;
                    var max = Util.GetMaxAddress(items_type, ref pos);
                    var pos1 = 0;
                    var min = Util.GetMinAddress(items_type, ref pos1);
                    t_begin = Convert.ToUInt16(min);
                    t_end = Convert.ToUInt16(max);
                }


                items_type = Util.GetRegistersList(items, "C(Counter)");
                if (items_type.Count > 0)
                {
                    c_block = true;
                    var pos = 0;
                    var max = Util.GetMaxAddress(items_type, ref pos);
                    var pos1 = 0;
                    var min = Util.GetMinAddress(items_type, ref pos1);
                    c_begin = Convert.ToUInt16(min);
                    c_end = Convert.ToUInt16(max);
                }
                // Incremented outside the lock and used only to tag this call's trace log lines.
                _readCounter = _readCounter + 1;

                sendLogEvent?.Invoke(4, "AS511 - Read After Get Max and Min - Reg:" + items[0].Register + items[0].Number + ":" + items[0].Address + " Read Number: " + _readCounter.ToString());

                int j;
                ushort lon;

                // Locking a string literal locks its single interned instance. Read calls
                // therefore exclude each other across all Runtime instances in the process, while
                // Write locks a different literal and is not excluded.
                lock ("AS511R")
                {
                    if (q_block)
                    {
                        j = 0;
                        // Requests from the lowest address to two bytes past the highest. For
                        // example, q_begin 3 and q_end 7 give 7 - 3 + 3 = 7 bytes;
                        // Convert.ToUInt16 throws if the result exceeds 65535.
                        lon = Convert.ToUInt16(q_end - q_begin + 3);
                        // Area base plus the lowest offset: with OutputBytes giving 25472 on a
                        // little-endian host, q_begin 3 reads from 25475.
                        var dir = Convert.ToUInt16(q_begin + BitConverter.ToUInt16(OutputBytes, 0));
                        // false requests a read; the code then takes data_size bytes from
                        // _as511.data as the result.
                        ret_cod = _as511.as511_read_write_ram(dir, lon, false);
                        // A nonzero code stops the whole call with 1, and leaving the lock block
                        // releases the lock. Items of every area then get neither values nor
                        // events.
                        if (ret_cod != 0)
                        {
                            sendLogEvent?.Invoke(1, "AS511 - Read Char Not Match Q");
                            return 1;
                        }
                        j = 0;
                        // Buffer index 0 corresponds to q_begin, which is why decoding later
                        // subtracts the area's begin from each item address.
                        for (; j < _as511.data_size; j++) out_mem[j] = _as511.data[j];

                    }

                    if (i_block)
                    {
                        j = 0;
                        lon = Convert.ToUInt16(i_end - i_begin + 3);
                        // Inputs follow the same read-and-copy steps with InputBytes, so i_begin 0
                        // reads from 25344 on a little-endian host.
                        var dir = Convert.ToUInt16(i_begin + BitConverter.ToUInt16(InputBytes, 0));
                        ret_cod = _as511.as511_read_write_ram(dir, lon, false);
                        if (ret_cod != 0)
                        {
                            sendLogEvent?.Invoke(1, "AS511 - Read Char Not Match I");
                            return 1;
                        }
                        j = 0;
                        for (; j < _as511.data_size; j++) in_mem[j] = _as511.data[j];
                    }
                    if (f_block)
                    {
                        j = 0;
                        lon = Convert.ToUInt16(f_end - f_begin + 3);
                        // For example, flag offset 20 reads from 24832 + 20 = 24852 on a
                        // little-endian host.
                        var dir = Convert.ToUInt16(f_begin + BitConverter.ToUInt16(FlagBytes, 0));
                        ret_cod = _as511.as511_read_write_ram(dir, lon, false);
                        if (ret_cod != 0)
                        {
                            sendLogEvent?.Invoke(1, "AS511 - Read Char Not Match F");
                            return 1;
                        }
                        j = 0;
                        for (; j < _as511.data_size; j++) f_mem[j] = _as511.data[j];
                    }

                    if (t_block)
                    {
                        j = 0;
                        lon = Convert.ToUInt16(t_end - t_begin + 3);
                        var dir = Convert.ToUInt16(t_begin + BitConverter.ToUInt16(TimerBytes, 0));
                        ret_cod = _as511.as511_read_write_ram(dir, lon, false);
                        if (ret_cod != 0)
                        {
                            sendLogEvent?.Invoke(1, "AS511 - Read Char Not Match T");
                            return 1;
                        }
                        j = 0;
                        for (; j < _as511.data_size; j++) t_mem[j] = _as511.data[j];
                    }

                    if (c_block)
                    {
                        j = 0;
                        lon = Convert.ToUInt16(c_end - c_begin + 3);
                        var dir = Convert.ToUInt16(c_begin + BitConverter.ToUInt16(CounterBytes, 0));
                        ret_cod = _as511.as511_read_write_ram(dir, lon, false);
                        if (ret_cod != 0)
                        {
                            sendLogEvent?.Invoke(1, "AS511 - Read Char Not Match C");
                            return 1;
                        }
                        j = 0;
                        for (; j < _as511.data_size; j++) c_mem[j] = _as511.data[j];
                    }


                    // Each block is read whole, with one request per cached block. This includes
                    // blocks cached by earlier calls that have no items in this call.
                    if (db_block)
                    {
                        for (var auxPos = 0; auxPos < _dbsCount; auxPos++)
                        {
                            // A null address means the block's location is not yet known. It is
                            // fetched once and kept in the cache, so later Read and Write calls
                            // skip this request.
                            if (_dbs[auxPos].address == null)
                            {
                                sendLogEvent?.Invoke(4, "AS511 - Read Init as511_read_module_info DB:" + _dbs[auxPos].number);
                                ret_cod = _as511.as511_read_module_info(DataBlockCode, _dbs[auxPos].number);
                                if (ret_cod != 0)
                                {
                                    sendLogEvent?.Invoke(1, "AS511 - Reading - Read Module Char Not Match");
                                    return 1;
                                }
                                // The reply holds the address high byte first at data[0..1] and
                                // the size at data[10..11]. Swapping each pair lets
                                // BitConverter.ToUInt16 read them on a little-endian host: data[0]
                                // 0x12 and data[1] 0x34 give 0x1234.
                                _dbs[auxPos].address = new byte[2] { _as511.data[1], _as511.data[0] };
                                var Lon = new byte[2] { _as511.data[11], _as511.data[10] };
                                _dbs[auxPos].size = BitConverter.ToUInt16(Lon, 0);
                                // A block with size 0 gets no Memory array; its transfer is
                                // skipped below, and its items are marked bad while decoding.
                                if (_dbs[auxPos].size > 0) _dbs[auxPos].Memory = new byte[_dbs[auxPos].size];
                                sendLogEvent?.Invoke(4, "AS511 - Read End as511_read_module_info ");

                                sendLogEvent?.Invoke(4, "AS511 - DB number:" + _dbs[auxPos].number + " - Address: " + _dbs[auxPos].address[0].ToString("X2") +
                                        _dbs[auxPos].address[1].ToString("X2") + " - Size: " + _dbs[auxPos].size);
                            }
                            // DBIniAddr is overwritten with the block's PLC start, replacing the
                            // lowest item address set earlier, and DBSize takes the full block
                            // size.
                            _dbs[auxPos].DBIniAddr = BitConverter.ToUInt16(_dbs[auxPos].address, 0);
                            _dbs[auxPos].DBSize = Convert.ToUInt16(_dbs[auxPos].size);
                            j = 0;
                            if (_dbs[auxPos].size > 0)
                            {
                                // One request covers the entire block. The received bytes are
                                // copied into the block's Memory from index 0, so block item
                                // addresses need no begin subtracted.
                                ret_cod = _as511.as511_read_write_ram(_dbs[auxPos].DBIniAddr, _dbs[auxPos].DBSize, false);
                                if (ret_cod != 0)
                                {
                                    sendLogEvent?.Invoke(1, "AS511 - Read Char Not Match DB:" + _dbs[auxPos].number);
                                    return 1;
                                }
                                j = 0;
                                for (; j < _as511.data_size; j++) _dbs[auxPos].Memory[j] = _as511.data[j];
                            }
                            else
                            {
                                // A zero-size block is only logged here; its items are flagged
                                // during decoding.
                                sendLogEvent?.Invoke(4, "AS511 - Error Read DB:" + _dbs[auxPos].number + " not found");
                            }
                        }
                    }

                    // Decoding stays inside the read lock because block bytes live in the shared
                    // _dbs cache, which another Read would refill.
                    foreach (var item in items)
                    {
                        // A fresh list per item, assigned to item.Values only if the item's Status
                        // is still StatusSuccess afterwards.
                        var value = new List<Object>();

                        ushort addr_temp = 0;
                        // A bit position of -1 selects whole-value decoding; any other value
                        // extracts one bit from the decoded value.
                        int bitNumb = Util.GetBitPos(item.Address);
                        switch (item.Register)
                        {
                            // Block offsets use the item's own address, because block Memory
                            // starts at the block's first byte. Area offsets subtract the area
                            // begin, so flag address 24 with f_begin 20 gives 4. A register
                            // matching no case leaves the offset 0 and adds no values, so the item
                            // ends with an empty list.
                            case "DB(Data Block)":
                                addr_temp = Convert.ToUInt16(Util.GetAddress(item.Address).ToString());
                                break;
                            case "F(Flag)":
                                addr_temp = Convert.ToUInt16((Util.GetAddress(item.Address) - f_begin).ToString());
                                break;
                            case "I(Input)":
                                addr_temp = Convert.ToUInt16((Util.GetAddress(item.Address) - i_begin).ToString());
                                break;
                            case "Q(Output)":
                                addr_temp = Convert.ToUInt16((Util.GetAddress(item.Address) - q_begin).ToString());
                                break;
                            case "T(Timer)":
                                addr_temp = Convert.ToUInt16((Util.GetAddress(item.Address) - t_begin).ToString());
                                break;
                            case "C(Counter)":
                                addr_temp = Convert.ToUInt16((Util.GetAddress(item.Address) - c_begin).ToString());
                                break;
                        }

                        if (bitNumb == -1)
                        {
                            switch (item.Type)
                            {
                                case "Byte":
                                    // Reads Length elements, element pos starting at byte
                                    // addr_temp + pos of the chosen buffer.
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                // GetDBPos also returns 0 when the number is not
                                                // among the first _dbsCount entries, in which case
                                                // the item reads from the first cache entry.
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    // This break leaves only the inner switch, so the
                                                    // loop continues. SetBadStatus runs, and raises
                                                    // ReadFinishEvent, once per element. The nonzero
                                                    // status then keeps Values null and suppresses the
                                                    // success event.
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                value.Add(_dbs[dbPos].Memory[addr_temp + pos]);
                                                break;
                                            case "F(Flag)":
                                                value.Add(f_mem[addr_temp + pos]);
                                                break;
                                            case "I(Input)":
                                                value.Add(in_mem[addr_temp + pos]);
                                                break;
                                            case "Q(Output)":
                                                value.Add(out_mem[addr_temp + pos]);
                                                break;
                                            case "T(Timer)":
                                                value.Add(t_mem[addr_temp + pos]);
                                                break;
                                            case "C(Counter)":
                                                value.Add(c_mem[addr_temp + pos]);
                                                break;
                                        }
                                    }
                                    // Values are stored only while Status equals StatusSuccess.
                                    // Read never resets Status, so an item that arrives with a
                                    // nonzero status keeps its previous Values.
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                // Words are stored high byte first, so the two bytes are swapped
                                // before BitConverter.ToInt16 on a little-endian host. For
                                // example, bytes 0x01 then 0x02 give 0x0102 = 258, and 0xFF then
                                // 0xFE give -2.
                                case "Signed Word":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                short dbValue = BitConverter.ToInt16(new byte[2] { _dbs[dbPos].Memory[addr_temp + pos + 1], _dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(dbValue);
                                                break;
                                            case "F(Flag)":
                                                short wValue = BitConverter.ToInt16(new byte[2] { f_mem[addr_temp + pos + 1], f_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToInt16(new byte[2] { in_mem[addr_temp + pos + 1], in_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToInt16(new byte[2] { out_mem[addr_temp + pos + 1], out_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToInt16(new byte[2] { t_mem[addr_temp + pos + 1], t_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToInt16(new byte[2] { c_mem[addr_temp + pos + 1], c_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                // Same byte order as the signed case, but read as ushort, so 0xFF
                                // then 0xFE give 65534.
                                case "Unsigned Word":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                ushort dbValue = BitConverter.ToUInt16(new byte[2] { _dbs[dbPos].Memory[addr_temp + pos + 1], _dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(dbValue);
                                                break;
                                            case "F(Flag)":
                                                ushort wValue = BitConverter.ToUInt16(new byte[2] { f_mem[addr_temp + pos + 1], f_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { in_mem[addr_temp + pos + 1], in_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { out_mem[addr_temp + pos + 1], out_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { t_mem[addr_temp + pos + 1], t_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { c_mem[addr_temp + pos + 1], c_mem[addr_temp + pos] }, 0);
                                                value.Add(wValue);
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                // Double words reverse all four bytes, so 0x00 0x01 0x00 0x00
                                // gives 65536, and 0xFF 0xFF 0xFF 0xFF gives -1.
                                case "Signed DWord":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                var dbValue = BitConverter.ToInt32(new byte[4] { _dbs[dbPos].Memory[addr_temp + pos + 3], _dbs[dbPos].Memory[addr_temp + pos + 2],
                                                        _dbs[dbPos].Memory[addr_temp + pos + 1],_dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(dbValue);
                                                break;
                                            case "F(Flag)":
                                                var wValue = BitConverter.ToInt32(new byte[4] { f_mem[addr_temp + pos + 3], f_mem[addr_temp + pos + 2], f_mem[addr_temp + pos + 1],
                                                    f_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToInt32(new byte[4] { in_mem[addr_temp + pos + 3], in_mem[addr_temp + pos + 2], in_mem[addr_temp + pos + 1],
                                                    in_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToInt32(new byte[4] { out_mem[addr_temp + pos + 3], out_mem[addr_temp + pos + 2], out_mem[addr_temp + pos + 1],
                                                    out_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToInt32(new byte[4] { t_mem[addr_temp + pos + 3], t_mem[addr_temp + pos + 2], t_mem[addr_temp + pos + 1],
                                                    t_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToInt32(new byte[4] { c_mem[addr_temp + pos + 3], c_mem[addr_temp + pos + 2], c_mem[addr_temp + pos + 1],
                                                    c_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                // Same four-byte reversal, read as uint, so 0xFF 0xFF 0xFF 0xFE
                                // gives 4294967294.
                                case "Unsigned DWord":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                var dbValue = BitConverter.ToUInt32(new byte[4] { _dbs[dbPos].Memory[addr_temp + pos + 3], _dbs[dbPos].Memory[addr_temp + pos + 2],
                                                        _dbs[dbPos].Memory[addr_temp + pos + 1],_dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(dbValue);
                                                break;
                                            case "F(Flag)":
                                                uint wValue = BitConverter.ToUInt32(new byte[4] { f_mem[addr_temp + pos + 3], f_mem[addr_temp + pos + 2], f_mem[addr_temp + pos + 1],
                                                    f_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { in_mem[addr_temp + pos + 3], in_mem[addr_temp + pos + 2], in_mem[addr_temp + pos + 1],
                                                    in_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { out_mem[addr_temp + pos + 3], out_mem[addr_temp + pos + 2], out_mem[addr_temp + pos + 1],
                                                    out_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { t_mem[addr_temp + pos + 3], t_mem[addr_temp + pos + 2], t_mem[addr_temp + pos + 1],
                                                    t_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { c_mem[addr_temp + pos + 3], c_mem[addr_temp + pos + 2], c_mem[addr_temp + pos + 1],
                                                    c_mem[addr_temp + pos]}, 0);
                                                value.Add(wValue);
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                // The reversed four bytes are read as an IEEE 754 single, so 0x3F
                                // 0x80 0x00 0x00 gives 1.0.
                                case "Float(32 bits)":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                var dbValue = BitConverter.ToSingle(new byte[4] { _dbs[dbPos].Memory[addr_temp + pos + 3], _dbs[dbPos].Memory[addr_temp + pos + 2],
                                                        _dbs[dbPos].Memory[addr_temp + pos + 1],_dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(dbValue);
                                                break;
                                            case "F(Flag)":
                                                var fValue = BitConverter.ToSingle(new byte[4] { f_mem[addr_temp + pos + 3], f_mem[addr_temp + pos + 2], f_mem[addr_temp + pos + 1],
                                                    f_mem[addr_temp + pos]}, 0);
                                                value.Add(fValue);
                                                break;
                                            case "I(Input)":
                                                fValue = BitConverter.ToSingle(new byte[4] { in_mem[addr_temp + pos + 3], in_mem[addr_temp + pos + 2], in_mem[addr_temp + pos + 1],
                                                    in_mem[addr_temp + pos]}, 0);
                                                value.Add(fValue);
                                                break;
                                            case "Q(Output)":
                                                fValue = BitConverter.ToSingle(new byte[4] { out_mem[addr_temp + pos + 3], out_mem[addr_temp + pos + 2], out_mem[addr_temp + pos + 1],
                                                    out_mem[addr_temp + pos]}, 0);
                                                value.Add(fValue);
                                                break;
                                            case "T(Timer)":
                                                fValue = BitConverter.ToSingle(new byte[4] { t_mem[addr_temp + pos + 3], t_mem[addr_temp + pos + 2], t_mem[addr_temp + pos + 1],
                                                    t_mem[addr_temp + pos]}, 0);
                                                value.Add(fValue);
                                                break;
                                            case "C(Counter)":
                                                fValue = BitConverter.ToSingle(new byte[4] { c_mem[addr_temp + pos + 3], c_mem[addr_temp + pos + 2], c_mem[addr_temp + pos + 1],
                                                    c_mem[addr_temp + pos]}, 0);
                                                value.Add(fValue);
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // With a bit position, each element is decoded as in the whole-value
                            // branch, and only Util.IsBitSet's result for that bit is added, one
                            // entry per element.
                            switch (item.Type)
                            {
                                case "Byte":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                value.Add(Util.IsBitSet(_dbs[dbPos].Memory[addr_temp + pos], bitNumb));
                                                break;
                                            case "F(Flag)":
                                                value.Add(Util.IsBitSet(f_mem[addr_temp + pos], bitNumb));
                                                break;
                                            case "I(Input)":
                                                value.Add(Util.IsBitSet(in_mem[addr_temp + pos], bitNumb));
                                                break;
                                            case "Q(Output)":
                                                value.Add(Util.IsBitSet(out_mem[addr_temp + pos], bitNumb));
                                                break;
                                            case "T(Timer)":
                                                value.Add(Util.IsBitSet(t_mem[addr_temp + pos], bitNumb));
                                                break;
                                            case "C(Counter)":
                                                value.Add(Util.IsBitSet(c_mem[addr_temp + pos], bitNumb));
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                case "Signed Word":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                short dbValue = BitConverter.ToInt16(new byte[2] { _dbs[dbPos].Memory[addr_temp + pos + 1], _dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(dbValue, bitNumb));
                                                break;
                                            case "F(Flag)":
                                                short wValue = BitConverter.ToInt16(new byte[2] { f_mem[addr_temp + pos + 1], f_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToInt16(new byte[2] { in_mem[addr_temp + pos + 1], in_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToInt16(new byte[2] { out_mem[addr_temp + pos + 1], out_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToInt16(new byte[2] { t_mem[addr_temp + pos + 1], t_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToInt16(new byte[2] { c_mem[addr_temp + pos + 1], c_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                case "Unsigned Word":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                ushort dbValue = BitConverter.ToUInt16(new byte[2] { _dbs[dbPos].Memory[addr_temp + pos + 1], _dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(dbValue, bitNumb));
                                                break;
                                            case "F(Flag)":
                                                ushort wValue = BitConverter.ToUInt16(new byte[2] { f_mem[addr_temp + pos + 1], f_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { in_mem[addr_temp + pos + 1], in_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { out_mem[addr_temp + pos + 1], out_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { t_mem[addr_temp + pos + 1], t_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToUInt16(new byte[2] { c_mem[addr_temp + pos + 1], c_mem[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                // Float items share the Signed DWord path here, so their bit comes
                                // from the four raw bytes read as an int, not from the float
                                // value.
                                case "Signed DWord":
                                case "Float(32 bits)":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                int dbValue = BitConverter.ToInt32(new byte[4] { _dbs[dbPos].Memory[addr_temp + pos + 3], _dbs[dbPos].Memory[addr_temp + pos + 2],
                                                        _dbs[dbPos].Memory[addr_temp + pos + 1],_dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(dbValue, bitNumb));
                                                break;
                                            case "F(Flag)":
                                                int wValue = BitConverter.ToInt32(new byte[4] { f_mem[addr_temp + pos + 3], f_mem[addr_temp + pos + 2], f_mem[addr_temp + pos + 1],
                                                    f_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToInt32(new byte[4] { in_mem[addr_temp + pos + 3], in_mem[addr_temp + pos + 2], in_mem[addr_temp + pos + 1],
                                                    in_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToInt32(new byte[4] { out_mem[addr_temp + pos + 3], out_mem[addr_temp + pos + 2], out_mem[addr_temp + pos + 1],
                                                    out_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToInt32(new byte[4] { t_mem[addr_temp + pos + 3], t_mem[addr_temp + pos + 2], t_mem[addr_temp + pos + 1],
                                                    t_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToInt32(new byte[4] { c_mem[addr_temp + pos + 3], c_mem[addr_temp + pos + 2], c_mem[addr_temp + pos + 1],
                                                    c_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                                case "Unsigned DWord":
                                    for (var pos = 0; pos < item.Length; pos++)
                                    {
                                        switch (item.Register)
                                        {
                                            case "DB(Data Block)":
                                                int dbPos = GetDBPos(item.Number);
                                                if (_dbs[dbPos].DBSize == 0)
                                                {
                                                    SetBadStatus(item, StatusErrorAddress, true);
                                                    break;
                                                }
                                                uint dbValue = BitConverter.ToUInt32(new byte[4] { _dbs[dbPos].Memory[addr_temp + pos + 3], _dbs[dbPos].Memory[addr_temp + pos + 2],
                                                        _dbs[dbPos].Memory[addr_temp + pos + 1],_dbs[dbPos].Memory[addr_temp + pos] }, 0);
                                                value.Add(Util.IsBitSet(dbValue, bitNumb));
                                                break;
                                            case "F(Flag)":
                                                uint wValue = BitConverter.ToUInt32(new byte[4] { f_mem[addr_temp + pos + 3], f_mem[addr_temp + pos + 2], f_mem[addr_temp + pos + 1],
                                                    f_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "I(Input)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { in_mem[addr_temp + pos + 3], in_mem[addr_temp + pos + 2], in_mem[addr_temp + pos + 1],
                                                     in_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "Q(Output)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { out_mem[addr_temp + pos + 3], out_mem[addr_temp + pos + 2], out_mem[addr_temp + pos + 1],
                                                    out_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "T(Timer)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { t_mem[addr_temp + pos + 3], t_mem[addr_temp + pos + 2], t_mem[addr_temp + pos + 1],
                                                    t_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                            case "C(Counter)":
                                                wValue = BitConverter.ToUInt32(new byte[4] { c_mem[addr_temp + pos + 3], c_mem[addr_temp + pos + 2], c_mem[addr_temp + pos + 1],
                                                    c_mem[addr_temp + pos]}, 0);
                                                value.Add(Util.IsBitSet(wValue, bitNumb));
                                                break;
                                        }
                                    }
                                    if (item.Status == StatusSuccess)
                                    {
                                        item.Values = value;
                                    }
                                    break;
                            }
                        }
                        // One ReadFinishEvent for each item that kept a success status. Items
                        // whose Type matched no case are included even though they got no new
                        // Values; bad items were already reported by SetBadStatus.
                        if (item.Status == StatusSuccess)
                        {
                            readFinishEvent?.Invoke(item);
                        }
                    }
                }
                // ret_cod is 0 here, because every nonzero code has already returned early.
                sendLogEvent?.Invoke(4, "AS511 - Read Finish: " + items[0].Register + items[0].Number + ":" + items[0].Address + " Read Number: " + _readCounter.ToString());
                return ret_cod;
            }
            catch (Exception ex)
            {
                // Any exception ends the batch with 2. Examples are a null _as511 after
                // Disconnect, an index past a buffer, or an overflowing conversion. Items not yet
                // decoded get no event.
                sendLogEvent?.Invoke(1, "Driver Siemens-AS511 - " + "Unexpected exception on read: " + ex.Message);
                return 2;
            }
        }

        /// <summary>
        /// Returns 0 on success or for an empty list, and 1 when an AS511 call fails, in which case
        /// later items are skipped. An exception makes it return 3. Only each item's first value is
        /// written.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            if (items.Count == 0)
            {
                sendLogEvent?.Invoke(4, "AS511 - Write Overlap");
                return 0;
            }

            int ret_cod = 0;
            try
            {
                sendLogEvent?.Invoke(4, "AS511 - Write Init: " + items[0].Register + items[0].Number + ":" + items[0].Address);
                // A different literal from Read's lock, so a Write and a Read can use the shared
                // AS511 object at the same time.
                lock ("AS511W")
                {
                    foreach (var item in items)
                    {
                        // The offset is added to the base address as a byte further below, so it
                        // must stay under 256.
                        int addr_bit = Util.GetAddress(item.Address);
                        ushort address = Convert.ToUInt16(addr_bit.ToString());
                        int addr_pos = Util.GetBitPos(item.Address);
                        int world_addr = 0;
                        Boolean bitSpec = false;
                        Byte bytesLen = 0;
                        // Target address; stays 0 for inputs and for registers matching no case.
                        ushort paux = 0;
                        // Registers the block number in the cache so that IsInserted finds it
                        // below; a new number above 255 makes GetDBs throw.
                        if (item.Register == "DB(Data Block)")
                        {
                            List<DriverItem> auxItem = new List<DriverItem>
                            {
                                item
                            };
                            GetDBs(auxItem);
                            Byte b_ID = Convert.ToByte(item.Number);
                        }

                        // Values go into w_mem high byte first. BitConverter.GetBytes is
                        // little-endian on such hosts, so indices are reversed: Signed Word 258
                        // gives w_mem 0x01 0x02. An unknown Type leaves bytesLen 0 and the offset
                        // 0.
                        switch (item.Type)
                        {
                            case "Byte":
                                // Convert.ToByte accepts a bool, so a bit item of type Byte with
                                // value true passes here as 1, before the bit path replaces the
                                // byte.
                                _as511.w_mem[0] = Convert.ToByte(item.Values[0]);
                                bytesLen = 1;
                                world_addr = address;
                                break;
                            case "Signed Word":
                                var temp = BitConverter.GetBytes(Convert.ToInt16(item.Values[0]));
                                _as511.w_mem[1] = temp[0];
                                _as511.w_mem[0] = temp[1];
                                world_addr = address;
                                bytesLen = 2;
                                break;
                            case "Unsigned Word":
                                var temp2 = BitConverter.GetBytes(Convert.ToUInt16(item.Values[0]));
                                _as511.w_mem[1] = temp2[0];
                                _as511.w_mem[0] = temp2[1];
                                world_addr = address;
                                bytesLen = 2;
                                break;
                            // For example, Signed DWord 65536 gives w_mem 0x00 0x01 0x00 0x00.
                            case "Signed DWord":
                                var temp3 = BitConverter.GetBytes(Convert.ToInt32(item.Values[0]));
                                _as511.w_mem[3] = temp3[0];
                                _as511.w_mem[2] = temp3[1];
                                _as511.w_mem[1] = temp3[2];
                                _as511.w_mem[0] = temp3[3];
                                world_addr = address;
                                bytesLen = 4;
                                break;
                            case "Unsigned DWord":
                                var temp4 = BitConverter.GetBytes(Convert.ToUInt32(item.Values[0]));
                                _as511.w_mem[3] = temp4[0];
                                _as511.w_mem[2] = temp4[1];
                                _as511.w_mem[1] = temp4[2];
                                _as511.w_mem[0] = temp4[3];
                                world_addr = address;
                                bytesLen = 4;
                                break;
                            // For example, Float 1.0 gives w_mem 0x3F 0x80 0x00 0x00.
                            case "Float(32 bits)":
                                var temp5 = BitConverter.GetBytes(Convert.ToSingle(item.Values[0]));
                                _as511.w_mem[3] = temp5[0];
                                _as511.w_mem[2] = temp5[1];
                                _as511.w_mem[1] = temp5[2];
                                _as511.w_mem[0] = temp5[3];
                                world_addr = address;
                                bytesLen = 4;
                                break;

                        }

                        // Stays 0 for non-block registers; only the block case sets it.
                        int dbPos = 0;
                        switch (item.Register)
                        {
                            case "DB(Data Block)":
                                // IsInserted scans all 50 entries and returns 0 when nothing
                                // matches; GetDBs above has just added the number, so it is found.
                                dbPos = IsInserted(item.Number);
                                // Same one-time module lookup and caching as in Read, so a block
                                // first used by a write is ready for later reads.
                                if (_dbs[dbPos].address == null)
                                {
                                    sendLogEvent?.Invoke(4, "AS511 - Write Init as511_read_module_info DB:" + _dbs[dbPos].number);
                                    ret_cod = _as511.as511_read_module_info(DataBlockCode, _dbs[dbPos].number);
                                    if (ret_cod != 0)
                                    {
                                        sendLogEvent?.Invoke(1, "AS511 - Writing - Read Module Char Not Match");
                                        return 1;
                                    }
                                    _dbs[dbPos].address = new byte[2] { _as511.data[1], _as511.data[0] };
                                    var Lon = new byte[2] { _as511.data[11], _as511.data[10] };
                                    _dbs[dbPos].size = BitConverter.ToUInt16(Lon, 0);
                                    if (_dbs[dbPos].size > 0) _dbs[dbPos].Memory = new byte[_dbs[dbPos].size];
                                    sendLogEvent?.Invoke(4, "AS511 - Write End as511_read_module_info ");

                                    sendLogEvent?.Invoke(4, "AS511 - DB number:" + _dbs[dbPos].number + " - Address: " + _dbs[dbPos].address[0].ToString("X2") +
                                        _dbs[dbPos].address[1].ToString("X2") + " - Size: " + _dbs[dbPos].size);
                                }
                                // The target is the block's PLC start plus the item offset, so
                                // start 0x1234 with offset 6 gives 0x123A.
                                _dbs[dbPos].DBIniAddr = BitConverter.ToUInt16(_dbs[dbPos].address, 0);
                                _dbs[dbPos].DBSize = _dbs[dbPos].size;
                                paux = BitConverter.ToUInt16(_dbs[dbPos].address, 0);
                                paux += Convert.ToByte(world_addr);
                                break;
                            // Inputs are refused: bitSpec suppresses the transfer below, but the
                            // item still gets a WriteFinishEvent.
                            case "I(Input)":
                                bitSpec = true;
                                sendLogEvent?.Invoke(1, "AS511 - Input not supported to write - Address: " + item.Address);
                                break;
                            case "F(Flag)":
                                // Areas use the same base addresses as Read, so flag offset 10
                                // goes to 24832 + 10 = 24842 on a little-endian host.
                                paux = BitConverter.ToUInt16(FlagBytes, 0);
                                paux += Convert.ToByte(world_addr);
                                break;
                            case "Q(Output)":
                                paux = BitConverter.ToUInt16(OutputBytes, 0);
                                paux += Convert.ToByte(world_addr);
                                break;
                            case "T(Timer)":
                                paux = BitConverter.ToUInt16(TimerBytes, 0);
                                paux += Convert.ToByte(world_addr);
                                break;
                            case "C(Counter)":
                                paux = BitConverter.ToUInt16(CounterBytes, 0);
                                paux += Convert.ToByte(world_addr);
                                break;

                        }

                        // With a bit position, the write becomes read-modify-write. The current
                        // bytesLen bytes at paux are read and copied over w_mem, and only the
                        // chosen bit is changed, so neighbouring bits keep their PLC values.
                        int posBit = Util.GetBitPos(item.Address);
                        if (posBit != -1)
                        {
                            // A failed read aborts the batch with 1 before anything is written for
                            // this item.
                            ret_cod = _as511.as511_read_write_ram(paux, bytesLen, false);
                            if (ret_cod != 0)
                            {
                                sendLogEvent?.Invoke(1, "AS511 - Write Char Not Match 1");
                                return 1;
                            }
                            // These read bytes replace the value encoded above, so only the bit
                            // change travels back to the PLC.
                            for (var j = 0; j < _as511.data_size; j++)
                                _as511.w_mem[j] = _as511.data[j];
                            byte[] uaux2;
                            int int_value;
                            switch (item.Type)
                            {
                                case "Byte":
                                    int_value = _as511.w_mem[0];
                                    Util.SetBit(ref int_value, Convert.ToBoolean(item.Values[0]), posBit);
                                    _as511.w_mem[0] = Convert.ToByte(int_value);
                                    break;
                                case "Signed Word":
                                case "Unsigned Word":
                                    // The word is rebuilt with its high byte first and the bit is
                                    // set. The low two bytes of the resulting int are then written
                                    // back high byte first.
                                    int_value = BitConverter.ToInt16(new byte[2] { _as511.w_mem[1], _as511.w_mem[0] }, 0);
                                    Util.SetBit(ref int_value, Convert.ToBoolean(item.Values[0]), posBit);
                                    uaux2 = BitConverter.GetBytes(int_value);
                                    _as511.w_mem[1] = uaux2[0];
                                    _as511.w_mem[0] = uaux2[1];
                                    break;
                                case "Signed DWord":
                                case "Unsigned DWord":
                                    // Same for double words: all four bytes are reversed into an
                                    // int, the bit is set, and the int's bytes go back reversed.
                                    var dwordBytes = new byte[4] { _as511.w_mem[3], _as511.w_mem[2], _as511.w_mem[1], _as511.w_mem[0] };
                                    int_value = BitConverter.ToInt32(dwordBytes, 0);
                                    Util.SetBit(ref int_value, Convert.ToBoolean(item.Values[0]), posBit);
                                    uaux2 = BitConverter.GetBytes(int_value);
                                    _as511.w_mem[3] = uaux2[0];
                                    _as511.w_mem[2] = uaux2[1];
                                    _as511.w_mem[1] = uaux2[2];
                                    _as511.w_mem[0] = uaux2[3];
                                    break;
                            }

                        }


                        // Block writes are sent only when the cached block size is above 0; a
                        // zero-size block is only logged, and the item still gets
                        // WriteFinishEvent.
                        if (item.Register == "DB(Data Block)")
                        {
                            if (_dbs[dbPos].size > 0)
                            {
                                // true is the counterpart of the false used for reads, and sends
                                // the bytesLen bytes prepared in w_mem to paux.
                                ret_cod = _as511.as511_read_write_ram(paux, bytesLen, true);
                                if (ret_cod != 0)
                                {
                                    sendLogEvent?.Invoke(1, "AS511 - Write Char Not Match DB:" + _dbs[dbPos].number);
                                    return 1;
                                }
                            }
                            else
                            {
                                sendLogEvent?.Invoke(1, "AS511 - Write Error DB not found: Register: " + item.Register + item.Number.ToString() + " Add: " + item.Address);
                            }
                        }
                        else
                        {
                            if (!bitSpec)
                            {
                                ret_cod = _as511.as511_read_write_ram(paux, bytesLen, true);
                                if (ret_cod != 0)
                                {
                                    sendLogEvent?.Invoke(1, "AS511 - Write Char Not Match - Default");
                                    return 1;
                                }
                            }
                            else
                            {
                                sendLogEvent?.Invoke(1, "AS511 - Writing I(Input) not allowed: Register: " + item.Register + " Add: " + item.Address);
                            }

                        }
                        // Raised for every item that reaches this point, refused inputs and
                        // zero-size blocks included. Write never changes item.Status, so refusals
                        // show only in the log.
                        writeFinishEvent?.Invoke(item);
                    }
                }
                sendLogEvent?.Invoke(4, "AS511 - Write Finish: " + items[0].Register + items[0].Number + ":" + items[0].Address);
                // ret_cod is 0 here, because every nonzero code has already returned early.
                return ret_cod;
            }
            catch (Exception ex)
            {
                sendLogEvent?.Invoke(1, "Driver Siemens-AS511 - " + "Unexpected exception on write: " + ex.Message);
                // Any exception ends the batch with 3. Examples are a null _as511 after
                // Disconnect, an offset above 255, or a value that does not fit the item's type.
                return 3;
            }
        }

        /// <summary>
        /// Marks an item as failed: stores the status, clears Values, logs, and raises
        /// ReadFinishEvent when read is true or WriteFinishEvent otherwise. A null item is ignored.
        /// Read calls it once per element of an item in a zero-size block, so handlers may see the
        /// same item several times.
        /// </summary>
        public void SetBadStatus(DriverItem item, int status, bool read)
        {
            if (item == null)
            {
                return;
            }

            item.Status = status;
            item.Values = null;

            if (read)
            {
                sendLogEvent?.Invoke(4, "AS511 - Read Error: " + item.Register + item.Number + " Adress:" + item.Address);

                if (readFinishEvent != null)
                    readFinishEvent(item);

                return;
            }

            sendLogEvent?.Invoke(4, "AS511 - Write Error: " + item.Register + item.Number + " Adress:" + item.Address);

            if (writeFinishEvent != null)
                writeFinishEvent(item);
        }

        /// <summary>
        /// Scans all 50 entries, not only the first _dbsCount. After the first GetDBs marks free
        /// entries with 255, a search for 255 matches a free entry while one remains. Before that
        /// call every entry holds 0, so a search for 0 succeeds.
        /// </summary>
        public bool bIsInserted(int DBNumber)
        {
            int aux = 0;
            for (; aux < _dbs.Length; aux++)
                if (DBNumber == _dbs[aux].number) break;
            return (aux == _dbs.Length) ? false : true;
        }

        /// <summary>
        /// Returns the index of the first entry with the number, scanning all 50, or 0 when none
        /// matches. A result of 0 therefore means either the first entry or not found.
        /// </summary>
        public int IsInserted(int DBNumber)
        {
            int aux = 0;
            for (; aux < _dbs.Length; aux++)
                if (DBNumber == _dbs[aux].number) break;
            return (aux == _dbs.Length) ? 0 : aux;
        }

        /// <summary>
        /// Adds each item's block number to the cache unless it is already there, and returns the
        /// new count. A number above 255 throws in Convert.ToByte. A 51st distinct number indexes
        /// past the array and throws; Read and Write turn both cases into their exception return
        /// codes.
        /// </summary>
        public int GetDBs(List<DriverItem> items)
        {
            if (_dbsCount == 0)
            {
                for (var i = 0; i < _dbs.Length; i++)
                    _dbs[i].number = 255;  //Só para marcar
                // items[0] is required here, so an empty list on the first call throws. The loop
                // below then finds this number and does not add it twice.
                _dbs[_dbsCount++].number = Convert.ToByte(items[0].Number);
            }
            foreach (var item in items)
                if (!bIsInserted(item.Number))
                    _dbs[_dbsCount++].number = Convert.ToByte(item.Number);
            return _dbsCount;
        }

        /// <summary>
        /// Get the DB position in item map (array of db numbers and sizes)
        /// </summary>
        /// <param name="DBNumber">DB number</param>
        /// <returns>This returns the index position or 0 if DB hasn't found!</returns>
        public int GetDBPos(int DBNumber)
        {
            int aux = 0;
            // Searches only the entries below _dbsCount, so unlike bIsInserted it never matches a
            // free entry's 255 marker.
            for (aux = 0; aux < _dbsCount; aux++)
            {
                if (DBNumber == _dbs[aux].number)
                {
                    break;
                }
            }
            return aux >= _dbsCount ? 0 : aux;
        }

        #region DataBlock

        /// <summary>
        /// Cache entry for one data block. It is stored by value in _dbs and changed in place
        /// through array indexing, so updates persist across calls.
        /// </summary>
        public struct DataBlock
        {
            /// <summary>
            /// Block number as stored by GetDBs; 255 marks a free entry.
            /// </summary>
            public byte number;
            /// <summary>
            /// PLC start address with its two bytes swapped from the module info reply. Null until
            /// the first lookup, and the null is what triggers that lookup.
            /// </summary>
            public byte[] address;
            /// <summary>
            /// Block size in bytes from the module info reply; 0 means nothing is read or written
            /// for the block.
            /// </summary>
            public ushort size;
            /// <summary>
            /// Lowest requested item address after Read's span step, then the block's PLC start
            /// once the block is read or written.
            /// </summary>
            public ushort DBIniAddr;
            /// <summary>
            /// Highest item address requested in the block by the last Read.
            /// </summary>
            public ushort DBEndAddr;
            /// <summary>
            /// Transfer length used when Read fetches the block; 0 makes the block's items fail
            /// with StatusErrorAddress.
            /// </summary>
            public ushort DBSize;
            /// <summary>
            /// Last bytes read from the block, allocated with size bytes at the first lookup and
            /// left null when size is 0.
            /// </summary>
            public byte[] Memory;
        }
        #endregion
    }
}
