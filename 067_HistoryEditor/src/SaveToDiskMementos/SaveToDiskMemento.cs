using HistoryEditor;
using HistoryEditor.Mementos;

namespace SaveToDiskMementos;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;
using Memento;

/// <summary>The saved to disk memento.</summary>
/// <seealso cref="HistoryMemento" />
internal class SaveToDiskMemento : HistoryMemento
{

    /// <summary>The value to apply.</summary>
    private bool saveToDisk;

    /// <summary>Index of the active tab.</summary>
    private int tabIndex;

    /// <summary>The history item index.</summary>
    private int itemIndex;

    /// <summary>Initializes a new instance of the <see cref="SaveToDiskMemento" /> class.</summary>
    /// <param name="tabIndex">The active tab index.</param>
    /// <param name="saveToDisk">If we should disable or enable save to disk.</param>
    public SaveToDiskMemento(int tabIndex, bool saveToDisk)
    {
        this.saveToDisk = saveToDisk;
        this.tabIndex = tabIndex;
        // An item index of -1 means the target entry at tabIndex is itself the HistoryItem rather
        // than a DataGrid.
        this.itemIndex = -1;
    }

    /// <summary>Initializes a new instance of the <see cref="SaveToDiskMemento" /> class.</summary>
    /// <param name="tabIndex">The index of the active tab.</param>
    /// <param name="itemIndex">The history item index.</param>
    /// <param name="saveToDisk">If we should disable or enable save to disk.</param>
    public SaveToDiskMemento(int tabIndex, int itemIndex, bool saveToDisk)
    {
        this.saveToDisk = saveToDisk;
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

        // The current flag is read before it is replaced, so the returned memento restores it.
        // Passing the same indices keeps undo and redo on the same item.
        var memento = new SaveToDiskMemento(this.tabIndex, this.itemIndex, item.SaveToDisk);
        item.SaveToDisk = this.saveToDisk;
        return memento;
    }
}
