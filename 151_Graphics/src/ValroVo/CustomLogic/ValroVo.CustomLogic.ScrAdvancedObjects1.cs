/*
 * Binds one screen's named graphic objects to typed script fields and supplies the tag-driven
 * values the screen shows. When the host assigns Document, the setter stores the window in a
 * static field and looks up each graphic object by name, casting it to its script interface; the
 * private properties then hand those fields out. Each Func____ method reads entry 0 of the tag
 * array built by the GetTags method with the same GUID suffix, and each GetTags method asks
 * ViewerTagManager for a single tag. Screen-tag handlers are kept on two events with
 * duplicate-free registration. Button handlers open other graphics by name, and Dispose releases
 * every bound object and clears the shared window reference.
 */
namespace ValroVo.CustomLogic
{
    using System;
    using System.Linq;
    using Kernel;
    using Graphics;
    using Graphics.Dialogs;
    using Graphics.Objects;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Tag;
    using Kernel.Logic;
    using Kernel.AppClient;
    using System.Collections;
    
    /// <summary>
    /// Holds its graphic objects per instance but its window reference in a static field. Assigning
    /// Document on any instance, or disposing any instance, therefore changes the window that all
    /// instances use.
    /// </summary>
    public class ScrAdvancedObjects1 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Reference to the document's window
        /// </summary>
        private static IGWindow m_oWindow;
        
        private static bool IsRunningWeb = false ;

