using System;
using System.Collections.Generic;
using System.Linq;
using Graphics;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Tag;
using Graphics.Objects.ScriptObjects;
using Kernel;
using System.Data.SqlClient;
using System.Data.SqlTypes;
namespace ValroVo.CustomLogic
{	public class BitFromInt_Display_02: IDocumentLogic,IDisposable{
		#region Variables
		/// <summary>
		/// The window is static, so every instance shares the last window assigned, and disposing
		/// any instance clears it for all.
		/// </summary>
		private static IGWindow m_oWindow = null;  // Static Object reference to window
		private ScriptTagWrapper m_title = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_value = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_iBitPos = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_sFalse = ScriptTagWrapper.Default;
		private ScriptTagWrapper m_sTrue = ScriptTagWrapper.Default;
		private static bool IsRunningWeb;
		#endregion // Variables

		#region Object Reference
		IRectangle m_Rectangle1;
		IRectangle m_Rectangle2;
		ILabel m_Label1;
		ILabel m_Label2;

		#endregion // Object Reference

		#region Constructor
		public BitFromInt_Display_02()
		{
		}

		public IGDocumentWrapper Document
		{
			set
			{
				// The graphic objects are looked up by their names in the document; a missing or
				// differently typed object leaves the field null and the logic using it throws.
				m_oWindow = value.getWindow();
				m_Rectangle1 = value.getScriptGraphicObjectByName("Rectangle1") as IRectangle;
				m_Rectangle2 = value.getScriptGraphicObjectByName("Rectangle2") as IRectangle;
				m_Label1 = value.getScriptGraphicObjectByName("Label1") as ILabel;
				m_Label2 = value.getScriptGraphicObjectByName("Label2") as ILabel;
			}
		}
		#endregion // Constructor

		#region Window Properties & Methods

		static IGWindow Window
		{ get{ return m_oWindow; } }
		/// <summary>
		/// These helpers throw if no document has been set yet or after dispose has cleared the
		/// window.
		/// </summary>
		static double Width
		{ get{ return m_oWindow.Width; } set{ m_oWindow.Width = value; } }
		static double Height
		{ get{ return m_oWindow.Height; } set{ m_oWindow.Height = value; } }
		static double Left
		{ get{ return m_oWindow.Left; } set{ m_oWindow.Left = value; } }
		static double Top
		{ get{ return m_oWindow.Top; } set{ m_oWindow.Top = value; } }
		static string Title
		{ get{ return m_oWindow.Title; } set{ m_oWindow.Title = value; } }
		static void Maximize()
		{ m_oWindow.Maximize(); }
		static void Minimize()
		{ m_oWindow.Minimize(); }
		static void Restore()
		{ m_oWindow.Restore(); }
		static void Close()
		{ m_oWindow.Close(); }
		static void Print(string title)
		{ m_oWindow.Print(title); }
		#endregion // Window Properties & Methods

		#region IDispose Implementation
		// De-initialize Variables, Timer, Controller, POU etc..
		public void Dispose()
		{
			// Release Object References
			if (m_Rectangle1 != null)
			{
				m_Rectangle1.Dispose();
				m_Rectangle1 = null;
			}

			if (m_Rectangle2 != null)
			{
				m_Rectangle2.Dispose();
				m_Rectangle2 = null;
			}

			if (m_Label1 != null)
			{
				m_Label1.Dispose();
				m_Label1 = null;
			}

			if (m_Label2 != null)
			{
				m_Label2.Dispose();
				m_Label2 = null;
			}


			// Release Window Reference

			if (m_oWindow != null)
			{
				// Only the reference is dropped; the window itself is not closed or disposed here.
				m_oWindow = null;
			}
		}
		#endregion // IDispose Implementation

		#region Object Properties

		IRectangle Rectangle1
		{ get{ return m_Rectangle1; } }
		IRectangle Rectangle2
		{ get{ return m_Rectangle2; } }
		ILabel Label1
		{ get{ return m_Label1; } }
		ILabel Label2
		{ get{ return m_Label2; } }

		#endregion // Object Properties

		#region Screen Tag
		private ScriptTagWrapper title
		{
			get
			{ return m_title; }
			set
			{
				// Assignment is skipped when the new tag has the same name, so the changing and
				// changed events fire only for a real rename; a null tag throws here.
				if( m_title._Name != value._Name )
				{
				    OnScreenTagChanging("title");
					m_title = value;
				    OnScreenTagChanged("title");
				}
		    }
		}

		private ScriptTagWrapper value
		{
			get
			{ return m_value; }
			set
			{
				if( m_value._Name != value._Name )
				{
				    OnScreenTagChanging("value");
					m_value = value;
				    OnScreenTagChanged("value");
				}
		    }
		}

		private ScriptTagWrapper iBitPos
		{
			get
			{ return m_iBitPos; }
			set
			{
				if( m_iBitPos._Name != value._Name )
				{
				    OnScreenTagChanging("iBitPos");
					m_iBitPos = value;
				    OnScreenTagChanged("iBitPos");
				}
		    }
		}

		private ScriptTagWrapper sFalse
		{
			get
			{ return m_sFalse; }
			set
			{
				if( m_sFalse._Name != value._Name )
				{
				    OnScreenTagChanging("sFalse");
					m_sFalse = value;
				    OnScreenTagChanged("sFalse");
				}
		    }
		}

		private ScriptTagWrapper sTrue
		{
			get
			{ return m_sTrue; }
			set
			{
				if( m_sTrue._Name != value._Name )
				{
				    OnScreenTagChanging("sTrue");
					m_sTrue = value;
				    OnScreenTagChanged("sTrue");
				}
		    }
		}


		/// <summary>
		/// Assign screen tag to document
		/// </summary>
		/// <param name="varName">Variable name</param>
		/// <param name="tag">Screen tag</param>
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// Names match without regard to case; an unknown name is ignored without error.
			switch (varName.ToUpper())
			{
				case "TITLE":
					title = tag;
				break;
			 
				case "VALUE":
					value = tag;
				break;
			 
				case "IBITPOS":
					iBitPos = tag;
				break;
			 
				case "SFALSE":
					sFalse = tag;
				break;
			 
				case "STRUE":
					sTrue = tag;
				break;
			}
		}

