namespace Kernel.DataBaseHelper
{
    /// <summary>
    /// The rows of the product's own tables, whose member names are the tables' column names.
    /// </summary>
    public static class NativeObjects
    {
        /// <summary>
        /// A row of a history table.
        /// </summary>
        public class objHistory
        {
            public string tagValue;
            public int quality;
            public decimal ts;
            public string tsFormatted;
        }
    }
}
