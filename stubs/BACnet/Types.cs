// Stand-in for the BACnet library's value types (System.IO.BACnet): the members the BACnet driver
// (092) uses.
using System.Collections.Generic;
using System.Linq;

namespace System.IO.BACnet
{
    public struct BacnetObjectId
    {
        public BacnetObjectTypes type;
        public uint instance;

        public BacnetObjectId(BacnetObjectTypes type, uint instance)
        {
            this.type = type;
            this.instance = instance;
        }

        public BacnetObjectTypes Type { get => type; set => type = value; }
        public uint Instance { get => instance; set => instance = value; }

        public override string ToString() => type + ":" + instance;
    }

    public struct BacnetValue
    {
        public BacnetApplicationTags Tag;
        public object Value;

        public BacnetValue(BacnetApplicationTags tag, object value)
        {
            Tag = tag;
            Value = value;
        }

        /// <summary>A value whose tag follows its .NET type.</summary>
        public BacnetValue(object value)
        {
            Value = value;
            Tag = value switch
            {
                null => BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL,
                bool => BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN,
                uint or ushort or byte => BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT,
                int or short or sbyte => BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT,
                float => BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL,
                double => BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE,
                string => BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING,
                byte[] => BacnetApplicationTags.BACNET_APPLICATION_TAG_OCTET_STRING,
                BacnetBitString => BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING,
                BacnetObjectId => BacnetApplicationTags.BACNET_APPLICATION_TAG_OBJECT_ID,
                Enum => BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED,
                _ => BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED,
            };
        }

        public override string ToString() => Value?.ToString() ?? "";
    }

    public struct BacnetBitString
    {
        public byte bits_used;
        public byte[] value;

        public byte Length => bits_used;

        public bool GetBit(byte bit) => value != null && bit < bits_used && (value[bit / 8] & (1 << (bit % 8))) != 0;

        public void SetBit(byte bit, bool v)
        {
            if (value == null) value = new byte[4];
            if (bit / 8 >= value.Length) Array.Resize(ref value, bit / 8 + 1);
            if (v) value[bit / 8] |= (byte)(1 << (bit % 8));
            else value[bit / 8] &= (byte)~(1 << (bit % 8));
            if (bit + 1 > bits_used) bits_used = (byte)(bit + 1);
        }

        /// <summary>"1011" (one character per bit, '1' set).</summary>
        public static BacnetBitString Parse(string str)
        {
            var b = new BacnetBitString { value = new byte[4] };
            if (!string.IsNullOrEmpty(str))
                for (byte i = 0; i < str.Length; i++)
                    b.SetBit(i, str[i] == '1');
            return b;
        }

        public override string ToString()
        {
            var self = this;
            return new string(Enumerable.Range(0, bits_used).Select(i => self.GetBit((byte)i) ? '1' : '0').ToArray());
        }
    }

    public struct BacnetDeviceObjectPropertyReference
    {
        public BacnetObjectId objectIdentifier;
        public BacnetPropertyIds propertyIdentifier;
        public uint arrayIndex;
        public BacnetObjectId deviceIndentifier;

        public BacnetObjectId DeviceId => deviceIndentifier;
        public BacnetObjectId ObjectId => objectIdentifier;
        public BacnetPropertyIds PropertyId => propertyIdentifier;
        public uint ArrayIndex => arrayIndex;

        /// <summary>"objectType:instance,property[,arrayIndex]" (numbers).</summary>
        public static BacnetDeviceObjectPropertyReference Parse(string str)
        {
            var r = new BacnetDeviceObjectPropertyReference { arrayIndex = Serialize.ASN1.BACNET_ARRAY_ALL };
            var parts = (str ?? "").Split(',');
            var obj = parts[0].Split(':');
            if (obj.Length == 2 && uint.TryParse(obj[0], out uint t) && uint.TryParse(obj[1], out uint n))
                r.objectIdentifier = new BacnetObjectId((BacnetObjectTypes)t, n);
            if (parts.Length > 1 && uint.TryParse(parts[1], out uint p)) r.propertyIdentifier = (BacnetPropertyIds)p;
            if (parts.Length > 2 && uint.TryParse(parts[2], out uint a)) r.arrayIndex = a;
            return r;
        }

