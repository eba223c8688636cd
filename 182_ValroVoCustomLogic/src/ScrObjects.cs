/*
 * Drives a screen with four buttons that swap the content shown in an embedded group screen and
 * light one of four ellipses as a marker for the current choice. Setting Document resolves every
 * named graphic object once and keeps the window in a static field, so it must happen before any
 * handler, window wrapper or Dispose is used. Screen tag lookups, change events with no-duplicate
 * registration, two tag-bound expressions and a startup hook that starts the service client
 * complete the logic.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using ZentaDex.Libs;

namespace ValroVo.CustomLogic
{
	public class ScrObjects : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Static, so it is shared by every instance: setting Document on any instance replaces it,
		/// and Dispose on any instance clears it for all.
		/// </summary>
		private static IGWindow m_oWindow;
		public IGDocumentWrapper Document
		{
			set
			{
				// Each lookup is cast directly, so an object of another type throws
				// InvalidCastException here, while a name the document doesn't have leaves the
				// field null and fails only later, when a handler uses it.
				m_oWindow = value.getWindow();
				m_Button8 = (IButton)value.getScriptGraphicObjectByName("Button8");
				m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
				m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
				m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
				m_Screen1 = (IGroupScreen)value.getScriptGraphicObjectByName("Screen1");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
				m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap2");
				m_Ellipse1 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
				m_Ellipse2 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse2");
				m_Ellipse3 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse3");
				m_Ellipse4 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse4");
			}
		}
		
		private static IGWindow Window { get { return m_oWindow; } } 

		private static double Width
		{
			// These wrappers go straight to the static window, so they throw
			// NullReferenceException until Document is set and again after Dispose.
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
		private static void PrintTo(string printerName) { m_oWindow.PrintTo(printerName); }

		private static Boolean IsRunningWeb = false;

		IButton m_Button8;
		private IButton Button8 { get { return m_Button8; } }
		IButton m_Button1;
		private IButton Button1 { get { return m_Button1; } }
		IButton m_Button2;
		private IButton Button2 { get { return m_Button2; } }
		IButton m_Button3;
		private IButton Button3 { get { return m_Button3; } }
		IGroupScreen m_Screen1;
		private IGroupScreen Screen1 { get { return m_Screen1; } }
		ILabel m_Label1;
		private ILabel Label1 { get { return m_Label1; } }
		IBitmap m_Bitmap1;
		private IBitmap Bitmap1 { get { return m_Bitmap1; } }
		ILabel m_Label3;
		private ILabel Label3 { get { return m_Label3; } }
		IBitmap m_Bitmap2;
		private IBitmap Bitmap2 { get { return m_Bitmap2; } }
		IEllipse m_Ellipse1;
		private IEllipse Ellipse1 { get { return m_Ellipse1; } }
		IEllipse m_Ellipse2;
		private IEllipse Ellipse2 { get { return m_Ellipse2; } }
		IEllipse m_Ellipse3;
		private IEllipse Ellipse3 { get { return m_Ellipse3; } }
		IEllipse m_Ellipse4;
		private IEllipse Ellipse4 { get { return m_Ellipse4; } }
		public void setScreenTag(string varName, ScriptTagWrapper tag) {}
		public ScriptTagWrapper getScreenTag(string varName) { return null; }

		/// <summary>
		/// Splits the expression at dots, strips '#' from the first part, and looks that part up as
		/// a screen tag. Only the last '/' segment of the tag's name is kept, and the remaining
		/// parts are joined back on. For example "#Tag.Field" whose tag is named "Folder/Tag"
		/// becomes "Tag.Field" before normalization. Any exception along the way is swallowed and
		/// yields null.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				string[] nameAndPath = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
				{
					nameAndPath = screenTagExpr.Split('.');
				}
				
				string name = getScreenTag(nameAndPath[0].Replace('#'.ToString(), string.Empty))._Name;
				
				// An empty or null tag name means there is nothing to resolve, so null is returned
				// without normalizing.
				if (string.IsNullOrEmpty(name))
				{
					return null;
				}
				
				name = name.Split('/').Last();

				if (nameAndPath.Length > 1)
				{
					for (int i = 1; i < nameAndPath.Length; i++)
					{
						name = name + "." + nameAndPath[i];
					}
				}

				return ScreenTagItem.NormalizeRuntimeCall(name);
			}
			catch
			{ }

			return null;
		}

		public event ScreenTagChangingHandler ScreenTagChanging;

		/// <summary>
		/// Removing matching handlers before adding keeps each handler registered at most once, so
		/// a repeated call doesn't make it fire twice.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
	    {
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

		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
	    {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns an array, so removing delegates inside the loop
                // doesn't disturb the enumeration. Entries are matched on method and target rather
                // than by reference, so an equivalent delegate created elsewhere still matches,
                // and every matching entry is removed.
                foreach (Delegate temp in ScreenTagChanging.GetInvocationList())
                {
                    if (temp.Method == handler.Method && temp.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)temp;
                    }
                }
            }
	    }

		private void OnScreenTagChanging(string screenTag)
	    {
		    if (ScreenTagChanging != null)
		    {
			    ScreenTagChanging(screenTag);
		    }
	    }

		public event ScreenTagChangedHandler ScreenTagChanged;

		/// <summary>
		/// Follows the same register-once rule as RegisterOnScreenTagChanging, but for the changed
		/// event.
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
	    {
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

		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
	    {
            if (ScreenTagChanged != null)
            {
                // Matching works the same way as in UnregisterOnScreenTagChanging.
                foreach (Delegate temp in ScreenTagChanged.GetInvocationList())
                {
                    if (temp.Method == handler.Method && temp.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)temp;
                    }
                }
            }
	    }

		private void OnScreenTagChanged(string screenTag)
	    {
		    if (ScreenTagChanged != null)
		    {
			    ScreenTagChanged(screenTag);
		    }
	    }
		
		/// <summary>
		/// Each object is disposed and then nulled, so a second call finds nothing left and does
		/// nothing. The window is only dropped, not disposed, and since the field is static this
		/// also detaches it from any other instance.
		/// </summary>
		public void Dispose()
		{
			if (m_Button8 != null)
			{
				m_Button8.Dispose();
				m_Button8 = null;
			}
			if (m_Button1 != null)
			{
				m_Button1.Dispose();
				m_Button1 = null;
			}
			if (m_Button2 != null)
			{
				m_Button2.Dispose();
				m_Button2 = null;
			}
			if (m_Button3 != null)
			{
				m_Button3.Dispose();
				m_Button3 = null;
			}
			if (m_Screen1 != null)
			{
				m_Screen1.Dispose();
				m_Screen1 = null;
			}
			if (m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}
			if (m_Bitmap1 != null)
			{
				m_Bitmap1.Dispose();
				m_Bitmap1 = null;
			}
			if (m_Label3 != null)
			{
				m_Label3.Dispose();
				m_Label3 = null;
			}
			if (m_Bitmap2 != null)
			{
				m_Bitmap2.Dispose();
				m_Bitmap2 = null;
			}
			if (m_Ellipse1 != null)
			{
				m_Ellipse1.Dispose();
				m_Ellipse1 = null;
			}
			if (m_Ellipse2 != null)
			{
				m_Ellipse2.Dispose();
				m_Ellipse2 = null;
			}
			if (m_Ellipse3 != null)
			{
				m_Ellipse3.Dispose();
				m_Ellipse3 = null;
			}
			if (m_Ellipse4 != null)
			{
				m_Ellipse4.Dispose();
				m_Ellipse4 = null;
			}
			if (m_oWindow != null)
			{
				m_oWindow = null; 
			}
		}
		/// <summary>
		/// Clearing before setting empties Screen1 before the next screen is loaded into it.
		/// Exactly one ellipse is made visible, and the other three button handlers follow the same
		/// pattern with their own screen name and ellipse.
		/// </summary>
		public void Button8_MouseUp(ILogicalUnit sender)
		{
			JalsaTia.ClearScreen(Screen1);
			JalsaTia.SetScreen(Screen1, "ScrBasicObjects");
			Ellipse1.IsVisible = true;
			Ellipse2.IsVisible = false;
			Ellipse3.IsVisible = false;
			Ellipse4.IsVisible = false;
		}

		public void Button1_MouseUp(ILogicalUnit sender)
		{
			JalsaTia.ClearScreen(Screen1);
			JalsaTia.SetScreen(Screen1, "ScrGeometricObjects");
			Ellipse1.IsVisible = false;
			Ellipse2.IsVisible = true;
			Ellipse3.IsVisible = false;
			Ellipse4.IsVisible = false;
		}

		public void Button2_MouseUp(ILogicalUnit sender)
		{
			JalsaTia.ClearScreen(Screen1);
			JalsaTia.SetScreen(Screen1, "ScrInterfaceObjects");
			Ellipse1.IsVisible = false;
			Ellipse2.IsVisible = false;
			Ellipse3.IsVisible = true;
			Ellipse4.IsVisible = false;
		}
		public void Button3_MouseUp(ILogicalUnit sender)
		{
			JalsaTia.ClearScreen(Screen1);
			JalsaTia.SetScreen(Screen1, "ScrAdvancedObjects1");
			Ellipse1.IsVisible = false;
			Ellipse2.IsVisible = false;
			Ellipse3.IsVisible = false;
			Ellipse4.IsVisible = true;
		}
        /// <summary>
        /// Returns the parity of the SECOND tag, for example 37 % 2 = 1 and 38 % 2 = 0, so the
        /// value alternates each time that tag advances by one. The paired GetTags method supplies
        /// the single tag that is read at index 0, and the screen-tag list is empty.
        /// </summary>
        public Object Func____3b31b1a8_09c1_482c_9253_8f84377e8cc4(ITagProperty[] Dynamic_Tag_Var_For_Script) { return (Int32) Dynamic_Tag_Var_For_Script[0].ValueScript % 2; } public ITagProperty[] GetTags3b31b1a8_09c1_482c_9253_8f84377e8cc4() { return new ITagProperty[] { ViewerTagManager.GetTagProperty("SECOND;0", true) }; } public ITagProperty[] GetScreenTags3b31b1a8_09c1_482c_9253_8f84377e8cc4() { return new ITagProperty[] {  }; }
        /// <summary>
        /// Builds the display text by putting the value of the version tag between fixed words. As
        /// with the line above, index 0 is the only tag its GetTags method returns.
        /// </summary>
        public Object Func____a97dfa8e_9839_4d2b_8f8b_97a3f34e41a9(ITagProperty[] Dynamic_Tag_Var_For_Script) { return "QuamelinValroVo: " + Dynamic_Tag_Var_For_Script[0].ValueScript + " Objects"; } public ITagProperty[] GetTagsa97dfa8e_9839_4d2b_8f8b_97a3f34e41a9() { return new ITagProperty[] { ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0", true) }; } public ITagProperty[] GetScreenTagsa97dfa8e_9839_4d2b_8f8b_97a3f34e41a9() { return new ITagProperty[] {  }; }

		/// <summary>
		/// Passes "Startup" to RunServiceClient when the startup event fires.
		/// </summary>
		public void Startup(ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
