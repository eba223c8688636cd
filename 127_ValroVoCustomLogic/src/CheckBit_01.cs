/*
 * Sets a checkbox from one bit of an integer screen tag and supplies a label value from a second
 * tag. The Document setter caches the window and the checkbox, and the host binds tags by name
 * through setScreenTag, which raises changing and changed events around each swap. The bit-test
 * method reads iValue and iBitPos, and its GetScreenTags partner returns those same two tags for
 * the host to subscribe to. The window field and helpers are static, so every instance shares one
 * window: the last Document assignment wins, and any Dispose clears it for all.
 */
#line default
namespace ValroVo.CustomLogic
{
    using System;
    using System.Linq;
    using Kernel.Logic;
    using Kernel.Tag;
    using Kernel.AppClient;

    using Graphics;
    using Graphics.Objects;
    using Graphics.Objects.ScriptObjects;

    #region CustomLogic Implementation
	public class CheckBit_01:IDocumentLogic, IDisposable
	{
        /// <summary>
        /// Static, so it is shared by every instance of this class and is overwritten by each
        /// Document assignment.
        /// </summary>
        private static IGWindow m_oWindow = null;
        private static Boolean IsRunningWeb = false;
        private ICheckBox m_CheckBox1 = null;
        // Document Reference
        // ==================

        // Property
        public IGDocumentWrapper Document
        {
            // Write-only; it must run before any window helper or CheckBox1 is used, since until
            // then m_oWindow and m_CheckBox1 are null and the helpers would throw
            // NullReferenceException.
            set
            {
                m_oWindow = value.getWindow();
                // A direct cast, so an object of that name that is not an ICheckBox throws
                // InvalidCastException here, while a null result simply stays null.
                m_CheckBox1 = (ICheckBox)value.getScriptGraphicObjectByName("CheckBox1");
            }
        }

        #region Window Properties
                
        private static IGWindow Window  
        {
            get
            {
                return m_oWindow;
            }
        }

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

        private static String Title  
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
        #endregion

        #region Window Methods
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
        private static void Print(String title)
        {
            m_oWindow.Print(title);
        }
        #endregion

        // Screen Object References
        // ========================

        private ICheckBox CheckBox1
        {
            get
            {
                return m_CheckBox1;
            }
        }

        // Custom Declaration
        // ==================


        // Screen Tags References
        // ======================

        private ScriptTagWrapper m_iValue = ScriptTagWrapper.Default;
        private ScriptTagWrapper iValue
        {
            get
            {
                return m_iValue;
            }
            set
            {
                // Only the tag names are compared, so a different wrapper with the same _Name is
                // ignored and raises no events.
                if (m_iValue._Name != value._Name)
                {
                    OnScreenTagChanging("iValue");
                    m_iValue = value;
                    OnScreenTagChanged("iValue");
                }
            }
        }
        private ScriptTagWrapper m_iBitPos = ScriptTagWrapper.Default;
        private ScriptTagWrapper iBitPos
        {
            get
            {
                return m_iBitPos;
            }
            set
            {
                if (m_iBitPos._Name != value._Name)
                {
                    OnScreenTagChanging("iBitPos");
                    m_iBitPos = value;
                    OnScreenTagChanged("iBitPos");
                }
            }
        }
        private ScriptTagWrapper m_sLabel = ScriptTagWrapper.Default;
        private ScriptTagWrapper sLabel
        {
            get
            {
                return m_sLabel;
            }
            set
            {
                if (m_sLabel._Name != value._Name)
                {
                    OnScreenTagChanging("sLabel");
                    m_sLabel = value;
                    OnScreenTagChanged("sLabel");
                }
            }
        }

        // ScreenTags Implementation
        // =========================
        #region ScreenTags Implementation

        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
            // Matching is case-insensitive through ToUpper; an unknown name is ignored without
            // error, and a null name throws.
            switch(varName.ToUpper())
            {
                case("IVALUE"):
                    iValue = tag;
                    break;
                case("IBITPOS"):
                    iBitPos = tag;
                    break;
                case("SLABEL"):
                    sLabel = tag;
                    break;
            }
        }

