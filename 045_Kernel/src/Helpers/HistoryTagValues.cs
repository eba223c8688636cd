/*
 * Holds one history sample as a string value, an integer quality and a long timestamp, which
 * data-contract serialization writes in the order Value, Quality, Timestamp. TimeFormatted
 * presents the timestamp as a DateTime.
 */
using System;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using ProtoBuf;

namespace Kernel.Helpers;

[ProtoContract]
[DataContract(Name = "HistoryTagValues", Namespace = "Kernel.Helpers")]
public class HistoryTagValues
{
    [DataMember(Name = "Value", Order = 1)]
    private string _value;
    public string Value
    {
        get => _value;
        set
        {
            if (_value == value) return;
            _value = value;
        }
    }
    [DataMember(Name = "Quality", Order = 2)]
    private int _quality;
    public int Quality
    {
        get => _quality;
        set
        {
            if (_quality == value) return;
            _quality = value;
        }
    }
    [DataMember(Name = "Timestamp", Order = 3)]
    private long _timestamp;
    public long Timestamp
    {
        get => _timestamp;
        set
        {
            if (_timestamp == value) return;
            _timestamp = value;
        }
    }

    private DateTime _timeFormatted;
    public DateTime TimeFormatted
    {
        get
        {
            // Reads Timestamp as DateTime ticks (100-nanosecond units since 0001-01-01), so 0
            // gives DateTime.MinValue, and a negative or too large value throws
            // ArgumentOutOfRangeException.
            return new DateTime(_timestamp);
        }
        set
        {
            if (_timeFormatted == value) return;
            _timeFormatted = value;
        }
    }

}
