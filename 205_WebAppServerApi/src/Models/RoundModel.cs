namespace WebAppServerApi.Models
{
    /// <summary>
    /// Class RoundModel.
    /// </summary>
    public class RoundModel
    {
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public double Value { get; set; }

        /// <summary>
        /// Gets or sets the digits.
        /// </summary>
        public int Digits { get; set; }

        /// <summary>
        /// Gets or sets the mode.
        /// </summary>
        public bool Mode { get; set; }

        /// <summary>
        /// Gets or sets the param.
        /// </summary>
        public string Param { get; set; }
    }
}
