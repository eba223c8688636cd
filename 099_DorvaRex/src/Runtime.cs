using NModbus;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;

namespace DorvaRex
{
    /// <summary>
    /// The plain Modbus TCP master (TordaLinModbus, wrapped by Modbus-Schneider). Each item names
    /// its area in Io (CoilStatus, InputStatus, InputRegister, HoldingRegister), a 1-based Address
    /// ("40" or "40.3" for a bit of a register), a Type and a Length. Reads are packed per area into
    /// blocks by Memory; values are converted by Converters with the configured ByteSwap.
    /// </summary>
    public class Runtime
    {
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void WriteFinishHandler(DriverItem item);
        public delegate void SendLogHandler(int level, string msg);

        public event ReadFinishHandler ReadFinishEvent;
        public event WriteFinishHandler WriteFinishEvent;
        public event SendLogHandler SendLogEvent;

        private const int LogError = 1;
        private const int LogDebug = 4;

        private TcpClient connection;
        private IModbusMaster master;
        private Configuration driverConfig;
        // One request at a time on the connection: the engine reads and writes from several threads.
        private readonly object sync = new object();

        public int Connect(Configuration config)
        {
            if (config == null)
                return 1;
            // Only Modbus TCP is done here.
            if (!string.IsNullOrEmpty(config.Type) && config.Type != "TCP/IP")
                return 1;
            lock (sync)
            {
                ModbusDisconnectProcess();
                driverConfig = config;
                // Default 3 minutes, as the FC23 driver.
                int timeout = config.Timeout > 0 ? config.Timeout : 180000;
                try
                {
                    SendLogEvent?.Invoke(LogDebug, $"Connecting Modbus TCP {config.Ip}:{config.Port}");
                    connection = new TcpClient();
                    if (!connection.ConnectAsync(config.Ip, config.Port).Wait(timeout))
                    {
                        ModbusDisconnectProcess();
                        return 9;
                    }
                    master = new ModbusFactory().CreateMaster(connection);
                    master.Transport.ReadTimeout = timeout;
                    master.Transport.WriteTimeout = timeout;
                    return 0;
                }
                catch (Exception ex)
                {
                    SendLogEvent?.Invoke(LogError, "Modbus - Could not connect: " + (ex.InnerException ?? ex).Message);
                    ModbusDisconnectProcess();
                    return 9;
                }
            }
        }

        public bool IsConnected()
        {
            try
            {
                return connection != null && master != null && connection.Connected;
            }
            catch (ObjectDisposedException)
            {
                return false;
            }
        }

        public int Disconnect()
        {
            try
            {
                lock (sync)
                    ModbusDisconnectProcess();
                return 0;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(LogError, "Modbus - Unexpected exception on disconnect: " + ex.Message);
                return 13;
            }
        }

        private void ModbusDisconnectProcess()
        {
            master?.Dispose();
            master = null;
            connection?.Dispose();
            connection = null;
        }

        public string GetErrorInfo(int error)
        {
            return Errors.TableOfErrors.TryGetValue(error, out string text) ? text : "";
        }

        /// <summary>
        /// Reads every item; each one is reported through ReadFinishEvent with Status 0 and its
        /// Values, or with an error code from Errors and no Values.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            config = config ?? driverConfig;
            if (!IsConnected() || config == null)
            {
                foreach (DriverItem item in items)
                    UpdateItemStatus(item, 22, true);
                return 22;
            }

            int blockSize = config.BlockSize > 0 ? config.BlockSize : 114;
            var memories = new Dictionary<string, Memory>();
            foreach (DriverItem item in items)
            {
                string io = item.Io?.ToLower();
                if ((io != "coilstatus" && io != "inputstatus" && io != "inputregister" && io != "holdingregister")
                    || string.IsNullOrEmpty(item.Address) || string.IsNullOrEmpty(item.Type))
                {
                    UpdateItemStatus(item, 3, true);
                    continue;
                }
                if (!memories.TryGetValue(io, out Memory memory))
                {
                    memory = new Memory(blockSize, config.Offset);
                    memories.Add(io, memory);
                }
                memory.Add(item);
            }

            int result = 0;
            foreach (Memory memory in memories.Values)
            {
                try
                {
                    lock (sync)
                        ReadMemory(memory, config);
                    foreach (DriverItem item in memory.GetItems())
                        ReadFinishEvent?.Invoke(item);
                }
                catch (Exception ex)
                {
                    result = Fail(ex, memory.GetItems(), true);
                }
                foreach (DriverItem item in memory.GetErrorItems())
                    UpdateItemStatus(item, item.Status, true);
            }
            return result;
        }

