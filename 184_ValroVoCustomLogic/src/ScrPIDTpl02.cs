/*
 * Connects a runtime screen's graphic objects to a PID loop tag and a PID simulation tag, and
 * gives the runtime small functions that read loop members and name the tags to watch. Assigning
 * Document fills the control fields and the shared window reference, so it must run before OnOpen,
 * the button handler or any window helper. The two screen tags are swapped through setScreenTag,
 * and each swap raises a changing event before the new tag is stored and a changed event after.
 * Most bindings come as a value function plus two tag-list functions, where the screen-tag list
 * names the same members the value function reads. The button handler copies the first simulated
 * setpoint into the loop, waits for the first duration, then writes the step typed in TextBox5.
 * Dispose releases every control and clears the window reference.
 */
using System;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite.ProjectSettings;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using ZentaDex.Libs;
using System.Linq;

namespace ValroVo.CustomLogic
{
	/// <summary>
	/// Each instance keeps its own controls and screen tags, but the window field is static and is
	/// shared by every instance of this class.
	/// </summary>
	public class ScrPIDTpl02 : IDocumentLogic
	{
		/// <summary>
		/// Static, so the most recent Document assignment from any instance replaces it, and
		/// Dispose on any instance sets it to null for all of them.
		/// </summary>
		private static IGWindow m_oWindow;
		private ITextBox m_TextBox1;
		private ILabel m_Label1;
		private ITextBox m_TextBox2;
		private ITextBox m_TextBox3;
		private ITextBox m_TextBox4;
		private ILabel m_Label2;
		private ILabel m_Label3;
		private ILabel m_Label4;
		private IButton m_Button2;
		private ITextBox m_TextBox5;
		private ILabel m_Label5;
		private ITextBox m_TextBox6;
		private ILabel m_Label6;
		private ITextBox m_TextBox7;
		private ILabel m_Label7;
		private ITextBox m_TextBox8;
		private ILabel m_Label8;
		private ITextBox m_TextBox9;
		private ILabel m_Label9;
		private IMultitagViewer m_MultiTagViewer1;
		private IGTrendScottPlot m_Trend1;
		private static bool IsRunningWeb = false;
		
		/// <summary>
		/// Looks up each control by its designer name and casts it to the expected interface. A
		/// control of the wrong type throws InvalidCastException. A lookup result of null stays
		/// null and only fails later, when that control is used.
		/// </summary>
		public IGDocumentWrapper Document
		{
		    set
		    {
				m_oWindow = value.getWindow();
				m_TextBox1 = (ITextBox) value.getScriptGraphicObjectByName("TextBox1");
				m_Label1 = (ILabel) value.getScriptGraphicObjectByName("Label1");
				m_TextBox2 = (ITextBox) value.getScriptGraphicObjectByName("TextBox2");
				m_TextBox3 = (ITextBox) value.getScriptGraphicObjectByName("TextBox3");
				m_TextBox4 = (ITextBox) value.getScriptGraphicObjectByName("TextBox4");
				m_Label2 = (ILabel) value.getScriptGraphicObjectByName("Label2");
				m_Label3 = (ILabel) value.getScriptGraphicObjectByName("Label3");
				m_Label4 = (ILabel) value.getScriptGraphicObjectByName("Label4");
				m_Button2 = (IButton) value.getScriptGraphicObjectByName("Button2");
				m_TextBox5 = (ITextBox) value.getScriptGraphicObjectByName("TextBox5");
				m_Label5 = (ILabel) value.getScriptGraphicObjectByName("Label5");
				m_TextBox6 = (ITextBox) value.getScriptGraphicObjectByName("TextBox6");
				m_Label6 = (ILabel) value.getScriptGraphicObjectByName("Label6");
				m_TextBox7 = (ITextBox) value.getScriptGraphicObjectByName("TextBox7");
				m_Label7 = (ILabel) value.getScriptGraphicObjectByName("Label7");
				m_TextBox8 = (ITextBox) value.getScriptGraphicObjectByName("TextBox8");
				m_Label8 = (ILabel) value.getScriptGraphicObjectByName("Label8");
				m_TextBox9 = (ITextBox) value.getScriptGraphicObjectByName("TextBox9");
				m_Label9 = (ILabel) value.getScriptGraphicObjectByName("Label9");
				m_MultiTagViewer1 = (IMultitagViewer) value.getScriptGraphicObjectByName("MultiTagViewer1");
				m_Trend1 = (IGTrendScottPlot) value.getScriptGraphicObjectByName("Trend1");
		    }
		}
		
