/*
 * Undoes or redoes a change to the RelativeTo selection of a rotatable object's angle, kept as an
 * index. Restore records the current index in an inverse memento, applies the stored index, and
 * returns the inverse so the change can be reversed again.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;

using Memento;

namespace AngleRelativeToMementos2;

internal class RelativeToMemento : GraphicsMemento
{
    int _selectedIndex;
    int _index;
    string _childName;

    public RelativeToMemento(int index, int selectedIndex)
    {
        _index = index;
        _selectedIndex = selectedIndex;
    }

    public RelativeToMemento(int index, string childName, int selectedIndex)
    {
        _index = index;
        _selectedIndex = selectedIndex;
        _childName = childName;
    }

    public override IMemento<List<object>> Restore(List<object> target)
    {
        // A null or empty child name targets the list entry itself. Otherwise, if that entry is a
        // grouping, the child with that name is used instead.
        IGraphicObject graphicObject = (IGraphicObject)target[_index];
        if (graphicObject is GGrouping grouping && !string.IsNullOrEmpty(_childName))
            graphicObject = grouping.FindChildByName(_childName);

        AbstractGObjectWithActionRotatable rotatable = (AbstractGObjectWithActionRotatable)graphicObject;
        int currentIndex = rotatable.GAngle.RelativeTo.SelectedIndex;

        IMemento<List<object>> inverse;
        if (string.IsNullOrEmpty(_childName))
            inverse = new RelativeToMemento(_index, currentIndex);
        else
            inverse = new RelativeToMemento(_index, _childName, currentIndex);

        // InUndoRedo is raised only around this assignment, so the property can tell this change
        // from a user edit. It is lowered again straight after.
        rotatable.GAngle.RelativeTo.InUndoRedo = true;
        rotatable.GAngle.RelativeTo.SelectedIndex = _selectedIndex;
        rotatable.GAngle.RelativeTo.InUndoRedo = false;

        return inverse;
    }
}
