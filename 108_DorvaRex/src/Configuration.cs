namespace DorvaRex
{
    /// <summary>
    /// The driver document's settings (manifest TxRx.json, "document"), set by the driver engine
    /// by name. Type picks the transport: "TCP/IP", "UDP" or "Serial".
    /// </summary>
    public class Configuration
    {
        public string Type { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        /// <summary>Milliseconds; zero or less means 10000.</summary>
        public int Timeout { get; set; }
        public string SerialPort { get; set; }
        public int BaudRate { get; set; }
        public int DataBits { get; set; }
        public string Parity { get; set; }
        public string StopBits { get; set; }
        public string RtsControl { get; set; }
    }

    /// <summary>
    /// Item status codes, the keys of Errors.TableOfErrors (0 is success).
    /// </summary>
    public enum ret
    {
        COMM_OK = 0,
        COMM_NOT_OK = 2,
        COMM_TIMEOUT = 5
    }
}
