/*
 * Serves alarm, event and alarm-configuration data over gRPC, and relays new events to clients
 * that hold open streams. Alarm history, events and configuration items each use a three-call
 * download: Initialize serializes the whole result with protobuf-net into a MemoryStream, stores
 * it in a static dictionary under an id taken from an Interlocked counter, and returns that id or
 * -1 on failure. Each Read then returns the next chunk behind a 2-byte length header, and Finalize
 * disposes and removes the stream. History, events, oldest date and event storage come from static
 * delegates that host code registers through the Register/Unregister pairs; with no handler, calls
 * yield empty arrays or the current time. setEvent hands each event to the handler and appends it
 * to the queue of every connected CheckEventsStream client, whose loop sends the queued items one
 * at a time.
 */
using System;
using System.IO;
using System.Collections.Generic;

using Grpc.Core;
using System.Threading;
using System.Threading.Tasks;

using ProtoBuf;

using GrpcService.HelpersGrpc;

using GrpcProto.Protos;
using Google.Protobuf;
using Google.Protobuf.WellKnownTypes;

using Kernel.Alarm;
using Kernel.Tag;

using AlarmsEditor.Util;

namespace GrpcService.Services
{
    // Implementations for services defined in AlarmsService.proto
    public partial class AlarmsService : GrpcProto.Protos.Alarms.AlarmsBase
    {
        #region Static variables

        // Get Alarm History Items
        private static Dictionary<long, MemoryStream> fileStreamHistory;
        /// <summary>
        /// Counter behind the alarm history download ids. Interlocked.Increment hands out 1 first,
        /// so the -1 used for failure never matches an issued id.
        /// </summary>
        private static long currentFileIdHistoryItems = 0;

        // Get Events Stream
        private static Dictionary<long, MemoryStream> fileStreamHistoryStream;
        /// <summary>
        /// Separate counter for event downloads. Ids from different flows can be equal, so an id
        /// only has meaning against the dictionary of its own flow.
        /// </summary>
        private static long currentFileIdHistoryStreamItems = 0;

        // Get Alarm History Handler Items
        private static GetAlarmHistoryHandlerItems getAlarmHistoryHandlerItems;

        // Get Alarm Handler Oldest Event (Get Oldest Event Date)
        private static GetOldestEventHandler getOldestEventHandler;

        // Get Events Handler (show/hide events in the Widget WPF)
        // Obs.: Used in the Editors Server, need return dates in UTC.
        private static GetEventsHandler getEventsHandler;

        // These handlers must be set as event basically in a text file configuration that will be editable. 
        private static SetEventHandler setEventHandler;

        // Communication to stream method "CheckEventsStream"
        private static readonly Dictionary<string, List<EventItem>> connectionCheckEventStream = new Dictionary<string, List<EventItem>>();

        // Get Alarm Configuration Items
        private static Dictionary<long, MemoryStream> fileStreamSyviTixems;
        /// <summary>
        /// Counter behind the alarm configuration download ids, kept apart from the other two flows
        /// in the same way.
        /// </summary>
        private static long currentFileIdSyviTixems = 0;

        #endregion

        #region Oldest Event Date

        /// <summary>
        /// Uses the registered handler's date when there is one, otherwise the current local time.
        /// </summary>
        public override Task<getOldestEventReply> getOldestEvent(getOldestEventRequest request, ServerCallContext context)
        {
            DateTime lastTime = DateTime.Now;

            // When several distinct handlers are combined in the delegate, invoking it returns the
            // value of the last one in its invocation list.
            if (getOldestEventHandler != null)
                lastTime = getOldestEventHandler();

            // Timestamp.FromDateTime throws unless Kind is Utc, and ToUniversalTime always returns
            // a Utc value. A local or unspecified time is treated as local and shifted.
            return Task.FromResult(new getOldestEventReply()
            {
                OldestEventDate = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(lastTime.ToUniversalTime()) // Make sure we return it with UTC
            });
        }

        #endregion

        #region Get Alarm History Items

        /// <summary>
        /// Thread-safe id source for InitializeGetAlarmsItems, because gRPC calls can run
        /// concurrently.
        /// </summary>
        private long GetNewFileIdAlarmHistoryItems()
        {
            return Interlocked.Increment(ref currentFileIdHistoryItems);
        }

