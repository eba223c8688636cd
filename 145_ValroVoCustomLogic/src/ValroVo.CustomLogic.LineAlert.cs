/*
 * Binds a graphics document's named objects (one rectangle, four labels, three bitmaps) and eight
 * tag slots, and lets the host read a value for each slot and the tag property that value depends
 * on. The host assigns Document to capture the window and the objects. It then fills slots through
 * setScreenTag, which goes through property setters that raise ScreenTagChanging before and
 * ScreenTagChanged after a slot is replaced. getScreenTagValue turns a slot expression such as
 * "#sText1.Value" into a runtime tag path. The window reference is static and so shared by every
 * instance, and Dispose releases the graphics objects and clears that shared reference.
 */
using System;
using System.Linq;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Graphics.Objects.ScriptObjects;
using Graphics;
using Kernel.Exceptions;
using Environment = System.Environment;
using Kernel.AppClient;
using System.Windows.Markup;

#pragma warning disable 


#pragma warning restore 

namespace ValroVo.CustomLogic
{
/// <summary>
/// Screen logic for one document: it holds the tag slots and object references, raises change
/// events, and publishes a Func/GetTags/GetScreenTags method triple per slot that shares a suffix.
/// </summary>
public class LineAlert : IDocumentLogic, IDisposable
{
    /// <summary>
    /// Each slot starts as ScriptTagWrapper.Default rather than null, so the setters can read _Name
    /// on the first assignment without a null check.
    /// </summary>
    private Kernel.Tag.ScriptTagWrapper m_sText1 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_sText2 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_sText3 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_sText4 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_iIcon1 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_iIcon2 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_iIcon3 = Kernel.Tag.ScriptTagWrapper.Default;
    private Kernel.Tag.ScriptTagWrapper m_iBack = Kernel.Tag.ScriptTagWrapper.Default;
    /// <summary>
    /// Static, so assigning Document on any instance replaces the window that every instance's
    /// static helpers below use.
    /// </summary>
    static private Graphics.Objects.ScriptObjects.IGWindow m_oWindow;
    private Graphics.Objects.ScriptObjects.IRectangle m_Rectangle1;
    private Graphics.Objects.ScriptObjects.ILabel m_Label1;
    private Graphics.Objects.ScriptObjects.IBitmap m_Image1;
    private Graphics.Objects.ScriptObjects.IBitmap m_Image2;
    private Graphics.Objects.ScriptObjects.ILabel m_Label2;
    private Graphics.Objects.ScriptObjects.ILabel m_Label3;
    private Graphics.Objects.ScriptObjects.IBitmap m_Image3;
    private Graphics.Objects.ScriptObjects.ILabel m_Label4;
    static private bool IsRunningWeb;
    
