/*
 * Connects a screen's logic to its document: the Document setter captures the window and the
 * bitmap named "Image1", and two screen tags, sScreen and sTooltip, can be read and replaced by
 * name. Replacing a tag raises the ScreenTagChanging and ScreenTagChanged events around the
 * assignment. A mouse-up on Image1 calls JalsaTia.Close and then JalsaTia.Open with sScreen's
 * value. The tooltip function reports sTooltip's value, and the GUID-suffixed
 * GetTags/GetScreenTags pairs list the tag properties each function subscribes to. Startup hands
 * "Startup" to RunServiceClientHelper.
 */
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using ZentaDex.Libs;
using System;
using System.Linq;

namespace ValroVo.CustomLogic
{
	public class OpenScrPurArrLeft01 : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Static, so every instance shares one window: the last Document assignment wins, and
		/// disposing any instance clears it for all.
		/// </summary>
		private static IGWindow m_oWindow;

		private static bool IsRunningWeb;

		private IBitmap m_Image1;

		public IGDocumentWrapper Document
		{
			set
			{
				// The Document setter must run before any window helper or Image1 is used, or they
				// hit null.
				m_oWindow = value.getWindow();
				m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
			}
		}

		private static IGWindow Window => m_oWindow;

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

		private IBitmap Image1 => m_Image1;

		private ScriptTagWrapper m_sScreen = ScriptTagWrapper.Default;

		private ScriptTagWrapper m_sTooltip = ScriptTagWrapper.Default;

		private ScriptTagWrapper sScreen
		{
			get
			{
				return m_sScreen;
			}
			set
			{
				// Tags are compared by _Name only, so assigning a different wrapper with the same
				// name is ignored and raises no events.
				if (m_sScreen._Name != value._Name)
				{
					this.OnScreenTagChanging("sScreen");
					m_sScreen = value;
					this.OnScreenTagChanged("sScreen");
				}
			}
		}

		private ScriptTagWrapper sTooltip
		{
			get
			{
				return m_sTooltip;
			}
			set
			{
				if (m_sTooltip._Name != value._Name)
				{
					this.OnScreenTagChanging("sTooltip");
					m_sTooltip = value;
					this.OnScreenTagChanged("sTooltip");
				}
			}
		}

		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching is case-insensitive; unknown names are silently ignored here, while
			// getScreenTag returns null for them.
			string text = varName.ToUpper();
			string text2 = text;
			if (!(text2 == "SSCREEN"))
			{
				if (!(text2 == "STOOLTIP"))
				{
					return;
				}
				sTooltip = tag;
			}
			else
			{
				sScreen = tag;
			}
		}

		public ScriptTagWrapper getScreenTag(string varName)
		{
			return varName.ToUpper() switch
			{
				"SSCREEN" => sScreen, 
				"STOOLTIP" => sTooltip, 
				_ => null, 
			};
		}

		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				string[] array = new string[1]
				{
					screenTagExpr
				};
				if (screenTagExpr.Contains('.'))
				{
					array = screenTagExpr.Split('.');
				}
				// Example: "#sScreen.Value" splits into ["#sScreen", "Value"], loses the '#', and
				// resolves to the tag's name. If that name is "Screens/Main", the part after the
				// last '/' is "Main", and the loop below builds "Main.Value".
				string text = getScreenTag(array[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (array.Length > 1)
				{
					for (int i = 1; i < array.Length; i++)
					{
						text = text + "." + array[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(text);
			}
			catch
			{
			}
			// Any failure, such as an unknown tag name making getScreenTag return null, ends here
			// as a null result.
			return null;
		}

		public event ScreenTagChangingHandler ScreenTagChanging;

		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging == null)
			{
				this.ScreenTagChanging += handler;
				return;
			}
			// Removing an equal handler before adding it keeps any handler registered through this
			// method from being subscribed twice.
			UnregisterOnScreenTagChanging(handler);
			this.ScreenTagChanging += handler;
		}

		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (this.ScreenTagChanging == null)
			{
				return;
			}
			Delegate[] invocationList = this.ScreenTagChanging.GetInvocationList();
			foreach (Delegate obj in invocationList)
			{
				// Delegates match when both method and target are equal, so every copy of that
				// handler is removed, not just one.
				if (obj.Method == handler.Method && obj.Target == handler.Target)
				{
					this.ScreenTagChanging -= (ScreenTagChangingHandler)(object)obj;
				}
			}
		}

		private void OnScreenTagChanging(string screenTag)
		{
			if (this.ScreenTagChanging != null)
			{
				this.ScreenTagChanging(screenTag);
			}
		}

		public event ScreenTagChangedHandler ScreenTagChanged;

		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged == null)
			{
				this.ScreenTagChanged += handler;
				return;
			}
			UnregisterOnScreenTagChanged(handler);
			this.ScreenTagChanged += handler;
		}

		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (this.ScreenTagChanged == null)
			{
				return;
			}
			Delegate[] invocationList = this.ScreenTagChanged.GetInvocationList();
			foreach (Delegate obj in invocationList)
			{
				if (obj.Method == handler.Method && obj.Target == handler.Target)
				{
					this.ScreenTagChanged -= (ScreenTagChangedHandler)(object)obj;
				}
			}
		}

		private void OnScreenTagChanged(string screenTag)
		{
			if (this.ScreenTagChanged != null)
			{
				this.ScreenTagChanged(screenTag);
			}
		}

		/// <summary>
		/// Only the bitmap is disposed; the window is merely unreferenced.
		/// </summary>
		public void Dispose()
		{
			if (m_Image1 != null)
			{
				m_Image1.Dispose();
				m_Image1 = null;
			}
			if (m_oWindow != null)
			{
				m_oWindow = null;
			}
		}

		public void Image1_MouseUp(ILogicalUnit sender)
		{
			// Close runs before Open, so the new screen opens after the current one is shut.
			JalsaTia.Close();
			JalsaTia.Open((string)sScreen.Value);
		}

		public ITagProperty[] GetTags770f8784_64df_4ce4_b369_6287223f582c()
		{
			return new ITagProperty[0];
		}

		public ITagProperty[] GetScreenTags770f8784_64df_4ce4_b369_6287223f582c()
		{
			ITagProperty[] array = new ITagProperty[1];
			try
			{
				// If sScreen has no subscribed property and throws, the exception is swallowed and
				// the single slot stays null.
				array[0] = sScreen.GetSubscribedProperty();
			}
			catch (Exception)
			{
			}
			return array;
		}

		public object Func____6c0ca011_64f0_4ed4_9fb9_a667c4ed9aa5(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// The tag array argument is unused; the result comes straight from sTooltip.
			return sTooltip.Value;
		}

		public ITagProperty[] GetTags6c0ca011_64f0_4ed4_9fb9_a667c4ed9aa5()
		{
			return new ITagProperty[0];
		}

		public ITagProperty[] GetScreenTags6c0ca011_64f0_4ed4_9fb9_a667c4ed9aa5()
		{
			// Unlike the sScreen version, this call is not guarded, so an exception reaches the
			// caller.
			return new ITagProperty[1]
			{
				sTooltip.GetSubscribedProperty()
			};
		}

		public void Startup(ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
