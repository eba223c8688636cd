using System;
using System.Linq;
using Kernel;
using Kernel.Tag;
using Graphics;
using Graphics.Objects.ScriptObjects;

namespace ValroVo.CustomLogic
{
	public partial class ScrGeometricObjects : IDocumentLogic, IDisposable
	{
		#region CODE GENERATION. DO NOT EDIT!
		#region Document Properties

		static IGWindow m_oWindow;
		static bool IsRunningWeb;
		private IGroupbox m_GroupBox4;
		private IGroupbox m_GroupBox2;
		private IGroupbox m_GroupBox3;
		private IGroupbox m_GroupBox1;
		private ILabel m_Label1;
		private IEllipse m_Ellipse1;
		private IEllipse m_Ellipse2;
		private ISymbol m_Symbol1;
		private IRectangle m_Rectangle5;
		private IRectangle m_Rectangle4;
		private IPolyLine m_Polyline1;
		private IPolyLine m_Polyline3;
		private ILine m_Line1;
		private ILine m_Line2;
		private ILine m_Line3;
		private ILine m_Line4;
		private ILine m_Line5;
		private IPolyLine m_Polyline4;
		private ITextBox m_TextBox1;
		private IEllipse m_Ellipse3;
		private IRectangle m_Rectangle3;
		private IRectangle m_Rectangle6;
		private IGroupbox m_GroupBox5;
		private IPolygon m_Polygon1;
		private IPolygon m_Polygon2;
		private IEllipse m_Ellipse4;
		private IRectangle m_Rectangle7;
		private IPolygon m_Polygon3;
		private IRectangle m_Rectangle1;

        public IGDocumentWrapper Document
        {
            set
            {
                m_oWindow = value.getWindow();
                m_GroupBox4 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox4");
                m_GroupBox2 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox2");
                m_GroupBox3 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox3");
                m_GroupBox1 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox1");
                m_Label1 = (ILabel)value.getScriptGraphicObjectByName("Label1");
                m_Ellipse1 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse1");
                m_Ellipse2 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse2");
                m_Symbol1 = (ISymbol)value.getScriptGraphicObjectByName("Symbol1");
                m_Rectangle5 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle5");
                m_Rectangle4 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle4");
                m_Polyline1 = (IPolyLine)value.getScriptGraphicObjectByName("Polyline1");
                m_Polyline3 = (IPolyLine)value.getScriptGraphicObjectByName("Polyline3");
                m_Line1 = (ILine)value.getScriptGraphicObjectByName("Line1");
                m_Line2 = (ILine)value.getScriptGraphicObjectByName("Line2");
                m_Line3 = (ILine)value.getScriptGraphicObjectByName("Line3");
                m_Line4 = (ILine)value.getScriptGraphicObjectByName("Line4");
                m_Line5 = (ILine)value.getScriptGraphicObjectByName("Line5");
                m_Polyline4 = (IPolyLine)value.getScriptGraphicObjectByName("Polyline4");
                m_TextBox1 = (ITextBox)value.getScriptGraphicObjectByName("TextBox1");
                m_Ellipse3 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse3");
                m_Rectangle3 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle3");
                m_Rectangle6 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle6");
                m_GroupBox5 = (IGroupbox)value.getScriptGraphicObjectByName("GroupBox5");
                m_Polygon1 = (IPolygon)value.getScriptGraphicObjectByName("Polygon1");
                m_Polygon2 = (IPolygon)value.getScriptGraphicObjectByName("Polygon2");
                m_Ellipse4 = (IEllipse)value.getScriptGraphicObjectByName("Ellipse4");
                m_Rectangle7 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle7");
                m_Polygon3 = (IPolygon)value.getScriptGraphicObjectByName("Polygon3");
                m_Rectangle1 = (IRectangle)value.getScriptGraphicObjectByName("Rectangle1");
            }
        }
        #endregion  // Document Properties

	
		#region Contexted Object Properties
	
		static IGWindow Window { get { return m_oWindow; } }

        static double Width { get { return m_oWindow.Width; } set { m_oWindow.Width = value; } }
        static double Height { get { return m_oWindow.Height; } set { m_oWindow.Height = value; } }
        static double Left { get { return m_oWindow.Left; } set { m_oWindow.Left = value; } }
        static double Top { get { return m_oWindow.Top; } set { m_oWindow.Top = value; } }
        static string Title { get { return m_oWindow.Title; } set { m_oWindow.Title = value; } }

		#endregion


		#region Contexted Object Methods
		
