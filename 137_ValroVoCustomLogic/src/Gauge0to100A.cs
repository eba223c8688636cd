using System;
using System.Linq;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;

namespace ValroVo.CustomLogic {
	public class Gauge0to100A : IDocumentLogic, IDisposable {
		#region Declarations
		/// <summary>
		/// The window and web flag are static, so every gauge instance shares the last window
		/// assigned through Document, and Dispose on any instance clears it for all.
		/// </summary>
		private static IGWindow		m_oWindow;
		private static bool 		IsRunningWeb;
		private IBitmap		m_Bitmap7;
		private IBitmap		m_Needle;
		private ILabel		m_Label3;
		private ILabel		m_Label1;
		#endregion

		#region Document
		public IGDocumentWrapper	Document {
			// Objects are looked up by their names in the screen document; renaming a graphic
			// there leaves the matching field set to whatever the lookup returns for a missing
			// name.
			set {
				// assign global objects
				m_oWindow		= value.getWindow();

				
				// assign document objects
				m_Bitmap7 = (IBitmap) value.getScriptGraphicObjectByName("Bitmap7");
				m_Needle = (IBitmap) value.getScriptGraphicObjectByName("Needle");
				m_Label3 = (ILabel) value.getScriptGraphicObjectByName("Label3");
				m_Label1 = (ILabel) value.getScriptGraphicObjectByName("Label1");
			}
		}
		#endregion

		#region Globals

		#region Window
		private static IGWindow Window {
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

		private static void PrintTo(string printerName)
		{
			m_oWindow.PrintTo(printerName);
		}
		#endregion Window
		#endregion Globals

			
		#region Document Objects
		private IBitmap Bitmap7 {
			get { return m_Bitmap7; }
		}
			
		private IBitmap Needle {
			get { return m_Needle; }
		}
			
		private ILabel Label3 {
			get { return m_Label3; }
		}
			
		private ILabel Label1 {
			get { return m_Label1; }
		}
			
		#endregion Document Objects

		#region Screen Tags
		ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;

		private ScriptTagWrapper fValue
		{
			get { return m_fValue; }
			set
			{
				// Reassigning a wrapper with the same tag name is ignored, so the change events
				// fire only when the binding really moves to another tag.
				if (m_fValue._Name != value._Name) 
				{
					// Changing fires before the field is replaced and Changed after it, so
					// handlers can read the old and then the new binding.
					OnScreenTagChanging("fValue");
					m_fValue = value;
					OnScreenTagChanged("fValue");
				}
			}
		}

		ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;

		private ScriptTagWrapper sTitle
		{
			get { return m_sTitle; }
			set
			{
				if (m_sTitle._Name != value._Name) 
				{
					OnScreenTagChanging("sTitle");
					m_sTitle = value;
					OnScreenTagChanged("sTitle");
				}
			}
		}

		ScriptTagWrapper m_iColor = ScriptTagWrapper.Default;

		private ScriptTagWrapper iColor
		{
			get { return m_iColor; }
			set
			{
				if (m_iColor._Name != value._Name) 
				{
					OnScreenTagChanging("iColor");
					m_iColor = value;
					OnScreenTagChanged("iColor");
				}
			}
		}

		ScriptTagWrapper m_iTitleColor = ScriptTagWrapper.Default;

		private ScriptTagWrapper iTitleColor
		{
			get { return m_iTitleColor; }
			set
			{
				if (m_iTitleColor._Name != value._Name) 
				{
					OnScreenTagChanging("iTitleColor");
					m_iTitleColor = value;
					OnScreenTagChanged("iTitleColor");
				}
			}
		}

		/// <summary>
		/// Supports setting for all the tags subscribed by this document logic.
		/// </summary>
		/// <param name="varName">
		/// Takes the declared variable in the document logic.
		/// </param>
		/// <param name="tag">
		/// Takes ScreenTagWrapper object. We create ScreenTagWrapper using the context 
		/// of the document where the Logic is running.
		/// </param>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching is case-insensitive; unknown names are silently ignored rather than
			// rejected.
			switch (varName.ToUpper())
			{
				case "FVALUE": fValue = tag; break;
				case "STITLE": sTitle = tag; break;
				case "ICOLOR": iColor = tag; break;
				case "ITITLECOLOR": iTitleColor = tag; break;
			}
		}

