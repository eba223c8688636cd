/*
 * Describes one tag to read or write: its name, type, quantity, value list and status code. All
 * are plain settable properties with no validation, and the quantity is kept as a string.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        private string _name;
        private string _tagType;
        private string _quantity;
        /// <summary>
        /// Stays null until a caller assigns a list, because neither the field nor the property
        /// creates one.
        /// </summary>
        private List<object> _values;
        private int _status;

        public string Name { get => _name; set => _name = value; }
        public string TagType { get => _tagType; set => _tagType = value; }
        public string Quantity { get => _quantity; set => _quantity = value; }
        public List<object> Values { get => _values; set => _values = value; }
        public int Status { get => _status; set => _status = value; }
    }
}
