/*
 * Undoes or redoes a change to a rotatable object's display angle. Restore reads the angle now
 * shown and wraps it in a new memento as the inverse. It then writes the stored angle and returns
 * that inverse, so restoring the pair back and forth swaps the two angles.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

namespace AngleMementos;

internal class AngleMemento : GraphicsMemento
{
    double _angle;
    int _index;
    string _childName;

    public AngleMemento(int index, double angle)
    {
        _index = index;
        _angle = angle;
    }

    public AngleMemento(int index, string childName, double angle)
    {
        _index = index;
        _angle = angle;
        _childName = childName;
    }

    public override IMemento<List<object>> Restore(List<object> target)
    {
        // _index picks the entry in the target list; the child name is only used when that entry
        // is a grouping.
        IGraphicObject graphicObject = (IGraphicObject)target[_index];
        if (graphicObject is GGrouping grouping && !string.IsNullOrEmpty(_childName))
            graphicObject = grouping.FindChildByName(_childName);

        AbstractGObjectWithActionRotatable rotatable = (AbstractGObjectWithActionRotatable)graphicObject;
        GPropEditDouble displayAngle = rotatable.GAngle.DisplayAngle;

        IMemento<List<object>> inverse;
        // The inverse keeps the same addressing. For example, with 45 stored and 90 shown, Restore
        // sets 45 and returns a memento holding 90.
        if (string.IsNullOrEmpty(_childName))
            inverse = new AngleMemento(_index, displayAngle.Value);
        else
            inverse = new AngleMemento(_index, _childName, displayAngle.Value);

        rotatable.GAngle.DisplayAngle.InUndoRedo = true;
        rotatable.GAngle.DisplayAngle.Value = _angle;
        rotatable.GAngle.DisplayAngle.InUndoRedo = false;

        return inverse;
    }
}
