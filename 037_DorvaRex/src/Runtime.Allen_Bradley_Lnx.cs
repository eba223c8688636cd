/*
 * Turns libplctag tag buffers into typed values on DriverItem objects and keeps the auto-read
 * registry that links each item to its Tag. ReadTagValues picks a getter from the item's TagType.
 * It reports success through readFinishCallback, or calls NotifyFinished when any value came back
 * null. Items are added to the registry through RefreshItem. Removing an item unhooks its read and
 * write handlers, disposes its Tag if initialized and drops it from tagsByItem and itemsByTagName.
 * The two dictionaries are rebuilt and swept under myTaglistLock.
 */
using libplctag;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace DorvaRex
{
    public partial class Runtime
    {
        /// <summary>
        /// Rebuilds item.Values on every call, so values from an earlier read are dropped. It reads
        /// Quantity consecutive elements from the tag's buffer, and a Quantity that does not parse
        /// counts as 1.
        /// </summary>
        void ReadTagValues(Tag tag, DriverItem item)
        {
            object value = null;
            int quantity, index, offset, bitNumber;
            int addr;
            int characters;
            byte[] bytes;
            string letter;
            int i;

            item.Values = new List<object>();

            if (!Int32.TryParse(item.Quantity, out quantity))
                quantity = 1;

            if (item.TagType == "BOOL")
            {
                for (bitNumber = 0; bitNumber < quantity; bitNumber++)
                {
                    // When GetPlcFamily returns 1, each BOOL is read as a whole signed byte at
                    // element offset bitNumber * ElementSize, not as a bit.
                    if (GetPlcFamily(configuration.Model) == 1)
                    {
                        value = tag.GetInt8((int)(bitNumber * tag.ElementSize));
                        item.Values.Add(value);
                        continue;
                    }

                    // Otherwise the bits are consecutive from the parsed base address. A base of 5
                    // with Quantity 3 reads bits 5, 6 and 7.
                    addr = ParseTagAddress(item.Address) + bitNumber;
                    if (bitNumber < 0)
                    {
                        if (item.Address != null)
                        {
                            letter = item.Address.Trim().ToUpper().Substring(0, 1);
                            if (letter == "T")
                                letter = "Timer";
                            else if (letter == "C")
                                letter = "Counter";
                            else
                                letter = "Control";
                            sendLogCallback?.Invoke(1, string.Format("Driver Allen Bradley - Invalid address to read a {2}: '{3}'", letter, item.Address));
                        }
                        continue;
                    }

                    value = tag.GetBit(addr);
                    item.Values.Add(value);
                }
            }
            else
            {
                offset = 0;
                for (index = 0; index < quantity; index++)
                {
                    // Each element's byte offset is index * ElementSize. With ElementSize 4, index
                    // 2 reads at byte 8. A TagType not listed here falls to the default and is
                    // read as a signed 16-bit value.
                    switch (item.TagType)
                    {
                        case "DINT":
                            value = tag.GetInt32((int)(index * tag.ElementSize));
                            break;
                        case "LINT":
                            value = tag.GetInt64((int)(index * tag.ElementSize));
                            break;
                        case "REAL":
                            value = tag.GetFloat32((int)(index * tag.ElementSize));
                            break;
                        case "SINT":
                            value = tag.GetInt8((int)(index * tag.ElementSize));
                            break;
                        case "UINT":
                            value = tag.GetUInt16((int)(index * tag.ElementSize));
                            break;
                        case "LREAL":
                            value = tag.GetFloat64((int)(index * tag.ElementSize));
                            break;
                        case "USINT":
                            value = tag.GetUInt8((int)(index * tag.ElementSize));
                            break;
                        case "DWORD":
                            value = tag.GetInt32((int)(index * tag.ElementSize));
                            break;
                        case "UDINT":
                            value = tag.GetUInt32((int)(index * tag.ElementSize));
                            break;
                        case "ULINT":
                            value = tag.GetUInt64((int)(index * tag.ElementSize));
                            break;
                        case "STRING":
                            // For family 1, strings are length-prefixed and packed with no
                            // padding. A count byte is followed by that many UTF-8 bytes, and the
                            // next string starts right after them. For "AB" at offset 0, the count
                            // is 2, the data is bytes 1 and 2, and the next string starts at 3.
                            // Offset moves independently of index here.
                            if (GetPlcFamily(configuration.Model) == 1)
                            {
                                characters = tag.GetUInt8(offset);
                                bytes = new byte[characters];
                                for (i = 0; i < characters; i++)
                                    bytes[i] = tag.GetUInt8(offset + i + 1);
                                value = Encoding.UTF8.GetString(bytes);
                                if (value != null)
                                    offset += characters + 1;
                            }
                            else
                                value = tag.GetString((int)(index * tag.ElementSize));
                            break;
                        default:
                            value = tag.GetInt16((int)(index * tag.ElementSize));
                            break;
                    }

                    item.Values.Add(value);
                }
            }

            // A single null among the values fails the whole item. Status is then left unset to 0
            // and the finish callback is skipped.
            if (item.Values.Contains(null))
            {
                NotifyFinished(item, 0x15, true);
                return;
            }

            item.Status = 0;
            readFinishCallback?.Invoke(item);
        }


        /// <summary>
        /// Replaces both dictionaries before registering, so any earlier mappings are discarded
        /// without their Tags being disposed here. A null list leaves the existing registry
        /// untouched. Each item is registered through UpdateAutoRead with add set to true.
        /// </summary>
        async public Task InitializeAutoReadAsync(Configuration config, List<DriverItem> items, int autoReadInterval, bool readOnScreen)
        {
            lock (myTaglistLock)
            {
                if (items != null)
                {
                    tagsByItem = new Dictionary<DriverItem, Tag>();
                    itemsByTagName = new Dictionary<string, List<DriverItem>>();
                    for (int i = 0; i < items.Count; i++)
                    {
                        UpdateAutoRead(items[i], true);
                    }
                }
            }
        }

        public int FinalizeAutoRead(Configuration config, List<DriverItem> items)
        {
            // Does nothing unless auto-read is enabled in the configuration. It returns 0 in every
            // case.
            if (config != null && config.AutoRead)
            {
                lock (myTaglistLock)
                {
                    if (items != null && tagsByItem != null)
                    {
                        foreach (DriverItem item in items)
                        {
                            // The triedAddRead flag is cleared for every item in the list, even
                            // one that has no registered Tag.
                            item.triedAddRead = false;
                            if (!string.IsNullOrEmpty(item.Address) && tagsByItem.TryGetValue(item, out Tag tag))
                            {
                                // The handlers are removed with new delegate instances. This works
                                // because delegate equality compares the target and the method.
                                tag.ReadCompleted -= new EventHandler<TagEventArgs>(HandleReadCompleted);
                                tag.WriteCompleted -= new EventHandler<TagEventArgs>(OnTagWriteCompleted);
                                if (tag.IsInitialized)
                                    tag.Dispose();
                                // Removing the address key drops the whole item list stored for
                                // that address, not just this item.
                                if (itemsByTagName != null && itemsByTagName.ContainsKey(item.Address))
                                    itemsByTagName.Remove(item.Address);
                                tagsByItem.Remove(item);
                            }
                        }
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns 0 on every path. With add set, items that have an address are handed to
        /// RefreshItem. Otherwise the item's Tag is unregistered, and items without an address are
        /// ignored.
        /// </summary>
        public int UpdateAutoRead(DriverItem item, bool add)
        {
            if (item == null)
                return 0;

            if (add)
            {
                if (string.IsNullOrEmpty(item.Address))
                    return 0;
                RefreshItem(item, true);
                return 0;
            }

            if (string.IsNullOrEmpty(item.Address))
                return 0;

            item.triedAddRead = false;
            // Items that have no Tag in tagsByItem are skipped after their triedAddRead flag is
            // cleared.
            if (!tagsByItem.TryGetValue(item, out Tag value))
                return 0;

            value.ReadCompleted -= new EventHandler<TagEventArgs>(HandleReadCompleted);
            value.WriteCompleted -= new EventHandler<TagEventArgs>(OnTagWriteCompleted);
            if (value.IsInitialized)
                value.Dispose();

            if (itemsByTagName != null)
            {
                if (itemsByTagName.ContainsKey(item.Address))
                    itemsByTagName.Remove(item.Address);
            }

            tagsByItem.Remove(item);

            return 0;
        }
    }
}
