/*
 * Manages a logical unit's tag subscriptions as an engine turns it on or off. Subscribe acts only
 * when the requested state differs from the current one. On activation it attaches event handlers
 * for the "Graphics" engine, creates a single asynchronous event carrying obj and id, and
 * re-registers tags from the last execution parameters. On deactivation it unsubscribes each held
 * property and screen tag from that event, then disposes it. UpdateRegisteredEvents invokes the
 * retrieve-tags method by reflection and swaps the subscribed set only when its contents change.
 * Errors in Subscribe are swallowed, while errors in UpdateRegisteredEvents are logged.
 */
using ConfigSuite.Internationalization;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Tag;
using System;
using System.Linq;

namespace Kernel.Logic {
    public partial class LogicalUnit : ILogicalUnit, IDisposable {

        /// <summary>
        /// _engine is replaced on every call, even when activate matches the current state and
        /// nothing else happens.
        /// </summary>
        public virtual void Subscribe(IEngine eng, object obj, int id, bool activate) {
            try {
                this._engine = eng;
                if (activate != this._isSubscribed) {
                    this._isSubscribed = activate;
                    if (this._isSubscribed) {
                        if (eng != null && eng.EngineName.Equals("Graphics")) {
                            AddEventHandlers();
                        }
                    }
                    else {
                        if (eng != null && eng.EngineName.Equals("Graphics")) {
                            RemoveEventHandlers();
                        }
                    }

                    if (activate) {
                        // Deactivation sets _ev to null, so each new activation creates a fresh
                        // event, while a live event is reused.
                        if (_ev == null) {
                            _ev = _engine.CreateEvent(EngEventType.Simple, TagEventType.Asynchronous);
                            _ev.Info = obj;
                            _ev.Id = id;
                        }

                        if(this.HasTagExpression) {
                            // Runs after _isSubscribed is set, so the subscribed check inside
                            // UpdateRegisteredEvents passes; false means properties are not
                            // force-sent.
                            this.UpdateRegisteredEvents(this.m_lastExecutionParams, false);
                            if (eng.EngineName.Equals("Graphics")) {
                                UpdateRegisteredScreenTags(this.m_lastExecutionParams, false);
                            }
                        }
                    }
                    else {
                        // Deactivation discards the compiled type and the method cache together.
                        if(this._methodCache != null) {
                            this._compiledType = null;
                            this._methodCache.Clear();
                            this._methodCache = null;
                        }
                        if (_subscribedProperties != null) {
                            var c = 0;
                            while (c < _subscribedProperties.Length) {
                                var s = _subscribedProperties[c];
                                if (s != null) {
                                    // Unsubscribing uses the same _ev the properties were
                                    // subscribed with, so this must happen before _ev is disposed
                                    // below.
                                    s.Subscribe(_ev, false, false);
                                }
                                c++;
                            }
                            _subscribedProperties = null;
                        }
                        if (_subscribedScreenTags != null) {
                            var e = 0;
                            while (e < _subscribedScreenTags.Length) {
                                var o = _subscribedScreenTags[e];
                                if (o != null) {
                                    o.Subscribe(_ev, false, false);
                                }
                                e++;
                            }
                            _subscribedScreenTags = null;
                        }
                        if (_ev != null) {
                            _ev.Dispose();
                            _ev = null;
                        }
                    }
                }
            }
            catch {
            }
        }

        public bool IsServiceLogic { get => _isServiceLogic; set => _isServiceLogic = value; }

        public object GetDefaultValue(Type type) {
            // Gives the type's default, for example 0 for int, and null for reference types.
            if(type.IsValueType)
                return Activator.CreateInstance(type);

            return null;
        }

        public virtual void UpdateRegisteredEvents(object[] lst, bool forceSendProperties) {
            if (this._eventTags == null || this._eventTags.Count == 0) {
                return;
            }

            try {
                if (Methods == null) {
                    return;
                }

                if(this.Methods.ContainsKey(this.RetrieveTagsName) == false
                    || this.Methods[this.RetrieveTagsName] == null) {
                    return;
                }

                var runTimeParams = this.Methods[this.RetrieveTagsName].GetParameters();

                // The argument list is rebuilt only when its length differs from the method's
                // parameter count. For example, with three parameters and lst = [x], b becomes [x,
                // default(p1), default(p2)]. A list of the right length is passed unchanged, even
                // if it holds nulls.
                if(runTimeParams != null && (lst == null ? runTimeParams.Length != 0 : runTimeParams.Length != lst.Length)) {
                    var b = new object[runTimeParams.Length];
                    for(int e = 0; e < runTimeParams.Length; e++) {
                        if(lst != null && e < lst.Length && lst[e] != null) {
                            b[e] = lst[e];
                        }
                        else {
                            b[e] = GetDefaultValue(runTimeParams.ElementAt(e).ParameterType);
                        }
                    }
                    lst = b;
                }

                ITagProperty[] properties;

                properties = (ITagProperty[])this.Methods[this.RetrieveTagsName].Invoke(this.CompiledObject, lst);

                // An empty result leaves any current subscriptions in place.
                if (properties.Length == 0) {
                    return;
                }

                // Checked after the invoke, so the retrieve method still runs while unsubscribed.
                if (!this._isSubscribed) {
                    return;
                }

                var changed = false;

                if (_subscribedProperties != null) {
                    // The set counts as changed if its length differs or any position holds a
                    // different instance, so reordering the same properties also counts as a
                    // change.
                    if (_subscribedProperties.Length != properties.Length) {
                        changed = true;
                    }
                    else {
                        for (var c = 0; c < properties.Length; c++) {
                            if (!object.ReferenceEquals(_subscribedProperties[c], properties[c])) {
                                changed = true;
                            }
                        }
                    }
                }

                if (changed) {
                    // The old properties are unsubscribed before the new array replaces them.
                    for (var c = 0; c < _subscribedProperties.Length; c++) {
                        if (this._subscribedProperties[c] != null) {
                            this._subscribedProperties[c].Subscribe(_ev, false, false);
                        }
                    }
                }

                if (changed || _subscribedProperties == null) {
                    _subscribedProperties = properties;
                    for (var a = 0; a < _subscribedProperties.Length; a++) {
                        var prop = _subscribedProperties[a];
                        // The IsSubscribed check skips properties already attached to this event,
                        // so it cannot subscribe them twice.
                        if (prop != null && !prop.IsSubscribed(_ev)) {
                            prop.Subscribe(_ev, true, forceSendProperties);
                        }
                    }
                }
            }
            catch (Exception ex) {
                // Reflection wraps exceptions thrown inside the invoked method, so the inner
                // message, if any, is added in braces to the logged text.
                RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, Messages.RuntimeSource.System, string.Format(StringTable.LogicalUnit_ErrorTagScubscription, ex.InnerException == null ? string.Empty : $" {{ {ex.InnerException.Message} }}"), ex);
            }
        }
    }
}
