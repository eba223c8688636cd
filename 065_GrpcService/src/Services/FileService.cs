/*
 * Serves file-system work to remote clients over gRPC: compressed chunked file reads, whole-file
 * writes, directory queries, chunked downloads of zipped project files, zipped videos and
 * serialized CSV data, and thin XML/JSON read/write wrappers. Chunked transfers follow one order:
 * an initialize or open call builds the whole payload in a MemoryStream and stores it in a static
 * dictionary under an id or path. Repeated read calls then return successive chunks, each prefixed
 * with a big-endian length header, and an empty reply marks the end. A finalize or close call
 * disposes the stream and removes it. All dictionaries, counters and the write stream are static,
 * so every FileService instance shares them under the locks shown.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Google.Protobuf;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Kernel.Helpers;
using System;
using ConfigSuite.ProjectSettings;
using System.IO;
using Version = ConfigSuite.ProjectSettings.Version;
using System.Linq;
using System.IO.Compression;
using Kernel.Messages;
using ConfigSuite.Internationalization;
using ZentaDex.Libs;

namespace GrpcService.Services
{
    public class FileService : Files.FilesBase
    {
        private readonly ILogger<FileService> _logger;
        /// <summary>
        /// Failure counter for OpenFileStream: each failed open increments it, and once it exceeds
        /// 2 the failure is logged and false is returned instead of retrying.
        /// </summary>
        private int _i;
        /// <summary>
        /// Gzip-compressed in-memory copies of opened files, keyed by the path string exactly as
        /// the client sent it and guarded by _fileSync.
        /// </summary>
        private static Dictionary<string, MemoryStream> _fileDictionary;
        /// <summary>
        /// Per-path read buffer that GetNext fills on every call; OpenFileStream stores its 16 KB
        /// copy buffer here and CloseFileStream removes it.
        /// </summary>
        private static Dictionary<string, byte[]> _bytesDictonary;
        
        /// <summary>
        /// Staging stream for Write; each WriteNext call creates it and disposes it, under
        /// _writeSync.
        /// </summary>
        private static MemoryStream _writeStream;
        private static readonly object _fileSync = new object();
        private static readonly object _writeSync = new object();

        /// <summary>
        /// Zipped project archives waiting to be downloaded, keyed by ids from
        /// _downloadProjectCounter; the dictionary object itself is the lock.
        /// </summary>
        private static Dictionary<long, MemoryStream> _downloadProject;
        private static long _downloadProjectCounter;

        /// <summary>
        /// Zipped video archives waiting to be downloaded, keyed by ids from _downloadVideoCounter
        /// and locked on the dictionary itself.
        /// </summary>
        private static Dictionary<long, MemoryStream> _downloadVideo;
        private static long _downloadVideoCounter;

        /// <summary>
        /// Serialized CSV payloads waiting to be read, keyed by ids from _readCsvCounter and locked
        /// on the dictionary itself.
        /// </summary>
        private static Dictionary<long, MemoryStream> _readCsv;
        private static long _readCsvCounter;

        /// <summary>
        /// Counters start at 0 and Interlocked.Increment returns the new value, so the first id
        /// handed out is 1 and the error value -1 does not match a stored id.
        /// </summary>
        static FileService()
        {
            _fileDictionary = new Dictionary<string, MemoryStream>();
            _bytesDictonary = null;
            _writeStream = null;
            _downloadProject = new Dictionary<long, MemoryStream>();
            _downloadProjectCounter = 0;
            _downloadVideo = new Dictionary<long, MemoryStream>();
            _downloadVideoCounter = 0;
            _readCsv = new Dictionary<long, MemoryStream>();
            _readCsvCounter = 0;
        }

        public FileService(ILogger<FileService> logger)
        {
            _logger = logger;
        }

        #region Open/Close
        
        /// <summary>
        /// HasOpened is true only when the file was fully read and compressed into memory; the
        /// client must call this before Read.
        /// </summary>
        public override Task<OpenFileReply> OpenFile(OpenFileRequest request, ServerCallContext context)
        {
            OpenFileReply reply = new OpenFileReply
            {
                HasOpened = OpenFileStream(request.FileName)
            };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Always replies empty, whether or not the path was open.
        /// </summary>
        public override Task<CloseFileReply> CloseFile(CloseFileRequest request, ServerCallContext context)
        {
            CloseFileStream(request.FileName);
            return Task.FromResult(new CloseFileReply());
        }

        /// <summary>
        /// Closes the instance of stream, if found.
        /// </summary>
        private void CloseFileStream(string sFile)
        {
            // OpenFileStream calls this method while it already holds _fileSync; Monitor locks are
            // reentrant on the same thread, so this nested lock does not deadlock.
            object currentSync = _fileSync;
            lock (currentSync)
            {
                if (_fileDictionary != null && _fileDictionary.ContainsKey(sFile))
                {
                    // The stream is disposed and removed, so a later OpenFile for the same path
                    // starts from a fresh copy at offset 0.
                    if (_fileDictionary.TryGetValue(sFile, out MemoryStream fs))
                    {
                        fs.Flush();
                        fs.Close();
                        fs.Dispose();
                        _fileDictionary.Remove(sFile);
                    }
                }

                // The buffer entry is removed even when no stream was open for the path.
                if (_bytesDictonary != null)
                    _bytesDictonary.Remove(sFile);
            }
        }

        /// <summary>
        /// Opens a stream with the compressed file contents, reopening it if already opened.
        /// </summary>
        /// <param name="sFile">Full path.</param>
        /// <returns>True if opened and ready to read, otherwise false.</returns>
        private bool OpenFileStream(string sFile)
        {
            // A null or empty path returns false before any lock or I/O.
            if (string.IsNullOrEmpty(sFile))
                return false;

            object currentSync = _fileSync;
            lock (currentSync)
            {
                FileStream fs = null;
                GZipStream gzs = null;

                try
                {
                    // The file is opened before the old entry is touched, so if the path is
                    // missing or locked the exception leaves any stream already open for it in
                    // place.
                    fs = new FileStream(sFile, FileMode.Open, FileAccess.Read);

                    if (_fileDictionary == null)
                        _fileDictionary = new Dictionary<string, MemoryStream>();

                    // Reopening an already open path discards its old stream, so reading restarts
                    // from the beginning.
                    if (_fileDictionary.ContainsKey(sFile))
                        CloseFileStream(sFile);

                    MemoryStream temp = new MemoryStream();
                    // leaveOpen is true, so closing the GZipStream later writes the gzip trailer
                    // without closing temp. Clients therefore receive compressed bytes, not the
                    // raw file contents.
                    gzs = new GZipStream(temp, CompressionMode.Compress, true);

                    if (_bytesDictonary == null)
                        _bytesDictonary = new Dictionary<string, byte[]>();

                    int bytesRead = 0;
                    // 16 * 1024 = 16384 bytes. This same array is stored in _bytesDictonary below
                    // and becomes the buffer GetNext reads into.
                    byte[] buffer = new byte[16 * 1024];
                    while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        gzs.Write(buffer, 0, bytesRead);
                    }
                    // The GZipStream must be closed before rewinding, otherwise its final
                    // compressed block would not yet be in temp. Setting it to null keeps the
                    // finally block from closing it again.
                    gzs.Close();
                    gzs.Dispose();
                    gzs = null;

                    fs.Close();
                    fs.Dispose();
                    fs = null;

                    // Rewound so the first GetNext reads from offset 0.
                    temp.Seek(0, SeekOrigin.Begin);
                    _fileDictionary.Add(sFile, temp);

                    // The buffer is stored per path and overwrites any earlier entry.
                    if (!_bytesDictonary.ContainsKey(sFile))
                        _bytesDictonary.Add(sFile, buffer);
                    else
                        _bytesDictonary[sFile] = buffer;

                    return true;
                }
                catch (Exception e)
                {
                    // Retries are counted on the instance field. For example, on a fresh instance
                    // the first failure sets it to 1 and retries, the second sets it to 2 and
                    // retries, and the third sets it to 3, logs and returns false, giving three
                    // attempts in all.
                    _i++;

                    if (_i > 2)
                    {
                        RuntimeLogger.Log(new MessageData(e.Message, e.Source), messageSourceOverride: Kernel.Messages.RuntimeSource.USER);
                        return false;
                    }
                    
                    // Spins until the elapsed TimeSpan.Seconds reaches 1 (about one second), then
                    // calls itself again. _fileSync is still held during the wait, so other opens,
                    // reads and closes block until it ends.
                    DateTime current1 = DateTime.Now;
                    DateTime current2 = DateTime.Now;
                    TimeSpan span0 = current2.Subtract(current1);

                    while (span0.Seconds < 1)
                    {
                        current2 = DateTime.Now;
                        span0 = current2.Subtract(current1);
                    }
                    
                    // Attempt
                    bool attempt = OpenFileStream(sFile);

                    return attempt;
                }
                finally
                {
                    // Releases the streams when an exception interrupted the copy; on the success
                    // path both are already null.
                    if (gzs != null)
                    {
                        gzs.Close();
                        gzs.Dispose();
                        gzs = null;
                    }

                    if (fs != null)
                    {
                        fs.Close();
                        fs.Dispose();
                        fs = null;
                    }
                }
            }
        }

        #endregion

        #region File Read/Write/Exists

        /// <summary>
        /// Reads the next 16KB on file.
        /// </summary>
        public override Task<ReadReply> Read(ReadRequest request, ServerCallContext context)
        {
            // A null result leaves FileBytes empty, which tells the client the path is not open or
            // its compressed data is exhausted.
            byte[] bytes = GetNext(request.FileName);

            ReadReply reply = new ReadReply();
            if (bytes != null)
                reply = new ReadReply { FileBytes = ByteString.CopyFrom(bytes) };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Reads the next byte sequence from a file.
        /// </summary>
        /// <param name="sFile">Full path.</param>
        /// <returns>Byte array with length.</returns>
        private byte[] GetNext(string sFile)
        {
            object currentSync = _fileSync;
            lock (currentSync)
            {
                byte[] bytes = null;

                if (_bytesDictonary == null)
                    _bytesDictonary = new Dictionary<string, byte[]>();

                // If OpenFileStream stored no buffer for this path, a fresh 16 KB buffer is used
                // instead.
                if (!(_bytesDictonary.TryGetValue(sFile, out bytes)))
                {
                    bytes = new byte[16 * 1024];
                }

                if (_fileDictionary != null && _fileDictionary.TryGetValue(sFile, out MemoryStream fs))
                {
                    int r;
                    // Reads up to Length - 2 = 16382 compressed bytes starting at index 2, and the
                    // first two bytes hold the count big-endian. For example, r = 16382 = 0x3FFE
                    // gives 0x3F, 0xFE, and a final chunk of 100 bytes gives 0x00, 0x64. The whole
                    // buffer is returned, so bytes after index 2 + r can be left over from an
                    // earlier read, and the client must rely on the header.
                    if ((r = fs.Read(bytes, 2, (bytes.Length - 2))) > 0)
                    {
                        bytes[0] = (byte)((r & 0xFF00) >> 8);
                        bytes[1] = (byte)((r & 0xFF));

                        return bytes;
                    }
                }

                // Reached when the path has no open stream or the stream is at its end.
                return null;
            }
        }

        /// <summary>
        /// Writes the received contents to a file.
        /// </summary>
        public override Task<WriteReply> Write(WriteRequest request, ServerCallContext context)
        {
            // Defaults to true and turns false only if WriteNext throws. The lock serializes
            // writers because _writeStream is one static stream shared by all calls.
            bool hasWritten = true;
            lock (_writeSync)
            {
                try
                {
                    WriteNext(request.FileName, request.Contents.ToByteArray());
                }
                catch (Exception)
                {
                    hasWritten = false;
                }
            }

            WriteReply reply = new WriteReply()
            {
                HasWritten = hasWritten
            };
            
            return Task.FromResult(reply);
        }

        /// <summary>
        /// Replaces a file with the given bytes.
        /// </summary>
        /// <param name="sFile">Full path.</param>
        /// <param name="bytes">Contents to write.</param>
        private void WriteNext(string sFile, byte[] bytes)
        {
            try
            {
                // Each call holds one request's whole contents, and the target file is replaced
                // rather than appended to, so every Write call produces the entire file.
                if (_writeStream == null)
                    _writeStream = new MemoryStream();

                // MemoryStream.WriteTo copies the full buffer whatever the position, so the rewind
                // does not affect what reaches the file.
                _writeStream.Write(bytes, 0, bytes.Length);
                _writeStream.Position = 0;

                // Any existing file is deleted first; FileMode.Create then makes a new one.
                if (File.Exists(sFile))
                    File.Delete(sFile);

                using (FileStream file = new FileStream(sFile, FileMode.Create, FileAccess.ReadWrite))
                {
                    _writeStream.WriteTo(file);
                    file.Close();
                }
            }
            catch (Exception e)
            {
                // Logs and rethrows, so Write catches the exception and replies HasWritten false.
                RuntimeLogger.Log(new MessageData(string.Format(StringTable.FileService_ErrorWrite, Paths.ProjectPath, e.Message), e.Source));
                throw;
            }
            finally
            {
                // Always disposed and cleared, so the next call starts with an empty stream.
                _writeStream.Close();
                _writeStream.Dispose();
                _writeStream = null;
            }
        }

        /// <summary>
        /// Checks if a file exists on file system using File.Exists.
        /// </summary>
        public override Task<ExistsReply> Exists(ExistsRequest request, ServerCallContext context)
        {
            // Replies true only for an existing file, not a directory.
            return Task.FromResult(new ExistsReply { Exists = File.Exists(request.FileName) });
        }

        #endregion

        #region File System

        /// <summary>
        /// Checks if a directory exists on file system using Directory.Exists.
        /// </summary>
        public override Task<DirectoryExistsReply> DirectoryExists(DirectoryExistsRequest request, ServerCallContext context)
        {
            return Task.FromResult(new DirectoryExistsReply { Exists = Directory.Exists(request.DirectoryPath) });
        }

        /// <summary>
        /// Get files by directory.
        /// </summary>
        public override Task<GetFilesReply> GetFiles(GetFilesRequest request, ServerCallContext context)
        {
            // request.Extension is used as the search pattern, for example "*.txt". A missing or
            // invalid directory throws here, and nothing catches it, so the call fails.
            string[] files = Directory.GetFiles(request.Path, request.Extension);
            return Task.FromResult(new GetFilesReply { Files = { files } });
        }

        /// <summary>
        /// Get files by directory and with search option.
        /// </summary>
        public override Task<GetFilesWithOptionsReply> GetFilesWithOptions(GetFilesWithOptionsRequest request, ServerCallContext context)
        {
            string[] files = new string[0];
            try
            {
                SearchOption searchOption;
                // The request's enum value is parsed back by its name, so that name must match
                // TopDirectoryOnly or AllDirectories. A parse failure or any I/O error leaves
                // files empty instead of failing the call.
                searchOption = (SearchOption)Enum.Parse(typeof(SearchOption), request.SearchOption.ToString());
                files = Directory.GetFiles(request.Path, request.Extension, searchOption);
            }
            catch (Exception)
            {
                // Pass invalid path as empty
            }
            
            return Task.FromResult(new GetFilesWithOptionsReply { Files = { files } });
        }

        /// <summary>
        /// Get directories by directory.
        /// </summary>
        public override Task<GetDirectoriesReply> GetDirectories(GetDirectoriesRequest request, ServerCallContext context)
        {
            // Errors for a missing directory are not caught, so the call fails.
            string[] directories = Directory.GetDirectories(request.Path);
            return Task.FromResult(new GetDirectoriesReply { Directories = { directories } });
        }

        #endregion

        #region Download Project

        /// <summary>
        /// Atomic increment gives each concurrent request its own id, starting at 1.
        /// </summary>
        private long NextDownloadId()
        {
            return Interlocked.Increment(ref _downloadProjectCounter);
        }

        /// <summary>
        /// Packs the project files changed since the last download.
        /// </summary>
        public override Task<InitializeDownloadProjectReply> InitializeDownloadProject(InitializeDownloadProjectRequest request, ServerCallContext context)
        {
            // LastDownload is converted to local time because FileInfo.LastWriteTime below is
            // local, so both sides of the comparison share one time kind.
            long id = RequestDownloadProject(request.Filters.ToList(), request.LastDownload.ToDateTime().ToLocalTime());
            return Task.FromResult(new InitializeDownloadProjectReply { Id = id });
        }

        private long RequestDownloadProject(List<string> directories, DateTime lastDownload)
        {
            // The id is taken before any work, so a failure uses up an id and returns -1.
            long key = NextDownloadId();
            try
            {
                // Appended to each filter so that it matches a whole leading folder name. For
                // example, filter "Data" matches an entry "Data\a.txt" but not "Database\a.txt".
                string path = "\\";
                DirectoryInfo di = new DirectoryInfo(Paths.ProjectPath);
                // Only files written strictly after lastDownload are included, searched through
                // all subdirectories of the project path.
                List<FileInfo> filteredFiles = di.GetFiles("*", SearchOption.AllDirectories).Where(f => f.LastWriteTime > lastDownload).ToList();
                string[] filesFullName = new string[filteredFiles.Count];
                for(int i = 0; i < filteredFiles.Count; i++)
                {
                    var fileInfo = filteredFiles[i];
                    filesFullName[i] = fileInfo.FullName;
                }
                // fileNames[i] is the archive entry name paired by index with filesFullName[i].
                string[] fileNames = BackupHelper.GetEntryNames(filesFullName, Paths.ProjectPath, true);
                var memoryStream = new MemoryStream();
                // leaveOpen is true, so disposing the archive writes the zip central directory
                // while memoryStream stays usable for the downloads that follow.
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
                {
                    for (int i = 0; i < filesFullName.Length; i++)
                    {                        
                        // An empty filter list includes every changed file.
                        bool add = directories.Count == 0;
                        foreach (string directory in directories)
                        {
                            if (fileNames[i].StartsWith(directory + path))
                            {
                                add = true;
                                break;
                            }
                        }
                        if (add)
                            archive.CreateEntryFromFile(filesFullName[i], fileNames[i], CompressionLevel.Fastest);
                    }
                }
                // Rewound so the first DownloadProject chunk starts at the zip header.
                memoryStream.Seek(0, SeekOrigin.Begin);
                lock (_downloadProject)
                    _downloadProject.Add(key, memoryStream);
            }
            catch
            {
                // Any failure returns -1 and stores nothing.
                key = -1;
            }
            return key;
        }

        /// <summary>
        /// Reads the next chunk of the project archive.
        /// </summary>
        public override Task<DownloadProjectReply> DownloadProject(DownloadProjectRequest request, ServerCallContext context)
        {
            byte[] bytes = null;
            lock (_downloadProject)
            if (_downloadProject.ContainsKey(request.Id))
            {
                MemoryStream fs = _downloadProject[request.Id];
                // Buffer size is the smaller of 1,500,000 and Length + 4. For example, a
                // 300,000-byte archive gives a 300,004-byte buffer and one chunk with r = 300,000
                // = 0x0493E0, header 00 04 93 E0. A 4,000,000-byte archive gives payloads of
                // 1,499,996, 1,499,996 and 1,000,008 bytes, the last still in a 1,500,000-byte
                // buffer.
                long size = Math.Min(1500 * 1000, fs.Length + 4);
                byte[] newbytes = new byte[size];
                int r = fs.Read(newbytes, 4, newbytes.Length - 4);
                // r is 0 once the stream is exhausted, which leaves the reply empty to signal the
                // end. Bytes 1 to 3 carry the count big-endian, and byte 0 is 0 for any count that
                // fits these buffers.
                if (r > 0)
                {
                    newbytes[0] = (byte)((r & 0xFF00000000) >> 32);
                    newbytes[1] = (byte)((r & 0xFF0000) >> 16);
                    newbytes[2] = (byte)((r & 0xFF00) >> 8);
                    newbytes[3] = (byte)((r & 0xFF));
                    bytes = newbytes;
                }
            }

            DownloadProjectReply reply = new DownloadProjectReply();
            if (bytes != null)
                reply = new DownloadProjectReply { FileBytes = ByteString.CopyFrom(bytes) };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Disposes and forgets the archive; an unknown id is ignored. An archive stays in memory
        /// until this is called.
        /// </summary>
        public override Task<FinalizeDownloadProjectReply> FinalizeDownloadProject(FinalizeDownloadProjectRequest request, ServerCallContext context)
        {
            lock (_downloadProject)
            if (_downloadProject.ContainsKey(request.Id))
            {
                MemoryStream fs = _downloadProject[request.Id];
                fs.Flush();
                fs.Close();
                fs.Dispose();
                fs = null;
                _downloadProject.Remove(request.Id);
            }

            return Task.FromResult(new FinalizeDownloadProjectReply());
        }
        #endregion

        #region Download Video

        private long NextDownloadVideoId()
        {
            return Interlocked.Increment(ref _downloadVideoCounter);
        }

        /// <summary>
        /// Packs a video file for download.
        /// </summary>
        public override Task<InitializeDownloadVideoReply> InitializeDownloadVideo(InitializeDownloadVideoRequest request, ServerCallContext context)
        {
            long id = RequestDownloadVideo(request.Path);
            return Task.FromResult(new InitializeDownloadVideoReply { Id = id });
        }

        private long RequestDownloadVideo(string path)
        {
            // An empty path returns -1 without using up an id.
            if (string.IsNullOrEmpty(path))
                return -1;

            long key = NextDownloadVideoId();
            try
            {
                // The entry is named by the file name alone, so the archive holds one entry with
                // no folder structure.
                string filename = Path.GetFileName(path);
                MemoryStream memoryStream = new MemoryStream();
                using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Create, true))
                {
                    archive.CreateEntryFromFile(path, filename, CompressionLevel.Fastest);
                }

                // Rewound so the first DownloadVideo chunk starts at the zip header.
                memoryStream.Seek(0, SeekOrigin.Begin);
                lock (_downloadVideo)
                    _downloadVideo.Add(key, memoryStream);
            }
            catch
            {
                key = -1;
            }
            return key;
        }

        /// <summary>
        /// Reads the next chunk of the video archive.
        /// </summary>
        public override Task<DownloadVideoReply> DownloadVideo(DownloadVideoRequest request, ServerCallContext context)
        {
            byte[] bytes = null;
            lock (_downloadVideo)
            if (_downloadVideo.ContainsKey(request.Id))
            {
                MemoryStream fs = _downloadVideo[request.Id];
                // Same chunking and 4-byte header as DownloadProject, with an empty reply once the
                // stream is exhausted.
                long size = Math.Min(1500 * 1000, fs.Length + 4);
                byte[] newbytes = new byte[size];
                int r = fs.Read(newbytes, 4, newbytes.Length - 4);
                if (r > 0)
                {
                    newbytes[0] = (byte)((r & 0xFF00000000) >> 32);
                    newbytes[1] = (byte)((r & 0xFF0000) >> 16);
                    newbytes[2] = (byte)((r & 0xFF00) >> 8);
                    newbytes[3] = (byte)((r & 0xFF));
                    bytes = newbytes;
                }
            }

            DownloadVideoReply reply = new DownloadVideoReply();
            if (bytes != null)
                reply = new DownloadVideoReply { FileBytes = ByteString.CopyFrom(bytes) };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Disposes and forgets the video archive; an unknown id is ignored.
        /// </summary>
        public override Task<FinalizeDownloadVideoReply> FinalizeDownloadVideo(FinalizeDownloadVideoRequest request, ServerCallContext context)
        {
            lock (_downloadVideo)
            if (_downloadVideo.ContainsKey(request.Id))
            {
                MemoryStream fs = _downloadVideo[request.Id];
                fs.Flush();
                fs.Close();
                fs.Dispose();
                fs = null;
                _downloadVideo.Remove(request.Id);
            }

            return Task.FromResult(new FinalizeDownloadVideoReply());
        }
        #endregion

        #region Metadata

        private long NextReadCsvId()
        {
            return Interlocked.Increment(ref _readCsvCounter);
        }

        /// <summary>
        /// Executes GetCsvValues on the process.
        /// </summary>
        public override Task<InitializeReadCsvReply> InitializeReadCsv(InitializeReadCsvRequest request, ServerCallContext context)
        {
            string error = "";
            // error is filled by reference. An empty path returns -1 with error still empty.
            long id = GetValuesCsv(request.Path, request.Separator, ref error);
            return Task.FromResult(new InitializeReadCsvReply { Id = id, Error = error });
        }

        private long GetValuesCsv(string sPath, string sSeparator, ref string error)
        {
            if (string.IsNullOrEmpty(sPath))
                return -1;

            // On Linux, backslashes in the path are turned into forward slashes.
            if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
                sPath = sPath.Replace("\\", "/");

            long key = NextReadCsvId();

            try
            {
                // Parsing is delegated to FileHelper, which can also report a problem through
                // error without throwing.
                List<List<object>> values = FileHelper.GetCsvValues(sPath, sSeparator, false, ref error, "", new List<string[]>(), new string[0], false);
                List<CsvItem> items = FileHelper.ConvertToCsvItem(values);

                MemoryStream memoryStream = new MemoryStream();
                // Serialized with protobuf-net, so the client must join all ReadCsv chunks before
                // deserializing the list of CsvItem.
                ProtoBuf.Serializer.Serialize(memoryStream, items);

                memoryStream.Seek(0, SeekOrigin.Begin);
                lock (_readCsv)
                    _readCsv.Add(key, memoryStream);
            }
            catch (Exception e)
            {
                // An exception's message replaces any error text from the helper, and no stream is
                // stored.
                error = e.Message;
                key = -1;
            }
            return key;
        }

        /// <summary>
        /// Reads the next chunk of the serialized csv values.
        /// </summary>
        public override Task<ReadCsvReply> ReadCsv(ReadCsvRequest request, ServerCallContext context)
        {
            byte[] bytes = null;
            lock (_readCsv)
            if (_readCsv.ContainsKey(request.Id))
            {
                MemoryStream fs = _readCsv[request.Id];
                // Same chunking and 4-byte header as DownloadProject.
                long size = Math.Min(1500 * 1000, fs.Length + 4);
                byte[] newbytes = new byte[size];
                int r = fs.Read(newbytes, 4, newbytes.Length - 4);
                if (r > 0)
                {
                    newbytes[0] = (byte)((r & 0xFF00000000) >> 32);
                    newbytes[1] = (byte)((r & 0xFF0000) >> 16);
                    newbytes[2] = (byte)((r & 0xFF00) >> 8);
                    newbytes[3] = (byte)((r & 0xFF));
                    bytes = newbytes;
                }
            }

            ReadCsvReply reply = new ReadCsvReply();
            if (bytes != null)
                reply = new ReadCsvReply { FileBytes = ByteString.CopyFrom(bytes) };

            return Task.FromResult(reply);
        }

        /// <summary>
        /// Disposes and forgets the CSV payload; an unknown id is ignored.
        /// </summary>
        public override Task<FinalizeReadCsvReply> FinalizeReadCsv(FinalizeReadCsvRequest request, ServerCallContext context)
        {
            lock (_readCsv)
            if (_readCsv.ContainsKey(request.Id))
            {
                MemoryStream fs = _readCsv[request.Id];
                fs.Flush();
                fs.Close();
                fs.Dispose();
                fs = null;
                _readCsv.Remove(request.Id);
            }

            return Task.FromResult(new FinalizeReadCsvReply());
        }

        /// <summary>
        /// Writes a csv file. The file is completely rewritten with the new values.
        /// </summary>
        public override Task<WriteCsvReply> WriteCsv(WriteCsvRequest request, ServerCallContext context)
        {
            string error = "";
            // Delegates the write entirely to FileHelper and passes back any error text it sets.
            FileHelper.WriteCsv(request.Path, request.Separator, request.Value, request.Column, request.Row, ref error);
            return Task.FromResult(new WriteCsvReply
            {
                Error = error
            });
        }

        public override Task<CheckCsvLastModifiedReply> CheckCsvLastModified(CheckCsvLastModifiedRequest request, ServerCallContext context)
        {
            // Stays -1 when the file is missing or FileHelper reports it locked; otherwise it
            // becomes the local last-write time in ticks.
            long lastModified = -1;
            if (File.Exists(request.Path))
            {
                FileInfo info = new FileInfo(request.Path);
                if (!FileHelper.IsFileLocked(info))
                {
                    lastModified = info.LastWriteTime.Ticks;
                }
            }
            return Task.FromResult(new CheckCsvLastModifiedReply
            {
                Ticks = lastModified
            });
        }

        #endregion

        #region XML

        /// <summary>
        /// Reads XML from a path.
        /// </summary>
        /// <param name="path">Path to parse.</param>
        /// <returns></returns>
        public override Task<XmlReadStringReply> XmlReadString(XmlReadStringRequest request, ServerCallContext context)
        {
            // Delegates to SVIntegration and returns its result unchanged.
            string xml = SVIntegration.XmlReadString(request.Path);
            return Task.FromResult(new XmlReadStringReply
            {
                SXml = xml
            });
        }

        /// <summary>
        /// Reads XML from a path into a Dictionary.
        /// </summary>
        /// <param name="path">Path to parse.</param>
        /// <returns>Dictionary of values.</returns>
        public override Task<XmlReadDictionaryReply> XmlReadDictionary(XmlReadDictionaryRequest request, ServerCallContext context)
        {
            // Delegates to SVIntegration and copies the returned pairs into the reply's map.
            Dictionary<string, string> xml = SVIntegration.XmlReadDictionary(request.Path);
            return Task.FromResult(new XmlReadDictionaryReply
            {
                MXml = { xml }
            });
        }

        /// <summary>
        /// Reads XML values from a path
        /// </summary>
        /// <param name="path">Path to parse.</param>
        /// <param name="node">Node to start reading from.</param>
        /// <returns>Dictionary of values.</returns>
        public override Task<XmlReadNodesReply> XmlReadNodes(XmlReadNodesRequest request, ServerCallContext context)
        {
            // Delegates to SVIntegration with the path and starting node.
            List<string> nodes = SVIntegration.XmlReadNodes(request.Path, request.Node);
            return Task.FromResult(new XmlReadNodesReply
            {
                Nodes = { nodes }
            });
        }

        /// <summary>
        /// Writes in the file path a new XML string.
        /// </summary>
        /// <param name="path">Path</param>
        /// <param name="xml">XML string</param>
        /// <returns>True, if success. Else, False.</returns>
        public override Task<XmlWriteStringReply> XmlWriteString(XmlWriteStringRequest request, ServerCallContext context)
        {
            // Status is whatever SVIntegration reports.
            bool status = SVIntegration.XmlWriteString(request.Path, request.Xml);
            return Task.FromResult(new XmlWriteStringReply
            {
                Status = status
            });
        }

        /// <summary>
        /// Writes in the file path a new XML array.
        /// </summary>
        /// <param name="path">Path</param>
        /// <param name="xml">XML dictionary</param>
        /// <returns>True, if success. Else, False.</returns>
        public override Task<XmlWriteDictionaryReply> XmlWriteDictionary(XmlWriteDictionaryRequest request, ServerCallContext context)
        {
            // Copies the protobuf map into a plain Dictionary; map keys are unique, so Add does
            // not meet duplicates.
            Dictionary<string, string> xml = new Dictionary<string, string>();
            foreach (var item in request.Xml)
            {
                xml.Add(item.Key, item.Value);
            }
            bool status = SVIntegration.XmlWriteDictionary(request.Path, xml);
            return Task.FromResult(new XmlWriteDictionaryReply
            {
                Status = status
            });
        }

        #endregion

        #region JSON

        /// <summary>
        /// Reads JSON from a path.
        /// </summary>
        /// <param name="path">Path to parse.</param>
        /// <returns></returns>
        public override Task<JsonReadStringReply> JsonReadString(JsonReadStringRequest request, ServerCallContext context)
        {
            // Delegates to SVIntegration and returns its result unchanged.
            string json = SVIntegration.JsonReadString(request.Path);
            return Task.FromResult(new JsonReadStringReply
            {
                SJson = json
            });
        }

        /// <summary>
        /// Reads JSON from a path into a Dictionary.
        /// </summary>
        /// <param name="path">Path to parse.</param>
        /// <returns>Dictionary of values.</returns>
        public override Task<JsonReadDictionaryReply> JsonReadDictionary(JsonReadDictionaryRequest request, ServerCallContext context)
        {
            // Delegates to SVIntegration and copies the returned pairs into the reply's map.
            Dictionary<string, string> json = SVIntegration.JsonReadDictionary(request.Path);
            return Task.FromResult(new JsonReadDictionaryReply
            {
                MJson = { json }
            });
        }

        /// <summary>
        /// Reads JSON values from a path
        /// </summary>
        /// <param name="path">Path to parse.</param>
        /// <param name="node">Node to start reading from.</param>
        /// <returns>Dictionary of values.</returns>
        public override Task<JsonReadNodesReply> JsonReadNodes(JsonReadNodesRequest request, ServerCallContext context)
        {
            // Delegates to SVIntegration with the path and starting node.
            List<string> nodes = SVIntegration.JsonReadNodes(request.Path, request.Node);
            return Task.FromResult(new JsonReadNodesReply
            {
                Nodes = { nodes }
            });
        }

        /// <summary>
        /// Writes in the file path a new JSON string.
        /// </summary>
        /// <param name="path">Path</param>
        /// <param name="json">JSON string</param>
        /// <returns>True, if success. Else, False.</returns>
        public override Task<JsonWriteStringReply> JsonWriteString(JsonWriteStringRequest request, ServerCallContext context)
        {
            // Status is whatever SVIntegration reports.
            bool status = SVIntegration.JsonWriteString(request.Path, request.Json);
            return Task.FromResult(new JsonWriteStringReply
            {
                Status = status
            });
        }

        /// <summary>
        /// Writes in the file path a new JSON array.
        /// </summary>
        /// <param name="path">Path</param>
        /// <param name="json">JSON dictionary</param>
        /// <returns>True, if success. Else, False.</returns>
        public override Task<JsonWriteDictionaryReply> JsonWriteDictionary(JsonWriteDictionaryRequest request, ServerCallContext context)
        {
            // Copies the protobuf map into a plain Dictionary; map keys are unique, so Add does
            // not meet duplicates.
            Dictionary<string, string> json = new Dictionary<string, string>();
            foreach (var item in request.Json)
            {
                json.Add(item.Key, item.Value);
            }
            bool status = SVIntegration.JsonWriteDictionary(request.Path, json);
            return Task.FromResult(new JsonWriteDictionaryReply
            {
                Status = status
            });
        }

        #endregion
    }
}
