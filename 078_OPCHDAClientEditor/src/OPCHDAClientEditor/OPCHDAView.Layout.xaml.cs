/*
 * Builds this Grid-based view's child controls in code and releases the view's resources when it
 * is disposed. InitializeComponent creates each control, wires its event handlers and adds it to
 * the grid. Dispose(bool) unhooks handlers that were registered with outside objects, disposes the
 * objects the view owns, and clears and nulls its collections. The small inner classes each hold
 * one captured value, so their methods can serve as predicates matching an index, a tag item, an
 * error entry or a tag name.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Schema;
using Editors;
using Editors.Controls;
using Kernel.Tag;
using WPFHelpers.Controls;
using WPFHelpers.DataVirtualization;
using OPCHDAClientEditor.Controls;
using OPCHDAClientEditor.OPCHDAKernel;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.Loader;
using System.Windows.Forms.Integration;

namespace OPCHDAClientEditor
{
    /// <summary>
    /// OPCHDAView interaction logic
    /// </summary>
    public partial class OPCHDAView : Grid, IView, ISelectable, IDisposable, ICommunicationView, INotifyPropertyChanged
    {
        #region Layout

        /// <summary>
        /// Controls are added to Children in creation order, so their child indexes follow this
        /// sequence. The list box sits inside its own nested grid, whose size changes go to
        /// OnViewSizeChanged. RefreshServers runs on every mouse move over the server combo box.
        /// </summary>
        public void InitializeComponent()
        {
            BControl = new BoolControl();
            Children.Add(BControl);

            m_oComboBoxServer = new ComboBox();
            m_oComboBoxServer.MouseMove += RefreshServers;
            Children.Add(m_oComboBoxServer);

            m_oTextBoxRemotePC = new PhiTextBox();
            m_oTextBoxRemotePC.GotMouseCapture += Remote_GotFocus;
            Children.Add(m_oTextBoxRemotePC);

            m_oTagPickerTrigger = new TagPicker();
            Children.Add(m_oTagPickerTrigger);

            m_oComboBoxAction = new ComboBox();
            m_oComboBoxAction.PreviewMouseDown += ActivateParentDock;
            Children.Add(m_oComboBoxAction);

            var listGrid = new Grid();
            listGrid.SizeChanged += OnViewSizeChanged;

            OPCHDAList = new ListBox();
            OPCHDAList.SelectionChanged += OnListSelectionChanged;
            listGrid.Children.Add(OPCHDAList);

            Children.Add(listGrid);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Follows the dispose pattern, with isDirty as the already-disposed flag, so a second call
        /// returns at once. Managed cleanup happens only when disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDirty)
            {
                return;
            }

            if (disposing)
            {
                dllHelper.Dispose();

                // The default load context is process-wide, so its Resolving event would keep this
                // view reachable until the handler is removed.
                AssemblyLoadContext.Default.Resolving -= ResolveAssemblyFromInstallPath;

                m_oTextBoxRemotePC.LostFocus -= m_oTextBoxRemotePC_LostFocus;

                this.PreviewMouseDown -= ActivateParentDock;

                UnregisterRefreshEvent(CollectTagsFromItems);

                Kernel.Tag.TagManager.UnregisterOnTagManagerReloaded(OnTagManagerReloaded);

                if (UndoHistory != null)
                {
                    UndoHistory.Clear();
                    UndoHistory = null;
                }

                if (TrackedControls != null)
                {
                    TrackedControls.Clear();
                    TrackedControls = null;
                }

                // The fill-view handler is unregistered before the document is disposed, so the
                // document can no longer call back into this view.
                if (m_OPCHDADocument != null)
                {
                    m_OPCHDADocument.UnregisterFillViewEvent(LoadDocumentView);
                    m_OPCHDADocument.Dispose();
                    m_OPCHDADocument = null;
                }

                if (wrapper != null)
                {
                    // The property-changed handler is detached before the wrapper is disposed, for
                    // the same reason.
                    wrapper.UnregisterOnPropertyChanged(opcHDAWrapper_PropertyChanged);
                    wrapper.Dispose();
                    wrapper = null;
                }

                // Each item host is disposed before the dictionary is cleared and dropped.
                if (itemHosts != null)
                {
                    foreach (int i in Enumerable.Range(0, itemHosts.Values.Count))
                        itemHosts.Values.ElementAt(i).Dispose();

                    itemHosts.Clear();
                    itemHosts = null;
                }

                if (itemTextBoxes != null)
                {
                    itemTextBoxes.Clear();
                    itemTextBoxes = null;
                }

                if (indexedItems != null)
                {
                    indexedItems.Clear();
                    indexedItems = null;
                }

                if (ItemsToSave != null)
                {
                    ItemsToSave.Clear();
                    ItemsToSave = null;
                }

                if (AttributesToSave != null)
                {
                    AttributesToSave.Clear();
                    AttributesToSave = null;
                }

                // Here the dictionary keys are the owned objects, so the keys are disposed, not
                // the values.
                if (actionsByProperty != null)
                {
                    foreach (var pair in actionsByProperty)
                        pair.Key.Dispose();
                    actionsByProperty.Clear();
                    actionsByProperty = null;
                }

                if (tagsToUpdateView != null)
                {
                    tagsToUpdateView.Clear();
                    tagsToUpdateView = null;
                }

                if (managersToSave != null)
                {
                    managersToSave.Clear();
                    managersToSave = null;
                }

                if (lastRemotePC != null)
                {
                    lastRemotePC = null;
                }

                if (currentFilter != null)
                {
                    currentFilter = null;
                }

                currentSource = null;

                editorReference = null;

                if (hdaValidation != null)
                {
                    hdaValidation = null;
                }
            }

            // Set outside the disposing branch, so a call with disposing false still marks the
            // view as disposed.
            isDirty = true;
        }

        #endregion

        #region Private Methods

        private void OnViewSizeChanged(object a, SizeChangedEventArgs e)
        {
        }

        #endregion

        #region Private Handlers

        /// <summary>
        /// Delegates to CollectTagsFromItems, the same method whose refresh registration Dispose
        /// removes.
        /// </summary>
        private void HandleRefresh()
        {
            CollectTagsFromItems();
        }

        #endregion

        #region Inner Classes

        /// <summary>
        /// FocusAndPlaceCaret moves the caret to the end of Valor. For example, a Valor of "ABC"
        /// gives caret index 3. The caret step is skipped when the inner box or its text box is
        /// null.
        /// </summary>
        private sealed class AutoCompleteFocusHandler
        {
            public PhiTextBox AutoCompleteBox;

            internal void FocusAndPlaceCaret()
            {
                AutoCompleteBox.Focus();

                if (AutoCompleteBox.ACBox != null && AutoCompleteBox.ACBox.TextBox != null)
                {
                    AutoCompleteBox.ACBox.TextBox.CaretIndex = AutoCompleteBox.Valor.Length;
                }
            }
        }

        /// <summary>
        /// Carries TargetIndex so MatchesIndex can be passed as a predicate that picks the wrapper
        /// whose Index equals it.
        /// </summary>
        private sealed class IndexMatcher
        {
            public int TargetIndex;

            internal bool MatchesIndex(IndexOPCHDAItemWrapper oIndexHDAItemWrapper)
            {
                return oIndexHDAItemWrapper.Index == TargetIndex;
            }
        }

        private sealed class RowChange
        {
            public TagsListItem Item;

            /// <summary>
            /// Compares by reference, so only an error item whose Tag is this exact item instance
            /// matches, not an equal copy.
            /// </summary>
            internal bool MatchesTagItem(TagsListErrorItem errorItem)
            {
                return ReferenceEquals(errorItem.Tag, Item);
            }
        }

        private sealed class ErrorLookup
        {
            public object TargetValue;
            public KeyValuePair<OPCHDAItemProperties, TagsListErrorItem> TargetEntry;

            /// <summary>
            /// Matches only the entry whose value is the same object as TargetValue.
            /// </summary>
            internal bool MatchesEntryValue(KeyValuePair<OPCHDAItemProperties, TagsListErrorItem> entry)
            {
                return ReferenceEquals(entry.Value, TargetValue);
            }

            /// <summary>
            /// The case-insensitive comparison uses the current culture, so "tag1" matches "TAG1".
            /// </summary>
            internal bool MatchesTagName(DataWrapper<OPCHDAItemWrapper> oItem)
            {
                return oItem.Data.Tag.Equals(TargetEntry.Key.Tag, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        #endregion
    }
}
