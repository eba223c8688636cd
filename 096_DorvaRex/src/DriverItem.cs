/*
 * Holds one driver entry as plain data: I/O parameter, address, type, length, read/write mode, a
 * list of values and an integer status. Each property passes straight through to its backing field
 * with no checks, so any validation has to happen in the code that uses it.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        // ===================================================================================================
        // PROPERTIES
        private string _io;
        public string IoParam
        {
            get { return _io; }
            set
            {
                _io = value;
            }
        }
        private string _address;
        public string Address
        {
            get { return _address; }
            set
            {
                _address = value;
            }
        }
        private string _type;
        public string Type
        {
            get { return _type; }
            set
            {
                _type = value;
            }
        }
        /// <summary>
        /// Stored as ushort, so the length can only range from 0 to 65535.
        /// </summary>
        private ushort _length;
        public ushort Length
        {
            get { return _length; }
            set
            {
                _length = value;
            }
        }
        private string _rw;
        public string ReadWriteMode
        {
            get { return _rw; }
            set
            {
                _rw = value;
            }
        }
        /// <summary>
        /// The setter stores the list reference it is given, so changes made through either
        /// reference are visible through both; the field stays null until something is assigned.
        /// </summary>
        private List<object> _values;
        public List<object> Values
        {
            get { return _values; }
            set
            {
                _values = value;
            }
        }
        private int _status;
        public int Status
        {
            get { return _status; }
            set
            {
                _status = value;
            }
        }

    }
}
