/*
 * Converts between the program's kernel, security, alarm and history types and the gRPC message
 * types, in both directions, through a set of static methods that share no state. Most collection
 * methods loop over their input and call the matching single-item converter, so the result keeps
 * input order. Dates go out as UTC Timestamps and come back in local time. Some converters catch
 * exceptions and return a partly filled message, while the rest let exceptions reach the caller.
 * The dictionary builders that use Dictionary.Add throw when the input repeats a key.
 */
using AlarmsEditor;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Google.Protobuf.Collections;
using Google.Protobuf.WellKnownTypes;
using GrpcProto.Protos;
using Kernel;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.History;
using Kernel.Messages;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Linq;
using TagsGroupEditor;
using static ConfigSuite.Security.Security;

namespace GrpcService.HelpersGrpc
{
    /// <summary>
    /// Has no fields and every member is static, so no instance or call order is needed.
    /// </summary>
    public class ConvertProtobuf
    {
        /// <summary>
        /// Returns null for a null config; otherwise copies LastIndex and TotalRows unchanged and
        /// converts RowsConfig row by row. RowsConfig must not be null, since its Length is read
        /// without a check.
        /// </summary>
        public static MultiTagViewerConfigProto? ConvertMultiTagViewerConfigToProto(MultiTagViewerConfig? config)
        {
            if (config == null)
                return null;

            // The array is sized to RowsConfig, so input row i lands at index i of the message's
            // repeated field.
            var rows = new MultiTagViewerRowConfigProto[config.RowsConfig.Length];
            for (int i = 0; i < config.RowsConfig.Length; i++)
            {
                var item = config.RowsConfig[i];
                var value = ConvertMultiTagViewerRowConfigToProto(item);
                rows[i] = value;
            }

            // The collection initializer appends the whole rows array to the repeated field in one
            // call.
            var result = new MultiTagViewerConfigProto()
            {
                LastIndex = config.LastIndex,
                RowsConfig = { rows },
                TotalRows = config.TotalRows
            };

            return result;
        }

        /// <summary>
        /// Copies the row index and appends every column tag path, in order, to the repeated field.
        /// </summary>
        private static MultiTagViewerRowConfigProto ConvertMultiTagViewerRowConfigToProto(MultiTagViewerRowConfig row)
        {
            var result = new MultiTagViewerRowConfigProto()
            {
                Index = row.Index,
                ColumnsTagPath = { row.ColumnsTagPath }
            };

            return result;
        }

        /// <summary>
        /// Copies each map entry into a new dictionary; the values stay strings even though the
        /// value type allows any object. MapField keys are unique, so Add never meets a duplicate
        /// here.
        /// </summary>
        public static Dictionary<string, object?> ConvertToDicStringObject(MapField<string, string> map)
        {
            var result = new Dictionary<string, object?>();
            foreach (var kvp in map)
            {
                result.Add(kvp.Key, kvp.Value);
            }

            return result;
        }

        /// <summary>
        /// Converts each state in input order. A null list, or any exception during the loop, is
        /// caught and the entries converted so far are returned, so the result can be shorter than
        /// the input.
        /// </summary>
        public static List<StateInfoWithTypeServerProto> ConvertToListStateInfoWithTypeServerProto(List<StateInfoWithTypeServer> listInfo)
        {
            List<StateInfoWithTypeServerProto> sInfo = new List<StateInfoWithTypeServerProto>();
            try
            {

                foreach (var item in listInfo)
                {
                    sInfo.Add(ConvertToStateInfoWithTypeServerProto(item));
                }
            }
            catch (Exception ex)
            {

            }
            return sInfo;

        }

