/*
 * Translates text settings into serial-port enums, and converts between lists of loosely typed
 * values and arrays of 16-bit words in both directions. Reading goes through
 * ConvertArrayToListObject, which decodes each word or word pair according to a type name. Writing
 * goes through ConvertValuesToUshortArray, which parses each value and encodes it into one, two or
 * several words. Most conversions pass through padded binary strings, hex strings and byte arrays,
 * built by the small helpers further down. A byteSwap string picks the layout of 32-bit values:
 * "swap" exchanges the two bytes inside each word, and "little-endian" reverses all four bytes.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Text;

namespace DorvaRex
{
    /// <summary>
    /// Has no fields and only static methods, so every method works on its arguments alone and
    /// calls can come in any order.
    /// </summary>
    public class Converters
    {
        #region Converters
        /// <summary>
        /// Matching ignores letter case. Null or empty gives Parity.None, but an unrecognised word
        /// such as "oddx" gives Parity.Even.
        /// </summary>
        public static Parity ConvertStringToParity(string sParity)
        {
            if (string.IsNullOrEmpty(sParity))
                return Parity.None;

            var parity = sParity.ToLower();
            if (parity == "none")
                return Parity.None;
            else if (parity == "even")
                return Parity.Even;
            else if (parity == "mark")
                return Parity.Mark;
            else if (parity == "odd")
                return Parity.Odd;
            else if (parity == "space")
                return Parity.Space;
            else
                return Parity.Even;
        }

        /// <summary>
        /// Recognises "none", "1", "2" and "1.5". Null, empty or any other text, such as "3", falls
        /// back to StopBits.One.
        /// </summary>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            if (string.IsNullOrEmpty(sStopBits))
                return StopBits.One;

            var sb = sStopBits.ToLower();

            if (sb == "none")
                return StopBits.None;
            else if (sb == "1")
                return StopBits.One;
            else if (sb == "2")
                return StopBits.Two;
            else if (sb == "1.5")
                return StopBits.OnePointFive;
            else
                return StopBits.One;
        }

        /// <summary>
        /// Only the word "enable", in any letter case, gives true. Null, empty and every other text
        /// give false.
        /// </summary>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            if (string.IsNullOrEmpty(sRtsEnable))
                return false;

            var rts = sRtsEnable.ToLower();
            return rts == "enable" ? true : false;
        }

        /// <summary>
        /// Each element's ToString() decides its flag: "1" and "0" are checked first, then
        /// bool.TryParse, so "True" or "false" in any case also work. Text that parses as neither,
        /// such as "yes", leaves v false, because TryParse sets its out value to false on failure.
        /// </summary>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            try
            {
                if (values == null)
                {
                    return new bool[] { };
                }
                bool[] res = new bool[values.Count];
                int i = 0;
                bool v;
                foreach (var val in values)
                {
                    if (val.ToString().ToUpper() == "1")
                    {
                        v = true;
                    }
                    else if (val.ToString().ToUpper() == "0")
                    {
                        v = false;
                    }
                    else
                        bool.TryParse(val.ToString(), out v);

                    res[i] = v;
                    i++;
                }
                return res;
            }
            catch (Exception)
            {
            }

            // Reached only after an exception, for example from a null element's ToString(). A
            // single bad element therefore empties the whole result instead of dropping just that
            // element.
            return new bool[] { };
        }

        /// <summary>
        /// Boxes each flag as a bool object and keeps the order. A null array throws from the
        /// foreach.
        /// </summary>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            List<object> res = new List<object>();
            foreach (var b in array)
            {
                res.Add(b);
            }
            return res;
        }

        /// <summary>
        /// Decodes words into objects according to type, which is matched after lowercasing. "word
        /// signed", "bit" and the default handle one word per pass. "dword signed", "dword", "dword
        /// unsigned" and "float" read array[i] and array[++i], so they consume two words and need
        /// an even count; an odd count makes array[++i] index past the end and throw. "string" adds
        /// nothing per word and instead collects characters that are appended as one final element.
        /// </summary>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            List<object> res = new List<object>();
            // Collects text across all words of a "string" read. It is added to res only at the
            // end, and only if it is non-empty.
            string sChaine = string.Empty;

            for (int i = 0; i < array.Length; i++)
            {
                switch (type.ToLower())
                {
                    // Yields lenght entries per word, starting at bit `bit`, where bit 0 is the
                    // least significant. A negative bit returns null for the whole call and
                    // discards any entries already made.
                    case "bit":
                        if (bit < 0)
                        {
                            return null;
                        }
                        // DecimalToBinary drops leading zeros, so the string's length varies with
                        // the value: 5 gives "101".
                        string binary = DecimalToBinary(array[i]);
                        // Each pass reads one bit, counting from bit 0 at the least significant
                        // end, and advances bit; bit is moved back after the word, so every word
                        // starts from the same bit.
                        for (int j = 0; j < lenght; j++)
                        {
                            // The second test on its own means bit < binary.Length, and index
                            // Length - bit - 1 is bit number `bit`. Example: for 5 ("101") with
                            // bit 1 and lenght 2, the loop reads index 1 ('0') and then index 0
                            // ('1'). Bits above the highest set bit take the else branch.
                            if (binary.Length > (bit - 1) && (binary.Length - bit - 1) >= 0)
                            {
                                // Bits that are found are added as the strings "0" or "1".
                                res.Add(binary[binary.Length - bit - 1].ToString());
                            }
                            else
                            {
                                // Bits beyond the binary string are added as the int 0, not the
                                // string "0", so the list can hold mixed element types.
                                res.Add(0);
                            }
                            bit++;
                        }
                        bit -= lenght;
                        break;
                    case "word signed":
                        { 
                        ushort val = array[i];
                            // ConvertUshortToShort reads the 16 bits as two's complement, so 65535
                            // becomes -1 and 32768 becomes -32768.
                            res.Add(ConvertUshortToShort(val));
                        } break;
                    case "dword signed":
                        { 
                            // Arguments are evaluated left to right, so array[i] is read before
                            // ++i. The ++i moves past the second word, and the for loop's own i++
                            // then lands on the next pair.
                            int newVal = ConvertToInt(array[i], array[++i], byteSwap);
                            res.Add(newVal);
                        }
                        break;
                    case "dword":
                    case "dword unsigned":
                        { 
                            // Uses the same two-word consumption as above. "dword" and "dword
                            // unsigned" share this branch and add a uint.
                            uint newVal = ConvertToUint(array[i], array[++i], byteSwap);
                            res.Add(newVal);
                        }
                        break;
                    case "string":
                        {
                            string val1 = DecimalToBinary(array[i]);
                            // The low byte is the last 8 binary digits and the high byte is the
                            // rest. A word of 255 or less has at most 8 digits and takes the else
                            // branches: low becomes "0" and the whole value is treated as the high
                            // byte. So 0x0043 yields "C".
                            string low = val1.Length > 8 ? val1.Substring(val1.Length - 8, 8) : "0";
                            string high = val1.Length > 8 ? val1.Substring(0, val1.Length - 8) : val1;
                            int valueLow = BinaryToDecimal(low);
                            int valueHigh = BinaryToDecimal(high);
                            // Zero bytes are skipped rather than added as characters, so zero
                            // padding disappears. Example: 0x4142 splits into 65 and 66 and
                            // appends "AB".
                            sChaine += (valueHigh != 0 ? char.ConvertFromUtf32(valueHigh) : "") + (valueLow != 0 ? char.ConvertFromUtf32(valueLow) : "");
                            break;
                        }
                    case "float":
                        {
                            // Reads two words again; ConvertToFloat decides from byteSwap how the
                            // bytes are ordered.
                            float newVal = ConvertToFloat(array[i], array[++i], byteSwap);
                            res.Add(newVal);
                        }
                        break;
                    default:
                        // "word", "word unsigned" and any unknown type all keep the ushort
                        // unchanged.
                        res.Add(array[i]);
                        break;
                }
            }

            if (!string.IsNullOrEmpty(sChaine))
                res.Add(sChaine);

            return res;
        }

        /// <summary>
        /// Pads each word to 16 binary digits, optionally swaps the bytes inside each word, and
        /// returns eight uppercase hex digits with the first word first. Example: 0x1234 and 0x5678
        /// give "12345678", or "34127856" when byteSwap contains "swap". The "swap" test here is
        /// case-sensitive, unlike the "big-endian" tests in its callers.
        /// </summary>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string str1 = Convert.ToString(valUshort1, 2);
            // Padding to 16 digits keeps SwapBytes' fixed 8-character halves aligned with real
            // bytes.
            while (str1.Length < 16)
                str1 = "0" + str1;

            string str2 = Convert.ToString(valUshort2, 2);
            while (str2.Length < 16)
                str2 = "0" + str2;

            // A null byteSwap skips swapping here; the Contains call would throw on null.
            if (byteSwap != null)
            {
                if (byteSwap.Contains("swap"))
                {
                    SwapBytes(ref str1, ref str2);
                }
            }

            string hexa1 = BinaryToHex(str1);
            string hexa2 = BinaryToHex(str2);
            return hexa1 + hexa2;

        }

        /// <summary>
        /// Reads hexa as a big-endian 32-bit two's-complement value when byteSwap is null, empty or
        /// mentions "big-endian", so "FFFFFFFF" gives -1. Any other non-empty text reverses all
        /// four bytes first. Example: words 0x1234 and 0x5678 with "little-endian swap" become hexa
        /// "34127856", whose reversed bytes 56 78 12 34 give 0x56781234. Together the two options
        /// only exchange the words.
        /// </summary>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            int realValue = 0;

            string hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            if (!string.IsNullOrEmpty(byteSwap))
            {
                if (byteSwap.ToLower().Contains("big-endian"))
                {
                    realValue = Convert.ToInt32(hexa, 16);
                }
                else
                {
                    var bytes = HexaToByteArray(hexa);
                    Array.Reverse(bytes);
                    // ByteArrayToString writes lowercase hex, which base-16 parsing accepts just
                    // as well as uppercase.
                    realValue = Convert.ToInt32(ByteArrayToString(bytes), 16);
                }
            }
            else
            {
                realValue = Convert.ToInt32(hexa, 16);
            }

            return realValue;
        }

        /// <summary>
        /// Follows the same byte-order rules as ConvertToInt, but reads the eight hex digits as
        /// unsigned, so "FFFFFFFF" gives 4294967295.
        /// </summary>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            uint realValue = 0;
            string hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            if (!string.IsNullOrEmpty(byteSwap))
            {
                if (byteSwap.ToLower().Contains("big-endian"))
                {
                    realValue = Convert.ToUInt32(hexa, 16);
                }
                else
                {
                    var bytes = HexaToByteArray(hexa);
                    Array.Reverse(bytes);
                    realValue = Convert.ToUInt32(ByteArrayToString(bytes), 16);
                }
            }
            else
            {
                realValue = Convert.ToUInt32(hexa, 16);
            }

            return realValue;
        }

        /// <summary>
        /// BitConverter.ToSingle reads bytes in host order. On a little-endian host, reversing the
        /// bytes for null, empty or "big-endian" byteSwap turns hexa's big-endian bytes into the
        /// order it expects. Example: words 0x3F80 and 0x0000 give "3F800000", reversed bytes 00 00
        /// 80 3F, and 1.0f. With any other byteSwap text, the bytes are read in the order written.
        /// </summary>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            var bytes = HexaToByteArray(hexa);

            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                Array.Reverse(bytes);
            }

            return BitConverter.ToSingle(bytes, 0);
        }

        /// <summary>
        /// Goes through a binary string so that base-2 parsing applies two's complement to 16-digit
        /// values.
        /// </summary>
        public static short ConvertUshortToShort(ushort val)
        {
            string bin = DecimalToBinary(val);
            return BinaryToShort(bin);
        }

        /// <summary>
        /// Uses the same technique for 32 bits: 4294967295 becomes -1, and values below 2^31 are
        /// unchanged.
        /// </summary>
        public static int ConvertUintToInt(uint val)
        {
            string bin = DecimalToBinary(val);
            return BinaryToInt(bin);
        }

        /// <summary>
        /// Encodes each value into words and concatenates them in order, with type matched after
        /// lowercasing. Null values or a null type give an empty array, and any unrecognised type
        /// is parsed as an unsigned word. Each value has its own try/catch. Values that fail to
        /// parse or convert are dropped with no placeholder, so the result can be shorter than
        /// expected and later words shift down.
        /// </summary>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            if (values == null || type == null)
            {
                return new ushort[] { };
            }

            type = type.ToLower();

            if (type.Contains("dword") || type.Contains("float"))
            {
                length *= 2;
            }

            List<ushort> res = new List<ushort>();
            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    ushort? finalVal = null;
                    ushort newVal = 0;
                    ushort[] newArray;
                    ushort[] newArray1;
                    switch (type)
                    {
                        case "bit":
                            // Returns null for the whole call as soon as a value is met. An empty
                            // list still gives an empty array, because the loop body never runs.
                            return null;
                        case "word":
                        case "word unsigned":
                        default:
                            // Text outside 0..65535, or text that is not a number, fails TryParse
                            // and is skipped.
                            if (ushort.TryParse(values[i].ToString(), out newVal))
                                res.Add(newVal);
                            break;
                        case "word signed":
                            // Negative words are stored as their two's-complement pattern, so -1
                            // becomes 65535.
                            finalVal = ConvertSignedWordToUshort(values[i]);
                            if (finalVal != null)
                                res.Add(finalVal.Value);
                            break;
                        case "dword":
                        case "dword unsigned":
                            newArray = ConvertUintToUshorts(values[i], byteSwap);
                            if (newArray != null)
                            {
                                res.Add(newArray[0]);
                                res.Add(newArray[1]);
                            }
                            break;
                        case "dword signed":
                            newArray = ConvertIntToUshorts(values[i], byteSwap);
                            if (newArray != null)
                            {
                                res.Add(newArray[0]);
                                res.Add(newArray[1]);
                            }
                            break;
                        case "float":
                            newArray = ConvertFloatToUshorts(values[i], byteSwap);
                            if (newArray != null)
                            {
                                res.Add(newArray[0]);
                                res.Add(newArray[1]);
                            }
                            break;
                        case "string":
                            // length counts words, so 2 * length is the number of characters that
                            // fit at two per word. For a positive length, the result is truncated
                            // or zero-padded to exactly length words.
                            newArray1 = ConvertStringToUshorts(values[i].ToString(), 2 * length);
                            if (newArray1 != null)
                                res.AddRange(newArray1);
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
            return res.ToArray();
        }
        /// <summary>
        /// Encodes an int as two words, high word first, from its 32-bit two's-complement binary.
        /// With "little-endian" in any case, all four bytes are reversed through
        /// ReorderLittleEndian; then a lowercase "swap" exchanges the bytes inside each word.
        /// Example on a little-endian host: 0x12345678 gives 0x1234, 0x5678, "little-endian" gives
        /// 0x7856, 0x3412, and "little-endian swap" gives 0x5678, 0x1234. ConvertToInt decodes each
        /// of these back when given the same option.
        /// </summary>
        private static ushort[] ConvertIntToUshorts(object val, object byteSwap)
        {
            ushort[] res;
            int num;

            try
            {
                if (val != null)
                {
                    if (int.TryParse(val.ToString(), out num))
                    {
                        // Convert.ToString already gives 32 digits for a negative int, so the
                        // padding only lengthens non-negative values.
                        string bin = Convert.ToString(num, 2);

                        while (bin.Length < 32)
                        {
                            bin = "0" + bin;
                        }

                        string str1 = bin.Substring(0, 16);
                        string str2 = bin.Substring(16, 16);

                        // A non-null byteSwap must be a string. Any other object fails the cast,
                        // and the catch returns null.
                        if (byteSwap != null)
                        {
                            if (((string)byteSwap).ToLower().Contains("little-endian"))
                            {
                                bin = ReorderLittleEndian(str1, str2, "int");
                                str1 = bin.Substring(0, 16);
                                str2 = bin.Substring(16, 16);
                            }

                            if (((string)byteSwap).Contains("swap"))
                            {
                                SwapBytes(ref str1, ref str2);
                            }
                        }

                        ushort val1 = BinaryToUshort(str1);
                        ushort val2 = BinaryToUshort(str2);
                        res = new ushort[] { val1, val2 };
                        return res;
                    }
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Parses through long so that values up to 4294967295 are accepted, and rejects negatives
        /// with null. The byte-order steps match ConvertIntToUshorts, except that
        /// ReorderLittleEndian reads the bytes as unsigned.
        /// </summary>
        private static ushort[] ConvertUintToUshorts(object val, object byteSwap)
        {
            ushort[] res;
            long num;

            try
            {
                if (val != null)
                {
                    if (long.TryParse(val.ToString(), out num))
                    {
                        if (num < 0)
                        {
                            return null;
                        }

                        string bin = Convert.ToString(num, 2);

                        while (bin.Length < 32)
                        {
                            bin = "0" + bin;
                        }

                        string str1 = bin.Substring(0, 16);
                        string str2 = bin.Substring(16, 16);

                        if (byteSwap != null)
                        {
                            if (((string)byteSwap).ToLower().Contains("little-endian"))
                            {
                                bin = ReorderLittleEndian(str1, str2, "uint");
                                str1 = bin.Substring(0, 16);
                                str2 = bin.Substring(16, 16);
                            }

                            if (((string)byteSwap).Contains("swap"))
                            {
                                SwapBytes(ref str1, ref str2);
                            }
                        }

                        ushort val1 = BinaryToUshort(str1);
                        ushort val2 = BinaryToUshort(str2);
                        res = new ushort[] { val1, val2 };
                        return res;
                    }
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Splits the IEEE 754 single-precision bit pattern of the parsed value into two words,
        /// high word first, with the same "little-endian" and "swap" handling as the integer
        /// versions. Example: 1.0 has bits 0x3F800000 and gives 0x3F80, 0x0000. float.TryParse uses
        /// the current culture, so the decimal separator follows the machine's settings.
        /// </summary>
        private static ushort[] ConvertFloatToUshorts(object val, object byteSwap)
        {
            ushort[] res;
            float num;

            try
            {
                if (val != null)
                {
                    if (float.TryParse(val.ToString(), out num))
                    {
                        string bin = FloatToBinary(num);

                        while (bin.Length < 32)
                        {
                            bin = "0" + bin;
                        }

                        string str1 = bin.Substring(0, 16);
                        string str2 = bin.Substring(16, 16);

                        if (byteSwap != null)
                        {
                            if (((string)byteSwap).ToLower().Contains("little-endian"))
                            {
                                bin = ReorderLittleEndian(str1, str2, "float");
                                str1 = bin.Substring(0, 16);
                                str2 = bin.Substring(16, 16);
                            }

                            if (((string)byteSwap).Contains("swap"))
                            {
                                SwapBytes(ref str1, ref str2);
                            }
                        }

                        ushort val1 = BinaryToUshort(str1);
                        ushort val2 = BinaryToUshort(str2);
                        res = new ushort[] { val1, val2 };

                        return res;
                    }
                }
            }
            catch (Exception)
            {

            }

            return null;
        }

        /// <summary>
        /// Reinterprets the float's bits as an int and writes them into 32 characters, most
        /// significant bit first.
        /// </summary>
        private static string FloatToBinary(float val)
        {
            int intVal = BitConverter.ToInt32(BitConverter.GetBytes(val), 0);
            int bits = 32;
            int currentBit = 0;
            char[] chArray = new char[bits];
            for (currentBit = 0; currentBit < bits; ++currentBit)
            {
                // The << operator binds tighter than &, so each pass masks a single bit. For bit
                // 31 the mask is int.MinValue, so a set sign bit leaves zeroOrOne negative rather
                // than 1.
                int zeroOrOne = intVal & 1 << currentBit;
                if (zeroOrOne > 0)
                {
                    zeroOrOne = 1;
                }
                chArray[bits - currentBit - 1] = zeroOrOne.ToString()[0];
            }
            // A negative zeroOrOne's text starts with '-', and that character lands in chArray[0].
            // This check turns it into '1', so -1.0f correctly starts with "1".
            if (bits > 0 && chArray[0] == '-')
            {
                chArray[0] = '1';
            }
            return new string(chArray);
        }

        /// <summary>
        /// Exchanges the two 8-character halves of each string, which swaps the bytes inside each
        /// word: "0001001000110100" (0x1234) becomes "0011010000010010" (0x3412). Both strings need
        /// at least 16 characters, or Substring throws.
        /// </summary>
        private static void SwapBytes(ref string str1, ref string str2)
        {
            string[] strArray1 = new string[2];
            string[] strArray2 = new string[2];
            strArray1[0] = str1.Substring(0, 8);
            strArray1[1] = str1.Substring(8, 8);
            strArray2[0] = str2.Substring(0, 8);
            strArray2[1] = str2.Substring(8, 8);
            str1 = strArray1[1] + strArray1[0];
            str2 = strArray2[1] + strArray2[0];
        }
        /// <summary>
        /// Turns the two 16-digit halves into four bytes in the order written and lets BitConverter
        /// read them in host order. On a little-endian host this reverses them, so 0x1234, 0x5678
        /// come back as the binary of 0x78563412. The result is padded to 32 digits, and an
        /// unrecognised type is read as a uint.
        /// </summary>
        private static string ReorderLittleEndian(object str1, object str2, object type)
        {
            string num;

            string hexa1 = BinaryToHex((string)str1);
            string hexa2 = BinaryToHex((string)str2);
            byte[] bytes = HexaToByteArray(hexa1 + hexa2);


            if ((string)type == "uint")
            {
                num = Convert.ToString(BitConverter.ToUInt32(bytes, 0), 2);
            }
            else if ((string)type == "int")
            {
                num = Convert.ToString(BitConverter.ToInt32(bytes, 0), 2);
            }
            else if ((string)type == "float")
            {
                var val = BitConverter.ToSingle(bytes, 0);
                num = FloatToBinary(val);
            }
            else
            {
                num = Convert.ToString(BitConverter.ToUInt32(bytes, 0), 2);
            }

            while (num.Length < 32)
            {
                num = "0" + num;
            }

            return num;
        }

        /// <summary>
        /// Writes each value into consecutive bits of fullValue, starting at bit (bit 0 is least
        /// significant), and leaves the other bits unchanged. Example: fullValue 0, bit 2 and
        /// values "1", "1" give 4 and then 12. A null list or a null element throws.
        /// </summary>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            ushort result = fullValue;

            for (int i = 0; i < values.Count; i++)
            {
                result = SetBit(result, values[i].ToString(), bit);
                bit++;
            }

            return result;
        }
        /// <summary>
        /// Parsing more than 16 digits throws; a shorter string is read as if it had leading zeros.
        /// </summary>
        public static ushort BinaryToUshort(string bin)
        {
            return Convert.ToUInt16(bin, 2);
        }
        /// <summary>
        /// A 16-digit string with a leading 1 is read as negative, so sixteen ones give -1.
        /// </summary>
        public static short BinaryToShort(string bin)
        {
            return Convert.ToInt16(bin, 2);
        }
        /// <summary>
        /// A 32-digit string with a leading 1 gives a negative int.
        /// </summary>
        public static int BinaryToInt(string bin)
        {
            return Convert.ToInt32(bin, 2);
        }

        /// <summary>
        /// Accepts up to 64 binary digits because it parses as a long, then narrows the result to
        /// int.
        /// </summary>
        public static int BinaryToDecimal(string bin)
        {
            return (int)Convert.ToInt64(bin, 2);
        }

        /// <summary>
        /// Left-pads the string to a whole number of bytes and emits two uppercase hex digits per 8
        /// bits: "101" becomes "05", and 16 digits become four hex digits. An empty string gives an
        /// empty result.
        /// </summary>
        public static string BinaryToHex(string binary)
        {
            var sb = new StringBuilder(binary.Length / 8 + 1);

            if (binary.Length % 8 != 0)
            {
                binary = binary.PadLeft(((binary.Length / 8) + 1) * 8, '0');
            }

            for (int i = 0; i < binary.Length; i += 8)
            {
                string section = binary.Substring(i, 8);
                sb.AppendFormat("{0:X2}", Convert.ToByte(section, 2));
            }

            return sb.ToString();
        }

        /// <summary>
        /// Emits two lowercase hex digits per byte, in array order.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            byte[] array = ba;
            for (int i = 0; i < array.Length; i++)
            {
                byte b = array[i];
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Reads two hex digits at each even index, so "3F80" gives 0x3F, 0x80. The string needs an
        /// even length: with an odd one, the last Substring runs past the end and throws.
        /// </summary>
        public static byte[] HexaToByteArray(string hex)
        {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }
        //Convert Functions
        public static string DecimalToBinary(long Decimal)
        {
            // Collects the remainders of repeated halving, least significant digit first, then
            // reverses them: 6 gives "011" and then "110". The result has no leading zeros, and
            // zero or any negative input gives "0", so callers pad when they need a fixed width.
            long binaryNum;
            string binNum = "";

            while (Decimal > 0)
            {
                binaryNum = Decimal % 2;
                binNum += binaryNum.ToString();
                Decimal = Decimal / 2;
            }

            if (string.IsNullOrEmpty(binNum))
            {
                binNum = "0";
            }

            char[] charArray = binNum.ToCharArray();
            Array.Reverse(charArray);
            binNum = new string(charArray);

            return binNum;
        }

        /// <summary>
        /// val must be a string or the cast throws, and text that does not parse as a float gives
        /// null.
        /// </summary>
        private static ushort[] SplitFloatBitsToUshorts(object val)
        {
            ushort val1 = 0;
            float num;

            if (float.TryParse((string)val, out num))
            {
                string bin = Convert.ToString((long)BitConverter.ToInt32(BitConverter.GetBytes(num), 0), 2);

                string str1;

                if (bin.Length <= 15)
                {
                    str1 = "0";
                }
                else
                {
                    // Takes the last 16 binary digits, the low part of the bit pattern, as the
                    // first word.
                    str1 = bin.Substring(bin.Length - 16, 16);
                }

                string str2 = bin.Substring(0, (bin.Length - 16) > 0 ? bin.Length - 16 : bin.Length);

                val1 = (ushort)(long)BinaryToDecimal(str1);
                ushort val2 = (ushort)(long)BinaryToDecimal(str2);

                return new ushort[] { val1, val2 };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Accepts -32768..32767. Negative values map to 65536 + value, so -2 becomes 65534, and
        /// non-negative values are parsed again as a ushort. Text outside the short range, such as
        /// "40000", gives null, and the caller skips that value.
        /// </summary>
        private static ushort? ConvertSignedWordToUshort(object val)
        {
            ushort res = 0;

            if (short.TryParse(val.ToString(), out short valI16))
            {
                if (valI16 < 0)
                {
                    res = (ushort)(65535 + valI16 + 1);
                }
                else
                {
                    if (!ushort.TryParse(val.ToString(), out res))
                    {
                        return null;
                    }
                }

                return res;
            }

            return null;
        }
        private static ushort[] SplitDoubleToUshorts(object income, object type)
        {
            ushort left = 0;
            ushort right = 0;
            double x;
            double currentVal;

            // income must be a string, and text that is not a number gives null.
            if (!double.TryParse((string)income, out currentVal))
            {
                return null;
            }

            if (currentVal <= 65535)
            {
                right = (ushort)currentVal;
            }
            else
            {
                x = 0;
                while (currentVal > 65535)
                {
                    x += (int)(currentVal / 65535);
                    currentVal %= 65535;
                }
                left = (ushort)(currentVal - x);

                if (x > currentVal)
                {
                    x--;
                }
                if (x > 65535)
                {
                    x = 65535;
                }
                right = (ushort)x;
            }

            // A null, empty or "big-endian" type puts right first; any other type puts left first.
            if (string.IsNullOrEmpty((string)type) || ((string)type).ToLower().Contains("big-endian"))
            {
                return new ushort[] { right, left };
            }
            else
            {
                return new ushort[] { left, right };
            }
        }

        /// <summary>
        /// Truncates to lenght characters and encodes them as ASCII, where non-ASCII characters
        /// become '?'. It packs two characters per word with the first character in the high byte,
        /// and an odd last character sits alone in the low byte: "ABC" gives 0x4142, 0x0043. Any
        /// exception, for example from a null income, returns null.
        /// </summary>
        private static ushort[] ConvertStringToUshorts(object income, int lenght)
        {
            try
            {
                if (((string)income).Length > lenght)
                {
                    income = ((string)income).Substring(0, lenght);
                }

                List<ushort> ResList = new List<ushort>();
                Byte[] in_bytes = Encoding.ASCII.GetBytes((string)income);
                int[] num = new int[in_bytes.Length];

                for (int i = 0; i < in_bytes.Length; i++)
                {
                    // A byte's decimal text always parses, so num[i] is simply the byte value.
                    int.TryParse(in_bytes[i].ToString(), out num[i]);
                }
                string[] str = new string[num.Length];

                for (int i = 0; i < num.Length; i++)
                {
                    str[i] = DecimalToBinary(num[i]);

                    while (str[i].Length < 8)
                    {
                        str[i] = "0" + str[i];
                    }
                }

                string[] strByte = new string[(str.Length / 2) + (str.Length % 2)];

                for (int i = 0; i < strByte.Length; i++)
                {
                    // Joins the 8-digit codes of characters 2i and 2i+1. Past the end, an empty
                    // string stands in, leaving an 8-digit code that becomes the low byte.
                    strByte[i] = (str.Length > i * 2 ? str[i * 2] : "") + (str.Length > i * 2 + 1 ? str[i * 2 + 1] : "");
                }

                for (int i = 0; i < strByte.Length; i++)
                {
                    while (strByte[i].Length < 8)
                    {
                        strByte[i] = "0" + strByte[i];
                    }
                    ResList.Add((ushort)BinaryToDecimal(strByte[i]));
                }

                // Each pass adds at most one 0 until the count reaches lenght/2 + lenght%2. With
                // "AB" and lenght 6, this gives 0x4142, 0, 0.
                for (int i = 0; i < (lenght / 2) + (lenght % 2); i++)
                {
                    if (ResList.Count < (lenght / 2) + (lenght % 2))
                    {
                        ResList.Add(0);
                    }
                }

                return ResList.ToArray();
            }
            catch (Exception)
            {

            }

            return null;
        }

        private static byte[] ConvertToNetworkBytes(object address, int items = 2)
        {
            int[] retValue = new int[items];
            byte[] retAddress;
            byte[] address_bytes;

            if (items > 0)
            {
                try
                {
                    // Parses as a short first; text that overflows short, such as "40000", falls
                    // back to ushort. Text that fits neither type throws from the second
                    // conversion.
                    retValue[0] = Convert.ToInt16((string)address);
                }
                catch (SystemException)
                {
                    retValue[0] = Convert.ToUInt16((string)address);
                }
            }

            retAddress = new byte[items * 2];
            for (int i = 0; i < items; i++)
            {
                // HostToNetworkOrder puts the high byte first, so each entry becomes two
                // big-endian bytes.
                address_bytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)retValue[i]));
                retAddress[i * 2] = address_bytes[0];
                retAddress[i * 2 + 1] = address_bytes[1];
            }
            return retAddress;
        }

        /// <summary>
        /// Reads val the same way ConvertValuesToBoolArray reads its elements: "1", then "0", then
        /// bool text. Anything else means false, and val must be a string for the casts.
        /// </summary>
        private static ushort SetBit(ushort value, object val, int idx)
        {
            bool bVal;

            if ((string)val == "1")
            {
                bVal = true;
            }
            else if ((string)val == "0")
            {
                bVal = false;
            }
            else
            {
                bool.TryParse((string)val, out bVal);
            }

            string binaryStr = DecimalToBinary(value);

            // Left-pads the string until position idx exists, counting idx from 0 at the least
            // significant end.
            while (binaryStr.Length - 1 < idx)
            {
                binaryStr = "0" + binaryStr;
            }

            string newBinaryStr = "";

            // Rebuilds the string from right to left. The 1-based position i equal to Length - idx
            // is character index Length - idx - 1, which is bit idx. Example: value 8 ("1000")
            // with idx 1 and "1" gives "1010", which is 10.
            for (int i = binaryStr.Length; i > 0; i--)
            {
                if (i == binaryStr.Length - idx)
                {
                    newBinaryStr = (bVal ? 1 : 0) + newBinaryStr;
                }
                else
                {
                    newBinaryStr = binaryStr[i - 1] + newBinaryStr;
                }
            }

            // idx must stay below 16 for the bit to land inside the ushort.
            return (ushort)BinaryToDecimal(newBinaryStr);
        }
        #endregion
    }
}
