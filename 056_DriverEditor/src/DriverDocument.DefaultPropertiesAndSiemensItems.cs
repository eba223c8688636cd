/*
 * Holds the static and instance constructors of DriverDocument plus helpers that turn tag
 * parameter arrays into ¨-separated entry strings and turn pending connection settings into
 * document properties. The instance constructor seeds connection, polling and protocol defaults
 * and creates the property list and logic map. BuildDefaultProperties later moves the pending IP,
 * model index and connection type into that list and resets each one, so values set between
 * construction and that call are the ones recorded. FormatTagEntry maps a numeric type code to a
 * type name, while updateOldSiemensItems infers a type from an address prefix when the given type
 * is not in its known list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Editors;
using Kernel;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Tag;
using DriverEditor.Objects.Properties;
using Newtonsoft.Json;

namespace DriverEditor
{
    public partial class DriverDocument : AbstractDocument, IDriverDocument, IDriverAsDeviceDocument
    {
        /// <summary>
        /// Runs once before the type is first used, so every DriverDocument instance shares the
        /// same logicalFactory.
        /// </summary>
        static DriverDocument()
        {
            logicalFactory = new LogicalFactory();
        }

        /// <summary>
        /// Returns an empty string unless exactly five parameters are given; otherwise builds
        /// "¨name¨type¨prms[2]¨prms[4]", with prms[0] as the name and the type taken from the code
        /// in prms[1].
        /// </summary>
        private string FormatTagEntry(string[] prms)
        {
            string result = string.Empty;
            string dataType = "BOOL";
            if (prms == null || prms.Length != 5) return result;

            // Codes outside 1–12 keep the BOOL default; for example prms[1] = "3" gives DINT.
            switch (prms[1])
            {
                case "1": dataType = "SINT"; break;
                case "2": dataType = "INT"; break;
                case "3": dataType = "DINT"; break;
                case "4": dataType = "REAL"; break;
                case "5": dataType = "STRING"; break;
                case "6": dataType = "LINT"; break;
                case "7": dataType = "USINT"; break;
                case "8": dataType = "UINT"; break;
                case "9": dataType = "UDINT"; break;
                case "10": dataType = "ULINT"; break;
                case "11": dataType = "LREAL"; break;
                case "12": dataType = "DWORD"; break;
            }
            return result = "¨" + prms[0] + "¨" + dataType + "¨" + prms[2] + "¨" + prms[4];
        }

        /// <summary>
        /// Each pending value is added once and then cleared, so calling this again does not add
        /// the IP, Model or TypeConnection entry twice.
        /// </summary>
        private void BuildDefaultProperties()
        {
            DriverDocumentProperty dp = null;
            DriverDocumentProperty ddp;

            if (ipAddress != null)
            {
                dp = new DriverDocumentProperty();
                dp.Name = "IP";
                dp.Type = "string";
                dp.Value = ipAddress;
                propsDocument.Add(dp);
                ipAddress = null;
            }

            // -1 marks "no pending model"; 1–4 pick specific values, and any other index such as 0
            // or 7 falls to the default branch.
            if (modelIndex != -1)
            {
                dp = new DriverDocumentProperty();
                dp.Name = "Model";
                dp.Type = "string";

                switch (modelIndex)
                {
                    case 1:
                        dp.Value = "S7_300";
                        break;
                    case 2:
                        dp.Value = "S7_400";
                        break;
                    case 3:
                        dp.Value = "S7_1200";
                        break;
                    case 4:
                        dp.Value = "S7_1500";
                        break;
                    default:
                        dp.Value = "S7_200";
                        break;
                }
                propsDocument.Add(dp);
                modelIndex = -1;
            }

            if (siemensTypeConnection != null)
            {
                ddp = new DriverDocumentProperty()
                {
                    Name = "TypeConnection",
                    Type = "string",
                    Value = siemensTypeConnection
                };
                propsDocument.Add(ddp);
                siemensTypeConnection = null;
            }
        }

        /// <summary>
        /// Expects exactly three parameters, with prms[0] as the address and prms[2] as the stored
        /// type, and returns an empty string otherwise. A recognised type is kept as
        /// "¨prms[1]¨prms[2]"; otherwise the type is inferred from the address and the result uses
        /// prms[0].
        /// </summary>
        public string updateOldSiemensItems(string[] prms, string tagType)
        {
            string td = string.Empty;
            if (prms == null || prms.Length != 3)
                return td;

            if (new List<string> { "Bool", "Byte", "Date", "DInt", "DWord", "Int", "LReal", "Real", "SInt", "UDInt", "USInt", "Word" }.Contains(prms[2]))
                return td = "¨" + prms[1] + "¨" + prms[2];

            string dataType = "Byte";
            string arg = prms[0];

            // Removes the area prefix so the next checks see the size letter; for example "MW10"
            // becomes "W10", which maps to Word.
            if (arg.StartsWith("M") || arg.StartsWith("T") || arg.StartsWith("Z") || arg.StartsWith("C") ||
                arg.StartsWith("I") || arg.StartsWith("E") || arg.StartsWith("A") || arg.StartsWith("Q"))
            {
                arg = arg.Substring(1);
            }
            else if (arg.StartsWith("SM") || arg.StartsWith("DB"))
            {
                arg = arg.Substring(2);
            }

            // Drops a leading S or U before the size letter; for example "MSW2" becomes "SW2" and
            // then "W2".
            if (arg.StartsWith("SB") || arg.StartsWith("SW") || arg.StartsWith("SD") ||
                arg.StartsWith("UB") || arg.StartsWith("UW") || arg.StartsWith("UD"))
            {
                arg = arg.Substring(1);
            }

            // The order of the checks matters: "DW" is tested before the broader "D", so "DW4"
            // gives DWord and never reaches the Float check. Any prefix that does not match keeps
            // the Byte default.
            if (arg.ToUpper().StartsWith("X"))
            {
                dataType = "Bool";
            }
            else if (arg.ToUpper().StartsWith("B"))
            {
                dataType = "Byte";
            }
            else if (arg.ToUpper().StartsWith("W"))
            {
                dataType = "Word";
            }
            else if (arg.ToUpper().StartsWith("DW"))
            {
                dataType = "DWord";
            }
            else if (arg.ToUpper().StartsWith("D"))
            {
                dataType = "DWord";
                // A plain D address is read as Real only when the caller's tag type is Float; for
                // example "DBD4" becomes "D4", which gives Real for a Float tag and DWord
                // otherwise.
                if (tagType == EnumTagType.Float.ToString())
                    dataType = "Real";
            }
            else if (arg.ToUpper().StartsWith("F"))
            {
                dataType = "Real";
            }
            else if (arg.ToUpper().StartsWith("ST"))
            {
                dataType = "String";
            }
            else if (arg.ToUpper().StartsWith("SST"))
            {
                dataType = "String";
            }
            return td = "¨" + prms[0] + "¨" + dataType;
        }

        public DriverDocument()
        {
            enable = "TRUE";
            // Because this is non-null, the first BuildDefaultProperties call adds an IP property
            // with this value unless it is changed before then.
            ipAddress = "127.0.0.1";
            PortNumber = 502;
            isRefreshTimeRead = true;
            refreshTime = 1000;
            isTagChanged = true;
            snmpTrapPortReceiver = 161;
            snmpTrapPortSender = 162;
            snmpReadCommunity = "public";
            snmpWriteCommunity = "public";
            bacnetDeviceId = "";
            MqttDeviceId = "";
            MqttUser = "";
            MqttPassword = "";
            timeout = 1000;
            subscribeItems = "TRUE";
            // Created here so BuildDefaultProperties can add to the list without a null check.
            propsDocument = new List<DriverDocumentProperty>();
            propsDocumentLogics = new Dictionary<int, ILogicalExpr>();
            writeOnTagChangedInBlock = new bool?(false);
        }
    }
}
