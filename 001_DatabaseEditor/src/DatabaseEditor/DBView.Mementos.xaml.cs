/*
 * Lets the database editor view record undo snapshots and expose its document to bindings. Each
 * Push method captures one or more fields of a DBQuery, together with that query's position in
 * controls, and hands the snapshot to ApplyMemento. The Enable setter pushes its own memento only
 * when the value really changes. SelectedQuery swaps the active query, moves the change
 * subscription to it, registers it in controls and raises notifications so bound panels refresh.
 * Any change the selected query reports marks the document dirty.
 */
using Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Kernel;
using ConfigSuite;
using Newtonsoft.Json;
using Memento;
using DatabaseEditor.ZaltetiaWpfUserControls;
using WPFHelpers.MockHelper;
using System.Windows.Markup;

namespace DatabaseEditor
{
    /// <summary>
    /// Lógica de interacción para DBView.xaml
    /// </summary>
    public partial class DBView 
    {
        public void PushDatabaseTableMemento(DBQuery query)
        {
            // The index from controls identifies which query the snapshot belongs to; this one
            // captures the table plus all four config columns in a single memento.
            var memento = new DbQueryMemento(controls.IndexOf(query), query.Table, query.ConfigColumn1, query.ConfigColumn2, query.ConfigColumn3, query.ConfigColumn4);
            ApplyMemento(memento);
        }

        public void PushConfigColumn1Memento(DBQuery query)
        {
            // The single-field Push methods below share this shape: the query's index plus one
            // property value.
            var memento = new Config1Memento(controls.IndexOf(query), query.ConfigColumn1);
            ApplyMemento(memento);
        }

        public void PushConfigColumn2Memento(DBQuery query)
        {
            var memento = new Config2Memento(controls.IndexOf(query), query.ConfigColumn2);
            ApplyMemento(memento);
        }
        public void PushConfigColumn3Memento(DBQuery query)
        {
            var memento = new Config3Memento(controls.IndexOf(query), query.ConfigColumn3);
            ApplyMemento(memento);
        }
        public void PushConfigColumn4Memento(DBQuery query)
        {
            var memento = new Config4Memento(controls.IndexOf(query), query.ConfigColumn4);
            ApplyMemento(memento);
        }
        public void PushSQLQueryMemento(DBQuery query)
        {
            var memento = new SqlQueryMemento(controls.IndexOf(query), query.SQLQuery);
            ApplyMemento(memento);
        }
        public void PushSQLUpdateMemento(DBQuery query)
        {
            var memento = new SqlUpdateMemento(controls.IndexOf(query), query.SQLUpdate);
            ApplyMemento(memento);
        }
        public void PushSimultaneousUpdatesMemento(DBQuery query)
        {
            var memento = new SimultaneousUpdatesMemento(controls.IndexOf(query), query.SimultaneousUpdates);
            ApplyMemento(memento);
        }
        public void PushPoolingRateMemento(DBQuery query)
        {
            var memento = new PoolingRateMemento(controls.IndexOf(query), query.PoolingRate);
            ApplyMemento(memento);
        }
        
        public string EnableControlName
        {
            get
            {
                // The group name is built from the document's full path and the editor's document
                // directory.
                string groupName = Kernel.Helpers.Paths.ReturnCompiledGroupName(document.FullName, document.Editor.DocDirectory);
                if(!string.IsNullOrEmpty(groupName))
                {
                    // A leading digit gets an underscore prefix, so "3Axis" becomes
                    // "_3Axis_Enable"; a null or empty name skips the check and yields "_Enable".
                    if(char.IsDigit(groupName[0]))
                    {
                        groupName = "_" + groupName;
                    }
                }
                return groupName + "_Enable";
            }
        }

        public DBDocument Settings
        {
            get { return document; }
        }
        /// <summary>
        /// Returns the same document instance as Settings.
        /// </summary>
        public DBDocument SettingsForCombo
        {
            get { return document; }
        }


