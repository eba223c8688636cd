/*
 * Connects a screen document to script logic. The Document setter stores the document's window and
 * looks up three bitmaps by name. setScreenTag and getScreenTag map four screen-tag names to
 * wrapper properties; the property setters raise a changing event and a changed event around each
 * swap. getScreenTagValue turns a dotted tag expression into a runtime call. The generated methods
 * return tag values and the properties those tags subscribe to, and Dispose releases the bitmaps.
 * The window field is static, so Document must be set before any window helper is used, and every
 * instance shares the window from the most recent setter call.
 */
using Graphics;
using Kernel;
using Kernel.Base;
using Kernel.AppClient;
using Kernel.Logic;
using Kernel.Security;
using Kernel.Tag;
using System;

using System.Linq;
using System.Resources;
using System.Xml.Schema;
using System.Xml.Serialization;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{	    
	public class WindTurbine : Graphics.IDocumentLogic, IDisposable 
	{   
        /// <summary>
        /// Static, so one value is shared by every instance of this class. The Document setter
        /// assigns it and Dispose sets it to null.
        /// </summary>
        private static IGWindow m_oWindow;
        private static bool IsRunningWeb = false;

        private Graphics.Objects.ScriptObjects.IBitmap m_Image1;
        private Graphics.Objects.ScriptObjects.IBitmap m_Image2;
        private Graphics.Objects.ScriptObjects.IBitmap m_Image3;


        /// <summary>
        /// Each tag starts as ScriptTagWrapper.Default until setScreenTag assigns the real wrapper.
        /// </summary>
        private Kernel.Tag.ScriptTagWrapper m_iColor = Kernel.Tag.ScriptTagWrapper.Default;
        private Kernel.Tag.ScriptTagWrapper m_bRotate = Kernel.Tag.ScriptTagWrapper.Default;
        private Kernel.Tag.ScriptTagWrapper m_iAngle = Kernel.Tag.ScriptTagWrapper.Default;
        private Kernel.Tag.ScriptTagWrapper m_iBlade = Kernel.Tag.ScriptTagWrapper.Default;
        public IGDocumentWrapper Document
        {
            // The property has a setter only. An explicit cast throws InvalidCastException if an
            // object with that name is not an IBitmap, and a missing object passes through the
            // cast as null.
            set { 
              m_oWindow = value.getWindow();                 
              m_Image1 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image1");
              m_Image2 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image2");
              m_Image3 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Image3");
              }
        }
        private static IGWindow Window
        {      get { return m_oWindow; }
        }
        
        /// <summary>
        /// These window helpers dereference m_oWindow directly, so they throw
        /// NullReferenceException before Document is set or after Dispose.
        /// </summary>
        private static Double Width 
        {
            get { return m_oWindow.Width; } 
            set { m_oWindow.Width = value; }
        }
        private static Double Height 
        {
            get { return m_oWindow.Height; } 
            set { m_oWindow.Height = value; }
        }
        private static Double Left 
        {
            get { return m_oWindow.Left; } 
            set { m_oWindow.Left = value; }
        }
        private static Double Top 
        {
            get { return m_oWindow.Top; } 
            set { m_oWindow.Top = value; }
        }
        private static String Title 
        {
            get { return m_oWindow.Title; } 
            set { m_oWindow.Title = value; }
        }

        private static  void Maximize()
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
         
private Graphics.Objects.ScriptObjects.IBitmap Image1
{
	get { return m_Image1; }
}

private Graphics.Objects.ScriptObjects.IBitmap Image2
{
	get { return m_Image2; }
}

private Graphics.Objects.ScriptObjects.IBitmap Image3
{
	get { return m_Image3; }
}
private Kernel.Tag.ScriptTagWrapper iColor
{
	get { return m_iColor; }
	set 
	{  
		// Wrappers are compared by _Name, not by reference. A new wrapper with the same name is
		// ignored and the old one is kept. Changing fires before the assignment and Changed fires
		// after it, so handlers can see the old tag and then the new one.
		if(m_iColor._Name != value._Name)
		{
			OnScreenTagChanging("iColor");
			m_iColor = value;
			OnScreenTagChanged("iColor");
		}
	}
}
private Kernel.Tag.ScriptTagWrapper bRotate
{
	get { return m_bRotate; }
	set 
	{  
		if(m_bRotate._Name != value._Name)
		{
			OnScreenTagChanging("bRotate");
			m_bRotate = value;
			OnScreenTagChanged("bRotate");
		}
	}
}
private Kernel.Tag.ScriptTagWrapper iAngle
{
	get { return m_iAngle; }
	set 
	{  
		if(m_iAngle._Name != value._Name)
		{
			OnScreenTagChanging("iAngle");
			m_iAngle = value;
			OnScreenTagChanged("iAngle");
		}
	}
}
private Kernel.Tag.ScriptTagWrapper iBlade
{
	get { return m_iBlade; }
	set 
	{  
		if(m_iBlade._Name != value._Name)
		{
			OnScreenTagChanging("iBlade");
			m_iBlade = value;
			OnScreenTagChanged("iBlade");
		}
	}
}
		#region IDocumentLogic Members
        /// <summary>
        /// Matching ignores case because of ToUpper, so "iangle" and "IANGLE" both select iAngle.
        /// Unknown names are ignored without any error or event.
        /// </summary>
        public void setScreenTag(String varName, Kernel.Tag.ScriptTagWrapper tag)
        {
            switch (varName.ToUpper())
            {
                case "ICOLOR":
                    iColor = tag;
                    break;
                case "BROTATE":
                    bRotate = tag;
                    break;
                case "IANGLE":
                    iAngle = tag;
                    break;
                case "IBLADE":
                    iBlade = tag;
                    break;
            }
        }

        /// <summary>
        /// Returns null for unknown names, and getScreenTagValue relies on this to fail into its
        /// catch.
        /// </summary>
        public Kernel.Tag.ScriptTagWrapper getScreenTag(String varName)
        {
            switch (varName.ToUpper())
            {
                case "ICOLOR":
                    return iColor;
                case "BROTATE":
                    return bRotate;
                case "IANGLE":
                    return iAngle;
                case "IBLADE":
                    return iBlade;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Example: "#iAngle.Value" splits into ["#iAngle","Value"]. The '#' is stripped, giving
        /// "iAngle", and the tag's _Name, say "A/B/Speed", keeps only its last '/' segment,
        /// "Speed". The remaining parts are appended, giving "Speed.Value", which goes to
        /// NormalizeRuntimeCall. Any exception, such as an unknown name making getScreenTag return
        /// null, is swallowed and the method returns null.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                string[] arrPath = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
		        {
                    arrPath = screenTagExpr.Split('.');
                }
            	// Replace removes every '#' in the first segment, not just a leading one.
            	string tagPath = getScreenTag(arrPath[0].Replace("#", ""))._Name.Split('/').Last();
                if (arrPath.Length > 1)
                {
                    for (int i = 1; i < arrPath.Length; ++i )
                    {
                        tagPath = tagPath + "." + arrPath[i];
                    }
                }
                return ScreenTagItem.NormalizeRuntimeCall(tagPath);
            }
            catch { }
            return null;
        }

        public event Graphics.ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// The handler is unregistered before it is added, so it is never subscribed twice.
        /// </summary>
        public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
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
        public void UnregisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns an array copy, so removing from the event inside the
                // loop does not disturb the iteration.
                foreach(Delegate dlg in ScreenTagChanging.GetInvocationList())
                {
                    // Delegates count as the same when their Method and Target match, so a
                    // different delegate instance wrapping the same method on the same object is
                    // also removed.
                    if (dlg.Method == handler.Method && dlg.Target == handler.Target)
                    {
                        ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)dlg;
                    }
                }
            }
        }

        /// <summary>
        /// With no subscribers the event field is null, so this does nothing.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }
        public event Graphics.ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Same replace-then-add pattern as RegisterOnScreenTagChanging, keeping at most one copy
        /// of each handler.
        /// </summary>
        public void RegisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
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
        public void UnregisterOnScreenTagChanged(Graphics.ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate dlg in ScreenTagChanged.GetInvocationList())
                {
                    if (dlg.Method == handler.Method && dlg.Target == handler.Target)
                    {
                        ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)dlg;
                    }
                }
            }
        }

        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
		#endregion IDocumentLogic Members
		
		#region IDisposable
		 /// <summary>
		 /// Each bitmap is set to null after it is disposed, so calling Dispose again skips work
		 /// already done. The window is not closed, only forgotten. Because that field is static,
		 /// disposing any one instance clears the window for all instances.
		 /// </summary>
		 public void Dispose()
            {					
				  if (m_Image1 != null) 
				  { 
				      m_Image1.Dispose();
                      m_Image1 = null;
                  }
				  					
				  if (m_Image2 != null) 
				  { 
				      m_Image2.Dispose();
                      m_Image2 = null;
                  }
				  					
				  if (m_Image3 != null) 
				  { 
				      m_Image3.Dispose();
                      m_Image3 = null;
                  }
					
				  if (m_oWindow != null) 
				  { 
                      m_oWindow = null;
                  }					
			}
		#endregion

        #region dynamic method
        /// <summary>
        /// The generated methods come in groups sharing one suffix. Func returns the tag's current
        /// Value and ignores its argument. GetTags returns an empty array, and GetScreenTags
        /// returns the single property that the same tag subscribes to.
        /// </summary>
        public object Func____6b6a2a89_046b_4847_aa1f_d5b140186b69(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {return 
            iAngle.Value
        ;
        }

        public Kernel.Tag.ITagProperty[] GetTags6b6a2a89_046b_4847_aa1f_d5b140186b69() 
        {
            return new Kernel.Tag.ITagProperty[]{};
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags6b6a2a89_046b_4847_aa1f_d5b140186b69()
        {
            return new Kernel.Tag.ITagProperty[] {iAngle.GetSubscribedProperty() 
        };
        }


        /// <summary>
        /// Same pattern as the iAngle group, reading iBlade.
        /// </summary>
        public object Func____969211d0_4119_4a38_a631_ddd041ab3e38(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {return 
            iBlade.Value
        ;
        }

        public Kernel.Tag.ITagProperty[] GetTags969211d0_4119_4a38_a631_ddd041ab3e38() 
        {
            return new Kernel.Tag.ITagProperty[]{};
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags969211d0_4119_4a38_a631_ddd041ab3e38()
        {
            return new Kernel.Tag.ITagProperty[] {iBlade.GetSubscribedProperty() 
        };
        }


        /// <summary>
        /// Same pattern, reading iColor.
        /// </summary>
        public object Func____2b9e41cc_7fda_41ac_8093_d602e35e82b3(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {return 
            iColor.Value
        ;
        }

        public Kernel.Tag.ITagProperty[] GetTags2b9e41cc_7fda_41ac_8093_d602e35e82b3() 
        {
            return new Kernel.Tag.ITagProperty[]{};
        }

        public Kernel.Tag.ITagProperty[] GetScreenTags2b9e41cc_7fda_41ac_8093_d602e35e82b3()
        {
            return new Kernel.Tag.ITagProperty[] {iColor.GetSubscribedProperty() 
        };
        }

        #endregion dynamic method

        #region original logic
        /// <summary>
        /// Ignores sender and passes the literal "Startup" to
        /// RunServiceClientHelper.RunServiceClient.
        /// </summary>
        public void Startup(Kernel.Logic.ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }

        #endregion original logic
	}
}
