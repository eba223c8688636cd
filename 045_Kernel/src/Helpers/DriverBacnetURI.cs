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
                // position in eDriverBacnetTypes.
                string ObjType = StringLine.GetElement(Item, 1, '\xA8');
                int value = Enum.GetNames(typeof(eDriverBacnetTypes)).ToList().IndexOf(ObjType);
                // An unknown or empty name falls back to the first enum entry instead of failing.
                if (value < 0)
                    return 0;
                return value;
            }
            set
            {
                if (ObjectIndex != value)
                {
                    // The setter writes the number itself, which the name lookup above does not
                    // match, so the getter then returns 0 unless the stored text is read
                    // elsewhere.
                    Item = StringLine.SetElementInt(Item, 1, value, '\xA8');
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
                if (!int.TryParse(StringLine.GetElement(Item, 3, '\xA8'), out index))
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
