/*
 * Static helpers that parse item addresses of the form "address.bit", test and set single bits in
 * integers, and scan or filter DriverItem lists by address, number, register or type. The address
 * parsers feed GetMaxAddress and GetMinAddress, which together give the span of addresses a list
 * of items covers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.IO.Ports;

namespace DorvaRex
{
	public class Util
	{
        /// <summary>
        /// Returns the digits after the first dot: "12.3" gives 3 and "12" gives -1. A non-numeric
        /// part such as "12.x" gives 0, because TryParse writes 0 on failure.
        /// </summary>
        public static int GetBitPos(string add)
        {
            int bitPos = -1;
            if (add.Contains("."))
                int.TryParse(add.Split('.')[1], out bitPos);
            return bitPos;
        }

        /// <summary>
        /// Shifts a 1 to position pos and masks it. For b = 5 (binary 101), pos 2 gives true and
        /// pos 1 gives false.
        /// </summary>
        public static bool IsBitSet(byte b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }
        public static bool IsBitSet(UInt16 b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }
        public static bool IsBitSet(short b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }
        public static bool IsBitSet(Int32 b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }
        public static bool IsBitSet(UInt32 b, int pos)
        {
            return (b & (1 << pos)) != 0;
        }
        

        /// <summary>
        /// Keeps the text before the first dot, so "12.3" and "12" both give 12; Convert.ToInt32
        /// throws on text that is not a number.
        /// </summary>
        public static int GetAddress( string add)
        {
            if (add.Contains("."))
            {
                int dotPos = add.Split('.')[0].Length;
                return Convert.ToInt32(add.Substring(0, dotPos));
            }
            else
                return Convert.ToInt32(add);
        }

	/// <summary>
	/// Returns the last address any item covers (start + Length - 1) and sets pos to that item's
	/// index; for example, Address "10" with Length 4 ends at 13. On a tie the earlier item wins,
	/// and an empty list returns 0 and leaves pos untouched.
	/// </summary>
	public static int GetMaxAddress(List<DriverItem> items, ref int pos )
        {
            if (items.Count == 0) return 0;
            int max = GetAddress(items[0].Address) + items[0].Length - 1;
            pos = 0;
            for (int i=1; i<items.Count; i++)
            {
                int tmp = GetAddress(items[i].Address) + items[i].Length - 1;
                if (max < tmp)
                {
                    max = tmp;
                    pos = i;
                }
            }
            return max;
        }
        /// <summary>
        /// Uses start addresses only and ignores Length; pos gets the index of the first item with
        /// the lowest start.
        /// </summary>
        public static int GetMinAddress( List<DriverItem> items, ref int pos)
        {
            if (items.Count == 0) return 0;
            int min = GetAddress(items[0].Address) ;
            pos = 0;
            for (int i = 1; i < items.Count; i++)
            {
                if (min > GetAddress(items[i].Address))
                {
                    min = GetAddress(items[i].Address);
                    pos = i;
                }
            }
            return min;
        }

        /// <summary>
        /// Compares the three products, not the raw values: a=2, sizeA=4 against b=3, sizeB=2
        /// compares 8 with 6.
        /// </summary>
        public static int GetMax(int a, int b, int c, int sizeA, int sizeB, int sizeC)
        {
            int max = a * sizeA;
            if (max < b * sizeB) max = b * sizeB;
            if (max < c * sizeC) max = c * sizeC;
            return max;
        }
        public static int GetMin(int a, int b, int c, int sizeA, int sizeB, int sizeC)
        {
            int min = a * sizeA;
            if (min > b * sizeB) min = b * sizeB;
            if (min > c * sizeC) min = c * sizeC;
            return min;
        }
        /// <summary>
        /// Returns a new list with the items whose Number equals DBNumber, in their original order;
        /// it is empty when nothing matches.
        /// </summary>
        public static List<DriverItem> GetDBNumberList(List<DriverItem> items, int DBNumber)
        {
            List<DriverItem> tmp = new List<DriverItem>();
            foreach (DriverItem item in items)
            {
                if (DBNumber == item.Number)
                {
                    tmp.Add(item);
                }
            }
            return tmp;
        }

        public static List<DriverItem> GetRegistersList(List<DriverItem> items, string registerType)
        {
            List<DriverItem> tmp = new List<DriverItem>();
            foreach (DriverItem item in items)
            {
                if (registerType == item.Register)
                {
                    tmp.Add(item);
                }
            }
            return tmp;
        }
        public static List<DriverItem> GetTypeList(List<DriverItem> items, string Type)
        {
            List<DriverItem> tmp = new List<DriverItem>();
            foreach (DriverItem item in items)
            {
                if (Type == item.Type)
                {
                    tmp.Add(item);
                }
            }
            return tmp;
        }

        /// <summary>
        /// For value 5, setting bit 1 gives 7 and clearing bit 0 gives 4.
        /// </summary>
        public static void SetBit(ref Int32 value, bool bitval, int bitpos)
        {
            if (bitval)
            {
                value |= (1 << bitpos); // Forces nth bit of x to be 1.  all other bits left alone.
            }
            else
            {
                value &= ~(1 << bitpos); // Forces nth bit of x to be 0.  all other bits left alone.
            }
        }
		
	}
}
