/*
 * Rebuilds the engine's set of driver documents when filtering is off. It clears
 * `documentsByName`, loads all documents and adds every virtual-clock tag (regular and dynamic) to
 * `typeStrings`. Each supported driver is then compiled, subscribed, stored by full name, given a
 * channel status, connected and scheduled for refresh. `isInitialized` is set at the end even when
 * filtering skips the rebuild. `ResolveAssembly` loads a requested assembly from the install
 * folder by its simple name.
 */
using System;

using System.Reflection;
using System.Runtime.Loader;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Collections.Concurrent;

using Kernel.Engine;
using Kernel.Messages;
using Kernel.Tag;
using Kernel.Helpers;

using DriverEditor;
using Editors;
using ConfigSuite.Internationalization;
using ProjectSettings = ConfigSuite.ProjectSettings;

namespace DriverEngine
{
    /// <summary>
    /// Driver Engine.
    /// </summary>
    public partial class DriverEngine : AbstractEngine
    {

        /// <summary>
        /// Reloads the drivers documents, collects the clock tags and connects every valid driver.
        /// </summary>
        private void RefreshDocuments()
        {
            if (!filteringEnabled)
            {
                InitializeCaches();
                // The subscription map is created only once and kept across refreshes, and the
                // same instance is passed to every driver's Subscribe call.
                if (tagEventSubscriptions == null)
                    tagEventSubscriptions = new Dictionary<string, Dictionary<string, ITagEvent>>();

                lock (documentsByName)
                {
                    // Cleared under the same lock that later guards the additions below.
                    documentsByName.Clear();
                }

                IList<IDocument> documents = new DriverEditor.DriverEditor().LoadAllDocuments();
                IList<ITag> dyTag = TagManager.RetrieveAllTags(true);
                IList<DynamicVector> dyTagDynam = TagManager.RetrieveAllDynamicsTags();

                // Tags are appended only when their CommUri server equals the VirtualClock name.
                // Regular and dynamic tags both go into the same collection under its lock.
                lock (typeStrings)
                {
                    foreach (ITag tag in dyTag)
                    {
                        if (tag.CommUri.Server == ServerType.VirtualClock.ToString())
                            typeStrings.Add(tag);
                    }
                    foreach (DynamicVector dynaTag in dyTagDynam)
                    {
                        if (dynaTag.CommUri.Server == ServerType.VirtualClock.ToString())
                            typeStrings.Add(dynaTag);
                    }
                }

                lock (documentsByName)
                {
                    // This map lives for one refresh only. It lets drivers that share a channel
                    // name share one channel document.
                    Dictionary<string, DriverDocument> driversByChannel = new Dictionary<string, DriverDocument>();

                    foreach (DriverDocument driverDoc in documents)
                    {
                        if (driverDoc == null) continue;

                        string sMsg;
                        // Legacy driver types get a warning in the log and are skipped, so they
                        // are never built, registered or connected.
                        if (driverDoc.Type == DriverTypes.DTTrobo
                            || driverDoc.Type == DriverTypes.DTSerial
                            || driverDoc.Type == DriverTypes.DTNone
                            || driverDoc.Type == DriverTypes.DTEthernet)
                        {
                            sMsg = string.Format(StringTable.Driver_OldVersion, driverDoc.FullNameDocument);
                            RuntimeLogger.Log(ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.DriverEngine, sMsg);
                            continue;	// Driver is not valid
                        }

                        // Tabs in the partial path become slashes. The result is used only when
                        // tags are resubscribed below.
                        string partialPath = Paths.GetParcialPath(driverDoc.FullName);
                        if (!string.IsNullOrEmpty(partialPath))
                            partialPath = partialPath.Replace("\t", "/");

                        driverDoc.BuildDll(true);
                        driverDoc.Subscribe(this, true, tagEventSubscriptions);

                        // A document with the same full name is replaced, so the last one loaded
                        // wins and Add cannot throw on a duplicate key.
                        if (documentsByName.ContainsKey(driverDoc.FullName))
                            documentsByName.Remove(driverDoc.FullName);

                        documentsByName.Add(driverDoc.FullName, driverDoc);
                        driverDoc.EnableChanged();

                        string sStatus = null;

                        string sPath = null;

                        DriverDocument channelDoc = null;

                        sPath = driverDoc.GetChannelName(false);

                        // For example, if drivers A and B both report channel "COM1", A misses,
                        // obtains the channel document and registers its Status. B then hits the
                        // cached entry and registers an empty status.
                        if (driversByChannel.TryGetValue(sPath, out channelDoc))
                        {
                            sStatus = "";
                        }
                        else
                        {
                            channelDoc = GetOrCreateDocument(driverDoc);
                            // A null result is not cached, so sStatus stays null and the next
                            // driver on that channel calls GetOrCreateDocument again.
                            if (channelDoc != null)
                            {
                                driversByChannel.Add(sPath, channelDoc);
                                sStatus = channelDoc.Status;
                            }
                        }

                        RegisterDriverStatus(sStatus, driverDoc);
                        ConnectDocumentDriver(driverDoc, false);
                        UpdateRefreshTimer(driverDoc);

                        // Tag subscriptions are renewed only for drivers flagged as having changed
                        // tags, using the tags listed for that document.
                        if (driverDoc.IsTagChanged)
                        {
                            List<ITypeString> driverTags;
                            if (TypeStringsByDocument.TryGetValue(driverDoc, out driverTags))
                            {
                                foreach (ITypeString tagStr in driverTags)
                                {
                                    SubscribeTagEvents(driverDoc, tagStr, partialPath, true);
                                }
                            }
                        }
                    }
                }
            }
            isInitialized = true;
        }

        /// <summary>
        /// Callback assembly loader. (calls to the .net assemble resolve function)
        /// </summary>
        /// <param name="dFile">File name.</param>
        /// <param name="assName">Assembly reference</param>
        /// <returns>The instance of the Assembly class</returns>
        private Assembly ResolveAssembly(AssemblyLoadContext dFile, AssemblyName assName)
        {
            Assembly ass = null;

            try
            {
                string file = null;
                // The path is built from the install folder and the simple assembly name, so a
                // request for "Foo" loads "Foo.dll" there.
                if (file == null)
                    file = Path.Combine(Paths.InstallPath, assName.Name + ".dll");
                ass = dFile.LoadFromAssemblyPath(file);
            }
            catch (Exception ex)
            {
                // The exception is rethrown as a plain Exception carrying only the message, so the
                // original type and stack trace are lost.
                throw new Exception(ex.Message);
            }
            return ass;
        }

    }
}
