using System.Linq;

namespace ValroVo.CustomLogic
{
    public class Gauge01G : global::Graphics.IDocumentLogic, global::System.IDisposable
    {
        /// <summary>
        /// This field is static, so every Gauge01G instance shares one window. Setting Document on
        /// any instance replaces it, and disposing any instance clears it for all of them.
        /// </summary>
        private static global::Graphics.Objects.ScriptObjects.IGWindow m_oWindow;

        /// <summary>
        /// This is your Document Wrapper. We use it to retrieve graphic object
        /// from current drawing
        /// </summary>
        public global::Graphics.Objects.ScriptObjects.IGDocumentWrapper Document
        {
            // This must run before any window member or graphic accessor is used, because until
            // then those fields are null. A name that is missing from the drawing yields whatever
            // the lookup returns, possibly null, and the cast does not check for that.
            set
            {
                //initialize window
                m_oWindow = value.getWindow();
            
                //initialize graphic objects
                m_Bitmap7 = (global::Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap7");
                m_Bitmap8 = (global::Graphics.Objects.ScriptObjects.IBitmap)value.getScriptGraphicObjectByName("Bitmap8");
                m_Label4 = (global::Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label4");
                m_Label5 = (global::Graphics.Objects.ScriptObjects.ILabel)value.getScriptGraphicObjectByName("Label5");
            }
        }

        /// <summary>
        /// This is your Document window screenName
        /// You can use it as: this.Window
        /// </summary>
        private static global::Graphics.Objects.ScriptObjects.IGWindow Window
        {
            get
            {
                return m_oWindow;
            }
        }

        /// <summary>
        /// Width of window Window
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
        /// Height of window Window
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
        /// Left position of window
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
        /// Top position of window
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
        /// Title locale dependent of window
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
        /// Maximize window
        /// </summary>
        private static void Maximize()
        {
            m_oWindow.Maximize();
        }

        /// <summary>
        /// Minimize window
        /// </summary>
        private static void Minimize()
        {
            m_oWindow.Minimize();
        }

        /// <summary>
        /// Restore window
        /// </summary>
        private static void Restore()
        {
            m_oWindow.Restore();
        }

        /// <summary>
        /// Close window
        /// </summary>
        private static void Close()
        {
            m_oWindow.Close();
        }
        
        /// <summary>
        /// Print content of window
        /// </summary>
        private static void Print(string title)
        {
            m_oWindow.Print(title);
        }

        /// <summary>
        /// isRunningWeb represents if currently document is runned in web client
        /// </summary>
        private static bool IsRunningWeb;

        /// <summary>
        /// Bitmap7 is an instance representing object from current document.
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.IBitmap m_Bitmap7;

        /// <summary>
        /// this.Bitmap7 is an instance representing object from current document.
        /// You can use it as Bitmap7, or this.Bitmap7 in your custom method
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.IBitmap Bitmap7
        {
            get
            {
                return m_Bitmap7;
            }
        }

        /// <summary>
        /// Bitmap8 is an instance representing object from current document.
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.IBitmap m_Bitmap8;

        /// <summary>
        /// this.Bitmap8 is an instance representing object from current document.
        /// You can use it as Bitmap8, or this.Bitmap8 in your custom method
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.IBitmap Bitmap8
        {
            get
            {
                return m_Bitmap8;
            }
        }

        /// <summary>
        /// Label4 is an instance representing object from current document.
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.ILabel m_Label4;

        /// <summary>
        /// this.Label4 is an instance representing object from current document.
        /// You can use it as Label4, or this.Label4 in your custom method
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.ILabel Label4
        {
            get
            {
                return m_Label4;
            }
        }

        /// <summary>
        /// Label5 is an instance representing object from current document.
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.ILabel m_Label5;

        /// <summary>
        /// this.Label5 is an instance representing object from current document.
        /// You can use it as Label5, or this.Label5 in your custom method
        /// </summary>
        private global::Graphics.Objects.ScriptObjects.ILabel Label5
        {
            get
            {
                return m_Label5;
            }
        }

        /// <summary>
        /// screen tag 'fValue' is an instance representing object from current document.
        /// </summary>
        private global::Kernel.Tag.ScriptTagWrapper m_fValue = global::Kernel.Tag.ScriptTagWrapper.Default;

        /// <summary>
        /// this.fValue is an instance representing object from current document.
        /// You can use it as fValue, or this.fValue in your custom method
        /// </summary>
        private global::Kernel.Tag.ScriptTagWrapper fValue
        {
            get
            {
                return m_fValue;
            }
            set
            {
                //we do not allow anyone to modify our screen tag except logic
                if (m_fValue._Name != value._Name)
                {
                    // Listeners hear Changing while the old tag is still bound and Changed after
                    // the new one is stored. Handlers rely on this order to unsubscribe from the
                    // old tag and subscribe to the new one.
                    OnScreenTagChanging("fValue");
                    m_fValue = value;
                    OnScreenTagChanged("fValue");
                }
            }
        }

        /// <summary>
        /// screen tag 'sName' is an instance representing object from current document.
        /// </summary>
        private global::Kernel.Tag.ScriptTagWrapper m_sName = global::Kernel.Tag.ScriptTagWrapper.Default;

        /// <summary>
        /// this.sName is an instance representing object from current document.
        /// You can use it as sName, or this.sName in your custom method
        /// </summary>
        private global::Kernel.Tag.ScriptTagWrapper sName
        {
            get
            {
                return m_sName;
            }
            set
            {
                //we do not allow anyone to modify our screen tag except logic
                if (m_sName._Name != value._Name)
                {
                    OnScreenTagChanging("sName");
                    m_sName = value;
                    OnScreenTagChanged("sName");
                }
            }
        }

        public void setScreenTag(string varName, global::Kernel.Tag.ScriptTagWrapper tag)
        {
            // Matching ignores case because the name is upper-cased. Names other than FVALUE and
            // SNAME are ignored without any error.
            string varName_to_lower = varName.ToUpper();
            switch (varName_to_lower)
            {

                case "FVALUE":
                fValue = tag;
                break;
                case "SNAME":
                sName = tag;
                break;


            }
        }

        public global::Kernel.Tag.ScriptTagWrapper getScreenTag(string varName)
        {
            switch (varName.ToUpper())
            {

                case "FVALUE":
                return fValue;
                case "SNAME":
                return sName;

                default:
                return null;
            }
        }
        
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // An expression without a dot is treated as a single segment, so the loop below
                // adds nothing to it.
                string[] split_st = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                    split_st = screenTagExpr.Split('.');

                // The lookup uses only the segment before the first dot, with '#' removed, to find
                // the screen tag. It then keeps only the last '/'-separated part of the bound tag
                // name and appends the remaining dotted segments. An unknown name makes
                // getScreenTag return null, and the exception that follows is swallowed, so the
                // result is null.
                string expr = getScreenTag(split_st[0].Replace("#", ""))._Name.Split('/').Last();
                if (split_st.Length > 1)
                {
                    for (int i = 1; i < split_st.Length; i++)
                    {
                        expr += "." + split_st[i];
                    }
                }

                return Kernel.Tag.ScreenTagItem.NormalizeRuntimeCall(expr);
            }
            catch
            {}
            return null;
        }

