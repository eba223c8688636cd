using System.IO;

namespace MibSharp
{
    /// <summary>
    /// Represents a file location.
    /// </summary>
    [System.Serializable]
    public class FileLocation
    {
        private string fileName;

        private int lineNumber;

        private int columnNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLocation"/> class.
        /// </summary>
        /// <param name="file">File name.</param>
        public FileLocation(string file)
            : this(file, -1, -1)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FileLocation"/> class.
        /// </summary>
        /// <param name="file">File name.</param>
        /// <param name="line">Line number.</param>
        /// <param name="column">Column number.</param>
        public FileLocation(string file, int line, int column)
        {
            fileName = file;
            // Values below -1 are clamped to -1, which marks an unknown position. For example, a
            // line of -7 is stored as -1.
            lineNumber = ((line < -1) ? (-1) : line);
            columnNumber = ((column < -1) ? (-1) : column);
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        public string File => fileName;

        /// <summary>
        /// Gets the line number.
        /// </summary>
        public int LineNumber => lineNumber;

        /// <summary>
        /// Gets the column number.
        /// </summary>
        public int ColumnNumber => columnNumber;

        /// <summary>
        /// Reads a line from the file.
        /// </summary>
        /// <returns>Line read.</returns>
        public string ReadLine()
        {
            string result;
            // A missing file name or unknown line yields null rather than an exception.
            if (fileName == null)
            {
                result = null;
            }
            else if (lineNumber < 0)
            {
                result = null;
            }
            else
            {
                using StreamReader streamReader = System.IO.File.OpenText(fileName);
                // Lines are numbered from 1. A line number of 0 still reads the first line,
                // because the loop below never runs.
                int num = 1;
                int character;
                // This skips characters up to the target line. A line number of 3 consumes two
                // newlines before reading. If the file is shorter, the read stops at end of file
                // and ReadLine returns null.
                while (num < lineNumber && (character = streamReader.Read()) >= 0)
                {
                    // Only '\n' advances the count, so a '\r' before it is skipped as an ordinary
                    // character.
                    if (character == 10)
                    {
                        num++;
                    }
                }
                result = streamReader.ReadLine();
            }
            return result;
        }

        /// <summary>
        /// Returns a friendly written version of the object.
        /// </summary>
        /// <returns>Friendly version of the object.</returns>
        public override string ToString()
        {
            return "File: " + fileName + ", Line: " + lineNumber + ", Column: " + columnNumber;
        }
    }
}
