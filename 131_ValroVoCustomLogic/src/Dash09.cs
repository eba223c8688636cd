/*
 * Script logic for one screen document: setting Document binds the window and three graphic
 * objects by name, and five screen tag wrappers can be read or replaced by case-insensitive name.
 * Each replacement raises the changing event before the swap and the changed event after it, and
 * only when the tag name differs. Functions sharing one suffix form groups, one returning a tag's
 * current value and another listing that tag's subscribed property. Dispose releases the graphic
 * objects and drops the window reference.
 */
using System;
using System.Linq;

using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;

using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;



using System.Security.Permissions;
using System.Security;

namespace ValroVo.CustomLogic {
	public class Dash09 : IDocumentLogic, IDisposable {
		private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_iValue = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_iColor = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_iBkgColor = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_iValue1 = ScriptTagWrapper.Default;

		/// <summary>
		/// Static, so every instance shares one window: setting Document on any instance replaces
		/// it, and Dispose on any instance clears it.
		/// </summary>
		private static IGWindow m_oWindow;
		private static bool IsRunningWeb;
		private IRectangle m_Rectangle1;
		private ILabel m_Label1;
		private IChart m_PieGraph1;

		public IGDocumentWrapper Document {
			set
			{
				m_oWindow = value.getWindow();
				// The cast goes through object so the compiler accepts it; a wrong object type
				// throws InvalidCastException, while a null lookup result stays null.
				m_Rectangle1 = (IRectangle)(object)value.getScriptGraphicObjectByName("Rectangle1");
				m_Label1 = (ILabel)(object)value.getScriptGraphicObjectByName("Label1");
				m_PieGraph1 = (IChart)(object)value.getScriptGraphicObjectByName("PieGraph1");
			}
		}

		#region Window handling functions
		private static IGWindow Window {
			get { return m_oWindow; }
		}

		private static double Width {
			get { return m_oWindow.Width; }
			set { m_oWindow.Width = value ; }
		}

		private static double Height {
			get { return m_oWindow.Height; }
			set { m_oWindow.Height = value ; }
		}

		private static double Left {
			get { return m_oWindow.Left; }
			set { m_oWindow.Left = value ; }
		}

		private static double Top {
			get { return m_oWindow.Top; }
			set { m_oWindow.Top = value ; }
		}

		private static string Title {
			get { return m_oWindow.Title; }
			set { m_oWindow.Title = value ; }
		}

		private static void Maximize() {
			m_oWindow.Maximize();
		}
		private static void Minimize() {
			m_oWindow.Minimize();
		}
		private static void Restore() {
			m_oWindow.Restore();
		}
		private static void Close() {

			m_oWindow.Close();
		}

		private static void Print(string title) {
			m_oWindow.Print(title);
		}

		private IRectangle Rectangle1 {
			get { return m_Rectangle1; }
		}

		private ILabel Label1 {
			get { return m_Label1; }
		}

		private IChart PieGraph1 {
			get { return m_PieGraph1; }
		}

		#endregion
		#region Document tags
		private ScriptTagWrapper sTitle
		{
			get { return m_sTitle; }
			set
			{
				// Comparing names means that assigning a different wrapper with the same name
				// swaps nothing and raises no events.
				if(m_sTitle._Name != value._Name)
				{
					// Raised before the field is assigned, so changing handlers still read the old
					// wrapper through the getter.
					OnScreenTagChanging("sTitle");
					m_sTitle = value;
					OnScreenTagChanged("sTitle");
				}
			}
		}

		private ScriptTagWrapper iValue
		{
			get { return m_iValue; }
			set
			{
				if(m_iValue._Name != value._Name)
				{
					OnScreenTagChanging("iValue");
					m_iValue = value;
					OnScreenTagChanged("iValue");
				}
			}
		}

		private ScriptTagWrapper iColor
		{
			get { return m_iColor; }
			set
			{
				if(m_iColor._Name != value._Name)
				{
					OnScreenTagChanging("iColor");
					m_iColor = value;
					OnScreenTagChanged("iColor");
				}
			}
		}

		private ScriptTagWrapper iBkgColor
		{
			get { return m_iBkgColor; }
			set
			{
				if(m_iBkgColor._Name != value._Name)
				{
					OnScreenTagChanging("iBkgColor");
					m_iBkgColor = value;
					OnScreenTagChanged("iBkgColor");
				}
			}
		}

		private ScriptTagWrapper iValue1
		{
			get { return m_iValue1; }
			set
			{
				if(m_iValue1._Name != value._Name)
				{
					OnScreenTagChanging("iValue1");
					m_iValue1 = value;
					OnScreenTagChanged("iValue1");
				}
			}
		}

		#endregion


		#region tag set/get functions
		public void setScreenTag(String varName , ScriptTagWrapper tag)
		{
			// ToUpper makes matching case-insensitive; a null name throws, and an unknown name is
			// ignored without any event.
			switch(varName.ToUpper())
			{
				case "STITLE":
				{
					sTitle = tag;
					break;
				}
				case "IVALUE":
				{
					iValue = tag;
					break;
				}
				case "ICOLOR":
				{
					iColor = tag;
					break;
				}
				case "IBKGCOLOR":
				{
					iBkgColor = tag;
					break;
				}
				case "IVALUE1":
				{
					iValue1 = tag;
					break;
				}
			}
		}

