/*
 * Connects a screen document's window and three named graphic objects to script logic, and holds
 * four screen-tag slots that can be swapped by name at runtime. The Document setter must run
 * first, because it fills the static window reference and the object fields that the window
 * helpers and Dispose use. setScreenTag and getScreenTag map case-insensitive variable names onto
 * the slots. Each slot setter raises ScreenTagChanging, stores the tag, then raises
 * ScreenTagChanged, but only when the tag's _Name differs. Each GUID-suffixed method group returns
 * one slot's current value, together with the tag lists it depends on.
 */
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using System;
using System.Linq;

namespace ValroVo.CustomLogic
{
  public class Dash11 : IDocumentLogic, IDisposable
  {
    /// <summary>
    /// Static, so it is shared by every instance: the most recent Document assignment wins, and
    /// Dispose on any instance clears it for all of them.
    /// </summary>
    private static IGWindow m_oWindow;
    private static bool IsRunningWeb;
    private IRectangle m_Rectangle1;
    private IChart m_BarGraph1;
    private ILabel m_Label1;
    /// <summary>
    /// Slots start as ScriptTagWrapper.Default, so the first assignment raises events only if the
    /// incoming _Name differs from the default's _Name.
    /// </summary>
    private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
    private ScriptTagWrapper m_iValue = ScriptTagWrapper.Default;
    private ScriptTagWrapper m_iBkgColor = ScriptTagWrapper.Default;
    private ScriptTagWrapper m_iValueX = ScriptTagWrapper.Default;

    public IGDocumentWrapper Document
    {
      set
      {
        // The explicit casts throw InvalidCastException if a named object exists but is of another
        // type.
        Dash11.m_oWindow = value.getWindow();
        this.m_Rectangle1 = (IRectangle) value.getScriptGraphicObjectByName("Rectangle1");
        this.m_BarGraph1 = (IChart) value.getScriptGraphicObjectByName("BarGraph1");
        this.m_Label1 = (ILabel) value.getScriptGraphicObjectByName("Label1");
      }
    }

    private static IGWindow Window => Dash11.m_oWindow;

    /// <summary>
    /// These helpers use m_oWindow without a null check, so calling them before Document is set or
    /// after Dispose throws NullReferenceException.
    /// </summary>
    private static double Width
    {
      get => Dash11.m_oWindow.Width;
      set => Dash11.m_oWindow.Width = value;
    }

    private static double Height
    {
      get => Dash11.m_oWindow.Height;
      set => Dash11.m_oWindow.Height = value;
    }

    private static double Left
    {
      get => Dash11.m_oWindow.Left;
      set => Dash11.m_oWindow.Left = value;
    }

    private static double Top
    {
      get => Dash11.m_oWindow.Top;
      set => Dash11.m_oWindow.Top = value;
    }

    private static string Title
    {
      get => Dash11.m_oWindow.Title;
      set => Dash11.m_oWindow.Title = value;
    }

    private static void Maximize() => Dash11.m_oWindow.Maximize();

    private static void Minimize() => Dash11.m_oWindow.Minimize();

    private static void Restore() => Dash11.m_oWindow.Restore();

    private static void Close() => Dash11.m_oWindow.Close();

    private static void Print(string title) => Dash11.m_oWindow.Print(title);

    private IRectangle Rectangle1 => this.m_Rectangle1;

    private IChart BarGraph1 => this.m_BarGraph1;

    private ILabel Label1 => this.m_Label1;

    private ScriptTagWrapper sTitle
    {
      get => this.m_sTitle;
      set
      {
        // Tags are compared by _Name only. If the slot holds a tag named "A/B/Temp", assigning a
        // different wrapper with that same name returns early: no events fire and the old wrapper
        // stays in place.
        if (!(this.m_sTitle._Name != value._Name))
          return;
        this.OnScreenTagChanging(nameof (sTitle));
        this.m_sTitle = value;
        this.OnScreenTagChanged(nameof (sTitle));
      }
    }

