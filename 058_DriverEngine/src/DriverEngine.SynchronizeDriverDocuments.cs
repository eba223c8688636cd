/*
 * Rebuilds the driver engine's runtime state from stored driver documents. It resets caches and
 * the document map, then gathers every remote tag, dynamic vector and tag manager whose server is
 * Driver into typeStrings. Each usable document is then compiled, subscribed to tag events,
 * registered by full name, given a per-channel status, started and scheduled for refresh.
 * Documents flagged as tag-changed also get their mapped type strings subscribed as comm groups.
 * documentsByName is only changed under its own lock, and isRunning is set once the loop ends.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.ProjectSettings.LogLevel;
using DriverEditor;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

using Editors;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        #region METHODS OF DRIVERDEFINITION

        private void SynchronizeDriverDocuments()
        {
            // A stop in progress skips the whole rebuild, so isRunning is left unchanged.
            if (isStopping)
            {
                return;
            }
            AutoConnectEnabled = ProjectSettingsHandler.SetTagsOnReadAsync;
            InitializeCaches();
            if (tagEventsByName == null)
            {
                // Created only when absent, so existing tag event subscriptions survive a repeated
                // synchronization.
                tagEventsByName = new Dictionary<string, Dictionary<string, ITagEvent>>();
            }
            lock (documentsByName)
            {
                // Cleared before loading so documents removed from storage do not stay registered.
                documentsByName.Clear();
            }

            IList<IDocument> documents = new DriverEditor.DriverEditor().LoadAllDocuments();
            IList<ITag> remoteTags = TagManager.RetrieveAllTags(onlyRemotes: true);
            IList<DynamicVector> dynamicTags = TagManager.RetrieveAllDynamicsTags();
            IList<TagManager> tagManagers = TagManager.RetrieveAllTagManagersBeforeSerializing();
            // Only tags whose server is Driver are collected.
            lock (typeStrings)
            {
                foreach (ITag item in remoteTags)
                {
                    // The server is compared by the enum member's name, so the match is an exact,
                    // case-sensitive string match.
                    if (item.CommUri.Server == ServerType.Driver.ToString())
                    {
                        typeStrings.Add(item);
                    }
                }

                foreach (DynamicVector dynamicTag in dynamicTags)
                {
                    if (dynamicTag.CommUri.Server == ServerType.Driver.ToString())
                    {
                        typeStrings.Add(dynamicTag);
                    }
                }

                foreach (TagManager tagManager in tagManagers)
                {
                    if (tagManager.CommUri.Server == ServerType.Driver.ToString())
                    {
                        typeStrings.Add(tagManager);
                    }
                }
            }

            lock (documentsByName)
            {
                Dictionary<string, DriverDocument> channelDocuments = new Dictionary<string, DriverDocument>();
                foreach (DriverDocument driverDocument in documents)
                {
                    // Documents of these older driver types are only logged as a warning and never
                    // built, registered or started.
                    if (driverDocument.Type == DriverTypes.Comm || driverDocument.Type == DriverTypes.Tag || driverDocument.Type == DriverTypes.Server || driverDocument.Type == DriverTypes.VirtualServer)
                    {
                        string message = string.Format(StringTable.Driver_OldVersion, driverDocument.FullNameDocument);
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, message);
                        continue;
                    }

                    string partialPath = Paths.GetParcialPath(driverDocument.FullName);
                    if (!string.IsNullOrEmpty(partialPath))
                    {
                        // Tabs in the partial path become slashes before it is passed to
                        // SubscribeCommGroup.
                        partialPath = partialPath.Replace("\t", "/");
                    }
                    if (driverDocument == null)
                    {
                        continue;
                    }
                    driverDocument.BuildDll(true);
                    driverDocument.Subscribe(this, true, tagEventsByName);
                    // Removing first makes a later document with the same full name replace the
                    // earlier one, since Add would throw on a duplicate key.
                    if (documentsByName.ContainsKey(driverDocument.FullName))
                    {
                        documentsByName.Remove(driverDocument.FullName);
                    }
                    documentsByName.Add(driverDocument.FullName, driverDocument);
                    driverDocument.EnableChanged();

                    string status = null;
                    string channelName = driverDocument.GetChannelName(false);
                    DriverDocument channelDocument = null;
                    // Only the first document on a channel receives the channel document's status.
                    // For two documents on channel "A", the first gets channelDocument.Status and
                    // the second gets an empty string.
                    if (channelDocuments.TryGetValue(channelName, out channelDocument))
                    {
                        status = "";
                    }
                    else
                    {
                        channelDocument = GetOrCreateDocument(driverDocument);
                        // A null channel document is not cached, so status stays null and the next
                        // document on that channel calls GetOrCreateDocument again.
                        if (channelDocument != null)
                        {
                            channelDocuments.Add(channelName, channelDocument);
                            status = channelDocument.Status;
                        }
                    }
                    // The status is registered before the driver starts, so the document already
                    // has a recorded status when StartDriver runs.
                    RegisterDriverStatus(status, driverDocument);
                    StartDriver(driverDocument, false);
                    ScheduleRefresh(driverDocument);

                    if (driverDocument.IsTagChanged && typeStringsByDocument.TryGetValue(driverDocument, out List<ITypeString> value))
                    {
                        foreach (ITypeString typeString in value)
                        {
                            // Tag managers already subscribed for this document are skipped, so
                            // each one is subscribed at most once. Other type strings are always
                            // resubscribed.
                            if (typeString is TagManager
                                && tagManagersByDocument != null
                                && tagManagersByDocument.TryGetValue(driverDocument, out List<TagManager> subscribed)
                                && subscribed.Contains<ITypeString>(typeString))
                            {
                                continue;
                            }
                            SubscribeCommGroup(driverDocument, typeString, partialPath, true, -1);
                        }
                    }
                }
            }
            // Set only after every document has been processed.
            isRunning = true;
        }
        #endregion
    }
}
