/*
 * Undoes or redoes a change to a button's ButtonType combo selection. Restore saves the current
 * selected index in an inverse memento, sets the stored index, and returns the inverse. Restoring
 * that inverse puts the old index back.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

namespace ComboMementos2;

internal class ComboBoxMemento : GraphicsMemento
{
    int _index;
    string _childName;
    int _selectedIndex;

    public ComboBoxMemento(int index, int selectedIndex)
    {
        _index = index;
        _selectedIndex = selectedIndex;
    }

    public ComboBoxMemento(int index, string childName, int selectedIndex)
    {
        _index = index;
        _childName = childName;
        _selectedIndex = selectedIndex;
    }

    public override IMemento<List<object>> Restore(List<object> target)
    {
        IGraphicObject graphicObject = (IGraphicObject)target[_index];
        if (graphicObject is GGrouping grouping && !string.IsNullOrEmpty(_childName))
            graphicObject = grouping.FindChildByName(_childName);

        // The resolved object must be a GButton; any other graphic object makes this cast throw.
        GPropCombo buttonType = ((GButton)graphicObject).ButtonType;

        IMemento<List<object>> inverse;
        if (string.IsNullOrEmpty(_childName))
            inverse = new ComboBoxMemento(_index, buttonType.SelectedIndex);
        else
            inverse = new ComboBoxMemento(_index, _childName, buttonType.SelectedIndex);

        // The flag brackets only this assignment. For example, with 2 stored and 0 selected,
        // Restore sets 2 and returns a memento holding 0.
        buttonType.InUndoRedo = true;
        buttonType.SelectedIndex = _selectedIndex;
        buttonType.InUndoRedo = false;

        return inverse;
    }
}
