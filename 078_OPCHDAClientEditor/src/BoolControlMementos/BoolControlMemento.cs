/*
 * Undo/redo mementos for an editor. Each Restore looks up a control or list item by index in the
 * shared controls list, applies a saved value, and returns a new memento holding the value it
 * replaced, so calling Restore on that result reverses the change. BoolControlMemento restores a
 * bool control's expression. ItemWrapperMemento restores one named property of an item in a
 * virtualized list box and then resets that item's start time index. The stored indices must be
 * valid for the controls list passed to Restore.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Memento;
using OPCHDAClientEditor;
using OPCHDAClientEditor.Mementos;

namespace BoolControlMementos
{
    internal class BoolControlMemento : OPCHDAMemento
    {
        /// <summary>
        /// Held as object but cast to string when applied, so it must hold a string or null.
        /// </summary>
        private object expression;

        /// <summary>
        /// Position of the BoolControl in the controls list passed to Restore.
        /// </summary>
        private int controlIndex;

        public BoolControlMemento(int index, object value)
        {
            expression = value;
            controlIndex = index;
        }

        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            // Throws if the index is out of range or the element is not a BoolControl.
            UIElement uIElement = (UIElement)controls[controlIndex];
            global::Editors.Controls.BoolControl boolControl = (global::Editors.Controls.BoolControl)uIElement;
            // The current expression is captured before it is overwritten, which is what lets the
            // returned memento undo this restore.
            BoolControlMemento memento = new BoolControlMemento(controlIndex, boolControl.BCExpression);
            // The expression is applied only when the control has a DataContext. Without one,
            // nothing changes but the inverse memento is still returned.
            if (uIElement is FrameworkElement && (OPCHDAClientEditor.Controls.OPCHDAWrapper)((FrameworkElement)uIElement).DataContext != null)
            {
                ((OPCHDAClientEditor.Controls.OPCHDAWrapper)((FrameworkElement)uIElement).DataContext).InUndoRedo = true;
                // InUndoRedo is raised only around this assignment, so the wrapper can tell
                // undo/redo writes from user edits.
                boolControl.BCExpression = (string)expression;
                ((OPCHDAClientEditor.Controls.OPCHDAWrapper)((FrameworkElement)uIElement).DataContext).InUndoRedo = false;
            }
            return memento;
        }
    }
}


namespace ItemWrapperMementos
{
    internal class ItemWrapperMemento : OPCHDAMemento
    {
        /// <summary>
        /// Index of the ListBox in the controls list. Its ItemsSource must be a
        /// VirtualizingCollection of OPCHDAItemWrapper.
        /// </summary>
        private int listBoxIndex;

        private int itemIndex;

        /// <summary>
        /// Stored as object and compared as a string against the known property names.
        /// </summary>
        private object propertyName;

        private object value;

        /// <summary>
        /// StartTimeIndex the item is reset to after the property write.
        /// </summary>
        private int startTimeIndex;

        /// <summary>
        /// Not read here, only passed unchanged into the inverse memento.
        /// </summary>
        private int auxIndex;

        private object view;

        public ItemWrapperMemento(int listIndex, int index, string property, object propertyValue, int startIndex, int auxiliaryIndex, OPCHDAView ownerView)
        {
            listBoxIndex = listIndex;
            itemIndex = index;
            propertyName = property;
            value = propertyValue;
            startTimeIndex = startIndex;
            auxIndex = auxiliaryIndex;
            view = ownerView;
        }

        public override IMemento<ArrayList> Restore(ArrayList controls)
        {
            WPFHelpers.DataVirtualization.DataWrapper<OPCHDAClientEditor.Controls.OPCHDAItemWrapper> dataWrapper = ((controls[listBoxIndex] as ListBox).ItemsSource as WPFHelpers.DataVirtualization.VirtualizingCollection<OPCHDAClientEditor.Controls.OPCHDAItemWrapper>)[itemIndex];
            // An unmatched property name leaves this as an empty string, and the second switch
            // then writes nothing.
            object oldValue = "";
            switch ((string)propertyName)
            {
                case "Tag":
                    oldValue = dataWrapper.Data.Tag;
                    break;
                case "Item":
                    oldValue = dataWrapper.Data.Item;
                    break;
                case "StartTime":
                    oldValue = dataWrapper.Data.StartTime;
                    break;
                case "StartTimeDate":
                    oldValue = dataWrapper.Data.StartTimeDate;
                    break;
                case "StartTimeIndex":
                    oldValue = dataWrapper.Data.StartTimeIndex;
                    break;
                case "EndTime":
                    oldValue = dataWrapper.Data.EndTime;
                    break;
                case "EndTimeDate":
                    oldValue = dataWrapper.Data.EndTimeDate;
                    break;
                case "EndTimeIndex":
                    oldValue = dataWrapper.Data.EndTimeIndex;
                    break;
                case "ItemType":
                    oldValue = dataWrapper.Data.ItemType;
                    break;
                case "NumValues":
                    oldValue = dataWrapper.Data.NumValues;
                    break;
                case "ResampleInterval":
                    oldValue = dataWrapper.Data.ResampleInterval;
                    break;
                case "Bounds":
                    oldValue = dataWrapper.Data.Bounds;
                    break;
                case "Sync":
                    oldValue = dataWrapper.Data.Sync;
                    break;
            }
            // Built before any write, so it holds the current value and StartTimeIndex. Example:
            // stored ("NumValues", 10, startTimeIndex 2) against an item with NumValues 5 and
            // StartTimeIndex 3 returns ("NumValues", 5, 3), then sets NumValues 10 and
            // StartTimeIndex 2.
            IMemento<ArrayList> memento = new ItemWrapperMemento(listBoxIndex, itemIndex, (string)propertyName, oldValue, dataWrapper.Data.StartTimeIndex, auxIndex, (OPCHDAView)view);
            // Each cast needs the stored value to match the property's type, for example a boxed
            // int for NumValues, or it throws InvalidCastException.
            switch ((string)propertyName)
            {
                case "Tag":
                    dataWrapper.Data.Tag = (string)value;
                    break;
                case "Item":
                    dataWrapper.Data.Item = (string)value;
                    break;
                case "StartTime":
                    dataWrapper.Data.StartTime = (string)value;
                    break;
                case "StartTimeDate":
                    dataWrapper.Data.StartTimeDate = (DateTime)value;
                    break;
                case "StartTimeIndex":
                    dataWrapper.Data.StartTimeIndex = (int)value;
                    break;
                case "EndTime":
                    dataWrapper.Data.EndTime = (string)value;
                    break;
                case "EndTimeDate":
                    dataWrapper.Data.EndTimeDate = (DateTime)value;
                    break;
                case "EndTimeIndex":
                    dataWrapper.Data.EndTimeIndex = (int)value;
                    break;
                case "ItemType":
                    dataWrapper.Data.ItemType = (string)value;
                    break;
                case "NumValues":
                    dataWrapper.Data.NumValues = (int)value;
                    break;
                case "ResampleInterval":
                    dataWrapper.Data.ResampleInterval = (int)value;
                    break;
                case "Bounds":
                    dataWrapper.Data.Bounds = (string)value;
                    break;
                case "Sync":
                    dataWrapper.Data.Sync = (string)value;
                    break;
            }
            ((OPCHDAView)view).InUndoRedo = true;
            // Runs after the property write, so when the property itself is StartTimeIndex, this
            // value is the one that remains.
            dataWrapper.Data.StartTimeIndex = startTimeIndex;
            ((OPCHDAView)view).InUndoRedo = false;
            return memento;
        }
    }
}
