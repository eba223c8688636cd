/*
 * Reads and writes PLC tags through libplctag for lists of DriverItem requests, and reports each
 * item's outcome through events. Connect only stores the configuration and creates empty caches.
 * Each tag is created and initialized the first time Read or Write meets its item, then reused
 * from the tags dictionary. Read and Write start an asynchronous operation per item and poll its
 * status until it leaves Pending, then unpack or pack Quantity elements at offsets of index times
 * element size. Disconnect disposes the cached tags and clears the configuration, so Read and
 * Write return immediately until Connect runs again.
 */
using libplctag;
using libplctag.DataTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Backing field for ReadFinishEvent. It is invoked once per item by Read, and by
        /// SetItemError when isRead is true.
        /// </summary>
        private ReadFinishHandler readFinishHandler;

        /// <summary>
        /// Backing field for WriteFinishEvent. It is invoked on a successful write and by
        /// SetItemError when isRead is false.
        /// </summary>
        private WriteFinishHandler writeFinishHandler;

        private SendLogHandler sendLogHandler;

        /// <summary>
        /// Cache of initialized tags, keyed by item, so lookups depend on DriverItem's equality. It
        /// is null before Connect and after Disconnect, and Read and Write treat null as not
        /// connected.
        /// </summary>
        private Dictionary<DriverItem, Tag> tags;

        private Dictionary<DriverItem, Tag<StringPlcMapper, string>> stringTags;

        /// <summary>
        /// Set by Connect and cleared by ReleaseTags. InitializeTag takes the gateway address and
        /// timeout from it.
        /// </summary>
        private Configuration configuration;

        /// <summary>
        /// Lock object for InitializeTag. ReleaseTags sets it to null, which is why Connect
        /// recreates it.
        /// </summary>
        private object syncRoot;

        /// <summary>
        /// The add and remove accessors update the delegate field without a lock. They read the
        /// current delegate, build the combined or reduced one, and publish it with
        /// CompareExchange. If another thread changed the field in between, the exchange returns a
        /// different value and the loop retries with that value.
        /// </summary>
        public event ReadFinishHandler ReadFinishEvent
        {
            [CompilerGenerated]
            add
            {
                ReadFinishHandler l = null;
                ReadFinishHandler n = null;
                ReadFinishHandler o = this.readFinishHandler;
                do
                {
                    l = o;
                    n = (ReadFinishHandler)Delegate.Combine(l, value);
                    o = Interlocked.CompareExchange(ref readFinishHandler, n, l);
                }
                while (o != l);
            }
            [CompilerGenerated]
            remove
            {
                ReadFinishHandler l = null;
                ReadFinishHandler m = null;
                ReadFinishHandler n = this.readFinishHandler;
                do
                {
                    l = n;
                    m = (ReadFinishHandler)Delegate.Remove(l, value);
                    n = Interlocked.CompareExchange(ref this.readFinishHandler, m, l);
                }
                while (n != l);
            }
        }

        /// <summary>
        /// Same lock-free CompareExchange retry loop as ReadFinishEvent, applied to
        /// writeFinishHandler.
        /// </summary>
        public event WriteFinishHandler WriteFinishEvent
        {
            [CompilerGenerated]
            add
            {
                WriteFinishHandler m = null;
                WriteFinishHandler n = null;
                WriteFinishHandler o = this.writeFinishHandler;
                do
                {
                    m = o;
                    n = (WriteFinishHandler)Delegate.Combine(m, value);
                    o = Interlocked.CompareExchange(ref this.writeFinishHandler, n, m);

                } while (o != m);
            }
            [CompilerGenerated]
            remove
            {
                WriteFinishHandler m = null;
                WriteFinishHandler n = null;
                WriteFinishHandler o = this.writeFinishHandler;
                do
                {
                    m = o;
                    n = (WriteFinishHandler)Delegate.Remove(m, value);
                    o = Interlocked.CompareExchange(ref writeFinishHandler, n, m);

                } while (o != m);
            }
        }

        /// <summary>
        /// Same lock-free CompareExchange retry loop, applied to sendLogHandler. Most messages here
        /// use level 1 or level 4.
        /// </summary>
        public event SendLogHandler SendLogEvent
        {
            [CompilerGenerated]
            add
            {
                SendLogHandler l = null;
                SendLogHandler m = null;
                SendLogHandler n = sendLogHandler;
                do
                {
                    l = n;
                    m = (SendLogHandler)Delegate.Combine(l, value);
                    n = Interlocked.CompareExchange(ref sendLogHandler, m, l);

                } while (n != l);
            }
            [CompilerGenerated]
            remove
            {
                SendLogHandler l = null;
                SendLogHandler m = null;
                SendLogHandler n = sendLogHandler;
                do
                {
                    l = n;
                    m = (SendLogHandler)Delegate.Remove(l, value);
                    n = Interlocked.CompareExchange(ref sendLogHandler, m, l);

                } while (n != l);
            }
        }

        public Runtime()
        {
            syncRoot = new object();
        }

        /// <summary>
        /// Does no network work and always returns 0. It only stores the configuration and creates
        /// empty tag caches, and tags are created later on first use. Calling it after Disconnect
        /// restores syncRoot, which ReleaseTags set to null.
        /// </summary>
        public int Connect(Configuration config)
        {
            if (syncRoot == null)
            {
                syncRoot = new object();
            }
            configuration = config;
            tags = new Dictionary<DriverItem, Tag>();
            stringTags = new Dictionary<DriverItem, Tag<StringPlcMapper, string>>();
            return 0;
        }

        /// <summary>
        /// True only between Connect and Disconnect, because ReleaseTags nulls both configuration
        /// and tags.
        /// </summary>
        public bool IsConnected()
        {
            if (configuration == null)
            {
                return false;
            }
            return tags != null;
        }

        /// <summary>
        /// Always returns 0. An exception thrown while releasing tags is logged at level 1 and
        /// swallowed, so the caller never sees it.
        /// </summary>
        public int Disconnect()
        {
            try
            {
                ReleaseTags();
            }
            catch (Exception ex)
            {
                Runtime.SendLogHandler logHandler = sendLogHandler;
                if (logHandler != null)
                {
                    logHandler(1, "Omron-njnx - Unexpected exception on disconnect: " + ex.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// Numeric tags are aborted before disposal, so any pending read or write is cancelled
        /// first. String tags are only disposed.
        /// </summary>
        private void ReleaseTags()
        {
            if (tags != null)
            {
                using (Dictionary<DriverItem, Tag>.Enumerator enumerator = tags.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<DriverItem, Tag> entry = enumerator.Current;
                        entry.Value.Abort();
                        entry.Value.Dispose();
                    }
                }
                tags.Clear();
                tags = null;
            }
            if (stringTags != null)
            {
                using (Dictionary<DriverItem, Tag<StringPlcMapper, string>>.Enumerator enumerator2 = stringTags.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        KeyValuePair<DriverItem, Tag<StringPlcMapper, string>> entry2 = enumerator2.Current;
                        entry2.Value.Dispose();
                    }
                }
                stringTags.Clear();
                stringTags = null;
            }
            // Clearing configuration and tags makes IsConnected false and makes Read and Write
            // return 0 at once.
            configuration = null;
            if (syncRoot != null)
            {
                syncRoot = null;
            }
        }

        /// <summary>
        /// Looks the code up in the shared error catalog and returns null for an unknown code.
        /// ContainsKey followed by TryGetValue gives the same result that TryGetValue alone would.
        /// </summary>
        public string GetErrorInfo(int error)
        {
            string value = default(string);
            if (Errors.ErrorCatalog.Messages.ContainsKey(error) && Errors.ErrorCatalog.Messages.TryGetValue(error, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Processes every item in order and always returns 0. Per-item results are delivered
        /// through ReadFinishEvent, never through the return value. The config argument is not
        /// used, and the stored configuration is used instead.
        /// </summary>
        public int Read(Configuration config, List<DriverItem> items)
        {
            if (configuration == null || tags == null || items == null)
            {
                return 0;
            }
            sendLogHandler?.Invoke(4, $"Starting read Omron-njnx items from document '{(configuration == null ? "" : configuration.Ip)}'");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            foreach (DriverItem item in items)
            {
                try
                {
                    // Items without a cached tag are initialized on demand. If initialization
                    // fails the item is reported with status 35 and skipped, and the next item is
                    // tried.
                    if (!tags.ContainsKey(item) && !InitializeTag(item))
                    {
                        SetItemError(item, 35, isRead: true);
                        continue;
                    }
                    Tag tag = tags[item];
                    string tagType = Helper.GetTagType(item.TagType);
                    string name = item.Name;
                    // A Quantity that is not an integer falls back to a single element.
                    if (!int.TryParse(item.Quantity, out var result))
                    {
                        result = 1;
                    }
                    dynamic value = null;
                    // The returned task is not awaited. The loop below polls the tag status every
                    // 30 ms until it leaves Pending, which blocks the calling thread for the whole
                    // read.
                    tag.ReadAsync(default(CancellationToken));
                    while (tag.GetStatus() == Status.Pending)
                    {
                        Thread.Sleep(30);
                    }
                    Status status = tag.GetStatus();
                    if (status != Status.Ok)
                    {
                        // The libplctag status code is turned into readable text for the log, and
                        // the item gets status 34.
                        sendLogHandler?.Invoke(1, $"It wasn't possible to read item '{name.Trim()}'. Error: '{libplctag.NativeImport.plctag.plc_tag_decode_error((int)status)}'");
                        SetItemError(item, 34, isRead: true);
                    }
                    else
                    {
                        // Element size in bytes, used as the stride between array elements. For
                        // example, a tag with an element size of 4 and Quantity "3" is read at
                        // offsets 0, 4 and 8.
                        int value2 = tag.ElementSize.Value;
                        List<dynamic> list = new List<dynamic>();
                        for (int i = 0; i < result; i++)
                        {
                            switch (tagType)
                            {
                                // BOOL also uses the byte stride, so element i is read at bit
                                // index i times the element size.
                                case "BOOL":
                                    value = tag.GetBit(i * value2);
                                    break;
                                case "SINT":
                                    value = (sbyte)tag.GetInt8(i * value2);
                                    break;
                                case "INT":
                                // Any type string not listed here, including an empty one, is read
                                // as a 16-bit signed integer.
                                default:
                                    value = (short)tag.GetInt16(i * value2);
                                    break;
                                // tags[item] is the same object as tag, so this reads the same
                                // buffer.
                                case "DINT":
                                    value = tags[item].GetInt32(i * value2);
                                    break;
                                case "LINT":
                                    value = tags[item].GetInt64(i * value2);
                                    break;
                                case "USINT":
                                    value = tag.GetUInt8(i * value2);
                                    break;
                                case "UINT":
                                    value = tag.GetUInt16(i * value2);
                                    break;
                                case "UDINT":
                                    value = tag.GetUInt32(i * value2);
                                    break;
                                case "ULINT":
                                    value = tag.GetUInt64(i * value2);
                                    break;
                                case "REAL":
                                    value = tag.GetFloat32(i * value2);
                                    break;
                                case "LREAL":
                                    value = tag.GetFloat64(i * value2);
                                    break;
                                // DWORD is read as a signed 32-bit integer, like DINT.
                                case "DWORD":
                                    value = tag.GetInt32(i * value2);
                                    break;
                                case "STRING":
                                    value = tags[item].GetString(i * tags[item].ElementSize.Value);
                                    break;
                            }
                            list.Add(value);
                        }
                        // Values holds one entry per element, even for Quantity 1. Status 0 marks
                        // success before the handler fires.
                        item.Values = list;
                        item.Status = 0;
                        readFinishHandler?.Invoke(item);
                    }
                }
                catch (Exception)
                {
                    sendLogHandler?.Invoke(1, $"It wasn't possible to read item {item.Name} from document '{(configuration == null ? "" : configuration.Ip)}' because it wasn't initialized correctly");
                    SetItemError(item, 5, isRead: true);
                }
            }
            stopwatch.Stop();
            sendLogHandler?.Invoke(4, $"Finishing read Omron-njnx items from document '{(configuration == null ? "" : configuration.Ip)}' in {stopwatch.ElapsedMilliseconds} ms");
            stopwatch = null;
            return 0;
        }

        /// <summary>
        /// Packs each item's Values into its tag buffer, sends the buffer, and reports through
        /// WriteFinishEvent. It always returns 0. Unlike Read, it does not check items for null.
        /// The config argument is not used.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            if (configuration == null || tags == null)
            {
                return 0;
            }
            sendLogHandler?.Invoke(4, $"Starting write Omron-njnx items from document '{(configuration == null ? "" : configuration.Ip)}'");
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();
            foreach (DriverItem item in items)
            {
                try
                {
                    // Initialization failure reports status 35 through the write path.
                    if (!tags.ContainsKey(item) && !InitializeTag(item))
                    {
                        SetItemError(item, 35);
                        continue;
                    }
                    Tag tag = tags[item];
                    string tagType = Helper.GetTagType(item.TagType);
                    if (!int.TryParse(item.Quantity, out var result))
                    {
                        result = 1;
                    }
                    // Stride between elements, as in Read. Element i is written at offset i times
                    // the element size.
                    int value = tag.ElementSize.Value;
                    bool flag = true;
                    for (int i = 0; i < result; i++)
                    {
                        // Values must hold at least Quantity entries. A shorter or null list
                        // throws, and the catch below reports status 40.
                        string value2 = item.Values[i].ToString();
                        // Upper-casing lets a lower-case type string still match a case. Types not
                        // listed fall through to a 16-bit signed parse.
                        switch (tagType.ToUpper())
                        {
                            case "BOOL":
                                {
                                    // bool.TryParse accepts only "True" or "False", ignoring case
                                    // and surrounding whitespace, so "1" fails and stops the
                                    // write.
                                    flag = bool.TryParse(value2, out var result3);
                                    if (flag)
                                    {
                                        tag.SetBit(i * value, result3);
                                    }
                                    break;
                                }
                            case "SINT":
                                {
                                    flag = sbyte.TryParse(value2, out var result4);
                                    if (flag)
                                    {
                                        tag.SetInt8(i * value, result4);
                                    }
                                    break;
                                }
                            case "INT":
                            default:
                                {
                                    flag = short.TryParse(value2, out var result2);
                                    if (flag)
                                    {
                                        tag.SetInt16(i * value, result2);
                                    }
                                    break;
                                }
                            case "DINT":
                                {
                                    flag = int.TryParse(value2, out var result5);
                                    if (flag)
                                    {
                                        tag.SetInt32(i * value, result5);
                                    }
                                    break;
                                }
                            case "LINT":
                                {
                                    flag = long.TryParse(value2, out var result6);
                                    if (flag)
                                    {
                                        tag.SetInt64(i * value, result6);
                                    }
                                    break;
                                }
                            case "USINT":
                                {
                                    flag = byte.TryParse(value2, out var result9);
                                    if (flag)
                                    {
                                        tag.SetUInt8(i * value, result9);
                                    }
                                    break;
                                }
                            case "UINT":
                                {
                                    flag = ushort.TryParse(value2, out var result8);
                                    if (flag)
                                    {
                                        tag.SetUInt16(i * value, result8);
                                    }
                                    break;
                                }
                            case "UDINT":
                                {
                                    flag = uint.TryParse(value2, out var result11);
                                    if (flag)
                                    {
                                        tag.SetUInt32(i * value, result11);
                                    }
                                    break;
                                }
                            case "ULINT":
                                {
                                    flag = ulong.TryParse(value2, out var result7);
                                    if (flag)
                                    {
                                        tag.SetUInt64(i * value, result7);
                                    }
                                    break;
                                }
                            case "REAL":
                                {
                                    // float and double parsing use the current culture, so the
                                    // decimal separator follows the thread's culture settings.
                                    flag = float.TryParse(value2, out var result10);
                                    if (flag)
                                    {
                                        tag.SetFloat32(i * value, result10);
                                    }
                                    break;
                                }
                            case "LREAL":
                                {
                                    flag = double.TryParse(value2, out var result12);
                                    if (flag)
                                    {
                                        tag.SetFloat64(i * value, result12);
                                    }
                                    break;
                                }
                            // STRING never changes flag. It stays true because the loop stops as
                            // soon as flag becomes false.
                            case "STRING":
                                tags[item].SetString(i * tags[item].ElementSize.Value, value2);
                                break;
                            case "DWORD":
                                {
                                    flag = int.TryParse(value2, out var result13);
                                    if (flag)
                                    {
                                        tag.SetInt32(i * value, result13);
                                    }
                                    break;
                                }
                        }
                        if (!flag)
                        {
                            break;
                        }
                    }
                    // The first value that does not parse stops the loop. Status 45 is raised and
                    // the write skipped.
                    if (!flag)
                    {
                        SetItemError(item, 45);
                        continue;
                    }
                    // The whole buffer is sent in one write, only after every element has been
                    // packed. As with reads, the task is not awaited and the status is polled
                    // every 30 ms.
                    tag.WriteAsync(default(CancellationToken));
                    while (tag.GetStatus() == Status.Pending)
                    {
                        Thread.Sleep(30);
                    }
                    Status status = tag.GetStatus();
                    if (status != Status.Ok)
                    {
                        // A failed transfer is logged with the decoded libplctag status and
                        // reported with status 44.
                        sendLogHandler?.Invoke(1, $"It wasn't possible to write tag '{item.Name.Trim()}', Error: {libplctag.NativeImport.plctag.plc_tag_decode_error((int)status)}");
                        SetItemError(item, 44);
                        continue;
                    }
                    item.Status = 0;
                    writeFinishHandler?.Invoke(item);
                }
                catch (Exception ex)
                {
                    sendLogHandler?.Invoke(1, ex.Message);
                    SetItemError(item, 40);
                }
            }
            stopwatch.Stop();
            sendLogHandler?.Invoke(4, $"Finishing write Omron-njnx items from document '{(configuration == null ? "" : configuration.Ip)}' in {stopwatch.ElapsedMilliseconds} ms");
            stopwatch = null;
            return 0;
        }

        /// <summary>
        /// Creates, initializes and caches the tag for one item under the syncRoot lock. It returns
        /// false after reporting status 3 through the read handler. Because the caller checks the
        /// cache outside the lock, the check is repeated inside it, so two threads cannot both
        /// create a tag for the same item.
        /// </summary>
        private bool InitializeTag(DriverItem item)
        {
            bool lockTaken = false;
            // The lock object is copied to a local so that Monitor.Exit releases the same object
            // that was entered, even if ReleaseTags nulls the field meanwhile.
            object lockObject = syncRoot;
            bool initialized = false;
            try
            {
                Monitor.Enter(lockObject, ref lockTaken);
                try
                {
                    if (tags.ContainsKey(item))
                    {
                        initialized = true;
                    }
                    else
                    {
                        string ip = configuration.Ip;
                        string name = item.Name;
                        PlcType plcType = PlcType.Omron;
                        string tagType = Helper.GetTagType(item.TagType);
                        // The element size comes from the mapped type name, and the element count
                        // comes from Quantity, falling back to 1 as in Read and Write. Read and
                        // Write use this size as their stride.
                        int tagSize = Helper.GetTagSize(tagType);
                        if (!int.TryParse(item.Quantity, out var elementCount))
                        {
                            elementCount = 1;
                        }
                        // The tag path is the gateway address with a fixed prefix segment. Timeout
                        // is read from configuration in milliseconds, and packing of several
                        // requests into one packet is allowed.
                        Tag tag = new Tag
                        {
                            Gateway = ip,
                            Path = "18," + ip,
                            PlcType = plcType,
                            Name = name,
                            ElementSize = tagSize,
                            ElementCount = elementCount,
                            Protocol = Protocol.ab_eip,
                            Timeout = TimeSpan.FromMilliseconds(configuration.Timeout),
                            AllowPacking = true
                        };
                        // STRING tags are configured as counted strings: a 2-byte length word, no
                        // zero terminator, variable length, no padding, and a field that may
                        // resize to the actual length.
                        if (tagType == "STRING")
                        {
                            tag.AllowFieldResize = true;
                            tag.StringIsCounted = true;
                            tag.StringIsZeroTerminated = false;
                            tag.StringIsFixedLength = false;
                            tag.StringCountWordBytes = 2;
                            tag.StringPadBytes = 0;
                        }
                        // Initialization is polled every 70 ms until it is no longer Pending. Only
                        // a tag that ends with status Ok is cached.
                        tag.Initialize();
                        while (tag.GetStatus() == Status.Pending)
                        {
                            Thread.Sleep(70);
                        }
                        if (tag.GetStatus() == Status.Ok)
                        {
                            tags.Add(item, tag);
                            initialized = true;
                        }
                        else
                        {
                            sendLogHandler?.Invoke(1, $"It wasn't possible to read or write item '{item.Name}' from document '{(configuration == null ? "" : configuration.Ip)}' because it wasn't initialized correctly");
                            SetItemError(item, 3, isRead: true);
                            initialized = false;
                        }
                    }
                }
                catch
                {
                    SendLogHandler logHandler = sendLogHandler;
                    logHandler?.Invoke(1, $"It wasn't possible to read or write item '{item.Name}' from document '{(configuration == null ? "" : configuration.Ip)}' because it wasn't initialized correctly");
                    SetItemError(item, 3, isRead: true);
                    initialized = false;
                }
            }
            finally
            {
                // Exit runs only if Enter actually acquired the lock.
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
            return initialized;
        }

        /// <summary>
        /// Clears Values, sets the error status, and raises exactly one event: the read handler
        /// when isRead is true, otherwise the write handler. A null item is ignored. Each handler
        /// is copied to a local so it cannot become null between the check and the call.
        /// </summary>
        private void SetItemError(DriverItem item, int status, bool isRead = false)
        {
            if (item == null)
            {
                return;
            }
            item.Values = null;
            item.Status = status;
            if (!isRead)
            {
                WriteFinishHandler writeHandler = writeFinishHandler;
                if (writeHandler != null)
                {
                    writeHandler(item);
                }
                return;
            }
            ReadFinishHandler readHandler = readFinishHandler;
            if (readHandler != null)
            {
                readHandler(item);
            }
        }
    }
}
