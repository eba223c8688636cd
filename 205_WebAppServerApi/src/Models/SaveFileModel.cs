namespace WebAppServerApi.Models
{
    /// <summary>
    /// Class SaveFileModel.
    /// </summary>
    public class SaveFileModel
    {
        /// <summary>
        /// Gets or sets the report file.
        /// </summary>
        public string ReportFile { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        public string Path { get; set; }
    }
}
