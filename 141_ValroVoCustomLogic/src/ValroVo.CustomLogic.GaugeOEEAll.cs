/*
 * Drives four needle gauges. Each of four value tags sets the angle of its own needle bitmap, and
 * eight expression functions return the current value of each fValue and sName tag. Document must
 * be assigned first, because it caches the window and every named bitmap and label that the
 * handlers and window helpers dereference. Screen tags are bound by name through setScreenTag, and
 * each rebinding to a differently named tag raises ScreenTagChanging before the swap and
 * ScreenTagChanged after it. Each handler or expression comes with GetTags and GetScreenTags
 * methods of the same suffix, which report the tag properties it depends on. Dispose releases the
 * graphic objects and clears the window reference, which is static and so shared by every
 * instance.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Runtime.CompilerServices;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;
using static Kernel.AppClient.RunServiceClientHelper;

namespace ValroVo.CustomLogic
{
    public class GaugeOEEAll : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every instance of the class shares one window. The most recent Document
        /// assignment wins, and Dispose on any instance clears it for all of them. After that, the
        /// window helpers below throw NullReferenceException.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;
        /// <summary>
        /// Each graphic field stays null until Document is assigned and is set back to null by
        /// Dispose. The property getters below return these fields without any check.
        /// </summary>
        private IBitmap m_Bitmap7 = null;
        private IBitmap m_NeedleOEE = null;
        private ILabel m_Label4 = null;
        private IBitmap m_Image1 = null;
        private IBitmap m_NeedleAV = null;
        private ILabel m_Label1 = null;
        private ILabel m_Label2 = null;
        private IBitmap m_Image3 = null;
        private IBitmap m_NeedlePER = null;
        private ILabel m_Label3 = null;
        private ILabel m_Label6 = null;
        private ILabel m_Label5 = null;
        private IBitmap m_Image5 = null;
        private IBitmap m_NeedleQUA = null;
        private ILabel m_Label7 = null;
        private ILabel m_Label8 = null;
        /// <summary>
        /// Write-only. Assigning it fetches the window, then looks up each scripted object by its
        /// name in the document. Each cast is direct, so an object whose type does not match its
        /// field throws InvalidCastException and stops the remaining lookups.
        /// </summary>
        public IGDocumentWrapper Document { 
            set {
                m_oWindow = value.getWindow();
                m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
                m_NeedleOEE = (IBitmap)value.getScriptGraphicObjectByName("NeedleOEE");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_NeedleAV = (IBitmap)value.getScriptGraphicObjectByName("NeedleAV");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
                m_NeedlePER = (IBitmap)value.getScriptGraphicObjectByName("NeedlePER");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
                m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
                m_Image5 = (IBitmap)value.getScriptGraphicObjectByName("Image5");
                m_NeedleQUA = (IBitmap)value.getScriptGraphicObjectByName("NeedleQUA");
                m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
                m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
            }
        }
        /// <summary>
        /// Thin wrappers over the cached window. Each dereferences m_oWindow directly, so they work
        /// only between a Document assignment and Dispose.
        /// </summary>
        private static IGWindow Window { get { return m_oWindow; } }
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        private static void Maximize() { m_oWindow.Maximize(); }
        private static void Minimize() { m_oWindow.Minimize(); }
        private static void Restore() { m_oWindow.Restore(); }
        private static void Close() { m_oWindow.Close(); }
        private static void Print(string title) { m_oWindow.Print(title); }
        private IBitmap Bitmap7 { get { return m_Bitmap7; } }
        private IBitmap NeedleOEE { get { return m_NeedleOEE; } }
        private ILabel Label4 { get { return m_Label4; } }
        private IBitmap Image1 { get { return m_Image1; } }
        private IBitmap NeedleAV { get { return m_NeedleAV; } }
        private ILabel Label1 { get { return m_Label1; } }
        private ILabel Label2 { get { return m_Label2; } }
        private IBitmap Image3 { get { return m_Image3; } }
        private IBitmap NeedlePER { get { return m_NeedlePER; } }
        private ILabel Label3 { get { return m_Label3; } }
        private ILabel Label6 { get { return m_Label6; } }
        private ILabel Label5 { get { return m_Label5; } }
        private IBitmap Image5 { get { return m_Image5; } }
        private IBitmap NeedleQUA { get { return m_NeedleQUA; } }
        private ILabel Label7 { get { return m_Label7; } }
        private ILabel Label8 { get { return m_Label8; } }
        /// <summary>
        /// Screen tags start as ScriptTagWrapper.Default and are replaced through setScreenTag. The
        /// setter compares only _Name, so binding a wrapper whose name equals the current one is
        /// ignored and raises no events. A new name raises ScreenTagChanging before the field
        /// changes and ScreenTagChanged after it, so handlers of the first event still see the old
        /// binding.
        /// </summary>
        private ScriptTagWrapper m_fValueOEE = ScriptTagWrapper.Default;
        private ScriptTagWrapper fValueOEE {
            get { return m_fValueOEE; }
            set {
                if (m_fValueOEE._Name !=  value._Name) {
                    OnScreenTagChanging("fValueOEE");
                    m_fValueOEE = value;  
                    OnScreenTagChanged("fValueOEE"); 
                }
            }
        }
        /// <summary>
        /// This wrapper and the six below follow the fValueOEE pattern. The string passed to the
        /// events is the property name, which is also the key that setScreenTag and getScreenTag
        /// accept in any letter case.
        /// </summary>
        private ScriptTagWrapper m_sNameOEE = ScriptTagWrapper.Default;
        private ScriptTagWrapper sNameOEE {
            get { return m_sNameOEE; }
            set {
                if (m_sNameOEE._Name !=  value._Name) {
                    OnScreenTagChanging("sNameOEE");
                    m_sNameOEE = value;  
                    OnScreenTagChanged("sNameOEE"); 
                }
            }
        }
        private ScriptTagWrapper m_fValueAV = ScriptTagWrapper.Default;
        private ScriptTagWrapper fValueAV {
            get { return m_fValueAV; }
            set {
                if (m_fValueAV._Name !=  value._Name) {
                    OnScreenTagChanging("fValueAV");
                    m_fValueAV = value;  
                    OnScreenTagChanged("fValueAV"); 
                }
            }
        }
        private ScriptTagWrapper m_sNameAV = ScriptTagWrapper.Default;
        private ScriptTagWrapper sNameAV {
            get { return m_sNameAV; }
            set {
                if (m_sNameAV._Name !=  value._Name) {
                    OnScreenTagChanging("sNameAV");
                    m_sNameAV = value;  
                    OnScreenTagChanged("sNameAV"); 
                }
            }
        }
        private ScriptTagWrapper m_fValuePER = ScriptTagWrapper.Default;
        private ScriptTagWrapper fValuePER {
            get { return m_fValuePER; }
            set {
                if (m_fValuePER._Name !=  value._Name) {
                    OnScreenTagChanging("fValuePER");
                    m_fValuePER = value;  
                    OnScreenTagChanged("fValuePER"); 
                }
            }
        }
        private ScriptTagWrapper m_sNamePER = ScriptTagWrapper.Default;
        private ScriptTagWrapper sNamePER {
            get { return m_sNamePER; }
            set {
                if (m_sNamePER._Name !=  value._Name) {
                    OnScreenTagChanging("sNamePER");
                    m_sNamePER = value;  
                    OnScreenTagChanged("sNamePER"); 
                }
            }
        }
        private ScriptTagWrapper m_fValueQUA = ScriptTagWrapper.Default;
        private ScriptTagWrapper fValueQUA {
            get { return m_fValueQUA; }
            set {
                if (m_fValueQUA._Name !=  value._Name) {
                    OnScreenTagChanging("fValueQUA");
                    m_fValueQUA = value;  
                    OnScreenTagChanged("fValueQUA"); 
                }
            }
        }
        private ScriptTagWrapper m_sNameQUA = ScriptTagWrapper.Default;
        private ScriptTagWrapper sNameQUA {
            get { return m_sNameQUA; }
            set {
                if (m_sNameQUA._Name !=  value._Name) {
                    OnScreenTagChanging("sNameQUA");
                    m_sNameQUA = value;  
                    OnScreenTagChanged("sNameQUA"); 
                }
            }
        }
        /// <summary>
        /// Routes a binding by variable name and ignores letter case through ToUpper, so
        /// "fvalueoee" and "FValueOEE" both reach fValueOEE. A name that matches no case is dropped
        /// silently and raises no event. A null varName throws NullReferenceException at ToUpper.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            switch (varName.ToUpper())
            {
                case "FVALUEOEE":
                    fValueOEE = tag;
                    break;
                case "SNAMEOEE":
                    sNameOEE = tag;
                    break;
                case "FVALUEAV":
                    fValueAV = tag;
                    break;
                case "SNAMEAV":
                    sNameAV = tag;
                    break;
                case "FVALUEPER":
                    fValuePER = tag;
                    break;
                case "SNAMEPER":
                    sNamePER = tag;
                    break;
                case "FVALUEQUA":
                    fValueQUA = tag;
                    break;
                case "SNAMEQUA":
                    sNameQUA = tag;
                    break;
            }
        }
        /// <summary>
        /// Mirror of setScreenTag. It returns the current wrapper, which is
        /// ScriptTagWrapper.Default until bound, or null for an unknown name, so callers such as
        /// getScreenTagValue must expect null.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "FVALUEOEE":
                    return fValueOEE;
                case "SNAMEOEE":
                    return sNameOEE;
                case "FVALUEAV":
                    return fValueAV;
                case "SNAMEAV":
                    return sNameAV;
                case "FVALUEPER":
                    return fValuePER;
                case "SNAMEPER":
                    return sNamePER;
                case "FVALUEQUA":
                    return fValueQUA;
                case "SNAMEQUA":
                    return sNameQUA;
            }
            return null;
        }
        /// <summary>
        /// Turns a screen-tag expression into a runtime tag reference. For example,
        /// "#fValueOEE.Quality" splits into "#fValueOEE" and "Quality", and the '#' is stripped.
        /// The _Name of fValueOEE, say "Plant/Line1/OEE", is cut to its last '/' segment "OEE". The
        /// remaining parts are re-appended to give "OEE.Quality", which goes to
        /// ScreenTagItem.NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                var items = new string[] {screenTagExpr};
                if (screenTagExpr.Contains('.')) 
                    items = screenTagExpr.Split('.');
                // Only the first segment has '#' removed, and every occurrence in it is removed;
                // later segments are appended unchanged. An unknown first segment makes
                // getScreenTag return null, so reading _Name throws, and the catch turns that into
                // a null result.
                var tagname = getScreenTag(items[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (items.Length > 1)
                {
                    for (int i = 1; i < items.Length; i++)
                    {
                        tagname += "." + items[i];
                    }
                }
                var tag = (ScreenTagItem.NormalizeRuntimeCall(tagname));
                return tag;
            }
            catch { }
            return null;
        }
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Keeps each handler registered at most once. If the event already has subscribers, every
        /// entry with the same method and target is removed before the handler is added again, so
        /// repeated registration does not make it fire several times.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }
        /// <summary>
        /// Matches on Method and Target rather than delegate identity, so a freshly created
        /// delegate for the same instance method still removes the earlier one. GetInvocationList
        /// returns an array, which lets the loop remove entries from the event while it iterates.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
                foreach ( Delegate d in ScreenTagChanging.GetInvocationList() )
                    if ( d.Method == handler.Method && d.Target == handler.Target )
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
        }
        /// <summary>
        /// Calls every subscriber synchronously. An exception thrown by a subscriber propagates out
        /// of the property setter before the field is assigned, so the old binding stays in place.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }
        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same once-only registration as RegisterOnScreenTagChanging, applied to ScreenTagChanged.
        /// </summary>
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
                foreach ( Delegate d in ScreenTagChanged.GetInvocationList() )
                    if ( d.Method == handler.Method && d.Target == handler.Target )
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
        }
        /// <summary>
        /// Raised after the field holds the new wrapper, so a subscriber that calls getScreenTag
        /// here sees the new binding.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
        /// <summary>
        /// Disposes each cached graphic object and nulls its field, and the null checks make a
        /// second call skip them. The window is only set to null, not disposed. Because m_oWindow
        /// is static, this also cuts the window off for every other instance.
        /// </summary>
        public void Dispose()
        {
            if (m_Bitmap7 != null)
            {
                m_Bitmap7.Dispose();
                m_Bitmap7 = null;
            }
            if (m_NeedleOEE != null)
            {
                m_NeedleOEE.Dispose();
                m_NeedleOEE = null;
            }
            if (m_Label4 != null)
            {
                m_Label4.Dispose();
                m_Label4 = null;
            }
            if (m_Image1 != null)
            {
                m_Image1.Dispose();
                m_Image1 = null;
            }
            if (m_NeedleAV != null)
            {
                m_NeedleAV.Dispose();
                m_NeedleAV = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_Label2 != null)
            {
                m_Label2.Dispose();
                m_Label2 = null;
            }
            if (m_Image3 != null)
            {
                m_Image3.Dispose();
                m_Image3 = null;
            }
            if (m_NeedlePER != null)
            {
                m_NeedlePER.Dispose();
                m_NeedlePER = null;
            }
            if (m_Label3 != null)
            {
                m_Label3.Dispose();
                m_Label3 = null;
            }
            if (m_Label6 != null)
            {
                m_Label6.Dispose();
                m_Label6 = null;
            }
            if (m_Label5 != null)
            {
                m_Label5.Dispose();
                m_Label5 = null;
            }
            if (m_Image5 != null)
            {
                m_Image5.Dispose();
                m_Image5 = null;
            }
            if (m_NeedleQUA != null)
            {
                m_NeedleQUA.Dispose();
                m_NeedleQUA = null;
            }
            if (m_Label7 != null)
            {
                m_Label7.Dispose();
                m_Label7 = null;
            }
            if (m_Label8 != null)
            {
                m_Label8.Dispose();
                m_Label8 = null;
            }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        /// <summary>
        /// Maps the bound value linearly to a needle angle: angle = value × 2.31 − 118. A value of
        /// 0 gives −118, 50 gives −2.5 and 100 gives 113, so 0 to 100 sweeps 231 units. Values
        /// outside that range are not clamped. NeedleOEE must have been cached by Document, or the
        /// assignment throws.
        /// </summary>
        public void Func____2bce4b14_c578_4099_bb66_e594f49567c7(ILogicalUnit sender)
        {
            var angle = (double)fValueOEE.Value * 2.31 - 118;
            NeedleOEE.Angle = angle;
        }
        /// <summary>
        /// Reports the tags this handler reads directly, which is none. Its only input is the
        /// screen tag returned by the matching GetScreenTags method.
        /// </summary>
        public ITagProperty[] GetTags2bce4b14_c578_4099_bb66_e594f49567c7()
        {
            return new ITagProperty[] {};
        }
        /// <summary>
        /// Returns a one-slot array with the subscribed property of fValueOEE. If
        /// GetSubscribedProperty throws, the exception is swallowed and the slot stays null, so the
        /// caller receives an array holding null rather than an error.
        /// </summary>
        public ITagProperty[] GetScreenTags2bce4b14_c578_4099_bb66_e594f49567c7()
        {
            var res = new ITagProperty[1];
            try
            {
                res[0] = fValueOEE.GetSubscribedProperty();
            }
            catch (Exception ex) { }
            return res;
        }
        /// <summary>
        /// Same mapping as the OEE handler, applied to the AV value and needle. For example, a
        /// value of 80 gives 80 × 2.31 − 118 = 66.8.
        /// </summary>
        public void Func____504ac38e_65d7_4c37_9527_559f82ac9c6d(ILogicalUnit sender)
        {
            var angle = (double)fValueAV.Value * 2.31 - 118;
            NeedleAV.Angle = angle;
        }
        public ITagProperty[] GetTags504ac38e_65d7_4c37_9527_559f82ac9c6d()
        {
            return new ITagProperty[] {};
        }
        /// <summary>
        /// Same swallowing behavior as the OEE version: a failure leaves res[0] null.
        /// </summary>
        public ITagProperty[] GetScreenTags504ac38e_65d7_4c37_9527_559f82ac9c6d()
        {
            var res = new ITagProperty[1];
            try
            {
                res[0] = fValueAV.GetSubscribedProperty();
            }
            catch (Exception ex) { }
            return res;
        }
        /// <summary>
        /// Same mapping for the PER needle. For example, a value of 25 gives 57.75 − 118 = −60.25,
        /// left of the 0 position reached at about 51.08.
        /// </summary>
        public void Func____62f2c1c6_9238_4696_bd69_9e99d2f7097f(ILogicalUnit sender)
        {
            var angle = (double)fValuePER.Value * 2.31 - 118;
            NeedlePER.Angle = angle;
        }
        public ITagProperty[] GetTags62f2c1c6_9238_4696_bd69_9e99d2f7097f()
        {
            return new ITagProperty[] {};
        }
        /// <summary>
        /// Declares fValuePER as the one dependency of the PER needle handler, with a failed lookup
        /// leaving a null entry.
        /// </summary>
        public ITagProperty[] GetScreenTags62f2c1c6_9238_4696_bd69_9e99d2f7097f()
        {
            var res = new ITagProperty[1];
            try
            {
                res[0] = fValuePER.GetSubscribedProperty();
            }
            catch (Exception ex) { }
            return res;
        }
        /// <summary>
        /// Same mapping for the QUA needle. For example, a value of 90 gives 207.9 − 118 = 89.9.
        /// </summary>
        public void Func____d5cc1067_6bee_4ed3_8b1a_ff9e682533ee(ILogicalUnit sender)
        {
            var angle = (double)fValueQUA.Value * 2.31 - 118;
            NeedleQUA.Angle = angle;
        }
        public ITagProperty[] GetTagsd5cc1067_6bee_4ed3_8b1a_ff9e682533ee()
        {
            return new ITagProperty[] {};
        }
        /// <summary>
        /// Declares fValueQUA for the QUA handler, with the same null-on-failure behavior.
        /// </summary>
        public ITagProperty[] GetScreenTagsd5cc1067_6bee_4ed3_8b1a_ff9e682533ee()
        {
            var res = new ITagProperty[1];
            try
            {
                res[0] = fValueQUA.GetSubscribedProperty();
            }
            catch (Exception ex) { }
            return res;
        }
        /// <summary>
        /// Expression function that returns the current fValueOEE value as an object, with no
        /// conversion. Its dependency is declared by the GetScreenTags method with the same suffix.
        /// </summary>
        public object Func____0ad33e3a_9361_4edd_bf5f_85d5bd1e68b3(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fValueOEE.Value;
        }
        public ITagProperty[] GetTags0ad33e3a_9361_4edd_bf5f_85d5bd1e68b3()
        {
            return new ITagProperty[] {};
        }
        /// <summary>
        /// Unlike the needle handlers' versions, this has no try/catch. An exception from
        /// GetSubscribedProperty reaches the caller instead of producing a null entry.
        /// </summary>
        public ITagProperty[] GetScreenTags0ad33e3a_9361_4edd_bf5f_85d5bd1e68b3()
        {
            return new ITagProperty[] { fValueOEE.GetSubscribedProperty() };
        }
        /// <summary>
        /// Returns fValueAV unconverted, the same value the AV needle handler turns into an angle.
        /// </summary>
        public object Func____c21d008f_45f7_45e5_8ab6_55fe28f8974c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fValueAV.Value;
        }
        public ITagProperty[] GetTagsc21d008f_45f7_45e5_8ab6_55fe28f8974c()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTagsc21d008f_45f7_45e5_8ab6_55fe28f8974c()
        {
            return new ITagProperty[]
            {fValueAV.GetSubscribedProperty()};
        }
        /// <summary>
        /// Returns the sNameAV value as is. The same three-method pattern of function, empty
        /// GetTags and one-entry GetScreenTags repeats below for the PER, OEE and QUA tags.
        /// </summary>
        public object Func____718ce43d_d746_477f_8c70_ddc60e74b664(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sNameAV.Value;
        }
        public ITagProperty[] GetTags718ce43d_d746_477f_8c70_ddc60e74b664()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTags718ce43d_d746_477f_8c70_ddc60e74b664()
        {
            return new ITagProperty[]
            {sNameAV.GetSubscribedProperty()};
        }
        public object Func____254e9201_9198_4446_9b9e_98e29c26ae82(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fValuePER.Value;
        }
        public ITagProperty[] GetTags254e9201_9198_4446_9b9e_98e29c26ae82()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTags254e9201_9198_4446_9b9e_98e29c26ae82()
        {
            return new ITagProperty[]
            {fValuePER.GetSubscribedProperty()};
        }
        public object Func____07b1bc51_0fb5_4ad3_adec_d20c657f56ea(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sNamePER.Value;
        }
        public ITagProperty[] GetTags07b1bc51_0fb5_4ad3_adec_d20c657f56ea()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTags07b1bc51_0fb5_4ad3_adec_d20c657f56ea()
        {
            return new ITagProperty[]
            {sNamePER.GetSubscribedProperty()};
        }
        /// <summary>
        /// Returns sNameOEE as is, the only binding of the OEE pair that no needle handler reads.
        /// </summary>
        public object Func____236b3e11_cb2d_4cc3_a831_4cc0f455a741(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sNameOEE.Value;
        }
        public ITagProperty[] GetTags236b3e11_cb2d_4cc3_a831_4cc0f455a741()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTags236b3e11_cb2d_4cc3_a831_4cc0f455a741()
        {
            return new ITagProperty[]
            {sNameOEE.GetSubscribedProperty()};
        }
        /// <summary>
        /// Returns fValueQUA unconverted, alongside the QUA needle handler that reads the same tag.
        /// </summary>
        public object Func____624d66cd_c020_4d57_8d3c_42037b1c24a2(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fValueQUA.Value;
        }
        public ITagProperty[] GetTags624d66cd_c020_4d57_8d3c_42037b1c24a2()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTags624d66cd_c020_4d57_8d3c_42037b1c24a2()
        {
            return new ITagProperty[]
            {fValueQUA.GetSubscribedProperty()};
        }
        /// <summary>
        /// Returns sNameQUA as is, and the GetScreenTags method below declares it as the only
        /// dependency.
        /// </summary>
        public object Func____38a69ae1_be5d_4f82_b79e_d51f2a1dff7f(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sNameQUA.Value;
        }
        public ITagProperty[] GetTags38a69ae1_be5d_4f82_b79e_d51f2a1dff7f()
        {
            return new ITagProperty[] {};
        }
        public ITagProperty[] GetScreenTags38a69ae1_be5d_4f82_b79e_d51f2a1dff7f()
        {
            return new ITagProperty[]
            {sNameQUA.GetSubscribedProperty()};
        }
        /// <summary>
        /// Passes "Startup" to RunServiceClient, which is imported statically from
        /// RunServiceClientHelper. This method itself reads no screen tag or graphic object.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClient("Startup");
        }
    }
}
