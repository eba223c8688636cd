// Stand-in for NModbus: ModbusFactory.CreateMaster(TcpClient), IModbusMaster and its Transport
// timeouts, with only the function codes the Modbus driver plug-ins call (1, 2, 3, 4, 15, 16, 23),
// done as real Modbus TCP frames (MBAP header + PDU). An exception response throws SlaveException;
// a peer that does not answer within Transport.ReadTimeout throws IOException, as NModbus does.
using System;
using System.IO;
using System.Net.Sockets;

namespace NModbus
{
    public interface IModbusTransport : IDisposable
    {
        int ReadTimeout { get; set; }
        int WriteTimeout { get; set; }
    }

    public interface IModbusMaster : IDisposable
    {
        IModbusTransport Transport { get; }
        bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints);
        void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data);
        void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data);
        ushort[] ReadWriteMultipleRegisters(byte slaveAddress, ushort startReadAddress, ushort numberOfPointsToRead, ushort startWriteAddress, ushort[] writeData);
    }

    public class SlaveException : Exception
    {
        public SlaveException(byte functionCode, byte slaveExceptionCode)
            : base($"Modbus exception response: function {functionCode}, exception code {slaveExceptionCode}")
        {
        }
    }

    public class ModbusFactory
    {
        public IModbusMaster CreateMaster(TcpClient client) => new ModbusIpMaster(new TcpTransport(client));
    }

    internal class TcpTransport : IModbusTransport
    {
        private readonly TcpClient client;
        private ushort transactionId;

        public TcpTransport(TcpClient client)
        {
            this.client = client;
        }

        public int ReadTimeout { get => client.GetStream().ReadTimeout; set => client.GetStream().ReadTimeout = value; }
        public int WriteTimeout { get => client.GetStream().WriteTimeout; set => client.GetStream().WriteTimeout = value; }

        /// <summary>Sends one request PDU and returns the response PDU (function code first).</summary>
        public byte[] Request(byte unit, byte[] pdu)
        {
            NetworkStream stream = client.GetStream();
            ushort id = ++transactionId;
            byte[] frame = new byte[7 + pdu.Length];
            frame[0] = (byte)(id >> 8); frame[1] = (byte)id;
            frame[4] = (byte)((pdu.Length + 1) >> 8); frame[5] = (byte)(pdu.Length + 1);
            frame[6] = unit;
            Array.Copy(pdu, 0, frame, 7, pdu.Length);
            stream.Write(frame, 0, frame.Length);

            while (true)
            {
                byte[] header = ReadExactly(stream, 7);
                int length = (header[4] << 8) | header[5];
                if (length < 2)
                    throw new IOException("Invalid Modbus TCP response length " + length);
                byte[] response = ReadExactly(stream, length - 1);
                // A late answer to an earlier, timed-out request is skipped.
                if (((header[0] << 8) | header[1]) != id)
                    continue;
                if ((response[0] & 0x80) != 0)
                    throw new SlaveException((byte)(response[0] & 0x7F), response.Length > 1 ? response[1] : (byte)0);
                if (response[0] != pdu[0])
                    throw new IOException($"Modbus response function {response[0]} does not match request {pdu[0]}");
                return response;
            }
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                    throw new IOException("The Modbus connection was closed by the peer");
                read += n;
            }
            return buffer;
        }

        public void Dispose()
        {
            client.Dispose();
        }
    }

    internal class ModbusIpMaster : IModbusMaster
    {
        private readonly TcpTransport transport;

        public ModbusIpMaster(TcpTransport transport)
        {
            this.transport = transport;
        }

        public IModbusTransport Transport => transport;

        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadBits(1, slaveAddress, startAddress, numberOfPoints);

        public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadBits(2, slaveAddress, startAddress, numberOfPoints);

        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadRegisters(3, slaveAddress, startAddress, numberOfPoints);

        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints) => ReadRegisters(4, slaveAddress, startAddress, numberOfPoints);

        public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
        {
            byte[] packed = new byte[(data.Length + 7) / 8];
            for (int i = 0; i < data.Length; i++)
                if (data[i])
                    packed[i / 8] |= (byte)(1 << (i % 8));
            byte[] pdu = new byte[6 + packed.Length];
            pdu[0] = 15;
            Put(pdu, 1, startAddress);
            Put(pdu, 3, (ushort)data.Length);
            pdu[5] = (byte)packed.Length;
            Array.Copy(packed, 0, pdu, 6, packed.Length);
            transport.Request(slaveAddress, pdu);
        }

        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
        {
            byte[] pdu = new byte[6 + data.Length * 2];
            pdu[0] = 16;
            Put(pdu, 1, startAddress);
            Put(pdu, 3, (ushort)data.Length);
            pdu[5] = (byte)(data.Length * 2);
            for (int i = 0; i < data.Length; i++)
                Put(pdu, 6 + i * 2, data[i]);
            transport.Request(slaveAddress, pdu);
        }

        public ushort[] ReadWriteMultipleRegisters(byte slaveAddress, ushort startReadAddress, ushort numberOfPointsToRead, ushort startWriteAddress, ushort[] writeData)
        {
            byte[] pdu = new byte[10 + writeData.Length * 2];
            pdu[0] = 23;
            Put(pdu, 1, startReadAddress);
            Put(pdu, 3, numberOfPointsToRead);
            Put(pdu, 5, startWriteAddress);
            Put(pdu, 7, (ushort)writeData.Length);
            pdu[9] = (byte)(writeData.Length * 2);
            for (int i = 0; i < writeData.Length; i++)
                Put(pdu, 10 + i * 2, writeData[i]);
            return Registers(transport.Request(slaveAddress, pdu), numberOfPointsToRead);
        }

        private bool[] ReadBits(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            byte[] response = transport.Request(slaveAddress, ReadPdu(function, startAddress, numberOfPoints));
            bool[] bits = new bool[numberOfPoints];
            for (int i = 0; i < numberOfPoints; i++)
                bits[i] = (response[2 + i / 8] & (1 << (i % 8))) != 0;
            return bits;
        }

        private ushort[] ReadRegisters(byte function, byte slaveAddress, ushort startAddress, ushort numberOfPoints)
        {
            return Registers(transport.Request(slaveAddress, ReadPdu(function, startAddress, numberOfPoints)), numberOfPoints);
        }

        private static byte[] ReadPdu(byte function, ushort startAddress, ushort numberOfPoints)
        {
            byte[] pdu = new byte[5];
            pdu[0] = function;
            Put(pdu, 1, startAddress);
            Put(pdu, 3, numberOfPoints);
            return pdu;
        }

        private static ushort[] Registers(byte[] response, ushort count)
        {
            if (response.Length < 2 + count * 2)
                throw new IOException("Short Modbus register response");
            ushort[] values = new ushort[count];
            for (int i = 0; i < count; i++)
                values[i] = (ushort)((response[2 + i * 2] << 8) | response[3 + i * 2]);
            return values;
        }

        private static void Put(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)(value >> 8);
            buffer[offset + 1] = (byte)value;
        }

        public void Dispose()
        {
            transport.Dispose();
        }
    }
}
