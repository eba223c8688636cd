/*
 * Drives a condition event from a logical expression. CheckCondition evaluates the expression,
 * caches the last result and adds or removes this engine in the shared EvEngine.ConditionTrue
 * collection only when that result changes. Subscription and logic registration forward the
 * expression to the engine alongside the base work, so the expression is tracked exactly as long
 * as the event is.
 */
using Kernel.Engine;
using Kernel.Logic;
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;

namespace ConditionEngines;

internal class ConditionEngine : AbstractEventEngine
{
    public bool ConditionResult;

    public ConditionEngine(EventCondition e, EventsDocument o, int s)
        : base(e, o, s)
    {
        // Starting from false means the first true evaluation counts as a change and registers the
        // engine.
        SetConditionResult(false);
    }

    public ILogicalExpr GetConditionExpression()
    {
        return ((EventCondition)_ev).ConditionTriggerExpression;
    }

    public bool GetConditionResultValue()
    {
        return ConditionResult;
    }

    public void SetConditionResult(bool e)
    {
        ConditionResult = e;
    }

    /// <summary>
    ///     Type of event
    /// </summary>
    public EnumEventType GetConditionEventType()
    {
        return EnumEventType.Condition;
    }

    public override bool CheckCondition()
    {
        // With no expression there is nothing to evaluate, so the cached result is returned
        // unchanged.
        if (GetConditionExpression() == null)
            return GetConditionResultValue();

        var cond = GetConditionExpression().Execute<bool>(null);
        // An unchanged result skips the add or remove, so repeated true evaluations do not touch
        // ConditionTrue again.
        if (cond == GetConditionResultValue())
            return GetConditionResultValue();

        if (cond)
            EvEngine.ConditionTrue.Add(this);
        else
            EvEngine.ConditionTrue.Remove(this);

        SetConditionResult(cond);
        return GetConditionResultValue();
    }

    public override void Subscribe(IEngine e, object o, int s, bool t)
    {
        base.Subscribe(e, o, s, t);
        if (GetConditionExpression() != null) (GetConditionExpression()).Subscribe(e, o, s, t);
    }
    
    public override void AddLogics()
    {
        base.AddLogics();
        if (GetConditionExpression() != null) EvEngine.Logics.Units.Add(GetConditionExpression());
    }

    public override void RemoveLogics()
    {
        base.RemoveLogics();
        if (GetConditionExpression() != null) EvEngine.Logics.Units.Remove(GetConditionExpression());
    }

    public override string ReasonExecuted => ConfigSuite.Internationalization.StringTable.Trigger_Reason_Condition + GetConditionExpression().SourceCode;
}
