/*
 * Display logic for a screen that lists machine rows in a multi-tag viewer, with a label and two
 * buttons. The Document setter must run first: it resolves the named graphic objects and stores
 * the window in a static field, which the window helpers, event handlers and Dispose then use.
 * Each row is bound to members of the MACHINES[i] tag array through pairs of methods with the same
 * suffix: a GetTags method builds the ITagProperty array for a row index, and its Func method
 * turns those tags or the incoming value into display text. Button1 fills twelve rows of sample
 * data, Button2 toggles a viewer column, and a per-row handler flips a machine between running and
 * stopped and sets its health. Handlers for the screen-tag events are kept to at most one entry
 * per method and target.
 */
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Linq;

namespace ValroVo.CustomLogic
{
    public class MTV_Machines : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every instance of this class shares one window reference: setting Document on
        /// any instance replaces it, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;


        #region Document ------------------------------

        /// <summary>
        /// Write-only wiring point that must be called before any window helper, event handler or
        /// control property is used, because these all read the fields set here.
        /// </summary>
        public IGDocumentWrapper Document { set {
            // Captures the hosting window so the static Width, Height, Left, Top, Title and the
            // Maximize/Close helpers have a target.
            m_oWindow = value.getWindow();

              // Each lookup is by the object's name in the document and uses a direct cast, so an
              // object of another type raises InvalidCastException here, while a null lookup
              // result leaves the field null.
              m_MultiTagViewer1 = (IMultitagViewer)value.getScriptGraphicObjectByName("MultiTagViewer1");
              m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
              m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
              m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
            } }




        #endregion ------------------------------

        #region Window ------------------------------

        /// <summary>
        /// Static window helpers that forward straight to the stored window; they throw if Document
        /// has not been set or after Dispose has cleared the window.
        /// </summary>
        private static IGWindow Window { get { return m_oWindow; } }
        private static bool IsRunningWeb;



