using System.IO;

namespace Kernel.Helpers
{
    /// <summary>
    /// Names of the entries a project backup or transfer zip gives its files.
    /// </summary>
    public static class BackupHelper
    {
        /// <summary>
        /// The entry name of each file, in the same order: its path below basePath when relative
        /// is set (e.g. "Backups/x.zip"), else its full path without the root.
        /// </summary>
        public static string[] GetEntryNames(string[] files, string basePath, bool relative)
        {
            string[] names = new string[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
                names[i] = relative && !string.IsNullOrEmpty(basePath)
                    ? Path.GetRelativePath(basePath, files[i])
                    : files[i].Substring(Path.GetPathRoot(files[i])?.Length ?? 0);
            }
            return names;
        }
    }
}
