/*
 * Holds one item's data as plain mutable properties with no checks on what is set: an I/O kind, an
 * address and a type as strings, a length, a list of values and an integer status.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        private string ioValue;
        public string Io
        { get { return ioValue; } set { ioValue = value; } }

        private string addressValue;
        public string Address
        { get { return addressValue; } set { addressValue = value; } }

        private string type;
        public string Type
        {
            get { return type; }
            set
            {
                this.type = value;
            }
        }

        private ushort length;

        public ushort Length
        {
            get { return length; }
            set { length = value; }
        }

        /// <summary>
        /// The list holds objects, so values of any type fit; it is null until a list is set.
        /// </summary>
        private List<object> values;

        public List<object> Values
        {
            get { return values; }
            set { values = value; }
        }

        private int status;

        public int Status
        {
            get { return status; }
            set { status = value; }
        }


    }
}
