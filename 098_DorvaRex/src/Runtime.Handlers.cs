namespace DorvaRex
{
    /// <summary>
    /// The handler types of Runtime's events (Runtime.cs declares the events; 198's copy of the
    /// class declares these the same way).
    /// </summary>
    public partial class Runtime
    {
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void SendLogHandler(int severity, string message);
        public delegate void WriteFinishHandler(DriverItem item);
    }
}
