/*
 * Groups grid query settings in one mutable object with no behaviour, so nothing here is checked
 * or given a default beyond the language's null and 0.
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
        /// StartDate and EndDate are strings rather than DateTime, so no date format is enforced
        /// here.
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
        /// This is a string rather than a bool, so any text is accepted.
        /// </summary>
        public string IsRelativePath { get; set; }
    }
}
