/*
 * Converts configuration text into serial-port settings, and moves Modbus data between raw
 * registers or coils and lists of typed values. On the read side, ConvertArrayToListObject walks a
 * ushort register array and decodes each entry by a type name. For 32-bit types it takes two
 * registers through ConvertToInt, ConvertToUint or ConvertToFloat, which build an eight-digit hex
 * string in GetHexaFromUshorts and then reorder its bytes. On the write side,
 * ConvertValuesToUshortArray parses each object and splits it into registers through the
 * Get...FromObjValue helpers, which cut a 32-character binary string in half and may reorder it
 * with ConvertBinaryByType and SwapStrBits. Bits travel through binary and hex strings rather than
 * shifts, and every method is static with no state kept between calls.
 */
using NModbus;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Text;

namespace DorvaRex
{
    /// <summary>
    /// Byte order is chosen by free-form byteSwap text. Empty text or text containing "big-endian"
    /// (any case) keeps the first register as the high word. Text containing "swap" (matched
    /// case-sensitively) exchanges the two bytes inside each register. The 32-bit write helpers
    /// reverse all four bytes only when the text contains "little-endian", while the read paths and
    /// the string writer treat any non-empty text lacking "big-endian" as little-endian.
    /// </summary>
    public class Converters
    {
        /// <summary>
        /// Convert stringing value to Parity enum
        /// </summary>
        /// <param name="sParity">string value</param>
        /// <returns></returns>
        public static Parity ConvertStringToParity(string sParity)
        {
            // Lowering the text first makes the match case-insensitive, so "EVEN" and "Even" both
            // give Parity.Even; null, empty or any other text, including text with surrounding
            // spaces, falls through to Parity.None at the end.
            if (!string.IsNullOrEmpty(sParity))
            {
                string sTemp = sParity.ToLower();
                if (sTemp == "none")
                {
                    return Parity.None;
                }
                else if (sTemp == "even")
                {
                    return Parity.Even;
                }
                else if (sTemp == "mark")
                {
                    return Parity.Mark;
                }
                else if (sTemp == "odd")
                {
                    return Parity.Odd;
                }
                else if (sTemp == "space")
                {
                    return Parity.Space;
                }
            }
            return Parity.None;
        }

        /// <summary>
        /// Convert stringing value to Stop Bits enum
        /// </summary>
        /// <param name="sStopBits">string value</param>
        /// <returns></returns>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            // Matched case-insensitively against "none", "1", "1.5" and "2"; null, empty or
            // another spelling such as "one" or "1.0" falls through to StopBits.One, and only the
            // literal "none" yields StopBits.None.
            if (!string.IsNullOrEmpty(sStopBits))
            {
                string sTemp = sStopBits.ToLower();
                if (sTemp == "none")
                {
                    return StopBits.None;
                }
                else if (sTemp == "1")
                {
                    return StopBits.One;
                }
                else if (sTemp == "1.5")
                {
                    return StopBits.OnePointFive;
                }
                else if (sTemp == "2")
                {
                    return StopBits.Two;
                }
            }
            return StopBits.One;
        }

        /// <summary>
        /// Convert stringing value to bool value
        /// </summary>
        /// <param name="sRtsEnable">string value</param>
        /// <returns></returns>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            // Only "enable" in any case turns RTS on; "disable", null, empty and every other
            // string all give false, so the explicit disable branch returns the same value as the
            // fallback.
            if (!string.IsNullOrEmpty(sRtsEnable))
            {
                string sTemp = sRtsEnable.ToLower();
                if (sTemp == "enable")
                {
                    return true;
                }
                else if (sTemp == "disable")
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Convert List values object to array of bool
        /// </summary>
        /// <param name="values">List values object</param>
        /// <returns>array of bool</returns>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            try
            {
                // A null list yields an empty array rather than an exception.
                if (values == null)
                {
                    return new bool[0];
                }
                // The result keeps one entry per input object in input order; entries that cannot
                // be read become false instead of being dropped.
                bool[] boolArray = new bool[values.Count];
                int indexArray = 0;
                foreach (var val1 in values)
                {
                    bool b;
                    // The strings "1" and "0" are checked first because bool.TryParse accepts only
                    // the words true and false in any case, leaving b false on failure; for
                    // example [1, "True", "yes", "0"] becomes [true, true, false, false].
                    if (val1.ToString().ToUpper() == "1")
                    {
                        b = true;
                    }
                    else if (val1.ToString().ToUpper() == "0")
                    {
                        b = false;
                    }
                    else
                    {
                        bool.TryParse(val1.ToString(), out b);
                    }
                    boolArray[indexArray] = b;
                    indexArray++;
                }
                return boolArray;
            }
            catch (Exception ex)
            {
            }
            // Any exception, such as ToString on a null element, ends here, and the partly filled
            // array is discarded in favour of an empty one.
            return new bool[0];
        }

