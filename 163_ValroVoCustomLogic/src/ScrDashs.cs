/*
 * Binds a screen document to its logic. The Document setter caches the window and five named
 * buttons, which the window helpers and Dispose use later. getScreenTagValue resolves screen-tag
 * expressions through getScreenTag and ScreenTagItem.NormalizeRuntimeCall. Two events carry
 * screen-tag notices, and registering a handler again through their register methods replaces it
 * rather than adding a second copy. The scripting region holds triples of a value function, a tag
 * list and a screen-tag list that share a suffix, plus a mouse-up handler that opens another
 * screen and a Startup hook.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
    public class ScrDashs : IDocumentLogic,IDisposable
    {
       /// <summary>
       /// Static, so every instance shares the window from the most recent Document assignment, and
       /// Dispose on any instance clears it for all of them.
       /// </summary>
       private static IGWindow m_oWindow;
        /// <summary>
        /// Chooses which screen name Button18_MouseUp opens.
        /// </summary>
        private static bool IsRunningWeb = false;
        private IButton m_Button10;
        private IButton m_Button18;
        private IButton m_Button1;
        private IButton m_Button2;
        private IButton m_Button3;

		public IGDocumentWrapper Document
		{
			set
			{
                // This setter must run before any window helper or button property is used,
                // because they read these fields. Each cast throws InvalidCastException if the
                // named object is not an IButton.
                m_oWindow = value.getWindow();
                m_Button10 = (IButton)value.getScriptGraphicObjectByName("Button10");
                m_Button18 = (IButton)value.getScriptGraphicObjectByName("Button18");
                m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
                m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
                m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
            }
		}
#region System Generated Code

        /// <summary>
        /// These static helpers forward straight to m_oWindow, so they throw NullReferenceException
        /// before Document is set or after Dispose.
        /// </summary>
        private static IGWindow Window { get { return m_oWindow; } }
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

		private static void Maximize()
		{
			m_oWindow.Maximize();
		}

		private static void Minimize()
		{
			m_oWindow.Minimize();
		}

		private static void Restore()
		{
			m_oWindow.Restore();
		}

		private static void Close()
		{
			m_oWindow.Close();
		}

		private static void Print(string title)
		{
			m_oWindow.Print(title);
		}

        private IButton Button10 { get { return m_Button10; }}
        
        private IButton Button18 { get { return m_Button18; }}
        
        private IButton Button1 { get { return m_Button1; }}
        
        private IButton Button2 { get { return m_Button2; }}
        
        private IButton Button3 { get { return m_Button3; }}
        


        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }


        /// <summary>
        /// Returns null for every name, so getScreenTagValue can never resolve a tag in this class.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }


        /// <summary>
        /// Example: "#Motor.Speed" splits into ["#Motor","Speed"]. The '#' is dropped to look up
        /// "Motor". If that tag's _Name is "Plant/M1", exprWorker becomes "M1.Speed" before
        /// normalization.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] tagArr = new string[] { screenTagExpr };
                // An expression with no '.' stays a one-element array, so the loop below adds
                // nothing.
                if (screenTagExpr.Contains('.')) tagArr = screenTagExpr.Split('.');
                // Only the text after the last '/' of the tag's full name is kept.
                string exprWorker = (getScreenTag(tagArr[0].Replace('#'.ToString(), ""))._Name).Split('/').Last();
                if (tagArr.Length > 1)
                {
                    // Appends the remaining dotted members in their original order.
                    for (int i = 1; i < tagArr.Length; i++) exprWorker += "." + tagArr[i];
                }
                var value = ScreenTagItem.NormalizeRuntimeCall(exprWorker);
                return value;
            }
            catch (Exception)
            {

            }
            // Reached after any exception, including the one thrown when getScreenTag returns
            // null. Callers therefore cannot tell a failed lookup from a null value.
            return null;
		}

        public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Removing any matching copy before adding keeps a repeat registration of the same method
		/// on the same target to a single invocation.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging == null) this.ScreenTagChanging += handler;
			else
			{
				this.UnregisterOnScreenTagChanging(handler);
				this.ScreenTagChanging += handler;
			}
		}
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging != null)
			{
				foreach (Delegate ListenerHandler in ScreenTagChanging.GetInvocationList())
				{
					// Matches on method and target instead of delegate identity, so a newly built
					// delegate for the same method still removes the earlier one. Removing during
					// the loop is possible because GetInvocationList returns a snapshot.
					if (ListenerHandler.Method == handler.Method && ListenerHandler.Target == handler.Target) this.ScreenTagChanging -= (ScreenTagChangingHandler)ListenerHandler;
				}
			}
		}
		/// <summary>
		/// The null check skips raising the event when there are no subscribers.
		/// </summary>
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null) ScreenTagChanging(screenTag);
		}
        public event ScreenTagChangedHandler ScreenTagChanged;
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged == null) this.ScreenTagChanged += handler;
			else
			{
				this.UnregisterOnScreenTagChanged(handler);
				this.ScreenTagChanged += handler;
			}
		}
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged != null)
			{
				foreach (Delegate ListenerHandler in ScreenTagChanged.GetInvocationList())
				{
					if (ListenerHandler.Method == handler.Method && ListenerHandler.Target == handler.Target) this.ScreenTagChanged -= (ScreenTagChangedHandler)ListenerHandler;
				}
			}
		}
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null) ScreenTagChanged(screenTag);
		}
        #region IDisposable Support
		/// <summary>
		/// Each button field is nulled after disposal, so a second Dispose call does nothing.
		/// </summary>
		public void Dispose()
		{
            
            if(m_Button10!=null)
            {
                m_Button10.Dispose();
                m_Button10 = null;
            }
            if(m_Button18!=null)
            {
                m_Button18.Dispose();
                m_Button18 = null;
            }
            if(m_Button1!=null)
            {
                m_Button1.Dispose();
                m_Button1 = null;
            }
            if(m_Button2!=null)
            {
                m_Button2.Dispose();
                m_Button2 = null;
            }
            if(m_Button3!=null)
            {
                m_Button3.Dispose();
                m_Button3 = null;
            }

            // The window is only released, not closed or disposed, and because the field is static
            // this affects every instance.
            if(m_oWindow!=null)
            {
                m_oWindow = null;
            }
		}
		#endregion

#region Scripting

        /// <summary>
        /// Returns the localized text for a fixed key. The tag argument is not read.
        /// </summary>
        public object Func____f2224c46_6026_4bb5_be40_ed7457f9b00c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageEditor.LanguageRuntime.GetValue("Hydraulic...");
        }
        
        /// <summary>
        /// The empty arrays here and in the matching GetScreenTags method mean this script reads no
        /// tags.
        /// </summary>
        public ITagProperty[] GetTagsf2224c46_6026_4bb5_be40_ed7457f9b00c()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public ITagProperty[] GetScreenTagsf2224c46_6026_4bb5_be40_ed7457f9b00c()
        {
            return new ITagProperty[]
                {
					
                };
        }

        /// <summary>
        /// Opens a screen by name through ZentaDex.Libs.JalsaTia.Open.
        /// </summary>
        public void Button18_MouseUp(ILogicalUnit sender)
        {
// The early return keeps the second Open call from also running.
if (IsRunningWeb)
{
ZentaDex.Libs.JalsaTia.Open("ScrHMIDash02Web");
return;
}
            ZentaDex.Libs.JalsaTia.Open("ScrHMIDash02");

        }
        
        /// <summary>
        /// The same pattern as the first triple, with a different key.
        /// </summary>
        public object Func____9c48e875_d9c3_4b55_8aab_eacfa315f6be(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageEditor.LanguageRuntime.GetValue("Machine...");
        }
        
        public ITagProperty[] GetTags9c48e875_d9c3_4b55_8aab_eacfa315f6be()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public ITagProperty[] GetScreenTags9c48e875_d9c3_4b55_8aab_eacfa315f6be()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public object Func____c1f839fd_6bfa_412c_9123_c2a224448b89(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageEditor.LanguageRuntime.GetValue("Hydraulic...");
        }
        
        public ITagProperty[] GetTagsc1f839fd_6bfa_412c_9123_c2a224448b89()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public ITagProperty[] GetScreenTagsc1f839fd_6bfa_412c_9123_c2a224448b89()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public object Func____1debbec3_d481_4b8f_9cf1_c297d5d1456d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageEditor.LanguageRuntime.GetValue("Machine...");
        }
        
        public ITagProperty[] GetTags1debbec3_d481_4b8f_9cf1_c297d5d1456d()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public ITagProperty[] GetScreenTags1debbec3_d481_4b8f_9cf1_c297d5d1456d()
        {
            return new ITagProperty[]
                {
					
                };
        }

        /// <summary>
        /// Each remaining triple follows the same pattern, with a fixed language key and empty tag
        /// lists.
        /// </summary>
        public object Func____cd4cba91_d887_419c_b168_2079ad8ff8d4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageEditor.LanguageRuntime.GetValue("Charts");
        }
        
        public ITagProperty[] GetTagscd4cba91_d887_419c_b168_2079ad8ff8d4()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public ITagProperty[] GetScreenTagscd4cba91_d887_419c_b168_2079ad8ff8d4()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public object Func____6c21775d_6507_44e4_9c46_4b41c386e0bb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageEditor.LanguageRuntime.GetValue("Charts");
        }
        
        public ITagProperty[] GetTags6c21775d_6507_44e4_9c46_4b41c386e0bb()
        {
            return new ITagProperty[]
                {
					
                };
        }

        public ITagProperty[] GetScreenTags6c21775d_6507_44e4_9c46_4b41c386e0bb()
        {
            return new ITagProperty[]
                {
					
                };
        }


        /// <summary>
        /// Passes the fixed name "Startup" to the service-client helper when the screen starts.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
#endregion

#endregion
    }
}
