/*
 * Holds one set of connection settings as plain settable properties with no checks; choices such
 * as parity, stop bits, byte swap and transmission mode are kept as free strings.
 */
using System;

namespace DorvaRex
{
    public class Configuration
    {
        public string Type { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        public string TransmissionMode { get; set; }

        public string SerialPort { get; set; }

        public int BaudRate { get; set; }

        public string Parity { get; set; }

        public int DataBits { get; set; }

        public string StopBits { get; set; }

        public string RtsControl { get; set; }

        /// <summary>
        /// Declared as byte, so only values 0 to 255 fit.
        /// </summary>
        public byte Slave { get; set; }

        public string ByteSwap { get; set; }

        public int Timeout { get; set; }

        public string Protocol { get; set; }

        public int BlockSize { get; set; }

        public int Offset { get; set; }
    }
}