		public ScriptTagWrapper getScreenTag(String varName)
		{
			switch(varName.ToUpper())
			{
				case "STITLE":
				{
					return sTitle;
				}
				case "IVALUE":
				{
					return iValue;
				}
				case "ICOLOR":
				{
					return iColor;
				}
				case "IBKGCOLOR":
				{
					return iBkgColor;
				}
				case "IVALUE1":
				{
					return iValue1;
				}
			}
			// Unknown names give null, which callers such as getScreenTagValue must handle.
			return null;
		}

		/// <summary> 
		/// Return Screen Tag value (not the tag wrapper object) from expression.
		/// </summary>
		public object getScreenTagValue(String screenTagExpr)
		{
			// Any failure, including an unknown tag name that makes screenTag null, is swallowed
			// and yields null.
			try
			{
				string[] data = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
				{
					data = screenTagExpr.Split('.');
				}
				//Resolved screenTagExpr may be different from runtime call for the tag name (since user is able to change the screen tag name in ValroVo).
				var screenTag = getScreenTag(data[0].Replace('#'.ToString(), ""));
				// Only the text after the last '/' of the bound tag's name is kept, e.g.
				// "Folder/Tag1" becomes "Tag1".
				string runtimeCall = screenTag._Name.Split('/').Last();
				//Support subtags (TableTag, Complex Tags, etc)
				if (data.Length > 1)
				{
					// The remaining segments are appended in order, so "#iValue.Row.Col" with tag
					// "Folder/Tag1" becomes "Tag1.Row.Col" before normalizing.
					for (int i = 1; i < data.Length; i++)
					{
						runtimeCall += "." + data[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(runtimeCall);
			}
			catch {}
			return null;
		}

		#endregion

		public event ScreenTagChangingHandler ScreenTagChanging;

		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// An empty event is null, so the first handler is just added.
			if(ScreenTagChanging == null)
			{
				ScreenTagChanging += handler;
			}
			else
			{
				// Removing any matching entry first keeps one handler from being subscribed twice.
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
			}
		}

		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if(ScreenTagChanging != null)
			{
				// GetInvocationList returns a snapshot, so removing entries inside the loop is
				// allowed; matching on Method and Target also finds separately created delegates
				// for the same method and object.
				foreach(Delegate d in ScreenTagChanging.GetInvocationList())
				{
					if(d.Method == handler.Method && d.Target == handler.Target)
					{
						ScreenTagChanging -= (ScreenTagChangingHandler)d;
					}
				}
			}
		}

		private void OnScreenTagChanging(string screenTag)
		{
			// The null check avoids invoking an event with no subscribers.
			if(ScreenTagChanging != null)
			{
				ScreenTagChanging(screenTag);
			}
		}

		public event ScreenTagChangedHandler ScreenTagChanged;

		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			// Same add-once rule as RegisterOnScreenTagChanging.
			if(ScreenTagChanged == null)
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
			if(ScreenTagChanged != null)
			{
				foreach(Delegate d in ScreenTagChanged.GetInvocationList())
				{
					// Matching on Method and Target, not delegate identity, as for the changing
					// event.
					if(d.Method == handler.Method && d.Target == handler.Target)
					{
						ScreenTagChanged -= (ScreenTagChangedHandler)d;
					}
				}
			}
		}

		/// <summary>
		/// Called after the new wrapper is stored, so handlers see the new tag.
		/// </summary>
		private void OnScreenTagChanged(string screenTag)
		{
			if(ScreenTagChanged != null)
			{
				ScreenTagChanged(screenTag);
			}
		}

		public void Dispose(){
			//Dispose Graphic Objects in document
			if( m_Rectangle1 != null){ ((IAbstractGObject)m_Rectangle1).Dispose(); m_Rectangle1 = null; }
			if( m_Label1 != null){ ((IAbstractGObject)m_Label1).Dispose(); m_Label1 = null; }
			if( m_PieGraph1 != null){ ((IAbstractGObject)m_PieGraph1).Dispose(); m_PieGraph1 = null; }

			//Dispose Window
			if( m_oWindow != null){ m_oWindow = null; }
		}
		/// <summary>
		/// Ignores its argument and returns the background color tag's current value.
		/// </summary>
		public object Func____8dd85c55_0125_4019_a98c_03bd2b33f24d
(  ITagProperty[] Dynamic_Tag_Var_For_Script){ return(iBkgColor.Value); }
		/// <summary>
		/// This group lists no plain tags, only the screen tag below.
		/// </summary>
		public ITagProperty[] GetTags8dd85c55_0125_4019_a98c_03bd2b33f24d(){ return new ITagProperty[]{}; }
		/// <summary>
		/// Reports the subscribed property of the same tag the matching Func reads.
		/// </summary>
		public ITagProperty[] GetScreenTags8dd85c55_0125_4019_a98c_03bd2b33f24d(){ return new ITagProperty[] { iBkgColor.GetSubscribedProperty()}; }
		/// <summary>
		/// Ignores its argument and returns the title tag's current value.
		/// </summary>
		public object Func____6a5c6014_e017_4b09_bdda_b11e048721eb
(  ITagProperty[] Dynamic_Tag_Var_For_Script){ return(sTitle.Value); }
		public ITagProperty[] GetTags6a5c6014_e017_4b09_bdda_b11e048721eb(){ return new ITagProperty[]{}; }
		public ITagProperty[] GetScreenTags6a5c6014_e017_4b09_bdda_b11e048721eb(){ return new ITagProperty[] { sTitle.GetSubscribedProperty()}; }
		/// <summary>
		/// The sender is not used; the helper is passed the fixed name "Startup".
		/// </summary>
		public void Startup(ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
