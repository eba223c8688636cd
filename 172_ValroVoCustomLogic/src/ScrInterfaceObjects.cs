/*
 * Code-behind for one screen. The Document setter binds the window and ten named graphic objects,
 * which the private accessors and static window helpers then read. It keeps two screen-tag events
 * whose register methods avoid duplicate handlers, and resolves dotted screen-tag expressions to
 * runtime names. GUID-suffixed methods build the window title from a tag value or open other
 * screens. The window sits in a static field, so Document must be set before any window helper or
 * OnOpen runs, and Dispose on any instance clears it for every instance.
 */
namespace ValroVo.CustomLogic
{
    using Graphics;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Logic;
    using Kernel.Tag;
    using System;
    using System.Linq;

    public class ScrInterfaceObjects : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by all instances; the last Document assignment wins.
        /// </summary>
        private static IGWindow m_oWindow;
        /// <summary>
        /// Read only by OnOpen, where it decides whether Tab1 gets 15 extra units of height.
        /// </summary>
        private static bool IsRunningWeb;
        private IGroupbox m_GroupBox4;
        private ITab m_Tab1;
        private IRectangle m_Rectangle1;
        private IGroupbox m_GroupBox1;
        private IGroupbox m_GroupBox2;
        private IGroupbox m_GroupBox3;
        private ILabel m_Label1;
        private ILabel m_Label2;
        private IMenu m_Menu1;
        private IMenu m_Menu2;

