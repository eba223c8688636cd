/*
 * Undoes or redoes a change to a button's toggle-button flag. Restore captures the current boolean
 * in an inverse memento, writes the stored one, and returns the inverse. For example, with false
 * stored and true shown, Restore sets false and returns a memento holding true.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

namespace ToggleMementos;

internal class ToggleButtonMemento : GraphicsMemento
{
    bool _toggle;
    int _index;
    string _childName;

    public ToggleButtonMemento(int index, bool toggle)
    {
        _index = index;
        _toggle = toggle;
    }

    public ToggleButtonMemento(int index, string childName, bool toggle)
    {
        _index = index;
        _toggle = toggle;
        _childName = childName;
    }

    public override IMemento<List<object>> Restore(List<object> target)
    {
        IGraphicObject graphicObject = (IGraphicObject)target[_index];
        if (graphicObject is GGrouping grouping && !string.IsNullOrEmpty(_childName))
            graphicObject = grouping.FindChildByName(_childName);

        // The resolved object is cast to GButton, which throws if it is some other graphic object.
        GButton button = (GButton)graphicObject;
        GPropBool toggleButton = button.ButtonToggleButton.ToggleButton;

        // The inverse keeps the child name when one was given, so it reaches the same nested
        // button.
        IMemento<List<object>> inverse;
        if (string.IsNullOrEmpty(_childName))
            inverse = new ToggleButtonMemento(_index, toggleButton.Value);
        else
            inverse = new ToggleButtonMemento(_index, _childName, toggleButton.Value);

        // InUndoRedo marks only this write as coming from undo or redo.
        button.ButtonToggleButton.ToggleButton.InUndoRedo = true;
        button.ButtonToggleButton.ToggleButton.Value = _toggle;
        button.ButtonToggleButton.ToggleButton.InUndoRedo = false;

        return inverse;
    }
}