        public event global::Graphics.ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Any existing copy of the same method and target is removed before the handler is added.
        /// Registering twice therefore leaves exactly one subscription.
        /// </summary>
        public void RegisterOnScreenTagChanging(global::Graphics.ScreenTagChangingHandler handler)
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
        public void UnregisterOnScreenTagChanging(global::Graphics.ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a snapshot, so removing entries while the loop runs is
                // allowed. Entries are matched by method and target rather than by delegate
                // identity, which lets an equivalent delegate instance remove the handler.
                foreach (System.Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= ((global::Graphics.ScreenTagChangingHandler)d);
                    }
                }
            }
        }
        
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }

        public event global::Graphics.ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Any existing copy of the same method and target is removed before the handler is added.
        /// Registering twice therefore leaves exactly one subscription.
        /// </summary>
        public void RegisterOnScreenTagChanged(global::Graphics.ScreenTagChangedHandler handler)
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
        public void UnregisterOnScreenTagChanged(global::Graphics.ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                // GetInvocationList returns a snapshot, so removing entries while the loop runs is
                // allowed. Entries are matched by method and target, not by delegate identity.
                foreach (System.Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= ((global::Graphics.ScreenTagChangedHandler)d);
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
        /// At document exit we dispose all resources
        /// </summary>
        public void Dispose()
        {
            // Each object is set to null after disposal, so calling Dispose again skips it instead
            // of disposing it twice.
            if(m_Bitmap7 != null)
            {
                m_Bitmap7.Dispose();
                m_Bitmap7 = null;
            }

            if(m_Bitmap8 != null)
            {
                m_Bitmap8.Dispose();
                m_Bitmap8 = null;
            }

            if(m_Label4 != null)
            {
                m_Label4.Dispose();
                m_Label4 = null;
            }

            if(m_Label5 != null)
            {
                m_Label5.Dispose();
                m_Label5 = null;
            }

            // The window is only dereferenced, not disposed. It is treated as owned by the
            // document, and because the field is shared, clearing it here affects the other
            // instances too.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }
        #region Global graphic object scripts
		/// <summary>
		/// This handler runs when fValue changes. It logs the raw value, the scaled value and the
		/// angle, then rotates the Bitmap8 needle. It reads Bitmap8 without a null check, so it
		/// must not run after Dispose.
		/// </summary>
		public void Func____fd33f5e8_8ed3_4b67_a0da_adef452a53eb(global::Kernel.Logic.ILogicalUnit sender)
        {
            // Graphic Object: Bitmap8
							global::ZentaDex.Libs.SVApplications.Output("Gauge01G fValue Change");
							// This is an unboxing cast, so it throws InvalidCastException if the
							// tag value is not boxed as a double, for example a float or int, and
							// it throws NullReferenceException if the value is null. Nothing here
							// catches either one.
							double fValue_val = (double)fValue.Value;
							global::ZentaDex.Libs.SVApplications.Output($"{fValue_val}");
							// Example: a value of 100 gives 231; after the -118 offset the needle
							// sits at 113 degrees. A value of 0 gives -118, so the usable span
							// runs from -118 upward in steps of 2.31 degrees per unit.
							double value = fValue_val*2.31;
							global::ZentaDex.Libs.SVApplications.Output($"{value}");
							// The cast to Double does nothing here, since value is already a
							// double.
							double angle = ((Double)value)-118;
							global::ZentaDex.Libs.SVApplications.Output("Angle: "+angle);
							Bitmap8.Angle = angle;
        
        }
        public global::Kernel.Tag.ITagProperty[] GetTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            // This script uses no global tags; the only dependency it reports is the fValue screen
            // tag.
            return new global::Kernel.Tag.ITagProperty[0];
        }

        public global::Kernel.Tag.ITagProperty[] GetScreenTagsfd33f5e8_8ed3_4b67_a0da_adef452a53eb()
        {
            // The array always has one slot. If the subscription throws, the slot stays null and
            // the array is returned anyway, so callers can receive a null entry.
            global::Kernel.Tag.ITagProperty[] tags = new global::Kernel.Tag.ITagProperty[1];
                try
                {
                    tags[0] = fValue.GetSubscribedProperty();
                }
                catch (global::System.Exception)
                {
                }
            return tags;
        }
        
        public object Func____2ee29488_09b6_4fcf_9b69_6e6b5b314707(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Graphic Object: Label4
            return fValue.Value;
        }
        
        public global::Kernel.Tag.ITagProperty[] GetTags2ee29488_09b6_4fcf_9b69_6e6b5b314707()
        {
            return new global::Kernel.Tag.ITagProperty[0];
        }

        public global::Kernel.Tag.ITagProperty[] GetScreenTags2ee29488_09b6_4fcf_9b69_6e6b5b314707()
        {
            // Unlike the Bitmap8 getter, this one does not catch exceptions, so a failure in
            // GetSubscribedProperty reaches the caller.
            return new global::Kernel.Tag.ITagProperty[] {fValue.GetSubscribedProperty(),};
        }
        
        public object Func____58cbb2d5_13e6_4263_9b78_38ca6df6633f(global::Kernel.Tag.ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Graphic Object: Label5
            return sName.Value;
        }
        
        public global::Kernel.Tag.ITagProperty[] GetTags58cbb2d5_13e6_4263_9b78_38ca6df6633f()
        {
            return new global::Kernel.Tag.ITagProperty[0];
        }

        public global::Kernel.Tag.ITagProperty[] GetScreenTags58cbb2d5_13e6_4263_9b78_38ca6df6633f()
        {
            return new global::Kernel.Tag.ITagProperty[] {sName.GetSubscribedProperty(),};
        }
        #endregion Global graphic object scripts

		public void Startup(global::Kernel.Logic.ILogicalUnit sender)
		{
			global::Kernel.AppClient.RunServiceClientHelper.RunServiceClient("Startup");
		}
    }
}
