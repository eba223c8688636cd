using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace NetToolKit
{
	/// <summary>
	/// Summary description for NetToolKitMisc.
	/// </summary>
    public class NetToolKitMisc
    {
		// random color
		public static System.Drawing.Color NetGetRandomColor()
		{
			// Next(255) yields 0 to 254 per channel.
			Random rnd = new Random((int) System.DateTime.Now.Ticks);
			System.Drawing.Color color = System.Drawing.Color.FromArgb(rnd.Next(255), rnd.Next(255), rnd.Next(255));
			return (color);
		}
		/// <summary>
		/// returns the number of lines in a string, encounterd by counting the number of \n's
		/// this fucntion does not check for mixed line endings and return a count of 1, 
		/// if the string is empty or has no new lines
		/// </summary>
		/// <param name="line">string to be analyzed</param>
		/// <returns></returns>
		public static int NetStringGetLineCount(string line)
		{
			// Counts '\n' plus one, so "a\nb" gives 2 and "" gives 1. A null string throws.
			int lines = 1;
			for (int i = 0, nLen = line.Length; i < nLen; i ++)
			{
				if (line[i] == '\n')
					lines ++;
			}
			return (lines);
		}
		public static short NetClamp(short Value, short MinLimit, short MaxLimit)
		{
			// If MinLimit exceeds MaxLimit, MaxLimit wins.
			return Math.Min(Math.Max(Value, MinLimit), MaxLimit);
		}
		public static double NetClamp(double Value, double MinLimit, double MaxLimit)
		{
			return Math.Min(Math.Max(Value, MinLimit), MaxLimit);
		}
		public static void GetScaleFactor(Size originalSize, Size newSize, out float scaleX, out float scaleY, bool stretch)
		{
			Rectangle originalRect = new Rectangle(new Point(0,0), originalSize);
			Size destinationSize = newSize;
			if (stretch == false)
			{// restrict aspect

				// Without stretch the destination keeps the original aspect by width, so scaleX
				// and scaleY come out nearly equal.
				destinationSize = NetRectangle.GetAspectSize(originalSize, newSize);
			}
			// scale it to the new rect
			float originalWidth = originalSize.Width;              //original width
			float originalHeight = originalSize.Height;             //original height

			float destinationWidth = destinationSize.Width;   //corresponding width in screen co-ordinates

			float destinationHeight = destinationSize.Height;   //corresponding height in screen co-ordinates

			scaleX = (destinationWidth / originalWidth);  //calculate horizontal scaling factor
			scaleY = (destinationHeight / originalHeight);  //same formula as above for the vertical factor

		}
		public static void PopulateCombo(ComboBox comboBox, string data)
		{
			char separator = ',';
			// Items are not trimmed and empty segments are kept. "a,,b" adds three items.
			string[] items = data.Split(separator);
			foreach (string s in items)
			{
				comboBox.Items.Add(s);
			}
		}

		public static object ReadRegistryKey(string Subkey, string key)
		{
			string sNoKey = "";
			try
			{
				// Reads under HKEY_LOCAL_MACHINE. A missing subkey returns "", while a missing
				// value returns null from GetValue.
				RegistryKey rkey2 = Registry.LocalMachine.OpenSubKey(Subkey);
				// check here
				if (rkey2 != null)
					return (rkey2.GetValue(key));
			}
			catch
			{
				throw;
			}
			return (sNoKey);
		}
    }
}
