/*
 * Wraps a GEllipse for scripts by handing it to the rotatable script base, adding no members of
 * its own.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using RotatableScripts;

namespace ScriptShapes
{
    internal class ScriptEllipse : ScriptRotatableObject, IEllipse, IAbstractGObjectRotatable, IAbstractGObject
    {
        private object _gObject;
        public ScriptEllipse(GEllipse instance) : base(instance)
        {
            this._gObject = instance;
        }
    }
}
