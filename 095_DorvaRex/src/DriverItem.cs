/*
 * Holds one driver entry as a mutable set of properties (a tag, an address, a type name, a length,
 * a list of values and an integer status) with no checks or logic linking them.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        string io;
        public string Tag
        {
            get { return io; }
            set { io = value; }
        }
        string address;
        public string Address
        {
            get { return address; }
            set { address = value; }
        }
        string type;
        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        ushort length;
        public ushort Length
        {
            get { return length; }
            set { length = value; }
        }
        List<Object> values;
        public List<Object> Values
        {
            get { return values; }
            set { values = value; }
        }
        int status;
        public int Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// The constructor sets nothing, so Values stays null and Length and Status stay zero until
        /// a caller assigns them.
        /// </summary>
        public DriverItem()
        {
        }
    }
}
