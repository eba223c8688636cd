/*
 * Drives a needle gauge: the Document setter caches the window and four named graphic objects, and
 * eight screen-tag slots hold the ScriptTagWrapper bound to each gauge input. The main handler
 * reads min, max, value, unit and decimals from those wrappers, rotates the needle and writes the
 * rounded reading into Label2. Three smaller handlers return the colour, title colour and title
 * values as they are. Each handler is paired with GetTags/GetScreenTags methods that list the tag
 * properties it reads. The window field is static, so every instance shares it: the last Document
 * set wins, and any instance's Dispose clears it for all.
 */
#pragma warning disable CS8669

using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel.Logic;
using System;
using System.Linq;
using System.Windows;

namespace ValroVo.CustomLogic
{
    public class GaugeMinToMaxA : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static and shared by all instances, unlike the per-instance graphic fields; it stays
        /// null until a Document is assigned.
        /// </summary>
        private static IGWindow m_oWindow;
        private IBitmap m_Bitmap7;
        private IBitmap m_Needle;
        private ILabel m_Label2;
        private ILabel m_Label1;
        private static bool IsRunningWeb;
        /// <summary>
        /// Must run before any handler or window helper, because they dereference these fields
        /// without null checks. The graphic casts are direct, so an object of another type throws
        /// InvalidCastException, while a null lookup result passes through as null.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
                m_Needle = (IBitmap)value.getScriptGraphicObjectByName("Needle");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }

        #region =============== IGWindow members ==================
#pragma warning disable CS8669
        private static IGWindow Window
        {
            get { return m_oWindow; }
        }
        /// <summary>
        /// These static helpers forward straight to the shared window and throw
        /// NullReferenceException if no Document has been set yet or after Dispose.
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
        private static string Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
        }
#pragma warning restore CS8669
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
        private static void PrintTo(string printerName)
        {
            m_oWindow.PrintTo(printerName);
        }
        #endregion

        #region =============== ScriptGraphicObjects members =============
#pragma warning disable CS8669
        private IBitmap Bitmap7
        {
            get { return m_Bitmap7; }
        }
        private IBitmap Needle
        {
            get { return m_Needle; }
        }
        private ILabel Label2
        {
            get { return m_Label2; }
        }
        private ILabel Label1
        {
            get { return m_Label1; }
        }
#pragma warning restore CS8669
        #endregion

        #region================ Screen tags ===============
#pragma warning disable CS8669
        /// <summary>
        /// Starts at ScriptTagWrapper.Default rather than null, so a handler that reads an unbound
        /// slot reaches a wrapper object instead of a null reference.
        /// </summary>
        private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
        private ScriptTagWrapper fValue
        {
            // Slots are compared by _Name only: a new wrapper with the same name is not stored and
            // raises no events. Otherwise Changing fires before the swap and Changed after it,
            // both passing the slot name.
            set
            {
                if (m_fValue._Name != value._Name)
                {
                    OnScreenTagChanging("fValue");
                    m_fValue = value;
                    OnScreenTagChanged("fValue");
                }
            }
            get { return m_fValue; }
        }
        private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
        private ScriptTagWrapper sTitle
        {
            set
            {
                if (m_sTitle._Name != value._Name)
                {
                    OnScreenTagChanging("sTitle");
                    m_sTitle = value;
                    OnScreenTagChanged("sTitle");
                }
            }
            get { return m_sTitle; }
        }
        private ScriptTagWrapper m_iColor = ScriptTagWrapper.Default;
        private ScriptTagWrapper iColor
        {
            set
            {
                if (m_iColor._Name != value._Name)
                {
                    OnScreenTagChanging("iColor");
                    m_iColor = value;
                    OnScreenTagChanged("iColor");
                }
            }
            get { return m_iColor; }
        }
        private ScriptTagWrapper m_iTitleColor = ScriptTagWrapper.Default;
        private ScriptTagWrapper iTitleColor
        {
            set
            {
                if (m_iTitleColor._Name != value._Name)
                {
                    OnScreenTagChanging("iTitleColor");
                    m_iTitleColor = value;
                    OnScreenTagChanged("iTitleColor");
                }
            }
            get { return m_iTitleColor; }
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
            get { return m_fMin; }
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
            get { return m_fMax; }
        }
        private ScriptTagWrapper m_sUnit = ScriptTagWrapper.Default;
        private ScriptTagWrapper sUnit
        {
            set
            {
                if (m_sUnit._Name != value._Name)
                {
                    OnScreenTagChanging("sUnit");
                    m_sUnit = value;
                    OnScreenTagChanged("sUnit");
                }
            }
            get { return m_sUnit; }
        }
        private ScriptTagWrapper m_iDecimals = ScriptTagWrapper.Default;
        private ScriptTagWrapper iDecimals
        {
            set
            {
                if (m_iDecimals._Name != value._Name)
                {
                    OnScreenTagChanging("iDecimals");
                    m_iDecimals = value;
                    OnScreenTagChanged("iDecimals");
                }
            }
            get { return m_iDecimals; }
        }
