namespace WebAppServerApi.Models
{
    /// <summary>
    /// Request body shared by file and folder operations. Each operation reads only the members it
    /// needs, so most stay null or false in any one request.
    /// </summary>
    public class FileInfoModel
    {
        /// <summary>
        /// Path, FolderPath and the source and destination names are raw strings; nothing here
        /// checks that they exist or are well formed.
        /// </summary>
        private string path;
        private string sourceFileName;
        private string destFileName;
        private string sourceDirName;
        private string destDirName;
        private string folderPath;
        /// <summary>
        /// Filter is kept as sent; an omitted filter stays null rather than becoming an empty
        /// string.
        /// </summary>
        private string filter;
        /// <summary>
        /// Overwrite and DeleteSub default to false, so leaving them out of a request gives the
        /// non-overwriting, non-recursive choice.
        /// </summary>
        private bool overwrite;
        /// <summary>
        /// Param is an untyped string whose meaning is not fixed by this model.
        /// </summary>
        private string param;
        private bool deleteSub;
        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>The path.</value>
        public string Path { get => path; set { path = value; } }
        /// <summary>
        /// Gets or sets the name of the source file.
        /// </summary>
        /// <value>The name of the source file.</value>
        public string SourceFileName { get => sourceFileName; set { sourceFileName = value; } }
        /// <summary>
        /// Gets or sets the name of the destination file.
        /// </summary>
        /// <value>The name of the destination file.</value>
        public string DestFileName { get => destFileName; set { destFileName = value; } }
        /// <summary>
        /// Gets or sets the name of the source dir.
        /// </summary>
        /// <value>The name of the source dir.</value>
        public string SourceDirName { get => sourceDirName; set { sourceDirName = value; } }
        /// <summary>
        /// Gets or sets the name of the destination dir.
        /// </summary>
        /// <value>The name of the destination dir.</value>
        public string DestDirName { get => destDirName; set { destDirName = value; } }
        /// <summary>
        /// Gets or sets the folder path.
        /// </summary>
        /// <value>The folder path.</value>
        public string FolderPath { get => folderPath; set { folderPath = value; } }
        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        /// <value>The filter.</value>
        public string Filter { get => filter; set { filter = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FileInfoModel"/> is overwrite.
        /// </summary>
        /// <value><c>true</c> if overwrite; otherwise, <c>false</c>.</value>
        public bool Overwrite { get => overwrite; set { overwrite = value; } }
        /// <summary>
        /// Gets or sets the parameter.
        /// </summary>
        /// <value>The parameter.</value>
        public string Param { get => param; set { param = value; } }
        /// <summary>
        /// Gets or sets a value indicating whether [delete sub].
        /// </summary>
        /// <value><c>true</c> if [delete sub]; otherwise, <c>false</c>.</value>
        public bool DeleteSub { get => deleteSub; set { deleteSub = value; } }
    }
}
