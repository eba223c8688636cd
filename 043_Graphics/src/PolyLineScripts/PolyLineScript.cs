/*
 * Presents a GPolyLine to scripts as IPolyLine, with all behaviour inherited from
 * ScriptRotatableObject.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

namespace PolyLineScripts;
internal class PolyLineScript : ScriptRotatableObject, IPolyLine
{
    private AbstractGObject _component;

    public PolyLineScript(GPolyLine component) : base(component) => _component = component;
}
