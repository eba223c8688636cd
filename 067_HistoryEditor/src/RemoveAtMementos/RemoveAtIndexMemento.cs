using HistoryEditor;
using HistoryEditor.Mementos;

namespace RemoveAtMementos;

using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Memento;

/// <summary>Remove at index memento.</summary>
/// <seealso cref="HistoryMemento" />
internal class RemoveAtIndexMemento : HistoryMemento
{

    /// <summary>The index of the active tab.</summary>
    private int tabIndex;

    /// <summary>The item index.</summary>
    private int itemIndex;

    /// <summary>Initializes a new instance of the <see cref="RemoveAtIndexMemento" /> class.</summary>
    /// <param name="tabIndex">The index of the active tab.</param>
    /// <param name="itemIndex">The item index.</param>
    public RemoveAtIndexMemento(int tabIndex, int itemIndex)
    {
        // The inverse insert memento is created with these same indices.
        this.tabIndex = tabIndex;
        this.itemIndex = itemIndex;
    }

    /// <inheritdoc />
    public override IMemento<ArrayList> Restore(ArrayList target)
    {
        // The tab index selects a DataGrid in the target list, and its ItemsSource is the list
        // that gets edited in place.
        var items = ((target[this.tabIndex] as DataGrid)!.ItemsSource) as IList<HistoryItem>;
        HistoryItem item = null;
        if (items!.Count > this.itemIndex)
        {
            item = items[this.itemIndex];
        }
        else
        {
            this.itemIndex = items.Count - 1;
            item = items[this.itemIndex];
        }

        // The inverse is built before removal, so undoing this step inserts the same item back at
        // the same index.
        var memento = new InsertItemMementos.InsertItemMemento(this.tabIndex, this.itemIndex, item);
        items.RemoveAt(this.itemIndex);
        return memento;
    }
}
