/*
 * Evaluates an EventCondition's logical expression and caches whether it holds. CheckCondition
 * re-runs the expression and acts only when the result differs from the cache: it adds the engine
 * to EvEngine.ConditionTrue when the result turns true and removes it when it turns false.
 * Subscribe, AddLogics and RemoveLogics run the base version first, then pass on the trigger
 * expression, skipping that step when there is none.
 */
using System;
using System.Collections.Generic;
using EventsEditor;
using EventsEditor.EventKernel;
using EventsEngine;
using Kernel.Logic;

namespace ConditionEngines
{
    using ConfigSuite;

    class ConditionEventEngine : AbstractEventEngine
    {
        /// <summary>
        /// Backing value for IsConditionMet; the constructor sets it to false.
        /// </summary>
        public bool ConditionMet;

        public ConditionEventEngine(EventCondition t_condEv, EventsDocument t_owner, int t_evID) : base(t_condEv, t_owner, t_evID)
        {
            IsConditionMet = false;
        }

        public ILogicalExpr TriggerExpression { get { return (_ev as EventCondition).ConditionTriggerExpression; } }

        public bool IsConditionMet { get { return ConditionMet; } set { ConditionMet = value; } }

        public EnumEventType EngineType
        {
            get { return EnumEventType.Condition; }
        }

        /// <summary>
        /// With no expression, the cached value is returned unchanged. Example: the cache is false
        /// and the expression now yields true, so the engine is added to ConditionTrue, the cache
        /// becomes true and true is returned. A later true result returns true without a second
        /// Add.
        /// </summary>
        public override bool CheckCondition()
        {
            bool oldCond;

            if (TriggerExpression == null)
            {
                if (IsConditionMet)
                    return IsConditionMet;
            }

            if (TriggerExpression != null)
            {
                // Despite its name, oldCond holds the freshly evaluated result, not the previous
                // one.
                oldCond = TriggerExpression.Execute<bool>(null);

                if (oldCond == IsConditionMet)
                {
                    if (IsConditionMet)
                        return IsConditionMet;
                }
                else
                {
                    // Removal happens only when the result has just turned false.
                    if (!oldCond)
                        EvEngine.ConditionTrue.Remove(this);
                    
                    IsConditionMet = oldCond;

                    if (IsConditionMet)
                        EvEngine.ConditionTrue.Add(this);

                    return IsConditionMet;
                }
            }

            return IsConditionMet;
        }

        public override void Subscribe(Kernel.Engine.IEngine t_engine, object t_customObj, int t_engCounter, bool isInterval)
        {
            base.Subscribe(t_engine, t_customObj, t_engCounter, isInterval);
            if (TriggerExpression != null) TriggerExpression.Subscribe(t_engine, t_customObj, t_engCounter, isInterval);
        }

        public override void AddLogics()
        {
            base.AddLogics();
            if (TriggerExpression == null) return;
            // The expression is registered as its own logic unit, alongside whatever the base
            // method adds.
            EvEngine.Logics.Units.Add(TriggerExpression);
        }

        public override void RemoveLogics()
        {
            base.RemoveLogics();
            if (TriggerExpression == null) return;
            EvEngine.Logics.Units.Remove(TriggerExpression);
        }

        public override string ReasonExecuted
        {
            // The expression's source text serves as the explanation for the firing.
            get { return Internationalization.StringTable.Trigger_Reason_Condition + TriggerExpression.SourceCode; }
        }
    }
}
