/*
 * Undo records for edits in a database editor dialog, each keyed by a position in a shared
 * ArrayList of controls or configuration objects. Every Restore call casts the item at that
 * position, captures its current values into a fresh record of the same class, writes the stored
 * values back, and returns the fresh record. Undoing therefore yields the record that redoes the
 * change, and applying that one yields an undo record again. The list must hold the same object
 * type at the same index as when the record was built, or the cast throws InvalidCastException.
 */
using System;
using Undo;
using Kernel;
using System.Collections;
using Memento;
using System.Windows;
using DatabaseEditor;

#region Sessions
namespace DocumentPathMementos
{
    /// <summary>
    /// Saves both the relative-path flag and the file path of a DBDocument, so undo puts back the
    /// pair together.
    /// </summary>
    class DocumentPathMemento : UndoableChange
    {
        int _controlIndex;
        bool _isRelative;
        String _path;
        public DocumentPathMemento(int controlIndex, bool isRelative, String path)
        {
            _controlIndex = controlIndex;
            _isRelative = isRelative;
            _path = path;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            // The current flag and path are read before anything is overwritten, so the returned
            // record holds the values being replaced.
            DBDocument control = (DBDocument)controls[_controlIndex];
            DocumentPathMemento memento = new DocumentPathMemento(_controlIndex, control.IsRelativePath, control.DBFilePath);
            control.IsRelativePath = _isRelative;
            control.DBFilePath = _path;
            return memento;
        }
    }
}

namespace DbFilePathMementos
{
    /// <summary>
    /// Holds only the DBDocument file path; the relative-path flag stays as it is.
    /// </summary>
    class DbFilePathMemento : UndoableChange
    {
        int _controlIndex;
        String _path;
        public DbFilePathMemento(int controlIndex, String path)
        {
            _controlIndex = controlIndex;
            _path = path;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            DBDocument control = (DBDocument)controls[_controlIndex];
            DbFilePathMemento memento = new DbFilePathMemento(_controlIndex, control.DBFilePath);
            control.DBFilePath = _path;
            return memento;
        }
    }
}

namespace TextBoxValueMementos
{
    /// <summary>
    /// Saves the Valor text of a PhiTextBox.
    /// </summary>
    class PhiTextBoxValueMemento : UndoableChange
    {
        int _controlIndex;
        String _value;

        /// <summary>
        /// The value arrives as Object but is cast to String at once, so a non-string argument
        /// fails here and not later in Restore.
        /// </summary>
        public PhiTextBoxValueMemento(int controlIndex, Object value)
        {
            _controlIndex = controlIndex;
            _value = (String)value;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            // The item is cast to UIElement first and then to PhiTextBox; an item of any other
            // type throws InvalidCastException.
            WPFHelpers.Controls.PhiTextBox control = (WPFHelpers.Controls.PhiTextBox)(UIElement)controls[_controlIndex];
            PhiTextBoxValueMemento memento = new PhiTextBoxValueMemento(_controlIndex, control.Valor);
            control.Valor = _value;
            return memento;
        }
    }
}

namespace TextBoxBackupValueMementos
{
    /// <summary>
    /// Same read-and-write as the value record: it captures and writes the PhiTextBox Valor
    /// property.
    /// </summary>
    class PhiTextBoxBackupValueMemento : UndoableChange
    {
        int _controlIndex;
        String _value;

        public PhiTextBoxBackupValueMemento(int controlIndex, Object value)
        {
            _controlIndex = controlIndex;
            _value = (String)value;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            WPFHelpers.Controls.PhiTextBox control = (WPFHelpers.Controls.PhiTextBox)(UIElement)controls[_controlIndex];
            PhiTextBoxBackupValueMemento memento = new PhiTextBoxBackupValueMemento(_controlIndex, control.Valor);
            control.Valor = _value;
            return memento;
        }
    }
}

namespace ComboBoxSelectedIndexMementos
{
    /// <summary>
    /// Saves a combo box selection as a boxed int index.
    /// </summary>
    class ComboBoxSelectedIndexMemento : UndoableChange
    {
        int _controlIndex;
        Object _value;
        public ComboBoxSelectedIndexMemento(int controlIndex, Object value)
        {
            _controlIndex = controlIndex;
            _value = value;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            System.Windows.Controls.ComboBox control = (System.Windows.Controls.ComboBox)(UIElement)controls[_controlIndex];
            // SelectedIndex is boxed into the Object field here and unboxed again with the cast
            // below; any other boxed type fails that cast.
            ComboBoxSelectedIndexMemento memento = new ComboBoxSelectedIndexMemento(_controlIndex, control.SelectedIndex);
            control.SelectedIndex = (int)_value;
            // Keyboard focus goes to the combo box whose selection just changed.
            control.Focus();
            return memento;
        }
    }
}

namespace ComboBoxTextMementos
{
    /// <summary>
    /// Saves combo box text, given either as a string or as a DBQuery.
    /// </summary>
    class ComboBoxTextMemento : UndoableChange
    {
        int _controlIndex;
        Object _value;

