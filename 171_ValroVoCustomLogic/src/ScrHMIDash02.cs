/*
 * Drives one dashboard screen. The Document setter looks up the screen's graphic objects by name
 * and caches them, together with the window, in fields that the rest of the class reads. OnOpen
 * selects the first combo entry and writes 0 to one integer tag. ComboBox1_SelectionChanged then
 * copies four fields of the chosen VT_ASSETSTATUS element into element 0. Method groups sharing a
 * GUID-like suffix (GetTags, GetScreenTags, Func____) build tag arrays and return either a
 * LanguageRuntime lookup or the first tag's ValueScript, while two screen-tag events get
 * deduplicating register and unregister methods.
 */
using Graphics;
using System;
using System.Linq;
using Graphics.Objects.ScriptObjects;
using LanguageEditor;
using Kernel.Tag;
using Kernel.Logic;
using Kernel;
using Kernel.AppClient;

namespace ValroVo.CustomLogic
{
    /// <summary>
    /// Implements IDocumentLogic for one screen. The per-object references are instance fields, but
    /// the window reference and IsRunningWeb are static, so every instance of this class shares
    /// them.
    /// </summary>
    public class ScrHMIDash02 :IDocumentLogic
    {
        //Declare document and Window refernces
        private static IGWindow m_oWindow;
        
        /// <summary>
        /// Write-only. Assigning a document wrapper replaces the shared static window and refills
        /// every graphic-object field. Assigning a second document to any instance therefore
        /// redirects Width, Title, Close and the other window helpers of all instances to that
        /// document's window.
        /// </summary>
        public IGDocumentWrapper Document
        {
        	set{
        		m_oWindow = value.getWindow();
                // An explicit cast turns a null lookup result into a null field. If an object is
                // found under the name but has a different type, the cast throws
                // InvalidCastException and every field assigned after it in this setter keeps its
                // old value.
                m_PieGraph3 = (IChart)value.getScriptGraphicObjectByName("PieGraph3");
                m_PieGraph1 = (IChart)value.getScriptGraphicObjectByName("PieGraph1");
                m_PieGraph4 = (IChart)value.getScriptGraphicObjectByName("PieGraph4");
                m_Ellipse1 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
                m_Ellipse5 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse5");
                m_Ellipse4 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse4");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
                m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
                m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
                m_ComboBox1 = (IComboBox)value.getScriptGraphicObjectByName("ComboBox1");
                m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
                m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
                m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
                m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
                m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
                m_Polygon3 = (IPolygon)value.getScriptGraphicObjectByName("Polygon3");
                m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
                m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
                m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");
                m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");
                m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");
                m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4");
                m_LineChart1 = (IScatterGraph)value.getScriptGraphicObjectByName("LineChart1");
                m_BarGraph2 = (IChart)value.getScriptGraphicObjectByName("BarGraph2");
                
        
        	}
   
        }
        
        /// <summary>
        /// Returns the shared window as it stands, which is null before the first Document
        /// assignment and again after Dispose.
        /// </summary>
        private static IGWindow Window
        {
        	
        	get{
        		return m_oWindow;
        	}     	
        }
        
        /// <summary>
        /// These window helpers dereference m_oWindow directly, so each one throws
        /// NullReferenceException when no document has been assigned yet or when Dispose has
        /// cleared the reference.
        /// </summary>
        private static double Width
        {
        	get{
                return m_oWindow.Width;
        	}
        	set
        	{
        		m_oWindow.Width = value;
        	}
        
        }
        private static double Height
        {
        	get{
        		return m_oWindow.Height;
        	}
        	set
        	{
        		m_oWindow.Height = value;
        	}
        }
        
        private static double Left
        {
        	get{
        		return m_oWindow.Left;
        	}
        	set
        	{
        		m_oWindow.Left = value;
        	}
        }
        
        private static double Top
        {
        	get{
        		return m_oWindow.Top;
        	}
        	set
        	{
        		m_oWindow.Top = value;
        	}
        }
        
