/*
 * Maps numeric PLC data-type codes to the type names the driver uses, and logs a message when a
 * type is unsupported or swapped for another one. It also starts auto-read when the configuration
 * enables it, and chooses the libplctag PlcType from the family of the configured model. The log
 * helpers share the sendLogCallback field, and GetPlcType reads the configuration field.
 */
using System.Collections.Generic;
using libplctag;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Returns an empty string for unsupported or unknown codes, so callers must treat "" as
        /// "no usable type".
        /// </summary>
        private string GetPlcTypeName(uint num)
        {
            string type = "";
            // Formats the code as uppercase hex with no padding, so 0xC1 becomes "C1" and 0x20C1
            // becomes "20C1".
            string type_conv = num.ToString("X");

            // Only four-digit codes are cut down to their low byte: "20C1" becomes "C1", which
            // gives BOOL. Three-digit codes such as "1C1" are kept whole and matched by the
            // explicit cases below. Codes with five or more digits reach the default case.
            if (type_conv.Length == 4)
                type_conv = type_conv.Substring(2, 2);

            switch (type_conv)
            {
                case "C1": // BOOL
                // These three-digit forms keep the low byte C1 with an extra leading digit from 1
                // to 9. All of them map to BOOL.
                case "1C1":
                case "2C1":
                case "3C1":
                case "4C1":
                case "5C1":
                case "6C1":
                case "7C1":
                case "8C1":
                case "9C1":
                    type = "BOOL";
                    break;

                case "C2": // SINT
                    type = "SINT";
                    break;

                case "C3": // INT
                    type = "INT";
                    break;

                case "C4": // DINT
                    type = "DINT";
                    break;

                case "C5": // LINT
                    type = "LINT";
                    break;

                case "C6": // USINT
                    type = "USINT";
                    break;

                case "C7": // UINT
                    type = "UINT";
                    break;

                case "C8": // UDINT
                    type = "UDINT";
                    break;

                case "C9": // ULINT
                    type = "ULINT";
                    break;

                case "CA": // REAL
                    type = "REAL";
                    break;

                case "CB": // LREAL
                    type = "LREAL";
                    break;

                // Unsupported types log a message and leave type as "". The caller gets an empty
                // name, the same result as an unknown code.
                case "CC": // STIME
                    LogUnsupportedType("STIME");
                    break;

                case "CD": // DATE
                    LogUnsupportedType("DATE");
                    break;

                case "CE": // TIME_OF_DAY
                    LogUnsupportedType("TIME_OF_DAY");
                    break;

                case "CF": // DATE_AND_TIME
                    LogUnsupportedType("DATE_AND_TIME");
                    break;

                case "D0": // STRING
                    type = "STRING";
                    break;

                case "D1": // BYTE
                    // Substituted types log the original name and the replacement, then return the
                    // replacement. BYTE is read as SINT here.
                    LogTypeSubstitution("BYTE", "SINT");
                    type = "SINT";
                    break;

                case "D2": // WORD
                    LogTypeSubstitution("WORD", "INT");
                    type = "INT";
                    break;

                case "D3": // DWORD
                    type = "DWORD";
                    break;

                case "D4": // LWORD
                    LogUnsupportedType("LWORD");
                    break;

                case "D5": // STRING2
                    LogUnsupportedType("STRING2");
                    break;

                case "D6": // FTIME
                    LogUnsupportedType("FTIME");
                    break;

                case "D7": // LTIME
                    LogUnsupportedType("LTIME");
                    break;

                case "D8": // ITIME
                    LogUnsupportedType("ITIME");
                    break;

                case "D9": // STRINGN
                    LogTypeSubstitution("STRINGN", "STRING");
                    type = "STRING";
                    break;

                case "DA":
                    LogTypeSubstitution("STRINGI", "STRING");
                    type = "STRING";
                    break;

                case "DB": // TIME
                    LogUnsupportedType("TIME");
                    break;

                case "DC": // EPATH
                    LogUnsupportedType("EPATH");
                    break;

                case "DD": // ENGUNIT
                    LogUnsupportedType("ENGUNIT");
                    break;

                case "DE": // STRINGI
                    LogTypeSubstitution("STRINGI", "STRING");
                    type = "STRING";
                    break;

                // Unknown codes return "" without logging. The caller cannot tell them apart from
                // unsupported ones except by the missing log line.
                default:
                    type = "";
                    break;
            }

            return type;
        }

        private void LogUnsupportedType(string type)
        {
            // The callback is copied to a local first, so the null check and the call both use the
            // same delegate even if the field changes in between.
            SendLogHandler handler = sendLogCallback;
            if (handler != null)
                handler(1, string.Format("GetPLCTag - The type '{0}' is not treated by QUAMELIN ValroVo, so choose another type for it", type));
        }

        private void LogTypeSubstitution(string type, string newType)
        {
            SendLogHandler handler = sendLogCallback;
            if (handler != null)
                handler(1, string.Format("GetPLCTag - The type '{0}' is not treated by QUAMELIN ValroVo, so it was changed by '{1}'", type, newType));
        }

        /// <summary>
        /// Starts auto-read only when config is non-null and its AutoRead flag is set. Otherwise
        /// nothing happens.
        /// </summary>
        public int InitializeAutoRead(Configuration config, List<DriverItem> items, int autoReadInterval, bool readOnScreen)
        {
            if (config != null)
            {
                if (config.AutoRead)
                {
                    InitializeAutoReadAsync(config, items, autoReadInterval, readOnScreen);
                }
            }
            // Always returns 0, whether auto-read was started or skipped, and whatever
            // InitializeAutoReadAsync returns.
            return 0;
        }

        private PlcType GetPlcType()
        {
            // ControlLogix is the result when no configuration is set.
            PlcType system = PlcType.ControlLogix;

            if (configuration != null)
            {
                // The family index comes from the configured model name. Indexes 0 to 2 select
                // specific families.
                int index = GetPlcFamily(configuration.Model);

                switch (index)
                {
                    case 0:
                        system = PlcType.ControlLogix;
                        break;

                    case 1:
                        system = PlcType.Micro800;
                        break;

                    case 2:
                        system = PlcType.Plc5;
                        break;

                    // Index 3 and any other value, including negatives, fall back to Slc500.
                    case 3:
                    default:
                        system = PlcType.Slc500;
                        break;
                }
            }

            return system;
        }
    }
}