        public ComboBoxTextMemento(int controlIndex, Object value)
        {
            _controlIndex = controlIndex;
            _value = value;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            System.Windows.Controls.ComboBox control = (System.Windows.Controls.ComboBox)(UIElement)controls[_controlIndex];
            // The reverse record always holds control.Text, a string, so only the first restore
            // can take the DBQuery branch; for example, a record built from a query named Q1 sets
            // the text to Q1, and its reverse record later brings back the plain string that was
            // there before.
            ComboBoxTextMemento memento = new ComboBoxTextMemento(_controlIndex, control.Text);
            // A DBQuery value is shown by its Name; anything else is cast to String.
            if (_value is DBQuery)
                control.Text = ((DBQuery)_value).Name;
            else
                control.Text = (String)_value;
            return memento;
        }
    }
}

namespace BoolControlExpressionMementos
{
    /// <summary>
    /// Saves the BCExpression string of a BoolControl.
    /// </summary>
    class BoolControlExpressionMemento : UndoableChange
    {
        int _controlIndex;
        String _value;

        public BoolControlExpressionMemento(int controlIndex, Object value)
        {
            _controlIndex = controlIndex;
            _value = (String)value;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            Editors.Controls.BoolControl control = (Editors.Controls.BoolControl)(UIElement)controls[_controlIndex];
            BoolControlExpressionMemento memento = new BoolControlExpressionMemento(_controlIndex, control.BCExpression);
            control.BCExpression = _value;
            return memento;
        }
    }
}

namespace DbQueryConfigMementos
{
    /// <summary>
    /// Saves a DBQuery's query type and its four configuration columns as one unit.
    /// </summary>
    class DbQueryConfigMemento : UndoableChange
    {
        int _controlIndex;
        int _QueryType;
        String _Column1;
        String _Column2;
        String _Column3;
        String _Column4;

        public DbQueryConfigMemento(int controlIndex, int QueryType,
            String Column1, String Column2, String Column3, String Column4)
        {
            _controlIndex = controlIndex;
            _QueryType = QueryType;
            _Column1 = Column1;
            _Column2 = Column2;
            _Column3 = Column3;
            _Column4 = Column4;
        }

        /// <summary>
        /// Here the list holds DBQuery objects, not UI controls, so the index refers to a position
        /// in the query configuration list.
        /// </summary>
        public override IMemento<ArrayList> Restore(ArrayList configs)
        {
            DBQuery config = (DBQuery)configs[_controlIndex];
            // All five values are captured before any is written, so the reverse record is a
            // consistent snapshot of the previous state.
            DbQueryConfigMemento memento = new DbQueryConfigMemento(_controlIndex, config.QueryType,
                                                        config.ConfigColumn1, config.ConfigColumn2,
                                                        config.ConfigColumn3, config.ConfigColumn4);
            config.QueryType = _QueryType;
            config.ConfigColumn1 = _Column1;
            config.ConfigColumn2 = _Column2;
            config.ConfigColumn3 = _Column3;
            config.ConfigColumn4 = _Column4;
            return memento;
        }
    }
}

namespace DbQueryEnableMementos
{
    /// <summary>
    /// Saves the EnableQuery string of a DBQuery found in the same list.
    /// </summary>
    class DbQueryEnableMemento : UndoableChange
    {
        int _controlIndex;
        String _value;

        public DbQueryEnableMemento(int controlIndex, String value)
        {
            _controlIndex = controlIndex;
            _value = value;
        }
        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            DBQuery control = (DBQuery)controls[_controlIndex];
            DbQueryEnableMemento memento = new DbQueryEnableMemento(_controlIndex, control.EnableQuery);
            control.EnableQuery = _value;
            return memento;
        }
    }
}

namespace DocumentStatusMementos
{
    /// <summary>
    /// Saves the three status strings of a DBDocument, overall, read and write, so undo puts back
    /// all three.
    /// </summary>
    class DocumentStatusMemento : UndoableChange
    {
        int _controlIndex;
        String _Status;
        String _StatusRead;
        String _StatusWrite;

        public DocumentStatusMemento(int controlIndex, String Status, String StatusRead, String StatusWrite)
        {
            _controlIndex = controlIndex;
            _Status = Status;
            _StatusRead = StatusRead;
            _StatusWrite = StatusWrite;
        }
        public override IMemento<ArrayList> Restore(ArrayList configs)
        {
            // The list passed in must hold a DBDocument at this index.
            DBDocument config = (DBDocument)configs[_controlIndex];
            DocumentStatusMemento memento = new DocumentStatusMemento(_controlIndex, config.Status, config.StatusRead, config.StatusWrite);
            config.Status = _Status;
            config.StatusRead = _StatusRead;
            config.StatusWrite = _StatusWrite;
            return memento;
        }
    }
}
#endregion
