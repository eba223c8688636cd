/*
 * Script logic for a view that holds three charts. When the host sets the document wrapper, it
 * caches the window in a static field and looks up three charts by name. The window members and
 * the Dispose method work on those cached references. Screen-tag expressions are resolved through
 * getScreenTag, and both events let each subscriber, identified by method and target, be
 * registered only once. Three parameterless functions return values from LanguageRuntime for fixed
 * keys.
 */
using System;
using System.Linq;

using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using LanguageEditor;

namespace ValroVo.CustomLogic
{
	public class ScrObjChartsPie : IDocumentLogic
	{
		/// <summary>
		/// Static, so every instance of this class shares one window: each Document assignment
		/// overwrites it, and Dispose on any instance clears it for all of them.
		/// </summary>
		private static IGWindow m_oWindow;
		private static bool IsRunningWeb;
		/// <summary>
		/// Per-instance chart references, filled by the Document setter and set to null by Dispose.
		/// </summary>
		private IChart m_PieGraph1;
		private IChart m_PieGraph2;
		private IChart m_PieGraph3;
        // *****************************************************************************
        // The Document wrapper will be set by the system.
        // This property will be called when opening the view.
        // *****************************************************************************
        public IGDocumentWrapper Document { 
            set 
            { 
                // The window is cached before the chart lookups, and all the static window
                // wrappers below read this field.
                m_oWindow = value.getWindow();

                // Initialize objects (script variables associated with the graphic objects in the view)
                m_PieGraph1 = (IChart)value.getScriptGraphicObjectByName("PieGraph1");
                m_PieGraph2 = (IChart)value.getScriptGraphicObjectByName("PieGraph2");
                m_PieGraph3 = (IChart)value.getScriptGraphicObjectByName("PieGraph3");
            }
        }

        /// <summary>
        /// These wrappers do no null check, so they throw NullReferenceException if used before
        /// Document is set or after Dispose clears the window.
        /// </summary>
        private static IGWindow Window 
        {
			get { return m_oWindow; } 
		}

		private static double Width 
        {
			get { return m_oWindow.Width; } 
			set { m_oWindow.Width = value; }
		}
		private static double Height 
        {
			get { return m_oWindow.Height; } 
			set { m_oWindow.Height = value; }
		}
		private static double Left 
        {
			get { return m_oWindow.Left; } 
			set { m_oWindow.Left = value; }
		}
		private static double Top 
        {
			get { return m_oWindow.Top; } 
			set { m_oWindow.Top = value; }
		}
		private static string Title 
        {
			get { return m_oWindow.Title; } 
			set { m_oWindow.Title = value; }
		}

		private static void Maximize() { m_oWindow.Maximize(); }
		
		private static void Minimize() { m_oWindow.Minimize(); }
		
		private static void Restore() { m_oWindow.Restore(); }

		private static void Close() { m_oWindow.Close(); }

		private static void Print(string title) { m_oWindow.Print(title); }

		private IChart PieGraph1
        {
			get { return m_PieGraph1; }
		}
		private IChart PieGraph2
        {
			get { return m_PieGraph2; }
		}
		private IChart PieGraph3
        {
			get { return m_PieGraph3; }
		}

        /// <summary>
        /// The arguments are ignored, so nothing is stored.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Always returns null, so getScreenTagValue's lookup through it has no tag to read.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Example: "#Tank.Level.Value" splits into "#Tank", "Level" and "Value". The first part,
        /// without '#', is looked up. The last '/' segment of that tag's _Name, e.g. "Tank" from
        /// "Area/Tank", becomes "Tank.Level.Value" before normalization.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // An expression without a dot stays a one-element array, so tagArr[0] is the whole
                // expression.
                string[] tagArr = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    tagArr = screenTagExpr.Split('.');
                }
                // Every '#' character is removed from the first part before lookup, not only a
                // leading one.
                string name = getScreenTag(tagArr[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (tagArr.Length > 1)
                {
                    for (int i = 1; i < tagArr.Length; i++)
                    {
                        name += "." + tagArr[i];
                    }
                }
                // Any exception in the steps above is caught by the empty handler below, and the
                // method then returns null.
                return ScreenTagItem.NormalizeRuntimeCall(name);
            }
            catch { }
            return null;
        }

        #region IDocumentLogic Members

        // ScreenTagChanging event invoker
        public event ScreenTagChangingHandler ScreenTagChanging;

