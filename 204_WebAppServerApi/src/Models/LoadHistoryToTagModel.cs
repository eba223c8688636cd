namespace WebAppServerApi.Models
{
    /// <summary>
    /// Request body for loading history values into a tag. Its property names are lower camel case,
    /// so they match lower camel case JSON member names without relying on case-insensitive
    /// binding.
    /// </summary>
    public class LoadHistoryToTagModel
    {
        /// <summary>
        /// The start date is kept as a string and is not parsed here, so any format or text is
        /// accepted.
        /// </summary>
        private string startDateValue;
        /// <summary>
        /// daysCount is an int defaulting to 0 and may be negative, since no check is made here.
        /// </summary>
        private int daysCountValue;
        private string sourceTagNameValue;
        private string targetTagNameValue;
        /// <summary>
        /// A long, so counts above int.MaxValue (2147483647) still fit.
        /// </summary>
        private long numberOfValuesValue;
        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        /// <value>The start date.</value>
        public string startDate { get => startDateValue; set { startDateValue = value; } }
        /// <summary>
        /// Gets or sets the days count.
        /// </summary>
        /// <value>The days count.</value>
        public int daysCount { get => daysCountValue; set { daysCountValue = value; } }
        /// <summary>
        /// Gets or sets the name of the source tag.
        /// </summary>
        /// <value>The name of the source tag.</value>
        public string sourceTagName { get => sourceTagNameValue; set { sourceTagNameValue = value; } }
        /// <summary>
        /// Gets or sets the name of the target tag.
        /// </summary>
        /// <value>The name of the target tag.</value>
        public string targetTagName { get => targetTagNameValue; set { targetTagNameValue = value; } }
        /// <summary>
        /// Gets or sets the number of values.
        /// </summary>
        /// <value>The number of values.</value>
        public long numberOfValues { get => numberOfValuesValue; set { numberOfValuesValue = value; } }
    }
}
