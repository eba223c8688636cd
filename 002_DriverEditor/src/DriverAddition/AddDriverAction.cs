/*
 * Undo/redo step that re-adds a stored driver item to the collection bound to the DataGrid at a
 * given index, returning the RemoveDriverAction that undoes it.
 */
using Kernel.Helpers.Drivers;
using Mementos.Core;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace DriverAddition
{
    class AddDriverAction : DocumentMemento
    {
        private int _idx;
        private object _value;

        public AddDriverAction(int idx, IDriverItem item)
        {
            _idx = idx;
            _value = item;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList driveItem)
        {
            var source = (((DataGrid)driveItem[_idx]).ItemsSource as ObservableCollection<IDriverItem>);
            // The inverse holds a clone; removal matches by Tag, so the clone still finds the
            // re-added item.
            Memento.IMemento<ArrayList> memento = new DriverRemoval.RemoveDriverAction(_idx, ((ICloneable)_value).Clone() as IDriverItem);
            source.Add(_value as IDriverItem);
            return memento;
        }
    }
}
