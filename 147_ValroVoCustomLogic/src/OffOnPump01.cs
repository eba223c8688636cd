/*
 * Screen logic for one graphic document. The Document setter caches the window and the two bitmaps
 * "Image1" and "Image2". setScreenTag binds the screen tags bValue and bTrg by name. The generated
 * Func methods read bValue either to rotate Image2 or to return its value. Replacing a tag raises
 * changing and changed events, and registering a handler first removes any earlier copy of it. The
 * window sits in a static field, so all instances share the last one assigned, and Document must
 * be set before the window helpers run.
 */
using System;
using System.Linq;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel;
using Kernel.Logic;
using Kernel.AppClient;
using Graphics;


namespace ValroVo.CustomLogic
{
	#region Logic Engine Version
	public class OffOnPump01 : IDocumentLogic, IDisposable
	{
		
		/// <summary>
		/// Static, so calling Dispose on any instance nulls the window for every instance.
		/// </summary>
		static IGWindow m_oWindow;
		static bool IsRunningWeb = false;
		IBitmap m_Image1;
		IBitmap m_Image2;

		public IGDocumentWrapper Document
		{
			set
			{
				m_oWindow = value.getWindow();
				// The explicit cast throws if the named object exists but is not an IBitmap.
				m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
				m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
			}
		}

		static IGWindow Window
		{
			get
			{
				return m_oWindow;
			}
		}

		static double Width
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

		static double Height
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

		static double Left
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

		static double Top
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

		static string Title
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

		static void Maximize()
		{
		   m_oWindow.Maximize();
		}

		static void Minimize()
		{
		   m_oWindow.Minimize();
		}

		static void Restore()
		{
		   m_oWindow.Restore();
		}

		static void Close()
		{
		   m_oWindow.Close();
		}

		static void Print(string title)
		{
		   m_oWindow.Print(title);
		}

		IBitmap Image1
		{
			get
			{
				return m_Image1;
			}
		}

		IBitmap Image2
		{
			get
			{
				return m_Image2;
			}
		}

		ScriptTagWrapper m_bValue = ScriptTagWrapper.Default;
		ScriptTagWrapper bValue
		{
			get 
			{ 
				return m_bValue; 
			}
			set
			{
				// Only _Name is compared, so assigning a different wrapper with the same name is
				// ignored: no events fire and the old wrapper stays.
				if (m_bValue._Name != value._Name)
				{
					this.OnScreenTagChanging("bValue");
					m_bValue = value;
					this.OnScreenTagChanged("bValue");
				}				
			}
		}

		ScriptTagWrapper m_bTrg = ScriptTagWrapper.Default;
		ScriptTagWrapper bTrg
		{
			get 
			{ 
				return m_bTrg; 
			}
			set
			{
				if (m_bTrg._Name != value._Name)
				{
					this.OnScreenTagChanging("bTrg");
					m_bTrg = value;
					this.OnScreenTagChanged("bTrg");
				}				
			}
		}


		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching is case-insensitive, and unknown names are silently ignored.
			switch (varName.ToUpper())
			{
				case "BVALUE":
				{
					this.bValue = tag;
					return;			
				}
				case "BTRG":
				{
					this.bTrg = tag;
					return;			
				}
			}
		}

		public ScriptTagWrapper getScreenTag(string varName)
		{
			switch (varName.ToUpper())
			{
				case "BVALUE":
				{
					return this.bValue;					
				}
				case "BTRG":
				{
					return this.bTrg;					
				}
			}
			// An unknown name yields null, which getScreenTagValue turns into its own null result
			// through the caught exception.
			return null;
		}

		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				string[] parts = new string[1] { screenTagExpr };
				if(screenTagExpr.Contains('.'))
					parts = screenTagExpr.Split('.');
			 
