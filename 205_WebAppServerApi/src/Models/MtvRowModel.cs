/*
 * Holds row settings as plain mutable properties, with no behaviour or validation.
 */
namespace WebAppServerApi.Models
{
    public class MtvRowModel
    {
        public string dataSource { get; set; }
        public string columnsPaths { get; set; }
        public int lastIndex { get; set; }
        /// <summary>
        /// This is false when not set.
        /// </summary>
        public bool ConfigUseCount { get; set; }
        public int ConfigStartIndex { get; set; }
        public int ConfigCount { get; set; }
    }
}
