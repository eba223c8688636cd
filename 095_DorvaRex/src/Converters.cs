/*
 * Turns serial-port settings written as text into Parity, StopBits and RTS values, and converts
 * between Modbus 16-bit registers and typed values: bits, signed words, signed and unsigned 32-bit
 * integers, floats and ASCII text. Reading goes through the ushort overload of
 * ConvertArrayToListObject, which joins two registers into hex text with GetHexaFromUshorts and
 * then parses it in ConvertToInt, ConvertToUint or ConvertToFloat. Writing goes through
 * ConvertValuesToUshortArray, whose private helpers build 32-digit binary strings, reorder bytes
 * with ReverseBytes and SwapValue, and split the result into two registers. A byteSwap string
 * steers both directions: big-endian or empty keeps the register order, little-endian reverses the
 * four bytes, and "swap" exchanges the bytes inside each word.
 */
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Net;
using System;

namespace DorvaRex
{
    /// <summary>
    /// Every member is static and no field is declared, so calls share no state and need no
    /// instance or call order; the byteSwap text is read again on each call.
    /// </summary>
    public class Converters
    {
        #region Serial Converters Methods

        /// <summary>
        /// convert string to Parity format
        /// </summary>
        /// <param name="sParity">string to convert</param>
        /// <returns>Parity</returns>
        public static Parity ConvertStringToParity(string sParity)
        {
            // Null or empty text falls back to Parity.None, and the match below ignores case, so
            // "Even" and "EVEN" both give Parity.Even; any other word also yields None rather than
            // throwing.
            if (string.IsNullOrEmpty(sParity))
                return Parity.None;
            switch (sParity.ToLower())
            {
                case "none": return Parity.None;
                case "even": return Parity.Even;
                case "odd": return Parity.Odd;
                case "mark": return Parity.Mark;
                case "space": return Parity.Space;
                default: return Parity.None;
            }
        }

        /// <summary>
        /// convert string to StopBits
        /// </summary>
        /// <param name="sStopBits">string to convert</param>
        /// <returns>StopBits</returns>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            // Null, empty or unrecognized text gives StopBits.One; the cases are exact strings, so
            // "1.0" or "two" also fall through to One.
            if (string.IsNullOrEmpty(sStopBits))
                return StopBits.One;
            switch (sStopBits.ToLower())
            {
                case "none": return StopBits.None;
                case "1": return StopBits.One;
                case "1.5": return StopBits.OnePointFive;
                case "2": return StopBits.Two;
                default: return StopBits.One;
            }
        }

        /// <summary>
        /// convert string to RtsEnable
        /// </summary>
        /// <param name="sRtsEnable">string enable or disable</param>
        /// <returns>bool</returns>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            // Only the word "enable", in any letter case, turns RTS on; empty text, "disable" or
            // any other text leaves it off.
            if (string.IsNullOrEmpty(sRtsEnable))
                return false;