    private ScriptTagWrapper iValue
    {
      get => this.m_iValue;
      set
      {
        if (!(this.m_iValue._Name != value._Name))
          return;
        this.OnScreenTagChanging(nameof (iValue));
        this.m_iValue = value;
        this.OnScreenTagChanged(nameof (iValue));
      }
    }

    private ScriptTagWrapper iBkgColor
    {
      get => this.m_iBkgColor;
      set
      {
        if (!(this.m_iBkgColor._Name != value._Name))
          return;
        this.OnScreenTagChanging(nameof (iBkgColor));
        this.m_iBkgColor = value;
        this.OnScreenTagChanged(nameof (iBkgColor));
      }
    }

    private ScriptTagWrapper iValueX
    {
      get => this.m_iValueX;
      set
      {
        if (!(this.m_iValueX._Name != value._Name))
          return;
        this.OnScreenTagChanging(nameof (iValueX));
        this.m_iValueX = value;
        this.OnScreenTagChanged(nameof (iValueX));
      }
    }

    public void setScreenTag(string varName, ScriptTagWrapper tag)
    {
      // ToUpper makes "ivalue" and "IValue" both match. Unknown names are ignored without error,
      // and a null varName throws NullReferenceException.
      string upper = varName.ToUpper();
      switch (upper)
      {
        case "STITLE":
          this.sTitle = tag;
          break;
        case "IVALUE":
          this.iValue = tag;
          break;
        case "IBKGCOLOR":
          this.iBkgColor = tag;
          break;
        case "IVALUEX":
          this.iValueX = tag;
          break;
      }
    }

    public ScriptTagWrapper getScreenTag(string varName)
    {
      switch (varName.ToUpper())
      {
        case "STITLE":
          return this.sTitle;
        case "IVALUE":
          return this.iValue;
        case "IBKGCOLOR":
          return this.iBkgColor;
        case "IVALUEX":
          return this.iValueX;
        default:
          // Unknown names yield null. getScreenTagValue depends on catching the exception that
          // follows when it reads _Name from that null.
          return (ScriptTagWrapper) null;
      }
    }

    public object getScreenTagValue(string screenTagExpr)
    {
      try
      {
        // Example: "#iValue.Quality" splits to ["#iValue","Quality"], and the '#' is stripped to
        // select the iValue slot. If that tag's _Name is "P/L1/Speed", its last '/' segment
        // "Speed" is rejoined as "Speed.Quality" and passed to NormalizeRuntimeCall. Any failure
        // along the way returns null.
        string[] strArray = new string[1]{ screenTagExpr };
        if (screenTagExpr.Contains('.'))
          strArray = screenTagExpr.Split('.');
        string str = this.getScreenTag(strArray[0].Replace('#'.ToString(), ""))._Name.Split('/').Last<string>();
        if (strArray.Length > 1)
        {
          for (int index = 1; index < strArray.Length; ++index)
            str = str + "." + strArray[index];
        }
        return ScreenTagItem.NormalizeRuntimeCall(str);
      }
      catch
      {
      }
      return (object) null;
    }

