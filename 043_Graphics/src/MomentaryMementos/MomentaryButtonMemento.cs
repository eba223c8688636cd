/*
 * Undoes or redoes a change to a button's momentary settings as one unit: the momentary flag, its
 * tag, and the pressed and not-pressed expressions. Restore captures all four current values in an
 * inverse memento and writes the four stored values. It returns the inverse so the whole group can
 * be switched back together.
 */
using System.Collections.Generic;

using Graphics.Mementos;
using Graphics.Objects;
using Graphics.Objects.Properties;

using Memento;

namespace MomentaryMementos;

internal class MomentaryButtonMemento : GraphicsMemento
{
    bool _momentary;
    string _tag;
    string _pressed;
    string _notPressed;
    int _index;
    string _childName;

    /// <summary>
    /// Holds the four settings for a top-level list entry; the other constructor adds a child name
    /// to reach an object inside a grouping.
    /// </summary>
    public MomentaryButtonMemento(int index, bool momentary, string tag, string pressed, string notPressed)
    {
        _index = index;
        _momentary = momentary;
        _tag = tag;
        _pressed = pressed;
        _notPressed = notPressed;
    }

    public MomentaryButtonMemento(int index, string childName, bool momentary, string tag, string pressed, string notPressed)
    {
        _index = index;
        _momentary = momentary;
        _childName = childName;
        _tag = tag;
        _pressed = pressed;
        _notPressed = notPressed;
    }

    public override IMemento<List<object>> Restore(List<object> target)
    {
        IGraphicObject graphicObject = (IGraphicObject)target[_index];
        if (graphicObject is GGrouping grouping && !string.IsNullOrEmpty(_childName))
            graphicObject = grouping.FindChildByName(_childName);

        GButton button = (GButton)graphicObject;
        GButtonMomentaryButton momentaryButton = button.ButtonMomentaryButton;

        // Both branches snapshot all four values before any is overwritten, so the inverse holds
        // the complete earlier state.
        IMemento<List<object>> inverse;
        if (string.IsNullOrEmpty(_childName))
            inverse = new MomentaryButtonMemento(_index, momentaryButton.MomentaryButton.Value, momentaryButton.Tag.Tag, momentaryButton.Pressed.Expression, momentaryButton.NotPressed.Expression);
        else
            inverse = new MomentaryButtonMemento(_index, _childName, momentaryButton.MomentaryButton.Value, momentaryButton.Tag.Tag, momentaryButton.Pressed.Expression, momentaryButton.NotPressed.Expression);

        // The stored values are written in the order flag, tag, pressed expression, not-pressed
        // expression.
        button.ButtonMomentaryButton.MomentaryButton.Value = _momentary;
        button.ButtonMomentaryButton.Tag.Tag = _tag;
        button.ButtonMomentaryButton.Pressed.Expression = _pressed;
        button.ButtonMomentaryButton.NotPressed.Expression = _notPressed;

        return inverse;
    }
}
