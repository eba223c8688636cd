using System;
using System.Linq;

namespace Kernel.Helpers
{
    public class DriverBacnetURI : CommURI, IDriverBacnetURI
    {
        public DriverBacnetURI(string uri) : base(uri) { }
        public int ObjectIndex
        {
            get
            {
                // Field 1 holds the object type by enum name, so the getter maps that name to its
                // position in eDriverBacnetTypes (the list without the grid's alias names).
                string ObjType = StringLine.GetElement(Item, 1, '\xA8');
                int value = Enum.GetNames(typeof(Kernel.eDriverBacnetTypes)).ToList().IndexOf(ObjType);
                // An unknown or empty name falls back to the first enum entry instead of failing.
                if (value < 0)
                    return 0;
                return value;
            }
            set
            {
                if (ObjectIndex != value)
                {
                    // The enum name at that position is written back, so reading it again goes
                    // through the name lookup and yields the same index.
                    Item = StringLine.SetElement(Item, 1, Enum.GetNames(typeof(Kernel.eDriverBacnetTypes)).ElementAtOrDefault(value) ?? value.ToString(), '\xA8');
                    SetChanged("ObjectIndex");
                }
            }
        }
        public string Instance
        {
            get
            {
                return StringLine.GetElement(Item, 2, '\xA8');
            }
            set
            {
                if (Instance != value)
                {
                    Item = StringLine.SetElement(Item, 2, value, '\xA8');
                    SetChanged("Instance");
                }
            }
        }

        public int PropertyIndex
        {
            get
            {
                int index;
                // Field 3 may hold either a number or a property name; a name is parsed against
                // the enum type of the first property listed for the current object type, so
                // changing ObjectIndex changes how this field reads.
                if (!int.TryParse(StringLine.GetElement(Item, 3, '\xA8'), out index) && !string.IsNullOrEmpty(StringLine.GetElement(Item, 3, '\xA8')))
                    index = (int)Enum.Parse((BacnetHelper.getObjectProperties(ObjectIndex) as Array).GetValue(0).GetType(), StringLine.GetElement(Item, 3, '\xA8'));
                return index;
            }
            set
            {
                if (PropertyIndex != value)
                {
                    Item = StringLine.SetElementInt(Item, 3, value, '\xA8');
                    SetChanged("PropertyIndex");
                }
            }
        }

        #region UI
        /// <summary>
        /// Held only in memory for the editor and never written into Item.
        /// </summary>
        private object PropertySourceValue;
        public object PropertySource
        {
            get { return PropertySourceValue; }
            set { PropertySourceValue = value; }
        }
        #endregion

    }

}
