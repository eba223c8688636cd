/*
 * Saves and restores an alarm object's grid settings: its column field collection, initial column
 * width and selected tab. Restore resolves the alarm by list index and, for a grouping, by child
 * name. It builds a memento from a Clone of the current column fields plus the current width and
 * tab, writes the stored values back and returns that memento. Running Restore on the returned
 * memento restores the replaced values.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;
using WPFHelpers.Collections;

namespace App.Memento.GridConfig
{
    class GridConfigMemento : GraphicsMemento
    {
        private int documentPosition;
        /// <summary>
        /// Handed to SetColumnsFields on restore rather than assigned to the grid directly.
        /// </summary>
        private PHIObservableCollectionWpf<GAlarmPropItem> columnsFields;
        private int initialColumnsWidth;
        private int selectedTab;
        /// <summary>
        /// Null or empty means the object at documentPosition is itself the alarm.
        /// </summary>
        private string childName;

        public GridConfigMemento(int documentPosition, PHIObservableCollectionWpf<GAlarmPropItem> columnsFields, int initialColumnsWidth, int selectedTab)
        {
            this.documentPosition = documentPosition;

            this.columnsFields = columnsFields;
            this.initialColumnsWidth = initialColumnsWidth;
            this.selectedTab = selectedTab;
        }

        public GridConfigMemento(int documentPosition, string childName, PHIObservableCollectionWpf<GAlarmPropItem> columnsFields, int initialColumnsWidth, int selectedTab)
        {
            this.documentPosition = documentPosition;

            this.columnsFields = columnsFields;
            this.initialColumnsWidth = initialColumnsWidth;
            this.childName = childName;
            this.selectedTab = selectedTab;
        }

        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            IGraphicObject gObj = (IGraphicObject)toRestore[this.documentPosition];

            if (gObj is GGrouping && !string.IsNullOrEmpty(childName))
                gObj = (gObj as GGrouping).FindChildByName(childName) as IGraphicObject;

            // Throws InvalidCastException if the resolved object is not a GAlarm, and
            // NullReferenceException if the child lookup produced no IGraphicObject.
            GAlarmPropEdit grid = ((GAlarm)gObj).AlarmConfiguration.GridConfig;

            GridConfigMemento oldMemento;
            
            if(string.IsNullOrEmpty(this.childName))
            {
                // The snapshot is built before InUndoRedo is raised and before any write, so it
                // reflects the grid as it is now.
                oldMemento = new GridConfigMemento(
                    this.documentPosition,
                    grid.ColumnsFields.Clone() as PHIObservableCollectionWpf<GAlarmPropItem>, 
                    grid.InitialColumnsWidth,
                    grid.SelectedTab);
            }
            else
            {
                oldMemento = new GridConfigMemento(
                    this.documentPosition,
                    childName,
                    grid.ColumnsFields.Clone() as PHIObservableCollectionWpf<GAlarmPropItem>,
                    grid.InitialColumnsWidth,
                    grid.SelectedTab);
            }

            grid.InUndoRedo = true;

            // Width and tab are assigned before the column fields are set, all while InUndoRedo is
            // true.
            grid.InitialColumnsWidth = this.initialColumnsWidth;
            grid.SelectedTab = this.selectedTab;
            grid.SetColumnsFields(this.columnsFields);
            
            grid.InUndoRedo = false;


            // Returned so the caller can later put back the grid state this call replaced.
            return oldMemento;
        }
    }
}
