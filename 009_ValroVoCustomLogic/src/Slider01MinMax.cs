/*
 * Connects a screen document's named graphic objects to typed fields, keeps three swappable
 * screen-tag slots (fValue, fMin, fMax), and exposes script methods that read those tags. The host
 * must set Document first; that fills the shared window reference and the object fields that every
 * script method relies on. setScreenTag then fills the slots by name, raising changing and changed
 * events only when the incoming tag name differs. One script writes half the span between fMax and
 * fMin into Label3, and the others return a single tag value. Dispose releases the objects and
 * clears the window reference.
 */
namespace ValroVo.CustomLogic {
    using Graphics;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Logic;
    using Kernel.Tag;
    using System;
    using System.Linq;
    using Kernel.AppClient;

	public class Slider01MinMax : IDocumentLogic, IDisposable
{
    /// <summary>
    /// Static, so it is shared by every instance: the last Document assignment wins, and Dispose on
    /// any instance clears it for all of them.
    /// </summary>
    private static IGWindow m_oWindow = null;
    private static bool IsRunningWeb = false;
    private IRectangle m_Rectangle1 = null;
    private IBitmap m_Image1 = null;
    private ILabel m_Label1 = null;
    private ILabel m_Label2 = null;
    private ISlider m_Slider1 = null;
    private ILabel m_Label3 = null;
    /// <summary>
    /// A name the document cannot find gives a null field, because a cast of null does not throw.
    /// An object of the wrong type throws InvalidCastException here.
    /// </summary>
    public IGDocumentWrapper Document {
        set {
            m_oWindow = value.getWindow();
            m_Rectangle1 = ((IRectangle)(value.getScriptGraphicObjectByName("Rectangle1")));
            m_Image1 = ((IBitmap)(value.getScriptGraphicObjectByName("Image1")));
            m_Label1 = ((ILabel)(value.getScriptGraphicObjectByName("Label1")));
            m_Label2 = ((ILabel)(value.getScriptGraphicObjectByName("Label2")));
            m_Slider1 = ((ISlider)(value.getScriptGraphicObjectByName("Slider1")));
            m_Label3 = ((ILabel)(value.getScriptGraphicObjectByName("Label3")));
        }
    }
    private static IGWindow Window {
        get {
                return m_oWindow;
        }
    }

    /// <summary>
    /// These window wrappers throw NullReferenceException if used before Document is set or after
    /// Dispose has cleared m_oWindow.
    /// </summary>
    private static System.Double Width {
        get {
            return m_oWindow.Width;
        }
        set {
            m_oWindow.Width = value;
        }
    }
    
    private static System.Double Height {
        get {
            return m_oWindow.Height;
        }
        set {
            m_oWindow.Height = value;
        }
    }
    
    private static System.Double Left {
        get {
            return m_oWindow.Left;
        }
        set {
            m_oWindow.Left = value;
        }
    }
    
    private static System.Double Top {
        get {
            return m_oWindow.Top;
        }
        set {
            m_oWindow.Top = value;
        }
    }
    
