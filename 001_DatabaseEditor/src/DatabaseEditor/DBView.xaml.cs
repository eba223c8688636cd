/*
 * Turns the edited document's property-changing notifications into undo records.
 * DocPropertyChanging matches the property name and calls a Push or Memento method. That method
 * finds the affected control's position in the controls list and captures the value the property
 * holds at that moment. Each record then goes through ApplyMemento, which passes it to the history
 * unless the history is replaying an undo or redo. Records store a list index rather than a
 * control reference, so the order of the controls list matters for locating the control again.
 * Query-level changes arrive through separate public methods that take a DBQuery.
 */
using Editors;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using Memento;
using ConfigSuite;
using Editors.Controls;
using WPFHelpers.Controls;

namespace DatabaseEditor
{
    /// <summary>
    /// Interaktionslogik für DBView.xaml
    /// </summary>
    public partial class DBView : ScrollViewer, ICommunicationView, INotifyPropertyChanged
    {
        /// <summary>
        /// Under the PropertyChanging convention this runs before the new value is assigned, so
        /// each Push method reads the value an undo should bring back. The checks are
        /// culture-sensitive, case-sensitive comparisons where 0 means equal. The first match
        /// returns, and a name not listed here, including a null name, records nothing.
        /// </summary>
        public void DocPropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (string.Compare(e.PropertyName, "ConnectionItem") == 0)
            {
                PushConnectionItemMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "ConnectionString") == 0)
            {
                PushConnectionStringMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "TimeOut") == 0)
            {
                PushTimeOutMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "RetryInterval") == 0)
            {
                PushRetryIntervalMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "Action") == 0)
            {
                PushActionMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "Enable") == 0)
            {
                PushEnableMemento();
                return;
            }
            // Status, StatusRead and StatusWrite all map to StatusMemento, which captures the
            // three values together, so a change to any one of them records the full triple.
            if (string.Compare(e.PropertyName, "Status") == 0)
            {
                StatusMemento();
                return;
            }
            // Uses the IsRelativePath memento, which stores the relative flag together with the
            // current DBFilePath in one record.
            if (string.Compare(e.PropertyName, "RelativePath") == 0)
            {
                IsRelativePathMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "DBFilePath") == 0)
            {
                DBFilePathMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "StatusRead") == 0)
            {
                StatusMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "StatusWrite") == 0)
            {
                StatusMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "VarName") == 0)
            {
                PushVarNameMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "VarIncrement") == 0)
            {
                PushVarIncrementMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "ColumnPrefix") == 0)
            {
                PushColumnPrefixMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "ColumnSuffix") == 0)
            {
                PushColumnSuffixMemento();
                return;
            }
            if (string.Compare(e.PropertyName, "SupportMS") == 0)
            {
                PushSupportMSMemento();
                return;
            }
        }

        private void PushConnectionItemMemento()
        {
            // The combo box's position in the controls list identifies the target when the memento
            // is restored.
            int index = controls.IndexOf(cbConnectionItem);
            ComboBoxUndo.ComboBoxSelectionMemento oMemento = new ComboBoxUndo.ComboBoxSelectionMemento(index, document.ConnectionItem);
            ApplyMemento(oMemento);
        }
        private void PushConnectionStringMemento()
        {
            int index = controls.IndexOf(m_oTextBoxConnString);
            TextBoxUndo.TextBoxValueMemento oMemento = new TextBoxUndo.TextBoxValueMemento(index, document.ConnectionString);
            ApplyMemento(oMemento);
        }

        private void PushTimeOutMemento()
        {
            int index = controls.IndexOf(m_oTextBoxTimeout);
            // TimeOut is stored as its ToString text, the form the text box value memento holds.
            TextBoxValueMementos.PhiTextBoxValueMemento oMemento = new TextBoxValueMementos.PhiTextBoxValueMemento(index, document.TimeOut.ToString());
            ApplyMemento(oMemento);
        }

        private void PushRetryIntervalMemento()
        {
            int index = controls.IndexOf(m_oTextBoxRetryInterval);
            TextBoxBackupValueMementos.PhiTextBoxBackupValueMemento oMemento = new TextBoxBackupValueMementos.PhiTextBoxBackupValueMemento(index, document.RetryInterval.ToString());
            ApplyMemento(oMemento);
        }

        private void PushActionMemento()
        {
            int index = controls.IndexOf(m_oComboboxActions);
            // The Action value is stored as its integer value in a selected-index memento.
            ComboBoxSelectedIndexMementos.ComboBoxSelectedIndexMemento oMemento = new ComboBoxSelectedIndexMementos.ComboBoxSelectedIndexMemento(index, (int)document.Action);
            ApplyMemento(oMemento);
        }
        private void PushEnableMemento()
        {
            int index = controls.IndexOf(BControl);
            BoolControlExpressionMementos.BoolControlExpressionMemento oMemento = new BoolControlExpressionMementos.BoolControlExpressionMemento(index, document.Enable);
            ApplyMemento(oMemento);
        }
        /// <summary>
        /// Each Settings-level memento keys on the same index, that of Settings in the controls
        /// list. The memento type, not the index, tells which property it covers.
        /// </summary>
        public void IsRelativePathMemento()
        {
            int index = controls.IndexOf(Settings);
            DocumentPathMementos.DocumentPathMemento oMemento = new DocumentPathMementos.DocumentPathMemento(index, Settings.IsRelativePath, Settings.DBFilePath);
            ApplyMemento(oMemento);
        }
        public void DBFilePathMemento()
        {
            int index = controls.IndexOf(Settings);
            DbFilePathMementos.DbFilePathMemento oMemento = new DbFilePathMementos.DbFilePathMemento(index, Settings.DBFilePath);
            ApplyMemento(oMemento);
        }
        /// <summary>
        /// Captures Status, StatusRead and StatusWrite at once, so undoing any one status change
        /// restores all three as they were.
        /// </summary>
        public void StatusMemento()
        {
            int index = controls.IndexOf(Settings);
            DocumentStatusMementos.DocumentStatusMemento oMemento = new DocumentStatusMementos.DocumentStatusMemento(index, Settings.Status, Settings.StatusRead, Settings.StatusWrite);
            ApplyMemento(oMemento);
        }
        private void PushVarNameMemento()
        {
            int index = controls.IndexOf(Settings);
            VarNameUndo.VarNameMemento oMemento = new VarNameUndo.VarNameMemento(index, Settings.VarName);
            ApplyMemento(oMemento);
        }
        private void PushVarIncrementMemento()
        {
            int index = controls.IndexOf(Settings);
            VarIncrementUndo.VarIncrementMemento oMemento = new VarIncrementUndo.VarIncrementMemento(index, Settings.VarIncrement);
            ApplyMemento(oMemento);
        }
        private void PushColumnPrefixMemento()
        {
            int index = controls.IndexOf(Settings);
            ColumnPrefixUndo.ColumnPrefixMemento oMemento = new ColumnPrefixUndo.ColumnPrefixMemento(index, Settings.ColumnPrefix);
            ApplyMemento(oMemento);
        }
        private void PushColumnSuffixMemento()
        {
            int index = controls.IndexOf(Settings);
            ColumnSuffixUndo.ColumnSuffixMemento oMemento = new ColumnSuffixUndo.ColumnSuffixMemento(index, Settings.ColumnSuffix);
            ApplyMemento(oMemento);
        }
        private void PushSupportMSMemento()
        {
            int index = controls.IndexOf(Settings);
            SupportMSUndo.SupportMSMemento oMemento = new SupportMSUndo.SupportMSMemento(index, Settings.SupportMS);
            ApplyMemento(oMemento);
        }

        /// <summary>
        /// Single funnel for every memento built in this class, so the replay guard and dirty
        /// handling apply uniformly.
        /// </summary>
        private void ApplyMemento(Memento.IMemento<System.Collections.ArrayList> oMemento)
        {
            // Restoring a value during undo or redo can raise the same change notifications.
            // Skipping them here keeps a replay from pushing new records onto the history.
            if (!history.InUndoRedo)
            {
                history.Do(oMemento);
                // Runs after every recorded change, passing the document to the history's
                // ClearIsDirty.
                history.ClearIsDirty(document);
            }
        }

        /// <summary>
        /// Public so query controls can report changes directly rather than through
        /// DocPropertyChanging. The query type and all four config columns go into one memento, so
        /// a single undo restores the five values together.
        /// </summary>
        public void PushQueryTypeMemento(DBQuery oDBQuery)
        {
            DbQueryConfigMementos.DbQueryConfigMemento oMemento = new DbQueryConfigMementos.DbQueryConfigMemento(controls.IndexOf(oDBQuery),
                oDBQuery.QueryType, oDBQuery.ConfigColumn1, oDBQuery.ConfigColumn2, oDBQuery.ConfigColumn3, oDBQuery.ConfigColumn4);
            ApplyMemento(oMemento);
        }

        /// <summary>
        /// Records the query's EnableQuery flag under the DBQuery's own index in the controls list.
        /// </summary>
        public void PushEnableQueryMemento(DBQuery oDBQuery)
        {
            DbQueryEnableMementos.DbQueryEnableMemento oMemento = new DbQueryEnableMementos.DbQueryEnableMemento(controls.IndexOf(oDBQuery),
                oDBQuery.EnableQuery);
            ApplyMemento(oMemento);
        }

        /// <summary>
        /// Takes the name from currentQuery rather than from a document property, keyed to the
        /// cbNameQuery combo box's text.
        /// </summary>
        private void PushQueryNameMemento()
        {
            ComboBoxTextMementos.ComboBoxTextMemento oMemento = new ComboBoxTextMementos.ComboBoxTextMemento(controls.IndexOf(cbNameQuery),
                currentQuery);
            ApplyMemento(oMemento);
        }
    }
}
