/*
 * Records and restores an alarm object's type selection, grid column settings and tag items as one
 * step. Restore finds the target by its index in the document list and, for a grouping, by child
 * name. It snapshots the current values into a new memento of the same kind, writes the stored
 * values back and returns the snapshot. Calling Restore on the returned memento reapplies the
 * values that were just replaced, so one pair of objects serves both directions.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;
using WPFHelpers.Collections;

namespace App.Memento.AlarmConfig
{
    class AlarmConfigMemento : GraphicsMemento
    {
        /// <summary>
        /// Index into the list passed to Restore; the element there must be an IGraphicObject or
        /// the cast throws.
        /// </summary>
        private int documentPosition;
        /// <summary>
        /// Null or empty means the object at documentPosition is itself the alarm; otherwise it
        /// names a child of a grouping at that index.
        /// </summary>
        private string childName;

        private int oldTypeIndex;
        private int oldColumnsWidth;

        private PHIObservableCollectionWpf<GAlarmPropItem> oldColumnsFields;
        private PHIObservableCollectionWpf<GAlarmItem> oldItems;

        public AlarmConfigMemento(int docPos, 
            int oldTypeIndex, PHIObservableCollectionWpf<GAlarmPropItem> oldColumnsFields, int oldColumnsWidth,
            PHIObservableCollectionWpf<GAlarmItem> oldItems)
        {
            this.documentPosition = docPos;
            this.oldTypeIndex = oldTypeIndex;

            this.oldColumnsFields = oldColumnsFields;
            this.oldColumnsWidth = oldColumnsWidth;
            this.oldItems = oldItems;
        }

        public AlarmConfigMemento(int docPos, string childName, 
            int oldTypeIndex, PHIObservableCollectionWpf<GAlarmPropItem> oldColumnsFields, int oldColumnsWidth,
            PHIObservableCollectionWpf<GAlarmItem> oldItems)
        {
            this.documentPosition = docPos;
            this.childName = childName;

            this.oldTypeIndex = oldTypeIndex;

            this.oldColumnsFields = oldColumnsFields;
            this.oldColumnsWidth = oldColumnsWidth;
            this.oldItems = oldItems;
        }

        /// <summary>
        /// Throws if documentPosition is outside the list, if the resolved object is not a GAlarm,
        /// or if the child lookup yields no IGraphicObject, since gObj is then null. If childName
        /// is set but the object at the index is not a GGrouping, that object is used directly.
        /// </summary>
        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            IGraphicObject gObj = ((IGraphicObject)toRestore[documentPosition]);
            
            if(gObj is GGrouping && !string.IsNullOrEmpty(childName))
                gObj = ((GGrouping)gObj).FindChildByName(childName) as IGraphicObject;
            
            GAlarm alarm = (GAlarm)gObj;

            (gObj as GAlarm).AlarmConfiguration.AlarmType.InUndoRedo = true;
            // The snapshot is built before any stored value is written, so it holds the state
            // being replaced; the childName test only picks the constructor, so the returned
            // memento keeps the same target.
            AlarmConfigMemento obj;
            if (string.IsNullOrEmpty(childName))
                obj = new AlarmConfigMemento(this.documentPosition,
                (gObj as GAlarm).AlarmConfiguration.AlarmType.SelectedIndex, 
                (gObj as GAlarm).AlarmConfiguration.GridConfig.ColumnsFields.Clone() as PHIObservableCollectionWpf<GAlarmPropItem>, 
                (gObj as GAlarm).AlarmConfiguration.GridConfig.InitialColumnsWidth,
                (gObj as GAlarm).AlarmConfiguration.TagConfig.Items.Clone() as PHIObservableCollectionWpf<GAlarmItem>);
            else
                obj = new AlarmConfigMemento(this.documentPosition, childName,
                (gObj as GAlarm).AlarmConfiguration.AlarmType.SelectedIndex, 
                (gObj as GAlarm).AlarmConfiguration.GridConfig.ColumnsFields.Clone() as PHIObservableCollectionWpf<GAlarmPropItem>, 
                (gObj as GAlarm).AlarmConfiguration.GridConfig.InitialColumnsWidth,
                (gObj as GAlarm).AlarmConfiguration.TagConfig.Items.Clone() as PHIObservableCollectionWpf<GAlarmItem>);

            (gObj as GAlarm).AlarmConfiguration.GridConfig.InUndoRedo = true;
            (gObj as GAlarm).AlarmConfiguration.TagConfig.InUndoRedo = true;
            (gObj as GAlarm).AlarmConfiguration.AlarmType.InUndoRedo = true;

                // CanErase is held false only while the type index is written, and it is set true
                // again before the column width and fields are restored.
                alarm.AlarmConfiguration.GridConfig.CanErase = false;
                (gObj as GAlarm).AlarmConfiguration.AlarmType.SelectedIndex = this.oldTypeIndex;
                // Width, column fields and items are written after the type index, so the stored
                // grid and tag values are the last ones applied to the alarm.
                alarm.AlarmConfiguration.GridConfig.CanErase = true;

                (gObj as GAlarm).AlarmConfiguration.GridConfig.InitialColumnsWidth = this.oldColumnsWidth;
                (gObj as GAlarm).AlarmConfiguration.GridConfig.SetColumnsFields(this.oldColumnsFields);
                
                (gObj as GAlarm).AlarmConfiguration.TagConfig.SetItems(this.oldItems);

            (gObj as GAlarm).AlarmConfiguration.AlarmType.InUndoRedo = false;
            (gObj as GAlarm).AlarmConfiguration.TagConfig.InUndoRedo = false;
            (gObj as GAlarm).AlarmConfiguration.GridConfig.InUndoRedo = false;

            // The returned memento holds the values read before this restore, for the same
            // position and child.
            return obj;
        }
    }
}
