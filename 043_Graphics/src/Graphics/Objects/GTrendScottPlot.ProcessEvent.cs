/*
 * Routes tag events to the trend plot's date range, ignoring them after disposal or when the
 * payload is not a tag property.
 */
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class GTrendScottPlot : AbstractGObjectWithoutAction, IEventHandler
    {
        public void ProcessEvent(IEvent ev)
        {
            if (disposed)
            {
                return;
            }
            ITagProperty tagProperty = ev.Info as ITagProperty;
            if (tagProperty == null)
            {
                return;
            }
            // Aux values other than these two keys are silently ignored, and the string comparison
            // is exact and case-sensitive.
            if (ev.Aux == "TagInitialDate")
            {
                UpdateStartDate(tagProperty.ValueDateTime);
            }
            else if (ev.Aux == "TagEndDate")
            {
                UpdateEndDate(tagProperty.ValueDateTime);
            }
        }
    }
}
