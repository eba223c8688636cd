/*
 * Binds a window and three named graphics when a document is assigned, then resizes Image1 by how
 * far the screen tag fValue sits between its MinValue and MaxValue. On its first run the scaling
 * script stores Image1's starting height in CheckBox1.Text and its width in Label1.Text, and every
 * later run scales from those. fValue can be swapped through setScreenTag, and each swap is
 * wrapped in ScreenTagChanging and ScreenTagChanged events. The Document setter must run before
 * the script or Dispose can use the graphics.
 */
namespace ValroVo.CustomLogic
{
  using System;
  using System.Linq;
  using LanguageEditor;
  using Kernel;
  using Kernel.AppClient;
  using Kernel.Tag;
  using Graphics.Objects.ScriptObjects;
  using Kernel.Logic;
  using Graphics;
  using Kernel.Security;
  
  public class Fire : IDocumentLogic, System.IDisposable
  {
    /// <summary>
    /// Static, so all instances share one window: the latest Document assignment replaces it, and
    /// Dispose on any instance clears it for the others too.
    /// </summary>
    private static IGWindow m_oWindow;
    
    private static bool IsRunningWeb;
    
    private IBitmap m_Image1;
    private ICheckBox m_CheckBox1;
    private ILabel m_Label1;
    
    #region IDocumentLogic Members
    
    public IGDocumentWrapper Document
    {
      set
      {
        // Each lookup is cast directly, so an object of the wrong type throws InvalidCastException
        // here, and a missing one leaves its field null for the script to dereference.
        m_oWindow = value.getWindow();
        this.m_Image1 = ((IBitmap)(value.getScriptGraphicObjectByName("Image1")));
        this.m_CheckBox1 = ((ICheckBox)(value.getScriptGraphicObjectByName("CheckBox1")));
        this.m_Label1 = ((ILabel)(value.getScriptGraphicObjectByName("Label1")));
      }
    }
    
    #endregion
    
    #region SCRIPT WINDOW AREA
    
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
    
    #region SCRIPT GRAPHIC AREA
    
    private IBitmap Image1
    {
      get
      {
        return this.m_Image1;
      }
    }
    
    private ICheckBox CheckBox1
    {
      get
      {
        return this.m_CheckBox1;
      }
    }
    
    private ILabel Label1
    {
      get
      {
        return this.m_Label1;
      }
    }
    
    #endregion
    
    #region SCRIPT SCREEN TAG AREA
    
    private ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;
    
    private ScriptTagWrapper fValue
    {
      get
      {
        return this.m_fValue;
      }
      set
      {
        // Only _Name is compared, so assigning another wrapper with the same name is ignored and
        // raises no events; otherwise Changing fires before the swap and Changed after it.
        if (this.m_fValue._Name != value._Name)
        {
          OnScreenTagChanging("fValue");
          this.m_fValue = value;
          OnScreenTagChanged("fValue");
        }
      }
    }
    
    #endregion
    
    #region IDocumentLogic Members
    
    public void setScreenTag(String varName, ScriptTagWrapper tag)
    {
      // The name match is case-insensitive through ToUpper, and any name other than fValue is
      // silently ignored; getScreenTag returns null for such names.
      if (varName.ToUpper() == "FVALUE")
      {
        fValue = tag;
      }
    }
    
    public ScriptTagWrapper getScreenTag(String varName)
    {
      if (varName.ToUpper() == "FVALUE")
      {
        return fValue;
      }
      return null;
    }
    
    public Object getScreenTagValue(String screenTagExpr)
    {
      try
      {
        // For "#fValue.MinValue" the parts are "#fValue" and "MinValue", '#' is stripped, the
        // tag's _Name "a/b/c" is reduced to "c", and "c.MinValue" is normalized; an unknown tag
        // makes getScreenTag return null, and the resulting exception yields null.
        String[] sParts = new[] { screenTagExpr };
        if (screenTagExpr.Contains('.'))
        {
          sParts = screenTagExpr.Split('.');
        }
        String sName = getScreenTag(sParts[0].Replace('#'.ToString(), "")).
          _Name.Split('/').Last();
        if (sParts.Length > 1)
        {
          for (int i = 1; i < sParts.Length; i++)
          {
            sName += "." + sParts[i];
          }
        }
        return ScreenTagItem.
          NormalizeRuntimeCall(sName);
      }
      catch
      {
      }
      return null;
    }
    
