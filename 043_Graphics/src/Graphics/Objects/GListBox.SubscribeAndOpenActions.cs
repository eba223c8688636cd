/*
 * Connects a list box object to an engine. With activate true, it creates any missing tracking
 * collections, subscribes tag-driven items to their tag values and sizes, inserts the other items
 * directly, hooks selection and load events, and applies a literal initial selection. With
 * activate false, it unsubscribes the runtime items that are flagged as subscribed, clears the
 * tracking collections, detaches the event handlers and empties the list box. Actions registered
 * for opening are stored by name and run when the list box raises Loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using Kernel;
using Kernel.Engine;
using Kernel.Tag;
using System.Diagnostics.CodeAnalysis;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    internal partial class GListBox : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler, Properties.INumberOfDecimals
    {
        public override void Subscribe(IEngine eng, bool activate)
        {
            // Missing collections are created here, so Subscribe works both on first use and after
            // an earlier deactivation.
            if (_removedItems == null)
                _removedItems = new List<object>();
            if (_removedRuntimeItems == null)
                _removedRuntimeItems = new List<GListBoxRuntimeItem>();
            if (_runtimeItems == null)
                _runtimeItems = new Dictionary<GListBoxRuntimeItem, bool>();
            if (m_deDynamicEvents == null)
                m_deDynamicEvents = new Dictionary<GListBoxRuntimeItem, IEvent>();
            if (m_dpDynamicSize == null)
                m_dpDynamicSize = new Dictionary<GListBoxRuntimeItem, ITagProperty>();

            int index = 0;
            base.Subscribe(eng, activate);
            // index counts every item, so each tag subscription gets that item's position in
            // _items.
            foreach (var item in _items)
            {
                // Items bound to a tag, or whose text starts with "#", are subscribed or
                // unsubscribed through their last valid text on both passes. Other items are only
                // inserted, and only when activating.
                if (item.AddressTag || item.Text.Expr.StartsWith("#"))
                {
                    item.SubscribeQualities(eng, activate);
                    SubscribeTag(eng, activate, item.LastValidText.Expr, index, this, "");
                    SubscribeTagSize(item.LastValidText.Expr, index, activate, "");
                }
                else if (activate)
                {
                    InsertItem(null, item.Text.Expression, item, 0);
                }
                index++;
            }

            if (activate)
            {
                _runtimeItemsInitialIndex = m_oListBox.Items.Count;
                m_oListBox.SelectionChanged += m_oListBox_SelectionChanged;
                m_oListBox.Loaded += m_oListBox_Loaded;
                if (m_exprSelectedIndex != null && !string.IsNullOrEmpty(m_exprSelectedIndex.Expr))
                {
                    // Only a plain integer is applied here; an expression or non-numeric text
                    // leaves the selection as it is. Selected text is applied only when no
                    // selected-index text is set.
                    if (!m_exprSelectedIndex.IsExpression(m_exprSelectedIndex.Expr) && int.TryParse(m_exprSelectedIndex.Expr, out int selectedIndex))
                    {
                        m_oListBox.SelectedIndex = selectedIndex;
                    }
                }
                else if (m_exprSelectedText != null && !m_exprSelectedText.IsExpression(m_exprSelectedText.Expr))
                {
                    SetSelectedText();
                }
                // Returning here keeps activation from reaching the teardown below.
                return;
            }

            if (_runtimeItems != null)
            {
                // index continues from the number of static items, so runtime positions follow
                // them. Only entries flagged true are unsubscribed.
                foreach (var item in _runtimeItems)
                {
                    if (item.Value)
                    {
                        // TagName is split on ';'. The first part is the tag and the second part
                        // is passed as the final argument.
                        SubscribeTag(_engine, false, ((string)item.Key.TagName).Split(';')[0], index, this, ((string)item.Key.TagName).Split(';')[1]);
                    }
                    index++;
                }
            }
            if (_removedItems != null)
                _removedItems.Clear();
            if (_removedRuntimeItems != null)
                _removedRuntimeItems.Clear();
            if (_runtimeItems != null)
                _runtimeItems.Clear();
            m_oListBox.SelectionChanged -= m_oListBox_SelectionChanged;
            m_oListBox.Loaded -= m_oListBox_Loaded;
            m_oListBox.Items.Clear();
        }

        //========================================================================================================================
        public void AddOnOpenActionToExecute(string name, Action oAction)
        {
            if (m_dActionToExecuteAfterLoad == null)
                m_dActionToExecuteAfterLoad = new Dictionary<string, Action>();
            lock (m_dActionToExecuteAfterLoad)
            {
                // A new action under an existing name replaces the old one.
                if (m_dActionToExecuteAfterLoad.ContainsKey(name))
                    m_dActionToExecuteAfterLoad.Remove(name);
                // A pending selected-index action takes precedence. For example, after the index
                // is registered, a selected-text registration removes the text entry at the step
                // above and then returns, so only the index action remains.
                if (name == PROCESS_SELECTED_TEXT && m_dActionToExecuteAfterLoad.ContainsKey(PROCESS_SELECTED_INDEX))
                    return;
                // When no selected-text entry exists, the selected-index action is stored under
                // both keys.
                if (name == PROCESS_SELECTED_INDEX && !m_dActionToExecuteAfterLoad.ContainsKey(PROCESS_SELECTED_TEXT))
                    m_dActionToExecuteAfterLoad.Add(PROCESS_SELECTED_TEXT, oAction);
                m_dActionToExecuteAfterLoad.Add(name, oAction);
            }
        }
        private void ExecutePendingActions()
        {
            if (m_dActionToExecuteAfterLoad != null)
            {
                // Every stored action runs in dictionary order. The dictionary is not cleared, so
                // the actions run again on each Loaded, and an action stored under two keys runs
                // twice.
                foreach (KeyValuePair<string, Action> pair in m_dActionToExecuteAfterLoad)
                    pair.Value();
            }
        }
        private void m_oListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // This flag is set before the pending actions run.
            checkEsignOnChanged = true;
            ExecutePendingActions();
            UpdateLanguageChanged();
        }
    }
}
