using System.IO;
using System.IO.Compression;

namespace Kernel.Helpers
{
    /// <summary>
    /// Names of the entries a project backup or transfer zip gives its files, and the project
    /// backup itself.
    /// </summary>
    public static class BackupHelper
    {
        /// <summary>
        /// Raised when the project already has a backup: no handler, or one returning true,
        /// replaces it; false keeps it and no backup is made.
        /// </summary>
        public static event Func<bool> ConfirmBackupEvent;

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

        /// <summary>
        /// Zips the project folder into Paths.ProjectBackupPath as "&lt;project&gt;.zip", leaving the
        /// backups folder out; a simple backup also leaves out the history files (*HF). owner is
        /// the window the caller asks its questions over; nothing is shown here.
        /// </summary>
        public static void BeginProjectBackup(object owner, bool simple)
        {
            try
            {
                string zipPath = Path.Combine(Paths.ProjectBackupPath, Path.GetFileNameWithoutExtension(Paths.ProjectFile) + ".zip");
                if (File.Exists(zipPath))
                {
                    if (ConfirmBackupEvent != null && !ConfirmBackupEvent())
                        return;
                    File.Delete(zipPath);
                }
                Directory.CreateDirectory(Paths.ProjectBackupPath);

                string[] files = Directory.GetFiles(Paths.ProjectPath, "*", SearchOption.AllDirectories);
                string[] entryNames = GetEntryNames(files, Paths.ProjectPath, true);
                using (ZipArchive archive = ZipFile.Open(zipPath, ZipArchiveMode.Create))
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (entryNames[i].StartsWith(Paths.DEFAULT_PROJECT_BACKUP_FOLDER_NAME + Path.DirectorySeparatorChar, StringComparison.InvariantCultureIgnoreCase))
                            continue;
                        if (simple && entryNames[i].EndsWith("HF", StringComparison.InvariantCultureIgnoreCase))
                            continue;
                        archive.CreateEntryFromFile(files[i], entryNames[i], CompressionLevel.Fastest);
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e);
            }
        }
    }
}
