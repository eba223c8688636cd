/*
 * Holds the logic for one screen, which reaches its window and two named graphic objects, a bitmap
 * and a ScottPlot trend. Setting Document captures all three, and every other member depends on
 * that having happened first. The window is kept in a static field, so every instance shares it
 * and the window of the most recently set document wins. The static wrappers forward size,
 * position, title and window commands to it, and Dispose releases the graphic objects and clears
 * the shared window. The events keep each handler subscribed at most once, matched by method and
 * target.
 */
using System;
using System.Linq;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel.AppClient;
namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Defines Screen Logic.
    /// </summary>
    public class ScrTrendHist : Graphics.IDocumentLogic, System.IDisposable
    {
        #region --------- Fields ---------
        /// <summary>        
        /// Window Object Script Variable.        
        /// </summary>        
        static Graphics.Objects.ScriptObjects.IGWindow m_oWindow;
        static bool IsRunningWeb = false;
        /// <summary>        
        /// Bitmap3 Object Script Variable.        
        /// </summary>        
        Graphics.Objects.ScriptObjects.IBitmap m_Bitmap3;
        /// <summary>        
        /// Trend1 Object Script Variable.        
        /// </summary>        
        Graphics.Objects.ScriptObjects.IGTrendScottPlot m_Trend1;
        #endregion --------- Fields ---------

        #region Screen Properties

        public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
        {
            set
            {
                // Each assignment overwrites the shared static window, so an earlier instance's
                // window wrappers then act on this document's window.
                m_oWindow = (Graphics.Objects.ScriptObjects.IGWindow)value.getWindow();
                // Lookup is by the designer name, and an object of another type makes the cast
                // throw InvalidCastException; a null result stays null through the cast.
                m_Bitmap3 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap3");
                m_Trend1 = (Graphics.Objects.ScriptObjects.IGTrendScottPlot)value.getScriptGraphicObjectByName("Trend1");
            }
        }
        #endregion Screen Properties

        #region Screen Methods
        /// <summary>
        /// Return Window.
        /// </summary>
        static Graphics.Objects.ScriptObjects.IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }
        /// <summary>
        /// These wrappers throw NullReferenceException if called before Document is set or after
        /// Dispose has cleared the window.
        /// </summary>
        static double Width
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
        static double Height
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
        static double Left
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
        static double Top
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
        static string Title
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
         #endregion Screen Methods

        #region Variable Properties
        /// <summary>
        /// Return Bitmap3.
        /// </summary>
        Graphics.Objects.ScriptObjects.IBitmap Bitmap3
        {
            get
            {
                return m_Bitmap3;
            }
        }
        /// <summary>
        /// Return Trend1.
        /// </summary>
        Graphics.Objects.ScriptObjects.IGTrendScottPlot Trend1
        {
            get
            {
                return m_Trend1;
            }
        }
        #endregion Variable Properties

        #region Variable Methods

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // An expression without a dot stays a single element, so the loop below adds
                // nothing.
                string[] screenTagElements = { screenTagExpr };

                if (screenTagExpr.Contains('.'))
                {
                    screenTagElements = screenTagExpr.Split('.');
                }

                // For "#Tag1.Value.X", every '#' is stripped from the first segment to give
                // "Tag1", and that name is resolved to a tag. Only the last '/' segment of the
                // tag's name is kept, so "/Area/Tag1" becomes "Tag1".
                string result =
                    getScreenTag(screenTagElements[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

                if (screenTagElements.Length > 1)
                {
                    // Re-appends the remaining segments with '.' between them, so the example
                    // becomes "Tag1.Value.X".
                    for (int i = 1; i < screenTagElements.Length; i++)
                    {
                        result += '.' + screenTagElements[i];
                    }
                }

                return ScreenTagItem.NormalizeRuntimeCall(result);
            }
            catch { }

            // Any exception from a null expression, a null tag or a null name ends in the empty
            // catch, so the caller gets null and no error.
            return null;
        }
        #endregion Variable Methods

        #region Events
        public event Graphics.ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Adds the handler directly when the event has no subscribers. Otherwise it first removes
        /// every matching entry, so calling this repeatedly with the same handler still leaves only
        /// one subscription.
        /// </summary>
        public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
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

        public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging != null)
            {
                // GetInvocationList returns an array snapshot, so removing entries inside the loop
                // does not disturb the iteration. Matching on Method and Target also removes a
                // separately created delegate that wraps the same method on the same object.
                foreach (Delegate delegateHandler in this.ScreenTagChanging.GetInvocationList())
                {
                    if (delegateHandler.Method == handler.Method &&
                        delegateHandler.Target == handler.Target)
                    {
                        this.ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)delegateHandler;
                    }
                }
            }
        }
        private void OnScreenTagChanging(string screenTag)
        {
            if (this.ScreenTagChanging != null)
            {
                this.ScreenTagChanging(screenTag);
            }
        }

        public event Graphics.ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Uses the same remove-then-add rule as RegisterOnScreenTagChanging, so a handler is
        /// subscribed to ScreenTagChanged at most once.
        /// </summary>
        public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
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

        public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged != null)
            {
                // Iterates over a snapshot and compares by method and target, exactly as
                // UnregisterOnScreenTagChanging does.
                foreach (Delegate delegateHandler in this.ScreenTagChanged.GetInvocationList())
                {
                    if (delegateHandler.Method == handler.Method &&
                        delegateHandler.Target == handler.Target)
                    {
                        this.ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)delegateHandler;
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
         #endregion Events

        public void Dispose()
        {
            // The cast reaches Dispose through IAbstractGObject. Setting the field to null
            // afterwards makes a second Dispose call skip this block.
            if (m_Bitmap3 != null)
            {
                ((Graphics.Objects.ScriptObjects.IAbstractGObject)m_Bitmap3).Dispose();
                m_Bitmap3 = null;
            }
            if (m_Trend1 != null)
            {
                ((Graphics.Objects.ScriptObjects.IAbstractGObject)m_Trend1).Dispose();
                m_Trend1 = null;
            }
            // The window is not disposed, only dropped, and because the field is static this also
            // cuts off every other instance's window wrappers.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
            return ;
        }

        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            // Passes only the literal "Startup" to the helper and ignores the sender.
            RunServiceClientHelper.RunServiceClient("Startup");
            return ;
        }
    }
}
