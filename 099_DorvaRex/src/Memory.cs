/*
 * Groups driver items that share one I/O area so they can be read in a few contiguous requests and
 * then have their values copied back out of the returned buffers. Add parses each item's address,
 * adds the constructor offset and widens a shared start/end window; Sort orders items by that
 * address. ReadNext then walks the sorted items and yields one request at a time through
 * GetReadBufferStart and GetReadBufferLength. The SetItemsValue overloads slice each item's words
 * or bits out of a buffer that begins at GetBufferStart. Items whose address cannot be parsed are
 * moved from the item list to the error list as a side effect of address lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    public class Memory
    {
        private int blockSize;
        private int packetSize;

        private ushort startBufferId = 0xFFFF;
        private ushort endBufferId = 0;

        private List<DriverItem> items;
        private List<DriverItem> errorItems;
        private List<Memory> overitems;

        public Memory(int BlockSize, int offset)
        {
            blockSize = BlockSize;
            // Non-register areas may request fifteen times as many units per packet as register
            // areas, as chosen in GetPacketSize.
            packetSize = BlockSize * 15;

            // Offset added to every parsed address, so the window and all slicing work in offset
            // addresses.
            writeStartIndex = offset;

            items = new List<DriverItem>();
            errorItems = new List<DriverItem>();
            overitems = new List<Memory>();
        }

        public int Add(DriverItem item)
        {
            string type = item.Type;
            ushort address = (ushort)(GetItemStartAddress(item));
            int length = item.Length;

            // A failed parse returns 0, so with a zero offset any unparsable address lands here
            // and is marked with status 3.
            if (address < 1)
            {
                item.Status = 3;
                errorItems.Add(item);
                return -1;
            }

            // startBufferId starts at 0xFFFF, so the first valid item always lowers it to its own
            // address.
            if (address < startBufferId)
            {
                startBufferId = address;
            }

            // Width is not checked against the window, so items may be added in any order.
            endBufferId = CalcEndId(type, address, length);
            items.Add(item);

            return 0;
        }

        private ushort CalcEndId(string type, ushort address, int length)
        {
            ushort id;

            // Float and dword items take two 16-bit words per element. For example, a float at 100
            // with length 3 ends at 106; other types end at address plus length.
            if (type.ToLower().Contains("float"))
            {
                id = (ushort)(address + (length * 2));
            }
            else if (type.ToLower().Contains("dword"))
            {
                id = (ushort)(address + (length * 2));
            }
            else 
            {
                id = (ushort)(address + length);
            }

            // Keeps the window end monotonic: the highest end seen so far wins.
            if (id > endBufferId)
            {
                return id;
            }
            else
            {
                return endBufferId;
            }
        }

        public void Clear()
        {
            // Only the item list is emptied; the window bounds and the error list keep their
            // values.
            items.Clear();
        }

        public string GetMemoryType()
        {
            if (ItemsCount() > 0)
            {
                return items[0].Io;
            }

            return "";
        }

        public ushort GetBufferStart()
        {
            return startBufferId;
        }

        public ushort GetBufferLength()
        {
            // With no valid items, start is 0xFFFF and end is 0, so the difference is negative and
            // a length of 1 is returned.
            int tmp = endBufferId - startBufferId;

            if (tmp <= 0)
            {
                return 1;
            }
            else
            {
                return (ushort)tmp;
            }
        }

        public int ItemsCount()
        {
            return items.Count();
        }

        public int GetItemStartAddress(DriverItem item)
        {
            string address = item.Address;

            // A dotted address such as "40001.3" carries a bit index; only the part before the dot
            // is the register address.
            if (address.Contains('.'))
            {
                address = address.Split('.')[0];
            }

            if (ushort.TryParse(address, out ushort tmp))
            {
                return tmp + writeStartIndex;
            }

            // Side effect: the item is moved from the item list to the error list with status 4,
            // and 0 is returned.
            item.Status = 4;
            errorItems.Add(item);
            items.Remove(item);

            return 0;
        }

        public int GetBit(int index)
        {
            var item = items[index];
            string itemType = item.Type.ToLower();
            string itemAddress = item.Address.ToLower();
            int itemAIx = 0;

            // Bit items get their bit index from the dotted suffix, or 0 if it does not parse. An
            // undotted bit item in a register area gets bit 0; everything else gets -1.
            if (itemType.Equals("bit"))
            {
                if (itemAddress.Contains('.'))
                {
                    int.TryParse(itemAddress.Split('.')[1], out itemAIx);

                    return itemAIx;
                }

                if (item.Io.ToLower() == "inputregister" || item.Io.ToLower() == "holdingregister")
                {
                    return itemAIx;
                }
            }

            return -1;
        }

        public List<DriverItem> GetItems()
        {
            return items;
        }

        public Memory GetOverItems(int index)
        {
            return overitems[index];
        }

        public List<DriverItem> GetErrorItems()
        {
            return errorItems;
        }

        public int SetItemsValue(bool[] buffer)
        {
            foreach (var item in items)
            {
                int index = (ushort)GetItemStartAddress(item);

                if (index == 0)
                {
                    continue;
                }

                // Positions are relative to the window start. For example, an item at 105 with the
                // window starting at 100 reads from buffer index 5.
                int start = index - GetBufferStart();
                int length = item.Length;

                bool[] buff = new bool[length];
                Array.Copy(buffer, start, buff, 0, length);
                item.Values = Converters.ConvertArrayToListObject(buff);
                item.Status = 0;
            }

            return 0;
        }

        public int GetItemLenght(DriverItem item)
        {
            int itemLenght = 0;
            string itemType = item.Type.ToLower();

            itemLenght = item.Length;

            // Unlike CalcEndId, this tests for the exact type "float" rather than a contained
            // substring.
            if (itemType.Equals("float"))
            {
                itemLenght *= 2;
            }
            else if (itemType.Contains("dword"))
            {
                itemLenght *= 2;
            }

            return itemLenght;
        }

        public int SetItemsValue(ushort[] buffer, string byteSwap)
        {
            int index = 0;
            int start;
            int length;

            ushort[] buff;
            for (; ; index++)
            {
                if (index >= items.Count)
                {
                    break;
                }

                DriverItem item = items[index];

                // Copies the item's full word width (doubled for float or dword), while the
                // converter is given the element count, bit index and swap mode.
                start = (ushort)GetItemStartAddress(item) - GetBufferStart();
                length = GetItemLenght(item);

                buff = new ushort[length];
                Array.Copy(buffer, start, buff, 0, length);

                item.Values = Converters.ConvertArrayToListObject(buff, item.Length,
                    GetBit(index), item.Type, byteSwap);
                item.Status = 0;
            }

            return 0;
        }

        public void Sort()
        {
            // ReadNext merges neighbours only while addresses ascend, so this should run before
            // reading.
            items.Sort(CompareRegisters);
        }

        #region READING
        private int readStartIndex = 0;
        private int readEndIndex = 0;
        private int readLength = 0;

        /// <summary>
        /// Index of the item at which the next request begins.
        /// </summary>
        private int readIndex = 0;

        /// <summary>
        /// True while an oversized span is being split, meaning the next ReadNext continues from
        /// readEndIndex with sizeFromReading left.
        /// </summary>
        private bool writeSuccess = false;
        private int sizeFromReading = 0;

        private int writeStartIndex = 0;

        public int GetReadBufferStart()
        {
            if (readStartIndex == 0)
            {
                readStartIndex = GetBufferStart();
            }

            // The start is filled in lazily from the window start if no request has set it yet.
            return readStartIndex - 1;
        }

        public int GetReadBufferLength()
        {
            return readLength;
        }

        public bool ReadNext()
        {
            if (readIndex >= ItemsCount())
            {
                return false;
            }

            // Continuing a split span: for example, a 25-word span with packets of 10 yields
            // requests at 100 (10 words), 110 (10 words) and 120 (5 words).
            if (writeSuccess)
            {
                readLength = sizeFromReading;
                readStartIndex = readEndIndex;
            }
            else
            {
                readStartIndex = GetItemStartAddress(items[readIndex]);
                readLength = GetItemLenght(items[readIndex]);
            }

            for (; ; )
            {
                // readIndex is not advanced here, so the same item drives the next call.
                if (readLength > GetPacketSize(items[readIndex]))
                {
                    readEndIndex = readStartIndex + GetPacketSize(items[readIndex]);
                    sizeFromReading = readLength - GetPacketSize(items[readIndex]);
                    readLength = GetPacketSize(items[readIndex]);

                    writeSuccess = true;
                    return true;
                }

                readEndIndex = 0;
                sizeFromReading = 0;
                writeSuccess = false;

                readIndex++;

                if (readIndex >= ItemsCount())
                {
                    return true;
                }

                // Merging stops when the next item starts more than one packet past the request
                // start, or before it.
                if ((GetItemStartAddress(items[readIndex]) - readStartIndex)
                    > GetPacketSize(items[readIndex]))
                {
                    return true;
                }

                if (GetItemStartAddress(items[readIndex]) < readStartIndex)
                {
                    return true;
                }

                // For example, with a block size of 10, items at 100 (length 2) and 105 (length 3)
                // give length max(2, 5+3) = 8, so there is one request of 8 words from 100.
                readLength = Math.Max(readLength, GetItemStartAddress(items[readIndex]) - readStartIndex
                    + GetItemLenght(items[readIndex]));
            }
        }

        public int GetPacketSize(DriverItem item)
        {
            // Holding and input register areas use the block size; any other Io value uses the
            // larger packet size.
            if (item.Io.ToLower() == "holdingregister")
            {
                return blockSize;
            }

            else if (item.Io.ToLower() == "inputregister")
            {
                return blockSize;
            }

            else
            {
                return packetSize;
            }
        }

        private int CompareRegisters(DriverItem items1, DriverItem items2)
        {
            // Address lookup can move unparsable items to the error list while sorting.
            int first = GetItemStartAddress(items1);

            return first.CompareTo(GetItemStartAddress(items2));
        }
        #endregion
    }
}
