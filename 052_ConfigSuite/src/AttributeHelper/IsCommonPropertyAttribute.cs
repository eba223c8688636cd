#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper
{
    /// <summary>
    /// Marks a property of a multi-selection editor object whose common-property flag is kept but
    /// whose value is not copied between the selected objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class IsCommonPropertyAttribute : System.Attribute
    {
    }
}