		// The setter must be present even if empty. It sets the Wrapper variable.
		// And must be public even if it is not invoked from outside the class.
		/// <summary>
		/// Method to set the graphic document object
		/// </summary>
		/// <param name="value">Graphic document object</param>
		public IGDocumentWrapper Document
		{
			// Must run before any Window function or graphic-object property is used; until then
			// m_oWindow and every m_ field are null. If a lookup returns null, the explicit cast
			// leaves that field null. If the object found does not implement the expected
			// interface, the cast throws InvalidCastException and the remaining lookups are
			// skipped.
			set
			{
				// Gets a reference to the document's window
				m_oWindow = value.getWindow();
				m_GroupBox3  = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3");
				m_GroupBox6  = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox6");
				m_GroupBox5  = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox5");
				m_GroupBox4  = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox4");
				m_GroupBox2  = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
				m_Rectangle1  = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Label1  = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_GroupBox1  = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
				m_MatrixGrid1  = (IMatrixGrid)value.getScriptGraphicObjectByName("MatrixGrid1");
				m_TextBox2  = (ITextBox)value.getScriptGraphicObjectByName("TextBox2");
				m_TextBox3  = (ITextBox)value.getScriptGraphicObjectByName("TextBox3");
				m_TextBox4  = (ITextBox)value.getScriptGraphicObjectByName("TextBox4");
				m_TextBox5  = (ITextBox)value.getScriptGraphicObjectByName("TextBox5");
				m_Label2  = (ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Label3  = (ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label4  = (ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Label5  = (ILabel)value.getScriptGraphicObjectByName("Label5");
				m_Button9  = (IButton)value.getScriptGraphicObjectByName("Button9");
				m_Button1  = (IButton)value.getScriptGraphicObjectByName("Button1");
				m_Bitmap1  = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
				m_Label6  = (ILabel)value.getScriptGraphicObjectByName("Label6");
				// ProgressBar01 and NetControl1 resolve to the screen-specific interfaces
				// IProgressBar01 and INetControl1. ScriptNetControl1 implements INetControl1 with
				// a Value that reads and writes the wrapped Windows Forms ProgressBar.
				m_ProgressBar01  = (IProgressBar01)value.getScriptGraphicObjectByName("ProgressBar01");
				m_NetControl1  = (INetControl1)value.getScriptGraphicObjectByName("NetControl1");
				m_Label7  = (ILabel)value.getScriptGraphicObjectByName("Label7");
				m_NetControl4  = (INetControl4)value.getScriptGraphicObjectByName("NetControl4");
				m_Label8  = (ILabel)value.getScriptGraphicObjectByName("Label8");
				m_Label9  = (ILabel)value.getScriptGraphicObjectByName("Label9");
				m_Slider1  = (ISlider)value.getScriptGraphicObjectByName("Slider1");
				m_DataGrid1  = (IGDataGrid)value.getScriptGraphicObjectByName("DataGrid1");
			}
		}

		#region Window functions

        /// <summary>
        /// Each of these wrappers reads the static m_oWindow on every call. Any of them throws
        /// NullReferenceException if called before Document is set or after Dispose has cleared the
        /// window.
        /// </summary>
        private static IGWindow Window { get => m_oWindow; }
        /// <summary>
        /// The setters write straight through to the window; nothing is cached in this class, so a
        /// getter always reports the window's current value.
        /// </summary>
        private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
        
        /// <summary>
        /// Sets the window full screen
        /// </summary>
		private static void Maximize()
		{
			m_oWindow.Maximize();
		}
		
		/// <summary>
		/// Resizes the window to its normal size
		/// </summary>
		private static void Minimize()
		{
			m_oWindow.Minimize();
		}
		
		/// <summary>
		/// Restores the window to its size prior to maximizing or minimizing it
		/// </summary>
		private static void Restore()
		{
			m_oWindow.Restore();
		}
		
		/// <summary>
		/// Closes the window
		/// </summary>
		private static void Close()
		{
			m_oWindow.Close();
		}
		
		/// <summary>
		/// Prints the current clip of the graphic document window
		/// </summary>
		/// <param name="title"> Print dialog title</param>
		private static void Print( string title )
		{
			m_oWindow.Print(title);
		}
		
		/// <summary>
		/// Prints the current clip of the current graphic document window to the specified printer
		/// </summary>
		/// <param name="printerName"> Printer Name</param>
		private static void PrintTo( string printerName )
		{
			m_oWindow.PrintTo( printerName );
		}

		#endregion		
		
		// creates a variable for each graphic object with the script prefix (like m_xxxx) 
		private IGroupbox m_GroupBox3;
		private IGroupbox m_GroupBox6;
		private IGroupbox m_GroupBox5;
		private IGroupbox m_GroupBox4;
		private IGroupbox m_GroupBox2;
		private IRectangle m_Rectangle1;
		private ILabel m_Label1;
		private IGroupbox m_GroupBox1;
		private IMatrixGrid m_MatrixGrid1;
		private ITextBox m_TextBox2;
		private ITextBox m_TextBox3;
		private ITextBox m_TextBox4;
		private ITextBox m_TextBox5;
		private ILabel m_Label2;
		private ILabel m_Label3;
		private ILabel m_Label4;
		private ILabel m_Label5;
		private IButton m_Button9;
		private IButton m_Button1;
		private IBitmap m_Bitmap1;
		private ILabel m_Label6;
		private IProgressBar01 m_ProgressBar01;
		private INetControl1 m_NetControl1;
		private ILabel m_Label7;
		private INetControl4 m_NetControl4;
		private ILabel m_Label8;
		private ILabel m_Label9;
		private ISlider m_Slider1;
		private IGDataGrid m_DataGrid1;
		#region Graphic Objects

		/// <summary>
		/// Read-only accessors that return whatever the Document setter stored. The result is null
		/// for a lookup that returned null, and null again after Dispose.
		/// </summary>
		private IGroupbox GroupBox3 { get => m_GroupBox3; }
		private IGroupbox GroupBox6 { get => m_GroupBox6; }
		private IGroupbox GroupBox5 { get => m_GroupBox5; }
		private IGroupbox GroupBox4 { get => m_GroupBox4; }
		private IGroupbox GroupBox2 { get => m_GroupBox2; }
		private IRectangle Rectangle1 { get => m_Rectangle1; }
		private ILabel Label1 { get => m_Label1; }
		private IGroupbox GroupBox1 { get => m_GroupBox1; }
		private IMatrixGrid MatrixGrid1 { get => m_MatrixGrid1; }
		private ITextBox TextBox2 { get => m_TextBox2; }
		private ITextBox TextBox3 { get => m_TextBox3; }
		private ITextBox TextBox4 { get => m_TextBox4; }
		private ITextBox TextBox5 { get => m_TextBox5; }
		private ILabel Label2 { get => m_Label2; }
		private ILabel Label3 { get => m_Label3; }
		private ILabel Label4 { get => m_Label4; }
		private ILabel Label5 { get => m_Label5; }
		private IButton Button9 { get => m_Button9; }
		private IButton Button1 { get => m_Button1; }
		private IBitmap Bitmap1 { get => m_Bitmap1; }
		private ILabel Label6 { get => m_Label6; }
		private IProgressBar01 ProgressBar01 { get => m_ProgressBar01; }
		private INetControl1 NetControl1 { get => m_NetControl1; }
		private ILabel Label7 { get => m_Label7; }
		private INetControl4 NetControl4 { get => m_NetControl4; }
		private ILabel Label8 { get => m_Label8; }
		private ILabel Label9 { get => m_Label9; }
		private ISlider Slider1 { get => m_Slider1; }
		private IGDataGrid DataGrid1 { get => m_DataGrid1; }
		#endregion		
		
		
		#region Screen Tags
		
        /// <summary>
        /// Has an empty body: values passed here are not stored, and getScreenTag does not see
        /// them.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
		}
        public ScriptTagWrapper getScreenTag(string varName)
        {
            // Returns null for every varName.
            return null;
        }

        /// <summary>
        /// Turns an expression such as "#Tank.Level" into a runtime call string. The part before
        /// the first dot names a screen tag, and the remaining dot-separated parts are appended to
        /// that tag's short name. For a tag whose _Name is "A/B/Tank1", the call made is
        /// NormalizeRuntimeCall("Tank1.Level").
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            // Any exception inside is swallowed and the method returns null. This covers a null
            // screenTagExpr, a null result from getScreenTag, and a failure in
            // NormalizeRuntimeCall.
            try
            {
                string[] words = new string[] {screenTagExpr};
                if (screenTagExpr.Contains('.'))
                {
                    words = screenTagExpr.Split('.');			
                }
                // Only the first word is a tag name. Every '#' in it is removed before the lookup,
                // so "#Tank" and "Tank" look up the same tag.
                string name = getScreenTag(words[0].Replace("#", "")).@_Name;
                // A tag with a null or empty name yields null instead of a call string built from
                // an empty name.
                if (string.IsNullOrEmpty(name))
                    return null;

                // Keeps only the text after the last '/', so "A/B/Tank1" becomes "Tank1"; a name
                // without '/' is kept whole.
                name = name.Split('/').Last();                    
                if (words.Length > 1)
                {
                    // Rejoins words 1 to n with dots, so the member path after the tag survives
                    // unchanged. Empty segments are kept as well: "Tank..Level" gives
                    // "Tank1..Level".
                    for (int i = 1; i < words.Length; i++)
                    {
                        name = name + "." + words[i];
                    }
                }
                // The rebuilt name goes to NormalizeRuntimeCall, and its result is returned
                // unchanged.
                return ScreenTagItem.NormalizeRuntimeCall(name);        
            }
            catch { }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Registering the same handler twice leaves a single subscription. When the event already
        /// has subscribers, every entry with the same method and target is removed before the
        /// handler is added.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // With no subscribers there is nothing to deduplicate, so the handler is added
            // directly.
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
            }
            else
            {
                UnregisterOnScreenTagChanging(handler);
                // Adding after the removal puts the handler last in the invocation order.
                // Re-registering an existing handler therefore moves it to the end.
                ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Does nothing when the event has no subscribers or when no entry matches.
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing from the event inside
                // this loop does not disturb the iteration.
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Entries are matched by Method and Target, so a new delegate instance for the
                    // same method on the same object matches. Every matching entry is removed, not
                    // only the first.
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                }
            }
        }
        /// <summary>
        /// The null check skips raising the event when nobody is subscribed; invoking a null event
        /// would throw NullReferenceException.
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
        /// Uses the same duplicate-free registration as RegisterOnScreenTagChanging, applied to
        /// ScreenTagChanged.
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
                    if ((d.Method == handler.Method) && (d.Target == handler.Target))
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            // Raises ScreenTagChanged only when at least one handler is subscribed.
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

		#endregion      
		
        #region IDispose
        /// <summary>
        /// Disposes every bound graphic object and nulls its field, so a second call finds only
        /// nulls and does nothing more. It also clears the static window reference, which leaves
        /// every other instance without a window until Document is set again.
        /// </summary>
        public void Dispose()
        {
			// Each field is checked first because a lookup that returned null, or an earlier
			// Dispose, leaves it null.
			if (m_GroupBox3 != null)
			{
				m_GroupBox3.Dispose();
				m_GroupBox3 = null;
			}
			if (m_GroupBox6 != null)
			{
				m_GroupBox6.Dispose();
				m_GroupBox6 = null;
			}
			if (m_GroupBox5 != null)
			{
				m_GroupBox5.Dispose();
				m_GroupBox5 = null;
			}
			if (m_GroupBox4 != null)
			{
				m_GroupBox4.Dispose();
				m_GroupBox4 = null;
			}
			if (m_GroupBox2 != null)
			{
				m_GroupBox2.Dispose();
				m_GroupBox2 = null;
			}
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
			if (m_GroupBox1 != null)
			{
				m_GroupBox1.Dispose();
				m_GroupBox1 = null;
			}
			if (m_MatrixGrid1 != null)
			{
				m_MatrixGrid1.Dispose();
				m_MatrixGrid1 = null;
			}
			if (m_TextBox2 != null)
			{
				m_TextBox2.Dispose();
				m_TextBox2 = null;
			}
			if (m_TextBox3 != null)
			{
				m_TextBox3.Dispose();
				m_TextBox3 = null;
			}
			if (m_TextBox4 != null)
			{
				m_TextBox4.Dispose();
				m_TextBox4 = null;
			}
			if (m_TextBox5 != null)
			{
				m_TextBox5.Dispose();
				m_TextBox5 = null;
			}
			if (m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}
			if (m_Label3 != null)
			{
				m_Label3.Dispose();
				m_Label3 = null;
			}
			if (m_Label4 != null)
			{
				m_Label4.Dispose();
				m_Label4 = null;
			}
			if (m_Label5 != null)
			{
				m_Label5.Dispose();
				m_Label5 = null;
			}
			if (m_Button9 != null)
			{
				m_Button9.Dispose();
				m_Button9 = null;
			}
			if (m_Button1 != null)
			{
				m_Button1.Dispose();
				m_Button1 = null;
			}
			if (m_Bitmap1 != null)
			{
				m_Bitmap1.Dispose();
				m_Bitmap1 = null;
			}
			if (m_Label6 != null)
			{
				m_Label6.Dispose();
				m_Label6 = null;
			}
			if (m_ProgressBar01 != null)
			{
				m_ProgressBar01.Dispose();
				m_ProgressBar01 = null;
			}
			if (m_NetControl1 != null)
			{
				m_NetControl1.Dispose();
				m_NetControl1 = null;
			}
			if (m_Label7 != null)
			{
				m_Label7.Dispose();
				m_Label7 = null;
			}
			if (m_NetControl4 != null)
			{
				m_NetControl4.Dispose();
				m_NetControl4 = null;
			}
			if (m_Label8 != null)
			{
				m_Label8.Dispose();
				m_Label8 = null;
			}
			if (m_Label9 != null)
			{
				m_Label9.Dispose();
				m_Label9 = null;
			}
			if (m_Slider1 != null)
			{
				m_Slider1.Dispose();
				m_Slider1 = null;
			}
			if (m_DataGrid1 != null)
			{
				m_DataGrid1.Dispose();
				m_DataGrid1 = null;
			}
			// The window is only released here, not disposed or closed.
			if (m_oWindow != null)
			{
				m_oWindow = null; 
			}
        }

        #endregion
    		/// <summary>
		/// Implements OnOpen method of the IDocumentLogic interface
		/// </summary>
		public void OnOpen( ILogicalUnit sender )
		{
		}
		
		/// <summary>
		/// Returns an empty array, never null. ToArray(typeof(ITagProperty)) builds a typed array
		/// but is declared to return Array, hence the explicit cast.
		/// </summary>
		public ITagProperty[] GetTags9dfd9862_c18d_497f_b725_2cf3a672641a()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}
		
		/// <summary>
		/// Every GetScreenTags method in this class returns an empty array in this same way.
		/// </summary>
		public ITagProperty[] GetScreenTags9dfd9862_c18d_497f_b725_2cf3a672641a()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		
		/// <summary>
		/// Implements OnClose method of the IDocumentLogic interface
		/// </summary>
		public void OnClose( ILogicalUnit sender )
		{
		}
		/// <summary>
		/// The title reads "ValroVo &lt;version&gt; Advanced Objects". It expects the tag array
		/// from the matching GetTags method, whose only entry is the version tag at index 0.
		/// </summary>
		public object Func____fa76d575_65b9_4c4a_bc12_0c3ce4714fae(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// ValueScript is concatenated as it is. If it is null, C# string concatenation treats
			// it as empty and the title keeps two spaces between its words.
			return "ValroVo " + Dynamic_Tag_Var_For_Script[0].ValueScript + " Advanced Objects";
		}
		
		public ITagProperty[] GetTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae()
		{
			ArrayList list = new ArrayList();
			// Adds exactly one tag, so index 0 is the only valid index for the Func method that
			// reads this array.
			list.Add( ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTagsfa76d575_65b9_4c4a_bc12_0c3ce4714fae()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		/// <summary>
		/// Returns the first tag's value unchanged. A null or empty array throws here;
		/// GetTagsb1b9e3a0_9a3f_44d5_bcb3_f0f21f801398 builds one with a single entry.
		/// </summary>
		public object Func____b1b9e3a0_9a3f_44d5_bcb3_f0f21f801398(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTagsb1b9e3a0_9a3f_44d5_bcb3_f0f21f801398()
		{
			ArrayList list = new ArrayList();
			// Builds the name "VT_INT4[10];0" by turning the integer into text and splicing it
			// between the brackets.
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 10.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTagsb1b9e3a0_9a3f_44d5_bcb3_f0f21f801398()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____538614c7_163b_48e9_8a73_542c64b73a8d(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags538614c7_163b_48e9_8a73_542c64b73a8d()
		{
			ArrayList list = new ArrayList();
			// Same pattern with 11, giving "VT_INT4[11];0"; 12 and 13 follow in the next two
			// blocks.
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 11.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags538614c7_163b_48e9_8a73_542c64b73a8d()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____793f6308_a85c_4670_8772_ce1b17b454d5(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags793f6308_a85c_4670_8772_ce1b17b454d5()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 12.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags793f6308_a85c_4670_8772_ce1b17b454d5()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____ba361d8f_7e7b_44ff_a325_e6ce908dea6b(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTagsba361d8f_7e7b_44ff_a325_e6ce908dea6b()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 13.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTagsba361d8f_7e7b_44ff_a325_e6ce908dea6b()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		/// <summary>
		/// From here the four requests for 10 to 13 repeat under new GUID suffixes, so two Func
		/// methods read the same tag name for each of those numbers.
		/// </summary>
		public object Func____3a233138_9c4e_495d_a7fc_63a3c6c8f963(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags3a233138_9c4e_495d_a7fc_63a3c6c8f963()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 10.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags3a233138_9c4e_495d_a7fc_63a3c6c8f963()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____df1fed2b_0d67_4d4b_a11e_6fba1967af03(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTagsdf1fed2b_0d67_4d4b_a11e_6fba1967af03()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 11.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTagsdf1fed2b_0d67_4d4b_a11e_6fba1967af03()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____8a3f584f_6922_43dd_ae32_cae1303a94f9(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags8a3f584f_6922_43dd_ae32_cae1303a94f9()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 12.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags8a3f584f_6922_43dd_ae32_cae1303a94f9()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____54250625_cdcd_4a31_b6ae_4941de9f001e(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags54250625_cdcd_4a31_b6ae_4941de9f001e()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 13.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags54250625_cdcd_4a31_b6ae_4941de9f001e()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		/// <summary>
		/// Implements Button9_MouseUp  event handler method.
		/// </summary>
		/// <param name="sender">Object that Type ILogicalUnit that triggers the event</param>
		public void Button9_MouseUp( ILogicalUnit sender )
		{
			// The sender is not used. The click passes the fixed name ScrBoilerAlarmsHist to
			// ZentaDex.Libs.JalsaTia.OpenGraphic.
			ZentaDex.Libs.JalsaTia.OpenGraphic("ScrBoilerAlarmsHist");
		}
		
		/// <summary>
		/// Implements Button1_MouseUp  event handler method.
		/// </summary>
		/// <param name="sender">Object that Type ILogicalUnit that triggers the event</param>
		public void Button1_MouseUp( ILogicalUnit sender )
		{
			// Opens ScrTrendHist the same way Button9_MouseUp opens its graphic, and likewise
			// ignores sender.
			ZentaDex.Libs.JalsaTia.OpenGraphic("ScrTrendHist");
		}
		
		public object Func____91c59a35_a2b6_4000_b0cd_b219df6b437b(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags91c59a35_a2b6_4000_b0cd_b219df6b437b()
		{
			ArrayList list = new ArrayList();
			// Requests "VT_INT4[21];0"; GetTags1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943 requests the
			// same name.
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 21.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags91c59a35_a2b6_4000_b0cd_b219df6b437b()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____cba5deec_7e88_47bf_bf1c_39221dc7b128(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTagscba5deec_7e88_47bf_bf1c_39221dc7b128()
		{
			ArrayList list = new ArrayList();
			// Requests "VT_STR[10];0", a different tag name from the "VT_INT4[10];0" requested
			// above.
			list.Add( ViewerTagManager.GetTagProperty("VT_STR[" + 10.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTagscba5deec_7e88_47bf_bf1c_39221dc7b128()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		public object Func____1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			return Dynamic_Tag_Var_For_Script[0].ValueScript;
		}
		
		public ITagProperty[] GetTags1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943()
		{
			ArrayList list = new ArrayList();
			list.Add( ViewerTagManager.GetTagProperty("VT_INT4[" + 21.ToString() + "];0", true));
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}

		public ITagProperty[] GetScreenTags1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943()
		{
			ArrayList list = new ArrayList();
			return (ITagProperty[]) list.ToArray(typeof(ITagProperty));
		}		
		/// <summary>
		/// Implements Startup event handler method.
		/// </summary>
		/// <param name="sender">Object that Type ILogicalUnit that triggers the event</param>
		public void Startup( ILogicalUnit sender )
		{
			// Passes the fixed string "Startup" to RunServiceClientHelper.RunServiceClient; sender
			// is not used.
			RunServiceClientHelper.RunServiceClient("Startup");
		}

    }
}
