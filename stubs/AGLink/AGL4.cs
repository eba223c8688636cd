// Stand-in for AGLink (Accon.AGLink.AGL4): the members the symbolic S7 driver (104) calls. No
// network: a PLC at an address of this machine (127.x, localhost, ::1) is a plain in-memory S7-1200/
// 1500; a PLC at any other address does not answer (PLCConnect fails after its timeout). A device
// connects only to a PLC whose number its written parameters name. A PLC holds the values written to
// it by symbol path and refuses to read a path it holds no value for; it has no order number of its
// own (ReadMLFBNr is refused). Symbols are a tree loaded from a symbol file (first line
// "AGLink symbols", then one "<path> <system type>" line per variable, as
// Symbolic_SaveAGLinkSymbolsToFile writes it; a TIA project is read in the same form) or taken from
// the paths a PLC holds; a symbol holds its name, its children and, for a variable, its system type,
// and refuses any other query.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Accon.AGLink
{
    public static class AGL4
    {
        public const int ErrDeviceInUse = -1048570;
        public const int ErrTimeout = -1048572;
        public const int ErrNoDevice = -1048573;
        public const int ErrNoSymbols = -1048574;
        public const int ErrNoPlc = -1048575;
        public const int ErrNoMlfb = -1048576;
        public const int ErrBadHandle = -1048577;
        public const int ErrNoSymbol = -1048578;
        public const int ErrNotHeld = -1048579;
        public const int ErrNoValue = -1048580;
        public const int ErrBadValue = -1048581;

        public enum ConnTypeEx { HMI, ES, Other, DL }
        public enum PLC_ClassEx { SIMATIC_S7_1200_1500_PLCsEx }
        public enum HierarchyType { STRUCTURE, ARRAY, ITEM }
        public enum SegmentType { NAME, INDEX }
        public enum SystemType
        {
            ST_TAG_TABLE, S7_Bool, S7_Byte, S7_USInt, S7_Int, S7_Word, S7_UInt, S7_DInt, S7_DWord, S7_UDInt,
            S7_LInt, S7_ULInt, S7_Real, S7_LReal, S7_String, S7_Date, S7_Date_And_Time,
        }
        public enum SystemTypeState { }
        public enum TypeState { }
        public enum ValueType { }
        public enum PermissionType { }

        public class S7tcpipTia1
        {
            public ConnTypeEx ConnTypeEx;
            public string Address;
            public ushort PlcNr;
            public int TimeOut;
            public PLC_ClassEx PLCClassEx;
        }

        public class S7tcpipTia
        {
            public S7tcpipTia1[] Conn = { new S7tcpipTia1(), new S7tcpipTia1(), new S7tcpipTia1(), new S7tcpipTia1(), new S7tcpipTia1() };
        }

        /// <summary>One access of a symbolic read or write request: the access, its value and its result.</summary>
        public struct SymbolicRW_t
        {
            public IntPtr AccessHandle;
            public object Value;
            public int Result;
        }

        private class Device { public S7tcpipTia Paras; public bool Open; public bool DialedUp; }

        private class Symbol
        {
            public string Name = "";
            public string Path = "";
            public SystemType? Type; // variables only
            public Symbol Root;
            public readonly List<Symbol> Children = new List<Symbol>();
        }

        private const string SymbolFileHeader = "AGLink symbols";
        private static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();
        private static readonly Dictionary<int, string> connections = new Dictionary<int, string>(); // connection -> PLC address
        private static readonly Dictionary<string, Dictionary<string, (SystemType Type, object Value)>> plcs = new Dictionary<string, Dictionary<string, (SystemType, object)>>();
        private static readonly Dictionary<IntPtr, Symbol> symbols = new Dictionary<IntPtr, Symbol>();
        private static int nextConnection = 1;
        private static long nextHandle = 1;

        private static readonly Dictionary<int, string> messages = new Dictionary<int, string>
        {
            { 0, "" }, { ErrDeviceInUse, "Device number in use" }, { ErrTimeout, "Timeout: the PLC does not answer" }, { ErrNoDevice, "Device not opened or not set up" },
            { ErrNoSymbols, "No symbols (missing or unreadable symbol file)" }, { ErrNoPlc, "No PLC of this number in the device parameters" },
            { ErrNoMlfb, "The PLC holds no order number" }, { ErrBadHandle, "Unknown handle" }, { ErrNoSymbol, "No variable of this path in the symbols" },
            { ErrNotHeld, "The symbol holds no such information" }, { ErrNoValue, "The PLC holds no value of this variable" },
            { ErrBadValue, "The value does not fit the variable's type" },
        };

        /// <summary>The stand-in has no licence of its own to check.</summary>
        public static void Activate(string key) { }

        public static int GetErrorMsg(int errNr, out string msg)
        {
            msg = messages.TryGetValue(errNr, out string m) ? m : "Error " + errNr;
            return 0;
        }

        /// <summary>Sets up a device number; one that is open already is in use.</summary>
        public static int SetDevType(int devNr, int devType)
        {
            lock (devices)
            {
                if (devices.TryGetValue(devNr, out Device d) && d.Open) return ErrDeviceInUse;
                if (d == null)
                    devices[devNr] = new Device();
            }
            return 0;
        }

        public static int SetParas<T>(int devNr, int devType, T paras)
        {
            lock (devices)
            {
                if (!devices.TryGetValue(devNr, out Device d)) return ErrNoDevice;
                d.Paras = paras as S7tcpipTia;
            }
            return 0;
        }

        public static int OpenDevice(int devNr)
        {
            lock (devices)
            {
                if (!devices.TryGetValue(devNr, out Device d) || d.Paras == null) return ErrNoDevice;
                d.Open = true;
            }
            return 0;
        }

        public static int DialUp(int devNr, int timeout)
        {
            lock (devices)
            {
                if (!devices.TryGetValue(devNr, out Device d) || !d.Open) return ErrNoDevice;
                d.DialedUp = true;
            }
            return 0;
        }

        public static int PLCConnect(int devNr, int plcNr, out int connNr, int timeout)
        {
            connNr = -1;
            S7tcpipTia1 plc;
            lock (devices)
            {
                if (!devices.TryGetValue(devNr, out Device d) || !d.DialedUp) return ErrNoDevice;
                plc = d.Paras.Conn.FirstOrDefault(c => c.PlcNr == plcNr && !string.IsNullOrWhiteSpace(c.Address));
            }
            if (plc == null)
                return ErrNoPlc;
            string host = plc.Address.Trim();
            if (!(host.StartsWith("127.") || host == "localhost" || host == "::1"))
            {
                Thread.Sleep(Math.Max(0, timeout));
                return ErrTimeout;
            }
            lock (devices)
            {
                connNr = nextConnection++;
                connections[connNr] = host;
            }
            return 0;
        }

        public static int ReadMLFBNr(int connNr, out string mlfb, int timeout)
        {
            mlfb = "";
            lock (devices)
                return connections.ContainsKey(connNr) ? ErrNoMlfb : ErrNoDevice;
        }

        public static int PLCDisconnect(int connNr, int timeout)
        {
            lock (devices)
                return connections.Remove(connNr) ? 0 : ErrNoDevice;
        }

        public static int ExitAdapter(int devNr, int timeout)
        {
            lock (devices)
            {
                if (!devices.TryGetValue(devNr, out Device d)) return ErrNoDevice;
                d.DialedUp = false;
            }
            return 0;
        }

        public static int CloseDevice(int devNr)
        {
            lock (devices)
                return devices.Remove(devNr) ? 0 : ErrNoDevice;
        }

        /// <summary>The PLC's memory: the values written to it by path.</summary>
        private static Dictionary<string, (SystemType Type, object Value)> Plc(int connNr)
        {
            lock (devices)
            {
                if (!connections.TryGetValue(connNr, out string host)) return null;
                if (!plcs.TryGetValue(host, out var memory))
                    plcs[host] = memory = new Dictionary<string, (SystemType, object)>();
                return memory;
            }
        }

        /// <summary>A new symbol tree of the variables given (path, system type); gives its root handle.</summary>
        private static IntPtr NewTree(IEnumerable<(string Path, SystemType Type)> variables)
        {
            lock (symbols)
            {
                var root = new Symbol();
                root.Root = root;
                IntPtr handle = new IntPtr(nextHandle++);
                symbols[handle] = root;
                foreach (var variable in variables)
                {
                    Symbol parent = root;
                    foreach (string name in variable.Path.Split('.'))
                    {
                        Symbol child = parent.Children.FirstOrDefault(c => c.Name == name);
                        if (child == null)
                        {
                            child = new Symbol { Name = name, Path = parent == root ? name : parent.Path + "." + name, Root = root };
                            parent.Children.Add(child);
                            symbols[new IntPtr(nextHandle++)] = child;
                        }
                        parent = child;
                    }
                    parent.Type = variable.Type;
                }
                return handle;
            }
        }

        private static Symbol Find(IntPtr handle)
        {
            lock (symbols)
                return symbols.TryGetValue(handle, out Symbol symbol) ? symbol : null;
        }

        private static IntPtr HandleOf(Symbol symbol)
        {
            lock (symbols)
                return symbols.First(s => s.Value == symbol).Key;
        }

        private static int LoadSymbolFile(string file, ref IntPtr handle)
        {
            if (!File.Exists(file)) return ErrNoSymbols;
            string[] lines = File.ReadAllLines(file);
            if (lines.Length == 0 || lines[0] != SymbolFileHeader) return ErrNoSymbols;
            var variables = new List<(string, SystemType)>();
            foreach (string line in lines.Skip(1).Where(l => l.Trim() != ""))
            {
                int space = line.LastIndexOf(' ');
                if (space <= 0 || !Enum.TryParse(line.Substring(space + 1), out SystemType type)) return ErrNoSymbols;
                variables.Add((line.Substring(0, space), type));
            }
            handle = NewTree(variables);
            return 0;
        }

        /// <summary>A TIA project is read in the form of the stand-in's symbol file.</summary>
        public static int Symbolic_LoadTIAProjectSymbols(string path, ref IntPtr handle) => LoadSymbolFile(path, ref handle);

        /// <summary>The symbols of the variables the PLC holds.</summary>
        public static int Symbolic_LoadAGLinkSymbolsFromPLC(int connNr, ref IntPtr handle)
        {
            var memory = Plc(connNr);
            if (memory == null) return ErrNoDevice;
            lock (memory)
                handle = NewTree(memory.Select(v => (v.Key, v.Value.Type)).ToList());
            return 0;
        }

        public static int Symbolic_SaveAGLinkSymbolsToFile(IntPtr handle, string file)
        {
            Symbol root = Find(handle);
            if (root == null || root.Root != root) return ErrBadHandle;
            var lines = new List<string> { SymbolFileHeader };
            void Add(Symbol symbol)
            {
                if (symbol.Type.HasValue)
                    lines.Add(symbol.Path + " " + symbol.Type.Value);
                foreach (Symbol child in symbol.Children)
                    Add(child);
            }
            lock (symbols)
                Add(root);
            File.WriteAllLines(file, lines);
            return 0;
        }

        public static int Symbolic_LoadAGLinkSymbolsFromFile(string file, ref IntPtr handle) => LoadSymbolFile(file, ref handle);

        /// <summary>Frees a symbol tree (by its root handle).</summary>
        public static int Symbolic_FreeHandle(IntPtr handle)
        {
            lock (symbols)
            {
                if (!symbols.TryGetValue(handle, out Symbol root) || root.Root != root) return ErrBadHandle;
                foreach (var entry in symbols.Where(s => s.Value.Root == root).ToList())
                    symbols.Remove(entry.Key);
            }
            return 0;
        }

        private static int Query(IntPtr handle, Action<Symbol> answer)
        {
            Symbol symbol = Find(handle);
            if (symbol == null) return ErrBadHandle;
            lock (symbols)
                answer(symbol);
            return 0;
        }

        public static int Symbolic_GetName(IntPtr handle, ref string name)
        {
            string found = null;
            int result = Query(handle, s => found = s.Name);
            if (result == 0) name = found;
            return result;
        }

        public static int Symbolic_EscapeString(string name, ref string escaped, int size, ref int length)
        {
            if (name == null || name.Length > size) return ErrBadValue;
            escaped = name;
            length = escaped.Length;
            return 0;
        }

        public static int Symbolic_GetChildCount(IntPtr handle, ref int count)
        {
            int found = 0;
            int result = Query(handle, s => found = s.Children.Count);
            if (result == 0) count = found;
            return result;
        }

        public static int Symbolic_GetChild(IntPtr handle, int index, ref IntPtr child)
        {
            Symbol symbol = Find(handle);
            if (symbol == null) return ErrBadHandle;
            Symbol found;
            lock (symbols)
                found = index >= 0 && index < symbol.Children.Count ? symbol.Children[index] : null;
            if (found == null) return ErrNoSymbol;
            child = HandleOf(found);
            return 0;
        }

        public static int Symbolic_GetHierarchyType(IntPtr handle, ref HierarchyType type)
        {
            HierarchyType found = HierarchyType.STRUCTURE;
            int result = Query(handle, s => found = s.Type.HasValue ? HierarchyType.ITEM : HierarchyType.STRUCTURE);
            if (result == 0) type = found;
            return result;
        }

        /// <summary>Every symbol of the stand-in is named (it holds no arrays).</summary>
        public static int Symbolic_GetSegmentType(IntPtr handle, ref SegmentType type)
        {
            int result = Query(handle, s => { });
            if (result == 0) type = SegmentType.NAME;
            return result;
        }

        public static int Symbolic_GetSystemType(IntPtr handle, ref SystemType type)
        {
            Symbol symbol = Find(handle);
            if (symbol == null) return ErrBadHandle;
            if (!symbol.Type.HasValue) return ErrNotHeld;
            type = symbol.Type.Value;
            return 0;
        }

        /// <summary>A variable is its own type.</summary>
        public static int Symbolic_GetType(IntPtr handle, ref IntPtr type)
        {
            int result = Query(handle, s => { });
            if (result == 0) type = handle;
            return result;
        }

        public static int Symbolic_GetLinearIndex(IntPtr handle, ref uint index) => ErrNotHeld;
        public static int Symbolic_GetSystemScope(IntPtr handle, ref SystemType type) => ErrNotHeld;
        public static int Symbolic_GetValueType(IntPtr handle, ref ValueType type) => ErrNotHeld;
        public static int Symbolic_GetPermissionType(IntPtr handle, ref PermissionType type) => ErrNotHeld;
        public static int Symbolic_GetMaxStringSize(IntPtr handle, ref int size) => ErrNotHeld;
        public static int Symbolic_GetArrayElementCount(IntPtr handle, ref int count) => ErrNotHeld;
        public static int Symbolic_GetArrayDimensionCount(IntPtr handle, ref int count) => ErrNotHeld;
        public static int Symbolic_GetArrayDimension(IntPtr handle, int index, ref int lower, ref int upper) => ErrNotHeld;
        public static int Symbolic_GetIndexSize(IntPtr handle, ref uint count) => ErrNotHeld;
        public static int Symbolic_GetIndex(IntPtr handle, int index, ref int value) => ErrNotHeld;
        public static int Symbolic_Expand(IntPtr handle, int flags) => ErrNotHeld;

        /// <summary>The access to a variable of the symbol tree by its path ("Blocks.Data.Speed").</summary>
        public static int Symbolic_CreateAccessByPath(IntPtr hRootSym, string path, ref IntPtr hAccess)
        {
            Symbol root = Find(hRootSym);
            if (root == null || root.Root != root) return ErrBadHandle;
            Symbol variable;
            lock (symbols)
                variable = symbols.Values.FirstOrDefault(s => s.Root == root && s.Type.HasValue && s.Path == path);
            if (variable == null) return ErrNoSymbol;
            hAccess = HandleOf(variable);
            return 0;
        }

        /// <summary>Reads each access's value from the PLC; each gets its own Result.</summary>
        public static int Symbolic_ReadMixEx(int connNr, SymbolicRW_t[] list, int num, int timeout)
        {
            var memory = Plc(connNr);
            if (memory == null) return ErrNoDevice;
            for (int i = 0; i < num; i++)
            {
                Symbol variable = Find(list[i].AccessHandle);
                lock (memory)
                {
                    if (variable == null || !variable.Type.HasValue)
                        list[i].Result = ErrBadHandle;
                    else if (!memory.TryGetValue(variable.Path, out var held))
                        list[i].Result = ErrNoValue;
                    else
                    {
                        list[i].Value = held.Value;
                        list[i].Result = 0;
                    }
                }
            }
            return 0;
        }

        /// <summary>Writes each access's value, as the variable's type, to the PLC; each gets its own Result.</summary>
        public static int Symbolic_WriteMixEx(int connNr, SymbolicRW_t[] list, int num, int timeout)
        {
            var memory = Plc(connNr);
            if (memory == null) return ErrNoDevice;
            for (int i = 0; i < num; i++)
            {
                Symbol variable = Find(list[i].AccessHandle);
                if (variable == null || !variable.Type.HasValue)
                {
                    list[i].Result = ErrBadHandle;
                    continue;
                }
                object value;
                try
                {
                    value = Typed(variable.Type.Value, list[i].Value);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                    list[i].Result = ErrBadValue;
                    continue;
                }
                lock (memory)
                    memory[variable.Path] = (variable.Type.Value, value);
                list[i].Result = 0;
            }
            return 0;
        }

        private static object Typed(SystemType type, object value)
        {
            if (value == null) throw new InvalidCastException();
            switch (type)
            {
                case SystemType.S7_Bool: return Convert.ToBoolean(value);
                case SystemType.S7_Byte:
                case SystemType.S7_USInt: return Convert.ToByte(value);
                case SystemType.S7_Int: return Convert.ToInt16(value);
                case SystemType.S7_Word:
                case SystemType.S7_UInt: return Convert.ToUInt16(value);
                case SystemType.S7_DInt: return Convert.ToInt32(value);
                case SystemType.S7_DWord:
                case SystemType.S7_UDInt: return Convert.ToUInt32(value);
                case SystemType.S7_LInt: return Convert.ToInt64(value);
                case SystemType.S7_ULInt: return Convert.ToUInt64(value);
                case SystemType.S7_Real: return Convert.ToSingle(value);
                case SystemType.S7_LReal: return Convert.ToDouble(value);
                case SystemType.S7_Date:
                case SystemType.S7_Date_And_Time: return Convert.ToDateTime(value);
                case SystemType.S7_String: return Convert.ToString(value);
                default: throw new InvalidCastException();
            }
        }
    }
}
