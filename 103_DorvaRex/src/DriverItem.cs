using System;
using System.Collections.Generic;

namespace DorvaRex
{
    /// <summary>
    /// One controller register as the driver sees it; every property is a plain field with no
    /// validation, so null strings, zero or negative lengths and a null value list are all kept as
    /// given.
    /// </summary>
    public class DriverItem
    {


        #region Properties

        // Registers: X,E,A,M,I,Q,DB:Word

        public string Register
        {
            get
            {
                return register;
            }

            set
            {
                register = value;
            }
        }


        // Number of driver item, or register number
        public int Number
        {
            get
            {
                return number;
            }

            set
            {
                number = value;
            }
        }


        // Address: 1.Addr where \' -\' separates words, \' .\' separates bits
        // 2.Registers with values '0'..'9'
        // Exam: 0 - register value, 1 - register on bit 1, 3.0 - register on word 3, byte 0
        // 4.Adresses '0'..'FF'
        // 5.Float Addr 10.2 (Siemens FU)
        public string Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
            }
        }


        // Type: Bool, Word, Int, DWord, Dint, Real, CH, Float

        public string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
            }
        }


        // Array Length

        public int Length
        {
            get
            {
                return length;
            }

            set
            {
                length = value;
            }
        }


        /// <summary>
        /// Holds the values last read for this item; the list reference is stored as passed, so the
        /// caller and the item share one list.
        /// </summary>
        public List<object> Values
        {
            get
            {
                return values;
            }

            set
            {
                values = value;
            }
        }


        /// <summary>
        /// Carries one of the codes from Errors.TableOfErrors.
        /// </summary>
        public int Status
        {
            get
            {
                return status;
            }
            set
            {
                // Setting the same code again is a no-op; a different code simply replaces the old
                // one.
                if (status == value)
                    return;

                status = value;
            }
        }

        #endregion

        #region Private Members
        private string register;

        private int number;

        private string address;

        private string type;

        private int length;

        private List<object> values;

        private int status;
        #endregion
    }
}
