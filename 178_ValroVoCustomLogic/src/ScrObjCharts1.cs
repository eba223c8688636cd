/*
 * Binds a screen document's window and six named graphic objects to fields when Document is set,
 * then exposes them through private wrappers. Three button handlers load one of three chart
 * screens into Screen1 through a library call, and Startup asks a client helper to run a service.
 * Screen tag support is minimal: getScreenTag returns null, so the lookup in getScreenTagValue
 * throws inside its try and the method yields null. Two events keep at most one subscription per
 * method and target pair.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.License;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;



namespace ValroVo.CustomLogic
	{
	public class ScrObjCharts1 : Graphics.IDocumentLogic, IDisposable
		{
		/// <summary>
		/// Static, so every instance shares one window reference; the last Document assignment
		/// wins, and any instance's Dispose clears it for all.
		/// </summary>
		private static IGWindow m_oWindow;
		private static bool IsRunningWeb;
		private IBitmap m_Bitmap1;
		private ILabel m_Label3;
		private IGroupScreen m_Screen1;
		private IButton m_Button1;
		private IButton m_Button2;
		private IButton m_Button3;

		public IGDocumentWrapper Document
			{
			// Must run before any wrapper below is used. Each lookup is a direct cast, so an
			// object of a different type throws InvalidCastException, while a missing object stays
			// null.
			set
				{
				m_oWindow = value.getWindow();
				m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
				m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Screen1 = (IGroupScreen)value.getScriptGraphicObjectByName("Screen1");
				m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
				m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
				m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
				}
			}

		private static IGWindow Window
			{
			get {return m_oWindow;}
			}

		/// <summary>
		/// These static wrappers forward straight to the shared window and throw
		/// NullReferenceException if no Document has been set or after Dispose.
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
		
		
		private static String Title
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

		private static void Print(String title)
			{
			 m_oWindow.Print(title);
			}

		private IBitmap Bitmap1
			{
			get {return m_Bitmap1;}
			}

		private ILabel Label3
			{
			get {return m_Label3;}
			}

		private IGroupScreen Screen1
			{
			get {return m_Screen1;}
			}

		private IButton Button1
			{
			get {return m_Button1;}
			}

		private IButton Button2
			{
			get {return m_Button2;}
			}

		private IButton Button3
			{
			get {return m_Button3;}
			}

		/// <summary>
		/// The setter ignores its input and the getter returns null, so this class holds no screen
		/// tags.
		/// </summary>
		public void setScreenTag(String varName, ScriptTagWrapper tag)
			{
			}

		public ScriptTagWrapper getScreenTag(String varName)
			{
			return null;
			}

		public Object getScreenTagValue(String screenTagExpr)
			{
			try
				{
				// For "#T1.Value", the expression splits into "#T1" and "Value". The '#' is
				// stripped, the tag's name is cut to the text after its last '/', and ".Value" is
				// appended before normalizing.
				string[] arrExpr = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
					arrExpr = screenTagExpr.Split('.');

				string strTagName = getScreenTag(arrExpr[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (arrExpr.Length>1)
					{
					for (int i = 1; i < arrExpr.Length; i++)
						strTagName += "." + arrExpr[i];
					}
				return ScreenTagItem.NormalizeRuntimeCall(strTagName);
				}
			catch
				{
				}

			return null;
			}

		public event ScreenTagChangingHandler ScreenTagChanging;
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
			{
			// Removing matching entries before adding keeps one subscription per method and target
			// pair, so registering twice does not make the handler run twice.
			if (ScreenTagChanging == null)
				ScreenTagChanging += handler;
			else
				{
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
				}
			}
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
			{
			if (ScreenTagChanging != null)
				foreach(Delegate d in ScreenTagChanging.GetInvocationList())
					{
					if(d.Method == handler.Method && d.Target == handler.Target)
						{
						ScreenTagChanging -= (ScreenTagChangingHandler)d;
						}
					}
			}
		private void OnScreenTagChanging(String screenTag)
			{
			if (ScreenTagChanging != null)
				{
				ScreenTagChanging(screenTag);
				}
			}

		public event ScreenTagChangedHandler ScreenTagChanged;
		/// <summary>
		/// Uses the same deduplicating pattern as the changing event.
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
			{
			if (ScreenTagChanged == null)
				ScreenTagChanged += handler;
			else
				{
				UnregisterOnScreenTagChanged(handler);
				ScreenTagChanged += handler;
				}
			}
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
			{
			if (ScreenTagChanged != null)
				foreach(Delegate d in ScreenTagChanged.GetInvocationList())
					{
					if(d.Method == handler.Method && d.Target == handler.Target)
						{
						ScreenTagChanged -= (ScreenTagChangedHandler)d;
						}
					}
			}
		private void OnScreenTagChanged(String screenTag)
			{
			if (ScreenTagChanged != null)
				{
				ScreenTagChanged(screenTag);
				}
			}



		/// <summary>
		/// Each bound object is disposed and then nulled, so a second Dispose call skips them. The
		/// window is only dropped, not closed or disposed.
		/// </summary>
		public void Dispose()
			{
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
			if (m_Screen1 != null)
				{
				m_Screen1.Dispose();
				m_Screen1 = null;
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
			if(m_oWindow!=null)
				m_oWindow = null;
			}

		public void OnOpen(ILogicalUnit sender)
			{
			}
			/// <summary>
			/// Each button handler loads a chart screen, chosen by name, into Screen1.
			/// </summary>
			public void Button1_MouseUp(ILogicalUnit sender)
				{
				ZentaDex.Libs.JalsaTia.SetScreen(Screen1 , "ScrObjChartsBar");
				
				}

			public void Button2_MouseUp(ILogicalUnit sender)
				{
				ZentaDex.Libs.JalsaTia.SetScreen(Screen1 , "ScrObjChartsLine");
				
				}

			public void Button3_MouseUp(ILogicalUnit sender)
				{
				ZentaDex.Libs.JalsaTia.SetScreen(Screen1 , "ScrObjChartsPie");
				
				}

			/// <summary>
			/// Passes the name "Startup" to the service client helper.
			/// </summary>
			public void Startup(ILogicalUnit sender)
				{
				Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
				
				}


		}
	}
