using System.ComponentModel;

namespace Graphics.Objects
{
    /// <summary>
    /// A change of a property that comes from an object held in it: which sub-property and
    /// which child object changed, and what changed in that child.
    /// </summary>
    public class PHIPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public PHIPropertyChangedEventArgs(string propertyName, string subPropertyName, object childObject, string childPropertyName)
            : base(propertyName)
        {
            SubPropertyName = subPropertyName;
            ChildObject = childObject;
            ChildPropertyName = childPropertyName;
        }

        public string SubPropertyName { get; }

        public object ChildObject { get; }

        public string ChildPropertyName { get; }
    }
}
