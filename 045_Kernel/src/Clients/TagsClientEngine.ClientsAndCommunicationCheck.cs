/*
 * Manages the lifetime of a gRPC tags client, a once-per-second connectivity probe, and the keys
 * used to subscribe and unsubscribe tag properties. RunServers calls Run, which creates the client
 * only when none exists and sends one hello request. It then creates file service clients only
 * when the viewer tag manager is not running and none exist yet. CheckCommunicationTagsIsOnline
 * starts a timer whose callback repeats the hello request until ReleaseClients stops it.
 * ReleaseClients also cancels the pending cancellation sources, asks the server to unregister its
 * callback and drops the client. Subscription changes share the pendingItems lock.
 */
using ConfigSuite.ProjectSettings;
using GrpcProto.Protos;
using Google.Protobuf.Collections;
using Kernel.Engine;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Tag;
using Grpc.Core;
using Grpc.Net.Client;
using ServiceCommonTypes.Tags;
using Google.Protobuf;
using System;
using System.Linq;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        /// <summary>
        /// Stops the timer and the communication-changed handler first, then cancels, disposes and
        /// clears each cancellation source that is set.
        /// </summary>
        private void ReleaseClients()
        {
            StopCheckCommunicationTimer();
            UnregisterCommunicationChanged();

            if (updateCancellation != null)
            {
                updateCancellation.Cancel();
                updateCancellation.Dispose();
                updateCancellation = null;
            }

            if (retrieveTagsCancellation != null)
            {
                retrieveTagsCancellation.Cancel();
                retrieveTagsCancellation.Dispose();
                retrieveTagsCancellation = null;
            }

            if (chartValuesCancellation != null)
            {
                chartValuesCancellation.Cancel();
                chartValuesCancellation.Dispose();
                chartValuesCancellation = null;
            }

            // Errors from the unregister call are swallowed. If the call throws, the assignment
            // below is skipped and tagsServer keeps its reference.
            try
            {
                if (tagsServer != null)
                {
                    tagsServer.UnregisterClientCallback(new UnregisterClientCallbackRequest());
                }

                tagsServer = null;
            }
            catch
            {
            }
        }

        public void RunServers()
        {
            Run();

            if (ViewerTagManager.IsRunning)
                return;

            if (fileServiceClients != null)
                return;

            fileServiceClients = new FileServiceClients();
        }

        /// <summary>
        /// Returns early when a client exists, so repeated calls reuse one channel.
        /// </summary>
        private void CreateClient()
        {
            if (tagsServer != null)
                return;

            var channel = Helpers.GrpcCertificateHelper.CreateGrpcChannel(true);

            tagsServer = new GrpcProto.Protos.Tags.TagsClient(channel);

        }

        void Run()
        {
            try
            {

                // Only the first call, or a call after the client was cleared, creates a client
                // and sends the initial probe. Any error is logged instead of thrown.
                if (tagsServer == null)
                {
                    CreateClient();
                    CheckTagsChanged();
                }
            }
            catch (Exception ex)
            {
                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.Error, ex, "AppClientEngine.RunServer");
            }


        }

        /// <summary>
        /// There is no await, so the body runs synchronously on the caller's thread. The blocking
        /// SayHello call works as a reachability probe: its response is discarded and failures are
        /// only logged.
        /// </summary>
        public async void CheckTagsChanged()
        {
            if (tagsServer == null)
                return;

            HelloRequest req = new HelloRequest();
            req.Visible = true;
            req.Name = "Test User";
            try
            {
                var response = tagsServer.SayHello(req);
            }
            catch (Exception ex)
            {
                Kernel.Helpers.Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.CheckTagsChanged");
            }

        }

        public void CheckCommunicationTagsIsOnline()
        {
            if (reloadTimer != null)
                reloadTimer.Dispose();

            // Disposing the previous timer first keeps only one timer running. The first tick
            // comes after 1000 ms and then every 1000 ms.
            reloadTimer = new System.Threading.Timer(OnCheckCommunicationTimer, null, 1000, 1000);

        }

        public void StopCheckCommunicationTimer()
        {
            // The loop re-checks after clearing the field and exits once reloadTimer is null.
            while (true)
            {
                if (reloadTimer != null)
                {
                    reloadTimer.Dispose();
                    reloadTimer = null;
                    continue;
                }
                break;
            }
        }

        private void OnCheckCommunicationTimer(object c)
        {
            // A string literal is interned, so every tick locks the same object. TryEnter returns
            // false at once when another tick still holds it, and that tick is skipped instead of
            // queued.
            if (!System.Threading.Monitor.TryEnter("MonitorCheckCommunicationTagsIsOnline"))
                return;

            try
            {
                // No check is sent while isClosing is set. Errors from the call are swallowed so
                // the timer keeps firing.
                if (!isClosing)
                {
                    try
                    {
                        CheckTagsChanged();
                    }
                    catch 
                    {
                    }
                }
            }
            catch
            {
                // do nothing
            }
            finally
            {
                System.Threading.Monitor.Exit("MonitorCheckCommunicationTagsIsOnline");
            }
        }

        public string GetTagNameFromScreenTagName(string screenName)
        {
            if (tagsServer != null)
            {
                GetTagNameFromScreenTagNameRequest req = new GetTagNameFromScreenTagNameRequest();
                req.TagName = screenName;
                // This is a blocking call. The method returns null when no client exists.
                return tagsServer.GetTagNameFromScreenTagName(req).TagName;
            }
            return null;
        }

        /// <summary>
        /// Cancels only the update and retrieve sources and clears the client. Unlike
        /// ReleaseClients, it leaves the timer, the chart-values source and the server callback
        /// untouched.
        /// </summary>
        public void UnregisterReloadTagsClient()
        {
            try
            {
                if (tagsServer != null)
                {
                    if (updateCancellation != null)
                    {
                        updateCancellation.Cancel();
                        updateCancellation.Dispose();
                        updateCancellation = null;
                    }

                    if (retrieveTagsCancellation != null)
                    {
                        retrieveTagsCancellation.Cancel();
                        retrieveTagsCancellation.Dispose();
                        retrieveTagsCancellation = null;
                    }

                    tagsServer = null;
                }
            }
            catch (Exception ex)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.UnregisterReloadTagsClient");
            }
        }

        /// <summary>
        /// The property waits in pendingItems and is sent at once only when forceSendProperties is
        /// true.
        /// </summary>
        public void SubscribeProperty(ITagProperty prop, bool forceSendProperties = false)
        {
            lock (pendingItems)
            {
                pendingItems.Add(prop);
            }

            if (forceSendProperties)
                SendPendingProperties();
        }

        public void UnsubscribeProperty(ITagProperty prop)
        {
            string key;

            lock (pendingItems)
            {
                key = "";

                if (prop.Tag is ITag)
                {
                    // The key is the segment after the first '/' plus the index, in upper case.
                    // For example, a name of "a/b" with index 2 gives "B;2". A name with no '/'
                    // is used whole.
                    var nameParts = ((ITag)prop.Tag).Name.ValueString.Split('/');
                    key = string.Format("{0};{1}", nameParts.Length > 1 ? nameParts[1] : nameParts[0], prop.Index).ToUpper();
                }
                else if (prop.Tag is DynamicVector)
                {
                    // A vector is keyed by its full name and index, in upper case.
                    key = string.Format("{0};{1}", TagManager.GetVectorFullName((DynamicVector)prop.Tag), prop.Index).ToUpper();
                }
                else if (prop.Tag is TagKey)
                {
                    // A TagKey uses its ToString form as is, without upper-casing.
                    key = ((TagKey)prop.Tag).ToString();
                }

                // Any other tag type leaves the key empty, so nothing is unsubscribed. Unsubscribe
                // runs while pendingItems is still locked.
                if (!string.IsNullOrEmpty(key))
                    Unsubscribe(key);
            }
        }
    }
}
