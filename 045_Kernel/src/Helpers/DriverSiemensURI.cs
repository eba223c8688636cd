/*
 * Exposes fields 0 to 2 of a CommURI's Item text, split on the '\xA8' character, as an address
 * string and two integer indexes for data type and simulation type. This is the same field layout
 * that DriverGESrtpURI uses. Each setter compares against the getter, and only on a change
 * rewrites its one field and raises SetChanged with the property name.
 */
namespace Kernel.Helpers
{
    public class DriverSiemensURI : CommURI, IDriverSiemensURI
    {
        public DriverSiemensURI(string uri) : base(uri) { }
        public string Address
        {
            get
            {
                return StringLine.GetElement(Item, 0, '\xA8');
            }
            set
            {
                if (Address != value)
                {
                    Item = StringLine.SetElement(Item, 0, value, '\xA8');
                    SetChanged("Address");
                }
            }
        }

        public int DataTypeIndex
        {
            get
            {
                return StringLine.GetElementInt(Item, 1, '\xA8');
            }
            set
            {
                if (DataTypeIndex != value)
                {
                    Item = StringLine.SetElementInt(Item, 1, value, '\xA8');
                    SetChanged("DataTypeIndex");
                }
            }
        }
        public int SimulationTypeIndex
        {
            get
            {
                return StringLine.GetElementInt(Item, 2, '\xA8');
            }
            set
            {
                if (SimulationTypeIndex != value)
                {
                    Item = StringLine.SetElementInt(Item, 2, value, '\xA8');
                    SetChanged("SimulationTypeIndex");
                }
            }
        }
    }

}
