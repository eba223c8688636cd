/*
 * Binds a screen's graphic objects and supplies the values its bound expressions read: a bar
 * graph, three pie graphs, a scatter graph, ellipses, labels, a bitmap and a combo box. The
 * Document setter must run first, because it fills the object fields and the shared static window
 * that every handler and window helper dereferences. OnOpen selects the first combo item and
 * writes 0 to VT_INT2[9]. ComboBox1_SelectionChanged copies the chosen asset's status members from
 * VT_ASSETSTATUS[i] into slot 0. The many suffixed methods come in groups: a Func____ value
 * method, a GetTags method listing the tag properties involved and a GetScreenTags method that
 * here always returns an empty array. Dispose releases the bound objects and clears the window.
 */
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Linq;
using Kernel.AppClient;
using LanguageEditor;

namespace ValroVo.CustomLogic
{
	public class ScrHealthassetsNew : Graphics.IDocumentLogic, System.IDisposable
{

	/// <summary>
	/// Static, so it is one window shared by every instance of this class: setting Document on any
	/// instance replaces it for all, and Dispose on any instance clears it for all.
	/// </summary>
	private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow = null;
	private static bool IsRunningWeb = false;

	/// <summary>
	/// Filled by the Document setter and set back to null by Dispose; before the setter runs or
	/// after Dispose, anything that dereferences them throws a NullReferenceException.
	/// </summary>
	private Graphics.Objects.ScriptObjects.IScatterGraph m_ScatterGraph1;
	private Graphics.Objects.ScriptObjects.IChart m_BarGraph1;
	private Graphics.Objects.ScriptObjects.IChart m_PieGraph1;
	private Graphics.Objects.ScriptObjects.IEllipse m_Ellipse1;
	private Graphics.Objects.ScriptObjects.IChart m_PieGraph2;
	private Graphics.Objects.ScriptObjects.IEllipse m_Ellipse5;
	private Graphics.Objects.ScriptObjects.IChart m_PieGraph3;
	private Graphics.Objects.ScriptObjects.IEllipse m_Ellipse4;
	private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap1;
	private Graphics.Objects.ScriptObjects.ILabel m_Label1;
	private Graphics.Objects.ScriptObjects.ILabel m_Label2;
	private Graphics.Objects.ScriptObjects.ILabel m_Label3;
	private Graphics.Objects.ScriptObjects.ILabel m_Label4;
	private Graphics.Objects.ScriptObjects.IComboBox m_ComboBox1;
	private Graphics.Objects.ScriptObjects.ILabel m_Label6;
	private Graphics.Objects.ScriptObjects.ILabel m_Label7;
	private Graphics.Objects.ScriptObjects.ILabel m_Label8;
	private Graphics.Objects.ScriptObjects.ILabel m_Label9;
	private Graphics.Objects.ScriptObjects.ILabel m_Label10;

