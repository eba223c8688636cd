/*
 * Event engine for a tag trigger that wires the trigger's logical expression into the engine
 * alongside the base event handling. Subscribe, AddLogics and RemoveLogics each call the base
 * implementation first and then pass on to the expression, which is cast to ILogicalUnit and
 * registered in EvEngine.Logics.Units. Each of these steps is skipped when no expression is set.
 */
using System;
using ConfigSuite.Internationalization;
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;
using Kernel.Engine;
using Kernel.Logic;

namespace TagEngines
{
    internal class TagTriggerEngine : AbstractEventEngine
    {
        public TagTriggerEngine(EventTagTrigger e, EventsDocument o, int s) : base(e, o, s)
        {
            // No Code
        }

        public ILogicalExpr GetTriggerExpression()
        {
            return ((EventTagTrigger)_ev).TagTriggerExpression;
        }

        public EnumEventType GetEventType()
        {
            return EnumEventType.EvEngineTrigger;
        }

        public override bool CheckCondition()
        {
            // Adds no condition of its own, so this engine always reports its condition as met.
            return true;
        }

        public override void Subscribe(IEngine                       e,
                                       object o, int               s,
                                       bool   t)
        {
            base.Subscribe(e, o, s, t);
            if (GetTriggerExpression() == null)
                return;
            ((ILogicalUnit)GetTriggerExpression()).Subscribe(e, o, s, t);
        }

        public override void AddLogics()
        {
            base.AddLogics();
            if (GetTriggerExpression() != null)
                EvEngine.Logics.Units.Add((ILogicalUnit)GetTriggerExpression());
        }

        public override void RemoveLogics()
        {
            base.RemoveLogics();
            if (GetTriggerExpression() != null)
                EvEngine.Logics.Units.Remove((ILogicalUnit)GetTriggerExpression());
        }

        public override string ReasonExecuted
        {
            get
            {
                // Builds the reason from the expression's source code without a leading "@", so
                // "@Tag1 > 5" becomes the localized trigger prefix followed by "Tag1 > 5"; the
                // cast and the SourceCode read need a non-null expression.
                var s = ((ILogicalUnit)GetTriggerExpression()).SourceCode;
                if (s.StartsWith("@"))
                    s = s.Substring(1);
                return StringTable.Trigger_Reason_Trigger + s;
            }
        }
    }
}
