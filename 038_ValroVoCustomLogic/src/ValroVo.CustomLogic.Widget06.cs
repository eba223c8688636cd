/*
 * Drives a screen whose needle bitmap and two labels are bound to the screen tags fValue and
 * sTitle. Setting Document caches the window and the named graphic objects, and the private
 * properties read them back. setScreenTag swaps tags, and the setters raise the changing and
 * changed events around each change of tag name. Each Func____ method computes a value from the
 * tags, and the GetTags and GetScreenTags methods with the same suffix list the tags it depends
 * on. The window field is static, so all instances share the window set last.
 */
using System;
using System.Xml.XPath;
using System.Linq;
using Kernel.Tag;
using Kernel.Alarm;


using Kernel.Logic;






using Graphics.Objects;
using Graphics.Objects.ScriptObjects;

using Kernel.AppClient;











using ValroVo.CustomLogic;








namespace ValroVo.CustomLogic
{
	public class Widget06 : Graphics.IDocumentLogic, System.IDisposable
	{


      
		/// <summary>
		/// Static, so setting Document on any instance replaces it for all, and Dispose on any
		/// instance clears it for all.
		/// </summary>
		private static Graphics.Objects.ScriptObjects.IGWindow m_oWindow;
		private static bool IsRunningWeb= false;
		private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap7;
		private Graphics.Objects.ScriptObjects.IBitmap m_Bitmap8;
		private Graphics.Objects.ScriptObjects.ILabel m_Label4;
		private Graphics.Objects.ScriptObjects.ILabel m_Label5;




