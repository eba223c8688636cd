namespace DorvaRex
{
    /// <summary>
    /// Connection settings of one Allen-Bradley controller, as the driver document holds them.
    /// </summary>
    public class Configuration
    {
        /// <summary>"ip" or "ip,backplane,slot" (the path goes to libplctag's Path).</summary>
        public string Ip { get; set; }

        /// <summary>Timeout of each tag operation, in milliseconds.</summary>
        public int Timeout { get; set; }

        /// <summary>PLC family: ControlLogix, Micro800, PLC5, SLC500, MicroLogix or its number.</summary>
        public string Model { get; set; }

        /// <summary>Tags are read by libplctag's auto-sync instead of on each Read.</summary>
        public bool AutoRead { get; set; }
    }

    /// <summary>
    /// The numeric PLC families Runtime.GetPlcFamily maps Configuration.Model to.
    /// </summary>
    internal static class PlcFamily
    {
        public const int ControlLogix = 0;
        public const int Micro800 = 1;
        public const int PLC5 = 2;
        public const int SLC = 3;
        public const int MicroLogix = 4;
    }
}
