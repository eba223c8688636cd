/*
 * Binds one screen document to this logic object. Setting Document stores the document's window in
 * a static field and looks up five user objects by name; Dispose later disposes those objects and
 * clears all the references. The window properties and methods pass straight through to that
 * static window, so they need Document to have been set first. getScreenTagValue rewrites a
 * "#name.member" expression into a runtime tag call through getScreenTag. The register methods
 * keep one subscription per handler on each of two change events.
 */
using System;
using Kernel.Tag;
using Kernel.Logic;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using System.Linq;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
    public class ScrDriversTpl01 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Because this field is static, every instance shares the window from the most recent
        /// Document assignment. The helpers below throw NullReferenceException if no document has
        /// been set yet, or after Dispose has cleared the field.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb;

        private IUserObject m_Template8;
        private IUserObject m_Template4;
        private IUserObject m_Template14;
        private IUserObject m_Template17;
        private IUserObject m_Template20;

        public IGDocumentWrapper Document
        {
            set
            {
                // A name that isn't found comes back null through the casts below, and Dispose
                // allows for that by checking each field. An object of another type makes its cast
                // throw InvalidCastException, and the remaining lookups are then skipped.
                m_oWindow = value.getWindow();
                m_Template8  = (IUserObject) value.getScriptGraphicObjectByName("Template8");
                m_Template4  = (IUserObject) value.getScriptGraphicObjectByName("Template4");
                m_Template14  = (IUserObject) value.getScriptGraphicObjectByName("Template14");
                m_Template17  = (IUserObject) value.getScriptGraphicObjectByName("Template17");
                m_Template20  = (IUserObject) value.getScriptGraphicObjectByName("Template20");
            }
        }

        #region Properties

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

        #endregion

        #region Graphic Object

        private IUserObject Template8
        {
            get { return m_Template8; }
        }        
        private IUserObject Template4
        {
            get { return m_Template4; }
        }        
        private IUserObject Template14
        {
            get { return m_Template14; }
        }        
        private IUserObject Template17
        {
            get { return m_Template17; }
        }        
        private IUserObject Template20
        {
            get { return m_Template20; }
        }        

        #endregion

        #region Functions

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Do nothing                
        }
    
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            // Any exception in this block is swallowed, and the method returns null. That includes
            // a null tag from getScreenTag or an empty expression.
            try
            {
                // An expression without a dot stays as a single segment, so "#Speed" stays as
                // ["#Speed"].
                string[] arrSelectionTags = new string[]{screenTagExpr};
                if (screenTagExpr.Contains('.'))
                    arrSelectionTags = screenTagExpr.Split('.');
                // Example: "#Motor.Value" splits into ["#Motor", "Value"]. The '#' is stripped to
                // look up "Motor", and only the part of the tag's _Name after its last '/' is
                // kept, so "Area/Motor" gives "Motor".
                string strRuntimeTag = getScreenTag(arrSelectionTags[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                // The remaining segments are joined back with dots, so the example becomes
                // "Motor.Value" before it is normalized.
                if (arrSelectionTags.Length > 1)
                    for (int iArrIndex = 1; iArrIndex < arrSelectionTags.Length; iArrIndex++)
                        strRuntimeTag += "." + arrSelectionTags[iArrIndex];
                return ScreenTagItem.NormalizeRuntimeCall(strRuntimeTag);
            }
            catch
            {
            }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Registering a handler again first removes its earlier copies, so it runs only once per
        /// change however often it is registered.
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
                // The loop walks over a copied invocation list, so the event can be changed inside
                // it. Delegates are matched by Method and Target rather than by reference, so
                // every copy of the handler is removed even when it was wrapped in a different
                // delegate instance.
                Delegate[] invocationList = ScreenTagChanging.GetInvocationList();

                foreach (Delegate del in invocationList)
                {
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)del;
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
        /// <summary>
        /// Works the same way as RegisterOnScreenTagChanging, with the same single-subscription
        /// rule.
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
                Delegate[] invocationList = ScreenTagChanged.GetInvocationList();

                foreach (Delegate del in invocationList)
                {
                    // Compares by Method and Target so that a handler passed in as a new delegate
                    // instance still matches.
                    if (del.Method == handler.Method && del.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)del;
                    }
                }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }

        /// <summary>
        /// Each template is nulled after it is disposed, so a second Dispose call skips it. The
        /// static window is only cleared, not closed, and clearing it also affects every other
        /// instance.
        /// </summary>
        public void Dispose()
        {
            if (m_Template8 != null)
            {
                m_Template8.Dispose();
                m_Template8 = null;
            }
            if (m_Template4 != null)
            {
                m_Template4.Dispose();
                m_Template4 = null;
            }
            if (m_Template14 != null)
            {
                m_Template14.Dispose();
                m_Template14 = null;
            }
            if (m_Template17 != null)
            {
                m_Template17.Dispose();
                m_Template17 = null;
            }
            if (m_Template20 != null)
            {
                m_Template20.Dispose();
                m_Template20 = null;
            }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }	
        }
        #endregion

        #region User Script Functions

        public void OnOpen(ILogicalUnit sender)
        {
        }

        /// <summary>
        /// Returns a new, empty array on every call.
        /// </summary>
        public ITagProperty[] GetTags8c92c8ca_e547_4c26_9a2a_42bc6e9c2161()
        {
            return new ITagProperty[]
            {
            };
        }

        public ITagProperty[] GetScreenTags8c92c8ca_e547_4c26_9a2a_42bc6e9c2161()
        {
            return new ITagProperty[]
            {
            };
        }

        #endregion

        #region User Symbol Functions

        #endregion

        public void Startup(ILogicalUnit sender)
        {
            // The sender argument is not used. Only the fixed name "Startup" is passed to the
            // helper.
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