	/// <summary>
	/// Write-only: callers hand in the document once, and nothing in this class reads it back
	/// afterwards.
	/// </summary>
	public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
		{
			set {
				m_oWindow = value.getWindow();

				// Each lookup is cast straight to the interface expected for that name, so an
				// object of another type throws InvalidCastException and halts the rest of the
				// setter, while a null lookup result is cast to null and stored without error.
				m_ScatterGraph1 = (Graphics.Objects.ScriptObjects.IScatterGraph)value.getScriptGraphicObjectByName("ScatterGraph1");
				m_BarGraph1 = (Graphics.Objects.ScriptObjects.IChart)value.getScriptGraphicObjectByName("BarGraph1");
				m_PieGraph1 = (Graphics.Objects.ScriptObjects.IChart)value.getScriptGraphicObjectByName("PieGraph1");
				m_Ellipse1 = (Graphics.Objects.ScriptObjects.IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
				m_PieGraph2 = (Graphics.Objects.ScriptObjects.IChart)value.getScriptGraphicObjectByName("PieGraph2");
				m_Ellipse5 = (Graphics.Objects.ScriptObjects.IEllipse)value.getScriptGraphicObjectByName("Ellipse5");
				m_PieGraph3 = (Graphics.Objects.ScriptObjects.IChart)value.getScriptGraphicObjectByName("PieGraph3");
				m_Ellipse4 = (Graphics.Objects.ScriptObjects.IEllipse)value.getScriptGraphicObjectByName("Ellipse4");
				m_Bitmap1 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
				m_Label1 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label2 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Label3 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label4 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
				m_ComboBox1 = (Graphics.Objects.ScriptObjects.IComboBox)value.getScriptGraphicObjectByName("ComboBox1");
				m_Label6 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label6");
				m_Label7 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label7");
				m_Label8 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label8");
				m_Label9 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label9");
				m_Label10 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label10");


			}
		}

	/// <summary>
	/// These static wrappers forward to the shared window with no null check, so each of them
	/// throws before Document is set or after Dispose.
	/// </summary>
	private static Graphics.Objects.ScriptObjects.IGWindow Window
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
				}				private Graphics.Objects.ScriptObjects.IScatterGraph ScatterGraph1
				{
					// This getter and those that follow return their fields as they stand, with no
					// lookup, so they give null whenever the matching field is null.
					get { return m_ScatterGraph1; }
				}
private Graphics.Objects.ScriptObjects.IChart BarGraph1
				{
					get { return m_BarGraph1; }
				}
private Graphics.Objects.ScriptObjects.IChart PieGraph1
				{
					get { return m_PieGraph1; }
				}
private Graphics.Objects.ScriptObjects.IEllipse Ellipse1
				{
					get { return m_Ellipse1; }
				}
private Graphics.Objects.ScriptObjects.IChart PieGraph2
				{
					get { return m_PieGraph2; }
				}
private Graphics.Objects.ScriptObjects.IEllipse Ellipse5
				{
					get { return m_Ellipse5; }
				}
private Graphics.Objects.ScriptObjects.IChart PieGraph3
				{
					get { return m_PieGraph3; }
				}
private Graphics.Objects.ScriptObjects.IEllipse Ellipse4
				{
					get { return m_Ellipse4; }
				}
private Graphics.Objects.ScriptObjects.IBitmap Bitmap1
				{
					get { return m_Bitmap1; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label1
				{
					get { return m_Label1; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label2
				{
					get { return m_Label2; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label3
				{
					get { return m_Label3; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label4
				{
					get { return m_Label4; }
				}
private Graphics.Objects.ScriptObjects.IComboBox ComboBox1
				{
					get { return m_ComboBox1; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label6
				{
					get { return m_Label6; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label7
				{
					get { return m_Label7; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label8
				{
					get { return m_Label8; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label9
				{
					get { return m_Label9; }
				}
private Graphics.Objects.ScriptObjects.ILabel Label10
				{
					get { return m_Label10; }
				}

	/// <summary>
	/// Stores nothing, so a tag handed in here is not kept; getScreenTag below has nothing to find
	/// and returns null for every name.
	/// </summary>
	public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
{
}
	public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
{
	return null;
}
	/// <summary>
	/// Rewrites a screen tag expression into a runtime call: the first dot-separated segment, with
	/// every '#' removed, is looked up as a screen tag. The last '/'-separated part of that tag's
	/// name replaces it, and the remaining segments are appended again. For example "#Motor.Speed"
	/// with a tag named "Area/Motor" becomes "Motor.Speed", which is then passed to
	/// NormalizeRuntimeCall.
	/// </summary>
	public object getScreenTagValue(string screenTagExpr)
	{
		try
		{
			// Starts as a one-element array so that an expression without a dot still has a
			// segment 0 for the lookup below.
			string[] screenTagParentSplit = new string[] { screenTagExpr };

			if (screenTagExpr.Contains('.'))
			{
				screenTagParentSplit = screenTagExpr.Split('.');
			}

			// With getScreenTag as written returning null, the _Name access here throws, and the
			// empty catch below turns that into a null result.
			string returnValue = getScreenTag(screenTagParentSplit[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

			if (screenTagParentSplit.Length > 1)
			{
				// Starts at 1 because segment 0 has already been replaced by the tag's short name;
				// each later segment is re-joined with a dot in its original order.
				for (int i = 1; i < screenTagParentSplit.Length; i++)
				{
					returnValue += "." + screenTagParentSplit[i];
				}
			}

			return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(returnValue);
		}
		catch { }

		// Reached for every failure caught above, including a null screenTagExpr, whose Contains
		// call throws before any lookup.
		return null;
	}
	public event Graphics.ScreenTagChangingHandler ScreenTagChanging;
    /// <summary>
    /// Keeps at most one subscription per handler: when there are already subscribers, any copy
    /// with the same method and target is removed first, and then the handler is added again. A
    /// repeat registration therefore moves the handler to the end of the invocation order instead
    /// of making it run twice.
    /// </summary>
    public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
	{
		if (this.ScreenTagChanging == null)
		{
			this.ScreenTagChanging += handler;
		}
		else
		{
			UnregisterOnScreenTagChanging(handler);
			this.ScreenTagChanging += handler;
		}
	}

	public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
	{
		if (this.ScreenTagChanging != null)
		{
			// GetInvocationList returns a separate array, so removing delegates from the event
			// inside this loop does not disturb the iteration.
			foreach (System.Delegate del in this.ScreenTagChanging.GetInvocationList())
			{
				// Matches by Method and Target instead of by reference, so a newly created
				// delegate for the same method on the same object still removes the existing
				// subscription.
				if (del.Method == handler.Method && del.Target == handler.Target)
				{
					this.ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)del;
				}
			}
		}
	}

    /// <summary>
    /// Does nothing when no handler is subscribed; otherwise each subscriber receives the screen
    /// tag name in subscription order.
    /// </summary>
    private void OnScreenTagChanging(string screenTag)
	{
		if(this.ScreenTagChanging != null)
		{
			this.ScreenTagChanging(screenTag);
		}
	}
	public event Graphics.ScreenTagChangedHandler ScreenTagChanged;
    /// <summary>
    /// Applies the same one-subscription-per-handler rule as RegisterOnScreenTagChanging, for the
    /// ScreenTagChanged event.
    /// </summary>
    public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
	{
		if (this.ScreenTagChanged == null)
		{
			this.ScreenTagChanged += handler;
		}
		else
		{
			UnregisterOnScreenTagChanged(handler);
			this.ScreenTagChanged += handler;
		}
	}

	public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
	{
		if (this.ScreenTagChanged != null)
		{
			foreach (System.Delegate del in this.ScreenTagChanged.GetInvocationList())
			{
				if (del.Method == handler.Method && del.Target == handler.Target)
				{
					this.ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)del;
				}
			}
		}
	}

    private void OnScreenTagChanged(string screenTag)
	{
		if(this.ScreenTagChanged != null)
		{
			this.ScreenTagChanged(screenTag);
		}
	}

    /// <summary>
    /// Each bound object is disposed only when it is non-null and its field is then nulled, so a
    /// second Dispose call skips all of them; the fields are not re-filled unless Document is set
    /// again.
    /// </summary>
    public void Dispose()
    {
        
						if(m_ScatterGraph1 != null)
						{
							m_ScatterGraph1.Dispose();
							m_ScatterGraph1 = null;
						}
                        if(m_BarGraph1 != null)
						{
							m_BarGraph1.Dispose();
							m_BarGraph1 = null;
						}
                        if(m_PieGraph1 != null)
						{
							m_PieGraph1.Dispose();
							m_PieGraph1 = null;
						}
                        if(m_Ellipse1 != null)
						{
							m_Ellipse1.Dispose();
							m_Ellipse1 = null;
						}
                        if(m_PieGraph2 != null)
						{
							m_PieGraph2.Dispose();
							m_PieGraph2 = null;
						}
                        if(m_Ellipse5 != null)
						{
							m_Ellipse5.Dispose();
							m_Ellipse5 = null;
						}
                        if(m_PieGraph3 != null)
						{
							m_PieGraph3.Dispose();
							m_PieGraph3 = null;
						}
                        if(m_Ellipse4 != null)
						{
							m_Ellipse4.Dispose();
							m_Ellipse4 = null;
						}
                        if(m_Bitmap1 != null)
						{
							m_Bitmap1.Dispose();
							m_Bitmap1 = null;
						}
                        if(m_Label1 != null)
						{
							m_Label1.Dispose();
							m_Label1 = null;
						}
                        if(m_Label2 != null)
						{
							m_Label2.Dispose();
							m_Label2 = null;
						}
                        if(m_Label3 != null)
						{
							m_Label3.Dispose();
							m_Label3 = null;
						}
                        if(m_Label4 != null)
						{
							m_Label4.Dispose();
							m_Label4 = null;
						}
                        if(m_ComboBox1 != null)
						{
							m_ComboBox1.Dispose();
							m_ComboBox1 = null;
						}
                        if(m_Label6 != null)
						{
							m_Label6.Dispose();
							m_Label6 = null;
						}
                        if(m_Label7 != null)
						{
							m_Label7.Dispose();
							m_Label7 = null;
						}
                        if(m_Label8 != null)
						{
							m_Label8.Dispose();
							m_Label8 = null;
						}
                        if(m_Label9 != null)
						{
							m_Label9.Dispose();
							m_Label9 = null;
						}
                        if(m_Label10 != null)
						{
							m_Label10.Dispose();
							m_Label10 = null;
						}
        
        // The window is only dereferenced here, not closed or disposed; because the field is
        // static, other instances lose it too.
        if(m_oWindow != null)
        { 
			m_oWindow = null;
        }
    }

    
    /// <summary>
    /// Depends on Document having been set, since ComboBox1 is read from its field without a null
    /// check.
    /// </summary>
    public void OnOpen(Kernel.Logic.ILogicalUnit sender)
	{
					ComboBox1.SelectedIndex = 0;
		// Writes 0 into VT_INT2[9] each time the screen opens, regardless of its earlier value;
		// GetTagProperty is called with true, as it is for every tag lookup in this class.
		ViewerTagManager.GetTagProperty("VT_INT2[" + 9 + "];0", true).ValueScript = 0;
	}
	/// <summary>
	/// Lists VT_INT2[9], the same tag that OnOpen writes. If GetTagProperty throws, the exception
	/// is swallowed and the one-element array is returned with a null entry, so callers must
	/// tolerate null slots.
	/// </summary>
	public Kernel.Tag.ITagProperty[] GetTags281e54b7_2924_4efa_815d_79bf6f209e36()
	{
		Kernel.Tag.ITagProperty[] properties = new Kernel.Tag.ITagProperty[1];
		try
		{
						properties[ 0 ] = ViewerTagManager.GetTagProperty("VT_INT2[" + 9 + "];0", true);
		}
		catch( System.Exception )
		{
		}

		return properties;
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags281e54b7_2924_4efa_815d_79bf6f209e36()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// Returns the text that LanguageRuntime.GetValue gives for this key; it reads no tags, which
	/// is why its GetTags and GetScreenTags companions return empty arrays.
	/// </summary>
	public object Func____61d2715f_6ea5_4bf7_a82f_5d8a4824fb2e(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("Machinery Health Across Mechanical Assets");
}
	public Kernel.Tag.ITagProperty[] GetTags61d2715f_6ea5_4bf7_a82f_5d8a4824fb2e()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags61d2715f_6ea5_4bf7_a82f_5d8a4824fb2e()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// Passes the digit string to the language runtime unchanged, as with the text keys; the same
	/// holds for the two methods that follow.
	/// </summary>
	public object Func____8d4b6488_5d6b_4f19_8b2d_7e6abaca6602(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("242");
}
	public Kernel.Tag.ITagProperty[] GetTags8d4b6488_5d6b_4f19_8b2d_7e6abaca6602()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags8d4b6488_5d6b_4f19_8b2d_7e6abaca6602()
	{
		return new ITagProperty[0];
	}
	public object Func____6b5999df_94c9_4776_8cf5_e86c3274bbec(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("59");
}
	public Kernel.Tag.ITagProperty[] GetTags6b5999df_94c9_4776_8cf5_e86c3274bbec()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags6b5999df_94c9_4776_8cf5_e86c3274bbec()
	{
		return new ITagProperty[0];
	}
	public object Func____1c0c3dea_4e0b_4ca2_9b40_0424918321ba(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("95");
}
	public Kernel.Tag.ITagProperty[] GetTags1c0c3dea_4e0b_4ca2_9b40_0424918321ba()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags1c0c3dea_4e0b_4ca2_9b40_0424918321ba()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// Maps the combo box's zero-based selection onto asset slots from 1 upward and makes slot 0 a
	/// copy of the chosen slot.
	/// </summary>
	public void ComboBox1_SelectionChanged(Kernel.Logic.ILogicalUnit sender)
	{
					// For example, choosing the third item gives SelectedIndex 2 and i = 3, so
					// VT_ASSETSTATUS[3] is the source. If SelectedIndex were -1, i would be 0 and
					// each line below would copy slot 0 onto itself.
					var i = ComboBox1.SelectedIndex + 1;
		// Both updates receive the new slot number as a one-element argument array and run before
		// the tag copies below.
		sender.UpdateRegisteredEvents(new object[] {i}, true);
		sender.UpdateRegisteredScreenTags(new object[] {i}, true);
		// Each of these four lines reads one member from slot i and writes it to the same member
		// of slot 0: Complete, Overdue, Ongoing and MacName, in that order. A failing lookup
		// throws out of the handler and leaves the later members uncopied.
		ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].Complete;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].Complete;0", true).ValueScript;
		ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].Overdue;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].Overdue;0", true).ValueScript;
		ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].Ongoing;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].Ongoing;0", true).ValueScript;
		ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].MacName;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].MacName;0", true).ValueScript;
	}
	/// <summary>
	/// Lists the eight tag properties touched by the selection handler for slot i, in pairs: even
	/// positions hold slot 0, the destination, and odd positions hold slot i, the source, for
	/// Complete, Overdue, Ongoing and MacName.
	/// </summary>
	public Kernel.Tag.ITagProperty[] GetTags65ee6d95_1f28_47da_90a0_0f437a6bc44d(int i)
	{
		Kernel.Tag.ITagProperty[] properties = new Kernel.Tag.ITagProperty[8];
		// If any lookup throws, the exception is swallowed and the array is returned with that
		// entry and all later entries left null.
		try
		{
						properties[ 0 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].Complete;0", true);
						properties[ 1 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].Complete;0", true);
						properties[ 2 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].Overdue;0", true);
						properties[ 3 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].Overdue;0", true);
						properties[ 4 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].Ongoing;0", true);
						properties[ 5 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].Ongoing;0", true);
						properties[ 6 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 0 + "].MacName;0", true);
						properties[ 7 ] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + i + "].MacName;0", true);
		}
		catch( System.Exception )
		{
		}

		return properties;
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags65ee6d95_1f28_47da_90a0_0f437a6bc44d(int i)
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// Returns the value of the first tag property passed in; an empty array throws
	/// IndexOutOfRangeException and a null first entry throws NullReferenceException. The GetTags
	/// method with the same suffix supplies a one-element array, so index 0 is the only entry.
	/// </summary>
	public object Func____7a5c30ba_a6df_41a6_b132_d169f979bbb1(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags7a5c30ba_a6df_41a6_b132_d169f979bbb1()
	{
		// Names VT_ASSETSTATUS[1].MacName; the slot number is fixed in this method, not taken from
		// the combo selection.
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 1 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags7a5c30ba_a6df_41a6_b132_d169f979bbb1()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// Same body as the method above, and its GetTags companion also names slot 1, so the two can
	/// only differ in where the screen binds them.
	/// </summary>
	public object Func____2addcf14_2176_4aeb_b0bf_ec5de764be7c(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags2addcf14_2176_4aeb_b0bf_ec5de764be7c()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 1 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags2addcf14_2176_4aeb_b0bf_ec5de764be7c()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// From here on the methods repeat in pairs for slots 2 through 9: each Func____ returns entry
	/// 0, and each companion GetTags names that slot's MacName.
	/// </summary>
	public object Func____b2429b42_d179_405a_9c3e_69831ebc6c0f(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagsb2429b42_d179_405a_9c3e_69831ebc6c0f()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 2 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsb2429b42_d179_405a_9c3e_69831ebc6c0f()
	{
		return new ITagProperty[0];
	}
	public object Func____39762997_e3d6_460a_9ba3_f767f1c6e4e0(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags39762997_e3d6_460a_9ba3_f767f1c6e4e0()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 2 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags39762997_e3d6_460a_9ba3_f767f1c6e4e0()
	{
		return new ITagProperty[0];
	}
	public object Func____80a6057b_4264_4494_a9d1_035fb978c922(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags80a6057b_4264_4494_a9d1_035fb978c922()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 3 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags80a6057b_4264_4494_a9d1_035fb978c922()
	{
		return new ITagProperty[0];
	}
	public object Func____c648dc7a_919a_473e_9ad0_f11189c641a7(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagsc648dc7a_919a_473e_9ad0_f11189c641a7()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 3 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsc648dc7a_919a_473e_9ad0_f11189c641a7()
	{
		return new ITagProperty[0];
	}
	public object Func____f1cc7665_469c_4f61_89c6_80cba984888b(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	/// <summary>
	/// Slot 4 is the fixed source here, following the same pattern as slots 1 to 3.
	/// </summary>
	public Kernel.Tag.ITagProperty[] GetTagsf1cc7665_469c_4f61_89c6_80cba984888b()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 4 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsf1cc7665_469c_4f61_89c6_80cba984888b()
	{
		return new ITagProperty[0];
	}
	public object Func____443c3691_0154_414d_b927_96df76a81adb(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags443c3691_0154_414d_b927_96df76a81adb()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 4 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags443c3691_0154_414d_b927_96df76a81adb()
	{
		return new ITagProperty[0];
	}
	public object Func____e222b46c_b2eb_458d_95e6_5a7f6f3f19e3(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagse222b46c_b2eb_458d_95e6_5a7f6f3f19e3()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 5 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagse222b46c_b2eb_458d_95e6_5a7f6f3f19e3()
	{
		return new ITagProperty[0];
	}
	public object Func____681de06d_263b_4e93_97bd_a8f3bf28db68(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags681de06d_263b_4e93_97bd_a8f3bf28db68()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 5 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags681de06d_263b_4e93_97bd_a8f3bf28db68()
	{
		return new ITagProperty[0];
	}
	public object Func____366f5420_e254_43f8_aa02_3a4ecd652c8f(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags366f5420_e254_43f8_aa02_3a4ecd652c8f()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 6 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags366f5420_e254_43f8_aa02_3a4ecd652c8f()
	{
		return new ITagProperty[0];
	}
	public object Func____ce5ad86e_03b2_4278_94bd_b495a7b67298(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagsce5ad86e_03b2_4278_94bd_b495a7b67298()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 6 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsce5ad86e_03b2_4278_94bd_b495a7b67298()
	{
		return new ITagProperty[0];
	}
	public object Func____38c519c4_2e63_4fce_92fa_9d5d2033fbe1(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags38c519c4_2e63_4fce_92fa_9d5d2033fbe1()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 7 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags38c519c4_2e63_4fce_92fa_9d5d2033fbe1()
	{
		return new ITagProperty[0];
	}
	public object Func____e1ed7e7e_8ec0_40d4_994b_1b4768ae5851(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagse1ed7e7e_8ec0_40d4_994b_1b4768ae5851()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 7 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagse1ed7e7e_8ec0_40d4_994b_1b4768ae5851()
	{
		return new ITagProperty[0];
	}
	public object Func____d2168545_873c_41de_a151_df8979f41d82(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagsd2168545_873c_41de_a151_df8979f41d82()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 8 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsd2168545_873c_41de_a151_df8979f41d82()
	{
		return new ITagProperty[0];
	}
	public object Func____4f157458_df95_4cf2_8c2d_52ce8d98de31(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTags4f157458_df95_4cf2_8c2d_52ce8d98de31()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 8 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags4f157458_df95_4cf2_8c2d_52ce8d98de31()
	{
		return new ITagProperty[0];
	}
	public object Func____e28dad36_0cbd_42c3_b1e8_3a344026e174(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	/// <summary>
	/// Slot 9 is the highest asset slot named by any of these fixed lookups; VT_INT2[9] in OnOpen
	/// belongs to a different tag.
	/// </summary>
	public Kernel.Tag.ITagProperty[] GetTagse28dad36_0cbd_42c3_b1e8_3a344026e174()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 9 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagse28dad36_0cbd_42c3_b1e8_3a344026e174()
	{
		return new ITagProperty[0];
	}
	public object Func____fa47663f_bf34_47e3_ae52_707b2c923fff(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return Dynamic_Tag_Var_For_Script[ 0 ].ValueScript;
}
	public Kernel.Tag.ITagProperty[] GetTagsfa47663f_bf34_47e3_ae52_707b2c923fff()
	{
		return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS[" + 9 + "].MacName;0", true)};
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsfa47663f_bf34_47e3_ae52_707b2c923fff()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// From here the Func____ methods return language runtime text again, with no tag inputs.
	/// </summary>
	public object Func____b7699316_58d7_4480_b609_a1a4187ca5d9(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("Machines in Alarm");
}
	public Kernel.Tag.ITagProperty[] GetTagsb7699316_58d7_4480_b609_a1a4187ca5d9()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsb7699316_58d7_4480_b609_a1a4187ca5d9()
	{
		return new ITagProperty[0];
	}
	public object Func____14cbdd82_6f85_4458_8fff_2fdd01c2b5df(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("Routes");
}
	public Kernel.Tag.ITagProperty[] GetTags14cbdd82_6f85_4458_8fff_2fdd01c2b5df()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags14cbdd82_6f85_4458_8fff_2fdd01c2b5df()
	{
		return new ITagProperty[0];
	}
	public object Func____ea35c894_f27e_4d60_9196_5ec03d936ea5(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("Open Case Histories");
}
	public Kernel.Tag.ITagProperty[] GetTagsea35c894_f27e_4d60_9196_5ec03d936ea5()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsea35c894_f27e_4d60_9196_5ec03d936ea5()
	{
		return new ITagProperty[0];
	}
	public object Func____ec22270b_314a_407b_8b1d_be401ca8ceaf(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	return LanguageEditor.LanguageRuntime.GetValue("History");
}
	public Kernel.Tag.ITagProperty[] GetTagsec22270b_314a_407b_8b1d_be401ca8ceaf()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTagsec22270b_314a_407b_8b1d_be401ca8ceaf()
	{
		return new ITagProperty[0];
	}
	public object Func____99027221_deec_4222_81b3_56e92883c109(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
{
	// The key keeps its trailing space exactly as written, so any text stored for it must use the
	// same key.
	return LanguageEditor.LanguageRuntime.GetValue("Asset: ");
}
	public Kernel.Tag.ITagProperty[] GetTags99027221_deec_4222_81b3_56e92883c109()
	{
		return new ITagProperty[0];
	}
	public Kernel.Tag.ITagProperty[] GetScreenTags99027221_deec_4222_81b3_56e92883c109()
	{
		return new ITagProperty[0];
	}
	/// <summary>
	/// Hands the name "Startup" to RunServiceClientHelper.RunServiceClient; it uses no field of
	/// this instance, so it does not depend on Document having been set.
	/// </summary>
	public void Startup(Kernel.Logic.ILogicalUnit sender)
	{
		Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
	}
}
}