				// Example: "#bValue.Quality" splits into ["#bValue", "Quality"], and the '#' is
				// stripped. If the bound tag's name is "A/B/Tag1", the last path segment "Tag1" is
				// kept, and the loop below rebuilds "Tag1.Quality".
				string text = getScreenTag(parts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (parts.Length > 1) 
				{
					for (int i = 1; i < parts.Length; i++) 
					{
						text = text + "." + parts[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(text);
		   }
		   catch
		   {}
		   // Any failure, such as an unbound tag or an empty expression, ends here with null.
		   return null;
		}

		public event ScreenTagChangingHandler ScreenTagChanging;
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging == null) 
			{
				ScreenTagChanging += handler;
			}
			else
			{
				// Removing a matching handler before adding it means registering the same handler
				// twice leaves one subscription.
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
			}
		}
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null) 
			{
				foreach (Delegate existingHandler in ScreenTagChanging.GetInvocationList()) 
				{
					// Handlers match on Method and Target, so a separately created delegate for
					// the same method and object is still found. Every match is removed.
					if (existingHandler.Method == handler.Method && existingHandler.Target == handler.Target) 
					{
						ScreenTagChanging -= (ScreenTagChangingHandler)existingHandler;
					}
				}
			}
		}
		private void OnScreenTagChanging(string screenTag)
		{	
			ScreenTagChanging?.Invoke(screenTag);	
		}

		public event ScreenTagChangedHandler ScreenTagChanged;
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
				foreach (Delegate existingHandler in ScreenTagChanged.GetInvocationList()) 
				{
					if (existingHandler.Method == handler.Method && existingHandler.Target == handler.Target) 
					{
						ScreenTagChanged -= (ScreenTagChangedHandler)existingHandler;
					}
				}
			}
		}
		private void OnScreenTagChanged(string screenTag)
		{
			ScreenTagChanged?.Invoke(screenTag);	
		}

		public void Dispose()
		{
			// The bitmaps are disposed and nulled, so a second Dispose call skips them. The window
			// is only dropped, not disposed.
			if(m_Image1  != null)
			{
				m_Image1.Dispose();
				m_Image1 = null;
			}
			if(m_Image2  != null)
			{
				m_Image2.Dispose();
				m_Image2 = null;
			}
			if(m_oWindow  != null)
			{
				m_oWindow = null;
			}
		}//To clean up the resource

		public void Func____46d2f5e1_05c4_498f_a64d_0b21b2a3159c (ILogicalUnit sender) 
		{
			// The unboxing cast throws if the tag value is null or not a bool.
			if((bool)this.bValue.Value)
			{
				// Each call with a true value adds 45 degrees without wrapping, so 315 becomes
				// 360, then 405.
				this.Image2.Angle = this.Image2.Angle + 45;
			}
		}
		public ITagProperty[] GetTags46d2f5e1_05c4_498f_a64d_0b21b2a3159c ()
		{
			return new ITagProperty [0];
		}
		public  ITagProperty[] GetScreenTags46d2f5e1_05c4_498f_a64d_0b21b2a3159c ()
		{
			// If GetSubscribedProperty throws, the one-slot array is still returned, holding null.
			ITagProperty[] m_DependsONTags = new ITagProperty [1];
			try
			{
				m_DependsONTags [0] = this.bValue.GetSubscribedProperty();
			}
			catch(Exception) {}
			return m_DependsONTags;
		}

		public Object Func____2c7fc6a3_e963_4e42_86fa_bad8431d3f78 (ITagProperty[] Dynamic_Tag_Var_For_Script) 
		{
			return this.bValue.Value;
		}
		public ITagProperty[] GetTags2c7fc6a3_e963_4e42_86fa_bad8431d3f78 ()
		{
			return new ITagProperty [0];
		}
		public  ITagProperty[] GetScreenTags2c7fc6a3_e963_4e42_86fa_bad8431d3f78 ()
		{
			// Unlike the other GetScreenTags method, there is no try here, so an exception from
			// GetSubscribedProperty reaches the caller.
			return new ITagProperty [1] {this.bValue.GetSubscribedProperty()};
		}
		public void Startup(ILogicalUnit sender) 
		{			
			// Startup only passes the "Startup" key to the helper and touches no window or tag
			// state.
			RunServiceClientHelper.RunServiceClient("Startup");
		}

	}
	#endregion //Logic Engine Version

}//end of namespace
