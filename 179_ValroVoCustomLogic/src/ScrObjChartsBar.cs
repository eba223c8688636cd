/*
 * Binds three named bar charts and the hosting window from a document, wraps that window in static
 * helpers, and supplies screen-tag lookup, change-event registration and three tag-expression
 * functions. The Document setter must run before any window wrapper or chart property is used,
 * since they read only the fields it fills. The window field is static, so every instance shares
 * the window assigned last, and Dispose clears it for all of them. Each expression function reads
 * one named value from LanguageRuntime and declares no tag dependencies, while Startup hands
 * control to RunServiceClientHelper.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Tag;
using LanguageEditor;

namespace ValroVo.CustomLogic
{
    public class ScrObjChartsBar : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static and shared by all instances. It is set by the Document setter and cleared by
        /// Dispose, so the wrappers below throw NullReferenceException if used before the setter
        /// runs or after Dispose.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb = false;

        /// <summary>
        /// Each chart field is null until the Document setter runs, and null again after Dispose.
        /// </summary>
        private IChart m_BarGraph3 = null;
        private IChart m_BarGraph1 = null;
        private IChart m_BarGraph2 = null;
        #region IDocumentLogic Members

        public IGDocumentWrapper Document
        {
            set
            {
                // The window is taken first. Each chart lookup is a direct cast: a null result
                // stays null, but an object of another type raises InvalidCastException and leaves
                // the remaining chart fields unassigned.
                m_oWindow = value.getWindow();
                m_BarGraph3 = (IChart)value.getScriptGraphicObjectByName("BarGraph3");
                m_BarGraph1 = (IChart)value.getScriptGraphicObjectByName("BarGraph1");
                m_BarGraph2 = (IChart)value.getScriptGraphicObjectByName("BarGraph2");
            }
        }

        #endregion

        #region Window API

        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

        /// <summary>
        /// Every wrapper in this region forwards straight to the shared window with no null check.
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
        #endregion // WindowApi

        #region "Object Property"
        private IChart BarGraph3
        {
            get { return m_BarGraph3; }
        }

        private IChart BarGraph1
        {
            get { return m_BarGraph1; }
        }

        private IChart BarGraph2
        {
            get { return m_BarGraph2; }
        }

        #endregion // Object Property

        #region "Screen Constants"
        /// <summary>
        /// Stores nothing, so the tag passed in is discarded.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Returns null for every varName.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Splits on '.', removes every '#' from the first segment, looks that name up, keeps the
        /// text after the last '/' of the tag's _Name, then re-appends the other segments. For
        /// example, "#Pump.Speed" with a tag named "Area/Pump1" yields "Pump1.Speed", which is
        /// passed to NormalizeRuntimeCall. Any exception, including a null tag, is swallowed and
        /// null is returned.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] sArrTemp = { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    sArrTemp = screenTagExpr.Split('.');
                }
                string sCode = getScreenTag(sArrTemp[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (sArrTemp.Length > 1)
                {
                    for (int i = 1; i < sArrTemp.Length; i++)
                    {
                        sCode = sCode + "." + sArrTemp[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(sCode);
            }
            catch
            {
            }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Keeps one copy per handler. When subscribers exist, entries with the same method and
        /// target are removed first, so registering twice leaves a single subscription rather than
        /// two.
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
                // GetInvocationList returns a separate array, so removing from the event inside
                // the loop does not disturb the iteration. Entries match on Method and Target, so
                // a new delegate for the same method and object still removes the stored one.
                foreach (System.Delegate dele in ScreenTagChanging.GetInvocationList())
                {
                    if (dele.Method == handler.Method && dele.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)dele;
                    }
                }
            }
        }

        /// <summary>
        /// The null check stops the raise from throwing when nothing is subscribed.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Applies the same one-copy rule as RegisterOnScreenTagChanging to the changed event.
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

        /// <summary>
        /// Removes every entry whose method and target match the handler. It does nothing when the
        /// event has no subscribers.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (System.Delegate dele in ScreenTagChanged.GetInvocationList())
                {
                    if (dele.Method == handler.Method && dele.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)dele;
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

        #endregion "Screen Constants"

        #region IDisposable Members

        /// <summary>
        /// Each chart is disposed through IAbstractGObject and then nulled, so a second Dispose
        /// skips it. Clearing the static window affects every instance of this class, not only this
        /// one.
        /// </summary>
        public void Dispose()
        {
            if (m_BarGraph3 != null)
            {
                ((IAbstractGObject)m_BarGraph3).Dispose();
                m_BarGraph3 = null;
            }
            if (m_BarGraph1 != null)
            {
                ((IAbstractGObject)m_BarGraph1).Dispose();
                m_BarGraph1 = null;
            }
            if (m_BarGraph2 != null)
            {
                ((IAbstractGObject)m_BarGraph2).Dispose();
                m_BarGraph2 = null;
            }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }

        }

        #endregion "IDisposable"

        #region "Tag Expressions"
        /// <summary>
        /// Returns the runtime value named "Downtime". The tag array parameter is not read.
        /// </summary>
        public object Func____2cfd4723_dc3b_4520_aaeb_93b8b0f7730b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Downtime");
        }

        /// <summary>
        /// An empty array means the paired expression depends on no tags.
        /// </summary>
        public ITagProperty[] GetTags2cfd4723_dc3b_4520_aaeb_93b8b0f7730b()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// The expression also depends on no screen tags.
        /// </summary>
        public ITagProperty[] GetScreenTags2cfd4723_dc3b_4520_aaeb_93b8b0f7730b()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Returns the runtime value named "Rejects" and ignores its parameter.
        /// </summary>
        public object Func____bd0e5f95_f25d_4723_a608_d244fb96b744(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Rejects");
        }

        /// <summary>
        /// The "Rejects" expression depends on no tags.
        /// </summary>
        public ITagProperty[] GetTagsbd0e5f95_f25d_4723_a608_d244fb96b744()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsbd0e5f95_f25d_4723_a608_d244fb96b744()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// Returns the runtime value named "Alarms" and ignores its parameter.
        /// </summary>
        public object Func____99441c74_e22d_456a_88f1_e4e01721668a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Alarms");
        }

        /// <summary>
        /// The "Alarms" expression depends on no tags or screen tags.
        /// </summary>
        public ITagProperty[] GetTags99441c74_e22d_456a_88f1_e4e01721668a()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags99441c74_e22d_456a_88f1_e4e01721668a()
        {
            return new ITagProperty[0];
        }

        #endregion "Tag Expressions"


        #region "Custom Code"

        /// <summary>
        /// Passes the name "Startup" to RunServiceClientHelper. The sender is not used.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion // CustomCode
    }

}