    private static System.String Title {
        get {
            return m_oWindow.Title;
        }
        set {
            m_oWindow.Title = value;
        }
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
    
    private static void Print(
        System.String title) {
        m_oWindow.Print(title);
    }
    
    private IRectangle Rectangle1 {
        get {
                return m_Rectangle1;
        }
    }
    
    private IBitmap Image1 {
        get {
                return m_Image1;
        }
    }
    
    private ILabel Label1 {
        get {
                return m_Label1;
        }
    }
    
    private ILabel Label2 {
        get {
                return m_Label2;
        }
    }
    
    private ISlider Slider1 {
        get {
                return m_Slider1;
        }
    }
    
    private ILabel Label3 {
        get {
                return m_Label3;
        }
    }

    /// <summary>
    /// Starting at ScriptTagWrapper.Default keeps the slot non-null, so reads such as fValue.Value
    /// work before the host assigns a tag.
    /// </summary>
    private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
    
    private ScriptTagWrapper fValue {
        get {
            return m_fValue;
        }
        set {
            // Change is detected by _Name only. A different wrapper with the same name is ignored:
            // the old instance stays and no events fire. A null tag throws NullReferenceException
            // on value._Name.
            if (m_fValue._Name != value._Name) {
                this.OnScreenTagChanging("fValue");
                m_fValue = value;
                this.OnScreenTagChanged("fValue");
            }
        }
    }

    /// <summary>
    /// Same pattern as fValue: starts at Default and is replaced only when the incoming tag name
    /// differs.
    /// </summary>
    private ScriptTagWrapper m_fMin = ScriptTagWrapper.Default;
    
    private ScriptTagWrapper fMin {
        get {
            return m_fMin;
        }
        set {
            if (m_fMin._Name != value._Name) {
                this.OnScreenTagChanging("fMin");
                m_fMin = value;
                this.OnScreenTagChanged("fMin");
            }
        }
    }

    /// <summary>
    /// Same pattern as fValue and fMin, and read by the half-span script below.
    /// </summary>
    private ScriptTagWrapper m_fMax = ScriptTagWrapper.Default;
    
    private ScriptTagWrapper fMax {
        get {
            return m_fMax;
        }
        set {
            if (m_fMax._Name != value._Name) {
                this.OnScreenTagChanging("fMax");
                m_fMax = value;
                this.OnScreenTagChanged("fMax");
            }
        }
    }
    /// <summary>
    /// Matching is case-insensitive through ToUpper, so "fmin" and "FMin" both reach fMin. Unknown
    /// names are ignored without error.
    /// </summary>
    public void setScreenTag(System.String varName, ScriptTagWrapper tag) {
        switch (varName.ToUpper()) {
            case "FVALUE":
                this.fValue = tag;
                break;
            case "FMIN":
                this.fMin = tag;
                break;
            case "FMAX":
                this.fMax = tag;
                break;
        }
    }
    
    /// <summary>
    /// Returns null for unknown names; getScreenTagValue relies on this to fall into its catch.
    /// </summary>
    public ScriptTagWrapper getScreenTag(System.String varName) {
        switch (varName.ToUpper()) {
            case "FVALUE":
                return this.fValue;
            case "FMIN":
                return this.fMin;
            case "FMAX":
                return this.fMax;
            default:
                return null;
        }
    }
    
    /// <summary>
    /// Example: "#fMin.Value" splits into ["#fMin", "Value"], and every '#' is removed to give
    /// "fMin". If that tag's _Name is "A/B/Temp", only "Temp" is kept, and re-adding the suffix
    /// gives "Temp.Value" for NormalizeRuntimeCall.
    /// </summary>
    public System.Object getScreenTagValue(System.String screenTagExpr) {
        try {
            var partsOfScreenTagExpr = new System.String[] { screenTagExpr };
            if(screenTagExpr.Contains('.')) partsOfScreenTagExpr = screenTagExpr.Split(new System.Char[] { '.' });
            var value = this.getScreenTag(partsOfScreenTagExpr[0].Replace('#'.ToString(), ""))._Name.Split(new System.Char[] { '/' }).Last();
            if (partsOfScreenTagExpr.Length > 1) for (int i = 1; i < partsOfScreenTagExpr.Length; i++) value += ("." + partsOfScreenTagExpr[i]);
            return ScreenTagItem.NormalizeRuntimeCall(value);
        }
        catch {  }
        return null;
    }
    
    public event ScreenTagChangingHandler ScreenTagChanging = null;    
    
    /// <summary>
    /// Any existing subscription with the same Method and Target is removed before the add, so
    /// registering one handler twice still calls it only once per event.
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
        if(this.ScreenTagChanging == null)  {
            this.ScreenTagChanging += handler;
        }
        else {
            this.UnregisterOnScreenTagChanging(handler);
            this.ScreenTagChanging += handler;
        }
    }

    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
        if (this.ScreenTagChanging != null) {
            // GetInvocationList returns a separate array, so removing delegates from the event
            // inside this loop does not disturb the iteration.
            foreach (var oDelegate in this.ScreenTagChanging.GetInvocationList()) {
                if (oDelegate.Method == handler.Method && oDelegate.Target == handler.Target) {
                    this.ScreenTagChanging -= (ScreenTagChangingHandler)oDelegate;
                }
            }
        }
    }

