using System;
using System.Linq;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
    public class Dash04b : IDocumentLogic, IDisposable
    {
        #region Window Variables

		private static IGWindow m_oWindow;
        private static bool IsRunningWeb;

        // Gets the Document from runtime and sets up all the COM Objects on the document to local variables

        public IGDocumentWrapper Document
        {
            set
            {
                // The window is stored in a static field, so the most recently set document's
                // window is the one every instance's window helpers act on.
                m_oWindow = value.getWindow();

                // Save Graphic COM Objects To Local Variables.
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
                // Each cast assumes the named object exists with that type; a wrong type throws
                // InvalidCastException when the document is set.
                m_Bitmap24 = (IBitmap)value.getScriptGraphicObjectByName("Bitmap24");
                m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
            }
        }        
        #endregion

        #region Window Code behind

        /// <summary>
        ///  Gets the current IGWindow object..
        /// </summary>
        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }        

        /// <summary>
        ///  Gets or sets the width of the client area of the IGWindow object.
		///  Only for windows of WF_SIZEABLE style...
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
        
        /// <summary>
        ///  Gets or sets the height of the client area of the IGWindow object.
		///  Only for windows of WF_SIZEABLE style...
        /// </summary>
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

        /// <summary>
        ///  Gets or sets the left position of the client area of the IGWindow object.
        /// </summary>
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

        /// <summary>
        ///  Gets or sets the top position of the client area of the IGWindow object.
        /// </summary>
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

        /// <summary>
        ///  Gets or sets the title of the IGWindow object.
        /// </summary>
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
        ///  Maximize the given IGWindow object...
        /// </summary>
        private static void Maximize()
        {
			m_oWindow.Maximize();
        }

        /// <summary>
        ///  Minimize the given IGWindow object...
        /// </summary>        
        private static void Minimize()
        {
			m_oWindow.Minimize();
        }

        /// <summary>
        ///  Restore the given IGWindow object...
        /// </summary>        
        private static void Restore()
        {
			m_oWindow.Restore();
        }        

        /// <summary>
        ///  Close the coresponding IGWindow object...
        /// </summary>
        private static void Close()
        {
			m_oWindow.Close();
        }  

        /// <summary>
        ///  Print current screen. 
        ///  Param    : Title
        /// </summary>        
        private static void Print(string title)
        {
			m_oWindow.Print(title);
        }
        #endregion

        #region Local Script Variables

        // -----
        // COM Objects should be declared here as variables
        // -----

        /// <summary>
        ///  Gets the IRectangle on the IGWindow object with the Name = Rectangle1.
        /// </summary>
        private IRectangle Rectangle1
        {
            get
            {
                return m_Rectangle1;
            }
        }

        /// <summary>
        ///  Gets the IBitmap on the IGWindow object with the Name = Bitmap24.
        /// </summary>
        private IBitmap Bitmap24
        {
            get
            {
                return m_Bitmap24;
            }
        }

        /// <summary>
        ///  Gets the IBitmap on the IGWindow object with the Name = Image2.
        /// </summary>
        private IBitmap Image2
        {
            get
            {
                return m_Image2;
            }
        }

        /// <summary>
        ///  Gets the ILabel on the IGWindow object with the Name = Label3.
        /// </summary>
        private ILabel Label3
        {
            get
            {
                return m_Label3;
            }
        }

        /// <summary>
        ///  Gets the ILabel on the IGWindow object with the Name = Label4.
        /// </summary>
        private ILabel Label4
        {
            get
            {
                return m_Label4;
            }
        }

        /// <summary>
        ///  Gets the ILabel on the IGWindow object with the Name = Label2.
        /// </summary>
        private ILabel Label2
        {
            get
            {
                return m_Label2;
            }
        }

        /// <summary>
        ///  Gets the ILabel on the IGWindow object with the Name = Label1.
        /// </summary>
        private ILabel Label1
        {
            get
            {
                return m_Label1;
            }
        }

    IRectangle m_Rectangle1;
    IBitmap m_Bitmap24;
    IBitmap m_Image2;
    ILabel m_Label3;
    ILabel m_Label4;
    ILabel m_Label2;
    ILabel m_Label1;
            
        #endregion

        #region Screen Tag methods

        ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;

        /// <summary>
        /// Gets/Sets current screen tag object.
        /// Also create the event handlers that drive the dynamicity changes.
        /// </summary>
        private ScriptTagWrapper sTitle
        {
            get
            {
                return m_sTitle;
            }
            set
            {
                // Tags are compared by _Name only, so assigning a different wrapper with the same
                // name neither replaces the field nor raises the changing and changed events.
                if (m_sTitle._Name != value._Name)
                {
                    // The changing event fires while the old tag is still in place and the changed
                    // event after the new one is stored, so subscribers can unhook from the old
                    // tag and hook onto the new one.
                    OnScreenTagChanging("sTitle");
                    m_sTitle = value;
                    OnScreenTagChanged("sTitle");
                }
            }
        }

        ScriptTagWrapper m_fValue = ScriptTagWrapper.Default;

        /// <summary>
        /// Gets/Sets current screen tag object.
        /// Also create the event handlers that drive the dynamicity changes.
        /// </summary>
        private ScriptTagWrapper fValue
        {
            get
            {
                return m_fValue;
            }
            set
            {
                if (m_fValue._Name != value._Name)
                {
                    OnScreenTagChanging("fValue");
                    m_fValue = value;
                    OnScreenTagChanged("fValue");
                }
            }
        }

        ScriptTagWrapper m_sUnit = ScriptTagWrapper.Default;

        /// <summary>
        /// Gets/Sets current screen tag object.
        /// Also create the event handlers that drive the dynamicity changes.
        /// </summary>
        private ScriptTagWrapper sUnit
        {
            get
            {
                return m_sUnit;
            }
            set
            {
                if (m_sUnit._Name != value._Name)
                {
                    OnScreenTagChanging("sUnit");
                    m_sUnit = value;
                    OnScreenTagChanged("sUnit");
                }
            }
        }

        ScriptTagWrapper m_iColor = ScriptTagWrapper.Default;

        /// <summary>
        /// Gets/Sets current screen tag object.
        /// Also create the event handlers that drive the dynamicity changes.
        /// </summary>
        private ScriptTagWrapper iColor
        {
            get
            {
                return m_iColor;
            }
            set
            {
                if (m_iColor._Name != value._Name)
                {
                    OnScreenTagChanging("iColor");
                    m_iColor = value;
                    OnScreenTagChanged("iColor");
                }
            }
        }

        /// <summary>
        /// Set a screen tag by its Local variable name
        /// </summary>
        /// <param name="varName">the name of the variable</param>
        /// <param name="tag">the tag object to set</param>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Matching is case-insensitive; an unknown name is ignored silently and leaves every
            // screen tag unchanged.
            switch(varName.ToUpper())
            {
                case "STITLE":
                    sTitle = tag;
                    break;
                case "FVALUE":
                    fValue = tag;
                    break;
                case "SUNIT":
                    sUnit = tag;
                    break;
                case "ICOLOR":
                    iColor = tag;
                    break;
            }
        }

        /// <summary>
        /// Get a screen tag by its Local variable name
        /// </summary>
        /// <param name="varName">the name of the variable</param>
        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch(varName.ToUpper())
            {
                case "STITLE":
                    return sTitle;
                case "FVALUE":
                    return fValue;
                case "SUNIT":
                    return sUnit;
                case "ICOLOR":
                    return iColor;
            }
            // Null signals an unknown screen tag name; callers that dereference the result must
            // check it first.
            return null;
        }

        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] screenTagParts = new string[] {screenTagExpr};
                if (screenTagExpr.Contains('.'))
                    screenTagParts = screenTagExpr.Split('.');

                // The part before the first dot names the screen tag, with any '#' removed; only
                // the last '/'-separated segment of the bound tag's name is kept, and the
                // remaining dotted parts are appended back as members.
                string tagExpr = getScreenTag(screenTagParts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (screenTagParts.Length > 1)
                {
                    for ( int i = 1; i < screenTagParts.Length; i++ )
                        tagExpr = tagExpr + "." + screenTagParts[i];
                }

                return ScreenTagItem.NormalizeRuntimeCall(tagExpr);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// A Public event thet fires just BEFORE a screen tag has changed to alert subscribers of the change.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Subscribe a method to the event that fires just BEFORE a screen tag has changed.
        /// </summary>
        /// <param name="handler">the method to register</param>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // Re-registering first removes any existing subscription with the same method and
            // target, so a handler is never invoked twice for one change.
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }

        /// <summary>
        /// Unsubscribe a method from the event that fires just BEFORE a screen tag has changed.
        /// </summary>
        /// <param name="handler">the method to unregister</param>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                foreach (Delegate deleg in ScreenTagChanging.GetInvocationList())
                {
                    // Matching on Method and Target removes an equivalent handler even when it is
                    // a different delegate instance.
                    if (deleg.Method == handler.Method && deleg.Target == handler.Target)
                    {
                        ScreenTagChanging -= ((ScreenTagChangingHandler)deleg);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the ScreenTagChanging event
        /// </summary>
        /// <param name="screenTag">The screen tag local variable name that is changing</param>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }

        /// <summary>
        /// A Public event thet fires just AFTER a screen tag has changed to alert subscribers of the change.
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Subscribe a method to the event that fires just AFTER a screen tag has changed.
        /// </summary>
        /// <param name="handler">the method to register</param>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            // Same rule as the changing event: one subscription per method and target.
            if (ScreenTagChanged == null)
                ScreenTagChanged += handler;
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }

        /// <summary>
        /// Unsubscribe a method from the event that fires just AFTER a screen tag has changed.
        /// </summary>
        /// <param name="handler">the method to unregister</param>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate deleg in ScreenTagChanged.GetInvocationList())
                {
                    if (deleg.Method == handler.Method && deleg.Target == handler.Target)
                    {
                        ScreenTagChanged -= ((ScreenTagChangedHandler)deleg);
                    }
                }
            }
        }

        /// <summary>
        /// Fires the ScreenTagChanged event
        /// </summary>
        /// <param name="screenTag">The screen tag local variable name that is changing</param>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }

        #endregion

        #region Object Disposing Methods
        
        /// <summary>
        /// Each graphic object is disposed once and its field set to null, so a second call to
        /// Dispose does nothing. The window reference is only cleared, not disposed, because this
        /// class does not create it.
        /// </summary>
        public void Dispose()
        {
            // Dispose all Graphic objects...
            
            if (m_Rectangle1 != null) 
            {
                m_Rectangle1.Dispose();
                m_Rectangle1 = null;
            }

            if (m_Bitmap24 != null) 
            {
                m_Bitmap24.Dispose();
                m_Bitmap24 = null;
            }

            if (m_Image2 != null) 
            {
                m_Image2.Dispose();
                m_Image2 = null;
            }

            if (m_Label3 != null) 
            {
                m_Label3.Dispose();
                m_Label3 = null;
            }

            if (m_Label4 != null) 
            {
                m_Label4.Dispose();
                m_Label4 = null;
            }

            if (m_Label2 != null) 
            {
                m_Label2.Dispose();
                m_Label2 = null;
            }

            if (m_Label1 != null) 
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
 
            // Dispose window object

            if (m_oWindow != null) 
            {                
                // m_oWindow is static, so clearing it affects every instance of this class, and
                // the static window helpers will throw until Document is set again.
                m_oWindow = null;
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Action that refreshes the value label and the needle angle together, so both always
        /// reflect the same read of fValue, MinValue and MaxValue.
        /// </summary>
        public void Func____cffc4488_0740_4de0_ab38_5b0896a6f7fd(ILogicalUnit sender)
        {
            // The casts assume fValue holds a double and sUnit holds a string; any other boxed
            // type throws InvalidCastException and the rest of the action, including the needle,
            // is not updated.
            double Value = (double)fValue.Value;
            string Tag_1 = (string)sUnit.Value;
            // Two spaces separate the number from its unit; the number uses the current culture's
            // default double format.
            Label2.Text = Value.ToString() + "  " + Tag_1;
            // Value is reused here: from this line on it holds the offset from MinValue, not the
            // displayed reading, so Label2 must be written before it is overwritten.
            Value = (double)fValue.GetMember(".MinValue").Value;
            // The subtraction shifts the reading so that MinValue maps to zero; a reading below
            // MinValue gives a negative offset and the needle turns past -90.
            Value = fValue.Value - Value;
            // RangeDeg is percent of span per engineering unit; with MinValue 0 and MaxValue 200
            // it is 100 / 200 = 0.5, so a value of 150 gives 150 * 0.5 = 75 percent. If MaxValue
            // equals MinValue the divisor is zero and the double result is infinity or NaN rather
            // than an exception.
            double RangeDeg = 100 / (fValue.GetMember(".MaxValue").Value - fValue.GetMember(".MinValue").Value);
            // Multiplying percent by 1.8 maps 0..100 percent onto 0..180 degrees, so 75 percent
            // becomes 135 degrees of needle sweep.
            double AngleDeg = Value * RangeDeg * 1.8;
            // Subtracting 90 centres the sweep on the image's zero angle: the minimum shows at
            // -90, mid-range at 0 and the maximum at +90. In the example above the needle is set
            // to 45.
            Image2.Angle = AngleDeg - 90;
        }
        #endregion
        
        #region Script Behind Code


        /// <summary>
        /// These scripts use no global tags, so their global tag lists are always empty.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetTagscffc4488_0740_4de0_ab38_5b0896a6f7fd()
        {return new Kernel.Tag.ITagProperty[0];}

        /// <summary>
        /// Lists the screen tags the action above reads, so the runtime can re-run it when any of
        /// them changes. The order matches the reads in the action but the array length must stay
        /// 4.
        /// </summary>
        public Kernel.Tag.ITagProperty[] GetScreenTagscffc4488_0740_4de0_ab38_5b0896a6f7fd()
        {Kernel.Tag.ITagProperty[] result = new Kernel.Tag.ITagProperty[4];

            // If a member lookup throws, the slots not yet filled stay null and the partial array
            // is still returned, so callers must tolerate null entries.
            try
            {
            result[0] = fValue.GetSubscribedProperty();
            result[1] = sUnit.GetSubscribedProperty();
            result[2] = fValue.GetMember(".MinValue").GetSubscribedProperty();
            result[3] = fValue.GetMember(".MaxValue").GetSubscribedProperty();
            }catch (Exception){}

            return result;
        }

        /// <summary>
        /// Dynamic property scripts return a bound tag's value directly; each one has a matching
        /// GetScreenTags method naming the single tag it reads so it is re-evaluated when that tag
        /// changes.
        /// </summary>
        public object Func____91b13dde_3a37_4a17_b76a_82fd545b8e33(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iColor.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags91b13dde_3a37_4a17_b76a_82fd545b8e33()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTags91b13dde_3a37_4a17_b76a_82fd545b8e33()
        {return new Kernel.Tag.ITagProperty[1]
            {iColor.GetSubscribedProperty()};}

        public object Func____0031793c_0ded_4558_a8f0_fa217db6d937(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fValue.GetMember(".MinValue").Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags0031793c_0ded_4558_a8f0_fa217db6d937()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTags0031793c_0ded_4558_a8f0_fa217db6d937()
        {return new Kernel.Tag.ITagProperty[1]
            {fValue.GetMember(".MinValue").GetSubscribedProperty()};}

        public object Func____0ac34d40_dc45_4ac0_8ada_bdfb89dc3d07(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iColor.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags0ac34d40_dc45_4ac0_8ada_bdfb89dc3d07()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTags0ac34d40_dc45_4ac0_8ada_bdfb89dc3d07()
        {return new Kernel.Tag.ITagProperty[1]
            {iColor.GetSubscribedProperty()};}

        public object Func____8713ebc0_a28e_498f_8b2c_034369f59531(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return fValue.GetMember(".MaxValue").Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags8713ebc0_a28e_498f_8b2c_034369f59531()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTags8713ebc0_a28e_498f_8b2c_034369f59531()
        {return new Kernel.Tag.ITagProperty[1]
            {fValue.GetMember(".MaxValue").GetSubscribedProperty()};}

        public object Func____d359740f_0c45_4031_b937_c5699fc9a1ef(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iColor.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTagsd359740f_0c45_4031_b937_c5699fc9a1ef()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTagsd359740f_0c45_4031_b937_c5699fc9a1ef()
        {return new Kernel.Tag.ITagProperty[1]
            {iColor.GetSubscribedProperty()};}

        public object Func____4308a086_5caf_4874_b9d8_306c076845e2(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return iColor.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags4308a086_5caf_4874_b9d8_306c076845e2()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTags4308a086_5caf_4874_b9d8_306c076845e2()
        {return new Kernel.Tag.ITagProperty[1]
            {iColor.GetSubscribedProperty()};}

        public object Func____87c993a1_3a77_45b6_8408_e9bed8b1118d(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return sTitle.Value;
        }

        public Kernel.Tag.ITagProperty[] GetTags87c993a1_3a77_45b6_8408_e9bed8b1118d()
        {return new Kernel.Tag.ITagProperty[0];}

        public Kernel.Tag.ITagProperty[] GetScreenTags87c993a1_3a77_45b6_8408_e9bed8b1118d()
        {return new Kernel.Tag.ITagProperty[1]
            {sTitle.GetSubscribedProperty()};}
        /// <summary>
        /// Runs when the screen opens and starts the background service client with the "Startup"
        /// argument.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {

			RunServiceClientHelper.RunServiceClient("Startup");

        }

        #endregion

    }
}
