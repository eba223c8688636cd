/*
 * Applies history settings to runtime tags and rebuilds a history document's registrations when
 * its configuration changes. Documents are fetched by full path through HistoryUtil, and each
 * named item is matched to its runtime tag before it is registered, unregistered or subscribed.
 * PrepareDocument detaches the document and then attaches it again, so old registrations are
 * removed before new ones are added. It then asks historyManager to load and check the tables.
 * Reloading wraps the base reload in log messages and restarts timedTagRemover.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using HistoryEditor;
using HistoryEditor.Utils;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using static ConfigSuite.ProjectSettings.LogLevel;

namespace HistoryEngine
{
    /// <summary>
    /// Engine class for HistoryEngine
    /// </summary>
    public partial class HistoryEngine : AbstractEngine
    {
        /// <summary>
        /// Updates the historization/savetrigger for all specified tags
        /// </summary>
        ///<param name="docfullpath">Document fullpath</param>
        ///<param name="isSaveTrigger">bool isSaveTrigger</param>
        ///<param name="changedItems">Changed Tags for document</param>
        private void ApplyItemsToDocument(string docfullpath, bool isSaveTrigger, List<string> changedItems)
        {
            HistoryDocument m_Doc = HistoryUtil.GetHistoryDocument(docfullpath);
            if (m_Doc != null)
            {
                foreach (HistoryItem item in m_Doc.Items)
                {
                    // An item is processed only when its tag name equals an entry in changedItems
                    // (ordinal, case-sensitive). The whole list is scanned once for each item.
                    if (changedItems.FirstOrDefault((s) => s.Equals(item.TagName)) != null)
                    {
                        ProcessHistoryItem(m_Doc, item, isSaveTrigger);
                    }
                }

                // The save expression is reloaded once, after every matching item has been
                // processed, and only in save-trigger mode.
                if (isSaveTrigger)
                {
                    m_Doc.LoadSaveExpression(this);
                }
            }
        }

        private void UpdateDeadbands(Dictionary<string, double> tags)
        {
            if (historyManager != null)
            {
                historyManager.UpdateTagsDeadband(tags);
            }
        }

        private void SetHistoryType(List<string> tags, bool isDbm, string driver)
        {
            if (historyManager != null)
            {
                historyManager.UpdateHistoryType(tags, isDbm, driver);
            }
        }

        private void SetHistorySettings(List<string> tags, bool isSaveTrigger, int activationTime)
        {
            if (historyManager != null)
            {
                historyManager.UpdateHistorySettings(tags, isSaveTrigger, activationTime);
            }
        }

        private void InitializeHistory(string docfullpath, bool isSaveTrigger, int level, string tagType)
        {
            HistoryDocument m_Doc = HistoryUtil.GetHistoryDocument(docfullpath);
            if (m_Doc == null)
            {
                return;
            }

            if (isSaveTrigger)
            {
                m_Doc.LoadSaveExpression(this);
            }

            string timeFrequency = null;
            // A frequency is resolved only in save-trigger mode when tagType names a tag starting
            // with '@'. For example, "@Rate" is looked up, and if it is a real, non-dummy ITag,
            // its current value string becomes the frequency. Otherwise timeFrequency stays null.
            if (isSaveTrigger && tagType != null && tagType.StartsWith('@'))
            {
                ITypeString tagString = TagManager.GetRuntimeTagFromTagName(tagType);
                if (tagString != null && !TagManager.IsDummyTag(tagString))
                {
                    ITag expr = tagString as ITag;
                    if (expr != null)
                    {
                        timeFrequency = expr.Value.ValueString;
                    }
                }
            }

            foreach (HistoryItem item in m_Doc.Items)
            {
                // Items with no tag name, or whose name resolves to no runtime tag, are skipped
                // entirely and are never registered.
                if (string.IsNullOrEmpty(item.TagName))
                {
                    continue;
                }
                ITypeString tag = TagManager.GetRuntimeTagFromTagName(item.TagName);
                if (tag == null)
                {
                    continue;
                }

                UpdateItemRegistration(m_Doc, item, tag, isSaveTrigger);
                // Level 0 applies the tag change directly. Level 1 stamps the resolved frequency
                // onto each item and leaves the tag change to the frequency subscription below.
                if (level == 0)
                {
                    ApplyTagChange(m_Doc, item, tag, isSaveTrigger);
                }
                else if (level == 1 && isSaveTrigger && timeFrequency != null)
                {
                    item.TimeFrequency = timeFrequency;
                }
            }

            // Subscriptions are made after the loop, so every item is already registered. Level 1
            // subscribes to the time frequency and creates a timer only when a frequency was
            // resolved. Levels above 1 subscribe the trigger. Level 0 and negative levels
            // subscribe nothing here.
            if (level == 1)
            {
                SubscribeTimeFrequency(m_Doc, isSaveTrigger);
                if (timeFrequency != null)
                {
                    historyManager.timerCreateByTagFrequency(m_Doc, this);
                }
            }
            else if (level > 1)
            {
                SubscribeTrigger(m_Doc, isSaveTrigger);
            }
        }

        /// <summary>
        /// Detaches and reattaches a history document and loads its tables
        /// </summary>
        /// <param name="docfullpath">Document fullpath</param>
        /// <param name="historyType">HistoryType</param>
        /// <param name="tagValue">Changed tag value</param>
        /// <param name="propertyChanged">Changed property value</param>
        private void PrepareDocument(string docfullpath, int historyType, string tagValue, bool propertyChanged)
        {
            HistoryDocument t = HistoryUtil.GetHistoryDocument(docfullpath);
            // Documents without a default item, or whose default history type is 0, are left
            // untouched.
            if (t == null || t.DefaultItem == null)
            {
                return;
            }
            if (t.DefaultItem.HistoryType == 0)
            {
                return;
            }

            // Detach goes first because it works on the instance historyManager currently holds
            // under this name. That stale instance is unregistered before the freshly loaded one
            // registers, so no tag ends up registered twice.
            DetachDocument(t);
            AttachDocument(t);

            if (historyManager == null)
            {
                return;
            }
            historyManager.UpdateActiveHistoryDocuments(t);
            // Single-table documents are loaded and then checked with the flag set to true. All
            // other documents go through the one-table-per-tag check instead.
            if (t.IsSingleTable)
            {
                historyManager.LoadSingleTable(t);
                historyManager.CheckSingleTable(t, true);
                return;
            }
            historyManager.CheckOneTablePerTag(t);
        }

        private void DetachDocument(HistoryDocument m_Doc)
        {
            if (documentTagEvents == null)
            {
                return;
            }

            // The manager's stored instance is torn down, not the m_Doc argument, because that
            // stored instance holds the live registrations.
            HistoryDocument current = historyManager.GetCurrentDocument(m_Doc.FullName);
            if (current == null)
            {
                return;
            }

            // TableType 1 marks a document whose single table must be unloaded here and reloaded
            // in AttachDocument.
            if (historyManager != null && current.TableType == 1)
            {
                historyManager.UnloadSingleTable(current);
            }

            foreach (HistoryItem item in current.Items)
            {
                if (string.IsNullOrEmpty(item.TagName))
                {
                    continue;
                }

                // The status callback is removed before the tag change is reverted with false, so
                // the reversal does not trigger a save-trigger evaluation.
                item.UnregisterOnCheckDocumentStatus(current.EvaluateSaveTrigger);

                ITypeString tag = TagManager.GetRuntimeTagFromTagName(item.TagName);
                if (tag == null)
                {
                    continue;
                }
                ApplyTagChange(current, item, tag, false);
            }

            // The trigger is unsubscribed and the document is dropped from the manager's list only
            // after all its items are released.
            SubscribeTrigger(current, false);
            historyManager.RemoveDocumentLis(current);
        }

        private void AttachDocument(HistoryDocument m_Doc)
        {
            if (m_Doc == null)
                return;

            // A TableType 1 table is loaded before the triggers and callbacks are added, so it
            // exists when they first fire.
            if (historyManager != null && m_Doc.TableType == 1)
            {
                historyManager.LoadSingleTable(m_Doc);
            }
            if (historyManager != null)
            {
                historyManager.LoadSaveIsEnabled(m_Doc, this);
            }
            SubscribeTrigger(m_Doc, true);

            foreach (HistoryItem item in m_Doc.Items)
            {
                if (string.IsNullOrEmpty(item.TagName))
                {
                    continue;
                }

                // Every named item gets the status callback. Only TableType 0 documents also apply
                // the tag change for each item.
                item.RegisterOnCheckDocumentStatus(m_Doc.EvaluateSaveTrigger);
                if (m_Doc.TableType != 0)
                {
                    continue;
                }

                ITypeString t = TagManager.GetRuntimeTagFromTagName(item.TagName);
                if (t != null)
                {
                    ApplyTagChange(m_Doc, item, t, true);
                }
            }
        }

        protected override void Reloading()
        {
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.History, string.Format(StringTable.ReloadingEngine, "History"));
            base.Reloading();
            // timedTagRemover is restarted after the base reload, so it runs against the reloaded
            // state.
            timedTagRemover.Restart();
            RuntimeLogger.Log(MessageSeverity.Info, RuntimeSource.History, string.Format(StringTable.ReloadedEngine, "History"));
        }
    }
}
