/*
 * Converts BACnet property values between the driver's item form (a DriverItem with a list of raw
 * values) and the library's BacnetValue structures, in both directions. For writing, GetTypedValue
 * first turns an item's raw values into a typed object chosen by property id, and GetBacnetValues
 * then wraps that object in the BacnetValue array to send. For reading, GetValroVoValues flattens
 * a received BacnetValue into a display list. Weekly schedules, date lists and exception schedules
 * travel as XML strings, built by one private converter and parsed back by its counterpart. The
 * helpers keep no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.BACnet;
using System.IO.BACnet.Storage;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using BACnet;
using BACnet.Base;

namespace DorvaRex
{
    public class BacnetHelper {

        /// <summary>
        /// Configura o valor do item em relação ao tipo
        /// </summary>
        public static object GetTypedValue(DriverItem item, BacnetPropertyIds propertyType) {

            // The empty string is returned unchanged for a null item, for an empty value list in
            // the present-value, date-list, exception-schedule and default branches, and for any
            // property id no branch handles.
            object value = "";
            if (item == null) {
                return value;
            }

            if (propertyType == BacnetPropertyIds.PROP_LIMIT_ENABLE) {
                // The second argument is the minimum number of raw values needed. ConvertValue
                // throws when there are fewer, and it uses every value when there are more.
                value = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, ConvertValue(item, 2));
            }
            else if ((propertyType == BacnetPropertyIds.PROP_EVENT_ENABLE) ||
                    (propertyType == BacnetPropertyIds.PROP_ACKED_TRANSITIONS) ||
                    (propertyType == BacnetPropertyIds.PROP_ACK_REQUIRED)) {
                value = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, ConvertValue(item, 3));
            }
            else if (propertyType == BacnetPropertyIds.PROP_STATUS_FLAGS) {
                value = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, ConvertValue(item, 4));
            }
            else if ((propertyType == BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE) ||
                    (propertyType == BacnetPropertyIds.PROP_ALARM_VALUES) ||
                    (propertyType == BacnetPropertyIds.PROP_FAULT_VALUES) ||
                    (propertyType == BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES) ||
                    (propertyType == BacnetPropertyIds.PROP_PRIORITY) ||
                    (propertyType == BacnetPropertyIds.PROP_ACCEPTED_MODES) ||
                    (propertyType == BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS) ||
                    (propertyType == BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG) ||
                    (propertyType == BacnetPropertyIds.PROP_RECIPIENT_LIST) ||
                    (propertyType == BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING)) {
                value = GetConvertedValues(item);
            }
            else if ((propertyType == BacnetPropertyIds.PROP_START_TIME) ||
                    (propertyType == BacnetPropertyIds.PROP_STOP_TIME) ||
                    (propertyType == BacnetPropertyIds.PROP_COUNT_CHANGE_TIME)) {
                // Each raw value is converted on its own and tagged as TIME, so three values give
                // a three-element array, which GetBacnetValues passes through as-is.
                List<BacnetValue> listValues = new List<BacnetValue>();
                foreach (object valor in item.Values) {
                    object tempValue = null;
                    tempValue = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, valor);
                    listValues.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_TIME, tempValue));
                }
                value = listValues.ToArray();
            }
            else if (propertyType == BacnetPropertyIds.PROP_PRESCALE) {
                value = GetConvertedValues(item);
            }
            else if (propertyType == BacnetPropertyIds.PROP_PRESENT_VALUE) {
                if (item.Values.Count > 0) {
                    object firstValue = item.Values[0];
                    if (firstValue != null) {
                        // The match is case-insensitive. The "Null" text shown by
                        // GetValroVoValues therefore comes back as a NULL-tagged value, which
                        // GetBacnetValues passes through unchanged.
                        if (firstValue.ToString().ToUpper() == "NULL") {
                            // The NULL tag is returned as a one-element BacnetValue array, so
                            // GetBacnetValues hands it over unchanged instead of wrapping it
                            // again.
                            value = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, null) };
                        } else {
                            value = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, item.Values[0]);
                        }
                    }
                }
            }
            else if (propertyType == BacnetPropertyIds.PROP_WEEKLY_SCHEDULE) {

                // The array always has seven slots. A slot with no raw value stays null, and a
                // slot whose raw value is null gets an empty schedule. Each non-null value must be
                // the XML that ConvertDailyScheduleToStringValue produces.
                BacnetDailySchedule[] scheduleDayList = new BacnetDailySchedule[7];
                for (int i = 0; i < item.Values.Count; i++) {
                    scheduleDayList[i] = item.Values[i] != null ? ConvertValueStringToDailySchedule(item.Values[i].ToString()) : new BacnetDailySchedule();
                }
                value = scheduleDayList;
            }
            else if (propertyType == BacnetPropertyIds.PROP_DATE_LIST) {
                if (item.Values.Count > 0 && item.Values[0] != null) {
                    value = ConvertValueStringToCalendarEntry(item.Values[0].ToString());
                }
            }
            else if (propertyType == BacnetPropertyIds.PROP_PRIORITY_ARRAY) {
                // Each raw value becomes one entry. An integer string keeps its number and the
                // text "NULL" (any case) becomes a NULL-tagged entry. "TRUE" becomes 1 and any
                // other text becomes 0. For example, {"3", "null", "abc"} gives ENUMERATED 3,
                // NULL, ENUMERATED 0.
                List<BacnetValue> priorityValues = new List<BacnetValue>();
                foreach (object valor in item.Values) {
                    string text = valor.ToString();
                    object priorityValue;
                    if (int.TryParse(text, out int number)) {
                        priorityValue = number;
                    } else if (text.ToUpper() == "NULL") {
                        priorityValue = null;
                    } else if (text.ToUpper() == "TRUE") {
                        priorityValue = 1;
                    } else {
                        priorityValue = 0;
                    }

                    BacnetApplicationTags priorityTag = priorityValue != null
                        ? BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED
                        : BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL;
                    priorityValues.Add(new BacnetValue(priorityTag, priorityValue));
                }
                value = priorityValues.ToArray();
            }
            else if (propertyType == BacnetPropertyIds.PROP_EFFECTIVE_PERIOD) {
                // A raw value that is neither a DateTime nor a string DateTime.TryParse accepts is
                // dropped without an error, so the array can come out shorter than item.Values.
                List<BacnetValue> dateValues = new List<BacnetValue>();
                for (int i = 0; i < item.Values.Count; i++) {
                    DateTime? date = null;
                    object current = item.Values[i];
                    if (current is DateTime dateTime) {
                        date = dateTime;
                    } else if (DateTime.TryParse(item.Values[i].ToString(), out DateTime parsed)) {
                        date = parsed;
                    }

                    if (date.HasValue) {
                        dateValues.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_DATE, date.Value));
                    }
                }
                value = dateValues.ToArray();
            }
            else if (propertyType == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE) {
                // Only the first raw value is read. It must be the XML form written by
                // ConvertBacnetExceptionSchedule.
                if (item.Values.Count > 0 && item.Values[0] != null) {
                    value = ConvertValueStringToExceptionSchedule(item.Values[0].ToString());
                }
            }
            else if (item.Values.Count > 0) {
                value = BacnetConverterHelper.ConvertValueToCorrectType(item.Object, item.Property, item.Values[0]);
            }

            return value;
        }

        /// <summary>
        /// Converts every raw value of the item, which must be a DriverItem, through
        /// BacnetConverterHelper, wraps each result with the untagged BacnetValue constructor, and
        /// returns them in the same order.
        /// </summary>
        private static object GetConvertedValues(object item) {
            List<BacnetValue> values = new List<BacnetValue>();

            object converted = null;
            foreach (object valor in ((DriverItem)item).Values) {

                converted = BacnetConverterHelper.ConvertValueToCorrectType(((DriverItem)item).Object, ((DriverItem)item).Property, valor);
                values.Add(new BacnetValue(converted));

            }

            return values.ToArray();
        }

        /// <summary>
        /// Builds a bit string with one character per raw value, in list order: each value goes
        /// through Convert.ToBoolean and becomes "1" or "0". For example, {true, false, true} first
        /// builds "TrueFalseTrue" and then becomes "101". A null item or a null value list gives
        /// the empty string.
        /// </summary>
        private static object ConvertValue(object item, int bitCount) {
            string bits = "";
            object current = null;

            if (item != null) {

                if (((DriverItem)item).Values != null) {

                    if (bitCount > ((DriverItem)item).Values.Count) {
                        throw new System.Exception("valor menor");
                    }

                    foreach (object valor in ((DriverItem)item).Values) {

                        string previous = bits;
                        current = valor;
                        bool bit = System.Convert.ToBoolean(current);
                        bits = previous + bit.ToString();
                    }

                    // The whole text is built from bool.ToString() before replacing, so only the
                    // literal words "False" and "True" are present to swap.
                    bits = bits.Replace("False", "0").Replace("True", "1");
                }
            }

            return bits;
        }

        /// <summary>
        /// Cria o bacnet value considerando os diversos casos, comportamento e algumas exceções.
        /// </summary>
        public static BacnetValue[] GetBacnetValues(BacnetPropertyIds propertyType, BacnetObjectTypes objectType, object typedValue) {

            // This default single NULL entry is kept only if no branch below assigns a value.
            // Every branch does assign, so in practice it is always replaced.
            BacnetValue[] values = new BacnetValue[] { new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL, "") };

            // Enumeration-valued properties are sent as a single ENUMERATED value whatever the
            // object type.
            if ((propertyType == BacnetPropertyIds.PROP_ALARM_VALUE) ||
                (propertyType == BacnetPropertyIds.PROP_EVENT_STATE) ||
                (propertyType == BacnetPropertyIds.PROP_NOTIFY_TYPE) ||
                (propertyType == BacnetPropertyIds.PROP_OBJECT_TYPE) ||
                (propertyType == BacnetPropertyIds.PROP_POLARITY) ||
                (propertyType == BacnetPropertyIds.PROP_RELIABILITY) ||
                (propertyType == BacnetPropertyIds.PROP_UNITS) ||
                (propertyType == BacnetPropertyIds.PROP_MODE)) {

                values = new[] {
                    new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, typedValue)
                };
            } else if ((propertyType == BacnetPropertyIds.PROP_ALARM_VALUES) ||
                    (propertyType == BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING) ||
                    (propertyType == BacnetPropertyIds.PROP_FAULT_VALUES) ||
                    (propertyType == BacnetPropertyIds.PROP_PRIORITY) ||
                    (propertyType == BacnetPropertyIds.PROP_PRIORITY_ARRAY) ||
                    (propertyType == BacnetPropertyIds.PROP_RECIPIENT_LIST) ||
                    (propertyType == BacnetPropertyIds.PROP_START_TIME) ||
                    (propertyType == BacnetPropertyIds.PROP_STOP_TIME) ||
                    (propertyType == BacnetPropertyIds.PROP_LIFE_SAFETY_ALARM_VALUES) ||
                    (propertyType == BacnetPropertyIds.PROP_ACCEPTED_MODES) ||
                    (propertyType == BacnetPropertyIds.PROP_COUNT_CHANGE_TIME) ||
                    (propertyType == BacnetPropertyIds.PROP_PRESCALE) ||
                    (propertyType == BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS) ||
                    (propertyType == BacnetPropertyIds.PROP_EVENT_MESSAGE_TEXTS_CONFIG)) {

                // These ids expect GetTypedValue to have built a BacnetValue array already. The as
                // cast yields null when typedValue is any other type, and that null is what gets
                // returned.
                values = typedValue as BacnetValue[];
            } else if (propertyType == BacnetPropertyIds.PROP_WEEKLY_SCHEDULE) {

                // typedValue here is the seven-slot BacnetDailySchedule array from GetTypedValue,
                // sent as one WEEKLY_SCHEDULE value.
                values = new[] {
                    new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_WEEKLY_SCHEDULE, typedValue)
                };
            } else {

                BacnetValue[] arrayValue = null;
                // For these ids a ready-made array is passed through. This covers the NULL present
                // value, the object-property reference list and the effective-period dates, and
                // the exception schedule array built from XML.
                if ((propertyType == BacnetPropertyIds.PROP_PRESENT_VALUE) ||
                    (propertyType == BacnetPropertyIds.PROP_OBJECT_PROPERTY_REFERENCE) ||
                    (propertyType == BacnetPropertyIds.PROP_EFFECTIVE_PERIOD) ||
                    (propertyType == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)) {
                    arrayValue = typedValue as BacnetValue[];
                }

                if (arrayValue != null) {
                    values = arrayValue;
                } else if (((objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE) ||
                            (objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT)) &&
                           (propertyType == BacnetPropertyIds.PROP_RELINQUISH_DEFAULT)) {
                    values = new[] {
                        new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, typedValue)
                    };
                } else if (((objectType == BacnetObjectTypes.OBJECT_BINARY_VALUE) ||
                            (objectType == BacnetObjectTypes.OBJECT_BINARY_OUTPUT) ||
                            (objectType == BacnetObjectTypes.OBJECT_BINARY_INPUT)) &&
                           (propertyType == BacnetPropertyIds.PROP_PRESENT_VALUE)) {
                    values = new[] {
                        new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_ENUMERATED, typedValue)
                    };
                } else {
                    // For everything else, such as a BACnetCalendarEntry from a date list or a
                    // scalar, the BacnetValue constructor chooses the tag from the value's type.
                    values = new[] {
                        new BacnetValue(typedValue)
                    };
                }
            }

            return values;
        }

        /// <summary>
        /// Obtém a lista de valores para exibir na ValroVo
        /// </summary>
        public static List<object> GetValroVoValues(BacnetPropertyIds propertyType, BacnetValue value) {
            // Turns one received value into the list shown for it, choosing the branch by the
            // runtime type of value.Value before looking at the property id. The schedule and
            // calendar branches produce the same XML strings that GetTypedValue parses when the
            // value is written back.
            List<object> list = new();
            if (value.Value is BacnetBitString) {
                if (propertyType.Equals(BacnetPropertyIds.PROP_RECIPIENT_LIST)) {
                    // The recipient list shows the whole bit string as one text entry, while any
                    // other bit string yields one bool entry per bit, with index 0 first.
                    list.Add(((BacnetBitString)value.Value).ToString());
                } else {
                    for (byte i = 0; i < ((BacnetBitString)value.Value).Length; i++) {
                        list.Add(((BacnetBitString)value.Value).GetBit(i));
                    }
                }
            } else if (value.Value is BacnetDeviceObjectPropertyReference) {
                // The list always holds four entries in this order: device, object, property and
                // array index.
                list.Add(((BacnetDeviceObjectPropertyReference)value.Value).DeviceId);
                list.Add(((BacnetDeviceObjectPropertyReference)value.Value).ObjectId);
                list.Add(((BacnetDeviceObjectPropertyReference)value.Value).PropertyId);
                list.Add(((BacnetDeviceObjectPropertyReference)value.Value).ArrayIndex);

            } else if (value.Value is byte[]) {
                if (propertyType.Equals(BacnetPropertyIds.PROP_DEVICE_ADDRESS_BINDING)) {
                    // BitConverter gives "0A-01" for {0x0A, 0x01}, and removing the dashes gives
                    // "0A01".
                    var temp = BitConverter.ToString((byte[])value.Value);
                    list.Add(temp.Replace("-", ""));

                } else {
                    foreach (byte item in (byte[])value.Value) {
                        list.Add(item);
                    }
                }
            } else if (value.Value is DateTime[]) {
                foreach (DateTime item in (DateTime[])value.Value) {
                    list.Add(item);
                }

            } else if (value.Value is BacnetDailySchedule[] cct) {
                foreach (BacnetDailySchedule item in cct) {
                    // One XML string per day, in array order, so a weekly schedule gives seven
                    // entries.
                    list.Add(ConvertDailyScheduleToStringValue(item));
                }
            } else if (value.Value is BACnetCalendarEntry bACnetCalendarEntry) {
                list.Add(ConvertCalendarEntryToStringValue(bACnetCalendarEntry));
            } else if (propertyType == BacnetPropertyIds.PROP_PRIORITY_ARRAY) {
                // The priority-array branch and the final branch produce the same output: a null
                // value shows as the text "Null", and any other value is added as it is.
                if (value.Value == null) {
                    list.Add("Null");
                } else {
                    list.Add(value.Value);
                }
            }else {
                if (value.Value == null) {
                    list.Add("Null");
                } else {
                    list.Add(value.Value);
                }
            }

            return list;
        }

        /// <summary>
        /// Converte uma exception schedule de bacnet pra xml
        /// </summary>
        public static string ConvertBacnetExceptionSchedule(List<BacnetValue> values) {
            string tempXml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";
            tempXml += "<Value xmlns=\"http://quamelin.example/drivers/BACnet\">";

            if (values == null || values.Count == 0) {
                tempXml += "<SequenceOfBACnetSpecialEvent/>";
            } else {            
                for (int i = 0; i < values.Count; i++) {
                
                    tempXml += "<BACnetSpecialEvent>";
                    if (values[i].Value is BacnetValue[] bturple) {
                        for (int j = 0; j < bturple.Length; j++) {
                            BacnetValue bttc = bturple[j];
                            tempXml += "<Period><CalendarEntry>";
                            
                            // Raw date bytes are year-offset, month and day, and the year is
                            // stored as an offset from 1900. Dates are written as day-month-year,
                            // the order ConvertValueStringToExceptionSchedule splits them back in.
                            if (bttc.Value is byte[] bvalue) {
                                if (bvalue.Length > 3) {
                                    var year = bvalue[0] + 1900;
                                    var month = bvalue[1];
                                    var day = bvalue[2];
                                    tempXml += "<Date>" + day + "-" + month + "-" + year + "</Date>";
                                }
                            } else if (bttc.Value is BacnetValue[] bValues) {
                                foreach (BacnetValue item in bValues) {
                                    if (item.Value is DateTime tValue) {
                                        tempXml += "<Date>" + tValue.Day + "-" + tValue.Month + "-" + tValue.Year + "</Date>";
                                    } else {
                                        tempXml += "<Date>" + item.Value + "</Date>";
                                    }
                                }
                            } 
                            tempXml += "</CalendarEntry></Period>";
                        }
                    }

                    // Moves to the entry after the period, which holds this event's list of time
                    // values.
                    i++;
                    if (values.Count > i) {
                        var bvalue = values[i];
                        var skipListOfTimeValuesTag = false;
                        var skipEventPriorityTag = false;
                        var beginBacnettimeValue = false;
                        if (bvalue.Value is BacnetValue[] lvalues) {
                            for (var x = 0; x < lvalues.Length; x++) {
                                var valuex = lvalues[x].Value;
                                if (x == 0) {
                                    // When the first element is an empty array in a two-element
                                    // list, the time-value list is written as an empty element,
                                    // and the second element is then treated as the event
                                    // priority.
                                    if (valuex is BacnetValue[] andvalue && andvalue.Length == 0 && lvalues.Length == 2) {
                                        tempXml += "<ListOfTimeValues/>";
                                        skipListOfTimeValuesTag = true;
                                        continue;
                                        
                                    } else { 
                                        tempXml += "<ListOfTimeValues>";
                                    }
                                }

                                // Time
                                if (valuex is DateTime dtvalue) {
                                    // A DateTime opens a BACnetTimeValue with its time of day and
                                    // leaves it open. The next element is taken as that time's
                                    // value and closes the pair.
                                    if (!beginBacnettimeValue) {
                                        tempXml += "<BACnetTimeValue>";
                                        tempXml += "<Time>" + dtvalue.TimeOfDay.ToString() + "</Time>";
                                        beginBacnettimeValue = true;
                                        continue;
                                    }
                                }

                                // An element that arrives while no time value is open is taken as
                                // the event priority. It closes the list, unless the list was
                                // written as an empty element, and it records that a priority was
                                // written so none is looked for in a following entry.
                                if (!beginBacnettimeValue) {
                                    if (!skipListOfTimeValuesTag) {
                                        tempXml += "</ListOfTimeValues>";
                                    }
                                    tempXml += "<EventPriority>";
                                    if (valuex != null) {
                                        tempXml += valuex.ToString();
                                    }
                                    tempXml += "</EventPriority>";
                                    skipEventPriorityTag = true;
                                } else {
                                    tempXml += "<Value>";
                                    if (valuex is BacnetObjectId yvalue) {
                                        tempXml += "<ObjectIdentifier><Type>" + yvalue.Type.ToString() + "</Type><Instance>" + yvalue.instance + "</Instance></ObjectIdentifier>";

                                    } else if (valuex is BacnetValue[] uruple) {
                                        if (uruple.Length == 0) {
                                            tempXml += "<Boolean>False</Boolean>";
                                        }
                                    } else if (valuex is byte[] octet) {
                                        if (octet.Length == 1 && octet[0] == 47) {
                                            tempXml += "<Boolean>True</Boolean>";
                                        } else {                                           
                                            tempXml += "<Octets>";
                                            foreach (byte b in octet) {
                                                tempXml += "" + b;
                                            }
                                            tempXml += "</Octets>";
                                        }

                                    } else if (valuex is bool booleano) {
                                        tempXml += "<Boolean>" + booleano + "</Boolean>";

                                    } else if (valuex is DateTime dtvalue1) {
                                        tempXml += "<Date>" + dtvalue1.Date + "</Date>";

                                    } else if (valuex is double dvalue) {
                                        tempXml += "<Double>" + dvalue + "</Double>";

                                    
                                    } else if (valuex is int ivalue) {
                                        tempXml += "<Integer>" + ivalue + "</Integer>";

                                    } else if (valuex is uint uivalue) {
                                        tempXml += "<Integer>" + uivalue + "</Integer>";

                                    } else if (valuex is string svalue) {
                                        tempXml += "<String>" + svalue + "</String>";

                                    } else if (valuex is BacnetBitString bvalue1) {
                                        tempXml += "<Bits>" + bvalue1 + "</Bits>";
                                    }
                                                                
                                    tempXml += "</Value>";
                                    tempXml += "</BACnetTimeValue>";
                                    beginBacnettimeValue = false;
                                }
                            }
                        }

                        // When no priority was found inside the time-value list, the following
                        // entry is consumed as the priority. A closing list tag is written
                        // whenever that entry exists and the list was not written as an empty
                        // element, but the priority itself is written only when the entry is a
                        // uint.
                        if (!skipEventPriorityTag) {
                            i++;
                            if (values.Count > i) {
                                if (!skipListOfTimeValuesTag) {
                                    tempXml += "</ListOfTimeValues>";
                                }
                                var evalue = values[i].Value;
                                if (evalue is uint uvalue) {
                                    tempXml += "<EventPriority>" + uvalue + "</EventPriority>";
                                        skipEventPriorityTag = true;
                                }
                            }
                        }

                        tempXml += "</BACnetSpecialEvent>";
                    }

                }
            }

            tempXml += "</Value>";
            return tempXml;
        }


        /// <summary>
        /// Parses the XML written by ConvertBacnetExceptionSchedule into a flat array. It holds one
        /// CONTEXT_SPECIFIC_DECODED entry per valid date, each wrapping a four-byte date with the
        /// weekday set to 0xff, followed by one final entry that pairs the time-value list with the
        /// event priority. An empty or null string returns an empty array, and value must be a
        /// string or the cast throws.
        /// </summary>
        private static BacnetValue[] ConvertValueStringToExceptionSchedule(object value) {

            List<BacnetValue> values = new List<BacnetValue>();

            XDocument document = null;
   
            if (!string.IsNullOrEmpty((string)value)) {
                
                document = XDocument.Parse((string)value);
            }

            if (document == null) {
                return values.ToArray();
            }

            var periods = document.Root.Descendants().Where(element => element.Name != null && element.Name.LocalName == "Period").ToList();
            if (periods != null) {
                foreach (var period in periods) {

                    foreach (var node in period.Nodes().ToList()) {
                        var calendarEntry = node as XElement;
                        if (calendarEntry == null || calendarEntry.Name.LocalName != "CalendarEntry") {
                            continue;
                        }

                        foreach (var dateElement in calendarEntry.Elements().ToList()) {
                            // Each CalendarEntry child must read "day-month-year". A text that
                            // does not split into exactly three numeric parts is skipped rather
                            // than rejected.
                            string[] parts = dateElement.Value.Split("-");
                            if (parts.Length != 3) {
                                continue;
                            }
                            if (!byte.TryParse(parts[0], out byte day)) {
                                continue;
                            }
                            if (!byte.TryParse(parts[1], out byte month)) {
                                continue;
                            }
                            if (!int.TryParse(parts[2], out int year)) {
                                continue;
                            }
                            // This reverses the 1900 offset: "5-3-2024" becomes {124, 3, 5, 0xff}.
                            // Years before 1900 or after 2155 don't fit a byte, so that date is
                            // skipped rather than thrown.
                            int bacnetYear = year - 1900;
                            if (!byte.TryParse(bacnetYear.ToString(), out byte yearByte)) {
                                continue;
                            }

                            byte[] date = new byte[] { yearByte, month, day, 0xff };
                            BacnetValue dateValue = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_ENCODED, date);
                            BacnetValue[] dateValues = new BacnetValue[] { dateValue };
                            values.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED, dateValues));
                        }
                    }
                }
            }

            BacnetValue listOfTimeValues = default;
            // The time-value slot is filled only when the document has no BACnetTimeValue elements
            // at all, and then it holds an empty list. Otherwise it keeps the default BacnetValue.
            var timeValues = document.Root.Descendants().Where(element => element.Name != null && element.Name.LocalName == "BACnetTimeValue").ToList();
            if (timeValues != null && timeValues.Count == 0) {
                listOfTimeValues = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED, new BacnetValue[0]);
            }

            BacnetValue eventPriority = default;
            var priorities = document.Root.Descendants().Where(element => element.Name != null && element.Name.LocalName == "EventPriority").ToList();
            if (priorities != null) {
                // Each text node under every EventPriority element overwrites the previous one, so
                // the last one in document order wins. It is kept as the original string under an
                // UNSIGNED_INT tag.
                foreach (var priority in priorities) {

                    foreach (var node in priority.Nodes().ToList()) {
                        if (node is XText xText) {
                            eventPriority = new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_UNSIGNED_INT, xText.Value);
                        }
                    }
                }
            }

            // Exactly one special-event pair is appended, however many events the XML described.
            BacnetValue[] specialEvent = new BacnetValue[] { listOfTimeValues, eventPriority };
            values.Add(new BacnetValue(BacnetApplicationTags.BACNET_APPLICATION_TAG_CONTEXT_SPECIFIC_DECODED, specialEvent));

            return values.ToArray();
        }

        /// <summary>
        /// Converte um BacnetDailySchedule pra string com valores
        /// </summary>
        private static string ConvertDailyScheduleToStringValue(BacnetDailySchedule schedule) {

            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";

            xml += "<Value xmlns=\"http://quamelin.example/drivers/BACnet\">";

            xml += "<DaySchedule>";

            foreach (var timeValue in schedule.DaySchedule) {
                var tag = timeValue.Value.Tag.ToString();
                if (tag.StartsWith("BACNET_APPLICATION_TAG_")) {
                    tag = tag.Replace("BACNET_APPLICATION_TAG_", "");
                }

                xml += "<BACnetTimeValue>";
                xml += "<Time>" + timeValue.Time + "</Time>";
                

                xml += "<Value>";

                xml += $"<{tag}>{timeValue.Value.Value}</{tag}>";

                xml += "</Value>";

                xml += "</BACnetTimeValue>";
            }
            xml += "</DaySchedule>";
            xml += "</Value>";

            return xml;
        }

        /// <summary>
        /// Converte uma string em um daily schedule
        /// </summary>
        private static BacnetDailySchedule ConvertValueStringToDailySchedule(object value) {

            BacnetDailySchedule schedule = new BacnetDailySchedule();
            
            schedule.DaySchedule = new List<BacnetTimeValue>();

            XDocument document = null;

            if (!string.IsNullOrEmpty((string)value)) {
                document = XDocument.Parse((string)value);
            }

            if (document != null) {
                var timeValueElements = document.Root.Descendants().Where(element => element.Name != null && element.Name.LocalName == "BACnetTimeValue").ToList();

                if (timeValueElements != null) {
                    foreach (var timeValueElement in timeValueElements) {
                        var nodes = timeValueElement.Nodes().ToList();

                        var index = 0;
                        // The child nodes of each BACnetTimeValue are read in pairs, with Time at
                        // index and Value at index plus one. XDocument.Parse drops whitespace
                        // between elements by default, so these indexes line up with the elements.
                        // When the first node of a pair is not an element, the loop advances by
                        // only one node.
                        while (index < nodes.Count) {
                            if (nodes.Count > index + 1) {
                                var timeElement = nodes[index] as XElement;
                                if (timeElement != null) {
                                    // If the text does not parse, TryParse leaves rr at
                                    // default(DateTime), and the entry is still added with that
                                    // time.
                                    DateTime.TryParse(timeElement.Value, out DateTime rr);

                                    var genericTime = new BacnetGenericTime(rr, BacnetTimestampTags.TIME_STAMP_TIME, 0);
                                    index++;

                                    var valueElement = nodes[index] as XElement;
                                    if (valueElement != null) {
                                        // The name of the value's first child element, for example
                                        // REAL, gives the tag, and the text of the whole Value
                                        // element is deserialized with it.
                                        var typeElement = valueElement.FirstNode as XElement;
                                        if (typeElement != null) {
                                            if (typeElement.Name != null) {
                                                if (!string.IsNullOrEmpty(typeElement.Name.LocalName)) {
                                                    var tag = GetApplicationTag(typeElement.Name.LocalName);
                                                    var bacnetValue = Property.DeserializeValue(valueElement.Value, tag);

                                                    var strB = new BacnetTimeValue(genericTime, bacnetValue);

                                                    schedule.DaySchedule.Add(strB);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            index++;
                        }
                    }
                }
            }

            return schedule;
        }

        /// <summary>
        /// Adds the prefix back to a stripped tag name and parses it as an enum member, so "REAL"
        /// gives BACNET_APPLICATION_TAG_REAL. Enum.TryParse is case-sensitive here, and a name that
        /// matches no member falls back to CHARACTER_STRING.
        /// </summary>
        private static BacnetApplicationTags GetApplicationTag(object name) {
            BacnetApplicationTags tag = BacnetApplicationTags.BACNET_APPLICATION_TAG_NULL;

            name = $"BACNET_APPLICATION_TAG_{(string)name}";
            if (Enum.TryParse((string)name, out tag)) {
                return tag;
            }

            return BacnetApplicationTags.BACNET_APPLICATION_TAG_CHARACTER_STRING;
        }

        #region CalendarEntry

        /// <summary>
        /// Converte um calendar entry pra um valor em string
        /// </summary>
        private static string ConvertCalendarEntryToStringValue(BACnetCalendarEntry calendarEntry) {

            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\" ?>";

            xml += "<Value xmlns=\"http://quamelin.example/drivers/BACnet\">";

            xml += "<SequenceOfBACnetCalendarEntry>";

            foreach (var entry in calendarEntry.Entries) {
                
                if (entry is BacnetDate date) {
                    xml += "<BACnetCalendarEntry>";
                    xml += "<Date>" + (date.year + 1900).ToString() + "-" + date.month.ToString() + "-" + date.day.ToString() + "</Date>";
                    xml += "</BACnetCalendarEntry>";
                }

                
            }
            xml += "</SequenceOfBACnetCalendarEntry>";
            xml += "</Value>";

            return xml;
        }

        /// <summary>
        /// Converte um xml em um CalendarEntry
        /// </summary>
        private static BACnetCalendarEntry ConvertValueStringToCalendarEntry(object value) {

            BACnetCalendarEntry calendarEntry = new BACnetCalendarEntry();

            calendarEntry.Entries = new List<Object>();

            XDocument document = null;

            if (!string.IsNullOrEmpty((string)value)) {
                document = XDocument.Parse((string)value);
            }

            if (document != null) {
                var entries = document.Root.Descendants().Where(element => element.Name != null && element.Name.LocalName == "BACnetCalendarEntry").ToList();

                if (entries != null) {
                    foreach (var entry in entries) {
                        var nodes = entry.Nodes().ToList();

                        for (int index = 0; index < nodes.Count; index++) {
                            var dateElement = nodes[index] as XElement;

                            if (dateElement == null) {
                                continue;
                            }

                            string[] parts = dateElement.Value.Split("-");
                            // At least three parts are needed, and any parts beyond the third are
                            // ignored. Non-digits are stripped from each part before parsing, so "
                            // 2024" or "03 " still parse.
                            if (parts.Length <= 2) {
                                continue;
                            }

                            var yearText = GetOnlyNumbers(parts[0]);
                            var monthText = GetOnlyNumbers(parts[1]);
                            var dayText = GetOnlyNumbers(parts[2]);

                            if (int.TryParse(yearText, out int year)) {
                                if (byte.TryParse(monthText, out byte month)) {
                                    if (byte.TryParse(dayText, out byte day)) {
                                        // The year is stored as an offset from 1900 before the
                                        // cast to byte, so 2024 becomes 124.
                                        year -= 1900;
                                        byte weekday = 0xff;
                                        BacnetDate bacnetDate = new BacnetDate((byte)year, month, day, weekday);

                                        calendarEntry.Entries.Add(bacnetDate);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return calendarEntry;
        }

        /// <summary>
        /// Retorna apenas números da string
        /// </summary>
        private static string GetOnlyNumbers(object value) {

            string numbers = "";
            if (!string.IsNullOrEmpty((string)value)) {
                numbers = Regex.Replace((string)value, "[^0-9]", "");
            }
            return numbers;
        }

        #endregion

    }
}
