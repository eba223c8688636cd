/*
 * Asks the graphics service over gRPC to save graphics or templates as HTML, either one item by
 * path or all at once, each with an optional tag. The methods share one cached client that is
 * created from GrpcCertificateHelper's channel on the first read of Client. A null path or tag is
 * sent as an empty string, because protobuf string fields reject null. No deadline is set and
 * nothing is returned. On any exception the cached client is cleared so the next call rebuilds it,
 * and an error is written to the runtime log under the Graphics source.
 */
using ConfigSuite.Internationalization;
using GrpcProto;
using GrpcProto.Protos;
using Kernel.Helpers;
using Kernel.Messages;
using System;
using ConfigSuite.ProjectSettings;

namespace Kernel.AppClient
{
    public class GraphicsClient
    {
        /// <summary>
        /// Null until Client is first read, and set back to null after any failed call.
        /// </summary>
        private static GrpcProto.Protos.Graphics.GraphicsClient _client_graphics;

        public static GrpcProto.Protos.Graphics.GraphicsClient Client
        {
            get
            {
                if (_client_graphics == null)
                {
                    _client_graphics = new GrpcProto.Protos.Graphics.GraphicsClient(GrpcCertificateHelper.CreateGrpcChannel());
                }

                return _client_graphics;
            }
        }

        public static void SaveGraphicAsHTML(string pathGraphic, string tag)
        {
            try
            {
                // No deadline is passed, unlike the ten-second limit the engine client uses.
                Client.SaveGraphicAsHTML(new SaveGraphicAsHTMLRequest()
                {
                    PathGraphic = pathGraphic ?? "",
                    Tag = tag ?? ""
                });
            }
            catch (Exception ex)
            {
                // Clearing the field makes the next call create a new channel.
                _client_graphics = null;
                // The message is the method name, then the localized text, then the exception
                // message, joined with no separators added here.
                var msg = "GraphicsClient.SaveGraphicAsHTML" + StringTable.SaveHtml_ClientException + ex.Message;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, msg);
            }

        }

        /// <summary>
        /// When tag is left out, it is sent as an empty string.
        /// </summary>
        public static void SaveTemplateAsHTML(string path, string tag = null)
        {
            try
            {
                Client.SaveTemplateAsHTML(new SaveTemplateAsHTMLRequest()
                {
                    PathTemplate = path ?? "",
                    Tag = tag ?? ""
                });
            }
            catch (Exception ex)
            {
                _client_graphics = null;
                var msg = "GraphicsClient.SaveTemplateAsHTML" + StringTable.SaveHtml_ClientException + ex.Message;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, msg);
            }

        }

        public static void SaveAllGraphicsAsHTML(string tag)
        {
            try
            {
                // Only a tag is sent; the request names no single graphic.
                Client.SaveAllGraphicsAsHTML(new SaveAllGraphicsAsHTMLRequest { Tag = tag ?? "" });
            }
            catch (Exception ex)
            {
                _client_graphics = null;
                var msg = "GraphicsClient.SaveAllGraphicsAsHTML" + StringTable.SaveHtml_ClientException + ex.Message;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, msg);
            }
        }

        /// <summary>
        /// The tag is optional here, unlike in SaveAllGraphicsAsHTML, and is sent as an empty
        /// string when left out.
        /// </summary>
        public static void SaveAllTemplatesAsHTML(string tag = null)
        {
            try
            {
                Client.SaveAllTemplatesAsHTML(new SaveAllTemplatesAsHTMLRequest { Tag = tag ?? "" });
            }
            catch (Exception ex)
            {
                _client_graphics = null;
                var msg = "GraphicsClient.SaveAllTemplatesAsHTML" + StringTable.SaveHtml_ClientException + ex.Message;
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Graphics, msg);
            }
        }
    }
}
