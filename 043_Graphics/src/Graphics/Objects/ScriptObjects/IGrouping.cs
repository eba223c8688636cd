using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a grouping: its size and the script views of its children.
    /// </summary>
    public interface IGrouping : IAbstractGObjectRotatable
    {
        List<IAbstractGObject> Children { get; }
    }
}
