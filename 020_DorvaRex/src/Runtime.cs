/*
 * Implements a BACnet/IP driver: `Connect` builds a UDP `BacnetClient`. It then either targets the
 * configured IP, optionally checking one device instance and re-checking it every 5 seconds, or
 * broadcasts Who-Is and collects I-Am replies into `Node_List`. `Read` and `Write` hand each
 * `DriverItem` to a thread-pool task; `ReadAsync` and `WriteAsync` map the item's object and
 * property names to BACnet ids. Requests go to the configured address, or to one found in
 * `Node_List`, and are serialized by a monitor on the client. Outcomes come back per item through
 * `ReadFinishEvent` or `WriteFinishEvent`, with `Status` 0 on success or a numeric code and null
 * `Values` via `ReadFinish`. `BacnetDispose` clears the client, addresses, node lists, timer and
 * configuration, so `Connect` must run again before reads or writes succeed.
 */
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Threading;
using System.Linq;
using System.Threading.Tasks;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Raised for each finished read, on success and from `ReadFinish` on failure, usually from
        /// a thread-pool task.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent;
        public event WriteFinishHandler WriteFinishEvent;
        /// <summary>
        /// The first argument is a level: the code uses 1 for errors and 4 for informational
        /// messages.
        /// </summary>
        public event SendLogHandler SendLogEvent;

        private BacnetClient bacnetClient = null;
        private Configuration config = null;
        private List<BacNode> Node_List = null;
        private bool connected = false;
        private bool got_error_info = true;
        /// <summary>
        /// Polling timer, created only when a device instance is configured and the first check
        /// succeeds; `BacnetDispose` disposes it.
        /// </summary>
        private Timer t = null;
        /// <summary>
        /// Tri-state discovery flag: null outside `Connect`, false while `Connect` waits for
        /// replies, true once any I-Am has arrived.
        /// </summary>
        private bool? is_iam_online = null;
        /// <summary>
        /// Device ids from every I-Am received, repeats included.
        /// </summary>
        private List<object> id_nodes = null;
        /// <summary>
        /// Set only in direct-IP mode; while it is null, each request looks the address up in
        /// `Node_List` through `CheckFindDevice`.
        /// </summary>
        private BacnetAddress device;
        private BacnetObjectId? device_id = null;

        /// <summary>
        /// Returns 11 for a null configuration, 12 for a port outside 1..65535, 5 when no device
        /// was confirmed, 1 on an exception, and `Errors.SUCCESS` otherwise.
        /// </summary>
        public int Connect(Configuration config)
        {
            if(config == null) return 11;

            if (config.Port < 1 || config.Port > 65535)
            {
                return 12;
            }

            this.config = config;

            try
            {
                // On reconnect the I-Am handler is detached before the old client is disposed, so
                // the old client no longer feeds this instance.
                if (this.bacnetClient != null)
                {
                    this.bacnetClient.OnIam -= new BacnetClient.IamHandler(handler_OnIam);
                    this.bacnetClient.Dispose();
                }

                // False marks discovery as pending; `handler_OnIam` sets it to true.
                this.is_iam_online = false;

                this.bacnetClient = new BacnetClient(new BacnetIpUdpProtocolTransport(config.Port, false, false, 1472, ""), (int)1000, 3);

                if (!string.IsNullOrEmpty(this.config.Ip))
                {
                    this.device = new BacnetAddress(BacnetAddressTypes.IP, this.config.Ip, 0);
                    this.bacnetClient.Start();

                    // A negative `DeviceInstance` counts as connected without contacting any
                    // device.
                    if (this.config.DeviceInstance < 0)
                    {
                        this.connected = true;
                    }
                    else
                    {
                        // `ObtainDevice` reads the device object's name as a reachability test;
                        // the timer repeats it after 5 seconds and every 5 seconds after that,
                        // keeping `connected` current.
                        this.connected = ObtainDevice();

                        if (this.connected)
                            this.t = new Timer(FindDevice, null, 5000, 5000);
                    }
                }
                else
                {
                    // The handler is attached before `Start` and `WhoIs`, so no reply can arrive
                    // unobserved; `WhoIs(-1, -1, ...)` sets no instance range.
                    this.bacnetClient.OnIam += new BacnetClient.IamHandler(handler_OnIam);
                    this.bacnetClient.Start();
                    this.bacnetClient.WhoIs(-1, -1, null, null);

                    // Waits at most 10 × 500 ms, about 5 seconds, and stops at the first I-Am
                    // reply.
                    int count = 0;
                    while (count < 10 && !(this.is_iam_online.HasValue && this.is_iam_online.Value))
                    {
                        Thread.Sleep(500);
                        count++;
                    }

                    this.connected = this.is_iam_online.HasValue && this.is_iam_online.Value;
                }

                // Reset after the wait; later I-Am replies still add nodes but no longer decide
                // the connection result.
                this.is_iam_online = null;

                if (this.connected)
                    SendLogEvent?.Invoke(4, "Bacnet - Connected");

                if (!this.connected) return 5;

                return Errors.SUCCESS;
            }
            catch (Exception e)
            {
                // Any exception tears down all state, including the stored configuration, so
                // `Read` and `Write` then return 13.
                connected = false;
                if (SendLogEvent != null)
                    SendLogEvent(1, $"Bacnet - Unexpected exception on connect: {e.Message}");
                BacnetDispose();
                return 1;
            }

        }

        /// <summary>
        /// Builds `device_id` once from `DeviceInstance` and treats a successful object-name read
        /// as proof the device answers; it writes `connected` itself so the timer callback updates
        /// `IsConnected`.
        /// </summary>
        private bool ObtainDevice() {
            if (this.bacnetClient == null || this.config == null || this.device == null)
                return false;

            if (this.device_id == null && this.config.DeviceInstance >= 0)
                this.device_id = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, (uint)this.config.DeviceInstance);

            this.connected = this.bacnetClient.ReadPropertyRequest(this.device, this.device_id.Value, BacnetPropertyIds.PROP_OBJECT_NAME, out _);
            return this.connected;
        }

        /// <summary>
        /// Timer callback: exceptions are caught here because they would otherwise escape on the
        /// timer thread; a failure marks the driver disconnected.
        /// </summary>
        private void FindDevice(Object i)
        {
            try
            {
                ObtainDevice();
            }
            catch (Exception e)
            {
                this.connected = false;
                SendLogEvent?.Invoke(1, $"Bacnet - Unexpected exception on polling: {e.Message}");
            }
        }

        public int Disconnect()
        {
            try
            {
                BacnetDispose();
                return Errors.SUCCESS;
            }
            catch (Exception e)
            {
                if (SendLogEvent != null)
                    SendLogEvent(1, $"Bacnet - Unexpected exception on disconnect: {e.Message}");
                return 2;
            }
        }

        /// <summary>
        /// False whenever no client exists, whatever `connected` holds.
        /// </summary>
        public bool IsConnected()
        {
            if (bacnetClient == null)
                return false;
            else
                return connected;
        }

        /// <summary>
        /// Clears `connected` first, then releases the client, addresses, discovered nodes, timer
        /// and configuration.
        /// </summary>
        private void BacnetDispose()
        {
            connected = false;

            if (bacnetClient != null)
            {
                bacnetClient.Dispose();
                bacnetClient = null;
            }

            if (this.device_id != null) this.device_id = null;

            this.device = null;

            if (Node_List != null)
            { 
                Node_List.Clear();
                Node_List = null;
            }

            if(id_nodes != null)
            {
                id_nodes.Clear();
                id_nodes = null;
            }

            if (t != null)
            {
                t.Dispose();
                t = null;
            }

            if (config != null) config = null;
        }

        /// <summary>
        /// Returns null for a code missing from `Errors.TableOfErrors`.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];
            else return null;
        }

        /// <summary>
        /// Returns once the tasks are queued, so results arrive later through the events; when not
        /// connected, every item is failed with 13 at once and 13 is returned.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            try
            {

                if (bacnetClient == null || this.config == null)
                {
                    foreach (var i in items)
                    {
                        ReadFinish(i, 13, true);
                    }
                    return 13;
                }

                if (items != null)
                    foreach (DriverItem i in items)
                    {
                        // Items are read concurrently; `ReadRequest` serializes the actual client
                        // calls.
                        Task.Run(()=> ReadAsync(i));
                    }
                return Errors.SUCCESS;
             }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, $"Bacnet - Unexpected exception on read: {ex.Message}");
                return 3;
            }
        }

        /// <summary>
        /// Ends in exactly one finish event except in some cases that raise none: a skipped
        /// Time_Synchronize, an unresolved address, an empty reply, or a System_Parameters item
        /// other than Write_Priority.
        /// </summary>
        public void ReadAsync(DriverItem item)
        {
            try
            {
                // System_Parameters items are answered locally from the client's current write
                // priority, with no network traffic.
                if (item.Object == "System_Parameters")
                {
                    if (item.Property == "Write_Priority" && this.bacnetClient != null)
                    {
                        item.Values = new List<object>() { bacnetClient.WritePriority };
                        item.Status = 0;
                        ReadFinishEvent?.Invoke(item);
                    }
                    return;
                }

                BacnetObjectTypes id_object = BacnetConverterHelper.ConvertBacnetObject(item.Object);

                if (id_object == BacnetObjectTypes.OBJECT_DEVICE && item.Property == "Time_Synchronize")
                {
                    SendLogEvent?.Invoke(1, "The read function of the Time Synchronize of Device was not implemented");
                    return;
                }

                BacnetPropertyIds id_property = BacnetConverterHelper.ConvertBacnetProperty(item.Object, item.Property);

                List<BacnetValue> oPresentValue = new List<BacnetValue>();

                if (!ReadRequest(new BacnetObjectId(id_object, item.Instance), id_property, out oPresentValue))
                    return;

                if (oPresentValue.Count <= 0)
                    return;

                item.Values = new List<object>();

                // An exception schedule becomes a single text value; any other property may expand
                // each returned `BacnetValue` into several objects.
                if (id_property == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)
                {
                    string text = BacnetHelper.ConvertBacnetExceptionSchedule(oPresentValue);

                    item.Values.AddRange(new List<Object> { text });
                }
                else
                {
                    List<object> convert = new List<Object>();

                    foreach (var v in oPresentValue)
                    {
                        convert.AddRange(BacnetHelper.GetValroVoValues(id_property, v));
                    }
                    item.Values.AddRange(convert);
                }

                item.Status = 0;
                ReadFinishEvent?.Invoke(item);
            }
            catch (Exception ex)
            {
                // Maps by message text: "Could not find any device" from `CheckFindDevice` gives
                // 15, messages containing RECOGNIZED_SERVICE give 1, and anything else gives 3.
                SendLogEvent?.Invoke(1, "Bacnet - Unexpected exception on read: " + ex.Message);

                if (ex.Message != null && ex.Message.Contains("Bacnet - Could not find any device"))
                {
                    ReadFinish(item, 15, true);
                }

                else if (ex.Message.Contains("RECOGNIZED_SERVICE"))
                {
                    ReadFinish(item, 1, true);
                    got_error_info = true;
                }

                else
                {
                    ReadFinish(item, 3, true);
                }
                
            }
        }

        /// <summary>
        /// Failures use the same codes as reads: 13 when not connected, 4 when queuing throws.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            try
            {
                if (bacnetClient == null || this.config == null)
                {
                    // `read` is false here, so `ReadFinish` raises `WriteFinishEvent`.
                    foreach (var i in items)
                    {
                        ReadFinish(i, 13, false);
                    }
                    return 13;
                }

                // System-parameter items are queued first so a new write priority is submitted
                // before property writes; the tasks still run concurrently.
                foreach (var i in items.OrderByDescending(i => i.IsSystemParameters))
                {
                    Task.Run(() => {
                        this.WriteAsync(i);
                    });
                }
                return Errors.SUCCESS;
            }
            catch (Exception ex)
            {
                SendLogEvent?.Invoke(1, "Bacnet - Unexpected exception on write: " + ex.Message);
                return 4;
            }
            
        }

        /// <summary>
        /// Reports results through `WriteFinishEvent`: 17 for a bad priority, 14 for a rejected or
        /// unaddressed write, 15 for no device, 1 for RECOGNIZED_SERVICE, 16 for an XmlException
        /// and 4 otherwise.
        /// </summary>
        public void WriteAsync(DriverItem item)
        {
            if (item.Object == "System_Parameters")
            {
                if (item.Property == "Write_Priority" && bacnetClient != null)
                {
                    if (item.Values.Count <= 0)
                        return;

                    if (item.Values[0] == null)
                        return;

                    // Accepts 0..16 after the value's `ToString()` is parsed: "8" sets priority 8,
                    // while "17" or "-1" fail with code 17; a valid priority raises no finish
                    // event.
                    if (!uint.TryParse(item.Values[0].ToString(), out uint priority) || priority >= 17)
                    {
                        ReadFinish(item, 17, false);
                        return;
                    }

                    bacnetClient.WritePriority = priority;
                }
                return;
            }

            var id_object = BacnetConverterHelper.ConvertBacnetObject(item.Object);

            // Accepts a `DateTime` or any string `DateTime.Parse` understands; an empty, null or
            // unparsable value is dropped silently, and no finish event is raised in any case.
            if (id_object == BacnetObjectTypes.OBJECT_DEVICE && item.Property == "Time_Synchronize")
            {
                if (item.Values.Count <= 0 || item.Values[0] == null)
                    return;

                DateTime? date = null;
                if (item.Values[0] is DateTime)
                    date = (DateTime)item.Values[0];
                else
                {
                    try
                    {
                        date = DateTime.Parse(item.Values[0].ToString());
                    }
                    catch { 
                        date = null;
                    }
                }

                if (date.HasValue)
                    WriteSynchronization(date.Value);
                return;
            }

            var id_property = BacnetConverterHelper.ConvertBacnetProperty(item.Object, item.Property);

            try
            {
                // Reported as successful although nothing is sent to the device.
                if (id_property == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)
                {
                    SendLogEvent?.Invoke(1, "Bacnet - Exception Schedule is not implemented yet for write");
                    item.Status = 0;
                    WriteFinishEvent?.Invoke(item);
                    return;
                }

                object convert = BacnetHelper.GetTypedValue(item, id_property);

                // No event is raised when the value cannot be converted.
                if (convert == null)
                    return;

                BacnetValue[] unsigned_value = BacnetHelper.GetBacnetValues(id_property, id_object, convert);

                try
                {
                    // `WriteRequest` returns false only when no address could be resolved; a write
                    // the device refuses arrives here as an exception instead.
                    if (WriteRequest(new BacnetObjectId(id_object, item.Instance), id_property, unsigned_value))
                    {
                        item.Status = 0;
                        WriteFinishEvent?.Invoke(item);
                    }
                    else
                    {
                        ReadFinish(item, 14, false);
                    }
                }
                catch (Exception ex)
                {
                    // Maps by message text: access denied gives 14, a missing device gives 15,
                    // RECOGNIZED_SERVICE gives 1, and anything else is logged and gives 4.
                    if (ex.Message != null && ex.Message.Contains("ERROR_CODE_WRITE_ACCESS_DENIED"))
                    {
                        ReadFinish(item, 14, false);
                    }
                    else if (ex.Message != null && ex.Message.Contains("Bacnet - Could not find any device"))
                    {
                        ReadFinish(item, 15, false);
                    }
                    else if (ex.Message.Contains("RECOGNIZED_SERVICE"))
                    {
                        ReadFinish(item, 1, false);
                        got_error_info = true;
                    }
                    else
                    {
                        SendLogEvent?.Invoke(1, "Bacnet - Unexpected exception on write: " + ex.Message);
                        ReadFinish(item, 4, false);
                    }
                }
            }
            catch (System.Xml.XmlException)
            {
                ReadFinish(item, 16, false);
            }
        }

        /// <summary>
        /// Resolves the target like `WriteRequest`, sends the time synchronization under the client
        /// monitor, and logs and returns false on any failure.
        /// </summary>
        private bool WriteSynchronization(DateTime date) {

            BacnetAddress act_device = null;

            try
            {
                if (this.device == null)
                {
                    act_device = CheckFindDevice(config.DeviceId, config.Ip);
                }
                else
                {
                    act_device = this.device;
                }

                if (act_device == null)
                {
                    return false;
                }

                if (bacnetClient == null)
                {
                    return false;
                }

                // Enter and Exit both use this local reference, so they lock and unlock the same
                // object.
                var client = bacnetClient;

                bool lockTaken = false;

                try
                {
                    Monitor.Enter(client, ref lockTaken);

                    SendLogEvent?.Invoke(4, $"Sending Time Synchronize: {date}");
                    this.bacnetClient.SynchronizeTime(act_device, date);

                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(client);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                var msg = $"Bacnet - Unexpected error at Synchronize Time: '{ex.Message}'";
                SendLogEvent?.Invoke(1, msg);
                return false;

            }
        }

        /// <summary>
        /// Returns false only when no address resolves. A refused write becomes an exception naming
        /// the property and object, and the catch rethrows it so `WriteAsync` can map its message.
        /// </summary>
        private bool WriteRequest(BacnetObjectId object_id, BacnetPropertyIds property, params BacnetValue[] Value)
        {

            BacnetAddress act_device = null;

            bool success = false;

            try
            {


                if (this.device == null)
                {
                    act_device = CheckFindDevice(config.DeviceId, config.Ip);
                }
                else
                {
                    act_device = this.device;
                }

                if (act_device == null)
                {
                    return false;
                }

                var bacnetValues = Value;

                var client = bacnetClient;
                bool lockTaken = false;

                try
                {
                    // The monitor on the client serializes requests from the concurrent item
                    // tasks.
                    Monitor.Enter(client, ref lockTaken);

                    if (!bacnetClient.WritePropertyRequest(act_device, object_id, property, bacnetValues))
                        throw new Exception(String.Format("Bacnet - Failed to write the property {0} from {1}", property.ToString(), object_id.ToString()));

                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(client);
                    }
                }

                success = true;

            }
            catch
            {
                throw;
            }
            return success;
        }

        /// <summary>
        /// Resolves the target address, reads the property under the client monitor and copies the
        /// reply into a new list. An unresolved address returns false with an empty list, while a
        /// failed read throws so `ReadAsync` can map the message.
        /// </summary>
        private bool ReadRequest(BacnetObjectId object_id, BacnetPropertyIds property, out List<BacnetValue> Value)
        {

            BacnetAddress act_device = null;

            if (this.device == null)
            {
                act_device = CheckFindDevice(config.DeviceId, config.Ip);
            }else
            {
                act_device = this.device;
            }

            if (act_device == null)
            {
                Value = new List<BacnetValue>();
                return false;
            }


            IList<BacnetValue> oPresentValue;

            var client = bacnetClient;

            bool lockTaken = false;

            try
            {

                Monitor.Enter(client, ref lockTaken);

                if (!bacnetClient.ReadPropertyRequest(act_device, object_id, property, out oPresentValue))
                    throw new Exception(String.Format("Bacnet - Failed to read the property {0} from {1}", property.ToString(), object_id.ToString()));

            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(client);
                }
            }

            // Copied into a `List` so callers can use `Count` and add to it.
            Value = oPresentValue.ToList();
            return true;

        }

        /// <summary>
        /// Used only when no direct address is set: scans `Node_List` under its lock and returns
        /// the first non-null `getAdd` result. Both failure paths throw a message containing "Could
        /// not find any device", which the callers turn into code 15.
        /// </summary>
        private BacnetAddress CheckFindDevice(uint device_id, string device_ip)
        {
            if (this.Node_List == null || this.Node_List.Count == 0)
            {
                throw new Exception($"Bacnet - Could not find any device '{device_id}' at network'");
            }

            lock (this.Node_List)
            {
                foreach (BacNode node in this.Node_List)
                {
                    var data_info = node.getAdd(device_ip, device_id);

                    if (data_info != null)
                    {
                        return data_info;
                    }
                }
            }

            throw new Exception($"Bacnet - Could not find any device '{device_id}' at network");

        }

        /// <summary>
        /// Shared failure reporter for reads and writes: sets the status code, clears `Values`, and
        /// `read` chooses which event fires.
        /// </summary>
        private void ReadFinish(DriverItem i, int o, bool read)
        {
            if (i == null)
                return;
            i.Status = o;
            i.Values = null;
            if (read)
            {
                // Copying the delegate first means an unsubscribe between the null check and the
                // call cannot cause a null reference.
                ReadFinishHandler func = ReadFinishEvent;
                if (func != null)
                    func(i);
            }
            else
            {
                WriteFinishHandler func = WriteFinishEvent;
                if (func != null)
                    func(i);
            }
        }

        /// <summary>
        /// Runs for every I-Am reply: it records the id, marks discovery successful, and adds a
        /// `BacNode` unless an existing node already matches the address string and device id.
        /// </summary>
        private void handler_OnIam(BacnetClient sender, BacnetAddress adr, uint device_id, uint max_apdu, BacnetSegmentations segmentation, ushort vendor_id)
        {
            if (id_nodes == null)
                id_nodes = new List<object>();
            id_nodes.Add(device_id);

            this.is_iam_online = true;

            if (this.Node_List == null)
            {
                this.Node_List = new List<BacNode>();
            }

            foreach (BacNode node in this.Node_List)
            {
                if (node.getAdd(adr.ToString(), device_id) != null)
                    return;
            }

            Node_List.Add(new BacNode(adr, device_id));
            SendLogEvent?.Invoke(4, $"Bacnet - BacNode available: {adr}.{device_id}");
        }
    }
}
