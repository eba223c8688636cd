#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper
{
    /// <summary>
    /// Display order of a property among the others of the property grid (read by the editors'
    /// PropertyWrapper); a property may carry it beside its OrderCategory.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class OrderAttribute : System.Attribute
    {
        public OrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
