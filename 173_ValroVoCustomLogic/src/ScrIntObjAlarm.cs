/*
 * Holds the logic for one screen document. Assigning Document captures the document's window and
 * its alarm viewer named "Alarm3", which the wrapper members and Dispose then use.
 * getScreenTagValue turns an expression such as "#Tag.Field" into a runtime key by resolving the
 * first segment through getScreenTag and appending the remaining segments. Two events let callers
 * attach handlers for before and after a screen tag changes, and registering an equal handler
 * again replaces it instead of adding it twice.
 */
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Linq;

namespace ValroVo.CustomLogic
{
    public class ScrIntObjAlarm : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so one window is shared by every instance: the last Document assigned wins, and
        /// Dispose on any instance clears it for all of them.
        /// </summary>
        static private IGWindow m_oWindow;
        static bool IsRunningWeb = false;


        private IGAlarmViewer m_Alarm3;
        


        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                // A null result stays null through the cast, but an object that is not an
                // IGAlarmViewer throws InvalidCastException here.
                m_Alarm3 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm3");

            }
           
        }



        #region Window
        static private IGWindow Window => m_oWindow;
        /// <summary>
        /// These wrappers dereference the static window directly, so they throw
        /// NullReferenceException before Document is assigned or after Dispose.
        /// </summary>
        static private double Width { get => m_oWindow.Width; set { m_oWindow.Width = value; } }
        static private double Height { get => m_oWindow.Height; set { m_oWindow.Height = value; } }
        static private double Left { get => m_oWindow.Left; set { m_oWindow.Left = value; } }
        static private double Top { get => m_oWindow.Top; set { m_oWindow.Top = value; } }
        static private string Title { get => m_oWindow.Title; set { m_oWindow.Title = value; } }
        static private void Maximize()
        {
            m_oWindow.Maximize();
        }
        static private void Minimize()
        {
            m_oWindow.Minimize();
        }
        static private void Restore()
        {
            m_oWindow.Restore();
        }
        static private void Close()
        {
            m_oWindow.Close();
        }
        static private void Print(string title)
        {
            m_oWindow.Print(title);
        }
        #endregion Window

        #region Alarm3
        private IGAlarmViewer Alarm3 => m_Alarm3;
        #endregion  Alarm3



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
                // Example: "#Pump.Speed" splits into ["#Pump", "Speed"], the first segment loses
                // its '#', and the key becomes the last '/' segment of that tag's _Name followed
                // by ".Speed".
                string[] pop = new string[1] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    pop = screenTagExpr.Split('.');

                }

                // Only the first segment has '#' removed and is resolved as a tag; later segments
                // are appended unchanged as member names.
                string Key = getScreenTag(pop[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (pop.Length > 1)
                {
                    for (int i = 1; i < pop.Length; i++)
                    {
                        Key = Key + "." + pop[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(Key);
            }
            catch { }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Attach the user function to this event when is necessary to manage and made change on screenTag before the value are showed on screen.
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Removing matching handlers before adding keeps a handler registered through this
            // method in the invocation list at most once.
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }
        /// <summary>
        /// Remove the handler from this event
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Matching uses Method and Target, so a new delegate instance for the same method on
            // the same object counts as equal, and every match is removed.
            if (ScreenTagChanging != null)
                foreach (var invocation in ScreenTagChanging.GetInvocationList())
                    if (invocation.Method == handler.Method && invocation.Target == handler.Target)
                        ScreenTagChanging -= (ScreenTagChangingHandler)invocation;
        }
        void OnScreenTagChanging(string screenTag)
        {
            // With no subscribers, raising the event does nothing.
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }
        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Attach the user function to this event 
        /// </summary>
        /// <param name="handler"></param>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Uses the same replace-then-add rule as RegisterOnScreenTagChanging.
            if (ScreenTagChanged == null)
                ScreenTagChanged += handler;
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }
        /// <summary>
        /// Remove the handler from this event
        /// </summary>
        /// <param name="handler"></param>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Uses the same Method and Target matching as UnregisterOnScreenTagChanging.
            if (ScreenTagChanged != null)
                foreach (var invocation in ScreenTagChanged.GetInvocationList())
                    if (invocation.Method == handler.Method && invocation.Target == handler.Target)
                        ScreenTagChanged -= (ScreenTagChangedHandler)invocation;
        }
        void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

        public void Dispose()
        {
            // Nulling each field after releasing it means a second Dispose call does nothing more.
            if (m_Alarm3 != null)
            {
                m_Alarm3.Dispose();
                m_Alarm3 = null;
            }


            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        public void Startup(ILogicalUnit sender)
        {
            // The string passed to the service client names the startup phase in which it is run.
            RunServiceClientHelper.RunServiceClient("Startup");
        }


    }
}
