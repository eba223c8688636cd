/*
 * Turns the communication text stored on a tag into an item string for the document's driver type.
 * UpdateOldCommunication reads the text from an ITag or a DynamicVector and splits it on tabs. It
 * then splits the third field on '¨' and hands the pieces to a builder chosen by DriverType. Most
 * builders map numeric codes to names and join the results with '¨'. Null comes back when no
 * recompile is needed, the text is missing, or the driver type is not listed; a builder given the
 * wrong number of pieces returns an empty string instead.
 */
using Kernel;
using Kernel.Helpers;
using Kernel.Tag;
using System;

namespace DriverEditor
{
    public partial class DriverDocument : IDriverDocument, IDriverAsDeviceDocument
    {
        public String UpdateOldCommunication(ITypeString tag)
        {
            // When NeedRecompileDll is false, the tag is never inspected.
            if (!NeedRecompileDll)
                return null;
            string str = null;
            // ITag is tested first, so a tag matching both types is read through Comm.ValueString.
            // A tag matching neither leaves str null and ends at the empty check below.
            if (tag is ITag)
            {
                ITag itag = tag as ITag;
                str = itag.Comm.ValueString;
            }
            else if (tag is DynamicVector)
            {
                var v = tag as DynamicVector;
                str = v.Comm;
            }
            String communicateAddress = str;
            if (string.IsNullOrEmpty(communicateAddress))
                return null;
            var array = communicateAddress.Split('\t');
            // At least three tab fields are needed because only index 2 holds the address. For
            // example, "x\ty\t40001¨3¨1¨z" yields {"40001","3","1","z"}.
            if (array.Length <= 2)
                return null;
            var arrayAddress = array[2].Split('¨');
            var deviceType = this.DriverType;
            
            // The comparison is exact and case-sensitive. "AB" and "Allen-Bradley" share one
            // handler.
            switch (deviceType)
            {
                case "Snmp":
                    return this.BuildSnmpItem(arrayAddress);
                case "AB":
                case "Allen-Bradley":
                    return this.FormatDataTypeEntry(arrayAddress);
                case "Modbus":
                    return this.BuildModbusItem(arrayAddress);
                case "Bacnet":
                    return this.BuildDriverPropertyKey(arrayAddress);
                case "Siemens":
                    // Siemens is the only case that also passes the tag's StringType.
                    return this.updateOldSiemensItems(arrayAddress, tag.StringType);
                case "Mqtt":
                    return this.BuildMqttItem(arrayAddress);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Element 4 (empty if absent) comes first, followed by element 0; non-Boolean types add
        /// elements 1, 2 and 3, with 2 and 3 joined by a comma. For example,
        /// {"DB1","10","2","0","S1"} gives "S1¨DB1¨10¨2,0". Unlike the other builders, the result
        /// has no leading '¨'. Non-Boolean input needs at least four elements.
        /// </summary>
        string updateOldSiemensItems(string[] arrayAddress, string type)
        {
            return type switch
            {
                "Boolean" => $"{((arrayAddress.Length > 4) ? arrayAddress[4] : string.Empty)}¨{arrayAddress[0]}",
                _ => $"{((arrayAddress.Length > 4) ? arrayAddress[4] : string.Empty)}¨{arrayAddress[0]}¨{arrayAddress[1]}¨{arrayAddress[2]},{arrayAddress[3]}",
            };
        }

        String BuildMqttItem(String[] a)
        {
            String result = String.Empty;
            // Exactly three pieces are required: {"a","b","c"} gives "¨a¨b¨c".
            if (a != null && a.Length == 3)
            {
                result += "¨" + 
                    a[0] + "¨" + 
                    a[1] + "¨" + 
                    a[2];
            }
            return result;
        }

        string BuildModbusItem(string[] a)
        {
            string result = string.Empty;
            if (a != null && a.Length == 4)
            {
                result += "¨";
                // a[1] is the area code and a[2] is the data type. Unknown codes are copied
                // through unchanged. For example, {"40001","3","1","z"} gives
                // "¨HoldingRegister¨40001¨Word¨z".
                switch (a[1])
                {
                    case "0": result += "CoilStatus"; break;
                    case "1": result += "InputStatus"; break;
                    case "2": result += "InputRegister"; break;
                    case "3": result += "HoldingRegister"; break;
                    default: result += a[1]; break;
                }
                result += "¨";
                result += a[0] + "¨";
                switch (a[2])
                {
                    case "0": result += "bit"; break;
                    case "1": result += "Word"; break;
                    case "2": result += "DWord"; break;
                    case "3": result += "String"; break;
                    case "4": result += "Float"; break;
                    default: result += a[2]; break;
                }
                result += "¨";
                result += a[3];
            }
            return result;
        }
        string BuildSnmpItem(string[] a)
        {
            string result = string.Empty;
            if (a != null && a.Length == 5)
            {
                result += "¨";
                string str = a[0];
                // Any version code other than 0, 1 or 2 falls back to v1.
                if (str == "0")
                {
                    result += "v1";
                }
                else if (str == "1")
                {
                    result += "v2";
                }
                else if (str == "2")
                {
                    result += "v3";
                }
                else
                {
                    result += "v1";
                }
                result += "¨" + a[1] + "¨";

                string type = a[2];
                // Unlike Modbus, unknown codes here and in the next switch fall back to a default
                // (INT, COLDSTART) instead of being copied through.
                switch (type)
                {
                    case "0":
                        result += "INT"; break;
                    case "1":
                        result += "OCTETSTRING"; break;
                    case "2":
                        result += "OCTETSTRINGHEX"; break;
                    case "3":
                        result += "OID"; break;
                    case "4":
                        result += "IPADDRESS"; break;
                    case "5":
                        result += "COUNTER32"; break;
                    case "6":
                        result += "GAUGE"; break;
                    case "7":
                        result += "TIMETICKS"; break;
                    case "8":
                        result += "OPAQUE"; break;
                    case "9":
                        result += "COUNTER64"; break;
                    case "10":
                        result += "UINT"; break;
                    default:
                        result += "INT"; break;
                }
                result += "¨";

                switch (a[3])
                {
                    case "0":
                        result += "COLDSTART"; break;
                    case "1":
                        result += "WARMSTART"; break;
                    case "2":
                        result += "LINKDOWN"; break;
                    case "3":
                        result += "LINKUP"; break;
                    case "4":
                        result += "AUTHFAIL"; break;
                    default:
                        result += "COLDSTART"; break;
                }
                // a[4] is appended as-is as the last field.
                result += "¨" + a[4];
            }
            return result;
        }
    }
}
