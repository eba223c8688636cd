/*
 * Script logic for a recipe screen that loads and saves recipes of the "BreadBagRecipe" set
 * through SVRecipe. The Document setter looks up the screen's named graphic objects and keeps them
 * in fields, with the window in a static field, and read-only properties expose them. Three
 * buttons inside Group1 are reached by their child position. Each load handler records which
 * recipe it loaded so Button4 saves back to that same recipe. The Func____ methods return
 * localized captions from LanguageRuntime, the screen-tag members manage two handler events, and
 * Dispose releases the stored objects.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using Graphics;
using Graphics.Objects.ScriptObjects;
using LanguageEditor;
using ZentaDex.Libs;
using System.Drawing.Printing;
using System.Data;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Instance members depend on the Document setter having run first, since every wrapper
    /// property and window helper reads the fields it fills.
    /// </summary>
    public class ScrRecipe : IDocumentLogic, System.IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance of this class: the last Document assigned sets
        /// it, and Dispose on any instance clears it for all of them.
        /// </summary>
        private static IGWindow m_oWindow;

        #region 定义外部图形元素变量

        private static bool IsRunningWeb;




        private IGroupbox m_GroupBox2;

        private IBitmap m_Image1;

        private IGrouping m_Group1;

        private IUserObject m_Template8;

        private IUserObject m_Template1;

        private IUserObject m_Template2;

        private IUserObject m_Template3;

        private IUserObject m_Template4;

        private IUserObject m_Template5;

        private IUserObject m_Template6;

        private IUserObject m_Template7;

        private IButton m_Button4;

        /// <summary>
        /// Changed only after SVRecipe.Load returns, so if a load throws, the previous recipe name
        /// stays and a later save targets that one.
        /// </summary>
        private string m_LoadedRecipe = "French";




        #endregion

        #region 定义窗口及按键操作
        /// <summary>
        /// Write-only: each field is filled by a name lookup plus a cast, so an object of a
        /// different type under one of these names throws InvalidCastException while the screen is
        /// being bound.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {
                // The window goes into the static field, so the static helpers below work for the
                // whole class once any instance has been bound.
                m_oWindow = value.getWindow();




                // The names passed here must match the object names in the screen design; Button1
                // to Button3 and GroupBox1 are not looked up by name but taken from Group1's
                // children.
                m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");

                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");

                m_Group1 = (IGrouping)value.getScriptGraphicObjectByName("Group1");

                m_Template8 = (IUserObject)value.getScriptGraphicObjectByName("Template8");

                m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");

                m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");

                m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");

                m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4");

                m_Template5 = (IUserObject)value.getScriptGraphicObjectByName("Template5");

                m_Template6 = (IUserObject)value.getScriptGraphicObjectByName("Template6");

                m_Template7 = (IUserObject)value.getScriptGraphicObjectByName("Template7");

                m_Button4 = (IButton)value.getScriptGraphicObjectByName("Button4");




            }
        }




        private static IGWindow Window
        {
            get { return m_oWindow; }
        }


        /// <summary>
        /// The window wrappers forward straight to m_oWindow, so they throw NullReferenceException
        /// if used before Document is set or after Dispose.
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
        /// The title string is passed unchanged to the window's own print call.
        /// </summary>
        private static void Print(string title)
        {
            m_oWindow.Print(title);
        }

        #endregion

        #region 相关属性列表_外部图形元素

        private IGroupbox GroupBox2
        {
            get { return m_GroupBox2; }
        }

        private IBitmap Image1
        {
            get { return m_Image1; }
        }

        private IGrouping Group1
        {
            get { return m_Group1; }
        }

        /// <summary>
        /// Resolved again on every access by position in Group1.Children: GroupBox1 is index 0 and
        /// Button1 to Button3 are indexes 1 to 3, so reordering the group's children breaks these
        /// casts.
        /// </summary>
        private IGroupbox GroupBox1
        {
            get { return (IGroupbox)Group1.Children[0]; }
        }

        private IButton Button1
        {
            get { return (IButton)Group1.Children[1]; }
        }

        private IButton Button2
        {
            get { return (IButton)Group1.Children[2]; }
        }

        private IButton Button3
        {
            get { return (IButton)Group1.Children[3]; }
        }

        private IUserObject Template8
        {
            get { return m_Template8; }
        }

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

        private IUserObject Template5
        {
            get { return m_Template5; }
        }

        private IUserObject Template6
        {
            get { return m_Template6; }
        }

        private IUserObject Template7
        {
            get { return m_Template7; }
        }

        private IButton Button4
        {
            get { return m_Button4; }
        }

        #endregion

        #region "ScreenTag 处理"
        /// <summary>
        /// Tags passed in are not stored, and getScreenTag below always returns null.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Resolves an expression such as "#Tag.Prop": split on '.', '#' removed from the first
        /// part, that tag's _Name reduced to the text after its last '/', then ".Prop" appended and
        /// the result normalized.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] splitedArr = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    splitedArr = screenTagExpr.Split('.');
                }
                // With getScreenTag returning null, reading _Name throws; the catch below absorbs
                // it and the method returns null.
                string value = getScreenTag(splitedArr[0].Replace('#'.ToString(), ""))._Name.Split('/').Last<string>();
                if (splitedArr.Length > 1)
                {
                    for (int i = 1; i < splitedArr.Length; ++i)
                    {
                        value += "." + splitedArr[i];
                    }
                }
                // Any exception in the steps above, including a null tag, ends in the null return
                // instead of reaching the caller.
                return ScreenTagItem.NormalizeRuntimeCall(value);
            }
            catch
            {
            }
            return null;
        }

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Any copy with the same method and target is removed before adding, so repeated
        /// registration leaves one entry per handler.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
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
        /// Matches on Method and Target rather than delegate identity, so a new delegate built from
        /// the same method and object still removes the registered one; every matching entry is
        /// removed.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
                foreach (ScreenTagChangingHandler dele in ScreenTagChanging.GetInvocationList())
                    if (dele.Method == handler.Method && dele.Target == handler.Target)
                        ScreenTagChanging -= dele;
        }

        /// <summary>
        /// The null check keeps raising the event with no subscribers from throwing.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Same add-once rule as RegisterOnScreenTagChanging, applied to the changed event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
            }
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
                foreach (ScreenTagChangedHandler dele in ScreenTagChanged.GetInvocationList())
                    if (dele.Method == handler.Method && dele.Target == handler.Target)
                        ScreenTagChanged -= dele;
        }

        /// <summary>
        /// Passes the tag name to every subscriber in registration order.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #endregion

        /// <summary>
        /// Each field is disposed and then set to null, so a second Dispose call skips them; the
        /// children reached through Group1 are not disposed one by one here.
        /// </summary>
        public void Dispose()
        {

            if (m_GroupBox2 != null)
            {
                m_GroupBox2.Dispose();
                m_GroupBox2 = null;
            }

            if (m_Image1 != null)
            {
                m_Image1.Dispose();
                m_Image1 = null;
            }

            if (m_Group1 != null)
            {
                m_Group1.Dispose();
                m_Group1 = null;
            }

            if (m_Template8 != null)
            {
                m_Template8.Dispose();
                m_Template8 = null;
            }

            if (m_Template1 != null)
            {
                m_Template1.Dispose();
                m_Template1 = null;
            }

            if (m_Template2 != null)
            {
                m_Template2.Dispose();
                m_Template2 = null;
            }

            if (m_Template3 != null)
            {
                m_Template3.Dispose();
                m_Template3 = null;
            }

            if (m_Template4 != null)
            {
                m_Template4.Dispose();
                m_Template4 = null;
            }

            if (m_Template5 != null)
            {
                m_Template5.Dispose();
                m_Template5 = null;
            }

            if (m_Template6 != null)
            {
                m_Template6.Dispose();
                m_Template6 = null;
            }

            if (m_Template7 != null)
            {
                m_Template7.Dispose();
                m_Template7 = null;
            }

            if (m_Button4 != null)
            {
                m_Button4.Dispose();
                m_Button4 = null;
            }






            // The window is not disposed, only the static reference is cleared, which also unbinds
            // the window helpers for every other instance.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }

        }




        #region "动态属性处理"
		
        /// <summary>
        /// The tag array argument is not read; the caption comes only from the LanguageRuntime
        /// lookup of this key.
        /// </summary>
        public object Func____2ad62dcd_d9c4_4a43_8f06_3d5924252ea7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageRuntime.GetValue("Vertical Bagger Setup");
        }
        
		
		
		/// <summary>
		/// The Func____ methods read no tags, so both tag lists for each one are empty arrays.
		/// </summary>
		public ITagProperty[] GetTags2ad62dcd_d9c4_4a43_8f06_3d5924252ea7()
        {
    		return new ITagProperty[0];
        }
        
        
		public ITagProperty[] GetScreenTags2ad62dcd_d9c4_4a43_8f06_3d5924252ea7()
        {
    		return new ITagProperty[0];
        }
        
		
		
        /// <summary>
        /// The key text, leading space included, is passed as is to the lookup.
        /// </summary>
        public object Func____a6ac9505_3f79_4729_97f6_274bea16c329(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageRuntime.GetValue(" Load Recipe");
        }
        
		
		
		public ITagProperty[] GetTagsa6ac9505_3f79_4729_97f6_274bea16c329()
        {
    		return new ITagProperty[0];
        }
        
        
		public ITagProperty[] GetScreenTagsa6ac9505_3f79_4729_97f6_274bea16c329()
        {
    		return new ITagProperty[0];
        }
        
		/// <summary>
		/// Loads the "French" entry of the "BreadBagRecipe" set and then records it as the current
		/// recipe for Button4.
		/// </summary>
		public void Button1_MouseUp(ILogicalUnit sender)
        {
            SVRecipe.Load("BreadBagRecipe", "French");
            m_LoadedRecipe = "French";
        }


        public object Func____7efc7801_8f3c_4846_91ed_1887ab3d8799(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageRuntime.GetValue("French Bread Recipe");
        }
        
		
		
		public ITagProperty[] GetTags7efc7801_8f3c_4846_91ed_1887ab3d8799()
        {
    		return new ITagProperty[0];
        }
        
        
		public ITagProperty[] GetScreenTags7efc7801_8f3c_4846_91ed_1887ab3d8799()
        {
    		return new ITagProperty[0];
        }
        
		/// <summary>
		/// Loads "Raisin" and makes it the recipe that Button4 will save to.
		/// </summary>
		public void Button2_MouseUp(ILogicalUnit sender)
        {
            SVRecipe.Load("BreadBagRecipe", "Raisin");
            m_LoadedRecipe = "Raisin";
        }


        public object Func____885bc52b_c709_43fb_8f5e_646a5ec8884c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageRuntime.GetValue("Raisin Muesli Bread Recipe");
        }
        
		
		
		public ITagProperty[] GetTags885bc52b_c709_43fb_8f5e_646a5ec8884c()
        {
    		return new ITagProperty[0];
        }
        
        
		public ITagProperty[] GetScreenTags885bc52b_c709_43fb_8f5e_646a5ec8884c()
        {
    		return new ITagProperty[0];
        }
        
		/// <summary>
		/// Loads "Cranberry" and makes it the recipe that Button4 will save to.
		/// </summary>
		public void Button3_MouseUp(ILogicalUnit sender)
        {
            SVRecipe.Load("BreadBagRecipe", "Cranberry");
            m_LoadedRecipe = "Cranberry";
        }


        public object Func____b5e8a10f_1384_4f31_853f_85398c61987d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageRuntime.GetValue("Cranberry Nut Bread Recipe");
        }
        
		
		
		public ITagProperty[] GetTagsb5e8a10f_1384_4f31_853f_85398c61987d()
        {
    		return new ITagProperty[0];
        }
        
        
		public ITagProperty[] GetScreenTagsb5e8a10f_1384_4f31_853f_85398c61987d()
        {
    		return new ITagProperty[0];
        }
        
		/// <summary>
		/// Saving writes to the recipe loaded last, or to "French" if none has been loaded.
		/// </summary>
		public void Button4_MouseUp(ILogicalUnit sender)
        {
            // Writes to the same set and the recipe name held in m_LoadedRecipe; for example,
            // after Button2 this saves into "Raisin".
            SVRecipe.Save("BreadBagRecipe", m_LoadedRecipe);
        }


        public object Func____3f1b68d5_af59_437d_adf2_7d96237a6d24(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
			return LanguageRuntime.GetValue("Save Recipe");
        }
        
		
		
		public ITagProperty[] GetTags3f1b68d5_af59_437d_adf2_7d96237a6d24()
        {
    		return new ITagProperty[0];
        }
        
        
		public ITagProperty[] GetScreenTags3f1b68d5_af59_437d_adf2_7d96237a6d24()
        {
    		return new ITagProperty[0];
        }
        
		#endregion

		/// <summary>
		/// Passes the fixed name "Startup" to RunServiceClientHelper; nothing else is done when
		/// this runs.
		/// </summary>
		public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }

    }
}