    public event ScreenTagChangingHandler ScreenTagChanging;

    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      // Any existing subscription with the same method and target is removed before adding, so
      // registering the same handler twice leaves exactly one entry.
      if (this.ScreenTagChanging == null)
        this.ScreenTagChanging += handler;
      else
      {
        this.UnregisterOnScreenTagChanging(handler);
        this.ScreenTagChanging += handler;
      }
    }

    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if (this.ScreenTagChanging == null)
        return;
      foreach (Delegate invocation in this.ScreenTagChanging.GetInvocationList())
      {
        // Matching is by Method and Target rather than by delegate identity, so an equivalent
        // handler created separately is also removed, along with every matching entry in the list.
        if (invocation.Method == ((Delegate) handler).Method && invocation.Target == ((Delegate) handler).Target)
          this.ScreenTagChanging -= (ScreenTagChangingHandler) invocation;
      }
    }

    private void OnScreenTagChanging(string screenTag)
    {
      // Copying the event to a local keeps the null check and the invocation on the same delegate,
      // even if a handler is removed in between.
      ScreenTagChangingHandler tagChangingHandler = this.ScreenTagChanging;
      if (tagChangingHandler == null)
        return;
      tagChangingHandler(screenTag);
    }

    public event ScreenTagChangedHandler ScreenTagChanged;

    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      // Same replace-then-add behaviour as RegisterOnScreenTagChanging, applied to the changed
      // event.
      if (this.ScreenTagChanged == null)
        this.ScreenTagChanged += handler;
      else
      {
        this.UnregisterOnScreenTagChanged(handler);
        this.ScreenTagChanged += handler;
      }
    }

    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if (this.ScreenTagChanged == null)
        return;
      foreach (Delegate invocation in this.ScreenTagChanged.GetInvocationList())
      {
        if (invocation.Method == ((Delegate) handler).Method && invocation.Target == ((Delegate) handler).Target)
          this.ScreenTagChanged -= (ScreenTagChangedHandler) invocation;
      }
    }

    private void OnScreenTagChanged(string screenTag)
    {
      ScreenTagChangedHandler tagChangedHandler = this.ScreenTagChanged;
      if (tagChangedHandler == null)
        return;
      tagChangedHandler(screenTag);
    }

    public void Dispose()
    {
      // Each object is disposed and then nulled, so a second Dispose call skips it. The window is
      // only dereferenced here, not disposed.
      if (this.m_Rectangle1 != null)
      {
        ((IAbstractGObject) this.m_Rectangle1).Dispose();
        this.m_Rectangle1 = (IRectangle) null;
      }
      if (this.m_BarGraph1 != null)
      {
        ((IAbstractGObject) this.m_BarGraph1).Dispose();
        this.m_BarGraph1 = (IChart) null;
      }
      if (this.m_Label1 != null)
      {
        ((IAbstractGObject) this.m_Label1).Dispose();
        this.m_Label1 = (ILabel) null;
      }
      if (Dash11.m_oWindow == null)
        return;
      Dash11.m_oWindow = (IGWindow) null;
    }

    /// <summary>
    /// Returns iBkgColor's current value and ignores the argument array.
    /// </summary>
    public object Func____8dd85c55_0125_4019_a98c_03bd2b33f24d(
      ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return this.iBkgColor.Value;
    }

    public ITagProperty[] GetTags8dd85c55_0125_4019_a98c_03bd2b33f24d()
    {
      // Empty because the function reads no plain tags, only the screen tag listed by the
      // companion method below.
      return new ITagProperty[0];
    }

    public ITagProperty[] GetScreenTags8dd85c55_0125_4019_a98c_03bd2b33f24d()
    {
      // One entry: the subscribed property of the iBkgColor slot as it is when this is called.
      // Reassigning the slot later does not update an array that has already been returned.
      return new ITagProperty[1]
      {
        this.iBkgColor.GetSubscribedProperty()
      };
    }

    public object Func____6a5c6014_e017_4b09_bdda_b11e048721eb(
      ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      // Returns sTitle's current value. As with the iBkgColor group, the argument array is
      // ignored.
      return this.sTitle.Value;
    }

    public ITagProperty[] GetTags6a5c6014_e017_4b09_bdda_b11e048721eb()
    {
      return new ITagProperty[0];
    }

    public ITagProperty[] GetScreenTags6a5c6014_e017_4b09_bdda_b11e048721eb()
    {
      // Lists sTitle's subscribed property, paired with the empty plain-tag list above.
      return new ITagProperty[1]
      {
        this.sTitle.GetSubscribedProperty()
      };
    }

    public void Startup(ILogicalUnit sender)
    {
      // The sender is ignored; the literal "Startup" is passed to
      // RunServiceClientHelper.RunServiceClient.
      RunServiceClientHelper.RunServiceClient("Startup");
    }
  }
}
