/*
 * Holds the names used for history files, namely the extension, the folder name and a mutex key.
 * Its constructor builds the history folder path as the redundancy project path joined with the
 * "History" subfolder.
 */
using Kernel.Helpers;
using System.IO;

namespace Kernel.Helpers
{
    public class HistoryDefinitions
    {
        public const string HISTORY_FILE_EXTENSION = "HF";
        public const string HistoryFilesFolder = "History";
        string _historyFilesPath;

        public const string MUTEX_KEY_READWRITE_FILE = "MUTEX_KEYFILE";

    static HistoryDefinitions self=null;

        public HistoryDefinitions()
        {
            _historyFilesPath = Path.Combine(global::ConfigSuite.ProjectSettings.ProjectSettingsHandler.RedundancyProjectPath, HistoryFilesFolder);
        }
    }
    }
