/*
 * Undo/redo step that removes a stored driver item from the collection bound to the DataGrid at a
 * given index, returning an AddDriverAction that restores it.
 */
using Kernel.Helpers.Drivers;
using Mementos.Core;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace DriverRemoval
{
    class RemoveDriverAction : DocumentMemento
    {
        private int _idx;
        private object _oldValue;

        public RemoveDriverAction(int idx, IDriverItem item)
        {
            _idx = idx;
            _oldValue = item;
        }

        public override Memento.IMemento<ArrayList> Restore(ArrayList driveItem)
        {
            var source = (((DataGrid)driveItem[_idx]).ItemsSource as ObservableCollection<IDriverItem>);
            Memento.IMemento<ArrayList> memento = new DriverAddition.AddDriverAction(_idx, _oldValue as IDriverItem);
            // Matches Tag case-insensitively via ToUpper, so "abc" finds "ABC"; a null Tag on
            // either side never matches.
            var item = source.FirstOrDefault(a => a.Tag != null && (_oldValue as IDriverItem).Tag != null && a.Tag.ToUpper() == (_oldValue as IDriverItem).Tag.ToUpper());

            // Without a match the collection is unchanged, but the inverse is still returned.
            if (item != null)
                source.Remove(item);

            return memento;
        }
    }
}
