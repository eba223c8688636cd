/*
 * Binds the named graphic objects of a screen document (two bitmaps, a label, a button and four
 * user objects) into fields when Document is assigned, and wraps the document's window in static
 * helpers. The window reference is static, so all instances share it: the last Document assignment
 * wins, and any instance's Dispose clears it for all. Screen-tag events can be subscribed to
 * without duplicates. Startup hands control to a run-service helper.
 */
namespace ValroVo.CustomLogic
{
	using System;
    using System.Linq;

	using Kernel;
	using Kernel.Logic;
	using Kernel.AppClient;
	using Kernel.Tag;

	using Graphics;
	using Graphics.Objects;
	using Graphics.Objects.ScriptObjects;

	public class ScrSilo : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Shared by every instance; the static window wrappers below dereference it directly, so
		/// they need Document to have been assigned first and must not run after Dispose.
		/// </summary>
		private static IGWindow          m_oWindow=null;
        private static bool IsRunningWeb = false;

		private IBitmap m_Image2;
		private IBitmap m_Image1;
		private ILabel m_Label2;
		private IButton m_Button1;
		private IUserObject m_Template1;
		private IUserObject m_Template2;
		private IUserObject m_Template3;
		private IUserObject m_Template4;

		public IGDocumentWrapper Document
		{
			set
			{
                // Each direct cast throws InvalidCastException if the named object has another
                // type; a null lookup result stays null, which Dispose checks for.
                m_oWindow  =value.getWindow();
                m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
                m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");
                m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");
                m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");
                m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4");

			}
		}

		private static IGWindow Window
		{
			get{ return m_oWindow; }
		}

		private static double Width
		{
			get{ return m_oWindow.Width; }
			set{ m_oWindow.Width = value; }
		}

		private static double Height
		{
			get{ return m_oWindow.Height; }
			set{ m_oWindow.Height = value; }
		}

		private static double Left
		{
			get{ return m_oWindow.Left; }
			set{ m_oWindow.Left = value; }
		}

		private static double Top
		{
			get{ return m_oWindow.Top; }
			set{ m_oWindow.Top = value; }
		}

		private static string Title
		{
			get{ return m_oWindow.Title; }
			set{ m_oWindow.Title = value; }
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
		
		private IBitmap Image2
		{
			get { return m_Image2; } 
		}
   
		private IBitmap Image1
		{
			get { return m_Image1; } 
		}
   
		private ILabel Label2
		{
			get { return m_Label2; } 
		}
   
		private IButton Button1
		{
			get { return m_Button1; } 
		}
   
		private IUserObject Template1
		{
			get { return m_Template1; } 
		}
   
		private IUserObject Template2
		{
			get { return m_Template2; } 
		}
   
		private IUserObject Template3
		{
			get { return m_Template3; } 
		}
   
		private IUserObject Template4
		{
			get { return m_Template4; } 
		}
    

		#region Tagovi

		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
		}

		public ScriptTagWrapper getScreenTag(string varName)
		{
			return null;
		}
		/// <summary>
		/// Example: "#Pump.Speed" splits into "#Pump" and "Speed", the '#' is dropped, and the tag
		/// found for "Pump" supplies its _Name, say "Area/Pump", whose last '/' segment "Pump" is
		/// rejoined with ".Speed" before normalization.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				string[] items = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
					items = screenTagExpr.Split('.');
				// getScreenTag in this class returns null, so reading _Name throws here and the
				// catch below makes the method return null.
				string screenTag = getScreenTag(items[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (items.Length > 1)
					for (int i = 1; i < items.Length; i++)
						screenTag += "." + items[i];
				return ScreenTagItem.NormalizeRuntimeCall(screenTag);
			}
			catch { }
			return null;
		}


		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Removes any existing subscription with the same method and target before adding, so
		/// registering a handler twice leaves a single subscription.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{ if (ScreenTagChanging == null) ScreenTagChanging += handler; else { UnregisterOnScreenTagChanging(handler); ScreenTagChanging += handler; } }
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// Matches on Method and Target rather than delegate identity, so an equivalent handler
			// instance also unsubscribes; GetInvocationList returns a separate array, so removing
			// entries inside the loop is allowed.
			if (ScreenTagChanging != null)
				foreach (Delegate item in ScreenTagChanging.GetInvocationList())
					if (item.Method == handler.Method && item.Target == handler.Target)
						ScreenTagChanging -= (ScreenTagChangingHandler)item;
		}
		private void OnScreenTagChanging(string screenTag)
		{
			// The null check skips raising when nobody is subscribed, which would otherwise throw.
			if (ScreenTagChanging != null)
				ScreenTagChanging(screenTag);
		}

		public event ScreenTagChangedHandler ScreenTagChanged;
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{ if (ScreenTagChanged == null) ScreenTagChanged += handler; else { UnregisterOnScreenTagChanged(handler); ScreenTagChanged += handler; } }

		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			// Same method-and-target matching as the changing event above.
			if (ScreenTagChanged != null)
				foreach (Delegate item in ScreenTagChanged.GetInvocationList())
					if (item.Method == handler.Method && item.Target == handler.Target)
						ScreenTagChanged -= (ScreenTagChangedHandler)item;
		}
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null)
				ScreenTagChanged(screenTag);
		}

		#endregion


		/// <summary>
		/// Each child is disposed only if its lookup produced an object.
		/// </summary>
		public void Dispose()
		{	
			if (Image2 != null) 
			{
				Image2.Dispose();
			}

			if (Image1 != null) 
			{
				Image1.Dispose();
			}

			if (Label2 != null) 
			{
				Label2.Dispose();
			}

			if (Button1 != null) 
			{
				Button1.Dispose();
			}

			if (Template1 != null) 
			{
				Template1.Dispose();
			}

			if (Template2 != null) 
			{
				Template2.Dispose();
			}

			if (Template3 != null) 
			{
				Template3.Dispose();
			}

			if (Template4 != null) 
			{
				Template4.Dispose();
			}

			// Clearing the static window affects every instance, not just this one.
			m_oWindow = null;

		}

        public void Startup(ILogicalUnit sender)
        {
            // Passes the fixed name "Startup" to the helper; the sender is not used.
            RunServiceClientHelper.RunServiceClient("Startup");
        }
		}
}
