/*
 * Wires one runtime screen to script code: the Document setter stores the screen's window and
 * looks up each named drawing object into a field, and the static helpers and private accessors
 * then read those fields. getScreenTagValue turns a screen-tag expression into a runtime name, and
 * two event pairs keep at most one subscription per handler method and target. The Func____
 * methods return values from LanguageEditor.LanguageRuntime for fixed keys, each with empty tag
 * lists. The Document setter has to run before anything that reads the fields, and Dispose
 * releases the objects and clears the fields, including the static window.
 */
using System;
using System.Linq;

using Graphics.Objects.ScriptObjects;
using Kernel.Tag;

namespace ValroVo.CustomLogic
{
		///			<summary>
		///				<para>公用属性包括Color,FillColor,Style, FillStyle,
		///			              Ration, Width, Height,  Orientation 必须设为常量.</para>
		///			       <para>图素名字必须和属性Alias相同</para>
		///			</summary>

		public class ScrHMIDash : Graphics.IDocumentLogic, System.IDisposable
	{

		/// <summary>
		/// Static, so every instance of this class shares one window reference. The most recent
		/// Document assignment wins, and Dispose on any instance clears it for all of them.
		/// </summary>
		private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow;
		
		
		private static bool  IsRunningWeb;

		/// <summary>
		/// Each field holds one drawing object from the screen, found by the name matching its
		/// suffix. They stay null until the Document setter runs and become null again after
		/// Dispose.
		/// </summary>
		private Graphics.Objects.ScriptObjects.IBitmap m_Image1;
		private Graphics.Objects.ScriptObjects.ILabel m_Label3;
		private Graphics.Objects.ScriptObjects.IPolygon m_Polygon3;
		private Graphics.Objects.ScriptObjects.IPolygon m_Polygon2;
		private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle1;
		private Graphics.Objects.ScriptObjects.IPolygon m_Polygon1;
		private Graphics.Objects.ScriptObjects.ILabel m_Label1;
		private Graphics.Objects.ScriptObjects.ILabel m_Label2;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template1;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template2;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template3;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template4;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template5;
		private Graphics.Objects.ScriptObjects.IScatterGraph m_LineChart1;
		private Graphics.Objects.ScriptObjects.IScatterGraph m_LineChart2;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template6;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template7;
		private Graphics.Objects.ScriptObjects.IUserObject m_Template8;
		private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle3;
		private Graphics.Objects.ScriptObjects.IBitmap m_Image2;
		private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle2;
	 ///	<summary>
	 ///		这个属性是在Runtime初始化时被调用， 
	 ///		您可以在这个属性的赋值中获得当前画面的句柄并使用它获得画面上的图素。
	 ///	</summary>
		
