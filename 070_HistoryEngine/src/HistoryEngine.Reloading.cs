/*
 * Reloads the history engine and, at runtime, swaps a history document's loaded instance or
 * reapplies its tag bindings. UpdateHistoryDocument looks up a document and skips it when it has
 * no default item or is of PI type. It then detaches the instance the history manager holds under
 * the same full name and attaches the new one, before the manager refreshes its active documents
 * and checks the tables. ApplyHistoryTags walks a document's items, registers save handlers, and
 * uses the force value to choose between applying tag changes, copying a tag-driven frequency, or
 * updating trigger subscriptions.
 */
using Kernel.Engine;

namespace HistoryEngine
{
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Editors;
    using HistoryEditor;
    using HistoryEditor.Utils;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Kernel.Tag;

    /// <summary>
    /// History engine class.
    /// </summary>
    public partial class HistoryEngine : AbstractEngine
    {
        /// <summary>
        /// Reload method.
        /// </summary>
        protected override void Reloading()
        {
            // The logged name drops the last six characters of the type name: "HistoryEngine" has
            // 13 characters, so Substring(0, 7) gives "History".
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System,
                string.Format(StringTable.ReloadingEngine, typeof(HistoryEngine).Name.Substring(0, typeof(HistoryEngine).Name.Length - 6)));
            base.Reloading();
            m_remover.Restart();
            RuntimeLogger.Log(LogLevel.MessageSeverity.Info, RuntimeSource.System,
                string.Format(StringTable.ReloadedEngine, typeof(HistoryEngine).Name.Substring(0, typeof(HistoryEngine).Name.Length - 6)));
        }

        private void ApplyHistoryTags(string documentFile, bool istimer, int force, string condition)
        {
            HistoryDocument historyy = HistoryUtil.GetHistoryDocument(documentFile);
            if (historyy == null)
                return;

            if (istimer)
                historyy.LoadSaveExpression(this);

            string frequency = null;
            // A frequency is read only in timer mode when the condition starts with '@'. The
            // condition is resolved as a tag name, and that tag's current value string is used.
            // Missing or dummy tags leave frequency null.
            if (istimer && condition != null && condition.StartsWith('@'))
            {
                ITypeString histTagy = TagManager.GetRuntimeTagFromTagName(condition);
                if (histTagy != null && !TagManager.IsDummyTag(histTagy))
                {
                    // A runtime tag that is not an ITag makes the cast yield null, so frequency
                    // stays null.
                    ITag histTag = histTagy as ITag;
                    if (histTag != null)
                    {
                        frequency = histTag.Value.ValueString;
                    }
                }
            }

            foreach (HistoryItem item in historyy.Items)
            {
                // Items with no tag name, or whose tag cannot be resolved, get no save handlers
                // and no tag or frequency update.
                if (string.IsNullOrEmpty(item.TagName))
                    continue;

                ITypeString histTagaux = TagManager.GetRuntimeTagFromTagName(item.TagName);
                if (histTagaux == null)
                    continue;

                RegisterSaveHandlers(historyy, item, histTagaux, istimer);

                // force 0 applies the tag change to each item. force 1 overwrites each item's
                // TimeFrequency only in timer mode with a frequency found. Other values change
                // nothing here.
                if (force == 0)
                    ApplyTagChange(historyy, item, histTagaux, istimer);
                else if (force == 1 && istimer && frequency != null)
                    item.TimeFrequency = frequency;
            }

            // force 1 updates the time-frequency subscription and creates a frequency timer only
            // when a frequency was read, then returns without touching triggers. force above 1
            // updates trigger subscriptions, and force 0 or below does neither.
            if (force == 1)
            {
                UpdateTimeFrequencySubscription(historyy, istimer);
                if (frequency != null)
                    historyManager.timerCreateByTagFrequency(historyy, this);
                return;
            }

            if (force > 1)
                UpdateTriggerSubscription(historyy, istimer);
        }

        private void UpdateHistoryDocument(string documentFile, int loadAndSaveHistory, string conditionLoadAndSaveHistory, bool forceload)
        {
            HistoryDocument doc = HistoryUtil.GetHistoryDocument(documentFile);
            if (doc == null)
                return;

            if (doc.DefaultItem == null)
                return;

            if (doc.DefaultItem.HistoryType == Kernel.Generics.HistoryType.PI)
                return;

            // Detach runs first so the previous instance's save-trigger callbacks, single table
            // and trigger subscription are released before the new instance registers its own.
            DetachDocumentItems(doc);
            AttachDocumentItems(doc);

            if (historyManager == null)
                return;

            historyManager.UpdateActiveHistoryDocuments(doc);

            // A single-table document loads and checks its shared table, while other documents are
            // checked one table per tag.
            if (doc.IsSingleTable)
            {  //=============== Solo-table Tag History.
                historyManager.LoadSingleTable(doc);
                historyManager.CheckSingleTable(doc, true);
            }
            else
                historyManager.CheckOneTablePerTag(doc);
        }

        #region Auxiliary Methods

        /// <summary>
        /// Detaches the items of the currently loaded document.
        /// </summary>
        /// <param name="doc"></param>
        void DetachDocumentItems(HistoryDocument doc)
        {
            // Without document events nothing is detached, and a document with no previous
            // instance under its full name is a first load.
            if (documentEvents == null)
                return;

            HistoryDocument docAux = historyManager.GetCurrentDocument(doc.FullName);
            if (docAux == null)
                return;

            if (historyManager != null && docAux.TableType == (int)HistoryTableType.SingleTable)
                historyManager.UnloadSingleTable(docAux);

            foreach (HistoryItem item in docAux.Items)
            {
                if (string.IsNullOrEmpty(item.TagName))
                    continue;

                // The save-trigger callback is removed from each item of the previous instance so it
                // does not keep saving alongside the one registered by the attach step.
                item.UnregisterOnCheckDocumentStatus(docAux.EvaluateSaveTrigger);

                ITypeString tag = TagManager.GetRuntimeTagFromTagName(item.TagName);
                // Each resolved tag of the previous instance has its change applied with false.
                if (tag != null)
                    ApplyTagChange(docAux, item, tag, false);
            }

            // Triggers are unsubscribed before the previous instance leaves the manager's document
            // list.
            UpdateTriggerSubscription(docAux, false);
            historyManager.RemoveDocumentLis(docAux);
        }

        /// <summary>
        /// Attaches the items of the document.
        /// </summary>
        /// <param name="historyDocument"></param>
        private void AttachDocumentItems(HistoryDocument historyDocument)
        {
            if (historyDocument == null)
                return;

            // The single table is loaded before saving is enabled and triggers are subscribed.
            if (historyManager != null && historyDocument.TableType == (int)HistoryTableType.SingleTable)
                historyManager.LoadSingleTable(historyDocument);

            historyManager?.LoadSaveIsEnabled(historyDocument, this);
            UpdateTriggerSubscription(historyDocument, true);

            foreach (HistoryItem item in historyDocument.Items)
            {
                if (string.IsNullOrEmpty(item.TagName))
                    continue;

                item.RegisterOnCheckDocumentStatus(historyDocument.EvaluateSaveTrigger);

                // Only one-table-per-tag documents apply tag changes while attaching. Single-table
                // items get just the save-trigger callback.
                if (historyDocument.TableType == (int)HistoryTableType.OneTablePerTag)
                {
                    ITypeString tag = TagManager.GetRuntimeTagFromTagName(item.TagName);
                    if (tag != null)
                        ApplyTagChange(historyDocument, item, tag, true);
                }
            }
        }

        #endregion
    }
}
