using HistoryEditor;
using HistoryEditor.Mementos;

namespace DaysToKeepMementos;

using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Memento;

/// <summary>The days to keep memento.</summary>
/// <seealso cref="HistoryMemento" />
internal class DaysToKeepMemento : HistoryMemento
{

    /// <summary>The value to apply.</summary>
    private int daysToKeep;

    /// <summary>The index of the active tab.</summary>
    private int tabIndex;

    /// <summary>The history item index.</summary>
    private int itemIndex;

    /// <summary>Initializes a new instance of the <see cref="DaysToKeepMemento" /> class.</summary>
    /// <param name="tabIndex">The index of the active tab.</param>
    /// <param name="daysToKeep">The new days to keep.</param>
    public DaysToKeepMemento(int tabIndex, int daysToKeep)
    {
        this.daysToKeep = daysToKeep;
        this.tabIndex = tabIndex;
        // An item index of -1 means the target entry at tabIndex is itself the HistoryItem rather
        // than a DataGrid.
        this.itemIndex = -1;
    }

    /// <summary>Initializes a new instance of the <see cref="DaysToKeepMemento" /> class.</summary>
    /// <param name="tabIndex">The index of the active tab.</param>
    /// <param name="itemIndex">The history item index.</param>
    /// <param name="daysToKeep">The new days to keep.</param>
    public DaysToKeepMemento(int tabIndex, int itemIndex, int daysToKeep)
    {
        this.daysToKeep = daysToKeep;
        this.tabIndex = tabIndex;
        this.itemIndex = itemIndex;
    }

    /// <inheritdoc />
    public override IMemento<ArrayList> Restore(ArrayList target)
    {
        HistoryItem item;
        // With a non-negative index the item is found by position in the grid's list. Otherwise
        // the target entry is cast to the item.
        if (this.itemIndex >= 0)
        {
            item = ((target[this.tabIndex] as DataGrid)!.ItemsSource as IList<HistoryItem>)![this.itemIndex];
        }
        else
        {
            item = target[this.tabIndex] as HistoryItem;
        }

        // The old day count is saved before the new one is applied. For example, changing 30 to 7
        // returns a memento that sets 30 back, at the same indices.
        var  memento = new DaysToKeepMemento(this.tabIndex, this.itemIndex, item.DaysToKeep);
        item.DaysToKeep = this.daysToKeep;
        return memento;
    }
}