        /// <summary>
        /// First call of the history download. The client keeps the returned id and passes it to
        /// ReadGetAlarmsItems until an empty reply comes back, then to FinalizeGetAlarmsItems.
        /// </summary>
        public override Task<InitializeGetAlarmsItemsReply> InitializeGetAlarmsItems(InitializeGetAlarmsItemsRequest request, ServerCallContext context)
        {
            long fileId = GetNewFileIdAlarmHistoryItems();

            try
            {
                MemoryStream memoryStream = new MemoryStream();

                // Get back our itens
                // We need to convert our data
                List<Tuple<string, AlarmFields>> itemsName = new List<Tuple<string, AlarmFields>>();
                // The proto enum value is mapped by name. Its ToString text must equal an
                // AlarmFields member name, or Enum.Parse throws and the whole call returns -1.
                foreach (AlarmItemProto item in request.AlarmItem)
                    itemsName.Add(new Tuple<string, AlarmFields>(item.TagName, System.Enum.Parse<AlarmFields>(item.Field.ToString())));

                // Convert the protobuf filter
                Kernel.Alarm.AlarmHistFilter alarmHistFilter = ConvertProtobuf.ConvetToAlarmHistFilter(request.Filter);

                // Protobuf timestamps convert to UTC DateTime values, and they are turned to local
                // time here before reaching the handler. An empty item list or a missing handler
                // gives an empty array, which still serializes and downloads as a short stream.
                AlarmHistItem[] alarmHistoryItems = getAlarmHistoryItems(itemsName, request.Start.ToDateTime().ToLocalTime(), request.End.ToDateTime().ToLocalTime(), alarmHistFilter);
                Serializer.Serialize<AlarmHistItem[]>(memoryStream, alarmHistoryItems);


                // Rewinds the stream so the first Read starts at byte 0. Left at the end, the
                // first read would return nothing and the client would see no data at all.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // The dictionary is shared by every concurrent call, so all access goes through
                // this lock. Add would throw on a repeated key, but ids from the counter never
                // repeat.
                lock (fileStreamHistory)
                    fileStreamHistory.Add(fileId, memoryStream);
            }
            catch
            {
                // Any failure in conversion, the handler or serialization is reported as -1. The
                // counter value used for this attempt is not reused.
                fileId = -1;
            }

            return Task.FromResult(new InitializeGetAlarmsItemsReply()
            {
                Id = fileId
            });
        }

        /// <summary>
        /// A null chunk becomes a reply with empty FileBytes. The client sees the same thing for
        /// end of data and for an unknown or finalized id.
        /// </summary>
        public override Task<ReadGetAlarmsItemsReply> ReadGetAlarmsItems(ReadGetAlarmsItemsRequest request, ServerCallContext context)
        {
            byte[] bytes = ReadGetAlarmsItems(request.Id);
            ReadGetAlarmsItemsReply readGetAlarmsItemsReply;

            if (bytes == null)
                readGetAlarmsItemsReply = new ReadGetAlarmsItemsReply();
            else
            {
                readGetAlarmsItemsReply = new ReadGetAlarmsItemsReply()
                {
                    FileBytes = ByteString.CopyFrom(bytes)
                };
            }

            return Task.FromResult(readGetAlarmsItemsReply);
        }

        /// <summary>
        /// Ends a history download. Streams stay in the static dictionary until this runs, so a
        /// client that stops early must still call it to release the memory. An unknown id is
        /// ignored.
        /// </summary>
        public override Task<FinalizeGetAlarmsItemsReply> FinalizeGetAlarmsItems(FinalizeGetAlarmsItemsRequest request, ServerCallContext context)
        {
            lock (fileStreamHistory)
            {
                if (fileStreamHistory.ContainsKey(request.Id))
                {
                    MemoryStream memoryStream = fileStreamHistory[request.Id];

                    memoryStream.Flush(); // Always call Flush before you close or dispose of the MemoryStream. 
                    memoryStream.Close();
                    memoryStream.Dispose();
                    memoryStream = null;

                    fileStreamHistory.Remove(request.Id);
                }
            }

            return Task.FromResult(new FinalizeGetAlarmsItemsReply());
        }

        // Trying to decouple our shit so in the future the History part is separate from Alarms

