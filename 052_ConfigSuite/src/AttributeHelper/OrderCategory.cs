#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper
{
    /// <summary>
    /// Display order of a property inside its category of the property grid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, Inherited = true)]
    public class OrderCategory : System.Attribute
    {
        public OrderCategory(int order)
        {
            Order = order;
        }

        public OrderCategory(CategoryIndex index) : this((int)index)
        {
        }

        public int Order { get; }
    }
}
