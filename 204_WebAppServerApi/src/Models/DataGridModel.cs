/*
 * Groups grid request settings as settable properties: connection item, query, filter, ordering,
 * integer MaxColumns, Offset and DataGridType values, a date range, CSV path and separator, and
 * column and header text; it does no work itself.
 */
namespace WebAppServerApi.Models
{
    public class DataGridModel
    {
        public string ConnectionItem { get; set; }
        public string Query { get; set; }
        public string Filter { get; set; }
        public int MaxColumns { get; set; }
        public int Offset { get; set; }
        public int DataGridType { get; set; }
        /// <summary>
        /// Both dates are plain strings, so this type checks no format or order between them.
        /// </summary>
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string DateTimeFields { get; set; }
        public string CsvPath { get; set; }
        public string CsvSeparator { get; set; }
        public string TagError { get; set; }
        public string OrderBy { get; set; }
        public string ColumnsInfo { get; set; }
        public string Headers { get; set; }
        /// <summary>
        /// IsRelativePath is a string rather than a bool.
        /// </summary>
        public string IsRelativePath { get; set; }
    }
}
