/*
 * Builds one record from the reader's current row, reading the query's configured columns in the
 * order key, value, timestamp, quality. Absent timestamp or quality columns fall back to the
 * current time and quality 192.
 */
using System;
using System.Data;

namespace DatabaseEditor;

public class DBRegister : IComparable<DBRegister>
{
    public string key;
    public object value;
    public DateTime timestamp;
    public short quality;

    public DBRegister(IDataReader reader, DBQuery q)
    {
        var cols = q.ConfigColumns;

        key = Convert.ToString(reader[cols[0]]);
        // A key read as "A1 \r\n" becomes "A1".
        key = key.TrimEnd(' ', '\n', '\r');

        // Parse value
        int valueOrdinal = reader.GetOrdinal(cols[1]);
        // DBNull becomes a plain null.
        value = reader.IsDBNull(valueOrdinal) ? null : reader.GetValue(valueOrdinal);

        if (q.HasTimeStampCol())
        {
            try
            {
                int ordinal = reader.GetOrdinal(cols[2]);
                // A null timestamp leaves the field at DateTime.MinValue.
                if (!reader.IsDBNull(ordinal))
                {
                    var o = reader.GetValue(ordinal);

                    if (o is DateTime)
                    {
                        timestamp = (DateTime)o;
                    }
                    else if (o is long)
                    {
                        // A long is taken as DateTime ticks.
                        timestamp = new DateTime((long)o);
                    }
                    else if (o is decimal)
                    {
                        // Convert.ToInt64 rounds, so 1.5 gives 2 ticks.
                        long t = Convert.ToInt64((decimal)o);
                        timestamp = new DateTime(t);
                    }
                    else
                    {
                        timestamp = Convert.ToDateTime(o);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, such as a missing column, out-of-range ticks or an unparseable
                // value, gives the current local time.
                timestamp = DateTime.Now;
            }
        }
        else
        {
            timestamp = DateTime.Now;
        }

        if (q.HasQualityCol())
        {
            // This lookup sits outside the try, so a missing quality column throws out of the
            // constructor.
            int ordinal = reader.GetOrdinal(cols[3]);
            try
            {
                quality = reader.IsDBNull(ordinal) ? (short)192 : Convert.ToInt16(reader.GetValue(ordinal));
            }
            catch (Exception)
            {
                // Conversion failures, such as 40000 overflowing Int16, give 64.
                quality = 64;
            }
        }
        else
        {
            quality = 192;
        }
    }

    int IComparable<DBRegister>.CompareTo(DBRegister other)
    {
        // Comparing other to this reverses the order, so sorting gives keys in descending order.
        return other.key.CompareTo(key);
    }
}
