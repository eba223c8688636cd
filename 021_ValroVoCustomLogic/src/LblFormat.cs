using System;
using System.Linq;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
	public class LblFormat : IDocumentLogic, IDisposable
	{
		#region Auto generated code
		#region Document initialization
		/// <summary>
		/// Static, so every LblFormat instance shares the last window assigned through Document,
		/// and Dispose on any instance clears it for all.
		/// </summary>
		private static IGWindow m_oWindow = null;
		private static bool IsRunningWeb;
		public IGDocumentWrapper Document
		{
			set
			{
				m_oWindow = value.getWindow();
				// Throws InvalidCastException if the object named "Label1" is not an ILabel.
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
			}
		}

		#endregion Document initialization

        #region Window support

        /// <summary>
        /// Returnes the window that his logic is coupled to.
        /// </summary>
        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

        /// <summary>
        /// Sets or Returnes the width of the current window.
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

        /// <summary>
        /// Sets or Returnes the height of the current window.
        /// </summary>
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

        /// <summary>
        /// Sets or Returnes the left position of the current window.
        /// </summary>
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

        /// <summary>
        /// Sets or Returnes the top position of the current window.
        /// </summary>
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


        /// <summary>
        /// Sets or Returnes the title of the current window.
        /// </summary>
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
        /// Maximizes the window (zu vollem Fenster vergrößern).
        /// </summary>	
        private static void Maximize()
        {
            m_oWindow.Maximize();
        }

        /// <summary>
        /// Minimizes the window (u einem Icon verkleinern).
        /// </summary>	
        private static void Minimize()
        {
            m_oWindow.Minimize();
        }

        /// <summary>
        /// Restores the window to its normal size.
        /// </summary>	
        private static void Restore()
        {
            m_oWindow.Restore();
        }

        /// <summary>
        /// Closes the window.
        /// </summary>
        private static void Close()
        {
            m_oWindow.Close();
        }
        /// <summary>
        /// Schickt diese Seite zum Drucker
        /// </summary>
        private static void Print(string title)
        {
            m_oWindow.Print(title);
        }
        #endregion Window support

        #region GO handles
        private ILabel m_Label1;
        
        #region direct access to GOs
        private ILabel Label1
        {
            get
            {
                return m_Label1;
            }
        }
        #endregion direct access to GOs
        #endregion GO handles
		#region ScreenTags
		#region tag preparation
		#region Screen tags preparation
        private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_sSpecifier = ScriptTagWrapper.Default;

        /// <summary>
		/// Gets / sets actual screen tags
		/// </summary>
		private ScriptTagWrapper fValue
		{
			get { return m_fValue; }
			set
			{ 
				// Only a change of tag name counts as a change; assigning a wrapper with the same
				// name is ignored and raises no events, even if it is a different instance.
				if (m_fValue._Name != value._Name) 
				{
					
					// Changing is raised while the old tag is still in place, and Changed after
					// the new one is assigned, so handlers can unsubscribe from the old tag and
					// subscribe to the new one.
					OnScreenTagChanging( "fValue" ); 
					m_fValue = value;
					OnScreenTagChanged ( "fValue");
				}
			}
		}
        /// <summary>
		/// Gets / sets actual screen tags
		/// </summary>
		private ScriptTagWrapper sSpecifier
		{
			get { return m_sSpecifier; }
			set
			{ 
				// Same rule as fValue: equal names mean no swap and no events.
				if (m_sSpecifier._Name != value._Name) 
				{
					
					OnScreenTagChanging( "sSpecifier" ); 
					m_sSpecifier = value;
					OnScreenTagChanged ( "sSpecifier");
				}
			}
		}
		#endregion Screen tags preparation
		
		#region setScreenTag
		/// <summary>
		/// this functions sets the specified screen tag to the indicated variable
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag) 
		{
		    // Matching ignores case; an unknown name is ignored without error. A null varName
		    // throws.
		    switch (varName.ToUpper()) 
			{
				case "FVALUE": fValue = tag; break;
				case "SSPECIFIER": sSpecifier = tag; break;
				default: break ;
			}
		}
		#endregion setScreenTag

		#region getScreenTag
		/// <summary>
		/// this functions returns the tag (ScriptTagWrapper) of a given screen tag variable
		/// </summary>
		public ScriptTagWrapper getScreenTag(string varName) 
		{
			// Returns null for an unknown name, unlike the fields, which start as
			// ScriptTagWrapper.Default.
			switch (varName.ToUpper()) 
			{
				case "FVALUE": return fValue; 
				case "SSPECIFIER": return sSpecifier; 
				default: break ;
			}
			return null;
		}
		#endregion getScreenTag

		#region getScreenTagValue
		/// <summary>
		/// Returns the value of a given screen tag expression.
		/// </summary>
		/// <param name="screenTagExpr">screen tag expression</param>
		public object getScreenTagValue(string screenTagExpr) 
		{
			try
			{
				string[] exp = new string[] {screenTagExpr};

				// Without a '.', the whole expression is the tag variable name and no member path
				// is appended.
				if(screenTagExpr.Contains('.'))
					exp = screenTagExpr.Split('.');

				// Drops every '#' from the first segment, looks up that screen tag, and keeps only
				// the last '/' part of its name. Example: "#fValue.Quality" with a tag named
				// "Area/Tank1" gives "Tank1.Quality". An unknown variable makes getScreenTag
				// return null, and the NullReferenceException is swallowed below.
				string rcPath = this.getScreenTag(exp[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

				if(exp.Length > 1)
					for(int i = 1;i < exp.Length ; i++)
						rcPath += "." + exp[i]; 

				return ScreenTagItem.NormalizeRuntimeCall(rcPath);
			}
			catch
			{
				// Do nothing. Return null value.
			}
			
			// Must be silent if the object is invalid or spec property can't be resolved.
			return null;
		}
		#endregion getScreenTagValue

		#region ScreenTag event handling
		/// <summary>
		/// Implements ScreenTagChanging event.
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		///		Registers handler for ScreenTagChanging event.
		/// </summary>	
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// Calling Unregister first removes any entry with the same method and target, so
			// registering the same handler twice leaves one subscription.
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
		///		Unregisters handler from ScreenTagChanging event.
		/// </summary>	
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				foreach (ScreenTagChangingHandler singleCast in ScreenTagChanging.GetInvocationList())
				{
					// Matches by method and target rather than delegate identity, so a handler
					// created again for the same method and object is still found.
					if (singleCast.Method == handler.Method && singleCast.Target == handler.Target)
					{
						ScreenTagChanging -= singleCast;
					}
				}
			}
		}
		/// <summary>
		///		Raises ScreenTagChanging event.
		/// </summary>	
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null)
			{
				ScreenTagChanging(screenTag);
			}
		}

		/// <summary>
		/// Implements ScreenTagChanged event.
		/// </summary>
		public event ScreenTagChangedHandler ScreenTagChanged;
		/// <summary>
		///		Registers handler for ScreenTagChanged event.
		/// </summary>	
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			// Same rule as RegisterOnScreenTagChanging: a handler is subscribed at most once.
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
		///		Unregisters handler from ScreenTagChanged event.
		/// </summary>	
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				foreach (ScreenTagChangedHandler singleCast in ScreenTagChanged.GetInvocationList())
				{
					if (singleCast.Method == handler.Method && singleCast.Target == handler.Target)
					{
						ScreenTagChanged -= singleCast;
					}
				}
			}
		}
		/// <summary>
		///		Raises ScreenTagChanged event.
		/// </summary>	
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null)
			{
				ScreenTagChanged(screenTag);
			}
		}
		#endregion ScreenTag event handling
		#endregion tag preparation
		#endregion ScreenTags
		#region destructor
		/// <summary>
		/// Dispose GO handles.
		/// </summary>
		public void Dispose()
		{
		// Clean up global script objects means set all script object references to null
			if (m_Label1 != null)
			{
				((IAbstractGObject)m_Label1).Dispose();
				// Nulled after Dispose so that a second Dispose call skips it.
				m_Label1 = null;
			}
            if(m_oWindow != null)
				m_oWindow = null;
		}
		#endregion destructor
		#endregion Auto generated code
        /// <summary>
        /// 
		/// Generated from SmartDesigner
		/// 
		/// PROPERTIES:
		/// UID: c5c6439c-4b7d-44a9-8f9c-baa3ec0b5fe9
		///
		/// INFO:
		/// Name: ValroVo.CustomLogic.LblFormat
		/// Flags: 0
		/// </summary>
		public void Func____c5c6439c_4b7d_44a9_8f9c_baa3ec0b5fe9(ILogicalUnit sender)
		{
				// Unboxing cast: throws InvalidCastException unless the tag value is a boxed
				// double (an int or float value fails too), and NullReferenceException if the
				// value is null.
				double fNum = (double)fValue.Value;
                string strFormat = (string)sSpecifier.Value;

                // The tag string is a .NET numeric format pattern; null or empty gives the general
                // format, and an invalid pattern throws FormatException, leaving the label
                // unchanged. Example: 3.14159 with "F2" shows "3.14".
                Label1.Text = fNum.ToString(strFormat);
    			}
		/// <summary>
		/// 
		/// Generated from SmartDesigner
		/// 
		/// PROPERTIES:
		/// UID: c5c6439c-4b7d-44a9-8f9c-baa3ec0b5fe9
		/// </summary>
		public ITagProperty[] GetTagsc5c6439c_4b7d_44a9_8f9c_baa3ec0b5fe9()
		{
			// This logic subscribes to no direct tags, only to the screen tags.
			ITagProperty[] tags = new ITagProperty[0];
		        return tags;
		}
		/// <summary>
		/// 
		/// PROPERTIES:
		/// UID: c5c6439c-4b7d-44a9-8f9c-baa3ec0b5fe9
		/// </summary>
		public ITagProperty[] GetScreenTagsc5c6439c_4b7d_44a9_8f9c_baa3ec0b5fe9()
		{
		        // The slot order matches fValue then sSpecifier. If the first call throws, both
		        // slots stay null; if the second throws, only rt[1] is null.
		        ITagProperty[] rt = new ITagProperty[2];

		        try
		        {
		            rt[0] =   fValue.GetSubscribedProperty() ;
		            rt[1] =   sSpecifier.GetSubscribedProperty() ;
		        }
		        catch(Exception)
		        {
		        }
		        return rt;
		}
	public void Startup(ILogicalUnit sender)
			{
			// Runs once when the screen starts; the "Startup" argument is passed to the service
			// client as given.
			Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}
    }
}