		/// <summary>
		/// Request the assignment of screen tag from document
		/// </summary>
		/// <param name="varName">Variable name</param>
		/// <returns>Tag config</returns>
		public ScriptTagWrapper getScreenTag(string varName)
		{

			// Unknown names give null, which callers that read members of the result must allow
			// for.
			switch (varName.ToUpper())
			{
				case "TITLE":
					return title;
				case "VALUE":
					return value;
				case "IBITPOS":
					return iBitPos;
				case "SFALSE":
					return sFalse;
				case "STRUE":
					return sTrue;

			}

			return null;
		}

        /// <summary>
        /// Get reference screen tag config e.g "SCR01/BOARD/AI01.VALUE"
        /// </summary>
        /// <param name="screenTagExpr">Screen tag Variable name with form VARNAME or VARNAME.CONFIGNAME</param>
        /// <returns>Tag config</returns>
		public object getScreenTagValue(string screenTagExpr)
		{
		    // Any failure, including a null expression or an unknown variable, gives null rather
		    // than an exception.
		    try
            {
                string[] names = new[] { screenTagExpr };

                // # Support #
                // VARNAME.CONFIGNAME
                if (screenTagExpr.Contains('.'))
                    names = screenTagExpr.Split('.');

                // Get Screen Tag
                var screenTag = getScreenTag(names[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();

                // Additional config identifier
                if (names.Length > 1)
                {
                    // Any further dot-separated parts are joined back on after the short tag name,
                    // so "VALUE.CONFIG" becomes the short name followed by ".CONFIG".
                    for (var i = 1; i < names.Length; i++)
                    {
                        screenTag += "." + names[i];
                    }
                }

                return ScreenTagItem.NormalizeRuntimeCall(screenTag);
            }
            catch (Exception)
            {
                // Ignore
            }

            return null;
		}


		// Declare Event handler for screen tag feature
		public event ScreenTagChangingHandler ScreenTagChanging;
		/// <summary>
		/// Register on screen tag changing event handler
		/// </summary>
		public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			// De-register the event handler before registering it.
            // This is necessary to ensure we don't end up with multiple event handler registered
            if( ScreenTagChanging == null )
            {
                // Register for the first time
                ScreenTagChanging += handler;
            }

            else
            {
                // De-register the screen tag changing event for
                // the current instance
                UnregisterOnScreenTagChanging(handler);

                // Re-register the event handler
                ScreenTagChanging += handler;
            }
		}


		/// <summary>
		/// Destroy registered event handler
		/// </summary>
		public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
		{
			if( this.ScreenTagChanging != null )
			{
				// The invocation list is a copy, so removing entries while looping over it is
				// allowed; every entry with the same method and target is removed.
				foreach (Delegate i in ScreenTagChanging.GetInvocationList())
				{
					if ((i.Method == handler.Method) && (i.Target == handler.Target))
					{
						ScreenTagChanging -= (ScreenTagChangingHandler) i;                  
					}
				}
			}

		}

