/*
 * Binds a screen's named bitmaps and labels when the document is assigned. On each OnWhile pass it
 * reads the Availability, Performance, Quality and OEE members of tag element VT_OEE[0] and
 * rotates four bitmaps to match. The numbered region pairs GetTags/GetScreenTags methods with Func
 * methods that read a value from a tag array or call GetValue. Screen-tag support is minimal:
 * getScreenTag yields null and setScreenTag ignores its input. Dispose releases the bound objects,
 * and the window reference is static, so every instance shares it.
 */
namespace ValroVo.CustomLogic
{
    using System;
    using System.Linq;
    using Graphics;
    using Graphics.Objects;
    using Graphics.Objects.ScriptObjects;
    using Kernel.Tag;
    using Kernel.Logic;
    using Kernel.AppClient;
    using static LanguageEditor.LanguageRuntime;
    public class ScrIntObjOEE1 : IDocumentLogic, IDisposable
    {
        /// <summary>
        /// Static, so assigning Document on any instance replaces the window for all instances, and
        /// Dispose on any instance clears it for all. Width, Height, Left, Top, Title and the
        /// window methods below dereference it directly, so they throw NullReferenceException
        /// before Document is set or after Dispose.
        /// </summary>
        private static IGWindow m_oWindow;

        private static bool IsRunningWeb;
        private IBitmap m_Bitmap7;
        private IBitmap m_Bitmap8;
        private ILabel m_Label4;
        private ILabel m_Label5;
        private IBitmap m_Bitmap1;
        private IBitmap m_Bitmap2;
        private ILabel m_Label2;
        private ILabel m_Label6;
        private IBitmap m_Bitmap31;
        private IBitmap m_Bitmap32;
        private ILabel m_Label1;
        private ILabel m_Label7;
        private IBitmap m_Bitmap5;
        private ILabel m_Label3;
        private ILabel m_Label8;
        private IBitmap m_Bitmap6;
        /// <summary>
        /// Write-only: there is no getter, so the document itself is not kept. Only the window and
        /// the sixteen named objects are taken from it.
        /// </summary>
        public  IGDocumentWrapper Document
                { 
                      set                { 
                            // Runs before the object lookups, so the static window is replaced
                            // even if one of the casts below throws.
                            m_oWindow = value.getWindow();
                                        // Each lookup is cast to the expected interface. An object
                                        // of another type under that name makes the cast throw
                                        // InvalidCastException, and the fields after it stay
                                        // unassigned.
                                        m_Bitmap7 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
                                        m_Bitmap8 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
                                        m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                                        m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
                                        m_Bitmap1 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap1");
                                        m_Bitmap2 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap2");
                                        m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                                        m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
                                        m_Bitmap31 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap31");
                                        m_Bitmap32 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap32");
                                        m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                                        m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
                                        m_Bitmap5 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap5");
                                        m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                                        m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
                                        m_Bitmap6 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap6");
                                      }
                    }

        /// <summary>
        /// Read-only view of the shared static window.
        /// </summary>
        private static IGWindow Window
        { 
              get{
              return m_oWindow;
                            }
          }

        /// <summary>
        /// Reads and writes go straight to the shared window, so a change here applies to every
        /// instance using it.
        /// </summary>
        private static double Width
        { 
                      get{
                          return m_oWindow.Width;
                      }
                      set{
                          m_oWindow.Width = value;
                      }
                    }

        private static double Height
        { 
                      get{
                          return m_oWindow.Height;
                      }
                      set{
                          m_oWindow.Height = value;
                      }
                    }

        private static double Left
        { 
                      get{
                          return m_oWindow.Left;
                      }
                      set{
                          m_oWindow.Left = value;
                      }
                    }

        private static double Top
        { 
                      get{
                          return m_oWindow.Top;
                      }
                      set{
                          m_oWindow.Top = value;
                      }
                    }

        private static string Title
        { 
                      get{
                          return m_oWindow.Title;
                      }
                      set{
                          m_oWindow.Title = value;
                      }
                    }

        /// <summary>
        /// Maximize, Minimize, Restore, Close and Print forward to the shared window and keep no
        /// state of their own.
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

        private static void Print(string title)
        { 
                      m_oWindow.Print(title);
                    }

        /// <summary>
        /// The private properties from here to Bitmap6 return the fields set in the Document
        /// setter. Each is null until Document is assigned and again after Dispose.
        /// </summary>
        private IBitmap Bitmap7
        { 
              get{
              return m_Bitmap7;
                            }
          }

