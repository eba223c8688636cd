using HistoryEditor;
using HistoryEditor.Mementos;

namespace NeverDeleteMementos;

using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Memento;

/// <summary>Never delete history memento.</summary>
/// <seealso cref="HistoryMemento" />
internal class NeverDeleteMemento : HistoryMemento
{

    /// <summary>The value to apply.</summary>
    private bool neverDelete;

    /// <summary>The index of the active tab.</summary>
    private int tabIndex;

    /// <summary>The history item index.</summary>
    private int itemIndex;

    /// <summary>Initializes a new instance of the <see cref="NeverDeleteMemento" /> class.</summary>
    /// <param name="tabIndex">The active tab index.</param>
    /// <param name="neverDelete">If we should disable or enable.</param>
    public NeverDeleteMemento(int tabIndex, bool neverDelete)
    {
        this.tabIndex = tabIndex;
        this.neverDelete = neverDelete;
        // An item index of -1 means the target entry at tabIndex is itself the HistoryItem rather
        // than a DataGrid.
        this.itemIndex = -1;
    }

    /// <summary>Initializes a new instance of the <see cref="NeverDeleteMemento" /> class.</summary>
    /// <param name="tabIndex">The active tab index.</param>
    /// <param name="itemIndex">The index of the history item.</param>
    /// <param name="neverDelete">If we should disable or enable.</param>
    public NeverDeleteMemento(int tabIndex, int itemIndex, bool neverDelete)
    {
        this.tabIndex = tabIndex;
        this.itemIndex = itemIndex;
        this.neverDelete = neverDelete;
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

        // The current flag is captured before it is overwritten, so the returned memento sets it
        // back. It keeps the same indices, so undo and redo address the same item.
        var  memento = new NeverDeleteMemento(this.tabIndex, this.itemIndex, item.NeverDeleteHistory);
        item.NeverDeleteHistory = this.neverDelete;
        return memento;
    }
}
