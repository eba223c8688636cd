/*
 * Connects a screen document's named graphic objects and two screen tags, sTitle and bValue, to
 * script handlers. Setting Document stores the window in a static field shared by every instance
 * and looks up Rectangle1, Label1 and Image1 by name, so it must come before any window helper or
 * object property is used. Tags are installed by name through setScreenTag, whose setters raise
 * ScreenTagChanging and ScreenTagChanged around each swap. The paired Func/GetTags/GetScreenTags
 * members that share an identifier suffix return a tag value and the subscribed property behind
 * it, while Image1_MouseUp toggles bValue. Dispose releases the three objects and clears the
 * shared window.
 */
using System;
using System.Linq;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Tag;
using Kernel.Logic;
using Kernel.AppClient;

#pragma warning disable 0168
#pragma warning disable 0219

namespace ValroVo.CustomLogic
{
    public class DO1 : IDocumentLogic, IDisposable
    {
		/// <summary>
		/// Both tag slots start as ScriptTagWrapper.Default and are replaced only through
		/// setScreenTag or the private setters.
		/// </summary>
		private ScriptTagWrapper m_sTitle = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_bValue = ScriptTagWrapper.Default;
	
        /// <summary>
        /// Static, so the window set by the latest Document assignment is seen by all DO1
        /// instances, and any instance's Dispose clears it for the others.
        /// </summary>
        private static IGWindow m_oWindow = null;
		private static bool IsRunningWeb  = false;
		 private IRectangle m_Rectangle1 = null;
		 private ILabel m_Label1 = null;
		 private IBitmap m_Image1 = null;
		
		
		
		#region IDocumentLogic
		
        public IGDocumentWrapper Document
        {
			set
            {
                m_oWindow = value.getWindow();
                // A name whose object is of another type makes the explicit cast throw
                // InvalidCastException.
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
 m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
 m_Image1 = (IBitmap)value.getScriptGraphicObjectByName("Image1");
            }
        }
		
		#endregion
		
		#region Built-in Functions
		
        private static IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

        /// <summary>
        /// This and the other window helpers dereference m_oWindow directly, so calling them before
        /// Document is set or after Dispose throws NullReferenceException.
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
		
		
		private IRectangle Rectangle1
		{
		    get
		    {
		         return m_Rectangle1 ;
			}
		}

		
		private ILabel Label1
		{
		    get
		    {
		         return m_Label1 ;
			}
		}

		
		private IBitmap Image1
		{
		    get
		    {
		         return m_Image1 ;
			}
		}

		
		
		private ScriptTagWrapper sTitle
		{
			get
	        {
				return m_sTitle;
			}
			set
			{
				// Only the tag names are compared: assigning a different wrapper with the same
				// _Name keeps the old wrapper and raises no events. Otherwise listeners get
				// Changing before the swap and Changed after it.
				if (m_sTitle._Name != value._Name)
				{
					OnScreenTagChanging("sTitle");
               		m_sTitle = value;
					OnScreenTagChanged("sTitle");
				}
			}
		}
	
		
		
		
		private ScriptTagWrapper bValue
		{
			get
	        {
				return m_bValue;
			}
			set
			{
				if (m_bValue._Name != value._Name)
				{
					OnScreenTagChanging("bValue");
               		m_bValue = value;
					OnScreenTagChanged("bValue");
				}
			}
		}
	
		
		#region GetSetScreenTags
		
		public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Matching is case-insensitive, so "stitle" and "STITLE" both hit the first case.
            // Unknown names are ignored, and a null name throws.
            switch (varName.ToUpper())
            {
                case "STITLE":
                    sTitle = tag;
                    break;	            
				
                case "BVALUE":
                    bValue = tag;
                    break;	            
				
			}
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case "STITLE":
                        return sTitle;
	            
				
                case "BVALUE":
                        return bValue;
	            
				
				
