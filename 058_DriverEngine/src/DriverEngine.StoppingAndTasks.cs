/*
 * Shuts the driver engine down while holding a lock on the instance. It first detaches the driver
 * and tag-collection callbacks and sets the stopping flag. It then stops refreshing, unsubscribes
 * and closes each open document, and clears the caches, type strings and engine info. Finally it
 * removes the assembly resolver and hands off to the base engine's stop. ProcessTasks only
 * forwards to the base implementation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Loader;
using System.Threading;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using DriverEditor;
using DriverEditor.Util;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        #region Protected Methods

        protected override void Stopping()
        {
            lock (this)
            {
                // Any exception is logged and ends the stop, and the remaining steps, including the
                // final log, are skipped.
                try
                {
                    RuntimeLogger.Log(
                        MessageSeverity.Warning,
                        RuntimeSource.System,
                        string.Format(StringTable.StoppingEngine, StringTable.DriverEditor_Name));

                    // The driver and tag-collection callbacks are detached before any document is
                    // touched.
                    DriverUtil.UnregisterInitDriverEvent(OpenDocument);
                    DriverUtil.UnregisterUpdateReadWriteEvent(ConfigureDocumentTags);
                    DriverUtil.UnregisterUpdateDocumentPropertyEvent(NotifyDocumentChanged);
                    TagManager.UnregisterCollectionChanged(
                        ListenerRule,
                        HandleItemsChanged);
                    // The flag stays set for the whole teardown and is reset after
                    // base.Stopping returns, or when the teardown fails.
                    isStopping = true;
                    // Blocks for one second, still holding the instance lock, before the documents
                    // are walked.
                    Thread.Sleep(1000);

                    // Copying the field to a local means the same dictionary is locked, enumerated
                    // and cleared, even if the field is reassigned during the loop.
                    var documentsByName = this.documentsByName;
                    lock (documentsByName)
                    {
                        foreach (var cubicDocument in documentsByName.Values)
                        {
                            StopRefresh(cubicDocument);
                            cubicDocument.Subscribe(this, false, tagEventsByName);

                            // Comm-group subscriptions are dropped only for documents whose tags
                            // changed and which have an entry in typeStringsByDocument. Each of
                            // those type strings gets one unsubscribe call.
                            if (cubicDocument.IsTagChanged)
                            {
                                string partialPath = Paths.GetParcialPath(cubicDocument.FullName);
                                List<ITypeString> documentTypeStrings;
                                if (typeStringsByDocument.TryGetValue(cubicDocument, out documentTypeStrings))
                                {
                                    foreach (var typeString in documentTypeStrings)
                                    {
                                        SubscribeCommGroup(cubicDocument, typeString, partialPath, false, -1);
                                    }
                                }
                            }

                            // Every document is closed, whether or not its tags changed, and only
                            // after its subscriptions are removed.
                            cubicDocument.Close();
                        }

                        // Clearing after the loop avoids modifying the dictionary while it is
                        // being enumerated.
                        documentsByName.Clear();
                    }

                    ClearCaches();

                    lock (typeStrings)
                    {
                        typeStrings.Clear();
                    }

                    // Nulling after Dispose means a repeated stop skips this step instead of
                    // disposing again.
                    if (engineInfo != null)
                    {
                        engineInfo.Dispose();
                        engineInfo = null;
                    }

                    // After this, the default load context no longer calls this engine's resolver
                    // when an assembly lookup fails.
                    AssemblyLoadContext.Default.Resolving -= ResolveDriverAssembly;

                    // The base stop runs only after this engine's own documents and caches are
                    // torn down.
                    base.Stopping();
                    isStopping = false;

                    RuntimeLogger.Log(
                        MessageSeverity.Warning,
                        RuntimeSource.System,
                        string.Format(StringTable.StoppedEngine, StringTable.DriverEditor_Name));
                }
                catch (Exception ex)
                {
                    isStopping = false;
                    RuntimeLogger.Log(
                        MessageSeverity.Warning,
                        RuntimeSource.Driver,
                        ex.ToString());
                }
            }
        }

        /// <summary>
        /// No engine-specific work; task processing is left entirely to the base class.
        /// </summary>
        public override void ProcessTasks()
        {
            base.ProcessTasks();
        }

        #endregion
    }
}
