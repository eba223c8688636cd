using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;

namespace DorvaRex
{
    /// <summary>
    /// Stateless: all members are static, so nothing is shared between calls.
    /// </summary>
    public class Converters
    {
        #region CONVERTERS SERIAL PORT



        /// <summary>
        /// Retourne valeur Parity associé à string
        /// </summary>
        /// <param name="sParity"></param>
        /// <returns></returns>
        public static Parity ConvertStringToParity(string sParity)
        {
            // Null or empty gives Parity.None. Matching ignores case, and any other unrecognised
            // text gives Parity.Even, not None.
            if (!string.IsNullOrEmpty(sParity))
            {
                string sPar = sParity.ToLower();

                if (sPar == "none") return Parity.None;
                if (sPar == "odd") return Parity.Odd;
                if (sPar == "even") return Parity.Even;
                if (sPar == "mark") return Parity.Mark;
                if (sPar == "space") return Parity.Space;
                else return Parity.Even;
            }
            else return Parity.None;
        }

        /// <summary>
        /// Null, empty or unrecognised text gives StopBits.One. Only the exact strings "none", "1",
        /// "1.5" and "2" are matched, ignoring case.
        /// </summary>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            if (string.IsNullOrEmpty(sStopBits)) return StopBits.One;

            string sStb = sStopBits.ToLower();

            if (sStb == "none") return StopBits.None;
            if (sStb == "1") return StopBits.One;
            if (sStb == "1.5") return StopBits.OnePointFive;
            if (sStb == "2") return StopBits.Two;
            else return StopBits.One;
        }

