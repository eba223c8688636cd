/*
 * Presents a GPolygon to scripts as IPolygon, with all behaviour inherited from
 * ScriptRotatableObject.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

namespace PolygonScripts;
internal class PolygonScript : ScriptRotatableObject, IPolygon
{
    private AbstractGObject _component;

    public PolygonScript(GPolygon component) : base(component) => _component = component;
}
