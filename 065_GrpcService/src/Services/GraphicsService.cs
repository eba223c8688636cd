/*
 * Exposes four gRPC calls that export graphics or templates as HTML, each passing request fields
 * straight to the matching static JalsaTia method. Every handler follows the same steps: on Linux
 * it throws NotImplementedException, which its own catch hands to LinuxHelper, and any other
 * exception is logged at ERROR through RuntimeLogger. The handlers share no state and need no call
 * order, and each returns an empty reply whether or not the export succeeded.
 */
using Grpc.Core;
using GrpcProto.Protos;
using Kernel;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Extensions.Logging;
using ZentaDex.Libs;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace GrpcService.Services
{
    /// <summary>
    /// Overrides the base class generated for the Graphics service; each override answers
    /// synchronously by wrapping its reply in Task.FromResult.
    /// </summary>
    public class GraphicsService : Graphics.GraphicsBase
    {
        private readonly ILogger<GraphicsService> _logger;

        public GraphicsService(ILogger<GraphicsService> logger)
        {
            _logger = logger;
        }

        public override Task<SaveGraphicAsHTMLReply> SaveGraphicAsHTML(SaveGraphicAsHTMLRequest request, ServerCallContext context)
        {
            try
            {
                // Linux is routed through a thrown NotImplementedException so the dedicated catch
                // below reports it, rather than logging it as an error. A NotImplementedException
                // raised inside JalsaTia on any platform lands in that same catch.
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();

                JalsaTia.SaveGraphicAsHTML(request.PathGraphic, request.Tag);
            }
            catch (NotImplementedException)
            {
                // nameof yields the label "JalsaTia.SaveGraphicAsHTML()", which stays correct if
                // the method is renamed.
                LinuxHelper.HandleLinuxNotImplementedException($"{nameof(JalsaTia)}.{nameof(JalsaTia.SaveGraphicAsHTML)}()");
            }
            catch (Exception ex)
            {
                // The exception is swallowed after logging, so the client gets a normal completed
                // call rather than a gRPC error status.
                RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.SERVICE, ex);
            }

            // The reply carries no fields, so callers cannot tell success, failure or an
            // unsupported platform apart; only the logs show the outcome.
            return Task.FromResult(new SaveGraphicAsHTMLReply());
        }

        /// <summary>
        /// Works like SaveGraphicAsHTML, but the request names no single graphic, only the tag
        /// passed on for all of them.
        /// </summary>
        public override Task<SaveAllGraphicsAsHTMLReply> SaveAllGraphicsAsHTML(SaveAllGraphicsAsHTMLRequest request, ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();

                JalsaTia.SaveAllGraphicsAsHTML(request.Tag);
            }
            catch (NotImplementedException)
            {
                // Labels the report "JalsaTia.SaveAllGraphicsAsHTML()" so the Linux message names
                // the skipped call.
                LinuxHelper.HandleLinuxNotImplementedException($"{nameof(JalsaTia)}.{nameof(JalsaTia.SaveAllGraphicsAsHTML)}()");
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.SERVICE, ex);
            }

            return Task.FromResult(new SaveAllGraphicsAsHTMLReply());
        }

        /// <summary>
        /// Template version of SaveGraphicAsHTML: the path comes from PathTemplate instead of
        /// PathGraphic.
        /// </summary>
        public override Task<SaveTemplateAsHTMLReply> SaveTemplateAsHTML(SaveTemplateAsHTMLRequest request, ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();

                JalsaTia.SaveTemplateAsHTML(request.PathTemplate, request.Tag);
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException($"{nameof(JalsaTia)}.{nameof(JalsaTia.SaveTemplateAsHTML)}()");
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.SERVICE, ex);
            }

            return Task.FromResult(new SaveTemplateAsHTMLReply());
        }

        /// <summary>
        /// Exports all templates using only the request's tag, with the same Linux and error
        /// handling as the other three calls.
        /// </summary>
        public override Task<SaveAllTemplatesAsHTMLReply> SaveAllTemplatesAsHTML(SaveAllTemplatesAsHTMLRequest request, ServerCallContext context)
        {
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                    throw new NotImplementedException();

                JalsaTia.SaveAllTemplatesAsHTML(request.Tag);
            }
            catch (NotImplementedException)
            {
                LinuxHelper.HandleLinuxNotImplementedException($"{nameof(JalsaTia)}.{nameof(JalsaTia.SaveAllTemplatesAsHTML)}()");
            }
            catch (Exception ex)
            {
                RuntimeLogger.Log(MessageSeverity.ERROR, RuntimeSource.SERVICE, ex);
            }

            // Returned on every path, including after a logged exception.
            return Task.FromResult(new SaveAllTemplatesAsHTMLReply());
        }
    }
}
