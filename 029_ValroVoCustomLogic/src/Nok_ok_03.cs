/*
 * Screen logic for one graphics document. The Document setter captures the document's window and
 * its "Image1" bitmap. Static members forward window properties and commands to that captured
 * window. A single screen tag slot, bValue, is read and written by name, and the changing and
 * changed events fire around each replacement. Dispose releases the bitmap and clears the window
 * reference.
 */
using Graphics;
using Kernel;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;


namespace ValroVo.CustomLogic
{
	public class Nok_ok_03 : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Static, so every instance shares it: the last Document assignment wins, and Dispose on
		/// any instance clears it for all. Document must be set before any window member is used.
		/// </summary>
		private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow;
		private static Boolean IsRunningWeb;
		private Graphics.Objects.ScriptObjects.IBitmap m_Image1;
		
		public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
		{
			set
			{
				m_oWindow = value.getWindow();
				// An object named "Image1" that is not an IBitmap makes this cast throw.
				this.m_Image1 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image1");
			}
		}
		
		
		
		private static Graphics.Objects.ScriptObjects.IGWindow Window
		{
			get { 
				return m_oWindow;
			}
		}
		
		private static System.Double Width
		{
			get { 
				return m_oWindow.Width;
			}
			set { 
				m_oWindow.Width = value;
			}
		}
		private static System.Double Height
		{
			get { 
				return m_oWindow.Height;
			}
			set { 
				m_oWindow.Height = value;
			}
		}
		private static System.Double Left
		{
			get { 
				return m_oWindow.Left;
			}
			set { 
				m_oWindow.Left = value;
			}
		}
		private static System.Double Top
		{
			get { 
				return m_oWindow.Top;
			}
			set { 
				m_oWindow.Top = value;
			}
		}
		
		private static System.String Title
		{
			get { 
				return m_oWindow.Title;
			}
			set { 
				m_oWindow.Title = value;
			}
		}
	
		
		#region Window Functions
		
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

		private static void Print(System.String title)
		{
			m_oWindow.Print(title);
		}

		#endregion Window Functions
		
		
		#region Draw Objects	
				
		private Graphics.Objects.ScriptObjects.IBitmap Image1
		{
			get {
				
				return m_Image1;
			}
		}
		#endregion Draw Objects
		
		
		#region ScreenTags
		
		private Kernel.Tag.ScriptTagWrapper m_bValue = Kernel.Tag.ScriptTagWrapper.Default;
		private Kernel.Tag.ScriptTagWrapper bValue
		{
			get { 
				return m_bValue;
			}
			set { 
				// Tags are compared by _Name only, so a new wrapper with the same name is ignored
				// and no events fire.
				if(m_bValue._Name != value._Name)
				{
					OnScreenTagChanging("bValue");
					m_bValue = value;		
					OnScreenTagChanged("bValue");
				}
			}
		}
				
		public void setScreenTag(System.String varName, ScriptTagWrapper tag)
      	{
         	// Name matching is case-insensitive. Any other name is silently ignored, and
         	// getScreenTag returns null for it.
         	if(varName.ToUpper() == "BVALUE")
         	{
            	this.bValue = tag; 				
         	}
      	}

      	public ScriptTagWrapper getScreenTag(System.String varName)
      	{
         	if(varName.ToUpper() == "BVALUE")
         	{
            	return this.bValue; 
         	}
         	return null;
      	}
		
		public Object getScreenTagValue(String screenTagExpr)
        {
         	try
            {          
               String[] fields = new String[]{screenTagExpr};
               if (screenTagExpr.Contains('.'))
                fields = screenTagExpr.Split('.');
               // Example: "#bValue.Quality" splits into ["#bValue","Quality"], and "#" is stripped
               // to find bValue. A tag named "A/B/Tag1" then yields "Tag1", and the loop appends
               // ".Quality". An unknown name makes getScreenTag return null, which throws here;
               // the catch then turns this, like any other failure, into a null result.
               String varExpr = getScreenTag(fields[0].Replace("#", ""))._Name.Split('/').Last();
               if (fields.Length>1)
                {
                   for (int i = 1; i < fields.Length; i++)
                        varExpr += ("." + fields[i]);
                }               
               
               return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(varExpr);
            }
            catch {}
            return null;
        }
		
		
		public event ScreenTagChangingHandler ScreenTagChanging;
      	
