/*
 * Exposes a GNetControl to scripts as INetControl, adding nothing beyond the base script object.
 */
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;

namespace NetControlScripts
{
    internal class NetControlScript : ScriptAbstracGObject, INetControl
    {
        public NetControlScript(GNetControl component) : base(component)
        {

        }
    }
}
