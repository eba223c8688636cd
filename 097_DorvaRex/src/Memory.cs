/*
 * Groups driver items into one register range for reading and one for writing, and turns received
 * 16-bit words back into item values. AddRead widens the read range to the lowest start and
 * highest end, with float and dword items taking two words per element. AddWrite extends the write
 * range and counts the gap words between items. Items with bad addresses go to separate error
 * lists. For reads, Sort orders items by address; each ReadNext call then sets one request start
 * and length, merging nearby items and splitting anything longer than GetPacketSize, and
 * SetItemsValue slices a buffer starting at GetBufferStart into each read item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    public class Memory
    {
        //interno
        private int blockSize;
        /// <summary>
        /// Request cap for Io kinds other than input and holding registers: 15 times blockSize,
        /// e.g. 1710 with the default 114.
        /// </summary>
        private int modbusBlockSize;
        /// <summary>
        /// Lowest read start address seen so far; it starts at 0xFFFF so the first AddRead with any
        /// smaller address replaces it.
        /// </summary>
        private ushort bufferStart;
        /// <summary>
        /// End of the read range: one past the last word of the furthest-reaching read item.
        /// </summary>
        private ushort lastIndexBuffer;
        private List<DriverItem> itemsRead;
        private List<DriverItem> errorItemsRead;
        private List<DriverItem> itemsWrite;
        private List<DriverItem> errorItemsWrite;

        /// <summary>
        /// Zero-based start of the write range, set by the first accepted AddWrite.
        /// </summary>
        private ushort startWriteAddress;
        /// <summary>
        /// One past the last word written so far, zero-based; the next item is contiguous only if
        /// it starts exactly here.
        /// </summary>
        private ushort lastWriteIndex;
        //Leitura
        private int startReadBuffer;
        /// <summary>
        /// Where the next request continues after ReadNext splits an oversized span.
        /// </summary>
        private int nextStartReadBuffer;
        private int lengthReadBuffer;
        /// <summary>
        /// Index into itemsRead of the next item ReadNext has not yet consumed.
        /// </summary>
        private int readNextIndex;
        /// <summary>
        /// True while a split span still has words left, so the next ReadNext continues that span
        /// instead of starting at a new item.
        /// </summary>
        private bool resetReadBuffer;
        private int remainingReadLength;

        public Memory()
        {
            blockSize = 114;
            modbusBlockSize = blockSize * 15;
            bufferStart = 0xFFFF;

            itemsRead = new List<DriverItem>();
            errorItemsRead = new List<DriverItem>();
            itemsWrite = new List<DriverItem>();
            errorItemsWrite = new List<DriverItem>();
        }

        public Memory(int BlockSize)
        {
            blockSize = BlockSize;
            modbusBlockSize = BlockSize * 15;
            bufferStart = 0xFFFF;

            itemsRead = new List<DriverItem>();
            errorItemsRead = new List<DriverItem>();
            itemsWrite = new List<DriverItem>();
            errorItemsWrite = new List<DriverItem>();
        }

        /// <summary>
        /// Item addresses are one-based. An address that fails to parse comes back as 0 and is
        /// rejected here with InvalidAddress.
        /// </summary>
        public int AddRead(DriverItem item)
        {
            string type = item.Type;
            ushort startAddress = (ushort)GetItemStartAddress(item);
            int size = item.Length;

            if (startAddress < 1)
            {
                item.Status = (int)ItemStatus.InvalidAddress;
                errorItemsRead.Add(item);
                return -1;
            }

            if (startAddress < bufferStart)
            {
                bufferStart = startAddress;
            }

            // GetFinalIndex returns the larger of this item's end and the current end, so the
            // range only grows.
            lastIndexBuffer = GetFinalIndex(type, startAddress, size);

            itemsRead.Add(item);
            return 0;
        }


        /// <summary>
        /// Returns 0 when the item is accepted and 6 when its address is not a positive whole
        /// number. Words skipped between the previous write end and this item are added to
        /// numberOfEmptyItems.
        /// </summary>
        public int AddWrite(DriverItem item, ref int numberOfEmptyItems)
        {
            ushort startAddress;
            int currentAddress;


            if (ushort.TryParse(item.Address, out startAddress) == false) // Indicado o endereco ?
            {
                item.Status = (int)ItemStatus.InvalidWriteAddress;
                errorItemsWrite.Add(item);
                return 6;    // Endereco especificado errado !!!
            }


            if (startAddress < 1)
            {
                item.Status = (int)ItemStatus.InvalidWriteAddress;
                errorItemsWrite.Add(item);
                return 6;
            }

            // Converts the one-based address to zero-based before comparing it with
            // lastWriteIndex.
            startAddress--;

            if (itemsWrite.Count == 0)
            {
                startWriteAddress = startAddress;
                lastWriteIndex = CalculateLastIndex(startWriteAddress, item.Length, item.Type);
            }

            else
            {
                if (lastWriteIndex == startAddress)
                {
                    lastWriteIndex = CalculateLastIndex(lastWriteIndex, item.Length, item.Type);
                }
                else
                {
                    // Counts each missing word. E.g. previous end 13, new start 15 adds 2; a start
                    // at or below the end adds nothing.
                    currentAddress = lastWriteIndex;

                    while (currentAddress < startAddress)
                    {
                        numberOfEmptyItems = numberOfEmptyItems + 1;
                        currentAddress = currentAddress + 1;
                    }

                    // After a gap, the index moves to the new start plus this item's length, so
                    // the write span covers this item.
                    lastWriteIndex = CalculateLastIndex(startAddress, item.Length, item.Type);
                }
            }

            itemsWrite.Add(item);

            return 0;
        }

        public ushort GetStartWriteAddress()
        {
            return startWriteAddress;
        }


        private ushort CalculateLastIndex(ushort address, int length, string type)
        {
            int addressMultiplier;

            // Any type containing "float" or "dword" spans two words per element. E.g. address 9,
            // length 2, float gives 13.
            if (type.ToLower().Contains("float"))
            {
                addressMultiplier = 2;
            }
            else if (type.ToLower().Contains("dword"))
            {
                addressMultiplier = 2;
            }
            else
            {
                addressMultiplier = 1;
            }

            return (ushort)(address + (length * addressMultiplier));
        }

        public ushort GetFinalIndex(string type, int address, int length)
        {

            ushort l;


            if (type.ToLower().Contains("float"))
                l = (ushort)(address + (length * 2));
            else if (type.ToLower().Contains("dword"))
                l = (ushort)(address + (length * 2));
            else
                l = (ushort)(address + length);

            if (l > lastIndexBuffer)
            {
                return l;
            }
            else
                return lastIndexBuffer;
        }

        /// <summary>
        /// Empties only the read list; write items, error lists and the recorded ranges stay as
        /// they are.
        /// </summary>
        public void Clear()
        {
            itemsRead.Clear();
        }

        /// <summary>
        /// Takes the Io of the first read item, otherwise of the first write item, and returns an
        /// empty string when neither list has items.
        /// </summary>
        public string GetMemoryType()
        {
            if (itemsRead.Count > 0)
                return itemsRead[0].Io;
            else if (itemsWrite.Count > 0)
                return itemsWrite[0].Io;

            return "";
        }

        public ushort GetBufferStart()
        {
            return bufferStart;
        }

        /// <summary>
        /// True only when the read span is between 1 and 125 words; a span that wraps past zero in
        /// the ushort cast is also caught by this range.
        /// </summary>
        public bool CheckNumberReadAddresses() //Check Modbus protocol limit
        {
            ushort numberAddress = (ushort)(lastIndexBuffer - bufferStart);

            if (numberAddress > 0)
                return numberAddress <= 125;
            else
                return false;
        }

        /// <summary>
        /// Same check for the write span with a cap of 121 words.
        /// </summary>
        public bool CheckNumberWriteAddresses() //Check Modbus protocol limit
        {
            ushort numberAddress = (ushort)(lastWriteIndex - startWriteAddress);

            if (numberAddress > 0)
                return numberAddress <= 121;
            else
                return false;
        }

        public ushort GetBufferLength()
        {
            int temp_lenght = lastIndexBuffer - bufferStart;
            // Never returns less than 1. With no read items the end is 0 and the start is 0xFFFF,
            // so the difference is negative and 1 is returned.
            ushort tempLen = 0x0001;

            if (temp_lenght > 0)
                tempLen = (ushort)temp_lenght;

            return tempLen;
        }

        public bool HasItemsConfigured()
        {
            if (itemsRead.Count > 0)
            {
                return true;
            }
            else if (itemsWrite.Count > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public int ItemsReadCount()
        {
            return itemsRead.Count();
        }

        public int GetItemStartAddress(DriverItem item)
        {
            string auxAddress = item.Address;

            // For an address like "12.5" only the part before the dot is parsed as the word
            // address.
            if (auxAddress.Contains('.'))
            {
                auxAddress = auxAddress.Split('.')[0];
            }

            // On a parse failure the item is moved from the read list to the read error list and 0
            // is returned.
            if (ushort.TryParse(auxAddress, out ushort address) == false)
            {
                item.Status = (int)ItemStatus.ErrorAddress;
                errorItemsRead.Add(item);

                itemsRead.Remove(item);

                return 0;
            }

            return address;
        }

        public int GetBit(int index)
        {
            int bitNumber = 0;
            DriverItem item = itemsRead[index];
            string lowerType = item.Type.ToLower();

            var address = item.Address.ToLower();

            // For bit items, "12.5" yields 5 and an unparsable suffix yields 0. Without a dot,
            // register Io kinds yield 0 and other Io kinds yield -1. Non-bit types always yield
            // -1.
            if (lowerType.Equals("bit"))
            {
                if (address.Contains("."))
                {
                    if (Int32.TryParse(address.Split('.')[1], out bitNumber) == false)
                    {
                        bitNumber = 0;
                    }
                }
                else if ((item.Io.ToLower() != "inputregister") && (item.Io.ToLower() != "holdingregister"))
                {
                    bitNumber = -1;
                }
            }
            else
            {
                bitNumber = -1;
            }

            return bitNumber;
        }

        /// <summary>
        /// These getters return the live lists, so callers that change them change this object's
        /// state.
        /// </summary>
        public List<DriverItem> GetItemsRead()
        {
            return itemsRead;
        }


        public List<DriverItem> GetItemsWrite()
        {
            return itemsWrite;
        }

        public List<DriverItem> GetErrorReadItems()
        {
            return errorItemsRead;
        }

        public List<DriverItem> GetErrorWriteItems()
        {
            return errorItemsWrite;
        }

        public int GetItemLenght(DriverItem item)
        {
            string type = item.Type.ToLower();
            int tempLen = item.Length;

            // Unlike CalculateLastIndex, only a type exactly equal to "float" doubles here, while
            // any type containing "dword" doubles.
            if (type.Contains("dword"))
                tempLen = tempLen * 2;
            else if (type.Equals("float"))
                tempLen = tempLen * 2;

            return tempLen;
        }

        /// <summary>
        /// Assumes the buffer's element 0 holds the word at GetBufferStart. E.g. start 10 and a
        /// float item at 14 with length 1 copies buffer[4] and buffer[5]. Always returns 0.
        /// </summary>
        public int SetItemsValue(ushort[] buffer, string byteSwap)
        {
            ushort[] auxBuffer;
            int localIndex = 0;
            int lStart;
            int length;

            while (localIndex < itemsRead.Count)
            {
                DriverItem item = itemsRead[localIndex];

                lStart = (ushort)GetItemStartAddress(item) - GetBufferStart();

                length = GetItemLenght(item);
                auxBuffer = new ushort[length];

                Array.Copy(buffer, lStart, auxBuffer, 0, length);

                // Length passed here is the element count, not the word count used for the copy.
                item.Values = Converters.ConvertArrayToListObject(auxBuffer, item.Length, GetBit(localIndex), item.Type, byteSwap);
                item.Status = (int)ItemStatus.NoError;
                localIndex++;
            }

            return 0;
        }

        /// <summary>
        /// ReadNext depends on this order: it merges forward and stops at any item whose address is
        /// below the current request start.
        /// </summary>
        public void Sort()
        {
            itemsRead.Sort(CompareItemAddress);
        }

        public int GetReadBufferStart()
        {
            if (startReadBuffer == 0)
            {
                startReadBuffer = GetBufferStart();
            }

            // Before the first ReadNext, startReadBuffer is 0 and bufferStart is used instead.
            // Subtracting 1 gives the zero-based protocol address for the one-based item address.
            return startReadBuffer - 1;
        }

        public int GetReadBufferLength()
        {
            return lengthReadBuffer;
        }


        /// <summary>
        /// Each true return leaves one request in startReadBuffer and lengthReadBuffer; false means
        /// every item has been covered.
        /// </summary>
        public bool ReadNext()
        {
            if (readNextIndex >= ItemsReadCount())
                return false;

            if (resetReadBuffer)
            {
                lengthReadBuffer = remainingReadLength;
                startReadBuffer = nextStartReadBuffer;
            }
            else
            {
                startReadBuffer = GetItemStartAddress(itemsRead[readNextIndex]);
                lengthReadBuffer = GetItemLenght(itemsRead[readNextIndex]);
            }

            while (true)
            {
                // A span longer than the packet size is cut to exactly that size, and the rest is
                // kept for the next call without advancing the item index.
                if (lengthReadBuffer > GetPacketSize(itemsRead[readNextIndex]))  // Modbus Limit
                {
                    nextStartReadBuffer = startReadBuffer + GetPacketSize(itemsRead[readNextIndex]);
                    remainingReadLength = lengthReadBuffer - GetPacketSize(itemsRead[readNextIndex]);
                    lengthReadBuffer = GetPacketSize(itemsRead[readNextIndex]);
                    resetReadBuffer = true;
                    return true;
                }

                nextStartReadBuffer = 0;
                remainingReadLength = 0;
                resetReadBuffer = false;
                readNextIndex++;

                if (readNextIndex >= ItemsReadCount())
                    return true;

                // The next item joins this request only if its start is no more than one packet
                // size past the request start and not before it. E.g. blockSize 114: an item at
                // 100 of length 10 and another at 150 of length 20 become one request at 100 of
                // length 70.
                if ((GetItemStartAddress(itemsRead[readNextIndex]) - startReadBuffer) > GetPacketSize(itemsRead[readNextIndex]))
                    return true;

                if (GetItemStartAddress(itemsRead[readNextIndex]) < startReadBuffer)
                    return true;

                // The length is measured from the request start to the furthest item end so far,
                // so a gap between items is read along with them.
                lengthReadBuffer = Math.Max(lengthReadBuffer, (GetItemStartAddress(itemsRead[readNextIndex]) - startReadBuffer) + GetItemLenght(itemsRead[readNextIndex]));
            }
        }

        /// <summary>
        /// Input and holding registers use blockSize per request; every other Io value uses
        /// modbusBlockSize.
        /// </summary>
        public int GetPacketSize(DriverItem item)
        {
            if (item.Io.ToLower() == "inputregister")
            {
                return blockSize;
            }

            if (item.Io.ToLower() == "holdingregister")
            {
                return blockSize;
            }

            return modbusBlockSize;
        }

        /// <summary>
        /// Orders by parsed start address; an address that fails to parse compares as 0.
        /// </summary>
        private int CompareItemAddress(DriverItem i, DriverItem o)
        {
            int valueI = GetItemStartAddress(i);
            return valueI.CompareTo(GetItemStartAddress(o));
        }
    }
}
