using System.Collections.Generic;
using ErrorMessages;

namespace DorvaRex
{
    /// <summary>
    /// One tag to read or write. Every member starts unset, so Values is null until a list is
    /// assigned.
    /// </summary>
    public class DriverItem
    {
        private string irkc7xq0v0q;

        private string qelc7rDJ67f;

        private string pXSc7tOXqPa;

        private List<object> FFsc7lkAjsp;

        private int Ybkc7Bgyaa1;
        /// <summary>
        /// Name of tag in PLC
        /// </summary>
        public string Name { get => irkc7xq0v0q; set => irkc7xq0v0q = value; }

        /// <summary>
        /// The DataType of the tag
        /// </summary>
        public string TagType { get => qelc7rDJ67f; set => qelc7rDJ67f = value; }

        /// <summary>
        /// Quantity is held as text, not as a number.
        /// </summary>
        public string Quantity { get => pXSc7tOXqPa; set => pXSc7tOXqPa = value; }

        public List<object> Values { get => FFsc7lkAjsp; set => FFsc7lkAjsp = value; }

        public int Status { get => Ybkc7Bgyaa1; set => Ybkc7Bgyaa1 = value; }

        public DriverItem()
        {
        }
    }
}