		/// <summary>
		/// These window helpers all go through the static field, so calling them before Document is
		/// set or after any Dispose throws NullReferenceException.
		/// </summary>
		private static IGWindow Window
		{
		    get
		    {
		        return m_oWindow;
		    }
		}
		
		private static double Width
		{
		    get
		    {
		        return m_oWindow.Width;
		    }
		    set
		    {
		        m_oWindow.Width = value;
		    }
		}
		
		private static double Height
		{
		    get
		    {
		        return m_oWindow.Height;
		    }
		    set
		    {
		        m_oWindow.Height = value;
		    }
		}
		
		private static double Left
		{
		    get
		    {
		        return m_oWindow.Left;
		    }
		    set
		    {
		        m_oWindow.Left = value;
		    }
		}
		
		private static double Top
		{
		    get
		    {
		        return m_oWindow.Top;
		    }
		    set
		    {
		        m_oWindow.Top = value;
		    }
		}
		
		private static string Title
		{
		    get
		    {
		        return m_oWindow.Title;
		    }
		    set
		    {
		        m_oWindow.Title = value;
		    }
		}
		
		/// <summary>
		/// Pass-through calls on the shared window. They have the same null precondition as the
		/// properties above.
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
		/// Read-only accessors for the fields filled by the Document setter. They return null after
		/// Dispose.
		/// </summary>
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
		
		private ITextBox TextBox2
		{
		    get
		    {
		        return m_TextBox2;
		    }
		}
		
		private ITextBox TextBox3
		{
		    get
		    {
		        return m_TextBox3;
		    }
		}
		
		private ITextBox TextBox4
		{
		    get
		    {
		        return m_TextBox4;
		    }
		}
		
