/*
 * Holds dataSource and columnsPaths strings, an integer lastIndex, and ConfigUseCount with
 * ConfigStartIndex and ConfigCount settings, with no logic.
 */
using System.Text.Json.Serialization;

namespace WebAppServerApi.Models
{
    public class MtvRowModel
    {
        public string dataSource { get; set; }

        public string columnsPaths { get; set; }

        public int lastIndex { get; set; }

        public bool ConfigUseCount { get; set; }

        public int  ConfigStartIndex { get; set; }

       public int ConfigCount { get; set; }
    }

}
