/*
 * Reads and writes fields in separator-delimited text lines, with a comma as the default
 * separator. The static methods work on a raw string. Each call splits the string again, picks or
 * replaces one position, converts between text and int, byte, double, DateTime or bool, and
 * returns the value or the rebuilt line. The instance form splits once in its constructor, joins
 * quoted pieces back together, keeps the fields in a list that can be read, padded, removed from
 * and joined again by ToString. A pair of trigger helpers swaps quotes, separators and line breaks
 * with placeholder words and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Kernel.Helpers
{
    public class StringLine
    {
        /// <summary>
        /// Parsed fields in order. Quoted fields keep their surrounding quote characters.
        /// </summary>
        private IList<string> _elements;
        /// <summary>
        /// Separator used both to split the source and to join the fields in ToString.
        /// </summary>
        private char _sep;

        public static double GetElementDouble(string source,int index)
        {
            return GetElementDouble(source, index, ',');
        }
        public static double GetElementDouble(string source, int index,char sep)
        {
            double num;
            string val = GetElement(source, index,sep);
            if (val.Length == 0) return 0;
            try
            {
                num = Convert.ToDouble(val);
            }
            catch (Exception){
                num = 0;
            }
            return num;
        }

        public static int GetElementInt(string source, int index)
        {
            return GetElementInt(source, index, ',');
        }
        /// <summary>
        /// Any text that is not a whole number in Int32 range, such as "12.5", "abc" or
        /// "99999999999", comes back as 0.
        /// </summary>
        public static int GetElementInt(string source, int index, char sep)
        {
            string val = GetElement(source, index, sep);
            if (val.Length == 0) return 0;
            int num;
            try
            {
                num = Convert.ToInt32(val);
            }
            catch (Exception){
                num = 0;
            }
            
            return num;
        }
        public static int GetElementByte(string source, int index)
        {
            return GetElementInt(source, index, ',');
        }
        /// <summary>
        /// Convert.ToByte accepts only whole numbers 0 to 255, so "256" or "-1" give 0.
        /// </summary>
        public static byte GetElementByte(string source, int index, char sep)
        {
            string val = GetElement(source, index, sep);
            if (val.Length == 0) return 0;
            Byte num;
            try
            {
                num = Convert.ToByte(val);
            }
            catch (Exception)
            {
                num = 0;
            }

            return num;
        }

        public static DateTime GetElementDateTime(string source, int index)
        {
            return GetElementDateTime(source, index, ',');
        }
        /// <summary>
        /// A missing or unparsable field gives default(DateTime), the minimum date, so callers can
        /// test for that value.
        /// </summary>
        public static DateTime GetElementDateTime(string source, int index,char sep)
        {
            DateTime num = DateTime.Now;
            string val = GetElement(source, index, sep);
            if (val.Length == 0)
                num = default(DateTime);
            else {
                try
                {
                    num = Convert.ToDateTime(val);
                }catch (Exception){
                    num = default(DateTime);
                }
            }
            
            return num;
        }

        public static bool GetElementBool(string source, int index)
        {
            return GetElementBool(source, index, ',');
        }
        /// <summary>
        /// Convert.ToBoolean accepts "true" or "false" in any case. Any other text, such as "1" or
        /// "yes", falls to false.
        /// </summary>
        public static bool GetElementBool(string source, int index,char sep)
        {
            bool num = false;
            string val = GetElement(source, index,sep);
            if (val.Length == 0) return false;
            try
            {
                num = Convert.ToBoolean(val);
            }
            catch (Exception) { }
            return num;
        }

        public static string GetElement(string source, int index)
        {
            return GetElement(source, index, ',');
        }
        /// <summary>
        /// Unlike the constructor, this does no quote handling, so a quoted field holding the
        /// separator counts as several positions. A null source or an index past the last field
        /// gives "".
        /// </summary>
        public static string GetElement(string source, int index,char sep)
        {
            if (source != null)
            {
                // StringSplitOptions.None keeps empty pieces so positions stay aligned: in "a,,c",
                // index 2 is "c".
                var values = source.Split(sep, StringSplitOptions.None);
                
                if (index < values.Length)
                    return values[index];
            }
            return "";
        }


        public static string SetElementInt(string source, int index, int val)
        {
            return SetElement(source, index, val.ToString());
        }
        public static string SetElementInt(string source, int index, int val,char sep)
        {
            return SetElement(source, index, val.ToString(),sep);
        }
        public static string SetElementByte(string source, int index, byte val, char sep)
        {
            return SetElement(source, index, val.ToString(), sep);
        }

        public static string SetElementDateTime(string source, int index, DateTime val)
        {
            return SetElement(source, index, val.ToString());
        }
        public static string SetElementDateTime(string source, int index, DateTime val,char sep)
        {
            return SetElement(source, index, val.ToString(),sep);
        }

        public static string SetElementBool(string source, int index, bool val)
        {
            return SetElement(source, index, val.ToString());
        }
        public static string SetElementBool(string source, int index, bool val,char sep)
        {
            return SetElement(source, index, val.ToString(), sep);
        }
        public static string SetElementDouble(string source, int index, double val)
        {
            return SetElement(source, index, val.ToString());
        }
        public static string SetElementDouble(string source, int index, double val,char sep)
        {
            return SetElement(source, index, val.ToString(), sep);
        }

        public static string SetElement(string source, int index, string val)
        {
            return SetElement(source, index, val,',');
        }
        public static string SetElement(string source, int index, string val,char sep)
        {
            // A null source is treated as a line with one empty field, so setting index 0 on null
            // yields just the value.
            var elements = source != null ? source.Split(sep, StringSplitOptions.None) : new string[] { "" };
            // The result is long enough to hold both the existing fields and the target index. For
            // example, "a,b" with index 4 gives max1 = 4 and the output "a,b,,,x" when val is "x".
            int max1 = Math.Max(elements.Length - 1, index);
            StringBuilder res = new StringBuilder();
            for(int i = 0; i <= max1; i++){
                if (i != index)
                {
                    if (i < elements.Length)
                        res.Append(elements[i]);
                    else
                        res.Append("");
                }
                else
                    res.Append(val);

                // The separator goes between fields only, never after the last one.
                if (i < max1)
                    res.Append(sep);
            }
            return res.ToString();
        }

        public StringLine()
        {
            _elements = new List<string>();
            _sep = ',';
        }
        public StringLine(char sep)
        {
            _elements = new List<string>();
            _sep = sep;
        }
        public StringLine(string source):this(source,',')
        {
        }

        /// <summary>
        /// Splits on the separator, then rebuilds fields that began with a double quote and were
        /// cut apart because they contained the separator. For example, 1,"a,b",2 becomes the three
        /// fields 1, "a,b" and 2, with the quotes kept. Text still pending when the pieces run out
        /// is not added.
        /// </summary>
        public StringLine(string source, char sep)
        {
            _sep = sep;
            _elements = new List<String>();
            if (source != null)
            {
                string tstring = string.Empty;

                string[] elements = source.Split(sep);

                 bool firstt = true;
                for (int i = 0; i < elements.Length; i++)
                {
                    string val = elements[i];
                    // When firstt is true, no quoted group is open. When it is false, tstring
                    // holds the group gathered so far.
                    if (firstt)
                    {
                        if (val.StartsWith("\""))
                        {
                            // A piece that is only a quote character opens a group. The
                            // one-character check stops it from also counting as its own closing
                            // quote.
                            if (val.Length > 1)
                            {
                                // A piece that both starts and ends with a quote, like "a", is
                                // already complete and is stored as is.
                                if (val.EndsWith("\"")){
                                    tstring = val;
                                    _elements.Add(tstring);
                                    tstring = string.Empty;
                                } else {
                                    tstring = val;
                                    firstt = false;
                                }
                               
                            }
                            else
                            {
                                tstring = val;
                                firstt = false;
                            }
                                
                        }
                        else
                        {
                            
                            tstring = val;
                            _elements.Add(tstring);
                            tstring = string.Empty;
                        }
                    }
                    else
                    {
                        // Inside an open group, a new piece that starts with a quote replaces the
                        // pending text instead of being appended to it. It closes the group at
                        // once if it also ends with a quote.
                        if (val.Length > 1 && val.StartsWith("\""))
                        {
                            tstring = val;
                            if (val.EndsWith("\""))
                            {
                                _elements.Add(tstring);
                                tstring = string.Empty;
                                firstt = true;
                            }
                            continue;
                        }
                        // The separator removed by Split is put back, so the field matches its
                        // original text.
                        tstring = tstring + _sep.ToString() + val;
                        // A piece ending with a quote closes the group and stores the joined
                        // field.
                        if (val.EndsWith("\""))
                        {
                            _elements.Add(tstring);
                            tstring = string.Empty;
                            firstt = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Number of stored fields. It counts padding added by SetElement.
        /// </summary>
        public int Count
        {
            get
            {
                if (_elements != null)
                    return _elements.Count;
                else
                    return 0;
            }
        }

        public double GetElementDouble(int index)
        {
            double num;
            string val = GetElement(index);
            if (val.Length == 0) return 0;
            try
            {
                num = Convert.ToDouble(val);
            }
            catch (Exception){
                num = 0;
            }
            
            return num;
            
        }

        public int GetElementInt(int index)
        {
            int num;
            string val = GetElement(index);
            if (val.Length == 0) return 0;
            try
            {
                num = Convert.ToInt32(val);
            }catch (Exception){
                num = 0;
            }
            
            return num;
        }

        public bool GetElementBool(int index)
        {
            bool num = false;
            string val = GetElement(index);

            if (val.Length == 0) return false;
            try
            {
                num = Convert.ToBoolean(val);
            }
            catch (Exception) { }
            return num;
        }

        /// <summary>
        /// An index past the end gives "" rather than throwing, matching the static GetElement.
        /// </summary>
        public string GetElement(int index)
        {
            if (_elements != null)
            {
                if (index < _elements.Count)
                    return _elements[index];
                else
                    return "";
            }
            else
                return "";
        }

        public void SetElementInt(int index, int val)
        {
            SetElement(index, val.ToString());
        }
        public void SetElementDouble(int index, double val)
        {
            SetElement(index, val.ToString());
        }

        /// <summary>
        /// Pads the list with empty fields up to index, so setting index 3 on a two-field list
        /// stores "", then the value, for four fields in total.
        /// </summary>
        public void SetElement(int index, string val)
        {
            int num;
            for (num = _elements.Count; num <= index; num++)
            {
                _elements.Add("");
            }
            _elements[index] = val;
        }

        public void Add(string val)
        {
            _elements.Add(val);
        }

        public void Remove(int index)
        {
            // An index at or past the end is ignored.
            if (index < _elements.Count)
                _elements.RemoveAt(index);
        }

        /// <summary>
        /// Drops the first index fields from the front, or every field when fewer exist. Zero or a
        /// negative count removes nothing.
        /// </summary>
        public void RemoveElements(int index)
        {
            int i = 0;
            while (i < index)
            {
                if (_elements.Count > 0)
                    _elements.RemoveAt(0);
                i++;
            }
        }

        /// <summary>
        /// Joins the fields without adding quotes. Quoted fields keep theirs from parsing, so a
        /// line parsed by the constructor rebuilds to the same text.
        /// </summary>
        public override string ToString()
        {
            return String.Join(_sep, _elements);
        }

        /// <summary>
        /// Wraps the value in double quotes without changing the text inside. The constructor then
        /// keeps it as one field even if it holds the separator, unless an inner piece ends with a
        /// quote.
        /// </summary>
        public static string ExportWithQuotes(string value)
        {
            return "\"" + value + "\"";
        }
        

        public static string FormatExportTrigger(string value){
            if (value != null)
                return value.Replace("\"", "SVQuotes")
                    .Replace(",", "SVComma")
                    .Replace(";", "SVSemiComma")
                    .Replace("\n", "SVBarN")
                    .Replace("\r", "SVBarR")
                    .Replace("\u0013", "");
            else
                return "";
        }

        /// <summary>
        /// Turns the placeholder words from FormatExportTrigger back into their characters.
        /// "SVSemiComma" does not contain "SVComma", so the order of the replacements does not mix
        /// them up.
        /// </summary>
        public static string FormatImportTrigger(string value){
            if (value != null)
                return value.Replace("SVQuotes", "\"")
                    .Replace("SVComma", ",")
                    .Replace("SVSemiComma", ";")
                    .Replace("SVBarN", "\n")
                    .Replace("SVBarR", "\r");
            else
                return "";
        }
    }
}
