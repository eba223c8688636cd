// Stand-in for S7CommPlusDriver (namespaces S7CommPlusDriver, S7CommPlusDriver.ClientApi): the
// members the S7-1200/1500 driver (105) calls. No TLS and no network: each PLC is an in-memory
// device keyed by its address (this machine only: 127.x, localhost, ::1; any other address does not
// answer within the timeout). Every PLC holds the data block "Data" with one variable per type
// (Data.Bool, Data.Int, Data.DInt, Data.Real, Data.LReal, Data.String ...), all starting at zero;
// what is written reads back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using S7CommPlusDriver.ClientApi;

namespace S7CommPlusDriver
{
    public class VarInfo
    {
        public string Name { get; set; }
        public uint Softdatatype { get; set; }
    }

    public class S7CommPlusConnection
    {
        /// <summary>The variables of the stand-in PLC's data block "Data": name and softdatatype.</summary>
        internal static readonly Dictionary<string, uint> Variables = new Dictionary<string, uint>
        {
            { "Bool", 1 }, { "Byte", 2 }, { "Word", 4 }, { "Int", 5 }, { "DWord", 6 }, { "DInt", 7 }, { "Real", 8 },
            { "String", 19 }, { "LReal", 48 }, { "USInt", 52 }, { "UInt", 53 }, { "UDInt", 54 }, { "SInt", 55 },
        };

        private static readonly Dictionary<string, Dictionary<string, object>> plcs = new Dictionary<string, Dictionary<string, object>>();

        internal Dictionary<string, object> Memory { get; private set; }

        public int m_LastError;

        public struct CpuInfo
        {
            public string CpuMlfb;
            public string CpuFirmware;
            public string PlcName;
            public string VersionTia;
            public string ProjectName;
        }

        public class DatablockInfo
        {
            public string db_name;
            public uint db_block_ti_relid;
        }

        /// <summary>0 when the PLC at address answers; else an error, after the timeout.</summary>
        public int Connect(string address, string password = "", string username = "", int timeoutMs = 5000)
        {
            string host = (address ?? "").Trim();
            if (!(host.StartsWith("127.") || host == "localhost" || host == "::1"))
            {
                Thread.Sleep(Math.Max(0, timeoutMs));
                m_LastError = 1;
                return m_LastError;
            }
            lock (plcs)
            {
                if (!plcs.TryGetValue(host, out var memory))
                {
                    memory = Variables.ToDictionary(v => "Data." + v.Key, v => PlcTag.Zero(v.Value));
                    plcs[host] = memory;
                }
                Memory = memory;
            }
            m_LastError = 0;
            return 0;
        }

        public int Disconnect()
        {
            Memory = null;
            return 0;
        }

        /// <summary>The in-memory device has no CPU identity: every field is left empty.</summary>
        public int GetCpuInfos(ref CpuInfo cpuInfo)
        {
            cpuInfo = default;
            return Memory == null ? 1 : 0;
        }

        public int GetListOfDatablocks(out List<DatablockInfo> dbInfoList)
        {
            dbInfoList = new List<DatablockInfo> { new DatablockInfo { db_name = "Data", db_block_ti_relid = 0x92000001 } };
            return Memory == null ? 1 : 0;
        }

        public int Browse(out List<VarInfo> varInfoList)
        {
            varInfoList = Variables.Select(v => new VarInfo { Name = "Data." + v.Key, Softdatatype = v.Value }).ToList();
            return Memory == null ? 1 : 0;
        }

        /// <summary>A tag for a symbol of the data block ("Data.DInt" or "\"Data\".DInt"); null if there is none.</summary>
        public PlcTag getPlcTagBySymbol(string symbol)
        {
            string name = (symbol ?? "").Replace("\"", "");
            if (Memory == null || !name.StartsWith("Data.") || !Variables.TryGetValue(name.Substring(5), out uint softdatatype))
                return null;
            return PlcTag.Create(name, new ItemAddress("8A0E0001." + softdatatype.ToString("X")), softdatatype);
        }
    }
}

namespace S7CommPlusDriver.ClientApi
{
    public class ItemAddress
    {
        private readonly string accessString;
        public ItemAddress(string accessString) { this.accessString = accessString; }
        public string GetAccessString() => accessString;
    }