        public override string ToString() => objectIdentifier + "," + (uint)propertyIdentifier + "," + arrayIndex;
    }

    public struct BacnetPropertyReference
    {
        public uint propertyIdentifier;

        public BacnetPropertyReference(uint id, uint arrayIndex)
        {
            propertyIdentifier = id;
        }
    }

    public struct BacnetPropertyValue
    {
        public IList<BacnetValue> value;
    }

    public struct BacnetReadAccessSpecification
    {
        public BacnetObjectId objectIdentifier;
        public IList<BacnetPropertyReference> propertyReferences;

        public BacnetReadAccessSpecification(BacnetObjectId objectIdentifier, IList<BacnetPropertyReference> propertyReferences)
        {
            this.objectIdentifier = objectIdentifier;
            this.propertyReferences = propertyReferences;
        }
    }

    public struct BacnetReadAccessResult
    {
        public BacnetObjectId objectIdentifier;
        public IList<BacnetPropertyValue> values;
    }

    public struct BacnetGenericTime
    {
        public BacnetTimestampTags Tag;
        public DateTime Time;

        public BacnetGenericTime(DateTime time, BacnetTimestampTags tag, ushort sequence = 0)
        {
            Time = time;
            Tag = tag;
        }
    }

    public struct BacnetTimeValue
    {
        public BacnetGenericTime Time;
        public BacnetValue Value;

        public BacnetTimeValue(BacnetGenericTime time, BacnetValue value)
        {
            Time = time;
            Value = value;
        }

        public override string ToString() => Time.Time.ToString("T") + " = " + Value;
    }

    public class BacnetDailySchedule
    {
        public List<BacnetTimeValue> DaySchedule = new List<BacnetTimeValue>();
    }

    public struct BacnetDate
    {
        public byte year; // years since 1900, 255 = any
        public byte month;
        public byte day;
        public byte wday;

        public BacnetDate(byte year, byte month, byte day, byte wday = 255)
        {
            this.year = year;
            this.month = month;
            this.day = day;
            this.wday = wday;
        }

        public override string ToString() => (year == 255 ? "*" : (year + 1900).ToString()) + "/" + (month == 255 ? "*" : month.ToString()) + "/" + (day == 255 ? "*" : day.ToString());
    }
}

namespace System.IO.BACnet.Serialize
{
    public static class ASN1
    {
        public const uint BACNET_ARRAY_ALL = 0xFFFFFFFF;
    }
}

namespace System.IO.BACnet
{
    /// <summary>A calendar entry list (dates, date ranges, week-n-days) of an exception schedule.</summary>
    public struct BACnetCalendarEntry
    {
        public IList<object> Entries;
    }
}

namespace System.IO.BACnet.Storage
{
    /// <summary>A stored property of the library's device storage; here only its value parser.</summary>
    public class Property
    {
        /// <summary>Parses the text of a value of the given application tag.</summary>
        public static BacnetValue DeserializeValue(string value, BacnetApplicationTags type)
        {
            var c = Globalization.CultureInfo.InvariantCulture;
            switch (type)
            {
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL: return new BacnetValue(type, null);
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BOOLEAN: return new BacnetValue(type, bool.Parse(value));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT:
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED: return new BacnetValue(type, uint.Parse(value, c));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_SIGNED_INT: return new BacnetValue(type, int.Parse(value, c));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_REAL: return new BacnetValue(type, float.Parse(value, c));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DOUBLE: return new BacnetValue(type, double.Parse(value, c));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_BIT_STRING: return new BacnetValue(type, BacnetBitString.Parse(value));
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE:
                case BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME: return new BacnetValue(type, DateTime.Parse(value, c));
                default: return new BacnetValue(type, value);
            }
        }
    }
}