		/// <summary>
		/// Provides the tag for specific screen tag variable. If nothing found returns null
		/// </summary>
		/// <param name="varName">Screen Tag variable name.</param>
		/// <returns>The ScreenTagWrapper object for the passed in variable name. <c>null</c> otherwise.</returns>
		public ScriptTagWrapper getScreenTag(string varName)
		{
			// Unknown names return null, unlike the setters, which never leave a field null.
			switch (varName.ToUpper())
			{
				case "FVALUE": return fValue;
				case "STITLE": return sTitle;
				case "ICOLOR": return iColor;
				case "ITITLECOLOR": return iTitleColor;
				default: return null;
			}
		}

		/// <summary>
		/// Provides the runtime value of a screen tag variable
		/// </summary>
		/// <param name="screenTagExpr">Screen Tag expression or variable name</param>
		/// <returns>Object</returns>
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				string[] paramMembers = { screenTagExpr };

				if (screenTagExpr.Contains('.'))
					paramMembers = screenTagExpr.Split('.');

				// A leading '#' is stripped before lookup, so "#fValue.Quality" and
				// "fValue.Quality" resolve the same screen tag; an unknown name yields null and
				// the resulting exception ends in the catch below.
				string screenTagValue = getScreenTag(paramMembers[0].Replace('#'.ToString(), ""))._Name;
				if (string.IsNullOrEmpty(screenTagValue))
					return null;

				// Only the last '/'-separated segment of the bound tag name is kept; any member
				// path from the expression is appended after it.
				screenTagValue = screenTagValue.Split('/').Last();

				if (paramMembers.Length > 1)
				{
					//Construct the Script Tag for the screen tag
					for (int i = 1; i < paramMembers.Length; i++)
						screenTagValue = screenTagValue + '.' + paramMembers[i];
				}

				// Any failure while splitting, looking up or normalizing falls through to return
				// null, so callers cannot tell an unknown variable from a bad expression.
				return ScreenTagItem.NormalizeRuntimeCall(screenTagValue);
			}
			catch
			{
				// Default. Return null.
			}

