using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Kernel.Tag.Retentive
{
    /// <summary>
    /// The saved values of retentive tags, by tag name (case-insensitive). The file holds one
    /// "name TAB type TAB value" line per tag, values written in the invariant culture.
    /// </summary>
    public class RetentiveValue
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// The saved value of the tag, or null when none is saved.
        /// </summary>
        public object this[string tagName]
        {
            get
            {
                lock (values)
                    return tagName != null && values.TryGetValue(tagName, out object value) ? value : null;
            }
            set
            {
                lock (values)
                    values[tagName] = value;
            }
        }

        /// <summary>
        /// Reads the file; a missing or unreadable file gives an empty store.
        /// </summary>
        public static RetentiveValue Load(string path)
        {
            RetentiveValue result = new RetentiveValue();
            try
            {
                if (!File.Exists(path))
                    return result;
                foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length < 3)
                        continue;
                    Type type = Type.GetType(parts[1]);
                    string text = Unescape(string.Join("\t", parts, 2, parts.Length - 2));
                    result.values[parts[0]] = type == null || type == typeof(string)
                        ? text
                        : type == typeof(DateTime)
                            ? DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
                            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Writes every value to the file, creating its folder when missing.
        /// </summary>
        public void Save(string path)
        {
            StringBuilder sb = new StringBuilder();
            lock (values)
            {
                foreach (KeyValuePair<string, object> pair in values)
                {
                    if (pair.Value == null)
                        continue;
                    string text = pair.Value is DateTime date
                        ? date.ToString("o", CultureInfo.InvariantCulture)
                        : Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                    sb.Append(pair.Key).Append('\t').Append(pair.Value.GetType().FullName).Append('\t').Append(Escape(text)).Append('\n');
                }
            }
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
                Directory.CreateDirectory(folder);
            File.WriteAllText(path, sb.ToString(), Encoding.UTF8);
        }

        private static string Escape(string text) => text.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string text)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    char next = text[++i];
                    sb.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next);
                }
                else
                    sb.Append(text[i]);
            }
            return sb.ToString();
        }
    }
}