    #endregion
    

    #region IDocumentLogic Members
    
    public event ScreenTagChangingHandler ScreenTagChanging;
    
    /// <summary>
    /// Any existing entry with the same method and target is removed before adding, so repeated
    /// registration leaves the handler in the list once.
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if (this.ScreenTagChanging == null)
      {
        this.ScreenTagChanging += handler;
      }
      else
      {
        this.UnregisterOnScreenTagChanging(handler);
        this.ScreenTagChanging += handler;
      }
    }
    
    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if (this.ScreenTagChanging != null)
      {
        // GetInvocationList returns an array copy, so removing delegates from the event inside
        // this loop does not disturb the iteration.
        foreach (Delegate del in this.ScreenTagChanging.GetInvocationList())
        {
          // Make sure to match both delegate's method name & the class instance 
          // so that we don't inadvertantly remove multiple handlers
          if (del.Method == handler.Method &&
            del.Target == handler.Target)
          {
            this.ScreenTagChanging -= ((ScreenTagChangingHandler)(del));
          }
        }
      }
    }
    
    private void OnScreenTagChanging(String screenTag)
    {
      // An event with no subscribers is null, so invoking it without this check would throw.
      if (this.ScreenTagChanging != null)
      {
        this.ScreenTagChanging(screenTag);
      }
    }
    
    public event ScreenTagChangedHandler ScreenTagChanged;
    
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if (this.ScreenTagChanged == null)
      {
        this.ScreenTagChanged += handler;
      }
      else
      {
        this.UnregisterOnScreenTagChanged(handler);
        this.ScreenTagChanged += handler;
      }
    }
    
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if (this.ScreenTagChanged != null)
      {
        foreach (Delegate del in this.ScreenTagChanged.GetInvocationList())
        {
          // Make sure to match both delegate's method name & the class instance 
          // so that we don't inadvertantly remove multiple handlers
          if (del.Method == handler.Method &&
            del.Target == handler.Target)
          {
            this.ScreenTagChanged -= ((ScreenTagChangedHandler)(del));
          }
        }
      }
    }
    
    private void OnScreenTagChanged(String screenTag)
    {
      if (this.ScreenTagChanged != null)
      {
        this.ScreenTagChanged(screenTag);
      }
    }
    
    #endregion
    
    //
    // Dispose
    // Releases unmanaged resources and performs other cleanup operations
    // before the IDocumentLogic is reclaimed by garbage collection.
    //
    public void Dispose()
    {
      // The null checks make a second Dispose call do nothing; the window is only dropped from the
      // shared field, not closed.
      if (m_Image1 != null)
      {
        this.m_Image1.Dispose();
        this.m_Image1 = null;
      }
      if (m_CheckBox1 != null)
      {
        this.m_CheckBox1.Dispose();
        this.m_CheckBox1 = null;
      }
      if (m_Label1 != null)
      {
        this.m_Label1.Dispose();
        this.m_Label1 = null;
      }
      if (m_oWindow != null)
      {
        m_oWindow = null;
      }
    }
    
    #region SCRIPTS
    
    public /* TAG_0_TRANSLATION_START */void Func____f617f9ba_c905_4816_a1de_5fc0702b9030(ILogicalUnit sender)/* TAG_0_TRANSLATION_END */
    {
      // The unchecked box marks the first run: Image1's current size becomes the baseline, and
      // checking the box keeps later runs from reading an already scaled size.
      if ((CheckBox1.IsChecked == false))
      {
        CheckBox1.Text = Image1.Height.ToString();
        Label1.Text = Image1.Width.ToString();
        CheckBox1.IsChecked = true;
      }
      // rate is (value − min) / (max − min); with min 0, max 200 and value 50 it is 0.25, and a
      // negative rate is made positive.
      var vMin = (((double)(fValue.GetMember(".MinValue").Value)));
      double vDiff = ((double)(fValue.GetMember(".MaxValue").Value)) - vMin;
      double rate = ((double)((fValue.Value - (ScriptVar)vMin) / (ScriptVar)vDiff));
      if ((rate < 0))
      {
        rate = (rate * -1);
      }
      // With a baseline of 400 high by 100 wide and rate 0.25, h is 100 and w is 25; each is
      // raised to at least 1 so the image never reaches zero size.
      int h = Convert.ToInt32((Convert.ToDouble(CheckBox1.Text) * rate));
      int w = Convert.ToInt32((Convert.ToDouble(Label1.Text) * rate));
      if ((h < 1))
      {
        h = 1;
      }
      if ((w < 1))
      {
        w = 1;
      }
      Image1.Height = h;
      Image1.Width = w;
      // Top becomes the baseline height minus the new height (400 − 100 = 300), and Left centers
      // the image in the baseline width ((100 − 25) / 2 = 37.5, which Convert.ToInt32 rounds to
      // the even 38).
      double t = (Convert.ToDouble(CheckBox1.Text) - Image1.Height);
      double l = ((Convert.ToDouble(Label1.Text) - Image1.Width) / 2);
      Image1.Top = Convert.ToInt32(t);
      Image1.Left = Convert.ToInt32(l);
    }
    
    /// <summary>
    /// The scaling script reads no plain tags, so its tag list is empty.
    /// </summary>
    public ITagProperty[] GetTagsf617f9ba_c905_4816_a1de_5fc0702b9030()
    {
      return new ITagProperty[0];
    }
    
    public ITagProperty[] GetScreenTagsf617f9ba_c905_4816_a1de_5fc0702b9030()
    {
      // Lists the same three members the scaling script reads; if a lookup throws, the slots not
      // yet filled stay null in the returned array.
      var runtm = new ITagProperty[3];
      try
      {
        runtm[0] = fValue.GetMember(".MinValue").GetSubscribedProperty();
        runtm[1] = fValue.GetMember(".MaxValue").GetSubscribedProperty();
        runtm[2] = fValue.GetSubscribedProperty();
      }
      catch (System.Exception)
      {
      }
      return runtm;
    }
    
    //
    // Func____c0cc033c_9bae_4fa0_92f9_c81ec88fc48d
    //
    public ITagProperty[] GetTagsc0cc033c_9bae_4fa0_92f9_c81ec88fc48d()
    {
      return new ITagProperty[0];
    }
    
    //
    // Func____c0cc033c_9bae_4fa0_92f9_c81ec88fc48d
    //
    public ITagProperty[] GetScreenTagsc0cc033c_9bae_4fa0_92f9_c81ec88fc48d()
    {
      return new ITagProperty[0];
    }
    
    //
    // Func____c0cc033c_9bae_4fa0_92f9_c81ec88fc48d
    //
    public Object Func____c0cc033c_9bae_4fa0_92f9_c81ec88fc48d(ITagProperty[] Dynamic_Tag_Var_For_Script)
      /* TAG_1_TRANSLATION_START */
{
      // Ignores its argument and returns the language runtime's value for the key "Check Box".
      return LanguageRuntime.GetValue("Check Box");
    }/* TAG_1_TRANSLATION_END */
    
    public /* TAG_0_TRANSLATION_START */void Startup(ILogicalUnit sender)/* TAG_0_TRANSLATION_END */
    {
      // ToString on a string literal returns the same text, so the service client receives
      // "Startup".
      RunServiceClientHelper.RunServiceClient(("Startup").ToString());
    }
    #endregion
    
  }
}
