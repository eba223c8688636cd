/*
 * Releases this control's resources only once. With disposing true, it disposes the background
 * worker, the content, the event configurations and the refresh timer, and it drops cached
 * references. In both cases it then calls the base class's Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ConfigSuite.AttributeHelper;
using ConfigSuite;
using DynamicExpresso;
using Graphics.Dialogs.Controls;
using Kernel;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class GNetControl : AbstractGObjectNetControls, ICloneable, Kernel.Tag.IEventHandler
    {
        protected override void Dispose(bool disposing)
        {
            // This guard makes a repeated call do nothing. The disposed flag is set only after the
            // base class has run.
            if (!disposed)
            {
                // A call with false touches none of the managed fields below and goes straight to
                // the base call.
                if (disposing)
                {
                    if (backgroundWorker != null)
                    {
                        backgroundWorker.Dispose();
                        backgroundWorker = null;
                    }

                    if (content != null)
                    {
                        // The handlers are removed before disposal so that content no longer holds
                        // delegates pointing back to this control.
                        content.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        content.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        content.Dispose();
                        content = null;
                    }

                    if (eventConfigurations != null)
                    {
                        // Each pass takes the first entry, removes it and then disposes its
                        // EventsConfiguration. The count drops by one each time, so the loop ends
                        // once every configuration has been disposed.
                        while (eventConfigurations.Count > 0)
                        {
                            var bind = eventConfigurations.ElementAt(0);
                            EventsConfiguration ev = bind.Value;
                            eventConfigurations.Remove(bind.Key);
                            ev.Dispose();
                        }
                        eventConfigurations.Clear();
                        eventConfigurations = null;
                    }

                    if (refreshTimer != null)
                    {
                        // The timer is stopped before it is disposed so it raises no further
                        // ticks.
                        refreshTimer.Stop();
                        refreshTimer.Dispose();
                        refreshTimer = null;
                    }

                    // These fields are only references. Setting them to null releases them for
                    // collection and disposes nothing.
                    if (controlAssemblyName != null) controlAssemblyName = null;
                    if (controlTypeName != null) controlTypeName = null;
                    if (m_assembly != null) m_assembly = null;
                    if (m_tControl != null) m_tControl = null;
                    if (boundEvent != null) boundEvent = null;
                    if (targetObject != null) targetObject = null;
                    if (interfaceSourceCode != null) interfaceSourceCode = null;
                    if (classSourceCode != null) classSourceCode = null;
                    if (cachedType != null) cachedType = null;
                    if (designInspector != null) designInspector = null;
                    if (pendingInspector != null) pendingInspector = null;
                    if (genericHandler != null) genericHandler = null;
                }
                base.Dispose(disposing);
                disposed = true;
            }
        }
    }
}
