/*
 * Connects a screen document to one gauge's script logic, and keeps a single screen tag, fValue,
 * that the host sets and reads by name. The Document setter must run first: it stores the window
 * and looks up Symbol1 and Label1, and every window wrapper reads that stored window. Replacing
 * fValue raises ScreenTagChanging before the swap and ScreenTagChanged after it. The GUID-suffixed
 * methods return fValue's value and the property it subscribes to. The window reference is static,
 * so every instance shares it: the last Document assignment wins, and any instance's Dispose
 * clears it for all of them.
 */
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel;
using Kernel.Logic;

namespace ValroVo.CustomLogic
{
    public class Gauge07 : IDocumentLogic, System.IDisposable
    {

         /// <summary>
         /// Static, so it is shared by all instances rather than owned by one.
         /// </summary>
         private static IGWindow m_oWindow = null;
        private static bool IsRunningWeb = false;

        private ISymbol m_Symbol1;
        private ILabel m_Label1;

        public IGDocumentWrapper Document
        {
            set
            {
                // A null lookup result casts to null, but an object of another type under that
                // name makes the cast throw InvalidCastException.
                m_oWindow = value.getWindow();	
                m_Symbol1 = (ISymbol)value.getScriptGraphicObjectByName("Symbol1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }


#region GWindow wrapper code

        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

        /// <summary>
        /// None of these wrappers checks for null, so using them before Document is set or after
        /// Dispose throws NullReferenceException.
        /// </summary>
        private static double Width
        {
            get
            {
                return m_oWindow.Width;
            }
            set
            {
                m_oWindow.Width = value;
            }
        }

        private static double Height
        {
            get
            {
                return m_oWindow.Height;
            }
            set
            {
                m_oWindow.Height = value;
            }
        }

        private static double Left
        {
            get
            {
                return m_oWindow.Left;
            }
            set
            {
                m_oWindow.Left = value;
            }
        }

        private static double Top
        {
            get 
            {
                return m_oWindow.Top;
            }
            set
            {
                m_oWindow.Top = value;
            }
        }

        private static string Title
        {
            get
            {
                return m_oWindow.Title;
            }
            set
            {
                m_oWindow.Title = value;
            }
        }

        /// <summary>
        /// this procedure will try to maximum the current window
        /// </summary>
        private static void Maximize()
        {
            m_oWindow.Maximize();
        }

        /// <summary>
        /// this procedure will try to minimize the current window
        /// </summary>
        private static void Minimize()
        {
            m_oWindow.Minimize();
        }

        /// <summary>
        /// this procedure will try to Restore the current window
        /// </summary>
        private static void Restore()
        {
            m_oWindow.Restore();
        }

        /// <summary>
        /// this procedure will try to close the current window 
        /// </summary>
        private static void Close()
        {
            m_oWindow.Close();
        }

        /// <summary>
        /// print the screen
        /// </summary>
        private static void Print(string title)
        {
            m_oWindow.Print(title);
        }
#endregion

#region Object and Variable wrapper code

        private ISymbol Symbol1 { get { return m_Symbol1; } }
        private ILabel Label1 { get { return m_Label1; } }

        /// <summary>
        /// Replacement is decided by _Name alone, so assigning a different wrapper with the same
        /// name is ignored: no events fire and the old reference stays. ScreenTagChanging runs
        /// while the old tag is still stored. A null value throws when _Name is read.
        /// </summary>
        private ScriptTagWrapper fValue { get { return m_fValue; } set { if (m_fValue._Name != value._Name) { OnScreenTagChanging("fValue"); m_fValue = value; OnScreenTagChanged("fValue"); } } }

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // The match ignores case ("fvalue" and "FValue" both work), and any other name is
            // silently ignored.
            if (varName.ToUpper() == "FVALUE")
            {
                this.fValue = tag;
                return;
            }
        }

        /// <summary>
		/// Retrieves screen tag
		/// </summary>
		/// <param name="varName"></param>
		/// <returns></returns>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            if (varName.ToUpper() == "FVALUE")
            {
                return this.fValue;
            }
            // Any name other than fValue, in any case, yields null.
            return null;
        }

		/// <summary>
		/// Method for retrieving the value of a screen tag
		/// </summary>
		/// <param name="screenTagExpr">screen tag</param>
		/// <returns>tag or null if not found</returns>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // The expression is split on a separator character. The first segment names the
                // screen tag, and the later segments are appended back with ".". For example, if
                // the first segment resolves to a tag named "Area/Pump1" and the second segment is
                // "Quality", the result is built from "Pump1.Quality".
                string[] split = new string[]{screenTagExpr};

                if( screenTagExpr.Contains((char)46))
                {
                    split = screenTagExpr.Split((char)46);
                }
                // A marker character is stripped before the lookup, and only the last part of the
                // tag's full name after the path separator is kept. An unknown name makes
                // getScreenTag return null, so ._Name throws and the catch below returns null.
                string tag = getScreenTag(split[0].Replace((char)35+"", ""))._Name.Split((char)47).Last();
                if (split.Length > 1)
                {
                    for (int sl = 1; sl < split.Length; sl++ )
                    {
                        tag = tag + "." + split[sl];
                    }
                }

                return ScreenTagItem.NormalizeRuntimeCall(tag);
            }
            catch
            {
            }
            return null;
        }

#endregion

#region Tag changed events

