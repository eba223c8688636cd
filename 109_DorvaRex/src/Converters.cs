/*
 * Converts text settings into serial-port parity, stop-bit and RTS values, and converts between
 * lists of loose values and arrays of 16-bit registers for a given type name: "bit", "word", "word
 * signed", "dword", "dword signed", "float" or "string". Reading goes through
 * ConvertArrayToListObject, which pairs registers through ConvertToInt, ConvertToUint and
 * ConvertToFloat; those build an 8-digit hex string with GetHexaFromUshorts and may reverse its
 * bytes. Writing goes through ConvertValuesToUshortArray, which hands each value to DwordSigned,
 * DwordUnsigned, Float or String; these build 32-digit binary strings, apply the byte-order text,
 * and cut them into two registers. Most work is done on text made of '0'/'1' digits or hex digits.
 * All members are static and there are no fields, so no state is shared between calls.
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
        /// Matching ignores case. Null or empty text gives Parity.None, but any unrecognised text
        /// gives Parity.Even.
        /// </summary>
        public static Parity ConvertStringToParity(string sParity)
        {
            if (string.IsNullOrEmpty(sParity))
                return Parity.None;

            switch (sParity.ToLower())
            {
                case "none":
                    return Parity.None;
                case "odd":
                    return Parity.Odd;
                case "even":
                    return Parity.Even;
                case "mark":
                    return Parity.Mark;
                case "space":
                    return Parity.Space;
                default:
                    return Parity.Even;
            }
        }//end convertStringToParity 

        /// <summary>
        /// Accepts "none", "1", "1.5" and "2", ignoring case. Null, empty or unrecognised text
        /// gives StopBits.One.
        /// </summary>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            if (string.IsNullOrEmpty(sStopBits))
                return StopBits.One;

            switch (sStopBits.ToLower())
            {
                case "none":
                    return StopBits.None;
                case "1":
                    return StopBits.One;
                case "1.5":
                    return StopBits.OnePointFive;
                case "2":
                    return StopBits.Two;
                default:
                    return StopBits.One;
            }//end switch
        }//end convertStringToStopBits

        /// <summary>
        /// Only "enable", in any case, gives true; every other input gives false.
        /// </summary>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            if (string.IsNullOrEmpty(sRtsEnable))
                return false;

            switch (sRtsEnable.ToLower())
            {
                case "disable":
                    return false;
                case "enable":
                    return true;
                default:
                    return false;
            }//end switch
        }//end convertStringToRtsEnable

        /// <summary>
        /// Each element maps to one bool at the same index. A null list gives an empty array rather
        /// than an exception.
        /// </summary>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            try
            {
                if (values == null)
                {
                    return new bool[] { };
                }

                var valuesArray = new bool[values.Count];
                var index = 0;

                foreach (var val in values)
                {
                    bool bIstrue;
                    // The exact text "1" or "0" is decided first. Other text goes to
                    // bool.TryParse, which accepts "true" or "false" in any case; a failed parse
                    // leaves false, so "yes" becomes false.
                    if (val.ToString().ToUpper() == "1")
                    {
                        bIstrue = true;
                    }
                    else if (val.ToString().ToUpper() == "0")
                    {
                        bIstrue = false;
                    }
                    else
                    {
                        bool.TryParse(val.ToString(), out bIstrue);
                    }
                    valuesArray[index] = bIstrue;
                    index++;
                }
                return valuesArray;
            }
            catch (Exception) { }
            // Reached only when an element throws, for example a null element at val.ToString().
            // One bad element therefore discards the whole result and returns an empty array.
            return new bool[0];
        }

        /// <summary>
        /// Boxes each bool in order, so the list has the same length as the array.
        /// </summary>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            var list = new List<object>();

            foreach (var boolVal in array)
            {
                list.Add(boolVal);
            }
            return list;
        }

        /// <summary>
        /// Decodes raw registers by the type name, ignoring case. Dword and float types consume two
        /// registers per value, and "bit" yields `lenght` entries per register. Characters from
        /// every "string" register are gathered into one string, which is appended once at the end.
        /// Unknown types, "word" and "word unsigned" pass each register through unchanged.
        /// </summary>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            var list = new List<object>();
            string resultstring = string.Empty;
            for (var i = 0; i < array.Length; i++)
            {
                switch (type.ToLower())
                {
                    case "bit":
                        {
                            // A negative starting bit makes the whole call return null, not a
                            // partial list.
                            if (bit < 0)
                                return null;
                            else
                            {
                                string binNumber = DecimalToBinary(array[i]);
                                // Each register gives `lenght` entries, from `bit` upward. `bit`
                                // is moved back afterwards, so each register starts from the
                                // starting bit.
                                for (var j = 0; j < lenght; j++)
                                {
                                    // Both tests together mean bit < binNumber.Length, and the
                                    // index counts from the least significant digit. Example:
                                    // register 5 gives "101"; bit 1 reads index 1, which is '0',
                                    // and bit 2 reads index 0, which is '1'.
                                    if (binNumber.Length > (bit - 1) && binNumber.Length - bit - 1 >= 0)
                                    {
                                        list.Add(binNumber[binNumber.Length - bit - 1].ToString());
                                    }
                                    else
                                    {
                                        // A bit above the highest set bit has no digit in the
                                        // unpadded binary text. It is added as the integer 0,
                                        // while found bits are added as the strings "0" or "1".
                                        list.Add(0);
                                    }
                                    bit++;
                                }
                                bit -= lenght;
                            }
                            break;
                        }
                    // Reinterprets the register as two's complement, so 65535 becomes -1 and 32767
                    // stays 32767.
                    case "word signed":
                        {
                            ushort uSignedVal = array[i];
                            list.Add(ConvertUshortToShort(uSignedVal));
                        }
                        break;
                    case "dword signed":
                        // The pre-increment moves i onto the second register, so the loop skips
                        // it. The array needs a partner register at that point, or indexing
                        // throws.
                        var toInt = ConvertToInt(array[i], array[++i], byteSwap);
                        list.Add(toInt);
                        break;
                    case "dword":
                    case "dword unsigned":
                        var toUint = ConvertToUint(array[i], array[++i], byteSwap);
                        list.Add(toUint);
                        break;
                    case "string":
                        // The lower 8 binary digits are the second character and the rest are the
                        // first. Example: 0x4142 gives "A" then "B". A value below 256 has at most
                        // 8 digits and is taken as the first character alone. Zero bytes are
                        // dropped.
                        var bin = DecimalToBinary(array[i]);
                        var bin1 = bin.Length > 8 ? bin.Substring(bin.Length - 8, 8) : "0";
                        var bin2 = bin.Length > 8 ? bin.Substring(0, bin.Length - 8) : bin;
                        var int1 = BinaryToDecimal(bin1);
                        var int2 = BinaryToDecimal(bin2);
                        resultstring += (int2 != 0 ? char.ConvertFromUtf32(int2) : "") + (int1 != 0 ? char.ConvertFromUtf32(int1) : "");
                        break;
                    case "float":
                        var toFloat = ConvertToFloat(array[i], array[++i], byteSwap);
                        list.Add(toFloat);
                        break;
                    default:
                        list.Add(array[i]);
                        break;
                }
            }
            // The combined text is added only when at least one character was decoded.
            if (!string.IsNullOrEmpty(resultstring))
            {
                list.Add(resultstring);
            }
            return list;
        }

        /// <summary>
        /// Each register is padded to 16 binary digits and turned into 4 hex digits, first register
        /// first. Example: 0x1234 and 0x5678 give "12345678".
        /// </summary>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string binarystringReg1 = Convert.ToString(valUshort1, 2); // convert to binary string
            string binarystringReg2 = Convert.ToString(valUshort2, 2); // convert to binary string

            while (binarystringReg1.Length < 16) // if needed add leading zeros 
            {
                binarystringReg1 = "0" + binarystringReg1;
            }

            while (binarystringReg2.Length < 16) // if needed add leading zeros
            {
                binarystringReg2 = "0" + binarystringReg2;
            }

            // The match on "swap" is case-sensitive. Swap exchanges the two bytes inside each
            // register, not the registers themselves, so the example above becomes "34127856".
            if (byteSwap != null && byteSwap.Contains("swap")) // swap the bytes inside each register
            {
                Swap(ref binarystringReg1, ref binarystringReg2);
            }

            string a1 = Converters.BinaryToHex(binarystringReg1);
            string b1 = Converters.BinaryToHex(binarystringReg2);
            return a1 + b1;
        }

        /// <summary>
        /// Hex of 8 or more digits with the top bit set parses as a negative int, so "FFFFFFFF"
        /// gives -1.
        /// </summary>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string hexaString = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            int intval = Convert.ToInt32(hexaString, 16);

            if (!string.IsNullOrEmpty(byteSwap))
            {
                // Null or empty byte-order text skips reversal and keeps big-endian order. Any
                // other text without "big-endian" reverses all four bytes: "12345678" becomes
                // 0x78563412.
                if (!byteSwap.ToLower().Contains("big-endian"))
                {
                    byte[] bytes = Converters.HexaToByteArray(hexaString);
                    Array.Reverse(bytes);
                    intval = Convert.ToInt32(Converters.ByteArrayToString(bytes), 16);
                }
            }
            return intval;
        }

        /// <summary>
        /// Same steps as ConvertToInt, but the result is unsigned, so "FFFFFFFF" gives 4294967295.
        /// </summary>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string hexaString = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            uint intval = Convert.ToUInt32(hexaString, 16);

            if (!string.IsNullOrEmpty(byteSwap))
            {
                if (!byteSwap.ToLower().Contains("big-endian"))
                {
                    byte[] bytes = Converters.HexaToByteArray(hexaString);
                    Array.Reverse(bytes);
                    intval = Convert.ToUInt32(Converters.ByteArrayToString(bytes), 16);
                }
            }
            return intval;
        }

        /// <summary>
        /// BitConverter.ToSingle reads the bytes in the machine's byte order. The branches
        /// therefore reverse the bytes for big-endian, null or empty settings, and keep them as
        /// built for any other setting.
        /// </summary>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string hexaString = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            var FloatBytes = Converters.HexaToByteArray(hexaString);
            float floatResult;
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                floatResult = BitConverter.ToSingle(FloatBytes, 0);
            }
            else
            {
                // On a little-endian machine, "3F800000" reversed to 00 00 80 3F gives 1.0f.
                Array.Reverse(FloatBytes);
                floatResult = BitConverter.ToSingle(FloatBytes, 0);
            }
            return floatResult;
        }

        /// <summary>
        /// Works through an unpadded binary string. Only a full 16-digit string, meaning values of
        /// 32768 or more, comes out negative.
        /// </summary>
        public static short ConvertUshortToShort(ushort val)
        {
            string status2Bin = DecimalToBinary(val);
            return Converters.BinaryToShort(status2Bin);
        }

        /// <summary>
        /// Values of 2^31 or more produce 32 digits and come out negative.
        /// </summary>
        public static int ConvertUintToInt(uint val)
        {
            string status2Bin = DecimalToBinary(val);
            return Converters.BinaryToInt(status2Bin);
        }

        /// <summary>
        /// Encodes each value into registers by type and appends the registers in order. A value
        /// that fails to parse or throws is skipped silently, so the output can be shorter than
        /// expected and later values move up. Null values or a null type give an empty array.
        /// </summary>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            if (values == null || type == null)
            {
                return new ushort[] { };
            }

            type = type.ToLower();

            // The doubled length is only read in the "string" case, which this branch never
            // reaches. In practice `length` is the register count for strings.
            if (type.Contains("dword") || type.Contains("float"))
            {
                length = length * 2;
            }

            var valuesArray = new List<ushort>();
            ushort value;

            for (var i = 0; i < values.Count; i++)
            {
                try
                {
                    switch (type)
                    {
                        // Bit writes are not encoded here; a "bit" type returns null.
                        // ConvertValuesToUShortBit handles them instead.
                        case "bit": { return null; }
                        case "word signed":
                            {
                                var sSigned = ConvertSignedToUshort(values[i]);
                                if (sSigned != null)
                                {
                                    valuesArray.Add((ushort)sSigned);
                                }
                                break;
                            }
                        case "word":
                            {
                                if (ushort.TryParse(values[i].ToString(), out value))
                                {
                                    valuesArray.Add(value);
                                }
                                break;
                            }
                        // "word", "word unsigned" and unknown types all accept only 0–65535.
                        // Negative or larger numbers are dropped.
                        case "word unsigned":
                        default:
                            {
                                if (ushort.TryParse(values[i].ToString(), out value))
                                {
                                    valuesArray.Add(value);
                                }
                                break;
                            }
                        case "dword signed":
                            {
                                // Added 2 ushort array values for 4 bytes values
                                var a = DwordSigned(values[i], byteSwap);
                                if (a != null)
                                {
                                    valuesArray.Add(a[0]);
                                    valuesArray.Add(a[1]);
                                }
                                break;
                            }
                        case "dword":
                            {
                                // Added 2 ushort array values for 4 bytes values
                                var c = DwordUnsigned(values[i], byteSwap);
                                if (c != null)
                                {
                                    valuesArray.Add(c[0]);
                                    valuesArray.Add(c[1]);
                                }
                                break;
                            }
                        case "dword unsigned":
                            {
                                // Added 2 ushort array values for 4 bytes values
                                var c = DwordUnsigned(values[i], byteSwap);
                                if (c != null)
                                {
                                    valuesArray.Add(c[0]);
                                    valuesArray.Add(c[1]);
                                }
                                break;
                            }
                        case "string":
                            {
                                // Allows two characters per register, so length 2 gives at most 4
                                // characters and exactly 2 registers.
                                var s = String(values[i].ToString(), 2 * length);
                                if (s != null)
                                {
                                    valuesArray.AddRange(s);
                                }
                                break;
                            }
                        case "float":
                            {
                                // Added 2 ushort array values for 4 bytes values
                                var s = Float(values[i], byteSwap);
                                if (s != null)
                                {
                                    valuesArray.Add(s[0]);
                                    valuesArray.Add(s[1]);
                                }
                                break;
                            }
                    }
                }
                catch (Exception) { }
            }
            return valuesArray.ToArray();
        }

        /// <summary>
        /// Returns 2 ushort values for signed double word signals
        /// </summary>
        /// <param name="o">value to convert</param>
        /// <param name="byteSwap">byte order options</param>
        /// <returns>An array which contains two ushort values, or null.</returns>
        private static ushort[] DwordSigned(object o, object byteSwap)
        {
            try
            {
                if (o != null)
                {
                    int varI;
                    if (int.TryParse(o.ToString(), out varI))
                    {
                        // For negative numbers Convert.ToString already gives 32 two's-complement
                        // digits. Padding only affects non-negative values. reg1 takes the high 16
                        // digits.
                        var binaryVal = Convert.ToString(varI, 2);
                        while (binaryVal.Length < 32)
                        {
                            binaryVal = "0" + binaryVal;
                        }
                        var reg1 = binaryVal.Substring(0, 16);
                        var reg2 = binaryVal.Substring(16, 16);

                        if (byteSwap != null)
                        {
                            // The order here changes only when the text contains "little-endian",
                            // ignoring case. ConvertSingleToUint then reverses all four bytes on a
                            // little-endian machine. Example: 0x12345678 splits to 0x1234, 0x5678,
                            // and becomes 0x7856, 0x3412.
                            if (((string)byteSwap).ToLower().Contains("little-endian"))
                            {
                                var val = ConvertSingleToUint(reg1, reg2, "int");
                                reg1 = val.Substring(0, 16);
                                reg2 = val.Substring(16, 16);
                            }
                            // Applied after any reversal and matched case-sensitively. It swaps
                            // the bytes within each register.
                            if (((string)byteSwap).Contains("swap"))
                            {
                                Swap(ref reg1, ref reg2);
                            }
                        }

                        var d = BinaryToUshort(reg1);
                        var u = BinaryToUshort(reg2);
                        return new ushort[] { d, u };
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// Same encoding as DwordSigned but parses a long and returns null for negative numbers. A
        /// non-string byte-order object fails the cast, and the catch turns that into null.
        /// </summary>
        private static ushort[] DwordUnsigned(object o, object byteSwap)
        {
            try
            {
                if (o != null)
                {
                    long varU;
                    if (long.TryParse(o.ToString(), out varU) && varU >= 0)
                    {
                        string binaryValue = Convert.ToString(varU, 2);
                        while (binaryValue.Length < 32)
                        {
                            binaryValue = "0" + binaryValue;
                        }
                        var reg1 = binaryValue.Substring(0, 16);
                        var reg2 = binaryValue.Substring(16, 16);

                        if (byteSwap != null)
                        {
                            if (((string)byteSwap).ToLower().Contains("little-endian"))
                            {
                                var val = ConvertSingleToUint(reg1, reg2, "uint");
                                reg1 = val.Substring(0, 16);
                                reg2 = val.Substring(16, 16);
                            }
                            if (((string)byteSwap).Contains("swap"))
                            {
                                Swap(ref reg1, ref reg2);
                            }
                        }

                        var d = BinaryToUshort(reg1);
                        var u = BinaryToUshort(reg2);
                        return new ushort[] { d, u };
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        private static ushort[] Float(object o, object byteSwap)
        {
            try
            {
                if (o != null)
                {
                    float floatval;
                    if (float.TryParse(o.ToString(), out floatval))
                    {
                        // Gives the 32 IEEE 754 bits, most significant first. Example: 1.5f is
                        // 0x3FC00000, so the registers are 0x3FC0 and 0x0000.
                        string valStr = convertSingleToUint(floatval);
                        var reg1 = valStr.Substring(0, 16);
                        var reg2 = valStr.Substring(16, 16);

                        if (byteSwap != null)
                        {
                            if (((string)byteSwap).ToLower().Contains("little-endian"))
                            {
                                var val = ConvertSingleToUint(reg1, reg2, "float");
                                reg1 = val.Substring(0, 16);
                                reg2 = val.Substring(16, 16);
                            }
                            if (((string)byteSwap).Contains("swap"))
                            {
                                Swap(ref reg1, ref reg2);
                            }
                        }

                        var d = BinaryToUshort(reg1);
                        var u = BinaryToUshort(reg2);
                        return new ushort[] { d, u };
                    }
                }
            }
            catch (Exception) { }
            return null;
        }

        /// <summary>
        /// The float's bytes are reread as an int in the same machine order, so the bit pattern is
        /// unchanged. Bit i is written at position 31 - i, so the string always has 32 digits, most
        /// significant first.
        /// </summary>
        private static string convertSingleToUint(float f)
        {
            int bitCount = 8 * sizeof(int);
            char[] bits = new char[bitCount];
            int ie = BitConverter.ToInt32(BitConverter.GetBytes(f), 0);

            for (int i = 0; i < bitCount; i++)
            {
                bits[bitCount - i - 1] = (ie & (1 << i)) != 0 ? '1' : '0';
            }
            return new string(bits);
        }

        /// <summary>
        /// The two 16-digit strings become four bytes, high byte first, and BitConverter reads them
        /// in machine order. On a little-endian machine this reverses the byte order. The result is
        /// rendered back as 32 binary digits.
        /// </summary>
        private static string ConvertSingleToUint(string reg1, string reg2, string type)
        {
            string hexa = BinaryToHex(reg1);
            string hexa2 = BinaryToHex(reg2);
            byte[] Value = HexaToByteArray(hexa + hexa2);
            string sConvRes;

            switch (type)
            {
                case "int":
                    int intValue = BitConverter.ToInt32(Value, 0);
                    sConvRes = Convert.ToString(intValue, 2);
                    break;
                case "float":
                    float floatValue = BitConverter.ToSingle(Value, 0);
                    sConvRes = convertSingleToUint(floatValue);
                    break;
                case "uint":
                default:
                    uint uintVal = BitConverter.ToUInt32(Value, 0);
                    // There is no base-2 overload for uint, so the value is widened to long. That
                    // keeps it non-negative.
                    sConvRes = Convert.ToString((long)uintVal, 2);
                    break;
            }

            while (sConvRes.Length < 32)
            {
                sConvRes = "0" + sConvRes;
            }
            return sConvRes;
        }

        /// <summary>
        /// Each argument must be exactly 16 digits, or Substring throws. Example:
        /// "0001001000110100" (0x1234) becomes 0x3412.
        /// </summary>
        private static void Swap(ref string reg1, ref string reg2)
        {
            string[] a = new string[2];
            string[] b = new string[2];

            b[0] = reg1.Substring(0, 8);
            b[1] = reg1.Substring(8, 8);
            a[0] = reg2.Substring(0, 8);
            a[1] = reg2.Substring(8, 8);

            reg1 = (b[1] + b[0]);
            reg2 = (a[1] + a[0]);
        }

        /// <summary>
        /// Takes at most `size` characters and packs two per register, first character in the high
        /// byte. It pads with zero registers up to ceil(size/2). If `value` is not a string, the
        /// null reference is caught and the method returns null.
        /// </summary>
        private static ushort[] String(object value, int size)
        {
            try
            {
                var valueString = value as string;
                if (valueString.Length > size)
                {
                    valueString = valueString.Substring(0, size);
                }

                // ASCII encoding turns characters outside ASCII into '?'.
                var ascii = Encoding.ASCII.GetBytes(valueString);

                int[] ascii_values = new int[ascii.Length];

                string[] pairs = new string[ascii_values.Length];

                for (int i = 0; i < ascii.Length; i++)
                {
                    int val;
                    int.TryParse(ascii[i].ToString(), out val);
                    ascii_values[i] = val;
                    pairs[i] = Converters.DecimalToBinary(ascii_values[i]);

                    while (pairs[i].Length < 8)
                    {
                        pairs[i] = "0" + pairs[i];
                    }
                }

                string[] finalPairs = new string[ascii_values.Length / 2 + ascii_values.Length % 2];

                for (int k = 0, j = 0; k < finalPairs.Length; k++, j = j + 2)
                {
                    // An odd final character stands alone as 8 digits, so it lands in the low
                    // byte. Example: "ABC" gives 0x4142 and then 0x0043.
                    finalPairs[k] = (pairs.Length > j ? pairs[j] : "") + (pairs.Length > j + 1 ? pairs[j + 1] : "");
                }

                var list = new List<ushort>();

                for (int i = 0; i < finalPairs.Length; i++)
                {
                    while (finalPairs[i].Length < 8)
                    {
                        finalPairs[i] = "0" + finalPairs[i];
                    }
                    list.Add((ushort)BinaryToDecimal(finalPairs[i]));
                }

                // Example: size 4 with "A" gives 0x0041 followed by one zero register.
                for (int i = finalPairs.Length; i < size / 2 + size % 2; i++)
                {
                    list.Add(0);
                }

                return list.ToArray();
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Writes one value per bit, starting at `bit` and moving up. Later values go to higher
        /// bits, and untouched bits keep their value from fullValue. A null list throws.
        /// </summary>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            var binVal = fullValue;

            for (var i = 0; i < values.Count; i++)
            {
                binVal = Update(binVal, values[i].ToString(), bit);
                bit++;
            }
            return binVal;
        }

        /// <summary>
        /// The value text is read the same way as in ConvertValuesToBoolArray. The bit is then
        /// replaced by rebuilding the binary text from right to left.
        /// </summary>
        private static ushort Update(ushort val, object value, int bit)
        {
            bool b;
            int val2;

            if (value.ToString() == "1")
            {
                b = true;
            }
            else if (value.ToString() == "0")
            {
                b = false;
            }
            else
            {
                bool.TryParse(value.ToString(), out b);
            }
            val2 = b == true ? 1 : 0;

            string str = @Converters.DecimalToBinary(val);

            // Pads so that the target bit exists. For bit 4 and value 5 ("101"), this gives
            // "00101".
            while (str.Length - 1 < bit)
            {
                str = "0" + str;
            }

            string pt1 = "";
            char pt2;

            for (int i = 1, j = str.Length; j > 0; i++)
            {
                // The digit read at each step has index j - 1. The match therefore replaces index
                // Length - bit - 1, which is the bit counted from 0 at the least significant end.
                // Example: 5 with bit 1 set to "1" gives "111", which is 7.
                if (j == ((str.Length) - bit))
                {
                    pt1 = val2.ToString() + pt1;
                }
                else
                {
                    pt2 = str[str.Length - i];
                    pt1 = pt2.ToString() + pt1;
                }
                j--;
            }
            return (ushort)BinaryToDecimal(pt1);
        }

        /// <summary>
        /// Throws for more than 16 digits or for characters other than 0 and 1.
        /// </summary>
        public static ushort BinaryToUshort(string bin)
        {
                return Convert.ToUInt16(bin, 2);
        }

        /// <summary>
        /// A 16-digit string with a leading 1 is read as two's complement, so sixteen 1s give -1.
        /// </summary>
        public static short BinaryToShort(string bin)
        {
            return Convert.ToInt16(bin, 2);
        }

        public static int BinaryToInt(string bin)
        {
            return Convert.ToInt32(bin, 2);
        }

        /// <summary>
        /// Parses up to 64 digits as a long and then casts to int. This is meant for 8- and
        /// 16-digit inputs.
        /// </summary>
        public static int BinaryToDecimal(string bin)
        {
            return (int)Convert.ToInt64(bin, 2);
        }

        /// <summary>
        /// Left-pads to a whole number of bytes and emits two uppercase hex digits per byte.
        /// Example: "101" becomes "00000101", which is "05". Empty input gives "".
        /// </summary>
        public static string BinaryToHex(string binary)
        {
            StringBuilder result;
            string hexa;
            int pos;

            if (binary.Length % 8 != 0)
            {
                binary = binary.PadLeft((((binary.Length / 8) + 1) * 8), '0');
            }

            result = new StringBuilder(binary.Length / 8 + 1);
            pos = 0;

            while (pos < binary.Length - 7)
            {
                hexa = binary.Substring(pos, 8);
                result.AppendFormat("{0:X2}", Convert.ToByte(hexa, 2));
                pos += 8;
            }
            return result.ToString();
        }

        /// <summary>
        /// Emits two lowercase hex digits per byte. The callers parse this text back with Convert,
        /// which accepts either case.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);

            int i = 0;
            byte b;
            var bytes = ba;

            while (i < bytes.Length)
            {
                b = bytes[i];
                hex.AppendFormat("{0:x2}", b);
                i++;
            }
            return hex.ToString();
        }

        /// <summary>
        /// Reads two hex digits at each even index. Example: "3F80" gives {0x3F, 0x80}. Odd-length
        /// text throws on the last pair.
        /// </summary>
        public static byte[] HexaToByteArray(string hex)
        {
                return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
        }

        /// <summary>
        /// Collects remainders starting from the least significant digit, then reverses them. The
        /// result has no leading zeros: 6 gives "110". Zero and negative input give "0".
        /// </summary>
        public static string DecimalToBinary(long Decimal)
        {
                var BinaryResult = "";
                long Remainder;
                while (Decimal > 0)
                {
                    Remainder = Decimal % 2;
                    BinaryResult += Remainder.ToString();
                    Decimal /= 2;
                }

                if (!string.IsNullOrEmpty(BinaryResult))
                {
                    char[] charArray = BinaryResult.ToCharArray();
                    Array.Reverse(charArray);
                    BinaryResult = new string(charArray);
                }
                else
                {
                    BinaryResult = "0";
                }
                return BinaryResult;
        }

        /// <summary>
        /// Accepts only text within the short range. Text such as "40000" returns null, and the
        /// caller skips it.
        /// </summary>
        private static ushort? ConvertSignedToUshort(object value)
        {
                short valShort;
                if (short.TryParse(value.ToString(), out valShort))
                {
                    ushort _ushort = 0;
                    if (valShort < 0)
                    {
                        // Maps a negative number to its 16-bit two's-complement pattern: -1 gives
                        // 65535 and -32768 gives 32768.
                        _ushort = (ushort)(ushort.MaxValue + valShort + 1);
                    }
                    else if (!ushort.TryParse(value.ToString(), out _ushort))
                    {
                        return null;
                    }
                    return _ushort;
                }
                return null;
        }
    }
}
