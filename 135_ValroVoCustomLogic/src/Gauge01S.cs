/*
 * Script logic behind a gauge screen that binds three screen tags (angle, value and name) and
 * serves their current values to the host through per-event functions. The host sets Document
 * first, which captures the window and four named graphic objects. It then binds tags through
 * setScreenTag, and each rebinding raises ScreenTagChanging before and ScreenTagChanged after the
 * swap. getScreenTagValue rewrites an expression such as "#iAngle.Quality" into a runtime call
 * built from the bound tag's name. Dispose releases the graphics and drops the window reference.
 */
using System;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using System.Linq;

namespace ValroVo.CustomLogic
{
  /// <summary>
  /// Holds per-instance graphic objects and tag bindings, but the window reference is static and
  /// shared across all instances.
  /// </summary>
  public class Gauge01S: IDocumentLogic, IDisposable
  {
    #region  _ScriptFields

    #endregion
    #region  _InitFields

    #endregion

    #region  DynamicallyDefinedFunctions___________________________________________

    #region EventTag__eb214e02_41b3_484c_9d4c_46b95ffa4fbe
    /// <param name="Dynamic_Tag_Var_For_Script">Dynamic Tag Variables For Script</param>
    public object Func____eb214e02_41b3_484c_9d4c_46b95ffa4fbe(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      // The parameter is ignored; the result is read from whichever tag iAngle holds at call time,
      // so a later rebinding changes what this returns.
      return iAngle.Value;
    }


    public ITagProperty[] GetTagseb214e02_41b3_484c_9d4c_46b95ffa4fbe()
    {
      // No fixed tags; the only input of this event function is the screen tag listed by the
      // method below.
      return new ITagProperty[]{};
    } 



    public ITagProperty[] GetScreenTagseb214e02_41b3_484c_9d4c_46b95ffa4fbe()
    {
      // Evaluated on each call, so after setScreenTag rebinds iAngle this returns the new tag's
      // subscribed property, not the old one.
      return new ITagProperty[]{iAngle.GetSubscribedProperty()};
    }
    #endregion


    #region EventTag__9c1ad279_1b84_4772_b8ee_5762ecc09373
    /// <param name="Dynamic_Tag_Var_For_Script">Dynamic Tag Variables For Script</param>
    public object Func____9c1ad279_1b84_4772_b8ee_5762ecc09373(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      // Same pattern as the angle function: reads fValue's current binding and ignores the
      // argument.
      return fValue.Value;
    }


    public ITagProperty[] GetTags9c1ad279_1b84_4772_b8ee_5762ecc09373()
    {
      return new ITagProperty[]{};
    } 



    public ITagProperty[] GetScreenTags9c1ad279_1b84_4772_b8ee_5762ecc09373()
    {
      return new ITagProperty[]{fValue.GetSubscribedProperty()};
    }
    #endregion


    #region EventTag__69d8fee8_4928_423a_9b31_8a4f25fa0c35
    /// <param name="Dynamic_Tag_Var_For_Script">Dynamic Tag Variables For Script</param>
    public object Func____69d8fee8_4928_423a_9b31_8a4f25fa0c35(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      // Same pattern again, reading the tag bound to sName.
      return sName.Value;
    }


    public ITagProperty[] GetTags69d8fee8_4928_423a_9b31_8a4f25fa0c35()
    {
      return new ITagProperty[]{};
    } 



    public ITagProperty[] GetScreenTags69d8fee8_4928_423a_9b31_8a4f25fa0c35()
    {
      return new ITagProperty[]{sName.GetSubscribedProperty()};
    }
    #endregion

    #endregion


    #region  ScriptFunctions_______________________________________________________

    #region  Startup_______________________________________________________________
    public void Startup(Kernel.Logic.ILogicalUnit sender)
    {
      // sender is unused; only the literal "Startup" is passed on.
      RunServiceClientHelper.RunServiceClient("Startup");
    }

    #endregion

    #endregion


    #region  HelperScriptFunctions_________________________________________________
    /// <summary>
    /// Static, so setting Document on any instance replaces the window that every instance's Width,
    /// Close and the other helpers act on, and Dispose on one instance clears it for all.
    /// </summary>
    private static IGWindow m_oWindow;
    private static bool IsRunningWeb;

    /* Document Wrapper */
    public IGDocumentWrapper Document
    {
      // Write-only and must run before the window helpers or graphic-object properties are used,
      // since they are null until then. A name lookup returning null casts to null without error,
      // but an object of another type makes the cast throw.
      set 
      {
        m_oWindow = value.getWindow();
        m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
        m_Bitmap8 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
        m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
        m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
      }
    }