    /// <summary>A PLC variable. ToString gives "Ok: " (4 characters) and then the value.</summary>
    public abstract class PlcTag
    {
        protected PlcTag(string name, ItemAddress address, uint softdatatype)
        {
            Name = name;
            Address = address;
        }

        public string Name { get; set; }
        public ItemAddress Address { get; set; }

        internal abstract object Raw { get; set; }

        public override string ToString() => "Ok: " + Convert.ToString(Raw, CultureInfo.InvariantCulture);

        internal static object Zero(uint softdatatype) => Create("", null, softdatatype).Raw;

        internal static PlcTag Create(string name, ItemAddress address, uint softdatatype)
        {
            switch (softdatatype)
            {
                case 1: return new PlcTagBool(name, address, softdatatype);
                case 2: return new PlcTagByte(name, address, softdatatype);
                case 4: return new PlcTagWord(name, address, softdatatype);
                case 5: return new PlcTagInt(name, address, softdatatype);
                case 6: return new PlcTagDWord(name, address, softdatatype);
                case 7: return new PlcTagDInt(name, address, softdatatype);
                case 8: return new PlcTagReal(name, address, softdatatype);
                case 19: return new PlcTagString(name, address, softdatatype, 0xFE);
                case 48: return new PlcTagLReal(name, address, softdatatype);
                case 52: return new PlcTagUSInt(name, address, softdatatype);
                case 53: return new PlcTagUInt(name, address, softdatatype);
                case 54: return new PlcTagUDInt(name, address, softdatatype);
                default: return new PlcTagSInt(name, address, softdatatype);
            }
        }
    }

    public abstract class PlcTag<T> : PlcTag
    {
        protected PlcTag(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { }
        public T Value { get; set; }
        internal override object Raw { get => Value; set => Value = (T)value; }
    }

    public class PlcTagBool : PlcTag<bool> { public PlcTagBool(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagByte : PlcTag<byte> { public PlcTagByte(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagUSInt : PlcTag<byte> { public PlcTagUSInt(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagSInt : PlcTag<sbyte> { public PlcTagSInt(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagInt : PlcTag<short> { public PlcTagInt(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagWord : PlcTag<ushort> { public PlcTagWord(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagUInt : PlcTag<ushort> { public PlcTagUInt(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagDInt : PlcTag<int> { public PlcTagDInt(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagDWord : PlcTag<uint> { public PlcTagDWord(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagUDInt : PlcTag<uint> { public PlcTagUDInt(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagReal : PlcTag<float> { public PlcTagReal(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }
    public class PlcTagLReal : PlcTag<double> { public PlcTagLReal(string name, ItemAddress address, uint softdatatype) : base(name, address, softdatatype) { } }

    public class PlcTagString : PlcTag<string>
    {
        public PlcTagString(string name, ItemAddress address, uint softdatatype, byte stringLength) : base(name, address, softdatatype)
        {
            Value = "";
        }
    }

    public static class PlcTags
    {
        /// <summary>Reads each tag's value from the connection's PLC; nonzero when not connected or a name is unknown.</summary>
        public static int ReadTags(S7CommPlusConnection conn, IEnumerable<PlcTag> tags)
        {
            var memory = conn?.Memory;
            if (memory == null)
                return 1;
            lock (memory)
                foreach (var tag in tags)
                {
                    if (!memory.TryGetValue(tag.Name.Replace("\"", ""), out object value))
                        return 2;
                    tag.Raw = value;
                }
            return 0;
        }

        /// <summary>Writes each tag's value to the connection's PLC; nonzero when not connected or a name is unknown.</summary>
        public static int WriteTags(S7CommPlusConnection conn, IEnumerable<PlcTag> tags)
        {
            var memory = conn?.Memory;
            if (memory == null)
                return 1;
            lock (memory)
                foreach (var tag in tags)
                {
                    string name = tag.Name.Replace("\"", "");
                    if (!memory.ContainsKey(name))
                        return 2;
                    memory[name] = tag.Raw;
                }
            return 0;
        }
    }
}
