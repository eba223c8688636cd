// Stand-in for MelsecProtocol (namespace MelsecProtocol.Mitsubishi): the MC protocol (3E/4E frame)
// client the MELSEC driver (094) uses. No network: a PLC at this machine (127.x, localhost, ::1)
// is an in-memory device per address:port holding one 16-bit word per device address (bit devices
// X, Y, M ... use one word per bit, 0 or 1); any other address does not answer: Open fails after
// the timeout. Values: Bool one address each, Word/UWord one word, Dword/UDword/Real two words
// (low word first), String two characters per word.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace MelsecProtocol.Mitsubishi
{
    public enum VarType { Bool, Word, UWord, Dword, UDword, Real, String, NonSupport }

    public enum PlcDeviceType
    {
        X, Y, InternalRelay, Latch, Backup, Link, StepRelay, SpecialRelay, LinkRe, DataRegister, SpecialCounter,
        LinkSpecialD, LinkSpecialW, Wait, FileRegister, Index, Counter, CounterContact, ProgrammableCurrentContactvalue,
        ProgrammableVoltageContactvalue, Retentive, NonSupported,
    }

    public enum McFrame { MC3E, MC4E }

    public class McProtocolTcp
    {
        private static readonly Dictionary<string, Dictionary<(PlcDeviceType, int), ushort>> plcs = new();
        private const int Timeout = 3000; // milliseconds
        private readonly string ip;
        private readonly int port;
        private Dictionary<(PlcDeviceType, int), ushort> memory;

        /// <summary>The frame (3E or 4E) only shapes the wire messages, which the in-memory device has none of.</summary>
        public McProtocolTcp(string ip, int port, McFrame frame)
        {
            this.ip = ip;
            this.port = port;
        }

        public bool Connected => memory != null;

        /// <summary>0 when the PLC answers; -1 (no answer) after the timeout.</summary>
        public int Open()
        {
            string host = (ip ?? "").Trim();
            if (!(host.StartsWith("127.") || host == "localhost" || host == "::1"))
            {
                Thread.Sleep(Timeout);
                return -1;
            }
            lock (plcs)
            {
                string key = host + ":" + port;
                if (!plcs.TryGetValue(key, out memory))
                    plcs[key] = memory = new();
            }
            return 0;
        }

        public void Close() => memory = null;

        private static int Words(VarType type) => type == VarType.Dword || type == VarType.UDword || type == VarType.Real ? 2 : 1;

        /// <summary>Reads count values from address on; a scalar for one value, else an array (a string for String: count words).</summary>
        public object ReadDevice(PlcDeviceType device, int address, VarType type, int count)
        {
            var m = memory ?? throw new InvalidOperationException("Not connected");
            count = Math.Max(1, count);
            ushort W(int a) { lock (m) return m.TryGetValue((device, a), out ushort w) ? w : (ushort)0; }
            uint D(int a) => (uint)(W(a) | (W(a + 1) << 16));
            if (type == VarType.String)
                return new string(Enumerable.Range(0, count).SelectMany(i => new[] { (char)(W(address + i) & 0xFF), (char)(W(address + i) >> 8) }).TakeWhile(c => c != '\0').ToArray());
            Array values = type switch
            {
                VarType.Bool => Enumerable.Range(0, count).Select(i => W(address + i) != 0).ToArray(),
                VarType.Word => Enumerable.Range(0, count).Select(i => (short)W(address + i)).ToArray(),
                VarType.UWord => Enumerable.Range(0, count).Select(i => W(address + i)).ToArray(),
                VarType.Dword => Enumerable.Range(0, count).Select(i => (int)D(address + 2 * i)).ToArray(),
                VarType.UDword => Enumerable.Range(0, count).Select(i => D(address + 2 * i)).ToArray(),
                VarType.Real => Enumerable.Range(0, count).Select(i => BitConverter.Int32BitsToSingle((int)D(address + 2 * i))).ToArray(),
                _ => throw new NotSupportedException(type.ToString()),
            };
            return values.Length == 1 ? values.GetValue(0) : values;
        }

        /// <summary>Writes a value or an array of values (bool, short, ushort, int, uint, float, string) from address on.</summary>
        public int WriteDevice(PlcDeviceType device, int address, object value)
        {
            var m = memory ?? throw new InvalidOperationException("Not connected");
            var words = new List<ushort>();
            foreach (object v in value is Array a && value is not string ? a.Cast<object>() : new[] { value })
            {
                switch (v)
                {
                    case bool b: words.Add((ushort)(b ? 1 : 0)); break;
                    case short s: words.Add((ushort)s); break;
                    case ushort u: words.Add(u); break;
                    case int i: words.Add((ushort)i); words.Add((ushort)(i >> 16)); break;
                    case uint u: words.Add((ushort)u); words.Add((ushort)(u >> 16)); break;
                    case float f: { int i = BitConverter.SingleToInt32Bits(f); words.Add((ushort)i); words.Add((ushort)(i >> 16)); break; }
                    case string s:
                        for (int k = 0; k < s.Length; k += 2)
                            words.Add((ushort)((s[k] & 0xFF) | (k + 1 < s.Length ? (s[k + 1] & 0xFF) << 8 : 0)));
                        break;
                    default: return -2;
                }
            }
            lock (m)
                for (int k = 0; k < words.Count; k++)
                    m[(device, address + k)] = words[k];
            return 0;
        }
    }
}
