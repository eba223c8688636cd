/*
 * Holds connection settings as a plain mutable object: an address, a port, two passwords, two trap
 * ports and three community strings, each behind a get/set property that reads or writes one
 * private field. Nothing is computed or checked here, so whatever a caller assigns is returned
 * unchanged.
 */
namespace DorvaRex
{
    public class Configuration
    {
        /// <summary>
        /// Unset string fields stay null and unset int fields stay 0, since no code here assigns
        /// them a starting value.
        /// </summary>
        private string ip;
        private int port;
        private string privPassword;
        private string authPassword;
        /// <summary>
        /// The two trap ports are stored apart from Port and from each other, and nothing here ties
        /// their values together.
        /// </summary>
        private int portTrapReceiver;
        private int portTrapSender;
        private string readCommunity;
        private string writeCommunity;
        private string trapCommunity;

        public string Ip
        {
            get
            {
                return this.ip;
            }
            set
            {
                this.ip = value;
            }
        }

        public int Port
        {
            get
            {
                return this.port;
            }
            // Stores the value as given with no range check, so 0, negative numbers or numbers
            // above 65535 are kept as they are.
            set
            {
                this.port = value;
            }
        }

        public string PrivPassword
        {
            get
            {
                return this.privPassword;
            }
            set
            {
                this.privPassword = value;
            }
        }

        public string AuthPassword
        {
            get
            {
                return this.authPassword;
            }
            set
            {
                this.authPassword = value;
            }
        }

        public int PortTrapReceiver
        {
            get
            {
                return this.portTrapReceiver;
            }
            set
            {
                this.portTrapReceiver = value;
            }
        }

        public int PortTrapSender
        {
            get
            {
                return this.portTrapSender;
            }
            set
            {
                this.portTrapSender = value;
            }
        }

        public string ReadCommunity
        {
            get
            {
                return this.readCommunity;
            }
            set
            {
                this.readCommunity = value;
            }
        }

        public string WriteCommunity
        {
            get
            {
                return this.writeCommunity;
            }
            set
            {
                this.writeCommunity = value;
            }
        }

        public string TrapCommunity
        {
            get
            {
                return this.trapCommunity;
            }
            set
            {
                this.trapCommunity = value;
            }
        }

        /// <summary>
        /// Leaves every field at its default, so a caller must set Ip, Port and the rest before
        /// use; for example new Configuration().Port is 0 and Ip is null.
        /// </summary>
        public Configuration()
        {
        }
    }
}
