/*
 * Checks whether a tag property is subscribed, probes whether the gRPC tags server can be reached,
 * and switches limit alarms on or off for a named tag on that server. The subscription check reads
 * two collections, pendingItems and linkedEvents, keyed by tag name and index. Each alarm method
 * first asks IsServerUnavailable and only then sends one request through tagsServer, with a
 * deadline sixty seconds after the current UTC time. Any exception from that call is logged at
 * Error level and swallowed, so callers get no sign of failure. The two static probes build their
 * own TagsClient on a channel from GrpcCertificateHelper rather than using tagsServer.
 */
using ConfigSuite;
using Google.Protobuf.Collections;
using Grpc.Core;
using GrpcProto.Protos;
using static GrpcProto.Protos.Tags;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Tag;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using System;
using System.Linq;
using DateTime = System.DateTime;


namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// A property counts as subscribed if its key is either still pending or already linked to
        /// events; linkedEvents is only consulted when pendingItems does not hold the key.
        /// </summary>
        public bool IsPropertySubscribed(string name, byte index)
        {
            TagKey propertyKey;
            bool propertySubscribed;

            // The key combines name and index, so the same name with a different index is a
            // separate property.
            propertyKey = new TagKey(name, index);
            propertySubscribed = pendingItems.Contains(propertyKey);
            if (!propertySubscribed)
            {
                propertySubscribed = linkedEvents.ContainsKey(propertyKey);
            }

            return propertySubscribed;
        }

        #region Public Methods

        /// <summary>
        /// Returns true only when the server replies and that reply sets CanConnectToServer; a null
        /// reply or any exception gives false.
        /// </summary>
        public static bool CanConnect()
        {
            bool retVal = false;

            try
            {
                var tagsClient = new TagsClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                var request = new CanConnectRequest();
                // The deadline is 60000 ms after now; if it passes, the call throws and the catch
                // below turns that into false.
                var reply = tagsClient.CanConnect(request, null, DateTime.UtcNow.AddMilliseconds(60000));
                retVal = reply?.CanConnectToServer ?? false;
            }
            catch
            {
                // On failure the channel is closed through the helper before false is reported;
                // CanConnectError does not do this.
                GrpcCertificateHelper.CloseGrpcChannel();
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Runs the same probe but returns the caught exception instead of a flag, or null when the
        /// call completes; the reply is ignored, so a reply saying the server cannot connect still
        /// yields null.
        /// </summary>
        public static Exception CanConnectError()
        {
            Exception exception = null;

            try
            {
                var tagsClient = new TagsClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                var request = new CanConnectRequest();
                // A null deadline means no deadline is set, so unlike CanConnect this call is not
                // cut off after sixty seconds.
                var reply = tagsClient.CanConnect(request, null, null);
            }
            catch(Exception e)
            {
                exception = e;
            }

            return exception;
        }

        /// <summary>
        /// The Ex overloads send a message and priority along with the limit; the two-argument
        /// overloads further down send only tag and limit.
        /// </summary>
        public void EnableLoLo(string tag, double limit, string message, int priority)
        {
            try
            {
                // When the server is reported unavailable the request is skipped and nothing is
                // logged, so the alarm state is left unchanged without notice.
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableLoLoEx(new EnableLoLoExRequest() { Tag = tag, Limit = limit, Message = message, Priority = priority }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch(Exception ex)
            {
                // The string passed here labels the log entry with the method it came from.
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.EnableLoLo");
            }
        }

        public void EnableLo(string tag, double limit, string message, int priority)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableLoEx(new EnableLoExRequest() { Tag = tag, Limit = limit, Message = message, Priority = priority }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.EnableLo");
            }
        }

        public void EnableHiHi(string tag, double limit, string message, int priority)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableHiHiEx(new EnableHiHiExRequest() { Tag = tag, Limit = limit, Message = message, Priority = priority }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.EnebleHiHi");
            }
        }

        public void EnableHi(string tag, double limit, string message, int priority)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableHiEx(new EnableHiExRequest() { Tag = tag, Limit = limit, Message = message, Priority = priority }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.EnebleHi");
            }
        }

        /// <summary>
        /// Uses the plain request type, which carries only the tag and the limit value.
        /// </summary>
        public void EnableLoLo(string tag, double limit)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableLoLo(new EnableLoLoRequest() { Tag = tag, Limit = limit }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.EnebleLoLo");
            }
        }

        public void EnableLo(string tag, double limit)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableLo(new EnableLoRequest() { Tag = tag, Limit = limit }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.EnableLo");
            }
        }

        public void EnableHiHi(string tag, double limit)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableHiHi(new EnableHiHiRequest() { Tag = tag, Limit = limit }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception ex)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.EnebleHiHi");
            }
        }

        public void EnableHi(string tag, double limit)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.EnableHi(new EnableHiRequest() { Tag = tag, Limit = limit }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.EnebleHi");
            }
        }

        /// <summary>
        /// Disabling sends only the tag name; no limit is needed to turn the alarm off.
        /// </summary>
        public void DisableLoLo(string tag)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.DisableLoLo(new DisableLoLoRequest() { Tag = tag }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.DisableLoLo");
            }
        }

        /// <summary>
        /// Same pattern as DisableLoLo: skipped silently when the server is unavailable, and any
        /// exception is logged and not rethrown.
        /// </summary>
        public void DisableLo(string tag)
        {
            try
            {
                if (!IsServerUnavailable())
                {
                    tagsServer.DisableLo(new DisableLoRequest() { Tag = tag }, null, DateTime.UtcNow.AddMilliseconds(60000));
                }
            }
            catch (Exception e)
            {
                Logger.Log(ProjectSettings.LogLevel.MessageSeverity.Error, e, "TagsClientEngine.DisableLo");
            }
        }

        #endregion
    }
}
