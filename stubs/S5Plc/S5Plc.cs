// Stand-in for the device of the S5 driver (103): a Simatic S5 PLC reached through a TCP/IP
// gateway to its AS511 programming port. A plain PLC: 64 KB of memory (what is written reads
// back), data blocks DB1..DB255 of 256 bytes each at 0x8000 + 0x100 * (n - 1) (n <= 127), the
// I/Q/F/T/C areas where the driver addresses them. It answers the AS511 jobs read RAM (0x04),
// write RAM (0x03) and block address (0x1A) with the protocol's STX / DLE ACK / DLE ETX handshake.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace S5Plc
{
    public sealed class AS511Plc : IDisposable
    {
        private const byte STX = 0x02, ETX = 0x03, ACK = 0x06, DLE = 0x10;
        private const int DbSize = 256;

        private readonly TcpListener listener;
        private readonly byte[] memory = new byte[65536];
        private readonly CancellationTokenSource stop = new CancellationTokenSource();

        /// <summary>Listens on 127.0.0.1:port (0: a free port, see Port).</summary>
        public AS511Plc(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public int Port { get; }

        public void Dispose()
        {
            stop.Cancel();
            listener.Stop();
        }

        private static ushort DbAddress(byte number) => (ushort)(0x8000 + DbSize * (number - 1));

        private async Task AcceptLoop()
        {
            while (!stop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(stop.Token); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    while (!stop.IsCancellationRequested)
                    {
                        if (Read(stream) != STX)
                            continue;
                        Send(stream, DLE, ACK);
                        byte[] request = ReadFrame(stream);
                        Send(stream, DLE, ACK);
                        byte[] answer = Execute(request);
                        if (answer != null)
                            SendFrame(stream, answer);
                        SendFrame(stream, new byte[] { 0x12 });
                    }
                }
                catch (Exception)
                {
                    // The connection ended.
                }
            }
        }

        /// <summary>The answer data frame of a job (starting with 0x00), or null for a job without data.</summary>
        private byte[] Execute(byte[] request)
        {
            var answer = new List<byte> { 0x00 };
            lock (memory)
            {
                switch (request.Length > 0 ? request[0] : 0)
                {
                    case 0x04: // read RAM: start, end (inclusive)
                        {
                            int start = request[1] << 8 | request[2], end = request[3] << 8 | request[4];
                            for (int a = start; a <= end && a < memory.Length; a++)
                                answer.Add(memory[a]);
                            return answer.ToArray();
                        }
                    case 0x03: // write RAM: start, data
                        {
                            int start = request[1] << 8 | request[2];
                            for (int i = 3; i < request.Length && start + i - 3 < memory.Length; i++)
                                memory[start + i - 3] = request[i];
                            return null;
                        }
                    case 0x1A: // block address: type, number -> address, then the block header (length at 10..11)
                        {
                            byte number = request.Length > 2 ? request[2] : (byte)0;
                            bool exists = request.Length > 2 && request[1] == 1 && number >= 1 && number <= 127;
                            ushort address = exists ? DbAddress(number) : (ushort)0;
                            ushort length = exists ? (ushort)DbSize : (ushort)0;
                            answer.AddRange(new byte[] { (byte)(address >> 8), (byte)address, 0x70, 0x70, request.Length > 1 ? request[1] : (byte)0, number, 0, 0, 0, 0, (byte)(length >> 8), (byte)length });
                            return answer.ToArray();
                        }
                    default:
                        return null;
                }
            }
        }

        private static byte[] ReadFrame(Stream stream)
        {
            var frame = new List<byte>();
            while (true)
            {
                byte b = Read(stream);
                if (b == DLE)
                {
                    byte next = Read(stream);
                    if (next == ETX)
                        return frame.ToArray();
                }
                frame.Add(b);
            }
        }

        private static void SendFrame(Stream stream, byte[] frame)
        {
            Send(stream, STX);
            if (Read(stream) != DLE || Read(stream) != ACK)
                throw new IOException("No acknowledge");
            var bytes = new List<byte>();
            foreach (byte b in frame)
            {
                bytes.Add(b);
                if (b == DLE)
                    bytes.Add(DLE);
            }
            bytes.Add(DLE);
            bytes.Add(ETX);
            Send(stream, bytes.ToArray());
            if (Read(stream) != DLE || Read(stream) != ACK)
                throw new IOException("No acknowledge");
        }

        private static byte Read(Stream stream)
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new IOException("Connection closed");
            return (byte)b;
        }

        private static void Send(Stream stream, params byte[] bytes) => stream.Write(bytes, 0, bytes.Length);
    }
}