        /// <summary>
        /// Reading or writing Title goes straight to the shared window, so two instances writing it
        /// overwrite each other's value.
        /// </summary>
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
        /// Maximize, Minimize, Restore, Close and Print only forward to the shared window. With
        /// several instances they act on whichever window the most recent Document assignment
        /// stored.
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

        private static bool IsRunningWeb;
        
		//Screen Objects
		private IChart m_PieGraph3;
		/// <summary>
		/// Read-only accessors like this one return the field cached by the Document setter. They
		/// yield null until that setter runs, after Dispose, or when the screen has no object of
		/// that name.
		/// </summary>
		private IChart PieGraph3
		{ 
			get{ 
				return m_PieGraph3; }
		}
		
		private IChart m_PieGraph1;
		private IChart PieGraph1
		{ 
			get{ 
				return m_PieGraph1; }
		}
		
		private IChart m_PieGraph4;
		private IChart PieGraph4
		{ 
			get{ 
				return m_PieGraph4; }
		}
		
		private IEllipse m_Ellipse1;
		private IEllipse Ellipse1
		{ 
			get{ 
				return m_Ellipse1; }
		}
		
		private IEllipse m_Ellipse5;
		private IEllipse Ellipse5
		{ 
			get{ 
				return m_Ellipse5; }
		}
		
		private IEllipse m_Ellipse4;
		private IEllipse Ellipse4
		{ 
			get{ 
				return m_Ellipse4; }
		}
		
		private ILabel m_Label1;
		private ILabel Label1
		{ 
			get{ 
				return m_Label1; }
		}
		
		private ILabel m_Label2;
		private ILabel Label2
		{ 
			get{ 
				return m_Label2; }
		}
		
		private ILabel m_Label3;
		private ILabel Label3
		{ 
			get{ 
				return m_Label3; }
		}
		
		private ILabel m_Label4;
		private ILabel Label4
		{ 
			get{ 
				return m_Label4; }
		}
		
		private IComboBox m_ComboBox1;
		/// <summary>
		/// ComboBox1 is the cached object that the shown handlers read. OnOpen sets its selection
		/// and ComboBox1_SelectionChanged derives the asset index from it.
		/// </summary>
		private IComboBox ComboBox1
		{ 
			get{ 
				return m_ComboBox1; }
		}
		
		private ILabel m_Label6;
		private ILabel Label6
		{ 
			get{ 
				return m_Label6; }
		}
		
		private ILabel m_Label7;
		private ILabel Label7
		{ 
			get{ 
				return m_Label7; }
		}
		
		private ILabel m_Label8;
		private ILabel Label8
		{ 
			get{ 
				return m_Label8; }
		}
		
		private ILabel m_Label9;
		private ILabel Label9
		{ 
			get{ 
				return m_Label9; }
		}
		
		private ILabel m_Label10;
		private ILabel Label10
		{ 
			get{ 
				return m_Label10; }
		}
		
		private IPolygon m_Polygon3;
		private IPolygon Polygon3
		{ 
			get{ 
				return m_Polygon3; }
		}
		
		private IRectangle m_Rectangle2;
		private IRectangle Rectangle2
		{ 
			get{ 
				return m_Rectangle2; }
		}
		
		private IBitmap m_Image2;
		private IBitmap Image2
		{ 
			get{ 
				return m_Image2; }
		}
		
		private IUserObject m_Template1;
		private IUserObject Template1
		{ 
			get{ 
				return m_Template1; }
		}
		
		private IUserObject m_Template2;
		private IUserObject Template2
		{ 
			get{ 
				return m_Template2; }
		}
		
		private IUserObject m_Template3;
		private IUserObject Template3
		{ 
			get{ 
				return m_Template3; }
		}
		
		private IUserObject m_Template4;
		private IUserObject Template4
		{ 
			get{ 
				return m_Template4; }
		}
		
		private IScatterGraph m_LineChart1;
		private IScatterGraph LineChart1
		{ 
			get{ 
				return m_LineChart1; }
		}
		
		private IChart m_BarGraph2;
		private IChart BarGraph2
		{ 
			get{ 
				return m_BarGraph2; }
		}

