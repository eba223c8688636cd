using NModbus;
using System;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Collections.Generic;
using System.Linq;

namespace DorvaRex
{
    /// <summary>
    /// Auxiliary class for BribeRa that includes all the conversions needed.
    /// </summary>
    public class Converters
    {

        /// <summary>
        /// Converts a string to a parity.
        /// </summary>
        /// <param name="sParity">String to convert</param>
        /// <returns>Parity</returns>
        public static Parity ConvertStringToParity(string sParity)
        {
            // A null or empty setting falls back to no parity, the same result as an unrecognised
            // word.
            if (string.IsNullOrEmpty(sParity))
                return Parity.None;

            // Matching ignores case, so "Even", "EVEN" and "even" all give Parity.Even.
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
                    return Parity.None;
            }
        }

        /// <summary>
        /// Converts a string to stop bits.
        /// </summary>
        /// <param name="sStopBits">String to convert</param>
        /// <returns>Stop bits</returns>
        public static StopBits ConvertStringToStopBits(string sStopBits)
        {
            // A null or empty setting falls back to one stop bit, as the default branch does for
            // any unknown text.
            if (string.IsNullOrEmpty(sStopBits))
                return StopBits.One;

            //Fill Stopbits
            switch (sStopBits.ToLower())
            {
                // Only the exact texts "1", "2", "1.5" and "none" are recognised; "1,5" or "2.0"
                // give one stop bit.
                case "1":
                    return StopBits.One;
                case "2":
                    return StopBits.Two;
                case "1.5":
                    return StopBits.OnePointFive;
                case "none":
                    return StopBits.None;
                default:
                    return StopBits.One;
            }
        }

