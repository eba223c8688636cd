// Stand-in for the outside COM OPC DA server toolkit (its base class NSPlugin.GenericServer and its
// types, namespace LibUA.COM as the plug-in names it). No COM server is registered here: the base
// class keeps the item cache (AddItem/SetItemValue/GetItemInfo) the plug-in fills and reads.
using System;
using System.Collections;
using System.Collections.Generic;
using LibUA.COM;

namespace NSPlugin
{
    public class GenericServer
    {
        private readonly Dictionary<int, CacheItemInfo> cache = new Dictionary<int, CacheItemInfo>();

        /// <summary>Set when the plug-in asks the server to shut down (the reason given).</summary>
        public static string ShutDownReason { get; private set; }

        public static void ShutDownRequest(string reason)
        {
            ShutDownReason = reason ?? "";
        }

        /// <summary>Publishes an item in the server's cache.</summary>
        public int AddItem(int handle, string name, short dataType, object value, int quality, DateTime timestamp, int updateRate)
        {
            lock (cache)
                cache[handle] = new CacheItemInfo { Handle = handle, Name = name, DataType = dataType, Value = value, Quality = (short)quality, Timestamp = timestamp };
            return (int)OPCCodes.S_OK;
        }

        /// <summary>Sets a published item's value, quality and time.</summary>
        public int SetItemValue(int handle, object value, short quality, DateTime timestamp)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(handle, out CacheItemInfo info))
                    return (int)OPCCodes.E_FAIL;
                info.Value = value;
                info.Quality = quality;
                info.Timestamp = timestamp;
            }
            return (int)OPCCodes.S_OK;
        }

        /// <summary>The cached state of a published item, by name.</summary>
        public int GetItemInfo(string name, out CacheItemInfo info)
        {
            lock (cache)
                foreach (CacheItemInfo i in cache.Values)
                    if (string.Equals(i.Name, name, StringComparison.OrdinalIgnoreCase))
                    {
                        info = i;
                        return (int)OPCCodes.S_OK;
                    }
            info = null;
            return (int)OPCCodes.E_FAIL;
        }
    }
}

namespace LibUA.COM
{
    public enum OPCCodes
    {
        S_OK = 0,
        S_FALSE = 1,
        OPC_BROWSE_UP = 1,
        OPC_BROWSE_DOWN = 2,
        OPC_BROWSE_TO = 3,
        E_FAIL = unchecked((int)0x80004005),
        DA_E_INVALID_PID = unchecked((int)0xC0040203)
    }

    public enum OPC_BROWSE_TYPE
    {
        OPC_BRANCH = 1,
        OPC_LEAF = 2,
        OPC_FLAT = 3
    }

    public enum OPCQuality
    {
        BAD = 0x00,
        UNCERTAIN = 0x40,
        GOOD = 0xC0
    }

    public enum OPCAccess
    {
        READABLE = 1,
        WRITEABLE = 2,
        READWRITEABLE = 3
    }

    public static class HRESULTS
    {
        public static bool Failed(int hr) => hr < 0;
        public static bool Succeeded(int hr) => hr >= 0;
    }

    /// <summary>The cached state of a published item.</summary>
    public class CacheItemInfo
    {
        public int Handle;
        public string Name;
        public short DataType;
        public object Value;
        public short Quality;
        public DateTime Timestamp;
    }

    /// <summary>A value a client writes to an item.</summary>
    public class DeviceItemValue
    {
        public int Handle;
        public object Value;
        public short Quality;
        public bool QualitySpecified;
        public DateTime Timestamp;
        public bool TimestampSpecified;
    }

    /// <summary>One node of a browse answer (Flags: 1 branch, 2 leaf).</summary>
    public class BrowseNodeInfo
    {
        public string Name;
        public string ItemID;
        public int Flags;
    }

    public class ItemProperty
    {
        public int id;
        public string name;
        public string descr;
        public object val;
    }

    /// <summary>An item's definition: access rights and properties.</summary>
    public class ItemDef
    {
        public OPCAccess accRight = OPCAccess.READWRITEABLE;
        public List<ItemProperty> properties = new List<ItemProperty>();
    }

    /// <summary>An item the plug-in publishes.</summary>
    public class ItemData
    {
        public string name;
        public int handle;
        public object Value;
        public OPCQuality Quality;
        public DateTime Timestamp = DateTime.Now;
        public ItemDef itemDefs = new ItemDef();
    }

    /// <summary>The plug-in's configuration: its items, indexed by handle.</summary>
    public class ConfigData
    {
        public List<ItemData> Items = new List<ItemData>();

        public ItemData NewItem(string name, int handle, OPCAccess access, object value, OPCQuality quality)
        {
            return new ItemData
            {
                name = name,
                handle = handle,
                Value = value,
                Quality = quality,
                itemDefs = new ItemDef { accRight = access }
            };
        }
    }
}
