/*
 * Exposes report printing, format changing and file saving over gRPC, and each call only checks
 * the platform. On Linux, each method throws and immediately catches NotImplementedException so
 * that LinuxHelper handles it with a label naming the call; on other platforms nothing else runs.
 * Every call returns an empty reply whatever happens.
 */
using System.Runtime.InteropServices;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;

namespace GrpcService.Services;

public class ReportsService : Reports.ReportsBase
{
    private readonly ILogger<ReportsService> _logger;

    public ReportsService(ILogger<ReportsService> logger)
    {
        _logger = logger;
    }
    
    public override Task<PrintReply> Print(PrintRequest request, ServerCallContext context)
    {
        try
        {
            // The throw lands in the NotImplementedException catch below, not the general one,
            // because the more specific clause comes first.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException("SVReport.Print()");
        }
        catch (Exception ex)
        {
            // Other exceptions are logged under the Report source with a localized message from
            // StringTable, filled in with the exception's message.
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Report,
                              string.Format(StringTable.PHIReport_Error_Print_Exception, ex.Message));
        }
        return Task.FromResult(new PrintReply());
    }
    
    public override Task<ChangeFormatReply> ChangeFormat(ChangeFormatRequest request, ServerCallContext context)
    {
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException("SVReport.ChangeFormat()");
        }
        catch (Exception ex)
        {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Report,
                              string.Format(StringTable.PHIReport_Error_ChangeFormat_Exception, ex.Message));
        }
        return Task.FromResult(new ChangeFormatReply());
    }
    
    public override Task<SaveFileReply> SaveFile(SaveFileRequest request, ServerCallContext context)
    {
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                throw new NotImplementedException();
        }
        catch (NotImplementedException)
        {
            LinuxHelper.HandleLinuxNotImplementedException("SVReport.SaveFile()");
        }
        catch (Exception ex) { }
        // Unlike Print and ChangeFormat, SaveFile logs nothing for other exceptions before
        // returning the empty reply.
        return Task.FromResult(new SaveFileReply());
    }
}
