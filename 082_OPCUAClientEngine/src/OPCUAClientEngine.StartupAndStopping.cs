/*
 * Starts the OPC UA client engine and shuts it down. RunStartup opens connections and subscribes
 * every engine tag that is an ITag. It then walks each client wrapper so that SubscribeClientItems
 * can hand that client its monitored items and grouped reads, document by document. Cancellation
 * is checked once per tag through cancelSource, and IsStartingOPCUA marks the startup window.
 * Stopping logs, disposes the engine and then defers to the base class.
 */
#region Using Directives

using OPCUAClientEditor;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigSuite.ProjectSettings;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using LibUA;

using ConfigSuite.Internationalization;

#endregion

namespace OPCUAClientEngine {
    public partial class OPCUAClientEngine : AbstractEngine {

        #region Driver Setting

        private void RunStartup() {

            try {
                this.IsStartingOPCUA = true;

                StartConnections();

                IList<ITypeString> engineTags = TagManager.RetrieveEngineTags(this.ListenerRule);
                for (int i = 0; i < engineTags.Count; i++) {
                    // Checked once per tag, so a cancellation stops the loop between tags and
                    // jumps to the OperationCanceledException handler, which skips the client
                    // subscriptions entirely.
                    EnsureNotCancelled();
                    ITag tag = engineTags[i] as ITag;

                    // Entries that are not ITag are skipped without logging.
                    if (tag == null) {
                        continue;
                    }

                    //Separate a multiple-URL string
                    if (tag.CommUri.Item.Contains("#") == true) {
                        // A "#" in the item marks several URLs. Such tags take the multi-URL
                        // overload and are not added to monitoredTags here.
                        SubscribeTag(tag, true, tag.CommUri.Item);
                    } else {
                        // Single-URL tags join monitoredTags only when SubscribeTag reports
                        // success, and the list is changed under its own lock.
                        if (SubscribeTag(tag, tag.CommUri) == false) {
                            continue;
                        }
                        lock (this.monitoredTags) {
                            this.monitoredTags.Add(tag);
                        }
                    }
                }

                // Clients are handled while the clientWrappers lock is held, so code that also
                // locks the dictionary cannot change it during the enumeration.
                lock (this.clientWrappers) {
                    foreach (var client in this.clientWrappers.Values) {
                        SubscribeClientItems(client);
                    }
                }

                RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.OPCUA_Client, String.Format(StringTable.StartedEngine, "OPC UA Client"));
            } catch (OperationCanceledException) {
                // CancelationTokenSource activity say's OK
            } finally {
                // Cleared after a finished, cancelled or failed startup alike.
                this.IsStartingOPCUA = false;
            }
            // Reached only when the try block finishes or is cancelled. Clearing cancelSource
            // turns later EnsureNotCancelled calls into no-ops.
            this.cancelSource = null;
        }

        /// <summary>
        /// Does nothing when no cancel source is set. Otherwise it throws
        /// OperationCanceledException, which RunStartup catches.
        /// </summary>
        private void EnsureNotCancelled() {
            if (this.cancelSource == null) {
                return;
            }
            this.cancelSource.Token.ThrowIfCancellationRequested();
        }

        /// <summary>
        /// Skips the client's read-only documents. For every other document, it subscribes the
        /// items in itemsByGroup and forces a read of those in groupedItemsByDocName. KeepAlive is
        /// called once, and only if some document had either.
        /// </summary>
        private void SubscribeClientItems(SVClientUaWrapper client) {
            bool processed = false;
            Dictionary<int, List<ITag>> dicSameInterval = null;
            foreach (var url in client.GetDocName()) {
                if (client.DocsReadOnly.Contains(url)) {
                    continue;
                }

                if (this.itemsByGroup.ContainsKey(url)) {
                    List<OPCUAItem> listTagID = this.itemsByGroup[url];
                    // Keyed by tag, so when two items share a tag the later item name wins; e.g.
                    // items (T1,"a") and (T1,"b") subscribe T1 as "b".
                    Dictionary<ITag, string> filteredMonitoreditems = new Dictionary<ITag, string>();
                    foreach (var d in listTagID) {
                        filteredMonitoreditems[d.Tag] = d.ItemName;
                    }
                    client.AddTagsMonitored(filteredMonitoreditems.Keys.ToList());
                    client.Subscribe(filteredMonitoreditems, url);
                    processed = true;
                }

                lock (this.groupedItemsByDocName) {
                    if (this.groupedItemsByDocName.ContainsKey(url)) {
                        Dictionary<int, List<OPCUAItem>> readList = this.groupedItemsByDocName[url];
                        // Rebuilt for each document. Each integer key keeps its tags without
                        // repeats; e.g. items on T1, T1 and T2 under key 500 give [T1, T2].
                        dicSameInterval = new Dictionary<int, List<ITag>>();
                        foreach (var item in readList) {
                            List<ITag> tagList;
                            if (dicSameInterval.ContainsKey(item.Key)) {
                                tagList = dicSameInterval[item.Key];
                            } else {
                                tagList = new List<ITag>();
                                dicSameInterval.Add(item.Key, tagList);
                            }

                            foreach (var addrID in item.Value) {
                                if (tagList.Contains(addrID.Tag) == false) {
                                    tagList.Add(addrID.Tag);
                                }
                            }
                        }
                        // Runs only for documents that have grouped reads.
                        client.ForceRead(dicSameInterval);
                        processed = true;
                    }
                }
            }

            if (processed) {
                client.KeepAlive();
            }
        }
        #endregion

        #region Abstract Engine Methods

        protected override void Stopping() {
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.OPCUA_Client, String.Format(StringTable.StoppingEngine, "OPC UA Client"));
            // Dispose runs before base.Stopping, and the two log lines bracket the whole shutdown.
            this.Dispose();

            base.Stopping();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Debug, Kernel.Messages.RuntimeSource.OPCUA_Client, String.Format(StringTable.StoppedEngine, "OPC UA Client"));
        }

        #endregion
    }
}
