/*
 * Binds the named shapes of a gauge screen and holds its one screen variable, Value, a tag wrapper
 * whose swaps raise changing and changed events. The host assigns Document first: that caches the
 * window and the six shapes. Until then, the window helpers and shape properties have nothing to
 * act on. setScreenTag and getScreenTag route the name "VALUE" to that variable, and
 * getScreenTagValue turns expressions built on it into runtime tag paths. Dispose releases the
 * cached shapes and clears the window reference.
 */
#pragma warning disable 1591
namespace ValroVo.CustomLogic {
    using System;
    using System.Linq;
    using Graphics;

    using Graphics.Objects;
    using Graphics.Objects.ScriptObjects;

    using Kernel.Tag;
    using ZentaDex.Libs;
    using Kernel.Logic;



    public partial class Gaugetest : IDocumentLogic, IDisposable {

        // -------------------------------------------------------------------------
        #region CLASS VARIABLES 

        private static IGWindow m_oWindow;
        private static Boolean IsRunningWeb = false;

        private IEllipse m_Ellipse1;
        private IBitmap m_Image1;
        private IRectangle m_Rectangle1;
        private ILabel m_Label2;
        private ILabel m_Label3;
        private ILabel m_Label4;

        #endregion
        // -------------------------------------------------------------------------
        #region CLASS PROPERTIES

        public IGDocumentWrapper Document {
            // Each lookup is cast directly, so an object of another type throws
            // InvalidCastException, while a null lookup just stores null. The window field is
            // static, so every instance shares the last window assigned.
            set {
                m_oWindow = value.getWindow();
                m_Ellipse1 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
            }
        }

        #region IGWindow Class


        private static IGWindow Window {
            get { return m_oWindow; }
        }
        /// <summary>
        /// These helpers forward to the static window and throw NullReferenceException if Document
        /// was never set or Dispose has run.
        /// </summary>
        private static double Width {
            get { return m_oWindow.Width; }
            set { m_oWindow.Width = value; }
        }
        private static double Height {
            get { return m_oWindow.Height; }
            set { m_oWindow.Height = value; }
        }
        private static double Left {
            get { return m_oWindow.Left; }
            set { m_oWindow.Left = value; }
        }
        private static double Top {
            get { return m_oWindow.Top; }
            set { m_oWindow.Top = value; }
        }
        private static string Title {
            get { return m_oWindow.Title; }
            set { m_oWindow.Title = value; }
        }


        private static void Maximize() {
            m_oWindow.Maximize();
        }
        private static void Minimize() {
            m_oWindow.Minimize();
        }
        private static void Restore() {
            m_oWindow.Restore();
        }
        private static void Close() {
            m_oWindow.Close();
        }
        private static void Print(string title) {
            m_oWindow.Print(title);
        }

        #endregion  //IGWindow Class

        #region IEllipse Class


        private IEllipse Ellipse1 {
            get { return m_Ellipse1; }
        }





        #endregion  //IEllipse Class

        #region IBitmap Class


        private IBitmap Image1 {
            get { return m_Image1; }
        }








        #endregion  //IBitmap Class

        #region IRectangle Class


        private IRectangle Rectangle1 {
            get { return m_Rectangle1; }
        }








        #endregion  //IRectangle Class

        #region ILabel Class


        private ILabel Label2 {
            get { return m_Label2; }
        }

        #endregion  //ILabel Class

        #region ILabel Class old


        private ILabel Label3 {
            get { return m_Label3; }
        }

        #endregion  //ILabel Class old

        #region ILabel Class old


        private ILabel Label4 {
            get { return m_Label4; }
        }

        #endregion  //ILabel Class old


        #endregion  //PROPERTIES (CLASS)


        public void setScreenTag(string varName, ScriptTagWrapper tag) {
            // ToUpper makes the match case-insensitive, so "value" and "Value" both work. Any
            // other name is ignored without error, and a null name throws.
            if (varName.ToUpper() == "VALUE") {
                Value = tag;
                return;
            }
        }

        public ScriptTagWrapper getScreenTag(string varName) {
            if (varName.ToUpper() == "VALUE") {
                return Value;
            }
            return null;
        }

