/*
 * Carries a file path, a path name, text, a line number and an overwrite flag, defaulting to null,
 * zero or false.
 */
namespace WebAppServerApi.Models
{
    public class ReadWriteModel
    {
        public string FilePath { get; set; }

        public string PathName { get; set; }

        public bool Overwrite { get; set; }

        public int Line { get; set; }

        public string Text { get; set; }
    }
}
