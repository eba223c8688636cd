/*
 * Binds script logic to one screen. The Document setter stores the window and looks up each named
 * graphic object; after that, button handlers, tag-binding methods and screen-tag events act on
 * them. The window reference is static, so every instance shares it and it is replaced by
 * whichever instance last received a Document. Most bindings are groups of methods sharing a
 * suffix: GetTags builds a tag list, GetScreenTags returns an empty list, and Func reads a tag
 * value or passes a value through. Dispose releases every control field and the window reference,
 * after which the window helpers cannot be used.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Kernel.Tag;
using Kernel.Logic;
using Kernel;
using Kernel.AppClient;
using Graphics;
using Graphics.Objects.ScriptObjects;
using ZentaDex.Libs;

namespace ValroVo.CustomLogic
{
    public class ScrAdvancedObjects : IDocumentLogic
    {
        /// <summary>
        /// Static, so all instances of this class share one window reference; a Document assignment
        /// on any instance replaces it, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;
		private static bool IsRunningWeb;

		public IGDocumentWrapper Document
		{
			// Write-only; assigning it is the only step that fills the control fields, so the
			// object properties and Dispose see controls only after this has run. Each lookup uses
			// a direct cast: an object whose type differs from the field's interface throws
			// InvalidCastException and stops the remaining lookups, while a null lookup result
			// just leaves that field null.
			set
			{
				// The window is stored before any lookup, so the window helpers already work even
				// if a later cast throws.
				m_oWindow = value.getWindow();

				m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3");
				m_GroupBox6 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox6");
				m_GroupBox5 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox5");
				m_GroupBox4 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox4");
				m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
				m_MatrixGrid1 = (IMatrixGrid)value.getScriptGraphicObjectByName("MatrixGrid1");
				m_TextBox2 = (ITextBox)value.getScriptGraphicObjectByName("TextBox2");
				m_TextBox3 = (ITextBox)value.getScriptGraphicObjectByName("TextBox3");
				m_TextBox4 = (ITextBox)value.getScriptGraphicObjectByName("TextBox4");
				m_TextBox5 = (ITextBox)value.getScriptGraphicObjectByName("TextBox5");
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
				m_Button9 = (IButton)value.getScriptGraphicObjectByName("Button9");
				m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
				m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
				m_MultiTagViewer1 = (IMultitagViewer)value.getScriptGraphicObjectByName("MultiTagViewer1");
				m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
				m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
				m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
				m_Button4 = (IButton)value.getScriptGraphicObjectByName("Button4");
				m_Button8 = (IButton)value.getScriptGraphicObjectByName("Button8");
				m_Button5 = (IButton)value.getScriptGraphicObjectByName("Button5");
				m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
				m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
				m_ProgressBar01 = (IProgressBar01)value.getScriptGraphicObjectByName("ProgressBar01");
				m_NetControl1 = (INetControl1)value.getScriptGraphicObjectByName("NetControl1");
				m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
				m_NetControl4 = (INetControl4)value.getScriptGraphicObjectByName("NetControl4");
				m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
				m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
				m_Slider1 = (ISlider)value.getScriptGraphicObjectByName("Slider1");
			}
		}
		#region WINDOW PROPERTIES
		/// <summary>
		/// These forward straight to the static window and throw NullReferenceException if used
		/// before Document is set or after Dispose has cleared it.
		/// </summary>
		private static IGWindow Window { get { return m_oWindow; } }
		private static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
		private static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
		private static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
		private static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
		private static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }
		#endregion
		#region WINDOW METHODS
		/// <summary>
		/// Each call acts on the shared window, so the same window is affected whichever instance
		/// makes the call.
		/// </summary>
		private static void Maximize() { m_oWindow.Maximize(); }
		private static void Minimize() { m_oWindow.Minimize(); }
		private static void Restore() { m_oWindow.Restore(); }
		private static void Close() { m_oWindow.Close(); }
		private static void Print(string title) { m_oWindow.Print(title); }
		#endregion
        #region OBJECTS
		/// <summary>
		/// Read-only wrappers over the fields below; each returns null for a control the lookup did
		/// not find, or after Dispose.
		/// </summary>
		private IGroupbox GroupBox3 { get { return m_GroupBox3; } }
		private IGroupbox GroupBox6 { get { return m_GroupBox6; } }
		private IGroupbox GroupBox5 { get { return m_GroupBox5; } }
		private IGroupbox GroupBox4 { get { return m_GroupBox4; } }
		private IGroupbox GroupBox2 { get { return m_GroupBox2; } }
		private IRectangle Rectangle1 { get { return m_Rectangle1; } }
		private ILabel Label1 { get { return m_Label1; } }
		private IGroupbox GroupBox1 { get { return m_GroupBox1; } }
		private IMatrixGrid MatrixGrid1 { get { return m_MatrixGrid1; } }
		private ITextBox TextBox2 { get { return m_TextBox2; } }
		private ITextBox TextBox3 { get { return m_TextBox3; } }
		private ITextBox TextBox4 { get { return m_TextBox4; } }
		private ITextBox TextBox5 { get { return m_TextBox5; } }
		private ILabel Label2 { get { return m_Label2; } }
		private ILabel Label3 { get { return m_Label3; } }
		private ILabel Label4 { get { return m_Label4; } }
		private ILabel Label5 { get { return m_Label5; } }
		private IButton Button9 { get { return m_Button9; } }
		private IButton Button1 { get { return m_Button1; } }
		private IBitmap Bitmap1 { get { return m_Bitmap1; } }
		private IMultitagViewer MultiTagViewer1 { get { return m_MultiTagViewer1; } }
		private IButton Button2 { get { return m_Button2; } }
		private ILabel Label11 { get { return m_Label11; } }
		private IButton Button3 { get { return m_Button3; } }
		private IButton Button4 { get { return m_Button4; } }
		private IButton Button8 { get { return m_Button8; } }
		private IButton Button5 { get { return m_Button5; } }
		private ILabel Label12 { get { return m_Label12; } }
		private ILabel Label6 { get { return m_Label6; } }
		private IProgressBar01 ProgressBar01 { get { return m_ProgressBar01; } }
		private INetControl1 NetControl1 { get { return m_NetControl1; } }
		private ILabel Label7 { get { return m_Label7; } }
		private INetControl4 NetControl4 { get { return m_NetControl4; } }
		private ILabel Label8 { get { return m_Label8; } }
		private ILabel Label9 { get { return m_Label9; } }
		private ISlider Slider1 { get { return m_Slider1; } }
		#endregion
        #region Variables    
		/// <summary>
		/// Set only by the Document setter and reset to null by Dispose.
		/// </summary>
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
		private IMultitagViewer m_MultiTagViewer1;
		private IButton m_Button2;
		private ILabel m_Label11;
		private IButton m_Button3;
		private IButton m_Button4;
		private IButton m_Button8;
		private IButton m_Button5;
		private ILabel m_Label12;
		private ILabel m_Label6;
		private IProgressBar01 m_ProgressBar01;
		private INetControl1 m_NetControl1;
		private ILabel m_Label7;
		private INetControl4 m_NetControl4;
		private ILabel m_Label8;
		private ILabel m_Label9;
		private ISlider m_Slider1;
        #endregion

		/// <summary>
		/// Ignores both arguments, so storing a screen tag through this method has no effect.
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
           
        }
		
        /// <summary>
        /// Returns null for any name, so getScreenTagValue gets no tag back from it.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }
      
        /// <summary>
        /// Turns a screen-tag expression into a runtime call string. Trace "#A.B": it splits on '.'
        /// to ["#A","B"] and strips '#' from the first part to get "A". It looks "A" up with
        /// getScreenTag and keeps the text after the last '/' of that tag's _Name, so "X/Y" becomes
        /// "Y". It then appends ".B" to give "Y.B" and hands that to NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            // Any exception here returns null instead: a null expression, a lookup that yields no
            // tag, or a failure inside NormalizeRuntimeCall.
            try
            {
                string[] names = new string[] { screenTagExpr };
                // Without a dot, the one-element array keeps the whole expression as the tag name
                // and no suffix is appended.
                if (screenTagExpr.Contains('.'))
                {
                    names = screenTagExpr.Split('.');
                }
                // Replace removes every '#' in the first segment, not only a leading one;
                // Split('/').Last() returns the whole name when it has no '/'.
                string temp = getScreenTag(names[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                // Segments after the first are re-joined unchanged with '.', so "#A.B.C" ends in
                // ".B.C" after the resolved name.
                if (names.Length > 1)
                {
                    for (int i = 1; i < names.Length; i++)
                    {
                        temp += '.' + names[i];
                    }
                }
                // The rebuilt string is passed as is, and whatever NormalizeRuntimeCall returns
                // becomes the result.
                return ScreenTagItem.NormalizeRuntimeCall(temp);
            }
            catch {}
            return null;
        }
		public event ScreenTagChangingHandler ScreenTagChanging;

		/// <summary>
		/// Keeps at most one copy of a handler. When subscribers already exist, entries with the
		/// same method and target are removed before the handler is added, so registering twice
		/// still invokes it once per event.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging == null)
			{
				ScreenTagChanging += handler;
			}
			else
			{
				// Removing first, rather than checking and skipping, also replaces an older
				// delegate that targets the same method and object.
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;
			}
		}

		/// <summary>
		/// Matches by method and target rather than by delegate identity, so a freshly created
		/// delegate for the same instance method still removes the earlier one. Every matching
		/// entry is removed, not just the first.
		/// </summary>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			foreach(ScreenTagChangingHandler item in ScreenTagChanging.GetInvocationList())
			{
				if(item.Method == handler.Method && item.Target == handler.Target)
				ScreenTagChanging -= item;
			}
		}

		private void OnScreenTagChanging(string screenTag)
		{
			// The null check avoids invoking an event that has no handlers attached.
			if (ScreenTagChanging != null)
			{
				ScreenTagChanging(screenTag);
			}
		}
		public event ScreenTagChangedHandler ScreenTagChanged;

		/// <summary>
		/// Applies the same one-copy rule as RegisterOnScreenTagChanging to the changed event.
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

		/// <summary>
		/// Uses the same method-and-target matching as the changing event; the snapshot taken by
		/// GetInvocationList makes removal inside the loop possible.
		/// </summary>
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			foreach(ScreenTagChangedHandler item in ScreenTagChanged.GetInvocationList())
			{
				if(item.Method == handler.Method && item.Target == handler.Target)
				ScreenTagChanged -= item;
			}
		}

		private void OnScreenTagChanged(string screenTag)
		{
			// Raises the event only when at least one handler is attached.
			if (ScreenTagChanged != null)
			{
				ScreenTagChanged(screenTag);
			}
		}
		/// <summary>
		/// Disposes each control and then nulls its field, so a second Dispose call skips it. The
		/// null checks also skip any control the Document setter left null.
		/// </summary>
		public void Dispose()
		{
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
			if (m_MultiTagViewer1 != null)
			{
				m_MultiTagViewer1.Dispose();
				m_MultiTagViewer1 = null;
			}
			if (m_Button2 != null)
			{
				m_Button2.Dispose();
				m_Button2 = null;
			}
			if (m_Label11 != null)
			{
				m_Label11.Dispose();
				m_Label11 = null;
			}
			if (m_Button3 != null)
			{
				m_Button3.Dispose();
				m_Button3 = null;
			}
			if (m_Button4 != null)
			{
				m_Button4.Dispose();
				m_Button4 = null;
			}
			if (m_Button8 != null)
			{
				m_Button8.Dispose();
				m_Button8 = null;
			}
			if (m_Button5 != null)
			{
				m_Button5.Dispose();
				m_Button5 = null;
			}
			if (m_Label12 != null)
			{
				m_Label12.Dispose();
				m_Label12 = null;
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
			// The window is only released, not disposed; because the field is static, this also
			// leaves every other instance without a window.
			if (m_oWindow != null)
			{
                m_oWindow = null;
			}
		}

/// <summary>
/// Empty, so opening the screen runs no extra logic in this class.
/// </summary>
public void OnOpen(ILogicalUnit sender)
{
}

/// <summary>
/// Both methods for this suffix return empty arrays, so it declares no tag or screen-tag
/// dependencies.
/// </summary>
public ITagProperty[] GetTags9dfd9862_c18d_497f_b725_2cf3a672641a()
{
	return new ITagProperty[0];
}

public ITagProperty[] GetScreenTags9dfd9862_c18d_497f_b725_2cf3a672641a()
{
	return new ITagProperty[0];
}

/// <summary>
/// Empty, so closing the screen runs no extra logic in this class.
/// </summary>
public void OnClose(ILogicalUnit sender)
{
}

/// <summary>
/// Returns the value of the first tag in the array. An empty array throws IndexOutOfRangeException,
/// so it relies on the one-element array that its same-suffix GetTags builds.
/// </summary>
public object Func____b1b9e3a0_9a3f_44d5_bcb3_f0f21f801398(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTagsb1b9e3a0_9a3f_44d5_bcb3_f0f21f801398()
{
	// The address is built by concatenation: 10.ToString() gives "VT_INT4[10];0". The true
	// argument is passed through to GetTagProperty unchanged.
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 10.ToString() + "];0", true)
	};
}

/// <summary>
/// Empty, so this binding depends on no screen tags.
/// </summary>
public ITagProperty[] GetScreenTagsb1b9e3a0_9a3f_44d5_bcb3_f0f21f801398()
{
	return new ITagProperty[0];
}

/// <summary>
/// Same first-element read as the b1b9e3a0 binding; its GetTags supplies the tag built with 11.
/// </summary>
public object Func____538614c7_163b_48e9_8a73_542c64b73a8d(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags538614c7_163b_48e9_8a73_542c64b73a8d()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 11.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags538614c7_163b_48e9_8a73_542c64b73a8d()
{
	return new ITagProperty[0];
}

public object Func____793f6308_a85c_4670_8772_ce1b17b454d5(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags793f6308_a85c_4670_8772_ce1b17b454d5()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 12.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags793f6308_a85c_4670_8772_ce1b17b454d5()
{
	return new ITagProperty[0];
}

public object Func____ba361d8f_7e7b_44ff_a325_e6ce908dea6b(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTagsba361d8f_7e7b_44ff_a325_e6ce908dea6b()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 13.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTagsba361d8f_7e7b_44ff_a325_e6ce908dea6b()
{
	return new ITagProperty[0];
}

public object Func____3a233138_9c4e_495d_a7fc_63a3c6c8f963(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags3a233138_9c4e_495d_a7fc_63a3c6c8f963()
{
	// Builds the same address as the b1b9e3a0 suffix, so both bindings read one tag. The next
	// three suffixes likewise repeat the addresses built with 11, 12 and 13.
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 10.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags3a233138_9c4e_495d_a7fc_63a3c6c8f963()
{
	return new ITagProperty[0];
}

public object Func____df1fed2b_0d67_4d4b_a11e_6fba1967af03(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTagsdf1fed2b_0d67_4d4b_a11e_6fba1967af03()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 11.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTagsdf1fed2b_0d67_4d4b_a11e_6fba1967af03()
{
	return new ITagProperty[0];
}

public object Func____8a3f584f_6922_43dd_ae32_cae1303a94f9(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags8a3f584f_6922_43dd_ae32_cae1303a94f9()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 12.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags8a3f584f_6922_43dd_ae32_cae1303a94f9()
{
	return new ITagProperty[0];
}

public object Func____54250625_cdcd_4a31_b6ae_4941de9f001e(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags54250625_cdcd_4a31_b6ae_4941de9f001e()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 13.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags54250625_cdcd_4a31_b6ae_4941de9f001e()
{
	return new ITagProperty[0];
}

/// <summary>
/// When Button9 is released, opens another graphic by name through JalsaTia.
/// </summary>
public void Button9_MouseUp(ILogicalUnit sender)
{
JalsaTia.OpenGraphic("ScrBoilerAlarmsHist");
}

/// <summary>
/// Opens a different graphic by name in the same way when Button1 is released.
/// </summary>
public void Button1_MouseUp(ILogicalUnit sender)
{
JalsaTia.OpenGraphic("ScrTrendHist");
}

/// <summary>
/// Identity: returns val unchanged and ignores the tag array and index, so this binding leaves its
/// value exactly as it arrives.
/// </summary>
public object Func____082bc414_9385_4cec_8e22_c854636aa256(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

/// <summary>
/// Returns an empty list and ignores param, so this binding has no tag dependencies; the suffixes
/// that follow repeat this same pass-through pattern.
/// </summary>
public ITagProperty[] GetTags082bc414_9385_4cec_8e22_c854636aa256(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags082bc414_9385_4cec_8e22_c854636aa256(object param)
{
	return new ITagProperty[0];
}

public object Func____7114c05b_f231_4439_8ee2_460f87fb47de(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags7114c05b_f231_4439_8ee2_460f87fb47de(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags7114c05b_f231_4439_8ee2_460f87fb47de(object param)
{
	return new ITagProperty[0];
}

public object Func____022972b9_567b_4e8f_bd00_4cac17c92b6e(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags022972b9_567b_4e8f_bd00_4cac17c92b6e(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags022972b9_567b_4e8f_bd00_4cac17c92b6e(object param)
{
	return new ITagProperty[0];
}

public object Func____ba8a65f5_8a7a_4bbe_868e_8dd3c4ab16d0(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagsba8a65f5_8a7a_4bbe_868e_8dd3c4ab16d0(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagsba8a65f5_8a7a_4bbe_868e_8dd3c4ab16d0(object param)
{
	return new ITagProperty[0];
}

public object Func____79bee984_5b17_4d68_9631_8904b8ee9c0e(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags79bee984_5b17_4d68_9631_8904b8ee9c0e(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags79bee984_5b17_4d68_9631_8904b8ee9c0e(object param)
{
	return new ITagProperty[0];
}

public object Func____728e7a2e_0e02_451d_8150_c76dcee15849(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags728e7a2e_0e02_451d_8150_c76dcee15849(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags728e7a2e_0e02_451d_8150_c76dcee15849(object param)
{
	return new ITagProperty[0];
}

public object Func____ba1ae8c4_7fe5_46c9_ae32_ae47010941df(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagsba1ae8c4_7fe5_46c9_ae32_ae47010941df(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagsba1ae8c4_7fe5_46c9_ae32_ae47010941df(object param)
{
	return new ITagProperty[0];
}

public object Func____9c1b8302_616a_4dd7_80fa_ca7b0305ddc9(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags9c1b8302_616a_4dd7_80fa_ca7b0305ddc9(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags9c1b8302_616a_4dd7_80fa_ca7b0305ddc9(object param)
{
	return new ITagProperty[0];
}

public object Func____d413a501_c9ed_4bb7_9d4f_1ce9975362c8(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagsd413a501_c9ed_4bb7_9d4f_1ce9975362c8(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagsd413a501_c9ed_4bb7_9d4f_1ce9975362c8(object param)
{
	return new ITagProperty[0];
}

public object Func____99867b71_54f3_43ca_bb07_993878fcb686(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags99867b71_54f3_43ca_bb07_993878fcb686(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags99867b71_54f3_43ca_bb07_993878fcb686(object param)
{
	return new ITagProperty[0];
}

/// <summary>
/// Writes "Output" followed by the index, so index 3 gives "Output3". val is passed by reference
/// but is never reassigned, so the caller's value stays as it was.
/// </summary>
public void Func____c89b7aa6_a4cb_4743_8742_1f46911b7886(ref object val, int index, ILogicalUnit sender)
{
SVApplications.Output("Output"+index.ToString());
}

/// <summary>
/// Another pass-through like the 082bc414 binding: the value is returned untouched and no tags are
/// listed.
/// </summary>
public object Func____cbb1995a_3b29_4eb0_b4a4_df0b5f8020d9(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagscbb1995a_3b29_4eb0_b4a4_df0b5f8020d9(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagscbb1995a_3b29_4eb0_b4a4_df0b5f8020d9(object param)
{
	return new ITagProperty[0];
}

public object Func____c305d5cd_193c_48e3_b6f1_6f5bd6c2b27f(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagsc305d5cd_193c_48e3_b6f1_6f5bd6c2b27f(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagsc305d5cd_193c_48e3_b6f1_6f5bd6c2b27f(object param)
{
	return new ITagProperty[0];
}

public object Func____012f137e_e71a_498f_a0bb_4e554832ae89(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags012f137e_e71a_498f_a0bb_4e554832ae89(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags012f137e_e71a_498f_a0bb_4e554832ae89(object param)
{
	return new ITagProperty[0];
}

public object Func____7b1c1cd0_e5c6_47b3_9dd2_f7c49ef3bcb7(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTags7b1c1cd0_e5c6_47b3_9dd2_f7c49ef3bcb7(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTags7b1c1cd0_e5c6_47b3_9dd2_f7c49ef3bcb7(object param)
{
	return new ITagProperty[0];
}

public object Func____d5883bd1_284a_4b36_b208_7941f34d09a9(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagsd5883bd1_284a_4b36_b208_7941f34d09a9(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagsd5883bd1_284a_4b36_b208_7941f34d09a9(object param)
{
	return new ITagProperty[0];
}

public object Func____adf9f84f_01ed_464a_b6e0_53100661db24(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
{
return val;}

public ITagProperty[] GetTagsadf9f84f_01ed_464a_b6e0_53100661db24(object param)
{
	return new ITagProperty[]{};
}

public ITagProperty[] GetScreenTagsadf9f84f_01ed_464a_b6e0_53100661db24(object param)
{
	return new ITagProperty[0];
}

/// <summary>
/// Adds a "VT_DIN_DT" dynamic tag and stores whatever AddDynamicTag returns into the tag at
/// "VT_INT4[19];0". Button3 later reads that tag as the index to remove, and the adc5ed90 binding
/// reads it too.
/// </summary>
public void Button2_MouseUp(ILogicalUnit sender)
{
ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true).ValueScript=SVTags.AddDynamicTag("VT_DIN_DT", true, true);
}

/// <summary>
/// Lists the tag Button2 writes. If GetTagProperty throws, the catch leaves slot 0 null and the
/// one-element array is still returned, so users of this list must tolerate a null entry.
/// </summary>
public ITagProperty[] GetTagscabb79d5_8434_4636_af28_e7ecc906a3f6()
{
	ITagProperty[] array = new ITagProperty[1];
	try
	{
		array[0] = ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true);
	}
	catch (Exception)
	{
	}
	return array;
}

public ITagProperty[] GetScreenTagscabb79d5_8434_4636_af28_e7ecc906a3f6()
{
	return new ITagProperty[0];
}

/// <summary>
/// Reads the value Button2 stores and Button3 changes, through the "VT_INT4[19];0" tag that its
/// GetTags lists.
/// </summary>
public object Func____adc5ed90_f9d7_4bd0_b301_d3cd3d87fa49(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTagsadc5ed90_f9d7_4bd0_b301_d3cd3d87fa49()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTagsadc5ed90_f9d7_4bd0_b301_d3cd3d87fa49()
{
	return new ITagProperty[0];
}

/// <summary>
/// Removes the dynamic tag whose index is the current value of "VT_INT4[19];0", then lowers that
/// value by one. For example, a value of 4 calls RemoveDynamicTag with 4 and leaves 3. Removal must
/// come first, because it reads the value before the decrement changes it.
/// </summary>
public void Button3_MouseUp(ILogicalUnit sender)
{
// The (int) cast throws InvalidCastException when the stored value is not a boxed int, and in that
// case nothing is removed or decremented.
SVTags.RemoveDynamicTag("VT_DIN_DT",((int)ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true).ValueScript));
ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true).ValueScript=ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true).ValueScript-1;
}

/// <summary>
/// Same guarded one-slot list as Button2's, naming the tag that Button3 reads and writes.
/// </summary>
public ITagProperty[] GetTags58df70fc_ca2f_4101_8014_e35fd499b847()
{
	ITagProperty[] array = new ITagProperty[1];
	try
	{
		array[0] = ViewerTagManager.GetTagProperty("VT_INT4[" + 19.ToString() + "];0", true);
	}
	catch (Exception)
	{
	}
	return array;
}

public ITagProperty[] GetScreenTags58df70fc_ca2f_4101_8014_e35fd499b847()
{
	return new ITagProperty[0];
}

/// <summary>
/// Clears the "VT_DIN_DT" dynamic tags in one call and leaves the value at "VT_INT4[19];0" as it
/// was.
/// </summary>
public void Button4_MouseUp(ILogicalUnit sender)
{
SVTags.ClearDynamicTag("VT_DIN_DT");
}

/// <summary>
/// Flips the boolean at "VT_BOOL[4];0" by reading it, casting to bool, negating and writing it
/// back. A non-bool value makes the cast throw, and the tag is then left unchanged.
/// </summary>
public void Button8_MouseUp(ILogicalUnit sender)
{
ViewerTagManager.GetTagProperty("VT_BOOL[" + 4.ToString() + "];0", true).ValueScript=(!((bool)ViewerTagManager.GetTagProperty("VT_BOOL[" + 4.ToString() + "];0", true).ValueScript));
}

/// <summary>
/// Names the tag Button8 toggles. A lookup failure leaves slot 0 null but still returns one slot.
/// </summary>
public ITagProperty[] GetTagsd2ab3a1b_99cb_4e4f_aa53_c439d83c4162()
{
	ITagProperty[] array = new ITagProperty[1];
	try
	{
		array[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 4.ToString() + "];0", true);
	}
	catch (Exception)
	{
	}
	return array;
}

public ITagProperty[] GetScreenTagsd2ab3a1b_99cb_4e4f_aa53_c439d83c4162()
{
	return new ITagProperty[0];
}

/// <summary>
/// Applies the same read-negate-write toggle to "VT_BOOL[5];0"; a true value becomes false and the
/// reverse.
/// </summary>
public void Button5_MouseUp(ILogicalUnit sender)
{
ViewerTagManager.GetTagProperty("VT_BOOL[" + 5.ToString() + "];0", true).ValueScript=(!((bool)ViewerTagManager.GetTagProperty("VT_BOOL[" + 5.ToString() + "];0", true).ValueScript));
}

/// <summary>
/// Names the tag Button5 toggles, with the same null slot if the lookup throws.
/// </summary>
public ITagProperty[] GetTags2522840a_65a6_4c41_a5cd_c281b2326cf3()
{
	ITagProperty[] array = new ITagProperty[1];
	try
	{
		array[0] = ViewerTagManager.GetTagProperty("VT_BOOL[" + 5.ToString() + "];0", true);
	}
	catch (Exception)
	{
	}
	return array;
}

public ITagProperty[] GetScreenTags2522840a_65a6_4c41_a5cd_c281b2326cf3()
{
	return new ITagProperty[0];
}

/// <summary>
/// Reads "VT_INT4[21];0"; the 1455f6a5 binding below reads the same tag.
/// </summary>
public object Func____91c59a35_a2b6_4000_b0cd_b219df6b437b(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags91c59a35_a2b6_4000_b0cd_b219df6b437b()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 21.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags91c59a35_a2b6_4000_b0cd_b219df6b437b()
{
	return new ITagProperty[0];
}

/// <summary>
/// Reads the tag at "VT_STR[10];0" through the same first-element pattern.
/// </summary>
public object Func____cba5deec_7e88_47bf_bf1c_39221dc7b128(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTagscba5deec_7e88_47bf_bf1c_39221dc7b128()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_STR[" + 10.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTagscba5deec_7e88_47bf_bf1c_39221dc7b128()
{
	return new ITagProperty[0];
}

/// <summary>
/// Shares its tag with the 91c59a35 binding, so both show the same value.
/// </summary>
public object Func____1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
return Dynamic_Tag_Var_For_Script[0].ValueScript;}

public ITagProperty[] GetTags1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943()
{
	return new ITagProperty[]
	{
		ViewerTagManager.GetTagProperty("VT_INT4[" + 21.ToString() + "];0", true)
	};
}

public ITagProperty[] GetScreenTags1455f6a5_3d0d_4a2c_941d_7fe8ccdf6943()
{
	return new ITagProperty[0];
}

/// <summary>
/// Passes "Startup" to RunServiceClientHelper.RunServiceClient whenever this method is called.
/// </summary>
public void Startup(ILogicalUnit sender)
{
RunServiceClientHelper.RunServiceClient("Startup");
}
    }
}
