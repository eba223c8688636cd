/*
 * Turns a value tag into the angle of a needle bitmap, scaled between a minimum tag and a maximum
 * tag. The host first assigns Document, which captures the window and the two bitmaps, then binds
 * the three tags by name through setScreenTag. The fd33f5e8 handler reads the bound tag values and
 * sets the needle angle. The matching getter reports the tags that handler subscribes to. Dispose
 * releases the bitmaps and drops the window reference.
 */
using System;
using System.Linq;
using Kernel.Tag;
using Kernel;
using Kernel.Logic;
using Graphics.Objects.ScriptObjects;
using Graphics;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
	public class SpeedMeter01MinMax : IDocumentLogic, IDisposable
	{
		// Global variables
		private static IGWindow m_oWindow = null;
		private static bool IsRunningWeb = false;
		// Drawing
		private IBitmap m_Bitmap7 = null;
		private IBitmap m_Needle = null;
	
	
		// Global variables
		public IGDocumentWrapper Document
		{
		set
		{
			// m_oWindow is static, so every instance shares the window of the last assigned
			// document. The window wrappers below throw a NullReferenceException until this setter
			// has run.
			m_oWindow = value.getWindow();
			// A null lookup result stays null through the cast. An object of another type throws
			// an InvalidCastException.
			m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
			m_Needle = (IBitmap)value.getScriptGraphicObjectByName("Needle");
		}
		}
	
		// Wrapper properties for ActiveView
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
	
		// Drawing

		private IBitmap Bitmap7
		{
			get{ return m_Bitmap7;}
		}
		private IBitmap Needle
		{
			get{ return m_Needle;}
		}
	
		// Global screen tag items
		private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
		private ScriptTagWrapper fValue
		{
		set
		{
			// Only the tag names are compared. A new wrapper with the same _Name is discarded and
			// raises no events.
			if (m_fValue._Name != value._Name)
			{
				OnScreenTagChanging("fValue");
				m_fValue = value;
				OnScreenTagChanged("fValue");
			}
		}
		get{ return m_fValue; }
		}
	
		private ScriptTagWrapper m_fMin = ScriptTagWrapper.Default;
		private ScriptTagWrapper fMin
		{
		set
		{
			if (m_fMin._Name != value._Name)
			{
				OnScreenTagChanging("fMin");
				m_fMin = value;
				OnScreenTagChanged("fMin");
			}
		}
		get{ return m_fMin; }
		}
	
		private ScriptTagWrapper m_fMax = ScriptTagWrapper.Default;
		private ScriptTagWrapper fMax
		{
		set
		{
			if (m_fMax._Name != value._Name)
			{
				OnScreenTagChanging("fMax");
				m_fMax = value;
				OnScreenTagChanged("fMax");
			}
		}
		get{ return m_fMax; }
		}
	
		// Register templates
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching ignores case. An unknown name is ignored without error.
			switch (varName.ToUpper())
			{
				case "FVALUE":
					fValue = tag;
					break;
				case "FMIN":
					fMin = tag;
					break;
				case "FMAX":
					fMax = tag;
					break;
			}
		}
		public ScriptTagWrapper getScreenTag(string varName)
		{
			switch (varName.ToUpper())
			{
				case "FVALUE":
					return fValue;
				case "FMIN":
					return fMin;
				case "FMAX":
					return fMax;
				default:
					// Unknown names give null, which getScreenTagValue relies on to reach its
					// catch.
					return null;
			}
		}
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
				// Example: "#fMin.Value" splits into "#fMin" and "Value". The '#' is removed, the
				// bound tag name "Area/Speed" is cut to its last segment "Speed", and
				// "Speed.Value" is passed to NormalizeRuntimeCall.
				string[] astrProp = new string[1]{screenTagExpr};
				if(screenTagExpr.Contains('.'))
					astrProp = screenTagExpr.Split('.');
				
				string strName = getScreenTag(astrProp[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
				
				if(astrProp.Length > 1)
				{
					for(int i = 1; i < astrProp.Length; i++)
						strName = strName + "." + astrProp[i];
				}
				return (object)ScreenTagItem.NormalizeRuntimeCall(strName);
			}
			catch{}
			return null;
		}
	
		// Register events
		public event ScreenTagChangingHandler ScreenTagChanging;
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// Any existing subscription with the same method and target is removed first, so
			// registering a handler twice leaves it subscribed once.
			if (ScreenTagChanging == null) ScreenTagChanging += handler;
			else { UnregisterOnScreenTagChanging(handler); ScreenTagChanging += handler; }
		}
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// GetInvocationList returns a separate array, so removing handlers inside this loop
			// does not disturb the iteration.
			if (ScreenTagChanging != null)
			foreach (Delegate thisHandler in ScreenTagChanging.GetInvocationList()) 
			if (thisHandler.Method == handler.Method && thisHandler.Target == handler.Target) 
			ScreenTagChanging -= (ScreenTagChangingHandler)thisHandler;
		}
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null) ScreenTagChanging(screenTag);
		}
		
		public event ScreenTagChangedHandler ScreenTagChanged;
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged == null) ScreenTagChanged += handler;
			else { UnregisterOnScreenTagChanged(handler); ScreenTagChanged += handler; }
		}
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			foreach (Delegate thisHandler in ScreenTagChanged.GetInvocationList()) 
			if (thisHandler.Method == handler.Method && thisHandler.Target == handler.Target) 
			ScreenTagChanged -= (ScreenTagChangedHandler)thisHandler;
		}
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null) ScreenTagChanged(screenTag);
		}
		public void Dispose()
		{
			if (null != m_Bitmap7)
			{
				m_Bitmap7.Dispose();
				m_Bitmap7 = null;
			}
			if (null != m_Needle)
			{
				m_Needle.Dispose();
				m_Needle = null;
			}
			if (null != m_oWindow) 
			{
				m_oWindow = null;
			}
		}
		public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(ILogicalUnit sender)
		{
			// Each Value must hold a boxed double, or the unboxing cast throws. If max equals min,
			// diff2 becomes infinite and the angle becomes infinite or NaN.
			double min = (double)this.fMin.Value;
			double max = (double)this.fMax.Value;
			double diff1 = (double)this.fValue.Value - min;
			// diff1 * diff2 expresses the value as a percentage of the range. Example: min 0, max
			// 200 and value 100 give 100 * 0.5 = 50 percent, then 85, then an angle of -60. The
			// minimum maps to -145 and the maximum to 25. Values outside the range are not
			// clamped.
			double diff2 = 100 / (max - min);
			
			double diff3 = diff1 * diff2 * 1.7; // 1.7 Faktor benötigt, da der Zeiger sich nur in einem Bereich von 170° frei bewegen kann
			Needle.Angle = (double)diff3 - 145 ; //-145 wegen 1.7 Faktor
		}
	
		public ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
		{
			// The handler uses no plain tags, only screen tags.
			return new ITagProperty[] {};
		}
		public ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
		{
			// Slots are filled in the order fMin, fMax, fValue. If one call throws, the remaining
			// slots stay null and the partly filled array is still returned.
			ITagProperty[] ScreenTags = new ITagProperty[3];
			try
			{
				ScreenTags[0] = fMin.GetSubscribedProperty();
				ScreenTags[1] = fMax.GetSubscribedProperty();
				ScreenTags[2] = fValue.GetSubscribedProperty();
			}catch(Exception){}
			return ScreenTags;
		}
		public void Startup(ILogicalUnit sender)
		{
			// The sender argument is not used.
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	
	}
}
