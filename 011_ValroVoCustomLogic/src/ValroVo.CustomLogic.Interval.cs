/*
 * Binds a screen document's named controls (one button, three text boxes, three labels) to fields
 * when Document is set, then offers window helpers, screen-tag event registration and script
 * callbacks for that screen. On Button1 mouse-up it saves an event built from the three text boxes
 * and restarts the "Trigger" engine. The caption functions return strings looked up through
 * LanguageRuntime by fixed keys. Document must be set before any control, window member or Dispose
 * is used, because all of them read the fields it fills.
 */
using System;
using System.Windows;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Web;
using ZentaDex.Libs;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Kernel.AppClient;
using Kernel.Alarm;
using Kernel.Logic;

namespace ValroVo.CustomLogic
{
    public class Interval : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance: setting Document on any instance replaces it,
        /// and Dispose on any instance sets it to null for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;
        private IButton m_Button1;
        private ITextBox m_TextBox1;
        private ITextBox m_TextBox2;
        private ITextBox m_TextBox3;
        private ILabel m_Label1;
        private ILabel m_Label2;
        private ILabel m_Label3;
        public IGDocumentWrapper Document
        {
            set
            {
                // Set the wrapper
                m_oWindow = value.getWindow();
                // Each cast throws InvalidCastException if the named object has another type. A
                // null lookup result stays null, which is why Dispose checks each control before
                // disposing it.
                m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
                m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
                m_TextBox2 = (ITextBox)value.getScriptGraphicObjectByName("TextBox2");
                m_TextBox3 = (ITextBox)value.getScriptGraphicObjectByName("TextBox3");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
            }
        }
        // Properties to access current graphic elements wrapper
        private static IGWindow Window { get { return m_oWindow; } }
        // Window
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        /// <summary>
        /// These wrappers go straight to m_oWindow, so they throw NullReferenceException before
        /// Document is set or after Dispose.
        /// </summary>
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        private static void Maximize() { m_oWindow.Maximize(); }
        private static void Minimize() { m_oWindow.Minimize(); }
        private static void Restore() { m_oWindow.Restore(); }
        private static void Close() { m_oWindow.Close(); }
        private static void Print(string title)
        {
            m_oWindow.Print(title);
        }
        // Other
        private IButton Button1 { get { return m_Button1; } }
        private ITextBox TextBox1 { get { return m_TextBox1; } }
        private ITextBox TextBox2 { get { return m_TextBox2; } }
        private ITextBox TextBox3 { get { return m_TextBox3; } }
        private ILabel Label1 { get { return m_Label1; } }
        private ILabel Label2 { get { return m_Label2; } }
        private ILabel Label3 { get { return m_Label3; } }
        /// <summary>
        /// The body is empty, so the tag passed in is not stored anywhere.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Set screen tag given the name, e.g. "TrendSlider"
        }
        /// <summary>
        /// Returns null for every name. getScreenTagValue calls this, so its lookup always goes
        /// through this result.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            // Get screen tag given the name, e.g. "TrendSlider"
            return null;
        }

        /// <summary>
        /// Get the value of a screen tag
        /// </summary>
        /// <param name="screenTagExpr">e.g. Screen.Slider</param>
        public object getScreenTagValue(string screenTagExpr)
        {
            // Worked example: "Screen.Slider" splits into ["Screen", "Slider"]. "Screen" with any
            // '#' removed is looked up, and the last '/' segment of that tag's _Name is kept. A
            // name "a/Panel" gives "Panel", then ".Slider" is appended to give "Panel.Slider",
            // which goes to NormalizeRuntimeCall.
            try
            {
                string[] exprElements = new string[] { screenTagExpr };
                // Without a '.', the single-element array is used as is, and the loop below adds
                // nothing.
                if (screenTagExpr.Contains('.'))
                {
                    exprElements = screenTagExpr.Split('.');
                }
                // A null tag from getScreenTag makes the _Name access throw. A null screenTagExpr
                // also throws. The empty catch turns every such failure into the null return
                // below.
                string fullName = getScreenTag(exprElements[0].Replace("#", string.Empty))._Name.Split('/').Last();
                if (exprElements.Length > 1)
                {
                    for (int i = 1; i < exprElements.Length; i++)// First part is always Screen(#Tag), therefore skip
                    {
                        fullName += "." + exprElements[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(fullName);
            }
            catch { }
            return null;
        }
        #region Screen Tag Communication
        /// <summary>
        /// Event occurred when a 'Screen' type animation value is needed.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// With no subscribers the handler is added directly. Otherwise any delegate with the same
        /// method and target is removed first, so registering the same handler twice still leaves
        /// it invoked once per raise.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
                return;
            }
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // Unsubscribe
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Matches on Method and Target rather than on delegate equality, and removes
                    // every match. Removing inside the loop is allowed because GetInvocationList
                    // returns a separate array.
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }
        /// <summary>
        /// Passes the screen tag name to all subscribers. The null check makes raising with no
        /// subscribers a no-op.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }
        /// <summary>
        /// Event occurred when a 'Screen' type animation value is set.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Uses the same replace-then-add rule as RegisterOnScreenTagChanging, but for the
        /// ScreenTagChanged event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
                return;
            }
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // Unsubscribe
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    // Uses the same Method and Target match as the ScreenTagChanging unsubscribe.
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #endregion
        /// <summary>
        /// Disposes each control that was found, then clears the shared window reference. Calling
        /// any window helper afterwards throws.
        /// </summary>
        public void Dispose()
        {
            if (Button1 != null) { Button1.Dispose(); }
            if (TextBox1 != null) { TextBox1.Dispose(); }
            if (TextBox2 != null) { TextBox2.Dispose(); }
            if (TextBox3 != null) { TextBox3.Dispose(); }
            if (Label1 != null) { Label1.Dispose(); }
            if (Label2 != null) { Label2.Dispose(); }
            if (Label3 != null) { Label3.Dispose(); }
            m_oWindow = null;
        }
        #region Script Methods
        public void Button1_MouseUp(ILogicalUnit sender)
        {
            // The event is saved from TextBox2, TextBox1 and TextBox3, in that argument order,
            // before the "Trigger" engine is restarted. The texts are passed without checks, so
            // empty boxes give empty strings.
            SVEvent.SaveEvent("newTrg", TextBox2.Text, 2, 0, TextBox1.Text, TextBox3.Text);
            SVApplications.RestartEngine("Trigger");
        }
        /// <summary>
        /// Each caption function returns the LanguageRuntime value for its fixed key and ignores
        /// its argument. Its paired GetTags and GetScreenTags methods return empty arrays, so no
        /// tag properties are listed for it.
        /// </summary>
        public object Func____365b8822_4fd8_453c_8088_63ed39a99f56(ITagProperty[] Dynamic_Tag_Var_For_Script) { return LanguageEditor.LanguageRuntime.GetValue("Insert Interval"); }
        public ITagProperty[] GetTags365b8822_4fd8_453c_8088_63ed39a99f56() { return new ITagProperty[] {  };}
        public ITagProperty[] GetScreenTags365b8822_4fd8_453c_8088_63ed39a99f56() { return new ITagProperty[] { }; }
        public object Func____fccfd205_02a5_46fc_975b_937b8864a4fe(ITagProperty[] Dynamic_Tag_Var_For_Script) { return LanguageEditor.LanguageRuntime.GetValue("Interval Name:"); }
        public ITagProperty[] GetTagsfccfd205_02a5_46fc_975b_937b8864a4fe() { return new ITagProperty[] {  };}
        public ITagProperty[] GetScreenTagsfccfd205_02a5_46fc_975b_937b8864a4fe() { return new ITagProperty[] { }; }
        public object Func____a979f3cd_df85_4096_a1b4_b2e002882c50(ITagProperty[] Dynamic_Tag_Var_For_Script) { return LanguageEditor.LanguageRuntime.GetValue("Interval:"); }
        public ITagProperty[] GetTagsa979f3cd_df85_4096_a1b4_b2e002882c50() { return new ITagProperty[] {  };}
        public ITagProperty[] GetScreenTagsa979f3cd_df85_4096_a1b4_b2e002882c50() { return new ITagProperty[] { }; }
        public object Func____c411d5ff_7f1c_4e43_9ce5_e4a2aa42a1b8(ITagProperty[] Dynamic_Tag_Var_For_Script) { return LanguageEditor.LanguageRuntime.GetValue("Expression:"); }
        public ITagProperty[] GetTagsc411d5ff_7f1c_4e43_9ce5_e4a2aa42a1b8() { return new ITagProperty[] {  };}
        public ITagProperty[] GetScreenTagsc411d5ff_7f1c_4e43_9ce5_e4a2aa42a1b8() { return new ITagProperty[] { }; }
        /// <summary>
        /// On startup this only asks RunServiceClientHelper to run the client with the "Startup"
        /// argument. It sets no fields, so Document must still be set separately.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion
    }
}
