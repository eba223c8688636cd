/*
 * Loads history documents at startup, connects each document's items to runtime tags and registers
 * the callbacks through which other components ask for history. RegisterHandlersAndLoad passes
 * every loaded document to LoadDocument. LoadDocument checks or connects storage, queues
 * time-frequency documents and schedules cleanup for tag-changed documents. It then hands each
 * item to ProcessHistoryItem. ProcessHistoryItem resolves the item's tag and runs
 * UpdateItemRegistration, SyncTimeFrequency and ApplyTagChange in that order. AddOnManager walks
 * vectors and tag managers recursively, so only ITag instances reach the history manager.
 */
using System;
using GrpcService;

using ConfigSuite;

using Editors;
using Kernel.Tag;

using HistoryEditor;
using RENRIVANFunctionLibrary.Libs;
using WebAppServerApi.Controllers;
using Kernel.Engine;

namespace HistoryEngine
{
    public partial class HistoryEngine : AbstractEngine
    {
        #region Public Methods

        /// <summary>
        /// An ITag is added to or removed from the history manager depending on active. A vector or
        /// TagManager is expanded into its elements by recursion. Any other type, or null, falls
        /// through and nothing happens.
        /// </summary>
        public void AddOnManager(ITypeString oTag, HistoryItem item, bool active)
        {
            string strTagKeyName;

            if (oTag is ITag)
            {
                // The key is GetLastPathSegment of the tag's name, so tags whose names give the
                // same result share one key in the manager.
                strTagKeyName = GetLastPathSegment(((ITag)oTag).Name.ValueString);
                if (active)
                {

                    historyManager.AddHistoryItem(strTagKeyName, item);
                }
                else
                {
                    historyManager.RemoveHistoryItem(strTagKeyName, item);

                }
                return;
            }

            if (oTag is AbstractVector)
            {
                ((AbstractVector)oTag).Reset();

                // Reset comes first so the walk covers every element even if the vector was
                // enumerated before.
                while (((AbstractVector)oTag).MoveNext())
                {
                    AddOnManager(((AbstractVector)oTag).Current, item, active);
                }
                return;
            }
            else if (oTag is TagManager)
            {
                for (int i = 0; i < ((TagManager)oTag).Tags.Count; i++)
                {
                    // An element that is not an ITypeString becomes null here, and the recursive
                    // call then does nothing.
                    AddOnManager(((TagManager)oTag).Tags[i] as ITypeString, item, active);
                }
                return;
            }

        }

        #endregion

        private void RegisterHandlersAndLoad()
        {
            InitializeCollections();

            // Startup loads pass wasOpenedRuntime false, so no frequency timer is created per
            // document in this loop.
            foreach (IDocument doc in new HistEditor().LoadAllDocuments())
            {
                LoadDocument(doc as HistoryDocument, false);
            }

            // The flag keeps a repeated call from starting the write timer a second time.
            if (!hasPendingWrites)
            {
                hasPendingWrites = true;

                // Setup up the timer that writes documents that need to be written to file.
                historyManager.StartWriteFilesTimer();
            }

            // From here on, ValleTor and TagController can call back into the engine's history
            // lookup and formatting methods.
            ValleTor.RegisterOnLoadHistoryToTag(CollectHistoryItems);

            WebAppServerApi.Controllers.TagController.RegisterOnGetTagHistoryEvent(FormatHistoryValues);

            WebAppServerApi.Controllers.TagController.RegisterOnGetTagsHistoryEvent(GroupHistoryByTag);

            ValleTor.RegisterGetHistory(GetHistoryItemsForTag);
            ValleTor.RegisterGetHistories(GetHistories);
        }