        private static event GetAlarmHistoryHandlerItems OnGetAlarmHistoryItems
        {
            // Lock-free add: combine against a snapshot and publish only if the field still holds
            // that snapshot. If another thread swapped it in between, CompareExchange returns the
            // newer value, and the loop retries with it.
            add
            {
                GetAlarmHistoryHandlerItems local = getAlarmHistoryHandlerItems;
                GetAlarmHistoryHandlerItems comparand;

                do
                {
                    comparand = local;
                    GetAlarmHistoryHandlerItems combined = (GetAlarmHistoryHandlerItems)Delegate.Combine(comparand, value);
                    local = Interlocked.CompareExchange(ref getAlarmHistoryHandlerItems, combined, comparand);
                }
                while (local != comparand);
            }
            // Same compare-and-swap loop with Delegate.Remove. Delegate.Remove takes out the last
            // matching occurrence and returns the list unchanged when the value is absent.
            remove
            {
                if (getAlarmHistoryHandlerItems != null)
                {
                    GetAlarmHistoryHandlerItems local = getAlarmHistoryHandlerItems;
                    GetAlarmHistoryHandlerItems comparand;

                    do
                    {
                        comparand = local;
                        GetAlarmHistoryHandlerItems reduced = (GetAlarmHistoryHandlerItems)Delegate.Remove(comparand, value);
                        local = Interlocked.CompareExchange(ref getAlarmHistoryHandlerItems, reduced, comparand);
                    }
                    while (local != comparand);
                }
            }
        }

        /// <summary>
        /// Keeps each handler in the list at most once. With no handlers it just adds; otherwise
        /// every existing copy is removed before the single add.
        /// </summary>
        public static void RegisterOnGetAlarmHistoryItems(GetAlarmHistoryHandlerItems handler)
        {
            if (getAlarmHistoryHandlerItems == null)
            {
                OnGetAlarmHistoryItems += handler;
                return;
            }

            UnregisterOnGetAlarmHistoryItems(handler);

            OnGetAlarmHistoryItems += handler;
        }

        /// <summary>
        /// Matches on Method and Target, so a new delegate instance wrapping the same method on the
        /// same object still counts as registered. Each match triggers one removal, so three copies
        /// take three removals.
        /// </summary>
        public static void UnregisterOnGetAlarmHistoryItems(GetAlarmHistoryHandlerItems handler)
        {
            if (getAlarmHistoryHandlerItems == null)
                return;

            // The loop walks a snapshot, and the field itself shrinks as matches are removed.
            Delegate[] invocationList = getAlarmHistoryHandlerItems.GetInvocationList();

            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];

