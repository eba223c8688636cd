using HistoryEditor;
using HistoryEditor.Mementos;

namespace InsertItemMementos;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Memento;

/// <summary>Insert item memento.</summary>
/// <seealso cref="HistoryMemento" />
internal class InsertItemMemento : HistoryMemento
{

    /// <summary>The old item.</summary>
    private object item;

    /// <summary>The tab index.</summary>
    private int tabIndex;

    /// <summary>The item index.</summary>
    private int itemIndex;

    /// <summary>Initializes a new instance of the <see cref="InsertItemMemento" /> class.</summary>
    /// <param name="tabIndex">The index of the active tab.</param>
    /// <param name="itemIndex">The index to insert the item at.</param>
    /// <param name="item">The item to insert.</param>
    public InsertItemMemento(int tabIndex, int itemIndex, HistoryItem item)
    {
        this.tabIndex = tabIndex;
        this.itemIndex = itemIndex;
        this.item = item;
    }

    /// <inheritdoc />
    public override IMemento<ArrayList> Restore(ArrayList target)
    {
        var items = ((target[this.tabIndex] as DataGrid)!.ItemsSource) as IList<HistoryEditor.HistoryItem>;
        // When this step inserts at itemIndex, the inverse removes at that same index.
        var memento = new RemoveAtMementos.RemoveAtIndexMemento(this.tabIndex, this.itemIndex);

        // A negative index, such as -1 from IndexOf, or one past the end falls back to appending.
        // An index equal to Count still goes through Insert, which accepts it as the end.
        if (this.itemIndex < 0 || this.itemIndex > items!.Count)
        {
            items.Add((HistoryItem)this.item);
            return new RemoveAtMementos.RemoveAtIndexMemento(this.tabIndex, items.Count - 1);
        }

        items.Insert(this.itemIndex, (HistoryItem)this.item);
        return memento;
    }
}
