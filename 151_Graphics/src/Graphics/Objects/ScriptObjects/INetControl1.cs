/*
 * Adds one read-write integer Value property to the INetControl contract.
 */
using Graphics.Objects;

namespace Graphics.Objects.ScriptObjects
{
    public interface INetControl1 : INetControl
    {
        int Value { get; set;  }
    }
}