        /// <summary>
        /// Each property reads or writes the window's own value on every access, so nothing is
        /// cached here.
        /// </summary>
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }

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
        #endregion ------------------------------

        #region Controls ------------------------------

        /// <summary>
        /// Viewer that shows the machine rows; Button2_MouseUp hides or shows one of its columns.
        /// </summary>
        private IMultitagViewer m_MultiTagViewer1;

        #region GraphicObjects ------------------------------


        #region MultiTagViewer1 ------------------------------

        /// <summary>
        /// Read-only accessors over the fields filled by the Document setter; they return null
        /// before that setter runs and after Dispose.
        /// </summary>
        private IMultitagViewer MultiTagViewer1 {
            get {
                return m_MultiTagViewer1;
            }
        }

        #endregion ------------------------------

        #endregion ------------------------------

        private ILabel m_Label1;

        #region GraphicObjects ------------------------------


        #region Label1 ------------------------------

        private ILabel Label1 {
            get {
                return m_Label1;
            }
        }

        #endregion ------------------------------

        #endregion ------------------------------

        /// <summary>
        /// Button fields; their click logic lives in Button1_MouseUp and Button2_MouseUp near the
        /// end of the class.
        /// </summary>
        private IButton m_Button1;
        private IButton m_Button2;

        #region GraphicObjects ------------------------------


        #region Button1 ------------------------------

        private IButton Button1 {
            get {
                return m_Button1;
            }
        }

        #endregion ------------------------------

        #region Button2 ------------------------------

        private IButton Button2 {
            get {
                return m_Button2;
            }
        }

        #endregion ------------------------------

        #endregion ------------------------------

        #endregion ------------------------------

        #region Drawing object dinamic logic ------------------------------

        /// <summary>
        /// Screen tags are not stored by this class: the setter ignores its input and getScreenTag
        /// returns null for any name.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {

        }
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Registration replaces rather than stacks: when the event already has subscribers, every
        /// earlier entry with the same method and target is removed before the handler is added, so
        /// registering one handler twice leaves a single subscription.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // With no subscribers there is nothing to remove, so the handler is added and the
            // method returns early.
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
                return;
            }

            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }
        /// <summary>
        /// Matches on both Method and Target, so a delegate of the same method bound to another
        /// object instance stays subscribed.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing handlers from the event
                // inside this loop does not change the sequence being iterated.
                foreach (Delegate existingHandler in ScreenTagChanging.GetInvocationList())
                {
                    if (existingHandler.Method == handler.Method &&
                         existingHandler.Target == handler.Target)
                        ScreenTagChanging -= (ScreenTagChangingHandler)existingHandler;
                }
            }
        }
        /// <summary>
        /// Raises ScreenTagChanging only when at least one handler is subscribed, since invoking a
        /// null event field would throw.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }
        /// <summary>
        /// Uses the same at-most-once registration and method-plus-target removal as
        /// ScreenTagChanging.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;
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
                foreach (Delegate existingHandler in ScreenTagChanged.GetInvocationList())
                {
                    if (existingHandler.Method == handler.Method &&
                         existingHandler.Target == handler.Target)
                        ScreenTagChanged -= (ScreenTagChangedHandler)existingHandler;
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
        /// <summary>
        /// Maps a screen-tag expression to a runtime tag path and hands it to
        /// ScreenTagItem.NormalizeRuntimeCall; any exception along the way is swallowed and the
        /// method returns null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // An expression without a dot is treated as a single segment, so tagexprs[0] is
                // always the screen-tag name.
                string[] tagexprs = new string[] { screenTagExpr };
                // For example "#Tank.Level.Max" splits into "#Tank", "Level" and "Max".
                if (screenTagExpr.Contains('.'))
                {
                    tagexprs = screenTagExpr.Split('.');
                }

                // Drops every '#' from the first segment, looks up that screen tag, and keeps only
                // the text after the last '/' in its _Name, so a name such as "Area/Tank1" gives
                // "Tank1".
                string runtimetagname = getScreenTag(tagexprs[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                // Appends the remaining segments back with dots, so the example becomes
                // "Tank1.Level.Max".
                if (tagexprs.Length > 1)
                {
                    for (int i = 1; i < tagexprs.Length; i++)
                    {
                        runtimetagname = runtimetagname + '.' + tagexprs[i];
                    }
                }

                return ScreenTagItem.NormalizeRuntimeCall(runtimetagname);

            }
            catch (Exception) { }


            // Reached only after an exception was caught above.
            return null;
        }
        /// <summary>
        /// Disposes each resolved control and nulls its field, so a second Dispose skips them; the
        /// window is only dereferenced, not closed or disposed.
        /// </summary>
        public void Dispose()
        {

            if (m_MultiTagViewer1 != null)
            {
                m_MultiTagViewer1.Dispose();
                m_MultiTagViewer1 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_Button1 != null)
            {
                m_Button1.Dispose();
                m_Button1 = null;
            }
            if (m_Button2 != null)
            {
                m_Button2.Dispose();
                m_Button2 = null;
            }
            // Because m_oWindow is static, clearing it here also removes the window from every
            // other instance of this class.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        public object Func____27224e7e_09bd_4e01_a41b_8a4aadaf6910(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        /// <summary>
        /// An empty array, not null, so callers can iterate the result without a null check.
        /// </summary>
        public ITagProperty[] GetTags27224e7e_09bd_4e01_a41b_8a4aadaf6910(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags27224e7e_09bd_4e01_a41b_8a4aadaf6910(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____763f97f5_6208_451b_82eb_3c6ed018f483(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags763f97f5_6208_451b_82eb_3c6ed018f483(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags763f97f5_6208_451b_82eb_3c6ed018f483(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____66fa1eb6_72a2_4084_a375_08ce65a38958(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags66fa1eb6_72a2_4084_a375_08ce65a38958(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags66fa1eb6_72a2_4084_a375_08ce65a38958(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____3bd4f422_e524_4d8a_b565_b4358e705cd2(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags3bd4f422_e524_4d8a_b565_b4358e705cd2(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags3bd4f422_e524_4d8a_b565_b4358e705cd2(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____d2668855_46ae_4859_9484_16774a67a24f(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTagsd2668855_46ae_4859_9484_16774a67a24f(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsd2668855_46ae_4859_9484_16774a67a24f(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____0d67b8bb_a35d_47cb_a101_31fe0d3608c4(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags0d67b8bb_a35d_47cb_a101_31fe0d3608c4(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags0d67b8bb_a35d_47cb_a101_31fe0d3608c4(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____21ff493c_6642_4a39_8ee6_53d530084097(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags21ff493c_6642_4a39_8ee6_53d530084097(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags21ff493c_6642_4a39_8ee6_53d530084097(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____61cb20e9_b16e_4510_b05e_e7485d2c0fdc(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags61cb20e9_b16e_4510_b05e_e7485d2c0fdc(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags61cb20e9_b16e_4510_b05e_e7485d2c0fdc(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____7146d169_1fa8_4975_89a3_393f626372cb(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags7146d169_1fa8_4975_89a3_393f626372cb(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags7146d169_1fa8_4975_89a3_393f626372cb(object param)
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Shows "On" when the row's isRunning tag, supplied as the first element by the GetTags
        /// method with the same suffix, equals true, and "Off" for any other value.
        /// </summary>
        public object Func____498576d9_7642_48d2_b290_d874fbeb680a(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            // The incoming val is ignored and replaced; the array must have at least one element
            // or indexing it throws.
            val = Dynamic_Tag_Var_For_Script[0].ValueScript == (ScriptVar)true ? "On" : "Off";
            return val;
        }
        /// <summary>
        /// Builds the one-tag list for a row: param carries the row index, for example "3" gives
        /// the tag path "MACHINES[3].isRunning;0".
        /// </summary>
        public ITagProperty[] GetTags498576d9_7642_48d2_b290_d874fbeb680a(object param)
        {
            // Sized to one slot before the lookup, so the array keeps length 1 even when the
            // lookup throws and tags[0] stays null.
            ITagProperty[] tags = new ITagProperty[0 + 1];
            try
            {
                // Defaults to row 0 when param is null or does not parse as an int, since a parse
                // failure is caught by the inner try and leaves i unchanged.
                int i = 0;
                try
                {
                    if (param != null) { i = int.Parse(param.ToString()); }
                }
                catch (Exception ex) { }
                // The ";0" suffix and the true argument are part of the tag-path convention passed
                // to ViewerTagManager and are kept the same in every lookup in this class.
                tags[0] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].isRunning;0", true);

            }
            catch (Exception ex)
            {

            }
            return tags;
        }
        public ITagProperty[] GetScreenTags498576d9_7642_48d2_b290_d874fbeb680a(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____05002580_12e8_4857_97a1_42b8ffec7f79(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags05002580_12e8_4857_97a1_42b8ffec7f79(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags05002580_12e8_4857_97a1_42b8ffec7f79(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____6e6bbe9d_0b93_4016_be08_ed3145fec210(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags6e6bbe9d_0b93_4016_be08_ed3145fec210(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags6e6bbe9d_0b93_4016_be08_ed3145fec210(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____9cede864_509a_4c98_ba76_5ccc83cc4761(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags9cede864_509a_4c98_ba76_5ccc83cc4761(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags9cede864_509a_4c98_ba76_5ccc83cc4761(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____f05c32d3_2190_4507_974e_04ee5cde818e(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTagsf05c32d3_2190_4507_974e_04ee5cde818e(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsf05c32d3_2190_4507_974e_04ee5cde818e(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____ed360e52_6285_4631_beed_6966e5bf654f(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTagsed360e52_6285_4631_beed_6966e5bf654f(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsed360e52_6285_4631_beed_6966e5bf654f(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____d5ce014a_a3ce_4b20_8225_7af9304d07ef(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTagsd5ce014a_a3ce_4b20_8225_7af9304d07ef(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsd5ce014a_a3ce_4b20_8225_7af9304d07ef(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____31d0d4df_d2ba_4d92_9177_57229991a7b7(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags31d0d4df_d2ba_4d92_9177_57229991a7b7(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags31d0d4df_d2ba_4d92_9177_57229991a7b7(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____d3b14942_e7dc_4a2c_8ca4_49e2d995b0a5(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            // Appends a unit suffix to the displayed value, so 5 becomes "5 (days)"; a null value
            // yields just " (days)" because concatenating a null string adds nothing.
            val = (val != null ? val.ToString() : null) + " (days)";
            return val;
        }
        public ITagProperty[] GetTagsd3b14942_e7dc_4a2c_8ca4_49e2d995b0a5(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTagsd3b14942_e7dc_4a2c_8ca4_49e2d995b0a5(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____6faf7134_05ad_4fed_bef6_ec11d8767af4(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags6faf7134_05ad_4fed_bef6_ec11d8767af4(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags6faf7134_05ad_4fed_bef6_ec11d8767af4(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____5e03a92f_f46a_43c3_b406_ffded8003258(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags5e03a92f_f46a_43c3_b406_ffded8003258(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags5e03a92f_f46a_43c3_b406_ffded8003258(object param)
        {
            return new ITagProperty[0];
        }
        public object Func____90d01adb_2859_4acc_af9b_c1a4dc9740b9(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            return val;
        }
        public ITagProperty[] GetTags90d01adb_2859_4acc_af9b_c1a4dc9740b9(object param)
        {
            return new ITagProperty[0];
        }
        public ITagProperty[] GetScreenTags90d01adb_2859_4acc_af9b_c1a4dc9740b9(object param)
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Per-row click handler: index selects the MACHINES entry, whose isRunning flag is
        /// inverted and whose health is then set from the new state.
        /// </summary>
        public void Func____816ea2cd_ff43_4363_a260_b8fc6c188a98(ref object val, int index, ILogicalUnit sender)
        {
            // Reads the current flag with a direct bool cast of ValueScript, so the tag's script
            // value must convert to bool here.
            if ((bool)ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].isRunning;0", true).ValueScript)
            {
                ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].isRunning;0", true).ValueScript = (ScriptVar)false;
            }
            else
            {
                ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].isRunning;0", true).ValueScript = (ScriptVar)true;
            }
            // Reads the flag back after the toggle, so this check sees the state just written, not
            // the state before the click.
            if (ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].isRunning;0", true).ValueScript == (ScriptVar)false)
            {
                // A machine that has just been stopped gets health 2.
                ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].health;0", true).ValueScript = (ScriptVar)2;
            }
            else if ((bool)(ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].isRunning;0", true).ValueScript = (ScriptVar)true))
            {
                ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].health;0", true).ValueScript = (ScriptVar)0;
            }
            else
            {
                ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].health;0", true).ValueScript = (ScriptVar)1;
            }


        }
        /// <summary>
        /// Supplies the two tags the row handler reads and writes, isRunning and health, for the
        /// given row index; a failed lookup leaves the remaining slots null.
        /// </summary>
        public ITagProperty[] GetTags816ea2cd_ff43_4363_a260_b8fc6c188a98(ref object val, int index)
        {

            // The written order, isRunning then health, follows the order in which
            // Func____816ea2cd uses them.
            ITagProperty[] tags = new ITagProperty[0 + 2];
            try
            {
                tags[0] = ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].isRunning;0", true);
                tags[1] = ViewerTagManager.GetTagProperty("MACHINES[" + index.ToString() + "].health;0", true);

            }
            catch (Exception ex)
            {
            }

            return tags;
        }
        public ITagProperty[] GetScreenTags816ea2cd_ff43_4363_a260_b8fc6c188a98(ref object val, int index)
        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Chooses the button caption from the running state: "Stop" while isRunning is true,
        /// "Start" otherwise, so the caption offers the action that the toggle handler performs
        /// next.
        /// </summary>
        public object Func____7ca0b702_900f_470c_b478_c0404e0c29e6(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
        {
            val = Dynamic_Tag_Var_For_Script[0].ValueScript == (ScriptVar)true ? "Stop" : "Start";
            return val;
        }
        /// <summary>
        /// Same row-index parsing and single isRunning tag as GetTags498576d9, with row 0 as the
        /// fallback.
        /// </summary>
        public ITagProperty[] GetTags7ca0b702_900f_470c_b478_c0404e0c29e6(object param)
        {
            ITagProperty[] tags = new ITagProperty[0 + 1];
            try
            {
                int i = 0;
                try
                {
                    if (param != null) { i = int.Parse(param.ToString()); }
                }
                catch (Exception ex) { }
                tags[0] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].isRunning;0", true);

            }
            catch (Exception ex)
            {

            }
            return tags;
        }
        public ITagProperty[] GetScreenTags7ca0b702_900f_470c_b478_c0404e0c29e6(object param)
        {
            return new ITagProperty[0];
        }
        #region Events -------------------------------
        /// <summary>
        /// Seeds sample data for rows 0 to 11 inclusive, twelve machines, marking each one running
        /// and filling its name, health, load and maintenance tags.
        /// </summary>
        public void Button1_MouseUp(ILogicalUnit sender)
        {
            // The bound 11 is inclusive, so rows 0 through 11 are written and nothing beyond them.
            for (int i = 0; i <= 11; i++)
            {
                // Refreshes the sender's registered events and screen tags for row i, passing the
                // row index as the single parameter, before that row's tags are written; the
                // branches below repeat the same two calls.
                sender.UpdateRegisteredEvents(new object[] { i }, true);
                sender.UpdateRegisteredScreenTags(new object[] { i }, true);
                // Every seeded machine starts running, regardless of earlier state.
                ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].isRunning;0", true).ValueScript = (ScriptVar)true;

                // Names follow the row index, for example row 4 becomes "Machine4".
                ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].machineName;0", true).ValueScript = (ScriptVar)("Machine" + i.ToString());
                // Row 0 is special-cased to health 1, since i % 2 would give 0 for it.
                if (i == 0)
                {
                    sender.UpdateRegisteredEvents(new object[] { i }, true);
                    sender.UpdateRegisteredScreenTags(new object[] { i }, true);
                    ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].health;0", true).ValueScript =
                     (ScriptVar)1;
                }
                else
                {
                    sender.UpdateRegisteredEvents(new object[] { i }, true);
                    sender.UpdateRegisteredScreenTags(new object[] { i }, true);
                    // Other rows alternate by parity: odd rows such as 3 get health 1 and even
                    // rows such as 4 get health 0.
                    ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].health;0", true).ValueScript = (ScriptVar)(i % 2);
                }
                // Load is 50 plus the row index, so row 0 gets 50 and row 11 gets 61.
                ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].currentLoad;0", true).ValueScript = (ScriptVar)(50 + i);
                // Maintenance value is 2 plus the row index, for example row 3 gets 5 and row 11
                // gets 13.
                ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].nextMaintenance;0", true).ValueScript = (ScriptVar)(2 + i);

            }






        }

        /// <summary>
        /// Lists the five tags for one machine row in a fixed order, isRunning, machineName,
        /// health, currentLoad and nextMaintenance, the same members Button1_MouseUp writes.
        /// </summary>
        public ITagProperty[] GetTags8d6b9b8b_a363_4ef0_bd15_e6f35615d3f8(int i)
        {
            // Slots whose lookup was not reached because of an exception stay null, and the array
            // is still returned at length 5.
            ITagProperty[] tags = new ITagProperty[0 + 5];
            try
            {
                tags[0] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].isRunning;0", true);
                tags[1] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].machineName;0", true);
                tags[2] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].health;0", true);
                tags[3] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].currentLoad;0", true);
                tags[4] = ViewerTagManager.GetTagProperty("MACHINES[" + i.ToString() + "].nextMaintenance;0", true);


            }
            catch (Exception ex)
            {
            }
            return tags;
        }

        /// <summary>
        /// The row defines no screen tags, so this returns an empty array for any index.
        /// </summary>
        public ITagProperty[] GetScreenTags8d6b9b8b_a363_4ef0_bd15_e6f35615d3f8(int i)
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Toggles visibility of the viewer column at index 5 on each click; it needs the Document
        /// setter to have resolved MultiTagViewer1, or the call throws.
        /// </summary>
        public void Button2_MouseUp(ILogicalUnit sender)
        {

           // Hides the column when it is currently visible and shows it otherwise, so consecutive
           // clicks alternate.
           if(MultiTagViewer1.IsColumnVisible(5) == true)
            {
                MultiTagViewer1.HideColumn(5);
            }
            else
            {
                MultiTagViewer1.ShowColumn(5);
            }
        }
        /// <summary>
        /// Runs when the screen starts and passes the fixed name "Startup" to
        /// RunServiceClientHelper.RunServiceClient.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion -------------------------------
        #endregion ------------------------------
    }
}