        /// <summary>
        /// Converts a string to Rts Enable.
        /// </summary>
        /// <param name="sRtsEnable">String to convert</param>
        /// <returns></returns>
        public static bool ConvertStringToRtsEnable(string sRtsEnable)
        {
            // RTS is enabled only by the word "enable", in any case; empty, "disable" and any
            // other text leave it off.
            if (string.IsNullOrEmpty(sRtsEnable))
                return false;

            switch (sRtsEnable.ToLower())
            {
                case "enable":
                    return true;
                case "disable":
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Converts every object to bool in a list to a bool array
        /// </summary>
        /// <param name="values">List to convert</param>
        /// <returns>bool array</returns>
        public static bool[] ConvertValuesToBoolArray(List<object> values)
        {
            // Any exception turns the whole result into an empty array, not a partly filled one. A
            // null element does this, because val.ToString() throws.
            try
            {
                if (values == null)
                    return new bool[0];

                //Store the bool values in a new array
                bool[] discretes = new bool[values.Count];
                int i = 0;
                foreach (object val in values)
                {
                    bool valBool;
                    // "1" and "0" are checked first because bool.TryParse accepts only "true" and
                    // "false". Any other text leaves valBool false, so "yes" or "2" read as false.
                    if (val.ToString().ToUpper() == "1")
                        valBool = true;
                    else if (val.ToString().ToUpper() == "0")
                        valBool = false;
                    else
                        bool.TryParse(val.ToString(), out valBool);

                    discretes[i] = valBool;
                    i++;
                }
                return discretes;
            }
            catch (Exception) { }

            return new bool[0];
        }

        /// <summary>
        /// Converts an array to a list
        /// </summary>
        /// <param name="array">Array to convert</param>
        /// <returns>List</returns>
        public static List<object> ConvertArrayToListObject(bool[] array)
        {
            //Store the object values in a new array
            List<object> discretes = new List<object>();
            // Each bool is boxed into an object, one list entry per array element, in the same
            // order.
            foreach (bool val in array)
            {
                discretes.Add(val);
            }
            return discretes;

        }

        /// <summary>
        /// Converts an array to a list
        /// </summary>
        /// <param name="array">Array to convert</param>
        /// <returns>List</returns>
        public static List<object> ConvertArrayToListObject(ushort[] array, int lenght, int bit, string type, string byteSwap)
        {
            //Store the object values in a new array
            List<object> discretes = new List<object>();
            string str = string.Empty;
            // The dword, dword unsigned, dword signed and float cases read array[++i], so they use
            // two registers and the next pass starts after the pair. With an odd register count
            // the last ++i goes past the end and throws.
            for (int i = 0; i < array.Length; ++i)
            {
                switch (type.ToLower())
                {
                    case "bit":
                        // A negative start bit aborts the whole conversion with null, not an empty
                        // list.
                        if (bit < 0)
                            return null;
                        // DecimalToBinary gives no leading zeros, so a bit at or above the
                        // string's length is a zero that was not written out.
                        string bin = DecimalToBinary(array[i]);
                        // bit is restored after each register, so every register is read from
                        // the same bit. For example, bit 2 and lenght 3 read bits 2..4 of the
                        // first register and bits 2..4 of the second.
                        int startBit = bit;
                        for (int j = 0; j < lenght; ++j)
                        {
                            // Together the two tests mean bit < bin.Length. The character at index
                            // Length - bit - 1 is bit number "bit" counted from the least
                            // significant end; for 0x000A ("1010") bit 1 is '1'.
                            if (bin.Length > bit - 1 && (bin.Length - bit - 1 >= 0))
                            {
                                // Bits that exist are added as the strings "0" and "1", but bits
                                // past the string's length are added as the integer 0 below.
                                discretes.Add(bin[bin.Length - bit - 1].ToString());

                            }
                            else
                            {
                                discretes.Add(0);
                            }
                            bit++;
                        }
                        bit = startBit;
                        break;
                    case "word signed":
                        ushort val = array[i];
                        // Reads the register's 16 bits as two's complement: 0xFFFF gives -1 and
                        // 0x8000 gives -32768.
                        discretes.Add(ConvertUshortToShort(val));
                        break;
                    case "dword signed":
                        // The first register of the pair is the high word in big-endian order.
                        // byteSwap selects byte order and in-register swap; see ConvertToInt.
                        int value1 = ConvertToInt(array[i], array[++i], byteSwap);
                        discretes.Add(value1);
                        break;
                    case "dword":
                    case "dword unsigned":
                        uint value2 = ConvertToUint(array[i], array[++i], byteSwap);
                        discretes.Add(value2);
                        break;
                    case "string":

                        // The high byte is the first character and the low byte the second, so
                        // 0x4142 gives "AB". Zero bytes are dropped, which lets a NUL-padded tail
                        // vanish.
                        var aux = DecimalToBinary(array[i]);
                        var byteFinal = aux.Length > 8 ? aux.Substring(aux.Length - 8, 8) : "0";
                        var byteInicial = aux.Length > 8 ? aux.Substring(0, aux.Length - 8) : aux;
                        int val1 = BinaryToDecimal(byteFinal);
                        int val2 = BinaryToDecimal(byteInicial);
                        // Characters from every "string" register are joined into one text that is
                        // added once, after all other entries.
                        str += $"{(val2 != 0 ? char.ConvertFromUtf32(val2) : "")}{(val1 != 0 ? char.ConvertFromUtf32(val1) : "")}";

                        break;
                    case "float":
                        // The decoded float is boxed as float, so callers get float objects, not
                        // double.
                        float value3 = (float)ConvertToFloat(array[i], array[++i], byteSwap);
                        discretes.Add(value3);
                        break;
                    default:
                        discretes.Add(array[i]);
                        break;
                }
            }
            // An all-zero string area adds no entry at all, not an empty string.
            if (!string.IsNullOrEmpty(str))
                discretes.Add(str);
            return discretes;

        }

        /// <summary>
        /// Get Hexa from the ushorts.
        /// </summary>
        /// <param name="valUshort1">First ushort</param>
        /// <param name="valUshort2">Second ushort</param>
        /// <param name="byteSwap">Type of byte swap</param>
        /// <returns></returns>
        public static string GetHexaFromUshorts(ushort valUshort1, ushort valUshort2, string byteSwap)
        {


            // Convert.ToString(value, 2) drops leading zeros. Both halves are padded back to 16
            // digits so the hex result always has exactly 8 digits, 4 per register.
            var first = Convert.ToString(valUshort1, 2);
            var second = Convert.ToString(valUshort2, 2);

            while (true)
            {
                if (first.Length < 16)
                {
                    first = "0" + first;
                    continue;
                }
                else
                {
                    while (true)
                    {
                        if (second.Length < 16)
                        {
                            second = "0" + second;
                            continue;
                        }
                        else
                        {
                            // Only a lowercase "swap" is matched here, while the endian words
                            // elsewhere are compared after ToLower.
                            if (byteSwap != null && byteSwap.Contains("swap"))
                            {
                                //Swap the bytes inside of the ushorts.
                                ChangeByteSwap(ref first, ref second);
                            }

                            // Example: 0x1234 and 0x5678 give "12345678". With a swap option they
                            // give "34127856", because each register's two bytes trade places.
                            var finalCart1 = BinaryToHex(first);
                            var finalCart2 = BinaryToHex(second);
                            return finalCart1 + finalCart2;
                        }
                    }



                }
            }
        }

        /// <summary>
        /// Converts the values provided in ushorts to an int
        /// </summary>
        /// <param name="valUshort1">First Ushort</param>
        /// <param name="valUshort2">Second Ushort</param>
        /// <param name="byteSwap">To check the byte swap</param>
        /// <returns>int value</returns>
        public static int ConvertToInt(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            int valInt;
            string cart = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            //Big-endian values are converted as they are
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                // With 8 hex digits, Convert.ToInt32 reads the top bit as the sign, so "FFFFFFFE"
                // gives -2 rather than an overflow.
                valInt = Convert.ToInt32(cart, 16);
            }
            else
            {
                //If the array of bytes is little-endian (that is, little end first), reverse the array.
                var cartA = HexaToByteArray(cart);
                // Reversing the four bytes turns "12345678" into "78563412". With the swap applied
                // first, the two steps together only trade the register order: "34127856" becomes
                // "56781234".
                Array.Reverse(cartA);
                // ByteArrayToString writes lowercase hex, and Convert.ToInt32 with base 16 accepts
                // either case.
                valInt = Convert.ToInt32(ByteArrayToString(cartA), 16);
            }

            return valInt;
        }

        /// <summary>
        /// Converts the values provided in ushorts to an uint
        /// </summary>
        /// <param name="valUshort1">First Ushort</param>
        /// <param name="valUshort2">Second Ushort</param>
        /// <param name="byteSwap">To check the byte swap</param>
        /// <returns>uint value</returns>
        public static uint ConvertToUint(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            uint valInt;
            string cart = GetHexaFromUshorts(valUshort1, valUshort2, byteSwap);

            //Big-endian values are converted as they are
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                // Convert.ToUInt32 takes all 32 bits as magnitude, so "FFFFFFFE" gives 4294967294.
                valInt = Convert.ToUInt32(cart, 16);
            }
            else
            {
                //If the array of bytes is little-endian (that is, little end first), reverse the array.
                var cartA = HexaToByteArray(cart);
                Array.Reverse(cartA);
                valInt = Convert.ToUInt32(ByteArrayToString(cartA), 16);
            }

            return valInt;
        }

