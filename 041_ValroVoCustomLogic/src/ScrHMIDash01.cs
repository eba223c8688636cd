/*
 * Runs the logic for a dashboard screen. When the host assigns Document, the class looks up its
 * named graphic objects and caches them, and it stores the host window in a static field that
 * every instance shares. Private accessors then read those cached objects and forward window
 * operations. The class also resolves screen-tag expressions, keeps two change-notification events
 * whose registration never holds the same handler twice, and releases every cached object in
 * Dispose. A set of script functions returns text looked up through the language runtime, each
 * paired with empty tag lists, and Startup passes "Startup" to the service client helper.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Kernel.AppClient;
using System.Data;
using Kernel.Logic;


namespace ValroVo.CustomLogic
{
    /// <summary>
    /// HMIDashboard
    /// </summary>
    public class ScrHMIDash01 : IDocumentLogic, IDisposable 
    {
		#region Getters&Setters Implementation
        /// <summary>
        /// Static, so every instance of this class shares one window reference: the most recent
        /// Document assignment overwrites it, and Dispose on any instance clears it for all of
        /// them.
        /// </summary>
        private static IGWindow m_oWindow = null;
        private static bool IsRunningWeb = false;
        /// <summary>
        /// Each graphic-object field stays null until Document is assigned and becomes null again
        /// after Dispose.
        /// </summary>
        private ILabel m_Label3 = null;
        private IPolygon m_Polygon3 = null;
        private IPolygon m_Polygon2 = null;
        private IPolygon m_Polygon1 = null;
        private ILabel m_Label1 = null;
        private ILabel m_Label2 = null;
        private IUserObject m_Template2 = null;
        private IScatterGraph m_LineChart1 = null;
        private IScatterGraph m_LineChart2 = null;
        private IRectangle m_Rectangle3 = null;
        private IRectangle m_Rectangle2 = null;
        private IChart m_BarGraph1 = null;
        private IChart m_BarGraph2 = null;
        private IBitmap m_Image2 = null;
        private IUserObject m_Template1 = null;
        private IUserObject m_Template5 = null;
        private IUserObject m_Template7 = null;
        private IUserObject m_Template3 = null;
        private IUserObject m_Template4 = null;
        private IUserObject m_Template12 = null;
        private IUserObject m_Template9 = null;
        private IUserObject m_Template6 = null;
        /// <summary>
        /// Write-only: the setter caches the window and each named object from the wrapper. An
        /// object of another type under a name makes its cast throw InvalidCastException, while a
        /// null lookup result casts to null without error.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {
                // The window is captured first so the static Window members below point at this
                // document's window.
                m_oWindow = value.getWindow();
				
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Polygon3 = (IPolygon)value.getScriptGraphicObjectByName("Polygon3");
                m_Polygon2 = (IPolygon)value.getScriptGraphicObjectByName("Polygon2");
                m_Polygon1 = (IPolygon)value.getScriptGraphicObjectByName("Polygon1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");
                m_LineChart1 = (IScatterGraph)value.getScriptGraphicObjectByName("LineChart1");
                m_LineChart2 = (IScatterGraph)value.getScriptGraphicObjectByName("LineChart2");
                m_Rectangle3 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle3");
                m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
                m_BarGraph1 = (IChart)value.getScriptGraphicObjectByName("BarGraph1");
                m_BarGraph2 = (IChart)value.getScriptGraphicObjectByName("BarGraph2");
                m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");
                m_Template5 = (IUserObject)value.getScriptGraphicObjectByName("Template5");
                m_Template7 = (IUserObject)value.getScriptGraphicObjectByName("Template7");
                m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");
                m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4");
                m_Template12 = (IUserObject)value.getScriptGraphicObjectByName("Template12");
                m_Template9 = (IUserObject)value.getScriptGraphicObjectByName("Template9");
                m_Template6 = (IUserObject)value.getScriptGraphicObjectByName("Template6");
            }
        }
		

        /// <summary>
        /// These static members forward straight to the shared window, so using them before
        /// Document is set or after Dispose throws NullReferenceException.
        /// </summary>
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

        /// <summary>
        /// Maximize, Minimize, Restore, Close and Print each pass the call directly to the shared
        /// window, with no state of their own.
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

        private static void Print(string title)
        {
            m_oWindow.Print(title);
        }

        /// <summary>
        /// Each read-only accessor returns its cached field as it stands, null before Document is
        /// assigned or after Dispose.
        /// </summary>
        private ILabel Label3
        {
            get { return this.m_Label3; }
        }

        private IPolygon Polygon3
        {
            get { return this.m_Polygon3; }
        }

        private IPolygon Polygon2
        {
            get { return this.m_Polygon2; }
        }

        private IPolygon Polygon1
        {
            get { return this.m_Polygon1; }
        }

        private ILabel Label1
        {
            get { return this.m_Label1; }
        }

        private ILabel Label2
        {
            get { return this.m_Label2; }
        }

        private IUserObject Template2
        {
            get { return this.m_Template2; }
        }

        private IScatterGraph LineChart1
        {
            get { return this.m_LineChart1; }
        }

        private IScatterGraph LineChart2
        {
            get { return this.m_LineChart2; }
        }

        private IRectangle Rectangle3
        {
            get { return this.m_Rectangle3; }
        }

        private IRectangle Rectangle2
        {
            get { return this.m_Rectangle2; }
        }

        private IChart BarGraph1
        {
            get { return this.m_BarGraph1; }
        }

        private IChart BarGraph2
        {
            get { return this.m_BarGraph2; }
        }

        private IBitmap Image2
        {
            get { return this.m_Image2; }
        }

        private IUserObject Template1
        {
            get { return this.m_Template1; }
        }

        private IUserObject Template5
        {
            get { return this.m_Template5; }
        }

        private IUserObject Template7
        {
            get { return this.m_Template7; }
        }

        private IUserObject Template3
        {
            get { return this.m_Template3; }
        }

        private IUserObject Template4
        {
            get { return this.m_Template4; }
        }

        private IUserObject Template12
        {
            get { return this.m_Template12; }
        }

        private IUserObject Template9
        {
            get { return this.m_Template9; }
        }

        private IUserObject Template6
        {
            get { return this.m_Template6; }
        }

        #endregion
		
        /// <summary>
        /// Accepts the tag and discards it, so nothing set here is stored.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {	
        }
        
        /// <summary>
        /// Always returns null, for any name.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }
        
        /// <summary>
        /// Turns an expression such as "#Motor.Speed" into a runtime name. The first dot segment,
        /// with '#' removed, is looked up as a screen tag, and the last '/' segment of its _Name is
        /// kept. The remaining segments are then appended again: a tag named "Area/Motor" yields
        /// "Motor.Speed".
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
        		// With no dot, the whole expression is the single segment that names the tag.
        		string[] screenTagArr = new string[] { screenTagExpr };
        
                if (screenTagExpr.Contains('.'))
                {
                    screenTagArr = screenTagExpr.Split('.');
                }
                // Replace removes every '#' in the first segment, not just a leading one. If
                // getScreenTag returns null, reading _Name throws and the catch below makes the
                // method return null.
                string name = getScreenTag(screenTagArr[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                
                if (screenTagArr.Length > 1)
                {
                    // Starts at 1 because segment 0 has already become the resolved tag name. Each
                    // later segment is added back with its dot, in its original order.
                    for (int i = 1; i < screenTagArr.Length; i++)
                    {
                        name = name + "." + screenTagArr[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(name);
            } 
           catch
            {
            }
            // Reached after any exception in the lookup or normalization, so callers get null
            // instead of an error.
            return null;
        }

        #region INotifyScreenTagChanges Members

        /// <summary>
        /// Raised through OnScreenTagChanging; its subscribers are managed by the two methods
        /// below.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removing matching handlers before adding keeps a handler registered at most once, so
        /// calling this twice with the same method and target still leads to one invocation per
        /// raise.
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

        /// <summary>
        /// Matches on Method and Target, not on delegate identity, so a newly created delegate for
        /// the same instance method removes the earlier one. Every match is removed. The loop walks
        /// the array copy returned by GetInvocationList, so removing from the event inside the loop
        /// does not disturb the iteration.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }

        /// <summary>
        /// The null check covers the case of no subscribers, where the event field is null and
        /// invoking it would throw.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                // Handlers run synchronously on the caller's thread, in the order they were
                // registered.
                ScreenTagChanging.Invoke(screenTag);
            }
        }

        #endregion

		    
        /// <summary>
        /// The same registration rules as ScreenTagChanging apply: at most one copy of a handler,
        /// matched by method and target.
        /// </summary>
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
        
        /// <summary>
        /// Removes every delegate whose method and target equal the given handler's, walking the
        /// array copy from GetInvocationList.
        /// </summary>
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

        /// <summary>
        /// Does nothing when no handler is registered, because the event field is then null.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged.Invoke(screenTag);
            }
        }

        /// released just before the document is removed from memory, saves memory having to wait for GC
        public void Dispose()
        {

            // the object may have disposed in one place but been refered to in another
			if (m_Label3 != null) { m_Label3.Dispose(); m_Label3 = null; }
			// Each object is disposed once and its field set to null, so a second Dispose call
			// skips objects already released instead of disposing them again.
			if (m_Polygon3 != null) { m_Polygon3.Dispose(); m_Polygon3 = null; }
			if (m_Polygon2 != null) { m_Polygon2.Dispose(); m_Polygon2 = null; }
			if (m_Polygon1 != null) { m_Polygon1.Dispose(); m_Polygon1 = null; }
			if (m_Label1 != null) { m_Label1.Dispose(); m_Label1 = null; }
			if (m_Label2 != null) { m_Label2.Dispose(); m_Label2 = null; }
			if (m_Template2 != null) { m_Template2.Dispose(); m_Template2 = null; }
			if (m_LineChart1 != null) { m_LineChart1.Dispose(); m_LineChart1 = null; }
			if (m_LineChart2 != null) { m_LineChart2.Dispose(); m_LineChart2 = null; }
			if (m_Rectangle3 != null) { m_Rectangle3.Dispose(); m_Rectangle3 = null; }
			if (m_Rectangle2 != null) { m_Rectangle2.Dispose(); m_Rectangle2 = null; }
			if (m_BarGraph1 != null) { m_BarGraph1.Dispose(); m_BarGraph1 = null; }
			if (m_BarGraph2 != null) { m_BarGraph2.Dispose(); m_BarGraph2 = null; }
			if (m_Image2 != null) { m_Image2.Dispose(); m_Image2 = null; }
			if (m_Template1 != null) { m_Template1.Dispose(); m_Template1 = null; }
			if (m_Template5 != null) { m_Template5.Dispose(); m_Template5 = null; }
			if (m_Template7 != null) { m_Template7.Dispose(); m_Template7 = null; }
			if (m_Template3 != null) { m_Template3.Dispose(); m_Template3 = null; }
			if (m_Template4 != null) { m_Template4.Dispose(); m_Template4 = null; }
			if (m_Template12 != null) { m_Template12.Dispose(); m_Template12 = null; }
			if (m_Template9 != null) { m_Template9.Dispose(); m_Template9 = null; }
			if (m_Template6 != null) { m_Template6.Dispose(); m_Template6 = null; }
			// The window is only dereferenced, not closed. Because the field is static, this
			// clears the window for every instance, and the static window members then throw until
			// Document is set again.
			if (m_oWindow != null) { m_oWindow = null; }
        }


        #region HiddenCodes

        /// <summary>
        /// Script for Label1Last_Value
        /// </summary>
        public object Func____e2619b6e_90db_4f6e_9e12_565d5913ad25(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// The tag array parameter is ignored. The literal text goes to
			// LanguageEditor.LanguageRuntime.GetValue, and whatever it returns becomes the script
			// result.
			return LanguageEditor.LanguageRuntime.GetValue("Hydraulic System");
        }

        /// <summary>
        /// Shares its suffix with the Func above. The empty array declares that the script reads no
        /// tags.
        /// </summary>
        public ITagProperty[] GetTagse2619b6e_90db_4f6e_9e12_565d5913ad25()
        {
            return new ITagProperty[0];
        }

        /// <summary>
        /// The empty array declares that the script reads no screen tags either, so none of the
        /// script's input changes.
        /// </summary>
        public ITagProperty[] GetScreenTagse2619b6e_90db_4f6e_9e12_565d5913ad25()

        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Script for Label2Last_Value
        /// </summary>
        public object Func____297ff3ca_69c1_4f4a_a42e_a71c78419fde(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// Same pattern as above: a fixed text key, no tag input, and the runtime's value
			// returned unchanged.
			return LanguageEditor.LanguageRuntime.GetValue("SMART INDUSTRY");
        }

        public ITagProperty[] GetTags297ff3ca_69c1_4f4a_a42e_a71c78419fde()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags297ff3ca_69c1_4f4a_a42e_a71c78419fde()

        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Script for Template1Last_Value
        /// </summary>
        public object Func____5346f57f_d0db_4f0e_93a1_4c5ddf60ebdb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// "4.0" is passed as text to GetValue, not as a number, so the result is whatever the
			// runtime returns for that text.
			return LanguageEditor.LanguageRuntime.GetValue("4.0");
        }

        public ITagProperty[] GetTags5346f57f_d0db_4f0e_93a1_4c5ddf60ebdb()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags5346f57f_d0db_4f0e_93a1_4c5ddf60ebdb()

        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Script for LineChart1Name
        /// </summary>
        public object Func____b84f56b1_1635_4e2e_9c22_2b32b441f07d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// Returns the runtime's value for the history caption text. The tag array is not read.
			return LanguageEditor.LanguageRuntime.GetValue("Power - History");
        }

        public ITagProperty[] GetTagsb84f56b1_1635_4e2e_9c22_2b32b441f07d()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagsb84f56b1_1635_4e2e_9c22_2b32b441f07d()

        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Script for LineChart2Name
        /// </summary>
        public object Func____7b143ca7_70f4_4f11_bb6a_0dd93c30a9f4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// Same lookup with a different caption key. Its GetTags and GetScreenTags pair below
			// also returns empty arrays.
			return LanguageEditor.LanguageRuntime.GetValue("Flow - History");
        }

        public ITagProperty[] GetTags7b143ca7_70f4_4f11_bb6a_0dd93c30a9f4()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags7b143ca7_70f4_4f11_bb6a_0dd93c30a9f4()

        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Script for BarGraph1Name
        /// </summary>
        public object Func____6dde4b47_1967_4d08_ad80_91ab00572577(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// Looks up a fixed caption text. No tag values feed into it, so the result depends
			// only on the language runtime.
			return LanguageEditor.LanguageRuntime.GetValue("Uptime");
        }

        public ITagProperty[] GetTags6dde4b47_1967_4d08_ad80_91ab00572577()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTags6dde4b47_1967_4d08_ad80_91ab00572577()

        {
            return new ITagProperty[0];
        }
        /// <summary>
        /// Script for BarGraph2Name
        /// </summary>
        public object Func____eb42060f_6ce2_4b62_8226_e1a6e7348052(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			// The last of the caption scripts. Like the others, it ignores its parameter and
			// returns the runtime's value for a literal key.
			return LanguageEditor.LanguageRuntime.GetValue("Downtime");
        }

        public ITagProperty[] GetTagseb42060f_6ce2_4b62_8226_e1a6e7348052()
        {
            return new ITagProperty[0];
        }

        public ITagProperty[] GetScreenTagseb42060f_6ce2_4b62_8226_e1a6e7348052()

        {
            return new ITagProperty[0];
        }

        #endregion
		
		
        /// <summary>
        /// The sender is not used. The fixed string "Startup" is passed to
        /// RunServiceClientHelper.RunServiceClient, and any exception it throws propagates to the
        /// caller.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
