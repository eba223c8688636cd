using System.Collections.Generic;

namespace ReportEditor.Utils
{
    /// <summary>
    /// The layout of a report's tables in body order, as ReportUtil.GetTablesInfo reads it from the
    /// document: each table's alignment ("Left", "Center", "Right") and its grid lines setting
    /// (0 keeps the border, any other value hides it).
    /// </summary>
    public class TablesInfo
    {
        public TablesInfo(List<string> aligns, List<int> gridLinesVisibility)
        {
            Aligns = aligns;
            GridLinesVisibility = gridLinesVisibility;
        }

        public List<string> Aligns { get; }

        public List<int> GridLinesVisibility { get; }
    }
}
