/*
 * Binds a screen document's check box, combo box and label, and keeps one screen tag slot named
 * "hist" that the host can swap, resolve by path and watch through changing/changed events. The
 * Document setter must run first: it stores the window in a static field, so every instance shares
 * the most recently assigned window, and it resolves the three controls by name. When the loader
 * method runs with the box unchecked, it fills the combo from the project's History folder and
 * writes the chosen name into the hist tag. Later selection changes write the newly selected text
 * into the same tag. Dispose releases the controls and clears the shared window.
 */
using System;
using System.Linq;

namespace ValroVo.CustomLogic
{
    public class HistoryCmb : global::Graphics.IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so assigning Document on any instance replaces the window seen by all instances,
        /// and Dispose on any instance clears it for all.
        /// </summary>
        private static global::Graphics.Objects.ScriptObjects.IGWindow m_oWindow;

        public global::Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
        {
            set
            {
                // The casts that follow throw InvalidCastException if a named object exists but
                // has a different control type.
                m_oWindow = value.getWindow();
                m_CheckBox1 = (Graphics.Objects.ScriptObjects.ICheckBox)value.getScriptGraphicObjectByName("CheckBox1");
                m_ComboBox1 = (Graphics.Objects.ScriptObjects.IComboBox)value.getScriptGraphicObjectByName("ComboBox1");
                m_Label1 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }
        static bool IsRunningWeb = false;
        #region Window Logic Section

        /// <summary>
        /// These static members only forward to the shared window, so each one throws
        /// NullReferenceException until Document has been set or after Dispose.
        /// </summary>
        static global::Graphics.Objects.ScriptObjects.IGWindow Window
        {
            get { return m_oWindow; }
        }
        static double Width
        {
            get { return m_oWindow.Width; }
            set { m_oWindow.Width = value; }
        }

        static double Height
        {
            get { return m_oWindow.Height; }
            set { m_oWindow.Height = value; }
        }

        static double Left
        {
            get { return m_oWindow.Left; }
            set { m_oWindow.Left = value; }
        }


        static double Top
        {
            get { return m_oWindow.Top; }
            set { m_oWindow.Top = value; }
        }

        static string Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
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


        #region Graph Objects

        private global::Graphics.Objects.ScriptObjects.ICheckBox m_CheckBox1;
        global::Graphics.Objects.ScriptObjects.ICheckBox CheckBox1
        {
            get { return m_CheckBox1; }
        }

        private global::Graphics.Objects.ScriptObjects.IComboBox m_ComboBox1;
        global::Graphics.Objects.ScriptObjects.IComboBox ComboBox1
        {
            get { return m_ComboBox1; }
        }

        private global::Graphics.Objects.ScriptObjects.ILabel m_Label1;
        global::Graphics.Objects.ScriptObjects.ILabel Label1
        {
            get { return m_Label1; }
        }

        #endregion

        #region Screen Tags

        /// <summary>
        /// Starts as the wrapper's Default instance rather than null, so member access on hist
        /// before the host assigns a tag does not hit a null reference.
        /// </summary>
        private Kernel.Tag.ScriptTagWrapper m_hist = Kernel.Tag.ScriptTagWrapper.Default;
        private Kernel.Tag.ScriptTagWrapper hist
        {
            get { return m_hist; }
            set
            {
                // Only a different _Name counts as a change: a new wrapper carrying the same name
                // is discarded, and no events are raised for it.
                if (m_hist._Name != value._Name)
                {
                    OnScreenTagChanging("hist");
                    m_hist = value;
                    OnScreenTagChanged("hist");
                }
            }
        }

        public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
        {
            // The match ignores case, so "hist", "Hist" and "HIST" all reach the same slot; any
            // other name is silently ignored.
            if (varName.ToUpper() == "HIST")
            {
                hist = tag;
            }

        }

        public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
        {
            if (varName.ToUpper() == "HIST")
            {
                return hist;
            }

            // Callers must handle null for unknown names; getScreenTagValue relies on this to fail
            // into its catch.
            return null;
        }

        /// <summary>
        /// Example: "#hist.Value" splits into ["#hist","Value"], and the '#' is stripped to give
        /// "hist". If the tag's _Name is "Area/Tag1", its last '/' segment gives "Tag1". Appending
        /// the rest yields "Tag1.Value", which is passed to NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] names = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    names = screenTagExpr.Split(new char[] { '.' });
                }
                // An unknown name makes getScreenTag return null, so reading _Name throws, and the
                // catch below turns that into a null result.
                string nmPath = getScreenTag(names[0].Replace('#'.ToString(), ""))._Name.Split(new char[] { '/' }).Last();
                if (names.Length > 1)
                {
                    for (int i = 1; i < names.Length; i++)
                    {
                        nmPath += "." + names[i];
                    }
                }
                return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(nmPath);
            }
            catch { }
            return null;
        }

        #endregion

        #region registation

        /// <summary>
        /// Holds event that should be triggreed whenever the Screen Tag object is about to change
        /// </summary>
        public event global::Graphics.ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Register to be aware of change
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnScreenTagChanging(global::Graphics.ScreenTagChangingHandler handler)
        {
            // Both branches end with exactly one copy of handler, because the else branch first
            // removes any delegate with the same method and target, so registering twice does not
            // fire it twice.
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += new global::Graphics.ScreenTagChangingHandler(handler);
            }
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += new global::Graphics.ScreenTagChangingHandler(handler);
            }
        }

        /// <summary>
        /// Unregister from being aware of changes
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnScreenTagChanging(global::Graphics.ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a snapshot array, so removing entries from the event
                // while looping over it is allowed.
                foreach (var del in ScreenTagChanging.GetInvocationList())
                {
                    // Matching on Method and Target rather than delegate identity lets a newly
                    // created delegate for the same instance method remove the one stored earlier.
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanging -= (global::Graphics.ScreenTagChangingHandler)del;
                    }
                }
            }
        }

        /// <summary>
        /// raise the on screen object changing
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                // Raised before m_hist is replaced, so handlers still see the old tag through
                // getScreenTag.
                ScreenTagChanging(screenTag);
            }
        }

        /// <summary>
        /// Holds event that should be triggreed whenever the Screen Tag object has changed
        /// </summary>
        public event global::Graphics.ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Register to be aware of change
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnScreenTagChanged(global::Graphics.ScreenTagChangedHandler handler)
        {
            // Same replace-then-add rule as RegisterOnScreenTagChanging, so a handler is held at
            // most once.
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += new global::Graphics.ScreenTagChangedHandler(handler);
            }
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += new global::Graphics.ScreenTagChangedHandler(handler);
            }
        }

        /// <summary>
        /// Unregister from being aware of changes
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnScreenTagChanged(global::Graphics.ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (var del in ScreenTagChanged.GetInvocationList())
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanged -= (global::Graphics.ScreenTagChangedHandler)del;
                    }
                }
            }
        }
        /// <summary>
        /// raise the on screen object changed
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                // Raised after assignment, so handlers observe the new tag.
                ScreenTagChanged(screenTag);
            }
        }
        #endregion

        #region IDisposable Members


        /// <summary>
        /// Each control is disposed once and then nulled, so a second Dispose call does nothing for
        /// them; the window is only dropped, not closed.
        /// </summary>
        public void Dispose()
        {
            if (m_CheckBox1 != null)
            {
                m_CheckBox1.Dispose();
                m_CheckBox1 = null;
            }
            if (m_ComboBox1 != null)
            {
                m_ComboBox1.Dispose();
                m_ComboBox1 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        #endregion

        #region Object Methods
        /// <summary>
        /// The checked state acts as a done flag: after the first load the box is set checked, so
        /// later calls skip reloading until something unchecks it.
        /// </summary>
        public void Func____3857dd0d_827f_4517_b109_e068ca13c06d(Kernel.Logic.ILogicalUnit sender)
        {
            if (CheckBox1.IsChecked == false)
            {
                ComboBox1.RemoveAllItems();
                // Lists file names under ProjectPath() plus "\History"; the combo is cleared first
                // so repeated loads do not duplicate entries.
                string[] files = ZentaDex.Libs.SVFile.FindFilesName(ZentaDex.Libs.SVApplications.ProjectPath() + @"\History").ToArray();

                foreach (string file in files)
                {
                    // Example: "Run1.hist" gives an index of 4, so "Run1" is inserted. A name with
                    // no ".hist" gives -1 and one starting with ".hist" gives 0, and both are
                    // skipped.
                    int indx = file.IndexOf(".hist");
                    if (indx > 0)
                    {
                        ComboBox1.InsertItem(file.Substring(0, indx));
                    }
                }
                // Selects the first inserted name and pushes its text into the hist tag's Value so
                // the tag matches what the combo shows.
                ComboBox1.SelectedIndex = 0;
                CheckBox1.IsChecked = true;
                hist.Value = ComboBox1.SelectedText;
            }
        }
        /// <summary>
        /// Each script function is paired with GetTags and GetScreenTags methods carrying the same
        /// suffix. This one reports no plain tags.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTags3857dd0d_827f_4517_b109_e068ca13c06d()
        {
            //no explicit Tags found
            return new Kernel.Tag.ITagProperty[0];
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags3857dd0d_827f_4517_b109_e068ca13c06d()
        {
            // One slot for the hist subscription; if reading it throws, the slot stays null and
            // the array still has length 1.
            Kernel.Tag.ITagProperty[] ret = new Kernel.Tag.ITagProperty[1];
            try
            {
                ret[0] = hist.GetSubscribedProperty();
            }
            catch (Exception)
            {
            }

            return ret;
        }

        /// <summary>
        /// Returns whatever LanguageRuntime.GetValue yields for the key "Check Box"; the tag array
        /// parameter is not read.
        /// </summary>
        public object Func____5b9ce7dc_52fa_404e_a1f6_c8bb8b7a6722(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageEditor.LanguageRuntime.GetValue(@"Check Box");
        }
        public Kernel.Tag.ITagProperty[] GetTags5b9ce7dc_52fa_404e_a1f6_c8bb8b7a6722()
        {
            //no explicit Tags found
            return new Kernel.Tag.ITagProperty[0];
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags5b9ce7dc_52fa_404e_a1f6_c8bb8b7a6722()
        {
            //no explicit Tags found
            return new Kernel.Tag.ITagProperty[0];
        }

        public void ComboBox1_SelectionChanged(Kernel.Logic.ILogicalUnit sender)
        {
            // Writes through the ".Value" member of the tag rather than hist.Value, matching the
            // member subscribed in the paired GetScreenTags method below.
            hist.GetMember(".Value").Value = ComboBox1.SelectedText;
        }
        public Kernel.Tag.ITagProperty[] GetTagsa6a09b5f_3737_456b_8577_994fe8534066()
        {
            //no explicit Tags found
            return new Kernel.Tag.ITagProperty[0];
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsa6a09b5f_3737_456b_8577_994fe8534066()
        {
            // Same single-slot pattern as above, but it subscribes the ".Value" member of hist
            // instead of the whole tag.
            Kernel.Tag.ITagProperty[] ret = new Kernel.Tag.ITagProperty[1];
            try
            {
                ret[0] = hist.GetMember(".Value").GetSubscribedProperty();
            }
            catch (Exception)
            {
            }

            return ret;
        }

        public object Func____d0a2bed2_3b77_4706_877b_76dd943cc453(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Returns the runtime lookup for the key "History Files:"; the parameter is unused
            // here as well.
            return LanguageEditor.LanguageRuntime.GetValue(@"History Files:");
        }
        public Kernel.Tag.ITagProperty[] GetTagsd0a2bed2_3b77_4706_877b_76dd943cc453()
        {
            //no explicit Tags found
            return new Kernel.Tag.ITagProperty[0];
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsd0a2bed2_3b77_4706_877b_76dd943cc453()
        {
            //no explicit Tags found
            return new Kernel.Tag.ITagProperty[0];
        }

        /// <summary>
        /// Passes the fixed name "Startup" to RunServiceClientHelper; the sender argument is not
        /// used.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion

    }
}
