/*
 * Each public method asks the tags server over gRPC to turn one kind of alarm check on or off for
 * a single tag. Every method follows the same path. If IsServerUnavailable() reports true, it
 * returns before building a request. Otherwise it builds one request message and makes a blocking
 * call with no headers and a 60-second deadline. Any exception is logged and swallowed, so callers
 * get no result and cannot tell whether the change took effect. Overloads that also take a message
 * and priority use the server's "Ex" call variants.
 */
using System;
using System.Threading;
using ConfigSuite.ProjectSettings;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Grpc.Core;
using GrpcProto.Protos;
using Google.Protobuf;
using Kernel.Engine;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Tüm tag'e ait HiHi alarm durumu iptal edilerek normale geçirilir
        /// </summary>
        public void DisableHiHi(string tag)
        {
            // The try covers the availability check too, so a throw from IsServerUnavailable() is
            // also logged rather than reaching the caller.
            try
            {
                // An unavailable server is a silent no-op: nothing is sent and nothing is logged.
                if (IsServerUnavailable()) return;

                // The deadline is 60000 ms after the current UTC time, so the calling thread can
                // block for up to a minute. With CancellationToken.None, only the deadline or a
                // server reply ends the wait. The reply is discarded.
                tagsServer.DisableHiHi(new DisableHiHiRequest() { Tag = tag },
                    null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                // Timeouts and transport failures surface here, typically as RpcException, and end
                // at this log entry.
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.DisableHiHi");
            }
        }

        /// <summary>
        /// Tüm tag'e ait Hi alarm durumu iptal edilerek normale geçirilir
        /// </summary>
        public void DisableHi(string tag)
        {
            try
            {
                // Same guard as DisableHiHi: if the server is unavailable, nothing is sent.
                if (IsServerUnavailable()) return;

                // Same 60-second blocking call pattern as DisableHiHi, sending only the tag name.
                tagsServer.DisableHi(new DisableHiRequest() { Tag = tag },
                    null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.DisableHi");
            }
        }

        /// <summary>
        /// The variance, timeToLevelUp, message and priority values go to the server as given, with
        /// no range checks on this side.
        /// </summary>
        public void EnableDeviation(string tag, double variance, int timeToLevelUp, string message, int priority)
        {
            try
            {
                if (IsServerUnavailable()) return;

                // The Ex request adds Message and Priority to the fields the shorter overload
                // sends.
                tagsServer.EnableDeviationEx(new EnableDeviationExRequest()
                {
                    Tag = tag,
                    Variance = variance,
                    TimeToLevelUp = timeToLevelUp,
                    Message = message,
                    Priority = priority
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnbleDeviation");
            }
        }

        /// <summary>
        /// This overload sends no message or priority and uses the plain EnableDeviation call.
        /// </summary>
        public void EnableDeviation(string tag, double variance, int timeToLevelUp)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.EnableDeviation(new EnableDeviationRequest()
                {
                    Tag = tag,
                    Variance = variance,
                    TimeToLevelUp = timeToLevelUp
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableDeviation");
            }
        }

        /// <summary>
        /// Only the tag name is sent, so the call does not depend on which EnableDeviation overload
        /// turned deviation checking on.
        /// </summary>
        public void DisableDeviation(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.DisableDeviation(new DisableDeviationRequest() { Tag = tag },
                    null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.DisableDeviation");
            }
        }

        /// <summary>
        /// The time, message and priority values go to the server unchecked, so zero or negative
        /// values are passed through as they are.
        /// </summary>
        public void EnableWatchDog(string tag, int time, string message, int priority)
        {
            try
            {
                if (IsServerUnavailable()) return;

                // EnableWatchDogEx carries Message and Priority in addition to Tag and Time.
                tagsServer.EnableWatchDogEx(new EnableWatchDogExRequest()
                {
                    Tag = tag,
                    Time = time,
                    Message = message,
                    Priority = priority
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableWatchDog");
            }
        }

        /// <summary>
        /// The shorter overload sends only Tag and Time through the plain EnableWatchDog call.
        /// </summary>
        public void EnableWatchDog(string tag, int time)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.EnableWatchDog(new EnableWatchDogRequest()
                {
                    Tag = tag,
                    Time = time
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                // Both EnableWatchDog overloads log under the same context string, so the log
                // alone does not show which one failed.
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableWatchDog");
            }
        }

        /// <summary>
        /// Only the tag name is sent, so this call is the same whichever EnableWatchDog overload
        /// was used.
        /// </summary>
        public void DisableWatchDog(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.DisableWatchDog(new DisableWatchDogRequest() { Tag = tag },
                    null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.DisableWatchDog");
            }
        }

        /// <summary>
        /// The deadband and time values are sent alongside the message and priority.
        /// </summary>
        public void EnableFreeze(string tag, double deadband, int time, string message, int priority)
        {
            try
            {
                if (IsServerUnavailable()) return;

                // EnableFreezeEx differs from EnableFreeze only by the added Message and Priority
                // fields.
                tagsServer.EnableFreezeEx(new EnableFreezeExRequest()
                {
                    Tag = tag,
                    Deadband = deadband,
                    Time = time,
                    Message = message,
                    Priority = priority
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableFreeze");
            }
        }

        /// <summary>
        /// The shorter overload sends Tag, Deadband and Time through the plain EnableFreeze call.
        /// </summary>
        public void EnableFreeze(string tag, double deadband, int time)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.EnableFreeze(new EnableFreezeRequest()
                {
                    Tag = tag,
                    Deadband = deadband,
                    Time = time
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                // Both EnableFreeze overloads share this log context string.
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableFreeze");
            }
        }

        /// <summary>
        /// Only the tag name is sent, so this call is the same whichever EnableFreeze overload was
        /// used.
        /// </summary>
        public void DisableFreeze(string tag)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.DisableFreeze(new DisableFreezeRequest() { Tag = tag }, 
                    null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.DisableFreeze");
            }
        }

        /// <summary>
        /// There is no overload without message and priority here; only the Ex call variant is
        /// used.
        /// </summary>
        public void EnableBooleanTrue(string tag, string message, int priority)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.EnableBooleanTrueEx(new EnableBooleanTrueExRequest()
                {
                    Tag = tag,
                    Message = message,
                    Priority = priority
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableBooleanTrue");
            }
        }

        /// <summary>
        /// This mirrors EnableBooleanTrue but calls EnableBooleanFalseEx.
        /// </summary>
        public void EnableBooleanFalse(string tag, string message, int priority)
        {
            try
            {
                if (IsServerUnavailable()) return;

                tagsServer.EnableBooleanFalseEx(new EnableBooleanFalseExRequest()
                {
                    Tag = tag,
                    Message = message,
                    Priority = priority
                }, null, DateTime.UtcNow.AddMilliseconds(60000), CancellationToken.None);
            }
            catch (Exception exc)
            {
                // As everywhere in this class, the caller receives no indication of failure beyond
                // this log entry.
                Logger.Log(LogLevel.MessageSeverity.Error, exc, "TagsClientEngine.EnableBooleanFalse");
            }
        }
    }
}
