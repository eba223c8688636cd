// Stand-in for SnmpSharpNet's SNMP value types (AsnType and its kinds, Oid, Vb, VbCollection)
// with their BER encoding: only what the SNMP driver uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace SnmpSharpNet
{
    public enum SnmpVersion
    {
        Ver1 = 0,
        Ver2 = 1,
        Ver3 = 3
    }

    public class SnmpException : Exception
    {
        public SnmpException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// BER tags and names of the SNMP types.
    /// </summary>
    public static class SnmpConstants
    {
        public const byte SMI_INTEGER = 0x02;
        public const byte SMI_STRING = 0x04;
        public const byte SMI_NULL = 0x05;
        public const byte SMI_OBJECTID = 0x06;
        public const byte SMI_SEQUENCE = 0x30;
        public const byte SMI_IPADDRESS = 0x40;
        public const byte SMI_COUNTER32 = 0x41;
        public const byte SMI_GAUGE32 = 0x42;
        public const byte SMI_TIMETICKS = 0x43;
        public const byte SMI_OPAQUE = 0x44;
        public const byte SMI_COUNTER64 = 0x46;
        public const byte SMI_NOSUCHOBJECT = 0x80;
        public const byte SMI_NOSUCHINSTANCE = 0x81;
        public const byte SMI_ENDOFMIBVIEW = 0x82;

        public static readonly Oid SysUpTime = new Oid("1.3.6.1.2.1.1.3.0");
        public static readonly Oid TrapObjectId = new Oid("1.3.6.1.6.3.1.1.4.1.0");

        public static string GetTypeName(byte type)
        {
            switch (type)
            {
                case SMI_INTEGER: return "Integer32";
                case SMI_STRING: return "OctetString";
                case SMI_NULL: return "Null";
                case SMI_OBJECTID: return "ObjectId";
                case SMI_IPADDRESS: return "IPAddress";
                case SMI_COUNTER32: return "Counter32";
                case SMI_GAUGE32: return "Gauge32";
                case SMI_TIMETICKS: return "TimeTicks";
                case SMI_OPAQUE: return "Opaque";
                case SMI_COUNTER64: return "Counter64";
                case SMI_NOSUCHOBJECT: return "NoSuchObject";
                case SMI_NOSUCHINSTANCE: return "NoSuchInstance";
                case SMI_ENDOFMIBVIEW: return "EndOfMibView";
                default: return "Unknown";
            }
        }
    }

    /// <summary>
    /// BER: tag, length (short or long form), content.
    /// </summary>
    internal static class Ber
    {
        public static byte[] Tlv(byte tag, byte[] content)
        {
            var result = new List<byte> { tag };
            int length = content.Length;
            if (length < 0x80)
                result.Add((byte)length);
            else
            {
                var bytes = new List<byte>();
                for (int l = length; l > 0; l >>= 8)
                    bytes.Insert(0, (byte)l);
                result.Add((byte)(0x80 | bytes.Count));
                result.AddRange(bytes);
            }
            result.AddRange(content);
            return result.ToArray();
        }

        public static byte[] Sequence(byte tag, params byte[][] parts) => Tlv(tag, parts.SelectMany(p => p).ToArray());

        public static byte[] Int(long value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            }
            while (!(value == 0 && (bytes[0] & 0x80) == 0) && !(value == -1 && (bytes[0] & 0x80) != 0));
            return bytes.ToArray();
        }

        public static byte[] UInt(ulong value)
        {
            var bytes = new List<byte>();
            do
            {
                bytes.Insert(0, (byte)value);
                value >>= 8;
            }
            while (value != 0);
            if ((bytes[0] & 0x80) != 0)
                bytes.Insert(0, 0);
            return bytes.ToArray();
        }

        public static long ToInt(byte[] content)
        {
            long value = content.Length > 0 && (content[0] & 0x80) != 0 ? -1 : 0;
            foreach (byte b in content)
                value = (value << 8) | b;
            return value;
        }

        public static ulong ToUInt(byte[] content)
        {
            ulong value = 0;
            foreach (byte b in content)
                value = (value << 8) | b;
            return value;
        }
    }

    /// <summary>
    /// Reads BER from a buffer.
    /// </summary>
    internal class BerReader
    {
        private readonly byte[] buffer;
        private readonly int end;
        private int position;

        public BerReader(byte[] buffer, int offset, int length)
        {
            this.buffer = buffer;
            position = offset;
            end = offset + length;
        }

        public bool More => position < end;

        public byte PeekTag()
        {
            if (position >= end)
                throw new SnmpException("Truncated SNMP packet");
            return buffer[position];
        }

        public byte[] Read(out byte tag)
        {
            tag = PeekTag();
            position++;
            if (position >= end)
                throw new SnmpException("Truncated SNMP packet");
            int length = buffer[position++];
            if ((length & 0x80) != 0)
            {
                int count = length & 0x7F;
                length = 0;
                for (int i = 0; i < count; i++)
                    length = (length << 8) | buffer[position++];
            }
            if (length < 0 || position + length > end)
                throw new SnmpException("Truncated SNMP packet");
            var content = new byte[length];
            Array.Copy(buffer, position, content, 0, length);
            position += length;
            return content;
        }

        public byte[] Read(byte expected)
        {
            byte[] content = Read(out byte tag);
            if (tag != expected)
                throw new SnmpException($"Unexpected BER tag 0x{tag:X2} (0x{expected:X2} expected)");
            return content;
        }

        public BerReader Enter(byte expected)
        {
            byte[] content = Read(expected);
            return new BerReader(content, 0, content.Length);
        }

        public long ReadInt() => Ber.ToInt(Read(SnmpConstants.SMI_INTEGER));

        public AsnType ReadValue()
        {
            byte[] content = Read(out byte tag);
            return AsnType.Decode(tag, content);
        }
    }

    public abstract class AsnType
    {
        public byte Type { get; protected set; }

        internal abstract byte[] Content();

        internal byte[] Encode() => Ber.Tlv(Type, Content());

        internal static AsnType Decode(byte tag, byte[] content)
        {
            switch (tag)
            {
                case SnmpConstants.SMI_INTEGER: return new Integer32((int)Ber.ToInt(content));
                case SnmpConstants.SMI_STRING: return new OctetString(content);
                case SnmpConstants.SMI_NULL: return new Null();
                case SnmpConstants.SMI_OBJECTID: return Oid.FromContent(content);
                case SnmpConstants.SMI_IPADDRESS: return new IpAddress(new IPAddress(content));
                case SnmpConstants.SMI_COUNTER32: return new Counter32((uint)Ber.ToUInt(content));
                case SnmpConstants.SMI_GAUGE32: return new Gauge32((uint)Ber.ToUInt(content));
                case SnmpConstants.SMI_TIMETICKS: return new TimeTicks((uint)Ber.ToUInt(content));
                case SnmpConstants.SMI_OPAQUE: return new Opaque(content);
                case SnmpConstants.SMI_COUNTER64: return new Counter64(Ber.ToUInt(content));
                default: return new V2Error(tag);
            }
        }
    }

    public class Null : AsnType
    {
        public Null()
        {
            Type = SnmpConstants.SMI_NULL;
        }

        internal override byte[] Content() => Array.Empty<byte>();

        public override string ToString() => "Null";
    }

    /// <summary>noSuchObject, noSuchInstance or endOfMibView in a v2c/v3 response.</summary>
    public class V2Error : AsnType
    {
        public V2Error(byte type)
        {
            Type = type;
        }

        internal override byte[] Content() => Array.Empty<byte>();

        public override string ToString()
        {
            switch (Type)
            {
                case SnmpConstants.SMI_NOSUCHOBJECT: return "SNMP No-Such-Object";
                case SnmpConstants.SMI_NOSUCHINSTANCE: return "SNMP No-Such-Instance";
                default: return "SNMP End-of-MIB-View";
            }
        }
    }

    public class Integer32 : AsnType
    {
        public Integer32(int value)
        {
            Type = SnmpConstants.SMI_INTEGER;
            Value = value;
        }

        public Integer32(string value)
            : this(int.Parse(value, CultureInfo.InvariantCulture))
        {
        }

        public int Value { get; set; }

        internal override byte[] Content() => Ber.Int(Value);

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    public class UInteger32 : AsnType
    {
        public UInteger32(uint value)
        {
            Type = SnmpConstants.SMI_GAUGE32;
            Value = value;
        }

        public UInteger32(string value)
            : this(uint.Parse(value, CultureInfo.InvariantCulture))
        {
        }

        public uint Value { get; set; }

        internal override byte[] Content() => Ber.UInt(Value);

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    public class Counter32 : UInteger32
    {
        public Counter32(uint value)
            : base(value)
        {
            Type = SnmpConstants.SMI_COUNTER32;
        }

        public Counter32(string value)
            : this(uint.Parse(value, CultureInfo.InvariantCulture))
        {
        }
    }

    public class Gauge32 : UInteger32
    {
        public Gauge32(uint value)
            : base(value)
        {
            Type = SnmpConstants.SMI_GAUGE32;
        }

        public Gauge32(string value)
            : this(uint.Parse(value, CultureInfo.InvariantCulture))
        {
        }
    }

    public class TimeTicks : UInteger32
    {
        public TimeTicks(uint value)
            : base(value)
        {
            Type = SnmpConstants.SMI_TIMETICKS;
        }

        public TimeTicks(string value)
            : this(uint.Parse(value, CultureInfo.InvariantCulture))
        {
        }
    }

    public class Counter64 : AsnType
    {
        public Counter64(ulong value)
        {
            Type = SnmpConstants.SMI_COUNTER64;
            Value = value;
        }

        public Counter64(string value)
            : this(ulong.Parse(value, CultureInfo.InvariantCulture))
        {
        }

        public ulong Value { get; set; }

        internal override byte[] Content() => Ber.UInt(Value);

        public override string ToString() => Value.ToString(CultureInfo.InvariantCulture);
    }

    public class OctetString : AsnType
    {
        public OctetString(byte[] value)
        {
            Type = SnmpConstants.SMI_STRING;
            Value = value ?? Array.Empty<byte>();
        }

        public OctetString(string value)
            : this(Encoding.UTF8.GetBytes(value ?? ""))
        {
        }

        public byte[] Value { get; }

        internal override byte[] Content() => Value;

        public override string ToString() => Encoding.UTF8.GetString(Value);

        /// <summary>Equal to an OctetString of the same bytes, or to a string of the same text.</summary>
        public override bool Equals(object obj)
        {
            if (obj is OctetString other)
                return other.Value.SequenceEqual(Value);
            if (obj is string text)
                return text == ToString();
            return false;
        }

        public override int GetHashCode() => ToString().GetHashCode();
    }

    public class Opaque : OctetString
    {
        public Opaque(byte[] value)
            : base(value)
        {
            Type = SnmpConstants.SMI_OPAQUE;
        }

        public Opaque(string value)
            : this(Encoding.UTF8.GetBytes(value ?? ""))
        {
        }
    }

    public class IpAddress : AsnType
    {
        private readonly IPAddress address;

        public IpAddress(IPAddress address)
        {
            Type = SnmpConstants.SMI_IPADDRESS;
            this.address = address;
        }

        /// <summary>A dotted address, or a host name resolved to its first IPv4 address.</summary>
        public IpAddress(string value)
            : this(IPAddress.TryParse(value, out var parsed) ? parsed
                : Dns.GetHostAddresses(value).First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork))
        {
        }

        public static explicit operator IPAddress(IpAddress value) => value.address;

        internal override byte[] Content() => address.MapToIPv4().GetAddressBytes();

        public override string ToString() => address.ToString();
    }

    public class Oid : AsnType
    {
        private readonly uint[] parts;

        public Oid(uint[] parts)
        {
            Type = SnmpConstants.SMI_OBJECTID;
            this.parts = parts;
        }

        /// <summary>A dotted OID, with or without a leading dot.</summary>
        public Oid(string value)
            : this(value.Trim().TrimStart('.').Split('.', StringSplitOptions.RemoveEmptyEntries).Select(p => uint.Parse(p, CultureInfo.InvariantCulture)).ToArray())
        {
        }

        internal static Oid FromContent(byte[] content)
        {
            var parts = new List<uint>();
            if (content.Length > 0)
            {
                parts.Add((uint)Math.Min(content[0] / 40, 2));
                parts.Add(content[0] - 40 * parts[0]);
            }
            uint value = 0;
            for (int i = 1; i < content.Length; i++)
            {
                value = (value << 7) | (uint)(content[i] & 0x7F);
                if ((content[i] & 0x80) == 0)
                {
                    parts.Add(value);
                    value = 0;
                }
            }
            return new Oid(parts.ToArray());
        }

        internal override byte[] Content()
        {
            var bytes = new List<byte>();
            if (parts.Length >= 2)
                bytes.Add((byte)(parts[0] * 40 + parts[1]));
            for (int i = 2; i < parts.Length; i++)
            {
                var sub = new List<byte>();
                uint value = parts[i];
                sub.Insert(0, (byte)(value & 0x7F));
                while ((value >>= 7) != 0)
                    sub.Insert(0, (byte)(0x80 | (value & 0x7F)));
                bytes.AddRange(sub);
            }
            return bytes.ToArray();
        }

        public override string ToString() => string.Join(".", parts);

        public override bool Equals(object obj) => obj is Oid other && other.ToString() == ToString();

        public override int GetHashCode() => ToString().GetHashCode();
    }

    public class Vb
    {
        public Vb(Oid oid, AsnType value)
        {
            Oid = oid;
            Value = value;
        }

        public Oid Oid { get; set; }
        public AsnType Value { get; set; }

        internal byte[] Encode() => Ber.Sequence(SnmpConstants.SMI_SEQUENCE, Oid.Encode(), Value.Encode());
    }

    public class VbCollection : IEnumerable<Vb>
    {
        private readonly List<Vb> list = new List<Vb>();

        /// <summary>Adds the OID with a Null value, as a get request carries it.</summary>
        public void Add(string oid) => list.Add(new Vb(new Oid(oid), new Null()));

        public void Add(Oid oid, AsnType value) => list.Add(new Vb(oid, value));

        internal void Add(Vb vb) => list.Add(vb);

        internal byte[] Encode() => Ber.Sequence(SnmpConstants.SMI_SEQUENCE, list.Select(v => v.Encode()).ToArray());

        internal static VbCollection Decode(BerReader reader)
        {
            var result = new VbCollection();
            BerReader items = reader.Enter(SnmpConstants.SMI_SEQUENCE);
            while (items.More)
            {
                BerReader vb = items.Enter(SnmpConstants.SMI_SEQUENCE);
                var oid = (Oid)vb.ReadValue();
                result.Add(new Vb(oid, vb.ReadValue()));
            }
            return result;
        }

        public IEnumerator<Vb> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();
    }
}
