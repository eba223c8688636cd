/*
 * Removes tag subscriptions and applies tag-change notifications from the tag server. Unsubscribe
 * holds the linkedEvents monitor while it asks the server to drop a property and then disposes and
 * removes the local entry. ProcessTagChangedCallback branches on stateInfo.Action: 0 pushes new
 * values into tag properties under PermissionHandler.ServerUpdateLocker, 1 clears subscriptions
 * for the listed keys, and 2 clears member subscriptions for them. On unexpected exceptions both
 * methods log, write a dump and call RestartServers; Unsubscribe skips that while isReloading is
 * set, and the callback skips it for NullReferenceException.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using GrpcProto.Protos;
using Grpc.Core;
using Kernel.Engine;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using Kernel.Security;
using Kernel.Helpers;
using Logger = Kernel.Helpers.Logger;
using System.Windows.Forms;
using ConfigSuite.ProjectSettings.LogLevel;
using ServiceCommonTypes;

namespace Kernel.Clients
{
    public partial class TagsClientEngine : AbstractEngine
    {
        public void Unsubscribe(string propertyName)
        {
            TagKey key;

            try
            {
                // The lock is taken inside the try, and the finally releases it on every exit,
                // including the early return for an unknown key.
                Monitor.Enter(linkedEvents);

                key = new TagKey(propertyName);

                // A property name with no local subscription is ignored, and no server call is
                // made for it.
                if (!linkedEvents.ContainsKey(key))
                {
                    return;
                }

                if (!IsServerUnavailable())
                {
                    try
                    {
                        // The deadline is 60000 ms from now. Any exception from the server call is
                        // swallowed, so the local entry is still disposed and removed.
                        tagsServer.Unsubscribe(new UnsubscribeRequest { PropertyName = propertyName }, null, DateTime.UtcNow.AddMilliseconds(60000));
                    }
                    catch
                    {
                        // do nothing at all
                    }
                }

                // The entry is disposed before it is removed, while the key still reaches it.
                linkedEvents[key].Dispose();
                linkedEvents.Remove(key);
            }
            catch (Exception e)
            {
                RuntimeLogger.Log(MessageSeverity.CriticalError, Messages.RuntimeSource.TagsClientEngine, e);

                // isReloading keeps a failure during the restart from starting another restart; it
                // is cleared once RestartServers returns.
                if (!isReloading)
                {
                    isReloading = true;

                    Logger.LogDumpFile(e, "Unsubscribe");

                    RestartServers();

                    isReloading = false;
                }
            }
            finally
            {
                Monitor.Exit(linkedEvents);
            }
        }

        public bool HasPendingTags
        {
            get
            {
                bool has;

                // pendingItems serves as its own lock, so the count is read consistently with
                // writers that lock it too.
                lock (pendingItems)
                {
                    has = pendingItems.Count > 0;
                }

                return has;
            }
        }

        private void ProcessTagChangedCallback(StateInfoWithTypeServer stateInfo)
        {
            int i;
            ChangedItemWithTypeServer item;
            TagKey key;
            ITagProperty property = null;
            object updateObj = null;
            int x;
            ChangedItemWithTypeServer dsItem;

            try
            {
                if (IsServerUnavailable())
                {
                    return;
                }

                if (stateInfo == null)
                {
                    return;
                }

                // Action 0 carries changed values. Each item is skipped if it is a system tag, if
                // it came from this viewer, if it has no linked event, if it has no property or if
                // it has a null value.
                if (stateInfo.Action == 0)
                {
                    if (stateInfo.TagsData != null)
                    {
                        // Loop through our tags
                        for (i = 0; i < stateInfo.TagsData.Length; i++)
                        {
                            // Go through each returned item
                            item = stateInfo.TagsData[i];

                            // The key is lowercased before the lookup, so a key such as "SysTag"
                            // matches an entry stored as "systag".
                            if (TagManager.LowerViewerSystemTags.Contains(item.Key.ToLower()))
                            {
                                continue;
                            }

                            // Changes that originated from this viewer are not applied again.
                            if (item.ViewerId == Tag.ViewerTagManager.Id)
                            {
                                continue;
                            }

                            key = new TagKey(item.Key);

                            // This runs before the linkedEvents check, so member subscriptions of
                            // dynamic-size tags are cleared even when this engine has no event for
                            // the key.
                            if (item.IsDynamicTagSize)
                            {
                                Tag.ViewerTagManager.ClearTagMembersSubscription(item.Key);
                            }

                            if (linkedEvents == null || linkedEvents.Count <= 0 || !linkedEvents.ContainsKey(key))
                            {
                                continue;
                            }

                            property = ViewerTagManager.GetTagProperty(item.Key, item.PropertyIndex, false);

                            if (property == null)
                            {
                                continue;
                            }

                            if (item.Value == null)
                            {
                                continue;
                            }

                            if (PermissionHandler.ServerUpdateLocker == null)
                            {
                                PermissionHandler.ServerUpdateLocker = new object();
                            }

                            lock (PermissionHandler.ServerUpdateLocker)
                            {
                            // IsServerUpdate is true only while the value is applied, and the
                            // finally resets it even if SetValueFromClient throws.
                            PermissionHandler.IsServerUpdate = true;
                            try
                            {
                            updateObj = null;

                            // A Boolean value is passed on as a string. For example, true gives
                            // "True" from ToString, and ToTitleCase leaves it as "True".
                            if (item.Value.GetType().ToString() == "System.Boolean")
                            {
                                updateObj = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(item.Value.ToString());
                            }
                            else
                            {
                                updateObj = item.Value;
                            }

                            // EngineInfo points at this engine only for the duration of the
                            // SetValueFromClient call.
                            property.EngineInfo = new Engine.EngineInfo(this);
                            property.SetValueFromClient(updateObj, item.ViewerId.ToString());
                            property.EngineInfo = null;
                            }
                            finally
                            {
                                PermissionHandler.IsServerUpdate = false;
                            }
                            }
                        }

                        // A reload requested by the server runs only when the viewer tag manager
                        // is not running, with engines paused around it.
                        if (stateInfo.NeedsReload && !Tag.ViewerTagManager.IsRunning)
                        {
                            Engine.AbstractEngine.Pause();
                            Reload();
                            Engine.AbstractEngine.Unpause();
                        }
                    }
                }
                else if (stateInfo.Action == 1)
                {
                    // For Action 1, the keys are copied in order; three items yield a three-key
                    // array for ClearTagSubscription.
                    if (Tag.ViewerTagManager.IsRunning && stateInfo.TagsData.Length != 0)
                    {
                        string[] changedItemsData = new string[stateInfo.TagsData.Length];

                        for (x = 0; x < stateInfo.TagsData.Length; x++)
                        {
                            dsItem = stateInfo.TagsData[x];
                            changedItemsData[x] = dsItem.Key;
                        }

                        Tag.ViewerTagManager.ClearTagSubscription(changedItemsData);
                    }
                }
                else if (stateInfo.Action == 2)
                {
                    // For Action 2, the keys of deleted items have their member subscriptions
                    // cleared.
                    if (Tag.ViewerTagManager.IsRunning && stateInfo.TagsData.Length != 0)
                    {
                        string[] deletedItemsData = new string[stateInfo.TagsData.Length];

                        for (x = 0; x < stateInfo.TagsData.Length; x++)
                        {
                            dsItem = stateInfo.TagsData[x];
                            deletedItemsData[x] = dsItem.Key;
                        }

                        Tag.ViewerTagManager.ClearTagMembersSubscription(deletedItemsData);
                    }
                }

                // This line is reached for any Action value, including values other than 0, 1 and
                // 2, but not after the early returns.
                stateInfo.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);

                Logger.Log(MessageSeverity.Error, e, "TagsClientEngine.ProcessTagChangedCallback");

                // A NullReferenceException is logged but causes no dump file and no server
                // restart.
                if (e is NullReferenceException)
                {
                    return;
                }

                Logger.LogDumpFile(e, "ProcessTagChangedCallback");

                RestartServers();
            }
        }
    }
}
