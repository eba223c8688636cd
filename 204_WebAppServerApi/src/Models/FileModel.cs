/*
 * Pairs a path string with text; it performs no file access itself.
 */
namespace WebAppServerApi.Models
{
    public class FileModel
    {
        public string path { get; set; }
        public string text { get; set; }
    }
}
