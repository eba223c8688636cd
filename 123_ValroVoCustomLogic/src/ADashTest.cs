/*
 * Binds a graphics document's script objects to this logic class and exposes screen-tag events for
 * it. The Document setter must run before any window or object member is used: it stores the
 * document's window in a static field shared by every instance and looks up Image1, Dashboard1 and
 * Label1 by name. Window properties and methods forward to that stored window. Handlers register
 * through methods that keep each method and target pair subscribed once, and Dispose releases the
 * three objects and drops the window reference.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Kernel.AppClient;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using System.Linq;
using Kernel.Tag;
using LanguageEditor;

#endregion

namespace ValroVo.CustomLogic
{
    public partial class ADashTest : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every ADashTest instance reads the window of whichever document was assigned
        /// last; the static window members below throw NullReferenceException until one has been
        /// assigned.
        /// </summary>
        private static IGWindow m_oWindow = null;
        private static bool IsRunningWeb = false;

        private IBitmap m_Image1 = null;
        private IGDashboard m_Dashboard1 = null;
        private ILabel m_Label1 = null;

        /// <summary>
        /// Write-only; each assignment replaces the window for all instances and fetches the three
        /// objects again, throwing InvalidCastException if a named object is of another type.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set {
                m_oWindow = value.getWindow(); 
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_Dashboard1 = (IGDashboard)value.getScriptGraphicObjectByName("Dashboard1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }

        #region Properties

        private static IGWindow Window { get { return m_oWindow; } }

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
        #endregion

        #region Methods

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
        #endregion

        #region Document objects
        private Graphics.Objects.ScriptObjects.IBitmap Image1 { get { return m_Image1; } }
        private Graphics.Objects.ScriptObjects.IGDashboard Dashboard1 { get { return m_Dashboard1; } }
        private Graphics.Objects.ScriptObjects.ILabel Label1 { get { return m_Label1; } }

        #endregion  
        #region ScreenTag

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Turns an expression such as "#Tank.Level" into a runtime call: it splits on '.', strips
        /// '#' from the first part to look up the screen tag, keeps the segment after the last '/'
        /// of that tag's name, then appends ".Level" again. Any exception along the way, including
        /// one from a null tag, is swallowed and null is returned.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                var subexpr = new string[] { screenTagExpr };
                // Without a '.', the single-element array keeps the whole expression as the tag
                // name.
                if (screenTagExpr.Contains('.'))
                    subexpr = screenTagExpr.Split('.');
                var retval = getScreenTag(subexpr[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (subexpr.Length > 1)
                    for (var i = 1; i < subexpr.Length; i++)
                        retval += "." + subexpr[i];
                return ScreenTagItem.NormalizeRuntimeCall(retval);
            }
            catch {}
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// A second registration of the same method on the same target first removes the earlier
        /// one, so the handler runs once per change rather than once per registration.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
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
                // The invocation list is a snapshot, so removing entries inside the loop does not
                // change what is iterated; matching on Method and Target also catches a separately
                // created delegate for the same method.
                Delegate[] delegates = ScreenTagChanging.GetInvocationList();
                foreach (Delegate del in delegates)
	            {
	               if (del.Method == handler.Method && del.Target == handler.Target)
	                   ScreenTagChanging -= (ScreenTagChangingHandler)del;
	            }
            }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Follows the same once-per-method-and-target rule as RegisterOnScreenTagChanging.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
                ScreenTagChanged += handler;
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
                Delegate[] delegates = ScreenTagChanged.GetInvocationList();
                foreach (Delegate del in delegates)
	            {
	               if (del.Method == handler.Method && del.Target == handler.Target)
	                   ScreenTagChanged -= (ScreenTagChangedHandler)del;
	            }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
        #endregion
        #region IDisposable Members
        /// <summary>
        /// Each held object is disposed and nulled, so a second Dispose skips it; the window is
        /// only dereferenced, not closed, and because the field is static this clears it for every
        /// instance.
        /// </summary>
        public void Dispose()
        {
            if (m_Image1 != null)
            {
                m_Image1.Dispose();
                m_Image1 = null;
            }

            if (m_Dashboard1 != null)
            {
                m_Dashboard1.Dispose();
                m_Dashboard1 = null;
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
        
/// <summary>
/// Ignores its tag array and returns whatever the language runtime holds under "Dashboards".
/// </summary>
public object Func____9b07c7d1_9e41_4de9_a20e_ed938d62cab4(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return LanguageRuntime.GetValue("Dashboards");
}
/// <summary>
/// Returns a new, empty array on each call.
/// </summary>
public ITagProperty[] GetTags9b07c7d1_9e41_4de9_a20e_ed938d62cab4()
{
return new ITagProperty[]
{
};
}
/// <summary>
/// Like the method above, lists no screen tags.
/// </summary>
public ITagProperty[] GetScreenTags9b07c7d1_9e41_4de9_a20e_ed938d62cab4()
{
return new ITagProperty[]
{
};
}
    }
}
