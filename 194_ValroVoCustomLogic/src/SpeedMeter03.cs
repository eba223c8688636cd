/*
 * Drives a speedometer-style graphic by rotating Image2 according to where the fValue screen tag
 * sits between its MinValue and MaxValue members. Assigning Document captures the host window and
 * the two bitmaps, which later calls depend on. The host binds fValue through setScreenTag, reads
 * it back through getScreenTag or getScreenTagValue, and is told of rebinding through the
 * ScreenTagChanging and ScreenTagChanged events. The window reference is static, so all instances
 * share it and the most recent Document assignment wins.
 */
using System;
using System.Linq;
using Graphics.Objects.ScriptObjects;
using Graphics;
using Kernel.Tag;
using Kernel.Logic;
using Kernel;
using System.Linq.Expressions;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
public class SpeedMeter03 : IDocumentLogic, IDisposable
{
	public SpeedMeter03()
	{
	}


	/// <summary>
	/// Write-only and not null-checked; this must run before the rotation method or Dispose has
	/// anything to work on.
	/// </summary>
	public IGDocumentWrapper Document {
		set {
			m_oWindow = value.getWindow();
			m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
			m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
		}
	}

	private static IGWindow m_oWindow;

	private static IGWindow Window {
		get { return m_oWindow;}
	}

	private static bool IsRunningWeb = false;

	private static double Width {
		get { return m_oWindow.Width; }
		set { m_oWindow.Width = value;}
	}

	private static double Height {
		get { return m_oWindow.Height; }
		set { m_oWindow.Height = value;}
	}

	private static double Left {
		get { return m_oWindow.Left; }
		set { m_oWindow.Left = value;}
	}


	private static double Top {
		get { return m_oWindow.Top; }
		set { m_oWindow.Top = value;}
	}

	private static string Title {
		get { return m_oWindow.Title; }
		set { m_oWindow.Title = value; }
	}

	private static void Maximize ()
	{
		m_oWindow.Maximize();
	}

	private static void Minimize ()
	{
		m_oWindow.Minimize();
	}

	private static void Restore ()
	{
		m_oWindow.Restore();
	}

	private static void Close ()
	{
		m_oWindow.Close();
	}

	private static void Print (string title)
	{
		m_oWindow.Print(title);
	}

	private IBitmap m_Image1;
	private IBitmap m_Image2;
	private IBitmap Image1 {
		get { return m_Image1;}
	}

	private IBitmap Image2 {
		get { return m_Image2;}
	}

	/// <summary>
	/// Starts as ScriptTagWrapper.Default until the host binds a real tag.
	/// </summary>
	private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
	private ScriptTagWrapper fValue {
		get { return m_fValue;}
		set
		{
			// Rebinding counts as a change only when the tag name differs, so assigning another
			// wrapper with the same name raises neither event and keeps the old wrapper.
			if((m_fValue._Name != value._Name)) {
				OnScreenTagChanging("fValue");
				m_fValue = value;
				OnScreenTagChanged("fValue");
			}
		}
	}

	public void setScreenTag(string varName, ScriptTagWrapper tag) {
		// Matching ignores case, so "fvalue" and "FValue" both bind; any other name is silently
		// ignored.
		if (varName.ToUpper() == "FVALUE") {
			fValue = tag;
		}
	}

	public ScriptTagWrapper getScreenTag(string varName) {
		if (varName.ToUpper() == "FVALUE") {
			return fValue;
		}
		return null;
	}
			
	/// <summary>
	/// Turns an expression like "#fValue.MinValue" into a runtime member path: drop '#', resolve
	/// the tag, keep its name after the last '/', then re-append ".MinValue". An unknown name gives
	/// a null tag, so the lookup throws and null is returned.
	/// </summary>
	public object getScreenTagValue(string screenTagExpr) {
		try {
			string[] a = new string[] { screenTagExpr };
			if (screenTagExpr.Contains('.')) {
				a = screenTagExpr.Split('.');
			}
			string tagName = getScreenTag(a[0].Replace('#'.ToString(), "")).@_Name.Split('/').Last();
			if (a.Length > 1) {
				for (int i = 1; i < a.Length; i++) {
					tagName = (tagName + ("." + a[i]));
				}
			}
			return ScreenTagItem.NormalizeRuntimeCall(tagName);
		} catch {
		}

		return null;
	}
	public event ScreenTagChangingHandler ScreenTagChanging;