        /// <summary>
        /// Write-only; each assignment replaces every binding. The casts throw InvalidCastException
        /// if a named object has a different type.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                m_GroupBox4 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox4");
                m_Tab1 = (ITab)value.getScriptGraphicObjectByName("Tab1");
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
                m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
                m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Menu1 = (IMenu)value.getScriptGraphicObjectByName("Menu1");
                m_Menu2 = (IMenu)value.getScriptGraphicObjectByName("Menu2");
            }
        }

        private static IGWindow Window
        {
            get { return m_oWindow; }
        }

        /// <summary>
        /// Like the other window members below, this forwards to m_oWindow and throws
        /// NullReferenceException before Document is set or after Dispose clears the window.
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

        private static void PrintTo(string printerName)
        {
            m_oWindow.PrintTo(printerName);
        }

        private IGroupbox GroupBox4
        {
            get { return m_GroupBox4; }
        }

        private ITab Tab1
        {
            get { return m_Tab1; }
        }

        private IRectangle Rectangle1
        {
            get { return m_Rectangle1; }
        }

        private IGroupbox GroupBox1
        {
            get { return m_GroupBox1; }
        }

        private IGroupbox GroupBox2
        {
            get { return m_GroupBox2; }
        }

        private IGroupbox GroupBox3
        {
            get { return m_GroupBox3; }
        }

        private ILabel Label1
        {
            get { return m_Label1; }
        }

        private ILabel Label2
        {
            get { return m_Label2; }
        }

        private IMenu Menu1
        {
            get { return m_Menu1; }
        }

        private IMenu Menu2
        {
            get { return m_Menu2; }
        }

        /// <summary>
        /// Ignores its arguments, so nothing is stored.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Splits the expression on '.', looks up the first part, keeps the tag name after its last
        /// '/', then re-appends the rest. For example, "#Motor.Speed" with a tag named "Area/Motor"
        /// yields "Motor.Speed" before normalization.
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
                // Replace removes every '#' in the first part, not just a leading one.
                string name = getScreenTag(parts[0].Replace("#", ""))._Name;
                if (string.IsNullOrEmpty(name))
                {
                    return null;
                }
                name = name.Split('/').Last();
                // With no '.', parts has one element and nothing is appended.
                if (parts.Length > 1)
                {
                    for (int i = 1; i < parts.Length; i++)
                    {
                        name = name + "." + parts[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(name);
            }
            catch
            {
            }
            // Reached when any step throws, such as a failed lookup, so callers get null instead
            // of an exception.
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Removes any existing copy of the handler before adding it. Calling this twice with the
        /// same handler therefore leaves a single subscription.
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
                // GetInvocationList returns a separate array, so removing entries inside the loop
                // does not disturb the iteration.
                foreach (Delegate registered in ScreenTagChanging.GetInvocationList())
                {
                    // Matching on Method and Target treats a new delegate built from the same
                    // method and object as the same handler. Every matching entry is removed.
                    if (registered.Method == handler.Method && registered.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)registered;
                    }
                }
            }
        }

        /// <summary>
        /// The null check prevents invoking an event that has no subscribers.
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
        /// Same duplicate-avoiding logic as RegisterOnScreenTagChanging, applied to the changed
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
                // Iterates a copied invocation list, so removal during the loop is allowed.
                foreach (Delegate registered in ScreenTagChanged.GetInvocationList())
                {
                    if (registered.Method == handler.Method && registered.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)registered;
                    }
                }
            }
        }

        /// <summary>
        /// Raises ScreenTagChanged only when at least one handler is registered.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

        /// <summary>
        /// Each control is disposed through IAbstractGObject and then nulled. The null checks make
        /// a second Dispose call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (m_GroupBox4 != null)
            {
                ((IAbstractGObject)m_GroupBox4).Dispose();
                m_GroupBox4 = null;
            }
            if (m_Tab1 != null)
            {
                ((IAbstractGObject)m_Tab1).Dispose();
                m_Tab1 = null;
            }
            if (m_Rectangle1 != null)
            {
                ((IAbstractGObject)m_Rectangle1).Dispose();
                m_Rectangle1 = null;
            }
            if (m_GroupBox1 != null)
            {
                ((IAbstractGObject)m_GroupBox1).Dispose();
                m_GroupBox1 = null;
            }
            if (m_GroupBox2 != null)
            {
                ((IAbstractGObject)m_GroupBox2).Dispose();
                m_GroupBox2 = null;
            }
            if (m_GroupBox3 != null)
            {
                ((IAbstractGObject)m_GroupBox3).Dispose();
                m_GroupBox3 = null;
            }
            if (m_Label1 != null)
            {
                ((IAbstractGObject)m_Label1).Dispose();
                m_Label1 = null;
            }
            if (m_Label2 != null)
            {
                ((IAbstractGObject)m_Label2).Dispose();
                m_Label2 = null;
            }
            if (m_Menu1 != null)
            {
                ((IAbstractGObject)m_Menu1).Dispose();
                m_Menu1 = null;
            }
            if (m_Menu2 != null)
            {
                ((IAbstractGObject)m_Menu2).Dispose();
                m_Menu2 = null;
            }
            if (m_oWindow != null)
            {
                // Only the reference is dropped; the window itself is not closed. Because the
                // field is static, other instances lose it too.
                m_oWindow = null;
            }
        }

        /// <summary>
        /// Uses the Tab1 property, so it throws if Document was never set. Each open adds another
        /// 15 units while the flag is true.
        /// </summary>
        public void OnOpen(ILogicalUnit sender)
        {
            if (IsRunningWeb)
            {
                ((IAbstractGObject)Tab1).Height = ((IAbstractGObject)Tab1).Height + 15d;
            }
        }

        public void OnClose(ILogicalUnit sender)
        {
        }

        /// <summary>
        /// Builds the window title from the version tag: a version of "x" gives "ValroVo x
        /// Interface Objects", with two spaces before the suffix.
        /// </summary>
        public object Func____fa76d575_65b9_4c4a_bc12_0c3ce4714fae(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Reads only element 0, so an empty array throws IndexOutOfRangeException.
            // GetTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae returns exactly one element.
            return (ScriptVar)"ValroVo " + Dynamic_Tag_Var_For_Script[0].ValueScript + (ScriptVar)"  Interface Objects";
        }

        public ITagProperty[] GetTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae()
        {
            // Always a new one-element array holding the version tag property.
            return new ITagProperty[] { ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0", true) };
        }

        public ITagProperty[] GetScreenTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae()
        {
            // Empty, so the title function depends on no screen tags.
            return new ITagProperty[0];
        }

        /// <summary>
        /// Opens the same login template as the handler at Func____b5a599fb.
        /// </summary>
        public void Func____0b81389c_50e9_4569_a93e_c6c93c7cb966(ILogicalUnit sender)
        {
            ZentaDex.Libs.JalsaTia.Open("ScrTemplates\\ScrLoginTpl02");
        }

        /// <summary>
        /// Opens the same security template as the handler at Func____1ee14c30.
        /// </summary>
        public void Func____49086d0c_c69a_4714_ab3f_46b4616f41aa(ILogicalUnit sender)
        {
            ZentaDex.Libs.JalsaTia.Open("ScrTemplates\\ScrSystemSecurityTpl01");
        }

        public void Func____b5a599fb_021f_43b2_821b_161120c10cfc(ILogicalUnit sender)
        {
            ZentaDex.Libs.JalsaTia.Open("ScrTemplates\\ScrLoginTpl02");
        }

        public void Func____1ee14c30_790d_4adb_8ee2_4322cc7f4a3e(ILogicalUnit sender)
        {
            ZentaDex.Libs.JalsaTia.Open("ScrTemplates\\ScrSystemSecurityTpl01");
        }

        /// <summary>
        /// Passes the fixed name "Startup" to the service-client helper and ignores sender.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
        }

        public ScrInterfaceObjects()
        {
        }
    }
}
