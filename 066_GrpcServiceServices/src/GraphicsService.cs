using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Grpc.Core;
using GrpcProto.Protos;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Extensions.Logging;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace GrpcService.Services
{
    /// <summary>
    /// Every call in this service follows the same shape: check for Linux, report through the
    /// shared helper, log other errors, return an empty reply. Keep the four methods in step when
    /// changing one.
    /// </summary>
    public class GraphicsService : GrpcProto.Protos.Graphics.GraphicsBase
    {
        /// <summary>
        /// The injected logger is stored but never written to; logging goes through RuntimeLogger
        /// instead.
        /// </summary>
        private readonly ILogger<GraphicsService> _logger;

        /// <summary>
        /// Class GraphicsService constructor
        /// </summary>
        /// <param name="logger">interface ILogger object reference</param>
        public GraphicsService(ILogger<GraphicsService> logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Save graphic as HTML
        /// </summary>
        /// <param name="request">service request parameter</param>
        /// <param name="context">HTTP server call context</param>
        /// <returns>task of SaveGraphicAsHTMLReply class object with service response parameters</returns>
        public override Task<SaveGraphicAsHTMLReply> SaveGraphicAsHTML(SaveGraphicAsHTMLRequest request,
            ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    // The throw exists only to route Linux requests into the
                    // NotImplementedException handler below; on any other platform the try body
                    // does nothing and no export is performed.
                    throw new NotImplementedException();
                }
            }
            catch (NotImplementedException)
            {
                // The label names JalsaTia rather than this class, so log and report text is
                // keyed to that name; changing it changes what the helper receives.
                LinuxHelper.HandleLinuxNotImplementedException($"JalsaTia.{nameof(SaveGraphicAsHTML)}()");
            }
            catch (Exception exception)
            {
                // Any other exception is logged and swallowed, so the client never sees a gRPC
                // error status and cannot tell failure from success.
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, exception);
            }
            // The reply is always empty and always returned, whether the platform is Linux,
            // another platform, or an error was logged.
            return Task.FromResult(new SaveGraphicAsHTMLReply());
        }

        /// <summary>
        /// Save all graphics as HTML
        /// </summary>
        /// <param name="request">service request parameter</param>
        /// <param name="context">HTTP server call context</param>
        /// <returns>task of SaveAllGraphicsAsHTMLReply class object with service response parameters</returns>
        public override Task<SaveAllGraphicsAsHTMLReply> SaveAllGraphicsAsHTML(SaveAllGraphicsAsHTMLRequest request,
            ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    throw new NotImplementedException();
                }
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException(
                    $"JalsaTia.{nameof(SaveAllGraphicsAsHTML)}()");
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, exception);
            }
            return Task.FromResult(new SaveAllGraphicsAsHTMLReply());
        }

        /// <summary>
        /// Save template as HTML
        /// </summary>
        /// <param name="request">service request parameter</param>
        /// <param name="context">HTTP server call context</param>
        /// <returns>task of SaveTemplateAsHTMLReply class object with service response parameters</returns>
        public override Task<SaveTemplateAsHTMLReply> SaveTemplateAsHTML(SaveTemplateAsHTMLRequest request,
            ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    throw new NotImplementedException();
                }
            }
            catch (NotImplementedException)
            {
                // The label passed to the helper must match the method name, which nameof keeps in
                // step under renames.
                LinuxHelper.HandleLinuxNotImplementedException($"JalsaTia.{nameof(SaveTemplateAsHTML)}()");
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, exception);
            }
            return Task.FromResult(new SaveTemplateAsHTMLReply());
        }

        /// <summary>
        /// Save all templates as HTML
        /// </summary>
        /// <param name="request">service request parameter</param>
        /// <param name="context">HTTP server call context</param>
        /// <returns>task of SaveAllTemplatesAsHTMLReply class object with service response parameters</returns>
        public override Task<SaveAllTemplatesAsHTMLReply> SaveAllTemplatesAsHTML(SaveAllTemplatesAsHTMLRequest request,
            ServerCallContext context)
        {
            try
            {
                // The request and context are not read, so request content never affects the
                // outcome.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    throw new NotImplementedException();
                }
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException(
                    $"JalsaTia.{nameof(SaveAllTemplatesAsHTML)}()");
            }
            catch (Exception exception)
            {
                RuntimeLogger.Log(MessageSeverity.Error, RuntimeSource.Service, exception);
            }
            return Task.FromResult(new SaveAllTemplatesAsHTMLReply());
        }
    }
}
