/*
 * Binds a screen document to code-behind logic. The Document setter stores the window in a static
 * field and looks up one rectangle and two labels by name. Two screen tag slots, sTitle and
 * iValue, are set and read by name through setScreenTag and getScreenTag. Replacing a slot raises
 * ScreenTagChanging before the swap and ScreenTagChanged after it. Paired
 * Func/GetTags/GetScreenTags methods return each slot's value and the property to subscribe to,
 * and Dispose releases the graphic objects.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;

namespace ValroVo.CustomLogic
{
    public class Dash03 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one window: the last Document assignment wins, and any
        /// instance's Dispose clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;
        public IGDocumentWrapper Document
        {
            set
            {
                // Set Document before using any window helper or graphic property; each cast
                // throws InvalidCastException if the looked-up object has another type.
                m_oWindow = value.getWindow();
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }

        private static IGWindow Window
        {
            get { return m_oWindow; }
        }

        /// <summary>
        /// These window wrappers dereference m_oWindow directly, so they work only between the
        /// Document assignment and Dispose.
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

        private IRectangle m_Rectangle1;
        private IRectangle Rectangle1
        {
            get { return m_Rectangle1; }
        }
        private ILabel m_Label2;
        private ILabel Label2
        {
            get { return m_Label2; }
        }
        private ILabel m_Label1;
        private ILabel Label1
        {
            get { return m_Label1; }
        }



        private ScriptTagWrapper sTitle
        {
            get { return m_sTitle; }
            set
            {
                // Tags are compared by _Name only: assigning a different wrapper with the same
                // name keeps the old one and raises no event.
                if (m_sTitle._Name != value._Name)
                {
                    // Changing is raised before the field changes, so handlers can still read the
                    // outgoing tag through getScreenTag; Changed is raised after the swap.
                    OnScreenTagChanging("sTitle");
                    m_sTitle = value;
                    OnScreenTagChanged("sTitle");
                }
            }
        }
        private ScriptTagWrapper iValue
        {
            get { return m_iValue; }
            set
            {
                if (m_iValue._Name != value._Name)
                {
                    OnScreenTagChanging("iValue");
                    m_iValue = value;
                    OnScreenTagChanged("iValue");
                }
            }
        }

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // ToUpper makes the lookup case-insensitive, so "stitle" and "sTitle" both select the
            // sTitle slot; unknown names are ignored without error.
            switch (varName.ToUpper())
            {
                case "STITLE":
                    sTitle = tag;
                    break;
                case "IVALUE":
                    iValue = tag;
                    break;
            }
        }

        /// <summary>
        /// Returns null for any name other than the two known slots.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "STITLE":
                    return sTitle;
                case "IVALUE":
                    return iValue;
                default:
                    return null;
            }
        }

        /// <summary>
        /// For example, "#sTitle.Quality" splits into "#sTitle" and "Quality". If that tag's _Name
        /// is "Area/Tag1", this builds "Tag1.Quality" before normalizing it. Any exception, such as
        /// an unknown slot name returning null, is swallowed and null is returned.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] parts = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    parts = screenTagExpr.Split('.');
                }
                // Replace removes every '#', not only a leading one, and only the text after the
                // last '/' of the tag name is kept.
                string tagName = getScreenTag(parts[0].Replace("#", ""))._Name.Split('/').Last();
                if (parts.Length > 1)
                {
                    for (int i = 1; i < parts.Length; i++)
                    {
                        tagName = tagName + "." + parts[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(tagName);
            }
            catch
            {
            }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// If any handler is already present, existing entries with the same method and target are
        /// removed first, so registering a handler twice leaves one entry rather than two.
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
                foreach (Delegate existing in ScreenTagChanging.GetInvocationList())
                {
                    // Matches on Method and Target, so a newly created delegate for the same
                    // instance method still matches the stored one.
                    if (existing.Method == handler.Method && existing.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)existing;
                    }
                }
            }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Same de-duplicating registration as RegisterOnScreenTagChanging, applied to the changed
        /// event.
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
                foreach (Delegate existing in ScreenTagChanged.GetInvocationList())
                {
                    if (existing.Method == handler.Method && existing.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)existing;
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

        /// <summary>
        /// Each graphic object is disposed through IAbstractGObject and then nulled, so a second
        /// call does nothing. The tag slots and event subscriptions are left as they are.
        /// </summary>
        public void Dispose()
        {
            if (m_Rectangle1 != null)
            {
                ((IAbstractGObject)m_Rectangle1).Dispose();
                m_Rectangle1 = null;
            }
            if (m_Label2 != null)
            {
                ((IAbstractGObject)m_Label2).Dispose();
                m_Label2 = null;
            }
            if (m_Label1 != null)
            {
                ((IAbstractGObject)m_Label1).Dispose();
                m_Label1 = null;
            }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        /// <summary>
        /// Returns iValue's current value and ignores the argument.
        /// </summary>
        public object Func____53059650_9d1a_44a8_93c3_a4de0fa8bc2a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iValue.Value;
        }

        /// <summary>
        /// An empty array means the expression uses no plain tags, only the screen tag listed by
        /// the matching GetScreenTags method.
        /// </summary>
        public ITagProperty[] GetTags53059650_9d1a_44a8_93c3_a4de0fa8bc2a()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTags53059650_9d1a_44a8_93c3_a4de0fa8bc2a()
        {
            // Gives the caller iValue's subscribed property to watch, so the paired Func can be
            // evaluated again when that property changes.
            return new ITagProperty[] { iValue.GetSubscribedProperty() };
        }

        /// <summary>
        /// Same pattern as the iValue methods above, reading sTitle instead.
        /// </summary>
        public object Func____2a5d97c0_14d8_408b_a0fe_c008da3f97d7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sTitle.Value;
        }

        public ITagProperty[] GetTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()
        {
            return new ITagProperty[] { };
        }

        public ITagProperty[] GetScreenTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()
        {
            return new ITagProperty[] { sTitle.GetSubscribedProperty() };
        }

        /// <summary>
        /// Passes the fixed string "Startup" to the service client helper; sender is not used.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }
        /// <summary>
        /// Both slots start at ScriptTagWrapper.Default rather than null, so the first _Name
        /// comparison in each setter reads that default's name.
        /// </summary>
        private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_iValue = ScriptTagWrapper.Default;
    }
}
