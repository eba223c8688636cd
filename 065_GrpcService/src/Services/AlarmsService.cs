using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;
using Grpc.Core;
using GrpcProto.Protos;

namespace GrpcService.Services
{
    public partial class AlarmsService : GrpcProto.Protos.Alarms.AlarmsBase
    {
        private static System.Collections.Generic.Dictionary<long, System.IO.MemoryStream> alarmsItemsStreams;

        private static long alarmsItemsCounter;

        private static System.Collections.Generic.Dictionary<long, System.IO.MemoryStream> eventsStreams;

        private static long eventsCounter;

        private static event AlarmsService.GetAlarmHistoryHandlerItems GetAlarmHistoryItemsEvents;

        private static event AlarmsService.GetOldestEventHandler GetOldestEventEvents;

        private static event AlarmsService.GetEventsHandler GetEventsEvents;

        private static event AlarmsService.SetEventHandler SetEventEvents;

        private readonly static System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Kernel.Alarm.EventItem>> clientEventQueues;

        private static System.Collections.Generic.Dictionary<long, System.IO.MemoryStream> alarmConfigurationItemsStreams;

        private static long alarmConfigurationItemsCounter;

        public override System.Threading.Tasks.Task<GrpcProto.Protos.getOldestEventReply> getOldestEvent(GrpcProto.Protos.getOldestEventRequest request, Grpc.Core.ServerCallContext context)
        {
            System.DateTime datetime = System.DateTime.Now;
            GetOldestEventHandler getOldestEvent = AlarmsService.GetOldestEventEvents;
            if (getOldestEvent != null)
            {
                datetime = getOldestEvent.Invoke();
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.getOldestEventReply>(new GrpcProto.Protos.getOldestEventReply()
            {
                OldestEventDate = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(datetime.ToUniversalTime())
            });
        }

        private long NextEventsId()
        {
            return System.Threading.Interlocked.Increment(ref AlarmsService.eventsCounter);
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.InitializeGetEventsReply> InitializeGetEvents(GrpcProto.Protos.InitializeGetEventsRequest request, Grpc.Core.ServerCallContext context)
        {
            long num = this.NextEventsId();
            try
            {
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                Kernel.Alarm.EventItem[] events = this.getEvents(request.Start.ToDateTime().ToLocalTime(), request.End.ToDateTime().ToLocalTime());
                Kernel.Alarm.EventItem[] eventItemArray = new Kernel.Alarm.EventItem[(int)events.Length];
                for (int i = 0; i < (int)events.Length; i++)
                {
                    Kernel.Alarm.EventItem eventItem = new Kernel.Alarm.EventItem()
                    {
                        EventTime = events[i].EventTime,
                        MessageString = events[i].MessageString,
                        PriorityInt = events[i].PriorityInt,
                        GroupString = events[i].GroupString
                    };
                    eventItemArray[i] = eventItem;
                }
                ProtoBuf.Serializer.Serialize<Kernel.Alarm.EventItem[]>(memoryStream, eventItemArray);
                memoryStream.Seek((long)0, System.IO.SeekOrigin.Begin);
                lock (AlarmsService.eventsStreams)
                {
                    AlarmsService.eventsStreams.Add(num, memoryStream);
                }
            }
            catch (System.Exception)
            {
                num = (long)-1;
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.InitializeGetEventsReply>(new GrpcProto.Protos.InitializeGetEventsReply()
            {
                Id = num
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.ReadGetEventsReply> ReadGetEvents(GrpcProto.Protos.ReadGetEventsRequest request, Grpc.Core.ServerCallContext context)
        {
            byte[] numArray = this.ReadGetEvents(request.Id);
            GrpcProto.Protos.ReadGetEventsReply readGetEventsReply = (numArray == null ? new GrpcProto.Protos.ReadGetEventsReply() :
                new GrpcProto.Protos.ReadGetEventsReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(numArray)
                });
            GrpcProto.Protos.ReadGetEventsReply readGetEventsReply1 = readGetEventsReply;
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.ReadGetEventsReply>(readGetEventsReply1);
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.FinalizeGetEventsReply> FinalizeGetEvents(GrpcProto.Protos.FinalizeGetEventsRequest request, Grpc.Core.ServerCallContext context)
        {
            lock (AlarmsService.eventsStreams)
            {
                if (AlarmsService.eventsStreams.ContainsKey(request.Id))
                {
                    System.IO.MemoryStream item = AlarmsService.eventsStreams[request.Id];
                    item.Flush();
                    item.Close();
                    item.Dispose();
                    item = null;
                    AlarmsService.eventsStreams.Remove(request.Id);
                }
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.FinalizeGetEventsReply>(new GrpcProto.Protos.FinalizeGetEventsReply());
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.setEventReply> setEvent(GrpcProto.Protos.setEventRequest request, Grpc.Core.ServerCallContext context)
        {
            Kernel.Alarm.EventItem eventItem = GrpcService.HelpersGrpc.ConvertProtobuf.ConvetToEventItem(request.EventItem);
            if (eventItem != null)
            {
                AlarmsService.SetEventHandler setEvent = AlarmsService.SetEventEvents;
                if (setEvent != null)
                {
                    setEvent(eventItem);
                }
                lock (AlarmsService.clientEventQueues)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<Kernel.Alarm.EventItem>> clientEventQueue in AlarmsService.clientEventQueues)
                    {
                        clientEventQueue.Value.Add(eventItem);
                    }
                }
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.setEventReply>(new GrpcProto.Protos.setEventReply());
        }

        private long NextAlarmsItemsId()
        {
            return System.Threading.Interlocked.Increment(ref AlarmsService.alarmsItemsCounter);
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.InitializeGetAlarmsItemsReply> InitializeGetAlarmsItems(GrpcProto.Protos.InitializeGetAlarmsItemsRequest request, Grpc.Core.ServerCallContext context)
        {
            long num = this.NextAlarmsItemsId();
            try
            {
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Collections.Generic.List<System.Tuple<string, Kernel.Alarm.AlarmFields>> tuples = new System.Collections.Generic.List<System.Tuple<string, Kernel.Alarm.AlarmFields>>();
                foreach (GrpcProto.Protos.AlarmItemProto alarmItem in request.AlarmItem)
                {
                    tuples.Add(new System.Tuple<string, Kernel.Alarm.AlarmFields>(alarmItem.TagName, (Kernel.Alarm.AlarmFields)System.Enum.Parse(typeof(Kernel.Alarm.AlarmFields), alarmItem.Field.ToString())));
                }
                Kernel.Alarm.AlarmHistItem[] alarmHistoryItems = this.getAlarmHistoryItems(tuples, request.Start.ToDateTime().ToLocalTime(), request.End.ToDateTime().ToLocalTime());
                ProtoBuf.Serializer.Serialize<Kernel.Alarm.AlarmHistItem[]>(memoryStream, alarmHistoryItems);
                memoryStream.Seek((long)0, System.IO.SeekOrigin.Begin);
                lock (AlarmsService.alarmsItemsStreams)
                {
                    AlarmsService.alarmsItemsStreams.Add(num, memoryStream);
                }
            }
            catch
            {
                num = (long)-1;
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.InitializeGetAlarmsItemsReply>(new GrpcProto.Protos.InitializeGetAlarmsItemsReply()
            {
                Id = num
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.ReadGetAlarmsItemsReply> ReadGetAlarmsItems(GrpcProto.Protos.ReadGetAlarmsItemsRequest request, Grpc.Core.ServerCallContext context)
        {
            byte[] numArray = this.ReadGetAlarmsItems(request.Id);
            GrpcProto.Protos.ReadGetAlarmsItemsReply readGetAlarmsItemsReply = (numArray == null ? new GrpcProto.Protos.ReadGetAlarmsItemsReply() : 
                new GrpcProto.Protos.ReadGetAlarmsItemsReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(numArray)
                });
            GrpcProto.Protos.ReadGetAlarmsItemsReply readGetAlarmsItemsReply1 = readGetAlarmsItemsReply;
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.ReadGetAlarmsItemsReply>(readGetAlarmsItemsReply1);
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.FinalizeGetAlarmsItemsReply> FinalizeGetAlarmsItems(GrpcProto.Protos.FinalizeGetAlarmsItemsRequest request, Grpc.Core.ServerCallContext context)
        {
            lock (AlarmsService.alarmsItemsStreams)
            {
                if (AlarmsService.alarmsItemsStreams.ContainsKey(request.Id))
                {
                    System.IO.MemoryStream item = AlarmsService.alarmsItemsStreams[request.Id];
                    item.Flush();
                    item.Close();
                    item.Dispose();
                    item = null;
                    AlarmsService.alarmsItemsStreams.Remove(request.Id);
                }
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.FinalizeGetAlarmsItemsReply>(new GrpcProto.Protos.FinalizeGetAlarmsItemsReply());
        }

        public static void RegisterOnGetAlarmHistoryItems(AlarmsService.GetAlarmHistoryHandlerItems handler)
        {
            if (AlarmsService.GetAlarmHistoryItemsEvents != null)
            {
                AlarmsService.UnregisterOnGetAlarmHistoryItems(handler);
            }
            AlarmsService.GetAlarmHistoryItemsEvents += handler;
        }

        public static void UnregisterOnGetAlarmHistoryItems(AlarmsService.GetAlarmHistoryHandlerItems handler)
        {
            if (AlarmsService.GetAlarmHistoryItemsEvents == null)
            {
                return;
            }
            System.Delegate[] invocationList = AlarmsService.GetAlarmHistoryItemsEvents.GetInvocationList();
            for (int i = 0; i < (int)invocationList.Length; i++)
            {
                System.Delegate method = invocationList[i];
                if (method.Method == handler.Method && method.Target == handler.Target)
                {
                    AlarmsService.GetAlarmHistoryItemsEvents -= handler;
                }
            }
        }

        public Kernel.Alarm.AlarmHistItem[] getAlarmHistoryItems(System.Collections.Generic.List<System.Tuple<string, Kernel.Alarm.AlarmFields>> itemsName, System.DateTime start, System.DateTime end)
        {
            if (AlarmsService.GetAlarmHistoryItemsEvents == null || itemsName.Count <= 0)
            {
                return new Kernel.Alarm.AlarmHistItem[0];
            }
            return AlarmsService.GetAlarmHistoryItemsEvents.Invoke(itemsName, start, end);
        }

        public byte[] ReadGetAlarmsItems(long id)
        {
            byte[] numArray;
            if (AlarmsService.alarmsItemsStreams == null)
            {
                return null;
            }
            lock (AlarmsService.alarmsItemsStreams)
            {
                if (AlarmsService.alarmsItemsStreams.TryGetValue(id, out System.IO.MemoryStream value))
                {
                    byte[] numArray1 = new byte[16384];
                    int num = value.Read(numArray1, 2, (int)numArray1.Length - 2);
                    if (num > 0)
                    {
                        numArray1[0] = (byte)((num & 65280) >> 8);
                        numArray1[1] = (byte)(num & 255);
                        return numArray1;
                    }
                    numArray = null;
                    return numArray;
                }
                return null;
            }
        }

        public static void RegisterOnGetOldestEvent(AlarmsService.GetOldestEventHandler handler)
        {
            if (AlarmsService.GetOldestEventEvents != null)
            {
                AlarmsService.UnregisterOnGetOldestEvent(handler);
            }
            AlarmsService.GetOldestEventEvents += handler;
        }

        public static void UnregisterOnGetOldestEvent(AlarmsService.GetOldestEventHandler handler)
        {
            if (AlarmsService.GetOldestEventEvents == null)
            {
                return;
            }
            System.Delegate[] invocationList = AlarmsService.GetOldestEventEvents.GetInvocationList();
            for (int i = 0; i < (int)invocationList.Length; i++)
            {
                System.Delegate method = invocationList[i];
                if (method.Method == handler.Method && method.Target == handler.Target)
                {
                    AlarmsService.GetOldestEventEvents -= handler;
                }
            }
        }

        public static void RegisterOnGetEvents(AlarmsService.GetEventsHandler handler)
        {
            if (AlarmsService.GetEventsEvents != null)
            {
                AlarmsService.UnregisterOnGetEvents(handler);
            }
            AlarmsService.GetEventsEvents += handler;
        }

        public static void UnregisterOnGetEvents(AlarmsService.GetEventsHandler handler)
        {
            if (AlarmsService.GetEventsEvents == null)
            {
                return;
            }
            System.Delegate[] invocationList = AlarmsService.GetEventsEvents.GetInvocationList();
            for (int i = 0; i < (int)invocationList.Length; i++)
            {
                System.Delegate method = invocationList[i];
                if (method.Method == handler.Method && method.Target == handler.Target)
                {
                    AlarmsService.GetEventsEvents -= handler;
                }
            }
        }

        public Kernel.Alarm.EventItem[] getEvents(System.DateTime start, System.DateTime end)
        {
            if (AlarmsService.GetEventsEvents == null)
            {
                return new Kernel.Alarm.EventItem[0];
            }
            return AlarmsService.GetEventsEvents.Invoke(start, end);
        }

        public byte[] ReadGetEvents(long id)
        {
            byte[] numArray;
            if (AlarmsService.eventsStreams == null)
            {
                return null;
            }
            lock (AlarmsService.eventsStreams)
            {
                if (AlarmsService.eventsStreams.TryGetValue(id, out System.IO.MemoryStream value))
                {
                    byte[] numArray1 = new byte[16384];
                    int num = value.Read(numArray1, 2, (int)numArray1.Length - 2);
                    if (num > 0)
                    {
                        numArray1[0] = (byte)((num & 65280) >> 8);
                        numArray1[1] = (byte)(num & 255);
                        return numArray1;
                    }
                    numArray = null;
                    return numArray;
                }
                return null;
            }
        }

        public static void RegisterOnSetEvent(AlarmsService.SetEventHandler handler)
        {
            if (AlarmsService.SetEventEvents != null)
            {
                AlarmsService.UnregisterOnSetEvent(handler);
            }
            AlarmsService.SetEventEvents += handler;
        }

        public static void UnregisterOnSetEvent(AlarmsService.SetEventHandler handler)
        {
            if (AlarmsService.SetEventEvents == null)
            {
                return;
            }
            System.Delegate[] invocationList = AlarmsService.SetEventEvents.GetInvocationList();
            for (int i = 0; i < (int)invocationList.Length; i++)
            {
                System.Delegate method = invocationList[i];
                if (method.Method == handler.Method && method.Target == handler.Target)
                {
                    AlarmsService.SetEventEvents -= handler;
                }
            }
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetEventPropertiesReply> GetEventProperties(GrpcProto.Protos.GetEventPropertiesRequest request, Grpc.Core.ServerCallContext context)
        {
            System.Collections.Generic.List<string> eventProperties = AlarmsEditor.Util.AlarmsUtil.GetEventProperties();
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetEventPropertiesReply>(new GrpcProto.Protos.GetEventPropertiesReply()
            {
                HeadersEvent = { eventProperties }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.SetEventPropertiesReply> SetEventProperties(GrpcProto.Protos.SetEventPropertiesRequest request, Grpc.Core.ServerCallContext context)
        {
            AlarmsEditor.Util.AlarmsUtil.SetEventProperties(request.SaveEventsToDisk, request.NeverDeleteEventsHistory, request.DaysToKeepEvents, request.DatabaseConnection);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.SetEventPropertiesReply>(new GrpcProto.Protos.SetEventPropertiesReply());
        }

        public override async System.Threading.Tasks.Task CheckEventsStream(GrpcProto.Protos.CheckEventsStreamRequest request, Grpc.Core.IServerStreamWriter<GrpcProto.Protos.CheckEventsStreamReply> responseStream, Grpc.Core.ServerCallContext context)
        {
            string clientId = request.ClientId;
            try
            {
                System.Threading.CancellationToken cancellationToken = context.CancellationToken;
                while (!cancellationToken.IsCancellationRequested)
                {
                    Kernel.Alarm.EventItem eventItem = null;
                    lock (AlarmsService.clientEventQueues)
                    {
                        if (!AlarmsService.clientEventQueues.ContainsKey(clientId))
                        {
                            System.Collections.Generic.List<Kernel.Alarm.EventItem> newQueue = new System.Collections.Generic.List<Kernel.Alarm.EventItem>();
                            AlarmsService.clientEventQueues.Add(clientId, newQueue);
                        }
                        else
                        {
                            System.Collections.Generic.List<Kernel.Alarm.EventItem> queue = AlarmsService.clientEventQueues[clientId];
                            if (queue.Count > 0)
                            {
                                eventItem = queue[0];
                                queue.Remove(eventItem);
                            }
                        }
                    }
                    if (eventItem != null)
                    {
                        GrpcProto.Protos.CheckEventsStreamReply reply = new GrpcProto.Protos.CheckEventsStreamReply()
                        {
                            Event = GrpcService.HelpersGrpc.ConvertProtobuf.ConvetToEventItemProto(eventItem)
                        };
                        await responseStream.WriteAsync(reply);
                    }
                    System.Threading.Thread.Sleep(10);
                    cancellationToken = context.CancellationToken;
                }
            }
            catch
            {
            }
            finally
            {
                lock (AlarmsService.clientEventQueues)
                {
                    AlarmsService.clientEventQueues.Remove(clientId);
                }
            }
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmHistoryTagsListAlarmReply> GetAlarmHistoryTagsListAlarm(GrpcProto.Protos.GetAlarmHistoryTagsListAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            System.Collections.Generic.List<string> alarmHistoryTagsList = AlarmsEditor.Util.AlarmsUtil.GetAlarmHistoryTagsList(request.AlarmName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmHistoryTagsListAlarmReply>(new GrpcProto.Protos.GetAlarmHistoryTagsListAlarmReply()
            {
                TagsAlarm = { alarmHistoryTagsList }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmHistoryHeaderAlarmReply> GetAlarmHistoryHeaderAlarm(GrpcProto.Protos.GetAlarmHistoryHeaderAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            System.Collections.Generic.List<string> alarmHistoryHeader = AlarmsEditor.Util.AlarmsUtil.GetAlarmHistoryHeader(request.AlarmName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmHistoryHeaderAlarmReply>(new GrpcProto.Protos.GetAlarmHistoryHeaderAlarmReply()
            {
                HeadersAlarm = { alarmHistoryHeader }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmHistoryTagPropertiesReply> GetAlarmHistoryTagProperties(GrpcProto.Protos.GetAlarmHistoryTagPropertiesRequest request, Grpc.Core.ServerCallContext context)
        {
            System.Collections.Generic.List<string> alarmHistoryTagProperties = AlarmsEditor.Util.AlarmsUtil.GetAlarmHistoryTagProperties(request.AlarmName, request.TagName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmHistoryTagPropertiesReply>(new GrpcProto.Protos.GetAlarmHistoryTagPropertiesReply()
            {
                TagsAlarmProperties = { alarmHistoryTagProperties }
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.SetAlarmHistoryHeaderReply> SetAlarmHistoryHeader(GrpcProto.Protos.SetAlarmHistoryHeaderRequest request, Grpc.Core.ServerCallContext context)
        {
            AlarmsEditor.Util.AlarmsUtil.SetAlarmHistoryHeader(request.AlarmName, request.ConnectionItem);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.SetAlarmHistoryHeaderReply>(new GrpcProto.Protos.SetAlarmHistoryHeaderReply());
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.CreateAlarmReply> CreateAlarm(GrpcProto.Protos.CreateAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            bool flag = AlarmsEditor.Util.AlarmsUtil.Create(request.AlarmName, request.ConnectionItem);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.CreateAlarmReply>(new GrpcProto.Protos.CreateAlarmReply()
            {
                HasCreated = flag
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.DeleteAlarmReply> DeleteAlarm(GrpcProto.Protos.DeleteAlarmRequest request, Grpc.Core.ServerCallContext context)
        {
            bool flag = AlarmsEditor.Util.AlarmsUtil.Delete(request.AlarmName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.DeleteAlarmReply>(new GrpcProto.Protos.DeleteAlarmReply()
            {
                HasDeleted = flag
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.UpdateTagsAlarmsReply> UpdateTagsAlarms(GrpcProto.Protos.UpdateTagsAlarmsRequest request, Grpc.Core.ServerCallContext context)
        {
            System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<int>> strs = GrpcService.HelpersGrpc.ConvertProtobuf.ConvertUpdateTagProtoToDic(System.Linq.Enumerable.ToList<GrpcProto.Protos.UpdateTagProto>(request.Tags));
            bool flag = AlarmsEditor.Util.AlarmsUtil.UpdateTags(request.AlarmName, strs, request.NeverDelete, request.DaysToKeep);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.UpdateTagsAlarmsReply>(new GrpcProto.Protos.UpdateTagsAlarmsReply()
            {
                HasUpdated = flag
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.RemoveTagsAlarmsReply> RemoveTagsAlarms(GrpcProto.Protos.RemoveTagsAlarmsRequest request, Grpc.Core.ServerCallContext context)
        {
            bool flag = AlarmsEditor.Util.AlarmsUtil.RemoveTags(request.AlarmName, System.Linq.Enumerable.ToList<string>(request.TagNames));
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.RemoveTagsAlarmsReply>(new GrpcProto.Protos.RemoveTagsAlarmsReply()
            {
                HasRemoved = flag
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetAlarmConfigurationReply> GetAlarmConfiguration(GrpcProto.Protos.GetAlarmConfigurationRequest request, Grpc.Core.ServerCallContext context)
        {
            int alarmFields = Kernel.Tag.TagManager.GetAlarmFields(request.TagName);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetAlarmConfigurationReply>(new GrpcProto.Protos.GetAlarmConfigurationReply()
            {
                Fields = alarmFields
            });
        }

        private long NextAlarmConfigurationItemsId()
        {
            return System.Threading.Interlocked.Increment(ref AlarmsService.alarmConfigurationItemsCounter);
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.InitializeGetAlarmConfigurationItemsReply> InitializeGetAlarmConfigurationItems(GrpcProto.Protos.InitializeGetAlarmConfigurationItemsRequest request, Grpc.Core.ServerCallContext context)
        {
            long num = this.NextAlarmConfigurationItemsId();
            try
            {
                System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                System.Collections.Generic.List<Kernel.Alarm.AlarmSyviTixem> alarmSyviTixems = new System.Collections.Generic.List<Kernel.Alarm.AlarmSyviTixem>();
                foreach (string tagName in request.TagsName)
                {
                    Kernel.Alarm.AlarmSyviTixem alarmConfigurationItem = Kernel.Tag.TagManager.CreateAlarmConfigurationItem(tagName);
                    if (alarmConfigurationItem == null)
                    {
                        continue;
                    }
                    alarmSyviTixems.Add(alarmConfigurationItem);
                }
                ProtoBuf.Serializer.Serialize<System.Collections.Generic.List<Kernel.Alarm.AlarmSyviTixem>>(memoryStream, alarmSyviTixems);
                memoryStream.Seek((long)0, System.IO.SeekOrigin.Begin);
                lock (AlarmsService.alarmConfigurationItemsStreams)
                {
                    AlarmsService.alarmConfigurationItemsStreams.Add(num, memoryStream);
                }
            }
            catch
            {
                num = (long)-1;
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.InitializeGetAlarmConfigurationItemsReply>(new GrpcProto.Protos.InitializeGetAlarmConfigurationItemsReply()
            {
                Id = num
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.ReadGetAlarmConfigurationItemsReply> ReadGetAlarmConfigurationItems(GrpcProto.Protos.ReadGetAlarmConfigurationItemsRequest request, Grpc.Core.ServerCallContext context)
        {
            byte[] numArray = this.ReadGetAlarmConfigurationItems(request.Id);
            GrpcProto.Protos.ReadGetAlarmConfigurationItemsReply readGetAlarmConfigurationItemsReply = (numArray == null ?
                new GrpcProto.Protos.ReadGetAlarmConfigurationItemsReply() : new GrpcProto.Protos.ReadGetAlarmConfigurationItemsReply()
                {
                    FileBytes = Google.Protobuf.ByteString.CopyFrom(numArray)
                });
            GrpcProto.Protos.ReadGetAlarmConfigurationItemsReply readGetAlarmConfigurationItemsReply1 = readGetAlarmConfigurationItemsReply;
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.ReadGetAlarmConfigurationItemsReply>(readGetAlarmConfigurationItemsReply1);
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.FinalizeGetAlarmConfigurationItemsReply> FinalizeGetAlarmConfigurationItems(GrpcProto.Protos.FinalizeGetAlarmConfigurationItemsRequest request, Grpc.Core.ServerCallContext context)
        {
            lock (AlarmsService.alarmConfigurationItemsStreams)
            {
                if (AlarmsService.alarmConfigurationItemsStreams.ContainsKey(request.Id))
                {
                    System.IO.MemoryStream item = AlarmsService.alarmConfigurationItemsStreams[request.Id];
                    item.Flush();
                    item.Close();
                    item.Dispose();
                    item = null;
                    AlarmsService.alarmConfigurationItemsStreams.Remove(request.Id);
                }
            }
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.FinalizeGetAlarmConfigurationItemsReply>(new GrpcProto.Protos.FinalizeGetAlarmConfigurationItemsReply());
        }

        private byte[] ReadGetAlarmConfigurationItems(long id)
        {
            if (alarmConfigurationItemsStreams == null)
            {
                return null;
            }
            lock (AlarmsService.alarmConfigurationItemsStreams)
            {
                if (!AlarmsService.alarmConfigurationItemsStreams.TryGetValue(id, out System.IO.MemoryStream value))
                {
                    return null;
                }
                byte[] numArray1 = new byte[16384];
                int num = value.Read(numArray1, 2, (int)numArray1.Length - 2);
                if (num > 0)
                {
                    numArray1[0] = (byte)((num & 65280) >> 8);
                    numArray1[1] = (byte)(num & 255);
                    return numArray1;
                }
                return null;
            }
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.GetCommentaryReply> GetCommentary(GrpcProto.Protos.GetCommentaryRequest request, Grpc.Core.ServerCallContext context)
        {
            string commentary = Kernel.Tag.TagManager.GetCommentary(request.TagName, request.Type);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.GetCommentaryReply>(new GrpcProto.Protos.GetCommentaryReply()
            {
                Commentary = commentary
            });
        }

        public override System.Threading.Tasks.Task<GrpcProto.Protos.SetCommentaryReply> SetCommentary(GrpcProto.Protos.SetCommentaryRequest request, Grpc.Core.ServerCallContext context)
        {
            Kernel.Tag.TagManager.SetCommentary(request.TagName, request.Type, request.Commentary);
            return System.Threading.Tasks.Task.FromResult<GrpcProto.Protos.SetCommentaryReply>(new GrpcProto.Protos.SetCommentaryReply());
        }

        static AlarmsService()
        {
            AlarmsService.alarmsItemsStreams = new System.Collections.Generic.Dictionary<long, System.IO.MemoryStream>();
            AlarmsService.alarmsItemsCounter = (long)0;
            AlarmsService.eventsStreams = new System.Collections.Generic.Dictionary<long, System.IO.MemoryStream>();
            AlarmsService.eventsCounter = (long)0;
            AlarmsService.clientEventQueues = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<Kernel.Alarm.EventItem>>();
            AlarmsService.alarmConfigurationItemsStreams = new System.Collections.Generic.Dictionary<long, System.IO.MemoryStream>();
            AlarmsService.alarmConfigurationItemsCounter = (long)0;
        }
    }
}
