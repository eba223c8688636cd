/*
 * Binds a screen's window, one rectangle and two labels to two screen tags, sMessage and sGroup,
 * and sends an event when the rectangle is pressed. The Document setter must run first: it stores
 * the window in a static field and looks up the three graphic objects by name. setScreenTag swaps
 * the tag wrappers and raises ScreenTagChanging before and ScreenTagChanged after each real
 * change. Func____4dda6449… copies the two tag values into the labels. Rectangle1_MouseDown builds
 * its event from those label texts and the current user, and Dispose releases the graphic objects
 * and clears the window reference.
 */
using System;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.History;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using ZentaDex;
using ZentaDex.Libs;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Net.Http.Headers;

using Graphics;
using Graphics.Objects.ScriptObjects;
using System.Linq;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// The GetTags and GetScreenTags methods that share a suffix return tag properties. The
    /// 4dda6449 pair reports the two screen tags that Func____4dda6449… reads, and the 84229641
    /// pair reports the CURRENTUSER tag, which Rectangle1_MouseDown also reads.
    /// </summary>
    public class CfrMessageTpl01 : IDocumentLogic, IDisposable
    {
        #region Attributes

        /// <summary>
        /// Static, so every instance shares one window: setting Document on any instance replaces
        /// it, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        private IRectangle m_Rectangle1;
        private ILabel m_Label1;
        private ILabel m_Label2;

        /// <summary>
        /// Starts as ScriptTagWrapper.Default, and the setter compares against this value's _Name
        /// on the first assignment.
        /// </summary>
        private ScriptTagWrapper m_sMessage = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_sGroup = ScriptTagWrapper.Default;

        private static bool IsRunningWeb = false;
        #endregion

        #region Properties


        public IGDocumentWrapper Document
        {
            set
            {
                // Width, Height, Left, Top, Title and the window methods below all go through this
                // field with no null check, so they throw NullReferenceException before this
                // setter runs or after Dispose.
                m_oWindow = value.getWindow();

                // A direct cast: an object of another type under this name throws
                // InvalidCastException here, and a null lookup result is stored as null.
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
            }
        }

        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

        /// <summary>
        /// Width, Height, Left and Top read and write the shared window directly; nothing is cached
        /// in this class.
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


        private IRectangle Rectangle1
        {
            get
            {
                return m_Rectangle1;
            }
        }

        private ILabel Label1
        {
            get
            {
                return m_Label1;
            }
        }

        private ILabel Label2
        {
            get
            {
                return m_Label2;
            }
        }

        private ScriptTagWrapper sMessage
        {
            get
            {
                return m_sMessage;
            }
            set
            {
                // Compares only by _Name, so assigning a different wrapper for the same tag name
                // keeps the old wrapper and raises no events.
                if (m_sMessage._Name != value._Name)
                {
                    // Changing fires while the old wrapper is still stored and Changed fires after
                    // the new one is in place, so handlers can see both states.
                    OnScreenTagChanging("sMessage");
                    m_sMessage = value;
                    OnScreenTagChanged("sMessage");
                }
            }
        }

        private ScriptTagWrapper sGroup
        {
            get
            {
                return m_sGroup;
            }
            set
            {
                if (m_sGroup._Name != value._Name)
                {
                    OnScreenTagChanging("sGroup");
                    m_sGroup = value;
                    OnScreenTagChanged("sGroup");
                }
            }
        }

        #endregion

        #region Methods 

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Upper-casing makes the match case-insensitive ("sMessage" and "smessage" both hit).
            // An unknown name is silently ignored, and a null name throws NullReferenceException.
            switch (varName.ToUpper())
            {
                case "SMESSAGE":
                    {
                        sMessage = tag;
                        break;
                    }
                case "SGROUP":
                    {
                        sGroup = tag;
                        break;
                    }
            }
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            // Stays null for any name other than the two screen tags.
            ScriptTagWrapper oTag = null;
            switch (varName.ToUpper())
            {
                case "SMESSAGE":
                    {
                        oTag = sMessage;
                        break;
                    }
                case "SGROUP":
                    {
                        oTag = sGroup;
                        break;
                    }
            }
            return oTag;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // Example: "#sMessage.Value" splits into ["#sMessage", "Value"], the '#' is
                // removed, and if sMessage's _Name is "A/B/Msg" the last '/' segment "Msg" is
                // kept. ".Value" is then appended, giving "Msg.Value" for NormalizeRuntimeCall.
                string[] exprItems = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    exprItems = screenTagExpr.Split('.');
                }
                // An unknown name makes getScreenTag return null, so ._Name throws and the catch
                // turns it into a null result. Any exception from NormalizeRuntimeCall also ends
                // in null.
                string objectID = getScreenTag(exprItems[0].Replace("#", ""))._Name.Split('/').Last();
                if (exprItems.Length > 1)
                {
                    for (int iIndex = 1; iIndex < exprItems.Length; iIndex++)
                    {
                        objectID += "." + exprItems[iIndex];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(objectID);
            }
            catch
            {
            }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Removing before adding means registering the same handler twice still leaves it
        /// subscribed only once.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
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
                foreach (var item in ScreenTagChanging.GetInvocationList())
                {
                    // Matches by Method and Target rather than delegate identity, so a newly
                    // created delegate for the same method and object removes the registered one,
                    // and every matching entry is removed. GetInvocationList returns a copy, so
                    // removing entries inside the loop does not disturb it.
                    if (item.Method == handler.Method && item.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)item;
                    }
                }
            }

        }

        private void OnScreenTagChanging(string screenTag)
        {
            // With no subscribers nothing is raised.
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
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
                foreach (var item in ScreenTagChanged.GetInvocationList())
                {
                    if (item.Method == handler.Method && item.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)item;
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

        public void Dispose()
        {
            // Each graphic object is disposed once and then nulled, so a second Dispose call skips
            // them.
            if (m_Rectangle1 != null)
            {
                m_Rectangle1.Dispose();
                m_Rectangle1 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_Label2 != null)
            {
                m_Label2.Dispose();
                m_Label2 = null;
            }
            // The window is neither closed nor disposed; only the shared static reference is
            // cleared.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        #endregion

        #region Functions

        public void Func____4dda6449_a949_4593_a0f3_afd8f2b84dff(ILogicalUnit sender)
        {
            // A non-string tag value throws InvalidCastException here, while a null value just
            // empties the label.
            string text = (string)sMessage.Value;
            string groupname = (string)sGroup.Value;
            Label1.Text = text;
            Label2.Text = groupname;
        }

        public ITagProperty[] GetTags4dda6449_a949_4593_a0f3_afd8f2b84dff()
        {
            // This function reads only the two screen tags, so the list of regular tags is empty.
            return new ITagProperty[]
            {        };
        }

        public ITagProperty[] GetScreenTags4dda6449_a949_4593_a0f3_afd8f2b84dff()
        {
            // Fixed at two slots. If the first GetSubscribedProperty throws, the catch leaves both
            // slots null, and the array is still returned with those nulls.
            ITagProperty[] properties = new ITagProperty[2];
            try
            {
                properties[0] = sMessage.GetSubscribedProperty();
                properties[1] = sGroup.GetSubscribedProperty();
            }
            catch (Exception)
            {
            }
            return properties;
        }

        public void Rectangle1_MouseDown(ILogicalUnit sender)
        {
            // The first argument is Label2's text, which holds the group, and the second is "User:
            // <user> - <Label1 text>", for example "User: op1 - Pump fault". It reads the labels
            // rather than the tags, so it sends whatever Func____4dda6449… last copied into them.
            SVEvent.Send(Label2.Text, "User: " + ViewerTagManager.GetTagProperty(@"CURRENTUSER;0", true).ValueScript + " - " + Label1.Text);
            SVApplications.Output("SendEvent");
        }

        public ITagProperty[] GetTags84229641_069a_4a20_aa64_b8a65cf84f8c()
        {
            // If the lookup throws, the single slot stays null and is still returned.
            ITagProperty[] properties = new ITagProperty[1];
            try
            {
                properties[0] = ViewerTagManager.GetTagProperty(@"CURRENTUSER;0", true);
            }
            catch (Exception)
            {
            }
            return properties;
        }

        public ITagProperty[] GetScreenTags84229641_069a_4a20_aa64_b8a65cf84f8c()
        {
            return new ITagProperty[]
             {        };
        }

        #endregion

        #region LogicHandlers

        public void Startup(ILogicalUnit sender)
        {
            // Only passes the literal handler name "Startup" to
            // RunServiceClientHelper.RunServiceClient; the graphic objects come solely from the
            // Document setter.
            RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion
    }
}
