/*
 * Periodically purges old rows from registered database tables and deletes dated files that sit
 * next to registered file paths. Callers register tables and files in two concurrent dictionaries.
 * Start then runs RunTheTask on a timer. Each run first asks every table's DatabaseManager to
 * remove rows older than that table's retention. At most once per calendar day, it then lists each
 * file's directory and deletes files named base_yyyyMMdd whose date is past retention, holding a
 * named mutex per file while deleting. A static flag makes a tick return early while a run is
 * still in progress.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Timer = System.Timers.Timer;
using System.Linq;
using Kernel.DataBaseHelper;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Kernel.Engine
{
    public class TimedTagRemover
    {
        /// <summary>
        /// Key is the table name; the value holds retention in days, the manager that performs the
        /// purge, and a tag that is passed unchanged to RemoveItemByTimestamp.
        /// </summary>
        private ConcurrentDictionary<string, (int, DatabaseManager, string)> DatabaseTableAndtags;
        private ConcurrentDictionary<string, int> ProprietaryFileAndtags;
        /// <summary>
        /// Starting at today's date means runs on the construction day skip the file sweep; the
        /// first file sweep happens on the first tick after midnight.
        /// </summary>
        private DateTime LastDate;
        private Timer? removerTimer;
        /// <summary>
        /// Static, so the busy flag is shared by every instance, not just this one.
        /// </summary>
        private static bool isChecking = false;

        internal static TimedTagRemover? Instance = null;

        public TimedTagRemover()
        {
            DatabaseTableAndtags = new ConcurrentDictionary<string, (int, DatabaseManager, string)>();
            ProprietaryFileAndtags = new ConcurrentDictionary<string, int>();
            LastDate = DateTime.Now.Date;
        }

        public void Start()
        {
            if (removerTimer == null)
            {
                // 20 * 60 * 1000 = 1,200,000 ms. A second Start call reuses the same timer, so the
                // handler is attached only once.
                removerTimer = new Timer(20 * 60 * 1000) { Enabled = true, AutoReset = true/*每20分钟调用一次*/ };
                removerTimer.Elapsed += RunTheTask;
            }
            removerTimer.Start();
        }

        private void RunTheTask(object c, System.Timers.ElapsedEventArgs d)
        {
            // The flag is skipped only on exceptions that escape; each database purge catches its
            // own exceptions so the flag is still cleared.
            if (isChecking) { return; }
            isChecking = true;
            /*数据库*/
            foreach (var tableAndtags in DatabaseTableAndtags)
            {
                (int daysToKeep, DatabaseManager dbManager, string tag) = tableAndtags.Value;
                if (dbManager == null) { continue; }
                // The cutoff is passed as DateTime ticks: with daysToKeep 7, it is this moment
                // seven days ago.
                long tooOld = DateTime.Now.AddDays(-daysToKeep).Ticks;
                try { dbManager.RemoveItemByTimestamp(tableAndtags.Key, tooOld, tag); } catch { }
            }
            //同一天内只清理一次文件
            if (DateTime.Now.Date <= LastDate)
            {
                isChecking = false;
                return;
            }
            var now = DateTime.Now.Date;
            LastDate = now;
            /*其他文件*/
            Dictionary<string, string[]> existFilesData = new Dictionary<string, string[]>();
            foreach (var filenameAndDate in ProprietaryFileAndtags)
            {
                var filename = filenameAndDate.Key;
                int daysToKeep = filenameAndDate.Value;
                bool createdNew = false;
                try
                {
                    string dir = Path.GetDirectoryName(filename)!;
                    if (existFilesData.TryGetValue(dir, out var allFile) == false)
                    {
                        try
                        {
                            allFile = Directory.GetFiles(dir);
                            existFilesData[dir] = allFile;
                        }
                        catch { }
                    }
                    if (allFile == null) { continue; }
                    string filter = Path.Combine(dir, Path.GetFileNameWithoutExtension(filename));
                    var pathes = allFile.Where(delegate (string file) { return file.StartsWith(filter); }).ToArray();
                    for (int i = 0; i < pathes.Length; i++)
                    {
                        string fullpathname = pathes[i];
                        Mutex? Dbm = null;
                        try
                        {
                            var name = Path.GetFileNameWithoutExtension(fullpathname);
                            var separator = name.LastIndexOf('_');
                            if (separator < 0 || name.Substring(0, separator) != Path.GetFileNameWithoutExtension(filename)) { continue; }
                            // A suffix shorter than 8 characters or one that does not parse
                            // throws, and the catch skips that file.
                            DateTime creationDate = DateTime.ParseExact(name.Substring(separator + 1, 8), "yyyyMMdd", CultureInfo.InvariantCulture);
                            // With daysToKeep 7, a file stamped exactly 7 days ago gives
                            // creationDate + 7 == now, which is not later, so it is deleted.
                            if (creationDate.AddDays(daysToKeep) > now) { continue; }
                            // Directory separators are replaced because they are not allowed in
                            // mutex names. If the mutex already existed it is not owned yet, so
                            // WaitOne blocks until the other holder releases it.
                            Dbm = new Mutex(true, fullpathname.Replace(Path.DirectorySeparatorChar.ToString(), "_"), out createdNew);
                            if (!createdNew)
                            {
                                Dbm.WaitOne();
                                createdNew = true;
                            }
                            if (File.Exists(fullpathname))
                            {
                                File.Delete(fullpathname);
                            }
                        }
                        catch { }
                        finally
                        {
                            // Releases only a mutex this thread owns; createdNew is true in both
                            // the new and the waited-for paths.
                            if (Dbm != null && createdNew)
                            {
                                Dbm.ReleaseMutex();
                            }
                        }
                    }
                }
                catch { }
            }
            isChecking = false;
        }

        public void Stop()
        {
            if (removerTimer != null)
            {
                removerTimer.Stop();
            }
        }

        public void Restart()
        {
            // Stopping then starting restarts the 20-minute countdown from now.
            removerTimer!.Stop();
            removerTimer!.Start();
        }

        public void AddDatabaseItem(string tableName, int daysToKeep, DatabaseManager databaseManager, string? tag = null)
        {
            // TryAdd keeps the first registration for a table name and ignores later duplicates.
            DatabaseTableAndtags.TryAdd(tableName, (daysToKeep, databaseManager, tag!));
        }
        public void AddProprietaryFile(string path, int daysToKeep)
        {
            ProprietaryFileAndtags.TryAdd(path, daysToKeep);
        }
        public void RemoveDatabaseItem(string name)
        {
            // Absent names are ignored; a removed table is no longer purged on later runs.
            DatabaseTableAndtags.TryRemove(name, out _);
        }
        public void RemoveProprietaryFile(string filename)
        {
            ProprietaryFileAndtags.TryRemove(filename, out _);
        }
    }
}
