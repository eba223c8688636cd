/*
 * Validates a Modbus address typed into a bound field as a whole number from 1 to 65535, which may
 * be followed by a dot and a bit number when AcceptBit is set. Validate rejects null or empty
 * input first. When allowed, it splits off and parses the bit part, then parses the remaining
 * address as a ushort and rejects zero; each failure returns its own StringTable message.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Internationalization;

namespace WPFHelpers.Validation
{
    /// <summary>
    /// Custom validation rule for modbus addresses validation
    /// </summary>
    public class DriverModbusAddressValidationRules : ValidationRule
    {
        /// <summary>
        /// False by default, so a dotted value such as '40001.3' fails the address parse with the
        /// invalid-number message.
        /// </summary>
        private bool acceptBit = false;

        public bool AcceptBit
        {
            get
            {
                return acceptBit;
            }
            set
            {
                acceptBit = value;
            }
        }
        /// <summary>
        /// Default CTOR
        /// </summary>
        public DriverModbusAddressValidationRules()
        {

        }

        /// <summary>
        /// Overrides the validating method of the base class
        /// </summary>
        /// <param name="value"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ushort aux;
            string valueAddr;
            ushort valueBit;

            if (value == null)
            {
                return new ValidationResult(false, StringTable.DriverModbusAddressValidationRules_CannotBeEmpty);
            }

            if (value.ToString() == "")
            {
                return new ValidationResult(false, StringTable.DriverModbusAddressValidationRules_CannotBeEmpty);
            }

            valueAddr = value.ToString();

            if (AcceptBit)
            {
                if (value.ToString().Contains('.'))
                {
                    // Two or more dots, e.g. '1.2.3', give three or more parts and are rejected.
                    if (valueAddr.Split('.').Length > 2)
                    { 
                        return new ValidationResult(false, StringTable.DriverModbusAddressValidationRules_Wrong);
                    }

                    string valueStr = value.ToString().Split('.')[1];
                    // The bit only has to parse as a ushort, 0 to 65535; its value is not checked
                    // further.
                    if (!ushort.TryParse(valueStr, out valueBit))
                    {
                        return new ValidationResult(false, StringTable.DriverModbusAddressValidationRules_UShort);
                    }

                    // For '40001.3' the address checked below becomes '40001'.
                    valueAddr = valueAddr.Split('.')[0];
                }
            }

            // Values above 65535, such as '70000', and non-numeric text fail here.
            if (!ushort.TryParse(valueAddr, out aux))
            {
                return new ValidationResult(false, StringTable.DriverModbusAddressValidationRules_InvalidNumber);
            }

            // A parsed 0 is the only value left to reject, since ushort cannot be negative.
            if (aux < 1)
            {
                return new ValidationResult(false, StringTable.DriverModbusAddressValidationRules_Zero);
            }
            
            return new ValidationResult(true, null);
        }
    }
}
