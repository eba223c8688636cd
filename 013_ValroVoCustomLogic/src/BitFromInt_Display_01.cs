/*
 * Binds a screen's window, two rectangles and two labels by name when the host sets Document, and
 * holds three rebindable screen tags (title, value, iBitPos) whose swaps raise changing and
 * changed events. The bit-test function masks bit iBitPos of value and writes True or False into
 * Label2, and its GetScreenTags companion reports those two tags as its inputs. A second function
 * returns title's value, with title as its only subscribed tag. Document must be set before any
 * window or graphic member is used, and Dispose releases the graphic objects and drops the window
 * reference.
 */
using System;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AppClient;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Base;
using System.Linq;
namespace ValroVo.CustomLogic
{
	public class BitFromInt_Display_01 : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Static, so every instance shares one window: setting Document on any instance rebinds it
		/// for all, and Dispose on any instance clears it for all.
		/// </summary>
		private static IGWindow m_oWindow;
		private static bool IsRunningWeb;
		private IRectangle m_Rectangle1 = null;
		private IRectangle m_Rectangle2 = null;
		private ILabel m_Label1 = null;
		private ILabel m_Label2 = null;
		public IGDocumentWrapper Document
		{
			set
			{
				m_oWindow = value.getWindow();
				// Lookups are by exact object name; an object of another type makes the cast
				// throw, while a null result passes the cast and stays null.
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
			}
		}
	    private static IGWindow Window
        {
            get
            {
			    return m_oWindow;
            }
        }