#pragma warning restore CS8669
        /// <summary>
        /// Matching ignores case through ToUpper, so "fvalue" and "FVALUE" reach the same slot;
        /// unknown names are silently ignored and a null name throws.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            switch (varName.ToUpper())
            {
                case "FVALUE": fValue = tag; break;
                case "STITLE": sTitle = tag; break;
                case "ICOLOR": iColor = tag; break;
                case "ITITLECOLOR": iTitleColor = tag; break;
                case "FMIN": fMin = tag; break;
                case "FMAX": fMax = tag; break;
                case "SUNIT": sUnit = tag; break;
                case "IDECIMALS": iDecimals = tag; break;
            }
        }
        /// <summary>
        /// Uses the same case-insensitive matching as setScreenTag; any name outside the eight
        /// slots returns null.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "FVALUE": return fValue;
                case "STITLE": return sTitle;
                case "ICOLOR": return iColor;
                case "ITITLECOLOR": return iTitleColor;
                case "FMIN": return fMin;
                case "FMAX": return fMax;
                case "SUNIT": return sUnit;
                case "IDECIMALS": return iDecimals;
            }
            return null;
        }
        /// <summary>
        /// Resolves an expression such as "#fMin.Value" to a runtime call string; every failure,
        /// including an unknown slot name, ends in the catch and yields null.
        /// </summary>
        public object? getScreenTagValue(string screenTagExpr)
        {
            try
            {
                var args = new[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    args = screenTagExpr.Split('.');
                }
                // Only the first dot-separated segment names the slot, with any '#' removed; an
                // unknown slot returns null here, and reading _Name throws into the catch.
                string runtimeName = this.getScreenTag(args[0].Replace('#'.ToString(), ""))._Name;
                if (String.IsNullOrEmpty(runtimeName))
                {
                    return null;
                }
                // Keeps only the text after the last '/', then re-appends the remaining segments;
                // e.g. a tag named "Area/Level" with "#fMin.Value" becomes "Level.Value".
                runtimeName = runtimeName.Split('/').Last();
                if (args.Length > 1)
                {
                    for (int i = 1; i < args.Length; i++)
                    {
                        runtimeName = runtimeName + "." + args[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(runtimeName);
            }
            catch
            {
            }

            return null;
        }
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removes any existing subscription with the same method and target before adding, so
        /// repeated registration through this method leaves the handler subscribed once.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging == null)
            {
                this.ScreenTagChanging += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanging(handler);
                this.ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging != null)
            {
                // Iterates a snapshot of the invocation list, so removing entries inside the loop
                // is allowed; every entry matching both method and target is removed.
                foreach (Delegate d in this.ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        this.ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }
        /// <summary>
        /// The null check skips raising the event when nobody has subscribed.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (this.ScreenTagChanging != null)
            {
                this.ScreenTagChanging(screenTag);
            }
        }
        public event ScreenTagChangedHandler ScreenTagChanged;
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged == null)
            {
                this.ScreenTagChanged += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanged(handler);
                this.ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged != null)
            {
                foreach (Delegate d in this.ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        this.ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            if (this.ScreenTagChanged != null)
            {
                this.ScreenTagChanged(screenTag);
            }
        }
        #endregion

        #region=========== IDisposable members ===================
        /// <summary>
        /// Disposes each graphic object through IAbstractGObject and nulls its field, so a second
        /// call skips them.
        /// </summary>
        public void Dispose()
        {
            if (m_Bitmap7 != null)
            {
                (m_Bitmap7 as IAbstractGObject).Dispose();
                m_Bitmap7 = null;
            }

            if (m_Needle != null)
            {
                (m_Needle as IAbstractGObject).Dispose();
                m_Needle = null;
            }

            if (m_Label2 != null)
            {
                (m_Label2 as IAbstractGObject).Dispose();
                m_Label2 = null;
            }

            if (m_Label1 != null)
            {
                (m_Label1 as IAbstractGObject).Dispose();
                m_Label1 = null;
            }

            // The window is only released, not disposed; because the field is static, this also
            // clears the window seen by every other instance.
            if (m_oWindow != null)
            {

                m_oWindow = null;
            }
        }
        #endregion

        #region ========== Events Handlers members ================

        #region =============== On Screen_Tag mExecCondition Changed = [Type:Variable Node:bitmap] =========
        /// <summary>
        /// Maps the value linearly onto a sweep of 231 degrees that starts at -118. The needle uses
        /// the unrounded value, and only the label text is rounded.
        /// </summary>
        public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(ILogicalUnit sender)
        {
            double min = (double)fMin.Value; double max = (double)fMax.Value; double val = (double)fValue.Value;
            // m_perc is percent per unit and 2.31 is degrees per percent. With min 0 and max 100,
            // a value of 50 gives 50 × 1 × 2.31 = 115.5. There is no clamping, so a value outside
            // the range swings the needle past either end. If max equals min, the double division
            // gives infinity or NaN and does not throw.
            double delta = val - min; double m_perc = 100.0 / (max - min); double angle = delta * m_perc * 2.31;
            // Continuing the example, the angle becomes 115.5 - 118 = -2.5. The minimum maps to
            // -118 and the maximum to 231 - 118 = 113.
            Needle.Angle = angle - 118;
            string unit = (string)sUnit.Value; int decimals = (int)iDecimals.Value;
            // Math.Round throws ArgumentOutOfRangeException unless decimals is between 0 and 15.
            // It rounds midpoints to even by default.
            val = System.Math.Round(val, decimals);
            // The unit is concatenated with no separator, and the double is formatted with the
            // current culture, so 12.3 with "bar" shows "12.3bar".
            Label2.Text = val + unit;
        }
        /// <summary>
        /// Returns an empty array because the handler reads only screen tags; the slots it reads
        /// are listed in the matching GetScreenTags method.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            Kernel.Tag.ITagProperty[] _tagsArr = { };
            return _tagsArr;
        }
        public Kernel.Tag.ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            // One slot per wrapper the handler reads; if a GetSubscribedProperty call throws, the
            // catch keeps the slots already filled and leaves the rest null.
            Kernel.Tag.ITagProperty[] _screenTagsArr = new Kernel.Tag.ITagProperty[5];
            try
            {
                _screenTagsArr[0] = fMin.GetSubscribedProperty();
                _screenTagsArr[1] = fMax.GetSubscribedProperty();
                _screenTagsArr[2] = fValue.GetSubscribedProperty();
                _screenTagsArr[3] = sUnit.GetSubscribedProperty();
                _screenTagsArr[4] = iDecimals.GetSubscribedProperty();
            }
            catch (Exception)
            {
            }
            return _screenTagsArr;
        }

        #endregion

        #region =============== On Screen_Tag Color Changed = [Type:Variable Node:rectangle] =========
        /// <summary>
        /// Returns the bound tag's raw value without conversion; the argument is not read.
        /// </summary>
        public object Func____d66ae05b_f711_4af7_82e0_73ee98801922(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iColor.Value;
        }
        public Kernel.Tag.ITagProperty[] GetTagsd66ae05b_f711_4af7_82e0_73ee98801922()
        {
            Kernel.Tag.ITagProperty[] _tagsArr = { };
            return _tagsArr;
        }
        /// <summary>
        /// Lists only the colour slot, matching the single value that the paired handler returns.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetScreenTagsd66ae05b_f711_4af7_82e0_73ee98801922()
        {
            Kernel.Tag.ITagProperty[] _screenTagsArr = { iColor.GetSubscribedProperty() };
            return _screenTagsArr;
        }

        #endregion
	
        #region =============== On Screen_Tag TitleColor Changed = [Type:Variable Node:label2] =========
        /// <summary>
        /// Returns the title-colour slot's raw value as is, the same pattern as the colour handler
        /// above.
        /// </summary>
        public object Func____9a545834_3b56_4cc1_ba5d_833ea42c2736(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iTitleColor.Value;
        }
        public Kernel.Tag.ITagProperty[] GetTags9a545834_3b56_4cc1_ba5d_833ea42c2736()
        {
            Kernel.Tag.ITagProperty[] _tagsArr = { };
            return _tagsArr;
        }
        public Kernel.Tag.ITagProperty[] GetScreenTags9a545834_3b56_4cc1_ba5d_833ea42c2736()
        {
            Kernel.Tag.ITagProperty[] _screenTagsArr = { iTitleColor.GetSubscribedProperty() };
            return _screenTagsArr;
        }

        #endregion

        #region =============== On Screen_Tag Title Changed = [Type:Variable Node:label1] =========
        /// <summary>
        /// Returns the title slot's value without conversion or formatting.
        /// </summary>
        public object Func____3b8cb301_e4cc_452e_afbf_4bb98d00e159(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sTitle.Value;
        }
        public Kernel.Tag.ITagProperty[] GetTags3b8cb301_e4cc_452e_afbf_4bb98d00e159()
        {
            Kernel.Tag.ITagProperty[] _tagsArr = { };
            return _tagsArr;
        }
        public Kernel.Tag.ITagProperty[] GetScreenTags3b8cb301_e4cc_452e_afbf_4bb98d00e159()
        {
            Kernel.Tag.ITagProperty[] _screenTagsArr = { sTitle.GetSubscribedProperty() };
            return _screenTagsArr;
        }

        #endregion

        /// <summary>
        /// Passes the literal "Startup" to the run-service client helper; no gauge state is read or
        /// set here.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion

    }
}
