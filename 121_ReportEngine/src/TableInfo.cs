/*
 * Holds one table's settings as plain mutable properties: column widths, row and column counts, a
 * two-dimensional array of cell text, grid-line visibility and a WPF horizontal anchor.
 */
namespace ReportEngine
{
    using System.Windows;
    public class TableInfo
    {
        /// <summary>
        /// Setters store values as given; nothing here keeps ColumnWidth's length or CellContent's
        /// dimensions in step with ColumnsCount and RowsCount.
        /// </summary>
        private double[] _columnWidth; private int columnscount; private int rowscount; private string[,] cellcontent; private bool gridVisible; private FigureHorizontalAnchor alignment;

        public double[] ColumnWidth {
            get => _columnWidth; set => _columnWidth = value;
        }

        public int ColumnsCount {
            get => columnscount; set => columnscount = value;
        }

        public int RowsCount {
            get => rowscount; set => rowscount = value;
        }

        public string[,] CellContent {
            get => cellcontent; set => cellcontent = value;
        }

        public bool GridVisible {
            get => gridVisible; set => gridVisible = value;
        }

        public FigureHorizontalAnchor Alignment {
            get => alignment; set => alignment = value;
        }

        /// <summary>
        /// Leaves the arrays null and the counts zero until a caller sets them.
        /// </summary>
        public TableInfo() { }
    }
}
