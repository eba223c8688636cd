/*
 * Turns the value of one bound screen tag, fValue, into the angle of a needle bitmap on a gauge
 * screen. The host first sets Document, which looks up the window and the two bitmaps by name. It
 * then binds the tag through setScreenTag and collects the tags to subscribe from GetScreenTags.
 * The Func handler reads the tag's value together with its MinValue and MaxValue members and
 * rotates the needle. Rebinding fValue to a tag with a different name raises ScreenTagChanging
 * before the swap and ScreenTagChanged after it.
 */
using System;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AppClient;
using System.Linq;

namespace ValroVo.CustomLogic
{
    public class SpeedMeter01 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one window: the last Document set wins, and Dispose on
        /// any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
        private IBitmap m_Bitmap7;
        private IBitmap m_Needle;
        static bool IsRunningWeb;
        /// <summary>
        /// Starts as ScriptTagWrapper.Default so the fValue setter has a _Name to compare against
        /// before any tag is bound.
        /// </summary>
        private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;

        #region Document Property
        public IGDocumentWrapper Document
        {
            set
            {
                // Must run before any of the window properties or methods below, because they use
                // m_oWindow without a null check.
                m_oWindow = value.getWindow();
                // A named object that exists but is not an IBitmap makes this cast throw
                // InvalidCastException.
                m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
                m_Needle = (IBitmap)value.getScriptGraphicObjectByName("Needle");
            }
        }
        #endregion

        #region Window Properties

        static IGWindow Window
        {
            get
            {
                return (IGWindow)m_oWindow;
            }
        }

        static double Width
        {
            get
            {
                return (double)m_oWindow.Width;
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
                return (double)m_oWindow.Height;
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
                return (double)m_oWindow.Left;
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
                return (double)m_oWindow.Top;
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
                return (string)m_oWindow.Title;
            }
            set
            {
                m_oWindow.Title = value;
            }
        }

        #endregion

        #region Window Methods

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

        #endregion

        #region ScriptList Properties


        IBitmap Bitmap7
        {
            get
            {
                return (IBitmap)m_Bitmap7;
            }
        }

        IBitmap Needle
        {
            get
            {
                return (IBitmap)m_Needle;
            }
        }

        #endregion

        #region ScreenTagWrapper Properties

        ScriptTagWrapper fValue
        {
            get { return m_fValue; }
            // A tag with the same _Name as the current one is ignored, so the earlier wrapper
            // instance is kept and no events fire.
            set { if (m_fValue._Name != value._Name) { OnScreenTagChanging("fValue"); m_fValue = value; OnScreenTagChanged("fValue"); } }
        }

        #endregion

        #region IDocumentLogic Membres


        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // The match ignores case through ToUpper, and any other name is silently dropped.
            if (varName.ToUpper() == "FVALUE")
            {
                fValue = tag;
            }
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            if (varName.ToUpper() == "FVALUE")
            {
                return fValue;
            }
            // Unknown names give null, so getScreenTagValue fails on _Name and its catch returns
            // null.
            return null;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] parts = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.')) parts = screenTagExpr.Split('.');
                // Example: "#fValue.MinValue" splits into "#fValue" and "MinValue". The "#" is
                // stripped and the bound tag is looked up. Only the last "/" segment of its name
                // is kept, for instance "a/Speed" gives "Speed", and the remaining parts are
                // appended to give "Speed.MinValue".
                string path = this.getScreenTag(parts[0].Replace("#", string.Empty))._Name.Split('/').Last();
                if (parts.Length > 1)
                {
                    for (int i = 1; i < parts.Length; i++)
                    {
                        path = path + "." + parts[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(path);
            }
            catch { }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Matching delegates are removed before adding, so registering the same handler twice
        /// leaves only one subscription.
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
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Compares method and target rather than delegate identity, so an equivalent
                    // handler built separately still matches, and every match is removed.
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
        /// Works the same way as RegisterOnScreenTagChanging: any existing subscription of this
        /// handler is removed first.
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

        #region IDisposable Membres

        /// <summary>
        /// Fields are nulled after use, so a second Dispose does nothing. The window is only
        /// released here and is not closed.
        /// </summary>
        public void Dispose()
        {
            if (m_Bitmap7 != null) { m_Bitmap7.Dispose(); m_Bitmap7 = null; }
            if (m_Needle != null) { m_Needle.Dispose(); m_Needle = null; }
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        #endregion

        #region Partial Methods

        public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(ILogicalUnit sender)
        {
            // The casts unbox, so each member value must be a boxed double, otherwise they throw
            // InvalidCastException.
            double min = (double)fValue.GetMember(".MinValue").Value;
            double max = (double)fValue.GetMember(".MaxValue").Value;
            // The value is scaled to a percentage of the min–max range, times 1.7 degrees, then
            // offset by -145. Example: min 0, max 200, value 100 gives original 100, val 0.5, val2
            // 85 and an angle of -60. The needle sweeps from -145 at min to 25 at max.
            double original = (double)fValue.Value - min;
            double val = (100 / (max - min));
            double val2 = original * val * 1.7;
            this.Needle.Angle = val2 - 145;
        }

        public ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            // This handler needs no plain tags, only the screen tags below.
            return new ITagProperty[0] { };
        }

        public ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            // Three fixed slots. If a member lookup throws, the catch leaves the later slots null
            // and the partly filled array is still returned.
            ITagProperty[] tags = new ITagProperty[3];
            try
            {
                tags[0] = fValue.GetMember(".MinValue").GetSubscribedProperty();
                tags[1] = fValue.GetMember(".MaxValue").GetSubscribedProperty();
                tags[2] = fValue.GetSubscribedProperty();
            }
            catch (Exception) { }
            return tags;
        }

        public void Startup(ILogicalUnit sender)
        {
            // Only forwards the "Startup" name to the service helper; it does not touch the screen
            // tag or the graphics.
            RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion
    }
}