        public ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {
                case("IVALUE"):
                    return iValue;
                case("IBITPOS"):
                    return iBitPos;
                case("SLABEL"):
                    return sLabel;
                default:
                    // Unknown names yield null, which getScreenTagValue turns into a caught
                    // exception and a null result.
                    return null;
            }
        }

        public object getScreenTagValue(string screenTagExpr)
        {
			try
			{
				string[] split = new string[] { screenTagExpr };
				if (screenTagExpr.Contains('.'))
				{
					split = screenTagExpr.Split('.');
				}

				// For "#iValue.Quality" the split gives "#iValue" and "Quality", the '#' is
				// removed, iValue is looked up, and only the text after the last '/' in its name
				// is kept, so a name "Area/Motor1" becomes "Motor1" and then "Motor1.Quality". An
				// unknown tag makes getScreenTag return null, and the resulting exception is
				// caught so that null is returned.
				string output = getScreenTag(split[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
				if (split.Length > 1)
				{
					for (int i = 1; i < split.Length; i++)
					{
						output += "." + split[i];
					}
				}

				return ScreenTagItem.NormalizeRuntimeCall(output);
			}
			catch 
			{
				
			}

			return null;
        }

        // ScreenTagChanging event
        public event ScreenTagChangingHandler ScreenTagChanging;

        /// <summary>
        /// Any matching handler is removed first, so registering the same handler repeatedly leaves
        /// it subscribed only once.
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

        // Unregiste the OnScreenTagChanging Event
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns an array, so removing handlers from the event inside
                // this loop does not disturb the iteration.
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    // Comparing Method and Target also catches equal delegates that were created
                    // separately from the one being removed.
                    if (d.Method == handler.Method && d.Target == handler.Target)
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                }
            }
        }

        // Call the event OnScreenTagChanging and send the screen tag that has been changed
        private void OnScreenTagChanging(string screenTag)
        {
            // An event with no subscribers is null, so invoking it without this check would throw.
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }


        // ScreenTagChanged event
        public event ScreenTagChangedHandler ScreenTagChanged;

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

        // Unregiste the OnScreenTagChanged Event
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }

            }
        }

        // Call the event OnScreenTagChanged and send the screen tag that has been changed
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #endregion


		public void Dispose()
		{
			// Disposes the checkbox and nulls it, so calling Dispose a second time does nothing
			// for the checkbox.
			if (m_CheckBox1 != null)
			{
				m_CheckBox1.Dispose();
				m_CheckBox1 = null;
			}
			if (m_oWindow != null)
			{
				// Clearing this static field detaches the window for every instance, not just this
				// one.
				m_oWindow = null;
			}
		}

		#region Methods
		public void Func____fd7b29ca_9288_4c02_8e7c_497b61b7fe32 (ILogicalUnit sender)
		{
			// The shift binds tighter than &, so a single-bit mask is built first: for iValue 10
			// (binary 1010) and iBitPos 1 the mask is 2 and 10 & 2 = 2 gives true, while iBitPos 2
			// gives mask 4 and 10 & 4 = 0 gives false. C# uses only the low five bits of an int
			// shift count, so a position of 33 tests bit 1.
			bool tempVar = (Convert.ToInt32(((int)iValue.Value)) & 1<<(int)iBitPos.Value) != 0;
			this.CheckBox1.IsChecked = tempVar;
		}
		public ITagProperty[] GetTagsfd7b29ca_9288_4c02_8e7c_497b61b7fe32()
		{
			// This script uses no plain tags, only screen tags, so the list is empty.
			ITagProperty[] tags = {};
			return tags;
		}
		public ITagProperty[] GetScreenTagsfd7b29ca_9288_4c02_8e7c_497b61b7fe32()
		{
			// The slots follow the tags read by the bit test, and if GetSubscribedProperty throws,
			// the exception is swallowed and the remaining slots stay null for the caller.
			ITagProperty[] tags = new ITagProperty[2];
			try
			{
				tags[0] = this.iValue.GetSubscribedProperty();
				tags[1] = this.iBitPos.GetSubscribedProperty();
			}
			catch (Exception)
			{
			}
			return tags;
		}
		public void CheckBox1_MouseUp (ILogicalUnit sender)
		{
		}
		public object Func____8845c7dd_c904_4f56_9f0c_4b93edafa365 (Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
		{
			// Returns the label tag's raw value; the tag it depends on is listed by the matching
			// GetScreenTags method.
			return this.sLabel.Value;
		}
		public ITagProperty[] GetTags8845c7dd_c904_4f56_9f0c_4b93edafa365()
		{
			ITagProperty[] tags = {};
			return tags;
		}
		public ITagProperty[] GetScreenTags8845c7dd_c904_4f56_9f0c_4b93edafa365()
		{
			// There is no try block here, unlike the two-tag version, so a failure in
			// GetSubscribedProperty reaches the caller.
			ITagProperty[] tags = {sLabel.GetSubscribedProperty()};
			return tags;
		}
		public void Startup (ILogicalUnit sender)
		{
		    // Startup passes the "Startup" name to RunServiceClient.
		    RunServiceClientHelper.RunServiceClient("Startup");
		}
		#endregion
	}
    #endregion
}