		private ILabel Label2
		{
		    get
		    {
		        return m_Label2;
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
		
		private IButton Button2
		{
		    get
		    {
		        return m_Button2;
		    }
		}
		
		private ITextBox TextBox5
		{
		    get
		    {
		        return m_TextBox5;
		    }
		}
		
		private ILabel Label5
		{
		    get
		    {
		        return m_Label5;
		    }
		}
		
		private ITextBox TextBox6
		{
		    get
		    {
		        return m_TextBox6;
		    }
		}
		
		private ILabel Label6
		{
		    get
		    {
		        return m_Label6;
		    }
		}
		
		private ITextBox TextBox7
		{
		    get
		    {
		        return m_TextBox7;
		    }
		}
		
		private ILabel Label7
		{
		    get
		    {
		        return m_Label7;
		    }
		}
		
		private ITextBox TextBox8
		{
		    get
		    {
		        return m_TextBox8;
		    }
		}
		
		private ILabel Label8
		{
		    get
		    {
		        return m_Label8;
		    }
		}
		
		private ITextBox TextBox9
		{
		    get
		    {
		        return m_TextBox9;
		    }
		}
		
		private ILabel Label9
		{
		    get
		    {
		        return m_Label9;
		    }
		}
		
		private IMultitagViewer MultiTagViewer1
		{
		    get
		    {
		        return m_MultiTagViewer1;
		    }
		}
		
		private IGTrendScottPlot Trend1
		{
		    get
		    {
		        return m_Trend1;
		    }
		}
		
		#region Screen Tags
		/// <summary>
		/// Both tags start as ScriptTagWrapper.Default, so the first assignment of a tag with a
		/// different _Name raises the events.
		/// </summary>
		private ScriptTagWrapper m_PID = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_PIDSim = ScriptTagWrapper.Default;
		
		/// <summary>
		/// Tags are compared by _Name only. Assigning a different wrapper with the same name is
		/// ignored, and the old instance is kept. A null value throws at the _Name read.
		/// </summary>
		private ScriptTagWrapper PID
		{
		    get
		    {
                return m_PID;
		    }
		    set
		    {
                if (m_PID._Name != value._Name)
                {
                    // Changing fires before the field is replaced, so its handlers still see the
                    // old tag through getScreenTag. Changed fires afterwards, when the new tag is
                    // visible.
                    OnScreenTagChanging("PID");
                    m_PID = value;
                    OnScreenTagChanged("PID");
                }
		    }
		}
		
		private ScriptTagWrapper PIDSim
		{
		    get
		    {
                return m_PIDSim;
		    }
		    set
		    {
                // Same name-based rule and event order as PID.
                if (m_PIDSim._Name != value._Name)
                {
                    OnScreenTagChanging("PIDSim");
                    m_PIDSim = value;
                    OnScreenTagChanged("PIDSim");
                }
		    }
		}
		
		#endregion
		
		#region Methods to Set and Get screen Tags
		/// <summary>
		/// The name is upper-cased before matching, so "pidSim" selects PIDSIM. An unknown name is
		/// ignored without error.
		/// </summary>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
		    switch(varName.ToUpper())
		    {
				case "PID":
				    PID = tag;
				    break;
				case "PIDSIM":
				    PIDSim = tag;
				    break;
		        default:
		            break;
		    }
		}
		
		/// <summary>
		/// Case-insensitive like setScreenTag. An unknown name returns null, which callers must
		/// check before reading _Name.
		/// </summary>
		public ScriptTagWrapper getScreenTag(string varName)
		{
		    switch(varName.ToUpper())
		    {
				case "PID":
				    return PID;
				case "PIDSIM":
				    return PIDSim;
		        default:
		            return null;
		    }
		}
		
		/// <summary>
		/// Turns an expression such as "#PID.sp" into a runtime call. The expression splits into
		/// "#PID" and "sp", the '#' is removed to give "PID", and that tag's name is cut down to
		/// the text after its last '/'. The remaining parts are appended with dots. If the tag name
		/// is "area/Loop1", the result is "Loop1.sp", which is passed to NormalizeRuntimeCall.
		/// </summary>
		public object getScreenTagValue(string screenTagExpr)
		{
		    try
		    {
		        string[] strSplit = new string[]{screenTagExpr};
		        if(screenTagExpr.Contains('.'))
		        {
		            strSplit = screenTagExpr.Split('.');
		        }
		        // An unknown tag name makes getScreenTag return null. The _Name read then throws,
		        // and the catch below turns that into a null result.
		        string varValExpr = getScreenTag(strSplit[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
		        if(strSplit.Length > 1)
		        {
		            for(int i = 1; i < strSplit.Length; i++)
		            {
		                varValExpr = varValExpr + "." + strSplit[i];
		            }
		        }
		        return ScreenTagItem.NormalizeRuntimeCall(varValExpr);
		    }
		    catch
		    {
		        return null;
		    }
		}
		
		#endregion
		
		#region ScreenTagChanging
		/// <summary>
		/// Raised with the screen-tag name ("PID" or "PIDSim") just before that tag is replaced.
		/// </summary>
		public event ScreenTagChangingHandler ScreenTagChanging;

		/// <summary>
		/// Registering the same method on the same target twice leaves only one subscription,
		/// because earlier copies are removed before adding.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
		    if(ScreenTagChanging == null) 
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
		/// GetInvocationList returns an array, so removing handlers inside the loop does not change
		/// what is being iterated. Every entry with the same method and target is removed,
		/// including duplicates.
		/// </summary>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
		    if(ScreenTagChanging != null)
		    {
		        foreach (var existingHandler in ScreenTagChanging.GetInvocationList())
		        {
		            if (existingHandler.Method == handler.Method
		                && existingHandler.Target == handler.Target)
		            {
		                ScreenTagChanging -= (ScreenTagChangingHandler) existingHandler;
		            }
		        }
		    }
		}

		/// <summary>
		/// With no subscribers the event is null, and nothing is raised.
		/// </summary>
		private void OnScreenTagChanging(string screenTag)
		{
		    if (ScreenTagChanging != null)
		    {
		        ScreenTagChanging(screenTag);
		    }
		}
		#endregion
		
		#region ScreenTagChanged
		/// <summary>
		/// Raised with the screen-tag name after the new tag has been stored.
		/// </summary>
		public event ScreenTagChangedHandler ScreenTagChanged;

		/// <summary>
		/// Same replace-then-add rule as RegisterOnScreenTagChanging, so a handler ends up
		/// subscribed at most once.
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
		    if(ScreenTagChanged == null) 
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
		/// Matches by method and target, like the changing-event version.
		/// </summary>
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
		    if(ScreenTagChanged != null)
		    {
		        foreach (var existingHandler in ScreenTagChanged.GetInvocationList())
		        {
		            if (existingHandler.Method == handler.Method
		                && existingHandler.Target == handler.Target)
		            {
		                ScreenTagChanged -= (ScreenTagChangedHandler) existingHandler;
		            }
		        }
		    }
		}

		/// <summary>
		/// With no subscribers nothing is raised.
		/// </summary>
		private void OnScreenTagChanged(string screenTag)
		{
		    if (ScreenTagChanged != null)
		    {
		        ScreenTagChanged(screenTag);
		    }
		}
		#endregion
		
		#region IDocumentLogic Members
		/// <summary>
		/// Each control is disposed and then cleared, so a second call finds only nulls and does
		/// nothing. The window is not closed, only dereferenced, and since the field is static this
		/// also affects other live instances.
		/// </summary>
		public void Dispose()
		{
			if (m_TextBox1 != null) 
			{
				m_TextBox1.Dispose();
				m_TextBox1 = null;
			}
			if (m_Label1 != null) 
			{
				m_Label1.Dispose();
				m_Label1 = null;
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
			if (m_Button2 != null) 
			{
				m_Button2.Dispose();
				m_Button2 = null;
			}
			if (m_TextBox5 != null) 
			{
				m_TextBox5.Dispose();
				m_TextBox5 = null;
			}
			if (m_Label5 != null) 
			{
				m_Label5.Dispose();
				m_Label5 = null;
			}
			if (m_TextBox6 != null) 
			{
				m_TextBox6.Dispose();
				m_TextBox6 = null;
			}
			if (m_Label6 != null) 
			{
				m_Label6.Dispose();
				m_Label6 = null;
			}
			if (m_TextBox7 != null) 
			{
				m_TextBox7.Dispose();
				m_TextBox7 = null;
			}
			if (m_Label7 != null) 
			{
				m_Label7.Dispose();
				m_Label7 = null;
			}
			if (m_TextBox8 != null) 
			{
				m_TextBox8.Dispose();
				m_TextBox8 = null;
			}
			if (m_Label8 != null) 
			{
				m_Label8.Dispose();
				m_Label8 = null;
			}
			if (m_TextBox9 != null) 
			{
				m_TextBox9.Dispose();
				m_TextBox9 = null;
			}
			if (m_Label9 != null) 
			{
				m_Label9.Dispose();
				m_Label9 = null;
			}
			if (m_MultiTagViewer1 != null) 
			{
				m_MultiTagViewer1.Dispose();
				m_MultiTagViewer1 = null;
			}
			if (m_Trend1 != null) 
			{
				m_Trend1.Dispose();
				m_Trend1 = null;
			}
			if (m_oWindow != null) 
			{
				m_oWindow = null;
			}
		}

		#region Internally called events
		/// <summary>
		/// Puts "1" in TextBox5, the text that Button2_MouseUp later parses as the step value. It
		/// dereferences TextBox5, so Document must be set first.
		/// </summary>
		public void OnOpen(ILogicalUnit sender)
		{
			TextBox5.Text = "1";
		}

		/// <summary>
		/// Writes the same fixed debug-level message to the runtime log on every call and does
		/// nothing else.
		/// </summary>
		public void OnWhile(ILogicalUnit sender)
		{
			RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Debug, RuntimeSource.System, "The function 'OnWhile' in 'ScrPIDTpl02' has compilation errors");
		}

		/// <summary>
		/// Value function for a binding. It reads the loop's .sp member on each call.
		/// </summary>
		public object Func____f321098c_325c_48fb_a3ec_2ad72f345213(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".sp").Value;
		}

