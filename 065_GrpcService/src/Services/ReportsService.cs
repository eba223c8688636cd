/*
 * Serves gRPC report calls by looking up a report document by file name and then printing it,
 * exporting it to another file format, or saving it. Print and ChangeFormat check their input,
 * then start background work without awaiting it. Their replies therefore go back before the
 * report is produced, carry no result, and problems found here are only logged through
 * RuntimeLogger. The background work runs on a StaTaskScheduler created for that call and disposed
 * once the work finishes. On Linux each endpoint throws NotImplementedException and passes it to
 * LinuxHelper; only SaveFile turns other errors into an RpcException for the caller.
 */
using ConfigSuite.Internationalization;
using Editors;
using GrpcProto.Protos;
using Grpc.Core;
using Kernel.Helpers;
using RT = Kernel.Messages.RuntimeSource;
using ReportEditor;
using System;
using ConfigSuite.ProjectSettings;
using System.Threading;
using System.Threading.Tasks;
using GrpcService.HelpersGrpc;
using System.IO;
using ReportEditor.Utils;
using System.Runtime.InteropServices;
using Microsoft.Extensions.Logging;

namespace GrpcService.Services
{
    public class ReportsService : Reports.ReportsBase
    {
        private readonly ILogger<ReportsService> _logger;

        public ReportsService(ILogger<ReportsService> logger)
        {

            _logger = logger;
        }

        /// <summary>
        /// Returns an empty PrintReply on every path, so the reply never says whether the report
        /// was found or printed.
        /// </summary>
        public override Task<PrintReply> Print(PrintRequest request, ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();

                var doc = PHIReportsUtil.GetReportDocument(request.ReportFileName);

                if (doc == null)
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service, 
                        string.Format(StringTable.PHIReport_Error_Print_NotFound, request.ReportFileName));
                    return Task.FromResult(new PrintReply());
                }

                // The returned task is discarded, so printing continues after the reply is sent,
                // and exceptions thrown inside it do not reach this method's catch blocks.
                _ = PrintReportAsync(doc, request.ReportFileName);
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException("SVReport.Print()");
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service,
                        string.Format(StringTable.PHIReport_Error_Print_Exception, ex.Message));

            }
            return Task.FromResult(new PrintReply());
        }

        /// <summary>
        /// Picks the output from doc.Output: File goes to ProcessFileOutput and Printer goes to
        /// PrintReport, while any other value does nothing. A null ReportInfo from GetReportInfo
        /// also ends the work early.
        /// </summary>
        private async Task PrintReportAsync(ReportDocument doc, string reportFileName)
        {
            if (doc == null)
                return;

            // The lambda runs on this scheduler rather than the default thread pool, and the
            // scheduler is disposed only after the awaited work has completed.
            var scheduler = new StaTaskScheduler(4);
            await Task.Factory.StartNew(() =>
            {
                ReportUtil.ReportInfo? info = ReportUtil.GetReportInfo(reportFileName, null, doc.Output);
                if (info == null)
                    return;

                if (doc.Output == eReportOutput.File)
                {
                    ReportUtil.ProcessFileOutput(info.Value, false);
                }
                else if (doc.Output == eReportOutput.Printer)
                {
                    ReportUtil.PrintReport(info.Value);
                }
            }, CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Dispose();
        }

        public override Task<ChangeFormatReply> ChangeFormat(ChangeFormatRequest request, ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();

                string newFormat = request.NewFormat;
                string path = request.ReportFileName;

                // The format is checked before the path, so a request with both fields empty logs
                // only the empty-format error.
                if (string.IsNullOrEmpty(newFormat))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service, 
                        StringTable.PHIReport_Error_ChangeFormat_EmptyFormat);
                    return Task.FromResult(new ChangeFormatReply());
                }

                if (string.IsNullOrEmpty(path))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service, 
                        StringTable.PHIReport_Error_ChangeFormat_EmptyPath);
                    return Task.FromResult(new ChangeFormatReply());
                }

                var doc = PHIReportsUtil.GetReportDocument(request.ReportFileName);
                // A missing document yields an empty directory, and so can a document path with no
                // directory part; both cases are logged as not found.
                var directory = doc != null ? Path.GetDirectoryName(doc.Path) : "";

                if (string.IsNullOrEmpty(directory))
                {
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service, 
                        string.Format(StringTable.PHIReport_Error_ChangeFormat_NotFound, path));
                    return Task.FromResult(new ChangeFormatReply());
                }

                // When Delete is set, the old file at the document's directory combined with its
                // FileName is removed before the export is started.
                if (request.Delete)
                {
                    var fullOldPath = Path.Combine(directory, doc!.FileName);
                    if (File.Exists(fullOldPath))
                        File.Delete(fullOldPath);
                }

                // For example, with doc.FileName "reports\Daily.rpt", path "Daily.rpt" and
                // newFormat "pdf", the target becomes "reports\Daily.pdf". The directory comes
                // from FileName here, not from doc.Path as above.
                var docDir = Path.GetDirectoryName(doc!.FileName);
                var newFullPath = Path.Combine(docDir!, Path.GetFileNameWithoutExtension(path) + "." + newFormat);

                // Not awaited, so the export runs after the empty reply is returned.
                _ = ExportReportAsync(request.ReportFileName, newFullPath);
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException("SVReport.ChangeFormat()");
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service, string.Format(
                    StringTable.PHIReport_Error_ChangeFormat_Exception, ex.Message));
            }
            return Task.FromResult(new ChangeFormatReply());
        }

        /// <summary>
        /// Unlike PrintReportAsync, this always requests File output and passes the computed target
        /// path to GetReportInfo; a null ReportInfo skips the export.
        /// </summary>
        private async Task ExportReportAsync(string reportFileName, string fileName)
        {
            var scheduler = new StaTaskScheduler(4);
            await Task.Factory.StartNew(() =>
            {
                ReportUtil.ReportInfo? info = ReportUtil.GetReportInfo(reportFileName, fileName, eReportOutput.File);
                if (info != null)
                    ReportUtil.ProcessFileOutput(info.Value, false);
            }, CancellationToken.None, TaskCreationOptions.None, scheduler);
            scheduler.Dispose();
        }

        public override Task<SaveFileReply> SaveFile(SaveFileRequest request, ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();
                
                // Runs synchronously, so the reply is sent only after the save has finished or
                // failed.
                ReportUtil.Save(request.ReportFile, request.Path);
                
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException("SVReport.SaveFile()");
            }
            catch (Exception ex)
            {
                // Logs the error, then rethrows it as an Internal RpcException so the client
                // receives the message, unlike the other two endpoints.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RT.Service, ex.Message);
                throw new RpcException(new Status(StatusCode.Internal, ex.Message));
            }
            return Task.FromResult(new SaveFileReply());
        }
    }
}