    /// <summary>
    /// Passes the slot's property name in its original casing, such as "fMin", not the upper-cased
    /// key used by setScreenTag.
    /// </summary>
    private void OnScreenTagChanging(System.String screenTag) {
        if (this.ScreenTagChanging != null) {
            this.ScreenTagChanging(screenTag);
        }
    }
    
    public event ScreenTagChangedHandler ScreenTagChanged = null;    
    
    /// <summary>
    /// Same de-duplicating registration as RegisterOnScreenTagChanging, applied to the changed
    /// event.
    /// </summary>
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
        if(this.ScreenTagChanged == null)  {
            this.ScreenTagChanged += handler;
        }
        else {
            this.UnregisterOnScreenTagChanged(handler);
            this.ScreenTagChanged += handler;
        }
    }

    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
        if (this.ScreenTagChanged != null) {
            foreach (var oDelegate in this.ScreenTagChanged.GetInvocationList()) {
                if (oDelegate.Method == handler.Method && oDelegate.Target == handler.Target) {
                    this.ScreenTagChanged -= (ScreenTagChangedHandler)oDelegate;
                }
            }
        }
    }

    /// <summary>
    /// Raised only after the new wrapper is stored, so handlers that read the slot see the new tag.
    /// </summary>
    private void OnScreenTagChanged(System.String screenTag) {
        if (this.ScreenTagChanged != null) {
            this.ScreenTagChanged(screenTag);
        }
    }
    
    /// <summary>
    /// Each field is nulled after disposal, so a second Dispose call skips it. The window is only
    /// dereferenced, not disposed, and because it is static this also affects other instances.
    /// </summary>
    public void Dispose() {
        if (this.m_Rectangle1 != null){
            this.m_Rectangle1.Dispose();
            this.m_Rectangle1 = null;
        }


        if (this.m_Image1 != null){
            this.m_Image1.Dispose();
            this.m_Image1 = null;
        }


        if (this.m_Label1 != null){
            this.m_Label1.Dispose();
            this.m_Label1 = null;
        }


        if (this.m_Label2 != null){
            this.m_Label2.Dispose();
            this.m_Label2 = null;
        }


        if (this.m_Slider1 != null){
            this.m_Slider1.Dispose();
            this.m_Slider1 = null;
        }


        if (this.m_Label3 != null){
            this.m_Label3.Dispose();
            this.m_Label3 = null;
        }

        if(m_oWindow != null) {
            m_oWindow = null;
        }
    }
    #region Script: 
        #region C#: 

        /// <summary>
        /// Example: fMin = 10 and fMax = 30 give (30 - 10) / 2 = 10. With both negative, fMin = -30
        /// and fMax = -10 give 10, which is flipped to -10. With mixed signs, fMin = -10 and fMax =
        /// 30 give 20, with no flip.
        /// </summary>
        public void Func____070332a3_09fd_4366_b892_f9c3d6b89ec2(Kernel.Logic.ILogicalUnit sender) {
	double      _Val        = ((double)fMin.Value);
	double      _Val1       = ((double)fMax.Value);
	double      _Val2       = ((_Val1 - _Val) / 2);
	
	if (_Val< 0 && _Val1< 0) _Val2*=-1;
	// Concatenating with "" formats the double with the current culture, so the decimal separator
	// can vary between machines.
	Label3.Text = (_Val2 + "");
}
		/// <summary>
		/// Empty because the script reads no direct tags, only the screen tags listed by the
		/// companion method.
		/// </summary>
		public Kernel.Tag.ITagProperty[] GetTags070332a3_09fd_4366_b892_f9c3d6b89ec2() {
            return new Kernel.Tag.ITagProperty[] {
            };
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags070332a3_09fd_4366_b892_f9c3d6b89ec2() {
            var tags = new Kernel.Tag.ITagProperty[2];
            // The exception is swallowed, so unfilled slots stay null. If fMin throws, both
            // entries are null; if only fMax throws, entry 0 holds fMin's property.
            try { tags[0] = fMin.GetSubscribedProperty(); tags[1] = fMax.GetSubscribedProperty(); } catch(System.Exception) { };
		    return tags;
		}

        #endregion

    #endregion

    #region Script: 
        #region C#: 

        /// <summary>
        /// The argument is ignored; the method only returns fMin's current value.
        /// </summary>
        public object Func____d1825c3c_8b3e_4332_aeff_9e8e3587ac34(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) {
    return fMin.Value;
}
		public Kernel.Tag.ITagProperty[] GetTagsd1825c3c_8b3e_4332_aeff_9e8e3587ac34() {
            return new Kernel.Tag.ITagProperty[] {
            };
		}
		/// <summary>
		/// Unlike the two-tag version above, nothing is caught here, so a failing
		/// GetSubscribedProperty propagates to the caller.
		/// </summary>
		public Kernel.Tag.ITagProperty[] GetScreenTagsd1825c3c_8b3e_4332_aeff_9e8e3587ac34() {
            var tags = new Kernel.Tag.ITagProperty[] {
            	fMin.GetSubscribedProperty() };
		    return tags;
		}

        #endregion

    #endregion

    #region Script: 
        #region C#: 

        /// <summary>
        /// Returns fMax's current value and ignores the argument; the companion method lists fMax
        /// as its only screen tag.
        /// </summary>
        public object Func____df4f2f82_0d5d_4214_80ad_37c4f398b203(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) {
    return fMax.Value;
}
		public Kernel.Tag.ITagProperty[] GetTagsdf4f2f82_0d5d_4214_80ad_37c4f398b203() {
            return new Kernel.Tag.ITagProperty[] {
            };
		}
		public Kernel.Tag.ITagProperty[] GetScreenTagsdf4f2f82_0d5d_4214_80ad_37c4f398b203() {
            var tags = new Kernel.Tag.ITagProperty[] {
            	fMax.GetSubscribedProperty() };
		    return tags;
		}

        #endregion

    #endregion

    #region Script: 
        #region C#: 

        /// <summary>
        /// Same body and tag list as the earlier fMin reader.
        /// </summary>
        public object Func____5b755282_74d4_4755_84f0_7024a50eb360(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) {
    return fMin.Value;
}
		public Kernel.Tag.ITagProperty[] GetTags5b755282_74d4_4755_84f0_7024a50eb360() {
            return new Kernel.Tag.ITagProperty[] {
            };
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags5b755282_74d4_4755_84f0_7024a50eb360() {
            var tags = new Kernel.Tag.ITagProperty[] {
            	fMin.GetSubscribedProperty() };
		    return tags;
		}

        #endregion

    #endregion

    #region Script: 
        #region C#: 

        /// <summary>
        /// Same body and tag list as the earlier fMax reader.
        /// </summary>
        public object Func____20178cad_ca80_4f53_bb94_379dbbe54036(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) {
    return fMax.Value;
}
		public Kernel.Tag.ITagProperty[] GetTags20178cad_ca80_4f53_bb94_379dbbe54036() {
            return new Kernel.Tag.ITagProperty[] {
            };
		}
		public Kernel.Tag.ITagProperty[] GetScreenTags20178cad_ca80_4f53_bb94_379dbbe54036() {
            var tags = new Kernel.Tag.ITagProperty[] {
            	fMax.GetSubscribedProperty() };
		    return tags;
		}

        #endregion

    #endregion

    #region Script: 
        #region C#: 

        /// <summary>
        /// The only script that reads fValue; its companion method subscribes to that one tag.
        /// </summary>
        public object Func____daa7f11b_2d1b_4b70_a636_bb5a1df7bce9(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script) {
    return fValue.Value;
}
		public Kernel.Tag.ITagProperty[] GetTagsdaa7f11b_2d1b_4b70_a636_bb5a1df7bce9() {
            return new Kernel.Tag.ITagProperty[] {
            };
		}
		public Kernel.Tag.ITagProperty[] GetScreenTagsdaa7f11b_2d1b_4b70_a636_bb5a1df7bce9() {
            var tags = new Kernel.Tag.ITagProperty[] {
            	fValue.GetSubscribedProperty() };
		    return tags;
		}

        #endregion

    #endregion

    /// <summary>
    /// The sender is not used; startup only passes the fixed key "Startup" to RunServiceClient.
    /// </summary>
    public void Startup(
        Kernel.Logic.ILogicalUnit sender) {
        RunServiceClientHelper.RunServiceClient("Startup");
	}
}
}
