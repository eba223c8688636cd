#pragma warning disable 1591

namespace ConfigSuite.AttributeHelper
{
    /// <summary>
    /// Attribute que informa se o tipo deve ser exibido como uma categoria no PropertyGrid do ConfigSuite.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public class IsChildCategorized : System.Attribute
    {
        // member fields 
        private bool m_show;

        /// <summary>
        /// Lets a property state explicitly whether its type is shown as its own category.
        /// </summary>
        public IsChildCategorized(bool show)
        {
            m_show = show;
        }
        
        /// <summary>
        /// Using the attribute without an argument means the type is shown as a category.
        /// </summary>
        public IsChildCategorized()
        {
            m_show = true;
        }
        
        public bool Show
        {
            get { return m_show; }
            set { m_show = value; }
        }
    }
}
