/*
 * Exposes fields 1 to 3 of a CommURI's Item text, split on the '\xA8' character, as an MQTT topic
 * string, a QoS byte and a retain flag. Each setter reads the current value first. Only when it
 * differs does the setter rewrite that one field and call SetChanged with the property name. Field
 * 0 is neither read nor written here.
 */
namespace Kernel.Helpers
{
    public class DriverMqttURI : CommURI, IDriverMqttURI
    {
        public DriverMqttURI(string uri) : base(uri) { }
        public string Topic
        {
            get
            {
                return StringLine.GetElement(Item, 1, '\xA8');
            }
            set
            {
                if (Topic != value)
                {
                    Item = StringLine.SetElement(Item, 1, value, '\xA8');
                    SetChanged("Topic");
                }
            }
        }
        public byte QoS
        {
            get
            {
                return StringLine.GetElementByte(Item, 2, '\xA8');
            }
            set
            {
                if (QoS != value)
                {
                    Item = StringLine.SetElementByte(Item, 2, value, '\xA8');
                    SetChanged("QoS");
                }
            }
        }
        public bool Retain
        {
            get
            {
                return StringLine.GetElementBool(Item, 3, '\xA8');
            }
            set
            {
                if (Retain != value)
                {
                    Item = StringLine.SetElementBool(Item, 3, value, '\xA8');
                    SetChanged("Retain");
                }
            }
        }
    }

}