			return null;
		}
		#endregion

		#region Screen Tag Change Events
		/// <summary>
		/// Occurs when the screen tag changing occured
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Occurs when the screen tag changed occured
		/// </summary>
		public event ScreenTagChangedHandler ScreenTagChanged;

		/// <summary>
		/// Register the ScreenTagChanging handler in use of event subscription
		/// </summary>
		/// <param name="handler">Object of ScreenTagChangingHandler to refer the document instance</param>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// Registering the same handler twice leaves it subscribed once, because any existing
			// entry with the same method and target is removed first.
			if (ScreenTagChanging == null)
			{
				ScreenTagChanging += handler; //local instance of the doc
			}
			else
			{
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
			}
		}
		/// <summary>
		/// Register the ScreenTagChanged handler in use of event subscription
		/// </summary>
		/// <param name="handler">Object of ScreenTagChangedHandler to refer the document instance</param>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged == null)
			{
				ScreenTagChanged += handler; //local instance of the doc
			}
			else
			{
				UnregisterOnScreenTagChanged(handler);
				ScreenTagChanged += handler;
			}
		}

		/// <summary>
		/// Unregister the ScreenTagChanging handler in use of event subscription
		/// </summary>
		/// <param name="handler">Object of ScreenTagChangingHandler to refer the document instance</param>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				// The invocation list is copied first, so removing entries inside the loop does
				// not disturb the iteration.
				Delegate[] Handlers = ScreenTagChanging.GetInvocationList(); //Point to the subscribed multicastdelegate list
				foreach (var item in Handlers)
				{
					// Handlers are matched by method and target rather than by delegate identity,
					// so an equivalent delegate created elsewhere still removes the original
					// entry.
					if (item.Method == handler.Method && item.Target == handler.Target)
						ScreenTagChanging -= (ScreenTagChangingHandler)item;
				}
			}
		}

		/// <summary>
		/// Unregister the ScreenTagChanged handler in use of event subscription
		/// </summary>
		/// <param name="handler">Object of ScreenTagChangedHandler to refer the document instance</param>
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				Delegate[] Handlers = ScreenTagChanged.GetInvocationList(); //Point to the subscribed multicastdelegate list
				foreach (var item in Handlers)
				{
					if (item.Method == handler.Method && item.Target == handler.Target)
						ScreenTagChanged -= (ScreenTagChangedHandler)item;
				}
			}
		}

		#region Local Event Firers
		/// <summary>
		/// The field is checked before invoking so a logic instance with no subscribers raises
		/// nothing.
		/// </summary>
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null)
				ScreenTagChanging(screenTag);
		}

		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null)
				ScreenTagChanged(screenTag);
		}
		#endregion
		#endregion

		#region IDisposable Support
		/// <summary>
		/// Each graphic is disposed at most once because its field is nulled afterwards, so a
		/// second Dispose call does nothing; the window is only released, not disposed.
		/// </summary>
		public void Dispose()
		{
			if (m_Bitmap7 != null)
			{
				m_Bitmap7.Dispose();
				m_Bitmap7 = null;
			}
 
			if (m_Needle != null)
			{
				m_Needle.Dispose();
				m_Needle = null;
			}
 
			if (m_Label3 != null)
			{
				m_Label3.Dispose();
				m_Label3 = null;
			}
 
			if (m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}
 
			if (m_oWindow != null)
			{ m_oWindow = null; }
		}
		#endregion

				public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(ILogicalUnit sender)
				{
				((IAbstractGObjectRotatable)Needle).Angle = (double)(((double)fValue.Value * 2.31) -118);
	}
				public ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
				{
					return new ITagProperty[] {  };
				}
				public ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
				{
					// The single slot stays null if reading the subscribed property throws, so
					// callers receive a one-element array holding null instead of an exception.
					var ret = new ITagProperty[1];
					try
					{
						ret[0] = fValue.GetSubscribedProperty();
					}
					catch (Exception)
					{
					}

						return ret;
				}
				/// <summary>
				/// Returns the colour tag's current value for the host to apply; the argument array
				/// is not used.
				/// </summary>
				public object Func____d66ae05b_f711_4af7_82e0_73ee98801922(ITagProperty[] Dynamic_Tag_Var_For_Script)
				{
				return iColor.Value;
	}
				public ITagProperty[] GetTagsd66ae05b_f711_4af7_82e0_73ee98801922()
				{
					return new ITagProperty[] {  };
				}
				public ITagProperty[] GetScreenTagsd66ae05b_f711_4af7_82e0_73ee98801922()
				{
					var ret = new ITagProperty[] { 
								iColor.GetSubscribedProperty()
								};

						return ret;
				}
				/// <summary>
				/// Returns the raw value tag for display, without the angle mapping used for the
				/// needle.
				/// </summary>
				public object Func____51190f90_4794_4def_8973_f2b9eff1edc3(ITagProperty[] Dynamic_Tag_Var_For_Script)
				{
				return fValue.Value;
	}
				public ITagProperty[] GetTags51190f90_4794_4def_8973_f2b9eff1edc3()
				{
					return new ITagProperty[] {  };
				}
				public ITagProperty[] GetScreenTags51190f90_4794_4def_8973_f2b9eff1edc3()
				{
					var ret = new ITagProperty[] { 
								fValue.GetSubscribedProperty()
								};

						return ret;
				}
				public object Func____9a545834_3b56_4cc1_ba5d_833ea42c2736(ITagProperty[] Dynamic_Tag_Var_For_Script)
				{
				return iTitleColor.Value;
	}
				public ITagProperty[] GetTags9a545834_3b56_4cc1_ba5d_833ea42c2736()
				{
					return new ITagProperty[] {  };
				}
				public ITagProperty[] GetScreenTags9a545834_3b56_4cc1_ba5d_833ea42c2736()
				{
					var ret = new ITagProperty[] { 
								iTitleColor.GetSubscribedProperty()
								};

						return ret;
				}
				public object Func____3b8cb301_e4cc_452e_afbf_4bb98d00e159(ITagProperty[] Dynamic_Tag_Var_For_Script)
				{
				return sTitle.Value;
	}
				public ITagProperty[] GetTags3b8cb301_e4cc_452e_afbf_4bb98d00e159()
				{
					return new ITagProperty[] {  };
				}
				public ITagProperty[] GetScreenTags3b8cb301_e4cc_452e_afbf_4bb98d00e159()
				{
					var ret = new ITagProperty[] { 
								sTitle.GetSubscribedProperty()
								};

						return ret;
				}
			/// <summary>
			/// Runs once when the screen opens, passing "Startup" to start the background service
			/// client.
			/// </summary>
			public void Startup(ILogicalUnit sender)
		{
                     
RunServiceClientHelper.RunServiceClient("Startup");

			}
	}
}
