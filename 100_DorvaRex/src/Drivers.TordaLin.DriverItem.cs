/*
 * Describes one item the driver works with: a topic with its QoS and retain flag, a list of values
 * and an integer status, each kept in a private auto-property behind a pass-through public
 * property.
 */
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        private string _Topic { get; set; }
        private byte _QoS { get; set; }
        private bool _Retain { get; set; }
        private List<object> _Values { get; set; }
        private int _Status { get; set; }

        public string Topic
        {
            get
            {
                return _Topic;
            }
            set
            {
                _Topic = value;
            }
        }
        public byte QoS
        {
            get
            {
                return _QoS;
            }
            set
            {
                _QoS = value;
            }
        }
        public bool Retain
        {
            get
            {
                return _Retain;
            }
            set
            {
                _Retain = value;
            }
        }
        /// <summary>
        /// Stays null until a list is assigned, because the constructor creates none; callers must
        /// set it before adding values.
        /// </summary>
        public List<object> Values
        {
            get
            {
                return _Values;
            }
            set
            {
                _Values = value;
            }
        }
        /// <summary>
        /// Defaults to 0; no meaning for the number is defined here.
        /// </summary>
        public int Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        public DriverItem()
        {
        }

    }
}
