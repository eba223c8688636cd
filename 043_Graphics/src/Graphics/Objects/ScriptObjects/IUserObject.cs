using System.Collections.Generic;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a user object: its size and the script views of its children.
    /// </summary>
    public interface IUserObject : IAbstractGObjectRotatable
    {
        List<IAbstractGObject> Children { get; }
    }
}