    public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
    {
        set
        {
            // A lookup that returns null leaves the field null, because casting a null reference
            // succeeds; Dispose checks for null for this reason. An object of the wrong type makes
            // the cast throw InvalidCastException.
            m_oWindow = value.getWindow();
            m_Rectangle1 = (Graphics.Objects.ScriptObjects.IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
            m_Label1 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label1");
            m_Image1 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image1");
            m_Image2 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image2");
            m_Label2 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label2");
            m_Label3 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label3");
            m_Image3 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image3");
            m_Label4 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
        }
    }

    static private Graphics.Objects.ScriptObjects.IGWindow Window
    {
        get
        {
            return m_oWindow;
        }
    } 

    /// <summary>
    /// This and the window helpers below forward straight to m_oWindow, so they throw
    /// NullReferenceException before Document is set or after Dispose clears it.
    /// </summary>
    static private double Width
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
    
    static private double Height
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
    
    static private double Left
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
    
    static private double Top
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
    
    static private string Title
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
    
    static private void Maximize()
    {
        m_oWindow.Maximize();
    }
    
    static private void Minimize()
    {
        m_oWindow.Minimize();
    }
    
    static private void Restore()
    {
        m_oWindow.Restore();
    }
    
    static private void Close()
    {
        m_oWindow.Close();
    }
    
    static private void Print(string title)
    {
        m_oWindow.Print(title);
    }

    /// <summary>
    /// Read-only accessors over the fields that the Document setter fills; each is null until then
    /// and again after Dispose.
    /// </summary>
    private Graphics.Objects.ScriptObjects.IRectangle Rectangle1
    {
        get
        {
            return m_Rectangle1;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.ILabel Label1
    {
        get
        {
            return m_Label1;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.IBitmap Image1
    {
        get
        {
            return m_Image1;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.IBitmap Image2
    {
        get
        {
            return m_Image2;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.ILabel Label2
    {
        get
        {
            return m_Label2;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.ILabel Label3
    {
        get
        {
            return m_Label3;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.IBitmap Image3
    {
        get
        {
            return m_Image3;
        }
    } 
    
    private Graphics.Objects.ScriptObjects.ILabel Label4
    {
        get
        {
            return m_Label4;
        }
    } 

    private Kernel.Tag.ScriptTagWrapper sText1
    {
        get
        {
            return m_sText1;
        }
        set
        {
			// Slots are compared by _Name only, so a different wrapper with the same name is
			// ignored and raises no events; for example, setting a second wrapper named "A/T1"
			// over one named "A/T1" keeps the first. Changing is raised while the old wrapper is
			// still in place, and Changed after the new one is stored.
			if (m_sText1._Name != value._Name)
			{
				OnScreenTagChanging("sText1");
				m_sText1 = value;
				OnScreenTagChanged("sText1");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper sText2
    {
        get
        {
            return m_sText2;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_sText2._Name != value._Name)
			{
				OnScreenTagChanging("sText2");
				m_sText2 = value;
				OnScreenTagChanged("sText2");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper sText3
    {
        get
        {
            return m_sText3;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_sText3._Name != value._Name)
			{
				OnScreenTagChanging("sText3");
				m_sText3 = value;
				OnScreenTagChanged("sText3");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper sText4
    {
        get
        {
            return m_sText4;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_sText4._Name != value._Name)
			{
				OnScreenTagChanging("sText4");
				m_sText4 = value;
				OnScreenTagChanged("sText4");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper iIcon1
    {
        get
        {
            return m_iIcon1;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_iIcon1._Name != value._Name)
			{
				OnScreenTagChanging("iIcon1");
				m_iIcon1 = value;
				OnScreenTagChanged("iIcon1");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper iIcon2
    {
        get
        {
            return m_iIcon2;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_iIcon2._Name != value._Name)
			{
				OnScreenTagChanging("iIcon2");
				m_iIcon2 = value;
				OnScreenTagChanged("iIcon2");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper iIcon3
    {
        get
        {
            return m_iIcon3;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_iIcon3._Name != value._Name)
			{
				OnScreenTagChanging("iIcon3");
				m_iIcon3 = value;
				OnScreenTagChanged("iIcon3");
			}
        }        
    }
    
    private Kernel.Tag.ScriptTagWrapper iBack
    {
        get
        {
            return m_iBack;
        }
        set
        {
			// Same rule as sText1: replaced only when _Name differs, with events around the store.
			if (m_iBack._Name != value._Name)
			{
				OnScreenTagChanging("iBack");
				m_iBack = value;
				OnScreenTagChanged("iBack");
			}
        }        
    }
    
    /// <summary>
    /// Sets the value for a given screen tag variable
    /// </summary>
    public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
    {
        // Upper-casing makes the slot name case-insensitive ("stext1" and "SText1" both match). An
        // unknown name is ignored without error, and a null name throws.
        switch(varName.ToUpper())
        {
			case "STEXT1": sText1 = tag; break;
			case "STEXT2": sText2 = tag; break;
			case "STEXT3": sText3 = tag; break;
			case "STEXT4": sText4 = tag; break;
			case "IICON1": iIcon1 = tag; break;
			case "IICON2": iIcon2 = tag; break;
			case "IICON3": iIcon3 = tag; break;
			case "IBACK": iBack = tag; break;
        }
    }
    
    /// <summary>
    /// Gets the value for a given screen tag variable
    /// </summary>
    public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
    {
        // Matches names like setScreenTag; for an unknown name the switch falls through and the
        // method returns null.
        switch(varName.ToUpper())
        {
			case "STEXT1": return sText1; 
			case "STEXT2": return sText2; 
			case "STEXT3": return sText3; 
			case "STEXT4": return sText4; 
			case "IICON1": return iIcon1; 
			case "IICON2": return iIcon2; 
			case "IICON3": return iIcon3; 
			case "IBACK": return iBack; 
        }
        return null;
    }
    
    /// <summary>
    ///   Returns the current value of an screen tag, given its name
    /// </summary>
    /// <returns>A string with the current value of a tag</returns>
    public object getScreenTagValue(string screenTagExpr)
    {
        try
        {
            // Worked trace: "#sText1.Value" splits into ["#sText1", "Value"]. The "#" is removed
            // from the first part only, giving "sText1". If that slot's _Name is "Area/Tag1", its
            // last '/' segment "Tag1" is kept, and ".Value" is appended to give "Tag1.Value".
            var splittedTag = new[]{screenTagExpr};
            if(screenTagExpr.Contains('.'))
            {
                splittedTag =  screenTagExpr.Split('.');
            }
            // An unknown slot makes getScreenTag return null, and reading _Name then throws; the
            // catch below turns this into a null result.
            string tagName = getScreenTag(splittedTag[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
            if(splittedTag.Length > 1)
            {
                // Starts at 1 because index 0 was replaced by the tag name; the remaining parts
                // are joined back with '.' so member paths keep their dots.
                for(int i = 1; i < splittedTag.Length; i++)
                {
                    tagName += "." + splittedTag[i];
                }
            }
            // The rebuilt path is passed to ScreenTagItem.NormalizeRuntimeCall, and its return
            // value is the result.
            return ScreenTagItem.NormalizeRuntimeCall(tagName);
        }
        catch
        {
        
        }
        // Reached whenever any step above throws, including for a null expression, so callers get
        // null rather than an exception.
        return null;
    }   

    /// <summary>
    /// The Event of TagChanging for instance variables
    /// </summary>
    public event ScreenTagChangingHandler ScreenTagChanging;
    /// <summary>
    /// The mothod to add a handler for the ScreenTagChanging
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        // Removing any earlier registration with the same method and target before adding keeps
        // the handler in the list once, however many times it is registered.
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
    /// The method to remove a handler from the ScreenTagChanging
    /// </summary>
    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
        if(ScreenTagChanging != null)
        {
            // GetInvocationList returns a separate array, so removing entries inside the loop does
            // not disturb the iteration. Matching on Method and Target also removes a handler
            // built as a different delegate instance over the same method and object.
            foreach(System.Delegate i in ScreenTagChanging.GetInvocationList())
            {
                if(i.Method == handler.Method && i.Target == handler.Target)
                {
                    ScreenTagChanging -= (ScreenTagChangingHandler)i;
                }
            }
        }
    }
    private void OnScreenTagChanging(string screenTag)
    {
        // The event field is null when it has no subscribers, so invoking it without this check
        // would throw.
        if(ScreenTagChanging!=null)
        {
            ScreenTagChanging(screenTag);
        }
    }
    
    /// <summary>
    /// The Event of TagChanged for instance variables
    /// </summary>
    public event ScreenTagChangedHandler ScreenTagChanged;
    /// <summary>
    /// The mothod to add a handler for the ScreenTagChanged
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
    /// The method to remove a handler from the ScreenTagChanged
    /// </summary>
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
        if(ScreenTagChanged != null)
        {
            // Same removal rule as for ScreenTagChanging: match on Method and Target over a copied
            // invocation list.
            foreach(System.Delegate i in ScreenTagChanged.GetInvocationList())
            {
                if(i.Method == handler.Method && i.Target == handler.Target)
                {
                    ScreenTagChanged -= (ScreenTagChangedHandler)i;
                }
            }
        }
    }
    private void OnScreenTagChanged(string screenTag)
    {
        // Guards the empty-subscriber case exactly as OnScreenTagChanging does.
        if(ScreenTagChanged!=null)
        {
            ScreenTagChanged(screenTag);
        }
    }
    
    
  /// <summary>
  /// Each graphics object is disposed and its field nulled, so a second call skips it. The window
  /// is only dereferenced, not disposed, and because it is static this leaves the window helpers of
  /// every instance without a window.
  /// </summary>
  public void Dispose()
  {
    if(m_Rectangle1 != null)
    {
      m_Rectangle1.Dispose();
      m_Rectangle1 = null;
    }
    if(m_Label1 != null)
    {
      m_Label1.Dispose();
      m_Label1 = null;
    }
    if(m_Image1 != null)
    {
      m_Image1.Dispose();
      m_Image1 = null;
    }
    if(m_Image2 != null)
    {
      m_Image2.Dispose();
      m_Image2 = null;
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
    if(m_Image3 != null)
    {
      m_Image3.Dispose();
      m_Image3 = null;
    }
    if(m_Label4 != null)
    {
      m_Label4.Dispose();
      m_Label4 = null;
    }
    if(m_oWindow != null)
    {
      m_oWindow = null;
    }
  }

    /// <summary>
    /// Returns the iBack slot's current Value. The parameter is not read, and the slot is read at
    /// call time, so after setScreenTag replaces iBack the next call reads the new wrapper.
    /// </summary>
    public object Func____885dd992_002b_4040_ba7c_21ab649531f7(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return iBack.Value;
    }
    /// <summary>
    /// Returns an empty array because this value depends on no tags other than its slot's tag.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetTags885dd992_002b_4040_ba7c_21ab649531f7()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    /// <summary>
    /// Returns the one property the iBack value depends on, taken from whichever wrapper is in the
    /// slot when this is called.
    /// </summary>
    public Kernel.Tag.ITagProperty[] GetScreenTags885dd992_002b_4040_ba7c_21ab649531f7()
    {
        return new Kernel.Tag.ITagProperty[]{iBack.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over sText1.
    /// </summary>
    public object Func____7057e070_4b5f_4254_a56c_b17177850564(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return sText1.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags7057e070_4b5f_4254_a56c_b17177850564()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags7057e070_4b5f_4254_a56c_b17177850564()
    {
        return new Kernel.Tag.ITagProperty[]{sText1.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over iIcon1.
    /// </summary>
    public object Func____7bb33a99_49c5_45a7_bf3d_b06de0c3429b(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return iIcon1.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags7bb33a99_49c5_45a7_bf3d_b06de0c3429b()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags7bb33a99_49c5_45a7_bf3d_b06de0c3429b()
    {
        return new Kernel.Tag.ITagProperty[]{iIcon1.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over iIcon2.
    /// </summary>
    public object Func____706b81a9_c34e_4e32_beaa_79394dbe2d93(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return iIcon2.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags706b81a9_c34e_4e32_beaa_79394dbe2d93()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags706b81a9_c34e_4e32_beaa_79394dbe2d93()
    {
        return new Kernel.Tag.ITagProperty[]{iIcon2.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over sText2.
    /// </summary>
    public object Func____949668f2_52b6_41f7_b446_1f47cc0e38ef(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return sText2.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags949668f2_52b6_41f7_b446_1f47cc0e38ef()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags949668f2_52b6_41f7_b446_1f47cc0e38ef()
    {
        return new Kernel.Tag.ITagProperty[]{sText2.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over sText3.
    /// </summary>
    public object Func____46d17fdc_1f77_45fe_a678_78e74a656486(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return sText3.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags46d17fdc_1f77_45fe_a678_78e74a656486()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags46d17fdc_1f77_45fe_a678_78e74a656486()
    {
        return new Kernel.Tag.ITagProperty[]{sText3.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over iIcon3.
    /// </summary>
    public object Func____7d662903_f3fa_458a_9c64_6c6c177e327d(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return iIcon3.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags7d662903_f3fa_458a_9c64_6c6c177e327d()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags7d662903_f3fa_458a_9c64_6c6c177e327d()
    {
        return new Kernel.Tag.ITagProperty[]{iIcon3.GetSubscribedProperty()};
    }
    
    /// <summary>
    /// Same pattern as the iBack triple, over sText4.
    /// </summary>
    public object Func____1e74450e_dc59_4c38_bac4_4cffd5970ed1(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
        return sText4.Value;
    }
    public Kernel.Tag.ITagProperty[] GetTags1e74450e_dc59_4c38_bac4_4cffd5970ed1()
    {
        return new Kernel.Tag.ITagProperty[]{};
    }
    public Kernel.Tag.ITagProperty[] GetScreenTags1e74450e_dc59_4c38_bac4_4cffd5970ed1()
    {
        return new Kernel.Tag.ITagProperty[]{sText4.GetSubscribedProperty()};
    }
    

/// <summary>
///   Service startup code
/// </summary>
    public void Startup(Kernel.Logic.ILogicalUnit sender)
    {
        // The sender is not read; the only work is passing "Startup" to
        // RunServiceClientHelper.RunServiceClient.
        RunServiceClientHelper.RunServiceClient("Startup");
    }
}
}