        /// <summary>
        /// Converts the values provided in ushorts to a float
        /// </summary>
        /// <param name="valUshort1">First Ushort</param>
        /// <param name="valUshort2">Second Ushort</param>
        /// <param name="byteSwap">To check the byte swap</param>
        /// <returns>float value</returns>
        public static float ConvertToFloat(ushort valUshort1, ushort valUshort2, string byteSwap)
        {
            float valFloat = 0;

            // The 8-digit hex from GetHexaFromUshorts becomes 4 bytes in register order, first
            // register first.
            byte[] cartA = HexaToByteArray(GetHexaFromUshorts(valUshort1, valUshort2, byteSwap));
            //If the big-endian is the case then invert the members of the array
            if (string.IsNullOrEmpty(byteSwap) || byteSwap.ToLower().Contains("big-endian"))
            {
                // BitConverter reads bytes in the machine's order. On a little-endian host,
                // big-endian register data must be reversed so that 0x3F80, 0x0000 decodes as
                // 1.0f. For little-endian data the bytes are already in the order BitConverter
                // expects.
                Array.Reverse(cartA);
            }

            valFloat = BitConverter.ToSingle(cartA, 0);

            return valFloat;

        }

        /// <summary>
        /// Converts an ushort into a short
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static short ConvertUshortToShort(ushort val)
        {
            // Values of 0x8000 and above give a full 16-digit string, which Convert.ToInt16 reads
            // as negative: 0xFFFE gives -2.
            return BinaryToShort(DecimalToBinary(val));
        }

        /// <summary>
        /// Converts an uint into a int
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static int ConvertUintToInt(uint val)
        {
            // Only values of 0x80000000 and above produce 32 digits and so a negative result;
            // 0xFFFFFFFF gives -1.
            return BinaryToInt(DecimalToBinary(val));
        }

