/*
 * Converts text settings into System.IO.Ports enum values, and converts between arrays of 16-bit
 * registers and typed values: bits, signed words, 32-bit integers, floats and text packed two
 * characters per register. Reading runs through ConvertArrayToListObject, which takes registers
 * one or two at a time and passes pairs to ConvertToInt, ConvertToUint or ConvertToFloat. Those
 * build an 8-digit hex string with GetHexaFromUshorts and reorder its bytes according to the
 * byteSwap text. Writing runs the other way through ConvertValuesToUshortArray, whose private
 * helpers render each value as a 32-character binary string, split it into a high and a low word
 * and optionally reorder them. Most of the work is done on strings of '0'/'1' characters and hex
 * digits rather than with shifts, every method is static, and no fields hold state between calls.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace DorvaRex
{
    public class Converters
    {
        /// <summary>
        /// The match ignores case through ToLower, so "EVEN" gives Parity.Even; null, empty or
        /// unrecognised text falls back to Parity.None.
        /// </summary>
        public static Parity ConvertStringToParity(string sParity)
        {
            if (string.IsNullOrEmpty(sParity))
                return Parity.None;

            string value = sParity.ToLower();
            return value == "none" ? Parity.None :
                   value == "even" ? Parity.Even :
                   value == "odd" ? Parity.Odd :
                   value == "mark" ? Parity.Mark :
                   value == "space" ? Parity.Space : Parity.None;
        }

        /// <summary>
        /// Null, empty or unrecognised text gives StopBits.One, and "1.5" is matched literally to
        /// OnePointFive.
        /// </summary>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            if (string.IsNullOrEmpty(sStopBits))
                return StopBits.One;

            string value = sStopBits.ToLower();
            return value == "none" ? StopBits.None :
                   value == "1" ? StopBits.One :
                   value == "2" ? StopBits.Two :
                   value == "1.5" ? StopBits.OnePointFive : StopBits.One;
        }

        /// <summary>
        /// Only "enable" in any case gives true; "disable", any other text and null or empty input
        /// all give false, since default for bool is false.
        /// </summary>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            if (string.IsNullOrEmpty(sRtsEnable))
                return false;

            string value = sRtsEnable.ToLower();
            return value == "enable" ? true : 
                   value == "disable" ? false : default;
        }

        /// <summary>
        /// Each element is judged by its ToString text: "1" is true, "0" is false, and anything
        /// else goes to bool.TryParse, which accepts "true"/"false" in any case and leaves false
        /// when parsing fails. A null list gives an empty array, and any exception, such as
        /// ToString on a null element, also gives an empty array rather than a partly filled one.
        /// </summary>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            try
            {
                if (values == null)
                    return new bool[] { };

                bool[] retVals = new bool[values.Count];

                int i = 0;
                foreach (var v in values)
                {
                    bool bVal;

                    if (v.ToString().ToUpper() == "1")
                        bVal = true;
                    else if (v.ToString().ToUpper() == "0")
                        bVal = false;
                    else
                        bool.TryParse(v.ToString(), out bVal);

                    retVals[i] = bVal;
                    i++;
                }

                return retVals;
            }
            catch (Exception ex) { }

            return new bool[] { };
        }

        /// <summary>
        /// Boxes each bool in array order, so the result can feed code that expects a
        /// List&lt;object&gt;.
        /// </summary>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            List<object> retVals = new List<object>();

            foreach (var val in array)
                retVals.Add(val);

            return retVals;
        }

        /// <summary>
        /// Decodes registers according to type, which is lowercased for each register. The result
        /// mixes element types: strings or ints for bits, short, int, uint, float, raw ushort, and
        /// one concatenated string for text. The 32-bit types read two registers per value, with
        /// the first one as the high word before any byteSwap reordering is applied.
        /// </summary>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            List<object> retVals = new List<object>();

            string text = string.Empty;

            for (int i = 0; i < array.Length; i++)
            {
                switch (type.ToLower())
                {
                    case "bit":
                        {
                            // A negative start bit discards everything collected so far and makes
                            // the whole call return null.
                            if (bit < 0)
                                return null;

                            string bin = DecimalToBinary(array[i]);

                            // Reads lenght bits per register, counted from the least significant
                            // bit. The bit counter is restored after each register, so the next
                            // register is read from the same bit.
                            int startBit = bit;
                            for (int j = 0; j < lenght; j++)
                            {
                                // The condition reduces to bit < bin.Length, and bin holds no
                                // leading zeros, so present bits come out as the strings "0"/"1"
                                // while bits above the highest set bit come out as a boxed int 0.
                                // For example, a register of 5 ("101") with bit 1 and lenght 3
                                // gives "0", "1" and then int 0.
                                if (bin.Length > bit - 1 && bin.Length - bit - 1 >= 0)
                                    retVals.Add(bin[bin.Length - bit - 1].ToString());
                                else
                                    retVals.Add((int)0);

                                bit++;
                            }
                            bit = startBit;

                            break;
                        }

                    // ConvertUshortToShort reinterprets the value as two's complement, so 65535
                    // becomes -1 and 32768 becomes -32768.
                    case "word signed":
                        {
                            var val = array[i];
                            retVals.Add(ConvertUshortToShort(val));
                            break;
                        }

                    case "dword signed":
                        {
                            // The ++i inside the call consumes the second register of the pair,
                            // and the loop's own i++ then moves past it.
                            int val = ConvertToInt(array[i], array[++i], byteSwap);
                            retVals.Add(val);
                            break;
                        }

                    case "dword":
                    case "dword unsigned":
                        {
                            uint val = ConvertToUint(array[i], array[++i], byteSwap);
                            retVals.Add(val);
                            break;
                        }

                    // Each register carries two characters, and the high byte is emitted first.
                    // For example, 0x4142 has the low 8 bits 0x42 and the rest 0x41, which gives
                    // "AB". Zero bytes are dropped, so padding registers add nothing.
                    case "string":
                        {
                            string binTotal = DecimalToBinary(array[i]);

                            // A register of 255 or less has at most 8 binary digits, so the whole
                            // value is taken as the single character and the other half is "0",
                            // which is then skipped. For example, 0x41 yields just "A".
                            string binChar1 = binTotal.Length > 8 ? binTotal.Substring(binTotal.Length - 8, 8) : "0";
                            string binChar2 = binTotal.Length > 8 ? binTotal.Substring(0, binTotal.Length - 8) : binTotal;

                            int digitChar1 = BinaryToDecimal(binChar1);
                            int digitChar2 = BinaryToDecimal(binChar2);

                            text += $"{(digitChar2 != 0 ? char.ConvertFromUtf32(digitChar2) : "")}{(digitChar1 != 0 ? char.ConvertFromUtf32(digitChar1) : "")}";
                            break;
                        }

                    case "float":
                        {
                            float val = ConvertToFloat(array[i], array[++i], byteSwap);
                            retVals.Add(val);
                            break;
                        }

                    // Any other type, including plain word, keeps the raw ushort unchanged.
                    default:
                        retVals.Add(array[i]);
                        break;
                }
            }

            // Text from all "string" registers is joined into one string and added once, as the
            // last element of the list.
            if (!string.IsNullOrEmpty(text))
                retVals.Add(text);

            return retVals;
        }

        /// <summary>
        /// Both words are left-padded to 16 bits. When byteSwap contains "swap" (this check is
        /// case-sensitive), the two bytes inside each word are exchanged. The first register then
        /// forms the high four hex digits. For example, 0x1234 and 0x5678 give "12345678", and with
        /// swap they give "34127856".
        /// </summary>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string binaryToUshort1 = Convert.ToString(valUshort1, 2);
            string binaryToUshort2 = Convert.ToString(valUshort2, 2);

            //fill binaries with 0´s on the left, to complete 4 hexa digits
            while (binaryToUshort1.Length < 16)
                binaryToUshort1 = "0" + binaryToUshort1;
            while (binaryToUshort2.Length < 16)
                binaryToUshort2 = "0" + binaryToUshort2;

            if (byteSwap != null && byteSwap.Contains("swap"))
                SwapBytes(ref binaryToUshort1, ref binaryToUshort2);

            string hexa1 = BinaryToHex(binaryToUshort1);
            string hexa2 = BinaryToHex(binaryToUshort2);

            return hexa1 + hexa2;
        }

        /// <summary>
        /// Convert.ToInt32 with base 16 reads all 8 digits as two's complement, so "FFFFFFFE" gives
        /// -2. For big-endian or empty byteSwap the hex string is used as built. Any other byteSwap
        /// reverses the four bytes, so "12345678" is read as 0x78563412.
        /// </summary>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            int retVal;
            if (!string.IsNullOrEmpty(byteSwap))
            {
                if (byteSwap.ToLower().Contains("big-endian"))
                    retVal = Convert.ToInt32(hexa, 16);
                else
                {
                    var data = HexaToByteArray(hexa);
                    Array.Reverse(data);

                    retVal = Convert.ToInt32(ByteArrayToString(data), 16);
                }
            }
            else
                retVal = Convert.ToInt32(hexa, 16);

            return retVal;
        }

        /// <summary>
        /// Follows the same byte-order rules as ConvertToInt but parses unsigned, so "FFFFFFFE"
        /// gives 4294967294.
        /// </summary>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            uint retVal;
            if (!string.IsNullOrEmpty(byteSwap))
            {
                if (byteSwap.ToLower().Contains("big-endian"))
                    retVal = Convert.ToUInt32(hexa, 16);
                else
                {
                    var data = HexaToByteArray(hexa);
                    Array.Reverse(data);

                    retVal = Convert.ToUInt32(ByteArrayToString(data), 16);
                }
            }
            else
                retVal = Convert.ToUInt32(hexa, 16);

            return retVal;
        }

        /// <summary>
        /// BitConverter.ToSingle reads the bytes in machine order. On a little-endian host,
        /// reversing makes the first hex byte the most significant. For example, registers 0x3F80
        /// and 0x0000 give bytes 3F 80 00 00, which are reversed and read as 1.0f. A non-empty
        /// byteSwap without "big-endian" leaves the bytes in order, so the first register's bytes
        /// become the least significant.
        /// </summary>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            float retVal;
            byte[] data;

            string hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            data = HexaToByteArray(hexa);

            if (!string.IsNullOrEmpty(byteSwap))
            {
                if (byteSwap.ToLower().Contains("big-endian"))
                {
                    Array.Reverse(data);
                    retVal = BitConverter.ToSingle(data, 0);
                }
                else
                    retVal = BitConverter.ToSingle(data, 0);
            }
            else
            {
                Array.Reverse(data);
                retVal = BitConverter.ToSingle(data, 0);
            }

            return retVal;
        }

        #region UTILS

        /// <summary>
        /// The binary string has no leading zeros, so only values of 32768 and above fill all 16
        /// digits and come out negative through Convert.ToInt16. For example, 65535 gives
        /// "1111111111111111", which is -1.
        /// </summary>
        public static short ConvertUshortToShort(ushort val)
        {
            return BinaryToShort(DecimalToBinary(val));
        }

        public static int ConvertUintToInt(uint val)
        {
            return BinaryToInt(DecimalToBinary(val));
        }

        /// <summary>
        /// Returns null for "bit" and an empty array for null values or type. Unlike the reading
        /// side, type must match a case exactly after lowercasing. Values that fail to parse are
        /// skipped by the helpers returning null or by the catch inside the loop, so the result can
        /// hold fewer registers than expected.
        /// </summary>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            if (values == null || type == null)
                return new ushort[] { };

            type = type.ToLower();

            if (type.Contains("dword") || type.Contains("float"))
                length *= 2;

            List<ushort> retVals = new List<ushort>();

            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    switch (type)
                    {
                        case "bit":
                            return null;

                        case "word signed":
                            {
                                var con = ConvertShortToUshort(values[i]);
                                if (con != null)
                                    retVals.Add(con.Value);
                                break;
                            }

                        case "dword signed":
                            {
                                var con = ConvertValueToUshortArray(values[i], byteSwap);
                                if (con != null)
                                {
                                    retVals.Add(con[0]);
                                    retVals.Add(con[1]);
                                }
                                break;
                            }

                        case "dword":
                        case "dword unsigned":
                            {
                                var con = ConvertValueUnsignedToUshortArray(values[i], byteSwap);
                                if (con != null)
                                {
                                    retVals.Add(con[0]);
                                    retVals.Add(con[1]);
                                }
                                break;
                            }

                        case "string":
                            {
                                // For text, length is a register count. The text is cut to 2 *
                                // length characters, and the result is padded with zero registers
                                // up to length. For example, length 3 and "ABCD" give 0x4142,
                                // 0x4344, 0.
                                var con = ConvertStringToUshortArray(values[i].ToString(), 2 * length);
                                if (con != null)
                                    retVals.AddRange(con);
                                break;
                            }

                        case "float":
                            {
                                var con = ConvertFloatToUshortArray(values[i], byteSwap);
                                if (con != null)
                                {
                                    retVals.Add(con[0]);
                                    retVals.Add(con[1]);
                                }
                                break;
                            }

                        default:
                            // Plain and unknown types need text that parses as a ushort, from 0 to
                            // 65535; anything else is skipped.
                            if (ushort.TryParse(values[i].ToString(), out ushort valUshort))
                                retVals.Add(valUshort);
                            break;
                    }
                }
                catch (Exception ex) { }
            }

            return retVals.ToArray();
        }

        //signed 16-bit value to its two's complement ushort
        static ushort? ConvertShortToUshort(object value)
        {
            short valShort;

            if (short.TryParse(value.ToString(), out valShort))
            {
                ushort retVal = 0;

                // A negative short maps to its two's complement word, so -1 gives 65535 - 1 + 1 =
                // 65535 and -32768 gives 32768. Non-negative values are parsed again as a ushort.
                if (valShort < 0)
                    retVal = (ushort)(65535 + valShort + 1);
                else if (!ushort.TryParse(value.ToString(), out retVal))
                    return null;

                return retVal;
            }

            return null;
        }

        /// <summary>
        /// Returns {high, low}, so 0x12345678 gives {0x1234, 0x5678}. With "little-endian",
        /// GetBinaryFromUshort rereads bytes 12 34 56 78 in machine order. On a little-endian host
        /// that is 0x78563412, giving {0x7856, 0x3412}, which ConvertToInt reverses back on
        /// reading. "swap" then exchanges the bytes inside each word.
        /// </summary>
        static ushort[] ConvertValueToUshortArray(object value, object byteSwap)
        {
            int val;

            try
            {
                if (value == null)
                    return null;

                if (!int.TryParse(value.ToString(), out val))
                    return null;

                // For a negative int, Convert.ToString with base 2 already gives all 32 two's
                // complement digits, so the padding loop only fills positive values.
                string bin = Convert.ToString(val, 2);

                while (bin.Length < 32)
                    bin = "0" + bin;

                ushort valUshort1;
                ushort valUshort2;

                //from low high 32-bit value to two 16-bit values needed
                string bin1 = bin.Substring(16, 16);    //lower 16-bits
                string bin2 = bin.Substring(0, 16);     //high 16-bits

                if (byteSwap != null)
                {
                    if (((string)byteSwap).ToLower().Contains("little-endian"))
                    {
                        bin = GetBinaryFromUshort(bin2, bin1, "int");
                        bin2 = bin.Substring(0, 16);
                        bin1 = bin.Substring(16, 16);
                    }

                    if (((string)byteSwap).Contains("swap"))
                        SwapBytes(ref bin2, ref bin1);
                }

                valUshort2 = BinaryToUshort(bin1);
                valUshort1 = BinaryToUshort(bin2);

                return new ushort[] { valUshort1, valUshort2 };
            }
            catch (Exception ex) { }

            return null;
        }

        static ushort[] ConvertValueUnsignedToUshortArray(object value, object byteSwap)
        {
            long val;

            try
            {
                if (value == null)
                    return null;

                // The value is parsed as a long so that values above int.MaxValue up to
                // uint.MaxValue are accepted; negative values return null instead.
                if (!long.TryParse(value.ToString(), out val))
                    return null;

                if (val < 0)
                    return null;

                string bin = Convert.ToString(val, 2);

                while (bin.Length < 32)
                    bin = "0" + bin;

                ushort valUshort1;
                ushort valUshort2;

                //from low high 32-bit value to two 16-bit values needed
                string bin1 = bin.Substring(16, 16);    //lower 16-bits
                string bin2 = bin.Substring(0, 16);     //high 16-bits

                if (byteSwap != null)
                {
                    if (((string)byteSwap).ToLower().Contains("little-endian"))
                    {
                        // The "uint" type reaches the default branch of GetBinaryFromUshort, which
                        // reads an unsigned 32-bit value.
                        bin = GetBinaryFromUshort(bin2, bin1, "uint");
                        bin2 = bin.Substring(0, 16);
                        bin1 = bin.Substring(16, 16);
                    }

                    if (((string)byteSwap).Contains("swap"))
                        SwapBytes(ref bin2, ref bin1);
                }

                valUshort2 = BinaryToUshort(bin1);
                valUshort1 = BinaryToUshort(bin2);

                return new ushort[] { valUshort1, valUshort2 };
            }
            catch (Exception ex) { }

            return null;
        }

        static ushort[] ConvertFloatToUshortArray(object value, object byteSwap)
        {
            float val;
            ushort valUshort1;
            ushort valUshort2;

            try
            {
                if (value == null)
                    return null;

                // float.TryParse without a culture uses the current culture's number format, so
                // the decimal separator depends on the machine's settings.
                if (!float.TryParse(value.ToString(), out val))
                    return null;

                // DecimalToBinary(float) always returns the 32 IEEE bits, so 1.0f gives
                // 0x3F800000, which splits into {0x3F80, 0x0000}.
                string bin = DecimalToBinary(val);

                while (bin.Length < 32)
                    bin = "0" + bin;

                //from low high 32-bit value to two 16-bit values needed
                string bin1 = bin.Substring(16, 16);    //lower 16-bits
                string bin2 = bin.Substring(0, 16);     //high 16-bits

                if (byteSwap != null)
                {
                    if (((string)byteSwap).ToLower().Contains("little-endian"))
                    {
                        bin = GetBinaryFromUshort(bin2, bin1, "float");
                        bin2 = bin.Substring(0, 16);
                        bin1 = bin.Substring(16, 16);
                    }

                    if (((string)byteSwap).Contains("swap"))
                        SwapBytes(ref bin2, ref bin1);
                }

                valUshort2 = BinaryToUshort(bin1);
                valUshort1 = BinaryToUshort(bin2);

                return new ushort[] { valUshort1, valUshort2 };
            }
            catch (Exception ex) { }

            return null;
        }

        //convert float value to its 32-bit binary representation
        static string DecimalToBinary(float value)
        {
            int size = 32;
            char[] chars = new char[size];

            // GetBytes and ToInt32 both use machine order, so they cancel out and bits holds the
            // float's exact bit pattern. The loop then writes bit i at position size - i - 1, most
            // significant bit first, including the sign bit.
            int bits = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);

            for (int i = 0; i < size; i++)
                chars[size - i - 1] = (bits & (1 << i)) != 0 ? '1' : '0';

            return new string(chars);
        }

        static ushort[] ConvertStringToUshortArray(object value, int lenght)
        {
            byte[] byteArray;

            string[] bin;
            string[] binAux;
            int[] valInt;

            List<ushort> retList;

            int i;
            int j;
            int size;

            try
            {
                // The value is cut to lenght characters, which is twice the register count passed
                // in by the caller.
                if (((string)value).Length > lenght)
                    value = ((string)value).Substring(0, lenght);

                retList = new List<ushort>();

                //convert to ASCII byte array
                byteArray = Encoding.ASCII.GetBytes((string)value);

                //create int arrays to contain results
                valInt = new int[byteArray.Length];
                bin = new string[valInt.Length];

                for (i = 0; i < byteArray.Length; i++)
                {
                    valInt[i] = byteArray[i];

                    //convert int value to binary
                    bin[i] = DecimalToBinary(valInt[i]);

                    while (bin[i].Length < 8)
                        bin[i] = "0" + bin[i];
                }

                //split binary series (2) and extract ushort equivalent for each one
                binAux = new string[(bin.Length / 2) + (bin.Length % 2)];

                j = 0;
                for (i = 0; i < binAux.Length; i++)
                {
                    // Pairs of 8-bit strings are joined so that the first character lands in the
                    // high byte. An odd last character stands alone and lands in the low byte. For
                    // example, "ABC" gives 0x4142 and 0x0043.
                    binAux[i] = (bin.Length > j ? bin[j] : "") + (bin.Length > (j + 1) ? bin[j + 1] : "");
                    j += 2;
                }

                for (i = 0; i < binAux.Length; i++)
                {
                    while (binAux[i].Length < 8)
                        binAux[i] = "0" + binAux[i];

                    retList.Add((ushort)BinaryToDecimal(binAux[i]));
                }

                //fill remaining ushort array space with 0`s
                size = (lenght / 2) + (lenght % 2);
                for (i = binAux.Length; i < size; i++)
                    retList.Add(0);

                return retList.ToArray();
            }
            catch (Exception ex) { }

            return null;
        }

        #endregion

        //read two 16-bit binaries back with the machine byte order, as the given type
        static string GetBinaryFromUshort(string valUshort1, string valUshort2, string type)
        {
            // The bytes are laid out in written order (high word, then low word) and BitConverter
            // reads them in machine order, so on a little-endian host the four bytes are reversed.
            // For "int", a negative result prints all 32 digits in two's complement. For "float",
            // the bits are recovered through DecimalToBinary(float). The default branch casts to
            // long so that values above int.MaxValue print unsigned.
            byte[] data = HexaToByteArray(BinaryToHex(valUshort1) + BinaryToHex(valUshort2));
            string binary;

            switch (type)
            {
                case "int":
                    binary = Convert.ToString(BitConverter.ToInt32(data, 0), 2);
                    break;

                case "float":
                    binary = DecimalToBinary(BitConverter.ToSingle(data, 0));
                    break;

                default:
                    binary = Convert.ToString((long)BitConverter.ToUInt32(data, 0), 2);
                    break;
            }

            while (binary.Length < 32)
                binary = "0" + binary;

            return binary;
        }

        //swap the two bytes inside each 16-bit binary
        static void SwapBytes(ref string binary1, ref string binary2)
        {
            // Both inputs must be at least 16 characters, because Substring(8, 8) reads characters
            // 8 to 15. Each string's first and second 8-character halves trade places, so
            // "0001001000110100" becomes "0011010000010010".
            string[] bytes1 = new string[2];
            bytes1[0] = binary1.Substring(0, 8);
            bytes1[1] = binary1.Substring(8, 8);
            binary1 = bytes1[1] + bytes1[0];

            string[] bytes2 = new string[2];
            bytes2[0] = binary2.Substring(0, 8);
            bytes2[1] = binary2.Substring(8, 8);
            binary2 = bytes2[1] + bytes2[0];
        }

        //convert decimal value to binary
        public static string DecimalToBinary(long Decimal)
        {
            string binary = "";

            // Digits are collected least significant first and then reversed, so 6 collects "011"
            // and returns "110". Zero or a negative value skips the loop and returns "0".
            while (Decimal > 0)
            {
                long remainder = Decimal % 2;
                Decimal /= 2;
                binary += remainder.ToString();
            }

            char[] binaryarray = binary.ToCharArray();
            Array.Reverse(binaryarray);
            binary = new string(binaryarray);

            if (string.IsNullOrEmpty(binary))
                binary = "0";

            return binary;
        }

        /// <summary>
        /// Writes values in order into consecutive bits starting at bit. For example, fullValue 0,
        /// bit 2 and values "1" and "true" set bits 2 and 3, which gives 12.
        /// </summary>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            ushort retVal = fullValue;

            for (int i = 0; i < values.Count; i++)
            {
                retVal = UpdateUshortValueBit(retVal, values[i].ToString(), bit);
                bit++;
            }

            return retVal;
        }

        #region CONVERSIONS

        public static ushort BinaryToUshort(string bin)
        {
            return Convert.ToUInt16(bin, 2);
        }

        public static short BinaryToShort(string bin)
        {
            return Convert.ToInt16(bin, 2);
        }

        public static int BinaryToInt(string bin)
        {
            return Convert.ToInt32(bin, 2);
        }

        public static int BinaryToDecimal(string bin)
        {
            // The value is parsed as a long and cast to int, so a 32-digit string with its top bit
            // set comes out negative.
            return (int)Convert.ToInt64(bin, 2);
        }

        /// <summary>
        /// The input is left-padded to whole bytes, and each byte is written as two uppercase hex
        /// digits. For example, "101" becomes "00000101", which gives "05".
        /// </summary>
        public static string BinaryToHex(string binary)
        {
            StringBuilder result = new StringBuilder(binary.Length / 8 + 1);

            int mod4Len = binary.Length % 8;
            if (mod4Len != 0)
            {
                // pad to length multiple of 8
                binary = binary.PadLeft(((binary.Length / 8) + 1) * 8, '0');
            }

            for (int i = 0; i < binary.Length; i += 8)
            {
                string eightBits = binary.Substring(i, 8);
                result.AppendFormat("{0:X2}", Convert.ToByte(eightBits, 2));
            }

            return result.ToString();
        }

        public static string ByteArrayToString(byte[] ba)
        {
            var builder = new StringBuilder(ba.Length * 2);
            var data = ba;
            for (var i = 0; i < data.Length; i++)
            {
                var @byte = data[i];
                // The digits are lowercase here, which Convert.ToInt32 and ToUInt32 with base 16
                // accept just as well.
                builder.AppendFormat("{0:x2}", @byte);
            }
            return builder.ToString();
        }

        public static byte[] HexaToByteArray(string hex)
        {
            // Takes two characters from each even index, so "3F80" gives {0x3F, 0x80}.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        #endregion

        #region UpdateBit

        //insert bit value
        static ushort UpdateUshortValueBit(ushort fullValue, object value, int bit)
        {
            string binaryToUshort = DecimalToBinary(fullValue);
            bool isBitONE;
            int bitValue;

            // Left-pads with zeros so that position bit exists before it is replaced. For example,
            // bit 5 on "101" becomes "000101".
            if (binaryToUshort.Length - 1 < bit)
            {
                while (binaryToUshort.Length - 1 < bit)
                    binaryToUshort = "0" + binaryToUshort;
            }

            // Accepts the same spellings as ConvertValuesToBoolArray. Text that is neither "1",
            // "0" nor a bool leaves isBitONE false, so the bit is cleared.
            if ((string)value == "1")
                isBitONE = true;
            else if ((string)value == "0")
                isBitONE = false;
            else
                bool.TryParse((string)value, out isBitONE);

            bitValue = isBitONE == true ? 1 : 0;

            int i;
            string bin = "";
            // i counts positions from the right starting at 1, so position bit + 1 is replaced and
            // the rest are copied. For example, fullValue 5 ("101"), bit 1 and value "1" give
            // "111", which is 7.
            for (i = 1; i <= binaryToUshort.Length; i++)
            {
                if (i == bit + 1)
                    bin = bitValue + bin;
                else
                {
                    char aux = binaryToUshort[binaryToUshort.Length - i];
                    bin = aux + bin;
                }
            }

            return (ushort)BinaryToDecimal(bin);
        }

        #endregion
    }
}
