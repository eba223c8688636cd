/*
 * Maps integer codes 1 through 9 to message strings in one static dictionary, which the static
 * constructor fills before the class is first used.
 */
using System.Collections.Generic;

namespace DorvaRex
{
	public class Errors
	{
		/// <summary>
		/// Reading a code outside 1–9 through the indexer throws KeyNotFoundException; TryGetValue
		/// avoids that.
		/// </summary>
		public static Dictionary<int, string> TableOfErrors;

		public Errors()
		{
		}

		static Errors()
		{
			Errors.TableOfErrors = new Dictionary<int, string>
			{
				{
					1,
					"Error..."
				},
				{
					2,
					"Exception on read..."
				},
				{
					3,
					"Exception on write..."
				},
				{
					4,
					"Exception on disconnect..."
				},
				{
					5,
					"Exception on connect..."
				},
				{
					6,
					"Error on connect..."
				},
				{
					7,
					"Error on read..."
				},
				{
					8,
					"Plataform is not supported"
				},
				{
					9,
					"Error on write..."
				}
			};
		}
	}
}
