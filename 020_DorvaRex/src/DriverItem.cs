/*
 * Describes one driver data point: the object name, instance number and property it targets, the
 * values read or written for it, and a status code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DorvaRex
{
    public class DriverItem
    {
        string _Object;
        public string Object { get => _Object; set { if (_Object == value) return; _Object = value; } }
        uint _Instance;
        public uint Instance { get => _Instance; set { _Instance = value; } }
        string _Property;
        public string Property { get => _Property; set { if (_Property == value) return; _Property = value; } }
        /// <summary>
        /// Values starts as null, because the constructor creates no list. Callers must assign one
        /// before adding to it.
        /// </summary>
        List<object> _Values; 
        public List<object> Values { get => _Values; set => _Values = value; }
        int _Status;
        public int Status
        {
            get => _Status;
            set
            {
                if (_Status == value) return;
                _Status = value;
            }
        }


        /// <summary>
        /// True only for the exact, case-sensitive text System_Parameters. A null Object gives
        /// false.
        /// </summary>
        public bool IsSystemParameters { get { return Object == "System_Parameters"; } }

        public DriverItem()
        {
        }
    }
}
