using System.Runtime.Serialization;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GRadioButton
    {
        [DataMember(Name = "NumberOfDecimals")]
        private GNumberOfDecimals NumberOfDecimals2;

        [OrderCategory(9)]
        [AttributeTooltip("PropertyGrid_Config_NumberOfDecimals")]
        [AttributeDisplayName("DisplayName_NumberOfDecimals")]
        [AttributeDescription("Description_NumberOfDecimals")]
        [AttributeCategory("Category_Configuration")]
        public GNumberOfDecimals NumberOfDecimals
        {
            get { return NumberOfDecimals2 ??= new GNumberOfDecimals(); }
            set { NumberOfDecimals2 = value; }
        }

        /// <summary>
        /// True when the expression names a tag ('@') or a screen tag ('#'), whose value is
        /// shown with the number of decimals.
        /// </summary>
        public bool NeedCheckDecimals
        {
            get { return Expression.Expr.StartsWith('@') ? true : Expression.Expr.StartsWith('#'); }
        }

        /// <summary>
        /// A tag of the expression changed: the subscriptions are renewed and the checked state
        /// is worked out again.
        /// </summary>
        public void ProcessEvent(IEvent ev)
        {
            if (!string.IsNullOrEmpty(Expression.Expr))
            {
                base.Subscribe(_engine, false);
                base.Subscribe(_engine, true);
                UpdateRadioButton();
            }
        }
    }
}
