/*
 * Plain mutable holder for CSV access parameters, with no logic or validation of its own.
 */
namespace WebAppServerApi.Models
{
    public class CsvModel
    {
        public string CsvPath { get; set; }
        public string CsvSeparator { get; set; }
        public string ConnectionItem { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// Column and Row default to 0 when not set.
        /// </summary>
        public int Column { get; set; }
        public int Row { get; set; }
        public string TagError { get; set; }
    }
}
