/*
 * Binds a screen document's window and four named graphic objects to typed fields, and holds two
 * swappable screen tags, title and value. The Document setter must run first, because every window
 * helper and object property reads what it stores. The window reference is static, so all
 * instances share it. Replacing a tag by name raises a changing event before the swap and a
 * changed event after it. The paired Func/GetTags/GetScreenTags methods hand the host each tag's
 * current value and subscribed property, and Dispose releases the objects and drops the window.
 */
using System;
using System.Linq;
using System.IO.Compression;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using Kernel.Helpers;
namespace ValroVo.CustomLogic
{
	public class Display02 : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Static, so the last Document assignment on any instance wins, and Dispose on any
		/// instance clears it for all of them.
		/// </summary>
		private static IGWindow m_oWindow = null;
		private static bool IsRunningWeb;
		
		public IGDocumentWrapper Document
		{
			set
			{
				m_oWindow = value.getWindow();
				// Each lookup is cast directly, so an object of another type under that name
				// throws InvalidCastException here, while a null lookup result simply stays null.
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
			}
		}
		/// <summary>
		/// These window wrappers dereference m_oWindow directly and throw NullReferenceException if
		/// used before Document is set or after Dispose.
		/// </summary>
		private static IGWindow Window {
			get {
				return m_oWindow;
			}
		}
		private static double Width {
			get {
				return m_oWindow.Width;
			}
			set {
				m_oWindow.Width = value;
			}
		}
		private static double Height {
			get {
				return m_oWindow.Height;
			}
			set {
				m_oWindow.Height = value;
			}
		}
		private static double Left {
			get {
				return m_oWindow.Left;
			}
			set {
				m_oWindow.Left = value;
			}
		}
		private static double Top {
			get {
				return m_oWindow.Top;
			}
			set {
				m_oWindow.Top = value;
			}
		}
		private static string Title {
			get {
				return m_oWindow.Title;
			}
			set {
				m_oWindow.Title = value;
			}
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
		private IRectangle m_Rectangle1;
		private IRectangle Rectangle1 {
			get {
				return m_Rectangle1;
			}
		}
		private IRectangle m_Rectangle2;
		private IRectangle Rectangle2 {
			get {
				return m_Rectangle2;
			}
		}
		private ILabel m_Label1;
		private ILabel Label1 {
			get {
				return m_Label1;
			}
		}
		private ILabel m_Label2;
		private ILabel Label2 {
			get {
				return m_Label2;
			}
		}
		private ScriptTagWrapper m_title = ScriptTagWrapper.Default;
		private ScriptTagWrapper title
		{
			get
			{
				return m_title;
			}
			set
			{
			// Only names are compared, so assigning a different wrapper with the same _Name keeps
			// the old wrapper and raises no events; changing handlers still see the old tag,
			// changed handlers the new one.
			if(m_title._Name != value._Name){
			OnScreenTagChanging("title");
				m_title = value;
					OnScreenTagChanged("title");
				}
			}
		}
		
		private ScriptTagWrapper m_value = ScriptTagWrapper.Default;
		private ScriptTagWrapper value
		{
			get
			{
				return m_value;
			}
			set
			{
			// Same name-only rule as title: an equal _Name leaves m_value untouched and silent.
			if(m_value._Name != value._Name){
			OnScreenTagChanging("value");
				m_value = value;
					OnScreenTagChanged("value");
				}
			}
		}
		
		
public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Matching ignores case, so "Title" and "TITLE" both hit the first case; any other
			// name is ignored without error.
			switch(varName.ToUpper())
			{
					case "TITLE": {title = tag; break;}
					case "VALUE": {value = tag; break;}
				}
		}
		
public ScriptTagWrapper getScreenTag(string varName)
		{
			switch(varName.ToUpper())
			{
					case "TITLE": {return title;}
					case "VALUE": {return value;}
				}
				// Unknown names fall through to null, which getScreenTagValue relies on its catch
				// to absorb.
				return null;
		}
		public object getScreenTagValue(string screenTagExpr)
		{
			try
			{
			    // Example: "#value.Quality" splits into ["#value","Quality"]; "#" is stripped to
			    // "value", a tag named "Plant/Tank1" is cut to "Tank1", and "Tank1.Quality" is
			    // normalized.
			    var fields = new[] {screenTagExpr};
			
			    if (screenTagExpr.Contains('.'))
			    {
			        fields = screenTagExpr.Split('.');
			    }
			
			    var tagname = getScreenTag(fields[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
			
			    if (fields.Length > 1)
			    {
			        for (int i = 1; i < fields.Length; i++)
			        {
			            tagname += "." + fields[i];
			        }
			    }
			
			    return ScreenTagItem.NormalizeRuntimeCall(tagname);
			}catch{}
			return null;
		}
		public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removing any matching handler before adding keeps the same method and target from being
        /// subscribed twice.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
            ScreenTagChanging += handler;
            else{
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }

        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler){
            if (ScreenTagChanging != null){
                   // GetInvocationList returns a separate array, so removing from the event inside
                   // the loop does not disturb the iteration; matching by Method and Target
                   // catches a new delegate built for the same method and object.
                   foreach (Delegate existingHandler in ScreenTagChanging.GetInvocationList())
                    {
       		                if (existingHandler.Method == handler.Method && existingHandler.Target == handler.Target)
                            {
                                ScreenTagChanging -= (ScreenTagChangingHandler)existingHandler;
                            }
                    }
                }
        }
        
