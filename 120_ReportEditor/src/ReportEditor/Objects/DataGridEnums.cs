namespace ReportEditor.Objects
{
    /// <summary>
    /// Horizontal placement of a data grid on the page; the option index of RDataGrid.DataGridAlignment
    /// (0 left, 1 center, 2 right, as the figure anchors are read back).
    /// </summary>
    public enum DataGridAlignmentEnum
    {
        Left,
        Center,
        Right
    }
}

namespace Editors.PropertyObjects
{
    /// <summary>
    /// Option values of the data grid settings that are stored as plain ints.
    /// </summary>
    public static class EnumEdit
    {
        /// <summary>
        /// PropDataGridConfig.GridLinesVisibility: 0 all lines, 1 horizontal only, 2 vertical only,
        /// 3 none (a non-zero value drops the table border in the html export).
        /// </summary>
        public static class GridLinesEnum
        {
            public const int Alle = 0;
            public const int Horizontal = 1;
            public const int Vertical = 2;
            public const int Keine = 3;
        }
    }
}
