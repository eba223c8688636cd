namespace WebAppServerApi.Models
{
    /// <summary>
    /// Represents a model for the Print functionality.
    /// </summary>
    public class PrintModel
    {
        /// <summary>
        /// Gets or sets the name of the report file.
        /// </summary>
        public string ReportFileName { get; set; }
    }
}
