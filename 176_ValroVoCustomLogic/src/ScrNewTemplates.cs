/*
 * Binds a screen document's named graphic objects to typed fields and gives static shortcuts to
 * the document's window. The Document setter does all the lookups at once. It stores the window in
 * a static field and each object in an instance field that a read-only property returns. Dispose
 * later disposes and clears those same fields one by one. The screen-tag members turn a dotted tag
 * expression into a runtime name and keep two change events; registering through their methods
 * leaves any one handler subscribed at most once. Startup passes control to RunServiceClientHelper
 * with the fixed argument "Startup".
 */
using System;
using Graphics;
using Graphics.Objects.ScriptObjects;
using Kernel;
using Kernel.Security;
using Kernel.Logic;
using Kernel.AppClient;
using Kernel.Alarm;
using Kernel.Tag;
using System.Linq;
namespace ValroVo.CustomLogic 
{
	 
	/// <summary>
	/// The Document setter must run before the window shortcuts are used, because they dereference
	/// m_oWindow. Until the setter runs, every object property returns null.
	/// </summary>
	public class ScrNewTemplates : IDocumentLogic, IDisposable
	{
		/// <summary>
		/// Because this field is static, every instance shares one window reference. Whichever
		/// instance set Document last decides which window the shortcuts act on, and Dispose on any
		/// instance clears it for all of them.
		/// </summary>
		private static IGWindow m_oWindow;
		private static bool IsRunningWeb;

		/// <summary>
		/// Write-only property: the wrapper itself is not stored. Only the window and the objects
		/// fetched from it here are kept, so a changed document layout needs this setter to run
		/// again.
		/// </summary>
		public IGDocumentWrapper Document {
			set
			{
				// The window is fetched before any cast, so the window shortcuts still work even
				// if one of the casts below throws part way through.
				m_oWindow = value.getWindow();
				// Each lookup uses an explicit cast. A name that resolves to an object of another
				// type throws InvalidCastException and skips every assignment after it. A lookup
				// that returns null is stored as null, and Dispose later skips that field.
				m_Rectangle15 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle15");
				m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
				m_Template1 = (IUserObject)value.getScriptGraphicObjectByName("Template1");
				m_Template2 = (IUserObject)value.getScriptGraphicObjectByName("Template2");
				m_Template3 = (IUserObject)value.getScriptGraphicObjectByName("Template3");
				m_Rectangle2 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle2");
				m_Rectangle3 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle3");
				m_BarGraph1 = (IChart)value.getScriptGraphicObjectByName("BarGraph1");
				m_PieGraph1 = (IChart)value.getScriptGraphicObjectByName("PieGraph1");
				m_Template4 = (IUserObject)value.getScriptGraphicObjectByName("Template4");
				m_Rectangle4 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle4");
				m_Rectangle5 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle5");
				m_Rectangle6 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle6");
				m_BarGraph2 = (IChart)value.getScriptGraphicObjectByName("BarGraph2");
				m_Image2 = (IBitmap)value.getScriptGraphicObjectByName("Image2");
				m_Template5 = (IUserObject)value.getScriptGraphicObjectByName("Template5");
				m_Template6 = (IUserObject)value.getScriptGraphicObjectByName("Template6");
				m_Rectangle7 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle7");
				m_Rectangle9 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle9");
				m_Rectangle8 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle8");
				m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
				m_Label2 = (ILabel)value.getScriptGraphicObjectByName("Label2");
				m_Label3 = (ILabel)value.getScriptGraphicObjectByName("Label3");
				m_Label4 = (ILabel)value.getScriptGraphicObjectByName("Label4");
				m_Template7 = (IUserObject)value.getScriptGraphicObjectByName("Template7");
				m_Template8 = (IUserObject)value.getScriptGraphicObjectByName("Template8");
				m_Rectangle11 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle11");
				m_Rectangle12 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle12");
				m_Rectangle13 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle13");
				m_Rectangle14 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle14");
				m_Label5 = (ILabel)value.getScriptGraphicObjectByName("Label5");
				m_Label6 = (ILabel)value.getScriptGraphicObjectByName("Label6");
				m_Label7 = (ILabel)value.getScriptGraphicObjectByName("Label7");
				m_Label8 = (ILabel)value.getScriptGraphicObjectByName("Label8");
				m_Template9 = (IUserObject)value.getScriptGraphicObjectByName("Template9");
				m_Template10 = (IUserObject)value.getScriptGraphicObjectByName("Template10");
				m_Template11 = (IUserObject)value.getScriptGraphicObjectByName("Template11");
				m_Rectangle10 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle10");
				m_Rectangle16 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle16");
				m_Label9 = (ILabel)value.getScriptGraphicObjectByName("Label9");
				m_Label10 = (ILabel)value.getScriptGraphicObjectByName("Label10");
				m_Rectangle17 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle17");
				// LineChart1 is cast to IScatterGraph rather than IChart, so its property is typed
				// as a scatter graph.
				m_LineChart1 = (IScatterGraph)value.getScriptGraphicObjectByName("LineChart1");
				m_Trend1 = (IGTrendScottPlot)value.getScriptGraphicObjectByName("Trend1");
            }
		}
		
