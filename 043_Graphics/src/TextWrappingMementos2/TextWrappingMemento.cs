/*
 * Undoes or redoes a change to a button's text wrapping selection, kept as an index. Restore reads
 * the current index into an inverse memento, applies the stored index, and returns the inverse, so
 * each call swaps the two values.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

using Memento;

namespace TextWrappingMementos2;

internal class TextWrappingMemento : GraphicsMemento
{
    int _selectedIndex;
    int _index;
    string _childName;

    public TextWrappingMemento(int index, int selectedIndex)
    {
        _index = index;
        _selectedIndex = selectedIndex;
    }

    public TextWrappingMemento(int index, string childName, int selectedIndex)
    {
        _index = index;
        _selectedIndex = selectedIndex;
        _childName = childName;
    }

    public override IMemento<List<object>> Restore(List<object> target)
    {
        // When _childName is set and the entry at _index is a grouping, the named child is the
        // object that gets changed.
        IGraphicObject graphicObject = (IGraphicObject)target[_index];
        if (graphicObject is GGrouping grouping && !string.IsNullOrEmpty(_childName))
            graphicObject = grouping.FindChildByName(_childName);

        GButton button = (GButton)graphicObject;
        int currentIndex = button.TextWrapping.SelectedIndex;

        IMemento<List<object>> inverse;
        if (string.IsNullOrEmpty(_childName))
            inverse = new TextWrappingMemento(_index, currentIndex);
        else
            inverse = new TextWrappingMemento(_index, _childName, currentIndex);

        // InUndoRedo is set only for this assignment and cleared right after it.
        button.TextWrapping.InUndoRedo = true;
        button.TextWrapping.SelectedIndex = _selectedIndex;
        button.TextWrapping.InUndoRedo = false;

        return inverse;
    }
}