        /// <summary>
        /// Ignores both arguments. getScreenTag below returns null for every name, so this class
        /// holds no screen tags of its own.
        /// </summary>
        public void setScreenTag(string varName, ScriptTagWrapper tag)
        {
        }
        public ScriptTagWrapper getScreenTag(string varName)
        {
            return null;
        }

        /// <summary>
        /// Turns an expression into a runtime call string. The part before the first dot names a
        /// screen tag, whose registered name is cut to the text after its last '/'. The remaining
        /// dotted parts are appended again, and the result is passed to
        /// ScreenTagItem.NormalizeRuntimeCall.
        /// </summary>
        public object getScreenTagValue(string screenTagExpr)
        {
            try
            {
                // Without a dot, the whole expression is the tag part. With dots, Split yields
                // every segment, including empty ones for consecutive dots, and the loop rejoins
                // them with single dots from index 1 on.
                string[] parts = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                {
                    parts = screenTagExpr.Split('.');
                }
                // Worked example: "#Pump.Value.X" gives parts {"#Pump","Value","X"}, and removing
                // every '#' leaves "Pump". If that tag's _Name were "Area/Sub/Pump", Last() of the
                // '/' split gives "Pump", and the loop builds "Pump.Value.X". A name without '/'
                // is kept whole.
                string tmp = getScreenTag(parts[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (parts.Length > 1)
                {
                    for (int ii = 1; ii < parts.Length; ii++)
                    {
                        tmp += "." + parts[ii];
                    }
                }
                // Only the built string reaches NormalizeRuntimeCall, so the folder part of the
                // registered name never appears in the returned call.
                return ScreenTagItem.NormalizeRuntimeCall(tmp);
            }
            catch { }
            // Any exception from the parsing, the tag lookup or the normalisation call lands in
            // the empty catch and falls through to this return. Callers therefore cannot tell a
            // failure from a genuine null result.
            return null;
        }
                
        #region ScreenTagChanging EventHandler
        /// <summary>
        /// Subscribers are meant to be added through RegisterOnScreenTagChanging so that one
        /// method-and-target pair is not attached twice. A direct += on the event skips that check.
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;

        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // With no subscribers there is nothing to deduplicate, so the handler is added at once
            // and the method returns.
            if (ScreenTagChanging == null)
            {
                ScreenTagChanging += handler;
                return;
            }
            // Every existing entry with the same method and target is removed first. Registering
            // the same handler twice therefore leaves one subscription, and re-registering moves
            // it to the end of the invocation order.
            UnregisterOnScreenTagChanging(handler);
            ScreenTagChanging += handler;
        }

        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                // GetInvocationList returns a separate array, so removing entries from the event
                // inside the loop does not disturb this iteration.
                Delegate[] handlers = ScreenTagChanging.GetInvocationList();
                if (handlers != null)
                {
                    foreach (object eh in handlers)
                    {
                        // Matching compares Method and Target rather than delegate identity. A new
                        // delegate instance wrapping the same method on the same object is removed
                        // as well, and every matching entry goes, not just the first.
                        if ((eh as Delegate).Method == handler.Method && (eh as Delegate).Target == handler.Target)
                        {
                            ScreenTagChanging -= eh as ScreenTagChangingHandler;
                        }
                    }
                }
            }
        }
		