        /// <summary>
        /// These window wrappers dereference m_oWindow directly, so they throw
        /// NullReferenceException before Document is set or after Dispose.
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
		private IRectangle Rectangle1
		{
			get
			{
				return m_Rectangle1;
			}
		}
		private IRectangle Rectangle2
		{
			get
			{
				return m_Rectangle2;
			}
		}
		private ILabel Label1
		{
			get
			{
				return m_Label1;
			}
		}
		private ILabel Label2
		{
			get
			{
				return m_Label2;
			}
		}
		private ScriptTagWrapper m_title = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_value = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_iBitPos = ScriptTagWrapper.Default;
		private ScriptTagWrapper title
		{
			get
			{
				return m_title;
			}
			set
			{
				// Only _Name is compared: a different wrapper with the same name is ignored, fires
				// no events and leaves the old wrapper in place. Changing fires before the field
				// is replaced and changed after, so handlers can read the old and then the new tag
				// through getScreenTag.
				if (m_title._Name != value._Name)
				{
					OnScreenTagChanging("title");
					m_title = value;
					OnScreenTagChanged("title");
				}
			}
		}
		private ScriptTagWrapper value
		{
			get
			{
				return m_value;
			}
			set
			{
				// Inside this setter, value is the setter's parameter, not the property of the
				// same name.
				if (m_value._Name != value._Name)
				{
					OnScreenTagChanging("value");
					m_value = value;
					OnScreenTagChanged("value");
				}
			}
		}
		private ScriptTagWrapper iBitPos
		{
			get
			{
				return m_iBitPos;
			}
			set
			{
				if (m_iBitPos._Name != value._Name)
				{
					OnScreenTagChanging("iBitPos");
					m_iBitPos = value;
					OnScreenTagChanged("iBitPos");
				}
			}
		}
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching ignores case through ToUpper; an unknown name is silently ignored here,
			// while getScreenTag returns null for it.
			switch(varName.ToUpper())
			{
				case "TITLE":
					title = tag;
					break;
				case "VALUE":
					value = tag;
					break;
				case "IBITPOS":
					iBitPos = tag;
					break;
			}
		}
		public ScriptTagWrapper getScreenTag(string varName)
		{
			switch(varName.ToUpper())
			{
				case "TITLE": 
					return title;
				case "VALUE": 
					return value;
				case "IBITPOS": 
					return iBitPos;
				default:
					return null;
			}
		}
		public object getScreenTagValue(string screenTagExpr) {
			try {
				// Example: "#value.Quality" splits into "#value" and "Quality", the '#' is
				// stripped, and a tag named "Plant/Tank/Level" yields "Level", so "Level.Quality"
				// is normalized. An unknown tag name gives null, the resulting exception is
				// swallowed, and the method returns null.
				var parts = new [] { screenTagExpr};
				if (screenTagExpr.Contains('.')) {
					parts = screenTagExpr.Split('.');
				}
				var name = getScreenTag(parts[0].Replace('#'.ToString(), "")).
					_Name.Split('/').Last();
				if (parts.Length > 1) {
					for (var i = 1; i < parts.Length; i++) {
						name += '.' + parts[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(name);
			} catch { }
			return null;
		}
        public event ScreenTagChangingHandler ScreenTagChanging;
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Method and Target are compared rather than delegate identity, so registering an
            // equal handler again first removes every existing copy and the handler ends up
            // attached exactly once.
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
            {
                // GetInvocationList returns an array snapshot, so removing from the event inside
                // this loop does not disturb the iteration.
                foreach (var del in ScreenTagChanging.GetInvocationList())
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)del;
                    }
                }
            }
        }
        private void OnScreenTagChanging(string screenTag)
        {
            if(ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;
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
            {
                foreach (var del in ScreenTagChanged.GetInvocationList())
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)del;
                    }
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            if(ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
		public void Dispose()
		{
			// Each field is nulled after disposal, so a second call finds nothing left to release.
			// The window is only dereferenced, not closed.
			if(m_Rectangle1 != null)
			{
				m_Rectangle1.Dispose();
				m_Rectangle1 = null;
			}
			if(m_Rectangle2 != null)
			{
				m_Rectangle2.Dispose();
				m_Rectangle2 = null;
			}
			if(m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}
			if(m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}
			if(m_oWindow != null)
			{
				m_oWindow = null;
			}
		}
		public void Func____91b5ee81_09ea_4745_96ed_a422cc7834a3(ILogicalUnit sender) {
            // Example: value 10 (binary 1010) with iBitPos 1 masks with 2, giving 2 and so "True";
            // with iBitPos 2 the mask 4 gives 0 and so "False". C# uses only the low five bits of
            // an int shift count, so iBitPos 32 tests bit 0.
            var Value = (((int)this.value.Value & (1 << (int)this.iBitPos.Value)) !=  0);
            Label2.Text = Value.ToString();
		}
		public ITagProperty[] GetTags91b5ee81_09ea_4745_96ed_a422cc7834a3()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags91b5ee81_09ea_4745_96ed_a422cc7834a3()
		{
			// Always two slots in the order value, iBitPos. If a lookup throws, the exception is
			// swallowed and the unfilled slot stays null; for example, a failure on iBitPos leaves
			// slot 1 null.
			var Dyn_Tags = new ITagProperty[2];
			try {
				Dyn_Tags[0] = value.GetSubscribedProperty();
				Dyn_Tags[1] = iBitPos.GetSubscribedProperty();
			}
			catch(Exception) {}
			return Dyn_Tags;
		}
		public object Func____99f11bd7_7d7b_4437_b04c_129f7d963edb(ITagProperty[] Dynamic_Tag_Var_For_Script) {
            // The passed tag array is ignored; the result is read from title directly.
            return title.Value;
		}
		public ITagProperty[] GetTags99f11bd7_7d7b_4437_b04c_129f7d963edb()
		{
			return new ITagProperty[]{};
		}
		public ITagProperty[] GetScreenTags99f11bd7_7d7b_4437_b04c_129f7d963edb()
		{
			return new ITagProperty[]{title.GetSubscribedProperty()};
		}
		public void Startup(ILogicalUnit sender) {
			// Passes the name "Startup" to RunServiceClientHelper.RunServiceClient; the sender is
			// not used.
			RunServiceClientHelper.RunServiceClient("Startup");
		}
    }
}