		/// <summary>
		/// Called before screen tag is changed.
		/// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Register for handling ScreenTagChanging event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Any existing subscription with the same method and target is removed first, so
            // registering the same handler twice still leaves one copy.
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
            }
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }

        /// <summary>
        /// Deregister for handling ScreenTagChanging event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing handlers inside the loop
                // does not disturb the iteration. Handlers are matched by Method and Target, so an
                // equal but separately created delegate is still removed.
                foreach (System.Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }

        /// <summary>
        /// Raises ScreenTagChanging event.
        /// </summary>
        /// <param name="screenTag">Screen tag</param>
        private void OnScreenTagChanging(string screenTag)
        {
            // With no subscribers the event field is null, and nothing is raised.
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

            /// <summary>
		/// Called afterscreen tag is changed.
		/// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Register for handling ScreenTagChanged event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Same de-duplicating registration as for ScreenTagChanging.
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
            }
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }

        /// <summary>
        /// Deregister for handling ScreenTagChanged event
        /// </summary>
        /// <param name="handler">Handler method</param>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (System.Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }

        /// <summary>
        /// Raises ScreenTagChanged event.
        /// </summary>
        /// <param name="screenTag">Screen tag</param>
        private void OnScreenTagChanged(string screenTag)
        {
            // With no subscribers the event field is null, and nothing is raised.
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

#endregion

		/// <summary>
		/// Disposes the current instance.
		/// </summary>
        public void Dispose()
        {
			// Each field is nulled after disposal, so a second call does nothing. fValue is not
			// released here.
			if(m_Symbol1 != null) { m_Symbol1.Dispose(); m_Symbol1 = null; }
			if(m_Label1 != null) { m_Label1.Dispose(); m_Label1 = null; }
			// This clears the shared static window, which also breaks the window wrappers of every
			// other instance.
			if(m_oWindow != null) { m_oWindow = null;}
		}

        #region ScriptVariableGet

        /// <summary>
        /// Starts as ScriptTagWrapper.Default, so the fValue setter's _Name comparison has an
        /// object to compare against before any setScreenTag call.
        /// </summary>
        private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;

        #endregion


        
        /// <summary>
        /// The argument is not used. The result is simply the current fValue's value.
        /// </summary>
        public object Func____dc820d18_6e8e_403f_8aee_f075b82b9d0c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return this.fValue.Value;
		}
		

		/// <summary>
		/// Returns an empty array: no ordinary tags are subscribed for this expression.
		/// </summary>
		public ITagProperty[] GetTagsdc820d18_6e8e_403f_8aee_f075b82b9d0c()
		{
		return new ITagProperty[] {};
		}

		/// <summary>
		/// Builds a new one-element array on each call, so it reflects whichever fValue is stored
		/// at that moment.
		/// </summary>
		public ITagProperty[] GetScreenTagsdc820d18_6e8e_403f_8aee_f075b82b9d0c()
		{
		return new ITagProperty[] { this.fValue.GetSubscribedProperty() };
}
    

		/// <summary>
		/// Method for starting a document logic script
		/// </summary>
		/// <param name="sender">--</param>
		public void Startup(ILogicalUnit sender)
		{
			// The sender is not used. Only the literal "Startup" is passed to the service client
			// helper.
			Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}




    }
}
