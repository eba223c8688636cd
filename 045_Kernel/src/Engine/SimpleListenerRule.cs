/*
 * Listener rules decide whether a tag or dynamic vector passes. The base rule stores a name and
 * value and accepts everything, while the comm rule accepts only items whose comm URI server
 * equals the rule value's text.
 */
using System.CodeDom.Compiler;

using Kernel.Tag;

namespace Kernel.Engine
{
    #region AbstractListenerRule

    public class AbstractListenerRule : IListenerRule
    {
        private string name;
        private object val;

        public AbstractListenerRule(string name, object value)
        {
            this.name = name;
            this.val = value;
        }

        public string Name
        {
            get { return name; }
        }
        public object Value
        {
            get { return val; }
        }
        /// <summary>
        /// Both virtual defaults return true, so a subclass that overrides neither overload matches
        /// every item.
        /// </summary>
        public virtual bool IsValid(ITag tag)
        {
            return true;
        }

        public virtual bool IsValid(DynamicVector tag)
        {
            return true;
        }
    }
    #endregion
    
    public class CommListenerRule : AbstractListenerRule
    {
        public CommListenerRule(string name, object value) : base(name, value) { }

        #region IListenerRule Members

        public override bool IsValid(ITag tag)
        {
            // String == compares ordinally and case-sensitively, so "PLC1" against "plc1" fails. A
            // null Value, tag or CommUri throws instead of returning false.
            return tag.CommUri.Server == Value.ToString();
        }

        public override bool IsValid(DynamicVector tag)
        {
            return tag.CommUri.Server == Value.ToString();
        }


        #endregion
    }
}
