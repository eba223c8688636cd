/*
 * Connects one screen to its script logic. The Document setter captures the window, eight images
 * and eight labels by name, and setScreenTag binds sixteen tag wrappers (eight led_ and eight
 * text_) by case-insensitive name. A binding is swapped only when the new tag has a different
 * _Name, and each swap is bracketed by the ScreenTagChanging and ScreenTagChanged events, whose
 * register methods keep one entry per method and target. getScreenTagValue rewrites an expression
 * written against a binding name into one written against the bound tag's own name. Each suffixed
 * trio of methods returns one binding's value and lists the property it subscribes to, and Dispose
 * releases the captured objects.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Base;
using Kernel.Logic;
using Kernel.Tag;
using System.Linq.Expressions;

namespace ValroVo.CustomLogic
{
  /// <summary>
  /// Exposes the screen's objects, tag bindings and change events to the host through
  /// IDocumentLogic, and releases the captured objects in Dispose.
  /// </summary>
  public class Leds8_0Gray_1Green_2Red1: Graphics.IDocumentLogic, System.IDisposable
  {
    /// <summary>
    /// Static, so one window is shared by every instance of this class: the last Document
    /// assignment wins, and any instance's Dispose clears it for all of them. The window helpers
    /// below all read it and throw while it is null.
    /// </summary>
    private static IGWindow m_oWindow;
    // IS_PROCESS_ON_WEB_CLIENT_AVAILABLE
    private static bool IsRunningWeb;



    /// <summary>
    /// Eight image objects filled by the Document setter from the objects named Image1 to Image8.
    /// Each stays null if its lookup returns null, and Dispose disposes and clears them.
    /// </summary>
    private IBitmap m_Image1;
    private IBitmap m_Image2;
    private IBitmap m_Image3;
    private IBitmap m_Image4;
    private IBitmap m_Image5;
    private IBitmap m_Image6;
    private IBitmap m_Image7;
    private IBitmap m_Image8;
    /// <summary>
    /// Eight label objects, filled from Label1 to Label8 and released the same way as the images.
    /// </summary>
    private ILabel m_Label1;
    private ILabel m_Label2;
    private ILabel m_Label3;
    private ILabel m_Label4;
    private ILabel m_Label5;
    private ILabel m_Label6;
    private ILabel m_Label7;
    private ILabel m_Label8;
    
    // Document Wrapper
    public IGDocumentWrapper Document
    {
      // Must run before the window helpers or the Image and Label properties are used, since every
      // captured field is null until then. Assigning again replaces every field with the new
      // document's objects.
      set
      {
m_oWindow = value.getWindow();
// Each lookup is cast directly. An object of another type under that name throws
// InvalidCastException and stops the remaining lookups, while a null result is simply stored as
// null.
m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
m_Image4 = (IBitmap)value.getScriptGraphicObjectByName("Image4");
m_Image5 = (IBitmap)value.getScriptGraphicObjectByName("Image5");
m_Image6 = (IBitmap)value.getScriptGraphicObjectByName("Image6");
m_Image7 = (IBitmap)value.getScriptGraphicObjectByName("Image7");
m_Image8 = (IBitmap)value.getScriptGraphicObjectByName("Image8");
m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");

      }
    }
    
    // Properties from Window object.
    
    private static IGWindow Window
    {
      get { return m_oWindow; }
    }
    
    /// <summary>
    /// Width, Height, Left, Top and Title read and write the shared window directly, with no null
    /// check. They need Document to have been set and Dispose not yet run.
    /// </summary>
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

    /// <summary>
    /// Maximize, Minimize, Restore, Close and Print forward to the shared window and have the same
    /// precondition as the size and position properties.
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
    
	
    //-----------------------------------------------------------------------------
    // Objects properties given from the screen using SmartTags
    //-----------------------------------------------------------------------------
	  // Properties for ScreenImage_01.  Type = ScreenImage
    private IBitmap Image1
    {
      // The Image and Label properties return the captured fields as they stand, so they read null
      // before Document is set and after Dispose.
      get { return m_Image1; }
    }

    
    
    // Properties for ScreenImage_02.  Type = ScreenImage
    private IBitmap Image2
    {
      get { return m_Image2; }
    }

    
    
    // Properties for ScreenImage_03.  Type = ScreenImage
    private IBitmap Image3
    {
      get { return m_Image3; }
    }

    
    
    // Properties for ScreenImage_04.  Type = ScreenImage
    private IBitmap Image4
    {
      get { return m_Image4; }
    }

    
    
    // Properties for ScreenImage_05.  Type = ScreenImage
    private IBitmap Image5
    {
      get { return m_Image5; }
    }

    
    
    // Properties for ScreenImage_06.  Type = ScreenImage
    private IBitmap Image6
    {
      get { return m_Image6; }
    }

    
    
    // Properties for ScreenImage_07.  Type = ScreenImage
    private IBitmap Image7
    {
      get { return m_Image7; }
    }

    
    
    // Properties for ScreenImage_08.  Type = ScreenImage
    private IBitmap Image8
    {
      get { return m_Image8; }
    }

    
    
    // Properties for ScreenLabel_01.  Type = ScreenLabel
    private ILabel Label1
    {
      get { return m_Label1; }
    }

    
    
    // Properties for ScreenLabel_02.  Type = ScreenLabel
    private ILabel Label2
    {
      get { return m_Label2; }
    }

    
    
    // Properties for ScreenLabel_03.  Type = ScreenLabel
    private ILabel Label3
    {
      get { return m_Label3; }
    }

    
    
    // Properties for ScreenLabel_04.  Type = ScreenLabel
    private ILabel Label4
    {
      get { return m_Label4; }
    }

    
    
    // Properties for ScreenLabel_05.  Type = ScreenLabel
    private ILabel Label5
    {
      get { return m_Label5; }
    }

    
    
    // Properties for ScreenLabel_06.  Type = ScreenLabel
    private ILabel Label6
    {
      get { return m_Label6; }
    }

    
    
    // Properties for ScreenLabel_07.  Type = ScreenLabel
    private ILabel Label7
    {
      get { return m_Label7; }
    }

    
    
    // Properties for ScreenLabel_08.  Type = ScreenLabel
    private ILabel Label8
    {
      get { return m_Label8; }
    }

    
    
    //-----------------------------------------------------------------------------
    // Tags from screen.
    //       ** Instead of tagname please use the property name **    
    //-----------------------------------------------------------------------------
	private ScriptTagWrapper m_led_01 = ScriptTagWrapper.Default;
	/// <summary>
	/// Rebinds led_01 only when the new wrapper's _Name differs from the current one. A wrapper
	/// with the same _Name, even a different instance, is ignored and raises no events. The value
	/// must not be null, since its _Name is read.
	/// </summary>
	private ScriptTagWrapper led_01
	{
	    get { return m_led_01; }
		set 
		{
			if (m_led_01._Name != value._Name)
			{
				// Changing fires while the old wrapper is still stored, so handlers can read the
				// outgoing binding. Changed fires after the swap, so handlers then see the new
				// one.
				OnScreenTagChanging("led_01");
				m_led_01 = value;
				OnScreenTagChanged("led_01");
			}
		}
	}
	// Tag Value can be accessed by using m_led_01.Value
	
	private ScriptTagWrapper m_text_01 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same rule as led_01: the swap and both events happen only when _Name differs.
	/// </summary>
	private ScriptTagWrapper text_01
	{
	    get { return m_text_01; }
		set 
		{
			if (m_text_01._Name != value._Name)
			{
				OnScreenTagChanging("text_01");
				m_text_01 = value;
				OnScreenTagChanged("text_01");
			}
		}
	}
	// Tag Value can be accessed by using m_text_01.Value
	
	private ScriptTagWrapper m_led_02 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule. The string passed to both events is the property's own lower-case name, not
	/// the tag's _Name.
	/// </summary>
	private ScriptTagWrapper led_02
	{
	    get { return m_led_02; }
		set 
		{
			if (m_led_02._Name != value._Name)
			{
				OnScreenTagChanging("led_02");
				m_led_02 = value;
				OnScreenTagChanged("led_02");
			}
		}
	}
	// Tag Value can be accessed by using m_led_02.Value
	
	private ScriptTagWrapper m_text_02 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order as led_01, under the name text_02.
	/// </summary>
	private ScriptTagWrapper text_02
	{
	    get { return m_text_02; }
		set 
		{
			if (m_text_02._Name != value._Name)
			{
				OnScreenTagChanging("text_02");
				m_text_02 = value;
				OnScreenTagChanged("text_02");
			}
		}
	}
	// Tag Value can be accessed by using m_text_02.Value
	
	private ScriptTagWrapper m_led_03 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name led_03.
	/// </summary>
	private ScriptTagWrapper led_03
	{
	    get { return m_led_03; }
		set 
		{
			if (m_led_03._Name != value._Name)
			{
				OnScreenTagChanging("led_03");
				m_led_03 = value;
				OnScreenTagChanged("led_03");
			}
		}
	}
	// Tag Value can be accessed by using m_led_03.Value
	
	private ScriptTagWrapper m_text_03 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name text_03.
	/// </summary>
	private ScriptTagWrapper text_03
	{
	    get { return m_text_03; }
		set 
		{
			if (m_text_03._Name != value._Name)
			{
				OnScreenTagChanging("text_03");
				m_text_03 = value;
				OnScreenTagChanged("text_03");
			}
		}
	}
	// Tag Value can be accessed by using m_text_03.Value
	
	private ScriptTagWrapper m_led_04 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name led_04.
	/// </summary>
	private ScriptTagWrapper led_04
	{
	    get { return m_led_04; }
		set 
		{
			if (m_led_04._Name != value._Name)
			{
				OnScreenTagChanging("led_04");
				m_led_04 = value;
				OnScreenTagChanged("led_04");
			}
		}
	}
	// Tag Value can be accessed by using m_led_04.Value
	
	private ScriptTagWrapper m_text_04 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name text_04.
	/// </summary>
	private ScriptTagWrapper text_04
	{
	    get { return m_text_04; }
		set 
		{
			if (m_text_04._Name != value._Name)
			{
				OnScreenTagChanging("text_04");
				m_text_04 = value;
				OnScreenTagChanged("text_04");
			}
		}
	}
	// Tag Value can be accessed by using m_text_04.Value
	
	private ScriptTagWrapper m_led_05 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name led_05.
	/// </summary>
	private ScriptTagWrapper led_05
	{
	    get { return m_led_05; }
		set 
		{
			if (m_led_05._Name != value._Name)
			{
				OnScreenTagChanging("led_05");
				m_led_05 = value;
				OnScreenTagChanged("led_05");
			}
		}
	}
	// Tag Value can be accessed by using m_led_05.Value
	
	private ScriptTagWrapper m_text_05 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name text_05.
	/// </summary>
	private ScriptTagWrapper text_05
	{
	    get { return m_text_05; }
		set 
		{
			if (m_text_05._Name != value._Name)
			{
				OnScreenTagChanging("text_05");
				m_text_05 = value;
				OnScreenTagChanged("text_05");
			}
		}
	}
	// Tag Value can be accessed by using m_text_05.Value
	
	private ScriptTagWrapper m_led_06 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name led_06.
	/// </summary>
	private ScriptTagWrapper led_06
	{
	    get { return m_led_06; }
		set 
		{
			if (m_led_06._Name != value._Name)
			{
				OnScreenTagChanging("led_06");
				m_led_06 = value;
				OnScreenTagChanged("led_06");
			}
		}
	}
	// Tag Value can be accessed by using m_led_06.Value
	
	private ScriptTagWrapper m_text_06 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name text_06.
	/// </summary>
	private ScriptTagWrapper text_06
	{
	    get { return m_text_06; }
		set 
		{
			if (m_text_06._Name != value._Name)
			{
				OnScreenTagChanging("text_06");
				m_text_06 = value;
				OnScreenTagChanged("text_06");
			}
		}
	}
	// Tag Value can be accessed by using m_text_06.Value
	
	private ScriptTagWrapper m_led_07 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name led_07.
	/// </summary>
	private ScriptTagWrapper led_07
	{
	    get { return m_led_07; }
		set 
		{
			if (m_led_07._Name != value._Name)
			{
				OnScreenTagChanging("led_07");
				m_led_07 = value;
				OnScreenTagChanged("led_07");
			}
		}
	}
	// Tag Value can be accessed by using m_led_07.Value
	
	private ScriptTagWrapper m_text_07 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name text_07.
	/// </summary>
	private ScriptTagWrapper text_07
	{
	    get { return m_text_07; }
		set 
		{
			if (m_text_07._Name != value._Name)
			{
				OnScreenTagChanging("text_07");
				m_text_07 = value;
				OnScreenTagChanged("text_07");
			}
		}
	}
	// Tag Value can be accessed by using m_text_07.Value
	
	private ScriptTagWrapper m_led_08 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name led_08.
	/// </summary>
	private ScriptTagWrapper led_08
	{
	    get { return m_led_08; }
		set 
		{
			if (m_led_08._Name != value._Name)
			{
				OnScreenTagChanging("led_08");
				m_led_08 = value;
				OnScreenTagChanged("led_08");
			}
		}
	}
	// Tag Value can be accessed by using m_led_08.Value
	
	private ScriptTagWrapper m_text_08 = ScriptTagWrapper.Default;
	/// <summary>
	/// Same swap rule and event order, under the name text_08.
	/// </summary>
	private ScriptTagWrapper text_08
	{
	    get { return m_text_08; }
		set 
		{
			if (m_text_08._Name != value._Name)
			{
				OnScreenTagChanging("text_08");
				m_text_08 = value;
				OnScreenTagChanged("text_08");
			}
		}
	}
	// Tag Value can be accessed by using m_text_08.Value
	
    
	public void setScreenTag(string varName, ScriptTagWrapper tag)
	{
		// Upper-casing varName lets LED_01, led_01 and Led_01 all reach the same binding. A null
		// varName throws here, and a name that matches no case is ignored without error. Each
		// assignment goes through the property setter, so events fire only for a real change of
		// tag.
		switch (varName.ToUpper())
		{
			case "LED_01":
				led_01 = tag;
				break;
			case "TEXT_01":
				text_01 = tag;
				break;
			case "LED_02":
				led_02 = tag;
				break;
			case "TEXT_02":
				text_02 = tag;
				break;
			case "LED_03":
				led_03 = tag;
				break;
			case "TEXT_03":
				text_03 = tag;
				break;
			case "LED_04":
				led_04 = tag;
				break;
			case "TEXT_04":
				text_04 = tag;
				break;
			case "LED_05":
				led_05 = tag;
				break;
			case "TEXT_05":
				text_05 = tag;
				break;
			case "LED_06":
				led_06 = tag;
				break;
			case "TEXT_06":
				text_06 = tag;
				break;
			case "LED_07":
				led_07 = tag;
				break;
			case "TEXT_07":
				text_07 = tag;
				break;
			case "LED_08":
				led_08 = tag;
				break;
			case "TEXT_08":
				text_08 = tag;
				break;
		}
	}
	
	/// <summary>
	/// Uses the same case-insensitive names as setScreenTag and reads through the properties,
	/// returning the currently bound wrapper.
	/// </summary>
	public ScriptTagWrapper getScreenTag(string varName)
    {
		switch (varName.ToUpper())
		{
			case "LED_01":
				return led_01;
			case "TEXT_01":
				return text_01;
			case "LED_02":
				return led_02;
			case "TEXT_02":
				return text_02;
			case "LED_03":
				return led_03;
			case "TEXT_03":
				return text_03;
			case "LED_04":
				return led_04;
			case "TEXT_04":
				return text_04;
			case "LED_05":
				return led_05;
			case "TEXT_05":
				return text_05;
			case "LED_06":
				return led_06;
			case "TEXT_06":
				return text_06;
			case "LED_07":
				return led_07;
			case "TEXT_07":
				return text_07;
			case "LED_08":
				return led_08;
			case "TEXT_08":
				return text_08;
		}
		// An unknown name returns null, and getScreenTagValue relies on its catch to absorb the
		// failure that follows.
		return null;
	}
	
    /// <summary>
    /// Rewrites an expression from a binding name to the bound tag's name. For "#led_01.Value" with
    /// led_01 bound to a tag whose _Name is "Area/Pump": the split gives "#led_01" and "Value", the
    /// '#' is removed, and the last '/' segment of led_01's _Name gives "Pump". The result
    /// "Pump.Value" goes to NormalizeRuntimeCall. Any exception, including one from an unknown name
    /// or a null expression, makes the method return null.
    /// </summary>
    public object getScreenTagValue(string screenTagExpr)
    {
        try
        {
            // Without a '.', the whole expression is treated as the binding name.
            var tmp = new string[] {screenTagExpr};
            if (screenTagExpr.Contains('.'))
                tmp = screenTagExpr.Split('.');
            // Replace removes every '#', not only a leading one. Last keeps the segment after the
            // final '/', or the whole _Name if it contains none.
            string res = getScreenTag(tmp[0].Replace("#", ""))._Name.Split('/').Last();
            // Re-joins the remaining segments with '.', so "#text_02.A.B" keeps ".A.B" after the
            // tag's name.
            if (tmp.Length > 1)
            {
                for (int i = 1; i < tmp.Length; i++)
                {
                    res += "." + tmp[i];
                }
            }
            return ScreenTagItem.NormalizeRuntimeCall(res);
        }
        catch { }
        // Reached only when the try block threw.
        return null;
    }
	
	
    /// <summary>
    /// Raised by OnScreenTagChanging with a binding's property name just before that binding is
    /// replaced.
    /// </summary>
    public event ScreenTagChangingHandler ScreenTagChanging;
    
    /// <summary>
    /// If the event is empty, the handler becomes its only entry. Otherwise every entry with the
    /// same method and target is removed first and the handler is added once, so registering the
    /// same handler twice leaves one entry.
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if (ScreenTagChanging == null)
        ScreenTagChanging = handler;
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
        // Iterates a snapshot of the invocation list, so removing entries from the event inside
        // the loop does not disturb the iteration.
        System.Delegate[] list = ScreenTagChanging.GetInvocationList();
		foreach (System.Delegate del in list)
		{
          // Matching by method and target rather than by delegate identity also removes a
          // separately created delegate for the same method on the same object.
          if (del.Method == handler.Method && del.Target == handler.Target)
          {
            ScreenTagChanging -= (ScreenTagChangingHandler)del;
          }
        }
      }
    }
    
    /// <summary>
    /// The null check is needed because invoking an event that has no handlers throws
    /// NullReferenceException.
    /// </summary>
    private void OnScreenTagChanging(string screenTag)
    {
      if (ScreenTagChanging != null)
      {
        ScreenTagChanging(screenTag);
      }
    }
    
    /// <summary>
    /// Raised by OnScreenTagChanged with the property name after a binding has been replaced.
    /// </summary>
    public event ScreenTagChangedHandler ScreenTagChanged;
    
    /// <summary>
    /// Keeps one entry per method and target, as RegisterOnScreenTagChanging does.
    /// </summary>
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if (ScreenTagChanged == null)
        ScreenTagChanged = handler;
      else
      {
	    UnregisterOnScreenTagChanged(handler);
        ScreenTagChanged += handler;
      }
    }
    
    /// <summary>
    /// Mirrors UnregisterOnScreenTagChanging for the Changed event, again walking a snapshot of the
    /// invocation list.
    /// </summary>
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if (ScreenTagChanged != null)
      {
        System.Delegate[] list = ScreenTagChanged.GetInvocationList();
		foreach (System.Delegate del in list)
		{
          if (del.Method == handler.Method && del.Target == handler.Target)
          {
            ScreenTagChanged -= (ScreenTagChangedHandler)del;
          }
        }
      }
    }
    
    /// <summary>
    /// Same null guard as OnScreenTagChanging, since no handler may be registered.
    /// </summary>
    private void OnScreenTagChanged(string screenTag)
    {
      if (ScreenTagChanged != null)
      {
        ScreenTagChanged(screenTag);
      }
    }
    
    
    /// <summary>
    /// Disposes each image and label that is not null and then sets it to null, so a second call
    /// skips them. The window is only cleared, not disposed. Because it is static, clearing it
    /// empties it for every instance.
    /// </summary>
    public void Dispose()
    {
      
      if (m_Image1 != null)
      {
        m_Image1.Dispose();
        m_Image1 = null;
      }
      
      if (m_Image2 != null)
      {
        m_Image2.Dispose();
        m_Image2 = null;
      }
      
      if (m_Image3 != null)
      {
        m_Image3.Dispose();
        m_Image3 = null;
      }
      
      if (m_Image4 != null)
      {
        m_Image4.Dispose();
        m_Image4 = null;
      }
      
      if (m_Image5 != null)
      {
        m_Image5.Dispose();
        m_Image5 = null;
      }
      
      if (m_Image6 != null)
      {
        m_Image6.Dispose();
        m_Image6 = null;
      }
      
      if (m_Image7 != null)
      {
        m_Image7.Dispose();
        m_Image7 = null;
      }
      
      if (m_Image8 != null)
      {
        m_Image8.Dispose();
        m_Image8 = null;
      }
      
      if (m_Label1 != null)
      {
        m_Label1.Dispose();
        m_Label1 = null;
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
      
      if (m_Label6 != null)
      {
        m_Label6.Dispose();
        m_Label6 = null;
      }
      
      if (m_Label7 != null)
      {
        m_Label7.Dispose();
        m_Label7 = null;
      }
      
      if (m_Label8 != null)
      {
        m_Label8.Dispose();
        m_Label8 = null;
      }
      
      if (m_oWindow != null)
      {
        m_oWindow = null;
      }
    }






    
    // Function as property
	public object Func____04fd64b6_f50a_46b7_84cc_8191e22cb5b4 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_01's current Value. The Dynamic_Tag_Var_For_Script argument is not read.
	    return led_01.Value;
	}
	
	
	 /// <summary>
	 /// Returns a new empty array on each call.
	 /// </summary>
	 public ITagProperty[] GetTags04fd64b6_f50a_46b7_84cc_8191e22cb5b4()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns led_01's subscribed property as the only element. The array is built on each call,
	 /// so it follows whichever wrapper setScreenTag last bound.
	 /// </summary>
	 public ITagProperty[] GetScreenTags04fd64b6_f50a_46b7_84cc_8191e22cb5b4()
	 {
	    return new ITagProperty[]{led_01.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____b38d440b_1f67_4263_b683_6012adcdedcd (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_02's current Value, ignoring the argument.
	    return led_02.Value;
	}
	
	
	 public ITagProperty[] GetTagsb38d440b_1f67_4263_b683_6012adcdedcd()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_02.
	 /// </summary>
	 public ITagProperty[] GetScreenTagsb38d440b_1f67_4263_b683_6012adcdedcd()
	 {
	    return new ITagProperty[]{led_02.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____4b921276_1ef2_4b83_a3bf_59cf95731ded (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_03's current Value, ignoring the argument.
	    return led_03.Value;
	}
	
	
	 public ITagProperty[] GetTags4b921276_1ef2_4b83_a3bf_59cf95731ded()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_03.
	 /// </summary>
	 public ITagProperty[] GetScreenTags4b921276_1ef2_4b83_a3bf_59cf95731ded()
	 {
	    return new ITagProperty[]{led_03.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____8adb832f_4c84_40dd_bdb0_55fa2f76cd46 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_04's current Value, ignoring the argument.
	    return led_04.Value;
	}
	
	
	 public ITagProperty[] GetTags8adb832f_4c84_40dd_bdb0_55fa2f76cd46()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_04.
	 /// </summary>
	 public ITagProperty[] GetScreenTags8adb832f_4c84_40dd_bdb0_55fa2f76cd46()
	 {
	    return new ITagProperty[]{led_04.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____74ac9378_e49b_4338_a787_8475e37de77e (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_05's current Value, ignoring the argument.
	    return led_05.Value;
	}
	
	
	 public ITagProperty[] GetTags74ac9378_e49b_4338_a787_8475e37de77e()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_05.
	 /// </summary>
	 public ITagProperty[] GetScreenTags74ac9378_e49b_4338_a787_8475e37de77e()
	 {
	    return new ITagProperty[]{led_05.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____bb29ab14_0aaa_4631_873f_95b322d581f0 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_06's current Value, ignoring the argument.
	    return led_06.Value;
	}
	
	
	 public ITagProperty[] GetTagsbb29ab14_0aaa_4631_873f_95b322d581f0()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_06.
	 /// </summary>
	 public ITagProperty[] GetScreenTagsbb29ab14_0aaa_4631_873f_95b322d581f0()
	 {
	    return new ITagProperty[]{led_06.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____0b377799_f6f1_4630_b2a7_efd7c665b259 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_07's current Value, ignoring the argument.
	    return led_07.Value;
	}
	
	
	 public ITagProperty[] GetTags0b377799_f6f1_4630_b2a7_efd7c665b259()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_07.
	 /// </summary>
	 public ITagProperty[] GetScreenTags0b377799_f6f1_4630_b2a7_efd7c665b259()
	 {
	    return new ITagProperty[]{led_07.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____418c8e24_4e48_40e9_b882_4bb83febe5a4 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns led_08's current Value, ignoring the argument.
	    return led_08.Value;
	}
	
	
	 public ITagProperty[] GetTags418c8e24_4e48_40e9_b882_4bb83febe5a4()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to led_08.
	 /// </summary>
	 public ITagProperty[] GetScreenTags418c8e24_4e48_40e9_b882_4bb83febe5a4()
	 {
	    return new ITagProperty[]{led_08.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____3e0c5091_f123_48e9_97ee_2539a61d26ec (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_01's current Value, ignoring the argument, in the same pattern as the led_
	    // functions.
	    return text_01.Value;
	}
	
	
	 public ITagProperty[] GetTags3e0c5091_f123_48e9_97ee_2539a61d26ec()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_01.
	 /// </summary>
	 public ITagProperty[] GetScreenTags3e0c5091_f123_48e9_97ee_2539a61d26ec()
	 {
	    return new ITagProperty[]{text_01.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____3e853f7a_34f8_4c7d_81d0_b9bd7b2bff2f (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_02's current Value, ignoring the argument.
	    return text_02.Value;
	}
	
	
	 public ITagProperty[] GetTags3e853f7a_34f8_4c7d_81d0_b9bd7b2bff2f()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_02.
	 /// </summary>
	 public ITagProperty[] GetScreenTags3e853f7a_34f8_4c7d_81d0_b9bd7b2bff2f()
	 {
	    return new ITagProperty[]{text_02.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____2bc0d613_548a_4fdd_9f66_c8bd3ee1caf0 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_03's current Value, ignoring the argument.
	    return text_03.Value;
	}
	
	
	 public ITagProperty[] GetTags2bc0d613_548a_4fdd_9f66_c8bd3ee1caf0()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_03.
	 /// </summary>
	 public ITagProperty[] GetScreenTags2bc0d613_548a_4fdd_9f66_c8bd3ee1caf0()
	 {
	    return new ITagProperty[]{text_03.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____944090fe_8572_476f_a52f_1be5efbebfb3 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_04's current Value, ignoring the argument.
	    return text_04.Value;
	}
	
	
	 public ITagProperty[] GetTags944090fe_8572_476f_a52f_1be5efbebfb3()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_04.
	 /// </summary>
	 public ITagProperty[] GetScreenTags944090fe_8572_476f_a52f_1be5efbebfb3()
	 {
	    return new ITagProperty[]{text_04.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____9026bb2f_14d0_4185_b345_e9f16c0daa6e (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_05's current Value, ignoring the argument.
	    return text_05.Value;
	}
	
	
	 public ITagProperty[] GetTags9026bb2f_14d0_4185_b345_e9f16c0daa6e()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_05.
	 /// </summary>
	 public ITagProperty[] GetScreenTags9026bb2f_14d0_4185_b345_e9f16c0daa6e()
	 {
	    return new ITagProperty[]{text_05.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____068440dd_ef7b_4fd1_8c57_cf8f451fe92b (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_06's current Value, ignoring the argument.
	    return text_06.Value;
	}
	
	
	 public ITagProperty[] GetTags068440dd_ef7b_4fd1_8c57_cf8f451fe92b()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_06.
	 /// </summary>
	 public ITagProperty[] GetScreenTags068440dd_ef7b_4fd1_8c57_cf8f451fe92b()
	 {
	    return new ITagProperty[]{text_06.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____4a5ded71_5822_4873_ade0_9b3c3a1fd038 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_07's current Value, ignoring the argument.
	    return text_07.Value;
	}
	
	
	 public ITagProperty[] GetTags4a5ded71_5822_4873_ade0_9b3c3a1fd038()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_07.
	 /// </summary>
	 public ITagProperty[] GetScreenTags4a5ded71_5822_4873_ade0_9b3c3a1fd038()
	 {
	    return new ITagProperty[]{text_07.GetSubscribedProperty()};
	 }
	
    
    // Function as property
	public object Func____3227e670_c2c8_435f_84b8_575284e34e04 (ITagProperty[] Dynamic_Tag_Var_For_Script)
	{
	    // Returns text_08's current Value, ignoring the argument.
	    return text_08.Value;
	}
	
	
	 public ITagProperty[] GetTags3227e670_c2c8_435f_84b8_575284e34e04()
	 {
	    return new ITagProperty[]{};
	 }
	 
	 /// <summary>
	 /// Returns the subscribed property of the wrapper currently bound to text_08.
	 /// </summary>
	 public ITagProperty[] GetScreenTags3227e670_c2c8_435f_84b8_575284e34e04()
	 {
	    return new ITagProperty[]{text_08.GetSubscribedProperty()};
	 }
	
    
    
    
    
    














    
    
    // Events are being called on web runtime.    
    public void Startup(Kernel.Logic.ILogicalUnit sender)
    {
      // Passes the name "Startup" to RunServiceClientHelper.RunServiceClient. The sender argument
      // is not read.
      RunServiceClientHelper.RunServiceClient("Startup");
    }
  }
}
