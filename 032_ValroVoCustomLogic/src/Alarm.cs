/*
 * Connects a document's window and its "Alarm1" alarm viewer to script logic, and exposes a single
 * screen tag, tagAlarm, through name-based get and set calls. The Document setter must run before
 * any window helper, because those helpers read the shared static window field without a check.
 * Replacing tagAlarm raises ScreenTagChanging, swaps the tag, then raises ScreenTagChanged. The
 * registration methods keep each handler at most once per event. getScreenTagValue rewrites a
 * screen-tag expression into the tag's runtime name, and Dispose releases the viewer and clears
 * the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
namespace ValroVo.CustomLogic
{
    public class Alarm : IDocumentLogic, IDisposable
    {
        private Kernel.Tag.ScriptTagWrapper m_tagAlarm = Kernel.Tag.ScriptTagWrapper.Default;
        /// <summary>
        /// Static, so one window is shared by every Alarm instance, and the last Document
        /// assignment wins.
        /// </summary>
        private static IGWindow m_oWindow;
        private static Boolean IsRunningWeb; 
        private IGAlarmViewer m_Alarm1;
        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                // The cast throws if the object found under this name does not implement
                // IGAlarmViewer.
                m_Alarm1 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm1");
            }
        }
        private static IGWindow Window
        {
            get { return m_oWindow; }
        }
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
        private static String Title
        {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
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
        private static void Print(String title)
        {
            m_oWindow.Print(title);
        }
        private IGAlarmViewer Alarm1
        {
            get { return m_Alarm1; }
        }
        private Kernel.Tag.ScriptTagWrapper tagAlarm
        {
            get { return m_tagAlarm; }
            // Events fire only when the tag name differs, so assigning another wrapper with the
            // same name changes nothing. The name comparison is case-sensitive.
            set { if (m_tagAlarm._Name != value._Name)
                  {
                      OnScreenTagChanging("tagAlarm");
                      m_tagAlarm = value;
                      OnScreenTagChanged("tagAlarm");
                  }
            }
        }

        public void setScreenTag(String varName, ScriptTagWrapper tag)
        {
            // The variable name is matched case-insensitively, so "tagalarm" and "TAGALARM" both
            // select this tag.
            if (varName.ToUpper() == "TAGALARM")
            {
                this.tagAlarm = tag;
            }
        }

        public ScriptTagWrapper getScreenTag(String varName)
        {
            if (varName.ToUpper() == "TAGALARM")
            {
                return this.tagAlarm;
            }
            // Any other name yields null, which makes getScreenTagValue fail inside its try and
            // return null.
            return null;
        }

        public object getScreenTagValue(String screenTagExpr)
        {
            try
            {
                // For example, "#tagAlarm.Value" splits into ["#tagAlarm", "Value"]. The first
                // part loses its '#' and selects the tag. A tag named "Area/Tank1" gives "Tank1",
                // and the rest is re-joined to "Tank1.Value" before normalizing.
                var strScreenTags = new List<string> { screenTagExpr };
                if (screenTagExpr.Contains('.')) strScreenTags = screenTagExpr.Split('.').ToList();
                var result = getScreenTag(strScreenTags[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (strScreenTags.Count > 1) for (int i = 1; i < strScreenTags.Count; i++) result = result + '.' + strScreenTags[i];
                return ScreenTagItem.NormalizeRuntimeCall(result);
            }
            catch { }
            // Reached on any exception, such as an unknown screen tag name or an empty expression.
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
            else
            {
                // Matching entries are removed before the add, so registering the same handler
                // repeatedly still leaves one invocation.
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Matching by method and target means a new delegate wrapping the same
                    // instance method removes the earlier one. Removing inside the loop works
                    // because GetInvocationList returns a separate array.
                    if ((d.Method == handler.Method) &&
                        (d.Target == handler.Target))
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                }
        }
        private void OnScreenTagChanging(String screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }
        public event ScreenTagChangedHandler ScreenTagChanged;
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
                ScreenTagChanged += handler;
            else
            {
                // Matching entries are removed first for the same reason as in
                // RegisterOnScreenTagChanging.
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if ((d.Method == handler.Method) &&
                        (d.Target == handler.Target))
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                }
        }
        private void OnScreenTagChanged(String screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
        public void Dispose()
        {
            if (m_Alarm1 != null)
            {
                ((IAbstractGObject)m_Alarm1).Dispose();m_Alarm1 = null;
            }
            // Clearing the static window affects every instance, which has no window until a
            // Document is assigned again.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            // Only the "Startup" name is passed on, and the sender argument is not used.
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
