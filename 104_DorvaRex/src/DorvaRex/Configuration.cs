namespace DorvaRex
{
    /// <summary>
    /// Connection settings of one S7-1200/1500 PLC, as the driver document holds them.
    /// </summary>
    public class Configuration
    {
        public string IP { get; set; }

        /// <summary>Connection type: HMI, ES, Other or DL (anything else is HMI).</summary>
        public string ConnType { get; set; }

        /// <summary>Timeout in seconds (zero or less means 30).</summary>
        public int Timeout { get; set; }

        /// <summary>Download the symbols again even when the symbol file exists.</summary>
        public bool ForceDonwloadPoints { get; set; }

        public string TiaProjectPath { get; set; }

        /// <summary>Where the symbols come from: "PLC" or "TIA Project".</summary>
        public string GetSymbols { get; set; }
    }
}
