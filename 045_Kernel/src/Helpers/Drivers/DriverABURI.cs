/*
 * Exposes five typed settings of an AB driver URI, each stored as one field of the '¨'-separated
 * Item string inherited from CommURI. Each setter reads the current value, rewrites its field in
 * Item, and calls SetChanged with a property name only when the value actually differed.
 */
using ConfigSuite.RuntimeConfiguration;

namespace Kernel.Helpers.Drivers
{
    public class DriverABURI : CommURI, IDriverABURI
    {
        /// <summary>
        /// Parsing of the URI string is left to CommURI; the properties below work on its Item.
        /// </summary>
        public DriverABURI(string uri)
            : base(uri)
        {
        }
        
        public string Address
        {
            get
            {
                // Field 0 of Item holds the address text.
                return StringLine.GetElement(this.Item, 0, '¨');
            }
            set
            {
                // Computed before the write, since reading afterwards would always match the new
                // value.
                bool changed = (this.Address != value);
                this.Item = StringLine.SetElement(this.Item, 0, value, '¨');
                if (changed)
                {
                    this.SetChanged("Address");
                }
            }
        }
        
        public int TagTypeIndex
        {
            get
            {
                // Field 1, read as an integer.
                return StringLine.GetElementInt(this.Item, 1, '¨');
            }
            set
            {
                bool changed = (this.TagTypeIndex != value);
                this.Item = StringLine.SetElementInt(this.Item, 1, value, '¨');
                if (changed)
                {
                    this.SetChanged("DataTypeIndex");
                }
            }
        }

        public int SimulationTypeIndex
        {
            get
            {
                // Field 2, read as an integer.
                return StringLine.GetElementInt(this.Item, 2, '¨');
            }
            set
            {
                bool changed = (this.SimulationTypeIndex != value);
                this.Item = StringLine.SetElementInt(this.Item, 2, value, '¨');
                if (changed)
                {
                    this.SetChanged("SimulationTypeIndex");
                }
            }
        }

        public bool IsABLegacy
        {
            get
            {
                // Field 3, read as a boolean.
                return StringLine.GetElementBool(this.Item, 3, '¨');
            }
            set
            {
                bool changed = (this.IsABLegacy != value);
                this.Item = StringLine.SetElementBool(this.Item, 3, value, '¨');
                if (changed)
                {
                    this.SetChanged("IsABLegacy");
                }
            }
        }

        public string Quantity
        {
            get
            {
                // Field 4 holds the quantity as text, not as a number.
                return StringLine.GetElement(this.Item, 4, '¨');
            }
            set
            {
                bool changed = (this.Quantity != value);
                this.Item = StringLine.SetElement(this.Item, 4, value, '¨');
                if (changed)
                {
                    this.SetChanged("Quantity");
                }
            }
        }

    }
}