        /// <summary>
        /// Converts every object to ushort in a list to a ushort array
        /// </summary>
        /// <param name="values">List to convert</param>
        /// <param name="type">Type of the list</param>
        /// <returns>ushort array</returns>
        public static ushort[] ConvertValuesToUshortArray(List<object> values, int length, string type, string byteSwap)
        {
            // A null list or type gives an empty array. Unlike the "bit" case, which gives null,
            // this lets callers tell the two apart.
            if (values == null || type == null)
                return new ushort[0];
            type = type.ToLower();
            // For two-register types, length is counted in registers. Only the string case reads
            // length, and it then takes 2 * length characters.
            if (type.Contains("dword") || type.Contains("float"))
                length *= 2;

            //Store the ushort values in a new array
            List<ushort> holdingRegisters = new List<ushort>();

            ushort val;

            for (int i = 0; i < values.Count; i++)
            {
                try
                {
                    // C# matches case labels by value, so the position of default before the later
                    // cases changes nothing.
                    switch (type)
                    {
                        case "bit":
                            // Bits cannot be packed here; ConvertValuesToUShortBit updates a
                            // single register bit by bit.
                            return null;
                        case "word signed":
                            ushort? wSigned = ConvertIntToUshorSigned(values[i]);
                            if (wSigned != null)
                                holdingRegisters.Add(wSigned.Value);
                            break;
                        default:
                            // Plain words accept only 0..65535. Other values, including negatives
                            // and decimals, are skipped without a placeholder, so later registers
                            // move up.
                            if (ushort.TryParse(values[i].ToString(), out val))
                                holdingRegisters.Add(val);
                            break;

                        case "dword signed":
                            // A value that does not parse as int gives null and adds nothing, so
                            // the output is two registers shorter than expected.
                            ushort[] dWordValue = ConvertIntToUshortArraySigned(values[i], byteSwap);
                            if (dWordValue != null)
                            {
                                holdingRegisters.Add(dWordValue[0]);
                                holdingRegisters.Add(dWordValue[1]);
                            }

                            break;
                        case "dword":
                        case "dword unsigned":
                            ushort[] dWordUnsignedValue = ConvertLongToUshortArray(values[i], byteSwap);
                            if (dWordUnsignedValue != null)
                            {
                                holdingRegisters.Add(dWordUnsignedValue[0]);
                                holdingRegisters.Add(dWordUnsignedValue[1]);
                            }
                            break;
                        case "string":
                            // ConvertStringToUshortArray pads or cuts the text to fill exactly
                            // "length" registers of two characters each.
                            ushort[] stringValue = ConvertStringToUshortArray(values[i].ToString(), 2 * length);
                            if (stringValue != null)
                                holdingRegisters.AddRange(stringValue);
                            break;
                        case "float":
                            ushort[] floatValue = ConvertFloatToUshortArray(values[i], byteSwap);
                            if (floatValue != null)
                            {
                                holdingRegisters.Add(floatValue[0]);
                                holdingRegisters.Add(floatValue[1]);
                            }
                            break;
                    }



                }
                catch (Exception)
                {
                    // A failing value is skipped, so the array can be shorter than values.Count
                    // times the register width.
                    continue;
                }
            }
            return holdingRegisters.ToArray();
        }

