/*
 * Turns one query result row into a key/value record with a timestamp and quality. Columns are
 * taken from the query's ConfigColumns in the order key, value, timestamp, quality. The last two
 * are read only when the query reports having them; otherwise the current time and quality 192 are
 * used. Sorting orders keys in reverse.
 */
using Editors;
using System;
using System.Data;
using System.Diagnostics;


namespace DatabaseEditor
{
    public class DBRegister : IComparable<DBRegister>
    {
        public string key;
        public object value;
        public DateTime timestamp;
        public short quality;
        public DBRegister(IDataReader reader, DBQuery q)
        {
            var c = q.ConfigColumns;
            key = Convert.ToString(reader[c[0]]);
            key = key.TrimEnd('\n', '\r', ' ');

            int i = reader.GetOrdinal(c[1]);
            value = reader.IsDBNull(i) ? null : reader.GetValue(i);

            timestamp = DateTime.Now;
            if(q.HasTimeStampCol())
            {
                try
                {
                    int c1 = reader.GetOrdinal(c[2]);
                    if (reader.IsDBNull(c1))
                        timestamp = DateTime.Now;
                    else
                    {
                        var o = reader.GetValue(c1);
                        // A long or decimal is read as a tick count, so 600000000 becomes one
                        // minute past midnight on 1 January of year 1.
                        if (o is long)
                            timestamp = new DateTime((long)o);
                        else
                            if (o is decimal)
                            timestamp = new DateTime(Convert.ToInt64((decimal)o));
                        else if (o is DateTime)
                            timestamp = (DateTime)o;
                        else
                            timestamp = Convert.ToDateTime(o);
                    }
                }
                catch (Exception)
                {
                    // Any timestamp that can't be read or converted falls back to the current
                    // time, so the row still loads.
                    timestamp = DateTime.Now;
                }
            }

            if (q.HasQualityCol())
            {
                i = reader.GetOrdinal(c[3]);
                try
                {
                    if (reader.IsDBNull(i))
                        quality = 192;
                    else
                    quality = Convert.ToInt16(reader.GetValue(i));
                }
                catch (Exception)
                {
                    // A quality that can't convert to short, such as 70000, is stored as 64.
                    quality = 64;
                }
            }
            else
                quality = 192;
        }

        int IComparable<DBRegister>.CompareTo(DBRegister other)
        {
            // The operands are swapped, so keys sort descending: "b" comes before "a".
            return other.key.CompareTo(this.key);
        }
    }
}
