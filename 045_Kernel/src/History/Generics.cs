namespace Kernel
{
    /// <summary>
    /// Values the history engine compares HistoryItem.HistoryType with.
    /// </summary>
    public static class Generics
    {
        /// <summary>
        /// PI: the history files of the product's own format; DB: a database.
        /// </summary>
        public static class HistoryType
        {
            public const int PI = 0;
            public const int DB = 1;
        }
    }
}
