using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;

namespace DorvaRex.MM
{
    /// <summary>
    /// AS511, the programming-port protocol of the Simatic S5 (over a serial line, or a TCP/IP
    /// gateway to one). Every job runs the same handshake: STX / DLE ACK, the request frame ending
    /// in DLE ETX / DLE ACK, then the PLC's answer frames, each opened by STX / DLE ACK and closed
    /// by DLE ETX / DLE ACK; a DLE inside a frame is sent twice. An answer with data starts with
    /// 0x00, the closing frame is 0x12. Methods return 0 on success, -1 without a connection, -2
    /// when the PLC answers out of protocol and -3 on a timeout or transfer error.
    /// </summary>
    public class AS511
    {
        public const byte STX = 0x02;
        public const byte ETX = 0x03;
        public const byte ACK = 0x06;
        public const byte DLE = 0x10;

        /// <summary>Function codes: write RAM, read RAM, block (module) address.</summary>
        public const byte WriteRam = 0x03;
        public const byte ReadRam = 0x04;
        public const byte ModuleInfo = 0x1A;
        public const byte EndOfJob = 0x12;

        public TcpClient tcpClient;
        public SerialPort serialPort;

        /// <summary>Data of the last answer (read RAM: the bytes read; module info: block address then header).</summary>
        public byte[] data = new byte[65536];
        public int data_size;

        /// <summary>Bytes to write with as511_read_write_ram(..., true).</summary>
        public byte[] w_mem = new byte[65536];

        /// <summary>Reads (write false: into data) or writes (write true: from w_mem) length bytes of PLC memory from address on.</summary>
        public int as511_read_write_ram(ushort address, ushort length, bool write)
        {
            data_size = 0;
            if (length == 0)
                return 0;
            var request = new List<byte>();
            if (write)
            {
                request.AddRange(new byte[] { WriteRam, (byte)(address >> 8), (byte)address });
                for (int i = 0; i < length; i++)
                    request.Add(w_mem[i]);
            }
            else
            {
                int end = address + length - 1;
                request.AddRange(new byte[] { ReadRam, (byte)(address >> 8), (byte)address, (byte)(end >> 8), (byte)end });
            }
            return Job(request.ToArray(), !write);
        }

        /// <summary>Reads the address and header of block number of type blockType (1: DB): data[0..1] address, data[10..11] length.</summary>
        public int as511_read_module_info(byte blockType, byte number)
        {
            data_size = 0;
            return Job(new byte[] { ModuleInfo, blockType, number }, true);
        }

        private int Job(byte[] request, bool withData)
        {
            Stream stream;
            try
            {
                stream = tcpClient != null ? (tcpClient.Connected ? tcpClient.GetStream() : null) : serialPort != null && serialPort.IsOpen ? serialPort.BaseStream : null;
            }
            catch (Exception)
            {
                stream = null;
            }
            if (stream == null)
                return -1;

            try
            {
                Send(stream, STX);
                if (!Expect(stream, DLE, ACK))
                    return -2;
                Send(stream, Frame(request));
                if (!Expect(stream, DLE, ACK))
                    return -2;

                if (withData)
                {
                    byte[] answer = ReceiveFrame(stream);
                    if (answer == null || answer.Length == 0 || answer[0] != 0x00)
                        return -2;
                    data_size = answer.Length - 1;
                    Array.Copy(answer, 1, data, 0, data_size);
                }

                byte[] end = ReceiveFrame(stream);
                return end != null && end.Length > 0 && end[0] == EndOfJob ? 0 : -2;
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is TimeoutException || e is InvalidOperationException)
            {
                return -3;
            }
        }

        /// <summary>One answer frame: STX / DLE ACK, the frame up to DLE ETX (DLE DLE read as one DLE) / DLE ACK.</summary>
        private static byte[] ReceiveFrame(Stream stream)
        {
            if (Read(stream) != STX)
                return null;
            Send(stream, DLE, ACK);
            var frame = new List<byte>();
            while (true)
            {
                byte b = Read(stream);
                if (b == DLE)
                {
                    byte next = Read(stream);
                    if (next == ETX)
                        break;
                    if (next != DLE)
                        return null;
                }
                frame.Add(b);
            }
            Send(stream, DLE, ACK);
            return frame.ToArray();
        }

        private static byte[] Frame(byte[] request)
        {
            var frame = new List<byte>();
            foreach (byte b in request)
            {
                frame.Add(b);
                if (b == DLE)
                    frame.Add(DLE);
            }
            frame.Add(DLE);
            frame.Add(ETX);
            return frame.ToArray();
        }

        private static bool Expect(Stream stream, params byte[] expected)
        {
            foreach (byte b in expected)
                if (Read(stream) != b)
                    return false;
            return true;
        }

        private static byte Read(Stream stream)
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new IOException("Connection closed");
            return (byte)b;
        }

        private static void Send(Stream stream, params byte[] bytes)
        {
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }
    }
}