		#region Window functions

		/// <summary>
		/// Returns the shared static window. It is null before any Document setter has run and
		/// after any instance's Dispose.
		/// </summary>
		private static IGWindow Window {
			get { return m_oWindow; }
		} 

		/// <summary>
		/// The size and position shortcuts read and write the window directly. They throw
		/// NullReferenceException while m_oWindow is null, which happens before Document is set or
		/// after Dispose.
		/// </summary>
		private static double Width { 
			get { return m_oWindow.Width; }
			set { m_oWindow.Width = value; }
		} 

		private static double Height {
			get { return m_oWindow.Height; }
			set { m_oWindow.Height = value; }
		}
		
		private static double Left { 
			get { return m_oWindow.Left; }
			set { m_oWindow.Left = value; }
		} 
		
		private static double Top { 
			get { return m_oWindow.Top; }
			set { m_oWindow.Top = value; }
		} 
		
		private static String Title { 
			get { return m_oWindow.Title; }
			set { m_oWindow.Title = value; }
		} 

		/// <summary>
		/// Maximize, Minimize and Restore only forward to the window and have the same null
		/// precondition as the size shortcuts.
		/// </summary>
		private static void Maximize() {
			m_oWindow.Maximize();
		} 
		
		private static void Minimize() {
			m_oWindow.Minimize();
		} 
		
		private static void Restore() {
			m_oWindow.Restore();
		} 
		
		/// <summary>
		/// Close forwards to the window but leaves m_oWindow set; only Dispose clears the
		/// reference.
		/// </summary>
		private static void Close() {
			m_oWindow.Close(); 		
		} 
		
		/// <summary>
		/// The title is passed unchanged to the window's Print call.
		/// </summary>
		private static void Print(String title) {
			m_oWindow.Print(title);
		}
        
		#endregion
		
		#region Get&Attribute
		
		/// <summary>
		/// Each object field below is filled only by the Document setter and cleared only by
		/// Dispose. Its property has no setter, so nothing in this class swaps an object except
		/// setting Document again.
		/// </summary>
		private IRectangle m_Rectangle15;
		private IRectangle Rectangle15 {
			get			{ return m_Rectangle15; }
		}

		private IRectangle m_Rectangle1;
		private IRectangle Rectangle1 {
			get			{ return m_Rectangle1; }
		}

		private IUserObject m_Template1;
		private IUserObject Template1 {
			get			{ return m_Template1; }
		}

		private IUserObject m_Template2;
		private IUserObject Template2 {
			get			{ return m_Template2; }
		}

		private IUserObject m_Template3;
		private IUserObject Template3 {
			get			{ return m_Template3; }
		}

		private IRectangle m_Rectangle2;
		private IRectangle Rectangle2 {
			get			{ return m_Rectangle2; }
		}

		private IRectangle m_Rectangle3;
		private IRectangle Rectangle3 {
			get			{ return m_Rectangle3; }
		}

		private IChart m_BarGraph1;
		private IChart BarGraph1 {
			get			{ return m_BarGraph1; }
		}

		private IChart m_PieGraph1;
		private IChart PieGraph1 {
			get			{ return m_PieGraph1; }
		}

		private IUserObject m_Template4;
		private IUserObject Template4 {
			get			{ return m_Template4; }
		}

		private IRectangle m_Rectangle4;
		private IRectangle Rectangle4 {
			get			{ return m_Rectangle4; }
		}

		private IRectangle m_Rectangle5;
		private IRectangle Rectangle5 {
			get			{ return m_Rectangle5; }
		}

		private IRectangle m_Rectangle6;
		private IRectangle Rectangle6 {
			get			{ return m_Rectangle6; }
		}

		private IChart m_BarGraph2;
		private IChart BarGraph2 {
			get			{ return m_BarGraph2; }
		}

