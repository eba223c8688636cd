/*
 * Holds a CSV path and separator, a connection item, a value at an integer column and row, and an
 * error tag, with no logic of its own.
 */
using SV;

namespace WebAppServerApi.Models
{
    public class CsvModel
    {
        public string CsvPath { get; set; }

        public string CsvSeparator { get; set; }

        public string ConnectionItem { get; set; }

        public string Value { get; set; }

        public int Column { get; set; }

        public int Row { get; set; }

        public string TagError { get; set; }
    }

}
