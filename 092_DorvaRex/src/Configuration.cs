/*
 * Holds connection and device settings as plain properties, each backed by a private field and
 * stored or returned unchanged. No setter validates, trims or converts its input, so null, zero or
 * out-of-range values pass through as given, and any checking falls to the code that reads them.
 * Until assigned, the nullable strings (Ip, Type, SerialPort) are null, the numeric settings are
 * zero and MultiProp is false.
 */
namespace DorvaRex
{
    using System;

    public class Configuration
    {

        private string? ip;

        /// <summary>
        /// Kept as an int with no range check, so zero, negative numbers or values above 65535 are
        /// stored as given.
        /// </summary>
        private int port;

        public string? Ip
        {
            get
            {
                return ip;
            }
            set
            {
                ip = value;
            }
        }

        public int Port
        {
            get
            {
                return port;
            }
            set
            {
                port = value;
            }
        }

        private UInt32 deviceId;

        public UInt32 DeviceId
        {
            get
            {
                return deviceId;
            }
            set
            {
                deviceId = value;
            }
        }

        private int deviceInstance;

        public int DeviceInstance
        {
            get
            {
                return deviceInstance;
            }
            set
            {
                deviceInstance = value;
            }
        }

        private string? type;
        public string? Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }
        private string? serialPort;

        public string? SerialPort
        {
            get { return serialPort; }
            set { serialPort = value; }
        }

        private int baudRate;

        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        /// <summary>
        /// Signed 16-bit, so it holds only -32768 to 32767; wider integers need an explicit cast to
        /// be assigned.
        /// </summary>
        private short sourceAddress;

        public short SourceAddress
        {
            get { return sourceAddress; }
            set { sourceAddress = value; }
        }

        /// <summary>
        /// Byte-typed like the two settings that follow, so each holds only 0 to 255.
        /// </summary>
        private byte maxMaster;

        public byte MaxMaster
        {
            get { return maxMaster; }
            set { maxMaster = value; }
        }

        private byte maxInfoFrames;

        public byte MaxInfoFrames
        {
            get { return maxInfoFrames; }
            set { maxInfoFrames = value; }
        }

        private byte mac;

        public byte MAC
        {
            get { return mac; }
            set { mac = value; }
        }

        private int timeout;

        public int Timeout
        {
            get 
            { 
                return timeout; 
            }
            set 
            { 
                timeout = value; 
            }
        }

        private int retries;

        public int Retries
        {
            get { return retries; }
            set { retries = value; }
        }

        /// <summary>
        /// Unsigned 16-bit, so it ranges from 0 to 65535 and cannot hold a negative value.
        /// </summary>
        private UInt16 network;

        public UInt16 Network
        {
            get { return network; }
            set { network = value; }
        }

        /// <summary>
        /// Defaults to false until set.
        /// </summary>
        private bool multiprop;

        public bool MultiProp
        {
            get { return multiprop; }
            set { multiprop = value; }
        }

        /// <summary>
        /// Plain int with no lower bound here; zero or negative counts are kept unchanged.
        /// </summary>
        private int maxProps;

        public int MaxProps
        {
            get { return maxProps; }
            set { maxProps = value; }
        }
    }
    
}
