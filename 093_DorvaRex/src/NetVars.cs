using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace DorvaRex
{
    /// <summary>
    /// The driver document's settings (manifest CodesysNetVars.json), set by the driver engine by
    /// name. Only Type "UDP" is supported.
    /// </summary>
    public class Configuration
    {
        public string Type { get; set; }
        /// <summary>Address of the controller that sends (and receives) the variable list.</summary>
        public string Ip { get; set; }
        /// <summary>UDP port of the network variables, the same on both sides (CODESYS: 1202).</summary>
        public int Port { get; set; }
        /// <summary>COB-ID (list identifier) of the variable list.</summary>
        public int CobID { get; set; }
        /// <summary>Milliseconds a read waits for a telegram; zero or less means 1000.</summary>
        public int Timeout { get; set; }
    }

    /// <summary>
    /// Severities of the driver's SendLogEvent, as the driver engine maps them.
    /// </summary>
    public static class Logging
    {
        public const int Error = 1;
        public const int Normal = 4;
    }

    /// <summary>
    /// IEC data types of a network variable.
    /// </summary>
    public enum DataTypes
    {
        booltype,
        bytetype,
        wordtype,
        dwordtype,
        sinttype,
        usintType,
        inttype,
        uinttype,
        dinttype,
        udinttype,
        realtype,
        lrealtype,
        stringtype
    }

    /// <summary>
    /// One network variable of a telegram: its type, its place (VariableName: the byte offset of
    /// the variable in the telegram's data) and, to send, its value. Two entries of the same type
    /// and place are equal, so a fresh entry removes a queued one from a collection.
    /// </summary>
    public class CDataTypeCollection
    {
        public CDataTypeCollection(DataTypes dataType)
        {
            DataType = dataType;
        }

        public CDataTypeCollection(object value, DataTypes dataType)
        {
            Value = value;
            DataType = dataType;
        }

        public DataTypes DataType { get; }
        public object Value { get; set; }
        public string VariableName { get; set; }

        /// <summary>Bytes the type takes in a telegram (STRING: 80 characters and the ending 0).</summary>
        public int Size
        {
            get
            {
                switch (DataType)
                {
                    case DataTypes.wordtype:
                    case DataTypes.inttype:
                    case DataTypes.uinttype:
                        return 2;
                    case DataTypes.dwordtype:
                    case DataTypes.dinttype:
                    case DataTypes.udinttype:
                    case DataTypes.realtype:
                        return 4;
                    case DataTypes.lrealtype:
                        return 8;
                    case DataTypes.stringtype:
                        return 81;
                    default:
                        return 1;
                }
            }
        }

        internal int Offset => int.Parse(VariableName, CultureInfo.InvariantCulture);

        /// <summary>Reads the variable (little endian) from a telegram's data.</summary>
        internal object Decode(byte[] data)
        {
            int offset = Offset;
            if (offset < 0 || offset + (DataType == DataTypes.stringtype ? 1 : Size) > data.Length)
                throw new InvalidOperationException($"Variable at {VariableName} lies outside the telegram ({data.Length} data bytes)");
            switch (DataType)
            {
                case DataTypes.booltype: return data[offset] != 0;
                case DataTypes.bytetype:
                case DataTypes.usintType: return data[offset];
                case DataTypes.sinttype: return (sbyte)data[offset];
                case DataTypes.wordtype:
                case DataTypes.uinttype: return BitConverter.ToUInt16(data, offset);
                case DataTypes.inttype: return BitConverter.ToInt16(data, offset);
                case DataTypes.dwordtype:
                case DataTypes.udinttype: return BitConverter.ToUInt32(data, offset);
                case DataTypes.dinttype: return BitConverter.ToInt32(data, offset);
                case DataTypes.realtype: return BitConverter.ToSingle(data, offset);
                case DataTypes.lrealtype: return BitConverter.ToDouble(data, offset);
                default:
                    int end = offset;
                    while (end < data.Length && end < offset + 80 && data[end] != 0)
                        end++;
                    return Encoding.ASCII.GetString(data, offset, end - offset);
            }
        }

        /// <summary>Writes Value (little endian) into a telegram's data.</summary>
        internal void Encode(byte[] data)
        {
            int offset = Offset;
            IFormatProvider c = CultureInfo.InvariantCulture;
            byte[] bytes;
            switch (DataType)
            {
                case DataTypes.booltype: bytes = new[] { Convert.ToBoolean(Value, c) ? (byte)1 : (byte)0 }; break;
                case DataTypes.bytetype:
                case DataTypes.usintType: bytes = new[] { Convert.ToByte(Value, c) }; break;
                case DataTypes.sinttype: bytes = new[] { (byte)Convert.ToSByte(Value, c) }; break;
                case DataTypes.wordtype:
                case DataTypes.uinttype: bytes = BitConverter.GetBytes(Convert.ToUInt16(Value, c)); break;
                case DataTypes.inttype: bytes = BitConverter.GetBytes(Convert.ToInt16(Value, c)); break;
                case DataTypes.dwordtype:
                case DataTypes.udinttype: bytes = BitConverter.GetBytes(Convert.ToUInt32(Value, c)); break;
                case DataTypes.dinttype: bytes = BitConverter.GetBytes(Convert.ToInt32(Value, c)); break;
                case DataTypes.realtype: bytes = BitConverter.GetBytes(Convert.ToSingle(Value, c)); break;
                case DataTypes.lrealtype: bytes = BitConverter.GetBytes(Convert.ToDouble(Value, c)); break;
                default:
                    string text = Convert.ToString(Value, c) ?? "";
                    bytes = Encoding.ASCII.GetBytes(text.Length > 80 ? text.Substring(0, 80) : text);
                    break;
            }
            Array.Copy(bytes, 0, data, offset, bytes.Length);
        }

        public override bool Equals(object obj)
        {
            return obj is CDataTypeCollection other && other.DataType == DataType && other.VariableName == VariableName;
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(DataType, VariableName);
        }
    }

    /// <summary>
    /// CODESYS network variables over UDP. A variable list is sent as a telegram: a 20-byte
    /// header ("\0-S3", ID 0, Index = COB-ID, SubIndex, number of variables, telegram length,
    /// counter, flags, checksum) followed by the variables, little endian. Connect listens on the
    /// port for the controller's telegrams (ipAddress:port); ReadValues decodes the queued
    /// variables from the newest telegram of the list; SendValues sends the queued variables
    /// with their values to ipAddress:port.
    /// </summary>
    public class NetVars
    {
        private const int HeaderSize = 20;
        private static readonly byte[] Identity = { 0x00, 0x2D, 0x53, 0x33 };

        public int cobID;
        public string ipAddress;
        public int port;
        public int timeout;
        public UdpClient udpClient;
        public List<CDataTypeCollection> dataTypeCollection = new List<CDataTypeCollection>();
        private ushort counter;

        /// <summary>
        /// Binds the port (shared, as other programs on this machine may use it too) and takes
        /// telegrams from ipAddress:port only.
        /// </summary>
        public void Connect()
        {
            Disconnect();
            var client = new UdpClient(AddressFamily.InterNetwork);
            client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            client.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            client.Connect(IPAddress.Parse(ipAddress), port);
            udpClient = client;
        }

        public void Disconnect()
        {
            if (udpClient != null)
            {
                udpClient.Close();
                udpClient = null;
            }
        }

        /// <summary>
        /// Values of the queued variables, in queue order, from the newest telegram of this list:
        /// telegrams already waiting are drained, else the first one within the timeout is taken.
        /// Throws TimeoutException when none comes.
        /// </summary>
        public ArrayList ReadValues()
        {
            if (udpClient == null)
                throw new InvalidOperationException("Not connected");
            byte[] data = null;
            var remote = new IPEndPoint(IPAddress.Any, 0);
            while (udpClient.Available > 0)
                data = ListData(udpClient.Receive(ref remote)) ?? data;
            if (data == null)
            {
                udpClient.Client.ReceiveTimeout = timeout <= 0 ? 1000 : timeout;
                var watch = System.Diagnostics.Stopwatch.StartNew();
                while (data == null)
                {
                    try
                    {
                        data = ListData(udpClient.Receive(ref remote));
                    }
                    catch (SocketException e) when (e.SocketErrorCode == SocketError.TimedOut)
                    {
                        throw new TimeoutException($"No telegram of list {cobID} within {udpClient.Client.ReceiveTimeout} ms");
                    }
                    if (data == null && watch.ElapsedMilliseconds > udpClient.Client.ReceiveTimeout)
                        throw new TimeoutException($"No telegram of list {cobID} within {udpClient.Client.ReceiveTimeout} ms");
                }
            }
            var values = new ArrayList();
            foreach (CDataTypeCollection variable in dataTypeCollection)
                values.Add(variable.Decode(data));
            return values;
        }

        /// <summary>
        /// The data of a telegram of this list, or null for anything else.
        /// </summary>
        private byte[] ListData(byte[] telegram)
        {
            if (telegram.Length < HeaderSize)
                return null;
            for (int i = 0; i < Identity.Length; i++)
                if (telegram[i] != Identity[i])
                    return null;
            if (BitConverter.ToUInt32(telegram, 4) != 0 || BitConverter.ToUInt16(telegram, 8) != cobID)
                return null;
            int length = Math.Min(BitConverter.ToUInt16(telegram, 14), telegram.Length);
            byte[] data = new byte[Math.Max(0, length - HeaderSize)];
            Array.Copy(telegram, HeaderSize, data, 0, data.Length);
            return data;
        }

        /// <summary>
        /// Sends one telegram holding the queued variables at their offsets (bytes between them are
        /// zero) to ipAddress:port.
        /// </summary>
        public void SendValues()
        {
            int size = 0;
            foreach (CDataTypeCollection variable in dataTypeCollection)
                size = Math.Max(size, variable.Offset + variable.Size);
            byte[] telegram = new byte[HeaderSize + size];
            Array.Copy(Identity, telegram, Identity.Length);
            BitConverter.GetBytes((ushort)cobID).CopyTo(telegram, 8);
            BitConverter.GetBytes((ushort)dataTypeCollection.Count).CopyTo(telegram, 12);
            BitConverter.GetBytes((ushort)telegram.Length).CopyTo(telegram, 14);
            BitConverter.GetBytes(counter++).CopyTo(telegram, 16);
            byte[] data = new byte[size];
            foreach (CDataTypeCollection variable in dataTypeCollection)
                variable.Encode(data);
            data.CopyTo(telegram, HeaderSize);
            using (var sender = new UdpClient(AddressFamily.InterNetwork))
                sender.Send(telegram, telegram.Length, new IPEndPoint(IPAddress.Parse(ipAddress), port));
        }
    }
}
