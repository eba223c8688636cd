using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// Position of a cell of a matrix grid (row and column of the displayed data grid); a
    /// dictionary key by value.
    /// </summary>
    public struct CellKey
    {
        public int Row;
        public int Column;
    }

    /// <summary>
    /// What a matrix grid keeps per cell at run time.
    /// </summary>
    public static class CellEvents
    {
        /// <summary>
        /// The tag property shown in a cell and the cell's position. The grid subscribes the
        /// property and, on its events, writes the new value into the cell at Position.
        /// </summary>
        public class CellValue
        {
            public ITagProperty ValueParam { get; set; }

            public CellKey Key { get; set; }

            /// <summary>Same as Key.</summary>
            public CellKey Position => Key;

            /// <summary>Same as ValueParam.</summary>
            public ITagProperty Tag => ValueParam;

            /// <summary>Same as ValueParam.</summary>
            public ITagProperty TagProperty => ValueParam;
        }
    }
}
