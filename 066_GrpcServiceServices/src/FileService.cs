/*
 * Exposes a gRPC file service that lets a remote client read, write and query files on the
 * server's disk. Reading a file is a session keyed by file name: OpenFile gzip-compresses the
 * whole file into an in-memory stream, each Read returns the next chunk behind a two-byte length
 * header, and CloseFile releases the stream. Project folders, single video files and parsed CSV
 * data follow the same pattern, keyed by numeric ids. An Initialize call builds a zip or protobuf
 * payload in memory and returns an id, repeated calls stream it in chunks of up to 1.5 million
 * bytes behind a four-byte header, and a Finalize call disposes it. Session state lives in static
 * dictionaries shared by every instance of the service and guarded by locks. The remaining calls
 * are one-shot wrappers over System.IO, FileHelper and SVIntegration.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Google.Protobuf;
using GrpcProto.Protos;
using Grpc.Core;
using Kernel.Helpers;
using System.IO.Compression;
using Kernel.Messages;
using ProtoBuf;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;
using System;

namespace GrpcService.Services
{
    /// <summary>
    /// Each public override answers one RPC and completes synchronously through Task.FromResult, so
    /// all file and compression work runs on the calling thread before the reply is returned.
    /// </summary>
    public class FileService : Files.FilesBase
    {
        private readonly ILogger<FileService> _logger;
        /// <summary>
        /// Counts failures in OpenFileAndWriteContent and GetFileContents, which retry themselves
        /// while it is at most 2. It is only ever incremented, so once it passes 2, later failures
        /// on the same instance return false or null at once.
        /// </summary>
        private int _numberException = 0;
        //*********************upload*****************************
        static Dictionary<string, MemoryStream> UploadFileStreams = new Dictionary<string, MemoryStream>();
        /// <summary>
        /// Holds, per file name, the array saved by OpenFileAndWriteContent. GetFileContents falls
        /// back to it when UploadFileStreams, the dictionary of compressed streams above, has no
        /// entry for the name. It is created lazily, so every user checks it for null first.
        /// </summary>
        static Dictionary<string, byte[]> WritedContent = null;
        //****************************************************
        static MemoryStream UploadFileStream = null;
        /// <summary>
        /// Guards UploadFileStreams and WritedContent during open, read and close. Monitor locks
        /// are reentrant, so the nested calls made while holding it do not deadlock:
        /// KillProcessAndCloseFile from the open path, and the retrying recursion.
        /// </summary>
        static readonly object FileSync = new object();
        /// <summary>
        /// Serialises Write calls, because they all share the single static UploadFileStream.
        /// </summary>
        static readonly object UploadFileStreamSync = new object();
        //*********************download*****************************
        static Dictionary<long, MemoryStream> DownloadStreams = new Dictionary<long, MemoryStream>();
        /// <summary>
        /// Last id handed out for project downloads, incremented atomically. Ids start at 1, so -1
        /// can signal failure without clashing with a real session.
        /// </summary>
        static long CurrentDownloadId = 0;
        //****************************************************
        static Dictionary<long, MemoryStream> DownloadVideoStreams = new Dictionary<long, MemoryStream>();
        /// <summary>
        /// Last id handed out for video downloads, kept apart from the project ids.
        /// </summary>
        static long CurrentDownloadVideoId = 0;
        //****************************************************
        static Dictionary<long, MemoryStream> ReadCsvStreams = new Dictionary<long, MemoryStream>();
        /// <summary>
        /// Last id handed out for CSV reads; these ids overlap the download ids but live in a
        /// separate dictionary.
        /// </summary>
        static long CurrentReadCsvId = 0;

        public FileService(ILogger<FileService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Starts a read session for the named file; a later Read returns its data.
        /// </summary>
        public override Task<OpenFileReply> OpenFile(OpenFileRequest request, ServerCallContext context)
        {
            // False for an empty name, or when opening still fails after the retries.
            bool correct = OpenFileAndWriteContent(request.FileName);
            return Task.FromResult(new OpenFileReply
            {
                HasOpened = correct
            });
        }

        public override Task<ReadReply> Read(ReadRequest request, ServerCallContext context)
        {
            // Null means the stream is exhausted or the name is unknown. The reply then has empty
            // FileBytes, which is how the end of a read shows to the client.
            var contents = GetFileContents(request.FileName);
            var ret = contents == null ? new ReadReply()
                           : new ReadReply()
                           {
                               FileBytes = Google.Protobuf.ByteString.CopyFrom(contents)
                           };
            return Task.FromResult(ret);
        }

        public override Task<WriteReply> Write(WriteRequest request, ServerCallContext context)
        {
            bool hasWritten;
            // The lock covers the whole write because WriteFile reuses the static
            // UploadFileStream.
            lock (UploadFileStreamSync)
                hasWritten = WriteFile(request.FileName, request.Contents.ToByteArray());
            return Task.FromResult(new WriteReply
            {
                HasWritten = hasWritten
            });
        }

        public override Task<CloseFileReply> CloseFile(CloseFileRequest request, ServerCallContext context)
        {
            // The reply is the same whether or not the name was ever opened.
            KillProcessAndCloseFile(request.FileName);
            return Task.FromResult(new CloseFileReply());
        }

        /// <summary>
        /// Disposes the compressed stream for the name and drops both it and its saved array from
        /// the dictionaries; unknown names are ignored. It is called from CloseFile, and from
        /// OpenFileAndWriteContent when a name is reopened, in which case FileSync is already held
        /// by the same thread.
        /// </summary>
        private void KillProcessAndCloseFile(string fileName)
        {
            lock (FileSync)
            {
                if (UploadFileStreams != null)
                    if (UploadFileStreams.ContainsKey(fileName))
                        if (UploadFileStreams.TryGetValue(fileName, out var streamFile))
                        {
                            streamFile.Flush();
                            streamFile.Close();
                            streamFile.Dispose();
                        }
                // Removal runs for both dictionaries separately, so a name present in only one of
                // them is still cleared.
                if (WritedContent != null && WritedContent.ContainsKey(fileName))
                    WritedContent.Remove(fileName);
                if (UploadFileStreams != null && UploadFileStreams.ContainsKey(fileName))
                    UploadFileStreams.Remove(fileName);
            }
        }
        /// <summary>
        /// Reads the whole file in 16 KB blocks, gzip-compresses it into a MemoryStream and
        /// registers that stream under the name, so GetFileContents can hand it out chunk by chunk.
        /// An earlier session for the same name is closed first, so reopening restarts the read
        /// from the beginning.
        /// </summary>
        private bool OpenFileAndWriteContent(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                bool ret = true;
                lock (FileSync)
                {
                    FileStream streamFile = null;
                    GZipStream gZipStream = null;
                    try
                    {
                        // The file is opened before any dictionary is touched, so a missing or
                        // locked file throws into the retry path while the old session for the
                        // name is left intact.
                        streamFile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                        if (UploadFileStreams == null)
                            UploadFileStreams = new Dictionary<string, MemoryStream>();

                        if (UploadFileStreams.ContainsKey(fileName))
                            KillProcessAndCloseFile(fileName);

                        var memory = new MemoryStream();
                        // leaveOpen is true, so closing the GZipStream writes the gzip trailer
                        // into memory without disposing it.
                        gZipStream = new GZipStream(memory, CompressionMode.Compress, true);

                        if (WritedContent == null)
                            WritedContent = new Dictionary<string, byte[]>();

                        // The two branches differ only in how the array is stored. Add would throw
                        // for an existing key, so an existing entry is overwritten through the
                        // indexer instead.
                        if (!WritedContent.ContainsKey(fileName))
                        {
                            // Read loop ends when Read returns 0, which happens only at end of
                            // file.
                            byte[] buffer = new byte[16*1024]; //16KB es el buffer para transferencia de Google
                            while (true)
                            {
                                int count = streamFile.Read(buffer, 0, 16 * 1024);
                                if (count > 0)
                                    gZipStream.Write(buffer, 0, count);
                                else
                                    break;
                            }

                            // Closing here, before rewinding, flushes the last compressed block
                            // into memory. It is then nulled so the finally block does not close
                            // it again.
                            gZipStream.Close();
                            gZipStream = null;

                            // Rewind so the first Read starts at the gzip header.
                            memory.Position = 0;
                            UploadFileStreams.Add(fileName, memory);
                            ret = true;

                            //Guardamos los bytes escritos para ir escribiendo realmente después
                            WritedContent.Add(fileName, buffer);
                        }
                        else
                        {
                            byte[] buffer = new byte[16 * 1024]; //16KB es el buffer para transferencia de Google
                            while (true)
                            {
                                int count = streamFile.Read(buffer, 0, 16*1024);
                                if (count > 0)
                                    gZipStream.Write(buffer, 0, count);
                                else
                                    break;
                            }

                            gZipStream.Close();
                            gZipStream = null;
                            memory.Position = 0;
                            UploadFileStreams.Add(fileName, memory);
                            ret = true;

                            //Guardamos los bytes escritos para ir escribiendo realmente después
                            WritedContent[fileName] = buffer;
                        }
                       
                        streamFile.Close();
                        streamFile.Dispose();
                        streamFile = null;

                        
                    }
                    catch (System.Exception e)
                    {
                        // Waits about one second by busy-spinning until the Seconds component of
                        // the elapsed time reaches 1. It then logs and retries recursively while
                        // the instance counter is at most 2. The recursive call re-enters
                        // FileSync, which this thread already holds.
                        _numberException++;
                        var dateNow = DateTime.Now;
                        while (DateTime.Now.Subtract(dateNow).Seconds < 1);
                        RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, "FileService.OpenFile", e);
                        if (_numberException <= 2)
                            ret = OpenFileAndWriteContent(fileName);
                        else
                            ret = false;
                    }
                    finally
                    {
                        // Releases whatever the try left open when it threw. On success both
                        // variables are already null, so nothing is closed twice.
                        if (gZipStream != null)
                            gZipStream.Close();

                        if (streamFile != null)
                            streamFile.Close();
                    }
                    
                }
                
                return ret;
            }

            // Null or empty names are rejected without touching any state.
            return false;
        }

        /// <summary>
        /// Returns the next chunk of the compressed stream for the name, framed as a two-byte
        /// big-endian count followed by the data. It returns null when the stream is exhausted or
        /// the name is unknown.
        /// </summary>
        private byte[] GetFileContents(string fileName)
        {
            lock (FileSync)
            {
                MemoryStream file = null;
                byte[] result = null;
                try
                {
                    if (UploadFileStreams.ContainsKey(fileName))
                    {
                        file = UploadFileStreams[fileName];
                        // A 16 KB frame leaves 16382 bytes for data after the header, so a full
                        // chunk gets header bytes 0x3F and 0xFE. The array always has its full
                        // length, so only the first count bytes after the header are data.
                        result = new byte[16 * 1024];
                        int count = file.Read(result, 2, result.Length - 2);
                        // A zero count means the stream has been read to its end. result then
                        // becomes null, so Read sends an empty reply.
                        if (count > 0)
                        {
                            result[0] = (byte)((count & 0xFF00) >> 8);
                            result[1] = (byte)(count & 0xFF);
                        }
                        else
                            result = null;
                    }
                    else
                    {
                        // With no compressed stream registered, the array saved in WritedContent
                        // is returned instead, with its first two bytes overwritten by its own
                        // length. For the 16 KB arrays stored by OpenFileAndWriteContent, that
                        // header is 0x40 0x00. The same array object is modified and returned on
                        // each call.
                        if (WritedContent == null)
                            WritedContent = new Dictionary<string, byte[]>();

                        if (WritedContent.TryGetValue(fileName, out result))
                        {
                            //Les contamos dos bytes
                            int count = result.Length;
                            result[0] = (byte)((count & 0xFF00) >> 8);
                            result[1] = (byte)(count & 0xFF);
                        }
                        else
                            result = null;
                    }
                }
                catch (Exception e)
                {
                    // Same one-second spin, log and up to two recursive retries as in
                    // OpenFileAndWriteContent, sharing the same counter.
                    _numberException++;
                    var dateNow = DateTime.Now;
                    while (DateTime.Now.Subtract(dateNow).Seconds < 1) ;
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, "FileService.GetFileContents", e);
                    if (_numberException <= 2)
                        result = GetFileContents(fileName);
                    else
                        result = null;
                }
                return result;
            }
        }

        /// <summary>
        /// Replaces the file at fileName with the given bytes: any existing file is deleted and a
        /// new one created. Returns false and logs a warning on failure. The caller holds
        /// UploadFileStreamSync.
        /// </summary>
        private bool WriteFile(string fileName, Byte[] contents)
        {
            try
            {
                if (UploadFileStream == null)
                    UploadFileStream = new MemoryStream();

                // The finally below nulls the stream after each write, so it is normally new here.
                // Writing at position 0 then leaves Length equal to contents.Length, and WriteTo
                // copies just these bytes.
                UploadFileStream.Position = 0;
                UploadFileStream.Write(contents, 0, contents.Length);
                FileStream file = null;
                try
                {
                    if (System.IO.File.Exists(fileName))
                        System.IO.File.Delete(fileName);

                    file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
                    UploadFileStream.WriteTo(file);
                    file.Close();
                }
                catch(Exception e)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, new MessageData(string.Format(StringTable.FileService_ErrorWrite,Paths.ProjectPath, e.Message), e.Source));
                    return false;
                }   
                finally
                {
                    // Runs on both the success and the inner-catch return paths, disposing the
                    // shared stream so the next Write starts a fresh one.
                    UploadFileStream.Close();
                    UploadFileStream.Dispose();
                    UploadFileStream = null;
                }
                
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, new MessageData(string.Format(StringTable.FileService_ErrorWrite, Paths.ProjectPath, e.Message), e.Source));
                return false;
            }   
            return true;
        }

        #region exists
        public override Task<ExistsReply> Exists(ExistsRequest request, ServerCallContext context)
        {
            // File.Exists returns false, rather than throwing, for null, invalid or inaccessible
            // paths and for directories.
            bool exists = System.IO.File.Exists(request.FileName);
            return Task.FromResult(new ExistsReply
            {
                Exists = exists
            });
        }

        public override Task<DirectoryExistsReply> DirectoryExists(DirectoryExistsRequest request, ServerCallContext context)
        {
            // Directory.Exists likewise returns false instead of throwing for bad paths and for
            // files.
            bool exists = System.IO.Directory.Exists(request.DirectoryPath);
            return Task.FromResult(new DirectoryExistsReply
            {
                Exists = exists
            });
        }
        #endregion exists

        #region get
        public override Task<GetFilesReply> GetFiles(GetFilesRequest request, ServerCallContext context)
        {
            // Extension is used as the search pattern, such as "*.csv". A missing directory throws
            // and the call fails, unlike GetFilesWithOptions.
            string[] files = System.IO.Directory.GetFiles(request.Path, request.Extension);
            return Task.FromResult(new GetFilesReply
            {
                Files = { files }
            });
        }

        public override Task<GetFilesWithOptionsReply> GetFilesWithOptions(GetFilesWithOptionsRequest request, ServerCallContext context)
        {
            string[] files = new string[0];
            try
            {
                // Maps the generated enum to System.IO.SearchOption by name, so the proto values
                // must be named TopDirectoryOnly and AllDirectories. A name that does not parse,
                // or any directory error, is swallowed and an empty list is returned.
                System.IO.SearchOption searchOption = (System.IO.SearchOption)Enum.Parse(typeof(System.IO.SearchOption), request.SearchOption.ToString());
                files = System.IO.Directory.GetFiles(request.Path, request.Extension, searchOption);
            }
            catch (Exception)
            {
            }
            
            return Task.FromResult(new GetFilesWithOptionsReply
            {
                Files = { files }
            });
        }

        public override Task<GetDirectoriesReply> GetDirectories(GetDirectoriesRequest request, ServerCallContext context)
        {
            // Lists only the immediate subdirectories of the path; a missing path throws.
            string[] files = System.IO.Directory.GetDirectories(request.Path);
            return Task.FromResult(new GetDirectoriesReply
            {
                Directories = { files }
            });
        }
        #endregion get

        #region download project
        /// <summary>
        /// Atomic increment gives each session a distinct positive id, even under concurrent calls.
        /// </summary>
        private long GenerateUniqueIdDownload()
        {
            return System.Threading.Interlocked.Increment(ref CurrentDownloadId);
        }

        public override Task<InitializeDownloadProjectReply> InitializeDownloadProject(InitializeDownloadProjectRequest request, ServerCallContext context)
        {
            // Converted to local time because FileInfo.LastWriteTime, which it is compared with,
            // is local.
            long id = InitDownloadProject(request.Filters.ToList(), request.LastDownload.ToDateTime().ToLocalTime());
            return Task.FromResult(new InitializeDownloadProjectReply
            {
                Id = id
            });
        }

        /// <summary>
        /// Zips every file under the project path written after lastDownload into a MemoryStream
        /// and parks it under a new id for DownloadProject to stream. The id is taken before the
        /// try, so a failure still consumes one; the caller then gets -1 and nothing is stored.
        /// </summary>
        private long InitDownloadProject(List<string> filters, DateTime lastDownload)
        {
            long ret = GenerateUniqueIdDownload();
            try
            {
                string sep = "/";
                
                var directoryInfo = new DirectoryInfo(Paths.ProjectPath);
                // Only strictly newer files count, so a file written exactly at lastDownload is
                // left out.
                var files = directoryInfo.GetFiles("*",SearchOption.AllDirectories).Where(f => f.LastWriteTime > lastDownload).ToList();
                string[] fileNames = new string[files.Count];
                for (int i=0;i<files.Count;i++)
                {
                    var file = files[i];
                    fileNames[i] = file.FullName;
                }
                // entryNames[i] is used as the zip entry name for fileNames[i], so the loop below
                // relies on the two arrays being index-aligned.
                var entryNames = BackupHelper.GetEntryNames(fileNames, Paths.ProjectPath, true);

                var output = new MemoryStream();
                // leaveOpen is true, so disposing the archive writes the zip's central directory
                // into output while keeping output usable. The stream is then rewound for reading.
                using (var archive = new ZipArchive(output, ZipArchiveMode.Create, true))
                {
                    for (int i = 0; i < fileNames.Length; i++)
                    {
                        var fileName = fileNames[i];
                        // With no filters, every file is added. Otherwise an entry name must start
                        // with a filter followed by a slash, so filter "Scripts" takes
                        // "Scripts/a.txt" but not "ScriptsOld/a.txt".
                        var toAdd = filters.Count == 0;
                        foreach (var filter in filters)
                        {
                            if (entryNames[i].StartsWith(filter + sep))
                            {
                                toAdd = true;
                                break;
                            }
                        }
                        if (toAdd)
                            archive.CreateEntryFromFile(fileName, entryNames[i], CompressionLevel.Fastest);
                    }
                }
                output.Seek(0, System.IO.SeekOrigin.Begin);

                // Locks on the dictionary itself, the same lock that DownloadProject and
                // FinalizeDownloadProject take.
                lock (DownloadStreams)
                    DownloadStreams.Add(ret, output);
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Each call returns the next chunk of the zip. A reply with no bytes means the stream is
        /// finished or the id is unknown.
        /// </summary>
        public override Task<DownloadProjectReply> DownloadProject(DownloadProjectRequest request, ServerCallContext context)
        {
            byte[] content = null;
            lock (DownloadStreams)
            if (DownloadStreams.ContainsKey(request.Id))
            {
                MemoryStream stream = DownloadStreams[request.Id];
                // Buffer size is the stream's total length plus a four-byte header, capped at 1.5
                // million bytes; it uses the total length, not what remains. For a 2,000,000-byte
                // zip, the first call sends 1,499,996 bytes, the second sends the remaining
                // 500,004 in a full-size buffer padded with zeros, and the third sends nothing.
                long cb = Math.Min((long)(1.5 * 1000 * 1000), stream.Length + 4);
                var buffer = new byte[cb];
                int count = stream.Read(buffer, 4, buffer.Length - 4);
                if (count > 0)
                {
                    // Four-byte big-endian count. Counts stay below 1.5 million, so the first byte
                    // is always zero; a full chunk of 1,499,996 bytes is encoded as 00 16 E3 5C.
                    buffer[0] = (byte)((count & 0xFF000000) >> 32);
                    buffer[1] = (byte)((count & 0xFF0000) >> 16);
                    buffer[2] = (byte)((count & 0xFF00) >> 8);
                    buffer[3] = (byte)(count & 0xFF);

                    content = buffer;
                }
            }

            var ret = content == null ? new DownloadProjectReply()
                           : new DownloadProjectReply
                           {
                               FileBytes = Google.Protobuf.ByteString.CopyFrom(content)
                           };
            return Task.FromResult(ret);
        }

        /// <summary>
        /// Disposes and forgets the zip for the id; unknown ids, including -1, are ignored.
        /// </summary>
        public override Task<FinalizeDownloadProjectReply> FinalizeDownloadProject(FinalizeDownloadProjectRequest request, ServerCallContext context)
        {
            lock (DownloadStreams)
            if (DownloadStreams.ContainsKey(request.Id))
            {
                MemoryStream stream = DownloadStreams[request.Id];
                stream.Flush();
                stream.Close();
                stream.Dispose();
                stream = null;
                DownloadStreams.Remove(request.Id);
            }
            return Task.FromResult(new FinalizeDownloadProjectReply());
        }
        #endregion download project

        #region download video
        private long GenerateUniqueIdVideoDownload()
        {
            return System.Threading.Interlocked.Increment(ref CurrentDownloadVideoId);
        }

        public override Task<InitializeDownloadVideoReply> InitializeDownloadVideo(InitializeDownloadVideoRequest request, ServerCallContext context)
        {
            // Returns -1 for an empty path, or when the file cannot be zipped.
            long id = InitDownloadVideo(request.Path);
            return Task.FromResult(new InitializeDownloadVideoReply
            {
                Id = id
            });
        }

        private long InitDownloadVideo(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {
                // The id is taken before the try, so a failed zip still consumes one. The entry is
                // named by file name only, so /videos/a.mp4 becomes a.mp4 inside the zip.
                long ret = GenerateUniqueIdVideoDownload();

                //Le quitamos la ruta completa para añadirlo con alias dentro del zip
                string alias = System.IO.Path.GetFileName(path);
                try
                {
                    var output = new MemoryStream();
                    using (ZipArchive archive = new ZipArchive(output, ZipArchiveMode.Create, true))
                    {
                        archive.CreateEntryFromFile(path, alias, CompressionLevel.Fastest);
                    }
                    output.Seek(0, System.IO.SeekOrigin.Begin);

                    lock (DownloadVideoStreams)
                        DownloadVideoStreams.Add(ret, output);
                }
                catch
                {
                    ret = -1;
                }
                return ret;
            }
            return -1;
        }
        
        /// <summary>
        /// Same chunking and four-byte framing as DownloadProject, over the single-entry video zip.
        /// </summary>
        public override Task<DownloadVideoReply> DownloadVideo(DownloadVideoRequest request, ServerCallContext context)
        {
            byte[] content = null;
            lock (DownloadVideoStreams)
            if (DownloadVideoStreams.ContainsKey(request.Id))
            {
                MemoryStream stream = DownloadVideoStreams[request.Id];
                long cb = Math.Min((long)(1.5 * 1000 * 1000), stream.Length + 4);
                var buffer = new byte[cb];
                int count = stream.Read(buffer, 4, buffer.Length - 4);
                if (count > 0)
                {
                    buffer[0] = (byte)((count & 0xFF000000) >> 32);
                    buffer[1] = (byte)((count & 0xFF0000) >> 16);
                    buffer[2] = (byte)((count & 0xFF00) >> 8);
                    buffer[3] = (byte)(count & 0xFF);

                    content = buffer;
                }
            }

            var ret = content == null ? new DownloadVideoReply()
                           : new DownloadVideoReply
                           {
                               FileBytes = Google.Protobuf.ByteString.CopyFrom(content)
                           };
            return Task.FromResult(ret);
        }

        /// <summary>
        /// Releases the video zip; unknown ids are ignored.
        /// </summary>
        public override Task<FinalizeDownloadVideoReply> FinalizeDownloadVideo(FinalizeDownloadVideoRequest request, ServerCallContext context)
        {
            lock (DownloadVideoStreams)
            if (DownloadVideoStreams.ContainsKey(request.Id))
            {
                MemoryStream stream = DownloadVideoStreams[request.Id];
                stream.Flush();
                stream.Close();
                stream.Dispose();
                stream = null;
                DownloadVideoStreams.Remove(request.Id);
            }
            return Task.FromResult(new FinalizeDownloadVideoReply());
        }
        #endregion download video

        #region read csv
        private long GenerateUniqueIdCsv()
        {
            return System.Threading.Interlocked.Increment(ref CurrentReadCsvId);
        }

        public override Task<InitializeReadCsvReply> InitializeReadCsv(InitializeReadCsvRequest request, ServerCallContext context)
        {
            string error = "";
            // error starts empty and is filled either by FileHelper or with the exception message
            // when reading fails.
            long id = InitReadCsv(request.Path, request.Separator, ref error);
            return Task.FromResult(new InitializeReadCsvReply
            {
                Id = id,
                Error = error
            });
        }

        /// <summary>
        /// Reads the CSV through FileHelper, serialises the converted rows with protobuf-net into a
        /// MemoryStream and stores it under a new id for ReadCsv to stream. Returns -1 for an empty
        /// path or on any exception; in the latter case error holds the exception message.
        /// </summary>
        private long InitReadCsv(string path, string separator, ref string error)
        {
            if (!string.IsNullOrEmpty(path))
            {
                long ret = GenerateUniqueIdCsv();
                try
                {
                    // On Linux, backslashes are turned into forward slashes so Windows-style paths
                    // from the client resolve.
                    if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                        path = path.Replace("\\", "/");//En Linux no le gustan los backslash

                    var values = FileHelper.GetCsvValues(path, separator,false,ref error,"",new List<string[]>(),new string[0],false);
                    var newValues = FileHelper.ConvertToCsvItem(values);
                    var output = new MemoryStream();
                    // The serialised bytes only form a valid message once all chunks sent by
                    // ReadCsv are concatenated in order.
                    ProtoBuf.Serializer.Serialize(output, newValues);
                    output.Seek(0, System.IO.SeekOrigin.Begin);

                    lock (ReadCsvStreams)
                        ReadCsvStreams.Add(ret, output);
                }
                catch (Exception e)
                {
                    error = e.Message;
                    ret = -1;
                }
                return ret;
            }
            return -1;
        }

        /// <summary>
        /// Same chunking and four-byte framing as DownloadProject, over the serialised CSV data.
        /// </summary>
        public override Task<ReadCsvReply> ReadCsv(ReadCsvRequest request, ServerCallContext context)
        {
            byte[] content = null;
            lock (ReadCsvStreams)
            if (ReadCsvStreams.ContainsKey(request.Id))
            {
                MemoryStream stream = ReadCsvStreams[request.Id];
                long cb = Math.Min((long)(1.5 * 1000 * 1000), stream.Length + 4);
                var buffer = new byte[cb];
                int count = stream.Read(buffer, 4, buffer.Length - 4);
                if (count > 0)
                {
                    buffer[0] = (byte)((count & 0xFF000000) >> 32);
                    buffer[1] = (byte)((count & 0xFF0000) >> 16);
                    buffer[2] = (byte)((count & 0xFF00) >> 8);
                    buffer[3] = (byte)(count & 0xFF);

                    content = buffer;
                }
            }

            var ret = content == null ? new ReadCsvReply()
                           : new ReadCsvReply
                           {
                               FileBytes = Google.Protobuf.ByteString.CopyFrom(content)
                           };
            return Task.FromResult(ret);
        }

        /// <summary>
        /// Releases the CSV stream; unknown ids are ignored.
        /// </summary>
        public override Task<FinalizeReadCsvReply> FinalizeReadCsv(FinalizeReadCsvRequest request, ServerCallContext context)
        {
            lock (ReadCsvStreams)
            if (ReadCsvStreams.ContainsKey(request.Id))
            {
                MemoryStream stream = ReadCsvStreams[request.Id];
                stream.Flush();
                stream.Close();
                stream.Dispose();
                stream = null;
                ReadCsvStreams.Remove(request.Id);
            }
            return Task.FromResult(new FinalizeReadCsvReply());
        }

        public override Task<WriteCsvReply> WriteCsv(WriteCsvRequest request, ServerCallContext context)
        {
            string error = "";
            // Delegates to FileHelper.WriteCsv. The reply carries whatever error text that call
            // sets, and stays empty when it sets none.
            FileHelper.WriteCsv(request.Path, request.Separator, request.Value, request.Column, request.Row, ref error);
            return Task.FromResult(new WriteCsvReply
            {
                Error = error
            });
        }
        #endregion read csv
        public override Task<CheckCsvLastModifiedReply> CheckCsvLastModified(CheckCsvLastModifiedRequest request, ServerCallContext context)
        {
            // -1 means the file is missing or FileHelper.IsFileLocked reports it locked. Otherwise
            // the reply holds the local last-write time in ticks.
            long ticks = -1;
            if(System.IO.File.Exists(request.Path))
            {
                FileInfo fileInfo = new FileInfo(request.Path);
                if(!FileHelper.IsFileLocked(fileInfo))
                {
                    ticks = fileInfo.LastWriteTime.Ticks;
                }
            }
            return Task.FromResult(new CheckCsvLastModifiedReply()
            {
                Ticks = ticks
            });
        }
        public override Task<XmlReadStringReply> XmlReadString(XmlReadStringRequest request, ServerCallContext context)
        {
            // Pass-through to SVIntegration; the reply carries its result unchanged.
            string s = ZentaDex.Libs.SVIntegration.XmlReadString(request.Path);
            return Task.FromResult(new XmlReadStringReply
            {
                SXml = s
            });
        }
        public override Task<XmlReadDictionaryReply> XmlReadDictionary(XmlReadDictionaryRequest request, ServerCallContext context)
        {
            Dictionary<string, string> dic = ZentaDex.Libs.SVIntegration.XmlReadDictionary(request.Path);
            // The collection initialiser adds every returned entry to the reply's map field.
            return Task.FromResult(new XmlReadDictionaryReply
            {
                MXml = { dic }
            });
        }
        public override Task<XmlReadNodesReply> XmlReadNodes(XmlReadNodesRequest request, ServerCallContext context)
        {
            // Nodes are looked up by SVIntegration under request.Node and copied into the repeated
            // field.
            List<string> nodes = ZentaDex.Libs.SVIntegration.XmlReadNodes(request.Path, request.Node);
            return Task.FromResult(new XmlReadNodesReply
            {
                Nodes = { nodes }
            });
        }
        public override Task<XmlWriteStringReply> XmlWriteString(XmlWriteStringRequest request, ServerCallContext context)
        {
            bool status = ZentaDex.Libs.SVIntegration.XmlWriteString(request.Path, request.Xml);
            return Task.FromResult(new XmlWriteStringReply
            {
                Status = status
            });
        }
        public override Task<XmlWriteDictionaryReply> XmlWriteDictionary(XmlWriteDictionaryRequest request, ServerCallContext context)
        {
            // Copied from the protobuf map into a plain Dictionary. Map keys are unique, so Add
            // cannot meet a duplicate.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (var item in request.Xml)
            {
                dic.Add(item.Key, item.Value);
            }
            bool status = ZentaDex.Libs.SVIntegration.XmlWriteDictionary(request.Path, dic);
            return Task.FromResult(new XmlWriteDictionaryReply
            {
                Status = status
            });
        }
        public override Task<JsonReadStringReply> JsonReadString(JsonReadStringRequest request, ServerCallContext context)
        {
            // Pass-through to SVIntegration, mirroring XmlReadString for JSON files.
            string s = ZentaDex.Libs.SVIntegration.JsonReadString(request.Path);
            return Task.FromResult(new JsonReadStringReply
            {
                SJson = s
            });
        }
        public override Task<JsonReadDictionaryReply> JsonReadDictionary(JsonReadDictionaryRequest request, ServerCallContext context)
        {
            Dictionary<string, string> dic = ZentaDex.Libs.SVIntegration.JsonReadDictionary(request.Path);
            return Task.FromResult(new JsonReadDictionaryReply
            {
                MJson = { dic }
            });
        }
        public override Task<JsonReadNodesReply> JsonReadNodes(JsonReadNodesRequest request, ServerCallContext context)
        {
            List<string> nodes = ZentaDex.Libs.SVIntegration.JsonReadNodes(request.Path, request.Node);
            return Task.FromResult(new JsonReadNodesReply
            {
                Nodes = { nodes }
            });
        }
        public override Task<JsonWriteStringReply> JsonWriteString(JsonWriteStringRequest request, ServerCallContext context)
        {
            bool status = ZentaDex.Libs.SVIntegration.JsonWriteString(request.Path, request.Json);
            return Task.FromResult(new JsonWriteStringReply
            {
                Status = status
            });
        }
        public override Task<JsonWriteDictionaryReply> JsonWriteDictionary(JsonWriteDictionaryRequest request, ServerCallContext context)
        {
            // Copied from the protobuf map into a plain Dictionary, as in XmlWriteDictionary. Map
            // keys are unique, so Add cannot meet a duplicate.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (var item in request.Json)
            {
                dic.Add(item.Key, item.Value);
            }
            bool status = ZentaDex.Libs.SVIntegration.JsonWriteDictionary(request.Path, dic);
            return Task.FromResult(new JsonWriteDictionaryReply
            {
                Status = status
            });
        }
    }
}