        static void Maximize() {  m_oWindow.Maximize(); }
        static void Minimize() {  m_oWindow.Minimize(); }
        static void Restore() {  m_oWindow.Restore(); }
        static void Close() {  m_oWindow.Close(); }
        static void Print(string title) {  m_oWindow.Print(title); }
        static void PrintTo(string printerName) {  m_oWindow.PrintTo(printerName); }

		#endregion


		#region Document Object Properties
	
		private IGroupbox GroupBox4 { get { return m_GroupBox4; } }
		private IGroupbox GroupBox2 { get { return m_GroupBox2; } }
		private IGroupbox GroupBox3 { get { return m_GroupBox3; } }
		private IGroupbox GroupBox1 { get { return m_GroupBox1; } }
		private ILabel Label1 { get { return m_Label1; } }
		private IEllipse Ellipse1 { get { return m_Ellipse1; } }
		private IEllipse Ellipse2 { get { return m_Ellipse2; } }
		private ISymbol Symbol1 { get { return m_Symbol1; } }
		private IRectangle Rectangle5 { get { return m_Rectangle5; } }
		private IRectangle Rectangle4 { get { return m_Rectangle4; } }
		private IPolyLine Polyline1 { get { return m_Polyline1; } }
		private IPolyLine Polyline3 { get { return m_Polyline3; } }
		private ILine Line1 { get { return m_Line1; } }
		private ILine Line2 { get { return m_Line2; } }
		private ILine Line3 { get { return m_Line3; } }
		private ILine Line4 { get { return m_Line4; } }
		private ILine Line5 { get { return m_Line5; } }
		private IPolyLine Polyline4 { get { return m_Polyline4; } }
		private ITextBox TextBox1 { get { return m_TextBox1; } }
		private IEllipse Ellipse3 { get { return m_Ellipse3; } }
		private IRectangle Rectangle3 { get { return m_Rectangle3; } }
		private IRectangle Rectangle6 { get { return m_Rectangle6; } }
		private IGroupbox GroupBox5 { get { return m_GroupBox5; } }
		private IPolygon Polygon1 { get { return m_Polygon1; } }
		private IPolygon Polygon2 { get { return m_Polygon2; } }
		private IEllipse Ellipse4 { get { return m_Ellipse4; } }
		private IRectangle Rectangle7 { get { return m_Rectangle7; } }
		private IPolygon Polygon3 { get { return m_Polygon3; } }
		private IRectangle Rectangle1 { get { return m_Rectangle1; } }

		#endregion

		#region IValroVoWeb<VBScript/JScript>.ScreentTagInterface
		public void setScreenTag(string varName, ScriptTagWrapper tag)
		{
			// this implementation is only for IGraphicLogic implementation, DISABLED Screentag in Web mode
		}

		public ScriptTagWrapper getScreenTag(string varName)
		{
			// there is no way to distinguish between an expression which yields a null value 
			// and the case where this method is not called (this implementation is only for IGraphicLogic implementation)
			return null;
		}

		//Screen Tag Value Functions 
		public object getScreenTagValue(string screenTagExpr)
		{
            try
            {
                string[] _expr = new string[] { screenTagExpr };
                if (screenTagExpr.Contains('.'))
                    _expr = screenTagExpr.Split('.');

                string varName = getScreenTag(_expr[0].Replace("#", ""))._Name;
                if (string.IsNullOrEmpty(varName))
                    return null;

                //Solo toma la última parte del nombre del screen (por si estan en un navegador y hay directorio virtuales)
                varName = varName.Split('/').Last();

                if (_expr.Length > 1)
                    for (int i = 1; i < _expr.Length; i++)
                        varName = varName + "." + _expr[i];

                return ScreenTagItem.NormalizeRuntimeCall(varName);
            }
            catch
            {
                return null;
            }
		}