		public  Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
				{
					// Runs when the runtime hands over the screen document. It stores the window
					// first and then fetches each object by its exact name.
					set
					{
					  m_oWindow = value.getWindow();
					  // An explicit interface cast throws InvalidCastException if the object found
					  // is of another type. A null result passes through the cast and leaves the
					  // field null, and Dispose skips null fields.
					  m_Image1 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image1");
					  m_Label3 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label3");
					  m_Polygon3 = (Graphics.Objects.ScriptObjects.IPolygon)value.getScriptGraphicObjectByName("Polygon3");
					  m_Polygon2 = (Graphics.Objects.ScriptObjects.IPolygon)value.getScriptGraphicObjectByName("Polygon2");
					  m_Rectangle1 = (Graphics.Objects.ScriptObjects.IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
					  m_Polygon1 = (Graphics.Objects.ScriptObjects.IPolygon)value.getScriptGraphicObjectByName("Polygon1");
					  m_Label1 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
					  m_Label2 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label2");
					  m_Template1 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template1");
					  m_Template2 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template2");
					  m_Template3 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template3");
					  m_Template4 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template4");
					  m_Template5 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template5");
					  m_LineChart1 = (Graphics.Objects.ScriptObjects.IScatterGraph)value.getScriptGraphicObjectByName("LineChart1");
					  m_LineChart2 = (Graphics.Objects.ScriptObjects.IScatterGraph)value.getScriptGraphicObjectByName("LineChart2");
					  m_Template6 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template6");
					  m_Template7 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template7");
					  m_Template8 = (Graphics.Objects.ScriptObjects.IUserObject)value.getScriptGraphicObjectByName("Template8");
					  m_Rectangle3 = (Graphics.Objects.ScriptObjects.IRectangle)value.getScriptGraphicObjectByName("Rectangle3");
					  m_Image2 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image2");
					  m_Rectangle2 = (Graphics.Objects.ScriptObjects.IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
					}
			}
			
			
		// 当前运行画面的窗口指针，提供给用户脚本直接调用，以获得调用IGWindow的各种属性和方面  
			private static Graphics.Objects.ScriptObjects.IGWindow Window
		{
				// Returns the shared static window, so this is null before any Document assignment
				// and after Dispose.
				get
				{
					return m_oWindow;
				}
			}
			
			///	<summary>
			///		获得或设置画面的宽度。
			///	</summary>
			
			private static double Width
				   {
					   // Each static window helper from here down forwards straight to m_oWindow,
					   // so calling one while m_oWindow is null throws NullReferenceException.
					   get{ return m_oWindow.Width; }
					   set{ m_oWindow.Width = value; }  
				   }
			///	<summary>
			///		获得或设置画面的高度。
			///	</summary>
			
			private static double Height
				   {
					   get{ return m_oWindow.Height; }
					   set{ m_oWindow.Height = value; }  
				   }
			///	<summary>
			///		获得或设置画面顶端离屏幕左边距的距离。
			///	</summary>
			
			private static double Left
				   {
					   get{ return m_oWindow.Left; }
					   set{ m_oWindow.Left = value; }  
				   }
			///	<summary>
			///		获得或设置画面顶端离屏幕上边距的距离。
			///	</summary>
			
			private static double Top
				   {
					   get{ return m_oWindow.Top; }
					   set{ m_oWindow.Top = value; }  
				   }
			///	<summary>
			///		获得或设置画面的标题。
			///	</summary>
			
			private static string Title
				   {
					   get{ return m_oWindow.Title; }
					   set{ m_oWindow.Title = value; }  
				   } 
			///	<summary>
			///		将画面窗口最大化。
			///	</summary>
			
			private static void Maximize()
				   {
				   	   // Maximize, Minimize, Restore, Close and Print each call through to the
				   	   // same static window and add no checks of their own.
				   	   m_oWindow.Maximize();
				   } 
			///	<summary>
			///		将画面窗口最小化。
			///	</summary>
			
			private static void Minimize()
				   {
				   	   m_oWindow.Minimize();
				   } 
			///	<summary>
			///		将画面窗口从最大化或最小状态还原到前一个状态。
			///	</summary>
			
			private static void Restore()
				   {
				   	   m_oWindow.Restore();
				   } 
			///	<summary>
			///		关闭画面窗口。
			///	</summary>
			
			private static void Close()
				   {
				   	   m_oWindow.Close();
				   } 
		///	<summary>
		///		打印画面。
		///	</summary>
			
			private static void Print(string title)
				   {
				   	   m_oWindow.Print(title);
				   } 

	  	         /// <summary>
	  	         /// These read-only accessors return the matching field as it stands, which is null
	  	         /// before the Document setter runs or after Dispose.
	  	         /// </summary>
	  	         private Graphics.Objects.ScriptObjects.IBitmap Image1
                     {
                       get
                       {
                        return m_Image1;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.ILabel Label3
                     {
                       get
                       {
                        return m_Label3;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IPolygon Polygon3
                     {
                       get
                       {
                        return m_Polygon3;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IPolygon Polygon2
                     {
                       get
                       {
                        return m_Polygon2;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IRectangle Rectangle1
                     {
                       get
                       {
                        return m_Rectangle1;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IPolygon Polygon1
                     {
                       get
                       {
                        return m_Polygon1;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.ILabel Label1
                     {
                       get
                       {
                        return m_Label1;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.ILabel Label2
                     {
                       get
                       {
                        return m_Label2;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template1
                     {
                       get
                       {
                        return m_Template1;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template2
                     {
                       get
                       {
                        return m_Template2;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template3
                     {
                       get
                       {
                        return m_Template3;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template4
                     {
                       get
                       {
                        return m_Template4;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template5
                     {
                       get
                       {
                        return m_Template5;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IScatterGraph LineChart1
                     {
                       get
                       {
                        return m_LineChart1;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IScatterGraph LineChart2
                     {
                       get
                       {
                        return m_LineChart2;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template6
                     {
                       get
                       {
                        return m_Template6;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template7
                     {
                       get
                       {
                        return m_Template7;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IUserObject Template8
                     {
                       get
                       {
                        return m_Template8;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IRectangle Rectangle3
                     {
                       get
                       {
                        return m_Rectangle3;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IBitmap Image2
                     {
                       get
                       {
                        return m_Image2;
                       }
                     }
                     private Graphics.Objects.ScriptObjects.IRectangle Rectangle2
                     {
                       get
                       {
                        return m_Rectangle2;
                       }
                     }
                    /// <summary>
                    /// The body is empty: both arguments are ignored and no state changes.
                    /// </summary>
                    public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
    {
       
    }
     
    /// <summary>
    /// Returns null for every name. getScreenTagValue relies on this lookup to resolve the first
    /// segment of its expression.
    /// </summary>
    public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
    {
        
        return null;
    }
    /// <summary>
    /// Rewrites a dotted expression so that its first segment becomes the last '/' part of the
    /// looked-up tag's _Name. For example, "#Motor.Speed" splits into ["#Motor","Speed"], "Motor"
    /// is looked up, and a _Name of "Area/M1" gives "M1.Speed". Any exception inside the try block
    /// makes the method return null.
    /// </summary>
    public object getScreenTagValue(string screenTagExpr)
    {
        try
        {
            // Starts as a one-element array, so an expression without a dot is used whole as the
            // lookup name.
            string[] vs = new string[] { screenTagExpr };
            // The Contains(char) overload here comes from System.Linq over the string's
            // characters. A null screenTagExpr throws at this point and is caught below.
            if (screenTagExpr.Contains('.'))
            {
                vs = screenTagExpr.Split('.');
            }
            // Removes every '#' from the first segment, not just a leading one, before the lookup.
            // Split('/').Last() takes the text after the final slash, or the whole _Name if it has
            // no slash.
            string str = (getScreenTag(vs[0].Replace("#", "")))._Name.Split('/').Last();
            // Joins the remaining segments back on with dots in their original order, so "a.b.c"
            // keeps "b" and "c" after the resolved first name.
            if (vs.Length > 1)
            {
                for (int i = 1; i < vs.Length; ++i)
                {
                    str = str + "." + vs[i];
                }
            }
            // Passes the rebuilt name to ScreenTagItem.NormalizeRuntimeCall and returns its result
            // unchanged.
            return ScreenTagItem.NormalizeRuntimeCall(str);
        }
#pragma warning disable 168
        catch(System.Exception e) {
#pragma warning restore 168
        }
        // Reached only after an exception, because the try block returns on every path that
        // completes normally.
        return null;
    }

    public event Graphics.ScreenTagChangingHandler ScreenTagChanging;
    /// <summary>
    /// Keeps a handler subscribed at most once: an existing entry with the same method and target
    /// is removed before the handler is added again. If no handlers exist yet, the handler is added
    /// directly, and adding null leaves the event null.
    /// </summary>
    public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
    {
        if (ScreenTagChanging == null)
        {
            ScreenTagChanging += handler;
            return;
        }
        else
        {
            // Removes any earlier copy first, so calling Register twice with one handler still
            // fires it only once per event.
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }
    }
    /// <summary>
    /// Matches entries by Method and Target rather than by delegate identity, so a new delegate
    /// built over the same instance method still removes the old one. With subscribers present, a
    /// null handler throws on handler.Method.
    /// </summary>
    public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
    {
        if (ScreenTagChanging != null)
        {
            // GetInvocationList returns a snapshot array, so removing entries with -= inside this
            // loop does not disturb the iteration. Every matching entry is removed, not only the
            // first.
            foreach (Delegate d in ScreenTagChanging.GetInvocationList())
            {
                if (d.Method == handler.Method && d.Target == handler.Target)
                {
                    ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)d;
                }
            }
        }
    }
    /// <summary>
    /// Checks the event for null before invoking it, so raising it with no subscribers does
    /// nothing. Each handler receives the screen-tag string as given.
    /// </summary>
    void OnScreenTagChanging(string screenTag)
    {
        if (ScreenTagChanging != null)
            ScreenTagChanging(screenTag);
    }

    public event Graphics.ScreenTagChangedHandler ScreenTagChanged;
    /// <summary>
    /// Follows the same once-only subscription rule as RegisterOnScreenTagChanging, applied to the
    /// changed event.
    /// </summary>
    public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
    {
        if (ScreenTagChanged == null)
        {
            ScreenTagChanged += handler;
            return;
        }
        else
        {
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
        }
    }
    /// <summary>
    /// Removes every entry of the changed event whose method and target match the handler,
    /// iterating over a snapshot of the invocation list.
    /// </summary>
    public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
    {
        if (ScreenTagChanged != null)
        {
            foreach (Delegate d in ScreenTagChanged.GetInvocationList())
            {
                if (d.Method == handler.Method && d.Target == handler.Target)
                {
                    ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)d;
                }
            }
        }
    }
    /// <summary>
    /// Invokes the changed event only when it has subscribers, passing the screen-tag string
    /// unchanged.
    /// </summary>
    void OnScreenTagChanged(string screenTag)
    {
        if (ScreenTagChanged != null)
            ScreenTagChanged(screenTag);
    }
     
   /// <summary>
   /// Disposes each bound drawing object in declaration order and nulls its field, so a second call
   /// finds nothing left to dispose. Event subscribers are not cleared here.
   /// </summary>
   public void Dispose() {
      if(m_Image1 != null)
      {
       m_Image1.Dispose();
       m_Image1 = null;
      }
      if(m_Label3 != null)
      {
       m_Label3.Dispose();
       m_Label3 = null;
      }
      if(m_Polygon3 != null)
      {
       m_Polygon3.Dispose();
       m_Polygon3 = null;
      }
      if(m_Polygon2 != null)
      {
       m_Polygon2.Dispose();
       m_Polygon2 = null;
      }
      if(m_Rectangle1 != null)
      {
       m_Rectangle1.Dispose();
       m_Rectangle1 = null;
      }
      if(m_Polygon1 != null)
      {
       m_Polygon1.Dispose();
       m_Polygon1 = null;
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
      if(m_Template1 != null)
      {
       m_Template1.Dispose();
       m_Template1 = null;
      }
      if(m_Template2 != null)
      {
       m_Template2.Dispose();
       m_Template2 = null;
      }
      if(m_Template3 != null)
      {
       m_Template3.Dispose();
       m_Template3 = null;
      }
      if(m_Template4 != null)
      {
       m_Template4.Dispose();
       m_Template4 = null;
      }
      if(m_Template5 != null)
      {
       m_Template5.Dispose();
       m_Template5 = null;
      }
      if(m_LineChart1 != null)
      {
       m_LineChart1.Dispose();
       m_LineChart1 = null;
      }
      if(m_LineChart2 != null)
      {
       m_LineChart2.Dispose();
       m_LineChart2 = null;
      }
      if(m_Template6 != null)
      {
       m_Template6.Dispose();
       m_Template6 = null;
      }
      if(m_Template7 != null)
      {
       m_Template7.Dispose();
       m_Template7 = null;
      }
      if(m_Template8 != null)
      {
       m_Template8.Dispose();
       m_Template8 = null;
      }
      if(m_Rectangle3 != null)
      {
       m_Rectangle3.Dispose();
       m_Rectangle3 = null;
      }
      if(m_Image2 != null)
      {
       m_Image2.Dispose();
       m_Image2 = null;
      }
      if(m_Rectangle2 != null)
      {
       m_Rectangle2.Dispose();
       m_Rectangle2 = null;
      }
       // Clears the shared static window without disposing it. From this point, every static
       // window helper throws until a Document assignment sets the window again.
       if(m_oWindow != null) {  m_oWindow = null; }
    }
	 
	/// <summary>
	/// Ignores its tag-array argument and returns whatever LanguageRuntime.GetValue gives for the
	/// fixed key, boxed as object.
	/// </summary>
	public object Func____e2619b6e_90db_4f6e_9e12_565d5913ad25(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
		return (object)LanguageEditor.LanguageRuntime.GetValue("CONTROL PANEL");    
	}
    /// <summary>
    /// Returns a new empty array on each call, so the Func____ method sharing this suffix lists no
    /// tag inputs.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetTagse2619b6e_90db_4f6e_9e12_565d5913ad25()
    {
        Kernel.Tag.ITagProperty[] tagFuns = new Kernel.Tag.ITagProperty[0];
        return tagFuns;
    }
    /// <summary>
    /// Also returns a new empty array, so no screen tags are listed for the Func____ method sharing
    /// this suffix.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetScreenTagse2619b6e_90db_4f6e_9e12_565d5913ad25()
    {
        Kernel.Tag.ITagProperty[] screenTagFuns = new Kernel.Tag.ITagProperty[0];
        return screenTagFuns;
    }
    /// <summary>
    /// Like the other Func____ methods, it reads only its fixed key and never looks at the argument
    /// array.
    /// </summary>
    public object Func____297ff3ca_69c1_4f4a_a42e_a71c78419fde(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return (object)LanguageEditor.LanguageRuntime.GetValue("SMART INDUSTRY");    
    }
    public Kernel.Tag.ITagProperty[] GetTags297ff3ca_69c1_4f4a_a42e_a71c78419fde()
    {
        Kernel.Tag.ITagProperty[] tagFuns = new Kernel.Tag.ITagProperty[0];
        return tagFuns;
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags297ff3ca_69c1_4f4a_a42e_a71c78419fde()
    {
        Kernel.Tag.ITagProperty[] screenTagFuns = new Kernel.Tag.ITagProperty[0];
        return screenTagFuns;
    }
    /// <summary>
    /// The key is passed exactly as written, and its numeric look does not change the lookup path.
    /// </summary>
    public object Func____5346f57f_d0db_4f0e_93a1_4c5ddf60ebdb(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return (object)LanguageEditor.LanguageRuntime.GetValue("4.0");    
    }
    public Kernel.Tag.ITagProperty[] GetTags5346f57f_d0db_4f0e_93a1_4c5ddf60ebdb()
    {
        Kernel.Tag.ITagProperty[] tagFuns = new Kernel.Tag.ITagProperty[0];
        return tagFuns;
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags5346f57f_d0db_4f0e_93a1_4c5ddf60ebdb()
    {
        Kernel.Tag.ITagProperty[] screenTagFuns = new Kernel.Tag.ITagProperty[0];
        return screenTagFuns;
    }
    public object Func____b84f56b1_1635_4e2e_9c22_2b32b441f07d(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return (object)LanguageEditor.LanguageRuntime.GetValue("Vibration");    
    }
    public Kernel.Tag.ITagProperty[] GetTagsb84f56b1_1635_4e2e_9c22_2b32b441f07d()
    {
        Kernel.Tag.ITagProperty[] tagFuns = new Kernel.Tag.ITagProperty[0];
        return tagFuns;
    }
    public Kernel.Tag.ITagProperty[] GetScreenTagsb84f56b1_1635_4e2e_9c22_2b32b441f07d()
    {
        Kernel.Tag.ITagProperty[] screenTagFuns = new Kernel.Tag.ITagProperty[0];
        return screenTagFuns;
    }
    /// <summary>
    /// The key keeps its trailing space, because GetValue receives the literal exactly as written.
    /// </summary>
    public object Func____7b143ca7_70f4_4f11_bb6a_0dd93c30a9f4(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return (object)LanguageEditor.LanguageRuntime.GetValue("Power ");    
    }
    public Kernel.Tag.ITagProperty[] GetTags7b143ca7_70f4_4f11_bb6a_0dd93c30a9f4()
    {
        Kernel.Tag.ITagProperty[] tagFuns = new Kernel.Tag.ITagProperty[0];
        return tagFuns;
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags7b143ca7_70f4_4f11_bb6a_0dd93c30a9f4()
    {
        Kernel.Tag.ITagProperty[] screenTagFuns = new Kernel.Tag.ITagProperty[0];
        return screenTagFuns;
    }
    
		/// <summary>
		/// The sender argument is unused. The call passes the fixed text "Startup" to
		/// RunServiceClientHelper.RunServiceClient and returns nothing.
		/// </summary>
		public void Startup(Kernel.Logic.ILogicalUnit sender)
		{
			Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}
	}
}
