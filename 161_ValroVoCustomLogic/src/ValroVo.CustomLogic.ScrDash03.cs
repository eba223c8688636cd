/*
 * Binds one screen's graphic objects by name and supplies small formatting functions that turn a
 * single tag value into display text. It also manages two screen-tag change events and forwards
 * window commands to a stored window. The Document setter must run first: it stores the window in
 * a static field and fills the object fields that the private properties and Dispose later read.
 * Each handler is a trio: GetTags names the one tag its Func reads, GetScreenTags returns an empty
 * array, and Func formats element 0 of the array it receives. Startup hands the string "Startup"
 * to RunServiceClientHelper.
 */
namespace ValroVo.CustomLogic
{
// ************************** include
using System;
using System.Linq;

using Kernel;
using Kernel.AppClient;
using Kernel.Tag;
using Kernel.Alarm;

using Graphics;
using Graphics.Objects.ScriptObjects;

public class ScrDash03 : IDocumentLogic, IDisposable
{
/// <summary>
/// Static, so one window is shared by every instance of this class. Each Document setter overwrites
/// it and Dispose clears it, so the static helpers below act on whichever window was set last.
/// </summary>
private static IGWindow m_oWindow;
private static bool IsRunningWeb;
// Decl_Graphics_Object
private ILabel m_Label1;
/// <summary>
/// This field and the other object fields are filled only by the Document setter, and each name
/// matches its lookup string there. Before that setter runs, they and their wrapper properties are
/// null.
/// </summary>
private IBitmap m_Image1;
private IRectangle m_Rectangle1;
private IRectangle m_Rectangle2;
private IRectangle m_Rectangle3;
private IRectangle m_Rectangle4;
private IRectangle m_Rectangle5;
private ILabel m_Label2;
private ILabel m_Label3;
private ILabel m_Label4;
private ILabel m_Label5;
private ILabel m_Label6;
private IUserObject m_Template1;
private IUserObject m_Template2;
private IUserObject m_Template3;
private IUserObject m_Template4;
private ILabel m_Label7;
private ILabel m_Label8;
private ILabel m_Label9;
private ILabel m_Label10;
private IButton m_Button5;
private IBitmap m_Image2;
private IButton m_Button4;
private IBitmap m_Image3;
private IButton m_Button1;
private IButton m_Button2;
private IButton m_Button3;
private IBitmap m_Image4;
private ILabel m_Label11;
private ILabel m_Label12;
private ILabel m_Label13;
private ILabel m_Label14;
/// <summary>
/// Write-only: nothing reads the wrapper back, and all binding happens in the setter.
/// </summary>
public IGDocumentWrapper Document
{
      set
      {
          // The window is stored before any object lookup, so Width, Title and the other static
          // helpers work even if a later cast throws.
          m_oWindow =  value.getWindow();
          // Each explicit cast throws InvalidCastException if the named object has a different
          // type. A null lookup result stays null, and Dispose skips such fields.
          m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
          m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
          m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
          m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
          m_Rectangle3 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle3");
          m_Rectangle4 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle4");
          m_Rectangle5 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle5");
          m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
          m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
          m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
          m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
          m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
          m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");
          m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");
          m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");
          m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4");
          m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
          m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
          m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
          m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
          m_Button5 = (IButton)value.getScriptGraphicObjectByName("Button5");
          m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
          m_Button4 = (IButton)value.getScriptGraphicObjectByName("Button4");
          m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
          m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
          m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
          m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
          m_Image4 = (IBitmap)value.getScriptGraphicObjectByName("Image4");
          m_Label11 = (ILabel)value.getScriptGraphicObjectByName("Label11");
          m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
          m_Label13 = (ILabel)value.getScriptGraphicObjectByName("Label13");
          m_Label14 = (ILabel)value.getScriptGraphicObjectByName("Label14");
      }
}

// ************************** Implementati_CustomFunctionHandler____1acb9a2e_e307_4cc3_a55b_1a7e65cbe130
public object Func____1acb9a2e_e307_4cc3_a55b_1a7e65cbe130(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Appends a percent sign to the tag's script value, so a value of 42 gives "42%". Element 0
    // must exist, and GetTags below supplies exactly one entry. A null value yields just "%".
    return Dynamic_Tag_Var_For_Script[0].ValueScript + "%";
}
public ITagProperty[] GetTags1acb9a2e_e307_4cc3_a55b_1a7e65cbe130()
{
    // The tag name is built by concatenation into "VT_HIST_FLOAT[5];0".
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("VT_HIST_FLOAT[" + "5" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags1acb9a2e_e307_4cc3_a55b_1a7e65cbe130()
{
    // Empty, so this handler depends on no screen tags.
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____c4c671bd_a029_45ff_bd06_35b0d0e28605
public object Func____c4c671bd_a029_45ff_bd06_35b0d0e28605(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Appends "Hz", so a value of 50 becomes "50Hz". It reads element 0 only.
    return Dynamic_Tag_Var_For_Script[0].ValueScript + "Hz";
}
public ITagProperty[] GetTagsc4c671bd_a029_45ff_bd06_35b0d0e28605()
{
    // Single tag "SECOND;0"; Func reads it as element 0.
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("SECOND;0", true)
            ,
        };
}
public ITagProperty[] GetScreenTagsc4c671bd_a029_45ff_bd06_35b0d0e28605()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____b1b4d53e_d13f_496a_8483_98e151740f2b
public object Func____b1b4d53e_d13f_496a_8483_98e151740f2b(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Returns the raw script value unchanged, with no suffix or formatting.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTagsb1b4d53e_d13f_496a_8483_98e151740f2b()
{
    // Single tag "TIME;0".
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("TIME;0", true)
            ,
        };
}
public ITagProperty[] GetScreenTagsb1b4d53e_d13f_496a_8483_98e151740f2b()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____78daeefc_36ee_45b8_a3c5_ba91f300870e
public object Func____78daeefc_36ee_45b8_a3c5_ba91f300870e(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Same pass-through as the handlers above; the displayed text is whatever the tag's script
    // value is.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags78daeefc_36ee_45b8_a3c5_ba91f300870e()
{
    // Builds the name "IVT_TEMPLATE[3];0".
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("IVT_TEMPLATE[" + "3" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags78daeefc_36ee_45b8_a3c5_ba91f300870e()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____97a1368a_7b6b_49e2_9ed8_5a124bd39c1f
public object Func____97a1368a_7b6b_49e2_9ed8_5a124bd39c1f(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags97a1368a_7b6b_49e2_9ed8_5a124bd39c1f()
{
    // Builds the name "IVT_TEMPLATE[0];0".
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("IVT_TEMPLATE[" + "0" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags97a1368a_7b6b_49e2_9ed8_5a124bd39c1f()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____f3488f9e_0f72_45ea_8d14_1b61c1c9d20a
public object Func____f3488f9e_0f72_45ea_8d14_1b61c1c9d20a(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTagsf3488f9e_0f72_45ea_8d14_1b61c1c9d20a()
{
    // Builds the name "SVT_TEMPLATE[16];0". The handlers that follow use indices 20, 19, 18 and 17
    // in the same pattern.
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("SVT_TEMPLATE[" + "16" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTagsf3488f9e_0f72_45ea_8d14_1b61c1c9d20a()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____93614e27_774a_4e44_ace4_180a2303f2cb
public object Func____93614e27_774a_4e44_ace4_180a2303f2cb(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags93614e27_774a_4e44_ace4_180a2303f2cb()
{
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("SVT_TEMPLATE[" + "20" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags93614e27_774a_4e44_ace4_180a2303f2cb()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____475ba610_35a6_4f71_9731_43c2a1e4cd7a
public object Func____475ba610_35a6_4f71_9731_43c2a1e4cd7a(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags475ba610_35a6_4f71_9731_43c2a1e4cd7a()
{
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("SVT_TEMPLATE[" + "19" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags475ba610_35a6_4f71_9731_43c2a1e4cd7a()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____580cb3c6_7125_4ca0_aa3c_2ea3fe7069f5
public object Func____580cb3c6_7125_4ca0_aa3c_2ea3fe7069f5(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags580cb3c6_7125_4ca0_aa3c_2ea3fe7069f5()
{
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("SVT_TEMPLATE[" + "18" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags580cb3c6_7125_4ca0_aa3c_2ea3fe7069f5()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____721d4be1_975b_486e_9082_399bd4cee05c
public object Func____721d4be1_975b_486e_9082_399bd4cee05c(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags721d4be1_975b_486e_9082_399bd4cee05c()
{
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("SVT_TEMPLATE[" + "17" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTags721d4be1_975b_486e_9082_399bd4cee05c()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____e05f29c0_12d2_46d0_9f9a_e197836607e3
public object Func____e05f29c0_12d2_46d0_9f9a_e197836607e3(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Pass-through of element 0.
    return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTagse05f29c0_12d2_46d0_9f9a_e197836607e3()
{
    // Builds the name "IVT_TEMPLATE[1];0".
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("IVT_TEMPLATE[" + "1" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTagse05f29c0_12d2_46d0_9f9a_e197836607e3()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_CustomFunctionHandler____f2ed5b77_690b_4acf_8bc0_3d587fa6c748
public object Func____f2ed5b77_690b_4acf_8bc0_3d587fa6c748(ITagProperty[] Dynamic_Tag_Var_For_Script)
{
    // Appends the suffix "ºF" exactly as written, so a value of 72 becomes "72ºF".
    return Dynamic_Tag_Var_For_Script[0].ValueScript + "ºF";
}
public ITagProperty[] GetTagsf2ed5b77_690b_4acf_8bc0_3d587fa6c748()
{
    // Builds the name "VT_HIST_FLOAT[8];0".
    return
        new ITagProperty[]{
            ViewerTagManager.GetTagProperty("VT_HIST_FLOAT[" + "8" + "];0", true)
            ,
        };
}
public ITagProperty[] GetScreenTagsf2ed5b77_690b_4acf_8bc0_3d587fa6c748()
{
    return
        new ITagProperty[]{
        };
}

// ************************** Implementati_setScreenTagHandler
public void setScreenTag(string varName, ScriptTagWrapper tag)
{
}
// ************************** Implementati_getScreenTagHandler
public ScriptTagWrapper getScreenTag(string varName)
{
    // Always null as shown, so getScreenTagValue reaches its catch whenever it dereferences this
    // result.
    return null;
}
// ************************** Implementati_getScreenTagValueHandler
public object getScreenTagValue(string screenTagExpr)
{
// Any exception in this block, including one from a null expression or a null lookup result, is
// swallowed, and the method returns null.
try{
// An expression with no dot is kept whole as a single element.
string[] Dynamic_Tag_Var_For_Script = new string[]{screenTagExpr};
// With a dot, the parts are split. For example, "#Pump.Speed" becomes "#Pump" and "Speed".
if(screenTagExpr.Contains('.'))
  Dynamic_Tag_Var_For_Script = screenTagExpr.Split('.');
// Every '#' is removed from the first part before the lookup. The screen tag's _Name is then cut
// at '/' and only the last segment is kept, so "a/b/Pump" becomes "Pump".
string FullScreeName = getScreenTag(Dynamic_Tag_Var_For_Script[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
// The remaining parts are appended again with dots, so the example becomes "Pump.Speed" before
// normalization.
if(Dynamic_Tag_Var_For_Script.Length > 1)
  for (int i = 1; i < Dynamic_Tag_Var_For_Script.Length; i++)
    FullScreeName = FullScreeName + "." + Dynamic_Tag_Var_For_Script[i];
// The rebuilt name is passed to ScreenTagItem.NormalizeRuntimeCall, and its result is returned as
// the value.
return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(FullScreeName);
}catch{}
    return null;
}

// ************************** Decl_Graphics_EventHandler__ScreenTagChanging
public event Graphics.ScreenTagChangingHandler ScreenTagChanging;
// ************************** Implementati_RegisterEventHandler__ScreenTagChanging
public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
{
// With no subscribers, the handler is added directly.
if(ScreenTagChanging == null)
    ScreenTagChanging += handler;
else
{
    // Otherwise, every existing copy with the same method and target is removed before the add.
    // Registering the same handler twice therefore leaves one copy, unless copies were added
    // through the event itself.
    UnregisterOnScreenTagChanging(handler);
    ScreenTagChanging += handler;
}
}
// ************************** Implementati_RegisterEventHandler__ScreenTagChanging
public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
{
// Matches on Method and Target rather than on delegate identity, so an equivalent delegate built
// separately is still removed. Removing inside the loop is allowed because GetInvocationList
// returns its own array.
if(ScreenTagChanging != null)
     foreach (Delegate del in ScreenTagChanging.GetInvocationList())
         if (del.Method == handler.Method && del.Target == handler.Target)  
             ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)del;
}
/// <summary>
/// The null check covers the case with no subscribers, where invoking the event would throw.
/// </summary>
private void OnScreenTagChanging(string screenTag)
{
    if (ScreenTagChanging != null)
        ScreenTagChanging(screenTag);
}
// ************************** Decl_Graphics_EventHandler__ScreenTagChanged
public event Graphics.ScreenTagChangedHandler ScreenTagChanged;
// ************************** Implementati_RegisterEventHandler__ScreenTagChanged
public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
{
// Same single-copy registration scheme as RegisterOnScreenTagChanging, applied to
// ScreenTagChanged.
if(ScreenTagChanged == null)
    ScreenTagChanged += handler;
else
{
    UnregisterOnScreenTagChanged(handler);
    ScreenTagChanged += handler;
}
}
// ************************** Implementati_RegisterEventHandler__ScreenTagChanged
public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
{
// Same Method-and-Target matching as UnregisterOnScreenTagChanging.
if(ScreenTagChanged != null)
     foreach (Delegate del in ScreenTagChanged.GetInvocationList())
         if (del.Method == handler.Method && del.Target == handler.Target)  
             ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)del;
}
/// <summary>
/// Raises ScreenTagChanged only when at least one handler is attached.
/// </summary>
private void OnScreenTagChanged(string screenTag)
{
    if (ScreenTagChanged != null)
        ScreenTagChanged(screenTag);
}
// ************************** Implementati_DisposeHandler
public void Dispose()
{
    // Each object is read through its wrapper property, skipped if null, and disposed through
    // IAbstractGObject. The fields themselves keep their references afterwards.
    if(Label1 != null) ((IAbstractGObject)Label1).Dispose();
    if(Image1 != null) ((IAbstractGObject)Image1).Dispose();
    if(Rectangle1 != null) ((IAbstractGObject)Rectangle1).Dispose();
    if(Rectangle2 != null) ((IAbstractGObject)Rectangle2).Dispose();
    if(Rectangle3 != null) ((IAbstractGObject)Rectangle3).Dispose();
    if(Rectangle4 != null) ((IAbstractGObject)Rectangle4).Dispose();
    if(Rectangle5 != null) ((IAbstractGObject)Rectangle5).Dispose();
    if(Label2 != null) ((IAbstractGObject)Label2).Dispose();
    if(Label3 != null) ((IAbstractGObject)Label3).Dispose();
    if(Label4 != null) ((IAbstractGObject)Label4).Dispose();
    if(Label5 != null) ((IAbstractGObject)Label5).Dispose();
    if(Label6 != null) ((IAbstractGObject)Label6).Dispose();
    if(Template1 != null) ((IAbstractGObject)Template1).Dispose();
    if(Template2 != null) ((IAbstractGObject)Template2).Dispose();
    if(Template3 != null) ((IAbstractGObject)Template3).Dispose();
    if(Template4 != null) ((IAbstractGObject)Template4).Dispose();
    if(Label7 != null) ((IAbstractGObject)Label7).Dispose();
    if(Label8 != null) ((IAbstractGObject)Label8).Dispose();
    if(Label9 != null) ((IAbstractGObject)Label9).Dispose();
    if(Label10 != null) ((IAbstractGObject)Label10).Dispose();
    if(Button5 != null) ((IAbstractGObject)Button5).Dispose();
    if(Image2 != null) ((IAbstractGObject)Image2).Dispose();
    if(Button4 != null) ((IAbstractGObject)Button4).Dispose();
    if(Image3 != null) ((IAbstractGObject)Image3).Dispose();
    if(Button1 != null) ((IAbstractGObject)Button1).Dispose();
    if(Button2 != null) ((IAbstractGObject)Button2).Dispose();
    if(Button3 != null) ((IAbstractGObject)Button3).Dispose();
    if(Image4 != null) ((IAbstractGObject)Image4).Dispose();
    if(Label11 != null) ((IAbstractGObject)Label11).Dispose();
    if(Label12 != null) ((IAbstractGObject)Label12).Dispose();
    if(Label13 != null) ((IAbstractGObject)Label13).Dispose();
    if(Label14 != null) ((IAbstractGObject)Label14).Dispose();

   // Because the field is static, this clears the window for every instance. Width, Maximize and
   // the other static helpers then throw NullReferenceException until a Document setter runs
   // again.
   m_oWindow = null;
}
// ************************** Decl_GlobalScriptObject
private static IGWindow Window 
{ 
    // Returns null before any Document setter has run and after Dispose.
    get { return  m_oWindow; }
}
private static double Width 
{ 
    // Reads and writes go straight to the window with no null check, so they require a bound
    // window.
    get { return  m_oWindow.Width; }
    set { m_oWindow.Width =  value; }
}
private static double Height 
{ 
    // Forwards to the shared window, with the same precondition as Width.
    get { return  m_oWindow.Height; }
    set { m_oWindow.Height =  value; }
}
private static double Left 
{ 
    // Forwards to the shared window, with the same precondition as Width.
    get { return  m_oWindow.Left; }
    set { m_oWindow.Left =  value; }
}
private static double Top 
{ 
    // Forwards to the shared window, with the same precondition as Width.
    get { return  m_oWindow.Top; }
    set { m_oWindow.Top =  value; }
}
private static string Title 
{ 
    // Forwards to the shared window, with the same precondition as Width.
    get { return  m_oWindow.Title; }
    set { m_oWindow.Title =  value; }
}
private static void Maximize()
{
    // Window commands are forwarded as-is; each one requires m_oWindow to be non-null.
    m_oWindow.Maximize();
}
private static void Minimize()
{
    // Forwards to the shared window.
    m_oWindow.Minimize();
}
private static void Restore()
{
    // Forwards to the shared window.
    m_oWindow.Restore();
}
private static void Close()
{
    // Forwards to the shared window, which is not cleared here; only Dispose nulls the stored
    // reference.
    m_oWindow.Close();
}
private static void Print(string title)
{
    // The title string is passed to the window's Print unchanged.
    m_oWindow.Print(title);
}
private ILabel Label1
{
    // Read-only wrapper over the field filled by the Document setter. The other object properties
    // below follow the same pattern, and Dispose reads through them.
    get { return m_Label1; }
}
private IBitmap Image1
{
    get { return m_Image1; }
}
private IRectangle Rectangle1
{
    get { return m_Rectangle1; }
}
private IRectangle Rectangle2
{
    get { return m_Rectangle2; }
}
private IRectangle Rectangle3
{
    get { return m_Rectangle3; }
}
private IRectangle Rectangle4
{
    get { return m_Rectangle4; }
}
private IRectangle Rectangle5
{
    get { return m_Rectangle5; }
}
private ILabel Label2
{
    get { return m_Label2; }
}
private ILabel Label3
{
    get { return m_Label3; }
}
private ILabel Label4
{
    get { return m_Label4; }
}
private ILabel Label5
{
    get { return m_Label5; }
}
private ILabel Label6
{
    get { return m_Label6; }
}
/// <summary>
/// Template objects are typed as IUserObject, unlike the labels, images and buttons.
/// </summary>
private IUserObject Template1
{
    get { return m_Template1; }
}
private IUserObject Template2
{
    get { return m_Template2; }
}
private IUserObject Template3
{
    get { return m_Template3; }
}
private IUserObject Template4
{
    get { return m_Template4; }
}
private ILabel Label7
{
    get { return m_Label7; }
}
private ILabel Label8
{
    get { return m_Label8; }
}
private ILabel Label9
{
    get { return m_Label9; }
}
private ILabel Label10
{
    get { return m_Label10; }
}
private IButton Button5
{
    get { return m_Button5; }
}
private IBitmap Image2
{
    get { return m_Image2; }
}
private IButton Button4
{
    get { return m_Button4; }
}
private IBitmap Image3
{
    get { return m_Image3; }
}
private IButton Button1
{
    get { return m_Button1; }
}
private IButton Button2
{
    get { return m_Button2; }
}
private IButton Button3
{
    get { return m_Button3; }
}
private IBitmap Image4
{
    get { return m_Image4; }
}
private ILabel Label11
{
    get { return m_Label11; }
}
private ILabel Label12
{
    get { return m_Label12; }
}
private ILabel Label13
{
    get { return m_Label13; }
}
private ILabel Label14
{
    get { return m_Label14; }
}
/// <summary>
/// The sender argument is not used; the only action is a call to RunServiceClientHelper with the
/// string "Startup".
/// </summary>
public void Startup(Kernel.Logic.ILogicalUnit sender)
{
    RunServiceClientHelper.RunServiceClient("Startup");
}





}
}
