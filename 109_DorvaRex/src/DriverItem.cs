/*
 * Holds one driver item's settings as plain get/set properties over private fields, with no
 * validation or logic between them.
 */
using System;
using System.Collections.Generic;

namespace DorvaRex
{
    public class DriverItem
    {
        private int _order;
        private string _type;
        private string _tx_rx;
        private int _length;
        private List<object> _values;
        private int _status;

        public int Order
        {
            get => _order;
            set => _order = value;
        }

        public string Type
        {
            get => _type;
            set => _type = value;
        }

        public string Tx_Rx
        {
            get => _tx_rx;
            set => _tx_rx = value;
        }

        public int Length
        {
            get => _length;
            set => _length = value;
        }

        /// <summary>
        /// Values is null until assigned, and the setter keeps the caller's list reference, so
        /// changes made through that list show up here too.
        /// </summary>
        public List<object> Values
        {
            get => _values;
            set => _values = value;
        }

        public int Status
        {
            get => _status;
            set => _status = value;
        }
    }
}
