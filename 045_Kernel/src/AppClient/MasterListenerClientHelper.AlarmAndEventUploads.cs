/*
 * Forwards alarm, event and recipe history files and dynamic-tag changes through the gRPC
 * `Client`, and keeps static handler lists for the alarm and event redundancy callbacks. Each
 * upload returns false for null content or on any exception; otherwise it returns the reply's
 * `HasUploaded` flag. Failures in the uploads and in `SetLoggerPath` drop the cached `_client`.
 * Failures in the dynamic-tag calls are swallowed and leave `_client` as it is. The register
 * methods unsubscribe a handler with a matching method before adding it, so registering the same
 * handler twice leaves one subscription.
 */
using Grpc.Core;
using GrpcProto.Protos;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Kernel.AppClient
{
    using Kernel.Helpers;
    using System.IO;
    using Google.Protobuf;
    using Google.Protobuf.Collections;

    public partial class MasterListenerClientHelper
    {
        #region Methods
        /// <summary>
        /// Resolves `path` against the project root and reports whether the normalized result stays
        /// under it, ignoring case. The root is the current directory when `ProjectPath` is empty.
        /// For example, root `C:\Proj` and path `..\x` give `C:\x`, so the result is false.
        /// </summary>
        private static bool IsInsideProjectFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
                return false;
            string root = Path.GetFullPath(string.IsNullOrEmpty(Paths.ProjectPath) ? "." : Paths.ProjectPath);
            // A trailing separator is added so that a sibling such as `C:\Proj2` does not pass the
            // prefix test against root `C:\Proj`.
            root = Path.TrimEndingDirectorySeparator(root) + Path.DirectorySeparatorChar;
            // Leading slashes are trimmed from relative paths so that `Path.Combine` does not
            // treat them as rooted and discard the root.
            string full = Path.GetFullPath(Path.IsPathFullyQualified(path)
                ? path
                : Path.Combine(root, path.TrimStart('\\', '/')));
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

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
                // The exception is not reported to the caller; the only trace of the failure is
                // the cleared `_client`.
                _client = null;
            }
        }

        public static event OnProcessAlarmItemRedundancyHandler OnProcessAlarmItemRedundancyEvent = null;

        public void RegisterOnProcessAlarmItemRedundancyEvent(OnProcessAlarmItemRedundancyHandler handler)
        {
            if (OnProcessAlarmItemRedundancyEvent == null)
                OnProcessAlarmItemRedundancyEvent += handler;
            else
            {
                // Removing before adding stops repeated registration from stacking copies of one
                // handler on the static event.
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
                    // Handlers are matched by `Method` alone, not by target, and each match runs
                    // one `-=` of the given handler.
                    if (delegates[i].Method == handler.Method)
                    {
                        OnProcessAlarmItemRedundancyEvent -= handler;
                    }
                }
            }
        }

        public bool UploadAlarmHistoryFile(string projectName, string fileName, byte[] fileContent)
        {
            try
            {
                if (fileContent == null)
                    return false;
                // `ByteString.CopyFrom` copies the bytes into the request, so the caller's array
                // is not held by it.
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
                _client = null;
                return false;
            }
        }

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
        /// Works the same way as the alarm upload, but sends an event-history request.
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

                bool IsRelativePath = false;
                string fileName = filePath;
                // A path under `ProjectPath` is sent relative to it. For example, with
                // `ProjectPath` `C:\P` and `filePath` `C:\P\R\a.rcp`, the request carries
                // `\R\a.rcp` with `IsRelativePath` true. Any other path is sent unchanged with the
                // flag false.
                if (filePath.StartsWith(Kernel.Helpers.Paths.ProjectPath))
                {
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

        public void AddDynamicTag(string vectorName, Dictionary<string, object> properties)
        {
            try
            {
                // The dictionary is converted to a protobuf map and merged into the request's
                // `Properties` by the collection initializer.
                var protoProperties = ProtobufConverter.ConvertToMapField(properties);
                this.Client.AddDynamicTagToRedundant(new GrpcProto.Protos.AddDynamicTagToRedundantRequest() { VectorName = vectorName, Properties = { protoProperties } });
            }
            catch
            {
            }
        }

        public void ClearDynamicTag(string vectorName)
        {
            try
            {
                // As with the add and remove calls, failures here are silent and `_client` is
                // kept.
                this.Client.ClearDynamicTagToRedundant(new GrpcProto.Protos.ClearDynamicTagToRedundantRequest() { VectorName = vectorName });
            }
            catch
            {
            }
        }

        public void RemoveDynamicTag(string vectorName, int index)
        {
            try
            {
                // `Index` is passed through unchecked, so the receiving service decides what
                // happens when it is out of range.
                this.Client.RemoveDynamicTagToRedundant(new GrpcProto.Protos.RemoveDynamicTagToRedundantRequest() { VectorName = vectorName, Index = index });
            }
            catch
            {
            }
        }

        #endregion Methods
    }
}