				// Unknown names give null, which callers such as getScreenTagValue must handle.
				default:
                    return null;
            }
        }
        #endregion
		
		
		#region GetScreenTagValue

        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] _Expression = new string[] { screenTagExpr };
                // Example: "#sTitle.Value" splits into "#sTitle" and "Value". Every '#' is
                // stripped from the first part, the sTitle tag's _Name such as "A/B/Title" is cut
                // to its last segment "Title", and ".Value" is appended to give "Title.Value"
                // before normalizing.
                if (screenTagExpr.Contains('.'))
                {
                    _Expression = screenTagExpr.Split('.');
                }

                string _Value = getScreenTag(_Expression[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (_Expression.Length > 1)
                {
                    for (int i = 1; i < _Expression.Length; i++)
                    {
                        _Value += ("." + _Expression[i]);
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(_Value);
            }
            catch { }
            return null;
        }

        #endregion
		
		#region Events

        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Removing any matching handler before adding means repeated registration leaves exactly
        /// one copy attached, so each change raises it once.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging == null)
            {
                this.ScreenTagChanging += new ScreenTagChangingHandler(handler);
            }
            else
            {
                this.UnregisterOnScreenTagChanging(handler);

                this.ScreenTagChanging += new ScreenTagChangingHandler(handler);
            }
        }

        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging != null)
            {
                // Matching on Method and Target finds a handler even when the caller passes a new
                // delegate instance. GetInvocationList returns a snapshot, so removing entries
                // inside the loop is allowed.
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        this.ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }

        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                // Handlers run synchronously on the thread that assigned the tag, before the
                // setter continues.
                ScreenTagChanging.Invoke(screenTag);
            }
        }

        
        public event ScreenTagChangedHandler ScreenTagChanged; 
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged == null)
            {
                this.ScreenTagChanged += new ScreenTagChangedHandler(handler);
            }
            else
            {
                this.UnregisterOnScreenTagChanged(handler);

                this.ScreenTagChanged += new ScreenTagChangedHandler(handler);
            }
        }

        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged != null)
            {
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        this.ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged.Invoke(screenTag);
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// The null checks make a second Dispose call do nothing. The window is only dropped, not
        /// closed.
        /// </summary>
        public void Dispose()
        {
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
 if (m_Image1 != null)
			 {
				 m_Image1.Dispose();
				 m_Image1 = null;
			 }
 			if (m_oWindow != null) 
			{
				m_oWindow = null;
			}
			
        }

        #endregion

#region  Dynamic Functions
    /// <summary>
    /// The argument is ignored; the result is just the current value of sTitle.
    /// </summary>
    public System.Object Func____2a5d97c0_14d8_408b_a0fe_c008da3f97d7( ITagProperty[] Dynamic_Tag_Var_For_Script )
    {
        return sTitle.Value;
    }
	
	public ITagProperty[] GetTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()
	{
		// No plain tags are needed; the only dependency is the screen tag reported by the next
		// method.
		return new ITagProperty[] {};
		
	}
	
	public ITagProperty[] GetScreenTags2a5d97c0_14d8_408b_a0fe_c008da3f97d7()
	{
		return new ITagProperty[] {sTitle.GetSubscribedProperty()};
		
	}
	 /// <summary>
	 /// Unboxing with (Boolean) throws if bValue holds null or a non-boolean value; otherwise the
	 /// tag is written with the negation, e.g. true becomes false.
	 /// </summary>
	 public void Image1_MouseUp(ILogicalUnit sender) 
	{
		bValue.Value = Convert.ToBoolean(!(Boolean)(bValue.Value));
	}
	 
	 public ITagProperty[] GetTagsd073fd19_733c_4bec_950a_0ee2b6805d78()
    {
        return new ITagProperty[] { };
    }

    public ITagProperty[] GetScreenTagsd073fd19_733c_4bec_950a_0ee2b6805d78()
    {        
        // A one-slot array is built first so that, if reading the subscribed property throws, the
        // caller still gets an array whose single element is null.
        ITagProperty[] arrITagProperties = new ITagProperty[1];

        try
        {
            arrITagProperties[0] = bValue.GetSubscribedProperty();
        }
        catch (Exception) { }
        
        return arrITagProperties;
    }
	
	 public System.Object Func____c36a1fc4_8bdd_4193_b264_c8d031be0a7b( ITagProperty[] Dynamic_Tag_Var_For_Script )
    {
        return bValue.Value;
    }
	
	public ITagProperty[] GetTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b()
	{
		return new ITagProperty[] {};
		
	}
	
	/// <summary>
	/// Unlike the d073fd19 variant, an exception here propagates to the caller.
	/// </summary>
	public ITagProperty[] GetScreenTagsc36a1fc4_8bdd_4193_b264_c8d031be0a7b()
	{
		return new ITagProperty[] {bValue.GetSubscribedProperty()};
		
	}
	
	 public void Startup(ILogicalUnit sender) 
	{
		// The fixed "Startup" argument is passed on each call; the sender is not used.
		RunServiceClientHelper.RunServiceClient("Startup");
	}
	 
#endregion



	}
}
#pragma warning restore 0168
#pragma warning restore 0219