        private void LoadDocument(HistoryDocument currentDocument, bool wasOpenedRuntime)
        {
            if (currentDocument == null)
            {
                return;
            }

            SubscribeTrigger(currentDocument, true);

            if (historyManager != null)
            {
                historyManager.LoadSaveIsEnabled(currentDocument, this);
            }

            if (currentDocument.DefaultItem != null)
            {
                // HistoryType 1 documents either run a one-time table check or, when no check is
                // requested, just load the single table if used and try to connect.
                if (historyManager != null && currentDocument.DefaultItem.HistoryType == 1)
                {
                    if (currentDocument.DefaultItem.CheckTablesOnStart)
                    {
                        bool bUpdatedTables;
                        if (currentDocument.IsSingleTable)
                        {
                            currentDocument.LoadSaveExpression(this);
                            historyManager.LoadSingleTable(currentDocument);
                            bUpdatedTables = historyManager.CheckSingleTable(currentDocument, true);
                        }
                        else
                        {
                            bUpdatedTables = historyManager.CheckOneTablePerTag(currentDocument);
                        }

                        // After a check that updated tables, clearing CheckTablesOnStart and
                        // saving sends later loads to the connect-only branch.
                        if (bUpdatedTables)
                        {
                            currentDocument.DefaultItem.CheckTablesOnStart = false;
                            currentDocument.Save();
                        }
                    }
                    else
                    {
                        if (currentDocument.IsSingleTable)
                        {
                            historyManager.LoadSingleTable(currentDocument);
                        }
                        historyManager.TryConnect(currentDocument.DefaultItem.DatabaseConnection, 10);
                    }
                }

                if (currentDocument.DefaultItem.IsTimeFrequency)
                {
                    // Time-frequency documents are always queued. A timer is created immediately
                    // only for documents opened at runtime.
                    pendingDocuments.Add(currentDocument);

                    if (wasOpenedRuntime && historyManager != null)
                    {
                        historyManager.timerCreateByTagFrequency(currentDocument, this);
                    }
                }

                if (currentDocument.DefaultItem.IsOnTagChanged)
                {
                    if (historyManager != null)
                    {
                        historyManager.TryConnect(currentDocument.DefaultItem.DatabaseConnection, 1);
                    }
                    CleanUpHistory(currentDocument);
                }
            }

            // Items are processed as active whether or not DefaultItem exists.
            foreach (HistoryItem item in currentDocument.Items)
            {
                ProcessHistoryItem(currentDocument, item, true);
            }
        }

        /// <summary>
        /// Builds one storage writer for this engine and queues every table or file of the document
        /// on it.
        /// </summary>
        private void CleanUpHistory(HistoryEditor.HistoryDocument theDoc)
        {
            EngineStorageWriter writer = new EngineStorageWriter();
            writer.Engine = this;
            // A DaysToKeep of 0 becomes 1. For example, 30 stays 30 and 0 gives 1.
            writer.Version = (theDoc.DefaultItem.DaysToKeep == 0) ? 1 : theDoc.DefaultItem.DaysToKeep;

            if (theDoc.DefaultItem.HistoryType == 1)
            {
                var list = historyManager.GetDatabaseTables(theDoc);

                // With NeverDeleteHistory set, each table is removed from the writer instead of
                // added. The file branch below follows the same rule.
                if (theDoc.DefaultItem.NeverDeleteHistory)
                {
                    list.ForEach(writer.RemoveTable);
                }
                else
                {
                    list.ForEach(writer.AddTable);
                }
            }
            else
            {
                var list2 = historyManager.GetProprietaryFiles(theDoc);

                if (theDoc.DefaultItem.NeverDeleteHistory)
                {
                    list2.ForEach(writer.RemoveFile);
                }
                else
                {
                    list2.ForEach(writer.AddFile);
                }
            }
        }

        /// <summary>
        /// Returns without effect for a null document or item, a blank tag name, or a tag that
        /// cannot be resolved or is a dummy.
        /// </summary>
        private void ProcessHistoryItem(HistoryDocument currentDocument, HistoryItem item, bool active)
        {
            if (currentDocument == null || item == null)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(item.TagName))
            {
                return;
            }

            ITypeString oTag = TagManager.GetRuntimeTagFromTagName(item.TagName);
            if (oTag == null || TagManager.IsDummyTag(oTag))
            {
                return;
            }

            UpdateItemRegistration(currentDocument, item, oTag, active);
            SyncTimeFrequency(currentDocument, item, active);
            ApplyTagChange(currentDocument, item, oTag, active);
        }

        /// <summary>
        /// Active registers the document's EvaluateSaveTrigger on the item, and inactive removes
        /// it. Only items with SaveToDisk are also added to or removed from the history manager.
        /// </summary>
        private void UpdateItemRegistration(HistoryDocument currentDocument, HistoryItem item, ITypeString oTag, bool active)
        {
            if (active)
            {
                item.RegisterOnCheckDocumentStatus(currentDocument.EvaluateSaveTrigger);
            }
            else
            {
                item.UnregisterOnCheckDocumentStatus(currentDocument.EvaluateSaveTrigger);
            }

            if (item.SaveToDisk)
            {
                AddOnManager(oTag, item, active);
            }
        }

        private void ApplyTagChange(HistoryDocument currentDocument, HistoryItem item, ITypeString oTag, bool active)
        {
            if (currentDocument == null)
            {
                return;
            }

            // This check applies only when activating, so a subscription is made only for
            // tag-changed documents, while deactivation still unsubscribes. A null DefaultItem
            // does not block activation.
            if (active && currentDocument.DefaultItem != null && !currentDocument.DefaultItem.IsOnTagChanged)
            {
                return;
            }

            // Single-table documents never subscribe or unsubscribe the tag tree here.
            if (currentDocument.IsSingleTable || string.IsNullOrEmpty(item.TagName))
            {
                return;
            }

            SubscribeTagTree(oTag, active);
        }
    }
}
