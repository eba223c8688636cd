/*
 * Forwards synchronous tag changes to a remote tags server over gRPC, wraps several server
 * requests, and queues property subscriptions. SetEvent turns an ITagProperty or TagKey event
 * payload into one ChangedItem, converts it to protobuf and sends it through the shared tagsServer
 * client. Events that are not ITagEvent, are asynchronous, or arrive while this engine is paused
 * go to the base engine instead. The isReloading flag short-circuits several paths: SetEvent
 * returns early, IsConnected reports true and GetRedundantStatus returns 0. Each server call uses
 * a 60-second deadline and turns a thrown exception into false or 0, logging some of them, while
 * AddPropertyToSubscribe adds keys to pendingItems under a lock.
 */
#region Using directives

using System;
using System.Threading;

using Kernel.Engine;
using Kernel.Tag;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using Kernel.Security;
using ServiceCommonTypes.Tags;

using GrpcProto.Protos;
using ConfigSuite.ProjectSettings;

#endregion

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        #region Engine: Event distribution methods

        /// <summary>
        /// Returns true when the change was sent, came from this engine, names a viewer tag, or
        /// reloading was seen after the item was built. Returns false when reloading is set on
        /// entry or when the send throws.
        /// </summary>
        public override bool SetEvent(IEvent ev)
        {
            bool returnValue = false;

            // Makes sure PermissionHandler.ServerUpdateLocker is not null before any event is
            // handled.
            if (PermissionHandler.ServerUpdateLocker == null)
                PermissionHandler.ServerUpdateLocker = new object();

            ITagEvent tevent = ev as ITagEvent;
            if (tevent == null)
                return base.SetEvent(ev);

            if (tevent.TagEventType == TagEventType.Asynchronous)
                return base.SetEvent(ev);

            // Counts as paused only when the global pause state is not Running and this engine's
            // name is in the paused set.
            if (s_ePause != EnginePauseState.Running && s_pausedEngines.Contains(EngineName))
                return base.SetEvent(ev);

            try
            {
                if (isReloading)
                {
                    returnValue = false;
                    return returnValue;
                }

                // An event whose source is this engine is answered with true and not sent to the
                // server.
                if (ev.From != null && ev.From.Engine == this)
                    return true;

                ev.Clear();

                // Each call builds exactly one item, tagged with the viewer manager's id.
                ChangedItem[] changedItems = new ChangedItem[1];
                changedItems[0] = new ChangedItem();
                changedItems[0].ViewerId = ViewerTagManager.Id;
                ITagProperty tagProp = null;
                TagKey tagKey = null;

                string tagName = "";
                if (ev.Info is ITagProperty)
                {
                    tagProp = (ITagProperty)ev.Info;
                    if (tagProp.Tag is ITag)
                    {
                        // Keeps only the segment after the first '/', in upper case, so "A/B/C"
                        // becomes "B". A name without '/' is used whole.
                        var nameParts = ((ITag)tagProp.Tag).Name.ValueString.Split('/');
                        tagName = (nameParts.Length > 1 ? nameParts[1] : nameParts[0]).ToUpper();
                    }
                    else if (tagProp.Tag is DynamicVector vector)
                    {
                        // A DynamicVector uses its full name from the tag manager, upper-cased,
                        // without the slash trimming applied to ITag names.
                        tagName = TagManager.GetVectorFullName(vector).ToUpper();
                    }
                    else
                    {
                        tagName = "";
                    }
                    changedItems[0].PropertyIndex = tagProp.Index;
                }
                else if (ev.Info is TagKey)
                {
                    tagKey = (TagKey)ev.Info;
                    // A TagKey keeps its name as given, with no upper-casing or slash trimming.
                    // Viewer tags return true at once. The property is looked up by the
                    // upper-cased key string, and if that lookup yields null no Value is set.
                    tagName = tagKey.Name;

                    if (ViewerTagManager.IsViewerTag(tagName))
                        return true;

                    tagProp = ViewerTagManager.GetTagProperty(tagKey.ToString().ToUpper(), false);
                    changedItems[0].PropertyIndex = tagKey.PropertyIndex;
                }

                changedItems[0].Key = tagName;

                if (tagProp is not null)
                {
                    // DateTime values are formatted with the project's historics format in the
                    // invariant culture, so the text does not depend on the machine locale. Other
                    // types pass Value through unchanged.
                    if (tagProp.Type == EnumTagType.DateTime)
                        changedItems[0].Value = tagProp.ValueDateTime.ToString(ProjectSettingsHandler.DateTimeHistoricsFormatWithSeparator, System.Globalization.CultureInfo.InvariantCulture);
                    else
                        changedItems[0].Value = tagProp.Value;
                }

                // isReloading is checked again here. If it is set now, the method returns true and
                // sends nothing, unlike the false returned by the entry check.
                if (isReloading)
                    return true;

                ChangedItemProto[] changedItemsProto = new ChangedItemProto[changedItems.Length];
                for (int i = 0; i < changedItems.Length; i++)
                {
                    changedItemsProto[i] = ProtobufConverter.CovertToChangedItemProto(changedItems[i]);
                }

                Tags.TagsClient client = tagsServer;
                SetTagsRequest request = new SetTagsRequest();
                request.Items.Add(changedItemsProto);
                // The server's response is not inspected: completing the call without an exception
                // counts as success.
                client.SetTags(request, deadline: DateTime.UtcNow.AddMilliseconds(60000));

                returnValue = true;
            }
            catch (Exception ex)
            {
                // An ObjectDisposedException yields false without logging. Any other exception is
                // logged before returning false.
                switch(ex)
                {
                    case ObjectDisposedException:
                        returnValue = false;
                        break;
                    default:
                        Logger.Log(LogLevel.MessageSeverity.Error, ex, "TagsClientEngine.SetEvent(TagEventType.Synchronous)");
                        returnValue = false;
                        break;
                }
            }

            return returnValue;
        }

        #endregion

        #region Server requests

        public bool IsConnected(string id)
        {
            bool connected = false;

            try
            {
                // When isReloading is set, the result is true without contacting the server.
                // Otherwise a new channel is created for this call rather than using the shared
                // client.
                if (isReloading)
                    connected = true;
                else
                {
                    Tags.TagsClient client = new Tags.TagsClient(GrpcCertificateHelper.CreateGrpcChannel(false));
                    IsConnectedRequest request = new IsConnectedRequest();
                    request.Id = id;
                    // Any exception, including an expired deadline, yields false.
                    connected = client.IsConnected(request, deadline: DateTime.UtcNow.AddMilliseconds(60000)).IsConnected;
                }
            }
            catch
            {
                connected = false;
            }

            return connected;
        }
        /// <summary>
        /// Asks the server for its redundancy status over a new channel, in the same way as
        /// IsConnected.
        /// </summary>
        public int GetRedundantStatus()
        {
            int status = 0;

            try
            {
                // The status is 0 when isReloading is set and also when the call fails, so callers
                // cannot tell these cases apart.
                if (!isReloading)
                {
                    Tags.TagsClient client = new (GrpcCertificateHelper.CreateGrpcChannel(false));
                    GetRedundantStatusRequest request = new();
                    status = client.GetRedundantStatus(request, deadline: DateTime.UtcNow.AddMilliseconds(60000)).Status;
                }
                else
                    status = 0;
            }
            catch
            {
                status = 0;
            }

            return status;
        }

        /// <summary>
        /// Unlike IsConnected, this call uses the shared tagsServer client, ignores isReloading and
        /// logs failures before returning false.
        /// </summary>
        public bool CheckNumberOfViewers()
        {
            bool numberOfViewersOk = false;
            try
            {
                numberOfViewersOk = tagsServer.CheckNumberOfViewers(new CheckNumberOfViewersRequest(), deadline: DateTime.UtcNow.AddMilliseconds(60000)).NumberOfViewersOk;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "TagsClientEngine.CheckNumberOfViewers");
                numberOfViewersOk = false;
            }

            return numberOfViewersOk;
        }

        /// <summary>
        /// Sends the viewer id and IP to the server and returns its PingOk flag. Failures are
        /// logged and give false.
        /// </summary>
        public bool ViewPing(string id, string ip)
        {
            bool pingOk = false;

            try
            {
                Tags.TagsClient client = tagsServer;
                ViewPingRequest request = new ViewPingRequest();
                request.Id = id;
                request.Ip = ip;
                pingOk = client.ViewPing(request, deadline: DateTime.UtcNow.AddMilliseconds(60000)).PingOk;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "TagsClientEngine.ViewPing");
                pingOk = false;
            }
            return pingOk;
        }

        /// <summary>
        /// Asks the server to drop the viewer with this id. Failures are logged and give false.
        /// </summary>
        public bool RemoveViewer(string id)
        {
            bool removeViewerOk = false;

            try
            {
                Tags.TagsClient client = tagsServer;
                RemoveViewerRequest request = new RemoveViewerRequest();
                request.Id = id;
                removeViewerOk = client.RemoveViewer(request, deadline: DateTime.UtcNow.AddMilliseconds(60000)).RemoveViewerOk;
            }
            catch (Exception e)
            {
                Logger.Log(LogLevel.MessageSeverity.Error, e, "TagsClientEngine.RemoveViewer");
                removeViewerOk = false;
            }

            return removeViewerOk;
        }

        /// <summary>
        /// Builds a TagKey from name and index, and adds it to pendingItems only if it is not
        /// already there. Exceptions are not caught and reach the caller after the lock is
        /// released.
        /// </summary>
        public void AddPropertyToSubscribe(string name, byte index, bool syncSubscription = false)
        {
            bool lockTaken = false;
            try
            {
                TagKey tk = new(name, index);

                if (!pendingItems.Contains(tk))
                {
                    // When syncSubscription is true, the lock stays held while
                    // SendPendingProperties runs, so the new key is sent right away instead of
                    // waiting for a later send.
                    Monitor.Enter(pendingItems);
                    lockTaken = true;
                    pendingItems.Add(tk);

                    if (syncSubscription)
                        SendPendingProperties();
                }
            }
            finally
            {
                // lockTaken ensures Monitor.Exit runs only after a successful Enter, for example
                // when the key was already pending or building the TagKey threw.
                if (lockTaken)
                    Monitor.Exit(pendingItems);
            }
        }

        #endregion
    }
}
