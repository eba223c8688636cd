/*
 * Describes one driver I/O item through six settable properties: I/O and address strings, a type
 * string, a 16-bit length, a list of values and an integer status. None validates its input, so
 * callers must keep the fields consistent.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        private string _io;

        private string _address;

        private string _type;

        private UInt16 _length;

        private List<Object> _values;

        private int _status;

        public string Io
        {
            get
            {
                return _io;
            }
            set
            {
                _io = value;
            }
        }
        public string Address
        { 
        
            get 
            {
                return _address;
            }
            set
            { 
                _address = value;  
            }
        }
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                _type = value;
            }
        }
        /// <summary>
        /// UInt16 limits Length to 0 through 65535, and nothing here ties it to the number of
        /// entries in Values.
        /// </summary>
        public UInt16 Length
        { 
            get 
            {
                return _length;
            }
            set
            { 
                _length = value; 
            }
        }
        /// <summary>
        /// Returns the stored list itself, so a caller adding to it changes this item; it is null
        /// until assigned.
        /// </summary>
        public List<Object> Values
        {
            get
            {
                return _values;
            }

            set
            {
                _values = value;
            }
        }

        public int Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }
    }
}
