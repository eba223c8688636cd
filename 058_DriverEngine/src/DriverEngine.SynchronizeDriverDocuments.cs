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

        /// <summary>
        /// Rebuilds the per-document state from the stored driver documents, then registers, starts
        /// and re-subscribes each one; isRunning is set only after every document has been
        /// processed.
        /// </summary>
        private void SynchronizeDriverDocuments()
        {
            // A stop already in progress wins: nothing is cleared or started, and isRunning stays
            // as it was.
            if (isStopping)
            {
                return;
            }
            AutoConnectEnabled = ProjectSettingsHandler.SetTagsOnReadAsync;
            InitializeCaches();
            if (tagEventsByName == null)
            {
                tagEventsByName = new Dictionary<string, Dictionary<string, ITagEvent>>();
            }
            // Cleared under the same lock used to repopulate it below, so no other thread sees a
            // mix of old and new documents.
            lock (documentsByName)
            {
                documentsByName.Clear();
            }

            IList<IDocument> documents = new DriverEditor.DriverEditor().LoadAllDocuments();
            IList<ITag> remoteTags = TagManager.RetrieveAllTags(onlyRemotes: true);
            IList<DynamicVector> dynamicTags = TagManager.RetrieveAllDynamicsTags();
            IList<TagManager> tagManagers = TagManager.RetrieveAllTagManagersBeforeSerializing();
            // Only tags whose server is Driver are collected; the casts to ITypeString assume every
            // such tag, vector and manager implements it.
            lock (typeStrings)
            {
                foreach (ITag item in remoteTags)
                {
                    if (item.CommUri.Server == ServerType.Driver.ToString())
                    {
                        typeStrings.Add((ITypeString)item);
                    }
                }

                foreach (DynamicVector item2 in dynamicTags)
                {
                    if (item2.CommUri.Server == ServerType.Driver.ToString())
                    {
                        typeStrings.Add((ITypeString)item2);
                    }
                }

                foreach (TagManager item3 in tagManagers)
                {
                    if (item3.CommUri.Server == ServerType.Driver.ToString())
                    {
                        typeStrings.Add((ITypeString)item3);
                    }
                }
            }

            lock (documentsByName)
            {
                Dictionary<string, DriverDocument> channelDocuments = new Dictionary<string, DriverDocument>();
                foreach (DriverDocument item4 in documents)
                {
                    // These driver types are treated as outdated: a warning is logged and the
                    // document is skipped, so it is never built, subscribed or started.
                    if (item4.Type == DriverTypes.Comm || item4.Type == DriverTypes.Tag || item4.Type == DriverTypes.Server || item4.Type == DriverTypes.VirtualServer)
                    {
                        string message = string.Format(StringTable.Driver_OldVersion, item4.FullNameDocument);
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.Driver, message);
                        continue;
                    }

                    string partialPath = Paths.GetParcialPath(item4.FullName);
                    if (!string.IsNullOrEmpty(partialPath))
                    {
                        partialPath = partialPath.Replace("\t", "/");
                    }
                    if (item4 == null)
                    {
                        continue;
                    }
                    item4.BuildDll(true);
                    item4.Subscribe(this, true, tagEventsByName);
                    // A later document with the same FullName replaces the earlier entry instead
                    // of making Add throw.
                    if (documentsByName.ContainsKey(item4.FullName))
                    {
                        documentsByName.Remove(item4.FullName);
                    }
                    documentsByName.Add(item4.FullName, item4);
                    item4.EnableChanged();

                    string status = null;
                    string channelName = item4.GetChannelName(false);
                    DriverDocument channelDocument = null;
                    // Only the first document of a channel passes its channel document's status;
                    // later ones on the same channel register an empty string, and null is passed
                    // when no channel document could be created.
                    if (channelDocuments.TryGetValue(channelName, out channelDocument))
                    {
                        status = "";
                    }
                    else
                    {
                        channelDocument = GetOrCreateDocument(item4);
                        if (channelDocument != null)
                        {
                            channelDocuments.Add(channelName, channelDocument);
                            status = channelDocument.Status;
                        }
                    }
                    RegisterDriverStatus(status, item4);
                    StartDriver(item4, false);
                    ScheduleRefresh(item4);

                    // Group subscriptions are redone only for documents whose tags changed.
                    if (item4.IsTagChanged && typeStringsByDocument.TryGetValue(item4, out List<ITypeString> value))
                    {
                        foreach (ITypeString item5 in value)
                        {
                            // A TagManager already subscribed for this document is skipped, so it
                            // is not subscribed twice.
                            if (item5 is TagManager
                                && tagManagersByDocument != null
                                && tagManagersByDocument.TryGetValue(item4, out List<TagManager> subscribed)
                                && subscribed.Contains<ITypeString>(item5))
                            {
                                continue;
                            }
                            SubscribeCommGroup(item4, item5, partialPath, true, -1);
                        }
                    }
                }
            }
            isRunning = true;
        }
        #endregion
    }
}
