using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GTextBox
    {
        /// <summary>
        /// A tag of the expression changed: the subscriptions are renewed and the text is built
        /// again (as the label does).
        /// </summary>
        public void ProcessEvent(IEvent ev)
        {
            if (!string.IsNullOrEmpty(Expression.Expr))
            {
                base.Subscribe(_engine, false);
                base.Subscribe(_engine, true);
                UpdateText();
            }
        }
    }
}