        private IBitmap Bitmap8
        { 
              get{
              return m_Bitmap8;
                            }
          }

        private ILabel Label4
        { 
              get{
              return m_Label4;
                            }
          }

        private ILabel Label5
        { 
              get{
              return m_Label5;
                            }
          }

        private IBitmap Bitmap1
        { 
              get{
              return m_Bitmap1;
                            }
          }

        private IBitmap Bitmap2
        { 
              get{
              return m_Bitmap2;
                            }
          }

        private ILabel Label2
        { 
              get{
              return m_Label2;
                            }
          }

        private ILabel Label6
        { 
              get{
              return m_Label6;
                            }
          }

        private IBitmap Bitmap31
        { 
              get{
              return m_Bitmap31;
                            }
          }

        private IBitmap Bitmap32
        { 
              get{
              return m_Bitmap32;
                            }
          }

        private ILabel Label1
        { 
              get{
              return m_Label1;
                            }
          }

        private ILabel Label7
        { 
              get{
              return m_Label7;
                            }
          }

        private IBitmap Bitmap5
        { 
              get{
              return m_Bitmap5;
                            }
          }

        private ILabel Label3
        { 
              get{
              return m_Label3;
                            }
          }

        private ILabel Label8
        { 
              get{
              return m_Label8;
                            }
          }

        private IBitmap Bitmap6
        { 
              get{
              return m_Bitmap6;
                            }
          }

        /// <summary>
        /// Empty body, so any value passed in is discarded.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }

