using System.Windows.Controls;
using Editors;
using Kernel.Helpers.Drivers;
using DriverEditor.Objects.Properties;
using Mementos.Status;
using Mementos.WriteTrigger;
using TagUpdateUndo;
using PropertyChangeUndo;

namespace DriverEditor
{
    /// <summary>
    /// Interaction logic for DriverView.xaml.
    /// </summary>
    public partial class DriverView : ScrollViewer, IView, ICommunicationView
    {
        #region Events

        /// <summary>
        /// Records the trigger write settings of the document.
        /// </summary>
        private void SendTriggerWrite()
        {
            // The document is located by its index in gridItems, so the memento can find it again
            // on undo even if the object is replaced.
            var prop = new WriteTriggerMemento(gridItems.IndexOf(Document),
                                               m_oDocument.IsTriggerWrite,
                                               m_oDocument.TriggerWrite,
                                               m_oDocument.IsTagChanged,
                                               m_oDocument.StatusWrite);
            RecordMemento(prop);
        }


        /// <summary>
        /// Records the status of the document.
        /// </summary>
        private void SendStatus()
        {
            var prop = new StatusMemento(gridItems.IndexOf(Document),
                                         m_oDocument.Status);
            RecordMemento(prop);
        }

        /// <summary>
        /// Records the items of the selected cells of the grid.
        /// </summary>
        private void SyncSelectedCells()
        {
            var datagrid = GetGrid();

            // With no grid there are no selected cells to record.
            if (datagrid == null)
            {
                return;
            }
            var gridIndex = gridItems.IndexOf(datagrid);

            // One memento is recorded per selected cell, so a row with several selected cells is
            // recorded several times.
            foreach (var cell in datagrid.SelectedCells)
            {
                var tagIndex = FindItemIndex(datagrid, (IDriverItem)cell.Item);
                // Items is indexed with the position found in the grid, so this assumes the grid
                // rows and Items share the same order; the tag index is passed both as the old and
                // the new position.
                var data = new TagUpdateMemento(gridIndex, tagIndex, tagIndex, Items[tagIndex]);
                RecordMemento(data);
            }
        }

        /// <summary>
        /// Records the changed value of a document property.
        /// </summary>
        /// <param name="property">The property whose value has changed.</param>
        private void OnValueChanged(DriverDocumentProperty property)
        {
            if (property == null)
            {
                return;
            }

            int arrayIndex;
            var driver = gridItems.IndexOf(Document);
            // The property's position in PropsDocument locates it on undo; a property not in the
            // list yields -1.
            arrayIndex = m_oDocument.PropsDocument.IndexOf(property);

            var args = new PropertyChangeUndo.ChangePropertyMemento(driver, property.Value, arrayIndex);
            RecordMemento(args);
        }
        #endregion Events


    }
}
