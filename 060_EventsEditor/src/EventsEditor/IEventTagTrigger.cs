/*
 * Extends IEvent with a tag trigger string and a matching ILogicalExpr property.
 */
using Kernel.Logic;

namespace EventsEditor
{
    public interface IEventTagTrigger : IEvent
    {
        string TagTrigger { get; set; }
        ILogicalExpr TagTriggerExpression { get; set; }
    }
}
