/*
 * Holds the connection settings for a PLC, namely the address, a timeout and a model name, as
 * plain mutable properties with no validation.
 */
using ErrorMessages;
using DorvaRex;

namespace DorvaRex
{
    public class Configuration
    {
        private string ip;

        private int timeout;

        private string model;
        /// <summary>
        /// PLC IP address
        /// </summary>
        public string Ip { get => ip; set => ip = value; }

        public int Timeout { get => timeout; set => timeout = value; }

        public string Model { get => model; set => model = value; }

        /// <summary>
        /// All fields keep their defaults, so the strings start as null and Timeout starts at zero
        /// until a caller sets them.
        /// </summary>
        public Configuration()
        {
        }
    }
}
