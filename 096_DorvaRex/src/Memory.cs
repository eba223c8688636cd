using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    public class Memory
    {
        private int BlockSize;
        private int PacketSize;

        private ushort start; // primeiro endereço de leitura
        private ushort end; // ultimo endereco de leitura

        private List<DriverItem> readItems; // Itens a serem lidos pelo driver
        private List<DriverItem> errorReadItems; // Itens com erro de leitura identificado pelo driver
        private List<DriverItem> writeItems;  //Iitens a serem escritos pelo driver
        private List<DriverItem> errorWriteItems;  //Itens com erro de escrita identificado pelo driver
        private ushort startWriteAddress;
        private ushort end_write;

        private int start_read;
        private int buffer_length_read;
        private bool hasNext;
        private int end_read;
        private int packetIndex;
        private int last_packet_remaining;

        //Construtor
        public Memory()
        {
            // 65535 is the highest ushort, so the first item added always lowers start to its
            // address.
            start = 65535;
            readItems = new List<DriverItem>();
            errorReadItems = new List<DriverItem>();
            writeItems = new List<DriverItem>();
            errorWriteItems = new List<DriverItem>();
            BlockSize = 114;
            // Packets for items that are neither holding nor input registers may be 15 blocks
            // long.
            PacketSize = BlockSize * 15;
        }

        //Construtor
        public Memory(int BlockSize)
        {
            start = 65535;
            readItems = new List<DriverItem>();
            errorReadItems = new List<DriverItem>();
            writeItems = new List<DriverItem>();
            errorWriteItems = new List<DriverItem>();
            this.BlockSize = BlockSize;
            PacketSize = BlockSize * 15;
        }

        //Adiciona um item a lista dos itens a serem lidos, justando o limites da memória, ou avisa com deletando o item caso ele nao seja valido
        public int AddRead(DriverItem item)
        {

            string type = "";
            ushort address;
            int qty;

            address = (ushort)GetItemStartAddress(item);

            type = item.Type;


            // GetItemStartAddress returns 0 when the address does not parse, so this also catches
            // a bad address, which then sits in errorReadItems twice with Status 3.
            if (address < 1) //verifica se o endereco do item eh maior que zero
            {
                item.Status = 3; //Endereco invalido
                errorReadItems.Add(item);
                return -1;
            }

            qty = item.Length;

            if (address < start) //verifica se o endereco do item eh menor que o menor endereco
            {
                start = address;
            }
            // GetFinalIndex keeps the largest end seen so far, so end never shrinks as items are
            // added.
            end = GetFinalIndex(type, address, qty);

            readItems.Add(item);

            return 0;
        }

        //Adiciona um item a lista dos itens a serem escritos, justando o limites da memória, ou avisa com deletando o item caso ele nao seja valido
        public int AddWrite(DriverItem item, ref int numberOfEmptyItems)
        {
            int index = 0;

            ushort address;

            if (!ushort.TryParse(item.Address, out address) || address < 1) //verifica o endereco
            {
                item.Status = 6; //Endereco invalido
                errorWriteItems.Add(item);
                return 6;

            }

            // Write addresses are kept starting at zero from here on.
            address--;
            
            if (writeItems.Count == 0)
            {
                startWriteAddress = address;
                end_write = GetFinalWriteAddress(startWriteAddress, item.Length, item.Type);
            }
            else
            {
                // When this item does not follow on from the last one, each register in the gap is
                // counted in numberOfEmptyItems. Example: end_write 10, address 13 adds 3.
                // end_write then moves to the end of this item.
                if (end_write != address)
                {
                    for (index = end_write; index < address; index++)
                    {
                        numberOfEmptyItems++;
                    }
                    end_write = GetFinalWriteAddress(address, item.Length, item.Type);
                }
                else
                {
                    end_write = GetFinalWriteAddress(end_write, item.Length, item.Type);
                }
            }

            writeItems.Add(item);
            return 0;

        }

        public ushort GetStartWriteAddress()
        {
            return startWriteAddress;
        }

        private ushort GetFinalWriteAddress(ushort address, int length, string type)
        {
            int n;
            if (type.ToLower().Contains("dword"))
                n = 2;
            else 
            {
                if (type.ToLower().Contains("float"))
                    n = 2;
                else
                    n = 1;
            }

            return (ushort)(address + (length * n));
        }

        public ushort GetFinalIndex(string type, int address, int length)
        {
            ushort finalIndex;
            if (type.ToLower().Contains("dword"))
            {
                // A dword or float takes two 16-bit registers per value. Example: address 100,
                // length 3 gives 106.
                finalIndex = (ushort)(address + length * 2);
            }
            else
            {
                if (type.ToLower().Contains("float"))
                {
                    finalIndex = (ushort)(address + length * 2);
                }
                else
                {
                    finalIndex = (ushort)(address + length);
                }
            }

            // Compares with the current end so the result is the upper bound across all items
            // added.
            if (finalIndex > end)
                return finalIndex;
            else
                return end;

        }

        //Limpa a lista de itens a serem lidos na memória
        public void Clear()
        {
            readItems.Clear();
            return;
        }

        //Identifica o tipo de memória primeira configurado, se ouver algum
        public string GetMemoryType()
        {
            if (readItems.Count > 0)
                return readItems[0].IoParam;
            else
            {
                if (writeItems.Count > 0)
                    return writeItems[0].IoParam;
                else
                    return "";
            }
        }

        //Retorna o primeiro enderço de memória a ser lido
        public ushort GetBufferStart()
        {
            return start;
        }

        public bool CheckNumberReadAddresses()
        {
            // The cast wraps when end is below start, so a reversed range gives a large number and
            // fails the check.
            ushort qty = (ushort)(end - start); //endereco do ultimo item - endereco do primeiro item
            if (qty > 0 && qty <= 125) //verifica se o tamanho da leitura esta no numero máximo aceito pelo modbus de 125
            {
                return true;
            }
            return false;
        }

        public bool CheckNumberWriteAddresses()
        {
            ushort qty = (ushort)(end_write - startWriteAddress); //endereco do ultimo item - endereco do primeiro item
            if (qty > 0 && qty <= 121) //verifica se o tamanho da escrita esta no numero máximo aceito pelo modbus de 121
            {
                return true;
            }
            return false;
        }

        //Retorna o tamanho total a ser lido
        public ushort GetBufferLength()
        {
            // An empty range or one with end before start is reported as one register.
            int qty = end - start; //endereco do ultimo item - endereco do primeiro item
            if (qty > 0) //se o tamanho for diferente de zero 
            {
                return (ushort)qty;
            }
            return 1; //se nao retorna um
        }

        //retorna true se tiver algum item cconfigurado ou false caso nao tenha nenhum item configurado
        public bool HasItemsConfigured()
        {
            if (writeItems.Count > 0)
                return true;
            if (readItems.Count > 0)
                return true;
            return false;
        }

        //retorna a quantidade de itens a serem lidos
        public int ItemsReadCount()
        {
            return readItems.Count();
        }

        public int GetItemStartAddress(DriverItem item)
        {
            string address;
            ushort add;
            address = item.Address;
            // An address such as "40.3" names a bit; only the part before the dot is the register.
            if (address.Contains('.'))
                address = address.Split('.')[0];
            if (!ushort.TryParse(address, out add))
            {
                item.Status = 4; //endereco invalido
                errorReadItems.Add(item);
                readItems.Remove(item);
                return 0;
            }
            return add;
        }

        public int GetBit(int index)
        {
            DriverItem item = readItems[index];
            string type = item.Type.ToLower();

            string address = item.Address.ToLower();

            if (type.Equals("bit"))
            {
                if (address.Contains("."))
                {
                    int newaddress;
                    // The bit number comes after the dot; if it does not parse the result is 0.
                    int.TryParse(address.Split('.')[1], out newaddress);
                    return newaddress;
                }
                else
                {
                    if (item.IoParam.ToLower() == "inputregister")
                    {
                        return 0;
                    }
                    else
                    {
                        if (item.IoParam.ToLower() == "holdingregister")
                        {
                            return 0;
                        }
                    }
                }
            }

            // -1 means the item is not read as a bit.
            return -1;
        }

        public List<DriverItem> GetItemsRead()
        {
            return readItems;
        }

        public List<DriverItem> GetItemsWrite()
        {
            return writeItems;
        }

        public List<DriverItem> GetErrorReadItems()
        {
            return errorReadItems;
        }

        public List<DriverItem> GetErrorWriteItems()
        {
            return errorWriteItems;
        }

        public int GetItemLenght(DriverItem item)
        {
            string t = item.Type.ToLower();
            int length = item.Length;
            if (t.Contains("dword"))
                return length * 2;
            // Unlike the dword test this one needs the whole type to be "float", so a type that
            // only contains "float" keeps one register per value.
            if (t.Equals("float"))
            {
                length *= 2;
            }
            return length;
        }

        public int SetItemsValue(ushort[] buffer, string byteSwap)
        {
            for (int i = 0; i < readItems.Count; i++)
            {
                DriverItem item = readItems[i];
                // The offset in the buffer is the item address minus the lowest read address, so
                // the buffer must begin at GetBufferStart. Example: start 40, item at 45 reads
                // from buffer[5].
                var index = (ushort)GetItemStartAddress(item) - GetBufferStart();
                var length = GetItemLenght(item);
                ushort[] vals = new ushort[length];
                Array.Copy(buffer, index, vals, 0, length);
                // GetBit(i) assumes readItems is in the same order here as when the values were
                // read.
                item.Values = Converters.ConvertArrayToListObject(vals, item.Length, GetBit(i), item.Type, byteSwap);
                item.Status = 0;
            }
            return 0;
        }

        public void Sort() {
            readItems.Sort(Comparison);
        }

        public int GetReadBufferStart()
        {
            if (start_read == 0)
            {
                start_read = GetBufferStart();
            }
            // Returns the address minus one because item addresses start at one and the Modbus
            // request offset starts at zero.
            return start_read - 1;

        }

        public int GetReadBufferLength()
        {
            return buffer_length_read;
        }

        /// <summary>
        /// Returns false only when every item has been placed in a packet; otherwise start_read and
        /// buffer_length_read describe the next packet. Needs readItems sorted by address, so Sort
        /// must run first.
        /// </summary>
        public bool ReadNext()
        {
            if (packetIndex >= ItemsReadCount())
            {
                return false;
            }

            if (hasNext)
            {
                buffer_length_read = last_packet_remaining;
                start_read = end_read;
            }
            else
            {
                start_read = GetItemStartAddress(readItems[packetIndex]);
                buffer_length_read = GetItemLenght(readItems[packetIndex]);
            }

            // Each pass grows the packet to cover the next item while it stays within one packet
            // size of start_read, ends at the address order, and returns true once the packet is
            // closed.
            while (true)
            {
                // A packet longer than one packet size is cut here; the rest is kept in
                // last_packet_remaining and read from end_read on the next call. Example:
                // BlockSize 114, length 300 gives 114 now, then 186, then 114 and 72.
                if (buffer_length_read > GetPacketSize(readItems[packetIndex]))
                {
                    end_read = start_read + GetPacketSize(readItems[packetIndex]);
                    last_packet_remaining = buffer_length_read - GetPacketSize(readItems[packetIndex]);
                    buffer_length_read = GetPacketSize(readItems[packetIndex]);
                    hasNext = true;
                    return true;
                }

                end_read = 0;
                last_packet_remaining = 0;
                hasNext = false;
                packetIndex++;

                if (packetIndex >= ItemsReadCount())
                {
                    return true;
                }

                // The next item is left for a new packet when its start is farther from start_read
                // than one packet size.
                if (GetItemStartAddress(readItems[packetIndex]) - start_read > GetPacketSize(readItems[packetIndex]))
                {
                    return true;
                }

                if (GetItemStartAddress(readItems[packetIndex]) < start_read)
                {
                    return true;
                }

                // The length runs from the packet start to the end of the next item, unless the
                // packet already reaches further, so gaps between items are read as well.
                // Example: start_read 10, next item at 20 with 2 registers gives 12.
                buffer_length_read = Math.Max(buffer_length_read, GetItemStartAddress(readItems[packetIndex]) - start_read + GetItemLenght(readItems[packetIndex]));
            }
        }

        

        public int GetPacketSize(DriverItem item)
        {
            if(item.IoParam.ToLower() == "holdingregister")
            {
                return BlockSize;
            }

            else
            {
                if (item.IoParam.ToLower() == "inputregister")
                {

                    return BlockSize;
                }
            }
            return PacketSize;
        }

        private int Comparison(DriverItem first, DriverItem second)
        {
            int address = GetItemStartAddress(first);
            return address.CompareTo(GetItemStartAddress(second));
        }
    }
}
