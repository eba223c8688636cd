/*
 * Translates between the service's domain objects and the gRPC protobuf message types, in both
 * directions, as static helpers that keep no state. Collection converters walk their input in
 * order and hand each element to a single-item converter, as the changed-item, user, history and
 * data-watcher pairs do. Dates go out as UTC protobuf Timestamps and come back as local time, and
 * enums travel as ints. Strings that protobuf would reject as null are replaced by empty strings
 * or skipped. Most dictionary builders use Add, so a repeated key in the input throws instead of
 * overwriting.
 */
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using GrpcProto.Protos;
using Kernel;
using Kernel.Alarm;
using Kernel.DataBaseHelper;
using Kernel.Helpers;
using Kernel.Helpers.Drivers;
using Kernel.History;
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace GrpcService.HelpersGrpc
{
    public class ConvertProtobuf
    {
        /// <summary>
        /// Returns null for a null config. Otherwise it builds one proto row per entry of
        /// RowsConfig, in the same order, and copies LastIndex and TotalRows.
        /// </summary>
        public static MultiTagViewerConfigProto? ConvertMultiTagViewerConfigToProto(MultiTagViewerConfig config)
        {
            MultiTagViewerRowConfigProto[]? rowConfig;
            int i;

            if (config == null)
                return null;

            // The array is sized to the source rows, so index i maps one-to-one. The collection
            // initializer below then adds the whole array to the repeated field in one call.
            rowConfig = new MultiTagViewerRowConfigProto[config.RowsConfig.Length];

            for (i = 0; i < config.RowsConfig.Length; i++)
            {
                MultiTagViewerRowConfig row = config.RowsConfig[i];
                var rowConfigProto = new MultiTagViewerRowConfigProto
                {
                    Index = row.Index,
                    ColumnsTagPath = { row.ColumnsTagPath }
                };
                rowConfig[i] = rowConfigProto;
            }

            return new MultiTagViewerConfigProto
            {
                LastIndex = config.LastIndex,
                TotalRows = config.TotalRows,
                RowsConfig = { rowConfig }
            };
        }
        /// <summary>
        /// Copies every entry of a protobuf string map into a dictionary. The values stay strings
        /// but are typed as object. Map keys are unique, so Add cannot collide here.
        /// </summary>
        public static Dictionary<string, object?> ConvertToDicStringObject(Google.Protobuf.Collections.MapField<string, string> map)
        {
            var returner = new Dictionary<string, object?>();
            foreach (var item in map)
            {
                returner.Add(item.Key, item.Value);
            }
            return returner;
        }
        #region Tags
        /// <summary>
        /// Converts each state info in order. If a conversion throws, the catch ends the loop and
        /// the items converted before that point are returned. A null list makes foreach throw,
        /// which is caught the same way, so the result is an empty list.
        /// </summary>
        public static List<StateInfoWithTypeServerProto> ConvertToListStateInfoWithTypeServerProto(List<StateInfoWithTypeServer> listInfo) {
            var returner = new List<StateInfoWithTypeServerProto>();
            try {
                foreach (var item in listInfo) {

                    returner.Add(ConvertToStateInfoWithTypeServerProto(item));
                }
            }
            catch {
                
            }

            return returner;
        }
        /// <summary>
        /// Copies the action, the viewer id as its string form and the reload flag, then appends
        /// one proto per changed item. If an exception is raised partway, the partly filled proto
        /// is still returned. A null TagsData leaves the repeated field empty.
        /// </summary>
        public static StateInfoWithTypeServerProto ConvertToStateInfoWithTypeServerProto(StateInfoWithTypeServer info)
        {
            var returner = new StateInfoWithTypeServerProto();

           
            try {
                returner.Action = info.Action;
                returner.ViewerId = info.ViewerId.ToString();
                returner.NeedsReload = info.NeedsReload;
                if (info.TagsData != null) {
                    // The loop runs over the copy made by ToList, not over TagsData itself.
                    foreach (var item in info.TagsData.ToList())
                    {
                        var protoItem = CovertToChangedItemWithTypeServer(item);
                        returner.TagsData.Add(protoItem);
                    }
                }
               
            }
            catch {
              
            }
            return returner;
        }
        #endregion
        #region ChangedItemWithTypeServer
        /// <summary>
        /// Maps each element by position through CovertToChangedItemWithTypeServer. A null element
        /// gives a default proto, not a null slot.
        /// </summary>
        public static ChangedItemWithTypeServerProto[] CovertToChangedItemsWithTypeServer(ChangedItemWithTypeServer[] items)
        {
            int i;
            ChangedItemWithTypeServerProto[]? protoItems;

            protoItems = new ChangedItemWithTypeServerProto[items.Length];

            for (i = 0; i < items.Length; i++)
            {
                protoItems[i] = CovertToChangedItemWithTypeServer(items[i]);
            }

            return protoItems;
        }
        /// <summary>
        /// A null item, or one whose conversion throws, yields a default or partly filled proto
        /// instead of an exception.
        /// </summary>
        public static ChangedItemWithTypeServerProto CovertToChangedItemWithTypeServer(ChangedItemWithTypeServer item)
        {
            var returner = new ChangedItemWithTypeServerProto();
            try {
                if (item != null) {
                    returner.Type = item.Type;
                    // Protobuf string properties reject null, so a null Key is replaced by an
                    // empty string. The empty string is also written back into the source item.
                    if (item.Key == null)
                        item.Key = "";
                    returner.Key = item.Key;
                    returner.EventHashCode = item.EventHashCode;
                    returner.ViewerId = item.ViewerId.ToString();
                    // Value is sent as its ToString text. A null Value leaves the proto field at
                    // its default.
                    if (item.Value != null)
                        returner.Value = item.Value.ToString();
                    returner.PropertyIndex = item.PropertyIndex;
                    returner.IsDynamicTagSize = item.IsDynamicTagSize;
                }
            }
            catch {
               
            }
            return returner; ;
        }
        #endregion

        #region ChangedItem

        /// <summary>
        /// Maps each element by position through CovertToChangedItemProto, keeping array order.
        /// </summary>
        public static ChangedItemProto[] CovertToChangedItemsProto(ChangedItem[] items)
        {
            int i;
            ChangedItemProto[]? protoItems;

            protoItems = new ChangedItemProto[items.Length];

            for (i = 0; i < items.Length; i++)
            {
                protoItems[i] = CovertToChangedItemProto(items[i]);
            }

            return protoItems;
        }
        /// <summary>
        /// Unlike the type-server variant, this has no try/catch and copies Key without a null
        /// check. A null item gives a default proto.
        /// </summary>
        public static ChangedItemProto CovertToChangedItemProto(ChangedItem item)
        {
            var returner = new ChangedItemProto();
            if (item != null)
            {
                returner.Key = item.Key;
               
                if (item.Value != null)
                    returner.Value = item.Value.ToString();

                returner.ViewerId = item.ViewerId.ToString();

                returner.PropertyIndex = item.PropertyIndex;
                returner.EventHashCode = item.EventHashCode;
            }
            return returner;
        }


        /// <summary>
        /// Reverse of CovertToChangedItemsProto: each proto is rebuilt by CovertToChangedItem at
        /// the same index.
        /// </summary>
        public static ChangedItem[] CovertToChangedItems(ChangedItemProto[] protoItems)
        {
            int i;
            ChangedItem[]? items;

            items = new ChangedItem[protoItems.Length];

            for (i = 0; i < protoItems.Length; i++)
            {
                items[i] = CovertToChangedItem(protoItems[i]);
            }

            return items;
        }

        /// <summary>
        /// ViewerId is parsed with the Guid constructor, so it must hold a Guid string. An empty or
        /// malformed string makes the constructor throw a FormatException.
        /// </summary>
        public static ChangedItem CovertToChangedItem(ChangedItemProto item)
        {
            ChangedItem returner = new ChangedItem();
            if (item != null)
            {
                if (item.Value != null)
                    returner.Value = item.Value;
                returner.Key = item.Key;
                if (item.ViewerId != null)
                    returner.ViewerId = new Guid(item.ViewerId.ToString());
                returner.EventHashCode = item.EventHashCode;



                // The property index is chosen from the last dot-separated segment of Key,
                // upper-cased so case does not matter. For example, "Tank1.Level.maxValue" gives
                // "MAXVALUE" and index 10, and "Tank1.MinValue" gives 9.
                var propertyIndex = item.PropertyIndex;
                var lastPatch = item.Key.Split('.').Last().ToUpper();
                if (lastPatch == "MINVALUE")
                {
                    returner.PropertyIndex = 9;
                }
                else if (lastPatch == "MAXVALUE")
                {
                    returner.PropertyIndex = 10;
                }
                else
                {
                    // Any other key keeps the proto's index, narrowed to a byte by parsing its
                    // text. For example, 3 stays 3, while 300 or -1 fail to parse and leave result
                    // at 0.
                    byte.TryParse(propertyIndex.ToString(), out var result);
                    returner.PropertyIndex = result;

                }

            }

            return returner;
        }



        #endregion
        #region TagsFilter
        /// <summary>
        /// Returns null for a null proto. Otherwise each filter key is copied with its values,
        /// which are placed in a new list.
        /// </summary>
        public static ServiceCommonTypes.Tags.TagsFilter? ConvertToTagFilterProto(TagsFilterProto proto)
        {
            if (proto == null)
                return null;

            var filter = new ServiceCommonTypes.Tags.TagsFilter();
            filter.Filters=new Dictionary<string, List<string>>();
            foreach (var item in proto.Filters)
            {
                filter.Filters.Add(item.Key, item.Values.ToList());
            }
            return filter;
        }
        #endregion


        #region Alarmes Manager

        /// <summary>
        /// Converts a log message for transport. Each nullable string becomes an empty string
        /// because protobuf string fields do not accept null.
        /// </summary>
        public static MessageDataProto ConvertToMessageDataProto(Kernel.Messages.MessageData data)
        {
            var proto = new MessageDataProto();
            if (data == null)
                return null;

            proto.Message = data.m_sMessage != null ? data.m_sMessage : "";
            proto.File = data.m_sFile != null ? data.m_sFile : "";
            proto.ExceptionMessage = data.m_sExceptionMessage != null ? data.m_sExceptionMessage : "";
            proto.ExceptionStrackTrace = data.m_sExceptionStackTrace != null ? data.m_sExceptionStackTrace : "";
            // Timestamp.FromDateTime only accepts a DateTime whose Kind is UTC, so the local date
            // is converted first.
            proto.Date = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(data.m_dtMessageDate.ToUniversalTime());
            proto.Path = data.m_sFilePath != null ? data.m_sFilePath : "";
            proto.Line = data.m_sLine != null ? data.m_sLine : "";
            // Both enums travel as their integer values. The reverse conversion parses them back
            // from those numbers.
            proto.Type = (int)data.m_Type;
            proto.Severity = (int)data.m_Severity;
            proto.Reference = toEditorReferenceProto(data.m_Reference);
            return proto;
        }

        /// <summary>
        /// Reverses ConvertToMessageDataProto. The message and file go to the constructor, and the
        /// remaining fields are assigned afterwards.
        /// </summary>
        public static Kernel.Messages.MessageData? ConvertToMessageDataProto(MessageDataProto proto)
        {
            if (proto == null)
                return null;

            var data = new Kernel.Messages.MessageData(proto.Message, proto.File);

            DateTime date;

            // A missing Date falls back to DateTime's default, year 1 with Kind Unspecified, which
            // the next line leaves unchanged. A present Date comes back as UTC and is turned into
            // local time, which mirrors the UTC conversion on the way out.
            if (proto.Date != null)
                date = proto.Date.ToDateTime();
            else
                date = new DateTime();

            data.m_dtMessageDate = date.Kind == DateTimeKind.Utc ? date.ToLocalTime() : date;



            data.m_sExceptionMessage = proto.ExceptionMessage;

            data.m_sExceptionStackTrace = proto.ExceptionStrackTrace;

            data.m_sFilePath = proto.Path;
            data.m_sLine = proto.Line;


            // Enum.Parse on the number's text accepts any integer, including values with no named
            // member. A value such as 99 therefore becomes an unnamed MessageType instead of
            // failing.
            data.m_Type = (Kernel.Messages.MessageType)Enum.Parse(typeof(Kernel.Messages.MessageType), proto.Type.ToString());

            data.m_Severity = (ConfigSuite.ProjectSettings.LogLevel.MessageSeverity)Enum.Parse(typeof(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity), proto.Severity.ToString());

            data.m_Reference =toEditorReference(proto.Reference);





            return data;
        }
        /// <summary>
        /// Rebuilds the reference from its proto. When Type names RuntimeReference, a
        /// RuntimeReference is built with Source parsed from the integer. Any other type name, or a
        /// null input, yields a plain EditorReference, so only Source survives the round trip.
        /// </summary>
        private static Kernel.Messages.EditorReference toEditorReference(object? o) {
            
            Kernel.Messages.EditorReference editorReference;
            Kernel.Messages.RuntimeReference runtimeReference;
            string type;
            editorReference = new Kernel.Messages.EditorReference();
            if (o != null)
            {
                type = ((GrpcProto.Protos.EditorReferenceProto)o).Type;
                if (type == "RuntimeReference")
                {
                    runtimeReference = new Kernel.Messages.RuntimeReference();
                    
                    runtimeReference.Source = (Kernel.Messages.RuntimeSource)Enum.Parse(typeof(Kernel.Messages.RuntimeSource), ((GrpcProto.Protos.EditorReferenceProto)o).Source.ToString());
                    editorReference = runtimeReference;
                }
            }
            return editorReference;
           
        }
        /// <summary>
        /// Stores the runtime class name of the reference in Type, so a subclass is named by its
        /// own class name. A null reference returns an empty proto with Type left at its default.
        /// </summary>
        private static GrpcProto.Protos.EditorReferenceProto toEditorReferenceProto(object? o)
        {
            var protoReference=new GrpcProto.Protos.EditorReferenceProto();

            if (o != null)
            {
                string type = o.GetType().Name;
                protoReference.Type = type;
                // Source stays -1 for every type except RuntimeReference. toEditorReference only
                // parses Source for that type, so the -1 is never parsed back.
                protoReference.Source = -1;

                // This is an exact class-name match, so a class derived from RuntimeReference has
                // a different name and keeps -1.
                if (type == "RuntimeReference")
                {
                    protoReference.Source = (int)((Kernel.Messages.RuntimeReference)o).Source;
                }
            }
            return protoReference;
            
        }
        #endregion
        #region License
        /// <summary>
        /// Maps each document type to a new list of its document names, in input order. Two entries
        /// with the same DocType make Add throw an ArgumentException.
        /// </summary>
        public static Dictionary<string, List<string>> ConvertToDictionaryDriversConfigureds(List<DriverConfigureds> protos)
        {
            Dictionary<string, List<string>>? dic =new Dictionary<string, List<string>>();
            foreach (var proto in protos)
            {
                var list = new List<string>();
                foreach (var item in proto.DocsName)
                {
                    list.Add(item);
                }
                dic.Add(proto.DocType, list);
            }
            return dic;
        }
        #endregion

        #region Security

        /// <summary>
        /// Converts each user in list order through CovertToUserProto.
        /// </summary>
        public static List<UserProto> ConvertToUsersProto(List<User> lUsers)
        {
            List<UserProto>? protos = new List<UserProto>();

            foreach (User user in lUsers)
            {
                protos.Add(CovertToUserProto(user));
            }

            return protos;
        }
        /// <summary>
        /// The password value comes from the user's GetPasswordToProto call, not from a field. Old
        /// passwords are appended in their stored order.
        /// </summary>
        private static UserProto CovertToUserProto(User user)
        {
            UserProto? proto;
            proto = new UserProto();


            proto.Id = user.Id;
            proto.Name = user.Name;
            proto.Login = user.Login;
            proto.Password =user.GetPasswordToProto();

            foreach (var item in user.OldPasswords)
            {
                proto.OldPasswords.Add(item);
            }


            // The profile is converted by ToProfileProto, which reads its fields directly, so
            // UserProfile must not be null.
            proto.UserProfile = ToProfileProto(user.UserProfile);
            proto.IsDomainUser = user.IsDomainUser;
            // The value is converted to UTC first because Timestamp.FromDateTime requires a UTC
            // Kind.
            proto.LastPasswordChanged = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(user.LastPasswordChanged.ToUniversalTime());
            proto.FirstLogin = user.FirstLogin;

            return proto;
        }
        /// <summary>
        /// Copies the profile's permission flags and identity field by field.
        /// </summary>
        private static ProfileProto ToProfileProto(Profile profile)
        {
            var returner=new ProfileProto();
            returner.Id = profile.Id;
            returner.CanOpenTaskManager = profile.CanOpenTaskManager;
            returner.CanOpenGraphics = profile.CanOpenGraphics;
            returner.IsReadOnly = profile.IsReadOnly;
            returner.CanShutdownApp = profile.CanShutdownApp;
            returner.CanStartApp = profile.CanStartApp;
            returner.CanSwitchTask = profile.CanSwitchTask;
            returner.CanCloseGraphics = profile.CanCloseGraphics;
            returner.IsDomainProfile = profile.IsDomainProfile;
            returner.Name = profile.Name;
            // DomainName is the only field here guarded against null, with an empty string as the
            // fallback.
            returner.DomainName= profile.DomainName?? "";
            returner.CanEditDoAction = profile.CanEditDoAction;
            returner.CanEsign = profile.CanEsign;

            return returner;
        }
        /// <summary>
        /// Builds the security proto by passing the parent graphic security and each local
        /// permission config through the helpers below. AuditMessage is computed by GetAuditMessage
        /// at the moment of conversion.
        /// </summary>
        public static ObjectSecurityProto ConvertObjectSecurity(IObjectSecurity obj)
        {
            ObjectSecurityProto returner;
            returner = new ObjectSecurityProto();
            returner.ParentSecurity = ConvertGraphicSecurity(obj.ParentSecurity);
            returner.CanEditDoAction = ConvertLocalSecurityConfig(obj.CanEditDoAction);
            returner.CanEsign = ConvertLocalSecurityConfig(obj.CanEsign);
            returner.AuditMessage = obj.GetAuditMessage();
            return returner;
        }
        /// <summary>
        /// Converts the three per-graphic permission configs, each through
        /// ConvertLocalSecurityConfig.
        /// </summary>
        private static GraphicSecurityProto ConvertGraphicSecurity(IGraphicSecurity graphicSecurity)
        {
            GraphicSecurityProto returner;
            returner = new GraphicSecurityProto();
            returner.CanCloseThisGraphic = ConvertLocalSecurityConfig(graphicSecurity.CanCloseThisGraphic);
            returner.CanEditDoAction = ConvertLocalSecurityConfig(graphicSecurity.CanEditDoAction);
            returner.CanOpenThisGraphic = ConvertLocalSecurityConfig(graphicSecurity.CanOpenThisGraphic);

            return returner;
        }

        /// <summary>
        /// Copies the long-keyed permission map entry by entry into a MapField, then adds it
        /// through the collection initializer. The config type enum is sent as an int.
        /// </summary>
        private static LocalSecurityConfigProto ConvertLocalSecurityConfig(LocalSecurityConfig localSecurityConfig)
        {
            Google.Protobuf.Collections.MapField<long, bool>? permissions = new Google.Protobuf.Collections.MapField<long, bool>();
            LocalSecurityConfigProto? proto;

            foreach (KeyValuePair<long, bool> profile in localSecurityConfig.Permissions)
            {
                permissions.Add(profile.Key, profile.Value);
            }

            proto = new LocalSecurityConfigProto()
            {
                Type = (int)localSecurityConfig.Type,
                Permissions = { permissions }
            };

            return proto;
        }
        #endregion

        #region EventItem
        /// <summary>
        /// Reverses ConvetToEventItemProto, turning the UTC timestamp back into local time.
        /// EventTime must be set, because a null timestamp makes the ToDateTime call throw.
        /// </summary>
        public static EventItem ConvetToEventItem(EventItemProto itemProto)
        {
            EventItem? item;
            item = new EventItem();
            item.MessageString = itemProto.Message;

            item.EventTime = itemProto.EventTime.ToDateTime().ToLocalTime();

            item.GroupString = itemProto.Group;

            item.PriorityInt = itemProto.Priority;
            return item;
        }

        /// <summary>
        /// The event time is converted to UTC before it is wrapped, because Timestamp.FromDateTime
        /// requires a UTC Kind.
        /// </summary>
        public static EventItemProto ConvetToEventItemProto(EventItem item)
        {
            var itemProto = new EventItemProto();

            itemProto.Message = item.MessageString;
            itemProto.EventTime = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(item.EventTime.ToUniversalTime());
            itemProto.Group = item.GroupString;
            itemProto.Priority = item.PriorityInt;
            return itemProto;
        }
        #endregion
        #region HistoryItem
        /// <summary>
        /// Builds a map from each key to a HistoryItemsProto that holds that key's items in array
        /// order. Each item is converted by ConvertToHistoryItemProto.
        /// </summary>
        public static Google.Protobuf.Collections.MapField<string, HistoryItemsProto> ConvertToMapHistoryProto(Dictionary<string, HistoryItem[]> items)
        {
            var returner = new Google.Protobuf.Collections.MapField<string, HistoryItemsProto>();
            foreach (var item in items)
            {
                var listProto = new HistoryItemsProto();
                foreach (var subItem in item.Value)
                {

                    var protoValue = ConvertToHistoryItemProto(subItem);
                    listProto.Items.Add(protoValue);
                }

                returner.Add(item.Key, listProto);
            }

            return returner;
        }
        /// <summary>
        /// Value and Quality are copied as they are, and the timestamp is sent in UTC.
        /// </summary>
        public static HistoryItemProto ConvertToHistoryItemProto(HistoryItem item)
        {
            var itemProto = new HistoryItemProto();
            itemProto.Value = item.Value;
            itemProto.Timestamp = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(item.Timestamp.ToUniversalTime());
            itemProto.Quality = item.Quality;
            return itemProto;
        }
        #endregion

        #region AlarmEvent
        /// <summary>
        /// Alarm items are not mapped field by field. Instead, each item's Serialize result is
        /// added directly, grouped under the same key as the input and kept in array order.
        /// </summary>
        public static Google.Protobuf.Collections.MapField<string, AlarmItemsProto> ConvertToMapAlarmProto(Dictionary<string, AlarmEngItem[]> items)
        {
            var returner = new Google.Protobuf.Collections.MapField<string, AlarmItemsProto>();
            foreach (var item in items)
            {
                var listProto = new AlarmItemsProto();
                foreach (var subItem in item.Value)
                {

                    listProto.Items.Add(subItem.Serialize());
                }

                returner.Add(item.Key, listProto);
            }
            return returner;
        }
        /// <summary>
        /// Função que converte EventEngItem para string serializado
        /// </summary>
        public static List<string> ConvertToListEventProto(List<EventEngItem> items)
        {
            // Keeps the input order, with one serialized string per event.
            var returner = new List<string>();
            foreach (var item in items)
            {
                returner.Add(item.Serialize());
            }
            return returner;

        }
        #endregion
        /// <summary>
        /// Copies each key/value pair. A repeated Key throws an ArgumentException.
        /// </summary>
        public static Dictionary<string, string> ConvertToDictionary(DbConnectionDictionary[] protoDic) {
            Dictionary<string, string>? dictionary = new Dictionary<string, string>();
            foreach (var item in protoDic)
            {
                dictionary.Add(item.Key, item.Value);
            }
            return dictionary;
        }
        /// <summary>
        /// Maps each tag name to its deadband. A repeated TagName throws.
        /// </summary>
        public static Dictionary<string, double> ConvertTagDeadbandToDictionary(List<TagDeadbandProto> protos)
        {
            Dictionary<string, double> dictionary = new Dictionary<string, double>();

            foreach (var proto in protos)
            {
                dictionary.Add(proto.TagName, proto.Deadband);
            }

            return dictionary;

        }
        #region AlarmManager
        /// <summary>
        /// Returns null for a null proto. Limit is passed to the constructor and then set again in
        /// the initializer, so the property ends up with proto.Limit. The filters come from the
        /// case-insensitive ConvertToDictionary below.
        /// </summary>
        public static AlarmHistFilter? ConvetToAlarmHistFilter(AlarmHistFilterProto? proto)
        {
            if (proto == null)
                return null;
            Dictionary<string, List<object?>> dictionary = ConvertToDictionary(proto.Filters.ToList());
            AlarmHistFilter? returner = new AlarmHistFilter(proto.Limit)
            {
                Limit = proto.Limit,
                Offset = proto.Offset,
                SortProperty = proto.SortProperty,
                SortDirection = proto.SortDirection,
                Filters = dictionary
            };
            return returner;

        }
        /// <summary>
        /// Faz conversão de um List FilterProto para um dicionario de <string,List<object>>
        /// </summary>
        public static Dictionary<string, List<object?>>? ConvertToDictionary(List<GrpcProto.Protos.FilterProto> items)
        {
            if (items == null)
                return null;

            // Keys are compared ignoring case, so "Tag" and "tag" count as the same key and the
            // second Add throws.
            Dictionary<string, List<object?>>? returner = new Dictionary<string, List<object?>>(StringComparer.OrdinalIgnoreCase);

            foreach (var item in items)
            {
                List<object> list = new List<object>();
                // Each repeated value is copied into a new list as an object, in order.
                foreach (var val in item.Values)
                    list.Add(val);


                returner.Add(item.Key, list);
            }

            return returner;
        }
        #endregion
        #region AlarmNotification
        /// <summary>
        /// Copies the alias and the alarm-condition flags, then each notification target with its
        /// type as text: WhatsApp maps to "Whatsapp" and every other type maps to "Email".
        /// </summary>
        public static AlarmNotificationItemProto ConvertAlarmNotificationItemProto(TagsGroupEditor.AlarmNotificationItem alarmNotificationItem)
        {
            var proto = new AlarmNotificationItemProto()
            {
                Alias = alarmNotificationItem.Alias,
                
                IsLoLo = alarmNotificationItem.IsLoLo,
                IsLo = alarmNotificationItem.IsLo,
                IsHi = alarmNotificationItem.IsHi,
                IsHiHi = alarmNotificationItem.IsHiHi,
                IsDeviation = alarmNotificationItem.IsDeviation,
                IsFreeze = alarmNotificationItem.IsFreeze,
                IsTrue = alarmNotificationItem.IsTrue,
                IsFalse = alarmNotificationItem.IsFalse
            };
            
            proto.NotificationItems.Add(alarmNotificationItem.NotificationItems.Select(item => new NotificationItemProto{
                Alias = item.Alias,
                NotificationType = item.NotificationType == TagsGroupEditor.NotificationItemType.WhatsApp ? "Whatsapp" : "Email"
            }));
            // Subject, Body and IsEnabled are set after the initializer, so a null Subject or Body
            // would make the protobuf setter throw here.
            proto.Subject=alarmNotificationItem.Subject;
            proto.Body=alarmNotificationItem.Body;
            proto.IsEnabled=alarmNotificationItem.IsEnabled;


            return proto;
        }
        /// <summary>
        /// Converts each notification item in list order.
        /// </summary>
        public static List<AlarmNotificationItemProto> ConvertAlarmNotificationItemListProto(List<TagsGroupEditor.AlarmNotificationItem> alarmNotificationItems)
        {
            return alarmNotificationItems.Select(item => ConvertAlarmNotificationItemProto(item)).ToList();
        }
        #endregion



        /// <summary>
        /// Maps each tag name to its alarm type numbers, in order. A repeated TagName throws.
        /// </summary>
        public static Dictionary<string, List<int>> ConvertUpdateTagProtoToDic(List<UpdateTagProto> protos)
        {
            Dictionary<string, List<int>> dictionaryUpdateTag = new Dictionary<string, List<int>>();
            foreach (var item in protos)
            {
                var listAlarmTypes = new List<int>();
                foreach (var alarmType in item.AlarmTypes)
                {
                    listAlarmTypes.Add(alarmType);
                }
                dictionaryUpdateTag.Add(item.TagName, listAlarmTypes);
            }

            return dictionaryUpdateTag;
        }
        /// <summary>
        /// Maps each configuration item's Name to its Value. A repeated Name throws.
        /// </summary>
        public static Dictionary<string, string> ConvertConfigurationItem(List<GrpcProto.Protos.ConfigurationItem> protos)
        {
            Dictionary<string, string> dictionaryConfigurationItem = new Dictionary<string, string>();
            foreach (var item in protos)
            {
                dictionaryConfigurationItem.Add(item.Name, item.Value);
            }

            return dictionaryConfigurationItem;
        }
        /// <summary>
        /// This overload handles driver tag configs. Each tag's Config items go through the
        /// name/value overload above, and the result is stored under the tag name. A repeated Name
        /// inside one tag, or a repeated TagName, throws.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> ConvertConfigurationItem(List<AppendTagsDriverProto> protos)
        {
            Dictionary<string, Dictionary<string, string>> dictionaryWithoutHash = new Dictionary<string, Dictionary<string, string>>();
            foreach (var item in protos)
            {
                Dictionary<string, string> returner = ConvertConfigurationItem(item.Config.ToList());

                dictionaryWithoutHash.Add(item.TagName, returner);

            }

            return dictionaryWithoutHash;
        }
        /// <summary>
        /// Builds one driver item per proto, in order. Its Comm entries are turned into a key/value
        /// dictionary by ConvertTagIntegrationCommItem.
        /// </summary>
        public static List<Kernel.Helpers.Drivers.TagIntegrationItem> ConvertTagIntegrationItem(List<GrpcProto.Protos.TagIntegrationItem> protos)
        {
            List<Kernel.Helpers.Drivers.TagIntegrationItem> itens=new List<Kernel.Helpers.Drivers.TagIntegrationItem>();
            foreach (var item in protos)
            {
                var returner = new Kernel.Helpers.Drivers.TagIntegrationItem();
                returner.TagName = item.TagName;
                returner.TagType = item.TagType;
                returner.Comm = ConvertTagIntegrationCommItem(item.Comm.ToList());
                itens.Add(returner);
            }
            return itens;
        }
        /// <summary>
        /// Maps each Key to its Value. A repeated Key throws.
        /// </summary>
        public static Dictionary<string, string> ConvertTagIntegrationCommItem(List<TagIntegrationCommItem> protos)
        {
            Dictionary<string, string> dictionaryTagIntegrationCommItem = new Dictionary<string, string>();
            foreach (var item in protos)
            {
                dictionaryTagIntegrationCommItem.Add(item.Key, item.Value);
            }

            return dictionaryTagIntegrationCommItem;
        }

        #region AuditItem
        /// <summary>
        /// Each inner list becomes one AuditItem whose Values hold the ToString text of the
        /// non-null entries. Nulls are dropped, so positions can shift: [1, null, "x"] gives ["1",
        /// "x"].
        /// </summary>
        public static List<AuditItem> ConvertAuditItem(List<List<object>> values)
        {
            List<AuditItem> auditItems = new List<AuditItem>();
            foreach (var item in values)
            {
                AuditItem auditItem = new AuditItem();
                foreach (var value in item)
                {
                    if (value != null)
                        auditItem.Values.Add(value.ToString());
                }
                auditItems.Add(auditItem);
            }
            return auditItems;
        }
        #endregion

        #region DbItem
        /// <summary>
        /// Each inner list becomes one DbItem with a fresh DbValues list. Null strings are dropped
        /// in the same way, so later values move up.
        /// </summary>
        public static List<DbItem> ConvertDbItem(List<List<string>> values)
        {
            List<DbItem> dbItems = new List<DbItem>();
            foreach (var item in values)
            {
                DbItem dbItem = new DbItem();
                dbItem.DbValues=new List<string>();
                foreach (var value in item)
                {
                    if (value != null)
                        dbItem.DbValues.Add(value);
                }
                dbItems.Add(dbItem);
            }
            return dbItems;
        }
        #endregion

        #region DataWatcherItem
        /// <summary>
        /// Converts each watcher item in list order.
        /// </summary>
        public static List<DataWatcherItemProto> ConvertToListDataWatcherItemProto(List<DataWatcherItem> listInfo) {
            var returner = new List<DataWatcherItemProto>();
            
            foreach (var item in listInfo) {

                returner.Add(ConvertToDataWatcherItemProto(item));
            }
            
            return returner;
        }
        /// <summary>
        /// Copies the tag name, type and index, and sends the row type enum as its int value.
        /// </summary>
        public static DataWatcherItemProto ConvertToDataWatcherItemProto(DataWatcherItem dwi)
        {
            var protoItem = new DataWatcherItemProto();
            protoItem.TagName = dwi.TagName;
            protoItem.Type = dwi.Type;
            protoItem.Index = dwi.Index;
            protoItem.RowType =(int)dwi.RowType;
            return protoItem;
        }
        #endregion

        #region Dictionary
        /// <summary>
        /// Uses the indexer instead of Add, so a repeated key would overwrite. Keys from a MapField
        /// are unique in any case.
        /// </summary>
        public static Dictionary<string, string> ConvertToDictionary(Google.Protobuf.Collections.MapField<string, string> mapField)
        {
            var returner = new Dictionary<string, string>();
            foreach (var item in mapField)
            {
                returner[item.Key] = item.Value;
            }
            return returner;
        }
        #endregion

        

    }
}
