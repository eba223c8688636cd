namespace WebAppServerApi.Models
{
    /// <summary>
    /// Request body for reading or writing a text file. Strings default to null and Overwrite to
    /// false when left out of the request.
    /// </summary>
    public class ReadWriteModel
    {
        private string filePath;
        private string pathName;
        private bool overwrite;
        /// <summary>
        /// Line is an int defaulting to 0 when omitted, and any value, negative included, is
        /// accepted here.
        /// </summary>
        private int line;
        private string text;
        /// <summary>
        /// Gets or sets the file path.
        /// </summary>
        /// <value>The file path.</value>
        public string FilePath { get => filePath; set { filePath = value; } }
        /// <summary>
        /// Gets or sets the name of the path.
        /// </summary>
        /// <value>The name of the path.</value>
        public string PathName { get => pathName; set { pathName = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ReadWriteModel"/> is overwrite.
        /// </summary>
        /// <value><c>true</c> if overwrite; otherwise, <c>false</c>.</value>
        public bool Overwrite { get => overwrite; set { overwrite = value; } }
        /// <summary>
        /// Gets or sets the line.
        /// </summary>
        /// <value>The line.</value>
        public int Line { get => line; set { line = value; } }
        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get => text; set { text = value; } }
    }
}
