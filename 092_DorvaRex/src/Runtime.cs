/*
 * Runs a BACnet client for a host program that connects, reads and writes lists of DriverItem, and
 * that gets results through events. Connect builds either a UDP/IP client or an MS/TP client over
 * a serial port or pipe. It then probes a configured device, waits for I-Am replies, or reports
 * connected at once. The client, target address, configuration and discovered nodes stay in fields
 * that Read, Write and the request helpers share. Read batches items into ReadPropertyMultiple
 * requests or queues reads per item, Write always queues writes per item, and Clean drops all
 * connection state.
 */
using System;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Linq;
using System.Threading.Tasks;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Raised with an item once its read ends; Status holds 0 on success or an error code, and
        /// Values holds the decoded values or null.
        /// </summary>
        public delegate void ReadFinishHandler(DriverItem item);
        public delegate void WriteFinishHandler(DriverItem item);
        /// <summary>
        /// Callers in this class pass severity 1 with exceptions and unsupported operations and 4
        /// with progress traces.
        /// </summary>
        public delegate void SendLogHandler(int severity, string message);

        BacnetClient client { get; set; }
        /// <summary>
        /// Set by Connect and set to null by Clean; Read and Write treat a null here as not
        /// connected and answer with code 13.
        /// </summary>
        Configuration _configuration { get; set; }
        /// <summary>
        /// Devices learned from I-Am replies, at most one per address text and device id;
        /// ConfigAdress searches it when server is null.
        /// </summary>
        private List<BacNode> m_bacnetNodes { get; set; } = null;
        bool hideErrors { get; set; } = true;
        /// <summary>
        /// Created only by an IP Connect with a non-negative DeviceInstance; it re-probes the
        /// device every 5 seconds so _isConnected follows the device's replies, and Clean disposes
        /// it.
        /// </summary>
        System.Threading.Timer timerSys;
        bool _isConnected { get; set; } = false;
        /// <summary>
        /// Discovery flag used during Connect: false before discovery, true once Handler_OnIam
        /// runs, and null again when Connect has decided.
        /// </summary>
        bool? whatDeviceIs { get; set; } = null;
        /// <summary>
        /// Device ids from every I-Am reply, appended even when repeated; Clean empties it and sets
        /// it to null.
        /// </summary>
        List<object> GetDeviceProperty { get; set; }
        /// <summary>
        /// Target of property requests; when null, ReadProperty, WriteProperty and TimeSynchronize
        /// fall back to ConfigAdress, and Read and Write replace it with an MS/TP address on every
        /// MS/TP call.
        /// </summary>
        BacnetAddress server { get; set; }
        /// <summary>
        /// Device object id built from DeviceInstance on the first probe and reused by later polls
        /// until Clean clears it.
        /// </summary>
        BacnetObjectId? _deviceId { get; set; } = null;
        ReadFinishHandler _readFinishHandler;

        private WriteFinishHandler _writeFinishHandler;
        private SendLogHandler _sendLogHandler;

        /// <summary>
        /// Handlers are combined in a lock-free loop: a new delegate is built from a snapshot of
        /// the field and stored only if the field still holds that snapshot, else the loop retries,
        /// so concurrent add and remove calls do not drop each other's handlers.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent
        {
            add
            {
                ReadFinishHandler _newEvent, _evtHandler, _evtPrevious;
                do
                {
                    _evtPrevious = _readFinishHandler;
                    _newEvent = (ReadFinishHandler)Delegate.Combine(_evtPrevious, value);
                    _evtHandler = System.Threading.Interlocked.CompareExchange(ref _readFinishHandler, _newEvent, _evtPrevious);
                } while (_evtHandler != _evtPrevious);
            }
            remove
            {
                ReadFinishHandler _newEvent, _evtHandler, _evtPrevious;
                do
                {
                    _evtPrevious = _readFinishHandler;
                    _newEvent = (ReadFinishHandler)Delegate.Remove(_evtPrevious, value);
                    _evtHandler = System.Threading.Interlocked.CompareExchange(ref _readFinishHandler, _newEvent, _evtPrevious);
                } while (_evtHandler != _evtPrevious);
            }
        }
        /// <summary>
        /// Same compare-and-swap pattern as ReadFinishEvent, applied to the write handler field.
        /// </summary>
        public event WriteFinishHandler WriteFinishEvent
        {
            add
            {
                WriteFinishHandler _newEvent, _evtHandler, _evtPrevious;
                do
                {
                    _evtPrevious = _writeFinishHandler;
                    _newEvent = (WriteFinishHandler)Delegate.Combine(_evtPrevious, value);
                    _evtHandler = System.Threading.Interlocked.CompareExchange(ref _writeFinishHandler, _newEvent, _evtPrevious);
                } while (_evtHandler != _evtPrevious);
            }
            remove
            {
                WriteFinishHandler _newEvent, _evtHandler, _evtPrevious;
                do
                {
                    _evtPrevious = _writeFinishHandler;
                    _newEvent = (WriteFinishHandler)Delegate.Remove(_evtPrevious, value);
                    _evtHandler = System.Threading.Interlocked.CompareExchange(ref _writeFinishHandler, _newEvent, _evtPrevious);
                } while (_evtHandler != _evtPrevious);
            }
        }

        /// <summary>
        /// Same compare-and-swap pattern, applied to the log handler field.
        /// </summary>
        public event SendLogHandler SendLogEvent
        {
            add
            {
                SendLogHandler _newEvent, _evtHandler, _evtPrevious;
                do
                {
                    _evtPrevious = _sendLogHandler;
                    _newEvent = (SendLogHandler)Delegate.Combine(_evtPrevious, value);
                    _evtHandler = System.Threading.Interlocked.CompareExchange(ref _sendLogHandler, _newEvent, _evtPrevious);
                } while (_evtHandler != _evtPrevious);
            }
            remove
            {
                SendLogHandler _newEvent, _evtHandler, _evtPrevious;
                do
                {
                    _evtPrevious = _sendLogHandler;
                    _newEvent = (SendLogHandler)Delegate.Remove(_evtPrevious, value);
                    _evtHandler = System.Threading.Interlocked.CompareExchange(ref _sendLogHandler, _newEvent, _evtPrevious);
                } while (_evtHandler != _evtPrevious);
            }
        }

        /// <summary>
        /// Returns 0 when connected, 5 when no device answered, 1 on an exception, 11 for a null
        /// config and 12 for an IP port outside 1 to 65535; an empty Type is handled as IP.
        /// </summary>
        public int Connect(Configuration config)
        {
            if (config == null)
                return 11;

            _sendLogHandler?.Invoke(4, "Bacnet driver v1.1b");

            // The port range is checked only for IP; MS/TP configurations skip it.
            if (config.Type == "IP" || config.Type == "")
            {
                if (config.Port < 1)
                    return 12;
                if (config.Port > 65535)
                    return 12;
            }

            _configuration = config;
            try
            {
                // A repeated Connect disposes the earlier client and detaches its I-Am handler
                // first, so replies to the old client no longer reach the discovery state.
                if (client != null)
                {
                    client.OnIam -= new BacnetClient.IamHandler(Handler_OnIam);
                    client.Dispose();
                }

                // Starting at false lets the wait loop below tell "no reply yet" apart from the
                // true that Handler_OnIam sets.
                whatDeviceIs = false;

                if (_configuration.Type == "IP" || _configuration.Type == "")
                {
                    // The IP client uses a fixed 1000 ms timeout and 3 retries, while the MS/TP
                    // client below takes Timeout and Retries from the configuration.
                    client = new BacnetClient(new BacnetIpUdpProtocolTransport(_configuration.Port, false, false, 1472, ""), 1000, 3);
                }
                else if (_configuration.Type == "MS/TP")
                {
                    // The text after the first three characters is parsed as a number: "COM3"
                    // yields 3, below 1000, so the serial transport is chosen; a name of three
                    // characters or fewer, or one whose suffix does not parse, keeps 0 and also
                    // gets serial, and only a suffix of 1000 or more picks the pipe.
                    int portspeedav = 0;
                    if (config.SerialPort.Length >= 3)
                        Int32.TryParse(_configuration.SerialPort.Substring(3), out portspeedav);

                    BacnetMstpProtocolTransport transport;
                    if (portspeedav < 1000)
                    {
                        _sendLogHandler?.Invoke(4, "Bacnet - connectig MS/TP transport COM");
                        transport = new BacnetMstpProtocolTransport(_configuration.SerialPort, _configuration.BaudRate, _configuration.SourceAddress,
                            _configuration.MaxMaster, _configuration.MaxInfoFrames);
                    }
                    else
                    {
                        _sendLogHandler?.Invoke(4, "Bacnet - connectig MS/TP transport pipe");
                        transport = new BacnetMstpProtocolTransport(new BacnetPipeTransport(_configuration.SerialPort, false), _configuration.SourceAddress,
                            _configuration.MaxMaster, _configuration.MaxInfoFrames);
                    }

                    client = new BacnetClient(transport, _configuration.Timeout, _configuration.Retries);
                    _sendLogHandler?.Invoke(4, "Bacnet - created client MS/TP ");

                    // Clearing Ip sends MS/TP down the branch below that hooks the Who-Is and I-Am
                    // handlers instead of the IP device probe.
                    _configuration.Ip = "";
                }

                // Three ways to connect: an IP address with an optional device probe, MS/TP with
                // immediate success, or IP without an address, which broadcasts Who-Is and waits
                // for a reply.
                if (!string.IsNullOrEmpty(_configuration.Ip))
                {
                    _sendLogHandler?.Invoke(4, "Bacnet - IP: " + _configuration.Ip);

                    // The device address is built from the configured IP text with network number
                    // 0.
                    server = new BacnetAddress(BacnetAddressTypes.IP, _configuration.Ip, 0);

                    client.Start();

                    // A non-negative DeviceInstance makes Connect read the device's system status
                    // once; only a successful read counts as connected and starts the 5-second
                    // poll, while a negative instance reports connected without contacting any
                    // device.
                    if (_configuration.DeviceInstance >= 0)
                    {
                        _isConnected = WhatDeviceIs();
                        if (_isConnected)
                            timerSys = new System.Threading.Timer(new System.Threading.TimerCallback(PollingSuccessfulDetection), null, 5000, 5000);
                    }
                    else
                        _isConnected = true;
                }
                else if (config.Type == "MS/TP")
                {
                    // MS/TP reports connected at once; I-Am replies arriving later fill the node
                    // list.
                    client.OnWhoIs += new BacnetClient.WhoIsHandler(Handler_OnWhoIs);
                    client.OnIam += new BacnetClient.IamHandler(Handler_OnIam);

                    client.Start();

                    _isConnected = true;
                }
                else
                {
                    _sendLogHandler?.Invoke(4, "Bacnet - IP Empty ");

                    client.OnIam += new BacnetClient.IamHandler(Handler_OnIam);

                    client.Start();

                    // Broadcasts Who-Is, then checks up to ten times at 500 ms intervals, about
                    // five seconds in all, for Handler_OnIam to set whatDeviceIs to true; the
                    // first reply ends the wait early.
                    client.WhoIs();

                    for (int retry = 0; retry < 10; retry++)
                    {
                        if (whatDeviceIs.HasValue && whatDeviceIs.Value)
                            break;

                        System.Threading.Thread.Sleep(500);
                    }

                    // A reply within the window means connected; otherwise Connect returns 5.
                    _isConnected = whatDeviceIs ?? false;
                }

                // Reset so that the next Connect starts its discovery from a fresh flag.
                whatDeviceIs = null;

                if (_isConnected)
                    _sendLogHandler?.Invoke(4, "Bacnet - Connected");

                return _isConnected ? 0 : 5;
            }
            catch (Exception ex)
            {
                // Any failure while building or starting the client runs Clean, which also sets
                // _configuration to null, so Read and Write return 13 until a later Connect
                // succeeds.
                _isConnected = false;
                _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on connect: " + ex.Message);
                Clean();
                return 1;
            }
        }
        /// <summary>
        /// Probes the device by reading PROP_SYSTEM_STATUS from server, discards the values and
        /// stores the outcome in _isConnected; with no client, configuration or server it returns
        /// false and leaves _isConnected unchanged.
        /// </summary>
        private bool WhatDeviceIs()
        {
            bool retVal;
            IList<BacnetValue> values;
            if (client == null)
                return false;
            if (_configuration == null)
                return false;
            if (server == null)
                return false;

            if (!_deviceId.HasValue && (_configuration.DeviceInstance >= 0))
            {
                // The guard keeps negative instances out of the unsigned cast; instance 1234, for
                // example, becomes device object 1234.
                _deviceId = new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, (uint)_configuration.DeviceInstance);
            }

            retVal = client.ReadPropertyRequest(server, _deviceId.Value, BacnetPropertyIds.PROP_SYSTEM_STATUS, out values);
            _isConnected = retVal;
            return retVal;
        }

        /// <summary>
        /// Timer callback on a thread-pool thread; exceptions are caught here because one escaping
        /// a timer callback would end the process, and a failed probe marks the driver
        /// disconnected.
        /// </summary>
        private void PollingSuccessfulDetection(object state)
        {
            try
            {
                WhatDeviceIs();
            }
            catch (Exception ex)
            {
                _isConnected = false;
                _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on polling: " + ex.Message);
            }
        }
        /// <summary>
        /// Returns 0 after Clean or 2 if Clean throws; Clean tests each field before use, so this
        /// works without a prior Connect.
        /// </summary>
        public int Disconnect()
        {
            try
            {
                Clean();
            }
            catch (Exception ex)
            {
                _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on disconnect: " + ex.Message);

                return 2;
            }
            return 0;
        }
        /// <summary>
        /// A null client reads as disconnected, whatever _isConnected last held.
        /// </summary>
        public bool IsConnected()
        {
            if (client == null)
                return false;
            return _isConnected;
        }

        /// <summary>
        /// Clean resets all per-connection state: the client, the device address, the discovered
        /// nodes, the configuration, the polling timer, the I-Am device list and the cached device id.
        /// </summary>
        private void Clean()
        {
            _isConnected = false;

            if (client != null)
            {
                client.Dispose();
                client = null;
            }
            server = null;

            if (m_bacnetNodes != null)
                m_bacnetNodes.Clear();
            m_bacnetNodes = null;

            _configuration = null;

            if (timerSys != null)
            {
                timerSys.Dispose();
                timerSys = null;
            }
            if (GetDeviceProperty != null)
            {
                GetDeviceProperty.Clear();
                GetDeviceProperty = null;
            }

            if (_deviceId.HasValue)
                _deviceId = null;
        }

        /// <summary>
        /// Turns a code returned by Connect, Read or Write, or placed in DriverItem.Status, into
        /// text from Errors.TableOfErrors; unknown codes give null.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            if (Errors.TableOfErrors.ContainsKey(error))
                return Errors.TableOfErrors[error];
            else
                return null;
        }

        /// <summary>
        /// Returns 13 when not connected, 7 for a MaxProps below 1 in multi-property mode, 3 when
        /// an exception escapes, and 0 otherwise. In single-property mode 0 only means the reads
        /// were queued, and results arrive later through ReadFinishEvent; the config argument, not
        /// the stored configuration, decides addressing and batching.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            try
            {
                if ((client == null) || (_configuration == null))
                {
                    foreach (DriverItem current in items) { DriverItemComplete(current, 13, true); }


                    return 13;
                }

                // For MS/TP every call retargets server to the one-byte MAC on config.Network,
                // replacing any earlier address.
                if (config.Type == "MS/TP")
                {
                    var adrr = new byte[1];
                    adrr[0] = config.MAC;
                    _sendLogHandler?.Invoke(4, "Bacnet - Read MS/TP init - Bacnet Address MAC: " + config.MAC + " - Network : " + config.Network);

                    server = new BacnetAddress(BacnetAddressTypes.MSTP, config.Network, adrr);
                }

                if (config.MultiProp == true)
                {
                    if (config.MaxProps <= 0)
                    {
                        _sendLogHandler?.Invoke(4, $"Bacnet - The 'Max Properties per Request' configuration has an invalid value: {config.MaxProps}");

                        foreach (DriverItem current in items)
                        {
                            DriverItemComplete(current, 7, true);
                        }

                        return 7;
                    }

                    int k = 0;
                    List<List<DriverItem>> requestGroups = new List<List<DriverItem>>();

                    // separating the items in multiple request lists
                    for (k = 0; k < items.Count; k += config.MaxProps)
                    {
                        // With 10 items and MaxProps 4, k takes 0, 4 and 8 and the groups hold 4,
                        // 4 and 2 items; Math.Min trims the last range so GetRange never runs past
                        // the end of the list.
                        requestGroups.Add(items.GetRange(k, Math.Min(config.MaxProps, items.Count - k)));
                    }

                    // reading the values (multi prop)
                    foreach (List<DriverItem> ri in requestGroups)
                    {
                        BacnetReadAccessSpecification[] rps = new BacnetReadAccessSpecification[ri.Count];

                        k = 0;
                        foreach (DriverItem riitem in ri)
                        {
                            // Each array slot has its fields set in place, and each spec asks for
                            // one property of one object, with BACNET_ARRAY_ALL requesting the
                            // whole value rather than a single array index.
                            rps[k].objectIdentifier = new BacnetObjectId(BacnetConverterHelper.ConvertBacnetObject(riitem.Object), riitem.Instance);
                            rps[k].propertyReferences = new BacnetPropertyReference[1];
                            rps[k].propertyReferences[0] = new BacnetPropertyReference((uint)BacnetConverterHelper.ConvertBacnetProperty(riitem.Object, riitem.Property), System.IO.BACnet.Serialize.ASN1.BACNET_ARRAY_ALL);
                            k++;

                        }


                        IList<BacnetReadAccessResult> Values = null;
                        bool readOk;
                        try
                        {
                            // One ReadPropertyMultiple request per group; an exception is logged
                            // and treated like a refused read, so the remaining groups still run.
                            readOk = client.ReadPropertyMultipleRequest(server, rps, out Values);
                        }
                        catch (Exception ex)
                        {
                            _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on read: " + ex.Message);
                            readOk = false;
                        }
                        // A failed group completes all its items with status 3 and moves on, and
                        // the method still returns 0 overall.
                        if (!readOk || Values == null)
                        {
                            foreach (DriverItem riitem in ri)
                            {
                                DriverItemComplete(riitem, 3, true);
                            }
                            continue;
                        }
                        _sendLogHandler?.Invoke(4, "Bacnet - Multiprop Values.Count : " + Values.Count);

                        // Results are matched to items by position, the k-th result to the k-th
                        // item, and checked by object type and instance; a mismatch gives status 6
                        // and leaves Values as an empty list.
                        if (Values.Count > 0)
                        {
                            k = 0;
                            foreach (DriverItem riitem in ri)
                            {
                                BacnetObjectTypes value = Values[k].objectIdentifier.type;
                                uint value2 = Values[k].objectIdentifier.instance;
                                riitem.Values = new List<object>();
                                if (BacnetConverterHelper.ConvertBacnetObject(riitem.Object) == value && riitem.Instance == value2)
                                {
                                    BacnetPropertyIds pId = BacnetConverterHelper.ConvertBacnetProperty(riitem.Object, riitem.Property);
                                    // Only values[0], the first property result of the object, is
                                    // decoded, matching the single property reference each spec
                                    // asked for.
                                    foreach (BacnetValue value4 in Values[k].values[0].value)
                                    {
                                        List<object> valroVoValues = BacnetHelper.GetValroVoValues(pId, value4);
                                        riitem.Values.AddRange(valroVoValues);
                                    }

                                    riitem.Status = 0;
                                    _readFinishHandler?.Invoke(riitem);
                                }
                                else
                                {
                                    _sendLogHandler?.Invoke(4, "Bacnet - Multiprop Bacnet ObjectID: " + value + " not found : " + riitem.Object);

                                    riitem.Status = 6;

                                    _readFinishHandler?.Invoke(riitem);
                                }
                                k++;
                            }
                        }

                    }
                    _sendLogHandler?.Invoke(4, "Bacnet - Read Multiprop finish");

                    return 0;
                }
                else
                {
                    // Per-item reads run on a thread-pool task, so Read returns 0 before any value
                    // arrives and outcomes show only through ReadFinishEvent or the log.
                    if (items != null)
                    {
                        Task.Run(() => { ReadAllAsync(items); });
                    }

                    _sendLogHandler?.Invoke(4, "Bacnet - Read finish");

                    return 0;
                }
            }
            catch (Exception ex)
            {
                _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on read: " + ex.Message);

                return 3;
            }
        }

        /// <summary>
        /// Reads the items one after another on the calling thread through ReadAsync; Read calls it
        /// inside Task.Run, so the sequence keeps list order but runs off the caller's thread.
        /// </summary>
        public void ReadAllAsync(List<DriverItem> items)
        {
            if (items == null)
                return;

            foreach (var item in items)
            {
                ReadAsync(item);
            }
        }

        /// <summary>
        /// Reads one item and raises ReadFinishEvent with decoded values. ReadProperty signals a
        /// failed request by throwing, and the catch maps the message text to a status: 15 when
        /// ConfigAdress found no device, 1 for text containing RECOGNIZED_SERVICE, and 3 otherwise.
        /// </summary>
        public void ReadAsync(DriverItem item)
        {
            try
            {
                if (item.Object == "System_Parameters")
                {
                    // Write_Priority is answered from the client's current setting with no network
                    // request; other System_Parameters properties, or a null client, return with
                    // no event.
                    if (item.Property == "Write_Priority" && client != null)
                    {
                        item.Values = new List<object>();
                        item.Values.Add(client.WritePriority);
                        item.Status = 0;

                        _readFinishHandler?.Invoke(item);
                    }

                    return;
                }

                BacnetObjectTypes objectId = BacnetConverterHelper.ConvertBacnetObject(item.Object);

                if (objectId == BacnetObjectTypes.OBJECT_DEVICE && item.Property == "Time_Synchronize")
                {
                    _sendLogHandler?.Invoke(1, "Bacnet - The read function of the Time Synchronize of Device was not implemented");
                    return;
                }

                BacnetPropertyIds propertyId = BacnetConverterHelper.ConvertBacnetProperty(item.Object, item.Property);

                List<BacnetValue> Value;
                // ReadProperty returns false only when no address is known, and then the item gets
                // no event; an empty value list likewise returns with no event.
                if (!ReadProperty(new BacnetObjectId(objectId, item.Instance), propertyId, out Value))
                    return;

                if (Value.Count <= 0)
                    return;

                item.Values = new List<object>();

                // Exception schedules are folded into one string by BacnetHelper, while other
                // properties add every decoded value from every BacnetValue in order.
                if (propertyId == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)
                {
                    string value = BacnetHelper.ConvertBacnetExceptionSchedule(Value);
                    item.Values.Add(value);
                }
                else
                {
                    foreach (BacnetValue value2 in Value)
                    {
                        IList<object> valroVoValues = BacnetHelper.GetValroVoValues(propertyId, value2);
                        item.Values.AddRange(valroVoValues);
                    }
                }
                item.Status = 0;

                _readFinishHandler?.Invoke(item);
            }
            catch (Exception ex)
            {
                _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on read: " + ex.Message);

                // Matching on message text ties this branch to the exact wording thrown by
                // ConfigAdress.
                if (ex.Message.Contains("Bacnet - Could not find any device"))
                {
                    DriverItemComplete(item, 15, true);
                }
                else if (ex.Message.Contains("RECOGNIZED_SERVICE"))
                {
                    DriverItemComplete(item, 1, true);
                    hideErrors = true;
                }
                else
                {
                    DriverItemComplete(item, 3, true);
                }
            }
        }
        /// <summary>
        /// Returns 13 with every item completed as 13 when not connected, 4 if queuing throws, and
        /// otherwise 0 once each item's write is queued; outcomes arrive later through
        /// WriteFinishEvent.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            try
            {
                if ((client == null) || (_configuration == null))
                {
                    foreach (DriverItem current in items)
                    {
                        DriverItemComplete(current, 13, false);
                    }
                    return 13;
                }

                if (config.Type == "MS/TP")
                {
                    var adrr = new byte[1];
                    adrr[0] = config.MAC;
                    _sendLogHandler?.Invoke(4, "Bacnet - Write Bacnet Address MAC: " + config.MAC + " - Network : " + config.Network);

                    server = new BacnetAddress(BacnetAddressTypes.MSTP, config.Network, adrr);
                }

                // OrderByDescending puts items with IsSystemParameters true first, so a
                // Write_Priority change is queued ahead of the property writes of the same call.
                IOrderedEnumerable<DriverItem> sortedItems = items.OrderByDescending(it => it.IsSystemParameters);
                foreach (var item in sortedItems)
                {
                    // Since C# 5 the foreach variable is a fresh variable on each pass, so each
                    // lambda captures its own item.
                    Task.Run(() => { WriteAsync(item); });
                }

                return 0;
            }
            catch (Exception ex)
            {
                _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on write: " + ex.Message);

                return 4;
            }
        }
        /// <summary>
        /// Writes one item: Write_Priority changes the client's priority locally, a device
        /// Time_Synchronize sends a time sync, and other properties are converted by BacnetHelper
        /// and written through WriteProperty. Failures map to 14 for a false result or
        /// access-denied text, 15 when no device was found, 1 for RECOGNIZED_SERVICE text, 16 for
        /// an XmlException and 4 otherwise.
        /// </summary>
        public void WriteAsync(DriverItem item)
        {
            DateTime? dateTime;
            object value;

            if (item.Object == "System_Parameters")
            {
                if (item.Property == "Write_Priority")
                {
                    // not possible to set the priority without a client connection
                    if (client == null)
                        return;

                    if (item.Values.Count <= 0)
                        return;

                    if (item.Values[0] == null)
                        return;

                    uint newPriority;
                    if (uint.TryParse(item.Values[0].ToString(), out newPriority))
                    {
                        // Priorities 0 to 16 are accepted: "8" parses and is applied, while "17"
                        // or "high" completes the item with status 17; a successful change raises
                        // no WriteFinishEvent.
                        if (newPriority < 17)
                        {
                            client.WritePriority = newPriority;
                            return;
                        }
                        else
                        {
                            DriverItemComplete(item, 17, false);
                            return;
                        }
                    }
                    else
                    {
                        DriverItemComplete(item, 17, false);
                        return;
                    }
                }

                return;
            }

            BacnetObjectTypes objectType = BacnetConverterHelper.ConvertBacnetObject(item.Object);

            if (objectType == BacnetObjectTypes.OBJECT_DEVICE && item.Property == "Time_Synchronize")
            {
                if (item.Values.Count <= 0)
                    return;

                if (item.Values[0] == null)
                    return;

                object value2 = item.Values[0];
                // Accepts a DateTime directly or any text that DateTime.Parse understands under
                // the current culture; text that fails to parse ends the write with no event.
                if (value2 is DateTime)
                {
                    var value3 = (DateTime)value2;
                    dateTime = value3;
                }
                else
                {
                    try
                    {
                        // checking if the value is a datetime - possible char conversion
                        dateTime = DateTime.Parse(item.Values[0].ToString());
                    }
                    catch
                    {
                        dateTime = null;
                    }
                }

                // The result of TimeSynchronize is not passed on, and the item gets no event.
                if (dateTime.HasValue)
                    TimeSynchronize(dateTime.Value);

                return;
            }

            BacnetPropertyIds propertyID = BacnetConverterHelper.ConvertBacnetProperty(item.Object, item.Property);

            try
            {
                if (propertyID == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)
                {
                    _sendLogHandler?.Invoke(1, "Bacnet - Exception Schedule is not implemented yet for write");
                    item.Status = 0;
                    _writeFinishHandler?.Invoke(item);

                    return;
                }

                value = BacnetHelper.GetTypedValue(item, propertyID);

                // A null from GetTypedValue ends the write with no event.
                if (value == null)
                    return;

                BacnetValue[] bacnetValues = BacnetHelper.GetBacnetValues(propertyID, objectType, value);

                try
                {
                    if (WriteProperty(new BacnetObjectId(objectType, item.Instance), propertyID, bacnetValues))
                    {
                        item.Status = 0;

                        // Copying the handler to a local means a subscriber removed on another
                        // thread between the null check and the call cannot cause a null call.
                        WriteFinishHandler writeFinishHandler = _writeFinishHandler;
                        if (writeFinishHandler != null)
                        {
                            writeFinishHandler(item);
                        }
                    }
                    else
                    {
                        DriverItemComplete(item, 14, false);

                    }
                }
                catch (Exception ex)
                {
                    // These checks match the message text of exceptions thrown by WriteProperty,
                    // ConfigAdress or the client library, so changing that wording changes the
                    // status codes.
                    if (ex.Message.Contains("ERROR_CODE_WRITE_ACCESS_DENIED"))
                    {
                        DriverItemComplete(item, 14, false);
                    }
                    else if (ex.Message.Contains("Bacnet - Could not find any device"))
                    {
                        DriverItemComplete(item, 15, false);
                    }
                    else if (ex.Message.Contains("RECOGNIZED_SERVICE"))
                    {
                        DriverItemComplete(item, 1, false);
                        hideErrors = true;
                    }
                    else
                    {
                        _sendLogHandler?.Invoke(1, "Bacnet - Unexpected exception on write: " + ex.Message);

                        DriverItemComplete(item, 4, false);
                    }
                }

            }
            catch (System.Xml.XmlException)
            {
                // An XmlException raised anywhere in the outer try, conversion included, gives
                // status 16.
                DriverItemComplete(item, 16, false);

            }
        }

        /// <summary>
        /// Sends a time sync to server, or to the address ConfigAdress finds, while holding the
        /// client lock. It returns false when an exception is thrown, including ConfigAdress's "not
        /// found", and true when the sync was sent or when there is no client.
        /// </summary>
        private bool TimeSynchronize(DateTime value)
        {
            bool retVal = false;
            try
            {
                BacnetAddress adr;
                if (server != null)
                    adr = server;
                else
                    adr = ConfigAdress(_configuration.DeviceId, _configuration.Ip);

                if (adr == null)
                    return false;

                if (client != null)
                {
                    BacnetClient bacnetClient = client;
                    bool lockTaken = false;
                    try
                    {
                        // Locking on the client instance serializes this call with ReadProperty
                        // and WriteProperty, which lock the same object, so parallel tasks do not
                        // interleave requests on one client.
                        System.Threading.Monitor.Enter(bacnetClient, ref lockTaken);

                        // Send TimeSync
                        string msg = String.Format("Sending Time Synchronize: {0}", value);
                        _sendLogHandler?.Invoke(4, msg);

                        client.SynchronizeTime(adr, value, null);
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            System.Threading.Monitor.Exit(bacnetClient);
                        }
                    }
                }

                retVal = true;
            }
            catch (Exception ex)
            {
                string msg = String.Format("Bacnet - Unexpected error at Synchronize Time: '{0}'", ex.Message);
                _sendLogHandler?.Invoke(1, msg);

                retVal = false;
            }

            return retVal;

        }
        /// <summary>
        /// Writes the values to one property while holding the client lock and returns true. A
        /// refused request becomes an exception naming the property and object, and errors from
        /// ConfigAdress propagate too, since the catch only rethrows; WriteAsync relies on both by
        /// matching message text.
        /// </summary>
        private bool WriteProperty(BacnetObjectId objId, BacnetPropertyIds propertyID, params BacnetValue[] Value)
        {
            BacnetValue[] values = Value;

            bool retVal = false;

            try
            {
                BacnetAddress adr;
                if (server == null)
                    adr = ConfigAdress(_configuration.DeviceId, _configuration.Ip);
                else
                    adr = server;

                if (adr != null)
                {
                    // The lock target is read once into a local, so Enter and Exit use the same
                    // object even if the field is replaced in between.
                    BacnetClient bacnetClient = client;
                    bool lockTaken = false;
                    try
                    {
                        System.Threading.Monitor.Enter(bacnetClient, ref lockTaken);
                        if (!client.WritePropertyRequest(adr, objId, propertyID, values))
                        {
                            throw new Exception(String.Format("Bacnet - Failed to write the property {0} from {1}", propertyID.ToString(), objId.ToString()));
                        }
                    }
                    finally
                    {
                        if (lockTaken)
                        {
                            System.Threading.Monitor.Exit(bacnetClient);
                        }
                    }

                    retVal = true;
                }
            }
            catch
            {
                throw;
            }

            return retVal;
        }

        void Handler_OnWhoIs(BacnetClient sender, BacnetAddress adr, int lowLimit, int highLimit)
        {
        }

        /// <summary>
        /// Runs for each I-Am reply: records the device id, sets whatDeviceIs for Connect's wait
        /// loop, and adds a BacNode unless an existing node's getAdd gives a non-null address for
        /// this address text and id. A second reply from the same device returns early, so the node
        /// list gains no duplicate while GetDeviceProperty grows on every reply.
        /// </summary>
        void Handler_OnIam(BacnetClient sender, BacnetAddress adr, uint device_id, uint maxAPDU, BacnetSegmentations segmentation, ushort vendorID)
        {
            _sendLogHandler?.Invoke(4, "Bacnet - Handler_OnIam");

            if (GetDeviceProperty == null)
                GetDeviceProperty = new List<object>();

            GetDeviceProperty.Add(device_id);

            whatDeviceIs = true;

            if (m_bacnetNodes == null)
                m_bacnetNodes = new List<BacNode>();

            foreach (BacNode node in m_bacnetNodes)
            {
                if ((object.ReferenceEquals(node.getAdd(adr.ToString(), device_id), null)))
                    continue;
                else
                    return;
            }

            m_bacnetNodes.Add(new BacNode(adr, device_id));

            _sendLogHandler?.Invoke(4, "Bacnet - BacNode available: " + adr + "." + device_id);
        }

        /// <summary>
        /// Reads one property while holding the client lock and copies the values into a new list.
        /// It returns false only when no address is available and throws when the request fails, so
        /// ReadAsync can map the message to a status; Value is set to an empty list first, so it is
        /// never null on return.
        /// </summary>
        private bool ReadProperty(BacnetObjectId objId, BacnetPropertyIds propertyID, out List<BacnetValue> Value)
        {
            BacnetAddress adr = null;
            IList<BacnetValue> values = null;

            BacnetPropertyIds nPropertyID = propertyID;

            Value = new List<BacnetValue>();

            if (server != null)
            {
                adr = server;
            }
            else
            {
                adr = ConfigAdress(_configuration.DeviceId, _configuration.Ip);
            }

            if (adr == null)
            {
                _sendLogHandler?.Invoke(4, "Bacnet - ReadScalarValue adr null");

                return false;
            }

            BacnetClient bcc = client;
            bool lockWasTaken = false;
            try
            {
                // Holding the same client lock as writes and time syncs keeps concurrent tasks
                // from sharing one client request at a time.
                System.Threading.Monitor.Enter(bcc, ref lockWasTaken);


                if (client.ReadPropertyRequest(adr, objId, nPropertyID, out values))
                {
                    _sendLogHandler?.Invoke(4, "Bacnet - ReadScalarValue _client.ReadPropertyRequest ok :" + adr.ToString() + " - " + objId.ToString() + " - " + nPropertyID.ToString());

                }
                else
                    throw new Exception(String.Format("Bacnet - Failed to read the property {0} from {1}", nPropertyID.ToString(), objId.ToString()));

            }
            finally
            {
                if (lockWasTaken)
                {
                    System.Threading.Monitor.Exit(bcc);
                }
            }
            Value = values.ToList<BacnetValue>();

            return true;
        }

        /// <summary>
        /// Returns the first non-null address that a discovered node's getAdd gives for ip and
        /// deviceNetwork, enumerating while holding a lock on the list object. With no nodes, or no
        /// match, it throws text containing "Could not find any device", which ReadAsync and
        /// WriteAsync turn into status 15.
        /// </summary>
        private BacnetAddress ConfigAdress(uint deviceNetwork, String ip)
        {
            BacnetAddress returnAddress = null;


            if (m_bacnetNodes == null || m_bacnetNodes.Count == 0)
                throw new Exception(String.Format("Bacnet - Could not find any device '{0}' at network'", deviceNetwork));

            List<BacNode> nodes = m_bacnetNodes;
            bool liked = false;
            try
            {
                System.Threading.Monitor.Enter(nodes, ref liked);

                foreach (BacNode node in m_bacnetNodes)
                {
                    returnAddress = node.getAdd(ip, deviceNetwork);
                    if (returnAddress != null)
                        return returnAddress;
                }
            }
            finally
            {
                if (liked == true)
                    System.Threading.Monitor.Exit(nodes);
            }

            throw new Exception(String.Format("Bacnet - Could not find any device '{0}' at network", deviceNetwork));
        }

        /// <summary>
        /// Sets the given status, clears Values to null and raises the read or the write event, as
        /// chosen by isRead; a null item is ignored.
        /// </summary>
        void DriverItemComplete(DriverItem item, int status, bool isRead = true)
        {
            if (item == null)
                return;

            item.Status = status;
            item.Values = null;

            if (isRead)
                _readFinishHandler?.Invoke(item);
            else
                _writeFinishHandler?.Invoke(item);
        }
    }
}