        public object getScreenTagValue(string screenTagExpr) {
            try {
                // A name without a dot becomes a one-element array, so the loop further down adds
                // nothing.
                string[] splitVarName = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.')) {
                    splitVarName = screenTagExpr.Split('.');
                }
                // For "#Value.MinValue" with a tag named "Area/Pump1": the '#' is stripped to give
                // "Value", the last path segment "Pump1" is taken, and ".MinValue" is appended,
                // giving "Pump1.MinValue". An unknown name makes getScreenTag return null; the
                // resulting exception is caught, and the method returns null.
                string finalvalue = getScreenTag(splitVarName[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (splitVarName.Length > 1) {
                    for (int i = 1; i < splitVarName.Length; i++) {
                        finalvalue += '.' + splitVarName[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(finalvalue);
            } catch (Exception ex) {
            }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Removing any existing copy before adding means repeated registration leaves one
        /// subscription per handler, not several.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
            if (this.ScreenTagChanging == null) {
                this.ScreenTagChanging += handler;
            } else {
                this.UnregisterOnScreenTagChanging(handler);
                this.ScreenTagChanging += handler;
            }
        }


        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
            if (this.ScreenTagChanging != null) {
                foreach (Delegate d in this.ScreenTagChanging.GetInvocationList()) {
                    // Matching on Method and Target treats a fresh delegate for the same method on
                    // the same object as equal to the subscribed one. Looping over
                    // GetInvocationList works on a snapshot, so removing items during the loop is
                    // allowed.
                    if (d.Method == handler.Method && d.Target == handler.Target) {
                        this.ScreenTagChanging -= (ScreenTagChangingHandler) d;
                    }
                }
            }
        }


        private void OnScreenTagChanging(string screenTag) {
            // The event field is null when nothing is subscribed, so invoking it without this
            // check would throw.
            if (this.ScreenTagChanging != null) {
                this.ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;

        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
            if (this.ScreenTagChanged == null) {
                this.ScreenTagChanged += handler;
            } else {
                this.UnregisterOnScreenTagChanged(handler);
                this.ScreenTagChanged += handler;
            }
        }

        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
            if (this.ScreenTagChanged != null) {
                foreach (Delegate d in this.ScreenTagChanged.GetInvocationList()) {
                    if (d.Method == handler.Method && d.Target == handler.Target) {
                        this.ScreenTagChanged -= (ScreenTagChangedHandler) d;
                    }
                }
            }
        }

        private void OnScreenTagChanged(string screenTag) {
            if (this.ScreenTagChanged != null) {
                this.ScreenTagChanged(screenTag);
            }
        }



        #region Screen Variables
        /// <summary>
        /// Starting from Default means getScreenTag and getScreenTagValue have a wrapper to read
        /// before any tag is bound.
        /// </summary>
        private ScriptTagWrapper m_Value = ScriptTagWrapper.Default;
        private ScriptTagWrapper Value {
            get { return m_Value; }
            set {
                // Only _Name is compared, so assigning another wrapper for the same tag changes
                // nothing and raises no events. Changing fires before the swap and Changed after
                // it, both with the name "Value".
                if (m_Value._Name != value._Name) {
                    this.OnScreenTagChanging("Value");
                    m_Value = value;
                    this.OnScreenTagChanged("Value");
                }
            }
        }
        #endregion

        /// <summary>
        /// Each shape is disposed and then nulled, so a second call skips it. The window is only
        /// dereferenced, not disposed, and because it is static this clears it for every instance.
        /// </summary>
        public void Dispose() {
            if (m_Ellipse1 != null) {
                m_Ellipse1.Dispose();
                m_Ellipse1 = null;
            }
            if (m_Image1 != null) {
                m_Image1.Dispose();
                m_Image1 = null;
            }
            if (m_Rectangle1 != null) {
                m_Rectangle1.Dispose();
                m_Rectangle1 = null;
            }
            if (m_Label2 != null) {
                m_Label2.Dispose();
                m_Label2 = null;
            }
            if (m_Label3 != null) {
                m_Label3.Dispose();
                m_Label3 = null;
            }
            if (m_Label4 != null) {
                m_Label4.Dispose();
                m_Label4 = null;
            }
            if (m_oWindow != null) {
                m_oWindow = null;
            }
        }

    }
}
#pragma warning restore 1591
