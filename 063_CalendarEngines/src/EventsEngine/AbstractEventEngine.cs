using System;
using Logic = Kernel.Logic;
using tag = Kernel.Tag;
using _default = ConfigSuite.Internationalization.StringTable;
using eventsKernel = EventsEditor.EventKernel;

namespace EventsEngine
{
    /// <summary>
    /// This class is pure abstract and ensures that all <seealso cref="EventsEditor.Event"/>
    /// that need to be run have the correct behaviour. CANNOT be used directly.
    /// </summary>
    public abstract class AbstractEventEngine : IEventEngine
    {
        /// <summary>
        /// This delegate can be implemented by consumers so that the engine will
        /// invoke Execute Service actions to the consumer.
        /// The engine engine expects nothing from the consumer, thid delegate
        /// will be invoked each time the engine execute the ExecuteService action.
        /// </summary>
        /// <param name="ServiceName"></param>
        public delegate void ExecuteService(string ServiceName);
        /// <summary>
        /// This static property allows any consumer of the Engine to receive Execute services executed.
        /// </summary>
        public static event ExecuteService RunService;
        public EventsEditor.IEvent _ev;
        public EventsEditor.EventsDocument _doc;
        public TimeSpan nextEvent;

        /// <summary>
        /// Constructor. This class cannot be inherited directly.
        /// </summary>
        /// <param name="evt">Event object. Available for read and write.</param>
        /// <param name="doc">Document object. Available for read only.</param>
        /// <param name="position">position on eventslist</param>
        public AbstractEventEngine(EventsEditor.IEvent evt, EventsEditor.EventsDocument doc, int position)
        {
                _doc = doc;
                _ev = evt;
                new Kernel.Logic.LogicalFactory();
        }

        #region IEventEngine Members

        /// <summary>
        /// Event Object where the Event Implementation stores it's configuration.
        /// </summary>
        public EventsEditor.IEvent Ev { get { return _ev; } }
        /// <summary>
        /// return the Document Object where the Event is located.
        /// </summary>
        public Editors.IDocument Document { get { return _doc; } }
        /// <summary>
        /// Return the Logical Expression Object where the Event Implementation store
        /// the enabled and the logic expression ContactCode/Q Tags.
        /// </summary>
        public Logic.ILogicalUnit Logic { get { return _ev.LogicalExpression; } }

        /// <summary>
        /// returns the Event Type being implemented.
        /// </summary>
        public EventsEditor.EnumEventType GetType { get { return EventsEditor.EnumEventType.EngineAbstract; } }

        /// <summary>
        /// Called by the Engine everytime an Enable/Disable Event happens it is selected
        /// in the eventlist within editors.
        /// <seealso cref="EventsEngine.AbstractEventEngine.Enabled"/>
        /// </summary>
        public virtual void EnableChanged()
        {
            _doc.EnableChanged();
        }
        /// <summary>
        /// Return the executation status of the Event. Gets populated after the execution is finished.
        /// <seealso cref="EventsEngine.AbstractEventEngine.Execute"/>
        /// </summary>
        /// <returns>Boolean value indicating if the last event executed is rised.</returns>
        public bool Enabled()
        {
            // This reads the document's enable result, not a flag on this event, so every engine
            // on the same document reports the same state.
            return _doc.EnableResult;
        }
        /// <summary>
        /// Placeholder. Allows the consumer to override the condition checking process.
        /// </summary>
        /// <returns></returns>
        public virtual bool CheckCondition()
        {           
            return false;
        }
        /// <summary>
        /// This method must be override in every implementation.
        /// Actions to execute when the consumer decides that the engine must run.
        /// </summary>
        public virtual void Execute()
        {

            if (Enabled())
            {
                // Action type 0 runs the logic expression and action type 1 asks the host to run a
                // named service. Any other value does nothing.
                if (_ev.ActionTypeIndex == 0)
                {
                    if ((Logic != null))
                    {
                        // Events that are not tag-triggered run on every call; tag-triggered ones
                        // run only when the value has moved past the dead band.
                        if (!(this._ev is eventsKernel.EventTagTrigger))
                            Logic.Execute(Logic);
                        else
                            if (TriggerValueChanged())
                                Logic.Execute(Logic);
                        // The debug entry is written whenever a logic expression exists, even if
                        // the trigger test said the value had not changed.
                        LogDebug();
                    }
                }
                else
                    if (_ev.ActionTypeIndex == 1)
                    {
                        // The service runs only when a host is subscribed and a service name is
                        // set; otherwise nothing is run or logged.
                        if (RunService != null && !string.IsNullOrEmpty(Ev.Service))
                        {
                            if (!(this._ev is eventsKernel.EventTagTrigger))
                                RunService(Ev.Service);
                            else
                                if (TriggerValueChanged())
                                    RunService(Ev.Service);
                            LogDebug();
                        }
                    }
            }
            else
                if (this._ev is eventsKernel.EventTagTrigger)
                    TriggerValueChanged();
        }