         private void OnScreenTagChanging(string screenTag)
        {
            // With no subscribers the notification is skipped.
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }
        
        public event ScreenTagChangedHandler ScreenTagChanged;
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            ScreenTagChanged += handler;
            else{
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }

        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler){
            if (ScreenTagChanged != null){
                   foreach (Delegate existingHandler in ScreenTagChanged.GetInvocationList())
                    {
       		                if (existingHandler.Method == handler.Method && existingHandler.Target == handler.Target)
                            {
                                ScreenTagChanged -= (ScreenTagChangedHandler)existingHandler;
                            }
                    }
                }
        }
        
         private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
		/// <summary>
		/// Fields are set to null after disposal so a second Dispose call skips them; the window
		/// itself is only forgotten, not closed.
		/// </summary>
		public void Dispose(){
		if(m_Rectangle1 != null){
			m_Rectangle1.Dispose();
			m_Rectangle1 = null;
			}
		if(m_Rectangle2 != null){
			m_Rectangle2.Dispose();
			m_Rectangle2 = null;
			}
		if(m_Label1 != null){
			m_Label1.Dispose();
			m_Label1 = null;
			}
		if(m_Label2 != null){
			m_Label2.Dispose();
			m_Label2 = null;
			}
		if(m_oWindow != null){
			m_oWindow = null;
			}
		}
	public object Func____99f11bd7_7d7b_4437_b04c_129f7d963edb(ITagProperty[] Dynamic_Tag_Var_For_Script)
			{
				// Reads the current value of the title tag wrapper at call time.
				return m_title.Value;
			}
		
	public ITagProperty[] GetTags99f11bd7_7d7b_4437_b04c_129f7d963edb()
		{
			// No plain tags feed this expression; only the screen tag below does.
			return new ITagProperty[]{};
		}
		
	public ITagProperty[] GetScreenTags99f11bd7_7d7b_4437_b04c_129f7d963edb()
		{
			// Exposes the title tag's subscribed property so the host can watch it for changes.
			return new ITagProperty[]{m_title.GetSubscribedProperty()};
		}
		
	public object Func____be92551a_006c_4909_a5e7_24be637d0e96(ITagProperty[] Dynamic_Tag_Var_For_Script)
			{
				// Reads the current value of the value tag wrapper at call time.
				return m_value.Value;
			}
		
	public ITagProperty[] GetTagsbe92551a_006c_4909_a5e7_24be637d0e96()
		{
			return new ITagProperty[]{};
		}
		
	public ITagProperty[] GetScreenTagsbe92551a_006c_4909_a5e7_24be637d0e96()
		{
			// Exposes the value tag's subscribed property for the host to watch.
			return new ITagProperty[]{m_value.GetSubscribedProperty()};
		}
	public void Startup(ILogicalUnit sender)
		{
			// Startup hands the "Startup" name to the shared service client helper.
			RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
