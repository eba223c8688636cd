using HistoryEditor;
using HistoryEditor.Mementos;

namespace HistoryMementos;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Memento;

/// <summary>Remove item memento.</summary>
/// <seealso cref="HistoryMemento" />
internal class RemoveItemMemento : HistoryMemento
{

    /// <summary>The index of the active tab.</summary>
    private int tabIndex;

    /// <summary>The item to remove.</summary>
    private object item;

    /// <summary>Initializes a new instance of the <see cref="RemoveItemMemento" /> class.</summary>
    /// <param name="tabIndex">The index of the active tab.</param>
    /// <param name="item">The item to remove.</param>
    public RemoveItemMemento(int tabIndex, HistoryItem item)
    {
        this.item = item;
        this.tabIndex = tabIndex;
    }

    /// <inheritdoc />
    public override IMemento<ArrayList> Restore(ArrayList target)
    {
        var items = ((target[this.tabIndex] as DataGrid)!.ItemsSource) as IList<HistoryItem>;
        // The index is read before Remove, because once the item is gone IndexOf returns -1. The
        // returned memento puts the item back at its old position.
        var memento = new InsertItemMementos.InsertItemMemento(this.tabIndex, items.IndexOf((HistoryItem)this.item), (HistoryItem)this.item);
        // Remove takes out only the first entry equal to the item.
        items.Remove((HistoryItem)this.item);
        return memento;
    }
}
