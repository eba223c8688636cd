/*
 * Saves and restores an alarm object's tag item collection. Restore finds the alarm by list index
 * and, for a grouping, by child name. It stores a Clone of the current items in a new memento for
 * the same target, then passes the stored items to SetItems while InUndoRedo is true and returns
 * the new memento.
 */
using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;
using Memento;
using System.Collections.Generic;
using WPFHelpers.Collections;

namespace App.Memento.TagConfig
{
    class TagConfigMemento : GraphicsMemento
    {
        private int documentPosition;
        private PHIObservableCollectionWpf<GAlarmItem> items;
        private string childName;

        public TagConfigMemento(int documentPosition, PHIObservableCollectionWpf<GAlarmItem> items)
        {
            this.documentPosition = documentPosition;

            this.items = items;
        }

        /// <summary>
        /// Adds the child name searched for when the element at documentPosition is a grouping; a
        /// null or empty name behaves like the first constructor.
        /// </summary>
        public TagConfigMemento(int documentPosition, string childNme, PHIObservableCollectionWpf<GAlarmItem> items)
        {
            this.documentPosition = documentPosition;
            this.childName = childNme;

            this.items = items;
        }

        public override IMemento<List<object>> Restore(List<object> toRestore)
        {
            IGraphicObject gObj = (IGraphicObject)toRestore[this.documentPosition];

            if(gObj is GGrouping && !string.IsNullOrEmpty(childName))
            {
                gObj = (gObj as GGrouping).FindChildByName(childName) as IGraphicObject;
            }

            // Throws InvalidCastException for an object that is not a GAlarm; a failed child
            // lookup leaves gObj null, and this line then throws NullReferenceException.
            GAlarmTagEdit tag = ((GAlarm)gObj).AlarmConfiguration.TagConfig;

            TagConfigMemento oldMemento;

            // The Clone is taken before SetItems runs, so the returned memento is built from the
            // items as they were.
            if (string.IsNullOrEmpty(this.childName))
            {
                oldMemento = new TagConfigMemento(
                    this.documentPosition,
                    tag.Items.Clone() as PHIObservableCollectionWpf<GAlarmItem>);
            }
            else
            {
                oldMemento = new TagConfigMemento(
                    this.documentPosition,
                    childName,
                    tag.Items.Clone() as PHIObservableCollectionWpf<GAlarmItem>);
            }

            tag.InUndoRedo = true;
            // The collection this memento holds is given to SetItems rather than assigned to the
            // property.
            tag.SetItems(this.items);
            tag.InUndoRedo = false;

            return oldMemento;
        }
    }
}