        /// <summary>
        /// Returns null for every name, so callers get no screen tag from this class.
        /// </summary>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }
        /// <summary>
        /// Resolves an expression such as "#Tag.Field". The text before the first dot, with every
        /// '#' removed, is looked up through getScreenTag. The last '/'-separated segment of that
        /// tag's _Name is kept, and the remaining dotted parts are appended. For example, a tag
        /// named "A/B/Tag" gives "Tag.Field", which is then passed to NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try 
            {

                // Without a dot, the whole expression is the only entry, so the loop below adds
                // nothing.
                string[] ScreenTagEntries = new string[]{screenTagExpr};
  
                if(screenTagExpr.Contains('.'))
                {
                        ScreenTagEntries = screenTagExpr.Split('.');
                }
                // Any exception in this lookup, including one caused by a null from getScreenTag,
                // goes to the empty catch, and the method returns null.
                string pureScreenTag = (getScreenTag(ScreenTagEntries[0].Replace('#'.ToString(),"" ))._Name.Split('/')).Last<string>();
                  
                  if (ScreenTagEntries.Length > 1)
                {

                    for(int i=1; i<ScreenTagEntries.Length; i++)
                    {
                        // Rebuilds the dotted suffix from entry 1 onward, so "Tag.A.B" keeps both
                        // ".A" and ".B".
                        pureScreenTag += '.' + ScreenTagEntries[i];
                    }
                }
               

                return ScreenTagItem.NormalizeRuntimeCall(pureScreenTag);
            } 
            catch 
            {
            }
            // Reached only through the catch, and gives null.
            return default(object);
            
        }

        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Keeps a handler in the list at most once. When the list is not empty, any entry with the
        /// same method and target is removed first and the handler is then added again. Registering
        /// the same handler twice still leaves one entry, so it fires once.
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

        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {

            if (ScreenTagChanging != null)
{

                // GetInvocationList returns a separate array, so removing entries from the event
                // during the loop does not disturb the iteration.
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())

                {

                    // Compares method and target rather than delegate identity, so a fresh
                    // delegate built from the same instance method still matches and removes the
                    // stored one.
                    if (d.Method == handler.Method && d.Target == handler.Target)

                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }

                }

            }

        }

        /// <summary>
        /// The null check skips the call when nothing is subscribed. Without it, invoking the empty
        /// event would throw NullReferenceException.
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
        /// Uses the same rule as RegisterOnScreenTagChanging: any equal method and target pair is
        /// removed before adding, so each handler is held once.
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
{

                // Iterates over a copy of the invocation list, so removing a matching delegate
                // inside the loop is allowed.
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())

                {

                    if (d.Method == handler.Method && d.Target == handler.Target)

                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }

                }

            }

        }

        /// <summary>
        /// Raises ScreenTagChanged only when at least one handler is attached.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }

        /// <summary>
        /// Each object is disposed and its field set to null. A second Dispose call therefore skips
        /// them all instead of disposing them twice.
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
                          if( m_Bitmap1 != null)
            {
                  m_Bitmap1.Dispose();
                  m_Bitmap1 = null;
                }
                          if( m_Bitmap2 != null)
            {
                  m_Bitmap2.Dispose();
                  m_Bitmap2 = null;
                }
                          if( m_Label2 != null)
            {
                  m_Label2.Dispose();
                  m_Label2 = null;
                }
                          if( m_Label6 != null)
            {
                  m_Label6.Dispose();
                  m_Label6 = null;
                }
                          if( m_Bitmap31 != null)
            {
                  m_Bitmap31.Dispose();
                  m_Bitmap31 = null;
                }
                          if( m_Bitmap32 != null)
            {
                  m_Bitmap32.Dispose();
                  m_Bitmap32 = null;
                }
                          if( m_Label1 != null)
            {
                  m_Label1.Dispose();
                  m_Label1 = null;
                }
                          if( m_Label7 != null)
            {
                  m_Label7.Dispose();
                  m_Label7 = null;
                }
                          if( m_Bitmap5 != null)
            {
                  m_Bitmap5.Dispose();
                  m_Bitmap5 = null;
                }
                          if( m_Label3 != null)
            {
                  m_Label3.Dispose();
                  m_Label3 = null;
                }
                          if( m_Label8 != null)
            {
                  m_Label8.Dispose();
                  m_Label8 = null;
                }
                          if( m_Bitmap6 != null)
            {
                  m_Bitmap6.Dispose();
                  m_Bitmap6 = null;
                }
                          // The shared window is only cleared here, not closed or disposed.
                          // Because it is static, other instances lose it too.
                          if(m_oWindow != null)
            {
		            m_oWindow = null;
                }
	        }

	        /// <summary>
	        /// Has no try/catch, so a missing tag or a failed cast propagates to the caller. Each
	        /// line reads one tag value and passes it as int to FindAngleSemicirclePLus0to100. The
	        /// result is offset by 90 and set as a bitmap's Angle. For example, a function result
	        /// of 45 gives an Angle of 135.
	        /// </summary>
	        public void OnWhile(ILogicalUnit sender)
	        {
         // Availability drives Bitmap2. (0).ToString() yields "0", so the path is
         // "VT_OEE[0].Availability;0".
         Bitmap2.Angle = ((double)( 90 + (int)User_Functions_Library1.FindAngleSemicirclePLus0to100((int)((int)ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Availability;0", true).ValueScript) )));
         // Performance drives Bitmap32, using the same path form.
         Bitmap32.Angle = ((double)( 90 + (int)User_Functions_Library1.FindAngleSemicirclePLus0to100((int)((int)ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Performance;0", true).ValueScript) )));
         // Quality drives Bitmap6.
         Bitmap6.Angle = ((double)( 90 + (int)User_Functions_Library1.FindAngleSemicirclePLus0to100((int)((int)ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Quality;0", true).ValueScript) )));
         // OEE drives Bitmap8.
         Bitmap8.Angle = ((double)( 90 + (int)User_Functions_Library1.FindAngleSemicirclePLus0to100((int)((int)ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].OEE;0", true).ValueScript) )));
        }
    
        #region #f2dc4085-8d17-4259-8182-1e54a4a5089c
        /// <summary>
        /// Builds the four tag properties read by OnWhile, in the order Availability, Performance,
        /// Quality, OEE. Callers indexing this array depend on that order.
        /// </summary>
        public ITagProperty[] GetTagsf2dc4085_8d17_4259_8182_1e54a4a5089c()
        {             
            // Created before the try, so if a lookup throws, the array is still returned. It keeps
            // the slots filled so far and has nulls in the rest.
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[4];                       
            try
            {
                Dynamic_Tag_Var_For_Script[0] = ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Availability;0", true);
                Dynamic_Tag_Var_For_Script[1] = ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Performance;0", true);
                Dynamic_Tag_Var_For_Script[2] = ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Quality;0", true);
                Dynamic_Tag_Var_For_Script[3] = ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].OEE;0", true);
             }
            catch(Exception){}
            return Dynamic_Tag_Var_For_Script;
        }


        /// <summary>
        /// Returns an empty array, so no screen tags are reported for this group.
        /// </summary>
        public ITagProperty[] GetScreenTagsf2dc4085_8d17_4259_8182_1e54a4a5089c()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Reads only slot 0, so the array passed in must have at least one element. The
         /// single-element array from GetTagse321c935_832e_4137_8660_7865f03473fd (the OEE member)
         /// meets this.
         /// </summary>
         public object Func____e321c935_832e_4137_8660_7865f03473fd(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        /// <summary>
        /// Returns a new one-element array holding the OEE tag property, on each call.
        /// </summary>
        public ITagProperty[] GetTagse321c935_832e_4137_8660_7865f03473fd()
        {                                   
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].OEE;0", true)};
        }


        public ITagProperty[] GetScreenTagse321c935_832e_4137_8660_7865f03473fd()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Ignores its argument and returns whatever GetValue gives for "OEE".
         /// </summary>
         public object Func____2d7e0bbd_75bf_4823_9d51_e251b79deddc(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return GetValue("OEE");
        }
        /// <summary>
        /// Empty, because the Func above reads no tag through its array.
        /// </summary>
        public ITagProperty[] GetTags2d7e0bbd_75bf_4823_9d51_e251b79deddc()
        {                                   
            return new ITagProperty[0]; 
        }


        public ITagProperty[] GetScreenTags2d7e0bbd_75bf_4823_9d51_e251b79deddc()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Reads slot 0 only. The matching GetTags method supplies the Availability tag there.
         /// </summary>
         public object Func____96b65d86_ff03_4a0b_8328_0d5a9cc03f56(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public ITagProperty[] GetTags96b65d86_ff03_4a0b_8328_0d5a9cc03f56()
        {                                   
            // The only element is the Availability member of VT_OEE[0].
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Availability;0", true)};
        }


        public ITagProperty[] GetScreenTags96b65d86_ff03_4a0b_8328_0d5a9cc03f56()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Ignores its argument and returns GetValue for "Availability".
         /// </summary>
         public object Func____99e19a98_ab97_417d_ba44_8ced1856716b(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return GetValue("Availability");
        }
        public ITagProperty[] GetTags99e19a98_ab97_417d_ba44_8ced1856716b()
        {                                   
            return new ITagProperty[0]; 
        }


        public ITagProperty[] GetScreenTags99e19a98_ab97_417d_ba44_8ced1856716b()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Reads slot 0 only. The matching GetTags method supplies the Performance tag there.
         /// </summary>
         public object Func____daca6b38_ff0b_4a23_babc_4b0d76a716b1(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public ITagProperty[] GetTagsdaca6b38_ff0b_4a23_babc_4b0d76a716b1()
        {                                   
            // The only element is the Performance member of VT_OEE[0].
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Performance;0", true)};
        }


        public ITagProperty[] GetScreenTagsdaca6b38_ff0b_4a23_babc_4b0d76a716b1()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Ignores its argument and returns GetValue for "Performance".
         /// </summary>
         public object Func____00fc7a18_a0dc_4631_b36f_73b8f4fe508a(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return GetValue("Performance");
        }
        public ITagProperty[] GetTags00fc7a18_a0dc_4631_b36f_73b8f4fe508a()
        {                                   
            return new ITagProperty[0]; 
        }


        public ITagProperty[] GetScreenTags00fc7a18_a0dc_4631_b36f_73b8f4fe508a()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Reads slot 0 only. The matching GetTags method supplies the Quality tag there.
         /// </summary>
         public object Func____303f59d9_d345_49e2_b15b_149058c8e33f(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }
        public ITagProperty[] GetTags303f59d9_d345_49e2_b15b_149058c8e33f()
        {                                   
            // The only element is the Quality member of VT_OEE[0].
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_OEE["+(0).ToString()+"].Quality;0", true)};
        }


        public ITagProperty[] GetScreenTags303f59d9_d345_49e2_b15b_149058c8e33f()
        {
            return new ITagProperty[0]; 
        }


         /// <summary>
         /// Ignores its argument and returns GetValue for "Quality". Its tag and screen-tag lists
         /// are both empty.
         /// </summary>
         public object Func____9a4e6cfb_13ed_4ebf_aaa4_582c882842c1(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return GetValue("Quality");
        }
        public ITagProperty[] GetTags9a4e6cfb_13ed_4ebf_aaa4_582c882842c1()
        {                                   
            return new ITagProperty[0]; 
        }


        public ITagProperty[] GetScreenTags9a4e6cfb_13ed_4ebf_aaa4_582c882842c1()
        {
            return new ITagProperty[0]; 
        }


        #endregion



         /// <summary>
         /// Calls RunServiceClientHelper.RunServiceClient with "Startup". It touches none of the
         /// bound objects, so it does not need Document to have been assigned.
         /// </summary>
         public  void Startup(ILogicalUnit sender)
        {
         RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
