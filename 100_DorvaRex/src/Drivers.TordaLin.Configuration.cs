/*
 * Holds the driver's connection settings: host address, port, client id, user credentials, a
 * client certificate with its password, and a group of will settings (enabled flag, topic,
 * message, QoS level and retain flag). Each public property simply reads or writes a private
 * auto-property with the same meaning, so nothing is validated or converted when a value is
 * assigned. A new instance starts with every string null, both numbers 0 and every flag false.
 * Callers fill it in property by property after the parameterless constructor.
 */
namespace DorvaRex
{
    public class Configuration
    {
        /// <summary>
        /// The backing members are private auto-properties rather than plain fields; they behave
        /// the same here because no accessor adds any logic.
        /// </summary>
        private string _ip { get; set; }
        private int _port { get; set; }
        private string _clientId { get; set; }
        private string _user { get; set; }
        private string _password { get; set; }
        private string _ClientCert { get; set; }
        private string _ClientCertPassword { get; set; }
        private bool _willRetain { get; set; }
        private byte _willQosLevel { get; set; }
        private bool _willEnabled { get; set; }
        private string _willTopic { get; set; }
        private string _willMessage { get; set; }

        public string Ip
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
            }
        }
        /// <summary>
        /// Any int is accepted, including the default 0 and values outside 1–65535, the range named
        /// by error 13 in Errors.TableOfErrors.
        /// </summary>
        public int Port
        {
            get
            {
                return _port;
            }
            set
            {
                _port = value;
            }
        }
        public string ClientId
        {
            get
            {
                return _clientId;
            }
            set
            {
                _clientId = value;
            }
        }

        public string User
        {
            get
            {
                return _user;
            }
            set
            {
                _user = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }
        public string ClientCert
        {
            get
            {
                return _ClientCert;
            }
            set
            {
                _ClientCert = value;
            }
        }

        public string ClientCertPassword
        {
            get
            {
                return _ClientCertPassword;
            }
            set
            {
                _ClientCertPassword = value;
            }
        }

        public bool WillRetain
        {
            get
            {
                return _willRetain;
            }
            set
            {
                _willRetain = value;
            }
        }
        /// <summary>
        /// Stored as a byte, so any value from 0 to 255 is accepted; nothing here narrows it
        /// further.
        /// </summary>
        public byte WillQosLevel
        {
            get
            {
                return _willQosLevel;
            }
            set
            {
                _willQosLevel = value;
            }
        }
        public bool WillEnabled
        {
            get
            {
                return _willEnabled;
            }
            set
            {
                _willEnabled = value;
            }
        }
        public string WillTopic
        {
            get
            {
                return _willTopic;
            }
            set
            {
                _willTopic = value;
            }
        }
        public string WillMessage
        {
            get
            {
                return _willMessage;
            }
            set
            {
                _willMessage = value;
            }
        }

        /// <summary>
        /// Leaves every setting at its type default; no property has to be set before another.
        /// </summary>
        public Configuration()
        {
        }
    }
}
