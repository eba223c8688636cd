using System;
using System.Collections.Generic;
using System.Globalization;
using MelsecProtocol.Mitsubishi;
using ValueConversion;

namespace DorvaRex
{
    /// <summary>
    /// Mitsubishi MELSEC driver over the MC protocol (3E/4E frame on TCP). Each item names a device
    /// (Io: D, M, X, Y, W ...), a start address ("100", or "100.3" for bit 3 of a word; X, Y, B, W,
    /// SB and SW addresses are hexadecimal), a value type (bit, signed/unsigned word or dword, float,
    /// string) and a length. Errors are the codes of Errors.TableOfErrors.
    /// </summary>
    public class Runtime
    {
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void WriteFinishHandler(DriverItem item);
        public delegate void SendLogHandler(int severity, string message);

        public event ReadFinishHandler ReadFinishEvent;
        public event WriteFinishHandler WriteFinishEvent;
        public event SendLogHandler SendLogEvent;

        private McProtocolTcp client;
        private readonly object sync = new object();

        /// <summary>
        /// Opens the connection: 0 on success, 1 for an invalid address or port, 15 for a
        /// connection type other than TCP ("TCP" or "TCP/IP"; empty means TCP), 2 when the PLC
        /// does not answer, 10 on an exception.
        /// </summary>
        public int Connect(Configuration config)
        {
            if (config == null || string.IsNullOrWhiteSpace(config.Ip) || config.Port < 1 || config.Port > 65535)
                return 1;
            if (!string.IsNullOrEmpty(config.Type) && !config.Type.Equals("TCP", StringComparison.OrdinalIgnoreCase)
            && !config.Type.Equals("TCP/IP", StringComparison.OrdinalIgnoreCase))
                return 15;
            try
            {
                lock (sync)
                {
                    client?.Close();
                    McFrame frame = config.Frame != null && config.Frame.Contains("4E") ? McFrame.MC4E : McFrame.MC3E;
                    client = new McProtocolTcp(config.Ip.Trim(), config.Port, frame);
                    if (client.Open() != 0)
                    {
                        SendLogEvent?.Invoke(1, "Melsec - It wasn't possible to connect to " + config.Ip + ":" + config.Port);
                        client = null;
                        return 2;
                    }
                }
                SendLogEvent?.Invoke(4, "Melsec - Connected to " + config.Ip + ":" + config.Port);
                return 0;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Melsec - Unexpected exception on connect: " + ex.Message);
                client = null;
                return 10;
            }
        }

        public bool IsConnected()
        {
            return client != null && client.Connected;
        }

        public int Disconnect()
        {
            try
            {
                lock (sync)
                {
                    client?.Close();
                    client = null;
                }
                return 0;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Melsec - Unexpected exception on disconnect: " + ex.Message);
                return 11;
            }
        }

        public string GetErrorInfo(int error)
        {
            return Errors.TableOfErrors.TryGetValue(error, out string text) ? text : null;
        }

        public int Read(Configuration config, List<DriverItem> items)
        {
            foreach (DriverItem item in items)
            {
                if (!IsConnected())
                {
                    Finish(item, 22, true);
                    continue;
                }
                try
                {
                    PlcDeviceType device = PlcValueConverter.ParseDeviceType(item.Io ?? "");
                    if (device == PlcDeviceType.NonSupported)
                    {
                        Finish(item, 3, true);
                        continue;
                    }
                    if (!TryParseAddress(device, item.Address, out int address, out int bit))
                    {
                        Finish(item, 4, true);
                        continue;
                    }
                    VarType type = PlcValueConverter.ParseVarType(item.Type ?? "");
                    if (type == VarType.NonSupport)
                    {
                        Finish(item, 7, true);
                        continue;
                    }

                    lock (sync)
                    {
                        if (bit >= 0)
                            item.Values = PlcValueConverter.GetBitValues(client.ReadDevice(device, address, VarType.UWord, 1), bit);
                        else
                            item.Values = PlcValueConverter.ConvertToDataList(client.ReadDevice(device, address, type, Math.Max(1, (int)item.Length)));
                    }
                    item.Status = 0;
                    ReadFinishEvent?.Invoke(item);
                }
                catch (TimeoutException)
                {
                    Finish(item, 23, true);
                }
                catch (Exception ex)
                {
                    SendLogEvent?.Invoke(1, "Melsec - Unexpected exception on read of " + item.Io + item.Address + ": " + ex.Message);
                    Finish(item, 13, true);
                }
            }
            return 0;
        }

        public int Write(Configuration config, List<DriverItem> items)
        {
            foreach (DriverItem item in items)
            {
                if (!IsConnected())
                {
                    Finish(item, 21, false);
                    continue;
                }
                try
                {
                    PlcDeviceType device = PlcValueConverter.ParseDeviceType(item.Io ?? "");
                    if (device == PlcDeviceType.NonSupported)
                    {
                        Finish(item, 5, false);
                        continue;
                    }
                    if (!TryParseAddress(device, item.Address, out int address, out int bit))
                    {
                        Finish(item, 6, false);
                        continue;
                    }
                    VarType type = PlcValueConverter.ParseVarType(item.Type ?? "");
                    if (type == VarType.NonSupport)
                    {
                        Finish(item, 8, false);
                        continue;
                    }

                    int result;
                    lock (sync)
                    {
                        if (bit >= 0)
                        {
                            // A bit of a word: the word is read, the bit merged in and written back.
                            bool on = (bool)PlcValueConverter.ConvertListToValue(new List<object> { item.Values[0] }, VarType.Bool);
                            object word = PlcValueConverter.MergeBitIntoValue(client.ReadDevice(device, address, VarType.UWord, 1), bit, on ? 1 : 0);
                            result = client.WriteDevice(device, address, word);
                        }
                        else
                        {
                            result = client.WriteDevice(device, address, PlcValueConverter.ConvertListToValue(item.Values, type));
                        }
                    }
                    if (result != 0)
                    {
                        Finish(item, 8, false);
                        continue;
                    }
                    item.Status = 0;
                    WriteFinishEvent?.Invoke(item);
                }
                catch (TimeoutException)
                {
                    Finish(item, 24, false);
                }
                catch (Exception ex)
                {
                    SendLogEvent?.Invoke(1, "Melsec - Unexpected exception on write of " + item.Io + item.Address + ": " + ex.Message);
                    Finish(item, 14, false);
                }
            }
            return 0;
        }

        /// <summary>
        /// "100" or "100.3" (bit 3); hexadecimal for the devices MELSEC numbers in hex.
        /// </summary>
        private static bool TryParseAddress(PlcDeviceType device, string text, out int address, out int bit)
        {
            address = 0;
            bit = -1;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            string[] parts = text.Trim().Split('.');
            if (parts.Length > 2)
                return false;
            if (parts.Length == 2 && (!int.TryParse(parts[1], out bit) || bit < 0 || bit > 31))
                return false;
            bool hex = device == PlcDeviceType.X || device == PlcDeviceType.Y || device == PlcDeviceType.Link
                || device == PlcDeviceType.Wait || device == PlcDeviceType.LinkRe || device == PlcDeviceType.LinkSpecialW;
            return hex
                ? int.TryParse(parts[0], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out address)
                : int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out address);
        }

        private void Finish(DriverItem item, int status, bool isRead)
        {
            if (item == null)
                return;
            item.Status = status;
            if (isRead)
            {
                item.Values = null;
                ReadFinishEvent?.Invoke(item);
            }
            else
                WriteFinishEvent?.Invoke(item);
        }
    }
}
