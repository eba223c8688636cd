/*
 * Builds a flat, address-sorted list of driver items by browsing a PLC's tag directory over the
 * ab_eip protocol. GetPLCTags reads the controller's "@tags" listing, then reads each program's
 * own listing. Each entry is routed to GetTagItems for plain tags or to GetUDTTagInfo for
 * structures. GetUDTTagInfo reads the "@udt/<id>" template and recurses into nested structures,
 * building dotted member addresses. Each candidate address passes through IsSupportedAddress, and
 * types are named by GetPlcTypeName and mapped by MapPlcType before an item is kept.
 */
using libplctag;
using libplctag.DataTypes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Returns every browsable tag sorted by Address; on any failure it logs and returns
        /// whatever was collected before the exception, so the list may be partial or empty.
        /// </summary>
        public List<DriverItem> GetPLCTags()
        {
            List<DriverItem> driverItemList = new();

            try
            {
                // configuration.Ip is split into gateway and path parts: "gw,1,0" gives Gateway
                // "gw" and Path "1,0", while fewer than three parts leave Path null.
                string[] plcTagsPath = configuration.Ip.Split(','); //ip,slot,CPU = use one text box with comma separated.
                PlcType plcType = GetPlcType();
                Tag<TagInfoPlcMapper,TagInfo[]> tag = new Tag<TagInfoPlcMapper,TagInfo[]>
                {
                    Gateway = plcTagsPath[0].Trim(),
                    Path = plcTagsPath.Length > 2 ? plcTagsPath[1].Trim() + "," + plcTagsPath[2].Trim() : null,
                    PlcType = plcType,
                    Protocol = Protocol.ab_eip,
                    Name = "@tags"
                };
                // The read fills tag.Value with the controller-scope directory, which includes one
                // entry per program whose name starts with "Program:".
                tag.Read();

                foreach (TagInfo tagInfo in tag.Value)
                {
                    // A program entry is not a data tag itself; its own "<program>.@tags"
                    // directory is read and its members are prefixed with the program name.
                    if (TryGetProgramName(tagInfo, out string progName))
                    {
                        Tag<TagInfoPlcMapper,TagInfo[]> progTag = new Tag<TagInfoPlcMapper,TagInfo[]>
                        {
                            Gateway = plcTagsPath[0].Trim(),
                            Path = plcTagsPath.Length > 2 ? plcTagsPath[1].Trim() + "," + plcTagsPath[2].Trim() : null,
                            PlcType = plcType,
                            Protocol = Protocol.ab_eip,
                            Name = progName + ".@tags",
                            Timeout = TimeSpan.FromSeconds(10)
                        };
                        // Program listings get an explicit 10-second timeout, while the controller
                        // listing uses the library default.
                        progTag.Read();

                        foreach (TagInfo info in progTag.Value)
                        {
                            if (IsUdtTag(info))
                            {
                                driverItemList.AddRange(GetUDTTagInfo(info, plcTagsPath, plcType, tagInfo.Name));
                            }
                            else
                            {
                                // With the prefix "Program:Main." a member "Count" becomes
                                // "Program:Main.Count", which IsSupportedAddress still accepts
                                // because it strips the program prefix.
                                driverItemList.AddRange(GetTagItems(info, tagInfo.Name + "."));
                            }
                        }
                    }
                    else if (IsUdtTag(tagInfo))
                    {
                        driverItemList.AddRange(GetUDTTagInfo(tagInfo, plcTagsPath, plcType, ""));
                    }
                    else
                    {
                        driverItemList.AddRange(GetTagItems(tagInfo));
                    }
                }

                tag.Dispose();
                tag = null;
            }
            catch (Exception ex)
            {
                sendLogCallback?.Invoke(1, string.Format("It wasn't possible to get PLC tags from document '{0}' because '{1}'", configuration.Ip, ex.Message));
            }

            // Sorting happens after the catch, so partial results from a failed browse are sorted
            // too.
            return driverItemList.OrderBy(i => i.Address).ToList();
        }

        /// <summary>
        /// To get UDT (User Defined Type) items usually from program tags (members of a structure).
        /// </summary>
        private List<DriverItem> GetUDTTagInfo(object info, string[] plcTagsPath, PlcType plcType, string progName)
        {
            List<DriverItem> driverItemList = new();
            int type = -1;
            string tagName = "";

            // Accepts either a top-level TagInfo or a nested UdtFieldInfo so the same method can
            // recurse; any other object yields an empty list.
            if (info is TagInfo tagInfo)
            {
                // The low 12 bits of the type are the template id used in the "@udt/<id>" read
                // below.
                type = GetTagTypeCode(tagInfo);
                tagName = tagInfo.Name;
            }
            else if (info is UdtFieldInfo udtInfo)
            {
                type = GetFieldTypeCode(udtInfo);
                tagName = udtInfo.Name;
            }
            else
            {
                return driverItemList;
            }

            Tag<UdtInfoPlcMapper,UdtInfo> progTag = new Tag<UdtInfoPlcMapper,UdtInfo>
            {
                Gateway = plcTagsPath[0].Trim(),
                Path = plcTagsPath.Length > 2 ? plcTagsPath[1].Trim() + "," + plcTagsPath[2].Trim() : null,
                PlcType = plcType,
                Protocol = Protocol.ab_eip,
                Name = $"@udt/{type}"
            };
            progTag.Read();

            foreach (UdtFieldInfo ufi in progTag.Value.Fields)
            {
                DriverItem di = new();
                uint qtd = 1;
                // baseName accumulates the dotted path: top-level "Motor" with empty progName
                // gives "Motor", and a nested field "Cfg" recursed with progName "Motor" gives
                // "Motor.Cfg".
                string baseName = (string.IsNullOrEmpty(progName) ? "" : progName + ".") + tagName;

                //If the UDT field is another UDT it has to be expanded.
                if (IsUdtField(ufi))
                {
                    // The nested field becomes the new info and the current baseName becomes its
                    // prefix, so members come out as "Motor.Cfg.Gain".
                    List<DriverItem> extraAddrList = GetUDTTagInfo(ufi, plcTagsPath, plcType, baseName); //try to discover the extra UDTs.
                    driverItemList.AddRange(extraAddrList);
                }
                else
                {
                    if (!baseName.Trim().EndsWith("."))
                    {
                        baseName += ".";
                    }
                    di.Address = baseName + ufi.Name;

                    if (IsSupportedAddress(di.Address))
                    {
                        di.TagType = GetPlcTypeName(ufi.Type);

                        if (!string.IsNullOrEmpty(di.TagType))
                        {
                            di.SVType = MapPlcType(di.TagType);
                            // Structure members are always reported with quantity 1; array
                            // dimensions of members are not read here.
                            di.Quantity = qtd.ToString();
                            driverItemList.Add(di);
                        }
                    }
                }
            }

            return driverItemList;
        }

        /// <summary>
        /// To get POU tags and controller tags.
        /// </summary>
        private List<DriverItem> GetTagItems(TagInfo info, string pouName = "")
        {
            List<DriverItem> driverItemList = new();
            DriverItem di = new();

            uint qtd = 1;
            // Quantity is the product of the non-zero dimensions: [2,3,0] gives 6, [10,0,0] gives
            // 10, and a scalar with all zeros stays 1.
            for (int i = 0; i < info.Dimensions.Length; i++)
            {
                if (info.Dimensions[i] > 0)
                {
                    qtd *= info.Dimensions[i];
                }
            }

            di.Address = pouName + info.Name;
            // Rejected addresses and tags whose type name comes back empty both return an empty
            // list instead of an item.
            if (!IsSupportedAddress(di.Address))
            {
                return driverItemList;
            }
            di.TagType = GetPlcTypeName(info.Type);

            if (!string.IsNullOrEmpty(di.TagType))
            {
                di.SVType = MapPlcType(di.TagType);
                di.Quantity = qtd.ToString();
                driverItemList.Add(di);
            }

            return driverItemList;
        }

        /// <summary>
        /// Accepts only addresses without a colon after removing a leading "Program:&lt;name&gt;."
        /// prefix, so "Program:Main.Count" passes while "Local:1:I.Data" is refused.
        /// </summary>
        private static bool IsSupportedAddress(string tag)
        {
            if (string.IsNullOrEmpty(tag))
            {
                return false;
            }

            // A program-scoped address keeps its "Program:<name>." prefix; only the part after it is checked.
            if (tag.StartsWith("Program:") && tag.IndexOf('.') > 0)
            {
                // IndexOf finds the first dot, so only the program name segment is removed and
                // deeper member paths stay intact.
                tag = tag.Substring(tag.IndexOf('.') + 1);
            }

            // Any remaining "PROGRAM:" text, checked case-insensitively, or any colon past the
            // first character rejects the address.
            if ((tag.ToUpper().IndexOf("PROGRAM:") >= 0) || (tag.IndexOf(":") > 0))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The flag &H8000 is the mask for 32768 which is the info.Type value for UDT, as shown on https://www.plctag.org/group__lib.html#ga385184232e8ba9db4a615259f57eca18.
        /// </summary>
        private static bool IsUdtTag(TagInfo info)
        {
            // A type counts as a structure only when bit 0x8000 is set and bit 0x1000 is clear;
            // both checks must hold, otherwise the tag is handled as a plain tag.
            if ((info.Type & 0x8000) != 0)
            {
                return (info.Type & 0x1000) == 0;
            }

            return false;
        }

        /// <summary>
        /// The flag &H8000 is the mask for 32768 which is the info.Type value for UDT, as shown on https://www.plctag.org/group__lib.html#ga385184232e8ba9db4a615259f57eca18.
        /// </summary>
        private static bool IsUdtField(UdtFieldInfo info)
        {
            // Uses the same bit test as IsUdtTag, applied to a member of a structure template so
            // GetUDTTagInfo can decide whether to recurse.
            if ((info.Type & 0x8000) != 0)
            {
                return (info.Type & 0x1000) == 0;
            }

            return false;
        }

        private static int GetTagTypeCode(TagInfo info)
        {
            return info.Type & 0x0FFF;
        }

        private static int GetFieldTypeCode(UdtFieldInfo info)
        {
            return info.Type & 0x0FFF;
        }

        private static bool TryGetProgramName(TagInfo info, out string progName)
        {
            // The program name is returned unchanged, including its "Program:" prefix, because
            // both the "<program>.@tags" read and the member addresses need it.
            if (info.Name.StartsWith("Program:"))
            {
                progName = info.Name;
                return true;
            }
            else
            {
                progName = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Groups the controller's type names into the categories Boolean, Integer, Float, DateTime
        /// and String; matching is case-insensitive through ToUpper.
        /// </summary>
        private string MapPlcType(string plcType)
        {
            if (!string.IsNullOrEmpty(plcType))
            {
                string ucPlcType = plcType.ToUpper();
                switch (ucPlcType)
                {
                    case "DATE_AND_TIME":
                        return "DateTime";
                    case "BOOL":
                        return "Boolean";
                    case "UDINT":
                    case "INT":
                    case "DINT":
                    case "USINT":
                    case "LINT":
                    case "SINT":
                    case "UINT":
                    case "ULINT":
                        return "Integer";
                    case "REAL":
                    case "LREAL":
                        return "Float";
                    case "STRING":
                        return "String";
                    // DWORD, any unlisted type name, and a null or empty input all fall back to
                    // "String".
                    case "DWORD":
                    default:
                        return "String";
                }
            }

            return "String";
        }
    }
}