	/// <summary>
	/// Removes any matching handler first, so repeated registration of one handler leaves it
	/// subscribed once.
	/// </summary>
	public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
		if ((this.ScreenTagChanging != null) == false) {
			this.ScreenTagChanging += handler;
		} else {
			// Clean event registration
			UnregisterOnScreenTagChanging(handler);
			this.ScreenTagChanging += handler;
		}
	}

	public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
		if (this.ScreenTagChanging != null) {
			foreach (Delegate invokeMethod in this.ScreenTagChanging.GetInvocationList()) {
				// Matches on method and target rather than delegate identity, so an equivalent
				// delegate created elsewhere is still removed.
				if ((invokeMethod.Method == handler.Method) && (invokeMethod.Target == handler.Target)) {
					this.ScreenTagChanging -= (ScreenTagChangingHandler)invokeMethod;
				}
			}
		}
	}

	private void OnScreenTagChanging(string screenTag) {
		if (this.ScreenTagChanging != null) {
			this.ScreenTagChanging(screenTag);
		}
	}
	public event ScreenTagChangedHandler ScreenTagChanged;

	public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
		if ((this.ScreenTagChanged != null) == false) {
			this.ScreenTagChanged += handler;
		} else {
			// Clean event registration
			UnregisterOnScreenTagChanged(handler);
			this.ScreenTagChanged += handler;
		}
	}

	public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
		if (this.ScreenTagChanged != null) {
			foreach (Delegate invokeMethod in this.ScreenTagChanged.GetInvocationList()) {
				if ((invokeMethod.Method == handler.Method) && (invokeMethod.Target == handler.Target)) {
					this.ScreenTagChanged -= (ScreenTagChangedHandler)invokeMethod;
				}
			}
		}
	}

	private void OnScreenTagChanged(string screenTag) {
		if (this.ScreenTagChanged != null) {
			this.ScreenTagChanged(screenTag);
		}
	}
	public void Dispose() {
		if (m_Image1 != null) {
			m_Image1.Dispose();
			m_Image1 = null;
		}
		if (m_Image2 != null) {
			m_Image2.Dispose();
			m_Image2 = null;
		}
		if (m_oWindow != null) {
			// Clears the shared static reference, which affects every instance, not only this one.
			m_oWindow = null;
		}
	}

   public void Func____9aa13194_5467_4998_9046_a6b8f023a851(ILogicalUnit sender)
   {
      //:Image2.Angle=((Self.fValue-Self.fValue.MinValue)*(100/(Self.fValue.MaxValue-Self.fValue.MinValue)))*1.8-180
      var temp_9aa13194_5467_4998_9046_a6b8f023a851_1 = (double)fValue.Value;
      var temp_9aa13194_5467_4998_9046_a6b8f023a851_2 = (double)fValue.GetMember(".MinValue").Value;
      var temp_9aa13194_5467_4998_9046_a6b8f023a851_3 = fValue.Value-(ScriptVar)temp_9aa13194_5467_4998_9046_a6b8f023a851_2;
      // Divides by MaxValue minus MinValue, so equal limits leave no usable range for the angle.
      var temp_9aa13194_5467_4998_9046_a6b8f023a851_4 = (ScriptVar)100/(fValue.GetMember(".MaxValue").Value-fValue.GetMember(".MinValue").Value);
      var temp_9aa13194_5467_4998_9046_a6b8f023a851_5 = (double)temp_9aa13194_5467_4998_9046_a6b8f023a851_3*(double)temp_9aa13194_5467_4998_9046_a6b8f023a851_4*1.8;
      ((IAbstractGObjectRotatable)Image2).Angle=(double)temp_9aa13194_5467_4998_9046_a6b8f023a851_5-(double)180;
   }

   public ITagProperty[] GetTags9aa13194_5467_4998_9046_a6b8f023a851()
   {
      return (new ITagProperty[]{});
   }

   public ITagProperty[] GetScreenTags9aa13194_5467_4998_9046_a6b8f023a851()
   {
      ITagProperty[] result;
      // Lists the three tags the rotation reads; if one lookup throws, that slot and the later
      // ones stay null.
      result = new ITagProperty[3];
      try
      {
         result[0]=fValue.GetSubscribedProperty();
         result[1]=fValue.GetMember(".MinValue").GetSubscribedProperty();
         result[2]=fValue.GetMember(".MaxValue").GetSubscribedProperty();
      }
      catch (Exception)
      {
         // Ignore exceptions
      }
      return result;
   }

   public void Startup(ILogicalUnit sender)
   {
      RunServiceClientHelper.RunServiceClient("Startup");
   }

}
}
