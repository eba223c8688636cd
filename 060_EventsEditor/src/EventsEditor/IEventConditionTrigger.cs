/*
 * Extends IEvent with a condition string and a matching ILogicalExpr property.
 */
using Kernel.Logic;

namespace EventsEditor
{
    public interface IEventConditionTrigger : IEvent
    {
        string ConditionTrigger { get; set; }
        ILogicalExpr ConditionTriggerExpression { get; set; }
    }
}
