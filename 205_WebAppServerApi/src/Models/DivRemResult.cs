namespace WebAppServerApi.Models
{
    /// <summary>
    /// Divide and Remainder Result.
    /// </summary>
    public class DivRemResult
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        public long Result { get; set; }
    }
}
