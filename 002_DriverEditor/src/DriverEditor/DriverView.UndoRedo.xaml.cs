/*
 * The partial DriverView turns document property-changing notifications into undo history entries
 * and opens grid cells for editing. OnDocumentPropertyChanging maps each property name to a
 * Push...Memento method, which snapshots the value m_oDocument still holds before the change
 * together with a row index taken from gridItems. RecordMemento then adds that snapshot to
 * undoRedoHistory. A few property names go to SendTriggerWrite or SendStatus instead of the
 * history. BeginCellEdit selects one grid cell, puts it in edit mode and passes focus and any
 * typed key to the editor control inside it.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Editors;
using Editors.Controls;
using WPFHelpers;
using Memento;
using WPFHelpers.Controls;
using Kernel.Helpers.Drivers;
using Mementos.BoolControl;
using Mementos.IpAddress;
using Mementos.Port;
using Mementos.ReadOnly;
using Mementos.ReadTrigger;
using Mementos.SubscribeItems;
using Mementos.Timeout;

namespace DriverEditor
{
    /// <summary>
    /// Represents the DriverView.
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ICommunicationView
    {
        #region Document Events
        /// <summary>
        /// Occures when the value of a property of a DriverDocument changes.
        /// </summary>
        private void OnDocumentPropertyChanging(object MyAttributes, PropertyChangingEventArgs e)
        {
            // Names are matched exactly and case-sensitively, and a name that matches no branch is
            // ignored. All five read-related names share one memento that captures every read
            // value at once, so undoing any of them restores the whole group.
            if (e.PropertyName.Equals("Enable"))
                PushEnableMemento();
            else if (e.PropertyName.Equals("IP"))
                PushIpMemento();
            else if (e.PropertyName.Equals("Port"))
                PushPortMemento();
            else if (e.PropertyName.Equals("Timeout"))
                PushTimeoutMemento();
            else if (e.PropertyName.Equals("IsTriggerRead") || e.PropertyName.Equals("TriggerRead") || e.PropertyName.Equals("IsRefreshTimeRead") || e.PropertyName.Equals("RefreshTime") || e.PropertyName.Equals("StatusRead"))
                PushTriggerReadMemento();
            else if (e.PropertyName.Equals("IsTriggerWrite") || e.PropertyName.Equals("TriggerWrite") || e.PropertyName.Equals("IsTagChanged") || e.PropertyName.Equals("StatusWrite"))
                SendTriggerWrite();
            else if (e.PropertyName.Equals("SubscribeItems"))
                PushSubscribeItemsMemento();
            else if (e.PropertyName.Equals("Status"))
                SendStatus();
            else if (e.PropertyName.Equals("ReadOnlyOnScreen"))
                PushReadOnlyOnScreenMemento();
        }
        #endregion

        /// <summary>
        /// Opens a cell of the grid in edit mode ready for editing.
        /// </summary>
        private void BeginCellEdit(DataGridCell Cell, bool IsKeyPressed, string Key)
        {
            // The grid's selection is cleared first, so this cell ends up as the only selected
            // cell.
            DataGridCellInfo m_oDataGridCellInfo = new DataGridCellInfo(Cell);
            DataGridFix m_DataGridFix = GetGrid();
            if (m_DataGridFix != null)
            {
                m_DataGridFix.SelectedCells.Clear();
                m_DataGridFix.SelectedCells.Add(m_oDataGridCellInfo);
            }

            // Edit mode is switched on before the content is inspected, because the editor control
            // is looked up from the cell content only after this point.
            Cell.IsEditing = true;

            ContentPresenter m_ContentPresenter = Cell.Content as ContentPresenter;
            if (m_ContentPresenter == null)
                return;

            // These calls force the template's visual tree to be built and laid out now. Without
            // them, FindVisualChild could run before the editor element exists and return nothing.
            m_ContentPresenter.ApplyTemplate();
            m_ContentPresenter.UpdateLayout();
            FrameworkElement m_Elem = MockHelper.Mock.FindVisualChild<FrameworkElement>(m_ContentPresenter);
            // A missing or disabled editor leaves the cell in edit mode but gives it no focus or
            // text.
            if (m_Elem == null || !m_Elem.IsEnabled)
                return;

            // The type checks run in order and the first match wins. TagPicker and PhiTextBox are
            // tested before the general TextBox branch.
            if (m_Elem is TagPicker)
            {
                TagPicker m_TagPicker = m_Elem as TagPicker;
                if (m_ContentPresenter.DataContext is IDriverItem)
                {
                    m_TagPicker.NameTag = ((IDriverItem)m_ContentPresenter.DataContext).Tag;
                }

                if (Key != null)
                {
                    // The key name is normalized before it is shown. For example, "numpad5"
                    // becomes "5" and "d7" becomes "7". "da" is left unchanged because its second
                    // character is not a digit, and so is any name that is not exactly two
                    // characters long.
                    if (Key.Contains("numpad"))
                        Key = Key.Replace("numpad", "");

                    if (Key.Length == 2 && Key[0] == 'd')
                    {
                        char number = Key[1];

                        int numberInt;
                        if (Int32.TryParse(number.ToString(), out numberInt))
                        {
                            Key = Key.Substring(1); // Remove the leading 'd'
                        }
                    }
                    m_TagPicker.SetText(0, Key);
                }

                // When editing starts from a key press, the inserted text is selected. Otherwise
                // the caret is placed after the existing text, or at 0 if there is none.
                if (IsKeyPressed)
                    m_TagPicker.SelectAllText();
                else
                    m_TagPicker.CaretIndex = (m_TagPicker.GetText() != null) ? m_TagPicker.GetText().Length : 0;

                m_TagPicker.GetFocus();
            }//END if (m_Elem is TagPicker)
            else if (m_Elem is PhiTextBox)
            {
                PhiTextBox m_PhiTextBox = m_Elem as PhiTextBox;

                if (m_ContentPresenter.DataContext is IDriverItem)
                {
                    m_PhiTextBox.Tag = ((IDriverItem)m_ContentPresenter.DataContext).Tag;
                }

                if (Key != null)
                {
                    // Unlike the TagPicker branch, the key name is written as it is, without
                    // stripping "numpad" or a leading "d".
                    m_PhiTextBox.Text = Key;
                }

                if (IsKeyPressed)
                    m_PhiTextBox.SelectAll();
                else
                    m_PhiTextBox.CaretIndex = (m_PhiTextBox.Text != null) ? m_PhiTextBox.Text.Length : 0;

                m_PhiTextBox.Focus();
            }//END else if (m_Elem is PhiTextBox)
            else if (m_Elem is TextBox)
            {
                TextBox m_TextBox = m_Elem as TextBox;

                if (m_ContentPresenter.DataContext is IDriverItem)
                {
                    m_TextBox.Tag = ((IDriverItem)m_ContentPresenter.DataContext).Tag;
                }

                if (Key != null)
                {
                    m_TextBox.Text = Key;
                }

                if (IsKeyPressed)
                    m_TextBox.SelectAll();
                else
                    m_TextBox.CaretIndex = (m_TextBox.Text != null) ? m_TextBox.Text.Length : 0;

                m_TextBox.Focus();
            }//END else if (m_Elem is TextBox)
            else
            {
                // Any other editor is handled only if it is a ComboBox, whose drop-down is opened.
                // Other element types receive no focus.
                ComboBox m_ComboBox = m_Elem as ComboBox;

                if (m_ComboBox != null)
                {
                    m_ComboBox.IsDropDownOpen = true;
                }
            }
        }

        #region UndoRedo

        /// <summary>
        /// Adds a memento to the UndoRedoHistory.
        /// </summary>
        private void RecordMemento(IMemento<ArrayList> a)
        {
            // While an undo or redo is being applied, the property changes it makes are not added
            // to the history again.
            if (!undoRedoHistory.InUndoRedo)
                undoRedoHistory.Do(a);
        }

        /// <summary>
        /// Push the memento of the Enable property to the History.
        /// </summary>
        private void PushEnableMemento()
        {
            // This is the only push method that checks gridItems for null. It also indexes
            // BControl rather than this.Document.
            if (gridItems != null)
            {
                BoolControlMemento m_Memento = new BoolControlMemento(gridItems.IndexOf(BControl), m_oDocument.Enable);
                RecordMemento(m_Memento);
            }
        }

        /// <summary>
        /// Push the memento of the IP property to the History.
        /// </summary>
        private void PushIpMemento()
        {
            // The position of the document in gridItems identifies the row the memento refers to.
            // The IP stored is the value from before the pending change.
            IpAddressMemento m_Memento = new IpAddressMemento(gridItems.IndexOf(this.Document), m_oDocument.IP);
            RecordMemento(m_Memento);
        }

        /// <summary>
        /// Push the memento of the Port property to the History.
        /// </summary>
        private void PushPortMemento()
        {
            PortMemento m_Memento = new PortMemento(gridItems.IndexOf(this.Document), m_oDocument.Port);
            RecordMemento(m_Memento);
        }

        /// <summary>
        /// Push the memento of the Timeout property to the History.
        /// </summary>
        private void PushTimeoutMemento()
        {
            TimeoutMemento m_Memento = new TimeoutMemento(gridItems.IndexOf(this.Document), m_oDocument.Timeout);
            RecordMemento(m_Memento);
        }

        /// <summary>
        /// Push the memento of the read properties to the History.
        /// </summary>
        private void PushTriggerReadMemento()
        {
            // All five read settings are captured together, so restoring this memento resets the
            // trigger, refresh time and read status as one step.
            ReadTriggerMemento m_Memento = new ReadTriggerMemento(gridItems.IndexOf(this.Document),
                                      m_oDocument.IsTriggerRead, m_oDocument.TriggerRead,
                                      m_oDocument.IsRefreshTimeRead, m_oDocument.RefreshTime, m_oDocument.StatusRead);
            RecordMemento(m_Memento);
        }

        /// <summary>
        /// Public, unlike the other push methods, so it can also be called outside
        /// OnDocumentPropertyChanging. It follows the same snapshot-then-record pattern.
        /// </summary>
        public void PushSubscribeItemsMemento()
        {
            SubscribeItemsMemento m_Memento = new SubscribeItemsMemento(gridItems.IndexOf(this.Document),
                                                  m_oDocument.SubscribeItems);
            RecordMemento(m_Memento);
        }

        /// <summary>
        /// Records the ReadOnlyOnScreen value from before the change, keyed by the document's index
        /// in gridItems, in the same way as the other push methods.
        /// </summary>
        public void PushReadOnlyOnScreenMemento()
        {
            ReadOnlyMemento m_Memento = new ReadOnlyMemento(gridItems.IndexOf(this.Document),
                                                  m_oDocument.ReadOnlyOnScreen);
            RecordMemento(m_Memento);
        }

        #endregion
    }
}
