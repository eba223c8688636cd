/*
 * Multiplies two bound screen tags, "value" and "mult", shows the product in a text box, and on
 * double-click opens a template screen that receives both tag names. The Document setter must run
 * before any handler, because it caches the window and looks up the text box. Tags arrive through
 * setScreenTag by case-insensitive name, and a setter that changes a tag raises ScreenTagChanging
 * before the swap and ScreenTagChanged after it. Paired GetTags and GetScreenTags methods report
 * which tag properties each logical unit subscribes to, and Dispose releases the text box and the
 * window reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using ZentaDex.Libs;

namespace ValroVo.CustomLogic
{
    public class SetValueMulti_TextBox : IDocumentLogic, IDisposable
    {
        #region Document and basic wrapper
        /// <summary>
        /// Static, so every instance shares one window reference: the latest Document assignment
        /// replaces it, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb = false;
        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                // Looked up by the fixed object name "TextBox1"; TextBox1 stays null until this
                // setter has run.
                m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
            }
        }
        #region Window
        private static IGWindow Window { get { return m_oWindow; } }
        private static double Width {  get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        private static void Maximize() { m_oWindow.Maximize(); }
        private static void Minimize() { m_oWindow.Minimize(); }
        private static void Restore() { m_oWindow.Restore(); }
        private static void Close() { m_oWindow.Close(); }
        private static void Print(string title) { m_oWindow.Print(title); }
        #endregion
        #endregion

        #region Graphic Object
        private ITextBox m_TextBox1;
        private ITextBox TextBox1 { get { return m_TextBox1; } }

        #endregion

        #region Screen Tag
        /// <summary>
        /// Starts as ScriptTagWrapper.Default, so the setter's _Name comparison always has an
        /// existing wrapper to compare against.
        /// </summary>
        private ScriptTagWrapper m_value = ScriptTagWrapper.Default;
        private ScriptTagWrapper value
        {
            get
            {
                return m_value;
            }
            set
            {
                // Compares by _Name only, so assigning a different wrapper with the same name
                // keeps the old wrapper and raises no events.
                if (m_value._Name != value._Name)
                {
                    OnScreenTagChanging("value");
                    m_value = value;
                    OnScreenTagChanged("value");
                }
            }
        }

        private ScriptTagWrapper m_mult = ScriptTagWrapper.Default;
        private ScriptTagWrapper mult
        {
            get
            {
                return m_mult;
            }
            set
            {
                if (m_mult._Name != value._Name)
                {
                    OnScreenTagChanging("mult");
                    m_mult = value;
                    OnScreenTagChanged("mult");
                }
            }
        }

        /// <summary>
        /// Matches names case-insensitively through ToUpper, so "Value" and "VALUE" both reach the
        /// value setter; unknown names are ignored without error.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            switch (varName.ToUpper())
            {
                case "VALUE":
                    value = tag;
                    break;
                case "MULT":
                    mult = tag;
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Returns null for an unrecognised name, which getScreenTagValue turns into a null result
        /// through its catch.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "VALUE":
                    return value;
                case "MULT":
                    return mult;
                default:
                    return null;
            }
        }
        /// <summary>
        /// Example: "#value.Name" splits into ["#value", "Name"], the '#' is stripped, and a tag
        /// named "Area/Line1/Speed" keeps only "Speed". Appending the remaining parts gives
        /// "Speed.Name", which is passed to NormalizeRuntimeCall. Any exception on the way, such as
        /// an unknown variable name, yields null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] VarFunc = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.')) VarFunc = screenTagExpr.Split('.');

                string TagName = getScreenTag(VarFunc[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (VarFunc.Length > 1)
                {
                    for (int i = 1; i < VarFunc.Length; i++)
                    {
                        TagName += "." + VarFunc[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(TagName);        
            }
            catch { }
            return null;
        }
        #endregion

        #region Event
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removes every existing entry for the same method and target before adding one, so
        /// registering twice leaves exactly one subscription.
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
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Compares Method and Target rather than the delegate instances, so an
                    // equivalent handler created elsewhere still matches.
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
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
        /// Follows the same rule as RegisterOnScreenTagChanging: one subscription per method and
        /// target pair.
        /// </summary>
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
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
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
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes only the text box; the window is dereferenced, not closed.
        /// </summary>
        public void Dispose()
        {
            if (m_TextBox1 != null)
            {
                m_TextBox1.Dispose();
                m_TextBox1 = null;
            }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        #endregion

        #region Logical Units

        /// <summary>
        /// Event handler for the logical unit whose identifier is in the method name; it multiplies
        /// the current values of the two tags on each call.
        /// </summary>
        public void Func____dee6081e_d8d3_4840_9cea_c04bab625307(ILogicalUnit sender)
        {
            TextBox1.Text = (string)(value.Value * mult.Value);
        }

        /// <summary>
        /// This unit subscribes to no global tags, so it returns an empty array.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagsdee6081e_d8d3_4840_9cea_c04bab625307()
        {
            return new Kernel.Tag.ITagProperty[]
            {

            };
        }

        public Kernel.Tag.ITagProperty[] GetScreenTagsdee6081e_d8d3_4840_9cea_c04bab625307()
        {
            // Always has two slots. If reading a property throws, later slots stay null and the
            // partial array is still returned; for example, a failure on mult gives
            // [valueProperty, null].
            Kernel.Tag.ITagProperty[] getObject = new Kernel.Tag.ITagProperty[2];
            try
            {
                getObject[0] = value.GetSubscribedProperty();
                getObject[1] = mult.GetSubscribedProperty();
            
            }
            catch (Exception){}
            return getObject;
        }

        /// <summary>
        /// Reads each tag's ".Name" member, so the opened screen gets the same bindings under the
        /// keys "value" and "mult".
        /// </summary>
        public void TextBox1_MouseDoubleClick(ILogicalUnit sender)
        {
            string tagName1 = (string)value.GetMember(".Name").Value;
            string tagName2 = (string)mult.GetMember(".Name").Value;
            Dictionary<string, string> par = new Dictionary<string, string>();
            par.Add("value", tagName1);
            par.Add("mult", tagName2);
            // The screen path and parameter keys must match what the template screen expects for
            // its own screen tags.
            JalsaTia.Open("ScrTemplates\\ScrSetValueMulti", par);
        }

        public Kernel.Tag.ITagProperty[] GetTags6e3e8b1a_ad24_466e_ac66_37a949f24b2e()
        {
            return new Kernel.Tag.ITagProperty[]
            {

            };
        }

        /// <summary>
        /// Subscribes to the ".Name" members that the double-click handler reads, rather than to
        /// the tag values.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetScreenTags6e3e8b1a_ad24_466e_ac66_37a949f24b2e()
        {
            Kernel.Tag.ITagProperty[] getObject = new Kernel.Tag.ITagProperty[2];
            try
            {
                getObject[0] = value.GetMember(".Name").GetSubscribedProperty();
                getObject[1] = mult.GetMember(".Name").GetSubscribedProperty();
            }
            catch (Exception){}
            return getObject;
        }

        /// <summary>
        /// Calls the service client helper with the fixed argument "Startup" when the startup
        /// logical unit fires.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion
    }
}
