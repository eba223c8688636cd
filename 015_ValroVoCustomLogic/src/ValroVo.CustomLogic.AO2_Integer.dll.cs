/*
 * Links a screen's named graphic objects to fields and holds a single screen tag, Value. It
 * supplies the handlers that turn members of that tag into what the screen shows: labels, an alarm
 * image, a driver header line and other screen values. The Document setter has to run first,
 * because every handler and window helper reads the fields it fills. Value is swapped through
 * setScreenTag, which raises the ScreenTagChanging and ScreenTagChanged events around the swap.
 * Each handler is paired with GetTags and GetScreenTags methods that list the properties it needs
 * subscribed. The window reference is static, so every instance shares it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ValroVo.CustomLogic;

using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel.Logic;
using ZentaDex.Libs;

using System.Windows.Forms;
using Font = System.Drawing.Font;
using ValroVo;
using LanguageEditor;

namespace ValroVo.CustomLogic
{
    public class AO2_Integer : IDocumentLogic, IDisposable
    {
        #region Declare variable

        /// <summary>
        /// Static, so the last Document assigned on any instance sets the window used by every
        /// static helper below, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow = null;
        private IRectangle m_Rectangle1 = null;
        private ILabel m_Label2 = null;
        private ILabel m_Label3 = null;
        private ILabel m_Label4 = null;
        private ILabel m_Label1 = null;
        private ILabel m_Label5 = null;
        private IBitmap m_Image3 = null;
        private IBitmap m_Image4 = null;
        private ITextBox m_TextBox1 = null;
        private IBitmap m_Image1 = null;
        #endregion
        #region Window Property
        public IGDocumentWrapper Document
        {
            set
            {
                // Each lookup is cast explicitly, so an object whose name matches but whose
                // interface differs throws InvalidCastException here and stops the remaining
                // assignments.
                m_oWindow = value.getWindow();
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
                m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
                m_Image4 = (IBitmap)value.getScriptGraphicObjectByName("Image4");
                m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
            }
        }

        /// <summary>
        /// This and the static members below forward to m_oWindow and throw NullReferenceException
        /// if Document has not been set or Dispose has already cleared the window.
        /// </summary>
        static IGWindow Window
        {
            get { return m_oWindow; }
        }

        static double Width
        {
            set { m_oWindow.Width = value; }
            get { return m_oWindow.Width; }
        }

        static double Height
        {
            set { m_oWindow.Height = value; }
            get { return m_oWindow.Height; }
        }

        static double Left
        {
            set { m_oWindow.Left = value; }
            get { return m_oWindow.Left; }
        }

        static double Top
        {
            set { m_oWindow.Top = value; }
            get { return m_oWindow.Top; }
        }

        static string Title
        {
            set { m_oWindow.Title = value; }
            get { return m_oWindow.Title; }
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

        #endregion

        #region Graphic Object Members
        static bool IsRunningWeb = false;
        IRectangle Rectangle1
        {
            get { return this.m_Rectangle1; }
        }
        ILabel Label2
        {
            get { return this.m_Label2; }
        }
        ILabel Label3
        {
            get { return this.m_Label3; }
        }
        ILabel Label4
        {
            get { return this.m_Label4; }
        }
        ILabel Label1
        {
            get { return this.m_Label1; }
        }
        ILabel Label5
        {
            get { return this.m_Label5; }
        }
        IBitmap Image3
        {
            get { return this.m_Image3; }
        }
        IBitmap Image4
        {
            get { return this.m_Image4; }
        }
        ITextBox TextBox1
        {
            get { return this.m_TextBox1; }
        }
        IBitmap Image1
        {
            get { return this.m_Image1; }
        }
        #endregion

        #region Screen Tag
        /// <summary>
        /// Starts as ScriptTagWrapper.Default until setScreenTag assigns a real tag, so the
        /// handlers read Default's members before then.
        /// </summary>
        Kernel.Tag.ScriptTagWrapper m_Value = Kernel.Tag.ScriptTagWrapper.Default;
        Kernel.Tag.ScriptTagWrapper Value
        {
            get { return m_Value; }
            set
            {
                // Wrappers are compared only by _Name, so assigning a different wrapper with the
                // same name is ignored: the old wrapper stays and neither event fires.
                if (m_Value._Name != value._Name)
                {
                    // Changing fires while m_Value still holds the old tag and Changed fires after
                    // the swap, so listeners can see both states.
                    OnScreenTagChanging("Value");
                    m_Value = value;
                    OnScreenTagChanged("Value");
                }
            }
        }
        public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
        {
            // The name is matched without regard to case ("value" and "VALUE" both work). Any
            // other name is silently ignored, and a null name throws NullReferenceException.
            switch (varName.ToUpper())
            {
                case "VALUE":
                    Value = tag;
                    break;
            }
        }
        /// <summary>
        /// Same case-insensitive match as setScreenTag. An unknown name returns null, which
        /// getScreenTagValue depends on to fail.
        /// </summary>
        public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "VALUE":
                    return Value;
            }
            return null;
        }

        /// <summary>
        /// Builds a runtime path from a screen-tag expression. For example, "#Value.EngUnits"
        /// splits into "#Value" and "EngUnits", the '#' is stripped to give "Value", and if the
        /// tag's _Name is "Area/Tank1" its last '/' segment "Tank1" becomes "Tank1.EngUnits", which
        /// is passed to NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] exps = new string[] { screenTagExpr };
                // Without a dot the expression stays one element, so only the tag's short name is
                // normalized.
                if (screenTagExpr.Contains('.'))
                {
                    exps = screenTagExpr.Split('.');
                }
                // Replace removes every '#', not only a leading one. An unknown tag name makes
                // getScreenTag return null, and the resulting ._Name exception is caught below, so
                // the method returns null.
                string _resStr = getScreenTag(exps[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (exps.Length > 1)
                {
                    for (int i = 1; i < exps.Length; i++)
                    {
                        _resStr += "." + exps[i];
                    }
                }
                return (Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(_resStr));
            }
            catch { }
            return (null);
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Registering a handler that is already subscribed (same method and target) first removes
        /// it and then adds it again, so repeated registration leaves a single subscription rather
        /// than duplicates.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging = handler;
            }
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
                // GetInvocationList returns a copy, so removing entries inside the loop is
                // allowed. Every entry with the same method and target is removed.
                foreach (var m in ScreenTagChanging.GetInvocationList())
                {
                    if (m.Method == handler.Method && m.Target == handler.Target)
                        ScreenTagChanging -= (ScreenTagChangingHandler)m;
                }
            }
        }

        /// <summary>
        /// Raised with the screen tag name, which for this class is only "Value".
        /// </summary>
        void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same single-subscription rule as RegisterOnScreenTagChanging, applied to the post-change
        /// event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged = handler;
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
                foreach (var m in ScreenTagChanged.GetInvocationList())
                {
                    if (m.Method == handler.Method && m.Target == handler.Target)
                        ScreenTagChanged -= (ScreenTagChangedHandler)m;
                }
            }
        }

        void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null) //raise the event
                ScreenTagChanged(screenTag);
        }
        #endregion
        #region IDisposable Members

        /// <summary>
        /// Each object is disposed and then nulled, so a second Dispose call skips them. Event
        /// subscriptions are not touched here.
        /// </summary>
        public void Dispose()
        {
            if (this.m_Rectangle1 != null)
            {
                this.m_Rectangle1.Dispose();
                this.m_Rectangle1 = null;
            }
            if (this.m_Label2 != null)
            {
                this.m_Label2.Dispose();
                this.m_Label2 = null;
            }
            if (this.m_Label3 != null)
            {
                this.m_Label3.Dispose();
                this.m_Label3 = null;
            }
            if (this.m_Label4 != null)
            {
                this.m_Label4.Dispose();
                this.m_Label4 = null;
            }
            if (this.m_Label1 != null)
            {
                this.m_Label1.Dispose();
                this.m_Label1 = null;
            }
            if (this.m_Label5 != null)
            {
                this.m_Label5.Dispose();
                this.m_Label5 = null;
            }
            if (this.m_Image3 != null)
            {
                this.m_Image3.Dispose();
                this.m_Image3 = null;
            }
            if (this.m_Image4 != null)
            {
                this.m_Image4.Dispose();
                this.m_Image4 = null;
            }
            if (this.m_TextBox1 != null)
            {
                this.m_TextBox1.Dispose();
                this.m_TextBox1 = null;
            }
            if (this.m_Image1 != null)
            {
                this.m_Image1.Dispose();
                this.m_Image1 = null;
            }
            // Clearing the static window affects every instance, not only this one.
            if (m_oWindow != null)
                m_oWindow = null;
        }

        #endregion




        #region OnChangedEvent

        /// <summary>
        /// Runs when the subscribed EngUnits and Name members change. It fills the unit and
        /// short-name labels, shows Image3 if any alarm level is unacknowledged, and looks up a
        /// driver header line for Label5. A member value that is not a string makes its cast throw
        /// InvalidCastException.
        /// </summary>
        public void Func____eddcf8ee_8b71_4d6d_9a91_f399fa75a25b(Kernel.Logic.ILogicalUnit sender)
        {
            this.Label2.Text = (((string)(Value.GetMember(".EngUnits").Value)));
            this.Label1.Text = SVTagsUF.GetSingleName((string)Value.GetMember(".Name").Value);
            // Hiding the image first lets it disappear again once no level is reported as
            // "ActiveUnack". Any one of the four checks below is enough to show it.
            this.Image3.IsVisible = false;
            if (SVAlarms.GetTagAlarmStatus((string)Value.GetMember(".Name").Value,"LoLo") == "ActiveUnack")
            {
                this.Image3.IsVisible = true;
            }
            if (SVAlarms.GetTagAlarmStatus((string)Value.GetMember(".Name").Value,"Lo") == "ActiveUnack")
            {
                this.Image3.IsVisible = true;
            }
            if (SVAlarms.GetTagAlarmStatus((string)Value.GetMember(".Name").Value,"Hi") == "ActiveUnack")
            {
                this.Image3.IsVisible = true;
            }
            if (SVAlarms.GetTagAlarmStatus((string)Value.GetMember(".Name").Value,"HiHi") == "ActiveUnack")
            {
                this.Image3.IsVisible = true;
            }
            
            // Only the second entry of the communication info is used, so lists with fewer than
            // two entries leave Label5 unchanged.
            List<string> _comInfo = SVTags.GetCommunicationInfo((string)Value.GetMember(".Name").Value);
            if (_comInfo.Count > 1)
            {
                int indexOfPara = 0;
                
                // The entry is split at its first backslash. For example, "Drv1\\Dev5" gives index
                // 4, owner "Drv1" and address "Dev5". A missing backslash (-1) or one at position
                // 0 skips the lookup.
                indexOfPara = _comInfo[1].IndexOf("\\");
                if (indexOfPara > 0)
                {
                    string _driverAddress = _comInfo[1].Substring(indexOfPara + 1);
                    string _drvOwner = _comInfo[1].Substring(0, indexOfPara);
                    List<string> _tagInDrv = DorvaRex.GetDriverHeader(_driverAddress, _drvOwner);
                        
                    // The first header string whose first '.' sits at index 2 or later is shown.
                    // "ab.c" is accepted and "a.bc" is not. If nothing matches, Label5 keeps its
                    // previous text.
                    foreach (string _str in _tagInDrv)
                    {
                        if (_str.IndexOf(".") > 1)
                        {
                            Label5.Text = _str;
                            break;
                        }
                    }
                }
                
                
            }
        }

        /// <summary>
        /// Empty, so this handler has no direct tag dependencies and relies only on the screen-tag
        /// list below.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagseddcf8ee_8b71_4d6d_9a91_f399fa75a25b()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        /// <summary>
        /// Subscribes the two members the handler reads, EngUnits in slot 0 and Name in slot 1. If
        /// a lookup throws, the exception is swallowed and that slot and any after it stay null.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetScreenTagseddcf8ee_8b71_4d6d_9a91_f399fa75a25b()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[2];
            try
            {
                temp_tag_property[0] = Value.GetMember(".EngUnits").GetSubscribedProperty();
                temp_tag_property[1] = Value.GetMember(".Name").GetSubscribedProperty();
            }
            catch (System.Exception)
            {
            }
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns property 9 of the tag. The index must match the one subscribed in the paired
        /// GetScreenTags method, or the value would not refresh.
        /// </summary>
        public object Func____e3b9bce9_64ed_47f2_a0df_2d563cff2860(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(Value.GetProp(9).Value)));
        }

        public Kernel.Tag.ITagProperty[] GetTagse3b9bce9_64ed_47f2_a0df_2d563cff2860()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagse3b9bce9_64ed_47f2_a0df_2d563cff2860()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[1];
            // Unlike the member-based lists, this one has no try/catch, so a failure in
            // GetSubscribedProperty propagates to the caller.
            temp_tag_property[0] = Value.GetSubscribedProperty(9);
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns property 10 of the tag, kept in step with the index subscribed in
        /// GetScreenTagse0f51c6f_8f5d_419e_a40b_db376cd635b1.
        /// </summary>
        public object Func____e0f51c6f_8f5d_419e_a40b_db376cd635b1(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(Value.GetProp(10).Value)));
        }

        public Kernel.Tag.ITagProperty[] GetTagse0f51c6f_8f5d_419e_a40b_db376cd635b1()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagse0f51c6f_8f5d_419e_a40b_db376cd635b1()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[1];
            // No try/catch here either, so an exception from GetSubscribedProperty reaches the
            // caller.
            temp_tag_property[0] = Value.GetSubscribedProperty(10);
            return temp_tag_property;
        }

        #endregion

        #region OnMouseUp

        /// <summary>
        /// On release over Image3, the short name from GetSingleName is passed with the
        /// "ScrTemplatesProperties\\ScrAlarmOnlineTpl01" path to JalsaTia.Open. The name is read at
        /// click time, so it follows the current Value.
        /// </summary>
        public void Image3_MouseUp(Kernel.Logic.ILogicalUnit sender)
        {

            string _inputTag = SVTagsUF.GetSingleName((string)Value.GetMember(".Name").Value);
            
            
            JalsaTia.Open("ScrTemplatesProperties\\ScrAlarmOnlineTpl01",_inputTag);
        }

        public Kernel.Tag.ITagProperty[] GetTags7b176604_dacc_46f1_846b_4281875b7a3d()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        /// <summary>
        /// Subscribes Name so the mouse-up handler has a current value to read. A failure leaves
        /// the single slot null.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetScreenTags7b176604_dacc_46f1_846b_4281875b7a3d()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[1];
            try
            {
                temp_tag_property[0] = Value.GetMember(".Name").GetSubscribedProperty();
            }
            catch (System.Exception)
            {
            }
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns the text stored under the key "Alarm" in LanguageRuntime. Its screen-tag list is
        /// empty, so no tag change is listed as a trigger.
        /// </summary>
        public object Func____bb07723d_036d_4571_8a15_cd8c36d17c60(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(LanguageEditor.LanguageRuntime.GetValue("Alarm"))));
        }

        public Kernel.Tag.ITagProperty[] GetTagsbb07723d_036d_4571_8a15_cd8c36d17c60()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsbb07723d_036d_4571_8a15_cd8c36d17c60()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        #endregion

        #region OnMouseUp

        /// <summary>
        /// Same as Image3_MouseUp, but passes the short name with the
        /// "ScrTemplatesProperties\\ScrTrendTpl01" path.
        /// </summary>
        public void Image4_MouseUp(Kernel.Logic.ILogicalUnit sender)
        {
            string _inputTag = SVTagsUF.GetSingleName((string)Value.GetMember(".Name").Value);

            JalsaTia.Open("ScrTemplatesProperties\\ScrTrendTpl01", _inputTag);
        }

        public Kernel.Tag.ITagProperty[] GetTags19a1ff8e_1fe7_4c71_8011_c019388cd540()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        /// <summary>
        /// Subscribes the Name member read by Image4_MouseUp. An exception is swallowed and leaves
        /// the slot null.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetScreenTags19a1ff8e_1fe7_4c71_8011_c019388cd540()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[1];
            try
            {
                temp_tag_property[0] = Value.GetMember(".Name").GetSubscribedProperty();
            }
            catch (System.Exception)
            {
            }
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns the text stored under the key "Trend" in LanguageRuntime, with no tag
        /// subscriptions.
        /// </summary>
        public object Func____afdfd76b_7caa_4275_9d86_86be168e9634(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(LanguageEditor.LanguageRuntime.GetValue("Trend"))));
        }

        public Kernel.Tag.ITagProperty[] GetTagsafdfd76b_7caa_4275_9d86_86be168e9634()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsafdfd76b_7caa_4275_9d86_86be168e9634()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns the tag's own value rather than a member or numbered property.
        /// </summary>
        public object Func____c369fccc_0044_4b2f_9ff9_5f5731967133(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(Value.Value)));
        }

        public Kernel.Tag.ITagProperty[] GetTagsc369fccc_0044_4b2f_9ff9_5f5731967133()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsc369fccc_0044_4b2f_9ff9_5f5731967133()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[1];
            // The overload without an index subscribes the tag itself, matching the read of
            // Value.Value above.
            temp_tag_property[0] = Value.GetSubscribedProperty();
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns the text stored under the key "Communication" in LanguageRuntime, with no tag
        /// subscriptions.
        /// </summary>
        public object Func____5ce8e1d8_a151_4999_841e_47fd7a85560e(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(LanguageEditor.LanguageRuntime.GetValue("Communication"))));
        }

        public Kernel.Tag.ITagProperty[] GetTags5ce8e1d8_a151_4999_841e_47fd7a85560e()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags5ce8e1d8_a151_4999_841e_47fd7a85560e()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        #endregion

        #region OnChangedEvent

        /// <summary>
        /// Returns property 4, paired with the index subscribed in
        /// GetScreenTagsb42e6b38_ef30_45e4_8806_8063ad48aba8 below.
        /// </summary>
        public object Func____b42e6b38_ef30_45e4_8806_8063ad48aba8(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (((object)(Value.GetProp(4).Value)));
        }

        public Kernel.Tag.ITagProperty[] GetTagsb42e6b38_ef30_45e4_8806_8063ad48aba8()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[0];
            return temp_tag_property;
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsb42e6b38_ef30_45e4_8806_8063ad48aba8()
        {
            Kernel.Tag.ITagProperty[] temp_tag_property = new Kernel.Tag.ITagProperty[1];
            // Must stay at index 4 to match the property read in the handler above.
            temp_tag_property[0] = Value.GetSubscribedProperty(4);
            return temp_tag_property;
        }

        #endregion

        #region Startup

        /// <summary>
        /// Passes "Startup" to RunServiceClient on every call. Nothing else runs here, and no tag
        /// or graphic object is touched.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion
    }
}
