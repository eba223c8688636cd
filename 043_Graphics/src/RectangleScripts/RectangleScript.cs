/*
 * Presents a GRectangle to scripts as IRectangle, with all behaviour inherited from
 * ScriptRotatableObject.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

namespace RectangleScripts;
internal class RectangleScript : ScriptRotatableObject, IRectangle
{
    private AbstractGObject _component;

    public RectangleScript(GRectangle component) : base(component) => _component = component;
}
