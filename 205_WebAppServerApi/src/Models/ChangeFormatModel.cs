namespace WebAppServerApi.Models
{
    /// <summary>
    /// Represents a model for the change format functionality.
    /// </summary>
    public class ChangeFormatModel
    {
        /// <summary>
        /// Gets or sets the name of the report file.
        /// </summary>
        public string ReportFileName { get; set; }

        /// <summary>
        /// Gets or sets the new format.
        /// </summary>
        public string NewFormat { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to delete.
        /// </summary>
        public bool Delete { get; set; }
    }
}
