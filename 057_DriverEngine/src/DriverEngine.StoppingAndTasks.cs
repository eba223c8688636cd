/*
 * Shuts the driver engine down under a lock on the engine: it logs, detaches the handlers for
 * driver, tag-setting and tag-collection events, closes every open document, clears the cached
 * data, and then hands over to the base engine. The filtering flag is true throughout teardown and
 * is reset only after base.Stopping returns. Any exception ends teardown at that step and is
 * swallowed, so the flag stays true and no stopped message is logged.
 */
using Kernel.Engine;

using System.Runtime.Loader;
using Kernel.Tag;
using Kernel.Helpers;
using ConfigSuite.Internationalization;
using DriverEditor;
using DriverEditor.Util;
using Editors;
using System.Threading;

namespace DriverEngine
{
    public partial class DriverEngine : AbstractEngine
    {
        #region Methods
        protected override void Stopping()
        {
            lock (this)
            {
                try
                {
                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.MESSAGE, Kernel.Messages.RuntimeSource.ENGINE, string.Format(StringTable.StoppingEngine, StringTable.DriverEditor_Name));

                    // Handlers are detached first so that no new events arrive while the documents
                    // below are being closed.
                    DriverUtil.UnregisterInitDriverEvent(this.OpenDocument);
                    DriverUtil.UnregisterUpdateReadWriteEvent(this.ApplyTagSettings);
                    DriverUtil.UnregisterUpdateDocumentPropertyEvent(this.ReloadDocument);
                    TagManager.UnregisterCollectionChanged(this.ListenerRule, this.HandleCollectionChanged);

                    this.filteringEnabled = true;

                    // Blocks for one second while the engine lock is still held.
                    Thread.Sleep(1000);

                    lock (this.documentsByName)
                    {
                        // For each document, its refresh timer is removed and its subscription is
                        // dropped before it is closed.
                        foreach (var item in this.documentsByName.Values)
                        {
                            this.RemoveRefreshTimer(item);

                            // Update subscription
                            item.Subscribe(this, false, tagEventSubscriptions);

                            if (item.IsTagChanged)
                            {
                                string driverKey = Kernel.Helpers.Paths.GetParcialPath(item.FullName);

                                // Documents whose tags changed also unsubscribe every recorded
                                // tag, keyed by the partial path of the document's full name.
                                if (this.TypeStringsByDocument.TryGetValue(item, out var tagList))
                                {
                                    foreach (var itemTag in tagList)
                                    {
                                        this.SubscribeTagEvents(item, itemTag, driverKey, false);
                                    }
                                }
                            }

                            item.Close();
                        }

                        // The map is emptied only after every document in it has been closed.
                        this.documentsByName.Clear();
                    }

                    this.ClearAll();

                    var typeStrings = this.typeStrings;
                    lock (typeStrings)
                    {
                        this.typeStrings.Clear();
                    }

                    if (this.engineInfo != null)
                    {
                        this.engineInfo.Dispose();
                        this.engineInfo = null;
                    }

                    // The assembly resolver is removed before base.Stopping runs.
                    AssemblyLoadContext.Default.Resolving -= this.ResolveAssembly;

                    base.Stopping();

                    this.filteringEnabled = false;

                    RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.MESSAGE, Kernel.Messages.RuntimeSource.ENGINE, string.Format(StringTable.StoppedEngine, StringTable.DriverEditor_Name));
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Adds nothing to the base task processing.
        /// </summary>
        public override void ProcessTasks()
        {
            base.ProcessTasks();
        }
        #endregion
    }
}
