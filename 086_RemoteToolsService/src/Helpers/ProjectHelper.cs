/*
 * Serves as the file-system and process layer behind a remote tools service. It answers queries
 * about project folders, receives projects and files from a client in chunks and writes them to
 * disk, starts, detects and stops a local runtime process, and zips a project folder and hands it
 * out in chunks. Chunked transfers keep their state between calls in static members. Uploads use
 * one shared memory stream, streamed files use a dictionary keyed by stream id, and downloads use
 * a dictionary keyed by download id. A chunked upload or download must therefore run its calls in
 * order until its final call clears that state.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Google.Protobuf.Collections;
using Kernel.Clients;
using Kernel.Helpers;
using LicenseControl;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace RemoteToolsService.Helpers
{
    public class ProjectHelper
    {
        /// <summary>
        /// Passes the call straight to Paths.GetNodeNames, so whatever that method writes to
        /// firtNode reaches the caller through the ref parameter.
        /// </summary>
        public static MapField<string, bool> GetNodeNames(string dirPath, bool showFiles, ref string firtNode, string filter)
        {
            return Paths.GetNodeNames(dirPath, showFiles, ref firtNode, filter);
        }


        #region Upload Project chunk

        /// <summary>
        /// Collects the data of UploadProject chunks between calls. It is created by the first
        /// chunk and closed and set back to null after the final chunk. Because it is a single
        /// static field, every caller shares it, so only one chunked upload can be in progress at a
        /// time.
        /// </summary>
        private static MemoryStream stream = null;

        public static int CanUploadProject(string path)
        {
            int nResult = -1;
            //  returns:    -1: not allowed (path is empty)
            //               0: path does not exist or holds no project
            //               1: path holds a project
            //               2: a project is running

            if (String.IsNullOrEmpty(path)) return nResult;

            // The running check comes before the folder check, so 2 is returned even when the path
            // holds no project.
            if (IsRunningRemoteProject())
            {
                return 2;
            }

            if (Directory.Exists(path))
            {
                // Only the top level of the folder is searched; a .prj file in a subfolder does
                // not count.
                string[] projectFile = Directory.GetFiles(path, "*.prj");
                if (projectFile.Length > 0)
                {
                    return 1;
                }
            }

            nResult = 0;

            return nResult;
        }

        /// <summary>
        /// Looks for a running runtime process by name, using RunTimeLnx on Linux and RunTime
        /// elsewhere. Any error is written to the console in red and reported as not running.
        /// </summary>
        private static bool IsRunningRemoteProject()
        {
            try
            {
                String fileName = "RunTime";
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    fileName = "RunTimeLnx";
                }
                return (Process.GetProcessesByName(fileName).Length > 0);
            }
            catch (Exception ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(string.Format("\n" + StringTable.RMT_UnexpectedError + "\n", ex.Message));
                Console.ResetColor();
                return false;
            }
        }


        /// <summary>
        /// Creates a desktop shortcut that opens the project's first .prj file with the runtime. It
        /// returns 2 on platforms other than Windows, 1 when the target folder or project file is
        /// missing, and 0 otherwise.
        /// </summary>
        public static int Shortcut(String targetPath, String projectName)
        {
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return 2;
            }

            if (!Directory.Exists(targetPath))
            {
                return 1;
            }

            String target = Path.Combine(targetPath, projectName);

            string[] projectFile = Directory.GetFiles(target, "*.prj");

            if (projectFile.Length == 0)
            {
                return 1;
            }

            String projectFilePath = projectFile[0];

            // Uses the DesktopDirectory special folder, which is the current user's desktop
            // folder.
            String publicDesktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

            // Create shell object for shortcut creation
            IWshRuntimeLibrary.WshShell wsh = (IWshRuntimeLibrary.WshShell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8")));

            String path = publicDesktopPath + "\\" + projectName + ".lnk";

            // Any existing shortcut with the same name is removed first, so the shortcut is always
            // written fresh.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            IWshRuntimeLibrary.IWshShortcut shortcut = wsh.CreateShortcut(path) as IWshRuntimeLibrary.IWshShortcut;
            if (shortcut != null)
            {
                string strProgramFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                String name = "QUAMELIN" + Path.DirectorySeparatorChar + "Quamelin ValroVo" + Path.DirectorySeparatorChar + "Bin" + Path.DirectorySeparatorChar + "RunTime.exe";

                string appPath = Path.Combine(strProgramFilesX86, name);

                // Set description
                shortcut.Description = string.Format("QUAMELIN ValroVo runtime shortcut for project'{0}'", projectName);

                // Set icon of shortcut
                shortcut.IconLocation = Paths.AppendInstallPath("Quamelin.ico");

                shortcut.TargetPath = appPath;

                // The project path is wrapped in double quotes so that spaces in it reach the
                // runtime as one argument.
                shortcut.Arguments = "\"" + projectFilePath + "\"";

                shortcut.Save();

                using (FileStream projectStream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite))
                {
                    projectStream.Seek(21, SeekOrigin.Begin);
                    projectStream.WriteByte((byte)'\"');
                }
            }

            return 0;
        }

        /// <summary>
        /// protocol:   length.hi length.low, data
        /// </summary>
        public static int UploadProject(String path, byte[] buffer)
        {
            // Returns -1 when input is missing or the final write fails. It returns 0 both after a
            // data chunk and after a successful extraction.
            int nResult = -1;
            if (buffer == null || buffer.Length == 0)
            {
                return nResult;
            }

            if (String.IsNullOrEmpty(path))
            {
                return nResult;
            }

            if (stream == null)
            {
                stream = new MemoryStream();
            }

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }


            // The first two bytes are a big-endian length. For example, 0x01 0x00 gives 256, so
            // 256 bytes are copied from offset 2; 0x00 0x00 marks the final chunk.
            int nNumOfBytes = (buffer[0] << 8 | buffer[1]);

            if (nNumOfBytes > 0) //chunk received
            {
                stream.Write(buffer, 2, nNumOfBytes);
            }
            else //final chunk received
            {

                // Rewinds the stream so the full accumulated data is written to the zip file.
                stream.Position = 0;


                FileStream fs = null;
                String zipFile = Path.Combine(path, "svRemoteToolsProject.zip");
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }

                    if (File.Exists(zipFile))
                    {
                        File.Delete(zipFile);
                    }

                    //create a zip file in the path
                    fs = new FileStream(zipFile, FileMode.Create, FileAccess.ReadWrite);
                    //transfer
                    stream.WriteTo(fs);

                    // The file stream must be closed before extraction, so that all data is
                    // written and the file is not held open.
                    fs.Close();

                    //extract the project into the required path

                    String projectPath = Path.GetDirectoryName(path);

                    // Extraction goes into the parent of path, not into path itself. For example,
                    // path /opt/tools/Plant extracts into /opt/tools, with existing files
                    // overwritten.
                    if (!string.IsNullOrEmpty(projectPath))
                    {
                        ZipFile.ExtractToDirectory(zipFile, projectPath, true);

                        nResult = 0;
                    }
                    else
                    {
                        nResult = -1;
                    }
                }
                catch (Exception)
                {

                    nResult = -1;
                }
                finally
                {
                    // Runs whether extraction succeeded or not. It deletes the temporary zip and
                    // resets the shared stream, so the next upload starts empty.
                    if (File.Exists(zipFile))
                    {
                        File.Delete(zipFile);
                    }

                    if (stream != null)
                    {
                        stream.Close();
                        stream.Dispose();
                        stream = null;
                    }
                }


            }

            return nResult;
        }

        #endregion

        #region Upload Files
        /// <summary>
        /// Writes each map entry as a file under targetPath, with the key as the file name. It
        /// returns false for a null map and true for an empty map. Any entry that fails or falls
        /// outside targetPath makes the result false, but the remaining entries are still
        /// processed.
        /// </summary>
        public static bool SendFiles(String targetPath, MapField<String, Google.Protobuf.ByteString> map)
        {
            bool bResult = false;

            if (map != null)
            {
                bResult = true;
                foreach (var item in map)
                {
                    try
                    {
                        // get the name of the file in the remote tool runtime path
                        // write to the file..

                        byte[] buff = item.Value.ToByteArray();
                        String name = item.Key;

                        String target = Path.Combine(targetPath, name);

                        // Keys such as ..\x or absolute paths resolve outside targetPath and are
                        // skipped rather than written.
                        if (!IsInsideFolder(targetPath, target))
                        {
                            bResult = false;
                            continue;
                        }

                        using (FileStream file = new FileStream(target, FileMode.Create, FileAccess.Write))
                        {
                            file.Write(buff, 0, buff.Length);
                        }
                    }
                    catch
                    {
                        bResult = false;
                    }
                }
            }




            return bResult;
        }

        /// <summary>
        /// Resolves both paths to full form and checks whether the target starts with the base. An
        /// empty base means the current directory.
        /// </summary>
        private static bool IsInsideFolder(String basePath, String target)
        {
            try
            {
                String fullBase = Path.GetFullPath(String.IsNullOrEmpty(basePath) ? "." : basePath);
                // The trailing separator stops a sibling folder from matching. For example, with
                // base /data, /data2/x does not match /data/. A target equal to the base itself
                // also fails the check.
                if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    fullBase += Path.DirectorySeparatorChar;
                }

                String fullTarget = Path.GetFullPath(target);
                // The comparison ignores case on Windows and is exact elsewhere, following the
                // usual file system case rules of each platform.
                StringComparison comparison = RuntimeInformation.IsOSPlatform(OSPlatform.Windows)
                    ? StringComparison.OrdinalIgnoreCase
                    : StringComparison.Ordinal;

                return fullTarget.StartsWith(fullBase, comparison);
            }
            catch
            {
                // Paths that Path.GetFullPath rejects are treated as outside the folder.
                return false;
            }
        }
        #endregion

        #region File stream 
        /// <summary>
        /// Maps each open stream id to its file stream and the number of bytes still expected for
        /// it. Entries are removed once the count reaches zero or a write fails.
        /// </summary>
        private static ConcurrentDictionary<long, (FileStream stream, long fileSize)> fileStreamMap = new ConcurrentDictionary<long, (FileStream stream, long fileSize)>();
        private static long targetIdPool = 0;

        public static long OpenFileStream(String targetPath, String fileName, long fileSize)
        {
            // The id is taken before any check, so a failed open still uses up an id.
            long streamId = targetIdPool++;

            FileStream stream = null;
            String target = Path.Combine(targetPath, fileName);

            if (!IsInsideFolder(targetPath, target))
            {
                return -1;
            }

            try
            {
                // File.Create overwrites an existing file. A failure leaves stream null, which is
                // handled just below.
                stream = File.Create(target);
            }
            catch
            { }

            if (stream == null)
            {
                return -1;
            }

            // Try to add the stream to the dictionary
            if (!fileStreamMap.TryAdd(streamId, (stream, fileSize)))
            {
                stream.Close();
                return -1;
            }

            return streamId;
        }


        /// <summary>
        /// Appends one chunk to a stream from OpenFileStream and counts down the remaining size.
        /// For example, with a size of 1000, a chunk of 600 stores 400, and a following chunk of
        /// 400 reaches 0, which closes the file and removes the entry.
        /// </summary>
        public static bool ReceiveFileChunk(long fileStreamId, byte[] data)
        {

            // Look up the file stream and fileSize in the dictionary
            if (!fileStreamMap.TryGetValue(fileStreamId, out var fileStreamTuple))
            {
                // An unknown id, or one already completed or failed, returns false without
                // writing.
                return false; // Stream with the specified id not found
            }

            FileStream stream = fileStreamTuple.stream;
            long fileSize = fileStreamTuple.fileSize;


            try
            {
                // Write the chunk data to the stream
                stream.Write(data);
            }
            catch
            {
                try
                {
                    stream.Flush();
                    stream.Dispose();
                }
                catch
                {
                }

                // A failed write ends the transfer: the file is closed and the id can no longer be
                // used.
                fileStreamMap.TryRemove(fileStreamId, out _); // Remove the stream from the dictionary if an exception occurs
                return false;
            }



            fileSize -= data.Length;

            // Check if this is the last chunk for the file
            if (fileSize == 0)
            {
                try
                {
                    stream.Flush();
                    stream.Dispose();
                }
                catch
                {
                }
                fileStreamMap.TryRemove(fileStreamId, out _);
                return true; // All chunks received for this file
            }

            // Stores the reduced count back under the same id, because the dictionary holds tuple
            // values rather than references.
            fileStreamMap[fileStreamId] = (stream, fileSize);

            return true; // More chunks are expected for this file
        }
        #endregion


        #region Runtime
        /// <summary>
        /// Starts the runtime on the project's first .prj file. It returns 1 when targetPath is
        /// missing, 0 when no project is found and also on a successful start, 2 when a runtime is
        /// already running, -1 when the Linux start fails, and 3 when no Windows runtime executable
        /// exists.
        /// </summary>
        public static int PlayRemote(String targetPath, String projectName)
        {
            if (!Directory.Exists(targetPath)) return 1;
            String projectPath = Path.Combine(targetPath, projectName);

            string[] projectFile = Directory.GetFiles(projectPath, "*.prj");
            if (projectFile.Length == 0)
            {
                return 0;
            }

            // check necessary: if a project is already running
            if (IsRunningRemoteProject())
            {
                return 2;
            }

            String project = projectFile[0];

            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                try
                {
                    // On Linux the runtime is taken from the install path and marked executable
                    // before it is started.
                    String path2 = Paths.AppendInstallPath("RunTimeLnx");
                    LinuxHelper.SetFileExecutablePermission(path2);


                    // Each value is put in single quotes for bash, and any embedded single quote
                    // becomes '\''. For example, O'Brien becomes 'O'\''Brien', so the shell sees
                    // it as a single word.
                    String param = $"'{path2.Replace("'", "'\\''")}' ProjectPath='{project.Replace("'", "'\\''")}'";

                    if (Debug.IsDebugContext)
                    {
                        param += " IsDebugContext=" + Debug.IsDebugContext;
                    }

                    ProcessStartInfo start = new ProcessStartInfo("bash");
                    start.ArgumentList.Add("-c");
                    start.ArgumentList.Add(param);
                    Process app = new Process();
                    app.StartInfo = start;
                    app.Start();

                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("\n" + StringTable.RMT_Started_Successfully + "\n");
                    Console.ResetColor();
                }
                catch (Exception ex)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(string.Format("\n" + StringTable.RMT_Started_Failed + "\n", ex.Message));
                    Console.ResetColor();
                    return -1;
                }

                return 0;
            }

            // first start the runtime from the program files folder
            String programFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            String name = "QUAMELIN" + Path.DirectorySeparatorChar + "Quamelin ValroVo" + Path.DirectorySeparatorChar + "Bin" + Path.DirectorySeparatorChar + "RunTime.exe";
            String path = Path.Combine(programFilesX86, name);

            if (!ExecuteCommand(path, project))
            {
                String programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);

                path = Path.Combine(programFiles, name);

                if (!ExecuteCommand(path, project))
                {
                    path = Paths.AppendInstallPath("RunTime.exe");

                    if (!ExecuteCommand(path, project))
                    {
                        return 3;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns false only when the executable file does not exist. Exceptions from
        /// Process.Start are passed on to the caller. The parameter is wrapped in double quotes.
        /// </summary>
        private static bool ExecuteCommand(Object command, Object param)
        {
            if (!File.Exists((string)command))
            {
                return false;
            }

            Process.Start((string)command, "\"" + (string)param + "\"");

            return true;
        }

        public static bool IsRunningRemote()
        {

            return (IsRunningRemoteProject());
        }

        /// <summary>
        /// Kills every running runtime process and waits for each one to exit. It returns 0 when
        /// none remain, including when none were running, and -1 on an error or when a runtime is
        /// still found afterwards.
        /// </summary>
        public static int StopRemote()
        {
            try
            {
                String fileName = "RunTime";
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    fileName = "RunTimeLnx";
                }

                Process[] processes = Process.GetProcessesByName(fileName);

                if (processes != null && processes.Length > 0)
                {
                    // The retentive file is saved before any process is killed, and only when at
                    // least one runtime is running.
                    HelpersServiceClients.SaveRetentiveFile(true, true);

                    foreach (Process p in processes)
                    {
                        p.Kill();
                        p.WaitForExit(); //wait until p exits

                        Console.ForegroundColor = ConsoleColor.DarkYellow;
                        Console.WriteLine("\n" + StringTable.RMT_Stopped_Successfully + "\n");
                        Console.ResetColor();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(string.Format("\n" + StringTable.RMT_UnexpectedError + "\n", ex.Message));
                Console.ResetColor();
                return -1;

            }

            // Checks again after the kills, because a process with the same name may still be
            // present.
            if (IsRunningRemoteProject() == true)
            {
                return -1;
            }

            return 0;
        }

        #endregion





        #region Download Project chunk

        /// <summary>
        /// Ids come from Interlocked.Increment, so each call gets a distinct id even when calls run
        /// at the same time.
        /// </summary>
        static long sendFileIdPool = 0; //Interlocked.Increment returns the incremented value: start with 1
        static Dictionary<long, MemoryStream> sendFileMap = new Dictionary<long, MemoryStream>();


        private static long SendFileId()
        {
            return Interlocked.Increment(ref sendFileIdPool);
        }


        /// <summary>
        /// Zips every file under path into a memory stream and stores the stream under a new
        /// download id, which the caller passes to DownloadRemoteProject and
        /// FinalizeDownloadRemoteProject. It returns -1 on any error, and the id taken for that
        /// call is then not used.
        /// </summary>
        public static long ZipProject(String path)
        {
            long nResult = SendFileId();


            try
            {
                DirectoryInfo dir = new DirectoryInfo(path);

                List<FileInfo> fileInfos = dir.GetFiles("*", SearchOption.AllDirectories).ToList();

                String[] files = new String[fileInfos.Count];



                for (int i = 0; i < fileInfos.Count; i++)
                {
                    FileInfo oneFile = fileInfos[i];

                    files[i] = oneFile.FullName;

                }

                // Produces one entry name for each file, in the same order, so files[i] and
                // entyries[i] describe the same file.
                String[] entyries = BackupHelper.GetEntryNames(files, path, true);

                // The skip prefixes begin with the folder's own name and use the platform
                // separator. For example, path /srv/Plant gives Plant/Backups/ and Plant/web/ on
                // Linux.
                String dirPath = new DirectoryInfo(path).Name;

                String backupPath = Path.Combine(dirPath, "Backups") + Path.DirectorySeparatorChar;
                String webPath = Path.Combine(dirPath, "web") + Path.DirectorySeparatorChar;

                MemoryStream stream = new MemoryStream();

                // The archive is created with leaveOpen set to true, so disposing it finishes the
                // zip data without closing the memory stream stored below.
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                {
                    for (int i = 0; i < files.Length; i++)
                    {
                        if (entyries[i].StartsWith(webPath))
                        {
                            continue;
                        }

                        //suppress backups
                        if (entyries[i].StartsWith(backupPath))
                        {
                            continue;
                        }

                        archive.CreateEntryFromFile(files[i], entyries[i], CompressionLevel.Fastest);
                    }
                }

                // Rewinds the stream so the first download call reads from the start of the zip
                // data.
                stream.Seek(0, SeekOrigin.Begin);

                sendFileMap.Add(nResult, stream);
            }
            catch
            {
                nResult = -1;
            }


            return nResult;
        }

        /// <summary>
        /// Returns the next chunk of the stored zip, with a 4-byte big-endian byte count in front.
        /// It returns null for an unknown id or once the stream is exhausted, and null is the
        /// caller's signal that the download is complete.
        /// </summary>
        public static byte[] DownloadRemoteProject(long id)
        {
            byte[] result = null;

            if (!sendFileMap.ContainsKey(id))
            {
                return result;
            }

            var stream = sendFileMap[id];

            // The buffer holds at most 1,500,000 bytes including the header. For example, a
            // 10-byte zip gives a 14-byte buffer holding 10 data bytes, and a 3,000,000-byte zip
            // gives chunks of up to 1,499,996 data bytes. A last short chunk keeps the full buffer
            // length, so only the header tells how many bytes are valid.
            long chunkSize = Math.Min(1500000, stream.Length + 4);
            byte[] buffer = new byte[chunkSize];

            int nNumOfBytes = stream.Read(buffer, 4, buffer.Length - 4);

            if (nNumOfBytes > 0)
            {
                buffer[0] = (byte)((nNumOfBytes & 0xFF000000) >> 24);
                buffer[1] = (byte)((nNumOfBytes & 0x00FF0000) >> 16);
                buffer[2] = (byte)((nNumOfBytes & 0x0000FF00) >>  8);
                buffer[3] = (byte)((nNumOfBytes & 0x000000FF));
                result = buffer;
            }

            return result;
        }


        /// <summary>
        /// Releases the zip stream and removes the id. An unknown id is ignored. It is needed after
        /// a download, because DownloadRemoteProject never removes its entry.
        /// </summary>
        public static void FinalizeDownloadRemoteProject(long id)
        {
            if (!sendFileMap.ContainsKey(id))
            {
                return;
            }

            var stream = sendFileMap[id];

            stream.Flush();
            stream.Close();
            stream.Dispose();


            sendFileMap.Remove(id);
        }

        #endregion

        #region Download Files
        /// <summary>
        /// Reads each listed file completely into memory and keys it by file name only. Missing
        /// files are skipped, and when two paths share a name, the first one is kept.
        /// </summary>
        public static MapField<string, Google.Protobuf.ByteString> GetRemoteFiles(List<String> files)
        {
            //8 MB file size in protobuffer can be set max [default] maximum received message size parameter

            MapField<string, Google.Protobuf.ByteString> result = new MapField<string, Google.Protobuf.ByteString>();

            foreach (String path in files)
            {
                if (File.Exists(path))
                {
                    FileInfo info = new FileInfo(path);

                    if (!result.ContainsKey(info.Name))
                    {
                        byte[] buffer = File.ReadAllBytes(path);
                        result.Add(info.Name, Google.Protobuf.ByteString.CopyFrom(buffer));
                    }
                }
            }
            return result;
        }
        #endregion


        #region WebFolder
        /// <summary>
        /// Returns the web folder set for the project's first .prj file, or a per-platform default
        /// under the standard web root when none is set. It returns an empty string when targetPath
        /// does not exist or no project file is found.
        /// </summary>
        public static String GetWebTargetPath(String targetPath, String projectName )
        {
            String result = "";

            String path = Path.Combine(targetPath, projectName);

            if (Directory.Exists(targetPath))
            {
                // Only targetPath is checked for existence, but the search runs in
                // targetPath/projectName.
                string[] projectFile = Directory.GetFiles(path, "*.prj");

                if (projectFile.Length > 0)
                {
                    String projectFilePath = projectFile[0];

                    // The settings handler is loaded from this project file before
                    // DefaultWebFolder is read, so the value belongs to this project.
                    ProjectSettingsHandler.initProjectSettings(projectFilePath);

                    String webPath = ProjectSettingsHandler.DefaultWebFolder;

                    if (String.IsNullOrEmpty(webPath))
                    {
                        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        {
                            webPath = "/var/www/html/" + projectName;
                        }

                        else
                        {
                            webPath = @"C:\inetpub\wwwroot\" + projectName;
                        }
                    }
                    return webPath;
                 }
            }

            return result;
        }

        /// <summary>
        /// Loads the project's settings and assigns the new web folder. Nothing happens when
        /// targetPath does not exist or no .prj file is found.
        /// </summary>
        public static void SetWebTargetPath(String targetPath, String projectName, String newValue)
        {
            String path = Path.Combine(targetPath, projectName);

            if (Directory.Exists(targetPath))
            {
                string[] projectFile = Directory.GetFiles(path, "*.prj");

                if (projectFile.Length > 0)
                {
                    String projectFilePath = projectFile[0];

                    ProjectSettingsHandler.initProjectSettings(projectFilePath);
                    ProjectSettingsHandler.DefaultWebFolder = newValue;
                }
            }
        }
        #endregion
    }
}
