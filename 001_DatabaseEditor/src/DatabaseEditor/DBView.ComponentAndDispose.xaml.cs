/*
 * Handles connection selection, teardown and the wiring of named markup elements for the database
 * editor view. When the connection combo box changes, the chosen key is written to Settings inside
 * one compound history step, and the path and connection-string boxes are refreshed from Settings.
 * Disposal releases the history, control list, grid callbacks, document and every query, then
 * marks the view so repeat calls do nothing. Loading the markup calls Connect once per element,
 * which stores the element in a field and, for some, attaches combo box, button, check box or grid
 * handlers.
 */
using Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ConfigSuite.ProjectSettings;

namespace DatabaseEditor
{
    public partial class DBView : ScrollViewer, ICommunicationView, INotifyPropertyChanged, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Selection-changed handler for cbConnectionItem, attached in Connect. A selection equal
        /// to the current Settings.ConnectionItem, or one that is not a key of the project's
        /// database connections, is ignored. A null selection passes both checks and stores an
        /// empty string as the connection item.
        /// </summary>
        public void ConnectionItemChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cbConnectionItem.SelectedItem != null)
            {
                if ((cbConnectionItem.SelectedItem ?? "").ToString() == Settings.ConnectionItem)
                    return;
                if (!ProjectSettingsHandler.DataBaseConnections.Keys.Contains(cbConnectionItem.SelectedItem ?? ""))
                    return;
            }

            // The undo/redo flag is raised while Settings is rewritten and then set back to its
            // prior value, so a call made while the flag was already set leaves it set.
            bool wasUndoRedo = Settings._isUndoRedo;
            Settings._isUndoRedo = true;
            // Grouping the setting change and the two text-box updates makes them a single history
            // entry.
            history.BeginCompoundDo();
            Settings.ConnectionItem = (cbConnectionItem.SelectedItem ?? "").ToString();
            // Runs after ConnectionItem is assigned, so DBFilePath and ConnectionString, read
            // next, reflect the new selection.
            Settings.UpdateConnectionItem(false);
            dbRPath.Valor = Settings.DBFilePath;
            m_oTextBoxConnString.Valor = Settings.ConnectionString;
            // The compound step is closed only if it is still open.
            if (history.IsCompoundindDo)
                history.EndCompoundDo();
            Settings._isUndoRedo = wasUndoRedo;
        }

        /// <summary>
        /// Public entry to disposal. Suppressing finalization is paired with the disposing-true
        /// path that releases the managed members.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A second call returns here, so members already set to null are not touched again.
            if (isDisposed)
                return;

            if (disposing)
            {
                if (history != null)
                {
                    history.Clear();
                    history = null;
                }

                if (controls != null)
                {
                    controls.Clear();
                    controls = null;
                }

                // The grid callbacks are removed through TagsGrid's type-level methods, each with
                // a fresh delegate over the same method and this instance.
                Editors.Controls.TagsGrid.UnregisterUpdateView(new Editors.Controls.TagsGrid.UpdateView(TGrid.UpdateGrid));
                Editors.Controls.TagsGrid.UnregisterRefreshEvent(new Editors.Controls.TagsGrid.Refresh(OnRefresh));
                Editors.Controls.TagsGrid.UnregisterSaveDocumentEvent(new Editors.Controls.TagsGrid.SaveDocument(OnSaveDocument));

                if (document != null)
                {
                    // The property-changing handler and the PreviewMouseDown handler are detached
                    // before the document itself is disposed. PreviewMouseDown is removed only
                    // when a document is present.
                    document.UnregisterOnPropertyChanging(new PropertyChangingEventHandler(DocPropertyChanging));
                    this.PreviewMouseDown -= new MouseButtonEventHandler(OnPreviewMouseDown);
                    document.Dispose();
                    document = null;
                }

                if (currentQuery != null)
                {
                    currentQuery.Dispose();
                    currentQuery = null;
                }

                if (queries != null)
                {
                    // Each non-null query is disposed and its slot cleared before the list is
                    // emptied. currentQuery is disposed separately above.
                    for (int i = 0; i < queries.Count; i++)
                    {
                        if (queries[i] != null)
                        {
                            queries[i].Dispose();
                            queries[i] = null;
                        }
                    }
                    queries.Clear();
                    queries = null;
                }

                // TGrid is disposed only after its callbacks have been unregistered above.
                TGrid.Dispose();
            }

            // Set on both paths, so a call with disposing false also blocks any later release.
            isDisposed = true;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            if (isComponentInitialized)
            {
                return;
            }
            isComponentInitialized = true;
            global::System.Uri resourceLocater = new global::System.Uri("/DatabaseEditor;V4.1.3.0;component/dbview.xaml", global::System.UriKind.Relative);

            global::System.Windows.Application.LoadComponent(this, resourceLocater);
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "9.0.1.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            // Each connection id selects one named element. The target is cast to that element's
            // type and stored in the matching field, and for some ids a handler is attached as
            // well.
            switch (connectionId)
            {
                case 1:
                    this.tbStatus = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 2:
                    this.tpStatus = ((Editors.Controls.TagPicker)(target));
                    return;
                case 3:
                    this.BControl = ((Editors.Controls.BoolControl)(target));
                    return;
                case 4:
                    this.tbStatusRead = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 5:
                    this.tpStatusRead = ((Editors.Controls.TagPicker)(target));
                    return;
                case 6:
                    this.tbStatusWrite = ((System.Windows.Controls.TextBlock)(target));
                    return;
                case 7:
                    this.tpStatusWrite = ((Editors.Controls.TagPicker)(target));
                    return;
                case 8:
                    this.cbConnectionItem = ((System.Windows.Controls.ComboBox)(target));
                    ((System.Windows.Controls.Primitives.Selector)(this.cbConnectionItem)).SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ConnectionItemChanged);
                    return;
                case 9:
                    this.dbRPath = ((WPFHelpers.Controls.PhiTextBox)(target));
                    return;
                // Ids 10, 13 and 18 are buttons kept in no field; only their Click handlers are
                // attached.
                case 10:
                    ((System.Windows.Controls.Primitives.ButtonBase)(target)).Click += new System.Windows.RoutedEventHandler(this.BrowseDBFile);
                    return;
                case 11:
                    this.m_oRelative = ((System.Windows.Controls.CheckBox)(target));
                    // Checking and unchecking the relative-path box both go to OnPlaceholderClick.
                    this.m_oRelative.Checked += new System.Windows.RoutedEventHandler(this.OnPlaceholderClick);
                    this.m_oRelative.Unchecked += new System.Windows.RoutedEventHandler(this.OnPlaceholderClick);
                    return;
                case 12:
                    this.m_oTextBoxConnString = ((WPFHelpers.Controls.PhiTextBox)(target));
                    return;
                case 13:
                    ((System.Windows.Controls.Primitives.ButtonBase)(target)).Click += new System.Windows.RoutedEventHandler(this.ShowConnectionDialog);
                    return;
                case 14:
                    this.m_oTextBoxTimeout = ((WPFHelpers.Controls.PhiTextBox)(target));
                    return;
                case 15:
                    this.m_oTextBoxRetryInterval = ((WPFHelpers.Controls.PhiTextBox)(target));
                    return;
                case 16:
                    this.m_oComboboxActions = ((System.Windows.Controls.ComboBox)(target));
                    return;
                case 17:
                    this.cbNameQuery = ((System.Windows.Controls.ComboBox)(target));
                    return;
                case 18:
                    ((System.Windows.Controls.Primitives.ButtonBase)(target)).Click += new System.Windows.RoutedEventHandler(this.OnAddQueryClick);
                    return;
                case 19:
                    this.RenameButton = ((System.Windows.Controls.Button)(target));
                    this.RenameButton.Click += new System.Windows.RoutedEventHandler(this.OnRenameQueryClick);
                    return;
                case 20:
                    this.DeleteButton = ((System.Windows.Controls.Button)(target));
                    this.DeleteButton.Click += new System.Windows.RoutedEventHandler(this.OnDeleteQueryClick);
                    return;
                case 21:
                    this.lstQueries = ((System.Windows.Controls.ListBox)(target));
                    return;
                // The grid's OnChange and BrowseItem events feed this view's handlers. TGrid is
                // also the instance disposed in Dispose.
                case 22:
                    this.TGrid = ((Editors.Controls.TagsGrid)(target));
                    this.TGrid.OnChange += new System.Windows.RoutedEventHandler(this.OnTagsGridChanged);
                    this.TGrid.BrowseItem += new System.Windows.RoutedEventHandler(this.TGrid_BrowseItem);
                    return;
            }
            this.isComponentInitialized = true;
        }
    }
}
