/*
 * Screen logic for an alarm-history window holding three alarm viewers, three buttons, a text box
 * and five labels. The Document setter looks up each named object once and caches it in a field,
 * and the button handlers and Dispose then work through those cached references. The window
 * reference is static, so every instance of this class shares it, and Dispose sets it back to
 * null. Screen-tag expressions are resolved by getScreenTagValue, and the two screen-tag events
 * let callers subscribe without collecting duplicate handlers.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using ZentaDex.Libs;


namespace ValroVo.CustomLogic
{
	public class ScrBoilerAlarmsHist : IDocumentLogic, IDisposable
	{

		//Start of Class Globals Section

		static IGWindow  m_oWindow;
		static bool IsRunningWeb ;
		private ILabel m_Label2;
		private IGAlarmViewer m_Alarm1;
		private IButton m_Button1;
		private IButton m_Button2;
		private IGAlarmViewer m_Alarm2;
		private IButton m_Button3;
		private IGAlarmViewer m_Alarm3;
		private ITextBox m_TextBox1;
		private ILabel m_Label1;
		private ILabel m_Label3;
		private ILabel m_Label4;
		private ILabel m_Label5;


		//End of Class Globals Section
		//Start of Document Variable Section


		public IGDocumentWrapper Document 
		{
			// Must run before any handler, window member or Dispose, because they all read these
			// fields; each lookup is cast straight to the expected interface, so a name bound to
			// an object of another kind fails here with an invalid cast.
			set
			{
				m_oWindow = value.getWindow();
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Alarm1 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm1");
				m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
				m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
				m_Alarm2 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm2");
				m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
				m_Alarm3 = (IGAlarmViewer)value.getScriptGraphicObjectByName("Alarm3");
				m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
			}
		}

		//End of Document Variable Section

		static IGWindow  Window
		{ 
			get
				{  
					return m_oWindow;
				}
			
		}
		/// <summary>
		/// Width, Height, Left, Top and Title forward to the shared static window, so they throw a
		/// null reference if read before Document is set or after Dispose.
		/// </summary>
		static double Width
		{
			get
			{
				return m_oWindow.Width;  
			}
			set { m_oWindow.Width = value; }
		}
		static double Height
		{
			get
			{
				return m_oWindow.Height;  
			}
			set { m_oWindow.Height = value; }
			
		}
		static double Left
		{
			get
			{
				return m_oWindow.Left;  
			}
			set { m_oWindow.Left = value; }
			
		}
		static double Top
		{
			get
			{
				return m_oWindow.Top;  
			}
			set { m_oWindow.Top = value; }
			
		}
		static string Title
		{
			get
			{
				return m_oWindow.Title;  
			}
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
		private static void Print(string title)
		{
			m_oWindow.Print(title);
		}


		private ILabel Label2
		{ 
			get
				{  
					return m_Label2;
				}
			
		}
		private IGAlarmViewer Alarm1
		{ 
			get
				{  
					return m_Alarm1;
				}
			
		}
		private IButton Button1
		{ 
			get
				{  
					return m_Button1;
				}
			
		}
		private IButton Button2
		{ 
			get
				{  
					return m_Button2;
				}
			
		}
		private IGAlarmViewer Alarm2
		{ 
			get
				{  
					return m_Alarm2;
				}
			
		}
		private IButton Button3
		{ 
			get
				{  
					return m_Button3;
				}
			
		}
		private IGAlarmViewer Alarm3
		{ 
			get
				{  
					return m_Alarm3;
				}
			
		}
		private ITextBox TextBox1
		{ 
			get
				{  
					return m_TextBox1;
				}
			
		}
		private ILabel Label1
		{ 
			get
				{  
					return m_Label1;
				}
			
		}
		private ILabel Label3
		{ 
			get
				{  
					return m_Label3;
				}
			
		}
		private ILabel Label4
		{ 
			get
				{  
					return m_Label4;
				}
			
		}
		private ILabel Label5
		{ 
			get
				{  
					return m_Label5;
				}
			
		}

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
				// An expression without a dot is treated as a bare tag reference with no property
				// path.
				string[] screenTag_props = new []{ screenTagExpr };
				
				if(screenTagExpr.Contains('.'))
				{
					screenTag_props = screenTagExpr.Split('.');
				}
				
				// Strips every '#' from the first segment, asks getScreenTag for that name, and
				// keeps only the text after the last '/' of the returned tag's name.
				string screenTagValue_tag_value = getScreenTag(screenTag_props[0].Replace(("#"), ""))._Name.Split('/').Last();
				
				// Appends the remaining segments back on, so "#Pump.Value.Text" becomes the short
				// tag name followed by ".Value.Text".
				if(screenTag_props.Length > 1)
				{
					for (int i = 1; i < screenTag_props.Length ; i++)
					{
						screenTagValue_tag_value += "." + screenTag_props[i];
					}
				}
				
				// Any exception along the way, including a null tag from getScreenTag or an empty
				// expression, is swallowed and null is returned instead.
				return ScreenTagItem.NormalizeRuntimeCall(screenTagValue_tag_value);
			}
			catch { }
			return null;
		}
	
		public         event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// If the same method on the same target is already subscribed, every such copy is removed
		/// before adding it again, so repeated registration leaves exactly one copy.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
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
		        // GetInvocationList returns a separate array, so removing entries from the event
		        // inside the loop does not disturb the iteration.
		        foreach (Delegate d in ScreenTagChanging.GetInvocationList())
		        {
		            // Matching is by method and target rather than delegate identity, so a freshly
		            // created delegate for an already registered handler still finds and removes
		            // the old one.
		            if (d.Method == handler.Method && d.Target == handler.Target)
		            {
		                ScreenTagChanging -= (ScreenTagChangingHandler)d;
		            }
		        }
		    }
		}
		private void OnScreenTagChanging(string screenTag)
		{
		    // Checking for null avoids invoking an event that has no subscribers.
		    if (ScreenTagChanging != null)
		    {
		        ScreenTagChanging(screenTag);
		    }
		}
		public event ScreenTagChangedHandler ScreenTagChanged;
		/// <summary>
		/// Uses the same remove-then-add rule as RegisterOnScreenTagChanging, applied to the
		/// changed event.
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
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

		//Start of Dispose
		
		
		public void Dispose()
		{
			
			// Goes through the property getters; the null checks skip any control whose field was
			// never assigned.
			if (Label2 != null)
				Label2.Dispose();
			
			if (Alarm1 != null)
				Alarm1.Dispose();
			
			if (Button1 != null)
				Button1.Dispose();
			
			if (Button2 != null)
				Button2.Dispose();
			
			if (Alarm2 != null)
				Alarm2.Dispose();
			
			if (Button3 != null)
				Button3.Dispose();
			
			if (Alarm3 != null)
				Alarm3.Dispose();
			
			if (TextBox1 != null)
				TextBox1.Dispose();
			
			if (Label1 != null)
				Label1.Dispose();
			
			if (Label3 != null)
				Label3.Dispose();
			
			if (Label4 != null)
				Label4.Dispose();
			
			if (Label5 != null)
				Label5.Dispose();
			
			//Start of Dispose globals
			
			m_oWindow = null;
			
			//End of Dispose globals
		}
		
		//End of Dispose
		//Start of Script Function Section

		public void Button1_MouseUp(ILogicalUnit sender)
		{

			// Acts only on Alarm1; Alarm2 and Alarm3 have no handler here.
			Alarm1.Ack();
		
		}
		
		public void Button2_MouseUp(ILogicalUnit sender)
		{

			Alarm1.AckAll();
		
		}
		
		public void Button3_MouseUp(ILogicalUnit sender)
		{

			// Builds the tag path "VT_STR[19];0" and sends its value to "Group Two"; the 'as
			// string' cast yields null when the value is not a string. Two more events follow, the
			// last of them with an extra numeric argument of 5.
			SVEvent.Send("Group Two", ViewerTagManager.GetTagProperty("VT_STR[" + (19).ToString() + "];0", true).Value as string);SVEvent.Send("Group One", "Event Test");SVEvent.Send("Group Two", 5,"Event Test");
			SVApplications.Output("Sending events");
		
		}
		

		
		//End of Script Function Section
		//Start of Function Wrapper Section
		
		public ITagProperty[] GetTagsa13ebbe5_2571_4935_8593_744fba729ff7() {
		    // Returns a one-element array holding the tag that the Button3 handler reads.
		    ITagProperty[] dependants = new ITagProperty[1];
		
		    try {
				// A failed lookup is swallowed here, so the caller may receive an array whose only
				// element is null.
				dependants[0] = ViewerTagManager.GetTagProperty("VT_STR[" + (19).ToString() + "];0", true);
		    } catch (Exception) {}
		
			return dependants;
		}
		
		public ITagProperty[] GetScreenTagsa13ebbe5_2571_4935_8593_744fba729ff7() {
		    // Returns an empty array, meaning no screen tags are involved.
		    ITagProperty[] Script_Tags = new ITagProperty[0];
			
			return Script_Tags;
		}
		
		/// <summary>
		/// Reads only element 0, so the array passed in must hold at least one tag, such as the one
		/// GetTags75ee3d9e_14b2_41eb_a5d2_457f9ecd4d50 builds.
		/// </summary>
		public object Func____75ee3d9e_14b2_41eb_a5d2_457f9ecd4d50(ITagProperty[] Dynamic_Tag_Var_For_Script) {
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags75ee3d9e_14b2_41eb_a5d2_457f9ecd4d50() {
		    ITagProperty[] dependants = new ITagProperty[1];
		
			// Unlike the a13ebbe5 variant, this lookup has no try block, so a failure is thrown to
			// the caller.
			dependants[0] = ViewerTagManager.GetTagProperty("VT_STR[" + (19).ToString() + "];0", true);
		
			return dependants;
		}
		
		public ITagProperty[] GetScreenTags75ee3d9e_14b2_41eb_a5d2_457f9ecd4d50() {
		    ITagProperty[] Script_Tags = new ITagProperty[0];
			
			return Script_Tags;
		}
		
		//End of Function Wrapper Section
		
		//************************ Start of On start Section ************************;

		public void Startup(ILogicalUnit sender)
		{


// Passes "Startup" to RunServiceClientHelper.RunServiceClient when the screen's start handler
// runs.
RunServiceClientHelper.RunServiceClient("Startup");


		}

		//************************ End of On start Section ************************;
	}
}