		private IBitmap m_Image2;
		private IBitmap Image2 {
			get			{ return m_Image2; }
		}

		private IUserObject m_Template5;
		private IUserObject Template5 {
			get			{ return m_Template5; }
		}

		private IUserObject m_Template6;
		private IUserObject Template6 {
			get			{ return m_Template6; }
		}

		private IRectangle m_Rectangle7;
		private IRectangle Rectangle7 {
			get			{ return m_Rectangle7; }
		}

		private IRectangle m_Rectangle9;
		private IRectangle Rectangle9 {
			get			{ return m_Rectangle9; }
		}

		private IRectangle m_Rectangle8;
		private IRectangle Rectangle8 {
			get			{ return m_Rectangle8; }
		}

		private ILabel m_Label1;
		private ILabel Label1 {
			get			{ return m_Label1; }
		}

		private ILabel m_Label2;
		private ILabel Label2 {
			get			{ return m_Label2; }
		}

		private ILabel m_Label3;
		private ILabel Label3 {
			get			{ return m_Label3; }
		}

		private ILabel m_Label4;
		private ILabel Label4 {
			get			{ return m_Label4; }
		}

		private IUserObject m_Template7;
		private IUserObject Template7 {
			get			{ return m_Template7; }
		}

		private IUserObject m_Template8;
		private IUserObject Template8 {
			get			{ return m_Template8; }
		}

		private IRectangle m_Rectangle11;
		private IRectangle Rectangle11 {
			get			{ return m_Rectangle11; }
		}

		private IRectangle m_Rectangle12;
		private IRectangle Rectangle12 {
			get			{ return m_Rectangle12; }
		}

		private IRectangle m_Rectangle13;
		private IRectangle Rectangle13 {
			get			{ return m_Rectangle13; }
		}

		private IRectangle m_Rectangle14;
		private IRectangle Rectangle14 {
			get			{ return m_Rectangle14; }
		}

		private ILabel m_Label5;
		private ILabel Label5 {
			get			{ return m_Label5; }
		}

		private ILabel m_Label6;
		private ILabel Label6 {
			get			{ return m_Label6; }
		}

		private ILabel m_Label7;
		private ILabel Label7 {
			get			{ return m_Label7; }
		}

		private ILabel m_Label8;
		private ILabel Label8 {
			get			{ return m_Label8; }
		}

		private IUserObject m_Template9;
		private IUserObject Template9 {
			get			{ return m_Template9; }
		}

		private IUserObject m_Template10;
		private IUserObject Template10 {
			get			{ return m_Template10; }
		}

		private IUserObject m_Template11;
		private IUserObject Template11 {
			get			{ return m_Template11; }
		}

		private IRectangle m_Rectangle10;
		private IRectangle Rectangle10 {
			get			{ return m_Rectangle10; }
		}

		private IRectangle m_Rectangle16;
		private IRectangle Rectangle16 {
			get			{ return m_Rectangle16; }
		}

		private ILabel m_Label9;
		private ILabel Label9 {
			get			{ return m_Label9; }
		}

		private ILabel m_Label10;
		private ILabel Label10 {
			get			{ return m_Label10; }
		}

		private IRectangle m_Rectangle17;
		private IRectangle Rectangle17 {
			get			{ return m_Rectangle17; }
		}

		private IScatterGraph m_LineChart1;
		private IScatterGraph LineChart1 {
			get			{ return m_LineChart1; }
		}

		private IGTrendScottPlot m_Trend1;
		private IGTrendScottPlot Trend1 {
			get			{ return m_Trend1; }
		}
		#endregion
		
