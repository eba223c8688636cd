namespace DorvaRex
{
    /// <summary>
    /// Connection settings of one S5 PLC: over a TCP/IP gateway (Ip, Port) or a serial port.
    /// </summary>
    public class Configuration
    {
        /// <summary>"TCP/IP" or "Serial".</summary>
        public string Type { get; set; }

        public string Ip { get; set; }

        public int Port { get; set; }

        /// <summary>Milliseconds (zero or less: three minutes).</summary>
        public int Timeout { get; set; }

        public string SerialPort { get; set; }

        public int BaudRate { get; set; }

        /// <summary>None, Odd, Even, Mark or Space.</summary>
        public string Parity { get; set; }
    }
}
