using System;
using Graphics;
using System.Linq;
using Graphics.Objects.ScriptObjects;
using Kernel.Logic;
using Kernel.Tag;
using LanguageEditor;

namespace ValroVo.CustomLogic {
  public class ScrOEE1 : IDocumentLogic {
    private static IGWindow m_oWindow = null;


    public ScrOEE1() {



    }


    private static Boolean IsRunningWeb = false;

        IScatterGraph m_ScatterGraph1 = null;
        IBitmap m_Bitmap7 = null;
        IBitmap m_Bitmap8 = null;
        ILabel m_Label4 = null;
        IBitmap m_Bitmap1 = null;
        IBitmap m_Bitmap2 = null;
        ILabel m_Label2 = null;
        IBitmap m_Bitmap31 = null;
        IBitmap m_Bitmap32 = null;
        ILabel m_Label1 = null;
        IBitmap m_Bitmap5 = null;
        ILabel m_Label3 = null;
        IBitmap m_Bitmap3 = null;
        ILabel m_Label5 = null;
        ILabel m_Label6 = null;
        ILabel m_Label7 = null;
        ILabel m_Label8 = null;
        ILabel m_Label9 = null;
        ILabel m_Label10 = null;
        ILabel m_Label12 = null;
        IChart m_BarGraph1 = null;
        IBitmap m_Bitmap6 = null;

      public IGDocumentWrapper Document { set
        {
            m_oWindow = value.getWindow();

            m_ScatterGraph1 = (IScatterGraph)value.getScriptGraphicObjectByName("ScatterGraph1");
            m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
            m_Bitmap8 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
            m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
            m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
            m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap2");
            m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
            m_Bitmap31 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap31");
            m_Bitmap32 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap32");
            m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            m_Bitmap5 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap5");
            m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
            m_Bitmap3 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap3");
            m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
            m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
            m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
            m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
            m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
            m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
            m_Label12 = (ILabel)value.getScriptGraphicObjectByName("Label12");
            m_BarGraph1 = (IChart)value.getScriptGraphicObjectByName("BarGraph1");
            m_Bitmap6 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap6");
          }
      }

      private static IGWindow Window {
         get { return m_oWindow; }
      }
      private static double Width {
         get { return m_oWindow.Width; }
         set { m_oWindow.Width = value; }
      }
      private static double Height {
         get { return m_oWindow.Height; }
         set { m_oWindow.Height = value; }
      }
      private static double Left {
         get { return m_oWindow.Left; }
         set { m_oWindow.Left = value; }
      }
      private static double Top {
         get { return m_oWindow.Top; }
         set { m_oWindow.Top = value; }
      }
      private static String Title {
         get { return m_oWindow.Title; }
         set { m_oWindow.Title = value; }
      }
      private static void Maximize() {
         m_oWindow.Maximize();
      }
      private static void Minimize() {
         m_oWindow.Minimize();
      }
      private static void Restore() {
         m_oWindow.Restore();
      }
      private static void Close() {
         m_oWindow.Close();
      }
      private static void Print(String title) {
         m_oWindow.Print(title);
      }

     private IScatterGraph ScatterGraph1 {
         get { return m_ScatterGraph1; }
     }

     private IBitmap Bitmap7 {
         get { return m_Bitmap7; }
     }

     private IBitmap Bitmap8 {
         get { return m_Bitmap8; }
     }

     private ILabel Label4 {
         get { return m_Label4; }
     }

     private IBitmap Bitmap1 {
         get { return m_Bitmap1; }
     }

     private IBitmap Bitmap2 {
         get { return m_Bitmap2; }
     }

     private ILabel Label2 {
         get { return m_Label2; }
     }

     private IBitmap Bitmap31 {
         get { return m_Bitmap31; }
     }

     private IBitmap Bitmap32 {
         get { return m_Bitmap32; }
     }

     private ILabel Label1 {
         get { return m_Label1; }
     }