        /// <summary>
        /// Convert array of bool to List values object 
        /// </summary>
        /// <param name="array">array of bool</param>
        /// <returns>List values object</returns>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            // Boxes each bool in array order so coil values share the List<object> shape used for
            // register values; a null array throws at the foreach.
            var result = new List<object>();
            foreach (var b in array)
            {
                result.Add(b);
            }
            return result;
        }

        /// <summary>
        /// Convert array of ushort to List values object 
        /// </summary>
        /// <param name="array">array of ushort</param>
        /// <param name="lenght">lenght of result</param>
        /// <param name="bit">index of element</param>
        /// <param name="type">type of element</param>
        /// <returns>List values object</returns>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            // strWord gathers characters from every register read as a string, so a run of string
            // registers becomes one concatenated entry, appended after the loop rather than one
            // entry per register.
            var result = new List<object>();
            string strWord = string.Empty;
            for (int i = 0; i < array.Length; i++)
            {
                // The type name is lowered on every pass, so matching is case-insensitive; unknown
                // names reach the default branch and pass the register through unchanged.
                switch (type.ToLower())
                {
                    case "bit":
                        {
                            // Because bit is restored after each register, a negative index is
                            // caught at the first register and the whole call returns null instead
                            // of a list.
                            if (bit < 0)
                            {
                                return null;
                            }
                            // DecimalToBinary returns the word without leading zeros, most
                            // significant digit first, so bit n sits at index Length - n - 1; word
                            // 5 gives "101", whose bits 0, 1 and 2 read "1", "0", "1".
                            var strbit = DecimalToBinary(array[i]);
                            var startBit = bit;
                            // Reads lenght consecutive bits starting at the bit index. The index
                            // is restored after this word, so the next one starts from it again.
                            for (int g = 0; g < lenght; g++)
                            {
                                // The two tests amount to bit < strbit.Length. Bits above the
                                // highest set bit are absent from the string and are reported as
                                // the integer 0, while present bits are added as the strings "1"
                                // or "0". For word 5, bit 2 and lenght 3, the entries are "1", 0,
                                // 0.
                                if (strbit.Length > bit - 1 && strbit.Length - bit - 1 >= 0)
                                {
                                    result.Add(strbit[strbit.Length - bit - 1].ToString());
                                }
                                else
                                {
                                    result.Add(0);
                                }
                                bit++;
                            }
                            // Each register therefore contributes exactly lenght entries, so two
                            // registers read with lenght 4 give eight.
                            bit = startBit;
                            break;
                        }
                    case "word":
                    case "word unsigned":
                    default:
                        {
                            // Word, word unsigned and any unrecognised type add the raw register
                            // as a boxed ushort.
                            result.Add(array[i]);
                            break;
                        }
                    case "word signed":
                        {
                            var word = array[i];

                            // The 16 binary digits are read as two's complement, so 65535 becomes
                            // -1 and 32768 becomes -32768, while 32767 stays 32767.
                            result.Add(ConvertUshortToShort(word));
                            break;
                        }
                    case "dword signed":
                        {
                            // The 32-bit types take array[i] as the first word and array[i + 1] as
                            // the second, and i is advanced again so the pair is not revisited.
                            // Such values must come in complete pairs; a lone last register makes
                            // array[i + 1] throw.
                            int intVal = ConvertToInt(array[i], array[i + 1], byteSwap);
                            result.Add(intVal);
                            i += 1;
                            break;
                        }
                    case "dword":
                    case "dword unsigned":
                        {
                            var intVal = ConvertToUint(array[i], array[i + 1], byteSwap);
                            result.Add(intVal);
                            i += 1;
                            break;
                        }
                    case "string":
                        {
                            // The register is split into a high byte (every digit above the last
                            // eight) and a low byte (the last eight digits), with firstByte
                            // holding the low byte and lastByte the high one; a register below 256
                            // has no high digits and gets high byte 0.
                            var binStr = DecimalToBinary((long)(double)array[i]);
                            var binStrFirstByte = binStr.Length > 8 ? binStr.Substring(binStr.Length - 8, 8) : binStr;
                            var binStrLastByte = binStr.Length > 8 ? binStr.Substring(0, binStr.Length - 8) : "0";
                            var firstByte = BinaryToDecimal(binStrFirstByte);
                            var lastByte = BinaryToDecimal(binStrLastByte);
                            // Big-endian or empty byteSwap emits the high byte's character before
                            // the low byte's, other text the reverse, and zero bytes are left out
                            // so padding vanishes; register 0x4142 gives "AB" big-endian and "BA"
                            // otherwise, and 0x0041 gives just "A".
                            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
                            {
                                strWord += (lastByte != 0 ? char.ConvertFromUtf32(lastByte) : "") + (firstByte != 0 ? char.ConvertFromUtf32(firstByte) : "");
                            }
                            else
                            {
                                strWord += (firstByte != 0 ? char.ConvertFromUtf32(firstByte) : "") + (lastByte != 0 ? char.ConvertFromUtf32(lastByte) : "");
                            }
                            break;
                        }
                    case "float":
                        {
                            var floatVal = ConvertToFloat(array[i], array[i + 1], byteSwap);
                            result.Add(floatVal);
                            i += 1;
                            break;
                        }
                }
            }
            // An empty strWord means no string register held a non-zero byte, and then no string
            // entry is added at all.
            if (!string.IsNullOrEmpty(strWord))
            {
                result.Add(strWord);
            }
            return result;
        }

        /// <summary>
        /// Convert array of ushort to hexadecimal string 
        /// </summary>
        /// <param name="valUshort1">ushort value</param>
        /// <param name="valUshort2">ushort value</param>
        /// <returns>hexadecimal string</returns>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            // Each register is padded to exactly 16 binary digits, so BinaryToHex yields four hex
            // digits per register and the result is eight digits with the first register in front;
            // 0x1234 and 0x5678 give "12345678".
            string strBin1 = Convert.ToString(valUshort1, 2);
            string strBin2 = Convert.ToString(valUshort2, 2);
            while (strBin1.Length < 16)
            {
                strBin1 = "0" + strBin1;
            }
            while (strBin2.Length < 16)
            {
                strBin2 = "0" + strBin2;
            }
            // The "swap" test is case-sensitive and independent of the endian words; it trades the
            // two bytes inside each register, turning the example into "34127856".
            if (byteSwap != null && byteSwap.Contains("swap"))
            {
                SwapStrBits(ref strBin1, ref strBin2);
            }
            string strHex1 = BinaryToHex(strBin1);
            string strHex2 = BinaryToHex(strBin2);
            return strHex1 + strHex2;
        }

        /// <summary>
        /// Convert ushort values to int
        /// </summary>
        /// <param name="valUshort1">ushort value</param>
        /// <param name="valUshort2">ushort value</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>int</returns>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            int res = 0;
            // The hex string already reflects any "swap"; the endian choice below is applied on
            // top of it.
            string strHex = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            // Any non-empty byteSwap without "big-endian" reverses all four bytes, so "12345678"
            // becomes "78563412". Combined with "swap", "34127856" reverses to "56781234", which
            // amounts to exchanging the two registers.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                byte[] b1 = HexaToByteArray(strHex);
                Array.Reverse(b1);
                res = Convert.ToInt32(ByteArrayToString(b1), 16);
            }
            else
            {
                // Convert.ToInt32 with base 16 reads eight hex digits as a 32-bit two's complement
                // pattern, so "FFFFFFFE" gives -2 rather than overflowing.
                res = Convert.ToInt32(strHex, 16);
            }
            return res;
        }
        /// <summary>
        /// Convert ushort values to uint
        /// </summary>
        /// <param name="valUshort1">ushort value</param>
        /// <param name="valUshort2">ushort value</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>uint</returns>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            uint res = 0;
            // Same byte handling as ConvertToInt, but Convert.ToUInt32 reads the digits unsigned,
            // so "FFFFFFFE" gives 4294967294.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                string strHex = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

                byte[] b1 = HexaToByteArray(strHex);
                Array.Reverse(b1);
                res = Convert.ToUInt32(ByteArrayToString(b1), 16);
            }
            else
            {
                string strHex = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
                res = Convert.ToUInt32(strHex, 16);
            }
            return res;
        }
        /// <summary>
        /// Convert ushort values to float
        /// </summary>
        /// <param name="valUshort1">ushort value</param>
        /// <param name="valUshort2">ushort value</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>float</returns>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            float floatRes = 0;
            byte[] b = HexaToByteArray(GetHexaFromUshorts(valUshort1, valUshort2, byteSwap));
            // The endian test runs opposite to the integer methods because BitConverter.ToSingle
            // reads bytes in host order. On a little-endian host, reversing "3F800000" into 00 00
            // 80 3F makes the first register the high word, so registers 0x3F80 and 0x0000 yield
            // 1.0f.
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                Array.Reverse(b);
                floatRes = BitConverter.ToSingle(b, 0);
            }
            else
            {
                // Little-endian text uses the bytes as they stand, so on a little-endian host the
                // first hex byte is the least significant, the same outcome as the reversal in
                // ConvertToInt.
                floatRes = BitConverter.ToSingle(b, 0);
            }
            return floatRes;
        }
        /// <summary>
        /// Convert ushort to ushort
        /// </summary>
        /// <param name="val">ushort value</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>ushort</returns>
        public static ushort ConvertUShortToUShort(ushort val, string byteSwap)
        {
            ushort res = 0;
            // Padding to 16 digits puts the high byte in the first eight characters even for small
            // values, so the halves can be cut at a fixed offset.
            string bin = DecimalToBinary(val);
            while (bin.Length < 16)
            {
                bin = "0" + bin;
            }
            // Non-empty text without "big-endian" exchanges the two bytes, so 0x1234 becomes
            // 0x3412; big-endian or empty text returns the value unchanged, and "swap" has no
            // effect here.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                string strBin0 = bin.Substring(0, 8);
                string strBin1 = bin.Substring(8, 8);
                bin = strBin1 + strBin0;
            }
            res = BinaryToUshort(bin);
            return res;
        }
        /// <summary>
        /// Convert ushort to short
        /// </summary>
        /// <param name="val">ushort value</param>
        /// <returns>short</returns>
        public static short ConvertUshortToShort(ushort val)
        {
            // Convert.ToInt16 with base 2 treats a full 16-digit pattern as two's complement;
            // DecimalToBinary omits leading zeros, so only values from 32768 up reach 16 digits
            // and come out negative.
            return BinaryToShort(DecimalToBinary(val));
        }
        /// <summary>
        /// Convert uint to int
        /// </summary>
        /// <param name="val">uint value</param>
        /// <returns>int</returns>
        public static int ConvertUintToInt(uint val)
        {
            // Same idea at 32 bits: values from 2147483648 up have 32 digits and map to negatives,
            // so 4294967295 becomes -1.
            return BinaryToInt(DecimalToBinary(val));
        }
        /// <summary>
        /// Convert List values object to array of ushort
        /// </summary>
        /// <param name="values">List values object</param>
        /// <param name="type">type of values</param>
        /// <returns>array of ushort</returns>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            // Null values or a null type give an empty array, which differs from the null returned
            // for the "bit" type below.
            if (values == null || type == null)
            {
                return new ushort[0];
            }
            // The type is lowered once for the switch, so matching is case-insensitive, and
            // unrecognised names take the unsigned word branch.
            type = type.ToLower();
            if (type.Contains("dword") || type.Contains("float"))
            {
                length = length * 2;
            }
            var res = new List<ushort>();
            // Each value is converted inside its own try block, so an exception skips only that
            // value. Values that fail to parse are skipped too, so the output can be shorter than
            // expected, with later values moving into earlier register slots.
            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    switch (type)
                    {
                        case "bit":
                            {
                                // The "bit" type returns null for the whole call, whatever the
                                // values.
                                return null;
                            }
                        case "word signed":
                            {
                                // Accepts -32768 to 32767 and stores a negative as its 16-bit
                                // two's complement pattern, so -1 becomes 65535; text outside that
                                // range, such as 40000, adds nothing.
                                var val = GetSignedWordFromObjValue(values[i]);
                                if (val != null)
                                {
                                    res.Add(val.Value);
                                }
                                break;
                            }
                        case "word":
                        case "word unsigned":
                        default:
                            {
                                // Only whole numbers from 0 to 65535 pass ushort.TryParse; "-1",
                                // "70000" and "1.5" are skipped without adding a register.
                                if (ushort.TryParse(values[i].ToString(), out ushort val))
                                {
                                    res.Add(val);
                                }
                                break;
                            }
                        case "dword signed":
                            {
                                var val = GetSignedDWordFromObjValue(values[i], byteSwap);
                                if (val != null)
                                {
                                    // Each 32-bit value contributes two registers, in the order
                                    // the helper returned them after any reordering.
                                    res.Add(val[0]);
                                    res.Add(val[1]);
                                }
                                break;
                            }
                        case "dword":
                        case "dword unsigned":
                            {
                                var val = GetDwordFromObjValue(values[i], byteSwap);
                                if (val != null)
                                {

                                    res.Add(val[0]);
                                    res.Add(val[1]);
                                }
                                break;
                            }
                        case "string":
                            {
                                // Here length is a register count: the text is cut to 2 * length
                                // characters and padded with zero registers up to length. Length 3
                                // and "ABCDE" give 0x4142, 0x4344 and 0x0045 under big-endian.
                                var val = GetStringFromObjValue(values[i].ToString(), 2 * length, byteSwap);
                                if (val != null)
                                {
                                    res.AddRange(val);
                                }
                                break;
                            }
                        case "float":
                            {
                                var val = GetFloatFromObjValue(values[i], byteSwap);
                                if (val != null)
                                {
                                    res.Add(val[0]);
                                    res.Add(val[1]);
                                }
                                break;
                            }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return res.ToArray();
        }

        /// <summary>
        /// Get array of ushort from value object for Signed Dword 
        /// </summary>
        /// <param name="objVal">value object</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>array of ushort</returns>
        private static ushort[] GetSignedDWordFromObjValue(object objVal, object byteSwap)
        {
            int intVal = 0;
            string bin = string.Empty, strTemp = string.Empty, bin16Byte = string.Empty;
            ushort result1 = 0, result2 = 0;
            try
            {
                if (objVal == null)
                {
                    return null;
                }
                // The text must parse as an int, so the range is -2147483648 to 2147483647;
                // anything else returns null and the caller skips the value.
                if (!int.TryParse(objVal.ToString(), out intVal))
                {
                    return null;
                }
                // Convert.ToString(int, 2) gives the 32-digit two's complement form for negatives,
                // so -2 is thirty-one 1s followed by a 0; positives are padded to 32 digits before
                // being split into high and low words.
                bin = Convert.ToString(intVal, 2);
                while (bin.Length < 32)
                {
                    bin = "0" + bin;
                }
                strTemp = bin.Substring(0, 16);
                bin16Byte = bin.Substring(16, 16);
                // ConvertBinaryByType reads the four bytes in host order, so on a little-endian
                // host 0x12345678 comes back as 0x78563412, giving registers 0x7856 and 0x3412.
                if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                {
                    bin = ConvertBinaryByType(strTemp, bin16Byte, "int");
                    strTemp = bin.Substring(0, 16);
                    bin16Byte = bin.Substring(16, 16);
                }
                // A "swap" on top trades the bytes inside each register, turning 0x7856, 0x3412
                // into 0x5678, 0x1234, so the words end up in reversed order; with "swap" alone,
                // 0x12345678 becomes 0x3412, 0x7856.
                if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                {
                    SwapStrBits(ref strTemp, ref bin16Byte);
                }
                result1 = BinaryToUshort(strTemp);
                result2 = BinaryToUshort(bin16Byte);
                return new ushort[] { result1, result2 };
            }
            catch (Exception ex)
            {
            }
            // Exceptions, such as byteSwap not being a string, end here, and the value is reported
            // as unparseable with null.
            return null;
        }
        /// <summary>
        /// Get array of ushort from value object for uDword 
        /// </summary>
        /// <param name="objVal">value object</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>array of ushort</returns>
        private static ushort[] GetDwordFromObjValue(object objVal, object byteSwap)
        {
            string bin = string.Empty, strTemp = string.Empty, bin16Byte = string.Empty;
            ushort result1 = 0, result2 = 0;
            try
            {
                if (objVal == null)
                {
                    return null;
                }
                // Parsing as long and rejecting negatives lets the unsigned range up to 4294967295
                // through, which an int parse would refuse above 2147483647.
                if (!long.TryParse(objVal.ToString(), out long intVal))
                {
                    return null;
                }
                if (intVal < 0)
                {
                    return null;
                }
                bin = Convert.ToString(intVal, 2);
                while (bin.Length < 32)
                {
                    bin = "0" + bin;
                }
                strTemp = bin.Substring(0, 16);
                bin16Byte = bin.Substring(16, 16);
                // Reordering follows the same "little-endian" and "swap" rules as the signed
                // helper, but ConvertBinaryByType reads the bytes as uint, so the top bit is not
                // treated as a sign.
                if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                {
                    bin = ConvertBinaryByType(strTemp, bin16Byte, "uint");
                    strTemp = bin.Substring(0, 16);
                    bin16Byte = bin.Substring(16, 16);
                }
                if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                {
                    SwapStrBits(ref strTemp, ref bin16Byte);
                }
                result1 = BinaryToUshort(strTemp);
                result2 = BinaryToUshort(bin16Byte);
                return new ushort[] { result1, result2 };
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Get array of ushort from value object for Float 
        /// </summary>
        /// <param name="objVal">value object</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>array of ushort</returns>
        private static ushort[] GetFloatFromObjValue(object objVal, object byteSwap)
        {
            float floatVal = 0;
            string bin = string.Empty, strTemp = string.Empty, bin16Byte = string.Empty;
            ushort result1 = 0, result2 = 0;
            try
            {
                if (objVal == null)
                {
                    return null;
                }
                // float.TryParse reads the text with the current culture's number format, so the
                // accepted decimal separator depends on machine settings.
                if (!float.TryParse(objVal.ToString(), out floatVal))
                {
                    return null;
                }
                // The raw IEEE 754 bit pattern comes back as exactly 32 digits, so 1.0 gives
                // registers 0x3F80 and 0x0000 before any reordering.
                bin = GetFullBinFromSingedFloat(floatVal);
                while (bin.Length < 32)
                {
                    bin = "0" + bin;
                }
                strTemp = bin.Substring(0, 16);
                bin16Byte = bin.Substring(16, 16);
                if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                {
                    // With "little-endian" the pattern is read back through BitConverter.ToSingle
                    // in host order and re-extracted, which on a little-endian host reverses the
                    // bytes; 1.0 then becomes registers 0x0000 and 0x803F.
                    var floatValChanged = ConvertBinaryByType(strTemp, bin16Byte, "float");
                    strTemp = floatValChanged.Substring(0, 16);
                    bin16Byte = floatValChanged.Substring(16, 16);
                }
                if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                {
                    SwapStrBits(ref strTemp, ref bin16Byte);
                }
                result1 = BinaryToUshort(strTemp);
                result2 = BinaryToUshort(bin16Byte);
                return new ushort[] { result1, result2 };
            }
            catch (Exception ex)
            {
            }
            return null;
        }
        /// <summary>
        /// Get byte of 32 bits from single float
        /// </summary>
        /// <param name="val">single float value</param>
        /// <returns>byte of 32 bits from float</returns>
        private static string GetFullBinFromSingedFloat(float val)
        {
            int chars = 32;
            char[] binary = new char[chars];
            int mask;
            int result;
            //converts float into int
            int intfloat = BitConverter.ToInt32(BitConverter.GetBytes(val), 0);
            // GetBytes and ToInt32 both use host order, so the int carries the float's bits
            // unchanged. Bit i is written at position 31 - i, so the string puts the most
            // significant bit first and always has 32 characters, including leading zeros and the
            // sign bit; at i = 31 the mask is int.MinValue, which still isolates the sign bit.
            for (int i = 0; i < chars; i++)
            {
                //mask the bits
                mask = 1 << i;
                //and them against the value
                result = intfloat & mask;
                //assign them to the offset in the char array, start in the rear up to the front.
                if (result != 0)
                {
                    binary[chars - i - 1] = '1';
                }
                else
                    binary[chars - i - 1] = '0';
            }
            return new string(binary);
        }
        /// <summary>
        /// Swap bytes of each value
        /// </summary>
        /// <param name="strBin1">bits of value 1</param>
        /// <param name="strBin2">bits of value 2</param>
        private static void SwapStrBits(ref string strBin1, ref string strBin2)
        {
            // Each input needs at least 16 characters; the first two 8-character groups are
            // exchanged, so "0001001000110100" (0x1234) becomes "0011010000010010" (0x3412), and
            // anything after character 16 is dropped.
            string[] binArray = new string[2];
            binArray[0] = strBin1.Substring(0, 8);
            binArray[1] = strBin1.Substring(8, 8);
            string[] binArrayRes = new string[2];
            binArrayRes[0] = binArray[1];
            binArrayRes[1] = binArray[0];
            string strResBin1 = binArrayRes[0] + binArrayRes[1];

            binArray[0] = strBin2.Substring(0, 8);
            binArray[1] = strBin2.Substring(8, 8);
            binArrayRes[0] = binArray[1];
            binArrayRes[1] = binArray[0];
            string strResBin2 = binArrayRes[0] + binArrayRes[1];

            strBin1 = strResBin1;
            strBin2 = strResBin2;
        }
        /// <summary>
        /// Read the bytes of two binary values as a little-endian value of the given type
        /// </summary>
        /// <param name="binHigh">First binary value</param>
        /// <param name="binLow">Second binary value</param>
        /// <param name="type">Type of values</param>
        /// <returns>Binary string of 32 bits</returns>
        private static string ConvertBinaryByType(object binHigh, object binLow, object type)
        {
            string result = string.Empty;
            // Each 16-digit half becomes four hex digits and then two bytes, giving a four-byte
            // array ordered high half, then low half.
            string hexVal1 = BinaryToHex((string)binHigh);
            string hexVal2 = BinaryToHex((string)binLow);
            byte[] bytesVal = HexaToByteArray(hexVal1 + hexVal2);
            // BitConverter reads the array in host order, so on a little-endian host the first
            // byte becomes the least significant; "int" and "float" keep the sign and bit pattern,
            // and any other type name is read as uint.
            if ((string)type == "int")
            {
                result = Convert.ToString(BitConverter.ToInt32(bytesVal, 0), 2);
            }
            else if ((string)type == "float")
            {
                result = GetFullBinFromSingedFloat(BitConverter.ToSingle(bytesVal, 0));
            }
            else
            {
                result = Convert.ToString(BitConverter.ToUInt32(bytesVal, 0), 2);
            }
            // Convert.ToString omits leading zeros for non-negative numbers, so the result is
            // padded back to 32 digits to let callers cut it at character 16.
            if (result.Length < 32)
            {
                while (result.Length < 32)
                {
                    result = "0" + result;
                }
            }
            return result;
        }

        /// <summary>
        /// Convert List of values to array of ushorts for Bit type start of ushort
        /// </summary>
        /// <param name="values">List values object</param>
        /// <param name="fullValue">ushort value</param>
        /// <param name="bit">index of element</param>
        /// <returns>array of ushort</returns>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            // Values are written one per bit, starting at bit and moving upward, while the other
            // bits of fullValue stay as they were; fullValue 0, bit 2 and ["1", "true"] give
            // 0b1100, which is 12.
            ushort answer = fullValue;

            for (int i = 0; i < values.Count; i++)
            {
                // Each value goes through ToString, so a null entry throws here; text other than
                // "1", "0", true or false clears the bit.
                answer = WriteBitToUshort(answer, values[i].ToString(), bit);
                bit++;
            }
            return answer;
        }
        /// <summary>
        /// Convert binary string value to ushor
        /// </summary>
        /// <param name="bin">binary string</param>
        /// <returns>ushort</returns>
        public static ushort BinaryToUshort(string bin)
        {
            // Convert.ToUInt16 with base 2 throws for characters other than 0 and 1, or for a
            // value above 65535.
            return Convert.ToUInt16(bin, 2);
        }
        /// <summary>
        /// Convert binary string value to short
        /// </summary>
        /// <param name="bin">binary string</param>
        /// <returns>short</returns>
        public static short BinaryToShort(string bin)
        {
            // A 16-digit string starting with 1 is read as negative two's complement, so
            // "1111111111111111" gives -1; shorter strings always give non-negative values.
            return Convert.ToInt16(bin, 2);
        }
        /// <summary>
        /// Convert binary string value to int
        /// </summary>
        /// <param name="bin">binary string</param>
        /// <returns>int</returns>
        public static int BinaryToInt(string bin)
        {
            // A 32-digit string starting with 1 is read as negative two's complement; shorter
            // strings give non-negative values.
            return Convert.ToInt32(bin, 2);
        }
        /// <summary>
        /// Convert binary string value to decimal
        /// </summary>
        /// <param name="bin">binary string</param>
        /// <returns>int</returns>
        public static int BinaryToDecimal(string bin)
        {
            // The text is parsed as a 64-bit value and narrowed to int, keeping the low 32 bits,
            // so a 17-digit string such as "1" followed by sixteen zeros still gives 65536.
            return (int)Convert.ToInt64(bin, 2);
        }
        /// <summary>
        /// Convert binary string value to hexadecimal string value
        /// </summary>
        /// <param name="binary">binary string</param>
        /// <returns>hexadecimal string</returns>
        public static string BinaryToHex(string binary)
        {
            StringBuilder result = new StringBuilder(binary.Length / 8 + 1);
            //lets make it a string whose
            //length is divisble by 8.
            if (binary.Length % 8 != 0)
            {
                // Input whose length is not a multiple of 8 is padded on the left with zeros, so
                // "101" becomes "00000101" and yields "05"; each group of eight digits gives two
                // uppercase hex digits, and an empty string gives an empty result.
                binary = binary.PadLeft(((binary.Length / 8) + 1) * 8, '0');
            }
            int pos = 0;
            while (pos < binary.Length)
            {   //slice off a byte
                var t = binary.Substring(pos, 8);
                pos += 8;
                //convert to Hex string.
                result.AppendFormat("{0:X2}", Convert.ToByte(t, 2));
            }
            return result.ToString();
        }
        /// <summary>
        /// Convert array of bytes value to string value
        /// </summary>
        /// <param name="ba">array of bytes</param>
        /// <returns>string</returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // Each byte becomes two lowercase hex digits in array order, so {0x0A, 0xFF} gives
            // "0aff" and the output is always twice the array length.
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            byte[] bytes = ba;
            for (int x = 0; x < bytes.Length; ++x)
            {
                byte b = bytes[x];
                hex.AppendFormat("{0:x2}", b);
            }
            return hex.ToString();
        }
        /// <summary>
        /// Convert Hexadecimal string value to array of bytes
        /// </summary>
        /// <param name="hex">hexadecimal string</param>
        /// <returns>array of bytes</returns>
        public static byte[] HexaToByteArray(string hex)
        {
            // Characters are taken in pairs from even offsets, so "3F80" gives {0x3F, 0x80}; an
            // odd-length string makes the last Substring run past the end and throw.
            return Enumerable.Range(0, hex.Length)
            .Where(x => x % 2 == 0)
            .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
            .ToArray();
        }
        /// <summary>
        /// Convert Decimal value to binary string
        /// </summary>
        /// <param name="val">decimal value</param>
        /// <returns>binary string</returns>
        public static string DecimalToBinary(long Decimal)
        {
            // Remainders of repeated division by 2 come out least significant first and are
            // reversed afterwards, so 6 collects "011" and returns "110", with no leading zeros.
            long remainder;
            String answer = "";
            while (Decimal > 0)
            {
                remainder = (Decimal) % 2;
                answer += remainder.ToString();
                Decimal /= 2;
            }
            char[] charArray = answer.ToCharArray();
            System.Array.Reverse(charArray);
            answer = new String(charArray);
            // Zero and negative inputs never enter the loop, leave the answer empty and come back
            // as "0".
            if (string.IsNullOrEmpty(answer))
            {
                answer = "0";
            }
            return answer;
        }

        /// <summary>
        /// Get value of type Signed Ushort from object
        /// </summary>
        /// <param name="objVal">object value</param>
        /// <returns>value of type Signed Ushort</returns>
        private static ushort? GetSignedWordFromObjValue(object objVal)
        {
            // Parsing as short limits input to -32768 through 32767; a null objVal throws at
            // ToString and is caught by the caller.
            if (short.TryParse(objVal.ToString(), out short val))
            {
                ushort res = 0;
                if (val < 0)
                {
                    // UInt16.MaxValue + val + 1 is 65536 + val, so -1 maps to 65535 and -32768 to
                    // 32768, the same 16-bit pattern the signed value has.
                    res = Convert.ToUInt16(UInt16.MaxValue + val + 1);
                }
                else
                {
                    if (!ushort.TryParse(objVal.ToString(), out res))
                    {
                        return null;
                    };
                }
                return res;
            }
            return null;
        }
        /// <summary>
        /// Get array of ushort from object for uDword 
        /// </summary>
        /// <param name="objVal">value object</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>array of ushort</returns>
        private static ushort[] uGetFullBinFromObj(object objVal, object byteSwap)
        {
            ushort result1 = 0, result2 = 0;
            if (!double.TryParse((string)objVal, out double val))
            {
                return null;
            }
            if (val > UInt16.MaxValue)
            {
                double high = 0;
                while (val > UInt16.MaxValue)
                {
                    high += (int)(val / UInt16.MaxValue);
                    val %= UInt16.MaxValue;
                }
                result2 = (ushort)(val - high);
                if (high > val)
                {
                    high--;
                }
                if (high > UInt16.MaxValue)
                {
                    high = UInt16.MaxValue;
                }
                result1 = (ushort)high;
            }
            else
            {
                result2 = 0;
                result1 = (ushort)val;
            }
            if (string.IsNullOrEmpty(((string)byteSwap)) || ((string)byteSwap).ToLower().Contains("big-endian"))
            {
                return new ushort[] { result1, result2 };
            }
            return new ushort[] { result2, result1 };
        }

        /// <summary>
        /// Get ushort values from float value object
        /// </summary>
        /// <param name="objVal">value object</param>
        /// <returns>array of ushort</returns>
        private static ushort[] GetUshortValsFromFloatObj(object objVal)
        {
            string strVal = string.Empty;
            ushort first = 0, second = 0;
            if (!float.TryParse((string)objVal, out float floatVal))
            {
                return null;
            }
            string binary = Convert.ToString((long)BitConverter.ToInt32(BitConverter.GetBytes(floatVal), 0), 2);
            strVal = binary.Length > 15 ? binary.Substring(binary.Length - 16, 16) : "0";
            binary = binary.Substring(0, binary.Length - 16 > 0 ? binary.Length - 16 : binary.Length);
            first = (ushort)BinaryToDecimal(strVal);
            second = (ushort)BinaryToDecimal(binary);
            return new ushort[] { first, second };
        }

        /// <summary>
        /// Get array of ushort from string value
        /// </summary>
        /// <param name="objVal">string value</param>
        /// <param name="length">count of characters</param>
        /// <param name="byteSwap">String Big-endian or Little-endian</param>
        /// <returns>array of ushort</returns>
        private static ushort[] GetStringFromObjValue(object objVal, int length, object byteSwap)
        {
            try
            {
                // Here length counts characters; longer text is cut to that many, so length 6
                // keeps "ABCDEF" of "ABCDEFGH".
                if (((string)objVal).Length > length)
                {
                    objVal = ((string)objVal).Substring(0, length);
                }
                var res = new List<ushort>();
                // Encoding.ASCII replaces any character outside 0 to 127 with '?', so each
                // character yields exactly one byte.
                byte[] bytes = Encoding.ASCII.GetBytes((string)objVal);
                int[] codes = new int[bytes.Length];
                string[] bins = new string[codes.Length];
                for (int i = 0; i < bytes.Length; i++)
                {
                    // A byte's decimal text always parses back, so code equals the byte value,
                    // which is then padded to eight binary digits.
                    int.TryParse(bytes[i].ToString(), out int code);
                    codes[i] = code;
                    bins[i] = DecimalToBinary(codes[i]);
                    while (bins[i].Length < 8)
                    {
                        bins[i] = "0" + bins[i];
                    }
                }
                // Bytes are paired into registers with the count rounded up, so an odd number of
                // characters leaves a final register holding a single byte.
                string[] words = new string[bins.Length / 2 + bins.Length % 2];
                int indexBin = 0;
                for (int i = 0; i < words.Length; i++)
                {
                    string first = bins.Length > indexBin ? bins[indexBin] : "";
                    string second = bins.Length > indexBin + 1 ? bins[indexBin + 1] : "";
                    // Big-endian or empty text puts the earlier character in the high byte, other
                    // text puts it in the low byte, so "AB" gives 0x4142 or 0x4241. A lone final
                    // character has only eight digits either way and lands in the low byte.
                    if (string.IsNullOrEmpty((string)byteSwap) || ((string)byteSwap).ToLower().Contains("big-endian"))
                    {
                        words[i] = first + second;
                    }
                    else
                    {
                        words[i] = second + first;
                    }
                    indexBin += 2;
                }
                for (int i = 0; i < words.Length; i++)
                {
                    while (words[i].Length < 8)
                    {
                        words[i] = "0" + words[i];
                    }
                    res.Add((ushort)BinaryToDecimal(words[i]));
                }
                // Zero registers are appended until there are length / 2 rounded up, so length 6
                // and "AB" give 0x4142, 0, 0.
                for (int i = words.Length; i < length / 2 + length % 2; i++)
                {
                    res.Add(0);
                }
                return res.ToArray();
            }
            catch (Exception ex)
            {
            }
            // Any exception returns null, so the caller adds no registers for this value.
            return null;
        }

        /// <summary>
        /// Get bytes in network (big-endian) order
        /// </summary>
        /// <param name="objVal">Value</param>
        /// <param name="size">Value size</param>
        /// <returns>bytes in network order</returns>
        private static byte[] GetBytesInNetworkOrder(object objVal, int size = 2)
        {
            byte[] buffer = new byte[size];
            int[] values = new int[size];
            int index = 0;
            if (index <= buffer.GetUpperBound(0))
            {
                try
                {
                    values[index] = Convert.ToInt16((string)objVal);
                }
                catch (SystemException)
                {
                    values[index] = Convert.ToUInt16((string)objVal);
                }
            }
            buffer = new byte[size * 2];
            for (int i = 0; i < size; i++)
            {
                byte[] buf = BitConverter.GetBytes(IPAddress.HostToNetworkOrder((short)values[i]));
                buffer[i * 2] = buf[0];
                buffer[i * 2 + 1] = buf[1];
            }
            return buffer;
        }

        /// <summary>
        /// Write bit value in Ushort
        /// </summary>
        /// <param name="word">Ushort value</param>
        /// <param name="val">bit value</param>
        /// <param name="bit">bit index</param>
        /// <returns>Result ushorf value</returns>
        private static ushort WriteBitToUshort(ushort word, object val, int bit)
        {
            bool bitVal;
            string bin = string.Empty, resultBin = string.Empty;
            int i;
            int index = 1;
            // val must be a string; "1" and "0" match exactly, then bool.TryParse leaves bitVal
            // false for any other text, so such text clears the bit.
            if (((string)val) == "1")
            {
                bitVal = true;
            }
            else if (((string)val) == "0")
            {
                bitVal = false;
            }
            else
            {
                bool.TryParse((string)val, out bitVal);
            }
            bin = DecimalToBinary(word);
            // Leading zeros are added until position bit exists, so writing bit 4 into 5 ("101")
            // works on "00101".
            while (bin.Length - 1 < bit)
            {
                bin = "0" + bin;
            }
            // Walking from the end, each step copies character i - 1, and the replacement lands at
            // character bin.Length - bit - 1, which is bit number bit counted from the least
            // significant end; word 5, bit 1 and "1" give "111", which is 7.
            for (i = bin.Length; i > 0; i--)
            {
                if (i == bin.Length - bit)
                {
                    int intVal = bitVal == true ? 1 : 0;
                    resultBin = intVal.ToString() + resultBin;
                }
                else
                {
                    resultBin = bin[bin.Length - index].ToString() + resultBin;
                }
                index++;
            }
            // BinaryToDecimal returns an int and the cast keeps its low 16 bits, so a write at bit
            // 16 or above is lost: setting bit 16 of 0 gives 65536, which becomes 0.
            return (ushort)Converters.BinaryToDecimal(resultBin);
        }
    }
}
