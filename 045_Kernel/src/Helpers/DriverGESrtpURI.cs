/*
 * Wraps a CommURI and exposes the first three fields of its Item text, split on the '\xA8'
 * character, as typed properties: a tag name as text in field 0, and the data format and
 * simulation type as integers in fields 1 and 2. Each setter first reads the current value. Only
 * when that value differs does it rewrite its one field and call SetChanged with the property's
 * name.
 */
namespace Kernel.Helpers
{
    public class DriverGESrtpURI : CommURI, IDriverGESrtpURI
    {
        public DriverGESrtpURI(string uri) : base(uri) { }
        public string TagName
        {
            get
            {
                return StringLine.GetElement(Item, 0, '\xA8');
            }
            set
            {
                if (TagName != value)
                {
                    Item = StringLine.SetElement(Item, 0, value, '\xA8');
                    SetChanged("TagName");
                }
            }
        }
        public int DataFormatIndex
        {
            get
            {
                return StringLine.GetElementInt(Item, 1, '\xA8');
            }
            set
            {
                if (DataFormatIndex != value)
                {
                    Item = StringLine.SetElementInt(Item, 1, value, '\xA8');
                    SetChanged("DataFormatIndex");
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