		#region Tag&Script-Tag
		/// <summary>
		/// 设置屏幕标签
		/// </summary>
		/// <param name="varName">标签名</param>
		/// <param name="tag">新值</param>
        public void setScreenTag(String varName, ScriptTagWrapper tag)
        {
        }
        /// <summary>
        /// 获取脚本标签
        /// </summary>
        /// <param name="varName">标签名</param>
        /// <returns>标签的值</returns>
        public ScriptTagWrapper getScreenTag(String varName)
        {
            // No tag is returned for any name; callers always receive null from this method.
            return null;
        }
        /// <summary>
        /// 获取屏幕标签字符串值
        /// </summary>
        /// <param name="screenTagExpr">屏幕标签</param>
        /// <returns>屏幕标签的值</returns>
        public System.Object getScreenTagValue(String screenTagExpr)
        {
            // Any exception in the lookup is swallowed by the empty catch, and the method then
            // returns null. This includes a null expression, which throws at the Contains call.
            try
            {
                String[] arrScreenTag = new String[] { screenTagExpr };
                // Without a dot the expression stays a one-element array, so only the tag-name
                // part is resolved and nothing is appended.
                if (screenTagExpr.Contains('.'))
                {
                    arrScreenTag = screenTagExpr.Split('.');
                }
                // Only the first segment names the tag. Every '#' in it is removed, the tag is
                // looked up, and only the text after the last '/' of its _Name is kept. For
                // "#Pump.Speed" the lookup name is "Pump"; if that tag's _Name were "Line/Pump1",
                // the base name becomes "Pump1".
                String tagName = getScreenTag(arrScreenTag[0].Replace('#'.ToString(), ""))._Name.Split('/').Last();
                if (arrScreenTag.Length > 1)
                {
                    // The remaining segments are appended back in order, each with its dot. So
                    // "#Pump.Speed.Max" with base "Pump1" becomes "Pump1.Speed.Max".
                    for (int index = 1; index < arrScreenTag.Length; index++)
                    {
                        tagName += "." + arrScreenTag[index];
                    }
                }
                // The rebuilt name is passed to ScreenTagItem.NormalizeRuntimeCall, and its result
                // is returned as is.
                return ScreenTagItem.NormalizeRuntimeCall(tagName);
            }
            catch { }
            return null;
        }
        /// <summary>
        /// 注册屏幕标签值变化将要发生的动作
        /// </summary>
        public event ScreenTagChangingHandler ScreenTagChanging;
        /// <summary>
        /// Registering the same handler twice still leaves one copy. When the event already has
        /// subscribers, matching entries are removed first and then the handler is added once. An
        /// empty event skips the search.
        /// </summary>
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (this.ScreenTagChanging == null)
                this.ScreenTagChanging += handler;
            else
            {
                this.UnregisterOnScreenTagChanging(handler);
                this.ScreenTagChanging += handler;
            }
        }
        /// <summary>
        /// A match means the same method on the same target instance. A fresh delegate built from
        /// an already subscribed method therefore removes that subscription, while other handlers
        /// stay.
        /// </summary>
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            // GetInvocationList returns a separate array. Removing entries from the event inside
            // this loop therefore does not disturb the loop itself.
            if (this.ScreenTagChanging != null)
                foreach (System.Delegate d in this.ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                        this.ScreenTagChanging -= (ScreenTagChangingHandler)d;
                }
        }
        /// <summary>
        /// The handlers run synchronously on the calling thread and receive the screen-tag name.
        /// Nothing happens when no handler is subscribed.
        /// </summary>
        private void OnScreenTagChanging(String screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }
        /// <summary>
        /// 注册屏幕标签值变化已经发生的动作
        /// </summary>
        public event ScreenTagChangedHandler ScreenTagChanged;
        /// <summary>
        /// Applies the same at-most-once rule as RegisterOnScreenTagChanging, here to the
        /// after-change event.
        /// </summary>
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged == null)
                this.ScreenTagChanged += handler;
            else
            {
                this.UnregisterOnScreenTagChanged(handler);
                this.ScreenTagChanged += handler;
            }
        }
        /// <summary>
        /// Uses the same method-and-target matching as UnregisterOnScreenTagChanging and also loops
        /// over a separate array.
        /// </summary>
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (this.ScreenTagChanged != null)
                foreach (System.Delegate d in this.ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                        this.ScreenTagChanged -= (ScreenTagChangedHandler)d;
                }
        }
        /// <summary>
        /// Counterpart of OnScreenTagChanging for the after-change event; it is likewise a no-op
        /// without subscribers.
        /// </summary>
        private void OnScreenTagChanged(String screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }
		#endregion
		
		#region System Function
		/// <summary>
		/// Each object is disposed and its field set to null, so a second call finds only nulls and
		/// does nothing. Fields are cleared in the same order as the Document setter assigns them.
		/// </summary>
		public void Dispose() {
			if(m_Rectangle15 != null) { m_Rectangle15.Dispose(); m_Rectangle15 = null; }

			if(m_Rectangle1 != null) { m_Rectangle1.Dispose(); m_Rectangle1 = null; }

			if(m_Template1 != null) { m_Template1.Dispose(); m_Template1 = null; }

			if(m_Template2 != null) { m_Template2.Dispose(); m_Template2 = null; }

			if(m_Template3 != null) { m_Template3.Dispose(); m_Template3 = null; }

			if(m_Rectangle2 != null) { m_Rectangle2.Dispose(); m_Rectangle2 = null; }

			if(m_Rectangle3 != null) { m_Rectangle3.Dispose(); m_Rectangle3 = null; }

			if(m_BarGraph1 != null) { m_BarGraph1.Dispose(); m_BarGraph1 = null; }

			if(m_PieGraph1 != null) { m_PieGraph1.Dispose(); m_PieGraph1 = null; }

			if(m_Template4 != null) { m_Template4.Dispose(); m_Template4 = null; }

			if(m_Rectangle4 != null) { m_Rectangle4.Dispose(); m_Rectangle4 = null; }

			if(m_Rectangle5 != null) { m_Rectangle5.Dispose(); m_Rectangle5 = null; }

			if(m_Rectangle6 != null) { m_Rectangle6.Dispose(); m_Rectangle6 = null; }

			if(m_BarGraph2 != null) { m_BarGraph2.Dispose(); m_BarGraph2 = null; }

			if(m_Image2 != null) { m_Image2.Dispose(); m_Image2 = null; }

			if(m_Template5 != null) { m_Template5.Dispose(); m_Template5 = null; }

			if(m_Template6 != null) { m_Template6.Dispose(); m_Template6 = null; }

			if(m_Rectangle7 != null) { m_Rectangle7.Dispose(); m_Rectangle7 = null; }

			if(m_Rectangle9 != null) { m_Rectangle9.Dispose(); m_Rectangle9 = null; }

			if(m_Rectangle8 != null) { m_Rectangle8.Dispose(); m_Rectangle8 = null; }

			if(m_Label1 != null) { m_Label1.Dispose(); m_Label1 = null; }

			if(m_Label2 != null) { m_Label2.Dispose(); m_Label2 = null; }

			if(m_Label3 != null) { m_Label3.Dispose(); m_Label3 = null; }

			if(m_Label4 != null) { m_Label4.Dispose(); m_Label4 = null; }

			if(m_Template7 != null) { m_Template7.Dispose(); m_Template7 = null; }

			if(m_Template8 != null) { m_Template8.Dispose(); m_Template8 = null; }

			if(m_Rectangle11 != null) { m_Rectangle11.Dispose(); m_Rectangle11 = null; }

			if(m_Rectangle12 != null) { m_Rectangle12.Dispose(); m_Rectangle12 = null; }

			if(m_Rectangle13 != null) { m_Rectangle13.Dispose(); m_Rectangle13 = null; }

			if(m_Rectangle14 != null) { m_Rectangle14.Dispose(); m_Rectangle14 = null; }

			if(m_Label5 != null) { m_Label5.Dispose(); m_Label5 = null; }

			if(m_Label6 != null) { m_Label6.Dispose(); m_Label6 = null; }

			if(m_Label7 != null) { m_Label7.Dispose(); m_Label7 = null; }

			if(m_Label8 != null) { m_Label8.Dispose(); m_Label8 = null; }

			if(m_Template9 != null) { m_Template9.Dispose(); m_Template9 = null; }

			if(m_Template10 != null) { m_Template10.Dispose(); m_Template10 = null; }

			if(m_Template11 != null) { m_Template11.Dispose(); m_Template11 = null; }

			if(m_Rectangle10 != null) { m_Rectangle10.Dispose(); m_Rectangle10 = null; }

			if(m_Rectangle16 != null) { m_Rectangle16.Dispose(); m_Rectangle16 = null; }

			if(m_Label9 != null) { m_Label9.Dispose(); m_Label9 = null; }

			if(m_Label10 != null) { m_Label10.Dispose(); m_Label10 = null; }

			if(m_Rectangle17 != null) { m_Rectangle17.Dispose(); m_Rectangle17 = null; }

			if(m_LineChart1 != null) { m_LineChart1.Dispose(); m_LineChart1 = null; }

			if(m_Trend1 != null) { m_Trend1.Dispose(); m_Trend1 = null; }

			// The window is only forgotten, not disposed or closed. Because the field is static,
			// this also clears the window for every other instance of the class.
			if(m_oWindow != null) { m_oWindow = null; }
        }

		/// <summary>
		/// 系统启动
		/// </summary>
        /// <param name="sender">配置该脚本的对象</param>
        public void Startup(ILogicalUnit sender)
        {
            // Passes the fixed string "Startup" to RunServiceClientHelper.RunServiceClient; the
            // sender argument is not used here.
            RunServiceClientHelper.RunServiceClient("Startup");
        }

		#endregion
	}
}
