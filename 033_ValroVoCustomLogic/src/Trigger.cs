/*
 * Script logic for a screen with one button, three text boxes and three labels. Assigning Document
 * looks up and caches the window and the named controls. The window is kept in a static field, so
 * every instance shares it. Releasing the button saves an event built from the three text boxes
 * and then restarts the engine named "Trigger". Four functions return localized label texts, each
 * paired with tag getters that return empty arrays. Startup runs the service client, and Dispose
 * disposes the cached controls and clears the shared window.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using AppClient = Kernel.AppClient;
using LanguageEditor;
using System.Data;

namespace ValroVo.CustomLogic
{
	public class Trigger : IDocumentLogic, IDisposable
	{
		#region " Screen event definitions "
		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// If handlers already exist, every entry with the same method and target is removed before
		/// adding. Registering the same handler twice therefore leaves one copy, not two.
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
		/// Entries are matched by Method and Target, not by delegate identity. A new delegate built
		/// from the same instance method still finds the old one, and every matching entry is
		/// removed. GetInvocationList returns an array snapshot, so removing entries inside the
		/// loop does not disturb the iteration.
		/// </summary>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if ((ScreenTagChanging != null))
			{
				foreach (Delegate del in ScreenTagChanging.GetInvocationList())
				{
					if ((del.Method == handler.Method) && (del.Target == handler.Target))
					{
						ScreenTagChanging -= ((ScreenTagChangingHandler)del);
					}
				}
			}
		}
		
		/// <summary>
		/// The null check avoids a NullReferenceException when no handler is registered.
		/// </summary>
		private void OnScreenTagChanging(String screenTag)
		{
			if ((ScreenTagChanging != null))
			{
				ScreenTagChanging(screenTag);
			}
		}
		/// <summary>
		/// Uses the same register, unregister and raise pattern as ScreenTagChanging.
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
		
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if ((ScreenTagChanged != null))
			{
				foreach (Delegate del in ScreenTagChanged.GetInvocationList())
				{
					if ((del.Method == handler.Method) && (del.Target == handler.Target))
					{
						ScreenTagChanged -= ((ScreenTagChangedHandler)del);
					}
				}
			}
		}
		
		private void OnScreenTagChanged(String screenTag)
		{
			if ((ScreenTagChanged != null))
			{
				ScreenTagChanged(screenTag);
			}
		}
		#endregion
		
		/// <summary>
		/// Static, so all Trigger instances share one window. The last Document assignment wins,
		/// and Dispose on any instance clears it for all of them.
		/// </summary>
		private static IGWindow m_oWindow = null;
		
		/// <summary>
		/// Write-only setter. Each control is fetched by its name and cast directly, so an object
		/// of another type throws InvalidCastException here.
		/// </summary>
		public IGDocumentWrapper Document
		{
			set
			{
				m_oWindow = value.getWindow();
				m_Button1 = ((IButton)(value.getScriptGraphicObjectByName("Button1")));
				m_TextBox1 = ((ITextBox)(value.getScriptGraphicObjectByName("TextBox1")));
				m_TextBox2 = ((ITextBox)(value.getScriptGraphicObjectByName("TextBox2")));
				m_TextBox3 = ((ITextBox)(value.getScriptGraphicObjectByName("TextBox3")));
				m_Label1 = ((ILabel)(value.getScriptGraphicObjectByName("Label1")));
				m_Label2 = ((ILabel)(value.getScriptGraphicObjectByName("Label2")));
				m_Label3 = ((ILabel)(value.getScriptGraphicObjectByName("Label3")));
			}
		}
		/// <summary>
		/// These wrappers all dereference m_oWindow, so they need Document to have been set and
		/// Dispose not yet called.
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
		
		private static  void Maximize()
		{
			m_oWindow.Maximize();
		}
		private static  void Minimize()
		{
			m_oWindow.Minimize();
		}
		private static  void Restore()
		{
			m_oWindow.Restore();
		}
		
		private static  void Close()
		{
			m_oWindow.Close();
		}
		private static  void Print(string title)
		{
			m_oWindow.Print(title);
		}
		
		#region " Auto-generated Item Accessors "
		private IButton m_Button1 = null;
		private IButton Button1 {
			get {
				return m_Button1;
			}
		}
		private ITextBox m_TextBox1 = null;
		private ITextBox TextBox1 {
			get {
				return m_TextBox1;
			}
		}
		private ITextBox m_TextBox2 = null;
		private ITextBox TextBox2 {
			get {
				return m_TextBox2;
			}
		}
		private ITextBox m_TextBox3 = null;
		private ITextBox TextBox3 {
			get {
				return m_TextBox3;
			}
		}
		private ILabel m_Label1 = null;
		private ILabel Label1 {
			get {
				return m_Label1;
			}
		}
		private ILabel m_Label2 = null;
		private ILabel Label2 {
			get {
				return m_Label2;
			}
		}
		private ILabel m_Label3 = null;
		private ILabel Label3 {
			get {
				return m_Label3;
			}
		}
		#endregion
		
		#region " Screen Tags Support "
		private static bool IsRunningWeb = false;
		
		
		/// <summary>
		/// Has no effect, and getScreenTag below always returns null.
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag){ }
		public ScriptTagWrapper getScreenTag(string varName){ return null; }
		/// <summary>
		/// Gets the current screen tag value representation
		/// (For advanced use only by scripts. Do NOT call directly)
		/// </summary>
		public object getScreenTagValue(string screenTagExpr){
			try {
				string[] parts = new string[] {screenTagExpr};
				// Without a dot, parts holds the whole expression as its only element.
				if(screenTagExpr.Contains('.')){
					parts = screenTagExpr.Split('.');
				}
				// The '#' is stripped from the first part, that screen tag is looked up, and only
				// the last '/' segment of its name is kept. The remaining parts are then appended
				// again. For example, "#Motor.Speed" becomes "<last segment of Motor's
				// name>.Speed". Because getScreenTag returns null, accessing _Name throws here,
				// and the catch makes the method return null.
				string item = getScreenTag(parts[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
				if(parts.Length>1){
					for(int i=1;i<parts.Length;i++){
						item = item + "." + parts[i];
					}
				}
				return ScreenTagItem.NormalizeRuntimeCall(item);
			} catch{
			}
			return null;
		}
		#endregion
		
		#region " Dispose "
		/// <summary>
		/// Each control is disposed only if it was resolved. Clearing the static window afterwards
		/// makes the window wrappers unusable for every instance.
		/// </summary>
		public void Dispose() {
			if(Button1 != null)Button1.Dispose();
			if(TextBox1 != null)TextBox1.Dispose();
			if(TextBox2 != null)TextBox2.Dispose();
			if(TextBox3 != null)TextBox3.Dispose();
			if(Label1 != null)Label1.Dispose();
			if(Label2 != null)Label2.Dispose();
			if(Label3 != null)Label3.Dispose();
			m_oWindow = null;
		}
		#endregion
		
		#region " Button1 event handlers "
		
		#region " MouseUp "
		/// <summary>
		/// The event is saved before the engine restart. SaveEvent receives TextBox2's text, two
		/// zeros, TextBox1's text, and TextBox3's text prefixed with "@".
		/// </summary>
		public void Button1_MouseUp(ILogicalUnit sender)
		{
			ZentaDex.Libs.SVEvent.SaveEvent("newTrg",TextBox2.Text, 0,0,TextBox1.Text,"@"+TextBox3.Text);
			
			ZentaDex.Libs.SVApplications.RestartEngine("Trigger");
		}
		
		#endregion
		
		#endregion
		
		#region " Tags & Screen Tags "
		#region " Localized String "
		/// <summary>
		/// Returns the localized text for the key "Insert Trigger" and ignores its argument. The
		/// three other Func____ methods follow the same pattern with their own keys.
		/// </summary>
		public object Func____365b8822_4fd8_453c_8088_63ed39a99f56(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue("Insert Trigger");
		}
		/// <summary>
		/// Returns a new empty array, so this text declares no tags. Every GetTags and
		/// GetScreenTags method below does the same.
		/// </summary>
		public ITagProperty[] GetTags365b8822_4fd8_453c_8088_63ed39a99f56() {
			ITagProperty[] tags = {};
			return tags;
		}
		public ITagProperty[] GetScreenTags365b8822_4fd8_453c_8088_63ed39a99f56() {
			ITagProperty[] tags = {};
			return tags;
		}
		
		public object Func____fccfd205_02a5_46fc_975b_937b8864a4fe(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue("Trigger Name:");
		}
		public ITagProperty[] GetTagsfccfd205_02a5_46fc_975b_937b8864a4fe() {
			ITagProperty[] tags = {};
			return tags;
		}
		public ITagProperty[] GetScreenTagsfccfd205_02a5_46fc_975b_937b8864a4fe() {
			ITagProperty[] tags = {};
			return tags;
		}
		
		public object Func____a979f3cd_df85_4096_a1b4_b2e002882c50(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue("Trigger tag:");
		}
		public ITagProperty[] GetTagsa979f3cd_df85_4096_a1b4_b2e002882c50() {
			ITagProperty[] tags = {};
			return tags;
		}
		public ITagProperty[] GetScreenTagsa979f3cd_df85_4096_a1b4_b2e002882c50() {
			ITagProperty[] tags = {};
			return tags;
		}
		
		public object Func____c411d5ff_7f1c_4e43_9ce5_e4a2aa42a1b8(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return LanguageRuntime.GetValue("Expression:");
		}
		public ITagProperty[] GetTagsc411d5ff_7f1c_4e43_9ce5_e4a2aa42a1b8() {
			ITagProperty[] tags = {};
			return tags;
		}
		public ITagProperty[] GetScreenTagsc411d5ff_7f1c_4e43_9ce5_e4a2aa42a1b8() {
			ITagProperty[] tags = {};
			return tags;
		}
		
		#endregion
		#endregion
		
		#region " Startup "
		/// <summary>
		/// Passes "Startup" to the service client helper when the screen's logical unit starts.
		/// </summary>
		public void Startup(ILogicalUnit sender)
		{
			AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}
		#endregion
	}
}
