/*
 * Adds one read-write string Password property to the INetControl contract.
 */
using Graphics.Objects;

namespace Graphics.Objects.ScriptObjects
{
    public interface INetControl4 : INetControl
    {
        string Password { get;set; }
    }
}
