/*
 * Binds the screen's named graphic objects to typed fields and provides the script logic the
 * viewer runs for that screen. Setting Document caches the window and looks up every control by
 * name. The private wrapper properties and the event handlers then read those cached fields, and
 * Dispose releases and clears them, so Document must be set before any handler or window helper
 * runs. Tag logic comes in method pairs that share a suffix: a GetTags method marked
 * RequiredTagList lists the tags, and a Func____ method returns the value of the first tag it is
 * given. OnOpen resets a float tag to 0, and OnWhile adds 3 to it while a bool tag is true.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
  /// <summary>
  /// Implements IDocumentLogic for one screen. The window field is static while the control fields
  /// belong to the instance, so several instances share one window but each keeps its own controls.
  /// </summary>
  public class ScrBasicObjects : IDocumentLogic
  {
    #region Script Code

    #region  Private Variables

    /// <summary>
    /// Static, so it is shared by every instance of this class. The most recent Document assignment
    /// on any instance replaces it, and Dispose on any instance clears it for all of them.
    /// </summary>
    private static IGWindow m_oWindow = null;

    static bool IsRunningWeb = false;

    /// <summary>
    /// Each control field stays null until the Document setter fills it, and Dispose sets it back
    /// to null. Handlers that run before the setter or after Dispose get a NullReferenceException
    /// when they use the control.
    /// </summary>
    private IGroupbox m_GroupBox4 = null;
    private IGroupbox m_GroupBox6 = null;
    private IGroupbox m_GroupBox1 = null;
    private IButton m_Button1 = null;
    private ILabel m_Label1 = null;
    private IButton m_Button2 = null;
    private IButton m_Button3 = null;
    private ILabel m_Label2 = null;
    private ILabel m_Label3 = null;
    private IButton m_Button4 = null;
    private IButton m_Button5 = null;
    private IRectangle m_Rectangle1 = null;
    private IButton m_Button6 = null;
    private IButton m_Button7 = null;
    private IButton m_Button8 = null;
    private IButton m_Button9 = null;
    private IButton m_Button10 = null;
    private IButton m_Button11 = null;
    private IButton m_Button12 = null;
    private IButton m_Button13 = null;
    private IButton m_Button14 = null;
    private IButton m_Button15 = null;
    private IButton m_Button16 = null;
    private IButton m_Button17 = null;
    private IButton m_Button18 = null;
    private IButton m_Button19 = null;
    private IButton m_Button20 = null;
    private IButton m_Button21 = null;
    private ILabel m_Label9 = null;
    private IGroupbox m_GroupBox8 = null;
    private IGroupbox m_GroupBox5 = null;
    private IComboBox m_ComboBox1 = null;
    private ILabel m_Label4 = null;
    private ILabel m_Label8 = null;
    private IGroupbox m_GroupBox7 = null;
    private IBitmap m_Bitmap1 = null;
    private IBitmap m_Bitmap2 = null;
    private IRadioButton m_RadioButton1 = null;
    private IRadioButton m_RadioButton2 = null;
    private IRadioButton m_RadioButton3 = null;
    private ICheckBox m_CheckBox1 = null;
    private ICheckBox m_CheckBox2 = null;
    private IBitmap m_Bitmap3 = null;
    private IGroupbox m_GroupBox2 = null;
    private ISymbol m_Symbol1 = null;
    private ISymbol m_Symbol2 = null;
    private ISymbol m_Symbol4 = null;
    private ILabel m_Label7 = null;
    private IGroupbox m_GroupBox9 = null;
    private ITextBox m_TextBox1 = null;
    private ILabel m_Label10 = null;
    private IGroupbox m_GroupBox3 = null;
    private ILabel m_Label5 = null;
    private ILabel m_Label6 = null;
    private ILabel m_Label11 = null;
    private ISymbol m_Symbol3 = null;

    #endregion

    #region P/I Properties

    /// <summary>
    /// Gets/Sets the Document attribute
    /// </summary>
    public IGDocumentWrapper Document
    {
      // Write-only. It gets the window and then resolves each control by the name string written
      // next to it. The names must match the objects on the screen exactly.
      set
      {
        // If value is null, this first dereference throws before any field is assigned, so every
        // control field keeps its previous content.
        m_oWindow = value.getWindow();


        // Each direct cast throws InvalidCastException if the object with that name has a
        // different type. That aborts the remaining lookups and leaves the later fields as they
        // were. A null result passes the cast and simply leaves that field null.
        this.m_GroupBox4 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox4");
        this.m_GroupBox6 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox6");
        this.m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox1");
        this.m_Button1 = (IButton)value.getScriptGraphicObjectByName(@"Button1");
        this.m_Label1 = (ILabel)value.getScriptGraphicObjectByName(@"Label1");
        this.m_Button2 = (IButton)value.getScriptGraphicObjectByName(@"Button2");
        this.m_Button3 = (IButton)value.getScriptGraphicObjectByName(@"Button3");
        this.m_Label2 = (ILabel)value.getScriptGraphicObjectByName(@"Label2");
        this.m_Label3 = (ILabel)value.getScriptGraphicObjectByName(@"Label3");
        this.m_Button4 = (IButton)value.getScriptGraphicObjectByName(@"Button4");
        this.m_Button5 = (IButton)value.getScriptGraphicObjectByName(@"Button5");
        this.m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName(@"Rectangle1");
        this.m_Button6 = (IButton)value.getScriptGraphicObjectByName(@"Button6");
        this.m_Button7 = (IButton)value.getScriptGraphicObjectByName(@"Button7");
        this.m_Button8 = (IButton)value.getScriptGraphicObjectByName(@"Button8");
        this.m_Button9 = (IButton)value.getScriptGraphicObjectByName(@"Button9");
        this.m_Button10 = (IButton)value.getScriptGraphicObjectByName(@"Button10");
        this.m_Button11 = (IButton)value.getScriptGraphicObjectByName(@"Button11");
        this.m_Button12 = (IButton)value.getScriptGraphicObjectByName(@"Button12");
        this.m_Button13 = (IButton)value.getScriptGraphicObjectByName(@"Button13");
        this.m_Button14 = (IButton)value.getScriptGraphicObjectByName(@"Button14");
        this.m_Button15 = (IButton)value.getScriptGraphicObjectByName(@"Button15");
        this.m_Button16 = (IButton)value.getScriptGraphicObjectByName(@"Button16");
        this.m_Button17 = (IButton)value.getScriptGraphicObjectByName(@"Button17");
        this.m_Button18 = (IButton)value.getScriptGraphicObjectByName(@"Button18");
        this.m_Button19 = (IButton)value.getScriptGraphicObjectByName(@"Button19");
        this.m_Button20 = (IButton)value.getScriptGraphicObjectByName(@"Button20");
        this.m_Button21 = (IButton)value.getScriptGraphicObjectByName(@"Button21");
        this.m_Label9 = (ILabel)value.getScriptGraphicObjectByName(@"Label9");
        this.m_GroupBox8 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox8");
        this.m_GroupBox5 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox5");
        this.m_ComboBox1 = (IComboBox)value.getScriptGraphicObjectByName(@"ComboBox1");
        this.m_Label4 = (ILabel)value.getScriptGraphicObjectByName(@"Label4");
        this.m_Label8 = (ILabel)value.getScriptGraphicObjectByName(@"Label8");
        this.m_GroupBox7 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox7");
        this.m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName(@"Bitmap1");
        this.m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName(@"Bitmap2");
        this.m_RadioButton1 = (IRadioButton)value.getScriptGraphicObjectByName(@"RadioButton1");
        this.m_RadioButton2 = (IRadioButton)value.getScriptGraphicObjectByName(@"RadioButton2");
        this.m_RadioButton3 = (IRadioButton)value.getScriptGraphicObjectByName(@"RadioButton3");
        this.m_CheckBox1 = (ICheckBox)value.getScriptGraphicObjectByName(@"CheckBox1");
        this.m_CheckBox2 = (ICheckBox)value.getScriptGraphicObjectByName(@"CheckBox2");
        this.m_Bitmap3 = (IBitmap)value.getScriptGraphicObjectByName(@"Bitmap3");
        this.m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox2");
        this.m_Symbol1 = (ISymbol)value.getScriptGraphicObjectByName(@"Symbol1");
        this.m_Symbol2 = (ISymbol)value.getScriptGraphicObjectByName(@"Symbol2");
        this.m_Symbol4 = (ISymbol)value.getScriptGraphicObjectByName(@"Symbol4");
        this.m_Label7 = (ILabel)value.getScriptGraphicObjectByName(@"Label7");
        this.m_GroupBox9 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox9");
        this.m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName(@"TextBox1");
        this.m_Label10 = (ILabel)value.getScriptGraphicObjectByName(@"Label10");
        this.m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName(@"GroupBox3");
        this.m_Label5 = (ILabel)value.getScriptGraphicObjectByName(@"Label5");
        this.m_Label6 = (ILabel)value.getScriptGraphicObjectByName(@"Label6");
        this.m_Label11 = (ILabel)value.getScriptGraphicObjectByName(@"Label11");
        this.m_Symbol3 = (ISymbol)value.getScriptGraphicObjectByName(@"Symbol3");

      }
    }
    #endregion

    #region BasicClassMembers

    /// <summary>
    /// Gets the Window attribute
    /// </summary>
    private static IGWindow Window
    {
      // Returns the shared static window. This is null before any Document assignment and after
      // Dispose.
      get
      {
        return m_oWindow;
      }
    }

    /// <summary>
    /// Width, Height, Left, Top and Title read and write straight through to the cached window
    /// without a null check, so they throw NullReferenceException when no window is cached.
    /// </summary>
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
    /// Maximize, Minimize, Restore and Close forward to the cached window with no guard, so they
    /// carry the same precondition that Document has been set.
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

    /// <summary>
    /// Passes the title unchanged to the window's own Print call and adds no formatting or
    /// validation of its own.
    /// </summary>
    private static void Print(string title)
    {
      m_oWindow.Print(title);
    }

    /// <summary>
    /// Forwards the printer name unchanged. Choosing and checking the printer is left entirely to
    /// the window implementation.
    /// </summary>
    private static void PrintTo(string printerName)
    {
      m_oWindow.PrintTo(printerName);
    }

    /// <summary>
    /// Read-only wrappers for the fields the Document setter caches. They add no lookup or
    /// fallback, so they return null whenever the field is null.
    /// </summary>
    private IGroupbox GroupBox4
    {
      get
      {
        return m_GroupBox4;
      }
    }

    private IGroupbox GroupBox6
    {
      get
      {
        return m_GroupBox6;
      }
    }

    private IGroupbox GroupBox1
    {
      get
      {
        return m_GroupBox1;
      }
    }

    private IButton Button1
    {
      get
      {
        return m_Button1;
      }
    }

    private ILabel Label1
    {
      get
      {
        return m_Label1;
      }
    }

    private IButton Button2
    {
      get
      {
        return m_Button2;
      }
    }

    private IButton Button3
    {
      get
      {
        return m_Button3;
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

    private IButton Button4
    {
      get
      {
        return m_Button4;
      }
    }

    private IButton Button5
    {
      get
      {
        return m_Button5;
      }
    }

    private IRectangle Rectangle1
    {
      get
      {
        return m_Rectangle1;
      }
    }

    private IButton Button6
    {
      get
      {
        return m_Button6;
      }
    }

    private IButton Button7
    {
      get
      {
        return m_Button7;
      }
    }

    private IButton Button8
    {
      get
      {
        return m_Button8;
      }
    }

    private IButton Button9
    {
      get
      {
        return m_Button9;
      }
    }

    private IButton Button10
    {
      get
      {
        return m_Button10;
      }
    }

    private IButton Button11
    {
      get
      {
        return m_Button11;
      }
    }

    private IButton Button12
    {
      get
      {
        return m_Button12;
      }
    }

    private IButton Button13
    {
      get
      {
        return m_Button13;
      }
    }

    private IButton Button14
    {
      get
      {
        return m_Button14;
      }
    }

    private IButton Button15
    {
      get
      {
        return m_Button15;
      }
    }

    private IButton Button16
    {
      get
      {
        return m_Button16;
      }
    }

    private IButton Button17
    {
      get
      {
        return m_Button17;
      }
    }

    private IButton Button18
    {
      get
      {
        return m_Button18;
      }
    }

    private IButton Button19
    {
      get
      {
        return m_Button19;
      }
    }

    private IButton Button20
    {
      get
      {
        return m_Button20;
      }
    }

    private IButton Button21
    {
      get
      {
        return m_Button21;
      }
    }

    private ILabel Label9
    {
      get
      {
        return m_Label9;
      }
    }

    private IGroupbox GroupBox8
    {
      get
      {
        return m_GroupBox8;
      }
    }

    private IGroupbox GroupBox5
    {
      get
      {
        return m_GroupBox5;
      }
    }

    private IComboBox ComboBox1
    {
      get
      {
        return m_ComboBox1;
      }
    }

    private ILabel Label4
    {
      get
      {
        return m_Label4;
      }
    }

    private ILabel Label8
    {
      get
      {
        return m_Label8;
      }
    }

    private IGroupbox GroupBox7
    {
      get
      {
        return m_GroupBox7;
      }
    }

    private IBitmap Bitmap1
    {
      get
      {
        return m_Bitmap1;
      }
    }

    private IBitmap Bitmap2
    {
      get
      {
        return m_Bitmap2;
      }
    }

    private IRadioButton RadioButton1
    {
      get
      {
        return m_RadioButton1;
      }
    }

    private IRadioButton RadioButton2
    {
      get
      {
        return m_RadioButton2;
      }
    }

    private IRadioButton RadioButton3
    {
      get
      {
        return m_RadioButton3;
      }
    }

    private ICheckBox CheckBox1
    {
      get
      {
        return m_CheckBox1;
      }
    }

    private ICheckBox CheckBox2
    {
      get
      {
        return m_CheckBox2;
      }
    }

    private IBitmap Bitmap3
    {
      get
      {
        return m_Bitmap3;
      }
    }

    private IGroupbox GroupBox2
    {
      get
      {
        return m_GroupBox2;
      }
    }

    private ISymbol Symbol1
    {
      get
      {
        return m_Symbol1;
      }
    }

    private ISymbol Symbol2
    {
      get
      {
        return m_Symbol2;
      }
    }

    private ISymbol Symbol4
    {
      get
      {
        return m_Symbol4;
      }
    }

    private ILabel Label7
    {
      get
      {
        return m_Label7;
      }
    }

    private IGroupbox GroupBox9
    {
      get
      {
        return m_GroupBox9;
      }
    }

    private ITextBox TextBox1
    {
      get
      {
        return m_TextBox1;
      }
    }

    private ILabel Label10
    {
      get
      {
        return m_Label10;
      }
    }

    private IGroupbox GroupBox3
    {
      get
      {
        return m_GroupBox3;
      }
    }

    private ILabel Label5
    {
      get
      {
        return m_Label5;
      }
    }

    private ILabel Label6
    {
      get
      {
        return m_Label6;
      }
    }

    private ILabel Label11
    {
      get
      {
        return m_Label11;
      }
    }

    private ISymbol Symbol3
    {
      get
      {
        return m_Symbol3;
      }
    }

    #endregion

    #region Tag and ScreenTag Management

    /// <summary>
    /// Defines a dynamic document variable (Local)
    /// </summary>
    public void setScreenTag(string varName, ScriptTagWrapper tag)
    {

    }

    /// <summary>
    /// Gets a dynamic document variable (Local)
    /// </summary>
    public ScriptTagWrapper getScreenTag(string varName)
    {
      // Returns null for every name, and setScreenTag stores nothing. Any caller that dereferences
      // this result must be ready for null.
      return null;
    }

    /// <summary>
    /// Gets the screen tag value from Tag Manager
    /// 
    /// Note: If variable is picked File:/name_of_screen.shh#var_name<br />
    /// Replace it with getScreenTag("var_name") to improve performance
    /// </summary>
    /// <param name="screenTagExpr">Screen tag expression</param>
    /// <returns>Screen tag value</returns>
    public object getScreenTagValue(string screenTagExpr)
    {
      // Any exception inside the block, including a null dereference or a failed lookup, is
      // swallowed and turns into a null result.
      try
      {
        // Starts with the whole expression as the only part, so an expression without a dot skips
        // the split and is looked up as a single name.
        string[] screenTagParts = new string[] { screenTagExpr };

        if (screenTagExpr.Contains('.'))
        {
          // Example: "#Pump.Speed.Max" splits into "#Pump", "Speed" and "Max". Only the first part
          // is looked up, and the rest are member names appended later.
          screenTagParts = screenTagExpr.Split('.');
        }
        // Removes '#' only from the first part before the lookup. The lookup result's _Name is
        // read directly, so a null lookup throws here and the catch returns null.
        string varName = getScreenTag(screenTagParts[0].Replace("#", ""))._Name;

        // A null or empty registered name ends the call early with null, and NormalizeRuntimeCall
        // is never reached.
        if (string.IsNullOrEmpty(varName))
        {
          return null;
        }

        // Keeps only the text after the last '/'. For example, a name "a/b/Pump" becomes "Pump",
        // and a name with no '/' is kept whole.
        varName = varName.Split('/').Last();

        // Re-attaches the member parts with dots, in their original order. Continuing the example,
        // the result is "Pump.Speed.Max", and a single-part expression stays as just "Pump".
        if (screenTagParts.Length > 1)
        {
          for (int i = 1; i < screenTagParts.Length; i++)
          {
            varName += "." + screenTagParts[i];
          }
        }

        // The rebuilt dotted name goes to ScreenTagItem.NormalizeRuntimeCall, and its result is
        // returned as the screen tag value.
        return ScreenTagItem.NormalizeRuntimeCall(varName);
      }
      catch { }
      return null;
    }

    #region ScreenTagChanging Event Handler
    /// <summary>
    /// Event is raised when screen tag is changing
    /// </summary>
    public event ScreenTagChangingHandler ScreenTagChanging;

    /// <summary>
    /// Register on ScreenTagChanging event
    /// </summary>
    public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      // With no subscribers yet there is nothing to deduplicate, so the handler is added directly.
      if (ScreenTagChanging == null)
        ScreenTagChanging += handler;
      else
      {
        // Removes any existing copies first, so registering the same handler twice leaves it
        // subscribed once and it runs once per raise, not twice.
        UnregisterOnScreenTagChanging(handler);
        ScreenTagChanging += handler;
      }
    }

    /// <summary>
    /// Unregister from ScreenTagChanging event
    /// </summary>
    public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
    {
      if (ScreenTagChanging != null)
      {
        // GetInvocationList returns an array snapshot, so removing entries inside the loop does
        // not disturb the iteration. Matching on both Method and Target finds a separately created
        // delegate for the same method on the same object, and it removes every such copy.
        foreach (Delegate subscriber in ScreenTagChanging.GetInvocationList())
        {
          if (subscriber.Method == handler.Method && subscriber.Target == handler.Target)
          {
            ScreenTagChanging -= (ScreenTagChangingHandler)subscriber;
          }
        }
      }
    }
    /// <summary>
    /// Raises ScreenTagChanging event
    /// </summary>
    private void OnScreenTagChanging(string screenTag)
    {
      // Raising a null event would throw, so with no subscribers the call does nothing.
      if (ScreenTagChanging != null)
      {
        // Subscribers run in registration order on the calling thread. An exception from one stops
        // the rest and propagates to the caller.
        ScreenTagChanging(screenTag);
      }
    }
    #endregion

    #region ScreenTagChanged Event Handler
    /// <summary>
    /// Event is raised, after screen tag has been changed
    /// </summary>
    public event ScreenTagChangedHandler ScreenTagChanged;

    /// <summary>
    /// Register on ScreenTagChanged event
    /// </summary>
    public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      // Same register-once scheme as for ScreenTagChanging: add directly when empty, otherwise
      // remove matches and add again.
      if (ScreenTagChanged == null)
        ScreenTagChanged += handler;
      else
      {
        UnregisterOnScreenTagChanged(handler);
        ScreenTagChanged += handler;
      }
    }

    /// <summary>
    /// Unregister from ScreenTagChanged event
    /// </summary>
    public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
    {
      if (ScreenTagChanged != null)
      {
        // Iterates a snapshot of the invocation list and removes every delegate whose method and
        // target equal the handler's.
        foreach (Delegate subscriber in ScreenTagChanged.GetInvocationList())
        {
          if (subscriber.Method == handler.Method && subscriber.Target == handler.Target)
          {
            ScreenTagChanged -= (ScreenTagChangedHandler)subscriber;
          }
        }
      }
    }

    /// <summary>
    /// Raises ScreenTagChanged event
    /// </summary>
    private void OnScreenTagChanged(string screenTag)
    {
      // Guarded the same way as OnScreenTagChanging, so raising with no subscribers is a no-op.
      if (ScreenTagChanged != null)
      {
        ScreenTagChanged(screenTag);
      }
    }
    #endregion
    #endregion

    #region IDisposable Members

    /// <summary>
    /// Each control is disposed and then set to null. The null checks make a second Dispose call,
    /// or a Dispose before Document was set, a no-op instead of an exception.
    /// </summary>
    public void Dispose()
    {
      if (m_GroupBox4 != null)
      {
        m_GroupBox4.Dispose();
        m_GroupBox4 = null;
      }
      if (m_GroupBox6 != null)
      {
        m_GroupBox6.Dispose();
        m_GroupBox6 = null;
      }
      if (m_GroupBox1 != null)
      {
        m_GroupBox1.Dispose();
        m_GroupBox1 = null;
      }
      if (m_Button1 != null)
      {
        m_Button1.Dispose();
        m_Button1 = null;
      }
      if (m_Label1 != null)
      {
        m_Label1.Dispose();
        m_Label1 = null;
      }
      if (m_Button2 != null)
      {
        m_Button2.Dispose();
        m_Button2 = null;
      }
      if (m_Button3 != null)
      {
        m_Button3.Dispose();
        m_Button3 = null;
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
      if (m_Button4 != null)
      {
        m_Button4.Dispose();
        m_Button4 = null;
      }
      if (m_Button5 != null)
      {
        m_Button5.Dispose();
        m_Button5 = null;
      }
      if (m_Rectangle1 != null)
      {
        m_Rectangle1.Dispose();
        m_Rectangle1 = null;
      }
      if (m_Button6 != null)
      {
        m_Button6.Dispose();
        m_Button6 = null;
      }
      if (m_Button7 != null)
      {
        m_Button7.Dispose();
        m_Button7 = null;
      }
      if (m_Button8 != null)
      {
        m_Button8.Dispose();
        m_Button8 = null;
      }
      if (m_Button9 != null)
      {
        m_Button9.Dispose();
        m_Button9 = null;
      }
      if (m_Button10 != null)
      {
        m_Button10.Dispose();
        m_Button10 = null;
      }
      if (m_Button11 != null)
      {
        m_Button11.Dispose();
        m_Button11 = null;
      }
      if (m_Button12 != null)
      {
        m_Button12.Dispose();
        m_Button12 = null;
      }
      if (m_Button13 != null)
      {
        m_Button13.Dispose();
        m_Button13 = null;
      }
      if (m_Button14 != null)
      {
        m_Button14.Dispose();
        m_Button14 = null;
      }
      if (m_Button15 != null)
      {
        m_Button15.Dispose();
        m_Button15 = null;
      }
      if (m_Button16 != null)
      {
        m_Button16.Dispose();
        m_Button16 = null;
      }
      if (m_Button17 != null)
      {
        m_Button17.Dispose();
        m_Button17 = null;
      }
      if (m_Button18 != null)
      {
        m_Button18.Dispose();
        m_Button18 = null;
      }
      if (m_Button19 != null)
      {
        m_Button19.Dispose();
        m_Button19 = null;
      }
      if (m_Button20 != null)
      {
        m_Button20.Dispose();
        m_Button20 = null;
      }
      if (m_Button21 != null)
      {
        m_Button21.Dispose();
        m_Button21 = null;
      }
      if (m_Label9 != null)
      {
        m_Label9.Dispose();
        m_Label9 = null;
      }
      if (m_GroupBox8 != null)
      {
        m_GroupBox8.Dispose();
        m_GroupBox8 = null;
      }
      if (m_GroupBox5 != null)
      {
        m_GroupBox5.Dispose();
        m_GroupBox5 = null;
      }
      if (m_ComboBox1 != null)
      {
        m_ComboBox1.Dispose();
        m_ComboBox1 = null;
      }
      if (m_Label4 != null)
      {
        m_Label4.Dispose();
        m_Label4 = null;
      }
      if (m_Label8 != null)
      {
        m_Label8.Dispose();
        m_Label8 = null;
      }
      if (m_GroupBox7 != null)
      {
        m_GroupBox7.Dispose();
        m_GroupBox7 = null;
      }
      if (m_Bitmap1 != null)
      {
        m_Bitmap1.Dispose();
        m_Bitmap1 = null;
      }
      if (m_Bitmap2 != null)
      {
        m_Bitmap2.Dispose();
        m_Bitmap2 = null;
      }
      if (m_RadioButton1 != null)
      {
        m_RadioButton1.Dispose();
        m_RadioButton1 = null;
      }
      if (m_RadioButton2 != null)
      {
        m_RadioButton2.Dispose();
        m_RadioButton2 = null;
      }
      if (m_RadioButton3 != null)
      {
        m_RadioButton3.Dispose();
        m_RadioButton3 = null;
      }
      if (m_CheckBox1 != null)
      {
        m_CheckBox1.Dispose();
        m_CheckBox1 = null;
      }
      if (m_CheckBox2 != null)
      {
        m_CheckBox2.Dispose();
        m_CheckBox2 = null;
      }
      if (m_Bitmap3 != null)
      {
        m_Bitmap3.Dispose();
        m_Bitmap3 = null;
      }
      if (m_GroupBox2 != null)
      {
        m_GroupBox2.Dispose();
        m_GroupBox2 = null;
      }
      if (m_Symbol1 != null)
      {
        m_Symbol1.Dispose();
        m_Symbol1 = null;
      }
      if (m_Symbol2 != null)
      {
        m_Symbol2.Dispose();
        m_Symbol2 = null;
      }
      if (m_Symbol4 != null)
      {
        m_Symbol4.Dispose();
        m_Symbol4 = null;
      }
      if (m_Label7 != null)
      {
        m_Label7.Dispose();
        m_Label7 = null;
      }
      if (m_GroupBox9 != null)
      {
        m_GroupBox9.Dispose();
        m_GroupBox9 = null;
      }
      if (m_TextBox1 != null)
      {
        m_TextBox1.Dispose();
        m_TextBox1 = null;
      }
      if (m_Label10 != null)
      {
        m_Label10.Dispose();
        m_Label10 = null;
      }
      if (m_GroupBox3 != null)
      {
        m_GroupBox3.Dispose();
        m_GroupBox3 = null;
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
      if (m_Label11 != null)
      {
        m_Label11.Dispose();
        m_Label11 = null;
      }
      if (m_Symbol3 != null)
      {
        m_Symbol3.Dispose();
        m_Symbol3 = null;
      }
      // The window is only dropped, not disposed. Because the field is static, this also clears
      // the window for any other instance of this class.
      if (m_oWindow != null)
      {
        m_oWindow = null;
      }
    }

    #endregion

    #region Event Procedures

    #region Document Open Logic

    /// <summary>
    ///  OnOpen is executed, once when the screen is opened
    /// </summary>
    /// <param name="sender">Optional variable, if the method is called from an method event</param>
    public void OnOpen(ILogicalUnit sender)
    {
      // Resets tag VT_FLOAT[9];0 to 0 each time the screen opens, so the counter that OnWhile
      // increments starts from 0.
      ViewerTagManager.GetTagProperty("VT_FLOAT[9];0", true).ValueScript = 0;
    }

    /// <summary>
    /// Declares the single tag that OnOpen uses. If the lookup throws, the catch returns a
    /// one-element array whose entry is null instead of failing.
    /// </summary>
    [RequiredTagList()]
    public ITagProperty[] GetTags9dfd9862_c18d_497f_b725_2cf3a672641a()
    {
      ITagProperty[] returnTags = new ITagProperty[1];
      try {
        returnTags[0] = ViewerTagManager.GetTagProperty("VT_FLOAT[9];0", true);
      }
      catch{}
      return returnTags;
    }

    /// <summary>
    /// The open logic uses no screen-local tags, so it returns an empty array rather than null.
    /// </summary>
    public ITagProperty[] GetScreenTags9dfd9862_c18d_497f_b725_2cf3a672641a()
    {
      return new ITagProperty[] {};
    }


    #endregion

    #region DocumentWhile Logic
    /// <summary>
    /// Runs repeatedly while the screen is open. It changes the float tag only when tag
    /// VT_BOOL[0];0 reads as true.
    /// </summary>
    public void OnWhile(ILogicalUnit sender)
    {
      if((bool)ViewerTagManager.GetTagProperty("VT_BOOL[0];0", true).ValueScript)
      {
        // Reads and writes the same tag, so each qualifying pass adds 3. After OnOpen, three
        // passes with the bool true give 0, then 3, 6 and 9, and passes with it false leave the
        // value unchanged.
        ViewerTagManager.GetTagProperty("VT_FLOAT[9];0", true).ValueScript
        = (ViewerTagManager.GetTagProperty("VT_FLOAT[9];0", true).ValueScript + 3);
      }
    }

    /// <summary>
    /// Lists both tags that OnWhile reads. If the first lookup throws, the second is never tried
    /// and both entries stay null. If only the second throws, the first entry is kept.
    /// </summary>
    [RequiredTagList()]
    public ITagProperty[] GetTagsc87de741_1f2e_4dfa_93c1_faf9db108e9d()
    {
      ITagProperty[] returnTags = new ITagProperty[2];
      try {
        returnTags[0] = ViewerTagManager.GetTagProperty("VT_BOOL[0];0", true);
        returnTags[1] = ViewerTagManager.GetTagProperty("VT_FLOAT[9];0", true);
      }
      catch{}
      return returnTags;
    }

    /// <summary>
    /// OnWhile uses no screen-local tags, so it returns an empty array.
    /// </summary>
    public ITagProperty[] GetScreenTagsc87de741_1f2e_4dfa_93c1_faf9db108e9d()
    {
      return new ITagProperty[] {};
    }

    #endregion

    /// <summary>
    /// OnClose is executed, once when the screen is closed
    /// </summary>
    /// <param name="sender">Optional variable, if the method is called from an method event</param>
    public void OnClose(ILogicalUnit sender)
    {
    }

    #region MouseDialogMode
	/// <summary>
	/// Sets the normal and pressed border thickness of Button2 and Button5 when Button1 is
	/// released. Button2 gets 2,2,5,5 normally and a uniform 4 when pressed, and Button5 gets
	/// 2,2,4,4 and a uniform 3.
	/// </summary>
	public void Button1_MouseUp(ILogicalUnit sender)
		{
Button2.ChangeBorderThickness(2,2,5,5);
Button2.ChangeBorderThicknessPressed(4,4,4,4);
Button5.ChangeBorderThickness(2,2,4,4);
Button5.ChangeBorderThicknessPressed(3,3,3,3);

		}
    #endregion
    #region Change Value Of variables

    #region Object Logic

    /// <summary>
    /// Returns the value of element 0 unchanged. The array must hold at least one element or an
    /// IndexOutOfRangeException is thrown.
    /// </summary>
    public Object Func____14204784_ab3c_4a2d_b822_6944a6b18bee(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    /// <summary>
    /// Lists the one tag, VT_BOOL[1];0. Unlike the OnOpen and OnWhile lists there is no try block,
    /// so a failing lookup propagates to the caller.
    /// </summary>
    [RequiredTagList()]
    public ITagProperty[] GetTags14204784_ab3c_4a2d_b822_6944a6b18bee()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[1];0",true)};
    }

    public ITagProperty[] GetScreenTags14204784_ab3c_4a2d_b822_6944a6b18bee()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Static Text resource 'static_text_162' Logic

    /// <summary>
    /// Builds text from a prefix, the first tag's value and a suffix, with the separators exactly
    /// as written. Casting the literals to ScriptVar makes the joining go through ScriptVar's +
    /// operator instead of plain string concatenation.
    /// </summary>
    public Object Func____e51e66fa_6df8_4960_9c10_7d5e1298aadf(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return ((ScriptVar)"ValroVo " + Dynamic_Tag_Var_For_Script[0].ValueScript + (ScriptVar)"Basic Objects");
    }

    /// <summary>
    /// Supplies the single tag whose value is placed between the two literals. A failing lookup is
    /// not caught.
    /// </summary>
    [RequiredTagList()]
    public ITagProperty[] GetTagse51e66fa_6df8_4960_9c10_7d5e1298aadf()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("ADISRAVALROVOVERSION;0",true)};
    }

    public ITagProperty[] GetScreenTagse51e66fa_6df8_4960_9c10_7d5e1298aadf()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Same pass-through as the other Func____ methods. It returns element 0's value, which comes
    /// from tag VT_BOOL[0];0.
    /// </summary>
    public Object Func____df1c03fe_98f0_417d_b9c9_65d0482f407f(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagsdf1c03fe_98f0_417d_b9c9_65d0482f407f()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[0];0",true)};
    }

    public ITagProperty[] GetScreenTagsdf1c03fe_98f0_417d_b9c9_65d0482f407f()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Pass-through of element 0's value for tag VT_BOOL[1];0. It needs a non-empty array.
    /// </summary>
    public Object Func____f16e2770_d79e_43c6_9f47_87f6ce48105d(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagsf16e2770_d79e_43c6_9f47_87f6ce48105d()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[1];0",true)};
    }

    public ITagProperty[] GetScreenTagsf16e2770_d79e_43c6_9f47_87f6ce48105d()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region ListBox/DropDown changed event
     /// <summary>
     /// Runs on every selection change and overwrites both labels, so they show only the latest
     /// selection.
     /// </summary>
     public void ComboBox1_SelectionChanged(ILogicalUnit sender)
     {
// SelectedIndex is formatted with ToString, so selecting the third entry shows "Selected Index:
// 2", given the usual zero-based index.
Label4.Text = "Selected Index: " + ComboBox1.SelectedIndex.ToString();
// Shows the selected entry's text. SelectedText is dereferenced directly, so it must not be null
// here.
Label8.Text = "Selected Value: " + ComboBox1.SelectedText.ToString();
     }

    #endregion

    #region Object Logic

    /// <summary>
    /// Returns element 0's value. Its paired list asks for tag VT_INT4[9];0, and several later
    /// pairs request the same tag.
    /// </summary>
    public Object Func____0912889b_0b54_4b3f_b6b8_4ed1db5ce61f(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    /// <summary>
    /// A single-tag list with no exception handling. The same tag is requested by several other
    /// GetTags methods in this class.
    /// </summary>
    [RequiredTagList()]
    public ITagProperty[] GetTags0912889b_0b54_4b3f_b6b8_4ed1db5ce61f()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTags0912889b_0b54_4b3f_b6b8_4ed1db5ce61f()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    public Object Func____cf4d3108_11b6_4231_8cc8_ef86e6298053(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagscf4d3108_11b6_4231_8cc8_ef86e6298053()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTagscf4d3108_11b6_4231_8cc8_ef86e6298053()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    public Object Func____8e468d2b_bb55_44b7_89ed_3a35095cc46b(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags8e468d2b_bb55_44b7_89ed_3a35095cc46b()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTags8e468d2b_bb55_44b7_89ed_3a35095cc46b()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Another pass-through of the VT_INT4[9];0 value, with the same non-empty array requirement.
    /// </summary>
    public Object Func____1dec8662_d3e8_43c9_913b_48738125d501(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags1dec8662_d3e8_43c9_913b_48738125d501()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTags1dec8662_d3e8_43c9_913b_48738125d501()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Pass-through of the value of VT_BOOL[0];0, the same tag that enables the increment in
    /// OnWhile.
    /// </summary>
    public Object Func____d604b02c_7eba_4e13_941a_2430d089c9f5(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagsd604b02c_7eba_4e13_941a_2430d089c9f5()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[0];0",true)};
    }

    public ITagProperty[] GetScreenTagsd604b02c_7eba_4e13_941a_2430d089c9f5()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    public Object Func____2e2aa502_d113_4b20_8d93_88b1349efb31(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags2e2aa502_d113_4b20_8d93_88b1349efb31()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTags2e2aa502_d113_4b20_8d93_88b1349efb31()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    public Object Func____d3430d56_474a_4423_bd39_05bcc88d7e02(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagsd3430d56_474a_4423_bd39_05bcc88d7e02()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTagsd3430d56_474a_4423_bd39_05bcc88d7e02()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Pass-through of element 0, backed by tag VT_BOOL[1];0 through its paired list.
    /// </summary>
    public Object Func____976cd62c_1ba4_4489_addb_8631f1cff86b(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags976cd62c_1ba4_4489_addb_8631f1cff86b()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[1];0",true)};
    }

    public ITagProperty[] GetScreenTags976cd62c_1ba4_4489_addb_8631f1cff86b()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    public Object Func____51e959a1_4614_442f_a717_816915c0d9c7(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags51e959a1_4614_442f_a717_816915c0d9c7()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[1];0",true)};
    }

    public ITagProperty[] GetScreenTags51e959a1_4614_442f_a717_816915c0d9c7()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    public Object Func____fda406da_fc99_4b0a_8604_eea06eb1337d(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagsfda406da_fc99_4b0a_8604_eea06eb1337d()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[1];0",true)};
    }

    public ITagProperty[] GetScreenTagsfda406da_fc99_4b0a_8604_eea06eb1337d()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Pass-through of element 0, backed by tag VT_INT4[9];0.
    /// </summary>
    public Object Func____4c3bec55_76ce_470c_887d_c8178f985fca(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags4c3bec55_76ce_470c_887d_c8178f985fca()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_INT4[9];0",true)};
    }

    public ITagProperty[] GetScreenTags4c3bec55_76ce_470c_887d_c8178f985fca()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Returns element 0's value unchanged. Its paired list requests tag DATETIME;0, so the value
    /// passes through without formatting.
    /// </summary>
    public Object Func____4e69643a_a05a_497c_919b_816e76dab984(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    /// <summary>
    /// Requests only DATETIME;0, and a failing lookup is not caught.
    /// </summary>
    [RequiredTagList()]
    public ITagProperty[] GetTags4e69643a_a05a_497c_919b_816e76dab984()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("DATETIME;0",true)};
    }

    public ITagProperty[] GetScreenTags4e69643a_a05a_497c_919b_816e76dab984()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Returns the current value of VT_FLOAT[9];0, the tag that OnOpen resets and OnWhile
    /// increments by 3.
    /// </summary>
    public Object Func____40622a90_20fc_4c44_a5cd_d08379add4d0(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTags40622a90_20fc_4c44_a5cd_d08379add4d0()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_FLOAT[9];0",true)};
    }

    public ITagProperty[] GetScreenTags40622a90_20fc_4c44_a5cd_d08379add4d0()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #region Object Logic

    /// <summary>
    /// Pass-through of element 0, backed by tag VT_BOOL[1];0.
    /// </summary>
    public Object Func____a92bab77_9e16_4dd8_a641_5e6917816562(ITagProperty[] Dynamic_Tag_Var_For_Script)
    {
      return (Dynamic_Tag_Var_For_Script[0].ValueScript);
    }

    [RequiredTagList()]
    public ITagProperty[] GetTagsa92bab77_9e16_4dd8_a641_5e6917816562()
    {
      //Required Tags
      return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_BOOL[1];0",true)};
    }

    public ITagProperty[] GetScreenTagsa92bab77_9e16_4dd8_a641_5e6917816562()
    {
      //Required Screen Tags
      return new ITagProperty[] {};
    }

    #endregion

    #endregion

    #region Global Startup Procedure
    /// <summary>
    /// Passes the fixed name "Startup" to RunServiceClientHelper.RunServiceClient and does not use
    /// the sender argument.
    /// </summary>
    public void Startup(ILogicalUnit sender)
    {
      RunServiceClientHelper.RunServiceClient("Startup");    }
    #endregion
    #endregion

    #endregion
  }
}
