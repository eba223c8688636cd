/*
 * Binds a display screen's named graphic objects to typed fields and exposes its host window
 * through static wrappers. It also manages subscriptions for screen-tag change events and supplies
 * paired accessors for five tag values. Each pair has a GetTags method that builds a one-element
 * tag array for "VT_MACHINE[0].Pred_VarN" and a Func method that reads that element's ValueScript.
 * The Document setter must run before any window wrapper or graphic-object property is used.
 * Dispose releases the graphic objects and clears the shared window reference.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
namespace ValroVo.CustomLogic
{
public class ScrMachinePred : IDocumentLogic, IDisposable
{
 /// <summary>
 /// Static, so every instance shares one window. The last Document assignment on any instance wins,
 /// and Dispose on any instance clears it for all of them.
 /// </summary>
 private static IGWindow m_oWindow;
 /// <summary>
 /// These fields start out null and are filled only by the Document setter, which looks each one up
 /// by its name on the screen.
 /// </summary>
 IRectangle m_Rectangle2;
 ILabel m_Label17;
 ILabel m_Label18;
 ILabel m_Label19;
 ILabel m_Label20;
 ILabel m_Label21;
 IBitmap m_Bitmap9;
 IRectangle m_Rectangle1;
 ILabel m_Label1;
 IGTrendScottPlot m_Trend1;
private static bool IsRunningWeb = false;
	public IGDocumentWrapper Document
	{
		set
		{
    // Each lookup result is cast directly to its interface, so an object of another type under
    // that name throws InvalidCastException here.
    m_oWindow = value.getWindow();
    m_Rectangle2=(IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
    m_Label17=(ILabel)value.getScriptGraphicObjectByName("Label17");
    m_Label18=(ILabel)value.getScriptGraphicObjectByName("Label18");
    m_Label19=(ILabel)value.getScriptGraphicObjectByName("Label19");
    m_Label20=(ILabel)value.getScriptGraphicObjectByName("Label20");
    m_Label21=(ILabel)value.getScriptGraphicObjectByName("Label21");
    m_Bitmap9=(IBitmap)value.getScriptGraphicObjectByName("Bitmap9");
    m_Rectangle1=(IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
    m_Label1=(ILabel)value.getScriptGraphicObjectByName("Label1");
    m_Trend1=(IGTrendScottPlot)value.getScriptGraphicObjectByName("Trend1");
		}
	}

      //            Window                            Window
      static IGWindow Window
      {
         get
         {
            return m_oWindow;
         }
      }
      /// <summary>
      /// These static wrappers dereference m_oWindow directly, so they throw NullReferenceException
      /// before Document has been set or after Dispose.
      /// </summary>
      static double Width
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
      static double Height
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
      static double Left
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
      static double Top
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
      static string Title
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
      static void Maximize()
      {
         m_oWindow.Maximize();
      }
      static void Minimize()
      {
         m_oWindow.Minimize();
      }
      static void Restore()
      {
         m_oWindow.Restore();
      }
      static void Close()
      {
         m_oWindow.Close();
      }
      /// <summary>
      /// The title argument is passed through unchanged to the window's Print call.
      /// </summary>
      static void Print(string title)
      {
         m_oWindow.Print(title);
      }
      /// <summary>
      /// These read-only properties return the fields as they are, so they are null until Document
      /// is set and again after Dispose.
      /// </summary>
      IRectangle Rectangle2
      {
         get
         {
            return m_Rectangle2;
         }
      }
      ILabel Label17
      {
         get
         {
            return m_Label17;
         }
      }
      ILabel Label18
      {
         get
         {
            return m_Label18;
         }
      }
      ILabel Label19
      {
         get
         {
            return m_Label19;
         }
      }
      ILabel Label20
      {
         get
         {
            return m_Label20;
         }
      }
      ILabel Label21
      {
         get
         {
            return m_Label21;
         }
      }
      IBitmap Bitmap9
      {
         get
         {
            return m_Bitmap9;
         }
      }
      IRectangle Rectangle1
      {
         get
         {
            return m_Rectangle1;
         }
      }
      ILabel Label1
      {
         get
         {
            return m_Label1;
         }
      }
      IGTrendScottPlot Trend1
      {
         get
         {
            return m_Trend1;
         }
      }
      //           Animation                         Animation
      public void setScreenTag(string varName, ScriptTagWrapper tag)
      {
        //screen tag cannot be set by script
      }
      /// <summary>
      /// Always returns null, so any caller that dereferences the result must handle that.
      /// </summary>
      public ScriptTagWrapper getScreenTag(string varName)
      {
         return null; 
      }
      /// <summary>
      /// Turns a screen-tag expression into a runtime call string, returning null if any step
      /// throws.
      /// </summary>
      public object getScreenTagValue(string screenTagExpr)
      {
          try {
                string[] descItems = new string[] { screenTagExpr };
                // For example, "#Speed.Value" splits into ["#Speed", "Value"], while an expression
                // without a dot stays as a single item.
                if (screenTagExpr.Contains('.')) descItems = screenTagExpr.Split('.');
                // Removes every '#' from the first segment and looks the screen tag up by that
                // name. Only the text after the last '/' of the tag's _Name is kept, so a _Name of
                // "a/b/Speed" gives "Speed". If the lookup yields null, reading _Name throws and
                // the catch below returns null.
                string propertyName = getScreenTag(descItems[0].Replace('#'.ToString(), ""))._Name.Split('/').Last<string>();
                if (descItems.Length > 1)
                {
                    // Re-appends the remaining dotted segments, so the example above becomes
                    // "Speed.Value" before it is normalized.
                    for (int i = 1; i < descItems.Length; i++) propertyName += "." + descItems[i];
                }
                return ScreenTagItem.NormalizeRuntimeCall(propertyName);
          } catch {}
          // Reached only when an exception was swallowed by the empty catch.
          return null;
      }
      public event ScreenTagChangingHandler ScreenTagChanging;
      /// <summary>
      /// Keeps at most one subscription per handler. When the event already has subscribers, any
      /// entries with the same method and target are removed first, so registering the same handler
      /// twice leaves a single entry.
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
      /// <summary>
      /// Matches on Method and Target rather than delegate identity, so a newly created delegate
      /// for the same method and object still removes the earlier one. Every matching entry is
      /// removed, not just the first.
      /// </summary>
      public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
      {
         if (ScreenTagChanging != null)
         {
             // The invocation list is copied into an array before the loop, so removing entries
             // does not disturb the iteration.
             Delegate[] delegates = ScreenTagChanging.GetInvocationList();
             foreach (Delegate dlgt in delegates) 
                 if (dlgt.Method == handler.Method && dlgt.Target == handler.Target)
                     ScreenTagChanging -= (ScreenTagChangingHandler)dlgt;
         }
      }
      /// <summary>
      /// Raises the event only when at least one handler is attached, which avoids invoking a null
      /// delegate.
      /// </summary>
      void OnScreenTagChanging(string screenTag)
      {
         if (ScreenTagChanging != null)
            ScreenTagChanging(screenTag);
      }
      public event ScreenTagChangedHandler ScreenTagChanged;
      /// <summary>
      /// Works the same way as RegisterOnScreenTagChanging, but for the changed event.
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
             Delegate[] delegates = ScreenTagChanged.GetInvocationList();
             foreach (Delegate dlgt in delegates) 
                 if (dlgt.Method == handler.Method && dlgt.Target == handler.Target)
                     ScreenTagChanged -= (ScreenTagChangedHandler)dlgt;
         }
      }
      void OnScreenTagChanged(string screenTag)
      {
         if (ScreenTagChanged != null)
            ScreenTagChanged(screenTag);
      }

      /// <summary>
      /// Disposes each graphic object and sets its field to null, so a second call skips all of
      /// them and does not dispose anything twice.
      /// </summary>
      public void Dispose()
      {
            if (m_Rectangle2 != null)
            {
               m_Rectangle2.Dispose();
               m_Rectangle2 = null;
            }
            if (m_Label17 != null)
            {
               m_Label17.Dispose();
               m_Label17 = null;
            }
            if (m_Label18 != null)
            {
               m_Label18.Dispose();
               m_Label18 = null;
            }
            if (m_Label19 != null)
            {
               m_Label19.Dispose();
               m_Label19 = null;
            }
            if (m_Label20 != null)
            {
               m_Label20.Dispose();
               m_Label20 = null;
            }
            if (m_Label21 != null)
            {
               m_Label21.Dispose();
               m_Label21 = null;
            }
            if (m_Bitmap9 != null)
            {
               m_Bitmap9.Dispose();
               m_Bitmap9 = null;
            }
            if (m_Rectangle1 != null)
            {
               m_Rectangle1.Dispose();
               m_Rectangle1 = null;
            }
            if (m_Label1 != null)
            {
               m_Label1.Dispose();
               m_Label1 = null;
            }
            if (m_Trend1 != null)
            {
               m_Trend1.Dispose();
               m_Trend1 = null;
            }
            // The window is only dereferenced and never disposed here. Because the field is
            // static, this also clears the window reference for every other instance.
            if (m_oWindow != null)
            {
               m_oWindow = null;
            }
      }


/// <summary>
/// Expects the array returned by the matching GetTags method. An empty array throws
/// IndexOutOfRangeException when element 0 is read.
/// </summary>
public object Func____b142c8bb_b76b_4e57_b58f_e47f0ad8ab40(ITagProperty[] Dynamic_Tag_Var_For_Script) {
  return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTagsb142c8bb_b76b_4e57_b58f_e47f0ad8ab40() 
{
  // Builds a single-element array for "VT_MACHINE[0].Pred_Var1;0". The index 0 is concatenated
  // into the string, so the tag name is fixed.
  ITagProperty[] Dynamic_Tag_Var = {ViewerTagManager.GetTagProperty("VT_MACHINE[" + 0 + "].Pred_Var1;0", true)};
  return Dynamic_Tag_Var;
}
/// <summary>
/// Returns an empty array, so no screen tags take part in this value.
/// </summary>
public ITagProperty[] GetScreenTagsb142c8bb_b76b_4e57_b58f_e47f0ad8ab40() {
  ITagProperty[] Dynamic_Tag_Var = {};
  return Dynamic_Tag_Var;
}
/// <summary>
/// Same pattern as the first pair, reading element 0 of the array built by the matching GetTags
/// method.
/// </summary>
public object Func____dfab325b_9517_4c32_a0fd_a8e1ea9feb56(ITagProperty[] Dynamic_Tag_Var_For_Script) {
  return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTagsdfab325b_9517_4c32_a0fd_a8e1ea9feb56() 
{
  // Same as the first pair, but it reads Pred_Var2.
  ITagProperty[] Dynamic_Tag_Var = {ViewerTagManager.GetTagProperty("VT_MACHINE[" + 0 + "].Pred_Var2;0", true)};
  return Dynamic_Tag_Var;
}
public ITagProperty[] GetScreenTagsdfab325b_9517_4c32_a0fd_a8e1ea9feb56() {
  ITagProperty[] Dynamic_Tag_Var = {};
  return Dynamic_Tag_Var;
}
public object Func____7ccbb12e_2def_4fee_9b0a_17e3745ec5b0(ITagProperty[] Dynamic_Tag_Var_For_Script) {
  return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags7ccbb12e_2def_4fee_9b0a_17e3745ec5b0() 
{
  // Same pattern, but the tag string names Pred_Var3.
  ITagProperty[] Dynamic_Tag_Var = {ViewerTagManager.GetTagProperty("VT_MACHINE[" + 0 + "].Pred_Var3;0", true)};
  return Dynamic_Tag_Var;
}
public ITagProperty[] GetScreenTags7ccbb12e_2def_4fee_9b0a_17e3745ec5b0() {
  ITagProperty[] Dynamic_Tag_Var = {};
  return Dynamic_Tag_Var;
}
public object Func____2b2d2a5a_e6d1_432d_83a1_af5f093c43dc(ITagProperty[] Dynamic_Tag_Var_For_Script) {
  return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTags2b2d2a5a_e6d1_432d_83a1_af5f093c43dc() 
{
  // Same pattern, but the tag string names Pred_Var4.
  ITagProperty[] Dynamic_Tag_Var = {ViewerTagManager.GetTagProperty("VT_MACHINE[" + 0 + "].Pred_Var4;0", true)};
  return Dynamic_Tag_Var;
}
public ITagProperty[] GetScreenTags2b2d2a5a_e6d1_432d_83a1_af5f093c43dc() {
  ITagProperty[] Dynamic_Tag_Var = {};
  return Dynamic_Tag_Var;
}
public object Func____aed8d798_9b44_4fa6_8be4_252eeb2f0697(ITagProperty[] Dynamic_Tag_Var_For_Script) {
  return Dynamic_Tag_Var_For_Script[0].ValueScript;
}
public ITagProperty[] GetTagsaed8d798_9b44_4fa6_8be4_252eeb2f0697() 
{
  // Same pattern, but the tag string names Pred_Var5.
  ITagProperty[] Dynamic_Tag_Var = {ViewerTagManager.GetTagProperty("VT_MACHINE[" + 0 + "].Pred_Var5;0", true)};
  return Dynamic_Tag_Var;
}
public ITagProperty[] GetScreenTagsaed8d798_9b44_4fa6_8be4_252eeb2f0697() {
  ITagProperty[] Dynamic_Tag_Var = {};
  return Dynamic_Tag_Var;
}
      // IDocumentLogic interface support
      public void Startup(ILogicalUnit sender)
      {
       // Startup ignores its sender argument and only forwards the fixed string "Startup" to the
       // service-client helper.
       RunServiceClientHelper.RunServiceClient("Startup");
      }
}
}
