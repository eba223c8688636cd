/*
 * Connects a screen document to three scatter graphs and to its window, and exposes helpers for
 * that window and for screen-tag events. Setting Document stores the window and looks up each
 * graph by name. The static window helpers all read the one static window field. Handlers for
 * screen-tag changes are registered with any earlier copy removed first. Dispose disposes the
 * graphs and clears the window field, and a generated function returns the language-runtime value
 * for "Downtime".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Data;
using LanguageEditor;
using Graphics;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Graphics.Objects.ScriptObjects;
using Graphics.Objects;

namespace ValroVo.CustomLogic
{
/// <summary>
/// Summary description for ScrObjChartsLine.
/// </summary>
public class ScrObjChartsLine : IDocumentLogic 
#region Auto generated code by gEd Pro tool
{
	#region Auto generated variables
	/// <summary>
	/// Static, so every instance shares one window: the last Document set replaces it, and Dispose
	/// on any instance clears it for all, after which the window helpers below throw
	/// NullReferenceException.
	/// </summary>
	private static IGWindow m_oWindow = null;
	private static bool IsRunningWeb = false;

	private IScatterGraph m_ScatterGraph2 = null;
	private IScatterGraph m_ScatterGraph1 = null;
	private IScatterGraph m_ScatterGraph3 = null;
	#endregion

	/// <summary>
	/// Write-only. If a named lookup returns null, the field stays null. If it returns an object
	/// that is not an IScatterGraph, the cast throws InvalidCastException.
	/// </summary>
	public IGDocumentWrapper Document 
	{ 
		set 
		{ 
					m_oWindow = value.getWindow();

			this.m_ScatterGraph2 = (IScatterGraph)value.getScriptGraphicObjectByName("ScatterGraph2");
			this.m_ScatterGraph1 = (IScatterGraph)value.getScriptGraphicObjectByName("ScatterGraph1");
			this.m_ScatterGraph3 = (IScatterGraph)value.getScriptGraphicObjectByName("ScatterGraph3");
		} 
	}

	#region Windows attributes and method helper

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

	#endregion

	#region Objects attributes and method helper

	private IScatterGraph ScatterGraph2 { get { return m_ScatterGraph2; } }
	private IScatterGraph ScatterGraph1 { get { return m_ScatterGraph1; } }
	private IScatterGraph ScatterGraph3 { get { return m_ScatterGraph3; } }
	#endregion

	#region Events

	#region ScreenTag methods
			public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			
		}
		
		/// <summary>
		/// Returns null for every name, so getScreenTagValue reaches its catch and returns null.
		/// </summary>
		public ScriptTagWrapper getScreenTag(string varName)
		{
			return null;
		}

	
		/// <summary>
		/// Get the current screen tag value.
		/// Accept only screenTag syntax.
		/// Use '#screenTag' for all screen tag in your screen
		/// </summary>
		/// <param name="screenTagExpr">Is the name of the screen tag used to read the current value for the specified variable</param>
		public object getScreenTagValue(String screenTagExpr)
		{
			// Example: "#Tag.Value" splits into ["#Tag", "Value"]. "#" is removed and "Tag" is
			// looked up. If that tag's _Name were "Area/Tag", the last segment "Tag" is kept and
			// rejoined as "Tag.Value" for NormalizeRuntimeCall.
			try
			{
				string[] screenTagParts = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
				{
					screenTagParts = screenTagExpr.Split('.');
				} 

				// Only the part before the first dot is resolved. Every '#' in that part is
				// removed, not just a leading one.
				var screenTag = getScreenTag(screenTagParts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

				if (screenTagParts.Length > 1)
				{
					for (int i = 1; i < screenTagParts.Length;i++)
					{
						screenTag = screenTag + '.' + screenTagParts[i];
					}
				}
				
				return ScreenTagItem.NormalizeRuntimeCall(screenTag);
			}
			catch 
			{

			}
			return null;
		}
		
		public event ScreenTagChangingHandler ScreenTagChanging;
		
		/// <summary>
		/// When handlers exist, any handler with the same method and target is removed first, so
		/// the same handler is never attached twice.
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging == null)
			{
				ScreenTagChanging += handler;
				return;
			}
			
			UnregisterOnScreenTagChanging(handler);
			ScreenTagChanging += handler;
		}
				        
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if (ScreenTagChanging != null)
			{
				// GetInvocationList returns a separate array, so removing handlers inside this
				// loop does not disturb the iteration.
				foreach ( Delegate existingHandler in ScreenTagChanging.GetInvocationList() )
				{
					if ( existingHandler.Method == handler.Method && 
					     existingHandler.Target == handler.Target)
					{
						ScreenTagChanging -= (ScreenTagChangingHandler)existingHandler;
					}
				}
			}
		}
		
		/// <summary>
		/// Raises ScreenTagChanging with the tag name only when at least one handler is attached.
		/// </summary>
		private void OnScreenTagChanging(String screenTag)
		{
			if (ScreenTagChanging!= null)
			{
				ScreenTagChanging(screenTag);
			}
		}
		
		public event ScreenTagChangedHandler ScreenTagChanged;
		
		/// <summary>
		/// Same rules as RegisterOnScreenTagChanging, applied to ScreenTagChanged.
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged == null)
			{
				ScreenTagChanged += handler;
				return;
			}
			
			UnregisterOnScreenTagChanged(handler);
			ScreenTagChanged += handler;
		}
				        
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if (ScreenTagChanged != null)
			{
				foreach ( Delegate existingHandler in ScreenTagChanged.GetInvocationList() )
				{
					if ( existingHandler.Method == handler.Method && 
					     existingHandler.Target == handler.Target)
					{
						ScreenTagChanged -= (ScreenTagChangedHandler)existingHandler;
					}
				}
			}
		}
		
		private void OnScreenTagChanged(String screenTag)
		{
			if (ScreenTagChanged!= null)
			{
				ScreenTagChanged(screenTag);
			}
		}
	#endregion

	#endregion

	/// <summary>
	/// Each graph is nulled after disposal, so a second call disposes nothing.
	/// </summary>
	public void Dispose()
	{
		#region Auto generated code

		if (this.m_ScatterGraph2 != null) { this.m_ScatterGraph2.Dispose(); this.m_ScatterGraph2 = null; }
		if (this.m_ScatterGraph1 != null) { this.m_ScatterGraph1.Dispose(); this.m_ScatterGraph1 = null; }
		if (this.m_ScatterGraph3 != null) { this.m_ScatterGraph3.Dispose(); this.m_ScatterGraph3 = null; }
		if (m_oWindow != null) { m_oWindow = null; }

		#endregion

	}
	#endregion

    /// <summary>
    /// OnOpen and OnClose do nothing.
    /// </summary>
    public void OnOpen(ILogicalUnit sender) 
    {
	}

    public void OnClose(ILogicalUnit sender) 
    {
	}

	#region Events auto generated methods

/// <summary>
/// The tag argument is ignored. The result comes only from the language runtime's "Downtime" entry.
/// </summary>
public object Func____c56ed250_11d7_4234_9ffe_d559c21e440f(ITagProperty[] Dynamic_Tag_Var_For_Script) 
{
	#region MethodBody

	return LanguageEditor.LanguageRuntime.GetValue("Downtime") ;

	#endregion
	
	}

	#endregion

	#region Code Implemented Event Handlers
	
		#region Code_attributes_and_method <c56ed250-11d7-4234-9ffe-d559c21e440f>
	
		/// <summary>
		/// Returns an empty array, matching the generated function above, which reads no tags.
		/// </summary>
		public ITagProperty[] GetTagsc56ed250_11d7_4234_9ffe_d559c21e440f()
		{
			List<ITagProperty> tags;
			
			tags = new List<ITagProperty>();
		
			return tags.ToArray();
		}
	
		public ITagProperty[] GetScreenTagsc56ed250_11d7_4234_9ffe_d559c21e440f()
		{
			List<ITagProperty> tags;
			
			tags = new List<ITagProperty>();
		
			return tags.ToArray();
		}
		
		#endregion
		

	#endregion
	
	#region Manual Implemented Events
	
	/// <summary>
	/// Passes the name "Startup" to the run-service client helper each time the logical unit
	/// starts.
	/// </summary>
	public void Startup(ILogicalUnit sender)
	{
		Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
	}
	
	#endregion
	}
}