        /// <summary>
        /// Copies Action, ViewerId as text and NeedsReload, then converts every entry of TagsData
        /// when it is present. An exception stops the copy and the partly filled message is
        /// returned instead of failing the call.
        /// </summary>
        public static StateInfoWithTypeServerProto ConvertToStateInfoWithTypeServerProto(StateInfoWithTypeServer info)
        {
            StateInfoWithTypeServerProto result = new StateInfoWithTypeServerProto();
            try
            {
                result.Action = info.Action;
                result.ViewerId = info.ViewerId.ToString();
                result.NeedsReload = info.NeedsReload;
                if (info.TagsData != null)
                {
                    // ToList takes a snapshot of TagsData, so the loop walks a separate list
                    // rather than TagsData itself.
                    foreach (var item in info.TagsData.ToList())
                    {
                        var protoItem = CovertToChangedItemWithTypeServer(item);
                        result.TagsData.Add(protoItem);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return result;
        }

        /// <summary>
        /// Fills a new array of the same length, putting each converted item at its original index.
        /// A null element gives an empty message rather than an error.
        /// </summary>
        public static ChangedItemWithTypeServerProto[] CovertToChangedItemsWithTypeServer(ChangedItemWithTypeServer[] items)
        {
            var result = new ChangedItemWithTypeServerProto[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                result[i] = CovertToChangedItemWithTypeServer(items[i]);
            }

            return result;
        }

        /// <summary>
        /// A null item gives an empty message. Key and Value are copied only when present, and
        /// Value goes over as its ToString text. Any exception is caught and the fields set so far
        /// are returned.
        /// </summary>
        public static ChangedItemWithTypeServerProto CovertToChangedItemWithTypeServer(ChangedItemWithTypeServer item)
        {
            ChangedItemWithTypeServerProto result = new ChangedItemWithTypeServerProto();

            try
            {
                if (item != null)
                {
                    if (item.Key != null)
                        result.Key = item.Key;
                    else
                        item.Key = "";
                    // The Guid is sent in its string form; the reverse converter parses that form
                    // back with the Guid constructor.
                    result.ViewerId = item.ViewerId.ToString();

                    if (item.Value != null)
                        result.Value = item.Value.ToString();

                    // The byte index is widened to the int field of the message.
                    result.PropertyIndex = (int)item.PropertyIndex;
                    result.EventHashCode = item.EventHashCode;
                    result.Type = item.Type;
                    result.IsDynamicTagSize = item.IsDynamicTagSize;
                }
            }
            catch (Exception ex)
            {

            }
            return result;

        }

        /// <summary>
        /// Fills a new array of equal length, converting each item at the same index.
        /// </summary>
        public static ChangedItemProto[] CovertToChangedItemsProto(ChangedItem[] items)
        {
            var result = new ChangedItemProto[items.Length];
            for (int i = 0; i < items.Length; i++)
            {
                result[i] = CovertToChangedItemProto(items[i]);
            }
            return result;
        }

        /// <summary>
        /// Uses the same mapping as CovertToChangedItemWithTypeServer minus Type and
        /// IsDynamicTagSize, and has no try block, so an exception here reaches the caller. A null
        /// item still gives an empty message.
        /// </summary>
        public static ChangedItemProto CovertToChangedItemProto(ChangedItem item)
        {
            ChangedItemProto result = new ChangedItemProto();

            if (item != null)
            {
                if (item.Key != null)
                    result.Key = item.Key;
                result.ViewerId = item.ViewerId.ToString();

                if (item.Value != null)
                    result.Value = item.Value.ToString();

                result.PropertyIndex = (int)item.PropertyIndex;
                result.EventHashCode = item.EventHashCode;
            }
            return result;
        }

        /// <summary>
        /// Converts each message at the same index; CovertToChangedItem shows how the property
        /// index is rebuilt.
        /// </summary>
        public static ChangedItem[] CovertToChangedItems(ChangedItemProto[] protoItems)
        {
            var result = new ChangedItem[protoItems.Length];
            for (int i = 0; i < protoItems.Length; i++)
            {
                result[i] = CovertToChangedItem(protoItems[i]);
            }
            return result;
        }

        /// <summary>
        /// Rebuilds a ChangedItem from its message. The message's own PropertyIndex is never read;
        /// the index is derived from the key instead. A null message gives an empty ChangedItem.
        /// </summary>
        public static ChangedItem CovertToChangedItem(ChangedItemProto item)
        {
            ChangedItem result = new ChangedItem();

            if (item != null)
            {
                //Last segment
                var last = item.Key.Split('.').Last().ToUpper();
                // The segment is upper-cased, so case does not matter. Example: key
                // "Pump.Speed.MaxValue" ends in "MAXVALUE" and gives 10, "Pump.Speed.minvalue"
                // gives 9, and "Pump.Speed" gives null. A key with no dots is its own last
                // segment.
                byte? prop = null;
                switch (last)
                {
                    case "MAXVALUE":
                        prop = 10;
                        break;
                    case "MINVALUE":
                        prop = 9;
                        break;
                }

                result.Key = item.Key;
                result.EventHashCode = item.EventHashCode;
                result.PropertyIndex = prop;

                // ViewerId must be text the Guid constructor accepts; any other text throws, and
                // nothing here catches it.
                if (item.ViewerId != null)
                    result.ViewerId = new Guid(item.ViewerId.ToString());
                if (item.Value != null)
                    result.Value = item.Value.ToString();
            }

            return result;
        }

        /// <summary>
        /// Returns null for a null message; otherwise builds a TagsFilter whose Filters map each
        /// filter key to a list copy of its values. If two entries share a key, Dictionary.Add
        /// throws.
        /// </summary>
        public static TagsFilter? ConvertToTagFilterProto(TagsFilterProto proto)
        {
            if (proto == null)
                return null;

            var result = new TagsFilter();
            result.Filters = new Dictionary<string, List<string>>();

            foreach (var kvp in proto.Filters)
                result.Filters.Add(kvp.Key, kvp.Values.ToList());


            return result;
        }

        /// <summary>
        /// Returns null for null data. Each nullable string is replaced by an empty string, because
        /// protobuf string fields reject null. Enum fields go over as their int values.
        /// </summary>
        public static MessageDataProto? ConvertToMessageDataProto(MessageData? data)
        {
            if (data == null)
                return null;

            // The date is moved to UTC first, because Timestamp.FromDateTime rejects a DateTime
            // whose Kind is not Utc; the reverse overload turns it back into local time.
            var result = new MessageDataProto()
            {
                Date = Timestamp.FromDateTime(data.m_dtMessageDate.ToUniversalTime()),
                Message = data.m_sMessage == null ? "" : data.m_sMessage,
                Reference = ConvertToEditorReferenceProto(data.m_Reference),
                Severity = (int)data.m_Severity,
                Type = (int)data.m_Type,
                File = data.m_sFile == null ? "" : data.m_sFile,
                Path = data.m_sFilePath == null ? "": data.m_sFilePath,
                Line = data.m_sLine == null ? "": data.m_sLine,
                ExceptionMessage = data.m_sExceptionMessage == null ? "": data.m_sExceptionMessage,
                ExceptionStrackTrace = data.m_sExceptionStackTrace == null ? "": data.m_sExceptionStackTrace
            };

            return result;

        }

        /// <summary>
        /// Reverses the MessageData-to-message overload of the same name. A null message gives
        /// null. Message and File go to the constructor, and the other fields are set afterwards.
        /// </summary>
        public static MessageData? ConvertToMessageDataProto(MessageDataProto? proto)
        {
            if (proto == null)
                return null;

            var result = new MessageData(proto.Message, proto.File);

            DateTime dtm;
            // A missing Date becomes DateTime's default value with Unspecified kind, which the
            // next step leaves as it is.
            if (proto.Date == null)
                dtm = new DateTime();
            else
                dtm = proto.Date.ToDateTime();

            // Timestamp.ToDateTime yields a Utc DateTime, so a set Date is shifted to local time
            // here, mirroring the UTC conversion on the way out.
            result.m_dtMessageDate = dtm.Kind == DateTimeKind.Utc ? dtm.ToLocalTime() : dtm;
            result.m_Reference = ConvertToEditorReference(proto.Reference);

            // Enum.Parse accepts the int as a numeric string, so Type and Severity come back as
            // the same numeric values that were sent, including numbers that have no named member.
            result.m_Type = (MessageType)Enum.Parse(typeof(MessageType), proto.Type.ToString());
            result.m_sFilePath = proto.Path;
            result.m_Severity = (LogLevel.MessageSeverity)Enum.Parse(typeof(LogLevel.MessageSeverity), proto.Severity.ToString());
            result.m_sLine = proto.Line;
            result.m_sExceptionMessage = proto.ExceptionMessage;
            result.m_sExceptionStackTrace = proto.ExceptionStrackTrace;

            return result;
        }

        /// <summary>
        /// Rebuilds the reference from its type name. Only "RuntimeReference" yields a
        /// RuntimeReference, with its Source parsed back from the int. Any other name yields a
        /// plain EditorReference, and Source is dropped. f must be an EditorReferenceProto or null,
        /// or the cast fails.
        /// </summary>
        private static EditorReference ConvertToEditorReference(Object f)
        {
            EditorReference i;
            string type;
            RuntimeReference e;

            if (f == null)
                return null;

            type = ((EditorReferenceProto)f).Type;
            if (type == "RuntimeReference")
            {
                e = new RuntimeReference();
            }
            else
            {
                i = new EditorReference();
                return i;
            }

            i = e;
            ((RuntimeReference)i).Source = (RuntimeSource)Enum.Parse(typeof(RuntimeSource), ((EditorReferenceProto)f).Source.ToString());

            return i;
        }

        /// <summary>
        /// Records the short class name of f so the reverse converter can choose the type. Only an
        /// object whose class is named exactly RuntimeReference carries its Source. Every other
        /// object, including a subclass with another name, gets -1. A null f gives null.
        /// </summary>
        private static EditorReferenceProto ConvertToEditorReferenceProto(object f)
        {
            EditorReferenceProto result = new EditorReferenceProto();

            if (f == null)
                return null;

            var type = f.GetType().Name;
            result.Type = type;
            if (type == "RuntimeReference")
            {
                result.Source = (int)((RuntimeReference)f).Source;
            }
            else
            {
                result.Source = -1;
            }

            return result;
        }

        /// <summary>
        /// Maps each DocType to a copy of its DocsName list; two entries with the same DocType make
        /// Dictionary.Add throw.
        /// </summary>
        public static Dictionary<string, List<string>> ConvertToDictionaryDriversConfigureds(List<DriverConfigureds> protos)
        {
            Dictionary<string, List<string>> driversConfigureds = new Dictionary<string, List<string>>();

            foreach (var driverItem in protos)
            {
                List<string> docs = new List<string>();
                foreach (var doc in driverItem.DocsName)
                {
                    docs.Add(doc);
                }
                driversConfigureds.Add(driverItem.DocType, docs);
            }

            return driversConfigureds;
        }

        /// <summary>
        /// Converts each user in order; a null list throws.
        /// </summary>
        public static List<UserProto> ConvertToUsersProto(List<User> lUsers)
        {
            List<UserProto> users = new List<UserProto>();

            foreach (var user in lUsers)
            {
                users.Add(ConvertToUserProto(user));
            }

            return users;
        }

        /// <summary>
        /// f must be a User; it is cast again on each read. Only LastPasswordChanged is guarded: if
        /// its conversion throws, that field is left unset and the rest of the user is still
        /// copied. OldPasswords are appended in their original order.
        /// </summary>
        private static UserProto ConvertToUserProto(Object f)
        {
            UserProto result = new UserProto();

            result.Id = ((User)f).Id;
            result.Login = ((User)f).Login;
            result.Name = ((User)f).Name;
            result.Password = ((User)f).GetPasswordToProto();
            result.FirstLogin = ((User)f).FirstLogin;

            try
            {
                // Moved to UTC because Timestamp.FromDateTime accepts only Utc values.
                var dtUniversal = ((User)f).LastPasswordChanged.ToUniversalTime(); 
                result.LastPasswordChanged = Timestamp.FromDateTime(dtUniversal);
            }
            catch (Exception ex)
            {
            }
            result.UserProfile = ConvertToProfileProto(((User)f).UserProfile);
            result.IsDomainUser = ((User)f).IsDomainUser;

            foreach (var item in ((User)f).OldPasswords)
            {
                result.OldPasswords.Add(item);
            }

            return result;
        }

        /// <summary>
        /// f must be a Profile. The flags are copied one to one, and a null DomainName becomes an
        /// empty string because the message field cannot hold null.
        /// </summary>
        private static ProfileProto ConvertToProfileProto(Object f)
        {
            ProfileProto result = new ProfileProto();

            result.Id = ((Profile)f).Id;
            result.Name = ((Profile)f).Name;
            result.CanCloseGraphics = ((Profile)f).CanCloseGraphics;
            result.CanEditDoAction = ((Profile)f).CanEditDoAction;
            result.CanOpenGraphics = ((Profile)f).CanOpenGraphics;
            result.DomainName = ((Profile)f).DomainName != null ? ((Profile)f).DomainName : "";
            result.CanStartApp = ((Profile)f).CanStartApp;
            result.CanSwitchTask = ((Profile)f).CanSwitchTask;
            result.CanEsign = ((Profile)f).CanEsign;
            result.CanShutdownApp = ((Profile)f).CanShutdownApp;
            result.CanOpenTaskManager = ((Profile)f).CanOpenTaskManager;
            result.IsReadOnly = ((Profile)f).IsReadOnly;
            result.IsDomainProfile = ((Profile)f).IsDomainProfile;

            return result;
        }

        /// <summary>
        /// Returns null for a null obj. The parent security and both local configs go through the
        /// helpers below, each of which yields null for a null source. AuditMessage comes from
        /// GetAuditMessage.
        /// </summary>
        public static ObjectSecurityProto ConvertObjectSecurity(IObjectSecurity obj)
        {
            ObjectSecurityProto security;

            if (obj == null)
                return null;

            security = new ObjectSecurityProto()
            {
                ParentSecurity = ConvertToGraphicSecurityProto(obj.ParentSecurity),
                CanEditDoAction = ConvertToLocalSecurityConfigProto(obj.CanEditDoAction),
                CanEsign = ConvertToLocalSecurityConfigProto(obj.CanEsign),
                AuditMessage = obj.GetAuditMessage()
            };

            return security;
        }

        /// <summary>
        /// f must implement IGraphicSecurity; each of its three permission configs goes through
        /// ConvertToLocalSecurityConfigProto.
        /// </summary>
        private static GraphicSecurityProto ConvertToGraphicSecurityProto(Object f)
        {
            GraphicSecurityProto graphicSecurityProto;

            if (f == null)
                return null;

            graphicSecurityProto = new GraphicSecurityProto()
            {
                CanCloseThisGraphic = ConvertToLocalSecurityConfigProto(((IGraphicSecurity)f).CanCloseThisGraphic),
                CanEditDoAction = ConvertToLocalSecurityConfigProto(((IGraphicSecurity)f).CanEditDoAction),
                CanOpenThisGraphic = ConvertToLocalSecurityConfigProto(((IGraphicSecurity)f).CanOpenThisGraphic)
            };

            return graphicSecurityProto;
        }

        /// <summary>
        /// f must be a LocalSecurityConfig. Its Type goes over as an int, and every permission
        /// entry is copied into the map before the map is added to the message's Permissions field.
        /// </summary>
        private static LocalSecurityConfigProto ConvertToLocalSecurityConfigProto(Object f)
        {
            MapField<long, bool> map; //Item1 = type Long, Item2 = type Boolean
            LocalSecurityConfigProto item;

            if (f == null)
                return null;

            map = new MapField<long, bool>();
            foreach (var kvp in ((LocalSecurityConfig)f).Permissions)
                map.Add(kvp.Key, kvp.Value);

            item = new LocalSecurityConfigProto()
            {
                Type = (int)((LocalSecurityConfig)f).Type,
                Permissions = { map }
            };


            return item;
        }

        /// <summary>
        /// Builds an alarm event from its message; null gives null. EventTime must be set, since it
        /// is read without a check, and it comes back in local time, the reverse of
        /// ConvetToEventItemProto.
        /// </summary>
        public static Kernel.Alarm.EventItem? ConvetToEventItem(EventItemProto? itemProto)
        {

            if (itemProto == null) return null;

            var result = new Kernel.Alarm.EventItem();
            var dateTime = itemProto.EventTime.ToDateTime();
            result.EventTime = dateTime.ToLocalTime();
            result.GroupString = itemProto.Group;
            result.MessageString = itemProto.Message;
            result.PriorityInt = itemProto.Priority;

            return result;
        }
        /// <summary>
        /// Null gives null. EventTime is moved to UTC because Timestamp.FromDateTime rejects any
        /// other kind. Group, message and priority are copied unchanged.
        /// </summary>
        public static EventItemProto? ConvetToEventItemProto(Kernel.Alarm.EventItem item)
        {
            if (item == null) return null;

            var result = new EventItemProto();
            result.EventTime = Timestamp.FromDateTime(item.EventTime.ToUniversalTime());
            result.Group = item.GroupString;
            result.Message = item.MessageString;
            result.Priority = item.PriorityInt;


            return result;
        }

        /// <summary>
        /// For each key, converts every history item in order into one HistoryItemsProto, so the
        /// map keeps the dictionary's keys and each key's item order. A null item array under a key
        /// throws.
        /// </summary>
        public static MapField<string, HistoryItemsProto> ConvertToMapHistoryProto(Dictionary<string, Kernel.History.HistoryItem[]> items)
        {
            MapField<string, HistoryItemsProto> result = new MapField<string, HistoryItemsProto>();
            foreach (var kvp in items)
            {
                var historyItems = new HistoryItemsProto();
                foreach (var item in kvp.Value)
                {
                    var historyItem = ConvertToHistoryItemProto(item);
                    historyItems.Items.Add(historyItem);
                }
                result.Add(kvp.Key, historyItems);
            }

            return result;
        }
        /// <summary>
        /// The timestamp is sent as UTC, as Timestamp.FromDateTime requires; Value and Quality are
        /// copied unchanged.
        /// </summary>
        public static HistoryItemProto ConvertToHistoryItemProto(Kernel.History.HistoryItem item)
        {
            var result = new HistoryItemProto();
            result.Timestamp = Timestamp.FromDateTime(item.Timestamp.ToUniversalTime());
            result.Value = item.Value;
            result.Quality = item.Quality;

            return result;
        }
        /// <summary>
        /// Adds each alarm in the form its Serialize method returns, grouped under the same key as
        /// in the input dictionary.
        /// </summary>
        public static MapField<string, AlarmItemsProto> ConvertToMapAlarmProto(Dictionary<string, AlarmEngItem[]> items)
        {
            MapField<string, AlarmItemsProto> result = new MapField<string, AlarmItemsProto>();

            foreach (var item in items)
            {
                var alarmItems = new AlarmItemsProto();

                foreach (var alarm in item.Value)
                {
                    alarmItems.Items.Add(alarm.Serialize());
                }
                result.Add(item.Key, alarmItems);
            }
            return result;
        }
        /// <summary>
        /// Returns one string per event, in order, each taken from the event's Serialize method.
        /// </summary>
        public static List<string> ConvertToListEventProto(List<EventEngItem> items)
        {
            List<string> result = new List<string>();
            foreach (var item in items)
            {
                result.Add(item.Serialize());
            }
            return result;
        }

        /// <summary>
        /// Builds a dictionary from key/value entries; a repeated key makes Add throw.
        /// </summary>
        public static Dictionary<string, string> ConvertToDictionary(DbConnectionDictionary[] protoDic)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (var item in protoDic)
            {
                result.Add(item.Key, item.Value);
            }

            return result;
        }

        /// <summary>
        /// Maps each tag name to its deadband; a tag listed twice makes Add throw.
        /// </summary>
        public static Dictionary<string, double> ConvertTagDeadbandToDictionary(List<TagDeadbandProto> protos)
        {
            Dictionary<string, double> result = new Dictionary<string, double>();
            foreach (var item in protos)
            {
                result.Add(item.TagName, item.Deadband);
            }

            return result;
        }

        /// <summary>
        /// Copies each alarm-level flag plus the subject, body and enabled state, and turns each
        /// notification item into a NotificationItemProto with the same alias and type.
        /// ConvertAlarmNotificationItemListProto repeats this mapping inline, so a field added here
        /// must also be added there.
        /// </summary>
        public static AlarmNotificationItemProto ConvertAlarmNotificationItemProto(AlarmNotificationItem alarmNotificationItem)
        {
            return new AlarmNotificationItemProto()
            {
                Alias = alarmNotificationItem.Alias,
                IsLoLo = alarmNotificationItem.IsLoLo,
                IsLo = alarmNotificationItem.IsLo,
                IsHi = alarmNotificationItem.IsHi,
                IsHiHi = alarmNotificationItem.IsHiHi,
                IsDeviation = alarmNotificationItem.IsDeviation,
                IsFreeze = alarmNotificationItem.IsFreeze,
                IsTrue = alarmNotificationItem.IsTrue,
                IsFalse = alarmNotificationItem.IsFalse,
                NotificationItems = { alarmNotificationItem.NotificationItems.Select((item) => new NotificationItemProto {Alias = item.Alias, NotificationType = item.NotificationType}) },
                Subject = alarmNotificationItem.Subject,
                Body = alarmNotificationItem.Body,
                IsEnabled = alarmNotificationItem.IsEnabled,
            };
        }

        /// <summary>
        /// Projects each item with the same field mapping as ConvertAlarmNotificationItemProto and
        /// materialises the result with ToList, keeping input order.
        /// </summary>
        public static List<AlarmNotificationItemProto> ConvertAlarmNotificationItemListProto(List<AlarmNotificationItem> alarmNotificationItems)
        {
            return alarmNotificationItems.Select((item) => new AlarmNotificationItemProto
            {
                Alias = item.Alias,
                IsLoLo = item.IsLoLo,
                IsLo = item.IsLo,
                IsHi = item.IsHi,
                IsHiHi = item.IsHiHi,
                IsDeviation = item.IsDeviation,
                IsFreeze = item.IsFreeze,
                IsTrue = item.IsTrue,
                IsFalse = item.IsFalse,
                NotificationItems = { item.NotificationItems.Select((i) => new NotificationItemProto {Alias = i.Alias, NotificationType = i.NotificationType}) },
                Subject = item.Subject,
                Body = item.Body,
                IsEnabled = item.IsEnabled,
            }).ToList();
        }

        /// <summary>
        /// Maps each tag name to a new list holding its alarm type numbers in order; a repeated tag
        /// name makes Add throw.
        /// </summary>
        public static Dictionary<string, List<int>> ConvertUpdateTagProtoToDic(List<UpdateTagProto> protos)
        {
            Dictionary<string, List<int>> result = new Dictionary<string, List<int>>();

            foreach (var proto in protos)
            {
                List<int> novaLista = new List<int>();
                foreach (var alarmType in proto.AlarmTypes)
                {
                    novaLista.Add(alarmType);
                }

                result.Add(proto.TagName, novaLista);
            }

            return result;
        }

        /// <summary>
        /// Maps configuration names to values; a repeated name makes Add throw.
        /// </summary>
        public static Dictionary<string, string> ConvertConfigurationItem(List<ConfigurationItem> protos)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (var proto in protos)
            {
                result.Add(proto.Name, proto.Value);
            }

            return result;
        }

        /// <summary>
        /// Maps each tag to its own name/value configuration, built by the
        /// List&lt;ConfigurationItem&gt; overload. Add throws if a tag name repeats, or if a name
        /// repeats within one tag's Config.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> ConvertConfigurationItem(List<AppendTagsDriverProto> protos)
        {
            Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();

            foreach (var proto in protos)
            {
                var config = ConvertConfigurationItem(proto.Config.ToList());
                result.Add(proto.TagName, config);
            }

            return result;
        }

        /// <summary>
        /// Copies name and type and turns the Comm entries into a key/value dictionary; the output
        /// order matches the input order.
        /// </summary>
        public static List<Kernel.Helpers.Drivers.TagIntegrationItem> ConvertTagIntegrationItem(List<GrpcProto.Protos.TagIntegrationItem> protos)
        {
            List<Kernel.Helpers.Drivers.TagIntegrationItem> result = new List<Kernel.Helpers.Drivers.TagIntegrationItem>();

            foreach (var proto in protos)
            {
                Kernel.Helpers.Drivers.TagIntegrationItem newItem = new Kernel.Helpers.Drivers.TagIntegrationItem();
                newItem.TagName = proto.TagName;
                newItem.TagType = proto.TagType;
                newItem.Comm = ConvertTagIntegrationCommItem(proto.Comm.ToList());

                result.Add(newItem);
            }

            return result;
        }

        /// <summary>
        /// A repeated Key makes Add throw.
        /// </summary>
        public static Dictionary<string, string> ConvertTagIntegrationCommItem(List<TagIntegrationCommItem> protos)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            foreach (var proto in protos)
            {
                result.Add(proto.Key, proto.Value);
            }

            return result;
        }
        /// <summary>
        /// Turns each row into one AuditItem holding the ToString text of each value. Null values
        /// are skipped, so later values move up: the row ["a", null, 3] gives ["a", "3"].
        /// </summary>
        public static List<AuditItem> ConvertAuditItem(List<List<Object>> values)
        {
            List<AuditItem> result = new List<AuditItem>();

            foreach (var value in values)
            {
                AuditItem newItem = new AuditItem();
                foreach (var item in value)
                {
                    if (item != null)
                    {
                        newItem.Values.Add(item.ToString());
                    }
                }

                result.Add(newItem);
            }

            return result;
        }
        /// <summary>
        /// Works like ConvertAuditItem for string rows. Null entries are dropped, so a row can end
        /// up with fewer values than columns. DbValues gets a fresh list before it is filled.
        /// </summary>
        public static List<DbItem> ConvertDbItem(List<List<string>> values)
        {
            List<DbItem> result = new List<DbItem>();

            foreach (var value in values)
            {
                DbItem newItem = new DbItem();
                newItem.DbValues = new List<string>();
                foreach (var item in value)
                {
                    if (item != null)
                    {
                        newItem.DbValues.Add(item);
                    }
                }

                result.Add(newItem);
            }

            return result;
        }
        /// <summary>
        /// Converts each watcher item in order; a null list throws.
        /// </summary>
        public static List<DataWatcherItemProto> ConvertToListDataWatcherItemProto(List<DataWatcherItem> listInfo)
        {
            List<DataWatcherItemProto> sInfo = new List<DataWatcherItemProto>();

            foreach (var item in listInfo)
            {
                sInfo.Add(ConvertToDataWatcherItemProto(item));
            }

            return sInfo;
        }
        /// <summary>
        /// RowType goes over as its int value; Index, TagName and Type are copied unchanged.
        /// </summary>
        public static DataWatcherItemProto ConvertToDataWatcherItemProto(DataWatcherItem dwi)
        {
            DataWatcherItemProto result = new DataWatcherItemProto();

            result.Index = dwi.Index;
            result.RowType = (int)dwi.RowType;
            result.TagName = dwi.TagName;
            result.Type = dwi.Type;

            return result;
        }
        /// <summary>
        /// Uses the indexer rather than Add, so a repeated key would overwrite instead of throwing.
        /// MapField keys are unique, so each entry is copied once.
        /// </summary>
        public static Dictionary<string, string> ConvertToDictionary(MapField<string, string> mapField)
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            foreach (KeyValuePair<string, string> kvp in mapField)
            {
                dictionary[kvp.Key] = kvp.Value;
            }
            return dictionary;
        }
    }
}
