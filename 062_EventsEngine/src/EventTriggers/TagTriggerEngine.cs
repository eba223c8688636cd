/*
 * Runs an event driven by a tag trigger expression on top of the generic event engine. The
 * expression taken from the EventTagTrigger is subscribed after the base subscription. It is added
 * to or removed from the global logic unit list along with the base logics, each step skipped when
 * no expression is set.
 */
using Kernel.Engine;
using Kernel.Logic;
using EventsEditor;
using EventsEditor.EventKernel;
using ConfigSuite.Internationalization;

namespace EventTriggers
{
    class TagTriggerEngine :
        EventsEngine.AbstractEventEngine
    {
        public TagTriggerEngine(EventsEditor.EventKernel.EventTagTrigger e,  EventsEditor.EventsDocument o,  int s): base(e,o,s)
        {
        }

        public Kernel.Logic.ILogicalExpr GetTriggerExpression()
        {
            return ((EventTagTrigger)_ev).TagTriggerExpression;
        }

        public EnumEventType GetEventType()
        {
            return EnumEventType.Trigger;
        }

        /// <summary>
        /// Always true, so this engine adds no condition of its own.
        /// </summary>
        public override bool CheckCondition()
        {
            return true;
        }

        public override void Subscribe(
           IEngine e,
           object o,
           int s,
           bool t
           )
        {
            base.Subscribe(
          e,
          o,
          s,
          t);
                   if(GetTriggerExpression()!=null)
                   GetTriggerExpression().Subscribe(e, o, s, t);
        }

              public override void  AddLogics()
              {
                     base.AddLogics();
                     if(GetTriggerExpression()!=null)
                     EventsEngine.EvEngine.Logics.Units.Add(GetTriggerExpression());
              }

              public override void RemoveLogics()
              {
                     base.RemoveLogics();
                     if(GetTriggerExpression()!=null)
                     EventsEngine.EvEngine.Logics.Units.Remove(GetTriggerExpression());
              }


      public override string ReasonExecuted
      {
          get
          {
              string _reason = GetTriggerExpression().SourceCode;
              if (_reason.StartsWith('@'.ToString()))
                  _reason = _reason.Substring(1);
              return StringTable.Trigger_Reason_Trigger + _reason;
          }
      }
    }
}
