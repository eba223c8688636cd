/*
 * Keeps a hosted control's wrapper sized from that control, runs scripts configured for its
 * events, and copies its configuration when cloned. A background worker wakes every 100 ms and, on
 * the dispatcher thread, reads Width and Height from the target object through each configured
 * property's reflection info and writes them into the wrapper. Named events are looked up among
 * the event configurations and run their script's logical unit, which is subscribed to the engine
 * on first use.
 */
using System;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Windows;

namespace Graphics.Objects
{
    using ConfigSuite.AttributeHelper;

    using Kernel.Tag;
    using Kernel.Helpers;
    using Kernel.Messages;

    using ConfigSuite.ProjectSettings;

    using Graphics.Dialogs.Controls;
    using Graphics.Objects.Properties;

    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, IEventHandler
    {
        #region Methods

        /// <summary>
        /// Only Width and Height are handled, and only when the component is a NetControlWrapper;
        /// any other name or component type does nothing.
        /// </summary>
        void SetComponentSize(string propertyName, double value)
        {
            if (propertyName == "Width")
            {
                if (Component is Dialogs.NetControlWrapper) 
                    ((Dialogs.NetControlWrapper)Component).Width = value;
            }
            else if (propertyName == "Height")
            {
                if (Component is Dialogs.NetControlWrapper) 
                    ((Dialogs.NetControlWrapper)Component).Height = value;
            }
        }

        /// <summary>
        /// Runs off the UI thread, so each pass uses a synchronous dispatcher Invoke before reading
        /// the target object or touching the wrapper. With no config or no configured properties it
        /// exits at once.
        /// </summary>
        void RunInitializationWorker(object sender, DoWorkEventArgs e)
        {
            bool running, syncPending;

            if (Config == null) { return; }

            if (Config.ControlProperties.Count == 0) { return; }

            syncPending = false;
            running = true;

            // Nothing in the loop clears running or sets syncPending, so the loop ends only when
            // disposed is set.
            while (running)
            {
                if (syncPending == true) { return; }

                if (disposed) { return; }

                Thread.Sleep(100);

                ((System.Windows.Threading.Dispatcher)DispatcherObject).Invoke(delegate
                {
                    // Only configured properties bound to a tag (the tag events write them into
                    // the hosted control) are applied, from the control's current value.
                    foreach (var GNetControl in from KNetControl in Config.ControlProperties
                                                where !string.IsNullOrEmpty(KNetControl.PropertyTag) && KNetControl.PropertyInfo != null
                                                select KNetControl)
                    {
                        switch (GNetControl.PropertyName)
                        {
                            // Both size properties share one path, and the name picks the axis.
                            // For example, a Width reading of 250 sets the wrapper's Width to
                            // 250.0.
                            case "Height":
                            case "Width":
                                // A missing value is applied as 0.0, so an unset Width or Height
                                // collapses the wrapper to zero size.
                                SetComponentSize(GNetControl.PropertyName, Convert.ToDouble(GNetControl.PropertyInfo.GetValue(targetObject, null) ?? 0.0));
                                break;
                        }
                    }
                });
            }
        }

        public void GNetControl_GenericEvent(string eventName, object[] args)
        {
            EventsConfiguration eventConfiguration;

            // Unknown event names are ignored. The script receives its own logical unit as its
            // only argument.
            if (eventConfigurations.TryGetValue(eventName, out eventConfiguration))
            {
                try
                {
                    if (eventConfiguration != null)
                    {
                        if (eventConfiguration.EventsScript != null && eventConfiguration.EventsScript.LogicalUnit != null)
                        {
                            // Subscription happens on the first firing, keyed by the unit's logic
                            // ID, and is skipped while IsSubscribed stays true.
                            if (eventConfiguration.EventsScript.LogicalUnit.IsSubscribed == false)
                            {
                                eventConfiguration.EventsScript.LogicalUnit.Subscribe(_engine, this, GetLogicID(eventConfiguration.EventsScript.LogicalUnit), true);
                            }

                            eventConfiguration.EventsScript.LogicalUnit.Execute(new object[] { eventConfiguration.EventsScript.LogicalUnit });
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in subscribing or executing is logged as a warning and swallowed,
                    // so it does not reach the code raising the event.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Warning, RuntimeSource.System, ex);
                }
            }
        }

        public override string getIndex()
        {
            return "NETControl";
        }

        public override Size getDefaultSize()
        {
            return new Size(100, 100);
        }

        public System.Windows.FrameworkElement GetPreviewObject()
        {
            var obj = Component;

            // Returns null when the target object is not a WPF FrameworkElement.
            return targetObject as FrameworkElement;
        }

        public override object Clone()
        {
            GNetControl clone;

            clone = ((GNetControl)base.Clone());
            clone.ControlTypeName = ControlTypeName.Clone() as string;
            clone.ControlAssemblyName = ControlAssemblyName.Clone() as string;
            clone.IsBrowseable = IsBrowseable ? true : false;

            // PathBrowse may be null, so it is copied only when set.
            if (PathBrowse != null)
            {
                clone.PathBrowse = PathBrowse.Clone() as string;
            }

            // Each entry is cloned and appended to the clone's Config lists, and any entries
            // already there are kept.
            foreach (var item in Config.ControlMethods)
            {
                clone.Config.ControlMethods.Add(item.Clone() as MethodsConfiguration);
            }

            foreach (var item in Config.ControlProperties)
            {
                clone.Config.ControlProperties.Add(item.Clone() as PropertiesConfiguration);
            }

            foreach (var item in Config.ControlEvents)
            {
                clone.Config.ControlEvents.Add(item.Clone() as EventsConfiguration);
            }

            return clone;
        }

        #endregion Methods
    }
}
