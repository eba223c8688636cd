/*
 * Backs one screen's graphic objects with code. The Document setter looks up the screen's text
 * boxes, lines, symbols and labels by name and caches them. It also stores the screen's window in
 * a static field, which the private window helpers wrap. Method pairs that share a GUID suffix
 * describe dynamic values: the GetTags method names the tag paths to read, and the Func method
 * turns the tag properties it is given, or a LanguageRuntime lookup, into the value shown. The
 * screen-tag change events keep each handler registered once, getScreenTagValue rewrites a dotted
 * screen-tag expression, and Dispose releases every cached object and the window reference.
 */
using System;
using System.Linq;

using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.Alarm;

using Graphics;
using Graphics.Objects.ScriptObjects;
using LanguageEditor;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// The cached object fields and the window field are null until Document is assigned, and null
    /// again after Dispose. Every accessor and window helper below depends on that order.
    /// </summary>
    public class ScrWindTurbine : IDocumentLogic, IDisposable
    {
      #pragma warning disable 0169

        /// <summary>
        /// Because this field is static, all instances share one window reference. The most recent
        /// Document assignment on any instance replaces it, and Dispose on any instance clears it
        /// for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;

        /// <summary>
        /// These fields hold the screen objects resolved once by the Document setter. The Dispose
        /// method later disposes each one and sets it back to null.
        /// </summary>
        private  ITextBox m_TextBox1;
        private  ILine m_Line1;
        private  ITextBox m_TextBox2;
        private  ILine m_Line2;
        private  ITextBox m_TextBox3;
        private  ILine m_Line3;
        private  ITextBox m_TextBox4;
        private  ILabel m_Label1;
        private  ILine m_Line4;
        private  ISymbol m_Symbol7;
        private  ISymbol m_Symbol8;
        private  ISymbol m_Symbol21;
        private  ISymbol m_Symbol22;
        private  ISymbol m_Symbol9;
        private  ISymbol m_Symbol10;
        private  ISymbol m_Symbol1;
        private  ISymbol m_Symbol2;
        private  ISymbol m_Symbol3;
        private  ILabel m_Label8;
        private  ILabel m_Label4;
        private  ILabel m_Label2;
        private  ILabel m_Label3;
        private  ILabel m_Label5;
        private  ILabel m_Label6;
        private  ILabel m_Label9;
        private  ILabel m_Label10;
        private  ILabel m_Label11;
        private  ILabel m_Label12;


        #region Document
        /// <summary>
        /// The property is write-only. Assigning it is the single step that fills the static window
        /// reference and every cached object field, so it must come before any accessor or window
        /// helper is used.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {

                // The window is captured before the objects so the window helpers work even if a
                // later cast throws partway through the lookups.
                m_oWindow = value.getWindow();


                // Each lookup uses a plain cast. An object of another type throws
                // InvalidCastException and stops the remaining assignments, while a null result is
                // stored as null, which the null checks in Dispose tolerate.
                m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
                m_Line1 = (ILine)value.getScriptGraphicObjectByName("Line1");
                m_TextBox2 = (ITextBox)value.getScriptGraphicObjectByName("TextBox2");
                m_Line2 = (ILine)value.getScriptGraphicObjectByName("Line2");
                m_TextBox3 = (ITextBox)value.getScriptGraphicObjectByName("TextBox3");
                m_Line3 = (ILine)value.getScriptGraphicObjectByName("Line3");
                m_TextBox4 = (ITextBox)value.getScriptGraphicObjectByName("TextBox4");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Line4 = (ILine)value.getScriptGraphicObjectByName("Line4");
                m_Symbol7 = (ISymbol)value.getScriptGraphicObjectByName("Symbol7");
                m_Symbol8 = (ISymbol)value.getScriptGraphicObjectByName("Symbol8");
                m_Symbol21 = (ISymbol)value.getScriptGraphicObjectByName("Symbol21");
                m_Symbol22 = (ISymbol)value.getScriptGraphicObjectByName("Symbol22");
                m_Symbol9 = (ISymbol)value.getScriptGraphicObjectByName("Symbol9");
                m_Symbol10 = (ISymbol)value.getScriptGraphicObjectByName("Symbol10");
                m_Symbol1 = (ISymbol)value.getScriptGraphicObjectByName("Symbol1");
                m_Symbol2 = (ISymbol)value.getScriptGraphicObjectByName("Symbol2");
                m_Symbol3 = (ISymbol)value.getScriptGraphicObjectByName("Symbol3");
                m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
                m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
                m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
                m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
                m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
                m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
            }
        }
        #endregion


        #region Window functions

        /// <summary>
        /// Every window helper reads the static field directly. Each one throws
        /// NullReferenceException if Document was never set or if Dispose has already cleared the
        /// field.
        /// </summary>
        private static IGWindow Window
        {
            get { return m_oWindow; }
        }

        /// <summary>
        /// Width, Height, Left and Top pass values straight to and from the window. No clamping or
        /// validation happens here.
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
        /// <summary>
        /// Title reads and writes the window's caption through the same shared static reference.
        /// </summary>
        private static string Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
        }

        /// <summary>
        /// Maximize, Minimize and Restore forward the call to the shared window with no state kept
        /// on this side.
        /// </summary>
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
        /// <summary>
        /// Close only forwards to the window. The cached references are released by Dispose, not
        /// here.
        /// </summary>
        private static void Close()
        {
            m_oWindow.Close();
        }
        /// <summary>
        /// The given title is passed unchanged to the window's Print call.
        /// </summary>
        private static void Print(String title)
        {
            m_oWindow.Print(title);
        }

        #endregion

        #region Objects


        /// <summary>
        /// The object accessors return the cached fields as they stand. Each one yields null before
        /// Document is set, after Dispose, or when the named object was not found.
        /// </summary>
        private ITextBox TextBox1
        {
            get {return m_TextBox1; }
        }

        private ILine Line1
        {
            get {return m_Line1; }
        }

        private ITextBox TextBox2
        {
            get {return m_TextBox2; }
        }

        private ILine Line2
        {
            get {return m_Line2; }
        }

        private ITextBox TextBox3
        {
            get {return m_TextBox3; }
        }

        private ILine Line3
        {
            get {return m_Line3; }
        }

        private ITextBox TextBox4
        {
            get {return m_TextBox4; }
        }

        private ILabel Label1
        {
            get {return m_Label1; }
        }

        private ILine Line4
        {
            get {return m_Line4; }
        }

        private ISymbol Symbol7
        {
            get {return m_Symbol7; }
        }

        private ISymbol Symbol8
        {
            get {return m_Symbol8; }
        }

        private ISymbol Symbol21
        {
            get {return m_Symbol21; }
        }

        private ISymbol Symbol22
        {
            get {return m_Symbol22; }
        }

        private ISymbol Symbol9
        {
            get {return m_Symbol9; }
        }

        private ISymbol Symbol10
        {
            get {return m_Symbol10; }
        }

        private ISymbol Symbol1
        {
            get {return m_Symbol1; }
        }

        private ISymbol Symbol2
        {
            get {return m_Symbol2; }
        }

        private ISymbol Symbol3
        {
            get {return m_Symbol3; }
        }

        private ILabel Label8
        {
            get {return m_Label8; }
        }

        private ILabel Label4
        {
            get {return m_Label4; }
        }

        private ILabel Label2
        {
            get {return m_Label2; }
        }

        private ILabel Label3
        {
            get {return m_Label3; }
        }

        private ILabel Label5
        {
            get {return m_Label5; }
        }

        private ILabel Label6
        {
            get {return m_Label6; }
        }

        private ILabel Label9
        {
            get {return m_Label9; }
        }

        private ILabel Label10
        {
            get {return m_Label10; }
        }

        private ILabel Label11
        {
            get {return m_Label11; }
        }

        private ILabel Label12
        {
            get {return m_Label12; }
        }

        #endregion


        /// <summary>
        /// The arguments are ignored, so assigning a screen tag through this method has no effect
        /// on later lookups.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            //no impl
        }

        /// <summary>
        /// Returns null for every name. getScreenTagValue relies on its catch block to turn that
        /// into a null result instead of an exception.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
           //no impl
            return null;
        }

        /// <summary>
        /// Splits the expression on dots, resolves the first segment as a screen tag, and rebuilds
        /// the path from that tag's short name. Any exception, including a null input or an
        /// unresolved tag, makes the method return null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr){
            try
            {
                // The array starts with the whole expression so that an expression without a dot
                // still has exactly one segment to resolve.
                string[] spl = new string[]{screenTagExpr};
                if (screenTagExpr.Contains('.'))
                {
                    spl = screenTagExpr.Split('.');
                }
                // The '#' characters are removed before lookup. Only the part after the last '/'
                // in the tag's _Name is kept. Example: "#Speed.Value" looks up "Speed", and if
                // that tag's name is "Area/Speed", the result starts as "Speed".
                string strTmp = getScreenTag(spl[0].Replace("#", ""))._Name.Split('/').Last();

                if (spl.Length > 1)
                {
                    // The remaining segments are joined back on with dots. Continuing the example,
                    // "Speed" plus "Value" gives "Speed.Value"; an expression with no dot skips
                    // this loop.
                    for (int i = 1; i < spl.Length; ++i)
                    {
                        strTmp += "." + spl[i];
                    }
                }

                // The rebuilt path is handed to ScreenTagItem.NormalizeRuntimeCall, and whatever
                // that returns is the method's result.
                return ScreenTagItem.NormalizeRuntimeCall(strTmp);

            }catch{
            }

            // This is reached only after the catch swallows an exception, so callers cannot tell a
            // failed parse from a tag that evaluates to null.
            return null;
        }
		
		/// <summary>
		/// Subscribers are managed through RegisterOnScreenTagChanging and
		/// UnregisterOnScreenTagChanging, which keep each handler in the list once.
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// If the event already has subscribers, any existing entry with the same method and target
        /// is removed before adding. Registering the same handler twice therefore leaves one entry,
        /// not two.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
            }
            else
            {
                // Removing first is what prevents duplicates. Without it, each repeated call would
                // add another copy and the handler would run once per registration.
                this.UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }

        /// <summary>
        /// Matches by Method and Target rather than by delegate identity. A new delegate wrapping
        /// the same method on the same object still removes the stored entry.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing entries from the event
                // inside this loop does not disturb the iteration. Every match is removed, not
                // just the first.
                foreach (var h in ScreenTagChanging.GetInvocationList())
                {
                    if (h.Method == handler.Method && h.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)h;
                    }
                }
            }
        }

        /// <summary>
        /// The null check avoids a NullReferenceException when nothing is subscribed. Handlers run
        /// in registration order with the given tag name.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        /// <summary>
        /// ScreenTagChanged mirrors ScreenTagChanging: the same single-registration rule, the same
        /// removal by method and target, and the same null-guarded raise.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Like the Changing variant, this removes any matching entry before adding, so repeated
        /// registration keeps exactly one copy.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }

        /// <summary>
        /// Removes every invocation entry whose method and target equal the given handler's. If
        /// nothing is subscribed, it returns without doing anything.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (var h in ScreenTagChanged.GetInvocationList())
                {
                    if (h.Method == handler.Method && h.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)h;
                    }
                }
            }
        }

        /// <summary>
        /// The event is raised only when at least one handler is subscribed.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }



        #region IDisposable Members

        /// <summary>
        /// Each object is disposed and its field nulled behind a null check. A second call to
        /// Dispose, or a call when some objects were never found, therefore skips those fields
        /// instead of throwing.
        /// </summary>
        public void Dispose()
        {
          
            if (m_TextBox1 != null)
            {
                m_TextBox1.Dispose();
                m_TextBox1 = null;
            }
            if (m_Line1 != null)
            {
                m_Line1.Dispose();
                m_Line1 = null;
            }
            if (m_TextBox2 != null)
            {
                m_TextBox2.Dispose();
                m_TextBox2 = null;
            }
            if (m_Line2 != null)
            {
                m_Line2.Dispose();
                m_Line2 = null;
            }
            if (m_TextBox3 != null)
            {
                m_TextBox3.Dispose();
                m_TextBox3 = null;
            }
            if (m_Line3 != null)
            {
                m_Line3.Dispose();
                m_Line3 = null;
            }
            if (m_TextBox4 != null)
            {
                m_TextBox4.Dispose();
                m_TextBox4 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_Line4 != null)
            {
                m_Line4.Dispose();
                m_Line4 = null;
            }
            if (m_Symbol7 != null)
            {
                m_Symbol7.Dispose();
                m_Symbol7 = null;
            }
            if (m_Symbol8 != null)
            {
                m_Symbol8.Dispose();
                m_Symbol8 = null;
            }
            if (m_Symbol21 != null)
            {
                m_Symbol21.Dispose();
                m_Symbol21 = null;
            }
            if (m_Symbol22 != null)
            {
                m_Symbol22.Dispose();
                m_Symbol22 = null;
            }
            if (m_Symbol9 != null)
            {
                m_Symbol9.Dispose();
                m_Symbol9 = null;
            }
            if (m_Symbol10 != null)
            {
                m_Symbol10.Dispose();
                m_Symbol10 = null;
            }
            if (m_Symbol1 != null)
            {
                m_Symbol1.Dispose();
                m_Symbol1 = null;
            }
            if (m_Symbol2 != null)
            {
                m_Symbol2.Dispose();
                m_Symbol2 = null;
            }
            if (m_Symbol3 != null)
            {
                m_Symbol3.Dispose();
                m_Symbol3 = null;
            }
            if (m_Label8 != null)
            {
                m_Label8.Dispose();
                m_Label8 = null;
            }
            if (m_Label4 != null)
            {
                m_Label4.Dispose();
                m_Label4 = null;
            }
            if (m_Label2 != null)
            {
                m_Label2.Dispose();
                m_Label2 = null;
            }
            if (m_Label3 != null)
            {
                m_Label3.Dispose();
                m_Label3 = null;
            }
            if (m_Label5 != null)
            {
                m_Label5.Dispose();
                m_Label5 = null;
            }
            if (m_Label6 != null)
            {
                m_Label6.Dispose();
                m_Label6 = null;
            }
            if (m_Label9 != null)
            {
                m_Label9.Dispose();
                m_Label9 = null;
            }
            if (m_Label10 != null)
            {
                m_Label10.Dispose();
                m_Label10 = null;
            }
            if (m_Label11 != null)
            {
                m_Label11.Dispose();
                m_Label11 = null;
            }
            if (m_Label12 != null)
            {
                m_Label12.Dispose();
                m_Label12 = null;
            }

            // The window is only released, not disposed. Because the field is static, this also
            // cuts off the window helpers for every other instance.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }


        /// <summary>
        /// Returns the ValueScript of the first tag property it receives. The array must hold at
        /// least one entry, or indexing throws IndexOutOfRangeException; the matching GetTags
        /// method builds exactly one.
        /// </summary>
        public object Func____1e3df558_fc70_4e9c_91ee_5f12603aef94(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags1e3df558_fc70_4e9c_91ee_5f12603aef94()
        {
            // The index is formatted into the path, giving "DT_TURBINE.PowerTurbine[3];0". The
            // sibling pairs below use indexes 2, 1 and 0 in the same form.
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.PowerTurbine[" + 3.ToString() + "];0", true)};
        }
        /// <summary>
        /// Returns an empty array because this value reads no screen tags. Each GetScreenTags
        /// method in the file does the same.
        /// </summary>
        public ITagProperty[] GetScreenTags1e3df558_fc70_4e9c_91ee_5f12603aef94()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Returns the first tag's ValueScript, as the pair ending in 1e3df558 does, but for
        /// turbine index 2.
        /// </summary>
        public object Func____da4bf293_81a8_4c91_9aac_49f640478045(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsda4bf293_81a8_4c91_9aac_49f640478045()
        {
            // Builds "DT_TURBINE.PowerTurbine[2];0" as the single tag for this pair.
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.PowerTurbine[" + 2.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTagsda4bf293_81a8_4c91_9aac_49f640478045()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Returns the first tag's ValueScript for the pair that reads turbine index 1.
        /// </summary>
        public object Func____cd74abf8_367b_45ac_8a40_09312fce03bd(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagscd74abf8_367b_45ac_8a40_09312fce03bd()
        {
            // Builds "DT_TURBINE.PowerTurbine[1];0" as the single tag for this pair.
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.PowerTurbine[" + 1.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTagscd74abf8_367b_45ac_8a40_09312fce03bd()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Returns the first tag's ValueScript for the pair that reads turbine index 0.
        /// </summary>
        public object Func____61001cde_fbc3_4121_b5a4_3f46c293b377(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags61001cde_fbc3_4121_b5a4_3f46c293b377()
        {
            // Builds "DT_TURBINE.PowerTurbine[0];0", the lowest index among the four PowerTurbine
            // pairs.
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.PowerTurbine[" + 0.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTags61001cde_fbc3_4121_b5a4_3f46c293b377()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Ignores the tag array and returns the LanguageRuntime value for the literal key "Eolic
        /// Energy". This is why its GetTags method returns an empty array.
        /// </summary>
        public object Func____20bdfd91_8d44_486c_a95b_b20dcdecb608(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Eolic Energy");
        }

        public ITagProperty[] GetTags20bdfd91_8d44_486c_a95b_b20dcdecb608()
        {
            return new ITagProperty[]{};
        }
        public ITagProperty[] GetScreenTags20bdfd91_8d44_486c_a95b_b20dcdecb608()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Returns the first tag's ValueScript. This pair and the next three all read the same tag.
        /// </summary>
        public object Func____80bd32ec_a817_4bb1_914f_28f2b6e86397(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags80bd32ec_a817_4bb1_914f_28f2b6e86397()
        {
            // Builds "VT_INT4[24];0". The pairs ending in 90dbb0f2, 9875aa08 and b0066ec7 build
            // the identical path, so all four show the same value.
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("VT_INT4[" + 24.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTags80bd32ec_a817_4bb1_914f_28f2b6e86397()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Reads the first tag's ValueScript, the same VT_INT4 element as the previous pair.
        /// </summary>
        public object Func____90dbb0f2_880a_4a09_a686_f1925fb3bc14(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags90dbb0f2_880a_4a09_a686_f1925fb3bc14()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("VT_INT4[" + 24.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTags90dbb0f2_880a_4a09_a686_f1925fb3bc14()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Reads the first tag's ValueScript, the same VT_INT4 element as the previous pair.
        /// </summary>
        public object Func____9875aa08_65e2_4f00_99ac_a28adcd1c671(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags9875aa08_65e2_4f00_99ac_a28adcd1c671()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("VT_INT4[" + 24.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTags9875aa08_65e2_4f00_99ac_a28adcd1c671()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Reads the first tag's ValueScript, the last of the four pairs bound to element 24 of
        /// VT_INT4.
        /// </summary>
        public object Func____b0066ec7_432f_4993_a3f8_a613667acc22(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsb0066ec7_432f_4993_a3f8_a613667acc22()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("VT_INT4[" + 24.ToString() + "];0", true)};
        }
        public ITagProperty[] GetScreenTagsb0066ec7_432f_4993_a3f8_a613667acc22()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// The LanguageRuntime key includes its trailing space, so any matching entry must carry
        /// that space as well.
        /// </summary>
        public object Func____d68927a2_6735_4b55_8fc3_9e32845646dd(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Wind Park ");
        }

        public ITagProperty[] GetTagsd68927a2_6735_4b55_8fc3_9e32845646dd()
        {
            return new ITagProperty[]{};
        }
        public ITagProperty[] GetScreenTagsd68927a2_6735_4b55_8fc3_9e32845646dd()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Wraps the tag value in a fixed prefix and unit. For example, a value of 12 gives "Wind
        /// Speed: 12 mph". A null ValueScript concatenates as empty, giving "Wind Speed:  mph".
        /// </summary>
        public object Func____0276b3ee_cdb0_4d79_814a_9de568d7fcfb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return "Wind Speed: " + Dynamic_Tag_Var_For_Script[0].ValueScript + " mph";
        }

        public ITagProperty[] GetTags0276b3ee_cdb0_4d79_814a_9de568d7fcfb()
        {
            // The single tag is "DT_TURBINE.WindSpeed;0", which is element 0 of the array the Func
            // method reads.
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.WindSpeed;0", true)};
        }
        public ITagProperty[] GetScreenTags0276b3ee_cdb0_4d79_814a_9de568d7fcfb()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// This pair and the next three all return the LanguageRuntime value for "KWH" and take no
        /// tags, so they always yield the same text.
        /// </summary>
        public object Func____661b453d_ba73_4ac2_b300_c6839c9a61ec(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("KWH");
        }

        public ITagProperty[] GetTags661b453d_ba73_4ac2_b300_c6839c9a61ec()
        {
            return new ITagProperty[]{};
        }
        public ITagProperty[] GetScreenTags661b453d_ba73_4ac2_b300_c6839c9a61ec()
        {
            return new ITagProperty[]{};
        }
        public object Func____b88270f8_1a76_4ebc_b55a_a81a5b8e1212(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("KWH");
        }

        public ITagProperty[] GetTagsb88270f8_1a76_4ebc_b55a_a81a5b8e1212()
        {
            return new ITagProperty[]{};
        }
        public ITagProperty[] GetScreenTagsb88270f8_1a76_4ebc_b55a_a81a5b8e1212()
        {
            return new ITagProperty[]{};
        }
        public object Func____a4c1fe0b_86aa_4ddb_956d_860b4300eb5a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("KWH");
        }

        public ITagProperty[] GetTagsa4c1fe0b_86aa_4ddb_956d_860b4300eb5a()
        {
            return new ITagProperty[]{};
        }
        public ITagProperty[] GetScreenTagsa4c1fe0b_86aa_4ddb_956d_860b4300eb5a()
        {
            return new ITagProperty[]{};
        }
        public object Func____6fe39528_a805_484c_91a5_bfe9c4c6781b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("KWH");
        }

        public ITagProperty[] GetTags6fe39528_a805_484c_91a5_bfe9c4c6781b()
        {
            return new ITagProperty[]{};
        }
        public ITagProperty[] GetScreenTags6fe39528_a805_484c_91a5_bfe9c4c6781b()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// The label text keeps two spaces after the colon. For example, a value of 5 gives
        /// "Turbines Online:  5".
        /// </summary>
        public object Func____ca5ee768_3dbf_4f56_9371_165197646333(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return "Turbines Online:  " + Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsca5ee768_3dbf_4f56_9371_165197646333()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.TurbinesOnline;0", true)};
        }
        public ITagProperty[] GetScreenTagsca5ee768_3dbf_4f56_9371_165197646333()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Same format as the online count, using the TurbinesOffline tag. For example, a value of
        /// 2 gives "Turbines Offline:  2".
        /// </summary>
        public object Func____58796a59_455d_40da_a40b_727ae9dbfa11(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return "Turbines Offline:  " + Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags58796a59_455d_40da_a40b_727ae9dbfa11()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.TurbinesOffline;0", true)};
        }
        public ITagProperty[] GetScreenTags58796a59_455d_40da_a40b_727ae9dbfa11()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Same format, using the tag spelled TurbinesStandBy. The path string must keep that
        /// capitalization to match.
        /// </summary>
        public object Func____f98fcec8_7204_41b2_b31e_0e29968812bf(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return "Turbines Standby:  " + Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsf98fcec8_7204_41b2_b31e_0e29968812bf()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.TurbinesStandBy;0", true)};
        }
        public ITagProperty[] GetScreenTagsf98fcec8_7204_41b2_b31e_0e29968812bf()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// Adds a prefix and the " KWH" suffix around the value. For example, a value of 350 gives
        /// "Current Power Output: 350 KWH".
        /// </summary>
        public object Func____f49bd69a_35e7_48b0_ab20_32299bd3081a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return "Current Power Output: " + Dynamic_Tag_Var_For_Script[0].ValueScript + " KWH";
        }

        public ITagProperty[] GetTagsf49bd69a_35e7_48b0_ab20_32299bd3081a()
        {
            return new ITagProperty[]{ ViewerTagManager.GetTagProperty("DT_TURBINE.CurrentPowerOutput;0", true)};
        }
        public ITagProperty[] GetScreenTagsf49bd69a_35e7_48b0_ab20_32299bd3081a()
        {
            return new ITagProperty[]{};
        }
        /// <summary>
        /// The sender is not used. The call only passes the fixed name "Startup" to
        /// RunServiceClientHelper.RunServiceClient.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion
    }
}