        private void ReadMemory(Memory memory, Configuration config)
        {
            if (memory.ItemsCount() == 0)
                return;
            memory.Sort();
            string io = memory.GetMemoryType().ToLower();
            bool bits = io == "coilstatus" || io == "inputstatus";
            ushort[] words = new ushort[memory.GetBufferLength()];
            bool[] flags = new bool[memory.GetBufferLength()];

            while (memory.ReadNext())
            {
                ushort start = (ushort)memory.GetReadBufferStart();
                ushort count = (ushort)memory.GetReadBufferLength();
                // GetBufferStart is 1-based, the read start 0-based.
                int at = memory.GetReadBufferStart() - (memory.GetBufferStart() - 1);
                SendLogEvent?.Invoke(LogDebug, $"Modbus - Reading {count} points of {memory.GetMemoryType()} from position {start}");
                if (master == null)
                    throw new IOException("The server is disconnected");
                switch (io)
                {
                    case "coilstatus":
                        Array.Copy(master.ReadCoils(config.Slave, start, count), 0, flags, at, count);
                        break;
                    case "inputstatus":
                        Array.Copy(master.ReadInputs(config.Slave, start, count), 0, flags, at, count);
                        break;
                    case "inputregister":
                        Array.Copy(master.ReadInputRegisters(config.Slave, start, count), 0, words, at, count);
                        break;
                    default:
                        Array.Copy(master.ReadHoldingRegisters(config.Slave, start, count), 0, words, at, count);
                        break;
                }
            }

            if (bits)
                memory.SetItemsValue(flags);
            else
                memory.SetItemsValue(words, config.ByteSwap);
        }

        /// <summary>
        /// Writes each item's Values and reports it through WriteFinishEvent with its Status.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            config = config ?? driverConfig;
            foreach (DriverItem item in items)
            {
                if (!IsConnected() || config == null)
                {
                    UpdateItemStatus(item, 21, false);
                    continue;
                }
                try
                {
                    int status;
                    lock (sync)
                        status = WriteItem(config, item);
                    item.Status = status;
                    WriteFinishEvent?.Invoke(item);
                }
                catch (Exception ex)
                {
                    Fail(ex, new List<DriverItem> { item }, false);
                }
            }
            return 0;
        }

        private int WriteItem(Configuration config, DriverItem item)
        {
            string io = item.Io?.ToLower();
            if (io == "inputstatus" || io == "inputregister")
                return 7;
            if (io != "coilstatus" && io != "holdingregister")
                return 5;
            string[] parts = (item.Address ?? "").Split('.');
            if (!ushort.TryParse(parts[0], out ushort address) || address < 1)
                return 6;
            if (master == null)
                return 21;
            ushort start = (ushort)(address - 1 + config.Offset);

            if (io == "coilstatus")
            {
                bool[] bits = Converters.ConvertValuesToBoolArray(item.Values);
                if (bits.Length == 0)
                    return 8;
                master.WriteMultipleCoils(config.Slave, start, bits);
                return 0;
            }

            if (string.Equals(item.Type, "bit", StringComparison.OrdinalIgnoreCase))
            {
                // A bit of a register: the other bits of the word are kept.
                int bit = parts.Length > 1 && int.TryParse(parts[1], out int b) ? b : 0;
                if (item.Values == null || item.Values.Count == 0)
                    return 8;
                ushort word = master.ReadHoldingRegisters(config.Slave, start, 1)[0];
                master.WriteMultipleRegisters(config.Slave, start, new[] { Converters.ConvertValuesToUShortBit(item.Values, word, bit) });
                return 0;
            }

            ushort[] data = Converters.ConvertValuesToUshortArray(item.Values, item.Length, item.Type, config.ByteSwap);
            if (data == null || data.Length == 0)
                return 8;
            SendLogEvent?.Invoke(LogDebug, $"Modbus - Writing {data.Length} points from position {start}: '{string.Join(",", data)}'");
            master.WriteMultipleRegisters(config.Slave, start, data);
            return 0;
        }

        /// <summary>
        /// A timeout or a broken link closes the connection, so that the engine connects again;
        /// every item gets the error code.
        /// </summary>
        private int Fail(Exception ex, List<DriverItem> items, bool isRead)
        {
            int status;
            if (ex is IOException || ex is TimeoutException || ex is SocketException)
            {
                status = isRead ? 23 : 24;
                lock (sync)
                    ModbusDisconnectProcess();
            }
            else
            {
                status = isRead ? 11 : 12;
            }
            SendLogEvent?.Invoke(LogError, $"Modbus - {GetErrorInfo(status)}: {ex.Message}");
            foreach (DriverItem item in items.ToArray())
                UpdateItemStatus(item, status, isRead);
            return status;
        }

        private void UpdateItemStatus(DriverItem item, int status, bool isRead)
        {
            item.Status = status;
            item.Values = null;
            if (isRead)
                ReadFinishEvent?.Invoke(item);
            else
                WriteFinishEvent?.Invoke(item);
        }
    }
}
