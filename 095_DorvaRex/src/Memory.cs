/*
 * Groups driver items into one addressable block, tracks the lowest start and highest end address
 * across them, and turns them into read windows and decoded values. Add records each item and
 * widens the bounds, and Sort orders items by start address, which ReadNext's merging relies on.
 * ReadNext then walks the items, merging neighbours into windows no larger than a packet and
 * splitting oversized ones across calls. The SetItemsValue overloads slice a buffer that begins at
 * the buffer start and hand each slice to Converters. Items whose address fails to parse or
 * resolves below 1 are recorded in errorItems with a nonzero status.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    public class Memory
    {
        int registerPacketSize;
        int bitPacketSize;
        /// <summary>
        /// Starts at 65535 so the first valid address added lowers it.
        /// </summary>
        ushort bufferStart;
        ushort bufferEnd;
        List<DriverItem> items;
        List<DriverItem> errorItems;
        List<Memory> overItems;

		/// <summary>
		/// Cursor state shared across ReadNext calls; readIndex only moves forward, so a new pass
		/// needs a fresh instance.
		/// </summary>
		int offset;
		int readStart;
		int nextReadStart;
		int readLength;
		int readIndex;
		/// <summary>
		/// Set when the last window cut an item short; nextReadStart and remainingLength then say
		/// where to resume.
		/// </summary>
		bool splitRead;
		int remainingLength;

        public Memory(int BlockSize,int offset)
        {
            bufferStart = 65535;
            items=new List<DriverItem>();
            errorItems=new List<DriverItem>();
            overItems = new List<Memory>();
            registerPacketSize=BlockSize;
            // Bit reads get fifteen times the register block size; a block size of 100 allows 1500
            // bits per packet.
            bitPacketSize=BlockSize*15;
            this.offset=offset;            
        }

        public int Add(DriverItem item)
        {            
            string type = item.Type;
            ushort a = (ushort)GetItemStartAddress(item);
            int l = item.Length;
            // A failed parse returns 0, so it lands here as well as a genuine address 0.
            if (a < 1) {
                item.Status = 3;
                errorItems.Add(item);
                return -1;
            }
            if (a < bufferStart) {
                bufferStart = a;
            }
            // The end only ever grows; a float at 10 with length 3 ends at 16.
            bufferEnd = GetItemEndAddress(type, a, l);
            items.Add(item);
            return 0;
        }

        ushort GetItemEndAddress(string type,int a,int l)
        {
            ushort ba;
            if (type.ToLower().Contains("float"))
            {
				ba = (ushort)(a + l * 2);
            }else if (type.ToLower().Contains("dword"))
            {
				ba = (ushort)(a + l * 2);
            }
            else
            {
				ba = (ushort)(a + l);
			}
            if (ba > bufferEnd)
            {
                return ba;
            }
            return bufferEnd;
        }

        public void Clear()
        {
            items.Clear();
        }

        public string GetMemoryType()
        {
            if (ItemsCount() > 0)
            {
                return items[0].Tag;
            }
            return "";
        }

        public ushort GetBufferStart ()
        {
            return bufferStart;
        }

        /// <summary>
        /// With start 10 and end 16 this gives 6; with no items start stays 65535 above end 0, so 1
        /// is returned.
        /// </summary>
        public ushort GetBufferLength()
        {
            ushort length;
            int buffer = bufferEnd - bufferStart;
            if (buffer > 0) { 
                length = (ushort)buffer;
            }
            else
            {
                length = 1;
            }            
            return length;
        }

        public int ItemsCount()
        {
            return items.Count();
        }

        /// <summary>
        /// Drops any bit suffix, so "40.3" parses as 40 before the offset is added. On failure the
        /// item moves to errorItems with status 4 and 0 is returned, which callers test for.
        /// </summary>
        public int GetItemStartAddress(DriverItem item)
        {
            string cAddress = item.Address;
            ushort address;
            if (cAddress.Contains('.'))
            {
                cAddress = cAddress.Split('.')[0];
            }
            if (ushort.TryParse(cAddress, out address))
            {
                return address + offset;
            }else
            {
                item.Status = 4;
                errorItems.Add(item);
                items.Remove(item);
                return 0;
            }
        }

        /// <summary>
        /// Index is the item's position in items. Non-bit types give -1; "40.3" gives 3; a register
        /// tag without a dot gives 0; other tags give -1.
        /// </summary>
        public int GetBit(int index)
        {
            string cAddress="";
            int bit=0;

            DriverItem item = items[index];
            if (!(item.Type.ToLower() == "bit"))
            {
                return -1;
            }else
            {
                cAddress = (item.Address);
            }

            if (cAddress.Contains("."))
            {
                int.TryParse(cAddress.Split('.')[1], out bit);
            }
			else if (item.Tag.ToLower() == "inputregister" || item.Tag.ToLower() == "holdingregister")
			{
				bit = 0;
			}
			else
			{
				bit = -1;
			}
			
			return bit;
        }

        public List<DriverItem> GetItems()
        {
            return items;
        }

        public Memory GetOverItems(int index)
        {
            return overItems[index];
        }

        public List<DriverItem> GetErrorItems()
        {
            return errorItems;
        }

        public int SetItemsValue(bool[] buffer)
        {
            foreach (DriverItem item in items)
            {
                ushort address = (ushort)GetItemStartAddress(item);
                if (address == 0)
                {
                    continue;
                }
                // Position inside the buffer; address 25 with start 20 copies Length flags from
                // index 5.
                int a = address - GetBufferStart();
                int length = item.Length;
                bool[] cBuffer = new bool[length];
                System.Array.Copy(buffer, a, cBuffer, 0, length);
                item.Values = Converters.ConvertArrayToListObject(cBuffer);
                item.Status = 0;
            }
            return 0;
        }

        /// <summary>
        /// Doubles the count for a type exactly "float" or containing "dword"; other types keep
        /// their Length.
        /// </summary>
        public int GetItemLenght(DriverItem item)
        {

            string type = item.Type.ToLower();
            int length = item.Length;
            if (type.Equals("float"))
            {
                length *= 2;
            }else if(type.Contains("dword"))
            {
				length *= 2;
			}			

            return length;
        }

        public int SetItemsValue(ushort[] buffer,string byteSwap)
        {
            int c = 0;
            while (c < items.Count)
            {
                DriverItem item = items[c];
                // Same slicing as the bit overload, but with the doubled length for float and
                // dword types and the bit index for the item at c.
                int a = (ushort)GetItemStartAddress(item) - GetBufferStart();
                int length = GetItemLenght(item);
                ushort[] abuffer = new ushort[length];
                System.Array.Copy(buffer, a, abuffer, 0, length);
                item.Values = Converters.ConvertArrayToListObject(abuffer, (int)item.Length, GetBit(c), item.Type, byteSwap);
                item.Status = 0;
                c++;
            }
            return 0;
        }

        /// <summary>
        /// Must run before ReadNext, whose merging assumes ascending addresses.
        /// </summary>
        public void Sort()
        {
            items.Sort(Compare);
        }

        public int GetReadBufferStart()
        {
            // Zero means unset, so readStart falls back to the buffer start.
            if (readStart == 0)
            {
                readStart = GetBufferStart();
            }

            return readStart - 1;
        }

        public int GetReadBufferLength()
        {
            return readLength;
        }

        /// <summary>
        /// Each true return leaves readStart and readLength describing the next window; false means
        /// every item has been covered.
        /// </summary>
        public bool ReadNext()
        {
            if (readIndex >= ItemsCount())
            {
                return false;
            }
            if (splitRead)
            {
                readLength = remainingLength;
                readStart = nextReadStart;
            }
            else
            {
                readStart = GetItemStartAddress(items[readIndex]);
                readLength = GetItemLenght(items[readIndex]);
            }
            while (true)
            {
                DriverItem item = items[readIndex];
                // With a register packet of 100, a 250-word item at 0 yields windows 0/100,
                // 100/100, then 200/50 over three calls.
                if (readLength > GetPacketSize(item))
                {
                    nextReadStart = readStart + GetPacketSize(item);
                    remainingLength = readLength - GetPacketSize(item);
                    readLength = GetPacketSize(item);
                    splitRead = true;
                    return true;
                }
                nextReadStart = 0;
                remainingLength = 0;
                splitRead = false;
                readIndex++;
                if (readIndex >= ItemsCount())
                {
                    return true;
                }
                item = items[readIndex];
                int address = GetItemStartAddress(item);
                // Merging stops once the next item starts more than one packet past readStart or
                // lies before it.
                if (address - readStart > GetPacketSize(item))
                {
                    return true;
                }
                if (address < readStart)
                {
                    return true;
                }
                // Extends the window to cover the next item; Max keeps it unchanged when that item
                // falls inside. An oversized merged window is cut on the next loop pass.
                readLength = Math.Max(readLength, address - readStart + GetItemLenght(item));
            }
        }

        /// <summary>
        /// Only the two register tags use the register size; every other tag uses the bit size.
        /// </summary>
        public int GetPacketSize(DriverItem item)
        {
            if (item.Tag.ToLower() == "inputregister")
            {
                return registerPacketSize;
            }
            if (item.Tag.ToLower() == "holdingregister")
            {
                return registerPacketSize;
            }

            return bitPacketSize;
        }

        private int Compare(DriverItem x, DriverItem y)
        {
            int a = GetItemStartAddress(x);
            return a.CompareTo(GetItemStartAddress(y));
        }

    }
}
