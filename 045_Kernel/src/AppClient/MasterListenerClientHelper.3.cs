using Grpc.Core;
using GrpcProto.Protos;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Kernel.AppClient
{
    using Service;
    using Sys.Data;
    using Common;
    using Kernel.Helpers;
    using System.IO;
    using Google.Protobuf;
    using Google.Protobuf.Collections;

    public partial class MasterListenerClientHelper
    {
        #region Methods
        /// <summary>
        /// Each entry must look like "Vector.Tag". Only the first two dot-separated parts are used,
        /// so "a.b.c" asks for vector "a" and tag "b".
        /// </summary>
        public async void DownloadParcialHistoryFiles(List<string> tagNames, DateTime startDate, DateTime endDate)
        {
            foreach (var tagName in tagNames)
            {
                try
                {
                    var splits = tagName.Split('.');
                    string vectorName = splits[0];
                    string tag = splits[1];

                    // Each tag opens its own server stream. A failure on one tag is logged in the
                    // catch below, and the loop goes on with the next tag.
                    var reply = _client.DownloadEventHistoryFiles(
                    new GetEventHistoryFilesRequest()
                    {
                        VectorName = vectorName,
                        Tag = tag,
                        StartDate = new GrpcProto.Protos.DateTime2() { Year = startDate.Year, Month = startDate.Month, Day = startDate.Day },
                        EndDate = new GrpcProto.Protos.DateTime2() { Year = endDate.Year, Month = endDate.Month, Day = endDate.Day }
                    });
                    while (await reply.ResponseStream.MoveNext())
                    {
                        string path = reply.ResponseStream.Current.FilePath;
                        byte[] content = null;
                        // When the reply carries no content, content stays null and CreateFile is
                        // still called with that null.
                        if (reply.ResponseStream.Current.FileContent != null)
                        {
                            content = reply.ResponseStream.Current.FileContent.ToByteArray();
                        }
                        LogHelper.Trace(LogType.File, "DownloadPath=" + path);
                        // The server sends the file paths. Any path that resolves outside the
                        // project folder is not written to disk.
                        if (!IsInsideProjectFolder(path))
                        {
                            LogHelper.Trace(LogType.File, "DownloadPath outside project folder skipped=" + path);
                            continue;
                        }
                        FileManager.CreateFile(path, content, true);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Error("MasterListenerHelper.DownloadParcialHistoryFiles ", ex);
                }
            }
        }

        /// <summary>
        /// Resolves path against the project folder and returns true only if the result lies under
        /// that folder. Null or empty paths are rejected.
        /// </summary>
        private static bool IsInsideProjectFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            // An empty ProjectPath makes the current working directory the root.
            string root = Path.GetFullPath(string.IsNullOrEmpty(Paths.ProjectPath) ? "." : Paths.ProjectPath);
            // The trailing separator keeps sibling folders out. With root "C:\Proj\", the path
            // "C:\Project2\x" does not match, though a bare "C:\Proj" prefix would.
            root = Path.TrimEndingDirectorySeparator(root) + Path.DirectorySeparatorChar;
            // Leading slashes are trimmed from relative paths so Combine keeps them under root
            // instead of treating them as rooted. GetFullPath folds any "..": with root "C:\P\",
            // "..\x" becomes "C:\x" and is rejected.
            string full = Path.GetFullPath(Path.IsPathFullyQualified(path)
                ? path
                : Path.Combine(root, path.TrimStart('\\', '/')));
            // The comparison ignores case, following Windows path rules.
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Keys are paths relative to ProjectPath and values are file dates. Every entry is
        /// announced to the server, even when no local file is read for it.
        /// </summary>
        public async void DownloadHistoryFiles(Dictionary<string, long> dic)
        {
            try
            {
                List<ByteString> contentList = new List<ByteString>();
                using (var call = Client.GetHistoryFiles())
                {
                    foreach (var item in dic)
                    {
                        string filePath = item.Key;
                        await call.RequestStream.WriteAsync(
                            new GrpcProto.Protos.GetHistoryFilesRequest()
                            { FilePath = filePath, FileDate = item.Value });

                        // if client is local, then do not read and transfer the file
                        if (Service.Appmanager.Current["TelnevioServer"] == "http://localhost:888")
                            continue;

                        //check if file exists then only move next
                        if (!FileManager.IsFileExists(Paths.ProjectPath + filePath))
                            continue;

                        // ProjectPath and filePath are joined by plain concatenation, so filePath
                        // is expected to start with a directory separator.
                        var bytes = File.ReadAllBytes(Paths.ProjectPath + filePath);
                        if (bytes != null)
                        {
                            // Contents are queued in dictionary order, one entry for each file
                            // actually read. Missing files leave no gap in the queue.
                            var b = ByteString.CopyFrom(bytes);
                            contentList.Add(b);
                        }
                    }
                    await call.RequestStream.CompleteAsync();

                    //No Files have been Read In above loop So no need to send below request to Server
                    if (contentList.Count <= 0)
                        return;

                    // Replies are paired with queued contents by position only. The Nth path the
                    // server returns is sent the Nth file read above, so both sides must keep the
                    // same order.
                    int index = 0;
                    while (await call.ResponseStream.MoveNext())
                    {
                        string arg1 = call.ResponseStream.Current.FilePath;

                        var d = new GrpcProto.Protos.UploadHistoryFilesRequest()
                        {
                            FilePath = arg1,
                            FileContent = contentList[index++]
                        };
                        await call.RequestStream.WriteAsync(d);
                    }
                    await call.RequestStream.CompleteAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Only drops the reference. Nothing on the client is closed or disposed here.
        /// </summary>
        public void Close()
        {
            if (_client != null)
            {
                _client = null;
            }
        }

        public void SetLoggerPath(string loggerPath)
        {
            try
            {
                Client.SetLoggerPath(new SetLoggerPathRequest { LoggerPath = loggerPath });
            }
            catch
            {
                // Any failure drops the client reference so this instance is not reused after a
                // failed call.
                _client = null;
            }
        }

        /// <summary>
        /// Static, so handlers are shared by every MasterListenerClientHelper instance.
        /// </summary>
        public static event OnProcessAlarmItemRedundancyHandler OnProcessAlarmItemRedundancyEvent = null;

        /// <summary>
        /// Registering the same handler again first removes the earlier copy, so repeated
        /// registration leaves a single subscription.
        /// </summary>
        public void RegisterOnProcessAlarmItemRedundancyEvent(OnProcessAlarmItemRedundancyHandler handler)
        {
            if (OnProcessAlarmItemRedundancyEvent == null)
                OnProcessAlarmItemRedundancyEvent += handler;
            else
            {
                UnregisterOnProcessAlarmItemRedundancyEvent(handler);
                OnProcessAlarmItemRedundancyEvent += handler;
            }
        }

        public void UnregisterOnProcessAlarmItemRedundancyEvent(OnProcessAlarmItemRedundancyHandler handler)
        {
            if (OnProcessAlarmItemRedundancyEvent != null)
            {
                Delegate[] delegates = OnProcessAlarmItemRedundancyEvent.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    // Entries are matched by Method alone, so handlers of other instances using
                    // the same method also count as a match. The removal on the next line uses
                    // normal delegate equality, which checks both target and method.
                    if (delegates[i].Method == handler.Method)
                    {
                        OnProcessAlarmItemRedundancyEvent -= handler;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for null content or any failure, so a false result does not say which of
        /// these happened.
        /// </summary>
        public bool UploadAlarmHistoryFile(string projectName, string fileName, byte[] fileContent)
        {
            try
            {
                if (fileContent == null)
                    return false;
                return Client.UploadAlarmHistoryFile(
                    new UploadAlarmHistoryFileRequest()
                    {
                        ProjectName = projectName,
                        FileName = fileName,
                        FileContent = ByteString.CopyFrom(fileContent),
                    })
                .HasUploaded;
            }
            catch
            {
                // A failed upload also drops the client reference, the same as SetLoggerPath.
                _client = null;
                return false;
            }
        }

        /// <summary>
        /// Follows the same two-phase exchange as DownloadHistoryFiles, but has no local-server
        /// shortcut. Contents are always read here.
        /// </summary>
        public async void DownloadAlarmFiles(Dictionary<string, long> dic)
        {
            try
            {
                List<ByteString> contentList = new List<ByteString>();
                using (var call = Client.GetAlarmFiles())
                {
                    foreach (var item in dic)
                    {
                        string filePath = item.Key;
                        await call.RequestStream.WriteAsync(
                            new GrpcProto.Protos.GetAlarmFilesRequest()
                            { FilePath = filePath, FileDate = item.Value });

                        if (!FileManager.IsFileExists(Paths.ProjectPath + filePath))
                            continue;

                        var bytes = File.ReadAllBytes(Paths.ProjectPath + filePath);
                        if (bytes != null)
                        {
                            var b = ByteString.CopyFrom(bytes);
                            contentList.Add(b);
                        }
                    }
                    await call.RequestStream.CompleteAsync();

                    //No Files have been Read In above loop So no need to send below request to Server
                    if (contentList.Count <= 0)
                        return;

                    int index = 0;
                    while (await call.ResponseStream.MoveNext())
                    {
                        string arg1 = call.ResponseStream.Current.FilePath;

                        var d = new GrpcProto.Protos.UploadAlarmFilesRequest()
                        {
                            FilePath = arg1,
                            FileContent = contentList[index++]
                        };
                        await call.RequestStream.WriteAsync(d);
                    }
                    await call.RequestStream.CompleteAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance, like the alarm event above.
        /// </summary>
        public static event OnProcessEventItemRedundancyHandler OnProcessEventItemRedundancyEvent = null;
        public void RegisterOnProcessEventItemRedundancyEvent(OnProcessEventItemRedundancyHandler handler)
        {
            if (OnProcessEventItemRedundancyEvent == null)
                OnProcessEventItemRedundancyEvent += handler;
            else
            {
                UnregisterOnProcessEventItemRedundancyEvent(handler);
                OnProcessEventItemRedundancyEvent += handler;
            }
        }
        public void UnregisterOnProcessEventItemRedundancyEvent(OnProcessEventItemRedundancyHandler handler)
        {
            if (OnProcessEventItemRedundancyEvent != null)
            {
                Delegate[] delegates = OnProcessEventItemRedundancyEvent.GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    if (delegates[i].Method == handler.Method)
                    {
                        OnProcessEventItemRedundancyEvent -= handler;
                    }
                }
            }
        }


        /// <summary>
        /// Uses the same positional pairing of server paths to queued file contents as
        /// DownloadHistoryFiles.
        /// </summary>
        public async void DownloadEventFiles(Dictionary<string, long> dic)
        {
            try
            {
                List<ByteString> contentList = new List<ByteString>();
                using (var call = Client.GetEventFiles())
                {
                    foreach (var item in dic)
                    {
                        string filePath = item.Key;
                        await call.RequestStream.WriteAsync(
                            new GrpcProto.Protos.GetEventFilesRequest()
                            { FilePath = filePath, FileDate = item.Value });

                        if (!FileManager.IsFileExists(Paths.ProjectPath + filePath))
                            continue;

                        var bytes = File.ReadAllBytes(Paths.ProjectPath + filePath);
                        if (bytes != null)
                        {
                            var b = ByteString.CopyFrom(bytes);
                            contentList.Add(b);
                        }
                    }
                    await call.RequestStream.CompleteAsync();

                    //No Files have been Read In above loop So no need to send below request to Server
                    if (contentList.Count <= 0)
                        return;


                    int index = 0;
                    while (await call.ResponseStream.MoveNext())
                    {
                        string arg1 = call.ResponseStream.Current.FilePath;

                        var d = new GrpcProto.Protos.UploadEventFilesRequest()
                        {
                            FilePath = arg1,
                            FileContent = contentList[index++]
                        };
                        await call.RequestStream.WriteAsync(d);
                    }
                    await call.RequestStream.CompleteAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns false for null content or any failure. After a failure the client reference is
        /// dropped.
        /// </summary>
        public bool UploadEventHistoryFile(string projectName, string fileName, byte[] fileContent)
        {
            try
            {
                if (fileContent == null)
                    return false;
                return Client.UploadEventHistoryFile(
                    new UploadEventHistoryFileRequest()
                    {
                        ProjectName = projectName,
                        FileName = fileName,
                        FileContent = ByteString.CopyFrom(fileContent),
                    })
                .HasUploaded;
            }
            catch
            {
                _client = null;
                return false;
            }
        }

        public bool UploadRecipeFile(string projectName, string filePath, byte[] fileContent)
        {
            try
            {
                if (fileContent == null)
                    return false;

                // A path under ProjectPath is sent relative, with IsRelativePath set so the server
                // can rebuild it against its own project folder. Any other path is sent unchanged,
                // with the flag false.
                bool IsRelativePath = false;
                string fileName = filePath;
                // The prefix check is ordinal and case-sensitive, so a path that differs only in
                // case is sent as absolute.
                if (filePath.StartsWith(Kernel.Helpers.Paths.ProjectPath))
                {
                    // Replace removes every occurrence of ProjectPath, not just the leading one.
                    // With ProjectPath "C:\P", "C:\P\r.csv" becomes "\r.csv".
                    fileName = filePath.Replace(Kernel.Helpers.Paths.ProjectPath, "");
                    IsRelativePath = true;
                }

                return Client.UploadRecipeFile(
                    new UploadRecipeFileRequest()
                    {
                        ProjectName = projectName,
                        FilePath = fileName,
                        IsRelativePath = IsRelativePath,
                        FileContent = ByteString.CopyFrom(fileContent),
                    })
                .HasUploaded;
            }
            catch
            {
                _client = null;
                return false;
            }
        }

        /// <summary>
        /// Recipe requests carry no file date. Only the relative paths are announced, and the
        /// contents are paired by position as in the other downloads.
        /// </summary>
        public async void DownloadRecipeFiles(List<string> paths)
        {
            try
            {
                List<ByteString> contentList = new List<ByteString>();
                using (var call = Client.GetRecipeFiles())
                {
                    foreach (var item in paths)
                    {
                        string filePath = item;
                        await call.RequestStream.WriteAsync(
                            new GrpcProto.Protos.GetRecipeFilesRequest()
                            { FilePath = filePath });

                        //If fileExists then only read and send It to server
                        if (!FileManager.IsFileExists(Paths.ProjectPath + filePath))
                            continue;

                        var bytes = File.ReadAllBytes(Paths.ProjectPath + filePath);
                        if (bytes != null)
                        {
                            var b = ByteString.CopyFrom(bytes);
                            contentList.Add(b);
                        }
                    }
                    await call.RequestStream.CompleteAsync();

                    //No Files have been Read In above loop So no need to send below request to Server
                    if (contentList.Count <= 0)
                        return;

                    int index = 0;
                    while (await call.ResponseStream.MoveNext())
                    {
                        string arg2 = call.ResponseStream.Current.FilePath;

                        var d = new GrpcProto.Protos.UploadRecipeFilesRequest()
                        {
                            FilePath = arg2,
                            FileContent = contentList[index++]
                        };

                        await call.RequestStream.WriteAsync(d);
                    }
                    await call.RequestStream.CompleteAsync();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Properties are converted to a protobuf map and sent to the redundant server. Any failure
        /// is swallowed, so the caller gets no signal when the tag is not added.
        /// </summary>
        public void AddDynamicTag(string vectorName, Dictionary<string, object> properties)
        {
            try
            {
                var protoProperties = ProtobufConverter.ConvertToMapField(properties);
                this.Client.AddDynamicTagToRedundant(new GrpcProto.Protos.AddDynamicTagToRedundantRequest() { VectorName = vectorName, Properties = { protoProperties } });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Failures are swallowed here too, so the caller cannot tell whether the clear reached the
        /// partner server.
        /// </summary>
        public void ClearDynamicTag(string vectorName)
        {
            try
            {
                this.Client.ClearDynamicTagToRedundant(new GrpcProto.Protos.ClearDynamicTagToRedundantRequest() { VectorName = vectorName });
            }
            catch
            {
            }
        }

        /// <summary>
        /// index is passed through unchanged, and the server decides what it refers to. Failures
        /// are swallowed.
        /// </summary>
        public void RemoveDynamicTag(string vectorName, int index)
        {
            try
            {
                this.Client.RemoveDynamicTagToRedundant(new GrpcProto.Protos.RemoveDynamicTagToRedundantRequest() { VectorName = vectorName, Index = index });
            }
            catch
            {
            }
        }

        #endregion Methods
    }
}