     private IBitmap Bitmap5 {
         get { return m_Bitmap5; }
     }

     private ILabel Label3 {
         get { return m_Label3; }
     }

     private IBitmap Bitmap3 {
         get { return m_Bitmap3; }
     }

     private ILabel Label5 {
         get { return m_Label5; }
     }

     private ILabel Label6 {
         get { return m_Label6; }
     }

     private ILabel Label7 {
         get { return m_Label7; }
     }

     private ILabel Label8 {
         get { return m_Label8; }
     }

     private ILabel Label9 {
         get { return m_Label9; }
     }

     private ILabel Label10 {
         get { return m_Label10; }
     }

     private ILabel Label12 {
         get { return m_Label12; }
     }

     private IChart BarGraph1 {
         get { return m_BarGraph1; }
     }

     private IBitmap Bitmap6 {
         get { return m_Bitmap6; }
     }

      #region IDocumentLogic Members

     public void setScreenTag(string varName, ScriptTagWrapper tag) { /* not implemented in Script */ }

     public ScriptTagWrapper getScreenTag(string varName) { return null; /* not implemented in Script */ }                                                              

     public object getScreenTagValue(string screenTagExpr) {
         try {
             string[] obj = new string[]{screenTagExpr};

             if(screenTagExpr.Contains('.')) {
                 obj = screenTagExpr.Split('.');
             }

             string fullname = getScreenTag(obj[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                     
             if(obj.Length > 1) {
                 for(int i = 1; i < obj.Length; i++) {
                     fullname = fullname + "." + obj[i];
                 }
             }

             return ScreenTagItem.NormalizeRuntimeCall(fullname);
         }
         catch { }

         return null;
     }

     public event ScreenTagChangingHandler ScreenTagChanging;

     public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
         if(ScreenTagChanging == null) {
             ScreenTagChanging += handler;
         }
         else {
             UnregisterOnScreenTagChanging(handler);
             ScreenTagChanging += handler;
         }
     }

     public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler) {
         if(ScreenTagChanging != null) {
             foreach(Delegate currentHandler in ScreenTagChanging.GetInvocationList()) {
                 if(currentHandler.Method == handler.Method && currentHandler.Target == handler.Target) {
                     ScreenTagChanging -= (ScreenTagChangingHandler)currentHandler;
                 }
             }
         }
     }

     private void OnScreenTagChanging(string screenTag) {
         if(ScreenTagChanging != null) {
             ScreenTagChanging(screenTag);
         }
     }

     public event ScreenTagChangedHandler ScreenTagChanged;

     public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
         if(ScreenTagChanged == null) {
             ScreenTagChanged += handler;
         }
         else {
             UnregisterOnScreenTagChanged(handler);
             ScreenTagChanged += handler;
         }
     }

