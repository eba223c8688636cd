/*
 * Provides screen logic for a document: the Document setter captures the window and a named
 * button, which the static window helpers and the handlers then use. The window is kept in a
 * static field, so all instances share it, and Dispose clears it for all of them. Screen-tag
 * expressions are turned into a runtime item name. Two events keep one copy per handler by
 * removing matches before adding.
 */
using System.Linq;

using Graphics;
using Graphics.Objects.ScriptObjects;

using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;

using ZentaDex.Libs;

using System;

namespace ValroVo.CustomLogic
{
    public class SystemSecurity : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static and shared by every instance; it must be set through Document before any window
        /// helper runs, or those helpers throw a NullReferenceException.
        /// </summary>
        static IGWindow m_oWindow;
        static bool IsRunningWeb = false;

        IButton m_Button10;

        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();

                // The direct cast throws InvalidCastException if the object found under that name
                // is not an IButton.
                m_Button10 = (IButton)value.getScriptGraphicObjectByName("Button10");
            }
        }

        static IGWindow Window { get => m_oWindow; }

        static double Width { get => m_oWindow.Width; set => m_oWindow.Width = value; }

        static double Height { get => m_oWindow.Height; set=> m_oWindow.Height = value; }

        static double Left { get => m_oWindow.Left; set => m_oWindow.Left = value; }

        static double Top { get => m_oWindow.Top; set => m_oWindow.Top = value; }

        static string Title { get => m_oWindow.Title; set=>m_oWindow.Title = value; }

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

        IButton Button10 { get => m_Button10; }

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Any exception during parsing or lookup is swallowed and null is returned. For example,
        /// "#Tank.Level" splits into "#Tank" and "Level", "#" is stripped from the first token, and
        /// the result is the last '/' segment of the tag name plus ".Level".
        /// </summary>
        public object getScreenTagValue(string screenTagExpr) 
        {
            try
            {
                var tokensArry = new[] { screenTagExpr };

                if (screenTagExpr.Contains('.'))
                    tokensArry = screenTagExpr.Split('.');

                var tag = getScreenTag(tokensArry[0].Replace(('#').ToString(), "")); //Try get tag from screen
                var tagName = tag._Name.Split('/').Last();

                if (tokensArry.Length > 1)  //If it is array/structure, return the item
                {
                    for (int i = 1; i < tokensArry.Length; i++)
                        tagName = tagName + '.' + tokensArry[i];
                }

                return ScreenTagItem.NormalizeRuntimeCall(tagName);
            }
            catch { }

            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Removing any existing copy first means that registering the same handler twice still
        /// leaves only one subscription.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Only create unique events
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
                // GetInvocationList returns an array copy, so removing delegates from the event
                // inside this loop is allowed.
                foreach (ScreenTagChangingHandler a in ScreenTagChanging.GetInvocationList())
                {
                    // Handlers match on method and target, so a lambda created again with the same
                    // captured instance still matches.
                    if (a.Method == handler.Method && a.Target == handler.Target)
                        ScreenTagChanging -= a;
                }
            }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            ScreenTagChanging?.Invoke(screenTag);
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Follows the same rule as RegisterOnScreenTagChanging, so each handler is subscribed at
        /// most once.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Only create unique events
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
                foreach (ScreenTagChangedHandler a in ScreenTagChanged.GetInvocationList())
                {
                    if (a.Method == handler.Method && a.Target == handler.Target)
                        ScreenTagChanged -= a;
                }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            ScreenTagChanged?.Invoke(screenTag);
        }

        public void Dispose()
        {
            Button10?.Dispose();
            // Because the field is static, this clears the window for every instance, not only
            // this one.
            m_oWindow = null;
        }
        public void Button10_MouseUp(ILogicalUnit sender)
        {
            // The path is a literal with a Windows-style backslash separator.
            JalsaTia.Open("ScrTemplates\\ScrSystemSecurityTpl01");
        }

        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
