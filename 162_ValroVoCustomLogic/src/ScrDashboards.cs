/*
 * Binds a screen document's named graphic objects to typed fields, exposes the screen's window
 * through static helpers, and supplies the tag callbacks and startup hook that the document logic
 * interface expects. The Document setter must run first: it stores the window reference and every
 * object field, and the window helpers, object properties and Dispose all read what it stored. The
 * window reference is static, so all instances share it: the last Document assignment wins, and
 * Dispose on any instance clears it for every instance. Each dynamic tag binding is a set of three
 * methods tied together by a common suffix.
 */
using System;
using System.Linq;

using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using Kernel.AppClient;

using Graphics;
using Graphics.Objects;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
    public class ScrDashboards : IDocumentLogic
    {
        /// <summary>
        /// Set by the Document setter and cleared by Dispose; every static window helper below
        /// dereferences it without a null check.
        /// </summary>
        static IGWindow                                          m_oWindow                          = null;

        /// <summary>
        /// Each object field is filled by the Document setter through a lookup by design name and a
        /// cast, and Dispose releases them in the same order they are declared here.
        /// </summary>
        private IRectangle                                       m_Rectangle2                       = null;
        private IRectangle                                       m_Rectangle1                       = null;
        private IUserObject                                      m_UserObject1                      = null;
        private IUserObject                                      m_UserObject2                      = null;
        private IUserObject                                      m_UserObject3                      = null;
        private IUserObject                                      m_UserObject4                      = null;
        private IBitmap                                          m_Image1                           = null;
        private IUserObject                                      m_UserObject6                      = null;
        private IUserObject                                      m_UserObject7                      = null;
        private IUserObject                                      m_UserObject8                      = null;
        private IUserObject                                      m_UserObject5                      = null;
        private IUserObject                                      m_UserObject10                     = null;
        private IUserObject                                      m_UserObject9                      = null;
        private IBitmap                                          m_Bitmap1                          = null;
        private ILabel                                           m_Label1                           = null;
        private ILabel                                           m_Label2                           = null;
        private ILabel                                           m_Label3                           = null;
        private ILabel                                           m_Label4                           = null;
        private IButton                                          m_Button5                          = null;
        private IBitmap                                          m_Image2                           = null;
        private IButton                                          m_Button4                          = null;
        private IBitmap                                          m_Image3                           = null;
        private IButton                                          m_Button1                          = null;
        private IButton                                          m_Button2                          = null;
        private IButton                                          m_Button3                          = null;
        private IButton                                          m_Button6                          = null;
        private IButton                                          m_Button7                          = null;
        private IButton                                          m_Button8                          = null;

        private static bool IsRunningWeb = false;


        /// <summary>
        /// Write-only: the wrapper itself is not kept, only the window and the objects taken from
        /// it, so this setter is the only place those fields are filled.
        /// </summary>
        public IGDocumentWrapper Document
        {
            set
            {
                // The window is stored in a static field, so assigning a second document replaces
                // the window that earlier instances' helpers use.
                m_oWindow = value.getWindow();
                // The direct casts throw InvalidCastException if the object found under a name has
                // a different type, which ends the setter early and leaves every later field as it
                // was.
                m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                m_UserObject1 = (IUserObject)value.getScriptGraphicObjectByName("UserObject1");
                m_UserObject2 = (IUserObject)value.getScriptGraphicObjectByName("UserObject2");
                m_UserObject3 = (IUserObject)value.getScriptGraphicObjectByName("UserObject3");
                m_UserObject4 = (IUserObject)value.getScriptGraphicObjectByName("UserObject4");
                m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
                m_UserObject6 = (IUserObject)value.getScriptGraphicObjectByName("UserObject6");
                m_UserObject7 = (IUserObject)value.getScriptGraphicObjectByName("UserObject7");
                m_UserObject8 = (IUserObject)value.getScriptGraphicObjectByName("UserObject8");
                m_UserObject5 = (IUserObject)value.getScriptGraphicObjectByName("UserObject5");
                m_UserObject10 = (IUserObject)value.getScriptGraphicObjectByName("UserObject10");
                m_UserObject9 = (IUserObject)value.getScriptGraphicObjectByName("UserObject9");
                m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Button5 = (IButton)value.getScriptGraphicObjectByName("Button5");
                m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                m_Button4 = (IButton)value.getScriptGraphicObjectByName("Button4");
                m_Image3 = (IBitmap)value.getScriptGraphicObjectByName("Image3");
                m_Button1 = (IButton)value.getScriptGraphicObjectByName("Button1");
                m_Button2 = (IButton)value.getScriptGraphicObjectByName("Button2");
                m_Button3 = (IButton)value.getScriptGraphicObjectByName("Button3");
                m_Button6 = (IButton)value.getScriptGraphicObjectByName("Button6");
                m_Button7 = (IButton)value.getScriptGraphicObjectByName("Button7");
                m_Button8 = (IButton)value.getScriptGraphicObjectByName("Button8");
            }
        }


        #region Document Window Functions

        /// <summary>
        /// Returns the shared window as stored, including null before any Document assignment or
        /// after Dispose.
        /// </summary>
        static IGWindow Window
        {
            get
            {

                return m_oWindow;
            }
        }

        /// <summary>
        /// Width, Height, Left, Top and Title forward straight to the shared window in both
        /// directions, so reading or writing them with no window stored throws
        /// NullReferenceException.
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

        /// <summary>
        /// Maximize, Minimize, Restore, Close and Print each forward one call to the shared window
        /// and share the same precondition that a Document has been assigned.
        /// </summary>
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
        /// The title string is passed through to the window's Print call unchanged.
        /// </summary>
        static void Print(string title)
        {
            m_oWindow.Print(title);
        }

        #endregion

        #region Document Object Members

        /// <summary>
        /// These read-only properties return whatever the Document setter stored, so each is null
        /// before the setter runs; Dispose reads the objects through them rather than through the
        /// fields.
        /// </summary>
        private IRectangle Rectangle2
        {
            get
            {
                return m_Rectangle2;
            }
        }

        private IRectangle Rectangle1
        {
            get
            {
                return m_Rectangle1;
            }
        }

        private IUserObject UserObject1
        {
            get
            {
                return m_UserObject1;
            }
        }

        private IUserObject UserObject2
        {
            get
            {
                return m_UserObject2;
            }
        }

        private IUserObject UserObject3
        {
            get
            {
                return m_UserObject3;
            }
        }

        private IUserObject UserObject4
        {
            get
            {
                return m_UserObject4;
            }
        }

        private IBitmap Image1
        {
            get
            {
                return m_Image1;
            }
        }

        private IUserObject UserObject6
        {
            get
            {
                return m_UserObject6;
            }
        }

        private IUserObject UserObject7
        {
            get
            {
                return m_UserObject7;
            }
        }

        private IUserObject UserObject8
        {
            get
            {
                return m_UserObject8;
            }
        }

        private IUserObject UserObject5
        {
            get
            {
                return m_UserObject5;
            }
        }

        private IUserObject UserObject10
        {
            get
            {
                return m_UserObject10;
            }
        }

        private IUserObject UserObject9
        {
            get
            {
                return m_UserObject9;
            }
        }

        private IBitmap Bitmap1
        {
            get
            {
                return m_Bitmap1;
            }
        }

        private ILabel Label1
        {
            get
            {
                return m_Label1;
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

        private ILabel Label4
        {
            get
            {
                return m_Label4;
            }
        }

        private IButton Button5
        {
            get
            {
                return m_Button5;
            }
        }

        private IBitmap Image2
        {
            get
            {
                return m_Image2;
            }
        }

        private IButton Button4
        {
            get
            {
                return m_Button4;
            }
        }

        private IBitmap Image3
        {
            get
            {
                return m_Image3;
            }
        }

        private IButton Button1
        {
            get
            {
                return m_Button1;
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

        #endregion

        #region Windows Members

        /// <summary>
        /// Ignores both arguments; nothing is stored, so a later getScreenTag call cannot return
        /// what was passed here.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Returns null for every name, because this class keeps no screen tags.
        /// </summary>
        public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Turns an expression such as "#A.B.C" into a runtime call string: the part before the
        /// first dot names a screen tag, that tag's name is cut to its last path segment, the
        /// remaining dot segments are appended, and the result is passed to
        /// ScreenTagItem.NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // An expression without a dot stays a single segment, so the loop below adds
                // nothing and only the tag name is used.
                string[] arrScrTag = new string[] { screenTagExpr };

                if (screenTagExpr.Contains('.'))
                    arrScrTag = screenTagExpr.Split('.');

                // Every '#' is removed from the first segment, not only a leading one; for example
                // "#A" becomes "A", and if the tag found for it is named "X/Y/Z", Split('/').Last
                // keeps "Z".
                string strVal = getScreenTag(arrScrTag[0].Replace('#'.ToString(), ""))._Name.Split('/').Last<string>();

                // Continuing the example, "#A.B.C" gives segments "#A", "B" and "C", so strVal
                // grows from "Z" to "Z.B" and then "Z.B.C"; empty segments from doubled dots are
                // kept as empty parts.
                if (arrScrTag.Length > 1)
                {
                    for (int i = 1; i < arrScrTag.Length; i++)
                        strVal += "." + arrScrTag[i];
                }

                // The normalized string is the method's only success result; the exact form it
                // takes is set by ScreenTagItem.
                return ScreenTagItem.NormalizeRuntimeCall(strVal);
            }
            catch
            { }

            // Reached only when an exception was thrown in the try block, such as no tag being
            // returned for the name or a null expression; every such failure becomes null here.
            return null;
        }

        /// <summary>
        /// Subscribers can also attach with += directly, which skips the duplicate removal done in
        /// RegisterOnScreenTagChanging.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// With no subscribers the handler is simply added; otherwise any entries with the same
        /// method and target are removed first, so registering the same handler twice still leaves
        /// one entry.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }

        /// <summary>
        /// Removes every entry whose method and target match the handler, including repeated
        /// copies. GetInvocationList returns a snapshot array, so changing the event inside the
        /// loop does not affect the iteration. A null handler throws NullReferenceException when
        /// subscribers exist.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                        ScreenTagChanging -= ((ScreenTagChangingHandler)d);
                }
            }
        }

        /// <summary>
        /// Raises the event only when a subscriber exists, so with none attached nothing happens
        /// and no exception is thrown.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }

        /// <summary>
        /// Works like ScreenTagChanging, with its own subscriber list, so a handler registered for
        /// one is not called for the other.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Same duplicate-removal rule as RegisterOnScreenTagChanging, applied to the changed
        /// event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
                ScreenTagChanged += handler;
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }

        /// <summary>
        /// Matches entries by method and target, like the changing-event version; the loop works on
        /// a snapshot of the invocation list.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                        ScreenTagChanged -= ((ScreenTagChangedHandler)d);
                }
            }
        }

        /// <summary>
        /// Invokes the changed event with the screen tag string only when at least one subscriber
        /// is attached.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Each object is disposed only if non-null, so objects the setter never filled, or Dispose
        /// running before any Document assignment, cause no exception. The fields keep their
        /// references afterwards.
        /// </summary>
        public void Dispose()
        {
            if (Rectangle2 != null)
            {
                Rectangle2.Dispose();
            }
            if (Rectangle1 != null)
            {
                Rectangle1.Dispose();
            }
            if (UserObject1 != null)
            {
                UserObject1.Dispose();
            }
            if (UserObject2 != null)
            {
                UserObject2.Dispose();
            }
            if (UserObject3 != null)
            {
                UserObject3.Dispose();
            }
            if (UserObject4 != null)
            {
                UserObject4.Dispose();
            }
            if (Image1 != null)
            {
                Image1.Dispose();
            }
            if (UserObject6 != null)
            {
                UserObject6.Dispose();
            }
            if (UserObject7 != null)
            {
                UserObject7.Dispose();
            }
            if (UserObject8 != null)
            {
                UserObject8.Dispose();
            }
            if (UserObject5 != null)
            {
                UserObject5.Dispose();
            }
            if (UserObject10 != null)
            {
                UserObject10.Dispose();
            }
            if (UserObject9 != null)
            {
                UserObject9.Dispose();
            }
            if (Bitmap1 != null)
            {
                Bitmap1.Dispose();
            }
            if (Label1 != null)
            {
                Label1.Dispose();
            }
            if (Label2 != null)
            {
                Label2.Dispose();
            }
            if (Label3 != null)
            {
                Label3.Dispose();
            }
            if (Label4 != null)
            {
                Label4.Dispose();
            }
            if (Button5 != null)
            {
                Button5.Dispose();
            }
            if (Image2 != null)
            {
                Image2.Dispose();
            }
            if (Button4 != null)
            {
                Button4.Dispose();
            }
            if (Image3 != null)
            {
                Image3.Dispose();
            }
            if (Button1 != null)
            {
                Button1.Dispose();
            }
            if (Button2 != null)
            {
                Button2.Dispose();
            }
            if (Button3 != null)
            {
                Button3.Dispose();
            }
            if (Button6 != null)
            {
                Button6.Dispose();
            }
            if (Button7 != null)
            {
                Button7.Dispose();
            }
            if (Button8 != null)
            {
                Button8.Dispose();
            }
            // Clearing the static window affects every instance, so window helpers called through
            // any other instance throw NullReferenceException until a Document is assigned again.
            m_oWindow = null;
        }

        #endregion

        #region Dynamic Tags

        /// <summary>
        /// Returns the ValueScript of the first element only; the array must hold at least one
        /// entry, as GetTagscec947d7_8641_4cdd_b52e_fe37c6fd8ecc returns, or an
        /// IndexOutOfRangeException is thrown.
        /// </summary>
        public object Func____cec947d7_8641_4cdd_b52e_fe37c6fd8ecc(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Builds a new one-element array on each call, fetching the tag property for the
        /// expression through ViewerTagManager with the second argument set to true.
        /// </summary>
        public ITagProperty[] GetTagscec947d7_8641_4cdd_b52e_fe37c6fd8ecc()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("SVT_TEMPLATE[16];0" , true)			
			};
        }
        /// <summary>
        /// Returns a new empty array, so this binding uses no screen tags.
        /// </summary>
        public ITagProperty[] GetScreenTagscec947d7_8641_4cdd_b52e_fe37c6fd8ecc()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Reads element zero, which matches the single tag listed by
        /// GetTags034f7c5d_3bbc_489f_b104_3eae8e67dd9e; an empty array throws.
        /// </summary>
        public object Func____034f7c5d_3bbc_489f_b104_3eae8e67dd9e(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Same shape as the other GetTags methods; only the tag expression string differs.
        /// </summary>
        public ITagProperty[] GetTags034f7c5d_3bbc_489f_b104_3eae8e67dd9e()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("SVT_TEMPLATE[20];0" , true)			
			};
        }
        /// <summary>
        /// Empty, like every GetScreenTags method in this class.
        /// </summary>
        public ITagProperty[] GetScreenTags034f7c5d_3bbc_489f_b104_3eae8e67dd9e()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Returns the first property's ValueScript unchanged; no conversion or formatting is done
        /// here.
        /// </summary>
        public object Func____466e1a02_d77d_4647_aa7f_86d2a07437e4(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// One tag property per call, looked up again each time rather than cached.
        /// </summary>
        public ITagProperty[] GetTags466e1a02_d77d_4647_aa7f_86d2a07437e4()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("SVT_TEMPLATE[19];0" , true)			
			};
        }
        /// <summary>
        /// No screen tags are bound for this suffix.
        /// </summary>
        public ITagProperty[] GetScreenTags466e1a02_d77d_4647_aa7f_86d2a07437e4()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Depends on the array having at least one element, the one
        /// GetTags848fd9cb_2e93_486a_bcc3_5bc652a463e3 supplies.
        /// </summary>
        public object Func____848fd9cb_2e93_486a_bcc3_5bc652a463e3(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Only the index inside the tag expression separates this binding from the neighbouring
        /// template bindings.
        /// </summary>
        public ITagProperty[] GetTags848fd9cb_2e93_486a_bcc3_5bc652a463e3()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("SVT_TEMPLATE[18];0" , true)			
			};
        }
        /// <summary>
        /// Returns an empty list of screen tags.
        /// </summary>
        public ITagProperty[] GetScreenTags848fd9cb_2e93_486a_bcc3_5bc652a463e3()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Passes through element zero's ValueScript; any further elements in the array are
        /// ignored.
        /// </summary>
        public object Func____23f6bae7_d070_4add_a46d_adf9b87d9c60(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Fetches the one tag property this binding reads, with the same true argument as the
        /// others.
        /// </summary>
        public ITagProperty[] GetTags23f6bae7_d070_4add_a46d_adf9b87d9c60()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("SVT_TEMPLATE[17];0" , true)			
			};
        }
        /// <summary>
        /// No screen tags for this binding.
        /// </summary>
        public ITagProperty[] GetScreenTags23f6bae7_d070_4add_a46d_adf9b87d9c60()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Same pass-through as the other bindings, here reading the tag listed by
        /// GetTagsc9aaf029_af9b_41b4_b3ab_3b381120f441.
        /// </summary>
        public object Func____c9aaf029_af9b_41b4_b3ab_3b381120f441(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Unlike the template bindings, this expression has no bracketed index; the lookup call is
        /// otherwise identical.
        /// </summary>
        public ITagProperty[] GetTagsc9aaf029_af9b_41b4_b3ab_3b381120f441()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("DATE;0" , true)			
			};
        }
        /// <summary>
        /// Empty, so only the tag from GetTags feeds this binding.
        /// </summary>
        public ITagProperty[] GetScreenTagsc9aaf029_af9b_41b4_b3ab_3b381120f441()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Returns element zero's ValueScript for the tag listed by
        /// GetTagsc6f45959_90db_497c_81b7_aa65ac9cebd7.
        /// </summary>
        public object Func____c6f45959_90db_497c_81b7_aa65ac9cebd7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Also an unindexed expression, fetched through the same ViewerTagManager call.
        /// </summary>
        public ITagProperty[] GetTagsc6f45959_90db_497c_81b7_aa65ac9cebd7()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("TIME;0" , true)			
			};
        }
        /// <summary>
        /// No screen tags for this binding.
        /// </summary>
        public ITagProperty[] GetScreenTagsc6f45959_90db_497c_81b7_aa65ac9cebd7()
        {
            return new ITagProperty[]
            {};
        }

        /// <summary>
        /// Reads the single property supplied by GetTags2543ac35_0f63_4043_9290_1245b622eeb9; an
        /// empty array throws IndexOutOfRangeException.
        /// </summary>
        public object Func____2543ac35_0f63_4043_9290_1245b622eeb9(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {

			return Dynamic_Tag_Var_For_Script[0].ValueScript;;		
        }
        
        /// <summary>
        /// Same template-indexed lookup as the earlier bindings, with a different index in the
        /// expression.
        /// </summary>
        public ITagProperty[] GetTags2543ac35_0f63_4043_9290_1245b622eeb9()
        {
            return new ITagProperty[]
            {
			ViewerTagManager.GetTagProperty("SVT_TEMPLATE[21];0" , true)			
			};
        }
        /// <summary>
        /// Returns an empty array, the same as every other GetScreenTags method here.
        /// </summary>
        public ITagProperty[] GetScreenTags2543ac35_0f63_4043_9290_1245b622eeb9()
        {
            return new ITagProperty[]
            {};
        }

        #endregion

        #region Screen Events

        //This function is called when the screen is loaded
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            // The sender is not used; the only startup work is passing the literal "Startup" to
            // RunServiceClientHelper.RunServiceClient.
            RunServiceClientHelper.RunServiceClient("Startup");
        }
        #endregion
    }
}
