/*
 * Sets default connection settings for a driver document and turns stored item and device settings
 * into "¨"-separated entry strings and named device properties. The constructor creates the empty
 * property list and logic map. BuildDeviceProperties later appends to that list, so it relies on
 * the constructor having run. updateOldSiemensItems and FormatDataTypeEntry each take a split
 * parameter array and return one entry string. They return an empty string when the array is null
 * or has the wrong length.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using Kernel;
using Kernel.Logic;
using DriverEditor;
using DriverEditor.Objects;
using Editors;
using ConfigSuite;
using Kernel.Helpers;
using Kernel.Tag;
using System.Windows;
using DriverEditor.Objects.Properties;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Runs once per type, before the first instance is built, so every document shares one
        /// logical factory.
        /// </summary>
        static DriverDocument()
        {
            _logicalFactory = new LogicalFactory();
        }

        public DriverDocument() : base()
        {
            enable = "TRUE";
            ipAddress = "127.0.0.1";
            portNumber = 502;
            refreshTimeReadFlag = true;
            refreshTime = 1000;
            tagChangedFlag = true;

            //SNMP
            snmpTrapPortReceiver = 161;
            snmpTrapPortSender = 162;
            snmpReadCommunity = "public";
            snmpWriteCommunity = "public";

            bacnetDeviceId = "";
            mqttDeviceId = "";
            mqttUser = "";
            mqttPassword = "";

            timeout = 1000;
            subscribeItems = "TRUE";
            // The property list starts empty, and BuildDeviceProperties appends to it.
            documentProperties = new List<DriverDocumentProperty>();

            propsDocumentLogics = new Dictionary<int, ILogicalExpr>();
        }

        /// <summary>
        /// Needs exactly three parts. If prms[2] is one of the listed type names, the result keeps
        /// prms[1] and that type. Otherwise the type is inferred from the address in prms[0], and
        /// prms[0] itself is kept in the result.
        /// </summary>
        public string updateOldSiemensItems(string[] prms, string tagType)
        {
            string sTheRes = string.Empty;
            string sType = string.Empty;
            string sTagAddr = string.Empty;

            if ((prms != null) && (prms.Length == 3))
            {
                var tmpTypesList = new List<string>() { "Bool", "Byte", "Date", "DInt", "DWord", "Int", "LReal", "Real", "SInt", "UDInt", "USInt", "Word" };
                // The match is case-sensitive, so "bool" is not in the list and falls through to
                // address-based inference.
                if (tmpTypesList.Contains(prms[2]))
                {
                    sTheRes = "¨" + prms[1] + "¨" + prms[2];
                }
                else
                {
                    // Stays "Byte" when no prefix below matches, e.g. an address left as "1.DBW4"
                    // after "DB" is stripped.
                    sType = "Byte";
                    sTagAddr = prms[0];

                    // These prefix checks are case-sensitive, unlike the type checks below. Only
                    // one area prefix is removed: for "MW10" this leaves "W10".
                    if (sTagAddr.StartsWith("M") || sTagAddr.StartsWith("T") || sTagAddr.StartsWith("Z") || sTagAddr.StartsWith("C")
                        || sTagAddr.StartsWith("I") || sTagAddr.StartsWith("E") || sTagAddr.StartsWith("A") || sTagAddr.StartsWith("Q"))
                        sTagAddr = sTagAddr.Substring(1);
                    else if (sTagAddr.StartsWith("SM") || sTagAddr.StartsWith("DB"))
                        sTagAddr = sTagAddr.Substring(2);

                    // Drops only the leading S or U from a signed or unsigned size marker, so
                    // "UW2" becomes "W2" and is then typed by its W.
                    if (sTagAddr.StartsWith("SB") || sTagAddr.StartsWith("SW") || sTagAddr.StartsWith("SD")
                        || sTagAddr.StartsWith("UB") || sTagAddr.StartsWith("UW") || sTagAddr.StartsWith("UD"))
                        sTagAddr = sTagAddr.Substring(1);

                    // Order matters here: "DW" must be tested before plain "D", or every double
                    // word would take the "D" branch. For example, "MW10" gives "W10", which
                    // yields Word, and the result is "¨MW10¨Word".
                    if (sTagAddr.ToUpper().StartsWith("X"))
                    {
                        sType = "Bool";
                    }
                    else if (sTagAddr.ToUpper().StartsWith("B"))
                    {
                        sType = "Byte";
                    }
                    else if (sTagAddr.ToUpper().StartsWith("W"))
                    {
                        sType = "Word";
                    }
                    else if (sTagAddr.ToUpper().StartsWith("DW"))
                    {
                        sType = "DWord";
                    }
                    else if (sTagAddr.ToUpper().StartsWith("D"))
                    {
                        // A "D" address is Real for analog tags and DWord otherwise. For example,
                        // "MD4" gives "D4", which is Real when tagType is "Analog".
                        if (tagType == EnumTagType.Analog.ToString())
                            sType = "Real";
                        else
                            sType = "DWord";
                    }
                    else if (sTagAddr.ToUpper().StartsWith("F"))
                    {
                        sType = "Real";
                    }
                    else if (sTagAddr.ToUpper().StartsWith("ST") || sTagAddr.ToUpper().StartsWith("SST"))
                    {
                        sType = "String";
                    }

                    sTheRes = "¨" + prms[0] + "¨" + sType;
                }
            }
            return (sTheRes);
        }

        /// <summary>
        /// Needs five parts. prms[1] is a numeric code mapped to a type name, and a null or
        /// unlisted code stays "BOOL". For example, {"a","12","b","c","d"} gives "¨a¨DWORD¨b¨d".
        /// </summary>
        private string FormatDataTypeEntry(string[] prms)
        {
            string s = string.Empty;
            string t, sType;

            if ((prms != null) && (prms.Length == 5))
            {
                sType = "BOOL";
                t = prms[1];
                if (t != null)
                {
                    // One-character codes are matched as a char and two-character codes as a
                    // string. Any longer code keeps BOOL.
                    if (t.Length == 1)
                    {
                        switch (t[0])
                        {
                            case '1':
                                sType = "SINT";
                                break;
                            case '2':
                                sType = "INT";
                                break;
                            case '3':
                                sType = "DINT";
                                break;
                            case '4':
                                sType = "REAL";
                                break;
                            case '5':
                                sType = "STRING";
                                break;
                            case '6':
                                sType = "LINT";
                                break;
                            case '7':
                                sType = "USINT";
                                break;
                            case '8':
                                sType = "UINT";
                                break;
                            case '9':
                                sType = "UDINT";
                                break;
                        }
                    }
                    else if (t.Length == 2)
                    {
                        switch (t)
                        {
                            case "10":
                                sType = "ULINT";
                                break;
                            case "11":
                                sType = "LREAL";
                                break;
                            case "12":
                                sType = "DWORD";
                                break;
                        }
                    }
                }

                // The output holds prms[0], the mapped type, prms[2] and prms[4], in that order.
                s = "¨" + prms[0] + "¨" + sType + "¨" + prms[2] + "¨" + prms[4];
            }
            return (s);
        }

        /// <summary>
        /// Moves each pending setting into documentProperties, then clears it to null or -1. A
        /// repeated call therefore adds no duplicate unless the field has been set again.
        /// </summary>
        private void BuildDeviceProperties()
        {
            DriverDocumentProperty dp, dp1, dp2;

            if (ipAddress != null)
            {
                dp = new DriverDocumentProperty();
                dp.Name = "IP";
                dp.Type = "string";
                dp.Value = ipAddress;
                documentProperties.Add(dp);
                // Clearing the field marks the IP as already moved.
                ipAddress = null;
            }

            // -1 means no model is pending.
            if (modelIndex != -1)
            {
                dp1 = new DriverDocumentProperty();
                dp1.Name = "Model";
                dp1.Type = "string";
                // Indexes 1 to 4 map to the named models. 0 and any other unlisted index, e.g. 7,
                // fall back to S7_200.
                switch (modelIndex)
                {
                    case 1:
                        dp1.Value = "S7_300";
                        break;
                    case 2:
                        dp1.Value = "S7_400";
                        break;
                    case 3:
                        dp1.Value = "S7_1200";
                        break;
                    case 4:
                        dp1.Value = "S7_1500";
                        break;
                    case 0:
                    default:
                        dp1.Value = "S7_200";
                        break;
                }
                documentProperties.Add(dp1);
                modelIndex = -1;
            }

            if (siemensTypeConnection != null)
            {
                dp2 = new DriverDocumentProperty();
                dp2.Name = "TypeConnection";
                dp2.Type = "string";
                dp2.Value = siemensTypeConnection;
                documentProperties.Add(dp2);
                siemensTypeConnection = null;
            }
        }
    }
}
