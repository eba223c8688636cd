/*
 * Translates data between the kernel's own objects and the gRPC protobuf message types, in both
 * directions: tag viewer setup, changed tag values, log messages, users and profiles, security
 * settings, alarms, history, filters and notification settings. Every method is static and keeps
 * no state of its own. The only outside values read are settings from ProjectSettingsHandler: the
 * date and time formats used when parsing text, and the flag that switches the driver and rule
 * lists off. Collection converters loop over their input and hand each element to the matching
 * single-item converter, so a change to one item converter changes every list built from it. Times
 * travel as UTC Timestamps and are turned into local time on arrival. Optional strings are
 * replaced by "" before they are given to protobuf setters, because generated protobuf string
 * properties reject null.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Kernel;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.History;
using Kernel.Messages;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Kernel.Helpers
{
    /// <summary>
    /// Some methods take their source with `this`, so callers can use them as extension methods on
    /// the proto or kernel object, for example `data.ConvertToMessageDataProto()`.
    /// </summary>
    public static class ProtobufConverter
    {
        /// <summary>
        /// Returns null for a null proto. Otherwise it builds the config from TotalRows and the
        /// number of row entries, then fills it with converted rows in the same order as the proto.
        /// </summary>
        public static ServiceCommonTypes.Tags.MultiTagViewerConfig? ConvertMultiTagViewerConfig(GrpcProto.Protos.MultiTagViewerConfigProto proto)
        {
            if (proto == null)
            {
                return null;
            }

            // The second constructor argument is the row count, so the copy below relies on
            // RowsConfig having at least that many slots.
            MultiTagViewerConfig multiTagViewerConfig = new MultiTagViewerConfig(proto.TotalRows, proto.RowsConfig.Count);
            // Each proto row is converted on its own and materialised into an array first, so
            // Array.Copy can move all of them at once.
            var convertedRowsArray = proto.RowsConfig.Select(rowConfig => ConvertToMultiTagViewerRowConfig(rowConfig)).ToArray();
            // The rows are copied by position: proto row 0 goes to slot 0, and so on. Array.Copy
            // throws if RowsConfig is shorter than the converted array.
            System.Array.Copy(convertedRowsArray, multiTagViewerConfig.RowsConfig, convertedRowsArray.Length);

            return multiTagViewerConfig;
        }


        /// <summary>
        /// Creates a row that keeps the proto's Index and has as many column slots as
        /// ColumnsTagPath has entries, then copies each tag path into the slot with the same
        /// position.
        /// </summary>
        private static ServiceCommonTypes.Tags.MultiTagViewerRowConfig ConvertToMultiTagViewerRowConfig(GrpcProto.Protos.MultiTagViewerRowConfigProto proto)
        {
            ServiceCommonTypes.Tags.MultiTagViewerRowConfig rowConfig = new MultiTagViewerRowConfig(proto.Index, proto.ColumnsTagPath.Count);
            int index = 0;
            // Stops at ColumnsTagPath.Count, which is the size passed to the constructor above.
            // With three paths, indexes 0, 1 and 2 are written.
            while (index < proto.ColumnsTagPath.Count)
            {
                rowConfig.ColumnsTagPath[index] = proto.ColumnsTagPath[index];
                index++;
            }
            return rowConfig;
        }

        #region Converter Dictionary to MapField
        /// <summary>
        /// Convert Dictionary to MapFiled
        /// </summary>
        public static MapField<string, string> ConvertToMapField(Dictionary<string, object>? dic)
        {
            // A null dictionary gives an empty map rather than null, so callers can always assign
            // the result to a proto field.
            MapField<string, string> mapField = new MapField<string, string>();
            if (dic != null)
            {
                foreach (KeyValuePair<string, object> item in dic)
                {
                    // Values are flattened to text. A null value is sent as "", so it cannot be
                    // told apart from an empty string on the receiving side. An int 5 becomes "5".
                    mapField.Add(item.Key, item.Value != null ? item.Value.ToString() : "");
                }
            }
            return mapField;
        }
        #endregion

        #region Converter StateInfoWithTypeServer
        /// <summary>
        /// Convert list of StateInfoWithTypeServerProto to a list of StateInfoWithTypeServer
        /// </summary>
        public static List<ServiceCommonTypes.Tags.StateInfoWithTypeServer> ConvertToListStateInfoWithTypeServer(List<GrpcProto.Protos.StateInfoWithTypeServerProto> protos)
        {
            // One entry is produced for each proto, in input order. A proto that fails to convert
            // adds a null entry, so the result can contain nulls but always has the same count as
            // the input.
            List<ServiceCommonTypes.Tags.StateInfoWithTypeServer> stateInfos = new List<ServiceCommonTypes.Tags.StateInfoWithTypeServer>();
            foreach (GrpcProto.Protos.StateInfoWithTypeServerProto itemProto in protos)
            {
                stateInfos.Add(ConvertToStateInfoWithTypeServer(itemProto));
            }
            return stateInfos;
        }

        /// <summary>
        /// Convert stateInfo proto to StateInfo object
        /// </summary>
        public static ServiceCommonTypes.Tags.StateInfoWithTypeServer ConvertToStateInfoWithTypeServer(GrpcProto.Protos.StateInfoWithTypeServerProto proto)
        {
            // Any exception thrown while converting, for example a ViewerId that is not a Guid or
            // a date that cannot be parsed in one of the items, makes the whole state info come
            // back as null instead of propagating.
            try
            {
                // TagsData is sized to the proto's item count. The counter i places each converted
                // item at the same position it had in the proto.
                ServiceCommonTypes.Tags.StateInfoWithTypeServer stateInfo = new StateInfoWithTypeServer(); stateInfo.Action = proto.Action; stateInfo.TagsData = new ChangedItemWithTypeServer[proto.TagsData.Count]; int i = 0; foreach (GrpcProto.Protos.ChangedItemWithTypeServerProto itemProto in proto.TagsData)
                {
                    stateInfo.TagsData[i] = CovertToChangedItemWithTypeServer(itemProto);
                    i++;
                }
                // The ViewerId is parsed without an empty check, unlike in the item converter.
                // Text that is not a Guid throws here and ends in the catch below.
                stateInfo.ViewerId = new Guid(proto.ViewerId);
                stateInfo.NeedsReload = proto.NeedsReload;
                return stateInfo;
            }
            catch
            {
                // The return type is not nullable, yet this path returns null. Callers must check
                // the result.
                return null;
            }
        }

        /// <summary>
        /// Convert ChangedItemProto to ChangedItemWithTypeServer
        /// </summary>
        public static ServiceCommonTypes.Tags.ChangedItemWithTypeServer CovertToChangedItemWithTypeServer(this GrpcProto.Protos.ChangedItemWithTypeServerProto proto)
        {
            // A null proto returns this fresh default item, with none of its fields copied.
            ChangedItemWithTypeServer item = new ChangedItemWithTypeServer();

            if (proto != null)
            {
                // An empty ViewerId leaves the item's ViewerId at its default. Non-empty text must
                // be in a Guid format, or the Guid constructor throws.
                if (!string.IsNullOrEmpty(proto.ViewerId))
                {
#pragma warning disable CS8604 // Possible null reference argument.
                    item.ViewerId = new Guid(proto.ViewerId);
#pragma warning restore CS8604 // Possible null reference argument.
                }

                // Type is a numeric code that selects how the string Value is parsed. The raw code
                // is also copied to item.Type at the end, so the receiver can see which parse was
                // used.
                int indexType = proto.Type;
                int indexProperty = proto.PropertyIndex;

                // Convert the value according to the type
                switch (indexType)
                {
                    case 1: // Integer
                        int intValue = 0;
                        // If parsing fails, Value is left at whatever the new item already holds
                        // and no error is raised. For example, "12.5" with code 1 fails
                        // int.TryParse and is dropped.
                        if (int.TryParse(proto.Value, out intValue))
                            item.Value = intValue;
                        break;

                    case 3: // Decimal
                        double doubleValue = 0;
                        // Parsing accepts either decimal separator. Under a culture that uses ",",
                        // the text "3.5" is rewritten to "3,5" and yields 3.5.
                        if (TryParseDouble(proto.Value, out doubleValue))
                            item.Value = doubleValue;
                        break;

                    case 4: // Boolean
                        bool boolValue = false;
                        // bool.TryParse accepts only "true" or "false", in any letter case and
                        // with surrounding white space allowed. Text such as "1" or "0" fails and
                        // leaves Value unset.
                        if (bool.TryParse(proto.Value, out boolValue))
                            item.Value = boolValue;
                        break;

                    case 5: // Datetime
                        // Unlike the other cases, this conversion can throw when nothing matches.
                        // Inside ConvertToStateInfoWithTypeServer, that makes the whole state info
                        // null.
                        item.Value = ConvertToDatetime(proto.Value);
                        break;
                    // Every other code, including 2 and any unknown value, keeps the text exactly
                    // as received.
                    default:
                        item.Value = proto.Value;
                        break;
                }

                // The int index is narrowed to a byte by parsing its text. Values from 0 to 255
                // pass through. Anything else, for example 300 or -1, fails TryParse and becomes
                // 0.
                Byte propertyIndex = 0;
                Byte.TryParse(indexProperty.ToString(), out propertyIndex);

                item.PropertyIndex = propertyIndex;
                // Key is copied only when present, so a null Key keeps the item's default.
                if (proto.Key != null)
                {
                    item.Key = proto.Key;
                }
                item.IsDynamicTagSize = proto.IsDynamicTagSize;
                item.EventHashCode = proto.EventHashCode;
                item.Type = proto.Type;
            }
            return item;
        }

        /// <summary>
        /// Tries to read a double whether the text uses "." or "," as its decimal mark. It first
        /// rewrites the text to the current culture's separator. It then parses with the current
        /// culture and, if that fails, tries the invariant culture on the same rewritten text.
        /// Cultures whose separator is neither "." nor "," get no rewrite.
        /// </summary>
        public static bool TryParseDouble(string input, out double result)
        {
            if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
            {
                // With "." as the separator, every comma is replaced, so "2,75" becomes "2.75".
                // Text with both marks, used as a thousands separator plus a decimal mark, ends up
                // with two dots and fails the current-culture parse.
                if (input.Contains(','))
                {
                    input = input.Replace(',', '.');
                }
            }
            else if (System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
            {
                // This is the mirror case for "," cultures: "2.75" becomes "2,75" before parsing.
                if (input.Contains('.'))
                {
                    input = input.Replace('.', ',');
                }
            }

            // NumberStyles.Any also allows currency symbols, thousands separators, exponents and
            // surrounding white space.
            if (double.TryParse(input, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture, out result))
            {
                return true;
            }

            // The fallback sees the rewritten text. In a "," culture, "2.75" has already become
            // "2,75", and the invariant culture reads that comma as a group separator.
            return double.TryParse(input, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Builds an array of the same length as the input, converting each item at its position. A
        /// null element yields an empty proto, not a null.
        /// </summary>
        public static GrpcProto.Protos.ChangedItemProto[] CovertToChangedItemsProto(ChangedItem[] items)
        {
            GrpcProto.Protos.ChangedItemProto[] itemProtos = new GrpcProto.Protos.ChangedItemProto[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                itemProtos[i] = CovertToChangedItemProto(items[i]);
            }
            return itemProtos;
        }

        /// <summary>
        /// Convert ChangedItem to ChangedItemProto
        /// </summary>
        public static GrpcProto.Protos.ChangedItemProto CovertToChangedItemProto(ChangedItem item)
        {
            // A null item gives an empty proto, with every field left at its protobuf default.
            GrpcProto.Protos.ChangedItemProto itemProto = new GrpcProto.Protos.ChangedItemProto();
            if (item != null)
            {
                // The Guid goes out as text in the default hyphenated form, which
                // CovertToChangedItem and the Guid constructor read back.
                itemProto.ViewerId = item.ViewerId.ToString();
                // A null Value leaves the proto's Value at its default empty string. A non-null
                // value is sent as its ToString text, so the receiver gets a string whatever the
                // original type was.
                if (item.Value != null)
                {
                    itemProto.Value = item.Value.ToString();
                }
                itemProto.Key = item.Key;
                // The byte index widens to the proto's integer field. The reverse conversion
                // narrows it again.
                itemProto.PropertyIndex = item.PropertyIndex;
                itemProto.EventHashCode = item.EventHashCode;
            }
            return itemProto;
        }

        /// <summary>
        /// Mirrors CovertToChangedItemsProto: the output has the same length and order as the
        /// input.
        /// </summary>
        public static ChangedItem[] CovertToChangedItems(GrpcProto.Protos.ChangedItemProto[] protoItems)
        {
            ChangedItem[] items = new ChangedItem[protoItems.Length];
            for (int i = 0; i < protoItems.Length; i++)
            {
                items[i] = CovertToChangedItem(protoItems[i]);
            }
            return items;
        }

        /// <summary>
        /// Convert ChangedItemProto to ChangedItem
        /// </summary>
        public static  ChangedItem CovertToChangedItem(GrpcProto.Protos.ChangedItemProto item)
        {
            // A null proto item gives a default ChangedItem.
            ChangedItem changedItem = new ChangedItem();
            if (item != null)
            {
                // The ViewerId text must be in a Guid format, or the Guid constructor throws.
                if (item.ViewerId != null)
                {
#pragma warning disable CS8604 // Possible null reference argument.
                    changedItem.ViewerId = new Guid(item.ViewerId.ToString());
#pragma warning restore CS8604 // Possible null reference argument.
                }
                if (item.Value != null)
                {
                    // The value arrives as a string, so typed values, such as numbers sent as
                    // "42", stay strings on this path.
                    changedItem.Value = item.Value.ToString();
                }
                changedItem.Key = item.Key;
                // The same byte narrowing as in CovertToChangedItemWithTypeServer: 0 to 255 is
                // kept, anything else becomes 0.
                int prop = item.PropertyIndex;
                byte result = 0;
                byte.TryParse(prop.ToString(), out result);
                changedItem.PropertyIndex = result;
                changedItem.EventHashCode = item.EventHashCode;
            }
            return changedItem;
        }

        /// <summary>
        /// Format value to Datetime
        /// </summary>
        public static DateTime ConvertToDatetime(string value)
        {
            // Parses text into a DateTime by trying a fixed sequence of formats, stopping at the
            // first one that matches. It tries the project's historics and date-time formats, then
            // its date and time formats with single-digit month and/or day variants, then a
            // culture-based parse. A null string returns DateTime's default value.
            DateTime dateValue = new DateTime();
            if (value == null) { return dateValue; }
            dateValue = new DateTime();
            try
            {
                DateTime dt = new DateTime();
                // This exact text returns the default DateTime, 0001-01-01 00:00:00, without
                // trying any format.
                if (value.ToString() == "01/01/01 00:00:00")
                {
                    dateValue = dt;
                    return dt;
                }

                // The exact formats are matched with the invariant culture, so month and day names
                // and separators do not depend on the machine's culture.
                if (DateTime.TryParseExact(value.ToString(), ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }

                if (DateTime.TryParseExact(value.ToString(), ProjectSettingsHandler.DateTimeFormatWithSeparator, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }

                // This joins the configured date and time formats with a single space, for values
                // that use neither combined format above.
                if (DateTime.TryParseExact(value.ToString(), ProjectSettingsHandler.DateFormat + " " + ProjectSettingsHandler.TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }

                // Turning "MM" into "M" lets a one-digit month match. For a date format of
                // dd/MM/yyyy, this accepts "05/3/2024".
                if (DateTime.TryParseExact(value.ToString(), ProjectSettingsHandler.DateFormat.Replace("MM", "M") + " " + ProjectSettingsHandler.TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }
                // This is the same idea for the day: with dd/MM/yyyy it accepts "5/03/2024".
                if (DateTime.TryParseExact(value.ToString(), ProjectSettingsHandler.DateFormat.Replace("dd", "d") + " " + ProjectSettingsHandler.TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }
                // Both are shortened, so with dd/MM/yyyy the text "5/3/2024" matches.
                if (DateTime.TryParseExact(value.ToString(), ProjectSettingsHandler.DateFormat.Replace("MM", "M").Replace("dd", "d") + " " + ProjectSettingsHandler.TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }
                // This last parse uses the current culture and its usual patterns, so its result
                // depends on the machine's settings.
                if (DateTime.TryParse(value.ToString(), out dt))
                {
                    dateValue = dt;
                    return dateValue;
                }
                // This runs only after every parse above has failed. Convert.ToDateTime then
                // throws FormatException for text it cannot read.
                dateValue = Convert.ToDateTime(value);
            }
            catch
            {
                // The catch repeats the same conversion, so a format error from it leaves this
                // method and reaches the caller.
                dateValue = Convert.ToDateTime(value);
            }
            return dateValue;
        }
        #endregion

        #region Converter ToArrayIntegerBytes
        /// <summary>
        /// Convert array of bytes to integer values
        /// </summary>
        public static int[] ConvertToArrayInt(byte[] array)
        {
            // Each byte widens to an int of the same value, so { 10, 255 } becomes { 10, 255 }. An
            // empty array gives an empty result.
            int i;
            int[] result = new int[array.Length];
            for (i = 0; i < array.Length; i++)
            {
                result[i] = (System.Convert.ToInt32(array[i]));
            }
            return result;
        }
        #endregion

        #region Converter TagFilter
        /// <summary>
        /// Convert TagsFilter to TagsFilterProto
        /// </summary>
        public static GrpcProto.Protos.TagsFilterProto ConvertToTagFilterProto(TagsFilter filter)
        {
            // Each key in the filter becomes one proto item holding that key and all of its
            // values, in dictionary enumeration order.
            GrpcProto.Protos.TagsFilterProto proto = new GrpcProto.Protos.TagsFilterProto();

            foreach (KeyValuePair<string,System.Collections.Generic.List<string>> filterItem in filter.Filters)
            {
                GrpcProto.Protos.TagsFilterItemProto filterProto = new GrpcProto.Protos.TagsFilterItemProto();
                filterProto.Key = filterItem.Key;
                foreach (string value in filterItem.Value)
                {
                    filterProto.Values.Add(value);
                }
                proto.Filters.Add(filterProto);
            }
            return proto;


        }
        #endregion

        #region Converter MessageData
        /// <summary>
        /// Convert list of MessageDataProto to array of MessageData
        /// </summary>
        public static MessageData[] ConvertToMessageDatasProto(this GrpcProto.Protos.MessageDataProto[] protos)
        {
            // The result has the same length and order as the input. A null element becomes a null
            // entry, because ConvertToMessageData returns null for it.
            MessageData[] messages = new MessageData[protos.Length];
            for (int i = 0; i < protos.Length;i++)
            {
                messages[i] = ConvertToMessageData(protos[i]);
            }
            return messages;
        }

        /// <summary>
        /// Convert MessageDataProto to MessageData
        /// </summary>
        public static MessageData? ConvertToMessageData(GrpcProto.Protos.MessageDataProto proto)
        {
            // The file and message text go to the constructor. Every other field is set
            // afterwards.
            if (proto == null)
            {
                return null;
            }
            MessageData messageData = new MessageData(proto.Message, proto.File);
            // A missing Timestamp gives DateTime's default value.
            DateTime dt = proto.Date != null ? proto.Date.ToDateTime() : new DateTime();
            // Timestamp.ToDateTime returns a UTC value, so it is shifted to local time to match
            // how ConvertToMessageDataProto expects the date.
            messageData.m_dtMessageDate = dt.Kind == DateTimeKind.Utc ? dt.ToLocalTime() : dt;
            // Type is sent as an int. Parsing its decimal text with Enum.Parse gives the enum
            // member with that number, and it also accepts numbers that have no named member.
            messageData.m_Type = (MessageType)Enum.Parse(typeof(MessageType), proto.Type.ToString());
            messageData.m_sFilePath = proto.Path;
            messageData.m_Reference = ConvertToEditorReference(proto.Reference);
            // Severity round-trips as an int in the same way as Type.
            messageData.m_Severity = (ConfigSuite.ProjectSettings.LogLevel.MessageSeverity)Enum.Parse(typeof(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity), proto.Severity.ToString());
            messageData.m_sLine = proto.Line;
            messageData.m_sExceptionMessage = proto.ExceptionMessage;
            messageData.m_sExceptionStackTrace = proto.ExceptionStrackTrace;
            return messageData;
        }

        /// <summary>
        /// A null input gives null. Every optional string is replaced by "" before assignment,
        /// because generated protobuf string setters reject null.
        /// </summary>
        public static GrpcProto.Protos.MessageDataProto? ConvertToMessageDataProto(this MessageData data)
        {
            if (data == null)
            {
                return null;
            }
            // The date is converted to UTC first, since Timestamp.FromDateTime accepts only
            // DateTime values whose Kind is Utc.
            GrpcProto.Protos.MessageDataProto protoData = new GrpcProto.Protos.MessageDataProto()
            {
                Date = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(data.m_dtMessageDate.ToUniversalTime()),
                Message = data.m_sMessage != null ? data.m_sMessage : "",
                Type = (int)data.m_Type,
                File = data.m_sFile != null ? data.m_sFile : "",
                Path = data.m_sFilePath != null ? data.m_sFilePath : "",
                Reference = ConvertToEditorReferenceProto(data.m_Reference),
                Severity = (int)data.m_Severity,
                Line = data.m_sLine != null ? data.m_sLine : "",
                ExceptionMessage = data.m_sExceptionMessage != null ? data.m_sExceptionMessage : "",
                ExceptionStrackTrace = data.m_sExceptionStackTrace != null ? data.m_sExceptionStackTrace : ""
            };
            return protoData;
        }

        /// <summary>
        /// The proto's Type string picks the subclass. "RuntimeReference" restores a
        /// RuntimeReference with its Source. Any other name, or a null proto, yields a plain
        /// EditorReference.
        /// </summary>
        private static EditorReference ConvertToEditorReference(GrpcProto.Protos.EditorReferenceProto proto)
        {
            EditorReference editorReference = new EditorReference();
            if (proto == null)
            {
                return editorReference;
            }
            if (proto.Type == "RuntimeReference")
            {
                RuntimeReference runtimeReference = new RuntimeReference();
                // Source is sent as an int, and parsing its text yields the RuntimeSource with
                // that number.
                runtimeReference.Source = (RuntimeSource)Enum.Parse(typeof(RuntimeSource), proto.Source.ToString());
                editorReference = runtimeReference;
            }
            return editorReference;
        }

        /// <summary>
        /// Writes the runtime class name as the type tag. Source is filled only for
        /// RuntimeReference and is -1 otherwise.
        /// </summary>
        private static GrpcProto.Protos.EditorReferenceProto ConvertToEditorReferenceProto(EditorReference reference)
        {
            GrpcProto.Protos.EditorReferenceProto referenceProto = new GrpcProto.Protos.EditorReferenceProto();
            if (reference == null)
            {
                return referenceProto;
            }

            // GetType().Name is the exact runtime class name, so a subclass of RuntimeReference
            // would carry its own name and take the -1 branch.
            string className = reference.GetType().Name;
            referenceProto.Type = className;
            if (className == "RuntimeReference")
            {
                referenceProto.Source = (int)((RuntimeReference)reference).Source;
            }
            else
            {
                referenceProto.Source = -1;
            }
            return referenceProto;
        }
        #endregion

        #region ConvertToDriverConfigureds
        /// <summary>
        /// Converte dicionario com os ids dos drivers ou rbs configurados a serem monitorados pelo log
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.DriverConfigureds>? ConvertToListOfDriverConfigureds(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>? driverConfigureds)
        {
            // Returns null, not an empty list, when the logger is set to take every source or when
            // no dictionary is given. Callers must handle null separately from empty.
            if (ProjectSettingsHandler.RuntimeLoggerSourceAll || driverConfigureds == null)
            {
                return null;
            }
            // Each dictionary key becomes a DocType, and its list of ids fills DocsName in order.
            System.Collections.Generic.List<GrpcProto.Protos.DriverConfigureds> driversConf = new System.Collections.Generic.List<GrpcProto.Protos.DriverConfigureds>();   
            foreach (KeyValuePair<string, System.Collections.Generic.List<string>> item in driverConfigureds)
            {
                GrpcProto.Protos.DriverConfigureds driver = new GrpcProto.Protos.DriverConfigureds();
                driver.DocType = item.Key;
                foreach(string idDoc in item.Value) 
                {
                    driver.DocsName.Add(idDoc);
                }
                driversConf.Add(driver);
            }
            return driversConf;
        }

        /// <summary>
        /// Converte dicionario com os ids dos drivers ou rbs configurados a serem monitorados pelo log
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.RbsConfigureds>? ConvertToListOfRbsConfigureds(System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>? rbsConfigureds)
        {
            // The same null rule as ConvertToListOfDriverConfigureds: the shared flag or a null
            // dictionary gives null.
            if (ProjectSettingsHandler.RuntimeLoggerSourceAll || rbsConfigureds == null)
            {
                return null;
            }
            System.Collections.Generic.List<GrpcProto.Protos.RbsConfigureds> rbsConf = new System.Collections.Generic.List<GrpcProto.Protos.RbsConfigureds>();   
            foreach (KeyValuePair<string, System.Collections.Generic.List<string>> item in rbsConfigureds)
            {
                GrpcProto.Protos.RbsConfigureds rule = new GrpcProto.Protos.RbsConfigureds();
                rule.RuleSet = item.Key;
                foreach (string idDoc in item.Value)
                {
                    rule.DocsName.Add(idDoc);
                }
                rbsConf.Add(rule);
            }
            return rbsConf;
        }
        #endregion

        #region Convert Users
        /// <summary>
        /// Convert list proto users to users
        /// </summary>
        public static List<ConfigSuite.Security.User>? ConvertToUsers(List<GrpcProto.Protos.UserProto> lUsersProto)
        {
            // Converts each user proto in order. The list is never null despite the nullable
            // return type.
            List<ConfigSuite.Security.User> lUsers = new List<ConfigSuite.Security.User>();
            foreach (GrpcProto.Protos.UserProto userProto in lUsersProto)
            {
                lUsers.Add(ConvertToUser(userProto));
            }
            return lUsers;
        }

        /// <summary>
        /// Convert user proto to user
        /// </summary>
        private static ConfigSuite.Security.User ConvertToUser(GrpcProto.Protos.UserProto proto)
        {
            // The id and the password go through setter methods rather than property assignments,
            // and the profile is rebuilt through ConvertToProfile.
            ConfigSuite.Security.User user = new ConfigSuite.Security.User();
            user.SetId(proto.Id);
            user.IsDomainUser = proto.IsDomainUser;
            user.Login = proto.Login;
            user.Name = proto.Name;
            user.setPasswordFromProto(proto.Password);
            user.UserProfile = ConvertToProfile(proto.UserProfile);
            // Timestamp.ToDateTime gives UTC, and it is shifted to local time here.
            user.LastPasswordChanged = proto.LastPasswordChanged.ToDateTime().ToLocalTime();
            user.FirstLogin = proto.FirstLogin;
            // The previous passwords are copied into a new list, so later changes to the proto's
            // repeated field do not reach the user.
            user.OldPasswords = proto.OldPasswords.ToList();
            return user;
        }
        /// <summary>
        /// Convert profile proto to object
        /// </summary>
        private static ConfigSuite.Security.Profile ConvertToProfile(GrpcProto.Protos.ProfileProto proto)
        {
            // Copies the profile's name, id, domain settings and each permission flag field by
            // field. A flag added to the proto must also be copied here to arrive.
            ConfigSuite.Security.Profile profile = new ConfigSuite.Security.Profile()
            {
                Name = proto.Name
            };
            profile.SetId(proto.Id);
            profile.DomainName = proto.DomainName;
            profile.IsReadOnly = proto.IsReadOnly;
            profile.IsDomainProfile = proto.IsDomainProfile;
            profile.CanCloseGraphics = proto.CanCloseGraphics;
            profile.CanEditDoAction = proto.CanEditDoAction;
            profile.CanEsign = proto.CanEsign;
            profile.CanOpenGraphics = proto.CanOpenGraphics;
            profile.CanOpenTaskManager = proto.CanOpenTaskManager;
            profile.CanShutdownApp = proto.CanShutdownApp;
            profile.CanStartApp = proto.CanStartApp;
            profile.CanSwitchTask = proto.CanSwitchTask;

            return profile;
        }
        #endregion

        #region Convert ObjectSecurity
        /// <summary>
        /// Convert objectSecurity proto to object
        /// </summary>
        public static ConfigSuite.Security.IObjectSecurity? ConvertObjectSecurity(GrpcProto.Protos.ObjectSecurityProto proto)
        {
            // A null proto gives null. The nested graphic and local settings each map null to null
            // on their own, so one missing part does not drop the rest.
            if (proto != null)
            {
                return new ObjectSecurity()
                {
                    ParentSecurity = ConvertToGraphicSecurity(proto.ParentSecurity),
                    CanEditDoAction = ConvertToLocalSecurityConfig(proto.CanEditDoAction),
                    CanEsign = ConvertToLocalSecurityConfig(proto.CanEsign),
                    AuditMessage = proto.AuditMessage
                };
            }
            return null;
        }

        /// <summary>
        /// convert grapghic secutiry proto to object
        /// </summary>
        private static ConfigSuite.Security.IGraphicSecurity? ConvertToGraphicSecurity(GrpcProto.Protos.GraphicSecurityProto proto)
        {
            // This follows the same rule: null stays null, and each of the three permissions goes
            // through ConvertToLocalSecurityConfig.
            if (proto != null)
            {
                return new GraphicSecurity()
                {
                    CanCloseThisGraphic = ConvertToLocalSecurityConfig(proto.CanCloseThisGraphic),
                    CanEditDoAction = ConvertToLocalSecurityConfig(proto.CanEditDoAction),
                    CanOpenThisGraphic = ConvertToLocalSecurityConfig(proto.CanOpenThisGraphic),
                };
            }
            return null;
        }


        /// <summary>
        /// Copies the proto's permission map into a new Dictionary. The int Type is cast straight
        /// to EPermissionType, without checking that a member with that number exists.
        /// </summary>
        private static ConfigSuite.Security.LocalSecurityConfig? ConvertToLocalSecurityConfig(GrpcProto.Protos.LocalSecurityConfigProto proto)
        {
            System.Collections.Generic.Dictionary<long, bool> dictionary;
            if (proto != null)
            {
                dictionary = new Dictionary<long, bool>();
                foreach (KeyValuePair<long, bool> item in proto.Permissions)
                {
                    dictionary.Add(item.Key, item.Value);
                }

                return new LocalSecurityConfig()
                {
                    Type = (EPermissionType)proto.Type,
                    Permissions = dictionary
                };
            }
            return null;
        }
        #endregion

        #region Convert AlarmEvents
        /// <summary>
        /// Convert EventItem proto to local object
        /// </summary>
        public static EventItem ConvetToEventItem(GrpcProto.Protos.EventItemProto itemProto)
        {
            // Moves the event time from UTC to local time. The other fields are copied unchanged.
            return new EventItem()
            {
                EventTime = itemProto.EventTime.ToDateTime().ToLocalTime(),
                GroupString = itemProto.Group,
                MessageString = itemProto.Message,
                PriorityInt = itemProto.Priority
            };
        }

        /// <summary>
        /// Convert proto local to grpc proro
        /// </summary>
        public static GrpcProto.Protos.EventItemProto ConvetToEventItemProto(EventItem item)
        {
            // The time is converted to UTC for Timestamp.FromDateTime. Only Group gets a ""
            // default, so the Message must not be null.
            return new GrpcProto.Protos.EventItemProto()
            {
                EventTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(item.EventTime.ToUniversalTime()),
                Group = item.GroupString != null ? item.GroupString : "",
                Message = item.MessageString,
                Priority = item.PriorityInt
            };
        }
        #endregion

        #region Convert HistoryItem
        /// <summary>
        /// Convert dictionary HistoryItem protos to local objects
        /// </summary>
        public static Dictionary<string, Kernel.History.HistoryItem[]> ConvertToDicHistoryItems(MapField<string,GrpcProto.Protos.HistoryItemsProto> mapItems)
        {
            // Each map key keeps its own array of converted history items, in the proto's order.
            Dictionary<string, Kernel.History.HistoryItem[]> convertedDic = new Dictionary<string, Kernel.History.HistoryItem[]>();
            foreach (KeyValuePair<string, GrpcProto.Protos.HistoryItemsProto> item in mapItems)
            {
                System.Collections.Generic.List<Kernel.History.HistoryItem> historyItems = new List<Kernel.History.HistoryItem>();
                foreach (GrpcProto.Protos.HistoryItemProto itemProto in item.Value.Items) 
                {
                    Kernel.History.HistoryItem convItem = ConvertToHistoryItem(itemProto);
                    historyItems.Add(convItem);
                }
                convertedDic.Add(item.Key, historyItems.ToArray());
            }
            return convertedDic;
        }

        /// <summary>
        /// Convert protobuf item in local object
        /// </summary>
        public static Kernel.History.HistoryItem ConvertToHistoryItem(GrpcProto.Protos.HistoryItemProto protoItem)
        {
            // Value and Quality are copied as they are, and the Timestamp moves from UTC to local
            // time.
            return new Kernel.History.HistoryItem()
            {
                Value = protoItem.Value,
                Quality = protoItem.Quality,
                Timestamp = protoItem.Timestamp.ToDateTime().ToLocalTime()
            };
        }
        #endregion

        #region Convert AlarmEngItem
        /// <summary>
        /// Convert dictionary from protos to local dictionary
        /// </summary>
        public static Dictionary<string, Kernel.Alarm.AlarmEngItem[]> ConvertToDicAlarmItems(MapField<string, GrpcProto.Protos.AlarmItemsProto> mapItems)
        {
            // Each key's list of alarm strings is turned back into AlarmEngItem objects by
            // AlarmEngItem.Deserialize, keeping the proto order.
            Dictionary<string, Kernel.Alarm.AlarmEngItem[]> convertedDic = new Dictionary<string, AlarmEngItem[]>();
            foreach (KeyValuePair<string, GrpcProto.Protos.AlarmItemsProto> item in mapItems)
            {
                System.Collections.Generic.List<Kernel.Alarm.AlarmEngItem> engItems = new List<Kernel.Alarm.AlarmEngItem>();
                foreach (string itemProto in item.Value.Items)
                {
                    Kernel.Alarm.AlarmEngItem convItem = AlarmEngItem.Deserialize(itemProto);
                    engItems.Add(convItem);
                }
                convertedDic.Add(item.Key, engItems.ToArray());
            }
            return convertedDic;
        }

        /// <summary>
        /// Each string is passed to EventEngItem.Deserialize, and the results keep the input order.
        /// </summary>
        public static System.Collections.Generic.List<Kernel.Alarm.EventEngItem> ConvertToListEventItems(System.Collections.Generic.List<string> mapItems)
        {
            System.Collections.Generic.List<Kernel.Alarm.EventEngItem> engItems = new List<Kernel.Alarm.EventEngItem>();
            foreach (string itemProto in mapItems)
            {
                Kernel.Alarm.EventEngItem convItem = EventEngItem.Deserialize(itemProto);
                engItems.Add(convItem);
            }
            return engItems;
        }
        #endregion

        #region Convert Dictionary<string, string> to GRPC DbConnectionDictionary 
        /// <summary>
        /// Convert dictionary item in list for grpc use
        /// </summary>
        public static GrpcProto.Protos.DbConnectionDictionary[] ConvertToDbConnectionDictionary(this Dictionary<string, string> dic)
        {
            // The array is sized to dic.Count, and a running counter fills it in enumeration
            // order. An empty dictionary gives an empty array.
            GrpcProto.Protos.DbConnectionDictionary[] array = new GrpcProto.Protos.DbConnectionDictionary[dic.Count];
            int count = 0;
            foreach (KeyValuePair<string, string> dicitem in dic)
            {
                GrpcProto.Protos.DbConnectionDictionary newitem = new GrpcProto.Protos.DbConnectionDictionary();
                newitem.Key = dicitem.Key;
                newitem.Value = dicitem.Value;
                array[count] = newitem;
                count++;
            }
            return array;
        }
        #endregion

        #region Convert TagDeadband and UpdateTag
        /// <summary>
        /// Each tag name and deadband pair becomes one proto entry.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.TagDeadbandProto> ConvertToListTagDeadbandProto(Dictionary<string,double> tags)
        {
            System.Collections.Generic.List<GrpcProto.Protos.TagDeadbandProto> list = new System.Collections.Generic.List<GrpcProto.Protos.TagDeadbandProto>();
            foreach(KeyValuePair<string, double> item in tags)
            {
                list.Add(new GrpcProto.Protos.TagDeadbandProto()
                {
                    TagName = item.Key,
                    Deadband = item.Value
                });
            }
            return list;
        }

        /// <summary>
        /// Each tag name gets one proto, with its alarm type numbers added in list order.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.UpdateTagProto> ConvertDicToUpdateTagProto(Dictionary<string,System.Collections.Generic.List<int>> dic)
        {
            System.Collections.Generic.List<GrpcProto.Protos.UpdateTagProto> protos = new System.Collections.Generic.List<GrpcProto.Protos.UpdateTagProto>();
            foreach(KeyValuePair<string, System.Collections.Generic.List<int>> item in dic)
            {
                GrpcProto.Protos.UpdateTagProto proto = new GrpcProto.Protos.UpdateTagProto();
                proto.TagName = item.Key;
                foreach(int addKeys in item.Value)
                {
                    proto.AlarmTypes.Add(addKeys);
                }
                protos.Add(proto);
            }
            return protos;
        }
        #endregion

        #region ConvertToAlarmItemProto
        /// <summary>
        /// Each tuple becomes one item, with the tag name and the AlarmFields value sent as its
        /// int.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.AlarmItemProto> ConvertListToAlarmItemProto(System.Collections.Generic.List<Tuple<string,Kernel.Alarm.AlarmFields>> listProto)
        {
            System.Collections.Generic.List<GrpcProto.Protos.AlarmItemProto> itemsProto = new System.Collections.Generic.List<GrpcProto.Protos.AlarmItemProto>();
            foreach(Tuple<string,Kernel.Alarm.AlarmFields> item in listProto)
            {
                GrpcProto.Protos.AlarmItemProto proto = new GrpcProto.Protos.AlarmItemProto();
                proto.TagName = item.Item1;
                proto.Field = (int)item.Item2;
                itemsProto.Add(proto);
            }
            return itemsProto;
        }
        #endregion

        #region ConvertToAlarmHistFilterProto

        /// <summary>
        /// This overload shares its name with the list version above but takes a history filter. A
        /// null filter gives an empty proto with default paging and sorting.
        /// </summary>
        public static GrpcProto.Protos.AlarmHistFilterProto ConvertListToAlarmItemProto(Kernel.Alarm.AlarmHistFilter alarmHistFilterProto)
        {
            if (alarmHistFilterProto == null)
            {
                return new GrpcProto.Protos.AlarmHistFilterProto();
            }
            // Filters are converted first so they can be added through the collection initializer
            // below.
            System.Collections.Generic.List<GrpcProto.Protos.FilterProto> item = ConvertToListFilterProto(alarmHistFilterProto.Filters);
            // Null sort strings become "", and the `Filters = { item }` form adds every converted
            // filter to the repeated field.
            GrpcProto.Protos.AlarmHistFilterProto proto = new GrpcProto.Protos.AlarmHistFilterProto()
            {
                Limit = alarmHistFilterProto.Limit,
                Offset = alarmHistFilterProto.Offset,
                SortProperty = alarmHistFilterProto.SortProperty != null ? alarmHistFilterProto.SortProperty : "",
                SortDirection = alarmHistFilterProto.SortDirection != null ? alarmHistFilterProto.SortDirection : "",
                Filters = { item }
            };
            return proto;
        }

        /// <summary>
        /// A null dictionary gives an empty list. Each key becomes one FilterProto.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.FilterProto> ConvertToListFilterProto(Dictionary<string,System.Collections.Generic.List<object>> dic)
        {
            System.Collections.Generic.List<GrpcProto.Protos.FilterProto> protos = new System.Collections.Generic.List<GrpcProto.Protos.FilterProto>();
            if (dic == null)
            {
                return protos;
            }
            foreach(KeyValuePair<string, System.Collections.Generic.List<object>> item in dic)
            {
                System.Collections.Generic.List<string> objs = new System.Collections.Generic.List<string>();
                foreach (object obj in item.Value)
                {
                    // Null entries are dropped. A key whose values are all null still produces a
                    // FilterProto with no values.
                    if (obj != null)
                    {
                        objs.Add(obj.ToString());
                    }
                }
                protos.Add(new GrpcProto.Protos.FilterProto()
                {
                    Key = item.Key,
                    Values = { objs }
                });
            }   
            return protos;
        }
        #endregion

        #region ConvertDicToConfigurationItem
        /// <summary>
        /// Each key and value pair becomes one ConfigurationItem, with Name set from the key.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.ConfigurationItem> ConvertDicToConfigurationItem(Dictionary<string,string> dic)
        {
            System.Collections.Generic.List<GrpcProto.Protos.ConfigurationItem> items = new System.Collections.Generic.List<GrpcProto.Protos.ConfigurationItem>();
            foreach(KeyValuePair<string, string> item in dic)
            {
                GrpcProto.Protos.ConfigurationItem configurationItem = new GrpcProto.Protos.ConfigurationItem();
                configurationItem.Name = item.Key;
                configurationItem.Value = item.Value;
                items.Add(configurationItem);
            }
            return items;
        }
        #endregion

        #region ConvertDicToAppendTagsDriverProto
        /// <summary>
        /// Each tag's settings dictionary goes through ConvertDicToConfigurationItem and is added
        /// to that tag's Config.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.AppendTagsDriverProto> ConvertDicToAppendTagsDriverProto(Dictionary<string,Dictionary<string, string>> dic)
        {
            System.Collections.Generic.List<GrpcProto.Protos.AppendTagsDriverProto> protos = new System.Collections.Generic.List<GrpcProto.Protos.AppendTagsDriverProto>();
            foreach (KeyValuePair<string, Dictionary<string, string>> item in dic)
            {
                GrpcProto.Protos.AppendTagsDriverProto proto = new GrpcProto.Protos.AppendTagsDriverProto();
                proto.TagName = item.Key;
                foreach(GrpcProto.Protos.ConfigurationItem config in ConvertDicToConfigurationItem(item.Value))
                {
                    proto.Config.Add(config);
                }
                protos.Add(proto);
            }
            return protos;
        }
        #endregion

        #region ConvertToTagIntegrationItem
        /// <summary>
        /// Each tag keeps its name and type, and its Comm dictionary becomes key and value items
        /// through ConvertToTagIntegrationCommItems.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.TagIntegrationItem> ConvertToTagIntegrationItems(System.Collections.Generic.List<Helpers.Drivers.TagIntegrationItem> tags)
        {
            System.Collections.Generic.List<GrpcProto.Protos.TagIntegrationItem> tagsProto = new System.Collections.Generic.List<GrpcProto.Protos.TagIntegrationItem>();
            foreach(Helpers.Drivers.TagIntegrationItem item in tags)
            {
                GrpcProto.Protos.TagIntegrationItem tagProto = new GrpcProto.Protos.TagIntegrationItem();
                tagProto.TagName = item.TagName;
                tagProto.TagType = item.TagType;
                foreach (GrpcProto.Protos.TagIntegrationCommItem comm in ConvertToTagIntegrationCommItems(item.Comm))
                {
                    tagProto.Comm.Add(comm);
                }

                tagsProto.Add(tagProto);
            }
            return tagsProto;
        }
        /// <summary>
        /// Builds one key and value item for each dictionary entry, in enumeration order.
        /// </summary>
        public static System.Collections.Generic.List<GrpcProto.Protos.TagIntegrationCommItem> ConvertToTagIntegrationCommItems(Dictionary<string, string> dic)
        {
            System.Collections.Generic.List<GrpcProto.Protos.TagIntegrationCommItem> items = new System.Collections.Generic.List<GrpcProto.Protos.TagIntegrationCommItem>();
            foreach (KeyValuePair<string, string> item in dic)
            {
                GrpcProto.Protos.TagIntegrationCommItem tagProto = new GrpcProto.Protos.TagIntegrationCommItem();
                tagProto.Key = item.Key;
                tagProto.Value = item.Value;
                items.Add(tagProto);
            }
            return items;
        }
        #endregion

        #region ConvertAuditValues
        /// <summary>
        /// Each AuditItem's Values become one row of objects, and every entry is a string.
        /// </summary>
        public static System.Collections.Generic.List<System.Collections.Generic.List<object>> ConvertAuditValues(System.Collections.Generic.List<GrpcProto.Protos.AuditItem> auditItems)
        {
            System.Collections.Generic.List<System.Collections.Generic.List<object>> object1 = new System.Collections.Generic.List<System.Collections.Generic.List<object>>();
            foreach (GrpcProto.Protos.AuditItem item in auditItems)
            {
                System.Collections.Generic.List<object> objectList = new System.Collections.Generic.List<object>();
                foreach (string value in item.Values)
                {
                    objectList.Add(value);
                }
                object1.Add(objectList);
            }
            return object1;
        }
        #endregion

        #region ConvertDatabaseValues
        /// <summary>
        /// A null list gives an empty result. Each DbItem's DbValues become one row of strings.
        /// </summary>
        public static System.Collections.Generic.List<System.Collections.Generic.List<string>> ConvertDatabaseValues(this System.Collections.Generic.List<Kernel.DataBaseHelper.DbItem> dbItems)
        {
            System.Collections.Generic.List<System.Collections.Generic.List<string>> object1 = new System.Collections.Generic.List<System.Collections.Generic.List<string>>();
            if (dbItems != null)
            {
                foreach (Kernel.DataBaseHelper.DbItem item in dbItems)
                {
                    System.Collections.Generic.List<string> objectList = new System.Collections.Generic.List<string>();
                    foreach (string value in item.DbValues)
                    {
                        objectList.Add(value);
                    }
                    object1.Add(objectList);
                }
            }
            return object1;
        }
        #endregion

        #region Data Watcher 

        /// <summary>
        /// Converts every proto in order through ConvertToDataWatcherItem.
        /// </summary>
        public static System.Collections.Generic.List<DataWatcherItem> ConvertToListDataWatcherItem(System.Collections.Generic.List<GrpcProto.Protos.DataWatcherItemProto> protos)
        {
            System.Collections.Generic.List<DataWatcherItem> dataWatchers = new System.Collections.Generic.List<DataWatcherItem>();
            foreach (GrpcProto.Protos.DataWatcherItemProto proto in protos)
            {
                dataWatchers.Add(ConvertToDataWatcherItem(proto));
            }
            return dataWatchers;
        }

        public static DataWatcherItem ConvertToDataWatcherItem(GrpcProto.Protos.DataWatcherItemProto proto)
        {
            // RowType is cast straight to RowStructType. The type and index go to the constructor
            // unchanged.
            return new Kernel.Helpers.DataWatcherItem(proto.TagName, (Kernel.Tag.RowStructType)proto.RowType, proto.Type, proto.Index);
        }
        #endregion

        #region convert EmailSetting
        /// <summary>
        /// Convert local object in proto
        /// </summary>
        public static GrpcProto.Protos.EmailSettingProto ConvertToEmailSettingProto(ConfigSuite.Notifications.EmailSetting emailSetting)
        {
            // Optional fields are set to "" when null. The port is sent as text. Alias and Email
            // are assigned without a default, so they must be set.
            GrpcProto.Protos.EmailSettingProto proto = new GrpcProto.Protos.EmailSettingProto()
            {
                Alias = emailSetting.Alias,
                Email = emailSetting.Email,
                Username = emailSetting.UserName != null ? emailSetting.UserName : "",
                Password = emailSetting.Password != null ? emailSetting.Password : "",
                DisplayName = emailSetting.DisplayName != null ? emailSetting.DisplayName : "",
                SmtpHost = emailSetting.SmtpClientHost != null ? emailSetting.SmtpClientHost : "",
                SmtpPort = emailSetting.SmtpClientPort.ToString(),
            };
            return proto;
        }
        #endregion

        #region convert whatsappSetting
        /// <summary>
        /// Convert local object in proto
        /// </summary>
        public static GrpcProto.Protos.WhatsAppSettingProto ConvertToWhatsAppSettingProto(ConfigSuite.Notifications.WhatsAppSetting whatsAppSetting)
        {
            // Phone is sent as PhoneNumber. Only the account SID gets a "" default, so Alias and
            // Phone must not be null.
            GrpcProto.Protos.WhatsAppSettingProto proto = new GrpcProto.Protos.WhatsAppSettingProto()
            {

                Alias = whatsAppSetting.Alias,
                PhoneNumber = whatsAppSetting.Phone,
                TwilioAccountSID = whatsAppSetting.TwilioAccountSID != null ? whatsAppSetting.TwilioAccountSID : "",
            };
            return proto;
        }
        #endregion
    }
}
