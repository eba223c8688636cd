/*
 * Writes values from driver items to Allen Bradley controllers through libplctag tags and handles
 * each tag's write-completed event. Write first makes sure each item has a tag in pendingTags,
 * then waits until no earlier write for the same address is in flight. It marks the address busy
 * in lastReadTimes, fills the tag buffer according to the item's data type, and starts an
 * asynchronous write. OnTagWriteCompleted then removes the tag's name from lastReadTimes and
 * reports success or failure to every item registered under that tag name. Both methods lock the
 * lastReadTimes dictionary, and the enqueue-and-write step also locks the item itself.
 */
using libplctag;
using libplctag.NativeImport;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Handles a tag's write-completed event. It frees the in-flight slot for the tag's name,
        /// then reports the outcome to each item listed under that name in itemsByTagName. An Ok
        /// status sets the item's Status to 0 and raises writeFinishCallback. Any other status
        /// reports code 4 through NotifyFinished and logs the decoded error. If the sender is not a
        /// Tag, nothing happens.
        /// </summary>
        private void OnTagWriteCompleted(object o, TagEventArgs t)
        {
            try
            {
                Tag tag = o as Tag;
                if (tag != null)
                {
                    // Takes the same lock Write holds while it waits on lastReadTimes. Removing
                    // the key under this lock lets a waiting Write find the slot free on its next
                    // timed wake-up.
                    Dictionary<string, DateTime> obj = lastReadTimes;
                    bool flag = false;
                    try
                    {
                        Monitor.Enter(obj, ref flag);
                        lastReadTimes.Remove(tag.Name);
                    }
                    finally
                    {
                        if (flag)
                        {
                            Monitor.Exit(obj);
                        }
                    }
                    // One tag name can map to several items, and every one of them gets the same
                    // outcome below. When itemsByTagName is null or has no entry for the name,
                    // only the slot is freed.
                    if ((itemsByTagName != null) && itemsByTagName.TryGetValue(tag.Name, out List<DriverItem> value))
                    {
                        foreach (DriverItem item in value)
                        {
                            if (t.Status == Status.Ok)
                            {
                                item.Status = 0;
                                // The delegate is copied to a local first, so a callback cleared
                                // by another thread between the null check and the call cannot
                                // cause a null invocation.
                                WriteFinishHandler writeFinishHandler = writeFinishCallback;
                                if ((writeFinishHandler != null))
                                {
                                    writeFinishHandler(item);
                                }
                            }
                            else
                            {
                                NotifyFinished(item, 4, false);
                                // plc_tag_decode_error turns the numeric libplctag status into
                                // readable text for the log. The message uses configuration.Ip,
                                // read from the field at event time.
                                sendLogCallback?.Invoke(1, string.Format("Error: '{0}'. It wasn't possible to write item {1} from document '{2}'", plctag.plc_tag_decode_error((int)t.Status), "'" + item.Address + "'", configuration.Ip));
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes each item's values to its tag and returns 0 when every item was handled without
        /// an exception, or 5 if any item threw. Per-item outcomes are reported separately through
        /// NotifyFinished, or later through the completion handler. When the driver is not ready,
        /// the method returns 0 without touching any item. The config parameter is not read; the
        /// configuration field is used throughout.
        /// </summary>
        public int Write(Configuration config, List<DriverItem> items)
        {
            int result;
            // Ready means a configuration and a tag table exist and allowInit is false. Any other
            // state skips all items and returns 0.
            if (configuration != null && pendingTags != null && !allowInit)
            {
                sendLogCallback?.Invoke(4, string.Format("Start writing Allen Bradley items from document '{0}'", configuration.Ip));
                Stopwatch stopwatch = new Stopwatch();
                stopwatch.Start();
                int num = 0;
                foreach (DriverItem item in items)
                {
                    try
                    {
                        // The resolved type name is written back to the item, so the BOOL check
                        // and the type switch below both see the normalised name.
                        string definedTypeName = ResolveDataTypeName(item.TagType);
                        item.TagType = definedTypeName;
                        if (item.ValuesWrited == null)
                        {
                            item.ValuesWrited = new Queue<object>();
                        }
                        // A Quantity that is missing or not numeric means one element. "3" reads
                        // Values[0] to Values[2]. "0" or a negative number builds an empty list.
                        // With an empty list a non-BOOL item ends with status 6, and the
                        // single-bit ControlLogix path throws on list[0], which the catch reports
                        // as status 4.
                        if (!int.TryParse(item.Quantity, out var elementCount))
                        {
                            elementCount = 1;
                        }
                        List<string> list = new List<string>();
                        for (int i = 0; i < elementCount; i++)
                        {
                            // If Values holds fewer entries than Quantity asks for, this throws
                            // before any lock is taken. The catch then reports status 4 and the
                            // method returns 5.
                            list.Add(item.Values[i].ToString());
                        }

                        // An item without a tag gets one chance to have it created by RefreshItem.
                        // If it is still absent afterwards, the item fails with status 4 and
                        // nothing is written.
                        if (!pendingTags.ContainsKey(item))
                        {
                            RefreshItem(item, false);
                        }
                        
                        if (!pendingTags.ContainsKey(item))
                        {
                            NotifyFinished(item, 4, false);
                        }
                        else
                        {
                            // lastReadTimes doubles as the in-flight table for writes, keyed here
                            // by item.Address. The completion handler removes entries by tag.Name.
                            Dictionary<string, DateTime> dictionary = lastReadTimes;
                            bool flag = false;
                            try
                            {
                                Monitor.Enter(dictionary, ref flag);
                                int waitStep = 10;
                                int waitBudget = configuration.Timeout + waitStep;
                                // Only one write per address may be in flight. A newer write waits
                                // here until the completion handler removes the address's entry.
                                // With Timeout 1000 the budget is 1010 and drops by 10 per pass,
                                // while each pass waits 20 ms with the lock released, so the
                                // handler can take it. After 101 passes (about 2020 ms)
                                // the old entry is dropped and this write goes ahead anyway.
                                while (lastReadTimes.ContainsKey(item.Address))
                                {
                                    Monitor.Wait(dictionary, 10 + waitStep);
                                    waitBudget -= waitStep;
                                    if (waitBudget <= 0)
                                    {
                                        lastReadTimes.Remove(item.Address);
                                        break;
                                    }
                                }
                                // The address is marked busy with the current time. The entry
                                // stays until the completion handler removes it or a later Write
                                // gives up waiting.
                                lastReadTimes.Add(item.Address, DateTime.Now);
                            }
                            finally
                            {
                                if (flag)
                                {
                                    Monitor.Exit(dictionary);
                                }
                            }
                            // Non-BOOL types are written element by element at byte offsets. BOOL
                            // goes to the bit path in the else branch.
                            if (item.TagType != "BOOL")
                            {
                                bool anyElementStored = false;
                                int slcStringOffset = 0;
                                for (int i = 0; i < elementCount; i++)
                                {
                                    // Each element lands at index times the tag's element size.
                                    // For a DINT tag with ElementSize 4, element 2 is written at
                                    // byte 8.
                                    int index = i;
                                    string text = list[i].ToString();
                                    // Every case except DWORD ends with continue, so only DWORD
                                    // reaches the code after the switch. A value that fails to
                                    // parse is logged and skipped, while the remaining elements
                                    // are still processed.
                                    switch (item.TagType)
                                    {
                                        case "SINT":
                                            {
                                                if (sbyte.TryParse(text, out var result8))
                                                {
                                                    pendingTags[item].SetInt8(index * pendingTags[item].ElementSize.Value, result8);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "SINT"));
                                                }
                                                continue;
                                            }
                                        // Types not listed here, including any name
                                        // ResolveDataTypeName returns that matches no case, are
                                        // written as 16-bit signed INT values.
                                        case "INT":
                                        default:
                                            {
                                                if (short.TryParse(text, out var result10))
                                                {
                                                    pendingTags[item].SetInt16(index * pendingTags[item].ElementSize.Value, result10);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "INT"));
                                                }
                                                continue;
                                            }
                                        case "DINT":
                                            {
                                                if (int.TryParse(text, out var result11))
                                                {
                                                    pendingTags[item].SetInt32(index * pendingTags[item].ElementSize.Value, result11);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "DINT"));
                                                }
                                                continue;
                                            }
                                        case "REAL":
                                            {
                                                if (float.TryParse(text, out var result7))
                                                {
                                                    pendingTags[item].SetFloat32(index * pendingTags[item].ElementSize.Value, result7);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "REAL"));
                                                }
                                                continue;
                                            }
                                        case "STRING":
                                            {
                                                // Non-SLC controllers take the string through the
                                                // library's SetString at the element offset. SLC
                                                // strings are laid out by hand as a length byte
                                                // followed by ASCII bytes.
                                                if (GetPlcFamily(configuration.Model) != PlcFamily.SLC)
                                                {
                                                    pendingTags[item].SetString(index * pendingTags[item].ElementSize.Value, text);
                                                }
                                                else
                                                {
                                                    int slcStringLength;
                                                    // Length is capped at the whole tag size minus one
                                                    // byte for the length prefix. With GetSize 10 and an
                                                    // 11-character text, 12 > 10 gives length 9: byte 0
                                                    // holds 9 and bytes 1 to 9 hold the first nine
                                                    // characters.
                                                    if (pendingTags[item].GetSize() < text.Length + 1)
                                                    {
                                                        slcStringLength = pendingTags[item].GetSize() - 1;
                                                    }
                                                    else
                                                    {
                                                        slcStringLength = text.Length;
                                                    }
                                                    // Encoding.ASCII replaces characters outside ASCII
                                                    // with '?', so each character maps to exactly one
                                                    // byte and the index k stays aligned with the text.
                                                    byte[] bytes = Encoding.ASCII.GetBytes(text);
                                                    pendingTags[item].SetUInt8(slcStringOffset, Convert.ToByte(slcStringLength));
                                                    for (int k = 0; k < slcStringLength; k++)
                                                    {
                                                        pendingTags[item].SetUInt8(slcStringOffset + k + 1, bytes[k]);
                                                    }
                                                    if (text != null)
                                                    {
                                                        // slcStringOffset advances by length plus one. Each further SLC
                                                        // string element therefore starts right after the
                                                        // previous one, not at index * ElementSize.
                                                        slcStringOffset += slcStringLength + 1;
                                                    }
                                                }
                                                // A STRING element always counts as stored, because
                                                // no parse step can fail for it.
                                                anyElementStored = true;
                                                continue;
                                            }
                                        case "LINT":
                                            {
                                                if (long.TryParse(text, out var result5))
                                                {
                                                    pendingTags[item].SetInt64(index * pendingTags[item].ElementSize.Value, result5);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "LINT"));
                                                }
                                                continue;
                                            }
                                        case "USINT":
                                            {
                                                if (byte.TryParse(text, out var result9))
                                                {
                                                    pendingTags[item].SetUInt8(index * pendingTags[item].ElementSize.Value, result9);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "USINT"));
                                                }
                                                continue;
                                            }
                                        case "UINT":
                                            {
                                                if (ushort.TryParse(text, out var result14))
                                                {
                                                    pendingTags[item].SetUInt16(index * pendingTags[item].ElementSize.Value, result14);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "UINT"));
                                                }
                                                continue;
                                            }
                                        case "UDINT":
                                            {
                                                if (uint.TryParse(text, out var result4))
                                                {
                                                    pendingTags[item].SetUInt32(index * pendingTags[item].ElementSize.Value, result4);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "UDINT"));
                                                }
                                                continue;
                                            }
                                        case "ULINT":
                                            {
                                                if (ulong.TryParse(text, out var result6))
                                                {
                                                    pendingTags[item].SetUInt64(index * pendingTags[item].ElementSize.Value, result6);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "ULINT"));
                                                }
                                                continue;
                                            }
                                        case "LREAL":
                                            {
                                                if (double.TryParse(text, out var result3))
                                                {
                                                    pendingTags[item].SetFloat64(index * pendingTags[item].ElementSize.Value, result3);
                                                    anyElementStored = true;
                                                }
                                                else
                                                {
                                                    sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "LREAL"));
                                                }
                                                continue;
                                            }
                                        case "DWORD":
                                            break;
                                    }
                                    // DWORD is parsed as a signed 32-bit int, so a value above
                                    // int.MaxValue, such as "4294967295", fails and is logged as
                                    // invalid.
                                    if (int.TryParse(text, out var result12))
                                    {
                                        pendingTags[item].SetInt32(index * pendingTags[item].ElementSize.Value, result12);
                                        anyElementStored = true;
                                    }
                                    else
                                    {
                                        sendLogCallback?.Invoke(1, string.Format("Error on write Allen Bradley: The value '{0}' is invalid for type '{1}'", text, "DWORD"));
                                    }
                                }
                                // anyElementStored is set once at least one element was stored. Elements that
                                // failed to parse keep whatever the tag buffer already held, and
                                // the rest are still sent. If none parsed, status 6 is reported
                                // and nothing is sent.
                                if (anyElementStored)
                                {
                                    // With AutoSyncWriteInterval set, the buffer change is left to
                                    // the tag's automatic write. Nothing is queued and WriteAsync
                                    // is not called here.
                                    if (!pendingTags[item].AutoSyncWriteInterval.HasValue)
                                    {
                                        DriverItem lockedItem = item;
                                        bool lockTaken = false;
                                        try
                                        {
                                            // The item itself is the lock, so queuing the value
                                            // and starting the write happen as one step for any
                                            // thread holding the same item's lock. Only the first
                                            // element's text is queued, even for arrays.
                                            Monitor.Enter(lockedItem, ref lockTaken);
                                            item.ValuesWrited.Enqueue(list[0]);
                                            pendingTags[item].WriteAsync();
                                        }
                                        finally
                                        {
                                            if (lockTaken)
                                            {
                                                Monitor.Exit(lockedItem);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Status 6 means no element of the item parsed, so the tag was
                                    // not written at all.
                                    NotifyFinished(item, 6, false);
                                }
                            }
                            else
                            {
                                // On ControlLogix, an address that does not end in "]" is written
                                // as one byte holding 0 or 1 at offset 0, instead of as a bit
                                // within a word.
                                if (GetPlcFamily(configuration.Model) == PlcFamily.ControlLogix && !item.Address.TrimEnd().EndsWith("]"))
                                {
                                    // bool.TryParse accepts only "True" or "False" in any case.
                                    // Text such as "1" fails and leaves the value false, so a 0 is
                                    // written.
                                    bool.TryParse(list[0].ToString(), out var result13);
                                    sbyte b = (sbyte)(result13 ? 1 : 0);
                                    pendingTags[item].SetInt8(0 * pendingTags[item].ElementSize.Value, b);
                                    if (!pendingTags[item].AutoSyncWriteInterval.HasValue)
                                    {
                                        DriverItem lockedItem = item;
                                        bool lockTaken = false;
                                        try
                                        {
                                            Monitor.Enter(lockedItem, ref lockTaken);
                                            item.ValuesWrited.Enqueue(list[0]);
                                            pendingTags[item].WriteAsync();
                                        }
                                        finally
                                        {
                                            if (lockTaken)
                                            {
                                                Monitor.Exit(lockedItem);
                                            }
                                        }
                                    }
                                    // continue moves on to the next item and skips the bit loop
                                    // below.
                                    continue;
                                }
                                // arg counts elements and serves both as the bit offset added to
                                // the parsed address and as the index into list.
                                int arg = 0;
                                bool anyElementStored = false;
                                for (int l = 0; l < elementCount; l++)
                                {
                                    if (GetPlcFamily(configuration.Model) != PlcFamily.SLC)
                                    {
                                        // ParseTagAddress supplies the starting bit for the
                                        // address, and each further element sets the next bit. A
                                        // negative result means the address could not be turned
                                        // into a bit position.
                                        int bitOffset = ParseTagAddress(item.Address) + arg;
                                        if (bitOffset >= 0)
                                        {
                                            bool.TryParse(list[arg].ToString(), out var result15);
                                            pendingTags[item].SetBit(bitOffset, result15);
                                            anyElementStored = true;
                                        }
                                        else if (item.Address != null)
                                        {
                                            // The log names the element kind from the address's
                                            // first letter: T is reported as Timer, C as Counter
                                            // and anything else as Control. An empty or all-blank
                                            // address makes Substring throw, which the catch
                                            // reports as status 4.
                                            string elementKind = item.Address.Trim().ToUpper().Substring(0, 1);
                                            elementKind = ((!(elementKind == "T")) ? ((!(elementKind == "C")) ? "Control" : "Counter") : "Timer");
                                            object arg2 = elementKind;
                                            sendLogCallback?.Invoke(1, string.Format("Driver Allen Bradley - Invalid address to write a {0}: '{1}'", arg2, item.Address));
                                        }
                                    }
                                    else if (list.Count > arg)
                                    {
                                        sbyte byteValue;
                                        if (bool.TryParse(list[arg].ToString(), out var result16))
                                        {
                                            byteValue = (sbyte)(result16 ? 1 : 0);
                                        }
                                        else
                                        {
                                            byteValue = 0;
                                        }
                                        pendingTags[item].SetInt8(arg * pendingTags[item].ElementSize.Value, byteValue);
                                        anyElementStored = true;
                                    }
                                    arg++;
                                }
                                // This path calls WriteAsync whether or not AutoSyncWriteInterval
                                // is set. When no bit was set, nothing is written and no status is
                                // reported for the item.
                                if (anyElementStored)
                                {
                                    DriverItem lockedItem = item;
                                    bool lockTaken = false;
                                    try
                                    {
                                        Monitor.Enter(lockedItem, ref lockTaken);
                                        item.ValuesWrited.Enqueue(list[0]);
                                        pendingTags[item].WriteAsync();
                                    }
                                    finally
                                    {
                                        if (lockTaken)
                                        {
                                            Monitor.Exit(lockedItem);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception fails only the current item with status 4 and a logged
                        // message. The loop continues with the next item, and the final return
                        // value becomes 5.
                        NotifyFinished(item, 4, false);
                        sendLogCallback?.Invoke(1, string.Format("Error: '{0}'. It wasn't possible to write item {1} from document '{2}'", ex.Message, "'" + item.Address + "'", configuration.Ip));
                        num = 5;
                    }
                }
                // The elapsed time covers all items, including any waiting for in-flight slots,
                // and is logged with the start message's address.
                stopwatch.Stop();
                sendLogCallback?.Invoke(4, string.Format("Finish writing Allen Bradley items from document '{0}' in {1} ms", configuration.Ip, stopwatch.ElapsedMilliseconds));
                result = num;
            }
            else
            {
                result = 0;
            }
            return result;
        }
    }
}