		/// <summary>
		/// Both tags hold the Default wrapper until setScreenTag assigns real ones.
		/// </summary>
		Kernel.Tag.ScriptTagWrapper m_fValue=Kernel.Tag.ScriptTagWrapper.Default;
		Kernel.Tag.ScriptTagWrapper m_sTitle=Kernel.Tag.ScriptTagWrapper.Default;
        
     
		public Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
		{
			set
			{
                 
				 // The string names must match the object names in the screen document, because
				 // the properties below return these cached references.
				 m_oWindow = value.getWindow();
				m_Bitmap7 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
				m_Bitmap8 = (Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
				m_Label4 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Label5 = (Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label5");
			}
		}

		private static  Graphics.Objects.ScriptObjects.IGWindow Window
		{
			get { return m_oWindow; }
		}


		private static double Width
		{
			get { return m_oWindow.Width; }
			set { m_oWindow.Width = value; }
		}


		private static  double Height
		{
			get { return m_oWindow.Height; }
			set { m_oWindow.Height = value; }
		}


		private static  double Left
		{
			get { return m_oWindow.Left; }
			set { m_oWindow.Left = value; }
		}


		private static  double Top
		{
			get { return m_oWindow.Top; }
			set { m_oWindow.Top = value; }
		}


		private static  string Title
		{
			get { return m_oWindow.Title; }
			set { m_oWindow.Title = value; }
		}


		private static void Maximize()
		{
            m_oWindow.Maximize();
		}

		private static  void Minimize()
		{
            m_oWindow.Minimize();
		}

		private static  void Restore()
		{
            m_oWindow.Restore();
		}

		private static  void Close()
		{
            m_oWindow.Close();
		}

		private static  void Print(string title)
		{
            m_oWindow.Print(title);
		}




		private Graphics.Objects.ScriptObjects.IBitmap Bitmap7
		{
            
			get { return m_Bitmap7; }
		}


		private Graphics.Objects.ScriptObjects.IBitmap Bitmap8
		{
            
			get { return m_Bitmap8; }
		}


		private Graphics.Objects.ScriptObjects.ILabel Label4
		{
            
			get { return m_Label4; }
		}


		private Graphics.Objects.ScriptObjects.ILabel Label5
		{
            
			get { return m_Label5; }
		}











		private Kernel.Tag.ScriptTagWrapper fValue
		{



			get { return m_fValue; }
			set
			{
				// Compares only by _Name, so a new wrapper with the same name is dropped and
				// raises no events.
				if (m_fValue._Name != value._Name)
				{
					OnScreenTagChanging("fValue");
					m_fValue = value;
					OnScreenTagChanged("fValue");
				}
			}   
		}


		private Kernel.Tag.ScriptTagWrapper sTitle
		{



			get { return m_sTitle; }
			set
			{
				if (m_sTitle._Name != value._Name)
				{
					OnScreenTagChanging("sTitle");
					m_sTitle = value;
					OnScreenTagChanged("sTitle");
				}
			}   
		}



		public void setScreenTag(string varName, Kernel.Tag.ScriptTagWrapper tag)
		{
			// Matching is case-insensitive ("fvalue" and "FValue" both hit), and any other name is
			// silently ignored.
			switch (varName.ToUpper())
		 {
			 case "FVALUE":
			 fValue=tag;
			 break;
			  case "STITLE":
			 sTitle=tag;
			 break;
			}
		}
		public Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
		{
			switch (varName.ToUpper())
			{


				 case "FVALUE":
				 return fValue;
				 case "STITLE":
				 return sTitle;
			}
			// An unknown name gives null, so getScreenTagValue then fails on ._Name and falls into
			// its catch.
			return null;
		}
		public object getScreenTagValue(string screenTagExpr)
		{

			try
			{
				// For "#fValue.MaxValue" bound to a tag named "Area/Tank", the '#' is stripped,
				// the first part resolves to "Tank", and ".MaxValue" is appended, giving
				// "Tank.MaxValue".
				string[] parts = new string[]{screenTagExpr};
				if (screenTagExpr.Contains('.'))
				{
					parts = screenTagExpr.Split('.');
				}
            
				string name = getScreenTag(parts[0].Replace('#'.ToString(),""))._Name.Split('/').Last();
				if (parts.Length>1)
				{
					for (int i=1;i<parts.Length;i++)
					{
						name+="."+parts[i];
					}
				}
				return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(name);
			}
			catch
			{}
		   // Reached on any exception, including an unknown tag or a null expression.
		   return null;
		}
	
			public event Graphics.ScreenTagChangingHandler ScreenTagChanging;

		public void RegisterOnScreenTagChanging(Graphics.ScreenTagChangingHandler handler)
		{
			// When handlers already exist, any earlier copy of this handler is removed first, so
			// repeated registration leaves it subscribed once.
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
				var delegates = ScreenTagChanging.GetInvocationList();
				foreach (var del in delegates)
				{
					// Matches on method and target rather than delegate identity, so a freshly
					// built delegate for the same method and object still removes the stored one.
					if (((System.MulticastDelegate)(del)).Method == ((System.MulticastDelegate)(handler)).Method
						&& ((System.MulticastDelegate)(del)).Target == ((System.MulticastDelegate)(handler)).Target)
					{
						ScreenTagChanging -= (Graphics.ScreenTagChangingHandler)del;
					}
				}
	
			}
		}

		private void OnScreenTagChanging(string screenTag)
		{
			// Raises nothing when no handler is registered.
			if (ScreenTagChanging != null)
			{
				ScreenTagChanging(screenTag);
			}
		}
	
			public event Graphics.ScreenTagChangedHandler ScreenTagChanged;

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
				var delegates = ScreenTagChanged.GetInvocationList();
				foreach (var del in delegates)
				{
					if (((System.MulticastDelegate)(del)).Method == ((System.MulticastDelegate)(handler)).Method
						&& ((System.MulticastDelegate)(del)).Target == ((System.MulticastDelegate)(handler)).Target)
					{
						ScreenTagChanged -= (Graphics.ScreenTagChangedHandler)del;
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
		
		
		/// <summary>
		/// Disposes the four graphic objects and nulls them, so a second call does nothing.
		/// </summary>
		public void Dispose()
		{
			if (m_Bitmap7!=null)
			{
				m_Bitmap7.Dispose();
				m_Bitmap7 = null;
			}
			if (m_Bitmap8!=null)
			{
				m_Bitmap8.Dispose();
				m_Bitmap8 = null;
			}
			if (m_Label4!=null)
			{
				m_Label4.Dispose();
				m_Label4 = null;
			}
			if (m_Label5!=null)
			{
				m_Label5.Dispose();
				m_Label5 = null;
			}
			if (m_oWindow!=null)
			{
				// The window is only released, not disposed, and since the field is static this
				// clears it for every instance.
				m_oWindow = null;
			}
		}


        /// <summary>
        /// Turns fValue into a needle angle: its position between MinValue and MaxValue as a
        /// percentage, scaled to 231 degrees and shifted by -118. With min 0, max 50 and value 25:
        /// 25 × (100/50) = 50%, × 2.31 = 115.5, − 118 = −2.5 degrees.
        /// </summary>
        public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(Kernel.Logic.ILogicalUnit sender)
        {


        
            double MinValue = (double)fValue.GetMember(".MinValue").Value;

        
            double RelativeValue = (double)(fValue.Value - (Kernel.Tag.ScriptVar)MinValue);


        
            // Percent per engineering unit; a MaxValue equal to MinValue makes this a division by
            // zero.
            double RelativeMaxValue = (double)((Kernel.Tag.ScriptVar)100d / (fValue.GetMember(".MaxValue").Value - fValue.GetMember(".MinValue").Value));
            ;


        
            // Full scale maps to 231 degrees of sweep.
            var RelativeValueForValueBase = (RelativeValue*RelativeMaxValue)*2.31;
            ;


        
            double __SetterValue180dedab_bb6c_4caf_934d_5b62b5b1be64;

     
            // The offset places the needle between −118 degrees at MinValue and 113 degrees at
            // MaxValue.
            __SetterValue180dedab_bb6c_4caf_934d_5b62b5b1be64 = (RelativeValueForValueBase- 118);

            Bitmap8.Angle=/*SetterValue=*/__SetterValue180dedab_bb6c_4caf_934d_5b62b5b1be64;
            return;
        }


        public Kernel.Tag.ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }



        public Kernel.Tag.ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            // Lists MinValue, the value and MaxValue, the three inputs of the angle function; if
            // one lookup throws, the remaining slots stay null.
            Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script=new Kernel.Tag.ITagProperty[3];
            try
            {
                Dynamic_Tag_Var_For_Script[0] = /*Tag=*/ fValue.GetMember(".MinValue")
                        .GetSubscribedProperty();
            			Dynamic_Tag_Var_For_Script[1] = /*Tag=*/ fValue
                    .GetSubscribedProperty();
            			Dynamic_Tag_Var_For_Script[2] = /*Tag=*/ fValue.GetMember(".MaxValue")
                        .GetSubscribedProperty();
            			

            }
            catch
            {

            }
            return Dynamic_Tag_Var_For_Script;
        }
        public object Func____2ee29488_09b6_4fcf_9b69_6e6b5b314707(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Returns the raw tag value; its screen-tag list below names fValue as the only
            // dependency.
            return fValue.Value;
        }


        public Kernel.Tag.ITagProperty[] GetTags2ee29488_09b6_4fcf_9b69_6e6b5b314707()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }



        public Kernel.Tag.ITagProperty[] GetScreenTags2ee29488_09b6_4fcf_9b69_6e6b5b314707()
        {
            return new Kernel.Tag.ITagProperty[] { fValue.GetSubscribedProperty() };
        }
        public object Func____58cbb2d5_13e6_4263_9b78_38ca6df6633f(Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Returns the sTitle value, which depends only on sTitle.
            return sTitle.Value;
        }


        public Kernel.Tag.ITagProperty[] GetTags58cbb2d5_13e6_4263_9b78_38ca6df6633f()
        {
            return new Kernel.Tag.ITagProperty[] { };
        }



        public Kernel.Tag.ITagProperty[] GetScreenTags58cbb2d5_13e6_4263_9b78_38ca6df6633f()
        {
            return new Kernel.Tag.ITagProperty[] { sTitle.GetSubscribedProperty() };
        }





		public void Startup(Kernel.Logic.ILogicalUnit sender)
		{
		    // Called once at screen start-up, passing the literal "Startup" to the service client
		    // helper.
		    Kernel.AppClient.RunServiceClientHelper.RunServiceClient(@"Startup");
		}




		
	}
}
