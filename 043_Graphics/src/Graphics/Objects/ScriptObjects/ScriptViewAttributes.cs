using System;

namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Marks a script view of which an object has one instance only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SingleAddonAttribute : Attribute
    {
    }

    /// <summary>
    /// Says whether a script view is listed among the screen's script objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DisplayableAttribute : Attribute
    {
        public DisplayableAttribute(bool displayable)
        {
            Displayable = displayable;
        }

        public bool Displayable { get; }
    }
}