     public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler) {
         if(ScreenTagChanged != null) {
             foreach(Delegate currentHandler in ScreenTagChanged.GetInvocationList()) {
                 if(currentHandler.Method == handler.Method && currentHandler.Target == handler.Target) {
                     ScreenTagChanged -= (ScreenTagChangedHandler)currentHandler;
                 }
             }
         }
     }

     private void OnScreenTagChanged(string screenTag) {
         if(ScreenTagChanged != null) {
             ScreenTagChanged(screenTag);
         }
     }

     public void Dispose() {

         if(m_ScatterGraph1 != null) {
             m_ScatterGraph1.Dispose();
             m_ScatterGraph1 = null;
         }
         if(m_Bitmap7 != null) {
             m_Bitmap7.Dispose();
             m_Bitmap7 = null;
         }
         if(m_Bitmap8 != null) {
             m_Bitmap8.Dispose();
             m_Bitmap8 = null;
         }
         if(m_Label4 != null) {
             m_Label4.Dispose();
             m_Label4 = null;
         }
         if(m_Bitmap1 != null) {
             m_Bitmap1.Dispose();
             m_Bitmap1 = null;
         }
         if(m_Bitmap2 != null) {
             m_Bitmap2.Dispose();
             m_Bitmap2 = null;
         }
         if(m_Label2 != null) {
             m_Label2.Dispose();
             m_Label2 = null;
         }
         if(m_Bitmap31 != null) {
             m_Bitmap31.Dispose();
             m_Bitmap31 = null;
         }
         if(m_Bitmap32 != null) {
             m_Bitmap32.Dispose();
             m_Bitmap32 = null;
         }
         if(m_Label1 != null) {
             m_Label1.Dispose();
             m_Label1 = null;
         }
         if(m_Bitmap5 != null) {
             m_Bitmap5.Dispose();
             m_Bitmap5 = null;
         }
         if(m_Label3 != null) {
             m_Label3.Dispose();
             m_Label3 = null;
         }
         if(m_Bitmap3 != null) {
             m_Bitmap3.Dispose();
             m_Bitmap3 = null;
         }
         if(m_Label5 != null) {
             m_Label5.Dispose();
             m_Label5 = null;
         }
         if(m_Label6 != null) {
             m_Label6.Dispose();
             m_Label6 = null;
         }
         if(m_Label7 != null) {
             m_Label7.Dispose();
             m_Label7 = null;
         }
         if(m_Label8 != null) {
             m_Label8.Dispose();
             m_Label8 = null;
         }
         if(m_Label9 != null) {
             m_Label9.Dispose();
             m_Label9 = null;
         }
         if(m_Label10 != null) {
             m_Label10.Dispose();
             m_Label10 = null;
         }
         if(m_Label12 != null) {
             m_Label12.Dispose();
             m_Label12 = null;
         }
         if(m_BarGraph1 != null) {
             m_BarGraph1.Dispose();
             m_BarGraph1 = null;
         }
         if(m_Bitmap6 != null) {
             m_Bitmap6.Dispose();
             m_Bitmap6 = null;
         }

         if(m_oWindow  != null) {
             m_oWindow = null;
         }
     }
     #endregion
    public void OnWhile(ILogicalUnit sender) {
            Bitmap2.Angle = 90 + User_Functions_Library1.FindAngleSemicirclePLus0to100((int)ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Availability;0", true).ValueScript);
            Bitmap32.Angle = 90 + User_Functions_Library1.FindAngleSemicirclePLus0to100((int)ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Performance;0", true).ValueScript);
            Bitmap6.Angle = 90 + User_Functions_Library1.FindAngleSemicirclePLus0to100((int)ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Quality;0", true).ValueScript);
            Bitmap8.Angle = 90 + User_Functions_Library1.FindAngleSemicirclePLus0to100((int)ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].OEE;0", true).ValueScript);
    }
    public ITagProperty[] GetTagsf2dc4085_8d17_4259_8182_1e54a4a5089c () {
      ITagProperty[] retVal = new ITagProperty[4];

      try {
        retVal[0] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Availability;0", true);
        retVal[1] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Performance;0", true);
        retVal[2] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Quality;0", true);
        retVal[3] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].OEE;0", true);
      }
      catch(Exception) {
      }

      return retVal;
    }

    public ITagProperty[] GetScreenTagsf2dc4085_8d17_4259_8182_1e54a4a5089c () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____222fc761_a54a_46e3_a944_0033d743d5fb(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (Dynamic_Tag_Var_For_Script[0].ValueScript );
    }

    public ITagProperty[] GetTags222fc761_a54a_46e3_a944_0033d743d5fb () {
      ITagProperty[] retVal = new ITagProperty[1];

        retVal[0] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].OEE;0", true);

      return retVal;
    }

    public ITagProperty[] GetScreenTags222fc761_a54a_46e3_a944_0033d743d5fb () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____5987660a_c7c8_47c5_94f3_fe2243189d1a(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (Dynamic_Tag_Var_For_Script[0].ValueScript );
    }

    public ITagProperty[] GetTags5987660a_c7c8_47c5_94f3_fe2243189d1a () {
      ITagProperty[] retVal = new ITagProperty[1];

        retVal[0] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Availability;0", true);

      return retVal;
    }

    public ITagProperty[] GetScreenTags5987660a_c7c8_47c5_94f3_fe2243189d1a () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____78218e3f_073d_43d9_a169_316664fa9f4b(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (Dynamic_Tag_Var_For_Script[0].ValueScript );
    }

    public ITagProperty[] GetTags78218e3f_073d_43d9_a169_316664fa9f4b () {
      ITagProperty[] retVal = new ITagProperty[1];

        retVal[0] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Performance;0", true);

      return retVal;
    }

    public ITagProperty[] GetScreenTags78218e3f_073d_43d9_a169_316664fa9f4b () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____965c9c9c_2bdd_410d_9225_23de03b21b8c(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (Dynamic_Tag_Var_For_Script[0].ValueScript );
    }

    public ITagProperty[] GetTags965c9c9c_2bdd_410d_9225_23de03b21b8c () {
      ITagProperty[] retVal = new ITagProperty[1];

        retVal[0] = ViewerTagManager.GetTagProperty("VT_OEE[" + (0).ToString() + "].Quality;0", true);

      return retVal;
    }

    public ITagProperty[] GetScreenTags965c9c9c_2bdd_410d_9225_23de03b21b8c () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____d9fc6411_07a4_4fe4_8376_dd34cfccf15b(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("OEE") );
    }

    public ITagProperty[] GetTagsd9fc6411_07a4_4fe4_8376_dd34cfccf15b () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTagsd9fc6411_07a4_4fe4_8376_dd34cfccf15b () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____2830329f_34c1_4331_a2a7_55c3e4cbc8ea(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("Availability") );
    }

    public ITagProperty[] GetTags2830329f_34c1_4331_a2a7_55c3e4cbc8ea () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTags2830329f_34c1_4331_a2a7_55c3e4cbc8ea () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____4b94b66d_0373_4115_8c01_2d0ee76834d9(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("Performance") );
    }

    public ITagProperty[] GetTags4b94b66d_0373_4115_8c01_2d0ee76834d9 () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTags4b94b66d_0373_4115_8c01_2d0ee76834d9 () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____4ca23b66_bd94_4c07_88ac_e90379b3a2ac(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("Quality") );
    }

    public ITagProperty[] GetTags4ca23b66_bd94_4c07_88ac_e90379b3a2ac () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTags4ca23b66_bd94_4c07_88ac_e90379b3a2ac () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____9dea05a2_8e7a_4f7c_96a2_b8a3414de862(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("Hours") );
    }

    public ITagProperty[] GetTags9dea05a2_8e7a_4f7c_96a2_b8a3414de862 () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTags9dea05a2_8e7a_4f7c_96a2_b8a3414de862 () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____bd34ab06_1340_4a99_959a_c9a678691cd3(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("Month: August") );
    }

    public ITagProperty[] GetTagsbd34ab06_1340_4a99_959a_c9a678691cd3 () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTagsbd34ab06_1340_4a99_959a_c9a678691cd3 () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public Object Func____2b97fe71_e78a_4e5f_beb8_7e4b8f24e0de(ITagProperty[] Dynamic_Tag_Var_For_Script) {
        return (LanguageRuntime.GetValue("Downtime Reasons") );
    }

    public ITagProperty[] GetTags2b97fe71_e78a_4e5f_beb8_7e4b8f24e0de () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }

    public ITagProperty[] GetScreenTags2b97fe71_e78a_4e5f_beb8_7e4b8f24e0de () {
      ITagProperty[] retVal = new ITagProperty[0];

      return retVal;
    }


    public void Startup(ILogicalUnit sender) {
        Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
    }

  }
}
