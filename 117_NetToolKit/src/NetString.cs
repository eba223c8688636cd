using System;
using System.Windows.Forms;
using System.IO;
using System.Text;
using System.Globalization;
using Microsoft.Win32;

namespace NetToolKit {
  /// <summary> 
  /// Provides conversion to standard base64 encoding             
  /// </summary> 
  public class NetString 
  { 
    /// <summary> 
    /// Maps a string to an ASCII byte array 
    /// </summary> 
    /// <param name="source"></param> 
    /// <returns></returns> 
    public static byte[] StringToByteArray(string source) 
    { 
      // ASCII maps one char to one byte, so the array length equals the string length. Characters
      // outside ASCII come out as '?'.
      byte[] bytes = new Byte[source.Length]; 
      ASCIIEncoding.ASCII.GetBytes(source.ToCharArray(), 0, source.Length, bytes, 0);
      return bytes; 
    } // StringToByteArray() 

    /// <summary> 
    /// Maps a base64 string to a byte array 
    /// </summary> 
    /// <param name="source"></param> 
    /// <returns></returns> 
    public static byte[] String64ToByteArray(string source) 
    { 
     // Throws FormatException when the input is not valid base64.
     return Convert.FromBase64String(source);
    } // String64ToByteArray()

    /// <summary> 
    /// Maps a byte array to an ASCII string 
    /// </summary> 
    /// <param name="bytes"></param> 
    /// <returns></returns> 
    public static string ByteArrayToString(byte[] bytes) 
    { 
      if(bytes == null) {return null; }
      // Bytes above 0x7F decode as '?'.
      ASCIIEncoding enc = new ASCIIEncoding();
      return enc.GetString(bytes);
    } // ByteArrayToString() 

	    /// <summary> 
    /// Maps a byte array to a base64 string 
    /// </summary> 
    /// <param name="bytes"></param> 
    /// <returns></returns> 
    public static string ByteArrayTo64String(byte[] bytes) 
    { 
      if(bytes == null) {return null; }
      return Convert.ToBase64String(bytes);
    } // ByteArrayTo64String() 

	/// <summary>
	/// will append a backslash to the given path, if need be
	/// </summary>
	/// <param name="sPath">path to be appended to</param>
	/// <returns>appended string</returns>
	public static string AppendBackslash(string sPath)
	{
		if (sPath == null || sPath.Length == 0)
			return (sPath);
		if (sPath.EndsWith("\\") == true)
			return (sPath);
		// PadRight by one adds exactly one backslash.
		sPath = sPath.PadRight(sPath.Length+1, '\\');
		return (sPath);
	}
	///<summary>
	///Get last directory name directory name in a path.<br>
	/// if the path does not end with a slash, the last slash should have a filename<br>
	/// if it ends iwth a slash it's the directory itself
	///</summary>
	///<param name="path">the path to be analyzed</param>
	///<returns>filename or the dir name - empty on failure</returns>
	public static string GetLastDirectoryName(string path)
	{
		string sDirName = String.Empty;
		string  sFullPath;
		try
		{
			// GetFullPath is used only to reject invalid paths. The name is taken from the path as
			// given.
			sFullPath = System.IO.Path.GetFullPath(path);
		}
		catch
		{
			return (sDirName);
		}
		if (sFullPath == String.Empty)
			return (sDirName);
		// Trailing backslashes are trimmed, so "C:\a\b\" gives "b". A path with no backslash is
		// returned whole, because LastIndexOf gives -1.
		if (path.EndsWith("\\") == true)
			path = path.TrimEnd(@"\".ToCharArray()); 
		
		// remove the last part of the path
		int nLastSlash = path.LastIndexOf(@"\", path.Length);
		sDirName = path.Remove(0, nLastSlash+1);
		return (sDirName);
		
	}
	///<summary>reverses a string</summary>
	public static string Reverse(string source)
	{
		char[] reversedArr = new char[source.Length];
		int c =0;
		for (int i = source.Length - 1; i >= 0; i--, c++)
		{
			reversedArr[c] = source[i];
		}
		string reversedSource = new string(reversedArr);
		return (reversedSource);
	}

	/// <summary>
	/// Checks to see if this string is a numeric converible to Double
	/// <returns>true on success, false on invalid</returns>
	/// </summary>
	public static bool IsDoubleString(string source)
	{
		double dblValue;
		try
		{
			// en-US is fixed so that '.' is always the decimal point and ',' the thousands
			// separator. "1,234.5" parses regardless of the machine's locale.
			CultureInfo culture = new CultureInfo("en-US");
			return (Double.TryParse(source, NumberStyles.Number, culture, out dblValue));
		}
		catch ( System.Exception )
		{
			return (false);
		}
	}
	/// <summary>
	/// gets the Double value of a string
	/// </summary>
	public static bool GetDoubleValue(string source, ref double doubleValue)
	{
		CultureInfo culture = new CultureInfo("en-US");
		return (Double.TryParse(source, NumberStyles.Number, culture, out doubleValue));
	}
	/// <summary>
	/// Checks to see if this string is a numeric converible to int32
	/// <returns>true on success, false on invalid</returns>
	/// </summary>
	public static bool IsIntegerString(string source)
	{
		int intValue;
		CultureInfo culture = new CultureInfo("en-US");
		// This parses as an int32, so "2.5" and out-of-range values do not count as integer strings.
		return (int.TryParse(source, NumberStyles.Number, culture, out intValue));
	}
	/// <summary>
	/// gets the int32 value of a string
	/// </summary>
	public static bool GetIntegerValue(string source, ref int intValue)
	{
		CultureInfo culture = new CultureInfo("en-US");
		double dblValue = 0;
		bool bRetVal = Double.TryParse(source, NumberStyles.Number, culture, out dblValue);
		// The cast truncates towards zero, so 3.9 gives 3. On a failed parse, intValue becomes 0.
		intValue = (int) dblValue;
		return (bRetVal);
	}
    // converts a memory stream to a string
    public static string MemoryStreamToString(MemoryStream stream)
    {
        if (stream == null)
            return("");
        // convert it back to a byte array
        ASCIIEncoding encoding=new ASCIIEncoding();
        // Rewinds first so the whole stream is read whatever its current position. Bytes are read
        // as ASCII.
        stream.Position = 0;
        StreamReader sr = new StreamReader(stream, encoding);
        char[] charArray = new char[stream.Length];
        sr.Read(charArray, 0, (int) stream.Length);
        string mystring = new string(charArray);
        return(mystring);
    }
}
// define an extension method
public static class NetStringExtensions
{
	///<summary>
	/// Contains calls string.IndexOf with the right type of string case comparison
	/// </summary>
    public static bool Contains(this string source, string toCheck, StringComparison comp)
    {
		if (String.IsNullOrEmpty(toCheck))
			return (true);
		if (String.IsNullOrEmpty(source))
			return (false);
		return source.IndexOf(toCheck, comp) >= 0;
    }
}
}
