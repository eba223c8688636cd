using System;
using System.Collections.Generic;

namespace MibSharp
{
    /// <summary>
    /// The errors and warnings met while loading MIB files.
    /// </summary>
    public class MibLoaderLog
    {
        private readonly List<string> entries = new List<string>();

        public int ErrorCount { get; private set; }

        public IList<string> Entries => entries;

        public void AddError(FileLocation location, string message)
        {
            ErrorCount++;
            entries.Add("Error: " + location + ": " + message);
        }

        public void AddWarning(FileLocation location, string message)
        {
            entries.Add("Warning: " + location + ": " + message);
        }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, entries);
        }
    }
}