            switch (sRtsEnable.ToLower())
            {
                case "enable": return true;
                case "disable": return false;
                default: return false;
            }
        }

        #endregion

        #region Modbus Converters Methods

        #region BOOL

        /// <summary>
        /// Convert List<object> to bool[] 
        /// </summary>
        /// <param name="values">values to convert</param>
        /// <returns>bool[]</returns>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            try
            {
                // A null list gives an empty array rather than an exception.
                if (values == null)
                    return new bool[0];

                var boolArray = new bool[values.Count];
                int index = 0;
                foreach (var value in values)
                {
                    bool convert;
                    // "1" and "0" are matched first because bool.TryParse accepts only "true" or
                    // "false"; any other text that fails to parse leaves convert false, so "yes"
                    // becomes false.
                    if (value.ToString().ToUpper() == "1")
                        convert = true;
                    else if (value.ToString().ToUpper() == "0")
                        convert = false;
                    else
                        bool.TryParse(value.ToString(), out convert);

                    boolArray[index] = convert;
                    index++;
                }
                return boolArray;
            }
            catch (Exception)
            {
            }
            // Reached only when a conversion threw, such as a null element whose ToString fails;
            // the whole result is then empty, not partial.
            return new bool[0];
        }

        /// <summary>
        /// Convert bool[] array to List<object>
        /// </summary>
        /// <param name="array">array to convert</param>
        /// <returns>List<object>/returns>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            List<object> retour = new List<object>();
            // Each bool is boxed into the list in the same order, so the list length equals the
            // array length.
            foreach (bool val in array)
            {
                retour.Add(val);
            }
            return retour;
        }

        #endregion

        #region ushort

        /// <summary>
        /// convert registers to a list of values of the given type
        /// </summary>
        /// <param name="array">registers to convert</param>
        /// <param name="lenght">number of bits to read for the bit type</param>
        /// <param name="bit">first bit to read for the bit type</param>
        /// <param name="type"></param>
        /// <param name="byteSwap"></param>
        /// <returns></returns>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            // stringValues gathers characters across all "string" registers and is added once,
            // after the loop, as the last list item; every other type adds its items during the
            // loop.
            List<object> retour = new List<object>();
            string stringValues = string.Empty;
            for (int i = 0; i < array.Length; i++)
            {
                // type is lower-cased for every register, so matching ignores case; "word" and any
                // unknown type reach the default and pass the raw register through.
                switch (type.ToLower())
                {
                    case "bit":
                        // A negative start bit ends the whole call with null, even if earlier
                        // registers were already converted.
                        if (bit < 0)
                            return null;

                        // DecimalToBinary returns the register without leading zeros, most
                        // significant digit first, so bit n counted from the least significant end
                        // sits at index str.Length - n - 1.
                        var str = Converters.DecimalToBinary(array[i]);
                        var startBit = bit;
                        for (var j = 0; j < lenght; j++)
                        {
                            // The test amounts to str.Length > bit: a bit inside the digits is
                            // added as the string "0" or "1", while a bit above the highest digit
                            // is added as the integer 0, so the list mixes strings and ints.
                            // Example: register 5 ("101"), bit 1, lenght 3 gives "0", "1", then 0
                            // for bit 3.
                            if (str.Length > bit - 1 && str.Length - bit - 1 >= 0)
                                retour.Add(str[str.Length - bit - 1] + "");
                            else retour.Add(0);
                            // bit is restored after each register, so every register starts
                            // from the same bit position.
                            bit++;
                        }
                        bit = startBit;

                        break;
                    case "word signed":
                        // The 16 bits are reread as two's complement, so 65535 becomes -1 and
                        // 32768 becomes -32768.
                        var us = array[i];
                        retour.Add(Converters.ConvertUshortToShort(us));
                        break;
                    case "dword signed":
                        // A 32-bit type consumes this register and the next; ++i moves the loop
                        // past the second, so an odd number of remaining registers makes the read
                        // throw IndexOutOfRangeException.
                        var intVal = Converters.ConvertToInt(array[i], array[++i], byteSwap);
                        retour.Add(intVal);
                        break;
                    case "dword":
                    case "dword unsigned":
                        // "dword" and "dword unsigned" share this path and yield a uint, while
                        // "dword signed" above yields an int from the same two registers.
                        var uintVal = Converters.ConvertToUint(array[i], array[++i], byteSwap);
                        retour.Add(uintVal);
                        break;
                    case "string":
                        // Each register holds two characters: the last 8 binary digits form the
                        // low byte and the rest the high byte. Example: 0x4142 splits into 0x41
                        // 'A' and 0x42 'B'.
                        var binValue = Converters.DecimalToBinary(array[i]);
                        // Below 256 the binary has at most 8 digits, so the value is taken as the
                        // high byte with a zero low byte; 0x0043 therefore still yields "C" in
                        // either byte order.
                        string partVal1 = binValue.Length > 8 ? binValue.Substring(binValue.Length - 8, 8) : "0";
                        string partVal2 = (binValue.Length > 8) ? binValue.Substring(0, binValue.Length - 8) : binValue;
                        int val1 = Converters.BinaryToDecimal(partVal1);
                        int val2 = Converters.BinaryToDecimal(partVal2);
                        // Empty or big-endian byteSwap puts the high byte first, so 0x4142 reads
                        // "AB"; any other setting reads "BA". Zero bytes are dropped rather than
                        // added as characters, so zero padding registers add nothing.
                        if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
                        {
                            stringValues = stringValues +
                                (val2 == 0 ? "" : char.ConvertFromUtf32(val2)) + (val1 == 0 ? "" : char.ConvertFromUtf32(val1));
                        }
                        else
                        {
                            stringValues = stringValues +
                                (val1 == 0 ? "" : char.ConvertFromUtf32(val1)) + (val2 == 0 ? "" : char.ConvertFromUtf32(val2));
                        }
                        break;
                    case "float":
                        // The float also takes two registers, so an odd register count left throws
                        // here as well.
                        float floatVal = Converters.ConvertToFloat(array[i], array[++i], byteSwap);
                        retour.Add(floatVal);
                        break;
                    default:
                        retour.Add(array[i]);
                        break;
                }
            }

            // The joined text is added only when at least one nonzero character was decoded;
            // "string" over all-zero registers returns an empty list.
            if (!string.IsNullOrEmpty(stringValues))
                retour.Add(stringValues);
            return retour;
        }

        /// <summary>
        /// Transform two ushort to hexadecimal form 
        /// </summary>
        /// <param name="valUshort1"> ushort to convert</param>
        /// <param name="valUshort2">ushort to convert</param>
        /// <param name="byteSwap">little-endian or big-endian</param>
        /// <returns>string</returns>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            // Convert.ToString with base 2 drops leading zeros, so both words are padded to 16
            // digits before the byte handling below relies on fixed positions.
            var str1 = Convert.ToString(valUshort1, 2);
            var str2 = Convert.ToString(valUshort2, 2);
            while (str1.Length < 16)
                str1 = string.Concat("0", str1);
            while (str2.Length < 16)
                str2 = string.Concat("0", str2);
            // Unlike the endian checks elsewhere, this test is case-sensitive, and it swaps the
            // two bytes inside each word, not the words. Example: 0x1234, 0x5678 give "12345678",
            // or "34127856" with "swap".
            if (byteSwap != null && byteSwap.Contains("swap"))
            {
                SwapValue(ref str1, ref str2);
            }
            string hexa1 = BinaryToHex(str1);
            string hexa2 = BinaryToHex(str2);
            return hexa1 + hexa2;
        }

        /// <summary>
        /// Transform two ushort to Integer form
        /// </summary>
        /// <param name="valUshort1">ushort to convert</param>
        /// <param name="valUshort2">ushort to convert</param>
        /// <param name="byteSwap">little-endian or big-endian</param>
        /// <returns>Integer</returns>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            // The hex text has the first register as the most significant word; any "swap" option
            // was already applied inside GetHexaFromUshorts.
            var str = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            int toReturn;
            // Any non-empty setting that does not mention big-endian reverses all four bytes, so
            // "12345678" becomes "78563412". Convert.ToInt32 with base 16 reads eight hex digits
            // as two's complement, so "FFFFFFFF" gives -1.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                byte[] array = HexaToByteArray(str);
                Array.Reverse(array);
                toReturn = Convert.ToInt32(ByteArrayToString(array), 16);
            }
            else
            {
                toReturn = Convert.ToInt32(str, 16);
            }

            return toReturn;
        }

        /// <summary>
        /// Transform two ushort to Unsigned Integer form
        /// </summary>
        /// <param name="valUshort1">ushort to convert</param>
        /// <param name="valUshort2">ushort to converte</param>
        /// <param name="byteSwap">little-endian or big-endian</param>
        /// <returns>Unsigned Integer</returns>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            uint toReturn;
            string str = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            // Same byte handling as ConvertToInt, but Convert.ToUInt32 keeps "FFFFFFFF" as
            // 4294967295.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                byte[] array = HexaToByteArray(str);
                Array.Reverse(array);
                toReturn = Convert.ToUInt32(ByteArrayToString(array), 16);
            }
            else
            {
                toReturn = Convert.ToUInt32(str, 16);
            }
            return toReturn;
        }

        /// <summary>
        /// Transform two ushort to float
        /// </summary>
        /// <param name="valUshort1">ushort to convert</param>
        /// <param name="valUshort2">ushort to convert</param>
        /// <param name="byteSwap">little-endian or big-endian</param>
        /// <returns>float value</returns>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            float toReturn = 0;
            // The four bytes come out in register order, most significant first.
            byte[] array = HexaToByteArray(GetHexaFromUshorts(valUshort1, valUshort2, byteSwap));
            // The condition is the reverse of ConvertToInt's because BitConverter reads in host
            // order: on a little-endian host, big-endian data must be reversed, while
            // little-endian data is already in place. Example: 0x3F80, 0x0000 with big-endian
            // gives bytes 3F 80 00 00, reversed to 00 00 80 3F, which reads as 1.0f.
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                Array.Reverse(array);
                toReturn = BitConverter.ToSingle(array, 0);
            }
            else
                toReturn = BitConverter.ToSingle(array, 0);
            return toReturn;
        }

        /// <summary>
        /// Transform a ushort to ushort
        /// </summary>
        /// <param name="val"></param>
        /// <param name="byteSwap"></param>
        /// <returns></returns>
        public static ushort ConvertUShortToUShort(ushort val, string byteSwap)
        {
            ushort valRet = 0;
            // Empty or big-endian settings return the register untouched; any other setting
            // exchanges its two bytes, so 0x1234 becomes 0x3412.
            if (string.IsNullOrEmpty(byteSwap))
                valRet = val;
            else if (byteSwap.ToLower().Contains("big-endian"))
                valRet = val;
            else
            {
                // Padding to 16 digits puts the high byte at characters 0 to 7, so the two halves
                // can be exchanged by position.
                var binaryVal = Converters.DecimalToBinary(val);
                while (binaryVal.Length < 16)
                    binaryVal = "0" + binaryVal;
                string val1 = binaryVal.Substring(0, 8);
                binaryVal = binaryVal.Substring(8, 8) + val1;
                valRet = Converters.BinaryToUshort(binaryVal);
            }
            return valRet;
        }

        /// <summary>
        /// Convert ushort value to short value
        /// </summary>
        /// <param name="val">ushort value to convert</param>
        /// <returns>short value</returns>
        public static short ConvertUshortToShort(ushort val)
        {
            // DecimalToBinary omits leading zeros, so only values of 32768 and up reach 16 digits
            // with a leading 1, which Convert.ToInt16 reads as negative. Example: 65535 gives -1,
            // while 100 stays 100.
            return Converters.BinaryToShort(Converters.DecimalToBinary(val));
        }

        /// <summary>
        /// Convert uint value to int value
        /// </summary>
        /// <param name="val">uint value to convert</param>
        /// <returns>int value</returns>
        public static int ConvertUintToInt(uint val)
        {
            // The same rule at 32 bits: 4294967295 gives -1, and values below 2147483648 keep
            // their value.
            return Converters.BinaryToInt(Converters.DecimalToBinary(val));
        }

        /// <summary>
        /// Convert List&lt;object&gt; to ushort[] 
        /// </summary>
        /// <param name="values">values to convert</param>
        /// <returns>ushort[]</returns>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            // A null list or type gives an empty array; "bit" returns null below, because bits are
            // written with ConvertValuesToUShortBit instead.
            if (values == null || type == null)
                return new ushort[0];

            type = type.ToLower();
            if (type.Contains("dword") || type.Contains("float"))
                length *= 2;

            List<ushort> arrayValues = new List<ushort>();
            // Each value is converted alone, and one that fails to parse or throws is skipped
            // without a placeholder, so later values move up and the array can be shorter than
            // expected.
            for (int j = 0; j < values.Count; j++)
            {
                try
                {
                    switch (type)
                    {
                        case "bit":
                            return null;
                        case "word signed":
                            // short.TryParse limits signed words to -32768 through 32767, so 40000
                            // is dropped here although the default case would accept it.
                            ushort? convert = ConvertStringToUShort(values[j]);
                            if (convert.HasValue)
                                arrayValues.Add(convert.Value);
                            break;
                        default:
                            // The default covers "word" and unknown types and keeps only text that
                            // parses as 0 through 65535; its place among the cases does not
                            // matter, since C# matches labels regardless of order.
                            ushort val;
                            if (ushort.TryParse(values[j].ToString(), out val))
                                arrayValues.Add(val);
                            break;
                        case "dword signed":
                            // Each 32-bit value adds exactly two registers, in the order chosen by
                            // byteSwap inside the helper.
                            ushort[] valsInt = ConvertStringToInt(values[j], byteSwap);
                            if (valsInt != null)
                            {
                                arrayValues.Add(valsInt[0]);
                                arrayValues.Add(valsInt[1]);
                            }

                            break;
                        case "dword":
                        case "dword unsigned":
                            ushort[] valsUint = ConvertStringToUint(values[j], byteSwap);
                            if (valsUint != null)
                            {
                                arrayValues.Add(valsUint[0]);
                                arrayValues.Add(valsUint[1]);
                            }

                            break;
                        case "string":
                            // length * 2 is the character count, two per register, so the text is
                            // cut or zero-padded to length registers. Example: length 2 with "ABC"
                            // gives 0x4142 and 0x0043.
                            ushort[] valsString = ConvertStringToUShortArray(values[j].ToString(), length * 2, byteSwap);
                            if (valsString != null)
                            {
                                arrayValues.AddRange(valsString);
                            }
                            break;
                        case "float":
                            ushort[] vals = ConvertStringToFloat(values[j], byteSwap);
                            if (vals != null)
                            {
                                arrayValues.Add(vals[0]);
                                arrayValues.Add(vals[1]);
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                }
            }
            return arrayValues.ToArray();
        }

        #region ConvertStringToModbus

        /// <summary>
        /// Convert string into two ushort holding an int
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <param name="byteSwap"></param>
        /// <returns>Ushort values</returns>
        private static ushort[] ConvertStringToInt(object origin, object byteSwap)
        {
            try
            {
                // A null origin or text that does not parse as int gives null, and the caller then
                // adds nothing.
                if (origin == null)
                    return null;

                int value;
                string binaryValue;
                if (int.TryParse(origin.ToString(), out value))
                {
                    // For negatives Convert.ToString already gives all 32 two's complement digits;
                    // positives are padded below. Example: 0x12345678 gives high 0x1234 and low
                    // 0x5678 in big-endian order.
                    binaryValue = System.Convert.ToString(value, 2);
                }
                else
                    return null;

                while (binaryValue.Length < 32)
                {
                    binaryValue = "0" + binaryValue;
                }

                string high = binaryValue.Substring(0, 16);
                string low = binaryValue.Substring(16, 16);
                // With little-endian the four bytes are reversed, so 0x12345678 gives 0x7856 and
                // 0x3412, the layout ConvertToInt undoes on reading. "swap" (case-sensitive) then
                // exchanges bytes within each word, and both can apply together. A byteSwap that
                // is not a string makes the cast throw, and the catch returns null.
                if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                {
                    binaryValue = ReverseBytes(high, low, "int");
                    high = binaryValue.Substring(0, 16);
                    low = binaryValue.Substring(16, 16);
                }
                if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                {
                    SwapValue(ref high, ref low);
                }

                var val1 = BinaryToUshort(high);
                var val2 = BinaryToUshort(low);
                return new ushort[] { val1, val2 };
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Convert string into two ushort holding a UInt
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <param name="byteSwap"></param>
        /// <returns>Ushort values</returns>
        private static ushort[] ConvertStringToUint(object origin, object byteSwap)
        {
            try
            {
                if (origin == null)
                    return null;
                long value;
                string binaryValue;
                // Parsing as long lets values above int.MaxValue through, while negative numbers
                // are rejected with null.
                if (long.TryParse(origin.ToString(), out value))
                {
                    if (value < 0) 
                        return null;

                    binaryValue = Convert.ToString(value, 2);
                }
                else
                    return null;

                while (binaryValue.Length < 32)
                {
                    binaryValue = "0" + binaryValue;
                }

                string high = binaryValue.Substring(0, 16);
                string low = binaryValue.Substring(16, 16);
                if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                {
                    binaryValue = ReverseBytes(high, low, "uint");
                    high = binaryValue.Substring(0, 16);
                    low = binaryValue.Substring(16, 16);
                }
                if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                {
                    SwapValue(ref high, ref low);
                }

                var val1 = BinaryToUshort(high);
                var val2 = BinaryToUshort(low);
                return new ushort[] { val1, val2 };
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Convert string into two ushort holding a float
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <param name="byteSwap"></param>
        /// <returns>Ushort values</returns>
        private static ushort[] ConvertStringToFloat(object origin, object byteSwap)
        {
            try
            {
                if (origin == null)
                    return null;

                float value;
                string binaryValue;
                if (float.TryParse(origin.ToString(), out value))
                {
                    // FloatToBinary always yields 32 digits, so the padding loop below does not
                    // change float results.
                    binaryValue = FloatToBinary(value);
                }
                else
                    return null;

                while (binaryValue.Length < 32)
                {
                    binaryValue = "0" + binaryValue;
                }

                // Example: 1.0 has the bit pattern 0x3F800000, which gives 0x3F80 and 0x0000 in
                // big-endian order.
                string high = binaryValue.Substring(0, 16);
                string low = binaryValue.Substring(16, 16);
                if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                {
                    binaryValue = ReverseBytes(high, low, "float");
                    high = binaryValue.Substring(0, 16);
                    low = binaryValue.Substring(16, 16);
                }
                if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                {
                    SwapValue(ref high, ref low);
                }

                var val1 = BinaryToUshort(high);
                var val2 = BinaryToUshort(low);
                return new ushort[] { val1, val2 };
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Convert float into its 32 bits binary form
        /// </summary>
        /// <param name="value">float to convert</param>
        /// <returns>string binary</returns>
        private static string FloatToBinary(float value)
        {
            // GetBytes and ToInt32 both use host byte order, so raw holds the float's IEEE 754 bit
            // pattern on any host.
            int size = 32;
            char[] bits = new char[size];
            int raw = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
            for (int i = 0; i < size; i++)
            {
                // Bit i goes to position size - i - 1, so the string is most significant bit first
                // and always 32 characters, leading zeros included.
                bits[size - i - 1] = (raw & (1 << i)) != 0 ? '1' : '0';
            }
            return new string(bits);
        }

        /// <summary>
        /// Swap the two bytes of each binary word
        /// </summary>
        /// <param name="first">first 16 bits word</param>
        /// <param name="second">second 16 bits word</param>
        private static void SwapValue(ref string first, ref string second)
        {
            // Both words must be at least 16 characters or Substring throws; each word keeps its
            // place while its two bytes trade places. Example: "0001001000110100" (0x1234) becomes
            // "0011010000010010" (0x3412).
            first = string.Concat(first.Substring(8, 8), first.Substring(0, 8));
            second = string.Concat(second.Substring(8, 8), second.Substring(0, 8));
        }

        /// <summary>
        /// Reverse the byte order of two binary words
        /// </summary>
        /// <param name="high">first 16 bits word</param>
        /// <param name="low">second 16 bits word</param>
        /// <param name="type">int, uint or float</param>
        /// <returns>32 bits binary string</returns>
        private static string ReverseBytes(object high, object low, object type)
        {
            // high then low become four bytes in big-endian order; BitConverter reads them in host
            // order, so on a little-endian host the order is reversed, and 12 34 56 78 is read as
            // 0x78563412.
            string hexHigh = BinaryToHex((string)high);
            string hexLow = BinaryToHex((string)low);
            byte[] bytes = HexaToByteArray(string.Concat(hexHigh, hexLow));
            string binaryValue;
            // type is compared exactly; anything other than "int" or "float" takes the uint
            // branch, whose cast to long selects the 64-bit Convert.ToString overload.
            if ((string)type == "int")
                binaryValue = Convert.ToString(BitConverter.ToInt32(bytes, 0), 2);
            else if ((string)type == "float")
                binaryValue = FloatToBinary(BitConverter.ToSingle(bytes, 0));
            else
                binaryValue = Convert.ToString((long)BitConverter.ToUInt32(bytes, 0), 2);

            // Padding restores leading zeros so callers can split the result at character 16.
            while (binaryValue.Length < 32)
            {
                binaryValue = "0" + binaryValue;
            }
            return binaryValue;
        }

        /// <summary>
        /// Convert string into byte fromt
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <param name="size"></param>
        /// <returns>byte value</returns>
        private static byte[] ConvertStringToByte(object origin, int size = 2)
        {
            // Only val[0] receives the parsed number; the other size - 1 entries stay 0.
            int[] val = new int[size];
            byte[] toReturn = null;

            if (val.Length > 0)
            {
                try
                {
                    // Text outside the short range makes ToInt16 throw, and ToUInt16 then accepts
                    // 32768 through 65535; text that is not a number fails there too and the
                    // exception leaves the method.
                    val[0] = Convert.ToInt16((string)origin);
                }
                catch (SystemException)
                {
                    val[0] = Convert.ToUInt16((string)origin);
                }
            }

            toReturn = new byte[size * 2];
            for (int i = 0; i < size; i++)
            {
                // Each entry is cast to short and put into network byte order, so its two bytes
                // come out most significant first on any host. Example: size 2 with "258" gives 01
                // 02 00 00, and "40000" gives 9C 40 00 00.
                byte[] arr = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)val[i]));
                toReturn[i * 2] = arr[0];
                toReturn[i * 2 + 1] = arr[1];
            }

            return toReturn;
        }

        /// <summary>
        /// Convert string into one ushort value at specified bit on a fullValue
        /// </summary>
        /// <param name="fullValue">whole ushort value</param>
        /// <param name="origin">bit value to edit in ushort</param>
        /// <param name="bit">specified bit to edit</param>
        /// <returns>new value ushort full with bit editing</returns>
        private static ushort ConvertStringToUShortBit(ushort fullValue, object origin, int bit)
        {

            bool boolean;
            // "1" and "0" are tested before bool.TryParse, which takes only "true" or "false";
            // other text leaves boolean false, which clears the bit.
            if ((string)origin == "1")
                boolean = true;
            else if ((string)origin == "0")
                boolean = false;
            else
                bool.TryParse((string)origin, out boolean);

            string binaryValue = DecimalToBinary(fullValue);
            string newValue = "";
            // Leading zeros are added until index bit exists, counted from the least significant
            // end.
            while (binaryValue.Length - 1 < bit)
            {
                binaryValue = "0" + binaryValue;
            }

            int value = boolean == true ? 1 : 0;
            int l = 1;
            // The loop rebuilds the string from the right: l counts digits from the least
            // significant end, and where position equals Length - bit (l = bit + 1) the new value
            // replaces the old digit. Example: fullValue 5 ("101"), bit 1, origin "1" replaces
            // position 2, giving "111", which is 7.
            for (int position = binaryValue.Length; position > 0; position--)
            {
                if (position == binaryValue.Length - bit)
                    newValue = value + newValue;
                else
                    newValue = binaryValue[binaryValue.Length - l] + newValue;
                l++;
            }

            return (ushort)BinaryToDecimal(newValue);
        }

        /// <summary>
        /// Convert string into ushort value
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <returns>ushort value</returns>
        private static ushort? ConvertStringToUShort(object origin)
        {
            short val;
            // Only text in -32768 through 32767 is accepted. Negatives map to their two's
            // complement register: -1 gives 65535 + (-1) + 1 = 65535, and -32768 gives 32768;
            // non-negative values pass through as parsed. A null origin throws, which
            // ConvertValuesToUshortArray catches.
            if (short.TryParse(origin.ToString(), out val))
            {
                ushort retour = 0;
                if (val < 0)
                {
                    retour = (ushort)(ushort.MaxValue + val + 1);
                }
                else if(!ushort.TryParse(origin.ToString(), out retour))
                {
                    return null;
                }
                return retour;
            }
            return null;
        }

        /// <summary>
        /// Convert string into UShort array
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <param name="byteSwap">little-endian or big-endian</param>
        /// <returns></returns>
        private static ushort[] ConvertStringToUShortArray(object origin, object byteSwap)
        {
            ushort high = 0;
            ushort low = 0;
            double ori = 0;
            // Text that is not a number gives null. Values up to 65535 go into high with low set
            // to 0, and the cast drops any fraction.
            if (double.TryParse((string)origin, out ori))
            {
                if (ori <= ushort.MaxValue)
                {
                    low = 0;
                    high = (ushort)ori;
                }
                else
                {
                    double quotient = 0;
                    while (ori > ushort.MaxValue)
                    {
                        quotient += (int)(ori / ushort.MaxValue);
                        ori %= ushort.MaxValue;
                    }
                    low = (ushort)(ori - quotient);
                    if (quotient > ori)
                        quotient--;
                    if (quotient > ushort.MaxValue)
                        quotient = ushort.MaxValue;
                    high = (ushort)quotient;
                }

                // Empty or big-endian settings put high first; any other setting returns low
                // first.
                if (string.IsNullOrEmpty((string)byteSwap) || ((string)byteSwap).ToLower().Contains("big-endian"))
                    return new ushort[] { high, low };
                return new ushort[] { low, high };
            }
            return null;    
        }

        /// <summary>
        /// convert chars stting into UShotr array
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <param name="length">lenght of array</param>
        /// <param name="byteSwap">little-endian or big-endian</param>
        /// <returns>UShort array</returns>
        private static ushort[] ConvertStringToUShortArray(object origin, int length, object byteSwap = null)
        {
            try
            {
                // Text longer than length characters is cut to its first length characters.
                if (((string)origin).Length > length)
                {
                    origin = ((string)origin).Substring(0, length);
                }
                List<ushort> arrayTextValue = new List<ushort>();

                // ASCII encoding gives one byte per character, and characters outside ASCII become
                // '?'.
                var values = System.Text.Encoding.ASCII.GetBytes((string)origin);
                int[] intValue = new int[values.Length];
                string[] binValue = new string[values.Length];
                for (int j = 0; j < values.Length; j++)
                {
                    // int.TryParse of each byte's decimal text simply copies the byte value into
                    // intValue.
                    int.TryParse(values[j].ToString(), out intValue[j]);
                }
                for (int j = 0; j < binValue.Length; j++)
                {
                    binValue[j] = Converters.DecimalToBinary(intValue[j]);
                    while (binValue[j].Length < 8)
                        binValue[j] = "0" + binValue[j];
                }
                // Two characters per register, rounded up, so an odd character count leaves a last
                // register holding one character.
                string[] convert = new string[binValue.Length / 2 + binValue.Length % 2];
                for (int j = 0; j < convert.Length; j++)
                {
                    // Big-endian or empty puts the first character of each pair in the high byte,
                    // other settings the second; a lone last character lands in the low byte
                    // either way. Example: "ABC" gives 0x4142, 0x0043 big-endian and 0x4241,
                    // 0x0043 otherwise.
                    if (string.IsNullOrEmpty((string)byteSwap) || ((string)byteSwap).ToLower().Contains("big-endian"))
                    {
                        convert[j] = (binValue.Length > j * 2 ? binValue[j * 2] : "") + (binValue.Length > j * 2 + 1 ? binValue[j * 2 + 1] : "");
                    }
                    else
                    {
                        convert[j] = (binValue.Length > j * 2 + 1 ? binValue[j * 2 + 1] : "") + (binValue.Length > j * 2 ? binValue[j * 2] : "");
                    }
                    while (convert[j].Length < 8)
                        convert[j] = "0" + convert[j];
                    arrayTextValue.Add(Converters.BinaryToUshort(convert[j]));
                }
                // Zero registers are appended until there are length / 2, rounded up, so shorter
                // text is padded to a fixed register count.
                for (int j = convert.Length; j < length / 2 + length % 2; j++)
                {
                    arrayTextValue.Add(0);
                }

                return arrayTextValue.ToArray();
            }
            catch (Exception)
            {
            }

            // Any exception, such as a null or non-string origin, ends in null.
            return null;
        }

        /// <summary>
        /// Convert string into UShort hex
        /// </summary>
        /// <param name="origin">string to convert</param>
        /// <returns>UShort hexa value</returns>
        private static ushort[] ConvertStringToUShortHex(object origin)
        {
            ushort high = 0;
            ushort low = 0;
            float ori = 0;
            // Text that does not parse as float gives null.
            if (float.TryParse((string)origin, out ori))
            {
                // The float's bit pattern is written as base-2 digits without leading zeros; high
                // takes the last 16 digits and low the digits before them. Example: 1.0
                // (0x3F800000) gives high 0 and low 0x3F80, so the array is { 0, 0x3F80 }.
                var value = Convert.ToString((long)System.BitConverter.ToInt32(BitConverter.GetBytes(ori), 0), 2);
                string indexVal;
                if (value.Length <= 15)
                    indexVal = "0";
                else
                    indexVal = value.Substring(value.Length - 16, 16);
                string index = indexVal;
                var val1 = value.Substring(0, value.Length - 16 > 0 ? value.Length - 16 : value.Length);
                high = (ushort)BinaryToDecimal(index);
                low = (ushort)BinaryToDecimal(val1);
                return new ushort[] { high, low };
            }
            return null;
        }

        #endregion

        #endregion

        #region Conversion To Modbus

        /// <summary>
        /// Write bit values into a ushort starting at the specified bit
        /// </summary>
        /// <param name="values">bit values to write</param>
        /// <param name="fullValue">whole ushort value</param>
        /// <param name="bit">first bit to edit</param>
        /// <returns>ushort value</returns>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            // Bits are written one at a time from bit upward, each into the result of the previous
            // write. Example: fullValue 0, bit 2 and values "1", "1" set bits 2 and 3, giving 12.
            ushort retour = fullValue;
            for (int i = 0; i < values.Count; i++)
            {
                retour = ConvertStringToUShortBit(retour, values[i].ToString(), bit);
                bit++;
            }
            return retour;
        }

        #endregion

        #region Modbus Utilities

        /// <summary>
        /// Transform binary in ushort value
        /// </summary>
        /// <param name="bin">string val to convert</param>
        /// <returns>ushort result</returns>
        public static ushort BinaryToUshort(string bin)
        {
            // More than 16 digits, or any character other than 0 and 1, makes Convert.ToUInt16
            // throw.
            return Convert.ToUInt16(bin, 2);
        }

        /// <summary>
        /// Transform binary in short value
        /// </summary>
        /// <param name="bin">string val to convert</param>
        /// <returns>short result</returns>
        public static short BinaryToShort(string bin)
        {
            // A 16-digit string starting with 1 is read as a negative two's complement value;
            // shorter strings stay positive.
            return Convert.ToInt16(bin, 2);
        }

        /// <summary>
        /// Transform binary in int value
        /// </summary>
        /// <param name="bin">string val to convert</param>
        /// <returns>int result</returns>
        public static int BinaryToInt(string bin)
        {
            // The same rule at 32 digits: "1" followed by 31 zeros gives int.MinValue.
            return Convert.ToInt32(bin, 2);
        }

        /// <summary>
        /// Transform binary in decimal value
        /// </summary>
        /// <param name="bin">string val to convert</param>
        /// <returns>int decimal</returns>
        public static int BinaryToDecimal(string bin)
        {
            // The digits are parsed as a 64-bit number and then narrowed to int.
            return (int)Convert.ToInt64(bin, 2);
        }

        /// <summary>
        /// Transform binary in string value
        /// </summary>
        /// <param name="binary">string val to convert</param>
        /// <returns>string result</returns>
        public static string BinaryToHex(string binary)
        {
            StringBuilder result;
            int i;
            string binIt;
            // The length is padded on the left to the next multiple of 8, so "101" becomes
            // "00000101" and yields "05"; an empty string yields "".
            if (binary.Length % 8 != 0) binary = binary.PadLeft((binary.Length / 8 + 1) * 8, '0');
            result = new StringBuilder(binary.Length / 8 + 1);

            i = 0;
            while (i < binary.Length)
            {
                binIt = binary.Substring(i, 8);
                i += 8;
                // Each 8-digit group gives two uppercase hex digits, so 16 binary digits give 4
                // hex digits.
                result.AppendFormat("{0:X2}", Convert.ToByte(binIt, 2));
            }
            return result.ToString();
        }

        /// <summary>
        /// Convert byte array to string
        /// </summary>
        /// <param name="ba"></param>
        /// <returns></returns>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            byte[] pointer = ba;
            byte b;
            for (int int1 = 0; int1 < pointer.Length; ++int1)
            {
                b = pointer[int1];
                // Each byte gives two lowercase hex digits; Convert.ToInt32 and ToUInt32 parse
                // either case, so the reversed bytes {0x78, 0x56} read back as "7856".
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }

        /// <summary>
        /// Convert string hexa to byte array
        /// </summary>
        /// <param name="hex">string to convert</param>
        /// <returns>byte array converting</returns>
        public static byte[] HexaToByteArray(string hex)
        {
            // Every even index starts a two-digit pair, so "3F80" gives {0x3F, 0x80}; an
            // odd-length string makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Convert decimal in binary
        /// </summary>
        /// <param name="Decimal">decimal to convert</param>
        /// <returns>string binary converting</returns>
        public static string DecimalToBinary(long Decimal)
        {
            long intReminder;
            string outputValue = "";

            // Remainders are collected least significant first and reversed below. Example: 6
            // gives "011", reversed to "110". Zero and negative inputs skip the loop and give "0",
            // and results never carry leading zeros, which is why callers pad them.
            while (Decimal > 0)
            {
                intReminder = (long)(Decimal % 2);
                Decimal /= 2;
                outputValue += intReminder.ToString();
            }

            if(string.IsNullOrEmpty(outputValue))
                outputValue = "0";

            //Reversing the Binary String
            char[] arrayBits = outputValue.ToCharArray();
            Array.Reverse(arrayBits);
            outputValue = new string(arrayBits);

            return outputValue;
        }

        #endregion

        #endregion
    }
}
