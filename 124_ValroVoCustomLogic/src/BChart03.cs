/*
 * Binds a scripted screen to its graphics document and lays out a pair of bars from two tag
 * values. The Document setter caches the window and three named graphic objects, and four tag
 * wrappers can be swapped by name through setScreenTag, with changing and changed events raised
 * around each swap. The layout method reads fP1 and fP2, scales both by 2.1 and places Rectangle3
 * and Rectangle2 side by side from x = 90. Further methods return the iColor and sLabel values and
 * report which tag properties each script subscribes to, so Document and the tags must be set
 * before any of them runs.
 */
namespace ValroVo.CustomLogic
{
    using Graphics;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Tag;
    using System;
    using System.Linq;

    public class BChart03 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so all instances share one window: setting Document on any instance replaces it,
        /// and Dispose on any instance clears it for all.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb = false;
        private IRectangle m_Rectangle2;
        private IRectangle m_Rectangle3;
        private ILabel m_Label9;
        /// <summary>
        /// Each tag wrapper starts as ScriptTagWrapper.Default until setScreenTag assigns a real
        /// one.
        /// </summary>
        private ScriptTagWrapper m_fP1 = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_fP2 = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_sLabel = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_iColor = ScriptTagWrapper.Default;

        public IGDocumentWrapper Document
        {
            set
            {
                // The casts throw InvalidCastException if a named object exists but has a
                // different type.
                m_oWindow = value.getWindow();
                m_Rectangle2 = (IRectangle) value.getScriptGraphicObjectByName("Rectangle2");
                m_Rectangle3 = (IRectangle) value.getScriptGraphicObjectByName("Rectangle3");
                m_Label9 = (ILabel) value.getScriptGraphicObjectByName("Label9");
            }
        }

        private static IGWindow Window
        {
            get { return m_oWindow; }
        }

        /// <summary>
        /// These window members all forward to m_oWindow and throw NullReferenceException before
        /// Document is set or after Dispose.
        /// </summary>
        private static double Width
        {
            get
            {
                return m_oWindow.Width;
            }
            set
            {
                m_oWindow.Width = value;
            }
        }

        private static double Height
        {
            get
            {
                return m_oWindow.Height;
            }
            set
            {
                m_oWindow.Height = value;
            }
        }

        private static double Left
        {
            get
            {
                return m_oWindow.Left;
            }
            set
            {
                m_oWindow.Left = value;
            }
        }

        private static double Top
        {
            get
            {
                return m_oWindow.Top;
            }
            set
            {
                m_oWindow.Top = value;
            }
        }

        private static string Title
        {
            get
            {
                return m_oWindow.Title;
            }
            set
            {
                m_oWindow.Title = value;
            }
        }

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
        private IRectangle Rectangle2
        {
            get { return m_Rectangle2; }
        }

        private IRectangle Rectangle3
        {
            get { return m_Rectangle3; }
        }

        private ILabel Label9
        {
            get { return m_Label9; }
        }

        private ScriptTagWrapper fP1
        {
            get => m_fP1;
            set
            {
                // Wrappers are compared by _Name only, so assigning a different wrapper with the
                // same name keeps the old one and raises no events.
                if (m_fP1._Name != value._Name)
                {
                    // Listeners see the changing event while the old wrapper is still in place,
                    // and the changed event after the new one is stored.
                    OnScreenTagChanging("fP1");
                    m_fP1 = value;
                    OnScreenTagChanged("fP1");
                }
            }
        }

        private ScriptTagWrapper fP2
        {
            get => m_fP2;
            set
            {
                if (m_fP2._Name != value._Name)
                {
                    OnScreenTagChanging("fP2");
                    m_fP2 = value;
                    OnScreenTagChanged("fP2");
                }
            }
        }

        private ScriptTagWrapper sLabel
        {
            get => m_sLabel;
            set
            {
                if (m_sLabel._Name != value._Name)
                {
                    OnScreenTagChanging("sLabel");
                    m_sLabel = value;
                    OnScreenTagChanged("sLabel");
                }
            }
        }

