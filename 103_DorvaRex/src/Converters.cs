/*
 * Converts between text settings or value lists and the 16-bit register words read or written over
 * a serial link, in both directions. Reads go through ConvertArrayToListObject, which turns a
 * register array into bits, signed words, 32-bit integers, floats or text. Writes go through
 * ConvertValuesToUshortArray and ConvertValuesToUShortBit, which turn value lists back into
 * registers. Both directions work by turning numbers into strings of '0'/'1' characters or hex
 * digits and back, using the binary and hex helpers near the end. A byteSwap string chooses the
 * word layout, and the class keeps no state, so calls need no order.
 */
namespace DorvaRex
{
    using System;
    using System.Collections.Generic;
    using System.IO.Ports;
    using System.Linq;

    public class Converters
    {
        /// <summary>
        /// Maps a parity name to Parity, ignoring case: null or empty gives Parity.None, while any
        /// unrecognised non-empty text gives Parity.Even, so a typo such as "nnone" yields Even
        /// rather than None.
        /// </summary>
        public static Parity ConvertStringToParity(string sParity)
        {
            if (!string.IsNullOrEmpty(sParity) && (sParity != null))
            {
                switch (sParity.ToLower())
                {
                    case "none":
                        return Parity.None;
                    case "even":
                        return Parity.Even;
                    case "odd":
                        return Parity.Odd;
                    case "mark":
                        return Parity.Mark;
                    case "space":
                        return Parity.Space;
                    default:
                        return Parity.Even;
                }
            }
            return Parity.None;
        }

        /// <summary>
        /// Maps "none", "1", "2" or "1.5" in any case to StopBits; null, empty and unrecognised
        /// text all give StopBits.One.
        /// </summary>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            if (!string.IsNullOrEmpty(sStopBits) && (sStopBits != null))
            {
                switch (sStopBits.ToLower())
                {
                    case "none":
                        return StopBits.None;
                    case "1":
                        return StopBits.One;
                    case "2":
                        return StopBits.Two;
                    case "1.5":
                        return StopBits.OnePointFive;
                    default:
                        return StopBits.One;
                }
            }
            return StopBits.One;
        }

        /// <summary>
        /// Only "enable" in any case returns true; "disable", null, empty and any other text return
        /// false.
        /// </summary>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            if (!string.IsNullOrEmpty(sRtsEnable) && (sRtsEnable != null))
            {
                switch (sRtsEnable.ToLower())
                {
                    case "disable":
                        return false;
                    case "enable":
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Turns each value into a bool by its text, keeping order and count. "1" is true and "0"
        /// is false; other text goes to bool.TryParse, which accepts "true"/"false" in any case and
        /// leaves false on failure, so "yes" or "2" become false.
        /// </summary>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            try
            {
                if (values == null)
                {
                    return new bool[0];
                }
                bool[] array = new bool[values.Count];
                int index = 0;
                foreach (object value in values)
                {
                    bool val;
                    if (value.ToString().ToUpper() == "1")
                    {
                        val = true;
                    }
                    else if (value.ToString().ToUpper() == "0")
                    {
                        val = false;
                    }
                    else
                    {
                        Boolean.TryParse(value.ToString(), out val);
                    }

                    array[index] = val;
                    index++;
                }
                return array;
            }
            catch (Exception e)
            { }
            // Reached only after an exception, for instance a null element whose ToString throws.
            // The partly filled array is dropped and an empty one returned, so callers cannot tell
            // this apart from a null input.
            return new bool[0];
        }

        /// <summary>
        /// Boxes each bool into the list in order; a null array throws from the foreach.
        /// </summary>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            List<object> list = new List<object>();
            foreach (bool value in array)
            {
                list.Add(value);
            }
            return list;
        }

        /// <summary>
        /// Decodes registers by case-insensitive type. "bit" extracts lenght bits per register
        /// starting at bit number bit, and "word signed" reinterprets each word as short. "dword
        /// signed", "dword"/"dword unsigned" and "float" consume two registers per value. "string"
        /// collects two characters per register into one text added at the end, and any other type,
        /// such as "word", adds the raw ushort. An empty array gives an empty list, and a null type
        /// throws once the array is non-empty.
        /// </summary>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            List<object> list = new List<object>();
            string message = string.Empty;

