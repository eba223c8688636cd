// Stand-in for AGLink (Accon.AGLink.AGL4): the members the symbolic S7 driver (104) calls. No
// network: a device whose parameters name this machine (127.x, localhost, ::1) connects, any other
// address does not answer (PLCConnect fails after its timeout). A connected PLC has an empty symbol
// tree (one root structure without children), saved to and loaded from the symbol file as text;
// the symbols of a TIA project cannot be read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Accon.AGLink
{
    public static class AGL4
    {
        public const int ErrTimeout = -1048572;
        public const int ErrNoDevice = -1048573;
        public const int ErrNoSymbols = -1048574;
        public const int ErrNoTiaProjectReader = -1048575;

        public enum ConnTypeEx { HMI, ES, Other, DL }
        public enum PLC_ClassEx { SIMATIC_S7_1200_1500_PLCsEx }
        public enum HierarchyType { STRUCTURE, ARRAY, ITEM }
        public enum SegmentType { NAME, INDEX }
        public enum SystemType { ST_UNKNOWN, ST_TAG_TABLE }
        public enum SystemTypeState { }
        public enum TypeState { }
        public enum ValueType { UNKNOWN }
        public enum PermissionType { READ }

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

        private class Device { public S7tcpipTia Paras; public bool Open; }

        private static readonly Dictionary<int, Device> devices = new Dictionary<int, Device>();
        private static readonly Dictionary<int, int> connections = new Dictionary<int, int>(); // connection -> device
        private static int nextConnection = 1;
        private static readonly IntPtr Root = new IntPtr(1);

        private static readonly Dictionary<int, string> messages = new Dictionary<int, string>
        {
            { 0, "" }, { ErrTimeout, "Timeout: the PLC does not answer" }, { ErrNoDevice, "Device not opened or not set up" }, { ErrNoSymbols, "No symbols" },
            { ErrNoTiaProjectReader, "Reading the symbols of a TIA project is not available" },
        };

        /// <summary>The stand-in has no licence of its own to check.</summary>
        public static void Activate(string key) { }

        public static int GetErrorMsg(int errNr, out string msg)
        {
            msg = messages.TryGetValue(errNr, out string m) ? m : "Error " + errNr;
            return 0;
        }

        public static int SetDevType(int devNr, int devType)
        {
            lock (devices)
            {
                if (!devices.ContainsKey(devNr))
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
                if (!devices.TryGetValue(devNr, out Device d)) return ErrNoDevice;
                d.Open = true;
            }
            return 0;
        }

        public static int DialUp(int devNr, int timeout) => devices.ContainsKey(devNr) ? 0 : ErrNoDevice;

        public static int PLCConnect(int devNr, int plcNr, out int connNr, int timeout)
        {
            connNr = -1;
            Device d;
            lock (devices)
                if (!devices.TryGetValue(devNr, out d) || !d.Open || d.Paras == null) return ErrNoDevice;
            string host = "";
            foreach (var c in d.Paras.Conn)
                if (!string.IsNullOrEmpty(c.Address)) { host = c.Address.Trim(); break; }
            if (!(host.StartsWith("127.") || host == "localhost" || host == "::1"))
            {
                Thread.Sleep(Math.Max(0, timeout));
                return ErrTimeout;
            }
            lock (devices)
            {
                connNr = nextConnection++;
                connections[connNr] = devNr;
            }
            return 0;
        }

        public static int ReadMLFBNr(int connNr, out string mlfb, int timeout)
        {
            mlfb = connections.ContainsKey(connNr) ? "6ES7 000-0AA00-0AA0" : "";
            return connections.ContainsKey(connNr) ? 0 : ErrNoDevice;
        }

        public static int PLCDisconnect(int connNr, int timeout)
        {
            lock (devices) connections.Remove(connNr);
            return 0;
        }

        public static int ExitAdapter(int devNr, int timeout) => 0;

        public static int CloseDevice(int devNr)
        {
            lock (devices) devices.Remove(devNr);
            return 0;
        }

        /// <summary>The stand-in has no reader of TIA project files.</summary>
        public static int Symbolic_LoadTIAProjectSymbols(string path, ref IntPtr handle) => ErrNoTiaProjectReader;

        public static int Symbolic_LoadAGLinkSymbolsFromPLC(int connNr, ref IntPtr handle)
        {
            if (!connections.ContainsKey(connNr)) return ErrNoDevice;
            handle = Root;
            return 0;
        }

        public static int Symbolic_SaveAGLinkSymbolsToFile(IntPtr handle, string file)
        {
            if (handle != Root) return ErrNoSymbols;
            File.WriteAllText(file, "Root\n");
            return 0;
        }

        public static int Symbolic_LoadAGLinkSymbolsFromFile(string file, ref IntPtr handle)
        {
            if (!File.Exists(file)) return ErrNoSymbols;
            handle = Root;
            return 0;
        }

        public static int Symbolic_FreeHandle(IntPtr handle) => 0;
        public static int Symbolic_GetName(IntPtr handle, ref string name) { name = handle == Root ? "Root" : ""; return 0; }
        public static int Symbolic_EscapeString(string name, ref string escaped, int size, ref int length) { escaped = name ?? ""; length = escaped.Length; return 0; }
        public static int Symbolic_GetChildCount(IntPtr handle, ref int count) { count = 0; return 0; }
        public static int Symbolic_GetChild(IntPtr handle, int index, ref IntPtr child) => ErrNoSymbols;
        public static int Symbolic_GetHierarchyType(IntPtr handle, ref HierarchyType type) { type = HierarchyType.STRUCTURE; return 0; }
        public static int Symbolic_GetSegmentType(IntPtr handle, ref SegmentType type) { type = SegmentType.NAME; return 0; }
        public static int Symbolic_GetLinearIndex(IntPtr handle, ref uint index) { index = 0; return 0; }
        public static int Symbolic_GetSystemScope(IntPtr handle, ref SystemType type) { type = SystemType.ST_UNKNOWN; return 0; }
        public static int Symbolic_GetSystemType(IntPtr handle, ref SystemType type) { type = SystemType.ST_UNKNOWN; return 0; }
        public static int Symbolic_GetType(IntPtr handle, ref IntPtr type) { type = handle; return 0; }
        public static int Symbolic_GetValueType(IntPtr handle, ref ValueType type) { type = ValueType.UNKNOWN; return 0; }
        public static int Symbolic_GetPermissionType(IntPtr handle, ref PermissionType type) { type = PermissionType.READ; return 0; }
        public static int Symbolic_GetMaxStringSize(IntPtr handle, ref int size) { size = 0; return 0; }
        public static int Symbolic_GetArrayElementCount(IntPtr handle, ref int count) { count = 0; return 0; }
        public static int Symbolic_GetArrayDimensionCount(IntPtr handle, ref int count) { count = 0; return 0; }
        public static int Symbolic_GetArrayDimension(IntPtr handle, int index, ref int lower, ref int upper) { lower = upper = 0; return 0; }
        public static int Symbolic_GetIndexSize(IntPtr handle, ref uint count) { count = 0; return 0; }
        public static int Symbolic_GetIndex(IntPtr handle, int index, ref int value) { value = 0; return 0; }
        public static int Symbolic_Expand(IntPtr handle, int flags) => 0;
    }
}
