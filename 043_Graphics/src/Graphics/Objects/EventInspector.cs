/*
 * Subscribes to an object's events through reflection, either one named event or, for an empty
 * name, all of its public events. For each event it emits a dynamic method that matches the
 * event's delegate signature. That method packs the event's arguments into an object array and
 * passes it, with the event name, to EventReceived, which forwards both to the
 * UniversalEventHandler. Created delegates are stored per event name so that Dettach can later
 * remove them from the same source.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;

namespace Graphics.Objects
{
    public class EventInspector
    {
        /// <summary>
        /// Maps each event name to every delegate this instance attached for it. Attaching the same
        /// event twice stores both delegates, and the event is then forwarded twice.
        /// </summary>
        private Dictionary<string, List<Delegate>> _Attached = new();
        private UniversalEventHandler _EventHandler;
        private object _Source;

        public EventInspector(object srcObject, UniversalEventHandler eventHandler, string eventName)
        {
            _EventHandler = eventHandler;
            _Source = srcObject;
            Attach(eventName);
        }

        #region METHODS

        /// <summary>
        /// Must stay public and instance-level, because the emitted IL looks it up with exactly
        /// those binding flags. A null handler makes each received event a no-op.
        /// </summary>
        public void EventReceived(string eventName, object[] args)
        {
            _EventHandler?.Invoke(eventName, args);
        }

        public void Attach(string eventName)
        {
            var type = _Source.GetType();
            var events = new EventInfo[0];
            if (eventName == "")
                events = type.GetEvents();
            else
            {
                events = new EventInfo[1];
                events[0] = type.GetEvent(eventName);
            }

            for (var e = 0; e < events.Length; e++)
            {
                var ex = events[e];

                var eventTypes = GetParameterTypes(ex.EventHandlerType);

                var dynamicMethod = new DynamicMethod("",
                    typeof(void),
                    eventTypes, typeof(EventInspector));

                var __ilg = dynamicMethod.GetILGenerator();

                // make an array that represents all of the parameters of the event:

                __ilg.DeclareLocal(typeof(object[]));
                // Local 0 holds the argument array and local 1 holds the event name.
                __ilg.DeclareLocal(typeof(string));

                __ilg.Emit(OpCodes.Ldstr, ex.Name);
                __ilg.Emit(OpCodes.Stloc_1);

                // The array leaves out slot 0, which is this instance. For EventHandler the types
                // are [EventInspector, object, EventArgs], so the array has length 2.
                __ilg.Emit(OpCodes.Ldc_I4, eventTypes.Length - 1);
                __ilg.Emit(OpCodes.Newarr, typeof(object));
                __ilg.Emit(OpCodes.Stloc_0);

                for (var i = 0; i < eventTypes.Length - 1; i++)
                {
                    var ptype = eventTypes[i + 1];
                    __ilg.Emit(OpCodes.Ldloc_0);
                    __ilg.Emit(OpCodes.Ldc_I4, i);
                    // Argument i + 1 skips argument 0, this inspector, so sender lands in index 0
                    // and e in index 1.
                    __ilg.Emit(OpCodes.Ldarg, i + 1);
                    // Value types need boxing because Stelem_Ref stores only object references.
                    if (ptype.IsValueType)
                        __ilg.Emit(OpCodes.Box, ptype);
                    __ilg.Emit(OpCodes.Stelem_Ref);
                }

                // call EventReceived(eventName, args) on this instance

                __ilg.Emit(OpCodes.Ldarg_0);
                __ilg.Emit(OpCodes.Ldloc_1);
                __ilg.Emit(OpCodes.Ldloc_0);

                var listenerMethod = GetType().GetMethod("EventReceived",
                                            BindingFlags.Instance | BindingFlags.Public);

                __ilg.EmitCall(OpCodes.Callvirt, listenerMethod, null);
                __ilg.Emit(OpCodes.Ret);

                // Binding the delegate to this supplies the extra leading EventInspector
                // parameter.
                var h = dynamicMethod.CreateDelegate(ex.EventHandlerType, this);

                if (!_Attached.ContainsKey(ex.Name))
                    _Attached.Add(ex.Name, new List<Delegate>());

                _Attached[ex.Name].Add(h);

                ex.AddEventHandler(_Source, h);
            }
        }

        public void Dettach(string eventName)
        {
            var type = _Source.GetType();
            var events = new EventInfo[0];
            if (eventName == "")
                events = type.GetEvents();
            else
            {
                events = new EventInfo[1];
                events[0] = type.GetEvent(eventName);
            }

            for (var e = 0; e < events.Length; e++)
            {
                var ex = events[e];

                if (_Attached.ContainsKey(ex.Name))
                    foreach (var d in _Attached[ex.Name])
                        ex.RemoveEventHandler(_Source, d);

                // The entry is dropped even when the event was never attached, so a later Dettach
                // finds nothing to remove.
                _Attached.Remove(ex.Name);
            }
        }

        private Type[] GetParameterTypes(Type delegateType)
        {
            var parameters = delegateType.GetMethod("Invoke").GetParameters();
            var types = new Type[parameters.Length + 1];

            // This leading type becomes the dynamic method's first parameter, which closes the
            // delegate over the instance.
            types[0] = GetType();
            for (var i = 0; i < parameters.Length; i++)
                types[i + 1] = parameters[i].ParameterType;
            return types;
        }

        #endregion //METHODS
    }
}