        // Register a handler with the ScreenTagChanging event
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // If the event handler is empty, add the handler, else unregister then add the handler.
            if (ScreenTagChanging == null)
            {
                // With no subscribers there is nothing to remove, so the handler is added
                // directly.
                ScreenTagChanging += handler;
                return;
            }
            // Removing matching copies first means that registering the same method and target
            // twice still leaves a single subscription.
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }

        // Unregister a handler with the ScreenTagChanging event
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // Unregister all instance of any previous subscriptions.
                foreach (Delegate existingHandler in ScreenTagChanging.GetInvocationList())
                {
                    if (
                    ((existingHandler.Method == handler.Method)
                    && (existingHandler.Target == handler.Target)))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)existingHandler;
                    }
                }
            }
        }

        // Fire a ScreenTagChanging event
        private void OnScreenTagChanging(string screenTag)
        {
            // The null check avoids a NullReferenceException when no handler is registered.
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        // ScreenTagChanged event invoker
        public event ScreenTagChangedHandler ScreenTagChanged;

        // Register a handler with the ScreenTagChanged event
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // If the event handler is empty, add the handler, else unregister then add the handler.
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
                return;
            }
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
        }

        // Unregister a handler with the ScreenTagChanged event
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // Unregister all instance of any previous subscriptions.
                foreach (Delegate existingHandler in ScreenTagChanged.GetInvocationList())
                {
                    if (
                    ((existingHandler.Method == handler.Method)
                    && (existingHandler.Target == handler.Target)))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)existingHandler;
                    }
                }
            }
        }

        // Fire a ScreenTagChanged event
        private void OnScreenTagChanged(string screenTag)
        {
            // As with ScreenTagChanging, the event is raised only when at least one handler is
            // registered.
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

        // *****************************************************************************
        // The script container will call this functions on dispose.
        // All scripts that implement IDisposable should release
        // all allocated memory and save resources.
        // *****************************************************************************
		public void Dispose()
		{
            // Each chart is disposed through IAbstractGObject and then set to null, so a second
            // Dispose call skips it.
            if (m_PieGraph1 != null)
            {
                ((IAbstractGObject)m_PieGraph1).Dispose();
                m_PieGraph1 = null;
            }
            if (m_PieGraph2 != null)
            {
                ((IAbstractGObject)m_PieGraph2).Dispose();
                m_PieGraph2 = null;
            }
            if (m_PieGraph3 != null)
            {
                ((IAbstractGObject)m_PieGraph3).Dispose();
                m_PieGraph3 = null;
            }

		    // Only the shared reference is cleared and the window is not closed. Because the field
		    // is static, other instances lose their window too.
		    if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        #endregion


        /// <summary>
        /// Returns LanguageRuntime's value for a fixed key, and the parameter is not read. The two
        /// getters after it return a new empty array on every call.
        /// </summary>
        public Object Func____c5c8f107_25e8_4b01_9441_14341c88cea2(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Machines in Alarm"); ;
        }
        public ITagProperty[] GetTagsc5c8f107_25e8_4b01_9441_14341c88cea2()
        {

            return new ITagProperty[] { 
            };
        }
        public ITagProperty[] GetScreenTagsc5c8f107_25e8_4b01_9441_14341c88cea2()
        {
            return new ITagProperty[] { 
            };
        }

        /// <summary>
        /// Same pattern as the function above, with a different fixed key and two empty-array
        /// getters.
        /// </summary>
        public Object Func____15210016_84ed_4298_a899_f9eda3051ba4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Open Cases History"); ;
        }
        public ITagProperty[] GetTags15210016_84ed_4298_a899_f9eda3051ba4()
        {

            return new ITagProperty[] { 
            };
        }
        public ITagProperty[] GetScreenTags15210016_84ed_4298_a899_f9eda3051ba4()
        {
            return new ITagProperty[] { 
            };
        }

        /// <summary>
        /// Same pattern again, with its own fixed key and a pair of getters that return empty
        /// arrays.
        /// </summary>
        public Object Func____5576ee40_d2ed_4c3b_891e_da73e9b4f983(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Routes"); ;
        }
        public ITagProperty[] GetTags5576ee40_d2ed_4c3b_891e_da73e9b4f983()
        {

            return new ITagProperty[] { 
            };
        }
        public ITagProperty[] GetScreenTags5576ee40_d2ed_4c3b_891e_da73e9b4f983()
        {
            return new ITagProperty[] { 
            };
        }

        /// <summary>
        /// The sender is not used; startup only forwards the fixed "Startup" string to
        /// RunServiceClientHelper.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
