/*
 * Converts values in both directions between a driver item's plain value list and the types of the
 * BACnet library. GetTypedValue picks a conversion by property id: a bit string built from
 * booleans, an array of BacnetValue, time values, a priority array, dates, or schedules parsed
 * from XML text. GetBacnetValues then wraps that typed value into the BacnetValue array for the
 * property, adding an enumerated tag where the property or the binary object type calls for one.
 * GetValroVoValues goes the other way, flattening one BacnetValue into a list of plain objects,
 * with bit strings split into bits and schedules or calendar entries written as XML strings. Each
 * XML writer has a reader that parses the layout it writes, and all members are static, so no
 * state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace DorvaRex
{
    #region Class BacnetHelper
    /// <summary>
    /// Holds only static methods and no fields, so it is used without an instance and calls can run
    /// in any order.
    /// </summary>
    public class BacnetHelper
    {
        #region Methods
        /// <summary>
        /// Converts the values of a driver item into the typed value expected for the BACnet property
        /// </summary>
        /// <param name="item">The driver item</param>
        /// <param name="propertyType">The BACnet property</param>
        /// <returns>The typed value</returns>
        public static object GetTypedValue(DriverItem item, BacnetPropertyIds propertyType)
        {
            // Starts as an empty string, so a null item, or a case that finds no usable value,
            // returns "" rather than null.
            object r = "";
            if (item == null)
            {
                return r;
            }

            // The property id passed in, not item.Property, chooses the shape of the result, while
            // item.Object and item.Property still go to the converter to choose the target type.
            switch (propertyType)
            {
                case BacnetPropertyIds.PROP_LIMIT_ENABLE:
                    // Limit enable expects two booleans: values {true, false} become the text "10"
                    // before the converter sees it.
                    r = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, ValuesToBitString(item, 2));
                    break;
                // These three properties take three flags: values {true, true, false} become
                // "110".
                case BacnetPropertyIds.PROP_EVENT_ENABLE:
                case BacnetPropertyIds.PROP_ACKED_TRANSITIONS:
                case BacnetPropertyIds.PROP_ACK_REQUIRED:
                    r = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, ValuesToBitString(item, 3));
                    break;
                case BacnetPropertyIds.PROP_STATUS_FLAGS:
                    // Status flags need at least four booleans, so {false, true, false, false}
                    // becomes "0100".
                    r = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, ValuesToBitString(item, 4));
                    break;
                // Properties whose value is a list: ConvertValues converts each item value
                // separately, and GetBacnetValues later returns the resulting BacnetValue[] as it
                // is.
                case BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE:
                case BacnetPropertyIds.PROP_ALARM_VALUES:
                case BacnetPropertyIds.PROP_FAULT_VALUES:
                case BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES:
                case BacnetPropertyIds.PROP_PRIORITY:
                case BacnetPropertyIds.PROP_ACCEPTED_MODES:
                case (BacnetPropertyIds)351:
                case (BacnetPropertyIds)352:
                case BacnetPropertyIds.PROP_RECIPIENT_LIST:
                case BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING:
                case BacnetPropertyIds.PROP_PRESCALE:
                    r = ConvertValues(item);
                    break;
                // Each value is converted and then tagged explicitly as TIME, so the result is a
                // BacnetValue[] that GetBacnetValues passes through for these three ids.
                case BacnetPropertyIds.PROP_START_TIME:
                case BacnetPropertyIds.PROP_STOP_TIME:
                case BacnetPropertyIds.PROP_COUNT_CHANGE_TIME:
                    {
                        List<BacnetValue> values = new List<BacnetValue>();
                        foreach (object obj in item.Values)
                        {
                            object tvalue = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, obj);
                            values.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME, tvalue));
                        }
                        r = values.ToArray();
                    }
                    break;
                case BacnetPropertyIds.PROP_PRESENT_VALUE:
                    // Only the first value is read, so with an empty list or a null first value
                    // the result stays "".
                    if (item.Values.Count > 0)
                    {
                        object value = item.Values[0];
                        if (value != null)
                        {
                            // The text "null" in any case produces a NULL-tagged value, which is
                            // distinct from a typed value. GetValroVoValues writes a null back
                            // as "Null", so this round-trips.
                            if (value.ToString().ToUpper() == "NULL")
                            {
                                r = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, null) };
                            }
                            else
                            {
                                // Any other text goes through the converter, which picks the type
                                // from item.Object and item.Property.
                                r = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, item.Values[0]);
                            }
                        }
                    }
                    break;
                case BacnetPropertyIds.PROP_WEEKLY_SCHEDULE:
                    {
                        // Holds one slot per weekday, and value x fills slot x. Slots past
                        // item.Values.Count keep their default, and a null value gets a newly
                        // constructed daily schedule.
                        BacnetDailySchedule[] schedule = new BacnetDailySchedule[7];
                        for (int x = 0; x < item.Values.Count; x++)
                        {
                            if (item.Values[x] == null)
                            {
                                schedule[x] = new BacnetDailySchedule();
                            }
                            else
                            {
                                // Each non-null value is XML text in the layout BacnetSchedule2Xml
                                // writes.
                                schedule[x] = Xml2BacnetDailySchedule(item.Values[x].ToString());
                            }
                        }
                        // The bare array is returned, and GetBacnetValues wraps it in a single
                        // WEEKLY_SCHEDULE-tagged value.
                        r = schedule;
                    }
                    break;
                case BacnetPropertyIds.PROP_DATE_LIST:
                    // Only the first value is used, read as XML holding the list of calendar
                    // dates.
                    if (item.Values.Count > 0 && item.Values[0] != null)
                    {
                        r = Xml2BacnetCalendarEntry(item.Values[0].ToString());
                    }
                    break;
                // Each priority slot comes from its text. An integer stays as it is, "null" in any
                // case becomes null, "true" in any case becomes 1, and any other text becomes 0.
                // For example "8" gives 8, "NULL" gives null, "False" gives 0 and "abc" gives 0.
                case BacnetPropertyIds.PROP_PRIORITY_ARRAY:
                    {
                        List<BacnetValue> bacvalues = new List<BacnetValue>();
                        foreach (object obj in item.Values)
                        {
                            string sValue = obj.ToString();
                            object value;
                            int ivalue;
                            if (int.TryParse(sValue, out ivalue))
                            {
                                value = ivalue;
                            }
                            else if (sValue != null && sValue.ToUpper() == "NULL")
                            {
                                value = null;
                            }
                            else if (sValue.ToString().ToUpper() == "TRUE")
                            {
                                value = 1;
                            }
                            else
                            {
                                value = 0;
                            }

                            // Null slots carry the NULL tag and all others the ENUMERATED tag,
                            // including integers parsed from text.
                            BacnetApplicationTags tag;
                            if (value == null)
                            {
                                tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL;
                            }
                            else
                            {
                                tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED;
                            }
                            bacvalues.Add(new BacnetValue(tag, value));
                        }
                        r = bacvalues.ToArray();
                    }
                    break;
                case BacnetPropertyIds.PROP_EFFECTIVE_PERIOD:
                    {
                        // Each value is used directly when it is already a DateTime, or else
                        // parsed from its text. Values that are neither are skipped silently, so
                        // the array can be shorter than item.Values.
                        List<BacnetValue> dates = new List<BacnetValue>();
                        for (int x = 0; x < item.Values.Count; x++)
                        {
                            DateTime? date = null;
                            object value = item.Values[x];
                            if (value is DateTime dtValue)
                            {
                                date = dtValue;
                            }
                            else if (DateTime.TryParse(item.Values[x].ToString(), out DateTime parsed))
                            {
                                date = parsed;
                            }
                            if (date.HasValue)
                            {
                                dates.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE, date.Value));
                            }
                        }
                        r = dates.ToArray();
                    }
                    break;
                case BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE:
                    // Only the first value is read, as XML in the layout
                    // ConvertBacnetExceptionSchedule writes.
                    if (item.Values.Count > 0 && item.Values[0] != null)
                    {
                        r = Xml2BacnetExceptionSchedule(item.Values[0].ToString());
                    }
                    break;
                default:
                    // Every other property converts only the first value; an empty list leaves "".
                    if (item.Values.Count > 0)
                    {
                        r = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, item.Values[0]);
                    }
                    break;
            }
            return r;
        }

        /// <summary>
        /// Converts every value of the item into a BACnet value
        /// </summary>
        /// <param name="i">The driver item</param>
        /// <returns>The array of BACnet values</returns>
        private static object ConvertValues(object i)
        {
            // Each item value is converted with the item's object and property and wrapped with
            // the single-argument BacnetValue constructor, which is given no explicit tag.
            List<BacnetValue> bacvalues = new List<BacnetValue>();
            // GetTypedValue always passes a DriverItem here, which the casts rely on.
            foreach (object obj in ((DriverItem)i).Values)
            {
                object value = BacnetConverterHelper.ConvertValueToCorrectType(((DriverItem)i).Object, ((DriverItem)i).Property, obj);
                bacvalues.Add(new BacnetValue(value));
            }
            return bacvalues.ToArray();
        }

        /// <summary>
        /// Joins the boolean values of the item into a string of 0 and 1
        /// </summary>
        /// <param name="i">The driver item</param>
        /// <param name="o">The number of bits expected</param>
        /// <returns>The bit string</returns>
        private static object ValuesToBitString(object i, int o)
        {
            // A null item or a null value list gives an empty string instead of bits.
            string str = "";
            if (i == null || ((DriverItem)i).Values == null)
            {
                return str;
            }
            // Only a lower bound is checked: o = 3 with four values still yields four characters,
            // while two values throw.
            if (o > ((DriverItem)i).Values.Count)
            {
                throw new Exception("valor menor");
            }
            foreach (object obj in ((DriverItem)i).Values)
            {
                // Convert.ToBoolean accepts bools, treats nonzero numbers as true, and reads text
                // only when it is "True" or "False" in any case.
                str += Convert.ToBoolean(obj).ToString();
            }
            // The words are replaced only after joining: "TrueFalseTrue" becomes "101".
            str = str.Replace("False", "0").Replace("True", "1");
            return str;
        }

        /// <summary>
        /// Wraps the typed value from GetTypedValue into the BacnetValue array for the property,
        /// choosing the tag from the property id and, for some properties, the object type.
        /// </summary>
        public static BacnetValue[] GetBacnetValues(BacnetPropertyIds propertyType, BacnetObjectTypes objectType, object typedValue)
        {
            // A single NULL-tagged element is the starting value, but every branch below assigns
            // r.
            BacnetValue[] r = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, "") };

            switch (propertyType)
            {
                // These properties always get the ENUMERATED tag, whatever the runtime type of the
                // value is.
                case BacnetPropertyIds.PROP_ALARM_VALUE:
                case BacnetPropertyIds.PROP_EVENT_STATE:
                case BacnetPropertyIds.PROP_NOTIFY_TYPE:
                case BacnetPropertyIds.PROP_OBJECT_TYPE:
                case BacnetPropertyIds.PROP_POLARITY:
                case BacnetPropertyIds.PROP_RELIABILITY:
                case BacnetPropertyIds.PROP_UNITS:
                case BacnetPropertyIds.PROP_MODE:
                    r = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, typedValue) };
                    break;
                case BacnetPropertyIds.PROP_ALARM_VALUES:
                case BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING:
                case BacnetPropertyIds.PROP_FAULT_VALUES:
                case BacnetPropertyIds.PROP_PRIORITY:
                case BacnetPropertyIds.PROP_PRIORITY_ARRAY:
                case BacnetPropertyIds.PROP_RECIPIENT_LIST:
                case BacnetPropertyIds.PROP_START_TIME:
                case BacnetPropertyIds.PROP_STOP_TIME:
                case BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES:
                case BacnetPropertyIds.PROP_ACCEPTED_MODES:
                case BacnetPropertyIds.PROP_COUNT_CHANGE_TIME:
                case BacnetPropertyIds.PROP_PRESCALE:
                case (BacnetPropertyIds)351:
                case (BacnetPropertyIds)352:
                    // GetTypedValue builds these as BacnetValue[] and they pass through unchanged.
                    // The as-cast yields null when the value is not such an array, for example the
                    // "" returned for a null item.
                    r = typedValue as BacnetValue[];
                    break;
                case BacnetPropertyIds.PROP_WEEKLY_SCHEDULE:
                    // The whole BacnetDailySchedule[] becomes a single value with the
                    // WEEKLY_SCHEDULE tag.
                    r = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_WEEKLY_SCHEDULE, typedValue) };
                    break;
                default:
                    // These four can arrive either as an array or as a single value. An array,
                    // such as the NULL-tagged one made for "null" present-value text, is returned
                    // as it is. A single value falls through to the tagging below.
                    if (propertyType == BacnetPropertyIds.PROP_PRESENT_VALUE
                        || propertyType == BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE
                        || propertyType == BacnetPropertyIds.PROP_EFFECTIVE_PERIOD
                        || propertyType == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)
                    {
                        BacnetValue[] values = typedValue as BacnetValue[];
                        if (values != null)
                        {
                            r = values;
                            break;
                        }
                    }

                    // The flag is true for binary value objects as well as binary outputs.
                    bool isBinaryOutput = objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE
                        || objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT;
                    // Relinquish default on those two object types, and present value on them or
                    // on a binary input, get the ENUMERATED tag. Every other combination, such as
                    // the present value of an analog object, uses the untagged constructor.
                    if (isBinaryOutput && propertyType == BacnetPropertyIds.PROP_RELINQUISH_DEFAULT)
                    {
                        r = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, typedValue) };
                    }
                    else if ((isBinaryOutput || objectType == BacnetObjectTypes.OBJECT_BINARY_INPUT)
                        && propertyType == BacnetPropertyIds.PROP_PRESENT_VALUE)
                    {
                        r = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, typedValue) };
                    }
                    else
                    {
                        r = new BacnetValue[] { new BacnetValue(typedValue) };
                    }
                    break;
            }
            return r;
        }

        /// <summary>
        /// Create a list of string objects containing all the data in the BacnetValue object
        /// </summary>
        /// <param name="value">The BacnetValue object</param>
        /// <returns>The list of singvar values</returns>
        public static List<object> GetValroVoValues(BacnetPropertyIds propertyType, BacnetValue value)
        {
            // Flattens one BacnetValue into a list of plain objects, choosing the layout from the
            // runtime type of value.Value and, for some types, the property id.
            List<object> r = new List<object>();

            if (value.Value is BacnetBitString)
            {
                // A recipient list keeps the bit string's text as one element. Every other bit
                // string yields one GetBit entry per bit, the shape that ValuesToBitString reads
                // back.
                if (propertyType.Equals(BacnetPropertyIds.PROP_RECIPIENT_LIST))
                {
                    r.Add(((BacnetBitString)value.Value).ToString());
                }
                else
                {
                    for (byte i = 0; i < ((BacnetBitString)value.Value).Length; i++)
                    {
                        r.Add(((BacnetBitString)value.Value).GetBit(i));
                    }
                }
            }
            else if (value.Value is BacnetDeviceObjectPropertyReference)
            {
                // Adds four entries in a fixed order: device id, object id, property id, array
                // index.
                r.Add(((BacnetDeviceObjectPropertyReference)value.Value).DeviceId);
                r.Add(((BacnetDeviceObjectPropertyReference)value.Value).ObjectId);
                r.Add(((BacnetDeviceObjectPropertyReference)value.Value).PropertyId);

                r.Add(((BacnetDeviceObjectPropertyReference)value.Value).ArrayIndex);
            }
            else if (value.Value is Byte[])
            {
                // Device address binding becomes one hex string without dashes: bytes {0x0A, 0xFF}
                // give "0A-FF" from BitConverter and then "0AFF". Other byte arrays add each byte
                // as a separate entry.
                if (propertyType.Equals(BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING))
                {
                    var dvalue = BitConverter.ToString((byte[])value.Value);
                    r.Add(dvalue.Replace("-", ""));
                }
                else
                {
                    foreach (var v in (byte[])value.Value)
                    {
                        r.Add(v);
                    }
                }
            }

            else if (value.Value is DateTime[])
            {
                // Each date of the array becomes its own entry.
                foreach (var v in (DateTime[])value.Value)
                {
                    r.Add(v);
                }
            }
            else if (value.Value is BacnetDailySchedule[] ss1)
            {
                // Each day becomes one XML string, which is the per-value form that
                // GetTypedValue's weekly schedule case parses.
                foreach (var v in ss1)
                {
                    r.Add(BacnetSchedule2Xml(v));
                }
            }
            else if (value.Value is BACnetCalendarEntry)
            {
                // The whole calendar entry becomes one XML string, which Xml2BacnetCalendarEntry
                // parses for PROP_DATE_LIST.
                BACnetCalendarEntry v = (BACnetCalendarEntry)value.Value;
                r.Add(BacnetExceptionSchedule2Xml(v));
            }
            else
            {
                if (propertyType == BacnetPropertyIds.PROP_PRIORITY_ARRAY)
                {
                    if (value.Value == null)
                    {
                        // The text "Null" matches GetTypedValue's priority-array parsing, which
                        // reads "null" in any case as an empty slot.
                        r.Add("Null");
                    }
                    else
                    {
                        r.Add(value.Value);
                    }
                }
                else
                {
                    if (value.Value == null)
                    {
                        r.Add("Null");
                    }
                    else
                    {
                        r.Add(value.Value);
                    }
                }
            }
            return r;
        }

        /// <summary>
        /// Writes an exception schedule as XML text from a flat list of values. The list is read in
        /// groups: element i is the period, i+1 the time-value list, and, when that list held no
        /// priority, i+2 the priority. The loop's own increment then moves to the next group's
        /// period. Dates are written day-month-year, the order Xml2BacnetExceptionSchedule parses.
        /// </summary>
        public static string ConvertBacnetExceptionSchedule(List<BacnetValue> values)
        {
            var r = @"<?xml version=""1.0"" encoding=""utf-8"" ?>";
            r += @"<Value xmlns=""http://quamelin.com/drivers/BACnet"">";
            if (values == null || values.Count == 0)
            {
                // A null or empty list still gives a full document with an empty
                // SequenceOfBACnetSpecialEvent element.
                r += "<SequenceOfBACnetSpecialEvent/>";
            }
            else
            {
                for (int i = 0; i < values.Count; i++)
                {
                    r += "<BACnetSpecialEvent>";
                    // A period value that is not a BacnetValue[] gives a BACnetSpecialEvent with
                    // no Period element.
                    var calend = values[i].Value as BacnetValue[];
                    if (calend != null)
                    {
                        for (int w = 0; w < calend.Length; w++)
                        {
                            BacnetValue value = calend[w];
                            r += "<Period><CalendarEntry>";
                            var ldate = value.Value as Byte[];
                            // Raw bytes hold the year offset, month and day in their first three
                            // places, and only arrays longer than three are written. A year byte
                            // of 100 writes the year 2000, with the day first.
                            if (ldate != null)
                            {
                                if (ldate.Length > 3)
                                {
                                    int year = ldate[0] + 1900;
                                    int month = ldate[1];
                                    int day = ldate[2];
                                    r += @"<Date>" + day.ToString() + @"-" + month.ToString() + @"-" + year.ToString() + @"</Date>";
                                }
                            }
                            else
                            {
                                // Otherwise the period holds nested values: DateTime entries are
                                // written as day-month-year, and anything else is written with its
                                // own ToString.
                                var adates = value.Value as BacnetValue[];
                                if (adates != null)
                                {
                                    foreach (BacnetValue adate in adates)
                                    {
                                        if (adate.Value is DateTime dt1)
                                        {
                                            r += @"<Date>" + dt1.Day.ToString() + @"-" + dt1.Month.ToString() + @"-" + dt1.Year.ToString() + @"</Date>";
                                        }
                                        else
                                        {
                                            r += @"<Date>" + adate.Value.ToString() + @"</Date>";
                                        }
                                    }
                                }
                            }
                            r += "</CalendarEntry></Period>";
                        }
                    }
                    // Moves on to the element after the period, which is expected to hold the
                    // time-value list.
                    i++;

                    if (values.Count > i)
                    {
                        BacnetValue value = values[i];
                        bool isNull = false;
                        bool hasPriority = false;
                        // Reads the time-value list with the ok flag. A DateTime opens a
                        // BACnetTimeValue, and the next element becomes its Value and closes it.
                        // An element met while no time value is open is taken as the event
                        // priority.
                        var timevalues = value.Value as BacnetValue[];
                        bool ok = false;
                        if (timevalues != null)
                        {
                            for (int w = 0; w < timevalues.Length; w++)
                            {
                                var val1 = timevalues[w].Value;
                                if (w == 0)
                                {
                                    var val2 = val1 as BacnetValue[];
                                    // An empty first array in a list of exactly two marks an empty
                                    // schedule. For example {[], 16} writes
                                    // "<ListOfTimeValues/><EventPriority>16</EventPriority>", and
                                    // isNull keeps the closing tag from being added later.
                                    if (val2 != null && val2.Length == 0 && timevalues.Length == 2)
                                    {
                                        r += "<ListOfTimeValues/>";
                                        isNull = true;
                                        continue;
                                    }
                                    r += "<ListOfTimeValues>";
                                }

                                // A DateTime opens a time value only when none is open; a DateTime
                                // met while one is open is written as that entry's Date value.
                                if (val1 is DateTime dtr1)
                                {
                                    if (!ok)
                                    {
                                        r += "<BACnetTimeValue>";
                                        r += @"<Time>" + dtr1.TimeOfDay.ToString() + "</Time>";
                                        ok = true;
                                        continue;
                                    }
                                }
                                if (!ok)
                                {
                                    if (!isNull)
                                    {
                                        // The list element is closed before the priority unless it
                                        // was already written in its self-closing empty form.
                                        r += "</ListOfTimeValues>";
                                    }
                                    r += "<EventPriority>";
                                    if (val1 != null)
                                    {
                                        r += val1.ToString();
                                    }
                                    r += "</EventPriority>";
                                    hasPriority = true;
                                }
                                else
                                {
                                    r += "<Value>";
                                    if (val1 is BacnetObjectId vals1)
                                    {
                                        r += @"<ObjectIdentifier><Type>" + vals1.Type.ToString() +
                                            @"</Type><Instance>" + vals1.instance.ToString() + "</Instance></ObjectIdentifier>";
                                    }
                                    else if (val1 is BacnetValue[] vals2)
                                    {
                                        // An empty nested array is written as Boolean False.
                                        if (vals2.Length == 0)
                                        {
                                            r += @"<Boolean>False</Boolean>";
                                        }
                                    }
                                    else if (val1 is byte[] vals3)
                                    {
                                        // A single byte equal to 0x2f is written as Boolean True.
                                        // Other bytes are written as decimal numbers run together,
                                        // so {1, 23} gives "123".
                                        if (vals3.Length == 1 && vals3[0] == 0x2f)
                                        {
                                            r += @"<Boolean>True</Boolean>";
                                        }
                                        else
                                        {
                                            r += @"<Octets>";
                                            foreach (var b1 in vals3)
                                            {
                                                r += b1.ToString();
                                            }
                                            r += "</Octets>";
                                        }
                                    }
                                    else if (val1 is bool valb1)
                                    {
                                        r += @"<Boolean>" + valb1.ToString() + "</Boolean>";
                                    }
                                    else if (val1 is DateTime syear)
                                    {
                                        // Writes the date at midnight in the current culture's
                                        // default date-time format, so it contains a time part.
                                        r += @"<Date>" + syear.Date.ToString() + "</Date>";
                                    }
                                    else if (val1 is double vald1)
                                    {
                                        // Doubles follow the current culture, so the decimal
                                        // separator can differ between machines.
                                        r += @"<Double>" + vald1.ToString() + "</Double>";
                                    }
                                    else if (val1 is int vali1)
                                    {
                                        r += @"<Integer>" + vali1.ToString() + "</Integer>";
                                    }
                                    else if (val1 is uint valu1)
                                    {
                                        r += @"<Integer>" + valu1.ToString() + "</Integer>";
                                    }
                                    else if (val1 is String vals)
                                    {
                                        r += @"<String>" + vals + "</String>";
                                    }
                                    else if (val1 is BacnetBitString valbs1)
                                    {
                                        r += @"<Bits>" + valbs1.ToString() + "</Bits>";
                                    }
                                    r += "</Value>";
                                    r += "</BACnetTimeValue>";
                                    ok = false;
                                }
                            }
                        }
                        // When no priority was found inside the time list, the next element of the
                        // outer list is checked. The priority is written only when that element is
                        // a uint.
                        if (!hasPriority)
                        {
                            i++;
                            if (values.Count > i)
                            {
                                if (!isNull)
                                {
                                    r += "</ListOfTimeValues>";
                                }
                                var val = values[i];
                                if (val.Value is uint priority)
                                {
                                    r += @"<EventPriority>" + priority.ToString() + "</EventPriority>";
                                    hasPriority = true;
                                }
                            }
                        }
                        r += "</BACnetSpecialEvent>";
                    }
                }
            }
            r += "</Value>";
            return r;
        }

        /// <summary>
        /// Transform an exception schedule xml string in a bacnet array
        /// </summary>
        /// <param name="i">The xml string</param>
        /// <returns>The BACnet values of the exception schedule</returns>
        private static BacnetValue[] Xml2BacnetExceptionSchedule(object i)
        {
            // Parses the XML that ConvertBacnetExceptionSchedule writes. The result has one
            // CONTEXT_SPECIFIC_DECODED entry for each valid date, each wrapping a single four-byte
            // date, and then a last entry holding the time values and the event priority.
            List<BacnetValue> Tvalues = new List<BacnetValue>();
            if (string.IsNullOrEmpty((string)i))
            {
                return Tvalues.ToArray();
            }

            var doc = XDocument.Parse((string)i);
            if (doc == null)
            {
                return Tvalues.ToArray();
            }

            // Looks at every Period element at any depth, uses only its direct CalendarEntry
            // children, and reads each child element of those as "day-month-year" text.
            var elements = doc.Root.Descendants().Where(elem => elem.Name != null && elem.Name.LocalName == "Period").ToList();
            if (elements != null)
            {
                foreach (var elem in elements)
                {
                    foreach (var node in elem.Nodes().ToList())
                    {
                        var entry = node as XElement;
                        if (entry == null || entry.Name.LocalName != "CalendarEntry")
                        {
                            continue;
                        }
                        foreach (var edate in entry.Elements().ToList())
                        {
                            var adates = edate.Value.Split('-');
                            // Dates that do not split into three parts, or whose parts do not
                            // parse, are skipped without error.
                            if (adates.Length != 3)
                            {
                                continue;
                            }
                            byte val_day, val_month, val_year;
                            int val_year2;
                            if (!byte.TryParse(adates[0], out val_day))
                            {
                                continue;
                            }
                            if (!byte.TryParse(adates[1], out val_month))
                            {
                                continue;
                            }
                            if (!int.TryParse(adates[2], out val_year2))
                            {
                                continue;
                            }
                            // The year is stored as its offset from 1900 and must fit a byte, so
                            // only years from 1900 to 2155 are kept.
                            if (!byte.TryParse((val_year2 - 1900).ToString(), out val_year))
                            {
                                continue;
                            }
                            // Byte order is year, month, day, then an unspecified weekday (0xff).
                            // "5-3-2024" gives {124, 3, 5, 0xff}.
                            byte[] val_date = new byte[] { val_year, val_month, val_day, 0xff };
                            BacnetValue val_start = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_ENCODED, val_date);
                            BacnetValue[] val_ldate = new BacnetValue[] { val_start };
                            Tvalues.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED, val_ldate));
                        }
                    }
                }
            }

            // timeValues is set only when the XML has no BACnetTimeValue element, and then to an
            // empty decoded array; otherwise it keeps its default value.
            BacnetValue timeValues = default(BacnetValue);
            elements = doc.Root.Descendants().Where(elem => elem.Name != null && elem.Name.LocalName == "BACnetTimeValue").ToList();
            if (elements != null && elements.Count == 0)
            {
                timeValues = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED, new BacnetValue[0]);
            }

            BacnetValue eventPriority = default(BacnetValue);
            // The last text node of the last EventPriority element wins. It is stored as text
            // under the UNSIGNED_INT tag, not as a number.
            elements = doc.Root.Descendants().Where(elem => elem.Name != null && elem.Name.LocalName == "EventPriority").ToList();
            if (elements != null)
            {
                foreach (var elem in elements)
                {
                    foreach (var node in elem.Nodes().ToList())
                    {
                        var text = node as XText;
                        if (text == null)
                        {
                            continue;
                        }
                        eventPriority = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, text.Value);
                    }
                }
            }

            // The time-value and priority pair is appended after all the dates, so it is always
            // the last entry.
            BacnetValue[] specialEvent = new BacnetValue[] { timeValues, eventPriority };
            Tvalues.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED, specialEvent));
            return Tvalues.ToArray();
        }

        /// <summary>
        /// Transform a bacnetdailyschedule field in an xml string
        /// </summary>
        /// <param name="daySchedule"></param>
        private static string BacnetSchedule2Xml(BacnetDailySchedule daySchedule)
        {
            // Writes one day's time values as XML. The tag name, without its prefix, becomes the
            // element name, so a REAL value writes "<REAL>21.5</REAL>", which ParseVal turns back
            // into the tag.
            string r = @"<?xml version=""1.0"" encoding=""utf-8"" ?>";
            r += @"<Value xmlns=""http://quamelin.com/drivers/BACnet"">";

            r += "<DaySchedule>";
            foreach (BacnetTimeValue tvalue in daySchedule.DaySchedule)
            {
                string tg = tvalue.Value.Tag.ToString();
                if (tg.StartsWith("BACNET_APPLICATION_TAG_"))
                {
                    tg = tg.Replace("BACNET_APPLICATION_TAG_", "");
                }
                r += "<BACnetTimeValue>";
                r += "<Time>" + tvalue.Time + "</Time>";
                r += "<Value>";
                r += "<" + tg + ">" + tvalue.Value.Value + "</" + tg + ">";
                r += "</Value>";
                r += "</BACnetTimeValue>";
            }
            r += "</DaySchedule>";
            r += "</Value>";
            return r;
        }

        /// <summary>
        /// Tranforms a stringfield in an bacnet type
        /// </summary>
        /// <param name="i">The data from item</param>
        /// <returns>Returns the BacnetDailySchedule </returns>
        private static BacnetDailySchedule Xml2BacnetDailySchedule(object i)
        {
            // The list is created up front, so empty input still returns a schedule with an empty,
            // non-null DaySchedule.
            BacnetDailySchedule r = new BacnetDailySchedule();
            r.DaySchedule = new List<BacnetTimeValue>();

            if (!string.IsNullOrEmpty((string)i))
            {
                var doc = XDocument.Parse((string)i);

                if (doc != null)
                {
                    var elements = doc.Root.Descendants().Where(elem => elem.Name != null && elem.Name.LocalName == "BACnetTimeValue").ToList();
                    if (elements != null)
                    {
                        foreach (var elem in elements)
                        {
                            var Tvalues = elem.Nodes().ToList();
                            // The child nodes are read in pairs, Time then Value. The index moves
                            // twice per pair, and a trailing node with no partner is skipped by
                            // the count check.
                            for (int i1 = 0; i1 < Tvalues.Count; i1++)
                            {
                                if (Tvalues.Count <= i1 + 1)
                                {
                                    continue;
                                }
                                XElement time = Tvalues[i1] as XElement;
                                if (time == null)
                                {
                                    // A Time node that is not an element skips only that one node,
                                    // so pairing resumes at the next node.
                                    continue;
                                }
                                DateTime dtvalue;
                                // The result of TryParse is ignored, so an unreadable time becomes
                                // DateTime.MinValue.
                                DateTime.TryParse(time.Value, out dtvalue);
                                BacnetGenericTime tvalue = new BacnetGenericTime(dtvalue, BacnetTimestampTags.TIME_STAMP_TIME, 0);

                                XElement value = Tvalues[++i1] as XElement;
                                if (value == null)
                                {
                                    continue;
                                }
                                // The first child element of Value names the tag. The whole text
                                // of Value is then deserialized with that tag.
                                XElement valueType = value.FirstNode as XElement;
                                if (valueType == null || valueType.Name == null || string.IsNullOrEmpty(valueType.Name.LocalName))
                                {
                                    continue;
                                }
                                BacnetApplicationTags tag = ParseVal(valueType.Name.LocalName);
                                BacnetValue bvalue = Property.DeserializeValue(value.Value, tag);
                                r.DaySchedule.Add(new BacnetTimeValue(tvalue, bvalue));
                            }
                        }
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Transform a string into an enum value
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private static BacnetApplicationTags ParseVal(object i)
        {
            // Adds the tag prefix back to an element name. Enum.TryParse is case-sensitive here,
            // so "REAL" maps to the REAL tag while "real" or an unknown name falls back to
            // CHARACTER_STRING.
            BacnetApplicationTags r;

            i = "BACNET_APPLICATION_TAG_" + (string)i;

            if (!Enum.TryParse((string)i, out r))
            {
                r = BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING;
            }
            return r;
        }

        /// <summary>
        /// Transform a calendar entry field in an xml string
        /// </summary>
        /// <param name="bvalue"></param>
        private static string BacnetExceptionSchedule2Xml(BACnetCalendarEntry bvalue)
        {
            // Writes only the BacnetDate entries, in year-month-day order with 1900 added back to
            // the stored year. Entries of any other kind are dropped.
            var eecc = (List<object>)bvalue.Entries;

            string r = @"<?xml version=""1.0"" encoding=""utf-8"" ?>";
            r += @"<Value xmlns=""http://quamelin.com/drivers/BACnet"">";

            r += "<SequenceOfBACnetCalendarEntry>";
            foreach (var vvalueee in eecc)
            {
                if (vvalueee is BacnetDate datevvalueee)
                {
                    r += "<BACnetCalendarEntry>";
                    r += @"<Date>" + (datevvalueee.year + 1900) + "-" + datevvalueee.month + "-" + datevvalueee.day + @"</Date>";
                    r += "</BACnetCalendarEntry>";
                }
            }
            r += "</SequenceOfBACnetCalendarEntry>";
            r += "</Value>";
            return r;
        }

        /// <summary>
        /// Tranforms a stringfield in an bacnet type
        /// </summary>
        /// <param name="i">The data from item</param>
        /// <returns>Returns the BACnetCalendarEntry </returns>
        private static BACnetCalendarEntry Xml2BacnetCalendarEntry(object i)
        {
            // Reads the year-month-day XML that BacnetExceptionSchedule2Xml writes. The entry list
            // is created first, so empty input gives an empty, non-null list.
            BACnetCalendarEntry r = new BACnetCalendarEntry();
            r.Entries = new List<object>();

            if (!string.IsNullOrEmpty((string)i))
            {
                var doc = XDocument.Parse((string)i);

                if (doc != null)
                {
                    var elements = doc.Root.Descendants().Where(elem => elem.Name != null && elem.Name.LocalName == "BACnetCalendarEntry").ToList();
                    if (elements != null)
                    {
                        foreach (var elem in elements)
                        {
                            var Tvalues = elem.Nodes().ToList();
                            XElement value = null;

                            for (int i1 = 0; i1 < Tvalues.Count; i1++)
                            {
                                value = Tvalues[i1] as XElement;
                                if (value == null)
                                {
                                    continue;
                                }

                                // Each child element's text is split on '-'. Only the first three
                                // parts are used, and any further parts are ignored.
                                string[] dvalue = value.Value.Split('-');

                                if (dvalue.Length > 2)
                                {
                                    // Non-digits are stripped from each part first, so " 07" reads
                                    // as "07" and a part with no digits fails to parse.
                                    string svalueyear = OnlyDigits(dvalue[0]);
                                    string svaluemonth = OnlyDigits(dvalue[1]);
                                    string svalueday = OnlyDigits(dvalue[2]);

                                    byte bvaluemonth;
                                    byte bvalueday;
                                    if (int.TryParse(svalueyear, out int bvalueyear2))
                                    {
                                        if (byte.TryParse(svaluemonth, out bvaluemonth))
                                        {
                                            if (byte.TryParse(svalueday, out bvalueday))
                                            {
                                                // Unlike Xml2BacnetExceptionSchedule, no byte range
                                                // check is made on the year offset before this cast.
                                                // Month and day only need to fit a byte, and 255
                                                // marks the weekday as unspecified.
                                                byte bvalueyear = (byte)(bvalueyear2 - 1900);
                                                ((List<object>)r.Entries).Add(new BacnetDate(bvalueyear, bvaluemonth, bvalueday, 255));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Removes every character that is not a digit
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        private static string OnlyDigits(object i)
        {
            // Null or empty input gives "". Otherwise every character outside the ASCII digits is
            // removed, so "12a3" gives "123".
            if (!string.IsNullOrEmpty((string)i))
            {
                return Regex.Replace((string)i, "[^0-9]", "");
            }

            return "";
        }
        #endregion
    }
    #endregion
}
