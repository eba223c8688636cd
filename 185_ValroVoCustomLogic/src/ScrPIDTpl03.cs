/*
 * Backs one screen: it binds the screen's named controls to fields, holds two swappable screen
 * tags (PID and PIDSim), and answers the runtime through button handlers and paired "Func____",
 * "GetTags" and "GetScreenTags" methods that share a suffix. Values are read and written through
 * members of the two tags, such as PID.GetMember(".pv") or PIDSim.GetMember(".iAux"). PIDSim's
 * ".iAux" member is shared state: OnOpen and Button1 set it to 10, Button2 sets it to 0, and two
 * expression functions compare against it. The Document setter must run before OnOpen or the
 * button handlers, because they use control fields that only the setter fills, and Dispose clears
 * them again.
 */
namespace ValroVo.CustomLogic
{
    using System;
    using System.Linq;
    using Graphics;
    using Graphics.Objects.ScriptObjects;
    using Kernel.AppClient;
    using Kernel.Helpers;
    using Kernel.Logic;
    using Kernel.Messages;
    using Kernel.Tag;
    using ZentaDex.Libs;

    /// <summary>
    /// Implements IDocumentLogic for the screen runtime and IDisposable so the bound controls can
    /// be released; control fields are per instance, but the window field is static.
    /// </summary>
    public class ScrPIDTpl03: IDocumentLogic, IDisposable
    {
        // Global variables
        private static IGWindow m_oWindow;

        // Variables that save the string of the screentags selected dynamically
        private ScriptTagWrapper m_PID = ScriptTagWrapper.Default;
        /// <summary>
        /// Both tag fields start as ScriptTagWrapper.Default rather than null, so the PID and
        /// PIDSim setters can read _Name on the current value the first time a tag is assigned.
        /// </summary>
        private ScriptTagWrapper m_PIDSim = ScriptTagWrapper.Default;

        // Whether the document runs on the web
        static bool IsRunningWeb ;

        /// <summary>
        /// Control fields start null and are filled only by the Document setter; Dispose disposes
        /// each one and sets it back to null.
        /// </summary>
        private ITextBox m_TextBox2;
        private ITextBox m_TextBox3;
        private ITextBox m_TextBox4;
        private ILabel m_Label2;
        private ILabel m_Label3;
        private ILabel m_Label4;
        private IButton m_Button2;
        private ITextBox m_TextBox6;
        private ILabel m_Label6;
        private ITextBox m_TextBox7;
        private ILabel m_Label7;
        private ITextBox m_TextBox8;
        private ILabel m_Label8;
        private ITextBox m_TextBox9;
        private ILabel m_Label9;
        private IMultitagViewer m_MultiTagViewer1;
        private ILabel m_Label13;
        private ITextBox m_TextBox5;
        private ILabel m_Label14;
        private ILabel m_Label1;
        private ILabel m_Label10;
        private ILabel m_Label11;
        private ILabel m_Label5;
        private ILabel m_Label12;
        private ILabel m_Label15;
        private IComboBox m_ComboBox1;
        private ILabel m_Label16;
        private IButton m_Button1;
        private IButton m_Button3;
        /// <summary>
        /// The trend control whose pens for PID.pv, PID.sp and PID.OV are created in OnOpen and
        /// rescaled again in Button3_MouseUp.
        /// </summary>
        private IGTrendScottPlot m_Trend1;
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // DOCUMENT'S SCRIPT OBJECTS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public IGDocumentWrapper Document
        {
            // Write-only: each control is looked up by its name in the document and cast to its
            // interface, so a name bound to an object of a different type makes the cast throw,
            // and a null lookup result stays null in the field.
            set
            {
                // Stored in a static field, so setting Document on any instance replaces the
                // window seen by the static window helpers of every instance.
                m_oWindow = value.getWindow();
                m_TextBox2 = (ITextBox)value.getScriptGraphicObjectByName("TextBox2");
                m_TextBox3 = (ITextBox)value.getScriptGraphicObjectByName("TextBox3");
                m_TextBox4 = (ITextBox)value.getScriptGraphicObjectByName("TextBox4");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
                m_TextBox6 = (ITextBox)value.getScriptGraphicObjectByName("TextBox6");
                m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
                m_TextBox7 = (ITextBox)value.getScriptGraphicObjectByName("TextBox7");
                m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
                m_TextBox8 = (ITextBox)value.getScriptGraphicObjectByName("TextBox8");
                m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
                m_TextBox9 = (ITextBox)value.getScriptGraphicObjectByName("TextBox9");
                m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
                m_MultiTagViewer1 = (IMultitagViewer)value.getScriptGraphicObjectByName("MultiTagViewer1");
                m_Label13 = (ILabel)value.getScriptGraphicObjectByName("Label13");
                m_TextBox5 = (ITextBox)value.getScriptGraphicObjectByName("TextBox5");
                m_Label14 = (ILabel)value.getScriptGraphicObjectByName("Label14");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
                m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
                m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
                m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
                m_Label15 = (ILabel)value.getScriptGraphicObjectByName("Label15");
                m_ComboBox1 = (IComboBox)value.getScriptGraphicObjectByName("ComboBox1");
                m_Label16 = (ILabel)value.getScriptGraphicObjectByName("Label16");
                m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
                m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
                m_Trend1 = (IGTrendScottPlot)value.getScriptGraphicObjectByName("Trend1");
        }}
        #region Properties

        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SCREEN OBJECTS PROPERTIES
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////

