/*
 * Serves the master listener's recipe-file, alarm, event and license calls. A recipe upload
 * resolves the target path, checks it against the project folder and writes the sent bytes to
 * disk. Recipe downloads are handed on to DownloadRecipeFiles. Alarm and event downloads take the
 * earliest date in the request, fetch the discrepant entries from that date up to now, and send
 * them in one stream reply. The license call copies the static LicenseInfo values into its reply.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Alarm;
using Kernel.Helpers;
using Kernel.ProjectInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using static GrpcProto.Protos.MasterListener;

namespace GrpcService.Services
{
    public partial class MasterListenerService: MasterListenerBase
    {
        public override Task<UploadRecipeFileReply> UploadRecipeFile(UploadRecipeFileRequest request, ServerCallContext context)
        {
            bool hasUpload = false;
            try
            {
                string filePath;
                if (request.IsRelativePath)
                    filePath = Path.Combine(Paths.ProjectPath, request.FilePath);
                else
                    filePath = request.FilePath;
                // GetFullPath resolves ".." segments, so the prefix check below compares the real
                // target rather than the text the client sent.
                filePath = Path.GetFullPath(filePath);
                // The trailing separator keeps a sibling folder from passing the prefix test: with
                // a project at C:\Proj the root becomes "C:\Proj\", so "C:\ProjOld\a.rpf" does not
                // match.
                string rootPath = Path.GetFullPath(Paths.ProjectPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                // A recipe stored outside the project comes with its absolute path; outside the
                // project only a recipe data file (.rpf or .xml) is written.
                string extension = Path.GetExtension(filePath);
                bool isRecipeData = extension.Equals(".rpf", StringComparison.OrdinalIgnoreCase) || extension.Equals(".xml", StringComparison.OrdinalIgnoreCase);
                // A path outside the project is rejected if it came as relative (for example
                // "..\x.rpf" climbing out of the project) or if it is absolute but not .rpf or
                // .xml; an absolute "D:\r\a.xml" is accepted.
                if (!filePath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase) && (request.IsRelativePath || !isRecipeData))
                    return Task.FromResult(new UploadRecipeFileReply { HasUploaded = false });
                var dirPath = Path.GetDirectoryName(filePath);

                if (!Directory.Exists(dirPath))
                    Directory.CreateDirectory(dirPath);

                // Checked again after creating the directory; if it still does not exist, the
                // reply reports false.
                if (Directory.Exists(dirPath))
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);

                    byte[] buffer = request.FileContent.ToByteArray();
                    using (FileStream fs = new(filePath, FileMode.Create))
                    {
                        fs.Write(buffer, 0, buffer.Length);
                        // Set only once the whole buffer has been written without an exception.
                        hasUpload = true;
                    }
                }
                else
                {
                    hasUpload = false;
                }
            }
            catch (Exception)
            {
                hasUpload = false;
            }
            return Task.FromResult(new UploadRecipeFileReply { HasUploaded = hasUpload });
        }
        public override async Task DownloadRecipeFilesStream(DownloadRecipeFilesRequest request, IServerStreamWriter<DownloadRecipeFilesReply> responseStream, ServerCallContext context)
        {
            // The client (MasterListenerClientHelper.DownloadRecipeFiles) reads each reply as one
            // recipe file (Path, IsRelativePath, FileContent): the files go as DownloadRecipeFiles sends them.
            await DownloadRecipeFiles(request, responseStream, context);
        }

        #region Alarm_Event
        public override async Task DownloadAlarmFilesStream(DownloadAlarmFilesRequest request, IServerStreamWriter<DownloadAlarmFilesReply> responseStream, ServerCallContext context)
        {
            List<string> availableFiles = new List<string>();
            Dictionary<string, AlarmEngItem[]> data = new Dictionary<string, AlarmEngItem[]>();
            DateTime? dateFilter = null;

            // Keys are file names and values are tick counts; the smallest date becomes the lower
            // bound, so ticks for 3 May and 1 May give 1 May.
            foreach (var tagItem in request.AlarmFilesNames)
            {
                availableFiles.Add(tagItem.Key);
                var dateFile = new DateTime(tagItem.Value);

                if (!dateFilter.HasValue || dateFilter.Value > dateFile)
                {
                    dateFilter = dateFile;
                }
            }

            // The request must name at least one file; otherwise dateFilter stays null and reading
            // .Value throws. Ticks built this way have Kind Unspecified, which ToLocalTime treats
            // as UTC and converts.
            var items = InvokeOnGetDiscrepantAlarm(availableFiles, dateFilter.Value.ToLocalTime(), DateTime.Now.ToLocalTime());

            foreach (var item in items)
            {
                data.Add(item.Key, item.Value.ToArray());
            }

            var alarmItems = HelpersGrpc.ConvertProtobuf.ConvertToMapAlarmProto(data);

            // Alarms for all the requested files go in this single reply, keyed by the names the
            // lookup returned.
            await responseStream.WriteAsync(new DownloadAlarmFilesReply
            {
                Items = { alarmItems }
            });

        }
        public override async Task DownloadEventFilesStream(DownloadEventFilesRequest request, IServerStreamWriter<DownloadEventFilesReply> responseStream, ServerCallContext context)
        {
            List<string> availableFiles = new List<string>();
            List<EventEngItem> events = new List<EventEngItem>();
            DateTime? dateFilter = null;
            foreach (var name in request.EventFilesNames)
            {
                availableFiles.Add(name.Key);
                var fileDate = new DateTime(name.Value);

                if (!dateFilter.HasValue || dateFilter.Value > fileDate)
                    dateFilter = fileDate;
            }

            // Uses the same window as alarms: from the earliest requested file date to now, with
            // the same need for at least one entry.
            events = InvokeOnGetDiscrepantEvents(availableFiles, dateFilter.Value.ToLocalTime(), DateTime.Now.ToLocalTime());

            var eventItems = HelpersGrpc.ConvertProtobuf.ConvertToListEventProto(events);

            await responseStream.WriteAsync(new DownloadEventFilesReply
            {
                Items = { eventItems }
            });
        }
        #endregion
        public override Task<GetRedundancyLicenseInfoReply> GetRedundancyLicenseInfo(GetRedundancyLicenseInfoRequest request, ServerCallContext context)
        {
            // NumberOfClients is filled from LicenseInfo.NumberOfViewers.
            var reply = new GetRedundancyLicenseInfoReply
            {
                LicenseType = LicenseInfo.LicenseType,
                LicenseVersion = LicenseInfo.LicenseVersion,
                NumberOfTags = LicenseInfo.NumberOfTags,
                NumberOfClients = LicenseInfo.NumberOfViewers
            };

            return Task.FromResult(reply);
        }
    }
}