    #region  FunctionalProcedures__________________________________________________

    #region  Window____________________________________________________________________
    /// <summary>
    /// This and the helpers below forward straight to m_oWindow and throw NullReferenceException if
    /// Document was never set or Dispose has run.
    /// </summary>
    private static IGWindow Window
    {
      get { return m_oWindow; }
    }
    #endregion


    #region  Width_______________________________________________________________
    private static double Width
    {
      get { return m_oWindow.Width; }
      set { m_oWindow.Width = value; }
    }

    #endregion


    #region  Height_______________________________________________________________
    private static double Height
    {
      get { return m_oWindow.Height; }
      set { m_oWindow.Height = value; }
    }

    #endregion


    #region  Left_________________________________________________________________
    private static double Left
    {
      get { return m_oWindow.Left; }
      set { m_oWindow.Left = value;}
    }
    #endregion


    #region  Top__________________________________________________________________

    private static double Top
    {
      get { return m_oWindow.Top; }
      set { m_oWindow.Top = value; }

    }

    #endregion


    #region  Title________________________________________________________________
    private static string Title
    {
      get { return m_oWindow.Title; }

      set { m_oWindow.Title = value; }
    }

    #endregion


    #region  Maximize_____________________________________________________________
    private static void Maximize()
    {
      m_oWindow.Maximize();
    }

    #endregion


    #region  Minimize_____________________________________________________________
    private static void Minimize()
    {
      m_oWindow.Minimize();
    }
     
    #endregion


    #region  Restore______________________________________________________________
    private static void Restore()
    {
      m_oWindow.Restore();
    }
     
    #endregion


    #region  Close________________________________________________________________
    private static void Close()
    {
      m_oWindow.Close();
    }
     
    #endregion


    #region  Print________________________________________________________________
    private static void Print(string title)
    {
      m_oWindow.Print(title);
    }

    #endregion

    #endregion


    #region  Graphic Objects ...........................................
    private IBitmap m_Bitmap7;
    private IBitmap Bitmap7
    {
      get { return m_Bitmap7; }
    }
    private IBitmap m_Bitmap8;
    private IBitmap Bitmap8
    {
      get { return m_Bitmap8; }
    }
    private ILabel m_Label4;
    private ILabel Label4
    {
      get { return m_Label4; }
    }
    private ILabel m_Label5;
    private ILabel Label5
    {
      get { return m_Label5; }
    }

    #endregion 	

    #region  Define Variable With Tag _______________________________________________

    /// <summary>
    /// Starts as the Default wrapper until the host binds a real tag through setScreenTag.
    /// </summary>
    private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;

    private ScriptTagWrapper fValue
    {
      get
      {      
        return m_fValue;
      }

      set
      {
      // Equality is by _Name only: assigning a different wrapper whose name matches the current
      // one is ignored and raises no events.
      if(m_fValue._Name != value._Name)
      {
        OnScreenTagChanging("fValue");
        m_fValue = value;
        OnScreenTagChanged("fValue");
      }
      }
    }


    private ScriptTagWrapper m_sName = ScriptTagWrapper.Default;

    private ScriptTagWrapper sName
    {
      get
      {      
        return m_sName;
      }

      set
      {
      if(m_sName._Name != value._Name)
      {
        OnScreenTagChanging("sName");
        m_sName = value;
        OnScreenTagChanged("sName");
      }
      }
    }


    private ScriptTagWrapper m_iAngle = ScriptTagWrapper.Default;

    private ScriptTagWrapper iAngle
    {
      get
      {      
        return m_iAngle;
      }

      set
      {
      if(m_iAngle._Name != value._Name)
      {
        OnScreenTagChanging("iAngle");
        m_iAngle = value;
        OnScreenTagChanged("iAngle");
      }
      }
    }

    #endregion


    #region ScreenTag Logic
    public void setScreenTag(string varName, ScriptTagWrapper tag)
    {
      // ToUpper makes the match case-insensitive, so "fvalue" and "FValue" both bind fValue;
      // unknown names are silently ignored and a null name throws.
      switch (varName.ToUpper())
      {
        case "FVALUE":
      { 
        fValue = tag;
        break;
      }
      
        case "SNAME":
      { 
        sName = tag;
        break;
      }
      
        case "IANGLE":
      { 
        iAngle = tag;
        break;
      }
      
      }
    }


    public ScriptTagWrapper getScreenTag(string varName)
    {
      switch (varName.ToUpper())
      {
        case "FVALUE":
        {
          return fValue;
        }
      
        case "SNAME":
        {
          return sName;
        }
      
        case "IANGLE":
        {
          return iAngle;
        }
      
      }

      // Unknown names yield null, which makes getScreenTagValue fail on ._Name and return null
      // from its catch.
      return null;
    }


