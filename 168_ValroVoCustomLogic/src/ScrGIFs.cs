/*
 * Runs the logic behind a screen holding two group boxes, nine bitmaps, seven buttons and a label,
 * with buttons that play, pause or restart bitmaps. The host assigns Document first: that setter
 * stores the window in a static field and looks up every control by name. Mouse-up handlers then
 * act on those cached bitmaps. Screen-tag lookup always resolves to nothing, so getScreenTagValue
 * returns null. The two change events drop repeat registrations by matching method and target.
 * Dispose releases each control and clears the shared window, which affects every instance of the
 * class.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;

#pragma warning disable 0414
#pragma warning disable 0169
namespace ValroVo.CustomLogic
{
    public class ScrGIFs : IDocumentLogic, IDisposable
    {
        #region atributes

        #region Document Components

        /// <summary>
        /// Static, so all instances share one window: each Document assignment replaces it, and
        /// Dispose on any instance sets it to null. The window helpers below throw
        /// NullReferenceException outside that span.
        /// </summary>
        private static IGWindow m_oWindow;

        private static Boolean IsRunningWeb = false;
        #endregion

        #region Component atributes
        /// <summary>
        /// The component fields stay null until the Document setter runs, and are filled only
        /// there.
        /// </summary>
        private IGroupbox m_GroupBox1;

        private IBitmap m_Image1;

        private IButton m_Button1;

        private IButton m_Button2;

        private IBitmap m_Image3;

        private IBitmap m_Image2;

        private IBitmap m_Image4;

        private IButton m_Button4;

        private IButton m_Button5;

        private IButton m_Button6;

        private IButton m_Button7;

        private IGroupbox m_GroupBox2;

        private IBitmap m_Image5;

        private IButton m_Button3;

        private IBitmap m_Image6;

        private IBitmap m_Image7;

        private IBitmap m_Image8;

        private IBitmap m_Image9;

        private ILabel m_Label1;

        #endregion

        #endregion

        #region IDocumentLogic Members

        public IGDocumentWrapper Document
        {
            set
            {

                // The window is stored before the controls are looked up. A name that yields null
                // leaves its field null, which Dispose tolerates; an object of another type makes
                // the cast throw InvalidCastException and stops the setter partway.
                m_oWindow = value.getWindow();
                this.m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
                this.m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                this.m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
                this.m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
                this.m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
                this.m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                this.m_Image4 = (IBitmap)value.getScriptGraphicObjectByName("Image4");
                this.m_Button4 = (IButton)value.getScriptGraphicObjectByName("Button4");
                this.m_Button5 = (IButton)value.getScriptGraphicObjectByName("Button5");
                this.m_Button6 = (IButton)value.getScriptGraphicObjectByName("Button6");
                this.m_Button7 = (IButton)value.getScriptGraphicObjectByName("Button7");
                this.m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
                this.m_Image5 = (IBitmap)value.getScriptGraphicObjectByName("Image5");
                this.m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
                this.m_Image6 = (IBitmap)value.getScriptGraphicObjectByName("Image6");
                this.m_Image7 = (IBitmap)value.getScriptGraphicObjectByName("Image7");
                this.m_Image8 = (IBitmap)value.getScriptGraphicObjectByName("Image8");
                this.m_Image9 = (IBitmap)value.getScriptGraphicObjectByName("Image9");
                this.m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }

        #endregion

        #region Properties
        /// <summary>
        /// Each static window property and method below forwards straight to m_oWindow and adds no
        /// checks of its own.
        /// </summary>
        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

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
        private static String Title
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
        #endregion

        #region Methods

        /// <summary>
        /// Maximize, Minimize, Restore, Close and Print pass through to the shared window, so they
        /// need a Document to have been set and Dispose not yet called.
        /// </summary>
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
        private static void Print(String title)
        {
            m_oWindow.Print(title);
        }
        #endregion

        #region Component Properties
        /// <summary>
        /// Read-only views of the fields cached by the Document setter; they return null for any
        /// control the lookup did not find.
        /// </summary>
        private IGroupbox GroupBox1
        {
            get
            {
                return this.m_GroupBox1;
            }
        }
        private IBitmap Image1
        {
            get
            {
                return this.m_Image1;
            }
        }
        private IButton Button1
        {
            get
            {
                return this.m_Button1;
            }
        }
        private IButton Button2
        {
            get
            {
                return this.m_Button2;
            }
        }
        private IBitmap Image3
        {
            get
            {
                return this.m_Image3;
            }
        }
        private IBitmap Image2
        {
            get
            {
                return this.m_Image2;
            }
        }
        private IBitmap Image4
        {
            get
            {
                return this.m_Image4;
            }
        }
        private IButton Button4
        {
            get
            {
                return this.m_Button4;
            }
        }
        private IButton Button5
        {
            get
            {
                return this.m_Button5;
            }
        }
        private IButton Button6
        {
            get
            {
                return this.m_Button6;
            }
        }
        private IButton Button7
        {
            get
            {
                return this.m_Button7;
            }
        }
        private IGroupbox GroupBox2
        {
            get
            {
                return this.m_GroupBox2;
            }
        }
        private IBitmap Image5
        {
            get
            {
                return this.m_Image5;
            }
        }
        private IButton Button3
        {
            get
            {
                return this.m_Button3;
            }
        }
        private IBitmap Image6
        {
            get
            {
                return this.m_Image6;
            }
        }
        private IBitmap Image7
        {
            get
            {
                return this.m_Image7;
            }
        }
        private IBitmap Image8
        {
            get
            {
                return this.m_Image8;
            }
        }
        private IBitmap Image9
        {
            get
            {
                return this.m_Image9;
            }
        }
        private ILabel Label1
        {
            get
            {
                return this.m_Label1;
            }
        }
        #endregion

        #region IScreenScriptCode Members

        /// <summary>
        /// Ignores both arguments, so nothing can be stored as a screen tag.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Returns null for every name, which decides what getScreenTagValue yields.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Builds a runtime path from an expression. For example, "#Tank.Level" splits into "#Tank"
        /// and "Level". Every '#' is stripped from the first part, the tag is looked up, and the
        /// last '/'-separated segment of its _Name gets ".Level" appended before normalization.
        /// Because getScreenTag returns null here, reading _Name throws and the method returns
        /// null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] var_operands = new string[] { screenTagExpr };
                // An expression with no dot stays a single operand, so the loop below adds
                // nothing.
                if (screenTagExpr.Contains('.'))
                {
                    var_operands = screenTagExpr.Split('.');
                }
                // Split('/').Last() keeps only the final path segment of the tag's name; a name
                // with no '/' is kept whole.
                string var_screenTag = getScreenTag(var_operands[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (var_operands.Length > 1)
                {
                    for (int x = 1; x < var_operands.Length; x++)
                    {
                        var_screenTag += "." + var_operands[x];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(var_screenTag);
            }
            catch { }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// When handlers are already attached, any entry with the same method and target is removed
        /// before adding, so a handler registered twice is invoked once. For example, registering
        /// h, h gives one h, and registering h, g, h gives g, h.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }

        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so the loop can remove entries from
                // the event while iterating. Matching on Method and Target also catches a
                // different delegate instance wrapping the same method on the same object.
                foreach (Delegate item in ScreenTagChanging.GetInvocationList())
                {
                    if (item.Method == handler.Method && item.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)item;
                    }
                }
            }
        }

        /// <summary>
        /// Invokes every attached handler in subscription order with the tag name; with none
        /// attached, nothing happens.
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
        /// Works the same way as RegisterOnScreenTagChanging, for the changed event: one entry per
        /// method and target pair.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
            }
            else
            {
                this.UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }

        /// <summary>
        /// Removes all matching entries, not just the first, comparing Method and Target as the
        /// changing-event version does.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate item in ScreenTagChanged.GetInvocationList())
                {
                    if (item.Method == handler.Method && item.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)item;
                    }
                }
            }
        }

        /// <summary>
        /// Raises ScreenTagChanged for the given tag name only when at least one handler is
        /// attached.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

        #endregion

        #region IScreenScript Members

        #region Dispose Methods

        /// <summary>
        /// Each control is checked for null because the Document setter may have found nothing for
        /// a name, or may never have run. The control fields are not reset afterwards, so a second
        /// Dispose disposes the same objects again.
        /// </summary>
        public void Dispose()
        {
            if (GroupBox1 != null)
            {
                GroupBox1.Dispose();
            }

            if (Image1 != null)
            {
                Image1.Dispose();
            }

            if (Button1 != null)
            {
                Button1.Dispose();
            }

            if (Button2 != null)
            {
                Button2.Dispose();
            }

            if (Image3 != null)
            {
                Image3.Dispose();
            }

            if (Image2 != null)
            {
                Image2.Dispose();
            }

            if (Image4 != null)
            {
                Image4.Dispose();
            }

            if (Button4 != null)
            {
                Button4.Dispose();
            }

            if (Button5 != null)
            {
                Button5.Dispose();
            }

            if (Button6 != null)
            {
                Button6.Dispose();
            }

            if (Button7 != null)
            {
                Button7.Dispose();
            }

            if (GroupBox2 != null)
            {
                GroupBox2.Dispose();
            }

            if (Image5 != null)
            {
                Image5.Dispose();
            }

            if (Button3 != null)
            {
                Button3.Dispose();
            }

            if (Image6 != null)
            {
                Image6.Dispose();
            }

            if (Image7 != null)
            {
                Image7.Dispose();
            }

            if (Image8 != null)
            {
                Image8.Dispose();
            }

            if (Image9 != null)
            {
                Image9.Dispose();
            }

            if (Label1 != null)
            {
                Label1.Dispose();
            }

            // m_oWindow is static, so this clears the window for every instance, not only this
            // one.
            m_oWindow = null;
        }

        #endregion

        #region EventHandlers

        /// <summary>
        /// Button1 and Button2 form a play/pause pair for Image4. Like every handler here, it
        /// throws if that bitmap was not found by name.
        /// </summary>
        public void Button1_MouseUp(ILogicalUnit sender)
        {
            Image4.Play();
        }


        public void Button2_MouseUp(ILogicalUnit sender)
        {
            Image4.Pause();
        }


        /// <summary>
        /// The buttons for Image3 are split: Button4 pauses it and Button6 plays it.
        /// </summary>
        public void Button4_MouseUp(ILogicalUnit sender)
        {
            Image3.Pause();
        }


        /// <summary>
        /// The buttons for Image2 are split: Button5 pauses it and Button7 plays it.
        /// </summary>
        public void Button5_MouseUp(ILogicalUnit sender)
        {
            Image2.Pause();
        }


        public void Button6_MouseUp(ILogicalUnit sender)
        {
            Image3.Play();
        }


        public void Button7_MouseUp(ILogicalUnit sender)
        {
            Image2.Play();
        }


        /// <summary>
        /// Restart is called before Play on each press, so Image5 is reset first and then set
        /// playing, whatever state it was in.
        /// </summary>
        public void Button3_MouseUp(ILogicalUnit sender)
        {
            Image5.Restart();
            Image5.Play();
        }


        /// <summary>
        /// Passes the fixed name "Startup" to RunServiceClientHelper.RunServiceClient when the host
        /// raises this handler; no controls or window state are touched.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion

        #endregion
    }
}
