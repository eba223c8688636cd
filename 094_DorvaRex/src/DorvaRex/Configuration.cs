/*
 * Carries connection settings as four plain properties, each reading and writing its own backing
 * field with no checks, so the strings start null and Port starts at zero until set.
 */
using System;

namespace DorvaRex
{
    public class Configuration
    {
        private string _type;

        private string _ip;

        private int _port;

        private string _frame;

        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public int Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string Frame
        {
            get { return _frame; }
            set { _frame = value; }
        }
    }
}
