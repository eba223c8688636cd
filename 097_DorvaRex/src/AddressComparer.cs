/*
 * Orders strings so integer-parsable ones compare by value ("9" before "10") and precede other
 * non-empty strings.
 */
using System;
using System.Collections.Generic;
namespace DorvaRex
{
	public class AddressComparer : IComparer<string>
	{
		public int Compare(string s1, string s2)
		{
			if (int.TryParse(s1, out var result))
			{
				if (int.TryParse(s2, out var result2))
				{
					return result.CompareTo(result2);
				}
				// A numeric s1 compares as an empty string, so it precedes any non-empty s2.
				return "".CompareTo(s2);
			}
			if (int.TryParse(s2, out var _))
			{
				return s1.CompareTo("");
			}
			return s1.CompareTo(s2);
		}
	}
}
