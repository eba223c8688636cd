/*
 * Exposes fields 1 to 4 of a CommURI's '\xA8'-separated Item text as properties: an address as
 * text in field 2, and a length in field 4. Fields 1 and 3 hold enum names, which are turned into
 * positions in eDriverIO and eDriverType. Each setter compares with the getter's result, and only
 * on a difference rewrites its field and calls SetChanged with the property name.
 */
using System;
using System.Linq;

namespace Kernel.Helpers
{
    public class DriverModbusURI : CommURI, IDriverModbusURI
    {
        public DriverModbusURI(string uri) : base(uri) { }
        public string Address
        {
            get
            {
                return StringLine.GetElement(Item, 2, '\xA8');
            }
            set
            {
                if (Address != value)
                {
                    Item = StringLine.SetElement(Item, 2, value, '\xA8');
                    SetChanged("Address");
                }
            }
        }
        public int IOIndex
        {
            get
            {
                string type = StringLine.GetElement(Item, 1, '\xA8');
                int value = Enum.GetNames(typeof(eDriverIO)).ToList().IndexOf(type);
                // A name not found in eDriverIO, such as an empty field, reads as index 0, so the
                // first enum member is the default.
                if (value < 0)
                    return 0;
                return value;
            }
            set
            {
                if (IOIndex != value)
                {
                    // The enum name at that position is written back, so reading it again goes
                    // through the name lookup and yields the same index.
                    Item = StringLine.SetElement(Item, 1, Enum.GetNames(typeof(eDriverIO)).ElementAtOrDefault(value) ?? value.ToString(), '\xA8');
                    SetChanged("IOIndex");
                }
            }
        }
        public int TypeIndex
        {
            get
            {
                string type = StringLine.GetElement(Item, 3, '\xA8');
                int value = Enum.GetNames(typeof(eDriverType)).ToList().IndexOf(type);
                if (value < 0)
                    return 0;
                return value;
            }
            set
            {
                if (TypeIndex != value)
                {
                    // An index past the end of eDriverType's names is stored as its digits; the
                    // getter then finds no such name and reports 0.
                    Item = StringLine.SetElement(Item, 3, Enum.GetNames(typeof(eDriverType)).ElementAtOrDefault(value) ?? value.ToString(), '\xA8');
                    SetChanged("TypeIndex");
                }
            }
        }
        public int Length
        {
            get
            {
                int value = StringLine.GetElementInt(Item, 4, '\xA8');
                // Values below 1 read as 1, so setting 1 while the field holds 0 finds no
                // difference and writes nothing.
                if (value >= 1)
                    return value;
                return 1;
            }
            set
            {
                if (Length != value)
                {
                    Item = StringLine.SetElementInt(Item, 4, value, '\xA8');
                    SetChanged("Length");
                }
            }
        }
    }

}
