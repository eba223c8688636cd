/*
 * Holds arguments for file and folder operations as public settable properties with no behaviour.
 * An unassigned instance keeps null strings and false flags.
 */
namespace WebAppServerApi.Models
{
    public class FileInfoModel
    {
        public string Path { get; set; }

        public string SourceFileName { get; set; }

        public string DestFileName { get; set; }

        public string SourceDirName { get; set; }

        public string DestDirName { get; set; }

        public string FolderPath { get; set; }

        public string Filter { get; set; }

        public bool Overwrite { get; set; }

        public string Param { get; set; }

        public bool DeleteSub { get; set; }
    }
}