                if (@delegate.Method == handler.Method && @delegate.Target == handler.Target)
                    OnGetAlarmHistoryItems -= handler;
            }
        }

        /// <summary>
        /// Returns the handler's result as is. With no handler, or an empty item list, it returns
        /// an empty array without calling anything.
        /// </summary>
        public AlarmHistItem[] getAlarmHistoryItems(List<Tuple<string, AlarmFields>> itemsName, DateTime start, DateTime end, AlarmHistFilter alarmHistFilter)
        {
            if ((getAlarmHistoryHandlerItems != null) && (itemsName.Count > 0))
                return getAlarmHistoryHandlerItems(itemsName, start, end, alarmHistFilter);

            return new AlarmHistItem[0];
        }

        // Receives the Id of the "file/Dictionary" and read bytes from it - used to stream large files.
        public byte[] ReadGetAlarmsItems(long id)
        {
            // Returns the next chunk of a stored history stream with its length header. It returns
            // null for an unknown id or when the stream is used up.
            if (fileStreamHistory == null)
                return null;

            byte[] buffer = null;

            lock (fileStreamHistory)
            {
                if (fileStreamHistory.TryGetValue(id, out MemoryStream memoryStream))
                {
                    // 16384 bytes, of which the first 2 hold the header, so each chunk carries at
                    // most 16382 data bytes.
                    buffer = new byte[1024 * 16]; // 16 KBytes Buffer

                    // Reading at offset 2 leaves room for the header. The stream position
                    // advances, so the next call for this id continues where this one stopped.
                    int readCount = memoryStream.Read(buffer, 2, buffer.Length - 2);
                    // The body returns on its first pass, so each call yields at most one chunk.
                    // At end of stream readCount is 0, the body is skipped, and null is returned.
                    while (readCount > 0)
                    {
                        // Create protocol that we have  2 bytes on header that tells how many bytes we have to read that byte packet.
                        buffer[0] = (byte)((readCount & 0xff00) >> 8);
                        // The count goes high byte first. For example 16382 is 0x3FFE, giving
                        // bytes 0x3F and 0xFE, and 1000 is 0x03E8, giving 0x03 and 0xE8. Every
                        // count up to 16382 fits in the two bytes.
                        buffer[1] = (byte)((readCount & 0x00ff));

                        // we return the bytes here if we have something to read. Otherwise go out of while.
                        byte[] readBytes = new byte[readCount + 2]; // 2 bytes for the header
                        // Copies the header plus only the bytes actually read, so a 1000-byte read
                        // yields a 1002-byte array rather than the full 16 KB buffer.
                        Array.Copy(buffer, readBytes, readCount + 2);

                        return readBytes;
                    }
                }
                else
                {
                    // Unknown or already finalized id.
                    return null;
                }
            }

            return null;
        }
        #endregion

        #region Oldest Event Date

        /// <summary>
        /// Same compare-and-swap add and remove as the history handler event, applied to the
        /// oldest-date delegate.
        /// </summary>
        private static event GetOldestEventHandler OnGetOldestEvent
        {
            add
            {
                GetOldestEventHandler local = getOldestEventHandler;
                GetOldestEventHandler comparand;

                do
                {
                    comparand = local;
                    GetOldestEventHandler combined = (GetOldestEventHandler)Delegate.Combine(comparand, value);
                    local = Interlocked.CompareExchange(ref getOldestEventHandler, combined, comparand);
                }
                while (local != comparand);
            }
            remove
            {
                if (getOldestEventHandler != null)
                {
                    GetOldestEventHandler local = getOldestEventHandler;
                    GetOldestEventHandler comparand;

                    do
                    {
                        comparand = local;
                        GetOldestEventHandler reduced = (GetOldestEventHandler)Delegate.Remove(comparand, value);
                        local = Interlocked.CompareExchange(ref getOldestEventHandler, reduced, comparand);
                    }
                    while (local != comparand);
                }
            }
        }

        /// <summary>
        /// Ensures the oldest-date handler appears once, using the same unregister-then-add rule as
        /// the history handler.
        /// </summary>
        public static void RegisterOnGetOldestEvent(GetOldestEventHandler handler)
        {
            if (getOldestEventHandler == null)
            {
                OnGetOldestEvent += handler;
                return;
            }

            UnregisterOnGetOldestEvent(handler);

            OnGetOldestEvent += handler;
        }

        /// <summary>
        /// Removes each entry whose method and target match the given handler, one removal per
        /// matching copy.
        /// </summary>
        public static void UnregisterOnGetOldestEvent(GetOldestEventHandler handler)
        {
            if (getOldestEventHandler == null)
                return;

            Delegate[] invocationList = getOldestEventHandler.GetInvocationList();

            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];

                if (@delegate.Method == handler.Method && @delegate.Target == handler.Target)
                    OnGetOldestEvent -= handler;
            }
        }

        #endregion

        #region Get Alarms Handler (Event/History)
        // Get Alarms Handler
        // These would be our IPC methods
        private static event GetEventsHandler OnGetEvents
        {
            // Same compare-and-swap pattern, here for the delegate that supplies event history to
            // getEvents and InitializeGetEvents.
            add
            {
                GetEventsHandler local = getEventsHandler;
                GetEventsHandler comparand;

                do
                {
                    comparand = local;
                    GetEventsHandler combined = (GetEventsHandler)Delegate.Combine(comparand, value);
                    local = Interlocked.CompareExchange(ref getEventsHandler, combined, comparand);
                }
                while (local != comparand);
            }
            remove
            {
                if (getEventsHandler != null)
                {
                    GetEventsHandler local = getEventsHandler;
                    GetEventsHandler comparand;

                    do
                    {
                        comparand = local;
                        GetEventsHandler reduced = (GetEventsHandler)Delegate.Remove(comparand, value);
                        local = Interlocked.CompareExchange(ref getEventsHandler, reduced, comparand);
                    }
                    while (local != comparand);
                }
            }
        }

        /// <summary>
        /// Registering the same method and target twice leaves a single entry, because all earlier
        /// copies are removed first.
        /// </summary>
        public static void RegisterOnGetEvents(GetEventsHandler handler)
        {
            if (getEventsHandler == null)    // If this is the first for an event, then no outstanding handlers could exist
            {
                OnGetEvents += handler;
                return;
            }

            UnregisterOnGetEvents(handler);     // Outstanding handlers could exist
            OnGetEvents += handler;
        }

        /// <summary>
        /// Loops over a snapshot of the invocation list, so removing entries during the loop does
        /// not disturb it.
        /// </summary>
        public static void UnregisterOnGetEvents(GetEventsHandler handler)
        {
            if (getEventsHandler == null)   // If no event, no outstanding handlers exist
                return;

            Delegate[] invocationList = getEventsHandler.GetInvocationList();
            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];
                if (@delegate.Method == handler.Method && @delegate.Target == handler.Target)
                {
                    OnGetEvents -= handler;
                }
            }
        }

        /// <summary>
        /// Get Events History
        /// Obs.: Used in the Editors Server, need to return dates in UTC!
        /// </summary>
        public EventItem[] getEvents(DateTime start, DateTime end, AlarmHistFilter eventHistFilter)
        {
            // Without a registered handler the result is an empty array, which InitializeGetEvents
            // still serializes and returns under a valid id.
            if (getEventsHandler != null)
                return getEventsHandler(start, end, eventHistFilter);

            return new EventItem[0];
        }

        #endregion

        #region Get Events Streaming

        /// <summary>
        /// Id source for the event download flow only.
        /// </summary>
        private long GetNewFileIdGetEvents()
        {
            return Interlocked.Increment(ref currentFileIdHistoryStreamItems);
        }

        // Initialize - Passing the Start and End dates for the reading...
        public override Task<InitializeGetEventsReply> InitializeGetEvents(InitializeGetEventsRequest request, ServerCallContext context)
        {
            // First call of the event download. Start and End arrive as UTC timestamps and are
            // passed to getEvents as local times.
            long fileId = GetNewFileIdGetEvents();

            try
            {
                MemoryStream memoryStream = new MemoryStream();

                // Convert our Protobuf Stuffs
                Kernel.Alarm.AlarmHistFilter alarmHistFilter = ConvertProtobuf.ConvetToAlarmHistFilter(request.Filter);

                // Read from fileId our Alarm History Values....
                EventItem[] eventItems = getEvents(request.Start.ToDateTime().ToLocalTime(), request.End.ToDateTime().ToLocalTime(), alarmHistFilter);

                // Builds fresh items from only time, message, priority and group. Any other
                // members of the handler's items stay at their defaults in the serialized output.
                EventItem[] newEventItems = new EventItem[eventItems.Length];
                for (int i = 0; i < eventItems.Length; i++)
                {
                    EventItem eventItem = new EventItem()
                    {
                        EventTime = eventItems[i].EventTime,
                        MessageString = eventItems[i].MessageString,
                        PriorityInt = eventItems[i].PriorityInt,
                        GroupString = eventItems[i].GroupString
                    };

                    newEventItems[i] = eventItem;
                }

                // protobuf-net writes the array into the stream, which is then read back in framed
                // chunks by ReadGetEvents.
                Serializer.Serialize<EventItem[]>(memoryStream, newEventItems);

                // Rewind, or the first chunk read would find the stream already at its end.
                memoryStream.Seek(0, SeekOrigin.Begin);

                // Concurrent Initialize, Read and Finalize calls all share this dictionary, so
                // access is serialized on it.
                lock (fileStreamHistoryStream)
                    fileStreamHistoryStream.Add(fileId, memoryStream);
            }
            catch (Exception)
            {
                // Failures from the filter conversion, the handler or serialization all surface to
                // the client as id -1.
                fileId = -1;
            }

            return Task.FromResult(new InitializeGetEventsReply()
            {
                Id = fileId
            });
        }

        /// <summary>
        /// Same reply rule as the history read: a null chunk gives empty FileBytes, meaning
        /// finished or unknown id.
        /// </summary>
        public override Task<ReadGetEventsReply> ReadGetEvents(ReadGetEventsRequest request, ServerCallContext context)
        {
            byte[] bytes = ReadGetEvents(request.Id);
            ReadGetEventsReply readGetEventsReply;

            if (bytes == null)
                readGetEventsReply = new ReadGetEventsReply();
            else
            {
                readGetEventsReply = new ReadGetEventsReply()
                {
                    FileBytes = ByteString.CopyFrom(bytes)
                };
            }

            return Task.FromResult(readGetEventsReply);
        }
        /// <summary>
        /// Releases the event stream for the id. The client must call it once done, since nothing
        /// else removes entries.
        /// </summary>
        public override Task<FinalizeGetEventsReply> FinalizeGetEvents(FinalizeGetEventsRequest request, ServerCallContext context)
        {
            lock (fileStreamHistoryStream)
            {
                if (fileStreamHistoryStream.ContainsKey(request.Id))
                {
                    MemoryStream memoryStream = fileStreamHistoryStream[request.Id];
                    memoryStream.Flush(); // Always call Flush before you close or dispose of the MemoryStream. 
                    memoryStream.Close();
                    memoryStream.Dispose();
                    memoryStream = null;

                    fileStreamHistoryStream.Remove(request.Id);
                }
            }

            return Task.FromResult(new FinalizeGetEventsReply());
        }

        // Receives the Id of the "file/Dictionary" and read bytes from it - used to stream large files.
        public byte[] ReadGetEvents(long id)
        {
            // Same 2-byte big-endian length framing as ReadGetAlarmsItems, with up to 16382 data
            // bytes per chunk, read from the event streams.
            if (fileStreamHistoryStream == null)
                return null;

            byte[] buffer = null;

            lock (fileStreamHistoryStream)
            {
                if (fileStreamHistoryStream.TryGetValue(id, out MemoryStream memoryStream))
                {
                    buffer = new byte[1024 * 16]; // 16 KBytes Buffer

                    int readCount = memoryStream.Read(buffer, 2, buffer.Length - 2);
                    while (readCount > 0)
                    {
                        // Create protocol that we have  2 bytes on header that tells how many bytes we have to read that byte packet.
                        buffer[0] = (byte)((readCount & 0xff00) >> 8);
                        buffer[1] = (byte)((readCount & 0x00ff));

                        // we return the bytes here if we have something to read. Otherwise go out of while.
                        byte[] readBytes = new byte[readCount + 2]; // 2 bytes for the header
                        Array.Copy(buffer, readBytes, readCount + 2);
                        return readBytes;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;
        }
        #endregion

        #region Events Management (Set Events)

        /// <summary>
        /// Compare-and-swap add and remove for the delegate that setEvent calls with each incoming
        /// event.
        /// </summary>
        private static event SetEventHandler OnSetEvent
        {
            add
            {
                SetEventHandler local = setEventHandler;
                SetEventHandler comparand;

                do
                {
                    comparand = local;
                    SetEventHandler combined = (SetEventHandler)Delegate.Combine(comparand, value);
                    local = Interlocked.CompareExchange(ref setEventHandler, combined, comparand);
                }
                while (local != comparand);
            }
            remove
            {
                if (setEventHandler != null)
                {
                    SetEventHandler local = setEventHandler;
                    SetEventHandler comparand;

                    do
                    {
                        comparand = local;
                        SetEventHandler reduced = (SetEventHandler)Delegate.Remove(comparand, value);
                        local = Interlocked.CompareExchange(ref setEventHandler, reduced, comparand);
                    }
                    while (local != comparand);
                }
            }
        }

        /// <summary>
        /// Keeps at most one copy of the given store handler, using the same unregister-then-add
        /// rule.
        /// </summary>
        public static void RegisterOnSetEvent(SetEventHandler handler)
        {
            if (setEventHandler == null)
            {
                OnSetEvent += handler;
                return;
            }

            UnregisterOnSetEvent(handler);

            OnSetEvent += handler;
        }

        /// <summary>
        /// Matches by method and target and removes once per matching copy.
        /// </summary>
        public static void UnregisterOnSetEvent(SetEventHandler handler)
        {
            if (setEventHandler == null)
                return;

            Delegate[] invocationList = setEventHandler.GetInvocationList();

            for (int i = 0; i < invocationList.Length; i++)
            {
                Delegate @delegate = invocationList[i];

                if (@delegate.Method == handler.Method && @delegate.Target == handler.Target)
                    OnSetEvent -= handler;
            }
        }

        // Set Event


        public override Task<setEventReply> setEvent(setEventRequest request, ServerCallContext context)
        {
            // If the proto item converts to null, nothing is stored or queued, but the reply is
            // the same empty success.
            EventItem eventItem = ConvertProtobuf.ConvetToEventItem(request.EventItem);

            if (eventItem != null)
            {
                // The handler runs before the fan-out, outside the lock, so a slow handler does
                // not block stream loops that are taking events from their queues.
                if (setEventHandler != null)
                    setEventHandler(eventItem);

                // The same EventItem instance goes into every connected client's queue. A client
                // whose queue is created later sees only events set after that point.
                lock (connectionCheckEventStream)
                {
                    foreach (KeyValuePair<string, List<EventItem>> keyValuePair in connectionCheckEventStream)
                    {
                        List<EventItem> list = keyValuePair.Value;
                        list.Add(eventItem);
                    }
                }
            }

            return Task.FromResult(new setEventReply());
        }

        #endregion

        #region Stream Events

        /// <summary>
        /// Use this to stream events to the Alarm Server
        /// </summary>
        public override async Task CheckEventsStream(CheckEventsStreamRequest request, IServerStreamWriter<CheckEventsStreamReply> responseStream, ServerCallContext context)
        {
            // The client id is the queue key. Two streams sending the same ClientId share one
            // queue, so each event goes to whichever loop takes it first, and the queue is dropped
            // when either stream ends.
            string clientId = request.ClientId;

            try
            {
                // The first pass only creates this client's queue. Each later pass takes at most
                // one event, oldest first, until the call is cancelled.
                while (!context.CancellationToken.IsCancellationRequested)
                {
                    EventItem eventItem = null;

                    lock (connectionCheckEventStream)
                    {
                        if (!connectionCheckEventStream.ContainsKey(clientId))
                            connectionCheckEventStream.Add(clientId, new List<EventItem>());
                        else
                        {
                            List<EventItem> events = connectionCheckEventStream[clientId];

                            if (events.Count > 0)
                            {
                                eventItem = events[0];
                                // Removing by value takes out the first occurrence, which is the
                                // item just read from index 0.
                                events.Remove(eventItem);
                            }
                        }
                    }

                    // The write happens outside the lock, so setEvent and other streams are not
                    // held up while this client's network write completes.
                    if (eventItem != null)
                    {
                        // Send our new event
                        await responseStream.WriteAsync(new CheckEventsStreamReply()
                        {
                            Event = ConvertProtobuf.ConvetToEventItemProto(eventItem)
                        });
                    }

                    // Sleeping 10 ms after each pass caps delivery at about 100 events per second
                    // per stream. Events arriving faster build up in the queue.
                    Thread.Sleep(10);
                }
            }
            finally
            {
                // Runs on cancellation and on a failed write alike. The queue is dropped, so
                // setEvent stops adding to it and any undelivered events are discarded.
                lock (connectionCheckEventStream)
                    connectionCheckEventStream.Remove(clientId);
            }

            clientId = null;
        }

        #endregion

        #region Get Alarm Tags Properties (Alarm Configuration)
        /// <summary>
        /// The collection initializer on the repeated field adds every header name from the list
        /// into the reply.
        /// </summary>
        public override Task<GetEventPropertiesReply> GetEventProperties(GetEventPropertiesRequest request, ServerCallContext context)
        {
            List<string> headersEvent = AlarmsUtil.GetEventProperties();

            return Task.FromResult(new GetEventPropertiesReply()
            {
                HeadersEvent = { headersEvent }
            });
        }

        /// <summary>
        /// Forwards the four event storage settings unchanged to AlarmsUtil. The reply carries no
        /// result.
        /// </summary>
        public override Task<SetEventPropertiesReply> SetEventProperties(SetEventPropertiesRequest request, ServerCallContext context)
        {
            AlarmsUtil.SetEventProperties(request.SaveEventsToDisk, request.NeverDeleteEventsHistory, request.DaysToKeepEvents, request.DatabaseConnection);
            return Task.FromResult(new SetEventPropertiesReply());
        }

        #endregion

        #region Get Alarm Configuration (Alarm Configuration)

        /// <summary>
        /// Returns TagManager's integer for the tag name unchanged.
        /// </summary>
        public override Task<GetAlarmConfigurationReply> GetAlarmConfiguration(GetAlarmConfigurationRequest request, ServerCallContext context)
        {
            int fields = TagManager.GetAlarmFields(request.TagName);
            return Task.FromResult(new GetAlarmConfigurationReply()
            {
                Fields = fields
            });
        }

        /// <summary>
        /// Id source for the alarm configuration download flow.
        /// </summary>
        private long GetNewFileIdSyviTixems()
        {
            return Interlocked.Increment(ref currentFileIdSyviTixems);
        }

        /// <summary>
        /// First call of the configuration download, following the same Initialize, Read, Finalize
        /// order as the other two flows.
        /// </summary>
        public override Task<InitializeGetAlarmConfigurationItemsReply> InitializeGetAlarmConfigurationItems(InitializeGetAlarmConfigurationItemsRequest request, ServerCallContext context)
        {
            long fileId = GetNewFileIdSyviTixems();

            try
            {
                MemoryStream memoryStream = new MemoryStream();

                List<AlarmSyviTixem> alarmConfigs = new List<AlarmSyviTixem>();

                // We need to convert our data
                foreach (string tagName in request.TagsName)
                {
                    // Tags for which TagManager returns null are left out, so the list can be
                    // shorter than the request, or empty.
                    AlarmSyviTixem tagSyviTixem = TagManager.CreateAlarmConfigurationItem(tagName);
                    if (tagSyviTixem != null)
                        alarmConfigs.Add(tagSyviTixem);
                }

                // The whole list is serialized up front, and later Read calls only slice this
                // buffer.
                Serializer.Serialize<List<AlarmSyviTixem>>(memoryStream, alarmConfigs); // Binary - Protobuf library
                // Rewind so the first chunk starts at the beginning of the serialized list.
                memoryStream.Seek(0, SeekOrigin.Begin);
                // Shared with concurrent Read and Finalize calls for other ids, so access is
                // serialized on this dictionary.
                lock (fileStreamSyviTixems)
                    fileStreamSyviTixems.Add(fileId, memoryStream);
            }
            catch
            {
                // Any exception while building or serializing the list is reported as id -1.
                fileId = -1;
            }

            return Task.FromResult(new InitializeGetAlarmConfigurationItemsReply()
            {
                Id = fileId
            });
        }

        /// <summary>
        /// A null chunk gives empty FileBytes, which marks the end of the data or an unknown id.
        /// </summary>
        public override Task<ReadGetAlarmConfigurationItemsReply> ReadGetAlarmConfigurationItems(ReadGetAlarmConfigurationItemsRequest request, ServerCallContext context)
        {
            byte[] bytes = ReadGetAlarmConfigurationItems(request.Id);
            ReadGetAlarmConfigurationItemsReply readGetAlarmConfigurationItemsReply;

            if (bytes == null)
                readGetAlarmConfigurationItemsReply = new ReadGetAlarmConfigurationItemsReply();
            else
            {
                readGetAlarmConfigurationItemsReply = new ReadGetAlarmConfigurationItemsReply()
                {
                    FileBytes = ByteString.CopyFrom(bytes)
                };
            }

            return Task.FromResult(readGetAlarmConfigurationItemsReply);
        }
        /// <summary>
        /// Disposes and forgets the configuration stream. Unknown ids are ignored, so a repeated
        /// Finalize does no harm.
        /// </summary>
        public override Task<FinalizeGetAlarmConfigurationItemsReply> FinalizeGetAlarmConfigurationItems(FinalizeGetAlarmConfigurationItemsRequest request, ServerCallContext context)
        {
            lock (fileStreamSyviTixems)
            {
                if (fileStreamSyviTixems.ContainsKey(request.Id))
                {
                    MemoryStream memoryStream = fileStreamSyviTixems[request.Id];

                    memoryStream.Flush(); // Always call Flush before you close or dispose of the MemoryStream. 
                    memoryStream.Close();
                    memoryStream.Dispose();
                    memoryStream = null;

                    fileStreamSyviTixems.Remove(request.Id);
                }
            }

            return Task.FromResult(new FinalizeGetAlarmConfigurationItemsReply());
        }

        // Receives the Id of the "file/Dictionary" and read bytes from it - used to stream large files.
        private byte[] ReadGetAlarmConfigurationItems(long id)
        {
            // Same framing as the other two read methods. Here the 16 KB buffer is allocated
            // before the id lookup, so an unknown id still costs one allocation.
            if (fileStreamSyviTixems == null)
                return null;

            byte[] buffer = new byte[1024 * 16]; // 16 KBytes Buffer

            MemoryStream memoryStream;

            lock (fileStreamSyviTixems)
            {
                if (fileStreamSyviTixems.TryGetValue(id, out memoryStream))
                {
                    int readCount = memoryStream.Read(buffer, 2, buffer.Length - 2);
                    while (readCount > 0)
                    {
                        // Create protocol that we have  2 bytes on header that tells how many bytes we have to read that byte packet.
                        buffer[0] = (byte)((readCount & 0xff00) >> 8);
                        buffer[1] = (byte)((readCount & 0x00ff));

                        // we return the bytes here if we have something to read. Otherwise go out of while.
                        byte[] readBytes = new byte[readCount + 2]; // 2 bytes for the header
                        Array.Copy(buffer, readBytes, readCount + 2);
                        return readBytes;
                    }
                }
                else
                    return null;
            }

            return null;
        }

        #endregion

        #region Get/Set Commentary(Alarm Configuration)

        /// <summary>
        /// The empty initial value is always replaced by TagManager's result.
        /// </summary>
        public override Task<GetCommentaryReply> GetCommentary(GetCommentaryRequest request, ServerCallContext context)
        {
            string commentary = "";

            commentary = TagManager.GetCommentary(request.TagName, request.Type);

            return Task.FromResult(new GetCommentaryReply()
            {
                Commentary = commentary
            });
        }

        /// <summary>
        /// Forwards tag, type and text to TagManager. The reply carries no status.
        /// </summary>
        public override Task<SetCommentaryReply> SetCommentary(SetCommentaryRequest request, ServerCallContext context)
        {
            TagManager.SetCommentary(request.TagName, request.Type, request.Commentary);
            return Task.FromResult(new SetCommentaryReply());
        }

        #endregion

        public AlarmsService()
        {
            // The runtime (SharedRunTimeLibrary.RunTimeManager) loads the settings and starts the
            // engines before it hosts this server in-process.
        }

        /// <summary>
        /// Creates the three stream dictionaries once, before any instance or static member is
        /// used. The locks and null checks in the read and finalize methods rely on them being
        /// non-null.
        /// </summary>
        static AlarmsService()
        {
            fileStreamHistory = new Dictionary<long, MemoryStream>();
            fileStreamHistoryStream = new Dictionary<long, MemoryStream>();
            fileStreamSyviTixems = new Dictionary<long, MemoryStream>();
        }
    }
}