    public object getScreenTagValue(string screenTagExpr)
    {
      try
      {
        // Example: "#iAngle.Quality" with iAngle bound to a tag named "Area/Gauge/Angle" splits
        // into ["#iAngle","Quality"], strips '#' to "iAngle", takes the last '/' segment "Angle",
        // and passes "Angle.Quality" on.
        string[] exprSplitted = new string[] { screenTagExpr };

      
        if (screenTagExpr.Contains('.'))
        {
          exprSplitted = screenTagExpr.Split('.');
        }

      
        // Replace removes every '#' in the first segment, not only a leading one.
        string strNormalizedRunTimeCall = getScreenTag(
          exprSplitted[0].Replace('#'.ToString(), "")
        )._Name.Split('/').Last();

      
        if (exprSplitted.Length > 1)
        {
          for (int i = 1; i < exprSplitted.Length; i++)
          {
            // Re-joins the remaining segments with dots after the tag's short name, so deeper
            // paths like "a.b.c" keep all parts.
            strNormalizedRunTimeCall += "." + exprSplitted[i];
          }
        }
      
        return ScreenTagItem.NormalizeRuntimeCall(strNormalizedRunTimeCall);
      }
      catch
      {
      }

      // Any exception from lookup, splitting or normalization ends here, so callers get null both
      // for failure and for a genuine null result.
      return null;
    }
    #endregion


    #region ScreenTags Changing Event
    public event ScreenTagChangingHandler ScreenTagChanging;

    /// <summary>
    /// Removes any existing subscription with the same method and target before adding, so
    /// registering one handler twice still leaves a single subscription.
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if(this.ScreenTagChanging == null)
      {
        this.ScreenTagChanging += handler;
      }
      else
      {
        UnregisterOnScreenTagChanging(handler);
        this.ScreenTagChanging += handler;
      }
    }


    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if(this.ScreenTagChanging != null)
      {
        // GetInvocationList returns a copied array, so removing delegates from the event inside
        // this loop is safe; every entry matching method and target is removed.
        foreach (Delegate listEvent in ScreenTagChanging.GetInvocationList())
        {
         		
          if (listEvent.Method == handler.Method && listEvent.Target == handler.Target)
          {
            this.ScreenTagChanging -= (ScreenTagChangingHandler)listEvent;
          }
        }
      }
    }

    private void OnScreenTagChanging(string screenTag)
    {
     		
      // Raised before the backing field changes, so handlers that call getScreenTag still see the
      // old binding.
      if (ScreenTagChanging != null)
      {
        this.ScreenTagChanging(screenTag);
      }
    }
    #endregion


    #region ScreenTags Changed Event
    public event ScreenTagChangedHandler ScreenTagChanged;

    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if(this.ScreenTagChanged == null)
      {
        this.ScreenTagChanged += handler;
      }
      else
      {
        UnregisterOnScreenTagChanged(handler);
        this.ScreenTagChanged += handler;
      }
    }


    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if(this.ScreenTagChanged != null)
      {
        foreach (Delegate listEvent in ScreenTagChanged.GetInvocationList())
        {
         		
          if (listEvent.Method == handler.Method && listEvent.Target == handler.Target)
          {
            this.ScreenTagChanged -= (ScreenTagChangedHandler)listEvent;
          }
        }
      }
    }

    private void OnScreenTagChanged(string screenTag)
    {
     		
      if (ScreenTagChanged != null)
      {
        // Raised after the backing field changes, so handlers see the new binding.
        this.ScreenTagChanged(screenTag);
      }
    }
    #endregion


    #region IDisposable Members
    /// <summary>
    /// Nulls each graphic object after disposing it, so calling Dispose again does nothing more;
    /// the window is only released, not closed, and tag bindings and event subscriptions are left
    /// as they are.
    /// </summary>
    public void Dispose()
    {
      if( m_Bitmap7 != null)
      {
        m_Bitmap7.Dispose();
        m_Bitmap7 = null;
      }
      if( m_Bitmap8 != null)
      {
        m_Bitmap8.Dispose();
        m_Bitmap8 = null;
      }
      if( m_Label4 != null)
      {
        m_Label4.Dispose();
        m_Label4 = null;
      }
      if( m_Label5 != null)
      {
        m_Label5.Dispose();
        m_Label5 = null;
      }
      if( m_oWindow != null)
      {
        m_oWindow = null;
      }
    }
    #endregion

    #endregion
}
}
