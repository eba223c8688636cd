/*
 * Binds a screen's window and three named graphic objects (a bitmap, a label and a tab) when the
 * Document setter runs, and reaches them through private wrapper properties. getScreenTagValue
 * turns a dotted screen tag expression into a runtime name through getScreenTag. The two change
 * events keep one subscription per method-and-target pair. A generated function builds a caption
 * from one version tag. Dispose releases the graphic objects and drops the window reference, and
 * OnOpen enlarges the tab when IsRunningWeb is set.
 */
using Graphics.Objects.ScriptObjects;
using System;
using Graphics;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;
using System.Linq;




namespace ValroVo.CustomLogic
{
    public class ScrObjCharts : IDocumentLogic, IDisposable
    {


        /// <summary>
        /// Static, so every instance shares one window: each Document assignment overwrites it, and
        /// Dispose on any instance clears it for all.
        /// </summary>
        private static IGWindow m_oWindow = null;
        private static bool IsRunningWeb;
        private IBitmap m_Bitmap1;
        private ILabel m_Label3;
        private ITab m_Tab1;

        /// <summary>
        /// Must run before the window helpers or the Bitmap1, Label3 and Tab1 properties are used.
        /// The explicit casts throw if a named object exists but has another type.
        /// </summary>
        public IGDocumentWrapper Document { set{
			m_oWindow = value.getWindow();
            m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
            m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
            m_Tab1 = (ITab)value.getScriptGraphicObjectByName("Tab1");
        }}

        /// <summary>
        /// These helpers all dereference m_oWindow, so they throw NullReferenceException if
        /// Document was never set or after Dispose.
        /// </summary>
        private static IGWindow Window {
            get { return m_oWindow; }
        }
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

        private static void PrintTo(string printerName) {

            m_oWindow.PrintTo(printerName);

        }


        private IBitmap Bitmap1 { 
            get { return this.m_Bitmap1; }
        }

        private ILabel Label3 { 
            get { return this.m_Label3; }
        }

        private ITab Tab1 { 
            get { return this.m_Tab1; }
        }

  
        public void setScreenTag(string varName, ScriptTagWrapper tag) {
                	
        }

        public ScriptTagWrapper getScreenTag(string varName) {
            return null;
        }

        /// <summary>
        /// For "#Pump.Speed", arr becomes ["#Pump", "Speed"] and "Pump" is looked up. A tag _Name
        /// of "Area/Pump1" keeps its last segment, giving "Pump1.Speed" for NormalizeRuntimeCall.
        /// As shown, getScreenTag returns null, so reading _Name throws, and the catch makes the
        /// method return null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr) {
            try {
                string[] arr = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.')) {
                	arr = screenTagExpr.Split('.');
                }	
                string _Name = getScreenTag(arr[0].Replace("#", ""))._Name;
                if (String.IsNullOrEmpty(_Name)) {
                	return null;
                }
                _Name = _Name.Split('/').Last<string>();
                if (arr.Length > 1) {
                	for (int i = 1; i < arr.Length; i++) {
                		_Name += "." + arr[i];
                	}	
                }	
                return ScreenTagItem.NormalizeRuntimeCall(_Name);
            }
            catch {} 
            return null;
        }


        #region Screen Tag Change Events

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// When the event already has subscribers, any entry with the same method and target is
        /// removed first. Registering the same handler twice therefore leaves one copy.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) {

            if (ScreenTagChanging == null) {
                ScreenTagChanging += handler;
                return;
            }

            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;

        }

        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler) {

            if (ScreenTagChanging != null) {
                foreach (var d in ScreenTagChanging.GetInvocationList()) {
                    // Entries are matched by Method and Target, so a new delegate for the same
                    // instance method still counts as a duplicate. GetInvocationList returns an
                    // array, so removing entries inside the loop is allowed.
                    if (d.Method == handler.Method && d.Target == handler.Target) {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }

        }


        /// <summary>
        /// Copies no local first, so it reads the field twice between the check and the call.
        /// </summary>
        private void OnScreenTagChanging(string screenTag) {

            if (ScreenTagChanging != null) {
                ScreenTagChanging(screenTag);
            }

        }


        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same de-duplicating scheme as RegisterOnScreenTagChanging, applied to the changed event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler) {

            if (ScreenTagChanged == null) {
                ScreenTagChanged += handler;
                return;
            }

            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;

        }

        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler) {

            if (ScreenTagChanged != null) {
                foreach (var d in ScreenTagChanged.GetInvocationList()) {
                    if (d.Method == handler.Method && d.Target == handler.Target) {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }

        }


        private void OnScreenTagChanged(string screenTag) {

            if (ScreenTagChanged != null) {
                ScreenTagChanged(screenTag);
            }

        }

        #endregion
        /// <summary>
        /// Each field is nulled after disposal, so a second call skips it. The window is only
        /// dereferenced, never closed or disposed here.
        /// </summary>
        public void Dispose()
        {
            if (m_Bitmap1 != null) {
                m_Bitmap1.Dispose();
                m_Bitmap1 = null;
            }
            if (m_Label3 != null) {
                m_Label3.Dispose();
                m_Label3 = null;
            }
            if (m_Tab1 != null) {
                m_Tab1.Dispose();
                m_Tab1 = null;
            }
            if (m_oWindow != null) {
                m_oWindow = null;
            }
        }
        
		/// <summary>
		/// Expects the array from GetTagscff14042_f9ff_4ac3_814e_2b33b6c2359b; an empty array
		/// throws IndexOutOfRangeException at index 0.
		/// </summary>
		public object Func____cff14042_f9ff_4ac3_814e_2b33b6c2359b(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
            			// Index 0 is the single tag returned by
            			// GetTagscff14042_f9ff_4ac3_814e_2b33b6c2359b. The caption reads
            			// "ValroVo " followed by the version value and " Charts".
            			return   (ScriptVar)("ValroVo  " )  + Dynamic_Tag_Var_For_Script[0].ValueScript                 + (ScriptVar)(" Charts" );    
		}
		public ITagProperty[] GetTagscff14042_f9ff_4ac3_814e_2b33b6c2359b()
		{
            			// Returns exactly one tag property, the version tag read by the caption
            			// function.
            			return new [] {ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0",true)};
		}
		public ITagProperty[] GetScreenTagscff14042_f9ff_4ac3_814e_2b33b6c2359b()
		{
            			// No screen tags feed the caption function, so an empty array is returned.
            			return new ITagProperty[0];
		}

        public void OnOpen(ILogicalUnit sender)
        {
            // Height grows by 15 each time OnOpen runs with the flag set, so a tab height of 200
            // becomes 215. Requires Document to have been set, because Tab1 is dereferenced.
            if (IsRunningWeb) {

                Tab1.Height = Tab1.Height + 15;
            }

        }

        public void Startup(ILogicalUnit sender)
        {
            // Passes the stage name "Startup" to RunServiceClientHelper when the logical unit
            // starts.
            RunServiceClientHelper.RunServiceClient("Startup");
        }


    }
}