        /// <summary>
        /// Returns true when the trigger tag has moved by at least the dead band since the value
        /// stored when it last did, and then stores the current value as the new reference. Only the first item of the
        /// enumerator is looked at, because every path inside the loop returns.
        /// </summary>
        private bool TriggerValueChanged()
        {
            var enumerator =
                            new tag.GeneralTagEnumerator
                            ((this._ev as EventsEditor.EventKernel.EventTagTrigger).TagTrigger.ToString(), null);

            System.Collections.Generic.KeyValuePair<tag.EnumTagStringErrors, string>
            errorCode;

            Kernel.Tag.ITagItem
            item;

            tag.TagProperty
            property;

            while (enumerator.MoveNext())
            {
                errorCode = enumerator.Current.ErrorCode;

                // Any tag-string error makes the trigger count as unchanged, so a bad tag never
                // fires the event.
                if (errorCode.Key != tag.EnumTagStringErrors.NONE)
                    return false;

                item = enumerator.Current;

                property = item.Prop as tag.TagProperty;

                // The value may sit on a nested member rather than on the item itself, so the
                // member chain is walked until a TagProperty is found or the chain ends.
                while (property == null && item.Member != null)
                {
                    property = item.Member.Prop as tag.TagProperty;
                    item = item.Member;
                }

                // A tag with no readable property, or one that is not INT or REAL, cannot be
                // measured against the dead band, so it always counts as changed.
                if (property == null)
                    return true;

                if (property.Type != tag.EnumTagType.INT && property.Type != tag.EnumTagType.Float)
                    return true;

                // Example: a stored value of 10.0 and a current value of 12.5 give a delta of 2.5;
                // with a dead band of 2.0 the event fires, with 3.0 it does not. The stored value
                // is updated only when the test passes, so small changes add up across calls.
                double delta = double.Parse(property.Value.ToString()) - (_ev as EventsEditor.AbstractEvent).OldTriggerValue;

                if ((System.Math.Abs(delta) >= (_ev as EventsEditor.AbstractEvent).DeadBand))
                {
                    (_ev as EventsEditor.AbstractEvent).OldTriggerValue = double.Parse(property.Value.ToString());
                    return true;
                }
                else
                    return false;
            }

            // An empty enumeration also counts as unchanged.
            return false;
        }

        /// <summary>
        /// This method must be override in every implementation.
        /// This method allows to subscribe tags that trigger an event to the engine.
        /// </summary>
        /// <param name="eng">Engine object.</param>
        /// <param name="data">Data to be passed to the tag subscription.</param>
        /// <param name="id">Signs if a subscription is created or removed. 0 Sign a new subscription. 1 Sings a removal of a subscription.</param>
        /// <param name="activate">Creates Additional preparation on the engine if it is necessary.</param>
        public virtual void Subscribe(Kernel.Engine.IEngine eng, object data, int id, bool activate) { }
        /// <summary>
        /// This method must be overrided in implementations but mandatoryly called by consumers.
        /// /// this implementation add the logical fragment from de tile implementation to
        /// the logics in the Eventslist.cs class to be parsed and evaluated.
        /// </summary>
        public virtual void AddLogics()
        {

            // Only logic-type events add their expression to the shared list of evaluated units,
            // which matches the action type that Execute uses for logic.
            if ((_ev.ActionTypeIndex == 0) && Logic != null)
            {
                EvEngine.Logics.Units.Add(Logic);
            }
        }
        /// <summary>
        /// Opposite operation to AddLogics, allowing to remove that logica fragment from
        /// the ones added to the Eventslist class to be removed from the logics threaded engine
        /// that evaluates the queries.
        /// </summary>
        public virtual void RemoveLogics()
        {
            // The checks here must mirror AddLogics, so that only a unit that was added gets
            // removed.
            if (_ev.ActionTypeIndex == 0)
            {
                if (Logic != null)
                {
                    EvEngine.Logics.Units.Remove(Logic);
                }
            }
        }

        /// <summary>
        /// Override this method if you need to do something when the engine stops.
        /// </summary>
        public virtual void StopEngine()
        {
        }

        /// <summary>
        /// Returns the reason foi executing the event.
        /// </summary>
        public virtual string ReasonExecuted
        {
            get { return ""; }
        }

        /// <summary>
        /// Dumps the event reason to the event log.
        /// </summary>
        public void LogDebug()
        {
            EventsEditor.EventsDocument document = null;
            int param = -1;
            string reason = "";
            string message = "";

            document = Document as EventsEditor.EventsDocument;
            if (document == null)
                return;
            // Events not found in the document's serialization list are not logged, since they
            // have no position to report.
            if (document.eventsList.EventsSerialization.Contains(Ev))
            {
                param = document.eventsList.EventsSerialization.IndexOf(Ev);
                reason = this.ReasonExecuted;
                // The message holds the document name, the event's position in the list and the
                // reason text from ReasonExecuted.
                message = string.Format(_default.Trigger_Engine_Debug,
                    document.Name, param, reason);
                Kernel.Helpers.RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.DEBUG,
                    Kernel.Messages.RuntimeSource.EVENTS, message);
            }
        }
        #endregion

        /// <summary>
        /// Invokes the Execute Service delegate for the given service name, if any consumer is subscribed.
        /// </summary>
        /// <param name="serviceName">Name of the service to execute.</param>
        public static void RaiseExecuteService(string serviceName)
        {
            // With no subscribers the service name is dropped without error.
            if (RunService != null)
                RunService(serviceName);
        }
    }
}