        /// <summary>
        /// Only "enable", in any case, gives true. "disable", empty, null and any other text give
        /// false.
        /// </summary>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            if (!string.IsNullOrEmpty(sRtsEnable))
            {
                string sRts = sRtsEnable.ToLower();

                if (sRts == "disable") return false;
                if (sRts == "enable") return true;
                else return false;
            }
            else return false;

        }

        #endregion

        #region CONVERTERS MODBUS


        #region In Out Converters

        //Convert string list en bool array
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            // Any exception, such as a null element whose ToString fails, makes the whole call
            // return an empty array, not a partial one.
            try
            {
                if (values == null) return new bool[] { };

                bool[] vals = new bool[values.Count];
                int i = 0;

                foreach (var v in values)
                {
                    bool result;

                    // "1" and "0" are checked before bool.TryParse so numeric flags work. Text
                    // that is neither and not "true"/"false" leaves result false, because TryParse
                    // sets its out value to false when it fails.
                    if (v.ToString().ToUpper() == "1") result = true;
                    else if (v.ToString().ToUpper() == "0") result = false;
                    else bool.TryParse(v.ToString(), out result);

                    vals[i] = result;
                    i++;
                }

                return vals;
            }
            catch (Exception) { return new bool[] { }; }
        }

        //Convert bool array en object list
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            List<object> values = new List<object>();
            foreach (bool b in array)
                values.Add(b);
            return values;
        }

        //Convert ushort array en object list
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            List<object> values = new List<object>();
            string text = string.Empty;

            for (int i = 0; i < array.Length; i++)
            {
                // type is lowered on each pass, so a null type throws. The 32-bit cases advance i
                // an extra time, so each pass may consume one or two registers.
                switch (type.ToLower())
                {
                    #region BIT
                    case "bit":
                        // A negative starting bit returns null, not an empty list.
                        if (bit < 0) return null;
                        // DecimalToBinary gives no leading zeros, so positions past the string's
                        // length are bits that are 0 and are filled with an int 0, while bits
                        // inside the string are added as the strings "0" or "1".
                        string bin = DecimalToBinary(array[i]);
                        for (int j = 0; j < lenght; j++)
                        {
                            // The test reduces to bin.Length > bit, and index bin.Length - bit - 1
                            // counts from the least significant bit. Example: register 5 is "101";
                            // bit 0 reads '1', bit 1 reads '0', bit 2 reads '1', and bit 3 is out
                            // of range and gives 0. bit is not reset for the next register.
                            if (bin.Length > bit - 1 && bin.Length - bit - 1 >= 0)
                                values.Add(bin[bin.Length - bit - 1].ToString());
                            else values.Add(0);
                            bit++;
                        }
                        break;
                    #endregion
                    #region WORD SIGNED
                    case "word signed":
                        values.Add(ConvertUshortToShort(array[i]));
                        break;
                    #endregion
                    #region DWORD SIGNED
                    case "dword signed":
                        // array[++i] reads the next register as the second word. An odd register
                        // count makes the last pair read past the array and throw
                        // IndexOutOfRangeException, which this method does not catch.
                        values.Add(ConvertToInt(array[i], array[++i], byteSwap));
                        break;
                    #endregion
                    #region DWORD OR DWORD UNSIGNED
                    case "dword":
                    case "dword unsigned":
                        values.Add(ConvertToUint(array[i], array[++i], byteSwap));
                        break;
                    #endregion
                    #region STRING
                    case "string":
                        // Each register holds two characters, high byte first. Example: 0x4142
                        // (16706) is "100000101000010"; the last 8 bits are 66 ('B') and the rest
                        // are 65 ('A'), giving "AB". Zero bytes are dropped, so padding registers
                        // add nothing.
                        string binStr = DecimalToBinary(array[i]);
                        string lowByte = binStr.Length > 8 ? binStr.Substring(binStr.Length - 8, 8) : binStr;
                        string highByte = binStr.Length > 8 ? binStr.Substring(0, binStr.Length - 8) : "0";
                        int low = BinaryToDecimal(lowByte);
                        int high = BinaryToDecimal(highByte);
                        text = text + (high != 0 ? char.ConvertFromUtf32(high) : "") + (low != 0 ? char.ConvertFromUtf32(low) : "");
                        break;
                    #endregion
                    #region FLOAT
                    case "float":
                        values.Add(ConvertToFloat(array[i], array[++i], byteSwap));
                        break;
                    #endregion
                    #region WORD OR WORD UNSIGNED
                    default:
                        values.Add(array[i]);
                        break;
                        #endregion
                }
            }

            // All string registers are gathered into one text and added as a single final item,
            // after any other values.
            if (!string.IsNullOrEmpty(text)) values.Add(text);

            return values;
        }

        //Convert string list en ushort array
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            // Null values or a null type give an empty array. type is lowered once, so the switch
            // matches any casing.
            if (values == null || type == null) return new ushort[] { };
            type = type.ToLower();
            // length is read only by the string case, where each register carries two characters.
            if (type.Contains("dword") || type.Contains("float")) length *= 2;

            List<ushort> vals = new List<ushort>();
            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    // default shares the word branch, so an unknown type is written as plain
                    // unsigned words.
                    switch (type)
                    {
                        #region BIT
                        case "bit":
                            // Asking for bit type makes the whole result null. Bits are written
                            // through ConvertValuesToUShortBit instead.
                            return null;

                        #endregion
                        #region WORD SIGNED
                        case "word signed":
                            // Signed words are stored as two's complement. Example: -1 becomes
                            // 65535.
                            var valWordSigned = ConvertToUshort(values[i]);
                            if (valWordSigned.HasValue) vals.Add(valWordSigned.Value);
                            break;
                        #endregion
                        #region WORD OR WORD UNSIGNED
                        case "word":
                        case "word unsigned":
                        default:

                            // Values that do not parse are skipped without error, so the output
                            // can have fewer registers than there are input values.
                            if (ushort.TryParse(values[i].ToString(), out var valUshort)) vals.Add(valUshort);
                            break;
                        #endregion
                        #region DWORD SIGNED
                        case "dword signed":
                            var valDoubleUshortToInt = ConvertIntToDoubleUshort(values[i], byteSwap);
                            if (valDoubleUshortToInt != null)
                            {
                                vals.Add(valDoubleUshortToInt[0]);
                                vals.Add(valDoubleUshortToInt[1]);
                            }
                            break;
                        #endregion
                        #region DWORD OR DWORD UNSIGNED
                        case "dword":
                        case "dword unsigned":
                            var valDoubleUshortToUint = ConvertUintToDoubleUshort(values[i], byteSwap);
                            if (valDoubleUshortToUint != null)
                            {
                                vals.Add(valDoubleUshortToUint[0]);
                                vals.Add(valDoubleUshortToUint[1]);
                            }
                            break;
                        #endregion
                        #region STRING
                        case "string":
                            // The string is cut or padded to 2 * length characters, which is
                            // length registers.
                            var valStringToUshort = ConvertStringToUshort(values[i].ToString(), 2 * length);
                            if (valStringToUshort != null) vals.AddRange(valStringToUshort);
                            break;
                        #endregion
                        #region FLOAT
                        case "float":
                            var valDoubleUshortToFloat = ConvertFloatToDoubleUshort(values[i], byteSwap);
                            if (valDoubleUshortToFloat != null)
                            {
                                vals.Add(valDoubleUshortToFloat[0]);
                                vals.Add(valDoubleUshortToFloat[1]);
                            }
                            break;
                            #endregion
                    }



                }
                catch (Exception) { }
            }

            // Exceptions in one item are swallowed inside the loop, so that item adds no registers
            // and the rest continue.
            return vals.ToArray();
        }


        #endregion
        #region Specific Converters

        #region OUT Conversion
        /// <summary>
        /// Returns two registers, high word first, for an int. Returns null if o does not parse or
        /// p is not a string, because the cast then throws and is caught.
        /// </summary>
        private static ushort[] ConvertIntToDoubleUshort(object o, object p)
        {
            string wordLat1 = string.Empty, wordLat2 = string.Empty;
            ushort val1 = 0, val2 = 0;
            try
            {
                if (o != null)
                    if (int.TryParse(o.ToString(), out var intVal))
                    {
                        // Convert.ToString with base 2 writes negatives as their full 32-bit two's
                        // complement. Positives are padded to 32 characters so the two 16-bit
                        // halves can be cut.
                        string myBin = Convert.ToString(intVal, 2);
                        while (myBin.Length < 32) myBin = "0" + myBin;
                        wordLat1 = myBin.Substring(0, 16);
                        wordLat2 = myBin.Substring(16, 16);

                        // The "little-endian" test ignores case, but the "swap" test below does
                        // not.
                        if (!string.IsNullOrEmpty((string)p))
                            if (((string)p).ToLower().Contains("little-endian"))
                            {
                                // Example on a little-endian host: 1 gives words 0x0000, 0x0001.
                                // The bytes 00 00 00 01 read as Int32 become 0x01000000, giving
                                // words 0x0100, 0x0000. An added "swap" then makes them 0x0001,
                                // 0x0000.
                                myBin = WriteListOfWords(wordLat1, wordLat2, "int");
                                wordLat1 = myBin.Substring(0, 16);
                                wordLat2 = myBin.Substring(16, 16);
                            }
                        if (p != null)
                            if (((string)p).Contains("swap"))
                                SwapString(ref wordLat1, ref wordLat2);
                        val1 = BinaryToUshort(wordLat1);
                        val2 = BinaryToUshort(wordLat2);
                        return new ushort[] { val1, val2 };
                    }
            }
            catch (Exception)
            {
            }

            return null;
        }
        private static ushort[] ConvertUintToDoubleUshort(object o, object p)
        {
            string wordLat1 = string.Empty, wordLat2 = string.Empty;
            ushort val1 = 0, val2 = 0;
            try
            {
                if (o != null)
                    if (long.TryParse(o.ToString(), out var uintVal))
                        if (uintVal >= 0)
                        {
                            string myBin = Convert.ToString(uintVal, 2);
                            while (myBin.Length < 32) myBin = "0" + myBin;
                            wordLat1 = myBin.Substring(0, 16);
                            wordLat2 = myBin.Substring(16, 16);

                            if (p != null)
                                if (((string)p).ToLower().Contains("little-endian"))
                                {
                                    myBin = WriteListOfWords(wordLat1, wordLat2, "uint");
                                    wordLat1 = myBin.Substring(0, 16);
                                    wordLat2 = myBin.Substring(16, 16);
                                }
                            if (p != null)
                                if (((string)p).Contains("swap"))
                                    SwapString(ref wordLat1, ref wordLat2);
                            val1 = BinaryToUshort(wordLat1);
                            val2 = BinaryToUshort(wordLat2);
                            return new ushort[] { val1, val2 };
                        }
            }
            catch (Exception)
            {
            }
            return null;
        }

        private static ushort[] ConvertFloatToDoubleUshort(object o, object p)
        {
            string myBin = string.Empty, wordLat1 = string.Empty, wordLat2 = string.Empty;
            ushort val1 = 0, val2 = 0;
            try
            {
                if (o != null)
                    if (float.TryParse(o.ToString(), out var floatVal))
                    {
                        // Uses the IEEE 754 bit pattern of the float, not its numeric value.
                        // float.TryParse follows the current culture's decimal separator.
                        myBin = ChangeNumberFormatSingle(floatVal);
                        while (myBin.Length < 32) myBin = "0" + myBin;
                        wordLat1 = myBin.Substring(0, 16);
                        wordLat2 = myBin.Substring(16, 16);

                        if (p != null)
                            if (((string)p).ToLower().Contains("little-endian"))
                            {
                                myBin = WriteListOfWords(wordLat1, wordLat2, "float");
                                wordLat1 = myBin.Substring(0, 16);
                                wordLat2 = myBin.Substring(16, 16);
                            }
                        if (p != null)
                            if (((string)p).Contains("swap"))
                                SwapString(ref wordLat1, ref wordLat2);
                        val1 = BinaryToUshort(wordLat1);
                        val2 = BinaryToUshort(wordLat2);
                        return new ushort[] { val1, val2 };
                    }
            }
            catch (Exception)
            {
            }

            return null;
        }
        /// <summary>
        /// Joins the two 16-bit strings into four bytes, reads them with BitConverter in host byte
        /// order as the type named by q ("int", "float", otherwise uint), and writes the result
        /// back as a 32-character binary string. On a little-endian host this reverses the byte
        /// order.
        /// </summary>
        private static string WriteListOfWords(object o, object p, object q)
        {
            string wFinal = string.Empty;
            byte[] arr;

            arr = HexaToByteArray(BinaryToHex((string)o) + BinaryToHex((string)p));
            if ((string)q == "int")
                wFinal = Convert.ToString(BitConverter.ToInt32(arr, 0), 2);
            else if ((string)q == "float")
                wFinal = ChangeNumberFormatSingle(BitConverter.ToSingle(arr, 0));
            else
                wFinal = Convert.ToString((long)BitConverter.ToUInt32(arr, 0), 2);

            while (wFinal.Length < 32) wFinal = "0" + wFinal;

            return wFinal;
        }
        /// <summary>
        /// Swaps the two bytes inside each word without changing the word order. Both inputs must
        /// be 16 characters long.
        /// </summary>
        private static void SwapString(ref string wordLat1, ref string wordLat2)
        {
            wordLat1 = wordLat1.Substring(8, 8) + wordLat1.Substring(0, 8);
            wordLat2 = wordLat2.Substring(8, 8) + wordLat2.Substring(0, 8);
        }
        #endregion


        #region In Conversion

        /// <summary>
        /// Builds 8 upper-case hex digits, first register first. Each register is padded to 16 bits
        /// so its bytes stay aligned, and the bytes inside each register are swapped when byteSwap
        /// contains "swap" (case-sensitive).
        /// </summary>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            string wordLat1 = Convert.ToString((int)valUshort1, 2);
            string wordLat2 = Convert.ToString((int)valUshort2, 2);

            while (wordLat1.Length < 16) wordLat1 = "0" + wordLat1;
            while (wordLat2.Length < 16) wordLat2 = "0" + wordLat2;

            if (byteSwap != null)
                if (byteSwap.Contains("swap"))
                    SwapString(ref wordLat1, ref wordLat2);

            return BinaryToHex(wordLat1) + BinaryToHex(wordLat2);
        }

        //Convert In 2 Words en Short/DInt/Unsigned/Float
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            int result = 0;
            string myHexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            // Any non-empty byteSwap without "big-endian" reverses all four bytes before parsing.
            // Example with "little-endian": registers 0x0001, 0x0000 give "00010000", reversed to
            // "00000100", which is 256; big-endian gives 65536. Parsing eight hex digits with
            // Convert.ToInt32 yields negative results when the top bit is set.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                var arr = HexaToByteArray(myHexa);
                Array.Reverse(arr);
                result = Convert.ToInt32(ByteArrayToString(arr), 16);
            }
            else result = Convert.ToInt32(myHexa, 16);
            return result;
        }
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            uint result = 0;
            string myHexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            // Same byte handling as ConvertToInt, but parsed as unsigned, so results reach
            // uint.MaxValue.
            if (!string.IsNullOrEmpty(byteSwap) && !byteSwap.ToLower().Contains("big-endian"))
            {
                var arr = HexaToByteArray(myHexa);
                Array.Reverse(arr);
                result = Convert.ToUInt32(ByteArrayToString(arr), 16);
            }
            else result = Convert.ToUInt32(myHexa, 16);

            return result;
        }
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            float result = 0;
            byte[] myHexa;

            myHexa = HexaToByteArray(GetHexaFromUshorts(valUshort1, valUshort2, byteSwap));
            // The test is the opposite of the integer readers because BitConverter.ToSingle reads
            // in host order. Big-endian data is reversed here so a little-endian host reads the
            // most significant byte last.
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
                Array.Reverse(myHexa);
            result = BitConverter.ToSingle(myHexa, 0);
            return result;
        }
        #endregion
        #endregion
        #region COMMUN CONVERTER METHOD
        
        // Convert Ushort to Short
        public static short ConvertUshortToShort(ushort val) => BinaryToShort(DecimalToBinary(val));
        // Convert Uint to Int
        public static int ConvertUintToInt(uint val) => BinaryToInt(DecimalToBinary(val));

        #region Specific Conversion
        /// <summary>
        /// Only text in short range is accepted. Example: -1 gives 65536 - 1 = 65535, and 40000
        /// gives null because short.TryParse fails.
        /// </summary>
        private static ushort? ConvertToUshort(object o)
        {
            if (short.TryParse(o.ToString(), out var shortVal))
            {
                ushort returnVal = 0;
                if (shortVal < 0)
                    returnVal = (ushort)(65535 + shortVal + 1);
                else if (!ushort.TryParse(o.ToString(), out returnVal)) return null;
                return returnVal;
            }
            return null;
        }
        /// <summary>
        /// Packs ASCII text two characters per register, first character in the high byte, then
        /// pads with zero registers up to ceil(k / 2). Returns null if o is not a string.
        /// </summary>
        private static ushort[] ConvertStringToUshort(object o, int k)
        {
            List<ushort> ch;
            try
            {
                #region serialize string  0123456789 -> 0123 4567 89
                // Text longer than k characters is cut to k characters.
                if (((string)o).Length > k)
                    o = ((string)o).Substring(0, k);

                ch = new List<ushort>();
                // Non-ASCII characters are encoded as '?' by Encoding.ASCII.
                var by = Encoding.ASCII.GetBytes((string)o);
                var arr = new int[by.Length];


                string[] binS;

                #region BINARY

                string[] binary = new string[arr.Length];
                for (int i = 0; i < by.Length; i++)
                {
                    int.TryParse(by[i].ToString(), out var res);
                    arr[i] = res;
                    binary[i] = DecimalToBinary(arr[i]);
                    while (binary[i].Length < 8)
                        binary[i] = ("0" + binary[i]);
                }

                // Example: "ABC" with k = 6 pairs 'A' and 'B' into 0x4142 (16706). The lone 'C'
                // gives only 8 bits, so it becomes 67 in the low byte, and one zero register is
                // added, giving 16706, 67, 0.
                binS = new string[binary.Length / 2 + binary.Length % 2];
                for (int i = 0; i < binS.Length; i++)
                    binS[i] = (binary.Length > i * 2 ? binary[i * 2] : "") + (binary.Length > i * 2 + 1 ? binary[i * 2 + 1] : "");
                #endregion

                for (int i = 0; i < binS.Length; i++)
                {
                    while (binS[i].Length < 8)
                        binS[i] = ("0" + binS[i]);
                    ch.Add((ushort)BinaryToDecimal(binS[i]));
                }

                for (int i = binS.Length; i < k / 2 + k % 2; i++)
                    ch.Add(0);
                #endregion

                return ch.ToArray();
            }
            catch (Exception)
            {
            }

            return null;
        }
        /// <summary>
        /// Returns the float's 32 raw bits as a string, most significant bit first. Example: 1.0f
        /// gives "0011111110" followed by 22 zeros.
        /// </summary>
        private static string ChangeNumberFormatSingle(float fl)
        {
            int mySign;
            int eBits = 32;
            char[] charArray = new char[eBits];
            int value = BitConverter.ToInt32(BitConverter.GetBytes(fl), 0);

            for (int i = 0; i < eBits; i++)
            {
                // For i = 31 the mask is int.MinValue, so a set sign bit makes mySign negative.
                // Its text then begins with '-', which the check below turns into '1'.
                mySign = value & (1 << i);
                if (mySign > 0)
                    mySign = 1;

                charArray[eBits - i - 1] = mySign.ToString()[0];
            }

            if (eBits > 0 && charArray[0] == '-')
                charArray[0] = '1';

            return new string(charArray);
        }
        #endregion
        #endregion
        #region LOGIC COMMUN METHOD
        /// <summary>
        /// Starting at bit, each value sets or clears the next higher bit of fullValue in turn.
        /// Each value is read as in CreateUShortBit, and a null value throws.
        /// </summary>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            ushort result = fullValue;
            for (int i = 0; i < values.Count; i++)
            {
                result = CreateUShortBit(result, values[i].ToString(), bit);
                bit++;
            }

            return result;
        }

        #region Binary Convert
        public static ushort BinaryToUshort(string bin) => Convert.ToUInt16(bin, 2);
        public static short BinaryToShort(string bin) => Convert.ToInt16(bin, 2);
        public static int BinaryToInt(string bin) => Convert.ToInt32(bin, 2);
        /// <summary>
        /// Parses as 64-bit and casts to int, so binary strings longer than 32 bits are accepted
        /// but truncated.
        /// </summary>
        public static int BinaryToDecimal(string bin) => (int)Convert.ToInt64(bin, 2);
        #endregion

        #region BinaryToHex
        public static string BinaryToHex(string binary)
        {
            #region Pad The Binary String
            int toAdd;

            // Pads on the left to a whole number of bytes so each 8-character group is one byte.
            // Example: "101" becomes "00000101", which gives "05".
            while (binary.Length % 8 != 0)
                binary = binary.PadLeft(((binary.Length / 8) + 1) * 8, '0');
            #endregion
            System.Text.StringBuilder result = new System.Text.StringBuilder(binary.Length / 8 + 1);
            string eightBits;
            for (toAdd = 0; toAdd < binary.Length; toAdd += 8)
            {
                eightBits = binary.Substring(toAdd, 8);
                result.AppendFormat("{0:X2}", Convert.ToByte(eightBits, 2));
            }
            return result.ToString();
        }
        /// <summary>
        /// Writes lower-case hex, two digits per byte, while BinaryToHex writes upper case.
        /// Convert.ToInt32 and Convert.ToUInt32 with base 16 accept either case.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            System.Text.StringBuilder hex = new System.Text.StringBuilder(ba.Length * 2);
            byte[] myByteArray = ba;
            int i;
            for (i = 0; i < myByteArray.Length; i++)
            {
                var b = myByteArray[i];
                hex.AppendFormat("{0:x2}", b);
            }

            return hex.ToString();
        }
        #endregion
        #region HexaToByteArray
        /// <summary>
        /// Takes two hex digits per byte. An odd-length string makes the last Substring throw.
        /// </summary>
        public static byte[] HexaToByteArray(string hex) => Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
        #endregion
        #region DecimalToBinary
        /// <summary>
        /// Builds the binary digits by repeated division, least significant first, then reverses
        /// them. Example: 6 gives remainders 0, 1, 1, which become "110". No leading zeros are
        /// added, and zero or negative input gives "0".
        /// </summary>
        public static string DecimalToBinary(long Decimal)
        {
            string input_Number;
            long Remainder;
            if (Decimal > 0)
            {
                input_Number = "";
                while (Decimal > 0)
                {
                    Remainder = Decimal % 2;
                    input_Number += Remainder.ToString();
                    Decimal = Decimal / 2;
                }
                char[] Rev_Number = input_Number.ToCharArray();
                Array.Reverse(Rev_Number);
                input_Number = new string(Rev_Number);
            }
            else input_Number = "0";

            if (string.IsNullOrEmpty(input_Number)) input_Number = "0";

            return input_Number;
        }
        #endregion
        /// <summary>
        /// value must be a string, since it is cast directly. "1", "0", "true" and "false" are
        /// recognised, and anything else clears the bit.
        /// </summary>
        private static ushort CreateUShortBit(ushort fullValue, object value, int bit)
        {
            string binS;
            string binR = "";
            bool temp;

            if ((string)value == "1") temp = true;
            else if ((string)value == "0") temp = false;
            else bool.TryParse((string)value, out temp);

            binS = DecimalToBinary(fullValue);
            // Pads with leading zeros until position bit exists in the string.
            while (binS.Length - 1 < bit)
                binS = "0" + binS;

            for (int j = binS.Length; j > 0; j--)
            {
                // Rebuilds the string from the right. j == Length - bit is the character for bit
                // position bit from the least significant end. Example: fullValue 5 ("101"), bit
                // 1, value "1" gives "111", which is 7.
                if (j == binS.Length - bit)
                    binR = (temp ? 1 : 0) + binR;
                else binR = binS[j - 1] + binR;
            }

            return (ushort)BinaryToDecimal(binR);
        }
        #endregion
        #endregion
    }
}