            for (int i = 0; i < array.Length; i++)
            {
                switch (type.ToLower())
                {
                    case "bit":
                        if (bit >= 0)
                        {
                            string result = DecimalToBinary(array[i]);
                            for (var j = 0; j < lenght; j++)
                            {
                                // DecimalToBinary has no leading zeros and puts bit 0 last, so bit
                                // n sits at index Length - n - 1, and the test holds only while n
                                // < Length. Bits above the highest set bit are missing from the
                                // string and are added as the integer 0, while bits found are
                                // added as the one-character strings "0" or "1". Example: register
                                // 5 gives "101"; bit 1 reads index 1, "0", and bit 2 reads index
                                // 0, "1".
                                if (result.Length > bit - 1 && result.Length - bit - 1 >= 0)
                                {
                                    list.Add(result[result.Length - bit - 1].ToString());
                                }
                                else
                                {
                                    list.Add(0);
                                }
                                bit++;
                            }
                            // Resets bit to its starting value so every register is read from the
                            // same bit position.
                            bit -= lenght;
                        }
                        else
                        {
                            // A negative start bit aborts the whole conversion with null rather
                            // than a partial list.
                            return null;
                        }
                        break;
                    // Convert.ToInt16 on a 16-digit pattern gives two's complement, so 65535
                    // becomes -1 and 32768 becomes -32768.
                    case "word signed":
                        var shortUshort = array[i];
                        list.Add(ConvertUshortToShort(shortUshort));
                        break;
                    case "dword signed":
                        // The pre-increment takes the next register as the low word and makes the
                        // loop skip it. With an odd-length array the last value has no partner,
                        // and array[++i] throws IndexOutOfRangeException, which is not caught
                        // here.
                        var intUint = ConvertToInt(array[i], array[++i], byteSwap);
                        list.Add(intUint);
                        break;
                    case "dword":
                    case "dword unsigned":
                        var uintUint = ConvertToUint(array[i], array[++i], byteSwap);
                        list.Add(uintUint);
                        break;
                    case "string":
                        string binary = DecimalToBinary(array[i]);
                        // Splits the register into its low byte and the higher bits. A value of
                        // 255 or less has no second byte, so byteString becomes "0" and the whole
                        // value is the first character. Example: 0x4142 (16706) gives high 65 'A'
                        // then low 66 'B', so "AB"; 0x0043 gives just "C".
                        string byteString = binary.Length > 8 ? binary.Substring(binary.Length - 8, 8) : "0";
                        string intString = binary.Length > 8 ? binary.Substring(0, binary.Length - 8) : binary;
                        int byteInt = BinaryToDecimal(byteString);
                        int intInt = BinaryToDecimal(intString);
                        // Zero bytes are skipped rather than appended, so zero padding written by
                        // MyLoc_Conver_String disappears on reading.
                        message += (intInt != 0 ? char.ConvertFromUtf32(intInt) : "") + (byteInt != 0 ? char.ConvertFromUtf32(byteInt) : "");
                        break;
                    case "float":
                        var float32 = ConvertToFloat(array[i], array[++i], byteSwap);
                        list.Add(float32);
                        break;
                    default:
                        list.Add(array[i]);
                        break;
                }
            }
            // The text is appended only when at least one non-zero character was found, and it
            // always comes after every other entry.
            if (!string.IsNullOrEmpty(message))
            {
                list.Add(message);
            }
            return list;
        }

        /// <summary>
        /// Return the hexa from two bits ushorts
        /// </summary>
        /// <param name="valUshort1">First ushort</param>
        /// <param name="valUshort2">Second ushort</param>
        /// <param name="byteSwap">Define the end substring (swap-word, not-swap(default))</param>
        /// <returns>Hexa value</returns>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            // Each register is padded to exactly 16 binary digits so the swap and the 8-bit
            // grouping in BinaryToHex see whole bytes.
            var valBin1 = Convert.ToString(valUshort1, 2);
            var valBin2 = Convert.ToString(valUshort2, 2);
            while (valBin1.Length < 16)
            {
                valBin1 = "0" + valBin1;
            }
            while (valBin2.Length < 16)
            {
                valBin2 = "0" + valBin2;
            }
            if (byteSwap != null)
            {
                // This test is case-sensitive, unlike the endian checks, so "Swap" does not
                // trigger it. Swapping exchanges the bytes inside each register but keeps the
                // first register first: 0x1234, 0x5678 give "34127856" instead of "12345678".
                if (byteSwap.Contains("swap"))
                {
                    MyLoc_Do_Swap(ref valBin1, ref valBin2);
                }
            }
            // Each 16-digit string yields four uppercase hex digits, so the result is always eight
            // digits with the first register most significant.
            var hexaBin1 = BinaryToHex(valBin1);
            var hexaBin2 = BinaryToHex(valBin2);
            return hexaBin1 + hexaBin2;
        }

        /// <summary>
        /// Reads the eight-digit hex in register order when byteSwap is null, empty or contains
        /// "big-endian" in any case; any other byteSwap text reverses the four bytes first.
        /// Convert.ToInt32 with base 16 treats values from 0x80000000 up as negative two's
        /// complement, so "FFFFFFFE" gives -2.
        /// </summary>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            var hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            int hexaBin;
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                hexaBin = Convert.ToInt32(hexa, 16);
            }
            else
            {
                // Reversal example: "12345678" becomes bytes 78 56 34 12 and is read as
                // 0x78563412. ByteArrayToString emits lowercase digits, which Convert accepts.
                var byteArray = HexaToByteArray(hexa);
                Array.Reverse(byteArray);
                hexaBin = Convert.ToInt32(ByteArrayToString(byteArray), 16);
            }
            return hexaBin;
        }

        /// <summary>
        /// Same layout rules as ConvertToInt, but the 32 bits are read as unsigned, so "FFFFFFFE"
        /// gives 4294967294.
        /// </summary>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            var hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            uint hexaBin;
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                hexaBin = Convert.ToUInt32(hexa, 16);
            }
            else
            {
                var byteArray = HexaToByteArray(hexa);
                Array.Reverse(byteArray);
                hexaBin = Convert.ToUInt32(ByteArrayToString(byteArray), 16);
            }
            return hexaBin;
        }

        /// <summary>
        /// BitConverter.ToSingle reads bytes in host order, while HexaToByteArray yields them first
        /// register first. The big-endian case therefore reverses them, so on a little-endian host
        /// "3F800000" reads as 1.0f. Any other byteSwap leaves the bytes unreversed, which on such
        /// a host gives the same layout that ConvertToInt reaches by reversing.
        /// </summary>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            var hexa = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);
            var byteArray = HexaToByteArray(hexa);
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                Array.Reverse(byteArray);
            }
            return BitConverter.ToSingle(byteArray, 0);
        }

        /// <summary>
        /// DecimalToBinary adds no leading zeros, so only values from 32768 up reach 16 digits and
        /// come out negative: 65535 gives -1, while 100 stays 100.
        /// </summary>
        public static short ConvertUshortToShort(ushort val)
        {
            return BinaryToShort(DecimalToBinary(val));
        }
        /// <summary>
        /// Same reinterpretation at 32 bits: 4294967295 gives -1, while values below 2147483648
        /// keep their value.
        /// </summary>
        public static int ConvertUintToInt(uint val)
        {
            return BinaryToInt(DecimalToBinary(val));
        }
        /// <summary>
        /// Encodes each value into registers by case-insensitive type. A null values list or null
        /// type gives an empty array. Values that fail to parse or throw are dropped, so the result
        /// can be shorter than expected and no longer line up with values.
        /// </summary>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            if (values == null || type == null)
            {
                return new ushort[0];
            }
            //General adaptation
            type = type.ToLower();
            if (type.Contains("dword") || type.Contains("float"))
            {
                length = length * 2;
            }
            List<ushort> listUshort = new List<ushort>();
            // Each element has its own try, so one bad value is skipped without stopping the rest.
            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    switch (type)
                    {
                        // Bit values are not encoded here: type "bit" returns null on the first
                        // element of a non-empty list, while an empty list still returns an empty
                        // array.
                        case "bit":
                            return null;
                        case "word signed":
                            // Accepts only -32768..32767, storing negatives as two's complement;
                            // numbers from 32768 to 65535 fail the short parse and are skipped.
                            ushort? res = MyLoc_Conver_Short(values[i]);
                            if (res != null)
                            {
                                listUshort.Add((ushort)res);
                            }
                            break;
                        case "word unsigned":
                        case "word":
                        // Unknown types land here with "word"; text outside 0..65535 or not
                        // numeric adds nothing.
                        default:
                            ushort val;
                            if (ushort.TryParse(values[i].ToString(), out val))
                            {
                                listUshort.Add(val);
                            }
                            break;
                        // Two registers per value, high word first unless byteSwap reorders bytes.
                        case "dword signed":
                            ushort[] resInt = MyLoc_Conver_Int(values[i], byteSwap);
                            if (resInt != null)
                            {
                                listUshort.Add(resInt[0]);
                                listUshort.Add(resInt[1]);
                            }
                            break;
                        case "dword":
                        case "dword unsigned":
                            ushort[] resUint = MyLoc_Conver_Uint(values[i], byteSwap);
                            if (resUint != null)
                            {
                                listUshort.Add(resUint[0]);
                                listUshort.Add(resUint[1]);
                            }
                            break;
                        case "string":
                            // length counts registers, so 2 * length characters fit. For a
                            // positive length, longer text is cut and shorter text is padded with
                            // zero registers, giving exactly length registers per string value.
                            ushort[] resString = MyLoc_Conver_String(values[i].ToString(), 2 * length);
                            if (resString != null)
                            {
                                listUshort.AddRange(resString);
                            }
                            break;
                        case "float":
                            ushort[] resFloat = MyLoc_Conver_Float(values[i], byteSwap);
                            if (resFloat != null)
                            {
                                listUshort.Add(resFloat[0]);
                                listUshort.Add(resFloat[1]);
                            }
                            break;
                    }
                }
                catch (Exception e)
                {
                }
            }
            return listUshort.ToArray();
        }

        #region Foncions

        /// <summary>
        /// Parses an int and returns its high and low 16 bits as two registers, or null if the text
        /// is not an int or a step throws. Convert.ToString(int, 2) already gives 32
        /// two's-complement digits for negatives, so -2 becomes 0xFFFF, 0xFFFE; positives are
        /// left-padded to 32.
        /// </summary>
        private static ushort[] MyLoc_Conver_Int(object obj, object ByteSwap)
        {
            try
            {
                if (obj != null)
                {
                    int val;
                    if (int.TryParse(obj.ToString(), out val))
                    {
                        string hexa = Convert.ToString(val, 2);
                        while (hexa.Length < 32)
                        {
                            hexa = "0" + hexa;
                        }
                        string hexa1 = hexa.Substring(0, 16);
                        string hexa2 = hexa.Substring(16, 16);
                        if (ByteSwap != null)
                        {
                            // Here only an explicit "little-endian" in any case reverses the
                            // bytes; null, "big-endian" or other text keep register order.
                            // Reversal runs before the byte swap, so both can apply to one value.
                            if (ByteSwap.ToString().ToLower().Contains("little-endian"))
                            {
                                hexa = MyLoc_Do_Endian(hexa1, hexa2, "int");
                                hexa1 = hexa.Substring(0, 16);
                                hexa2 = hexa.Substring(16, 16);
                            }
                            // Case-sensitive, matching GetHexaFromUshorts.
                            if (ByteSwap.ToString().Contains("swap"))
                            {
                                MyLoc_Do_Swap(ref hexa1, ref hexa2);
                            }
                        }
                        ushort val1 = BinaryToUshort(hexa1);
                        ushort val2 = BinaryToUshort(hexa2);
                        return new ushort[] { val1, val2 };
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }
        /// <summary>
        /// Parses through long so numbers above int.MaxValue up to 4294967295 are accepted;
        /// negative numbers return null.
        /// </summary>
        private static ushort[] MyLoc_Conver_Uint(object obj, object ByteSwap)
        {
            try
            {
                if (obj != null)
                {
                    long val;
                    if (long.TryParse(obj.ToString(), out val))
                    {
                        if (val >= 0)
                        {
                            string hexa = Convert.ToString(val, 2);
                            while (hexa.Length < 32)
                            {
                                hexa = "0" + hexa;
                            }
                            string hexa1 = hexa.Substring(0, 16);
                            string hexa2 = hexa.Substring(16, 16);
                            if (ByteSwap != null)
                            {
                                if (ByteSwap.ToString().ToLower().Contains("little-endian"))
                                {
                                    hexa = MyLoc_Do_Endian(hexa1, hexa2, "uint");
                                    hexa1 = hexa.Substring(0, 16);
                                    hexa2 = hexa.Substring(16, 16);
                                }
                                if (ByteSwap.ToString().Contains("swap"))
                                {
                                    MyLoc_Do_Swap(ref hexa1, ref hexa2);
                                }
                            }
                            ushort val1 = BinaryToUshort(hexa1);
                            ushort val2 = BinaryToUshort(hexa2);
                            return new ushort[] { val1, val2 };
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        private static ushort[] MyLoc_Conver_Float(object obj, object ByteSwap)
        {
            try
            {
                if (obj != null)
                {
                    float val;
                    // float.TryParse follows the current culture's number format, so whether "1.5"
                    // or "1,5" parses depends on it.
                    if (float.TryParse(obj.ToString(), out val))
                    {
                        // BitOutput gives the IEEE 754 pattern, so 1.0f becomes registers 0x3F80,
                        // 0x0000 before any reordering.
                        string hexa = BitOutput(val);
                        while (hexa.Length < 32)
                        {
                            hexa = "0" + hexa;
                        }
                        string hexa1 = hexa.Substring(0, 16);
                        string hexa2 = hexa.Substring(16, 16);
                        if (ByteSwap != null)
                        {
                            if (ByteSwap.ToString().ToLower().Contains("little-endian"))
                            {
                                hexa = MyLoc_Do_Endian(hexa1, hexa2, "float");
                                hexa1 = hexa.Substring(0, 16);
                                hexa2 = hexa.Substring(16, 16);
                            }
                            if (ByteSwap.ToString().Contains("swap"))
                            {
                                MyLoc_Do_Swap(ref hexa1, ref hexa2);
                            }
                        }
                        ushort val1 = BinaryToUshort(hexa1);
                        ushort val2 = BinaryToUshort(hexa2);
                        return new ushort[] { val1, val2 };
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return null;
        }

        /// <summary>
        /// Produces the float's 32 IEEE 754 bits as '0'/'1' characters, most significant first.
        /// Each bit n is tested with Mask &lt;&lt; n; for n = 31 that mask is int.MinValue, so a
        /// set sign bit leaves s negative. Its text then starts with '-', which lands in c[0] and
        /// is replaced by '1' below. Example: -1.0f is 0xBF800000, giving
        /// "10111111100000000000000000000000".
        /// </summary>
        private static string BitOutput(float F)
        {
            int Mask;

            int n;

            int o;

            int s;

            char[] c;

            o = System.BitConverter.ToInt32(System.BitConverter.GetBytes(F), 0);

            Mask = 1;

            c = new char[32];

            for (n = 0; n <= 31; n++)
            {

                s = o & (Mask << n);

                if (s > 0)
                {

                    s = 1;

                }

                // s is 0 or 1 here except in the sign-bit case, so its first character is the
                // digit to store; index 32 - n - 1 places bit 0 at the end.
                c[32 - n - 1] = s.ToString()[0];

            }

            if (c[0] == '-')
            {

                c[0] = '1';

            }

            return new string(c);

        }

        /// <summary>
        /// Permet de swaper les octets de chacune des deux chaînes binaires de 16 caractères
        /// </summary>
        private static void MyLoc_Do_Swap(ref string hexa1, ref string hexa2)
        {
            // Expects both strings to hold at least 16 characters and keeps only the first 16.
            // Example: "0001001000110100" (0x1234) becomes "0011010000010010" (0x3412).
            string[] tabTmp = new string[2];
            //Save high byte of the first value
            tabTmp[0] = hexa1.Substring(0, 8);

            //Save low byte of the first value
            tabTmp[1] = hexa1.Substring(8, 8);

            hexa1 = tabTmp[1] + tabTmp[0];

            string[] tab = new string[2];
            //Save high byte of the second value
            tab[0] = hexa2.Substring(0, 8);

            //Save low byte of the second value
            tab[1] = hexa2.Substring(8, 8);

            hexa2 = tab[1] + tab[0];
        }

        /// <summary>
        /// Reinterprets the four bytes held by two 16-character binary strings in the host byte order
        /// </summary>
        /// <param name="hexa1">High 16 bits</param>
        /// <param name="hexa2">Low 16 bits</param>
        /// <param name="type">int, uint or float</param>
        /// <returns>32-character binary string</returns>
        private static string MyLoc_Do_Endian(string hexa1, string hexa2, string type)
        {
            // Joins the halves into four bytes in register order and lets BitConverter read them
            // in host byte order. On a little-endian host the byte order is fully reversed, so
            // 0x1234, 0x5678 come back as 0x7856, 0x3412. Any type other than "int" or "float" is
            // read as uint.
            byte[] tabByte = HexaToByteArray(BinaryToHex(hexa1) + BinaryToHex(hexa2));
            string result;
            if (type == "int")
            {
                result = Convert.ToString(BitConverter.ToInt32(tabByte, 0), 2);
            }
            else if (type == "float")
            {
                result = BitOutput(BitConverter.ToSingle(tabByte, 0));
            }
            else
            {
                result = Convert.ToString(BitConverter.ToUInt32(tabByte, 0), 2);
            }
            // Restores leading zeros so callers can split at 16; negative ints and BitOutput
            // already give 32 digits.
            while (result.Length < 32)
            {
                result = "0" + result;
            }
            return result;
        }

        /// <summary>
        /// A null argument throws, and the caller's catch absorbs it. Example: "-1" becomes 65535 +
        /// (-1) + 1 = 65535 and "-32768" becomes 32768; non-negative input within the short range
        /// comes back unchanged.
        /// </summary>
        private static ushort? MyLoc_Conver_Short(object a)
        {
            short temp;
            if (Int16.TryParse(a.ToString(), out temp))
            {
                ushort return_value = 0;
                if (temp < 0)
                {
                    return_value = (ushort)(ushort.MaxValue + temp + 1);
                }
                else
                {
                    if (!ushort.TryParse(a.ToString(), out return_value)) { return null; }
                }
                return return_value;
            }
            return null;
        }

        /// <summary>
        /// Packs ASCII text two characters per register, the first character in the high byte, then
        /// zero-pads to size/2 + size%2 registers. Encoding.ASCII turns characters outside ASCII
        /// into '?'. With an odd character count the last register holds its byte in the low half,
        /// so "ABC" with size 4 gives 0x4142, 0x0043. A null or non-string argument throws inside
        /// the try and yields null.
        /// </summary>
        private static ushort[] MyLoc_Conver_String(object a, int size)
        {
            try
            {
                // Text longer than size is cut, so size is a character limit.
                if (((string)a).Length > size)
                {
                    a = ((string)a).Substring(0, size);
                }
                List<ushort> list = new List<ushort>();
                byte[] tabAscii = System.Text.Encoding.ASCII.GetBytes((string)a);

                int[] tab = new int[tabAscii.Length];
                for (int i = 0; i < tabAscii.Length; i++)
                {
                    int.TryParse(tabAscii[i].ToString(), out tab[i]);
                }

                //String from Bytes
                string[] tab2 = new string[tab.Length];
                for (int i = 0; i < tab.Length; i++)
                {
                    tab2[i] = DecimalToBinary(tab[i]);
                    while (tab2[i].Length < 8)
                    {
                        tab2[i] = "0" + tab2[i];
                    }
                }

                //String to ushorts
                string[] tab3 = new string[tab2.Length / 2 + tab2.Length % 2];
                // Each entry joins two 8-digit bytes into 16 digits; with an odd count the last
                // entry holds only the final byte's 8 digits.
                for (int i = 0, j = 0; i < tab3.Length; j += 2, i++)
                {

                    tab3[i] = (j < tab2.Length ? tab2[j] : "")
                              + (j + 1 < tab2.Length ? tab2[j + 1] : "");
                }
                for (int i = 0; i < tab3.Length; i++)
                {
                    while (tab3[i].Length < 8)
                    {
                        tab3[i] = "0" + tab3[i];
                    }
                }

                for (int i = 0; i < tab3.Length; i++)
                {
                    list.Add((ushort)BinaryToDecimal(tab3[i]));
                }
                // Adds zero registers until the total reaches ceil(size / 2); text that already
                // fills that many adds none.
                for (int i = tab3.Length; i < size / 2 + size % 2; i++)
                {
                    list.Add(0);
                }
                return list.ToArray();
            }
            catch (Exception e)
            { }
            return null;
        }

        /// <summary>
        /// Returns a with bit number c set to the boolean in b: "1", "0" or text for bool.TryParse,
        /// with anything else counting as false. The binary string is left-padded until index c
        /// exists, then rebuilt from the right, where step t copies bit t - 1 except at t - 1 == c,
        /// which takes the new bit. Example: a = 5 ("101"), c = 1, b = "1" gives "111", which is 7.
        /// </summary>
        private static ushort MyLoc_Conver_Uint16(ushort a, object b, int c)
        {
            bool tmpBool = false;
            if ((string)b == "1")
            {
                tmpBool = true;
            }
            else if ((string)b == "0")
            {
                tmpBool = false;
            }
            else
            {
                bool.TryParse((string)b, out tmpBool);
            }
            string binaryStr = DecimalToBinary(a);
            string result = "";
            while (binaryStr.Length - 1 < c)
            {
                binaryStr = "0" + binaryStr;
            }
            int tmpBit = tmpBool ? 1 : 0;
            int compt = binaryStr.Length;
            for (int t = 1; compt > 0; compt--, t++)
            {
                if (compt == binaryStr.Length - c)
                {
                    result = tmpBit + result;
                }
                else
                {
                    result = binaryStr[binaryStr.Length - t] + result;
                }
            }
            return (ushort)BinaryToDecimal(result);
        }

        /// <summary>
        /// Convert binary to ushort data type
        /// </summary>
        /// <param name="bin">Binary value</param>
        /// <returns>Ushort data type</returns>
        public static ushort BinaryToUshort(string bin)
        {
            // Convert.ToUInt16 with base 2 throws FormatException on non-binary digits and
            // OverflowException past 16 digits.
            return Convert.ToUInt16(bin, 2);
        }

        public static short BinaryToShort(string bin)
        {
            // A 16-digit string with a leading 1 is read as a negative two's-complement value.
            return Convert.ToInt16(bin, 2);
        }

        public static int BinaryToInt(string bin)
        {
            return Convert.ToInt32(bin, 2);
        }

        public static int BinaryToDecimal(string bin)
        {
            return (int)Convert.ToInt64(bin, 2);
        }

        /// <summary>
        /// Left-pads to a multiple of 8 digits, then emits each byte as two uppercase hex digits.
        /// So "101" gives "05", 16 digits give four hex digits, and an empty string gives an empty
        /// result.
        /// </summary>
        public static string BinaryToHex(string binary)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder(binary.Length / 8 + 1);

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

        /// <summary>
        /// Convert data type byte array to string
        /// </summary>
        /// <param name="ba">Bytes array</param>
        /// <returns>String value convert</returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // Writes each byte as two lowercase hex digits, in array order.
            System.Text.StringBuilder hex = new System.Text.StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Convert string to hexadecimal
        /// </summary>
        /// <param name="hex">Hexadecimal string</param>
        /// <returns>Byte array</returns>
        public static byte[] HexaToByteArray(string hex)
        {
            // Reads two hex digits per byte from every even index. The string must have even
            // length, since with an odd length the last Substring throws
            // ArgumentOutOfRangeException.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        /// <summary>
        /// Convert Decimal to binary
        /// </summary>
        /// <param name="Decimal">Decimal number to convert</param>
        /// <returns>Binary String from the Decimal number</returns>
        public static string DecimalToBinary(long Decimal)
        {
            // Builds the digits least significant first by repeated division by 2, then reverses
            // them, so the result has no leading zeros. Zero and negative numbers skip the loop
            // and give "0". Example: 6 gives remainders 0, 1, 1, reversed to "110".
            long BinaryHolder;
            string BinaryStr = "";

            while (Decimal > 0)
            {
                BinaryHolder = (Decimal % 2);
                BinaryStr += BinaryHolder;
                Decimal = Decimal / 2;
            }
            if (!string.IsNullOrEmpty(BinaryStr))
            {
                char[] charArray = BinaryStr.ToCharArray();
                Array.Reverse(charArray);
                BinaryStr = new string(charArray);
            }
            else
            {
                BinaryStr = "0";
            }
            return BinaryStr;
        }

        /// <summary>
        /// Writes consecutive bits into fullValue, one per value, starting at bit number bit, and
        /// leaves the other bits as they were. Example: fullValue 0, bit 2, values "1" and "true"
        /// set bits 2 and 3, giving 12. A null list or element throws, since nothing here catches.
        /// </summary>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            ushort valUshort = fullValue;
            for (int i = 0; i < values.Count; i++)
            {
                valUshort = MyLoc_Conver_Uint16(valUshort, values[i].ToString(), bit);
                bit++;
            }
            return valUshort;
        }
        #endregion

    }
}
