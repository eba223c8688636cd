/*
 * Requests a list of recipe file paths from the gRPC server and writes each streamed file to local
 * disk, creating directories as needed. Relative paths are rebased onto the project path, or onto
 * the current directory when none is set, and skipped when IsInsideFolder finds they leave that
 * base. An exception in the call, the streaming or the writing ends the loop and clears _client.
 * Three delegate types for alarm, event and history collections are declared alongside.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Alarm;
using Kernel.History;
using Kernel.Helpers;
using System;
using System.Collections.Generic;
using System.IO;
using static Kernel.AppClient.ProprietaryInfo;

namespace Kernel.AppClient
{
    public partial class MasterListenerClientHelper
    {
        public delegate void OnProcessAlarmItemRedundancyHandler(Dictionary<string, AlarmEngItem[]> alarmItems);
        public delegate void OnProcessEventItemRedundancyHandler(List<EventEngItem> eventItems);
        public delegate void OnProcessHistItemRedundancyHandler(Dictionary<string, HistoryItem[]> histItems);

        /// <summary>
        /// Being async void, the method returns to its caller at the first await, so callers cannot
        /// wait for the files to be written.
        /// </summary>
        public async void DownloadRecipeFiles(List<string> paths)
        {
            try
            {
                var client = Client;

                var request = new DownloadRecipeFilesRequest();
                request.Paths.Add(paths);

                using var call = client.DownloadRecipeFilesStream(request);
                var responseStream = call.ResponseStream;
                try
                {
                    await foreach (var recipeFiles in responseStream.ReadAllAsync())
                    {
                        string lclpath = recipeFiles.Path;
                        if (recipeFiles.IsRelativePath)
                        {
                            string basePath = string.IsNullOrEmpty(Paths.ProjectPath)
                                ? Directory.GetCurrentDirectory()
                                : Path.GetFullPath(Paths.ProjectPath);
                            // GetFullPath collapses dot segments, so with base /proj a server path
                            // ../x.rcp becomes /x.rcp and is skipped.
                            lclpath = Path.GetFullPath(Path.Combine(basePath, recipeFiles.Path));
                            if (!IsInsideFolder(basePath, lclpath))
                            {
                                continue;
                            }
                        }

                        string lcldirpath = Path.GetDirectoryName(lclpath);
                        if (Directory.Exists(lcldirpath) == false)
                        {
                            Directory.CreateDirectory(lcldirpath);
                        }

                        var content = recipeFiles.FileContent.ToByteArray();
                        if (File.Exists(lclpath))
                        {
                            File.Delete(lclpath);
                        }
                        using (FileStream fileStream = new FileStream(lclpath, FileMode.Create))
                        {
                            fileStream.Write(content, 0, content.Length);
                        }
                    }
                }
                catch
                {
                    // Files written before the failure stay on disk, and the rest are not written.
                    _client = null;
                }
            }
            catch
            {
                _client = null;
            }
        }

        /// <summary>
        /// Rejects targets whose relative path climbs out with .. or comes back rooted, as on
        /// another drive; /proj/a/b.rcp yields a/b.rcp and passes, and the base itself yields . and
        /// passes too.
        /// </summary>
        private static bool IsInsideFolder(string basePath, string fullPath)
        {
            string relative = Path.GetRelativePath(basePath, fullPath);
            return relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
                && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
                && !Path.IsPathRooted(relative);
        }
    }
}