		/// <summary>
		/// No fixed project tags are needed, because the value depends only on the PID screen tag.
		/// </summary>
		public ITagProperty[] GetTagsf321098c_325c_48fb_a3ec_2ad72f345213()
		{
		    return new ITagProperty[] { };
		}
		
		/// <summary>
		/// Subscribes to the same .sp member the value function reads, so a change there triggers
		/// re-evaluation.
		/// </summary>
		public ITagProperty[] GetScreenTagsf321098c_325c_48fb_a3ec_2ad72f345213()
		{
		    return new ITagProperty[] { PID.GetMember(".sp").GetSubscribedProperty() };
		}

		/// <summary>
		/// Same three-function pattern as above, for the loop's .kp member.
		/// </summary>
		public object Func____cc9f3260_7b85_4e7c_8644_c8dd040bfdb7(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".kp").Value;
		}

		public ITagProperty[] GetTagscc9f3260_7b85_4e7c_8644_c8dd040bfdb7()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagscc9f3260_7b85_4e7c_8644_c8dd040bfdb7()
		{
		    return new ITagProperty[] { PID.GetMember(".kp").GetSubscribedProperty() };
		}

		/// <summary>
		/// Same pattern, for the loop's .ki member.
		/// </summary>
		public object Func____c1d1a248_cead_41cf_ab81_941e3d295522(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".ki").Value;
		}

		public ITagProperty[] GetTagsc1d1a248_cead_41cf_ab81_941e3d295522()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsc1d1a248_cead_41cf_ab81_941e3d295522()
		{
		    return new ITagProperty[] { PID.GetMember(".ki").GetSubscribedProperty() };
		}

		/// <summary>
		/// Same pattern, for the loop's .kd member.
		/// </summary>
		public object Func____44fc45f1_e9e1_44b6_b74a_58b101042cd3(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".kd").Value;
		}

		public ITagProperty[] GetTags44fc45f1_e9e1_44b6_b74a_58b101042cd3()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags44fc45f1_e9e1_44b6_b74a_58b101042cd3()
		{
		    return new ITagProperty[] { PID.GetMember(".kd").GetSubscribedProperty() };
		}

		/// <summary>
		/// The steps run in this order. The loop setpoint takes PIDSim .sp[0], the viewer selects
		/// row 0, and .iAux is reset to 0. The handler then sleeps for .duration[0] times 1000, for
		/// example 2 gives Sleep(2000), and that blocks the calling thread. Only after the wait is
		/// .Step written.
		/// </summary>
		public void Button2_MouseUp(ILogicalUnit sender)
		{
			PID.GetMember(".sp").Value = PIDSim.GetMember(".sp[" + 0.ToString() + "]").Value;
			MultiTagViewer1.SelectedGridIndex = 0;
			PIDSim.GetMember(".iAux").Value = 0;

			SVApplications.Sleep((int)(PIDSim.GetMember(".duration[" + 0.ToString() + "]").Value * 1000));
			// With TextBox5 at "1" from OnOpen, .Step becomes 1. Text that is not a number, or
			// falls outside -32768..32767, throws here after the earlier writes have already
			// happened.
			PIDSim.GetMember(".Step").Value = short.Parse(TextBox5.Text);
		}

		/// <summary>
		/// The button action needs no fixed project tags.
		/// </summary>
		public ITagProperty[] GetTagsf1b99542_f292_4fa0_aea7_9563504403e6()
		{
		    return new ITagProperty[] { };
		}
		
		/// <summary>
		/// Lists the five members the button handler reads or writes. If any lookup throws, the
		/// loop stops, the later slots stay null and the partial array is still returned.
		/// </summary>
		public ITagProperty[] GetScreenTagsf1b99542_f292_4fa0_aea7_9563504403e6()
		{	
		    ITagProperty[] listOfTags = new ITagProperty[5];
			try
			{
			    listOfTags[0] = PID.GetMember(".sp").GetSubscribedProperty();
			    listOfTags[1] = PIDSim.GetMember(".sp[" + 0.ToString() + "]").GetSubscribedProperty();
			    listOfTags[2] = PIDSim.GetMember(".iAux").GetSubscribedProperty();
			    listOfTags[3] = PIDSim.GetMember(".duration[" + 0.ToString() + "]").GetSubscribedProperty();
			    listOfTags[4] = PIDSim.GetMember(".Step").GetSubscribedProperty();
			}
			catch(Exception)
			{
			}
		    
		    return listOfTags;
		}

		/// <summary>
		/// Same three-function pattern, for the loop's .outMin member.
		/// </summary>
		public object Func____bb3174ea_05cd_4381_87c1_91dd02429735(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".outMin").Value;
		}

		public ITagProperty[] GetTagsbb3174ea_05cd_4381_87c1_91dd02429735()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsbb3174ea_05cd_4381_87c1_91dd02429735()
		{
		    return new ITagProperty[] { PID.GetMember(".outMin").GetSubscribedProperty() };
		}

		/// <summary>
		/// Same pattern, for the loop's .outMax member.
		/// </summary>
		public object Func____828487db_99d6_49ce_8ce6_0b3c081d8370(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".outMax").Value;
		}

		public ITagProperty[] GetTags828487db_99d6_49ce_8ce6_0b3c081d8370()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags828487db_99d6_49ce_8ce6_0b3c081d8370()
		{
		    return new ITagProperty[] { PID.GetMember(".outMax").GetSubscribedProperty() };
		}

		/// <summary>
		/// Same pattern, for the loop's .pvMin member.
		/// </summary>
		public object Func____f0624b69_b433_4068_ad7c_83f0723387f1(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".pvMin").Value;
		}

		public ITagProperty[] GetTagsf0624b69_b433_4068_ad7c_83f0723387f1()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsf0624b69_b433_4068_ad7c_83f0723387f1()
		{
		    return new ITagProperty[] { PID.GetMember(".pvMin").GetSubscribedProperty() };
		}

		/// <summary>
		/// Same pattern, for the loop's .pvMax member.
		/// </summary>
		public object Func____fb0183db_94d6_4a93_9cd5_f19c15b1ed16(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
		    return PID.GetMember(".pvMax").Value;
		}

		public ITagProperty[] GetTagsfb0183db_94d6_4a93_9cd5_f19c15b1ed16()
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsfb0183db_94d6_4a93_9cd5_f19c15b1ed16()
		{
		    return new ITagProperty[] { PID.GetMember(".pvMax").GetSubscribedProperty() };
		}

		/// <summary>
		/// Per-item function that returns the incoming value unchanged and ignores index. Its tag
		/// lists are empty, so nothing extra is subscribed.
		/// </summary>
		public object Func____0f305f41_8ca7_47b8_acc1_01f47140c40c(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTags0f305f41_8ca7_47b8_acc1_01f47140c40c(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags0f305f41_8ca7_47b8_acc1_01f47140c40c(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function like the one above.
		/// </summary>
		public object Func____f5152090_3c0b_4de7_a359_51d23dc2229c(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTagsf5152090_3c0b_4de7_a359_51d23dc2229c(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsf5152090_3c0b_4de7_a359_51d23dc2229c(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function, with empty tag lists.
		/// </summary>
		public object Func____a71a84d2_0fb0_4022_bb8d_15e79047669e(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTagsa71a84d2_0fb0_4022_bb8d_15e79047669e(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsa71a84d2_0fb0_4022_bb8d_15e79047669e(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function, with empty tag lists.
		/// </summary>
		public object Func____df0c7fc9_69b7_45be_b255_e3ce2be18d07(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTagsdf0c7fc9_69b7_45be_b255_e3ce2be18d07(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTagsdf0c7fc9_69b7_45be_b255_e3ce2be18d07(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function, with empty tag lists.
		/// </summary>
		public object Func____337a1753_ca47_40e8_837b_9ac92c2beb6d(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTags337a1753_ca47_40e8_837b_9ac92c2beb6d(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags337a1753_ca47_40e8_837b_9ac92c2beb6d(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function, with empty tag lists.
		/// </summary>
		public object Func____552c277f_8463_4e0b_9d90_2db8806705cb(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTags552c277f_8463_4e0b_9d90_2db8806705cb(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags552c277f_8463_4e0b_9d90_2db8806705cb(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function, with empty tag lists.
		/// </summary>
		public object Func____2bb4b662_04c0_4e48_b875_0ccd4eb8c34b(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTags2bb4b662_04c0_4e48_b875_0ccd4eb8c34b(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags2bb4b662_04c0_4e48_b875_0ccd4eb8c34b(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// Identity per-item function, with empty tag lists.
		/// </summary>
		public object Func____13275aac_f4ce_4bb2_bcc3_0669388d2e04(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return val;
		}

		public ITagProperty[] GetTags13275aac_f4ce_4bb2_bcc3_0669388d2e04(object param)
		{
		    return new ITagProperty[] { };
		}
		
		public ITagProperty[] GetScreenTags13275aac_f4ce_4bb2_bcc3_0669388d2e04(object param)
		{
		    return new ITagProperty[] { };
		}

		/// <summary>
		/// True only for the item whose index equals PIDSim .iAux. Right after Button2_MouseUp sets
		/// .iAux to 0, only index 0 gives true.
		/// </summary>
		public object Func____3f6efe87_6c4e_45a9_9fef_0bf4b862af56(ITagProperty[] Dynamic_Tag_Var_For_Script, object val, int index)
		{
		    return (ScriptVar)index == PIDSim.GetMember(".iAux").Value;
		}

		public ITagProperty[] GetTags3f6efe87_6c4e_45a9_9fef_0bf4b862af56(object param)
		{
		    return new ITagProperty[] { };
		}
		
		/// <summary>
		/// Returns a single slot with the .iAux subscription, which makes the row comparison re-run
		/// when .iAux changes. If the lookup throws, the slot stays null.
		/// </summary>
		public ITagProperty[] GetScreenTags3f6efe87_6c4e_45a9_9fef_0bf4b862af56(object param)
		{	
		    ITagProperty[] listOfTags = new ITagProperty[1];
			try
			{
			    if(param != null)
			    {
			    	int.Parse(param.ToString());
			    }
			}
			catch(Exception)
			{
			}
			try
			{
			    listOfTags[0] = PIDSim.GetMember(".iAux").GetSubscribedProperty();
			}
			catch(Exception)
			{
			}
		    return listOfTags;
		}

		/// <summary>
		/// Asks RunServiceClientHelper to run its "Startup" client action when the runtime calls
		/// this hook.
		/// </summary>
		public void Startup(ILogicalUnit sender)
		{
			RunServiceClientHelper.RunServiceClient("Startup");
		}
		#endregion
		
		#endregion
	}
}