		/// <summary>
		/// A handler is kept at most once: any existing entries with the same method and target are
		/// removed before it is added again.
		/// </summary>
		public void RegisterOnScreenTagChanging( ScreenTagChangingHandler handler )
		{
			if(ScreenTagChanging == null )
				ScreenTagChanging += handler;
			else
			{
				UnregisterOnScreenTagChanging(handler);
				ScreenTagChanging += handler;	
			}
		}

		public void UnregisterOnScreenTagChanging( ScreenTagChangingHandler handler )
		{
			if(ScreenTagChanging != null)
			{
				foreach(Delegate d in ScreenTagChanging.GetInvocationList())
				{
					// Matching uses Method and Target rather than delegate equality, and every
					// matching entry is removed. The loop walks a snapshot from GetInvocationList,
					// so removing entries during it is allowed.
					if(d.Method == handler.Method && d.Target == handler.Target)
						ScreenTagChanging -= (ScreenTagChangingHandler)d;
				}
			}
		}



      	private void OnScreenTagChanging(string screenTag)
      	{
        	if(ScreenTagChanging != null )
            	ScreenTagChanging(screenTag);
      	}
		
		public event ScreenTagChangedHandler ScreenTagChanged;
      	
		public void RegisterOnScreenTagChanged( ScreenTagChangedHandler handler )
		{
			if(ScreenTagChanged == null )
				ScreenTagChanged += handler;
			else
			{
				UnregisterOnScreenTagChanged(handler);
				ScreenTagChanged += handler;
			}
		}
		public void UnregisterOnScreenTagChanged( ScreenTagChangedHandler handler )
		{
			if(ScreenTagChanged != null)
			{
				foreach(Delegate d in ScreenTagChanged.GetInvocationList())
				{
					if(d.Method == handler.Method && d.Target == handler.Target)
						ScreenTagChanged -= (ScreenTagChangedHandler)d;
				}
			}
		}
		
      	private void OnScreenTagChanged(string screenTag)
      	{
        	if(ScreenTagChanged != null )
            	ScreenTagChanged(screenTag);
      	}
		
		#endregion ScreenTags
		
		
		#region Disposal
		
		public void Dispose()
		{
			
            // Fields are nulled after release, so a second Dispose call does nothing further.
            if(this.m_Image1 != null)
            {
               this.m_Image1.Dispose();
               this.m_Image1 = null;	
            }
			
			if(m_oWindow != null)
				m_oWindow = null;
		}
		#endregion Disposal
		#region ReadOnly Tags
		
		public Object Func____c733ebae_3a44_4c19_b606_c9da83c80a77(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
// Returns the current bValue tag's value. The argument is not used.
return this.bValue.Value;
		}
		
		public Kernel.Tag.ITagProperty[] GetTagsc733ebae_3a44_4c19_b606_c9da83c80a77()
		{
// This expression reads no plain tags, only the screen tag listed by the next method.
return new Kernel.Tag.ITagProperty[]{};
		}
		
		public Kernel.Tag.ITagProperty[] GetScreenTagsc733ebae_3a44_4c19_b606_c9da83c80a77()
		{
// Reads bValue at call time, so the property reflects whichever tag is assigned when this runs.
return new Kernel.Tag.ITagProperty[]{this.bValue.GetSubscribedProperty()};
		}

		#endregion ReadOnly Tags
		#region Logical Unit's event handlers
		public void Startup(ILogicalUnit sender
)		{
			// The sender is not used; only the "Startup" name is passed on.
			RunServiceClientHelper.RunServiceClient("Startup");

		}
		#endregion
	}
}