        public event ScreenTagChangingHandler ScreenTagChanging;
        public void RegisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging == null)
                ScreenTagChanging += handler;
            else
            {
                UnregisterOnScreenTagChanging(handler);
                ScreenTagChanging += handler;
            }
        }
        public void UnregisterOnScreenTagChanging(ScreenTagChangingHandler handler)
        {
            if (ScreenTagChanging != null)
            {
                foreach (Delegate d in ScreenTagChanging.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanging -= (ScreenTagChangingHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanging(string screenTag)
        {
            if (ScreenTagChanging != null)
                ScreenTagChanging(screenTag);
        }

        public event ScreenTagChangedHandler ScreenTagChanged;
        public void RegisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged == null)
                ScreenTagChanged += handler;
            else
            {
                UnregisterOnScreenTagChanged(handler);
                ScreenTagChanged += handler;
            }
        }
        public void UnregisterOnScreenTagChanged(ScreenTagChangedHandler handler)
        {
            if (ScreenTagChanged != null)
            {
                foreach (Delegate d in ScreenTagChanged.GetInvocationList())
                {
                    if (d.Method == handler.Method && d.Target == handler.Target)
                    {
                        ScreenTagChanged -= (ScreenTagChangedHandler)d;
                    }
                }
            }
        }
        private void OnScreenTagChanged(string screenTag)
        {
            if (ScreenTagChanged != null)
                ScreenTagChanged(screenTag);
        }

		#endregion
        #endregion  // CODE GENERATION. DO NOT EDIT!

        #region IDisposable Members
        public void Dispose()
        {
            if (m_GroupBox4 != null)
            {
                m_GroupBox4.Dispose();
                m_GroupBox4 = null;
            }
            if (m_GroupBox2 != null)
            {
                m_GroupBox2.Dispose();
                m_GroupBox2 = null;
            }
            if (m_GroupBox3 != null)
            {
                m_GroupBox3.Dispose();
                m_GroupBox3 = null;
            }
            if (m_GroupBox1 != null)
            {
                m_GroupBox1.Dispose();
                m_GroupBox1 = null;
            }
            if (m_Label1 != null)
            {
                m_Label1.Dispose();
                m_Label1 = null;
            }
            if (m_Ellipse1 != null)
            {
                m_Ellipse1.Dispose();
                m_Ellipse1 = null;
            }
            if (m_Ellipse2 != null)
            {
                m_Ellipse2.Dispose();
                m_Ellipse2 = null;
            }
            if (m_Symbol1 != null)
            {
                m_Symbol1.Dispose();
                m_Symbol1 = null;
            }
            if (m_Rectangle5 != null)
            {
                m_Rectangle5.Dispose();
                m_Rectangle5 = null;
            }
            if (m_Rectangle4 != null)
            {
                m_Rectangle4.Dispose();
                m_Rectangle4 = null;
            }
            if (m_Polyline1 != null)
            {
                m_Polyline1.Dispose();
                m_Polyline1 = null;
            }
            if (m_Polyline3 != null)
            {
                m_Polyline3.Dispose();
                m_Polyline3 = null;
            }
            if (m_Line1 != null)
            {
                m_Line1.Dispose();
                m_Line1 = null;
            }
            if (m_Line2 != null)
            {
                m_Line2.Dispose();
                m_Line2 = null;
            }
            if (m_Line3 != null)
            {
                m_Line3.Dispose();
                m_Line3 = null;
            }
            if (m_Line4 != null)
            {
                m_Line4.Dispose();
                m_Line4 = null;
            }
            if (m_Line5 != null)
            {
                m_Line5.Dispose();
                m_Line5 = null;
            }
            if (m_Polyline4 != null)
            {
                m_Polyline4.Dispose();
                m_Polyline4 = null;
            }
            if (m_TextBox1 != null)
            {
                m_TextBox1.Dispose();
                m_TextBox1 = null;
            }
            if (m_Ellipse3 != null)
            {
                m_Ellipse3.Dispose();
                m_Ellipse3 = null;
            }
            if (m_Rectangle3 != null)
            {
                m_Rectangle3.Dispose();
                m_Rectangle3 = null;
            }
            if (m_Rectangle6 != null)
            {
                m_Rectangle6.Dispose();
                m_Rectangle6 = null;
            }
            if (m_GroupBox5 != null)
            {
                m_GroupBox5.Dispose();
                m_GroupBox5 = null;
            }
            if (m_Polygon1 != null)
            {
                m_Polygon1.Dispose();
                m_Polygon1 = null;
            }
            if (m_Polygon2 != null)
            {
                m_Polygon2.Dispose();
                m_Polygon2 = null;
            }
            if (m_Ellipse4 != null)
            {
                m_Ellipse4.Dispose();
                m_Ellipse4 = null;
            }
            if (m_Rectangle7 != null)
            {
                m_Rectangle7.Dispose();
                m_Rectangle7 = null;
            }
            if (m_Polygon3 != null)
            {
                m_Polygon3.Dispose();
                m_Polygon3 = null;
            }
            if (m_Rectangle1 != null)
            {
                m_Rectangle1.Dispose();
                m_Rectangle1 = null;
            }
            if (m_oWindow != null)
            {
                // Non IDisposable
                m_oWindow = null;
            }
        }

        #endregion
    }
}