        /// <summary>
        /// Raising with no subscribers does nothing. Each subscriber receives the screen tag text
        /// exactly as given.
        /// </summary>
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
            {
                ScreenTagChanging(screenTag);
            }
        }
        #endregion
        #region ScreenTagChanged EventHandler
        public event ScreenTagChangedHandler ScreenTagChanged;

        /// <summary>
        /// Same deduplicating registration as for ScreenTagChanging, applied to the
        /// ScreenTagChanged event: the handler is added directly when the event is empty, otherwise
        /// after its matches are removed.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
            {
                ScreenTagChanged += handler;
                return;
            }
            UnregisterOnScreenTagChanged(handler);
            ScreenTagChanged += handler;
        }

        /// <summary>
        /// Removes every subscriber whose method and target equal the handler's, iterating a
        /// snapshot of the invocation list so removal during the loop is harmless.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                Delegate[] handlers = ScreenTagChanged.GetInvocationList();
                if (handlers != null)
                {
                    foreach (object eh in handlers)
                    {
                        if ((eh as Delegate).Method == handler.Method && (eh as Delegate).Target == handler.Target)
                        {
                            ScreenTagChanged -= eh as ScreenTagChangedHandler;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Like the ScreenTagChanging raiser, this does nothing when the event has no subscribers.
        /// </summary>
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
            {
                ScreenTagChanged(screenTag);
            }
        }
        #endregion
        #region IDisposable Implementation

        /// <summary>
        /// Disposes each cached graphic object through IAbstractGObject and then nulls its field.
        /// The null checks make a second call, or a call before Document was set, skip those
        /// objects instead of throwing.
        /// </summary>
        public void Dispose()
        {
            // The cast to IAbstractGObject succeeds only if the runtime object implements that
            // interface. Otherwise InvalidCastException ends the method, leaving every later field
            // and the window reference as they were.
            if (m_PieGraph3 != null)
            {
                ((IAbstractGObject)m_PieGraph3).Dispose();
                m_PieGraph3 = null;
            }
            if (m_PieGraph1 != null)
            {
                ((IAbstractGObject)m_PieGraph1).Dispose();
                m_PieGraph1 = null;
            }
            if (m_PieGraph4 != null)
            {
                ((IAbstractGObject)m_PieGraph4).Dispose();
                m_PieGraph4 = null;
            }
            if (m_Ellipse1 != null)
            {
                ((IAbstractGObject)m_Ellipse1).Dispose();
                m_Ellipse1 = null;
            }
            if (m_Ellipse5 != null)
            {
                ((IAbstractGObject)m_Ellipse5).Dispose();
                m_Ellipse5 = null;
            }
            if (m_Ellipse4 != null)
            {
                ((IAbstractGObject)m_Ellipse4).Dispose();
                m_Ellipse4 = null;
            }
            if (m_Label1 != null)
            {
                ((IAbstractGObject)m_Label1).Dispose();
                m_Label1 = null;
            }
            if (m_Label2 != null)
            {
                ((IAbstractGObject)m_Label2).Dispose();
                m_Label2 = null;
            }
            if (m_Label3 != null)
            {
                ((IAbstractGObject)m_Label3).Dispose();
                m_Label3 = null;
            }
            if (m_Label4 != null)
            {
                ((IAbstractGObject)m_Label4).Dispose();
                m_Label4 = null;
            }
            if (m_ComboBox1 != null)
            {
                ((IAbstractGObject)m_ComboBox1).Dispose();
                m_ComboBox1 = null;
            }
            if (m_Label6 != null)
            {
                ((IAbstractGObject)m_Label6).Dispose();
                m_Label6 = null;
            }
            if (m_Label7 != null)
            {
                ((IAbstractGObject)m_Label7).Dispose();
                m_Label7 = null;
            }
            if (m_Label8 != null)
            {
                ((IAbstractGObject)m_Label8).Dispose();
                m_Label8 = null;
            }
            if (m_Label9 != null)
            {
                ((IAbstractGObject)m_Label9).Dispose();
                m_Label9 = null;
            }
            if (m_Label10 != null)
            {
                ((IAbstractGObject)m_Label10).Dispose();
                m_Label10 = null;
            }
            if (m_Polygon3 != null)
            {
                ((IAbstractGObject)m_Polygon3).Dispose();
                m_Polygon3 = null;
            }
            if (m_Rectangle2 != null)
            {
                ((IAbstractGObject)m_Rectangle2).Dispose();
                m_Rectangle2 = null;
            }
            if (m_Image2 != null)
            {
                ((IAbstractGObject)m_Image2).Dispose();
                m_Image2 = null;
            }
            if (m_Template1 != null)
            {
                ((IAbstractGObject)m_Template1).Dispose();
                m_Template1 = null;
            }
            if (m_Template2 != null)
            {
                ((IAbstractGObject)m_Template2).Dispose();
                m_Template2 = null;
            }
            if (m_Template3 != null)
            {
                ((IAbstractGObject)m_Template3).Dispose();
                m_Template3 = null;
            }
            if (m_Template4 != null)
            {
                ((IAbstractGObject)m_Template4).Dispose();
                m_Template4 = null;
            }
            if (m_LineChart1 != null)
            {
                ((IAbstractGObject)m_LineChart1).Dispose();
                m_LineChart1 = null;
            }
            if (m_BarGraph2 != null)
            {
                ((IAbstractGObject)m_BarGraph2).Dispose();
                m_BarGraph2 = null;
            }
            // The window is only dropped, not disposed or closed. Because the field is static,
            // this clears it for every other instance too, and any window helper called afterwards
            // throws NullReferenceException.
            if (m_oWindow != null)
            {
                m_oWindow = null;
            }
        }

        #endregion

        /// <summary>
        /// Runs when the screen opens. It first selects the combo box's first entry and then writes
        /// 0 to the integer tag addressed as "VT_INT2[9];0". ComboBox1 must already be cached by
        /// the Document setter, or the first line throws.
        /// </summary>
        public void OnOpen(ILogicalUnit sender)
        {
            ComboBox1.SelectedIndex = 0;

            // "VT_INT2["+9+"];0" is plain string concatenation producing "VT_INT2[9];0". The
            // second argument, true, is passed on every tag lookup in this class.
            ViewerTagManager.GetTagProperty("VT_INT2["+9+"];0", true).ValueScript = 0;
        }

        /// <summary>
        /// Builds a one-element tag array holding the same VT_INT2[9] tag that OnOpen writes.
        /// </summary>
        public ITagProperty[] GetTags281e54b7_2924_4efa_815d_79bf6f209e36()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[1];
            
            try
            {
                // If the lookup throws, the exception is swallowed and slot 0 stays null. Callers
                // always get a one-element array but must allow a null entry.
                Dynamic_Tag_Var_For_Script[0] = ViewerTagManager.GetTagProperty("VT_INT2["+9+"];0", true);
            }
            catch (Exception)
            {
            }


            return Dynamic_Tag_Var_For_Script;
        }
        
        /// <summary>
        /// Screen-tag counterpart of the method above. Like every GetScreenTags method in this
        /// class, it returns a new empty array.
        /// </summary>
        public ITagProperty[] GetScreenTags281e54b7_2924_4efa_815d_79bf6f209e36()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Returns whatever LanguageRuntime.GetValue yields for the fixed text key. The tag array
        /// parameter is not read, which matches the empty array that GetTags returns for the same
        /// suffix.
        /// </summary>
        public object Func____61d2715f_6ea5_4bf7_a82f_5d8a4824fb2e(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Machinery Health Across Mechanical Assets");
        }

        public ITagProperty[] GetTags61d2715f_6ea5_4bf7_a82f_5d8a4824fb2e()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTags61d2715f_6ea5_4bf7_a82f_5d8a4824fb2e()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Same lookup pattern, with a numeric-looking key passed to LanguageRuntime.GetValue
        /// unchanged as a string.
        /// </summary>
        public object Func____8d4b6488_5d6b_4f19_8b2d_7e6abaca6602(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("242");
        }

        public ITagProperty[] GetTags8d4b6488_5d6b_4f19_8b2d_7e6abaca6602()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTags8d4b6488_5d6b_4f19_8b2d_7e6abaca6602()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Another fixed-key lookup; only the key text differs from the method above, and both tag
        /// lists for this suffix are empty.
        /// </summary>
        public object Func____6b5999df_94c9_4776_8cf5_e86c3274bbec(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("59");
        }

        public ITagProperty[] GetTags6b5999df_94c9_4776_8cf5_e86c3274bbec()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTags6b5999df_94c9_4776_8cf5_e86c3274bbec()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____1c0c3dea_4e0b_4ca2_9b40_0424918321ba(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("95");
        }

        public ITagProperty[] GetTags1c0c3dea_4e0b_4ca2_9b40_0424918321ba()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTags1c0c3dea_4e0b_4ca2_9b40_0424918321ba()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];
            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Maps the selected entry to an asset index and copies that asset's four status fields
        /// into element 0, so anything bound to element 0 follows the selection. Example:
        /// SelectedIndex 2 gives i = 3, and Complete, Overdue, Ongoing and MacName of
        /// VT_ASSETSTATUS[3] are written to VT_ASSETSTATUS[0].
        /// </summary>
        public void ComboBox1_SelectionChanged(ILogicalUnit sender)
        {
            // The +1 offset maps combo entry 0 to element 1. With no selection (SelectedIndex -1),
            // i becomes 0 and each field is copied onto itself.
            int i = ComboBox1.SelectedIndex + 1;
            // Both calls receive i as a one-element argument list. GetTags65ee6d95 and
            // GetScreenTags65ee6d95 are the shown methods taking a single int, and they list the
            // same [0]/[i] tag pairs that this handler copies.
            sender.UpdateRegisteredEvents(new object[] { i }, true);
            sender.UpdateRegisteredScreenTags(new object[] { i }, true);
            // Each line reads the [i] value before writing [0]. An exception from any lookup
            // propagates out of the handler and leaves the following fields uncopied, so element 0
            // can hold a mix of old and new asset data.
            ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].Complete;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].Complete;0", true).ValueScript;
            ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].Overdue;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].Overdue;0", true).ValueScript;
            ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].Ongoing;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].Ongoing;0", true).ValueScript;
            ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].MacName;0", true).ValueScript = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].MacName;0", true).ValueScript;
        }

        /// <summary>
        /// Lists the eight tags the selection handler touches, alternating destination and source.
        /// Even slots hold VT_ASSETSTATUS[0] fields and odd slots the matching VT_ASSETSTATUS[i]
        /// fields, in the order Complete, Overdue, Ongoing, MacName.
        /// </summary>
        public ITagProperty[] GetTags65ee6d95_1f28_47da_90a0_0f437a6bc44d(int i)
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[8];
            
            try
            {
                // Slots are filled in order. If one lookup throws, the catch swallows it, and that
                // slot and all later ones stay null in the pre-sized array of eight.
                Dynamic_Tag_Var_For_Script[0] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].Complete;0", true);
                Dynamic_Tag_Var_For_Script[1] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].Complete;0", true);
                Dynamic_Tag_Var_For_Script[2] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].Overdue;0", true);
                Dynamic_Tag_Var_For_Script[3] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].Overdue;0", true);
                Dynamic_Tag_Var_For_Script[4] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].Ongoing;0", true);
                Dynamic_Tag_Var_For_Script[5] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].Ongoing;0", true);
                Dynamic_Tag_Var_For_Script[6] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+0+"].MacName;0", true);
                Dynamic_Tag_Var_For_Script[7] = ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+i+"].MacName;0", true);
            }
            catch (Exception)
            {
            }


            return Dynamic_Tag_Var_For_Script;
        }
        
        /// <summary>
        /// Takes the same int as its GetTags counterpart but ignores it and returns an empty array.
        /// </summary>
        public ITagProperty[] GetScreenTags65ee6d95_1f28_47da_90a0_0f437a6bc44d(int i)
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Returns the current ValueScript of the first tag passed in. An empty array throws
        /// IndexOutOfRangeException and a null first entry throws NullReferenceException; neither
        /// is caught here.
        /// </summary>
        public object Func____662e882c_6fc6_4916_9e29_8aba5577095c(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags662e882c_6fc6_4916_9e29_8aba5577095c()
        {
            // Returns a fresh one-element array with the MacName tag of VT_ASSETSTATUS[1], the
            // element that the Func method with this suffix reads.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+1+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags662e882c_6fc6_4916_9e29_8aba5577095c()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Reads slot 0 the same way. This suffix and the previous one both point at
        /// VT_ASSETSTATUS[1].MacName, and each index 1 through 9 appears in two such method groups
        /// below.
        /// </summary>
        public object Func____2383cb4c_c371_4355_915a_b8999f27b361(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags2383cb4c_c371_4355_915a_b8999f27b361()
        {
            // Unlike the GetTags methods with try blocks, a failing lookup here propagates to the
            // caller instead of leaving a null slot.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+1+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags2383cb4c_c371_4355_915a_b8999f27b361()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____a1411134_e717_4679_9022_df511daec3fa(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsa1411134_e717_4679_9022_df511daec3fa()
        {
            // Index 2 group. The literal index rises by one every two suffixes, up to 9.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+2+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTagsa1411134_e717_4679_9022_df511daec3fa()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____7bed1897_6a4d_4635_b80c_39e67a27cc44(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags7bed1897_6a4d_4635_b80c_39e67a27cc44()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+2+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags7bed1897_6a4d_4635_b80c_39e67a27cc44()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____2948ad50_7c4e_47ef_b6db_5f76b6dc3ad7(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags2948ad50_7c4e_47ef_b6db_5f76b6dc3ad7()
        {
            // Index 3. The index is a literal in the string, so these tags stay fixed whatever the
            // combo box selection is.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+3+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags2948ad50_7c4e_47ef_b6db_5f76b6dc3ad7()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____0e1d5005_5dbb_473f_90dc_b1db15a665c1(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags0e1d5005_5dbb_473f_90dc_b1db15a665c1()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+3+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags0e1d5005_5dbb_473f_90dc_b1db15a665c1()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Same slot-0 read as the other MacName methods, so it depends on its GetTags array having
        /// a non-null first entry.
        /// </summary>
        public object Func____084aea24_5bd6_4d3b_b885_5ea74707693d(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags084aea24_5bd6_4d3b_b885_5ea74707693d()
        {
            // Index 4. Changing which element these methods read means editing this literal and
            // the one in the other group for index 4, since they are separate methods.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+4+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags084aea24_5bd6_4d3b_b885_5ea74707693d()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____abc4449f_7c64_477c_9f5f_00a66db50c91(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsabc4449f_7c64_477c_9f5f_00a66db50c91()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+4+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTagsabc4449f_7c64_477c_9f5f_00a66db50c91()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____f6511832_d70d_4baa_a898_41438b055bc5(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsf6511832_d70d_4baa_a898_41438b055bc5()
        {
            // Index 5. A new array is built on every call, so a caller may keep or change it
            // without affecting later calls.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+5+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTagsf6511832_d70d_4baa_a898_41438b055bc5()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____08fe4472_26bd_4130_bc2f_972118a99aa6(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags08fe4472_26bd_4130_bc2f_972118a99aa6()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+5+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags08fe4472_26bd_4130_bc2f_972118a99aa6()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____920d8d8d_38db_4603_a79e_03b077a6ca35(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags920d8d8d_38db_4603_a79e_03b077a6ca35()
        {
            // Index 6 MacName tag, built the same way with no try block.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+6+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags920d8d8d_38db_4603_a79e_03b077a6ca35()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____36a6527d_82de_4983_a2cd_a6f8aee09ec8(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags36a6527d_82de_4983_a2cd_a6f8aee09ec8()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+6+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags36a6527d_82de_4983_a2cd_a6f8aee09ec8()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____6d21e877_3f4b_4c4f_baaa_11c94de3f671(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags6d21e877_3f4b_4c4f_baaa_11c94de3f671()
        {
            // Index 7, following the same two-groups-per-index pattern.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+7+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags6d21e877_3f4b_4c4f_baaa_11c94de3f671()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____4396ea5c_39f7_42bc_bd16_1d688a350b40(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags4396ea5c_39f7_42bc_bd16_1d688a350b40()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+7+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags4396ea5c_39f7_42bc_bd16_1d688a350b40()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____644ca121_dc85_4cfd_adf3_afe3de2e0fad(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags644ca121_dc85_4cfd_adf3_afe3de2e0fad()
        {
            // Index 8 MacName tag.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+8+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags644ca121_dc85_4cfd_adf3_afe3de2e0fad()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____0eec1f79_d066_4094_9b74_50249e451bb1(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTags0eec1f79_d066_4094_9b74_50249e451bb1()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+8+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTags0eec1f79_d066_4094_9b74_50249e451bb1()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____ff89b0f6_1919_4e76_ba81_c250a2fcbdef(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsff89b0f6_1919_4e76_ba81_c250a2fcbdef()
        {
            // Index 9, the highest literal used by these methods. OnOpen's VT_INT2 tag also uses
            // index 9, but it belongs to a separate tag array.
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+9+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTagsff89b0f6_1919_4e76_ba81_c250a2fcbdef()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Last of the eighteen slot-0 readers. Each one returns ValueScript unchanged, with no
        /// conversion or formatting.
        /// </summary>
        public object Func____d7457dfd_3593_4b37_91a1_7372240c82bd(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return Dynamic_Tag_Var_For_Script[0].ValueScript;
        }

        public ITagProperty[] GetTagsd7457dfd_3593_4b37_91a1_7372240c82bd()
        {
            return new ITagProperty[]{ViewerTagManager.GetTagProperty("VT_ASSETSTATUS["+9+"].MacName;0", true)};
        }
        
        public ITagProperty[] GetScreenTagsd7457dfd_3593_4b37_91a1_7372240c82bd()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Fixed-key text lookup like the ones above. The tag argument is ignored and both tag
        /// lists for this suffix are empty.
        /// </summary>
        public object Func____b7699316_58d7_4480_b609_a1a4187ca5d9(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Machines in Alarm");
        }

        public ITagProperty[] GetTagsb7699316_58d7_4480_b609_a1a4187ca5d9()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTagsb7699316_58d7_4480_b609_a1a4187ca5d9()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____14cbdd82_6f85_4458_8fff_2fdd01c2b5df(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            // Same pattern; only the key text differs between these lookup methods.
            return LanguageRuntime.GetValue("Routes");
        }

        public ITagProperty[] GetTags14cbdd82_6f85_4458_8fff_2fdd01c2b5df()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTags14cbdd82_6f85_4458_8fff_2fdd01c2b5df()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Returns the lookup result for its key as an object, with no conversion applied here.
        /// </summary>
        public object Func____ea35c894_f27e_4d60_9196_5ec03d936ea5(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Open Case Histories");
        }

        public ITagProperty[] GetTagsea35c894_f27e_4d60_9196_5ec03d936ea5()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTagsea35c894_f27e_4d60_9196_5ec03d936ea5()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        public object Func____ec22270b_314a_407b_8b1d_be401ca8ceaf(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("History");
        }

        public ITagProperty[] GetTagsec22270b_314a_407b_8b1d_be401ca8ceaf()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTagsec22270b_314a_407b_8b1d_be401ca8ceaf()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// The key is passed with its trailing space as part of the text.
        /// </summary>
        public object Func____99027221_deec_4222_81b3_56e92883c109(ITagProperty[] Dynamic_Tag_Var_For_Script)
        {
            return LanguageRuntime.GetValue("Asset: ");
        }

        public ITagProperty[] GetTags99027221_deec_4222_81b3_56e92883c109()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];

            return Dynamic_Tag_Var_For_Script;
        }
        
        public ITagProperty[] GetScreenTags99027221_deec_4222_81b3_56e92883c109()
        {
            ITagProperty[] Dynamic_Tag_Var_For_Script = new ITagProperty[0];
            return Dynamic_Tag_Var_For_Script;
        }

        /// <summary>
        /// Forwards the fixed name "Startup" to RunServiceClientHelper.RunServiceClient. It reads
        /// no cached field, so it does not need the Document setter to have run.
        /// </summary>
        public void Startup(ILogicalUnit sender)
        {
            RunServiceClientHelper.RunServiceClient("Startup");
        }
    }
}
