/*
 * Drives one screen's graphics from two bound screen tags, sTitle and fValue. The Document setter
 * must run first: it caches the window and five named graphic objects that the web-service
 * handlers later read and change. The fValue handler shows that value as a percent in Label2 and
 * turns Image1 to match, and the sTitle handler returns the title tag's value. The host binds tags
 * by name through setScreenTag, which raises the changing and changed events around each swap.
 * Dispose releases the cached graphic objects.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using ZentaDex;
using ZentaDex.Libs;
using Kernel.Tag;
using Kernel.Logic;
using System.Runtime.InteropServices;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
    [Guid("cffc4488-0740-4de0-ab38-5b0896a6f7fd")]
    public class Dash04a : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Both tags start as the default wrapper. The property setters replace a wrapper only when
        /// the new one has a different _Name.
        /// </summary>
        private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
        private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
        /// <summary>
        /// Static, so every instance shares one window. The last Document set and any Dispose call
        /// affect them all, and the window helpers below throw NullReferenceException while it is
        /// null.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb = false;
        private IRectangle m_Rectangle1;
        private ILabel m_Label1;
        private IBitmap m_Bitmap24;
        private IBitmap m_Image1;
        private ILabel m_Label2;

        [WebService("Func____cffc4488_0740_4de0_ab38_5b0896a6f7fd")]
        public void Func____cffc4488_0740_4de0_ab38_5b0896a6f7fd(ILogicalUnit sender)
        {
            // Writes the current fValue to the output before the display is updated.
            SVApplications.Output((string)("Dash05a fValue: " + fValue.Value));
            double fValueDbl = (double)fValue.Value;
            Label2.Text = fValueDbl.ToString() + " %";
            // Maps 0..100 onto a 180-degree sweep: 0 gives -90, 50 gives 0 and 100 gives 90.
            Image1.Angle = (double)(fValue.Value * 1.8) - 90;
            SVApplications.Output("Image1.Angle: " + Image1.Angle.ToString());
        }
        //This get default write tags
        [WebService("GetTagscffc4488_0740_4de0_ab38_5b0896a6f7fd")]
        public ITagProperty[] GetTagscffc4488_0740_4de0_ab38_5b0896a6f7fd()
        {
            return new ITagProperty[] { };
        }
        //This get default read tags
        [WebService("GetScreenTagscffc4488_0740_4de0_ab38_5b0896a6f7fd")]
        public ITagProperty[] GetScreenTagscffc4488_0740_4de0_ab38_5b0896a6f7fd()
        {
            // Holds one slot. If GetSubscribedProperty throws, the exception is swallowed and the
            // caller gets a one-element array holding null.
            ITagProperty[] mItags = new  ITagProperty[1];

            try
            {
			mItags[0] = fValue.GetSubscribedProperty();
            }
            catch (Exception)
            {
            }
        
            return mItags;
        }

        [WebService("Func____6a5c6014_e017_4b09_bdda_b11e048721eb", InputParams = new string[] { "Dynamic_Tag_Var_For_Script"})]
        public object Func____6a5c6014_e017_4b09_bdda_b11e048721eb(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // The parameter is ignored; the handler returns the current sTitle value.
            return sTitle.Value;
        }
        //This get default write tags
        [WebService("GetTags6a5c6014_e017_4b09_bdda_b11e048721eb")]
        public ITagProperty[] GetTags6a5c6014_e017_4b09_bdda_b11e048721eb()
        {
            return new ITagProperty[] { };
        }
        //This get default read tags
        [WebService("GetScreenTags6a5c6014_e017_4b09_bdda_b11e048721eb")]
        public ITagProperty[] GetScreenTags6a5c6014_e017_4b09_bdda_b11e048721eb()
        {
            // Unlike the fValue version, this has no try block, so an exception from
            // GetSubscribedProperty reaches the caller.
            return new ITagProperty[] { sTitle.GetSubscribedProperty() };
        }
        //This  Function RunServiceClient startup
        [WebService("Startup")]
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                // An explicit cast of a missing (null) object yields null, which Dispose
                // tolerates. An object of another type throws InvalidCastException, and a null
                // Label2 or Image1 makes the fValue handler throw.
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
            }
        }
        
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
        private static String Title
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
        private static void Print(String title)
        {
            m_oWindow.Print(title);
        }
        
        private IRectangle Rectangle1
        {
            get { return m_Rectangle1; }
        }
        private ILabel Label1
        {
            get { return m_Label1; }
        }
        private IBitmap Bitmap24
        {
            get { return m_Bitmap24; }
        }
        private IBitmap Image1
        {
            get { return m_Image1; }
        }
        private ILabel Label2
        {
            get { return m_Label2; }
        }
        
        private ScriptTagWrapper sTitle
        {
            get
            {
                return m_sTitle;
            }
            set
            {
                // A null wrapper throws NullReferenceException here. Rebinding a tag with the same
                // _Name raises no events and keeps the old wrapper.
                if (m_sTitle._Name != value._Name)
                {
                    // Changing fires before the field is replaced and changed fires after, so
                    // changing handlers see the old wrapper and changed handlers see the new one.
                    OnScreenTagChanging("sTitle");
                    m_sTitle = value;
                    OnScreenTagChanged("sTitle");
                }
            }
        }
        private ScriptTagWrapper fValue
        {
            get
            {
                return m_fValue;
            }
            set
            {
                if (m_fValue._Name != value._Name)
                {
                    OnScreenTagChanging("fValue");
                    m_fValue = value;
                    OnScreenTagChanged("fValue");
                }
            }
        }
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
		    // Upper-casing makes the match case-insensitive, so "ftitle" and "FTitle" both bind
		    // sTitle. Unknown names are ignored.
		    string lowerCasevarName = varName.ToUpper();
			switch (lowerCasevarName)
			{
                case "STITLE": sTitle = tag; break;    
                case "FVALUE": fValue = tag; break;
                default: return;
			}
		}
		public ScriptTagWrapper getScreenTag(string varName)
		{
		    string lowerCasevarName = varName.ToUpper();
			switch (lowerCasevarName)
			{
			    case "STITLE": return sTitle;    
			    case "FVALUE": return fValue;
			    // Unknown names return null, which getScreenTagValue relies on to fail into its
			    // catch.
			    default: return null;
			}
		}
		public object getScreenTagValue(string screenTagExpr)
		{   
		    try
		    {
			    // Example: "#fValue.sDeviceName.bOn" splits into three parts. The '#' is stripped,
			    // fValue is looked up, and the last '/' segment of its _Name (say "Tank1") becomes
			    // "Tank1.sDeviceName.bOn" before it is normalized.
			    string[] screenTagItems = new string[] { screenTagExpr };
			    if (screenTagExpr.Contains('.')) screenTagItems = screenTagExpr.Split('.');
    			string result = getScreenTag(screenTagItems[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
			    if (screenTagItems.Length > 1) //.sDeviceName.bOn take last
			    {
				    for (int i = 1; i < screenTagItems.Length; i++)
				    {
					    result = result + '.' + screenTagItems[i];
				    }
			    }
			    return ScreenTagItem.NormalizeRuntimeCall(result);    
		    }
		    catch {}
		    return null;
		}
		public event ScreenTagChangingHandler ScreenTagChanging;
		
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// Removing any existing entry with the same method and target first keeps a handler
			// from being registered twice.
			if (ScreenTagChanging == null) ScreenTagChanging += handler;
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
                // GetInvocationList returns a separate array, so removing delegates inside the
                // loop leaves the loop itself unaffected.
                foreach (var d in ScreenTagChanging.GetInvocationList())
				{
					// Matches by method and target, not by delegate identity, so a new delegate
					// wrapping the same handler still removes the old one.
					if (d.Method == handler.Method && d.Target == handler.Target) ScreenTagChanging -= (ScreenTagChangingHandler)d;
				}
			}
		}
		private void OnScreenTagChanging(string screenTag)
		{
			if (ScreenTagChanging != null) ScreenTagChanging(screenTag);
		}
		
		public event ScreenTagChangedHandler ScreenTagChanged;
		
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged == null) ScreenTagChanged += handler;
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
                foreach (var d in ScreenTagChanged.GetInvocationList())
				{
					if (d.Method == handler.Method && d.Target == handler.Target) ScreenTagChanged -= (ScreenTagChangedHandler)d;
				}
			}
		}
		private void OnScreenTagChanged(string screenTag)
		{
			if (ScreenTagChanged != null) ScreenTagChanged(screenTag);
		}
		
		/// <summary>
		/// Each graphic object is disposed and its field nulled, so a second Dispose does nothing.
		/// The tag wrappers are left as they are.
		/// </summary>
		public void Dispose()
		{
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
			if (m_Bitmap24 != null)
			{
				m_Bitmap24.Dispose();
				m_Bitmap24 = null;
			}
			if (m_Image1 != null)
			{
				m_Image1.Dispose();
				m_Image1 = null;
			}
			if (m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}
			if (m_oWindow != null)
			{
				// The window is only dropped, not disposed. Because the field is static, this
				// clears it for every instance.
				m_oWindow = null;
			}
		}
	}
}