        private ScriptTagWrapper iColor
        {
            get => m_iColor;
            set
            {
                if (m_iColor._Name != value._Name)
                {
                    OnScreenTagChanging("iColor");
                    m_iColor = value;
                    OnScreenTagChanged("iColor");
                }
            }
        }

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // The match ignores case, so "fp1" and "FP1" both reach fP1; unknown names are
            // ignored, and a null name throws.
            switch (varName.ToUpper())
            {
                case "FP1":
                    fP1 = tag;
                    break;
                case "FP2":
                    fP2 = tag;
                    break;
                case "SLABEL":
                    sLabel = tag;
                    break;
                case "ICOLOR":
                    iColor = tag;
                    break;
            }
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "FP1":
                    return fP1;
                case "FP2":
                    return fP2;
                case "SLABEL":
                    return sLabel;
                case "ICOLOR":
                    return iColor;
            }
            // Unknown names give null, which callers such as getScreenTagValue must handle.
            return null;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] strArray = new string[] { screenTagExpr };
                // For example, "#fP1.Value" splits into "#fP1" and "Value"; the first part loses
                // every '#' and becomes "fP1".
                if (screenTagExpr.Contains('.'))
                    strArray = screenTagExpr.Split('.');
                // The wrapper name is cut to its last '/' segment, so a name "Area/Tank1" gives
                // "Tank1", and the loop below rebuilds "Tank1.Value".
                string tagName = getScreenTag(strArray[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (strArray.Length > 1)
                    for (int index = 1; index < strArray.Length; ++index)
                        tagName = tagName + "." + strArray[index];
                return (object) ScreenTagItem.NormalizeRuntimeCall(tagName);
            }
            catch
            {
            }
            return (object) null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Registering a handler that is already present first removes it, so each handler is
            // held at most once.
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
                // GetInvocationList returns an array snapshot, so removing entries inside the loop
                // does not disturb the iteration.
                foreach (Delegate invocation in ScreenTagChanging.GetInvocationList())
                {
                    // Matching on Method and Target also removes a separately created delegate
                    // that wraps the same method on the same object.
                    if ((invocation.Method == handler.Method) && (invocation.Target == handler.Target))
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler) invocation;
                    }
                }
            }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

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
                foreach (Delegate invocation in ScreenTagChanged.GetInvocationList())
                {
                    if ((invocation.Method == handler.Method) && (invocation.Target == handler.Target))
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler) invocation;
                    }
                }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }

        public void Dispose()
        {
            // Each graphic object is disposed and then set to null, so a second Dispose call skips
            // it.
            if (m_Rectangle2 != null)
            {
                m_Rectangle2.Dispose();
                m_Rectangle2 = null;
            }
            if (m_Rectangle3 != null)
            {
                m_Rectangle3.Dispose();
                m_Rectangle3 = null;
            }
            if (m_Label9 != null)
            {
                m_Label9.Dispose();
                m_Label9 = null;
            }
            if (m_oWindow != null)
            {
                // The shared window is only released here, not closed or disposed.
                m_oWindow = null;
            }
        }
        public void Func____b4521dc0_97f8_4ca6_9c1d_f4cc1c7db58c(Kernel.Logic.ILogicalUnit sender)
        {
            // The casts unbox, so each Value must hold a boxed double; any other boxed type, such
            // as int, throws InvalidCastException.
            double fP01 = (double) fP1.Value;
            double fP02 = (double) fP2.Value;
            // Values are scaled by 2.1 into widths: fP1 = 20 and fP2 = 30 give widths 42 and 63.
            double num3 = fP01 * 2.1;
            double num4 = fP02 * 2.1;
            Rectangle3.Left = 90.0;
            Rectangle3.Width = num3;
            // Rectangle2 starts where Rectangle3 ends: with the values above it sits at 90 + 42 =
            // 132 with width 63, so the two bars touch.
            Rectangle2.Left = Rectangle3.Left + num3;
            Rectangle2.Width = num4;

        }

        /// <summary>
        /// The layout uses no direct tags, only the screen tags listed by the next method.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagsb4521dc0_97f8_4ca6_9c1d_f4cc1c7db58c()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsb4521dc0_97f8_4ca6_9c1d_f4cc1c7db58c()
        {
            // Slots are filled in order, so if reading fP2 throws, slot 0 keeps fP1 and slot 1
            // stays null; if fP1 throws, both stay null.
            Kernel.Tag.ITagProperty[] res = new Kernel.Tag.ITagProperty[2];
            try
            {
                res[0] = fP1.GetSubscribedProperty();
                res[1] = fP2.GetSubscribedProperty();
            }
            catch (Exception)
            {
            }
            return res;
        }
        /// <summary>
        /// The tag array parameter is ignored, and the color comes straight from the iColor
        /// wrapper.
        /// </summary>
        public object Func____75b3aba9_eaf8_4841_9c7c_4833c1e07c5f(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return  iColor.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags75b3aba9_eaf8_4841_9c7c_4833c1e07c5f()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags75b3aba9_eaf8_4841_9c7c_4833c1e07c5f()
        {
            // The single entry subscribes the color script to iColor, matching the value returned
            // above.
            return new Kernel.Tag.ITagProperty[] { iColor.GetSubscribedProperty() };
        }
        public object Func____540470dd_2045_4b56_86a7_b12c7727890c(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // As with the color script, the passed array is unused, and the label text comes from
            // sLabel.
            return  sLabel.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags540470dd_2045_4b56_86a7_b12c7727890c()
        {
            return new Kernel.Tag.ITagProperty[] {  };
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags540470dd_2045_4b56_86a7_b12c7727890c()
        {
            return new Kernel.Tag.ITagProperty[] { sLabel.GetSubscribedProperty() };
        }
        /// <summary>
        /// Startup only asks the service client helper to run its "Startup" entry and touches none
        /// of the cached objects.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