        // WINDOW
        private static IGWindow Window { get { return m_oWindow; } }
        /// <summary>
        /// The window helpers all go through the static m_oWindow, so using any of them before
        /// Document is set, or after Dispose has nulled it, throws NullReferenceException.
        /// </summary>
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value;} }
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value;} }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value;} }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value;} }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value;} }

        /// <summary>
        /// Thin pass-throughs to the bound window; they add no checks of their own.
        /// </summary>
        private static void Maximize() {m_oWindow.Maximize();}
        private static void Minimize() {m_oWindow.Minimize();}
        private static void Restore() {m_oWindow.Restore();}
        private static void Close() {m_oWindow.Close();}
        private static void Print(string title) {m_oWindow.Print(title);}
        // TEXTBOX2
        private ITextBox TextBox2 { get { return m_TextBox2; }}

        // TEXTBOX3
        private ITextBox TextBox3 { get { return m_TextBox3; }}

        // TEXTBOX4
        private ITextBox TextBox4 { get { return m_TextBox4; }}

        // LABEL2
        private ILabel Label2 { get { return m_Label2; }}

        // LABEL3
        private ILabel Label3 { get { return m_Label3; }}

        // LABEL4
        private ILabel Label4 { get { return m_Label4; }}

        // BUTTON2
        private IButton Button2 { get { return m_Button2; }}

        // TEXTBOX6
        private ITextBox TextBox6 { get { return m_TextBox6; }}

        // LABEL6
        private ILabel Label6 { get { return m_Label6; }}

        // TEXTBOX7
        private ITextBox TextBox7 { get { return m_TextBox7; }}

        // LABEL7
        private ILabel Label7 { get { return m_Label7; }}

        // TEXTBOX8
        private ITextBox TextBox8 { get { return m_TextBox8; }}

        // LABEL8
        private ILabel Label8 { get { return m_Label8; }}

        // TEXTBOX9
        private ITextBox TextBox9 { get { return m_TextBox9; }}

        // LABEL9
        private ILabel Label9 { get { return m_Label9; }}

        // MULTITAGVIEWER1
        private IMultitagViewer MultiTagViewer1 { get { return m_MultiTagViewer1; }}

        // LABEL13
        private ILabel Label13 { get { return m_Label13; }}

        // TEXTBOX5
        private ITextBox TextBox5 { get { return m_TextBox5; }}

        // LABEL14
        private ILabel Label14 { get { return m_Label14; }}

        // LABEL1
        private ILabel Label1 { get { return m_Label1; }}

        // LABEL10
        private ILabel Label10 { get { return m_Label10; }}

        // LABEL11
        private ILabel Label11 { get { return m_Label11; }}

        // LABEL5
        private ILabel Label5 { get { return m_Label5; }}

        // LABEL12
        private ILabel Label12 { get { return m_Label12; }}

        // LABEL15
        private ILabel Label15 { get { return m_Label15; }}

        // COMBOBOX1
        private IComboBox ComboBox1 { get { return m_ComboBox1; }}

        // LABEL16
        private ILabel Label16 { get { return m_Label16; }}

        // BUTTON1
        private IButton Button1 { get { return m_Button1; }}

        // BUTTON3
        private IButton Button3 { get { return m_Button3; }}

        // TREND1
        private IGTrendScottPlot Trend1 { get { return m_Trend1; }}

        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // SCREEN TAGS SELECTION PROPERTIES
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////

        private ScriptTagWrapper PID
        {
            get { return m_PID; }
            // Equality is decided by _Name alone: assigning a different wrapper with the same
            // _Name keeps the old wrapper and raises no events.
            set 
            {
                if (m_PID._Name != value._Name)
                {
                    // Changing is raised while m_PID still holds the old tag and Changed after the
                    // swap, so handlers on the first event see the old tag and those on the second
                    // see the new one.
                    OnScreenTagChanging("PID");
                    m_PID = value;
                    OnScreenTagChanged("PID");
                }
            }
        }

        /// <summary>
        /// Same rule as PID: a new wrapper is stored, with events before and after, only when its
        /// _Name differs from the current one.
        /// </summary>
        private ScriptTagWrapper PIDSim
        {
            get { return m_PIDSim; }
            set 
            {
                if (m_PIDSim._Name != value._Name)
                {
                    OnScreenTagChanging("PIDSim");
                    m_PIDSim = value;
                    OnScreenTagChanged("PIDSim");
                }
            }
        }

        #endregion

        #region Screen tag functions

        /// <summary>
        /// Matches varName without regard to case through ToUpper, so "pidsim" selects PIDSim; any
        /// other name is ignored without error, and a null varName throws.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            switch (varName.ToUpper())
            {
                case "PID":
                    PID = tag;
                    break;
                case "PIDSIM":
                    PIDSim = tag;
                    break;
            }
        }

        /// <summary>
        /// Returns the current wrapper for "PID" or "PIDSIM" in any letter case, and null for every
        /// other name.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {           
                    case "PID":
                    return PID;
                    case "PIDSIM":
                    return PIDSim;
            }

            return null;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            ///////////////////////////////////////////////////////////////////////////////////////////////////////////
            // Returns the value of the screen tag expression using the RunTime
            // Input examples:
            //      SCREENTAG1
            //      SCREENTAG2[2]
            //      ComboBox1[2]
            ///////////////////////////////////////////////////////////////////////////////////////////////////////////

            try
            {
                // Starts with the whole expression as the single part, which stands when the
                // expression has no dot.
                string[] screenTagList = { screenTagExpr };

                if (screenTagExpr.Contains('.'))
                {
                    // For example "#PID.pv" splits into "#PID" and "pv"; the first part names the
                    // screen tag and the rest are member names.
                    screenTagList = screenTagExpr.Split('.');
                }

                // Every "#" is removed from the first part, the tag is looked up, and only the
                // segment after the last "/" of its _Name is kept; if PID's _Name were
                // "Area/Loop1", lastName becomes "Loop1". Here only PID and PIDSim resolve, so any
                // other first part gives a null tag and the ._Name access throws into the catch.
                var lastName = getScreenTag(screenTagList[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

                if (screenTagList.Length > 1)
                {
                    // Appends the remaining parts back with dots, so "#PID.pv" with the _Name
                    // above becomes "Loop1.pv" before normalization.
                    for (int i = 1; i < screenTagList.Length; i++)
                    {
                        lastName += "." + screenTagList[i];
                    }
                }

                // The rebuilt name is passed to ScreenTagItem.NormalizeRuntimeCall, and what that
                // returns is the result.
                return ScreenTagItem.NormalizeRuntimeCall(lastName);
            }
            catch
            {
                // Any failure along the way, including an unknown screen tag or a null expression,
                // returns null instead of throwing.
                return null;
            }
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Keeps at most one entry per method and target: when the list is not empty, matching
        /// entries are removed first and the handler is then added once, so registering the same
        /// handler twice still calls it once per change.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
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
                // GetInvocationList returns an array snapshot, so removing entries from the event
                // while looping over that array does not disturb the loop.
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // An entry is removed when it calls the same method on the same target object
                    // as the handler given, which removes every such duplicate, not only the
                    // first.
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            // With no handlers registered the null-conditional call does nothing.
            ScreenTagChanging?.Invoke(screenTag);
        }

        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same one-entry-per-handler rule as RegisterOnScreenTagChanging, applied to the Changed
        /// event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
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
            if (ScreenTagChanged != null)
            {
                // Walks a snapshot of the Changed handlers and removes each entry whose method and
                // target match the one given.
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            // Raised by the PID and PIDSim setters after the new wrapper is stored.
            ScreenTagChanged?.Invoke(screenTag);
        }

        #endregion
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // DISPOSE
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        public void Dispose()
        {
            // Each control is disposed only if set and then nulled, so calling Dispose a second
            // time skips all of them.
            if (m_TextBox2 != null) { m_TextBox2.Dispose(); m_TextBox2 = null; }
            if (m_TextBox3 != null) { m_TextBox3.Dispose(); m_TextBox3 = null; }
            if (m_TextBox4 != null) { m_TextBox4.Dispose(); m_TextBox4 = null; }
            if (m_Label2 != null) { m_Label2.Dispose(); m_Label2 = null; }
            if (m_Label3 != null) { m_Label3.Dispose(); m_Label3 = null; }
            if (m_Label4 != null) { m_Label4.Dispose(); m_Label4 = null; }
            if (m_Button2 != null) { m_Button2.Dispose(); m_Button2 = null; }
            if (m_TextBox6 != null) { m_TextBox6.Dispose(); m_TextBox6 = null; }
            if (m_Label6 != null) { m_Label6.Dispose(); m_Label6 = null; }
            if (m_TextBox7 != null) { m_TextBox7.Dispose(); m_TextBox7 = null; }
            if (m_Label7 != null) { m_Label7.Dispose(); m_Label7 = null; }
            if (m_TextBox8 != null) { m_TextBox8.Dispose(); m_TextBox8 = null; }
            if (m_Label8 != null) { m_Label8.Dispose(); m_Label8 = null; }
            if (m_TextBox9 != null) { m_TextBox9.Dispose(); m_TextBox9 = null; }
            if (m_Label9 != null) { m_Label9.Dispose(); m_Label9 = null; }
            if (m_MultiTagViewer1 != null) { m_MultiTagViewer1.Dispose(); m_MultiTagViewer1 = null; }
            if (m_Label13 != null) { m_Label13.Dispose(); m_Label13 = null; }
            if (m_TextBox5 != null) { m_TextBox5.Dispose(); m_TextBox5 = null; }
            if (m_Label14 != null) { m_Label14.Dispose(); m_Label14 = null; }
            if (m_Label1 != null) { m_Label1.Dispose(); m_Label1 = null; }
            if (m_Label10 != null) { m_Label10.Dispose(); m_Label10 = null; }
            if (m_Label11 != null) { m_Label11.Dispose(); m_Label11 = null; }
            if (m_Label5 != null) { m_Label5.Dispose(); m_Label5 = null; }
            if (m_Label12 != null) { m_Label12.Dispose(); m_Label12 = null; }
            if (m_Label15 != null) { m_Label15.Dispose(); m_Label15 = null; }
            if (m_ComboBox1 != null) { m_ComboBox1.Dispose(); m_ComboBox1 = null; }
            if (m_Label16 != null) { m_Label16.Dispose(); m_Label16 = null; }
            if (m_Button1 != null) { m_Button1.Dispose(); m_Button1 = null; }
            if (m_Button3 != null) { m_Button3.Dispose(); m_Button3 = null; }
            if (m_Trend1 != null) { m_Trend1.Dispose(); m_Trend1 = null; }

            // The window is only dropped, not disposed; since the field is static, this also
            // clears it for any other instance.
            if (m_oWindow != null) { m_oWindow = null; }
        }

        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////
        // DOCUMENT SCRIPT HANDLERS
        ///////////////////////////////////////////////////////////////////////////////////////////////////////////////

        #region Document Handlers

        public void OnOpen(ILogicalUnit sender)
        {
            // Sets PIDSim's iAux to 10, the same value Button1 writes; the function ending in
            // 43b449c6 then reports true because 10 > 9.
            PIDSim.GetMember(".iAux").Value = 10;
            // The text box starts at "50" and the combo box at its first item.
            TextBox5.Text = "50";
            ComboBox1.SelectedIndex = 0;
            // Pauses through SVApplications.Sleep(300) before the PID members below are read to
            // build the trend.
            SVApplications.Sleep(300);
            // Each pen is keyed by its tag expression, labelled with the description member of
            // that PID member, and drawn in the named color.
            Trend1.AddPen("PID.OV", (string)PID.GetMember(".OV.description").Value, "LightSeaGreen");
            Trend1.AddPen("PID.pv", (string)PID.GetMember(".pv.description").Value, "STeelBlue");
            Trend1.AddPen("PID.sp", (string)PID.GetMember(".sp.description").Value, "BlueViolet");
            Trend1.AddPen("PID.OV", (string)PID.GetMember(".OV.description").Value, "LightSeaGreen");
            // The pv axis spans from 90% of pvMin to 110% of pvMax; with pvMin 20 and pvMax 100
            // that gives 18 to 110.
            Trend1.SetPenMin("PID.pv", PID.GetMember(".pvMin").Value * 0.9);
            Trend1.SetPenMax("PID.pv", PID.GetMember(".pvMax").Value * 1.1);
            // The pv pen is drawn without interpolation and kept out of the legend.
            Trend1.SetPenInterpolated("PID.pv", false);
            Trend1.SetPenShowLegend("PID.pv", false);
            // The sp pen gets the same pv-based range as the pv pen, so both lines share one scale
            // and can be compared directly.
            Trend1.SetPenMin("PID.sp", PID.GetMember(".pvMin").Value * 0.9);
            Trend1.SetPenMax("PID.sp", PID.GetMember(".pvMax").Value * 1.1);
            Trend1.SetPenInterpolated("PID.sp", false);
            Trend1.SetPenShowLegend("PID.sp", false);
            // The OV pen is removed and added once more here, so its min, max and legend settings
            // below apply to this newest pen.
            Trend1.RemovePen("PID.OV");
            Trend1.AddPen("PID.OV", (string)PID.GetMember(".OV.description").Value, "LightSeaGreen");
            // The OV axis uses the output limits instead: with outMin 0 and outMax 100 it spans 0
            // to 110.
            Trend1.SetPenMin("PID.OV", PID.GetMember(".outMin").Value * 0.9);
            Trend1.SetPenMax("PID.OV", PID.GetMember(".outMax").Value * 1.1);
            Trend1.SetPenShowLegend("PID.OV", false);
        }

        /// <summary>
        /// Returns no fixed tags for the OnOpen handler; its needs are listed by the screen-tag
        /// counterpart below.
        /// </summary>
        public ITagProperty[] GetTagsf278284c_d352_424c_a669_86574f0a8c8e()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Lists, in read order, the subscribed properties of the members that OnOpen uses. If one
        /// GetMember call throws, the exception is swallowed and that slot and all later slots stay
        /// null.
        /// </summary>
        public ITagProperty[] GetScreenTagsf278284c_d352_424c_a669_86574f0a8c8e()
        {
            ITagProperty[] itagProperties = new ITagProperty[8];
            try
            {
                itagProperties[0] = PIDSim.GetMember(".iAux").GetSubscribedProperty();
                itagProperties[1] = PID.GetMember(".OV.description").GetSubscribedProperty();
                itagProperties[2] = PID.GetMember(".pv.description").GetSubscribedProperty();
                itagProperties[3] = PID.GetMember(".sp.description").GetSubscribedProperty();
                itagProperties[4] = PID.GetMember(".pvMin").GetSubscribedProperty();
                itagProperties[5] = PID.GetMember(".pvMax").GetSubscribedProperty();
                itagProperties[6] = PID.GetMember(".outMin").GetSubscribedProperty();
                itagProperties[7] = PID.GetMember(".outMax").GetSubscribedProperty();
            }
            catch(Exception e){}
            return itagProperties;
        }

        /// <summary>
        /// Only writes a fixed warning message to RuntimeLogger and does nothing else.
        /// </summary>
        public void OnWhile(ILogicalUnit sender)
        {
            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.FunctionLibrary,  "The function 'OnWhile' in 'ScrPIDTpl03' has compilation errors");
        }

        /// <summary>
        /// Returns PID's kp member; the argument is not used, and the counterparts below list no
        /// fixed tags and just the kp subscription.
        /// </summary>
        public object Func____89c0d960_b6c2_42ad_bed6_4629b403c7e2(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".kp").Value;
        }

        public ITagProperty[] GetTags89c0d960_b6c2_42ad_bed6_4629b403c7e2()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags89c0d960_b6c2_42ad_bed6_4629b403c7e2()
        {
            return new ITagProperty[] { PID.GetMember(".kp").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's ki member, with the same pairing: no fixed tags and one subscription to
        /// ki.
        /// </summary>
        public object Func____2d8ada14_b9d5_4ac6_9bea_6c88591fdc7b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".ki").Value;
        }

        public ITagProperty[] GetTags2d8ada14_b9d5_4ac6_9bea_6c88591fdc7b()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags2d8ada14_b9d5_4ac6_9bea_6c88591fdc7b()
        {
            return new ITagProperty[] { PID.GetMember(".ki").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's kd member, paired with no fixed tags and one subscription to kd.
        /// </summary>
        public object Func____7372d32d_6662_4baf_8b43_3e760d85e31b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".kd").Value;
        }

        public ITagProperty[] GetTags7372d32d_6662_4baf_8b43_3e760d85e31b()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags7372d32d_6662_4baf_8b43_3e760d85e31b()
        {
            return new ITagProperty[] { PID.GetMember(".kd").GetSubscribedProperty() };
        }

        /// <summary>
        /// Copies element 0 of PIDSim's sp into PID's sp, then resets iAux to 0; the concatenation
        /// builds the member path ".sp[0]".
        /// </summary>
        public void Button2_MouseUp(ILogicalUnit sender)
        {
            PID.GetMember(".sp").Value = PIDSim.GetMember(".sp[" + 0 + "]").Value;
            // With iAux at 0, the function ending in 43b449c6 reports false and the one ending in
            // 3f6efe87 matches only index 0.
            PIDSim.GetMember(".iAux").Value = 0;
        }

        public ITagProperty[] GetTagsf1b99542_f292_4fa0_aea7_9563504403e6()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Subscriptions for the three members Button2 touches, in the same order; a failure leaves
        /// the remaining slots null.
        /// </summary>
        public ITagProperty[] GetScreenTagsf1b99542_f292_4fa0_aea7_9563504403e6()
        {
            ITagProperty[] itagProperties = new ITagProperty[3];
            try
            {
                itagProperties[0] = PID.GetMember(".sp").GetSubscribedProperty();
                itagProperties[1] = PIDSim.GetMember(".sp[" + 0 + "]").GetSubscribedProperty();
                itagProperties[2] = PIDSim.GetMember(".iAux").GetSubscribedProperty();
            }
            catch(Exception e){}
            return itagProperties;
        }

        /// <summary>
        /// Returns PID's outMin, which also sets the lower OV axis in OnOpen and Button3.
        /// </summary>
        public object Func____c1ec2404_582d_4210_9e1a_3ebb35eee4ea(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".outMin").Value;
        }

        public ITagProperty[] GetTagsc1ec2404_582d_4210_9e1a_3ebb35eee4ea()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsc1ec2404_582d_4210_9e1a_3ebb35eee4ea()
        {
            return new ITagProperty[] { PID.GetMember(".outMin").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's outMax, which sets the upper OV axis.
        /// </summary>
        public object Func____d79265b3_4979_4607_ae0b_19c8daf84321(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".outMax").Value;
        }

        public ITagProperty[] GetTagsd79265b3_4979_4607_ae0b_19c8daf84321()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsd79265b3_4979_4607_ae0b_19c8daf84321()
        {
            return new ITagProperty[] { PID.GetMember(".outMax").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's pvMin, which sets the lower pv and sp axes and is the reset value in
        /// Button3.
        /// </summary>
        public object Func____9484109d_b0a9_4c1c_94b1_9b26d0783f0b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".pvMin").Value;
        }

        public ITagProperty[] GetTags9484109d_b0a9_4c1c_94b1_9b26d0783f0b()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags9484109d_b0a9_4c1c_94b1_9b26d0783f0b()
        {
            return new ITagProperty[] { PID.GetMember(".pvMin").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's pvMax, which sets the upper pv and sp axes.
        /// </summary>
        public object Func____c4d36372_4a85_4f2d_b5c5_2dedcf68a50a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".pvMax").Value;
        }

        public ITagProperty[] GetTagsc4d36372_4a85_4f2d_b5c5_2dedcf68a50a()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsc4d36372_4a85_4f2d_b5c5_2dedcf68a50a()
        {
            return new ITagProperty[] { PID.GetMember(".pvMax").GetSubscribedProperty() };
        }

        /// <summary>
        /// Per-item function that hands back the value it receives unchanged, ignoring index; its
        /// counterparts list no tags for any param.
        /// </summary>
        public object Func____0f305f41_8ca7_47b8_acc1_01f47140c40c(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags0f305f41_8ca7_47b8_acc1_01f47140c40c(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags0f305f41_8ca7_47b8_acc1_01f47140c40c(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through: returns val as given, with empty tag lists.
        /// </summary>
        public object Func____f5152090_3c0b_4de7_a359_51d23dc2229c(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTagsf5152090_3c0b_4de7_a359_51d23dc2229c(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsf5152090_3c0b_4de7_a359_51d23dc2229c(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through of val, with empty tag lists.
        /// </summary>
        public object Func____70294c22_f0a7_432b_91eb_cfff16477788(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags70294c22_f0a7_432b_91eb_cfff16477788(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags70294c22_f0a7_432b_91eb_cfff16477788(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through of val, with empty tag lists.
        /// </summary>
        public object Func____87f37651_d56a_4942_93da_1d06c98fd273(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags87f37651_d56a_4942_93da_1d06c98fd273(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags87f37651_d56a_4942_93da_1d06c98fd273(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through of val, with empty tag lists.
        /// </summary>
        public object Func____337a1753_ca47_40e8_837b_9ac92c2beb6d(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags337a1753_ca47_40e8_837b_9ac92c2beb6d(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags337a1753_ca47_40e8_837b_9ac92c2beb6d(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through of val, with empty tag lists.
        /// </summary>
        public object Func____552c277f_8463_4e0b_9d90_2db8806705cb(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags552c277f_8463_4e0b_9d90_2db8806705cb(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags552c277f_8463_4e0b_9d90_2db8806705cb(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through of val, with empty tag lists.
        /// </summary>
        public object Func____370f0419_fe0c_4b8b_8cf5_f61bd2e19d9e(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags370f0419_fe0c_4b8b_8cf5_f61bd2e19d9e(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags370f0419_fe0c_4b8b_8cf5_f61bd2e19d9e(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Same pass-through of val, with empty tag lists.
        /// </summary>
        public object Func____66677b8d_f13b_4fdd_8e42_8d1a9f58443e(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }

        public ITagProperty[] GetTags66677b8d_f13b_4fdd_8e42_8d1a9f58443e(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags66677b8d_f13b_4fdd_8e42_8d1a9f58443e(object param)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// True only for the item whose index equals PIDSim's iAux: after OnOpen or Button1 (iAux
        /// 10) that is index 10, and after Button2 (iAux 0) it is index 0.
        /// </summary>
        public object Func____3f6efe87_6c4e_45a9_9fef_0bf4b862af56(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return index == PIDSim.GetMember(".iAux").Value;
        }

        public ITagProperty[] GetTags3f6efe87_6c4e_45a9_9fef_0bf4b862af56(object param)
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags3f6efe87_6c4e_45a9_9fef_0bf4b862af56(object param)
        {
            ITagProperty[] itagProperties = new ITagProperty[1];
            try{if(param!=null) int.Parse(param.ToString());}catch(Exception e){}
            // The single slot holds the iAux subscription; if GetMember throws, the slot stays
            // null and the array is still returned.
            try{ itagProperties[0] = PIDSim.GetMember(".iAux").GetSubscribedProperty();}catch(Exception e){}
            return itagProperties;
        }

        /// <summary>
        /// Reads element 0 of the argument as an int and returns its remainder by 2, so 37 gives 1
        /// and 36 gives 0; C# keeps the sign, so -3 gives -1.
        /// </summary>
        public object Func____50aa0218_9c8f_4dd3_b6ab_7378b408db9c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return (int)Dynamic_Tag_Var_For_Script[0].ValueScript % 2;
        }

        public ITagProperty[] GetTags50aa0218_9c8f_4dd3_b6ab_7378b408db9c()
        {
            // Its only entry is the property returned for "SECOND;0", matching the single element
            // the function above reads from its argument.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("SECOND;0", true) };
        }

        /// <summary>
        /// This function reads PID and PIDSim not at all, so it lists no screen tags.
        /// </summary>
        public ITagProperty[] GetScreenTags50aa0218_9c8f_4dd3_b6ab_7378b408db9c()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Returns PID's pv member, subscribed through the counterpart below.
        /// </summary>
        public object Func____0aca7a04_13d3_4e91_b63d_0b5fb5722cdd(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".pv").Value;
        }

        public ITagProperty[] GetTags0aca7a04_13d3_4e91_b63d_0b5fb5722cdd()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags0aca7a04_13d3_4e91_b63d_0b5fb5722cdd()
        {
            return new ITagProperty[] { PID.GetMember(".pv").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's OV member, subscribed through the counterpart below.
        /// </summary>
        public object Func____bb745b8a_fcf7_4f04_a914_12d339fad143(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".OV").Value;
        }

        public ITagProperty[] GetTagsbb745b8a_fcf7_4f04_a914_12d339fad143()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsbb745b8a_fcf7_4f04_a914_12d339fad143()
        {
            return new ITagProperty[] { PID.GetMember(".OV").GetSubscribedProperty() };
        }

        /// <summary>
        /// Returns PID's sp member, subscribed through the counterpart below.
        /// </summary>
        public object Func____a8aac21b_6bc6_4150_88a9_a044b61b90a8(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PID.GetMember(".sp").Value;
        }

        public ITagProperty[] GetTagsa8aac21b_6bc6_4150_88a9_a044b61b90a8()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsa8aac21b_6bc6_4150_88a9_a044b61b90a8()
        {
            return new ITagProperty[] { PID.GetMember(".sp").GetSubscribedProperty() };
        }

        /// <summary>
        /// Sets iAux back to 10, the same value OnOpen writes, undoing Button2's reset to 0.
        /// </summary>
        public void Button1_MouseUp(ILogicalUnit sender)
        {
            PIDSim.GetMember(".iAux").Value = 10;
        }

        public ITagProperty[] GetTags0a42b86e_7ab3_42cb_b00f_8d2d48e7b3b5()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags0a42b86e_7ab3_42cb_b00f_8d2d48e7b3b5()
        {
            ITagProperty[] itagProperties = new ITagProperty[1];
            try{ itagProperties[0] = PIDSim.GetMember(".iAux").GetSubscribedProperty();}catch(Exception e){}
            return itagProperties;
        }

        public void Button3_MouseUp(ILogicalUnit sender)
        {
            // Clears errSum and lastPV before pv and sp are moved, so both start from zero.
            PID.GetMember(".errSum").Value = 0;
            PID.GetMember(".lastPV").Value = 0;
            // pvMin is read once and written to both pv and sp; with pvMin 20 both become 20.
            double val = (double)PID.GetMember(".pvMin").Value;
            PID.GetMember(".pv").Value = val;
            PID.GetMember(".sp").Value = val;
            // Reapplies the same 90% / 110% ranges as OnOpen, reading the limits again so any
            // change to pvMin, pvMax, outMin or outMax since opening is picked up.
            Trend1.SetPenMin("PID.pv", PID.GetMember(".pvMin").Value * 0.9);
            Trend1.SetPenMax("PID.pv", PID.GetMember(".pvMax").Value * 1.1);
            Trend1.SetPenMin("PID.sp", PID.GetMember(".pvMin").Value * 0.9);
            Trend1.SetPenMax("PID.sp", PID.GetMember(".pvMax").Value * 1.1);
            Trend1.SetPenMin("PID.OV", PID.GetMember(".outMin").Value * 0.9);
            Trend1.SetPenMax("PID.OV", PID.GetMember(".outMax").Value * 1.1);
        }

        public ITagProperty[] GetTags72f0f8f7_4b58_41e2_811e_faa689eee6a4()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags72f0f8f7_4b58_41e2_811e_faa689eee6a4()
        {
            // Subscriptions for the eight members Button3 reads or writes, in that order; a
            // failing GetMember leaves it and later slots null.
            ITagProperty[] itagProperties = new ITagProperty[8];
            try
            {
                itagProperties[0] = PID.GetMember(".errSum").GetSubscribedProperty();
                itagProperties[1] = PID.GetMember(".lastPV").GetSubscribedProperty();
                itagProperties[2] = PID.GetMember(".pvMin").GetSubscribedProperty();
                itagProperties[3] = PID.GetMember(".pv").GetSubscribedProperty();
                itagProperties[4] = PID.GetMember(".sp").GetSubscribedProperty();
                itagProperties[5] = PID.GetMember(".pvMax").GetSubscribedProperty();
                itagProperties[6] = PID.GetMember(".outMin").GetSubscribedProperty();
                itagProperties[7] = PID.GetMember(".outMax").GetSubscribedProperty();
            }
            catch(Exception e){}
            return itagProperties;
        }

        /// <summary>
        /// True whenever PIDSim's iAux is above 9; for example true at 10 after OnOpen or Button1
        /// and false at 0 after Button2.
        /// </summary>
        public object Func____43b449c6_f2b9_4438_8b63_1e3c1fe61c50(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return PIDSim.GetMember(".iAux").Value > 9;
        }

        public ITagProperty[] GetTags43b449c6_f2b9_4438_8b63_1e3c1fe61c50()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags43b449c6_f2b9_4438_8b63_1e3c1fe61c50()
        {
            return new ITagProperty[] { PIDSim.GetMember(".iAux").GetSubscribedProperty() };
        }

        /// <summary>
        /// Passes the name "Startup" to RunServiceClientHelper.RunServiceClient and does nothing
        /// else.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion
    }
}
