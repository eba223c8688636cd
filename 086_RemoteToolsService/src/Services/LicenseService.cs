/*
 * Exposes license queries and actions as gRPC handlers. Each handler calls LicenseHelper or
 * LicenseApi synchronously and returns the result in a reply through Task.FromResult, so no
 * handler awaits anything. The constructor loads configuration and points the logger at a base
 * path before any handler runs. SetIsHardKey writes the static LicenseApi.IsHardkey that
 * GetIsHardKey reads, so that flag is shared across calls.
 */
using Grpc.Core;
using Kernel.License;
using Microsoft.Extensions.Logging;
using RemoteToolsService.Helpers;
using RemoteToolsService.Protos;

namespace RemoteToolsService.Services
{
    public class LicenseService : License.LicenseBase
    {
        private readonly ILogger<LicenseService> _logger;
        public LicenseService(ILogger<LicenseService> logger)
        {
            // Configuration has to be built first, because the next line reads
            // ConfigHelper.BasePath to choose where the log goes.
            ConfigHelper.BuildConfig();
            Logger.SetLog(BasePathHelper.GetBasePath(ConfigHelper.BasePath), "RemoteToolsService");
            _logger = logger;
        }

        public override Task<GetLicenseInfoReply> GetLicenseInfo(GetLicenseInfoRequest request, ServerCallContext context)
        {
            var info = LicenseHelper.GetLicenseInfo();
            // Info is filled through the collection initializer syntax, which calls its Add
            // method, rather than being assigned.
            return Task.FromResult(new GetLicenseInfoReply
            {
                Info = { info }
            });
        }

        public override Task<GetIsHardKeyReply> GetIsHardKey(GetIsHardKeyRequest request, ServerCallContext context)
        {
            var isHardKey = LicenseApi.IsHardkey;
            return Task.FromResult(new GetIsHardKeyReply { IsHardKey = isHardKey });
        }

        public override Task<GetPenDriveInfoReply> GetPenDriveInfo(GetPenDriveInfoRequest request, ServerCallContext context)
        {
            var info = LicenseApi.GetPenDriveInfo();
            return Task.FromResult(new GetPenDriveInfoReply { Info = info });
        }

        public override Task<SetIsHardKeyReply> SetIsHardKey(SetIsHardKeyRequest request, ServerCallContext context)
        {
            // The new value is stored in static state, so every later GetIsHardKey call sees it,
            // whichever client asks.
            LicenseApi.IsHardkey = request.NewValue;
            return Task.FromResult(new SetIsHardKeyReply());
        }

        public override Task<GetRequestNumberReply> GetRequestNumber(GetRequestNumberRequest request, ServerCallContext context)
        {
            // The request's Encrypted flag is passed on unchanged, and the helper's result becomes
            // the request number.
            var requestNumber = LicenseHelper.GetHardwareId(request.Encrypted);
            return Task.FromResult(new GetRequestNumberReply { RequestNumber = requestNumber });
        }

        public override Task<GetLicenseStatusReply> GetLicenseStatus(GetLicenseStatusRequest request, ServerCallContext context)
        {
            var status = LicenseHelper.GetLicenseStatus();
            return Task.FromResult(new GetLicenseStatusReply { Status = status });
        }

        public override Task<HasLicenseReply> HasLicense(HasLicenseRequest request, ServerCallContext context)
        {
            var hasLicense = LicenseHelper.HasLicense();
            return Task.FromResult(new HasLicenseReply { HasLicense = hasLicense });
        }

        public override Task<ValidateLicenseReply> ValidateLicense(ValidateLicenseRequest request, ServerCallContext context)
        {
            // The license file arrives as a protobuf ByteString and is copied into a byte array
            // for the helper.
            var status = LicenseHelper.ValidateLicense(request.FileBytes.ToByteArray());
            return Task.FromResult(new ValidateLicenseReply { Status = status });
        }

        public override Task<BlockLicenseReply> BlockLicense(BlockLicenseRequest request, ServerCallContext context)
        {
            // Encrypted is forwarded as is, and the code the helper returns goes back to the
            // caller.
            var code = LicenseHelper.BlockLicense(request.Encrypted);
            return Task.FromResult(new BlockLicenseReply { Code = code });
        }
    }
}
