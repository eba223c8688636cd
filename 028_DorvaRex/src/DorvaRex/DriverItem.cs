/*
 * Describes one PLC tag to read or write: its name, its data type, a quantity kept as a string, a
 * list of values and an integer status. It is a plain holder with no logic or validation.
 */
using System.Collections.Generic;
using ErrorMessages;

namespace DorvaRex
{
    public class DriverItem
    {
        private string name;

        private string tagType;

        private string quantity;

        /// <summary>
        /// The constructor never creates this list, so it is null until a caller assigns one.
        /// </summary>
        private List<object> values;

        private int status;
        /// <summary>
        /// Name of tag in PLC
        /// </summary>
        public string Name { get => name; set => name = value; }

        /// <summary>
        /// The DataType of the tag
        /// </summary>
        public string TagType { get => tagType; set => tagType = value; }

        public string Quantity { get => quantity; set => quantity = value; }

        public List<object> Values { get => values; set => values = value; }

        public int Status { get => status; set => status = value; }

        public DriverItem()
        {
        }
    }
}
