using System.Runtime.Serialization;

namespace Graphics.Objects
{
    /// <summary>
    /// Base of the screen objects that take no mouse actions or hot keys (alarm viewers, charts,
    /// hosted .NET controls): everything of AbstractGObject, nothing more.
    /// </summary>
    [DataContract(Name = "AbstractGObjectWithoutAction", Namespace = "Graphics.Objects")]
    public abstract class AbstractGObjectWithoutAction : AbstractGObject
    {
    }
}
