using ErrorMessages;
using DorvaRex;

namespace DorvaRex
{
    /// <summary>
    /// Connection settings for one controller. A new instance has Ip and Model null and Timeout
    /// zero.
    /// </summary>
    public class Configuration
    {
        private string sLVc7FG0sqg;

        private int b1uc7goxGSE;

        private string ugjc7P8axTK;
        /// <summary>
        /// PLC IP address
        /// </summary>
        public string Ip { get => sLVc7FG0sqg; set => sLVc7FG0sqg = value; }

        public int Timeout { get => b1uc7goxGSE; set => b1uc7goxGSE = value; }

        public string Model { get => ugjc7P8axTK; set => ugjc7P8axTK = value; }

        public Configuration()
        {
        }
    }
}
