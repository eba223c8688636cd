/*
 * Connects a configured .NET control to the engine and disconnects it again. Subscribe picks the
 * object to configure and writes constant properties straight onto it through ApplyPropertyValue.
 * Other property and method configurations get their own subscription, keyed by index. A DataGrid
 * is forced read-only when no IsReadOnly setting exists. Activation starts a background worker and
 * attaches a shared handler for each configured event, recording each in eventConfigurations;
 * deactivation detaches those events by the recorded names and empties the dictionary.
 */
using Graphics.Dialogs;
using Graphics.Dialogs.Controls;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Engine;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, Kernel.Tag.IEventHandler
    {
        public override void Subscribe(IEngine eng, bool activate)
        {
            // Without a component, neither the base subscription nor any configuration runs.
            if (Component == null) return;

			base.Subscribe(eng, activate);
            
            object _target = null;

            // In WPF mode the target is targetObject itself; otherwise a NetControlWrapper
            // supplies its Windows Forms control, and any other component falls back to
            // targetObject.
            if (Config.IsWPF)
                _target = targetObject;
            else if (_component is NetControlWrapper)
				 _target = (_component as NetControlWrapper).FormsControl;
            else
                _target = targetObject;

            // Created lazily and kept across calls, so deactivation can find what activation
            // recorded.
            if (eventConfigurations == null)
                eventConfigurations = new Dictionary<string, EventsConfiguration>();

            for (int i = 0; i < Config.ControlProperties.Count; i++)
            {
                var _cfg = Config.ControlProperties[i];
                // Constant values are written once, here; other properties get the engine
                // subscription with their list position i.
                if (_cfg.IsConstant)
                    ApplyPropertyValue(_cfg, _target);
                else
                    _cfg.Subscribe(eng, activate, i, this);
            }

            // If the configuration has no IsReadOnly entry, a subscribed DataGrid gets a
            // synthesized one with tag True, so it stays read-only unless configured otherwise.
            if (base.IsSubscribed && _target is DataGrid)
            {
                var _d = Config.ControlProperties.Find((PropertiesConfiguration item) => item.PropertyName == "IsReadOnly");
                if (_d == null)
                {
			        var _prop = _target.GetType().GetProperty("IsReadOnly");
			        if (_prop != null)
			        {
				        var _cfg1 = new PropertiesConfiguration(_target.GetType(), _prop, false, "TRUE");
				        _cfg1.PropertyTag = "True";
				        ApplyPropertyValue(_cfg1, _target);
			        }
                }
            }

            for (int i = 0; i < Config.ControlMethods.Count ; i++)
            {
                Config.ControlMethods[i].Subscribe(eng, activate, i, this);
            }

            if (activate)
            {
                genericHandler = new UniversalEventHandler(GNetControl_GenericEvent);

                if (Config.ControlProperties.Count > 0)
                {
                    if (backgroundWorker != null)
                        backgroundWorker.Dispose();
                    // Any earlier worker is disposed first, so only the latest initialization run
                    // is held; RunInitializationWorker runs off the calling thread.
                    backgroundWorker = new BackgroundWorker();
                    backgroundWorker.DoWork += new DoWorkEventHandler(RunInitializationWorker);
                    backgroundWorker.RunWorkerAsync();
                }

                for (int i = 0; i < Config.ControlEvents.Count(); i++)
                {
                    designInspector = new EventInspector(targetObject, genericHandler, Config.ControlEvents[i].EventInfo.Name);
                    // Dictionary.Add throws if two configured events share an EventName, or if an
                    // entry from an earlier activation is still present.
                    eventConfigurations.Add(Config.ControlEvents[i].EventName, Config.ControlEvents[i]);
                }
                return;
            }

            genericHandler -= new UniversalEventHandler(GNetControl_GenericEvent);

			pendingInspector?.Dettach(""); // dettach all 

			foreach (var s in eventConfigurations)
            {
				// Keys are event names, so the event is looked up again on ControlType to get the
				// name passed to Dettach.
				boundEvent = ControlType.GetEvent(s.Key);
				designInspector.Dettach(boundEvent.Name);
			}

            eventConfigurations.Clear();
        }

		/// <summary>
		/// Fill control parameters from gac definition.
		/// </summary>
		private void ApplyPropertyValue(PropertiesConfiguration a, object b)
        {
            // PropertyType is a type name such as Int32; unlisted names set nothing, and a tag
            // that fails to parse leaves the property unchanged.
            switch (a.PropertyType)
            {
                case "DateTime":
                    {
                        DateTime _v = new DateTime();
                        if (DateTime.TryParse(a.PropertyTag, out _v))
                        {
                            a.PropertyInfo.SetValue(b, _v, null);
                            return;
                        }
                    }
                    break;
                case "Boolean":
                    {
                        bool _v = false;
                        if (bool.TryParse(a.PropertyTag, out _v))
                        {
                            a.PropertyInfo.SetValue(b, _v, null);
                            return;
                        }
                    }
                    break;
                case "Single":
                case "Double":
                    {
                        double _v = 0;
                        if (double.TryParse(a.PropertyTag, out _v))
                        {
                            // Parsed as double, then converted to the property's real type, so tag
                            // 2.5 on a Single property becomes 2.5f; SetComponentSize also
                            // receives the name and parsed value.
                            a.PropertyInfo.SetValue(b, Convert.ChangeType(_v, a.PropertyInfo.PropertyType), null);
                            SetComponentSize(a.PropertyName, _v);
                            return;
                        }
                    }
                    break;
                case "Object":
                case "String":
                    {
                        string _str = a.PropertyTag;
                        // Surrounding double quotes are stripped, so a tag written as quoted abc
                        // becomes abc; unquoted text is stored as is, even for Object properties.
                        if (_str.StartsWith("\"") && _str.EndsWith("\""))
                        {
                            _str = _str.Substring(1, _str.Length - 2);
                        }
                        a.PropertyInfo.SetValue(b, _str, null);
                    }
                    break;
                case "Nullable`1":
                    {
						// Only a nullable DateTime gets a date parse; every other nullable type is
						// parsed as a bool.
						if (a.PropertyInfo.PropertyType.FullName.Contains("System.DateTime"))
						{
							DateTime _result;
							if (DateTime.TryParse(a.PropertyTag, out _result))
							{
								a.PropertyInfo.SetValue(b, _result, null);
								return;
							}
						}
						else
						{
							bool _result;
							if (bool.TryParse(a.PropertyTag, out _result))
							{
								a.PropertyInfo.SetValue(b, _result, null);
								return;
							}
						}
                    }
                    break;
                case "Int16":
                case "Int32":
                case "Int64":
                case "UInt16":
                case "UInt32":
                case "UInt64":
                    {
                        int _value;
                        // All integer kinds parse through int, so tag 42 on an Int64 becomes 42L,
                        // but a tag beyond the Int32 range, such as 3000000000, fails and sets
                        // nothing.
                        if (!int.TryParse(a.PropertyTag, out _value))
                        {
                            return;
                        }
                        a.PropertyInfo.SetValue(b, Convert.ChangeType(_value, a.PropertyInfo.PropertyType), null);
                        SetComponentSize(a.PropertyName, _value);
                    }
                    break;
            }
        }
    }
}