		/// <summary>
		/// Fires when screen tag is about to change
		/// </summary>
		/// <param name="screenTag">Name of screen tag</param>
		private void OnScreenTagChanging(string screenTag)
		{
		    if( ScreenTagChanging != null )
            {
				ScreenTagChanging(screenTag);	
            }
		}



		// Declare Event handler for screen tag feature
		public event ScreenTagChangedHandler ScreenTagChanged;
		/// <summary>
		/// Register on screen tag changed event handler
		/// </summary>
		public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			// De-register the event handler before registering it.
            // This is necessary to ensure we don't end up with multiple event handler registered
            if( ScreenTagChanged == null )
            {
                // Register for the first time
                ScreenTagChanged += handler;
            }

            else
            {
                // De-register the screen tag changed event for
                // the current instance
                UnregisterOnScreenTagChanged(handler);

                // Re-register the event handler
                ScreenTagChanged += handler;
            }
		}


		/// <summary>
		/// Destroy registered event handler
		/// </summary>
		public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
		{
			if( this.ScreenTagChanged != null )
			{
				foreach (Delegate i in ScreenTagChanged.GetInvocationList())
				{
					if ((i.Method == handler.Method) && (i.Target == handler.Target))
					{
						ScreenTagChanged -= (ScreenTagChangedHandler) i;                  
					}
				}
			}

		}

		/// <summary>
		/// Fires when screen tag has changed
		/// </summary>
		/// <param name="screenTag">Name of screen tag</param>
		private void OnScreenTagChanged(string screenTag)
		{
		    if( ScreenTagChanged != null )
            {
				ScreenTagChanged(screenTag);	
            }
		}

		#endregion // Screen Tag




        #region ##King_Logic##
        //* Logic unit 1
		public void Func____91b5ee81_09ea_4745_96ed_a422cc7834a3(ILogicalUnit sender)
		{
			// The shift uses only the low five bits of the position, so 32 selects bit 0 and a
			// negative position wraps; for example value 10 (binary 1010) with position 1 tests
			// mask 2 and shows the true text, while position 2 tests mask 4 and shows the false
			// text.
			if (((int)value.Value & (1 << (int)iBitPos.Value)) != 0){
				Label2.Text = (string)sTrue.Value;
			}else{
				Label2.Text = (string)sFalse.Value;
			}
    	}
		
	    public ITagProperty[] GetTags91b5ee81_09ea_4745_96ed_a422cc7834a3()
		{
			return new ITagProperty[] { };
		}
		
        public ITagProperty[] GetScreenTags91b5ee81_09ea_4745_96ed_a422cc7834a3()
		{
			// The array has fixed slots in the order value, bit position, true text, false text;
			// if a wrapper throws, the later slots stay null and the array is still returned.
			var screenTags = new ITagProperty[4];
			try
			{
			screenTags[0] = value.GetSubscribedProperty();
			screenTags[1] = iBitPos.GetSubscribedProperty();
			screenTags[2] = sTrue.GetSubscribedProperty();
			screenTags[3] = sFalse.GetSubscribedProperty();
			}
			catch (System.Exception ex)
			{
				// Ignore
			}
			return screenTags;
		}
		

        // * Logic unit 2
        // *$TITLE[SObj:$SO_Window,Title]:=$0[STag:TITLE].Value;
		public object Func____99f11bd7_7d7b_4437_b04c_129f7d963edb(ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// The returned value is written to the window title by the caller, following the rule
			// in the comment above.
			return title.Value;
    	}
		
	    public ITagProperty[] GetTags99f11bd7_7d7b_4437_b04c_129f7d963edb()
		{
			var dynamicTags = new List<ITagProperty>
			{
			};

			// Sorting by name keeps the tag order stable for the caller; the list is empty here,
			// so the result is an empty array.
			return dynamicTags.OrderBy(x => x._N).ToArray();
		}
		
        public ITagProperty[] GetScreenTags99f11bd7_7d7b_4437_b04c_129f7d963edb()
		{
			var screenTags = new List<ITagProperty>
			{
				title.GetSubscribedProperty(),
			};

			return screenTags.ToArray();
		}
		

        // * Logic unit 3
		public void Startup(ILogicalUnit sender)
		{
			// Runs once when the screen starts, before the other logic units are expected to use
			// their tags.
			RunServiceClientHelper.RunServiceClient("Startup" );
    	}
        #endregion
    }
}