        /// <summary>
        /// Convert int values to a list of ushorts
        /// </summary>
        /// <param name="values"> The int to convert</param>
        /// <returns>List of ushorts with the converted values</returns>
        static ushort[] ConvertIntToUshortArraySigned(object values, object byteSwap)
        {
            String binaryBytes;
            string booleanStringH;
            string booleanStringL;
            try
            {
                //Check if the value is a valid int
                if (values != null && int.TryParse(values.ToString(), out int value))
                {
                    // For a negative int, base-2 output already has 32 digits in two's complement:
                    // -2 becomes 0xFFFF, 0xFFFE before any reordering.
                    binaryBytes = Convert.ToString(value, 2);
                    while (binaryBytes.Length < 32)
                        binaryBytes = "0" + binaryBytes;

                    //Split the bytes in 2 to get the H and L
                    booleanStringH = binaryBytes.Substring(0, 16);
                    booleanStringL = binaryBytes.Substring(16, 16);

                    // Little-endian reverses all four bytes before splitting: 0x12345678 becomes
                    // 0x7856, 0x3412.
                    if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                    {
                        //Reverse the order of the bytes
                        binaryBytes = ReverseBinaryBytes(booleanStringH, booleanStringL, "int");
                        booleanStringH = binaryBytes.Substring(0, 16);
                        booleanStringL = binaryBytes.Substring(16, 16);
                    }

                    // Only a lowercase "swap" is matched. It then trades the bytes inside each
                    // register, so little-endian plus swap only reverses the register order:
                    // 0x5678, 0x1234.
                    if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                    {
                        //Swap the bytes inside of the ushorts.
                        ChangeByteSwap(ref booleanStringH, ref booleanStringL);
                    }

                    ushort higherShort = BinaryToUshort(booleanStringH);
                    ushort lowerShort = BinaryToUshort(booleanStringL);

                    return new ushort[] { higherShort, lowerShort };
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Convert long values to a list of ushorts
        /// </summary>
        /// <param name="values"> The long to convert</param>
        /// <returns>List of ushorts with the converted values</returns>
        static ushort[] ConvertLongToUshortArray(object values, object byteSwap)
        {
            String binaryBytes;
            string booleanStringH;
            string booleanStringL;
            try
            {
                //Check if the value is a valid unsigned number
                if (values != null && long.TryParse(values.ToString(), out long value))
                {
                    // Negative numbers are refused, because an unsigned double word cannot hold
                    // them.
                    if (value < 0)
                        return null;

                    // Values up to 4294967295 give at most 32 digits, so the split below gets the
                    // high and low words: 65536 gives 0x0001, 0x0000.
                    binaryBytes = Convert.ToString(value, 2);
                    while (binaryBytes.Length < 32)
                        binaryBytes = "0" + binaryBytes;

                    //Split the bytes in 2 to get the H and L
                    booleanStringH = binaryBytes.Substring(0, 16);
                    booleanStringL = binaryBytes.Substring(16, 16);

                    if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                    {
                        //Reverse the order of the bytes
                        binaryBytes = ReverseBinaryBytes(booleanStringH, booleanStringL, "uint");
                        booleanStringH = binaryBytes.Substring(0, 16);
                        booleanStringL = binaryBytes.Substring(16, 16);
                    }

                    if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                    {
                        //Swap the bytes inside of the ushorts.
                        ChangeByteSwap(ref booleanStringH, ref booleanStringL);
                    }

                    ushort higherShort = BinaryToUshort(booleanStringH);
                    ushort lowerShort = BinaryToUshort(booleanStringL);

                    return new ushort[] { higherShort, lowerShort };
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Converts a float to an ushort array.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="byteSwap">Type of byte swap.</param>
        /// <returns>UShort array.</returns>
        static ushort[] ConvertFloatToUshortArray(object values, object byteSwap)
        {
            string binaryString;
            string booleanStringH;
            string booleanStringL;
            try
            {
                // float.TryParse follows the current culture, so the decimal separator it accepts
                // depends on the host settings.
                if (values != null && float.TryParse(values.ToString(), out float value))
                {
                    //Convert it to a binary string
                    binaryString = FloatToBinary(value);
                    while (binaryString.Length < 32)
                        binaryString = "0" + binaryString;

                    //Split the bytes in 2 to get the H and L
                    booleanStringH = binaryString.Substring(0, 16);
                    booleanStringL = binaryString.Substring(16, 16);

                    if (byteSwap != null && ((string)byteSwap).ToLower().Contains("little-endian"))
                    {
                        //Reverse the order of the bytes
                        binaryString = ReverseBinaryBytes(booleanStringH, booleanStringL, "float");
                        booleanStringH = binaryString.Substring(0, 16);
                        booleanStringL = binaryString.Substring(16, 16);
                    }

                    if (byteSwap != null && ((string)byteSwap).Contains("swap"))
                    {
                        //Swap the bytes inside of the ushorts.
                        ChangeByteSwap(ref booleanStringH, ref booleanStringL);
                    }

                    ushort higherShort = BinaryToUshort(booleanStringH);
                    ushort lowerShort = BinaryToUshort(booleanStringL);

                    return new ushort[] { higherShort, lowerShort };
                }
            }
            catch (Exception) { }

            return null;
        }

        /// <summary>
        /// Converts a float to its 32 bit binary string.
        /// </summary>
        /// <param name="value">Float to convert.</param>
        /// <returns>Binary string.</returns>
        static string FloatToBinary(float value)
        {
            int bitCount = 32;
            char[] bits = new char[bitCount];
            // The float's bits are read as an int so they can be tested one by one without
            // changing the pattern.
            int intValue = BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
            for (int bit = 0; bit < bitCount; bit++)
            {
                // For bit 31 the mask is int.MinValue, which is negative. It is not set to 1, so
                // its text starts with '-', which the check below turns into '1'.
                int mask = intValue & 1 << bit;
                if (mask > 0)
                    mask = 1;
                // Bit 0 is written at the end of the array, so the string reads most significant
                // bit first, always 32 characters.
                bits[bitCount - bit - 1] = mask.ToString()[0];
            }

            //The sign bit gives a negative mask
            if (bitCount > 0 && bits[0] == '-')
                bits[0] = '1';

            return new string(bits);
        }

        /// <summary>
        /// Reverses the order of the bytes of two 16 bit binary strings.
        /// </summary>
        /// <param name="first">Higher binary string.</param>
        /// <param name="second">Lower binary string.</param>
        /// <param name="type">Type of the value: int, uint or float.</param>
        /// <returns>32 bit binary string with the bytes reversed.</returns>
        static string ReverseBinaryBytes(string first, string second, string type)
        {
            string result;
            // The bytes are kept in register order, first register's high byte first.
            byte[] bytes = HexaToByteArray(BinaryToHex(first) + BinaryToHex(second));

            // BitConverter reads these bytes in machine order. On a little-endian host, writing
            // the value out again reverses all four bytes: 0x1234, 0x5678 becomes 0x78563412. The
            // uint is widened to long because base-2 conversion has no uint overload.
            if (type == "uint")
                result = Convert.ToString(BitConverter.ToUInt32(bytes, 0), 2);
            else if (type == "int")
                result = Convert.ToString(BitConverter.ToInt32(bytes, 0), 2);
            else if (type == "float")
                result = FloatToBinary(BitConverter.ToSingle(bytes, 0));
            else
                result = Convert.ToString(BitConverter.ToUInt32(bytes, 0), 2);

            // Padding to 32 digits lets callers always split at character 16.
            while (result.Length < 32)
                result = "0" + result;

            return result;
        }

        /// <summary>
        /// Converts a double to an ushort array.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="byteSwap">Type of byte swap.</param>
        /// <returns>UShort array.</returns>
        static ushort[] ConvertDoubleToUshortArray(object values, object byteSwap)
        {
            ushort firstRegister = 0;
            ushort secondRegister = 0;
            double overflow = 0;

            // values must be a string; any other type makes the cast throw instead of returning
            // null.
            if (!double.TryParse((string)values, out double value))
                return null;

            // Values up to 65535 go whole into the first register, with the second set to zero.
            if (value <= 65535d)
            {
                secondRegister = 0;
                firstRegister = (ushort)value;
            }
            else
            {
                overflow += (int)(value / 65535d);
                value %= 65535d;
                secondRegister = (ushort)(value - overflow);
                if (overflow > value)
                    overflow--;
                if (overflow > 65535d)
                    overflow = 65535d;
                firstRegister = (ushort)overflow;
            }

            // An empty or big-endian setting keeps firstRegister first; any other setting returns
            // the two registers in reverse order.
            if (string.IsNullOrEmpty((string)byteSwap) || ((string)byteSwap).ToLower().Contains("big-endian"))
                return new ushort[] { firstRegister, secondRegister };

            return new ushort[] { secondRegister, firstRegister };
        }

        /// <summary>
        /// Converts a string to an ushort array.
        /// </summary>
        /// <param name="values">Values to convert.</param>
        /// <param name="lenght">lenght of the values needed.</param>
        /// <returns>UShort array.</returns>
        static ushort[] ConvertStringToUshortArray(object values, int lenght)
        {
            try
            {
                // The text is cut to lenght characters, so a longer string is stored truncated,
                // without an error.
                if (((string)values).Length > lenght)
                {
                    values = ((string)values).Substring(0, lenght);
                }

                List<ushort> htList = new List<ushort>();
                // Characters outside ASCII are encoded as '?', one byte each, so the byte count
                // equals the character count.
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes((string)values);
                int[] intArray = new int[byteArray.Length];
                string[] binaryArray = new string[intArray.Length];
                for (int i = 0; i < byteArray.Length; i++)
                {
                    int.TryParse(byteArray[i].ToString(), out int converted);
                    intArray[i] = converted;
                    binaryArray[i] = DecimalToBinary(intArray[i]);
                    while (binaryArray[i].Length < 8)
                        binaryArray[i] = "0" + binaryArray[i];
                }

                //Join the bytes in pairs, one register each
                string[] preArray = new string[(binaryArray.Length / 2) + (binaryArray.Length % 2)];
                int c = 0;
                for (int p = 0; p < preArray.Length; p++)
                {
                    preArray[p] = (binaryArray.Length > c ? binaryArray[c] : "") + (binaryArray.Length > c + 1 ? binaryArray[c + 1] : "");
                    c += 2;
                }

                for (int p = 0; p < preArray.Length; p++)
                {
                    ushort binaryConverted = (ushort)BinaryToDecimal(preArray[p]);
                    htList.Add(binaryConverted);
                }

                //Fill the remaining registers with zeros
                for (int p = preArray.Length; p < lenght / 2 + (lenght % 2); p++)
                {
                    htList.Add(0);
                }

                return htList.ToArray();
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Converts a float to an ushort array.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <returns>UShort array.</returns>
        static ushort[] ConvertFloatToUshortArray(object values)
        {
            ushort higherShort = 0;
            ushort lowerShort = 0;

            if (!float.TryParse((string)values, out float value))
                return null;

            //Convert it to a binary string
            string binaryString = Convert.ToString((long)BitConverter.ToInt32(BitConverter.GetBytes(value), 0), 2);

            string holding;
            if (binaryString.Length > 15)
                holding = binaryString.Substring(binaryString.Length - 16, 16);
            else
                holding = "0";

            string valHolding = holding;
            higherShort = (ushort)BinaryToDecimal(valHolding);
            lowerShort = (ushort)BinaryToDecimal(binaryString.Substring(0, binaryString.Length - 16 > 0 ? binaryString.Length - 16 : binaryString.Length));

            return new ushort[] { higherShort, lowerShort };
        }

        /// <summary>
        /// Converts an ip4 to an ushort array.
        /// </summary>
        /// <param name="values">Values to convert.</param>
        /// <param name="size">Size of the array.</param>
        /// <returns>Byte array.</returns>
        static byte[] ConvertIp4ToUshortArray(object values, int size = 2)
        {
            byte[] registers = new byte[size];
            int[] arrays = new int[size];
            byte[] arrBytes;

            if (registers.GetUpperBound(0) >= 0)
            {
                try
                {
                    // Text above 32767 overflows Int16 and is read as UInt16 instead. The cast to
                    // short below keeps its bit pattern, so "40000" is stored as bytes 0x9C, 0x40.
                    arrays[0] = Convert.ToInt16((string)values);
                }
                catch (SystemException)
                {
                    arrays[0] = Convert.ToUInt16((string)values);
                }
            }

            // Only arrays[0] is filled; the other entries stay zero. Each entry takes two bytes,
            // so the default size of 2 gives 4 bytes.
            registers = new byte[size * 2];
            for (int j = 0; j < size; j++)
            {
                // HostToNetworkOrder puts the high byte first, so "258" gives bytes 0x01, 0x02
                // followed by zeros.
                arrBytes = BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder((short)arrays[j]));
                registers[j * 2] = arrBytes[0];
                registers[(j * 2) + 1] = arrBytes[1];
            }
            return registers;
        }

        /// <summary>
        /// Updates the given UShort value based on provided bit values at specific bit positions.
        /// </summary>
        /// <param name="values">A list of bit values to update. Each value should be either "true" or "false".</param>
        /// <param name="fullValue">The full UShort value to be updated.</param>
        /// <param name="bit">The bit position, from where the to start updating.</param>
        /// <returns>The updated UShort value.</returns>
        public static ushort ConvertValuesToUShortBit(List<object> values, ushort fullValue, int bit)
        {
            ushort valueToWrite = fullValue;
            // Each value sets the next higher bit, starting at "bit"; other bits of fullValue are
            // kept. Values "true", "false" with bit 2 on 0x0000 give 0x0004.
            for (int i = 0; i < values.Count; i++)
            {
                // A boxed bool gives "True" or "False", which bool.TryParse accepts without regard
                // to case.
                valueToWrite = UpdateUShortWithBit(valueToWrite, values[i].ToString(), bit);
                bit++;
            }
            return valueToWrite;
        }

        /// <summary>
        /// Converts a binary string to UShort.
        /// </summary>
        /// <param name="bin">the string to be converted</param>
        /// <returns>A 16-bit unsigned integer equivalent to the binary string.</returns>
        public static ushort BinaryToUshort(string bin)
        {
            // The string may have at most 16 digits of '0' and '1'; an empty string or any other
            // character throws.
            return Convert.ToUInt16(bin, 2);
        }

        /// <summary>
        /// Converts a binary string to Short.
        /// </summary>
        /// <param name="bin">the string to be converted</param>
        /// <returns>A 16-bit signed integer equivalent to the binary string.</returns>
        public static short BinaryToShort(string bin)
        {
            // Exactly 16 digits with a leading '1' give a negative value; shorter strings are
            // always positive.
            return Convert.ToInt16(bin, 2);
        }

        /// <summary>
        /// Converts a binary string to Int.
        /// </summary>
        /// <param name="bin">the string to be converted</param>
        /// <returns>A 32-bit signed integer equivalent to the binary string.</returns>
        public static int BinaryToInt(string bin)
        {
            return Convert.ToInt32(bin, 2);
        }

        /// <summary>
        /// Converts a binary string to decimal.
        /// </summary>
        /// <param name="bin">the string to be converted</param>
        /// <returns> decimal number equivalent to the binary string.</returns>
        public static int BinaryToDecimal(string bin)
        {
            // The 64-bit parse is cast to int, so only strings of up to 31 digits keep their value
            // unchanged; an empty string throws.
            return (int)Convert.ToInt64(bin, 2);
        }

        /// <summary>
        /// Converts a binary string to hexadecimal format.
        /// </summary>
        /// <param name="binary">The binary string to be converted.</param>
        /// <returns>Hexadecimal equivalent of the binary string</returns>
        public static string BinaryToHex(string binary)
        {

            // Each 8 digits become one two-digit uppercase hex byte.
            StringBuilder result = new StringBuilder(binary.Length / 8 + 1);

            int mod4Len = binary.Length % 8;
            if (mod4Len != 0)
            {
                // Short input is padded on the left, so "101" becomes "00000101" and then "05".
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
        /// Converts a byte array to string format.
        /// </summary>
        /// <param name="ba">The byte array to be converted.</param>
        /// <returns>String equivalent of the provided byte array</returns>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Converts a hexadecimal string to a byte array.
        /// </summary>
        /// <param name="hex">The hexadecimal string to be converted.</param>
        /// <returns>A byte array equivalent of the provided hexadecimal string.</returns>
        public static byte[] HexaToByteArray(string hex)
        {
            // Each pair of characters becomes one byte: "12AB" gives 0x12, 0xAB. An odd length
            // makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                            .Where(x => x % 2 == 0)
                            .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                            .ToArray();
        }

        /// <summary>
        /// Converts a decimal value to its binary string.
        /// </summary>
        /// <param name="Decimal">The decimal value to be converted.</param>
        /// <returns>String representation of the decimal value.</returns>
        public static string DecimalToBinary(long Decimal)
        {
            long remainder;
            string binary = "";

            while (true)
            {
                // Zero and negative input skip the loop and give "0". Output has no leading zeros:
                // 10 gives "1010".
                if (Decimal > 0)
                {
                    remainder = Decimal % 2;
                    Decimal /= 2;
                    // Digits are collected least significant first and reversed at the end.
                    binary += remainder.ToString();
                    continue;
                }
                else
                {
                    if (!string.IsNullOrEmpty(binary))
                    {
                        char[] charArray = binary.ToCharArray();
                        Array.Reverse(charArray);
                        binary = new string(charArray);
                        return binary;
                    }
                    else
                    {
                        //No Value Found
                        binary = "0";
                        return binary;
                    }

                }
            }


        }

        /// <summary>
        /// Converts an int value to an ushort 
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <returns>Nullable ushort, if the value is valid, returns the ushort. Otherwise returns null</returns>
        static ushort? ConvertIntToUshorSigned(object value)
        {
            // Only -32768..32767 is accepted; larger text such as "40000" gives null rather than
            // wrapping.
            if (short.TryParse(value.ToString(), out short v))
            {
                ushort hold = 0;
                if (v < 0)
                {
                    // Two's complement in 16 bits: -1 gives 65535 and -32768 gives 32768.
                    hold = (ushort)(ushort.MaxValue + v + 1);
                }
                else if (!ushort.TryParse(value.ToString(), out hold))
                {
                    return null;
                }
                return hold;
            }
            return null;
        }

        /// <summary>
        /// Updates an ushort with a value in a specific bit.
        /// </summary>
        /// <param name="ushortToUpdate">Ushort to update.</param>
        /// <param name="valRet">Value to write.</param>
        /// <param name="bit">Bit to copy the value.</param>
        /// <returns></returns>
        static ushort UpdateUShortWithBit(ushort ushortToUpdate, object valRet, int bit)
        {
            bool valBool;
            ushort ret;
            string strUshortToWrite;
            char valToReplace;

            // valRet must be a string, or the cast throws. Text other than "1", "0", "true" or
            // "false" writes 0.
            if ((string)valRet == "1")
                valBool = true;
            else if ((string)valRet == "0")
                valBool = false;
            else
                bool.TryParse((string)valRet, out valBool);

            string ushortBinary = DecimalToBinary(ushortToUpdate);
            strUshortToWrite = "";

            //Fill with zeros until the bit exists
            while (ushortBinary.Length - 1 < bit)
            {
                ushortBinary = "0" + ushortBinary;
            }

            for (int i = ushortBinary.Length; i > 0; i--)
            {
                // Position i counts from the left, and i == Length - bit picks bit "bit" counted
                // from the least significant end. With bit 3 set on 0, the result is "1000", which
                // is 8.
                if (i == ushortBinary.Length - bit)
                {
                    strUshortToWrite = (valBool ? 1 : 0).ToString() + strUshortToWrite;
                }
                else
                {
                    valToReplace = ushortBinary[i - 1];
                    strUshortToWrite = valToReplace.ToString() + strUshortToWrite;
                }
            }

            // Bits beyond 15 would be kept in the string but make the ushort cast drop them.
            ret = (ushort)BinaryToDecimal(strUshortToWrite);
            return ret;
        }

        /// <summary>
        /// Trades the two bytes inside each 16-digit register, keeping register order: 0x1234,
        /// 0x5678 become 0x3412, 0x7856. Both strings must have at least 16 characters, or
        /// Substring throws.
        /// </summary>
        static void ChangeByteSwap(ref string first, ref string second)
        {
            string[] firstC = new string[2];
            string[] secondC = new string[2];
            //Split the byte in 2
            firstC[0] = first.Substring(0, 8);
            firstC[1] = first.Substring(8, 8);
            secondC[0] = second.Substring(0, 8);
            secondC[1] = second.Substring(8, 8);

            //Return them reversed (swap)
            first = firstC[1] + firstC[0];
            second = secondC[1] + secondC[0];
        }
    }



}
