/*
 * Drives a screen that shows one floating-point screen tag called "Value". It shows the value with
 * two decimals and its engineering units, a single name, an alarm icon and a driver header line.
 * The Document setter has to run first: it stores the window in a static field and looks up each
 * named graphic object that the handlers later use. setScreenTag assigns the tag, and the Value
 * setter raises the changing/changed events only when the tag name differs. The
 * GetTags/GetScreenTags methods, paired with the handlers by GUID suffix, report which tag
 * properties each handler subscribes to. Dispose releases the graphic objects and clears the
 * window.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;
namespace ValroVo.CustomLogic
{
	public class AI2_Float : Graphics.IDocumentLogic, System.IDisposable
	{

		#region GDocument Wrapper

		public IGDocumentWrapper Document 
		{
			set 
			{
				// The window is held in a static field, so every instance shares it and the most
				// recently set document's window wins.
				AI2_Float.m_oWindow = value.getWindow();
				// Each lookup is cast to the control type this screen expects; the fields stay
				// null until this setter runs.
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");;
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");;
				m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");;
				m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");;
				m_Image4 = (IBitmap)value.getScriptGraphicObjectByName("Image4");;
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");;
				m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");;
				m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");;
				m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");;
			}
		}

		#endregion

		#region Screen Tags

		/// <summary>
		/// Starts as ScriptTagWrapper.Default rather than null, so the Value setter can read _Name
		/// on the first assignment.
		/// </summary>
		private ScriptTagWrapper m_Value = ScriptTagWrapper.Default;

		public void setScreenTag(string varName, ScriptTagWrapper tag) 
		{
			// The name is matched case-insensitively by upper-casing it, so "value" and "Value"
			// both assign the tag; any other name is ignored.
			if("VALUE".Equals(varName.ToUpper()))
			{
				Value = tag;
				return;
			}
		}
		
		public ScriptTagWrapper getScreenTag(string varName) 
		{
			if("VALUE".Equals(varName.ToUpper()))
			{
				return Value;
			}
			// Any name other than "value" in any casing gives null, so callers must check the
			// result.
			return null;
		}

		/// <summary>
		/// Turns an expression into a runtime tag path. For example, "#Value.EngUnits" splits into
		/// "#Value" and "EngUnits". The '#' is stripped, and the tag's _Name, say "Area/Tank1", is
		/// cut to its last '/' segment "Tank1". This gives "Tank1.EngUnits", which is then
		/// normalized.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr) 
		{
			try 
			{
				string[] names = new string[] {screenTagExpr};
				if(screenTagExpr.Contains('.')) 
				{
					names = screenTagExpr.Split('.');
				}
				var SVTagItemName = getScreenTag(((string)names[0]).Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if(names.Length>1)
				{
					for(int i = 1;i<names.Length;i++)
					{
						SVTagItemName+="."+names[i];
					}
				}
				return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(SVTagItemName);
			}
			catch{}
			return null;
		}
		#endregion
		
		#region IScreenTagInfo
		public event ScreenTagChangingHandler ScreenTagChanging;
		
		/// <summary>
		/// Before adding, the method removes any delegate with the same method and target, so the
		/// handler is only ever registered once.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) 
		{
			if(ScreenTagChanging == null) 
			{
				ScreenTagChanging += handler;
				return;
			}
			UnregisterOnScreenTagChanging(handler);
			ScreenTagChanging += handler;
		}
		
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler) 
		{
			if(ScreenTagChanging != null) 
			{
				// GetInvocationList returns a snapshot array, so removing entries from the event
				// inside this loop is allowed.
				foreach (ScreenTagChangingHandler h in ScreenTagChanging.GetInvocationList())
				{
					// Compares method and target rather than delegate instances, so an equivalent
					// delegate created elsewhere still matches.
					if(h.Method == handler.Method && h.Target == handler.Target) 
					{
						ScreenTagChanging -= h;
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
			if(ScreenTagChanged == null) 
			{
				ScreenTagChanged += handler;
				return;
			}
			UnregisterOnScreenTagChanged(handler);
			ScreenTagChanged += handler;
		}
		
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler) 
		{
			if(ScreenTagChanged != null) 
			{
				foreach (ScreenTagChangedHandler h in ScreenTagChanged.GetInvocationList())
				{
					if(h.Method == handler.Method && h.Target == handler.Target) 
					{
						ScreenTagChanged -= h;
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

		#endregion

		private static IGWindow m_oWindow = null;

		private static IGWindow Window { get { return m_oWindow; } }

		private static bool IsRunningWeb = false;

		/// <summary>
		/// Like the other window wrappers below, these need Document to have been set and Dispose
		/// not yet called, because m_oWindow is dereferenced without a null check.
		/// </summary>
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

		IRectangle m_Rectangle1;
		private IRectangle Rectangle1 { get { return m_Rectangle1; } }
		ILabel m_Label1;
		private ILabel Label1 { get { return m_Label1; } }
		ILabel m_Label5;
		private ILabel Label5 { get { return m_Label5; } }
		IBitmap m_Image3;
		private IBitmap Image3 { get { return m_Image3; } }
		IBitmap m_Image4;
		private IBitmap Image4 { get { return m_Image4; } }
		ILabel m_Label2;
		private ILabel Label2 { get { return m_Label2; } }
		ILabel m_Label3;
		private ILabel Label3 { get { return m_Label3; } }
		ILabel m_Label4;
		private ILabel Label4 { get { return m_Label4; } }
		IBitmap m_Image1;
		private IBitmap Image1 { get { return m_Image1; } }

		#region ScreenTags

		private ScriptTagWrapper Value
		{
		    get { return m_Value; }
		    // The wrappers are compared by _Name only, so assigning a different wrapper for the
		    // same tag keeps the old one and raises no events.
		    set { if(m_Value._Name != value._Name) 
		    	{
				    // Listeners get "Value" before the field changes and again after, in that
				    // order.
				    OnScreenTagChanging("Value");
				    m_Value = value;
				    OnScreenTagChanged("Value");
				}
			}
		}

		#endregion

	/// <summary>
	/// Each object is disposed and nulled, so calling Dispose again skips it. The window is only
	/// dropped, not disposed.
	/// </summary>
	public void Dispose()
		{
			if(m_Rectangle1!=null)
			{
				m_Rectangle1.Dispose();
				m_Rectangle1=null;
			}
			if(m_Label1!=null)
			{
				m_Label1.Dispose();
				m_Label1=null;
			}
			if(m_Label5!=null)
			{
				m_Label5.Dispose();
				m_Label5=null;
			}
			if(m_Image3!=null)
			{
				m_Image3.Dispose();
				m_Image3=null;
			}
			if(m_Image4!=null)
			{
				m_Image4.Dispose();
				m_Image4=null;
			}
			if(m_Label2!=null)
			{
				m_Label2.Dispose();
				m_Label2=null;
			}
			if(m_Label3!=null)
			{
				m_Label3.Dispose();
				m_Label3=null;
			}
			if(m_Label4!=null)
			{
				m_Label4.Dispose();
				m_Label4=null;
			}
			if(m_Image1!=null)
			{
				m_Image1.Dispose();
				m_Image1=null;
			}
			if(m_oWindow!=null) 
			{
				m_oWindow = null;
			}
		}
		/// <summary>
		/// Refreshes the display. The cast throws if the tag's boxed value is not a double. A value
		/// of 3.5 with units "bar" gives "3.50bar", because the units are appended with no space.
		/// </summary>
		public void Func____eddcf8ee_8b71_4d6d_9a91_f399fa75a25b(ILogicalUnit sender)
		{
			double val = (double)Value.Value;
			 Label2.Text=  val.ToString("F2") + Value.GetMember(".EngUnits").Value;
			 Label1.Text=  SVTagsUF.GetSingleName(Value.GetMember(".Name").Value);
			 // The icon is hidden first, so it ends up visible only if at least one of the four
			 // limits below is active-unacknowledged on this run.
			 Image3.IsVisible=  false;
			 if(  ("ActiveUnack")== (ZentaDex.Libs.SVAlarms.GetTagAlarmStatus(Value.GetMember(".Name").Value, "LoLo"))  )
			 {
			 	Image3.IsVisible=  true;
			 }
			 if(  ("ActiveUnack")== (ZentaDex.Libs.SVAlarms.GetTagAlarmStatus(Value.GetMember(".Name").Value, "Lo"))  )
			 {
			 	Image3.IsVisible=  true;
			 }
			 if(  ("ActiveUnack")== (ZentaDex.Libs.SVAlarms.GetTagAlarmStatus(Value.GetMember(".Name").Value, "Hi"))  )
			 {
			 	Image3.IsVisible=  true;
			 }
			 if(  ("ActiveUnack")== (ZentaDex.Libs.SVAlarms.GetTagAlarmStatus(Value.GetMember(".Name").Value, "HiHi"))  )
			 {
			 	Image3.IsVisible=  true;
			 }
			 // The second entry is read as "driver\path". For example, "Drv\Ch1\Dev1" gives loc2 =
			 // 3, drivername "Drv" and path "Ch1\Dev1". loc2 > 0 requires a non-empty driver part.
			 List<string> tagInfo =  ZentaDex.Libs.SVTags.GetCommunicationInfo(Value.GetMember(".Name").Value);
			 if(  (1)< (tagInfo.Count)  )
			 {
			 var loc2 = tagInfo[1].IndexOf("\\");
			 if(  (loc2)> (0)  )
			 {
			 	string path = tagInfo[1].Substring(loc2+1);
			 	string drivername = tagInfo[1].Substring(0, loc2);
			 	List<string> drvHeaders =  ZentaDex.Libs.DorvaRex.GetDriverHeader(path, drivername);
			 	foreach(string drvHeader in drvHeaders)
			 	{
			 		// The first header with a '.' beyond index 1 is shown. If no header qualifies,
			 		// Label5 keeps its previous text.
			 		if(  (drvHeader.IndexOf("."))> (1)  )
			 		{
			 		 Label5.Text=  drvHeader;
			 			break;
			 		}
			 	}
			 }
			}
		}
		/// <summary>
		/// Returns the language runtime's text for the key "Alarm"; the tag array argument is not
		/// used.
		/// </summary>
		public object Func____24b91a4e_b0d3_41f1_a0e9_94463cf7e19d(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageEditor.LanguageRuntime.GetValue("Alarm");
		}
		/// <summary>
		/// Opens the alarm template for this tag's single name when the alarm icon is released.
		/// </summary>
		public void Image3_MouseUp(ILogicalUnit sender)
		{
			var name =  SVTagsUF.GetSingleName(Value.GetMember(".Name").Value);
			 ZentaDex.Libs.JalsaTia.Open("ScrTemplatesProperties\\ScrAlarmOnlineTpl01", name);
		}
		/// <summary>
		/// Opens the trend template for this tag's single name.
		/// </summary>
		public void Image4_MouseUp(ILogicalUnit sender)
		{
			var name =  SVTagsUF.GetSingleName(Value.GetMember(".Name").Value);
			 ZentaDex.Libs.JalsaTia.Open("ScrTemplatesProperties\\ScrTrendTpl01", name);
		}
		public object Func____d0b98083_53f6_424d_9e7a_04a81b2a1745(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageEditor.LanguageRuntime.GetValue("Trend");
		}
		/// <summary>
		/// Reads property index 9 of the tag; GetScreenTagsddea601e subscribes to the same index.
		/// </summary>
		public object Func____ddea601e_b88c_447d_88f2_589afbe6f55e(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Value.GetProp(9).Value;
		}
		public object Func____5dc8b9af_4fe0_454c_8fdf_84a6510bc3b8(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Value.GetProp(10).Value;
		}
		public object Func____8836925d_3839_4ed7_8732_bfa4a538887e(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageEditor.LanguageRuntime.GetValue("Communication");
		}
		public object Func____636ccbb8_f42b_40f0_8f12_d79a4edbe2a9(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Value.GetProp(4).Value;
		}
		/// <summary>
		/// At startup, the service client runs with the "Startup" argument.
		/// </summary>
		public void Startup(ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
		#region Tag Information

		/// <summary>
		/// Each GetTags returns an empty array, so these handlers depend on no fixed tags, only on
		/// the screen tags listed by their GetScreenTags partner.
		/// </summary>
		public ITagProperty[] GetTagseddcf8ee_8b71_4d6d_9a91_f399fa75a25b()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTagseddcf8ee_8b71_4d6d_9a91_f399fa75a25b()
		{
			// The three slots are the tag, its EngUnits member and its Name member, which are what
			// the eddcf8ee handler reads.
			ITagProperty[] ScreenTagVariableArray = new ITagProperty[3];
			// If a lookup throws, the error is swallowed and the later slots stay null. For
			// example, a failure on ".Name" leaves slot 2 null.
			try {
			ScreenTagVariableArray[0] = Value.GetSubscribedProperty();
			ScreenTagVariableArray[1] = Value.GetMember(".EngUnits").GetSubscribedProperty();
			ScreenTagVariableArray[2] = Value.GetMember(".Name").GetSubscribedProperty();
			}
			catch(Exception e)
				{

				}
			return ScreenTagVariableArray;
		}
		public ITagProperty[] GetTags24b91a4e_b0d3_41f1_a0e9_94463cf7e19d()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags24b91a4e_b0d3_41f1_a0e9_94463cf7e19d()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetTags7b176604_dacc_46f1_846b_4281875b7a3d()
		{
			return new ITagProperty[0];
		}
		/// <summary>
		/// Subscribes only to the Name member; like the other fixed-size arrays here, a failed
		/// lookup leaves a null entry.
		/// </summary>
		public ITagProperty[] GetScreenTags7b176604_dacc_46f1_846b_4281875b7a3d()
		{
			ITagProperty[] ScreenTagVariableArray = new ITagProperty[1];
			try {
			ScreenTagVariableArray[0] = Value.GetMember(".Name").GetSubscribedProperty();
			}
			catch(Exception e)
				{

				}
			return ScreenTagVariableArray;
		}
		public ITagProperty[] GetTagsd0b98083_53f6_424d_9e7a_04a81b2a1745()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTagsd0b98083_53f6_424d_9e7a_04a81b2a1745()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetTags19a1ff8e_1fe7_4c71_8011_c019388cd540()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags19a1ff8e_1fe7_4c71_8011_c019388cd540()
		{
			ITagProperty[] ScreenTagVariableArray = new ITagProperty[1];
			try {
			ScreenTagVariableArray[0] = Value.GetMember(".Name").GetSubscribedProperty();
			}
			catch(Exception e)
				{

				}
			return ScreenTagVariableArray;
		}
		public ITagProperty[] GetTagsddea601e_b88c_447d_88f2_589afbe6f55e()
		{
			return new ITagProperty[0];
		}
		/// <summary>
		/// Unlike the arrays above, a failure here is not caught and propagates to the caller.
		/// </summary>
		public ITagProperty[] GetScreenTagsddea601e_b88c_447d_88f2_589afbe6f55e()
		{
			return new ITagProperty[]{Value.GetSubscribedProperty(9)};
		}
		public ITagProperty[] GetTags5dc8b9af_4fe0_454c_8fdf_84a6510bc3b8()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags5dc8b9af_4fe0_454c_8fdf_84a6510bc3b8()
		{
			// Subscribes to property index 10, matching what Func____5dc8b9af reads.
			return new ITagProperty[]{Value.GetSubscribedProperty(10)};
		}
		public ITagProperty[] GetTags8836925d_3839_4ed7_8732_bfa4a538887e()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags8836925d_3839_4ed7_8732_bfa4a538887e()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetTags636ccbb8_f42b_40f0_8f12_d79a4edbe2a9()
		{
			return new ITagProperty[0];
		}
		public ITagProperty[] GetScreenTags636ccbb8_f42b_40f0_8f12_d79a4edbe2a9()
		{
			// Subscribes to property index 4, matching what Func____636ccbb8 reads.
			return new ITagProperty[]{Value.GetSubscribedProperty(4)};
		}
		#endregion

	}
}