        /// <summary>
        /// Get/set Enable
        /// </summary>
        public string Enable
        {
            get { return document.Enable; }
            set
            {
                // PushEnableMemento runs before the assignment, while document.Enable still holds
                // the previous value; assigning an equal value records nothing.
                if(document.Enable != value)
                {
                    PushEnableMemento();
                }
                document.Enable = value;
            }
        }

        public FrameworkElement Container
        {
            get { return this; }
        }

        public IDocument Document
        {
            get { return document; }
            set {
                // The "as" cast leaves document null when value is not a DBDocument.
                document = value as DBDocument;
            }
        }

        public void UpdateData()
        {
            System.Windows.Input.Keyboard.Focus(this);
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler changed;
                PropertyChangedEventHandler compare;
                // Lock-free add: read the current delegate, combine, and store only if the field
                // is still the same delegate; if another thread replaced it, CompareExchange
                // returns a different value and the loop retries with the fresh one.
                do
                {
                    changed = propertyChangedHandler;
                    var combined = (PropertyChangedEventHandler)Delegate.Combine(changed, value);

                    compare = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, combined, changed);

                }
                while (compare != changed);
            }
            remove
            {
                PropertyChangedEventHandler changed;
                PropertyChangedEventHandler compare;
                do
                {
                    changed = propertyChangedHandler;
                    // Same retry loop for removal; removing a handler that is not subscribed
                    // leaves the delegate list unchanged.
                    var removed = (PropertyChangedEventHandler)Delegate.Remove(changed, value);

                    compare = System.Threading.Interlocked.CompareExchange(ref propertyChangedHandler, removed, changed);

                }
                while (compare != changed);


            }
        }
        private void RaisePropertyChanged(string propertyName)
        {
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            // With no subscribers the handler field is null, so the event is raised only when it
            // is set.
            if(propertyChangedHandler != null)
                this.propertyChangedHandler(this, args);
        }

        public DBQuery SelectedQuery
        {
            get { return currentQuery; }
            set
            {
                // The old query is detached first, so a query that is no longer selected stops
                // marking the document dirty.
                if(currentQuery != null)
                    currentQuery.PropertyChanged -= new PropertyChangedEventHandler(OnQueryPropertyChanged);
                currentQuery = value;
                if(currentQuery != null)
                {
                    // Adding the query to controls is what lets the Push methods find its index
                    // with IndexOf.
                    controls.Add(currentQuery);
                    currentQuery.SetDoc(document);
                }
                // These notifications refresh every binding that depends on the selected query,
                // including Settings and Tables.
                RaisePropertyChanged(nameof(SelectedQuery));
                RaisePropertyChanged(nameof(TableQueryVisibility));
                RaisePropertyChanged(nameof(FreeQueryVisibility));
                RaisePropertyChanged(nameof(QueryPropertiesVisibility));
                RaisePropertyChanged("Settings");
                RaisePropertyChanged("QueryType");
                RaisePropertyChanged(nameof(Tables));
                // The list is reset so it shows only the current query.
                lstQueries.Items.Clear();
                lstQueries.Items.Add(currentQuery);
                // Subscribing last means changes made during SetDoc and the list reset are not
                // routed to OnQueryPropertyChanged.
                if(currentQuery != null)
                    currentQuery.PropertyChanged += new PropertyChangedEventHandler(OnQueryPropertyChanged);
            }

        }

        
        private void OnQueryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property name counts; there is no filtering by property.
            document.IsDirty = true;
        }

        private void OnAdvancedQueryClick(object sender, RoutedEventArgs e)
        {
            // The using block disposes the dialog once GenericShowDialog returns; the dialog is
            // centered on its owner, which is Mock.MainWindow.
            using(var advanced = new DBQueryAdvanced(SelectedQuery))
            {
                advanced.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                
                Mock.notification.genericWindow = advanced;
                Mock.notification.genericWOwner = Mock.MainWindow;

                Mock.notification.GenericShowDialog();
            }
        }

    }
    
}
