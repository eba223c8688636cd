/*
 * Holds a target path and rows of values as nested object lists, stored by reference.
 */
namespace WebAppServerApi.Models
{
    public class TrendExportToCsvModel
    {
        private string _path;
        private List<List<object>> _data;

        public string Path { get => _path; set => _path = value; }
        public List<List<object>> Data { get => _data; set => _data = value; }
    }
}
