/*
 * Converts values between the runtime types read from or written to a PLC and flat object lists,
 * and maps configuration strings to VarType and PlcDeviceType. ConvertToDataList spreads a scalar,
 * array or string into list entries, and ConvertListToValue rebuilds a scalar or array from such a
 * list for a given VarType. GetBitValues reads one bit from the BitConverter bytes of each value,
 * and MergeBitIntoValue writes one bit back into them. Every member is static and no state is
 * shared, so calls need no order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelsecProtocol.Mitsubishi;

namespace ValueConversion
{
	abstract class PlcValueConverter
	{
		/// <summary>
		/// Matching ignores case, because the text is lower-cased first. The length switch only
		/// picks which single literal to compare, so "Signed Word" becomes "signed word" (11 chars)
		/// and gives Word. Any other text gives NonSupport, and a non-string argument fails at the
		/// cast.
		/// </summary>
		public static VarType ParseVarType(object value)
		{
			string text = ((string)value).ToLower();
			switch (text.Length)
			{
				case 3:
					if (text == "bit")
					{
						return VarType.Bool;
					}
					break;
				case 5:
					if (text == "float")
					{
						return VarType.Real;
					}
					break;
				case 6:
					if (text == "string")
					{
						return VarType.String;
					}
					break;
				case 11:
					if (text == "signed word")
					{
						return VarType.Word;
					}
					break;
				case 12:
					if (text == "signed dword")
					{
						return VarType.Dword;
					}
					break;
				case 13:
					if (text == "unsigned word")
					{
						return VarType.UWord;
					}
					break;
				case 14:
					if (text == "unsigned dword")
					{
						return VarType.UDword;
					}
					break;
			}
			return VarType.NonSupport;
		}

		/// <summary>
		/// Codes of one or two characters are upper-cased and then matched, so "sm" gives
		/// SpecialRelay. A longer code, or an unmatched one, gives NonSupported.
		/// </summary>
		public static PlcDeviceType ParseDeviceType(object value)
		{
			string name = ((string)value).ToUpper();
			if (name.Length == 1)
			{
				switch (name[0])
				{
					case 'B': return PlcDeviceType.Link;
					case 'C': return PlcDeviceType.Counter;
					case 'D': return PlcDeviceType.DataRegister;
					case 'F': return PlcDeviceType.Backup;
					case 'L': return PlcDeviceType.Latch;
					case 'M': return PlcDeviceType.InternalRelay;
					case 'R': return PlcDeviceType.FileRegister;
					case 'S': return PlcDeviceType.StepRelay;
					case 'T': return PlcDeviceType.ProgrammableCurrentContactvalue;
					case 'W': return PlcDeviceType.Wait;
					case 'X': return PlcDeviceType.X;
					case 'Y': return PlcDeviceType.Y;
					case 'Z': return PlcDeviceType.Index;
				}
			}
			else if (name.Length == 2)
			{
				switch (name)
				{
					case "SB": return PlcDeviceType.LinkRe;
					case "SC": return PlcDeviceType.SpecialCounter;
					case "SD": return PlcDeviceType.LinkSpecialD;
					case "SM": return PlcDeviceType.SpecialRelay;
					case "SW": return PlcDeviceType.LinkSpecialW;
					case "TS": return PlcDeviceType.ProgrammableVoltageContactvalue;
					case "CS": return PlcDeviceType.CounterContact;
					case "ST": return PlcDeviceType.Retentive;
				}
			}
			return PlcDeviceType.NonSupported;
		}

		/// <summary>
		/// Casting a null value gives a null array, and the result is then a list holding one null
		/// entry, not an empty list. A value of another array type fails at the cast.
		/// </summary>
		private static List<object> ArrayToList<T>(object value)
		{
			List<object> result = new List<object>();
			T[] items;
			int index;
			items = (T[])value;
			if (items != null)
			{
				// A one-element array takes the else branch. An empty array takes the loop and
				// gives an empty list.
				if (items.Length != 1)
				{
					index = 0;
					while (index < items.Length)
					{
						result.Add(items[index]);
						index++;
					}
				}
				else
				{
					result.Add(items[0]);
				}
			}
			else
			{
				result.Add(null);
			}
			return result;
		}

		/// <summary>
		/// The switch compares the runtime type's short Name, so only the exact types listed match.
		/// Any other type, such as Double, gives a list holding one null, while a null value gives
		/// an empty list.
		/// </summary>
		public static List<object> ConvertToDataList(object value)
		{
			List<object> result = new List<object>();
			if (value != null)
			{
				string typeName = value.GetType().Name;
				switch (typeName)
				{
					case "Boolean":
						result.Add((bool)value);
						break;
					case "Boolean[]":
						return ArrayToList<bool>(value);
					case "UInt16":
						result.Add((ushort)value);
						break;
					case "UInt16[]":
						return ArrayToList<ushort>(value);
					case "UInt32":
						result.Add((uint)value);
						break;
					case "UInt32[]":
						return ArrayToList<uint>(value);
					case "Int16":
						result.Add((short)value);
						break;
					case "Int16[]":
						return ArrayToList<short>(value);
					case "Int32":
						result.Add((int)value);
						break;
					case "Int32[]":
						return ArrayToList<int>(value);
					case "Single":
						result.Add((float)value);
						break;
					case "Single[]":
						return ArrayToList<float>(value);
					case "String":
						{
							string text = value.ToString();
							int length = text.Length;
							if (length > 2)
							{
								// This is the length divided by two, rounded up. "ABCDE" (length
								// 5) gives 2 + 1 = 3 chunks: "AB", "CD", "E".
								int chunkCount = length / 2 + length % 2;
								for (int index = 0; index < chunkCount; index++)
								{
									string chunk;
									// Only the last chunk can be shorter. It takes two chars when
									// the length is even and one when it is odd.
									if (index == chunkCount - 1 && length % 2 == 0)
									{
										chunk = text.Substring(index * 2, 2);
									}
									else if (index == chunkCount - 1)
									{
										chunk = text.Substring(index * 2, 1);
									}
									else
									{
										chunk = text.Substring(index * 2, 2);
									}
									result.Add(chunk);
								}
							}
							else
							{
								// A string of at most two chars, including the empty string, is
								// kept whole as a single entry.
								result.Add(text);
							}
							break;
						}
					default:
						result.Add(null);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Each pass moves to the next byte and drops 8 from the index, so bit 11 becomes bit 3 of
		/// byte 1. The bytes are read in BitConverter order, which is low byte first on a
		/// little-endian machine.
		/// </summary>
		private static bool IsBitSet(object bytes, int bitIndex)
		{
			int byteIndex = 0;
			while (bitIndex > 7)
			{
				byteIndex++;
				bitIndex -= 8;
			}
			return (((byte[])bytes)[byteIndex] & (1 << bitIndex)) != 0;
		}

		/// <summary>
		/// A scalar gives one entry: its bit as a bool, or null when bitIndex is at or beyond the
		/// type's width. Arrays recurse once per element, so there is one entry per element. A null
		/// value gives an empty list, and a Boolean or other type gives a single null.
		/// </summary>
		public static List<object> GetBitValues(object value, int bitIndex)
		{
			List<object> result = new List<object>();
			byte[] bytes;
			if (value != null)
			{
				switch (value.GetType().Name)
				{
					case "UInt16":
						if (bitIndex < 16)
						{
							// Array cases are handled per element below, so only single values
							// are parsed here.
							bytes = BitConverter.GetBytes(ushort.Parse(value.ToString()));
							result.Add(IsBitSet(bytes, bitIndex));
						}
						else
						{
							result.Add(null);
						}
						break;
					case "Int16":
						if (bitIndex < 16)
						{
							bytes = BitConverter.GetBytes(short.Parse(value.ToString()));
							result.Add(IsBitSet(bytes, bitIndex));
						}
						else
						{
							result.Add(null);
						}
						break;
					case "UInt32":
						if (bitIndex < 32)
						{
							bytes = BitConverter.GetBytes(uint.Parse(value.ToString()));
							result.Add(IsBitSet(bytes, bitIndex));
						}
						else
						{
							result.Add(null);
						}
						break;
					case "Int32":
						if (bitIndex < 32)
						{
							bytes = BitConverter.GetBytes(int.Parse(value.ToString()));
							result.Add(IsBitSet(bytes, bitIndex));
						}
						else
						{
							result.Add(null);
						}
						break;
					case "Single":
						if (bitIndex < 32)
						{
							// The bits read here are the IEEE 754 pattern of the float, not its
							// numeric value. On a little-endian machine bit 31 is the sign, found
							// in byte 3, bit 7.
							bytes = BitConverter.GetBytes(float.Parse(value.ToString()));
							result.Add(IsBitSet(bytes, bitIndex));
						}
						else
						{
							result.Add(null);
						}
						break;
					case "String":
						if (bitIndex < 16)
						{
							char[] chars = value.ToString().ToCharArray();
							// Only the first two chars are encoded; a string shorter than two
							// chars is padded with zero bytes. A char outside ASCII gives more
							// than two UTF-8 bytes, and only bits of the first two bytes can be
							// read.
							bytes = System.Text.Encoding.UTF8.GetBytes(chars, 0, Math.Min(chars.Length, 2));
							if (bytes.Length < 2)
							{
								Array.Resize(ref bytes, 2);
							}
							result.Add(IsBitSet(bytes, bitIndex));
						}
						else
						{
							result.Add(null);
						}
						break;
					case "UInt16[]":
					case "Int16[]":
					case "UInt32[]":
					case "Int32[]":
					case "Single[]":
						foreach (object item in (Array)value)
						{
							result.AddRange(GetBitValues(item, bitIndex));
						}
						break;
					default:
						result.Add(null);
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// The value becomes bytes, one bit is set or cleared, and the bytes are read back as the
		/// same type. The result is null for a null value, an unsupported type, or a bitIndex at or
		/// beyond the width, and a Boolean comes back unchanged.
		/// </summary>
		public static object MergeBitIntoValue(object value, int bitIndex, int bitValue)
		{
			if (value == null)
			{
				return null;
			}
			string typeName = value.GetType().Name;
			byte[] bytes;
			int bitCount;
			switch (typeName)
			{
				case "Boolean":
					return value;
				case "UInt16":
					bytes = BitConverter.GetBytes(ushort.Parse(value.ToString()));
					bitCount = 16;
					break;
				case "Int16":
					bytes = BitConverter.GetBytes(short.Parse(value.ToString()));
					bitCount = 16;
					break;
				case "UInt32":
					bytes = BitConverter.GetBytes(uint.Parse(value.ToString()));
					bitCount = 32;
					break;
				case "Int32":
					bytes = BitConverter.GetBytes(int.Parse(value.ToString()));
					bitCount = 32;
					break;
				case "Single":
					bytes = BitConverter.GetBytes(float.Parse(value.ToString()));
					bitCount = 32;
					break;
				case "String":
					{
						char[] chars = value.ToString().ToCharArray();
						bytes = System.Text.Encoding.UTF8.GetBytes(chars, 0, Math.Min(chars.Length, 2));
						if (bytes.Length < 2)
						{
							Array.Resize(ref bytes, 2);
						}
						bitCount = 16;
						break;
					}
				default:
					return null;
			}

			if (bitIndex >= bitCount)
			{
				return null;
			}

			int byteIndex = 0;
			while (bitIndex > 7)
			{
				byteIndex++;
				bitIndex -= 8;
			}
			int mask = 1 << bitIndex;
			// The mask clears the target bit and then keeps only the lowest bit of bitValue. For
			// ushort 5 (bytes 05 00) with bitIndex 9 and bitValue 1, byte 1 gets bit 1 set, giving
			// 0x0205 = 517. A bitValue of 3 acts like 1, and a bitValue of 2 acts like 0.
			bytes[byteIndex] = (byte)((bytes[byteIndex] & ~mask) | ((bitValue << bitIndex) & mask));

			switch (typeName)
			{
				// A string comes back as the UInt16 built from its first two encoded bytes, not as
				// text.
				case "String":
				case "UInt16":
					return BitConverter.ToUInt16(bytes, 0);
				case "Int16":
					return BitConverter.ToInt16(bytes, 0);
				case "UInt32":
					return BitConverter.ToUInt32(bytes, 0);
				case "Int32":
					return BitConverter.ToInt32(bytes, 0);
				case "Single":
					return BitConverter.ToSingle(bytes, 0);
				default:
					return value;
			}
		}

		/// <summary>
		/// Each element goes through Convert.ChangeType, so numeric strings such as "12" are
		/// parsed. An element that cannot be converted to T makes the whole call throw.
		/// </summary>
		private static object ConvertListToArray<T>(List<object> items)
		{
			int count = items.Count;
			object[] source = items.ToArray();
			T[] result = new T[count];
			for (int index = 0; index < count; index++)
			{
				result[index] = (T)Convert.ChangeType(source[index], typeof(T));
			}
			return result;
		}

		/// <summary>
		/// A null or empty list gives null, one item gives a scalar and several items give an
		/// array. A VarType with no matching case also leaves the result null.
		/// </summary>
		public static object ConvertListToValue(List<object> items, VarType varType)
		{
			int count;
			bool[] flags;
			string text;
			int index;
			object result = null;
			if (items != null)
			{
				if (items.Count > 0)
				{
					if (items.Count == 1)
					{
						switch (varType)
						{
							case VarType.Bool:
								string single = items[0].ToString();
								// A one-char text reads "0" as false and any other single char as
								// true, so "1" gives true. Longer text must be "true" or "false"
								// in any case, as a Boolean's ToString gives, or bool.Parse
								// throws.
								if (single.Length == 1)
								{
									single = (single == "0") ? "false" : "true";
								}
								result = bool.Parse(single);
								break;
							case VarType.UWord:
								result = ushort.Parse(items[0].ToString());
								break;
							case VarType.Word:
								result = short.Parse(items[0].ToString());
								break;
							case VarType.UDword:
								result = uint.Parse(items[0].ToString());
								break;
							case VarType.Dword:
								result = int.Parse(items[0].ToString());
								break;
							case VarType.Real:
								result = float.Parse(items[0].ToString());
								break;
							case VarType.String:
								result = items[0].ToString();
								break;
						}
					}
					else
					{
						count = items.Count;
						// Several items with VarType.String match no case here, so two-char chunks
						// from ConvertToDataList are not joined back and the result stays null.
						switch (varType)
						{
							case VarType.Bool:
								flags = new bool[count];
								text = null;
								// Each element follows the same one-char and bool.Parse rules as
								// the single-item case.
								object[] source = items.ToArray();
								for (index = 0; index < count; index++)
								{
									text = source[index].ToString();
									if (text.Length == 1)
									{
										text = (text == "0") ? "false" : "true";
									}
									flags[index] = bool.Parse(text);
								}
								result = flags;
								break;
							case VarType.UWord:
								result = ConvertListToArray<ushort>(items);
								break;
							case VarType.Word:
								result = ConvertListToArray<short>(items);
								break;
							case VarType.UDword:
								result = ConvertListToArray<uint>(items);
								break;
							case VarType.Dword:
								result = ConvertListToArray<int>(items);
								break;
							case VarType.Real:
								result = ConvertListToArray<float>(items);
								break;
						}
					}
				}
			}
			return result;
		}
	}
}
