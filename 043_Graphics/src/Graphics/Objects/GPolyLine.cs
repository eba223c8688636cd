using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace Graphics.Objects
{
    /// <summary>
    /// An open line through points on a screen: border brush, thickness and line style, as the
    /// polygon has, without the fill.
    /// </summary>
    [DataContract(Name = "GPolyLine", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GPolyline")]
    public class GPolyLine : AbstractGObjectWithPoints, ICloneable
    {
        private Polyline _polyline;

        [DataMember(Name = "Thickness")]
        private GThickness _thickness = new GThickness();

        [DataMember(Name = "BorderColor")]
        private GPropBrush _stroke = new GPropBrush();

        [DataMember(Name = "LineStyle")]
        private GPropCombo _lineStyle = new GPropCombo();

        public GPolyLine()
        {
            Size._Height = 200;
            Size._Width = 200;
            Thickness.Thickness = 1;

            Stroke.Expression = new GExpr();
            Stroke.Expression.PropertyName = "Border Color";
            Stroke.SelectedBrush = Brushes.Black;

            LineStyle.Options = new List<string>(Enum.GetNames(typeof(GPolygon.GPolygonStyle)));
            LineStyle.SelectedIndex = (int)GPolygon.GPolygonStyle.Solid;
        }

        [Browsable(false)]
        public override string NamePrefix => StringTable.GPolyline_NamePrefix;

        [AttributeTooltip("PropertyGrid_Config_Thickness")]
        [AttributeDescription("Description_ThicknessLinePolyline")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Thickness")]
        [OrderCategory(2)]
        public GThickness Thickness
        {
            get => _thickness;
            set => _thickness = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_BorderColor")]
        [OrderCategory(3)]
        public GPropBrush Stroke
        {
            get => _stroke;
            set => _stroke = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LineStyle")]
        [OrderCategory(4)]
        public GPropCombo LineStyle
        {
            get => _lineStyle;
            set => _lineStyle = value;
        }

        public override object AddPoint(int _clickedMarker, FrameworkElement _lastReferencedObject, Point clickedPoint)
        {
            ((Polyline)ContentControlComponent).Points.Insert(_clickedMarker, new Point(clickedPoint.X, clickedPoint.Y));
            return base.AddPoint(_clickedMarker, _lastReferencedObject, clickedPoint);
        }

        /// <summary>
        /// A polyline keeps at least two points.
        /// </summary>
        public override object RemovePoint(int _clickedMarker, FrameworkElement _lastReferencedObject)
        {
            Polyline polyline = (Polyline)ContentControlComponent;
            if (polyline.Points.Count <= 2)
                return null;
            polyline.Points.RemoveAt(_clickedMarker);
            return base.RemovePoint(_clickedMarker, _lastReferencedObject);
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            _polyline ??= new Polyline();
            foreach (GPosition p in Points)
                _polyline.Points.Add(new Point(p._X, p._Y));
            _polyline.StrokeThickness = 1;
            _polyline.Stroke = Brushes.Black;
            return _polyline;
        }

        public override void RecalculatePoints()
        {
            if (_polyline == null)
                return;
            _polyline.Points.Clear();
            foreach (GPosition p in Points)
                _polyline.Points.Add(new Point(p._X, p._Y));
        }

        public override void LoadContainer()
        {
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;
            base.LoadContainer();
            Stroke.Expression.Container = this;
            Tooltip.IsEnabled = true;
        }

        public override void CleanContainer()
        {
            base.CleanContainer();
            Stroke.Expression.Container = null;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(2);

            if (!string.IsNullOrEmpty(Tooltip.Expression))
            {
                if (IsSubscribed && !Tooltip.IsLanguage)
                    _polyline.ToolTip = Tooltip.Expression;
                else if (LanguageHelper.IsLanguageEnabled)
                    _polyline.ToolTip = LanguageHelper.GetLanguageValue(Tooltip.Expression);
                else
                    _polyline.ToolTip = Tooltip.Expression;
            }

            RecalculatePoints();
            if (!Stroke.DynamicChanged)
                _polyline.Stroke = Stroke.SelectedBrush;
            _polyline.StrokeThickness = Thickness.Thickness;
            ApplyLineStyle();
            Stroke.UpdateImageSource();
        }

        private void ApplyLineStyle()
        {
            DoubleCollection dasharray = new DoubleCollection();
            switch ((GPolygon.GPolygonStyle)LineStyle.SelectedIndex)
            {
                case GPolygon.GPolygonStyle.Dashed:
                    _polyline.StrokeDashCap = PenLineCap.Square;
                    dasharray.Add(5);
                    break;
                case GPolygon.GPolygonStyle.Dotted:
                    _polyline.StrokeDashCap = PenLineCap.Round;
                    dasharray.Add(0);
                    dasharray.Add(3);
                    break;
                default:
                    _polyline.StrokeDashCap = PenLineCap.Flat;
                    break;
            }
            _polyline.StrokeDashArray = dasharray;
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IPolyLine);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new PolyLineScripts.PolyLineScript(this);

        public override object Clone()
        {
            GPolyLine clone = (GPolyLine)base.Clone();
            clone._polyline = null;
            clone.Stroke = Stroke.Clone() as GPropBrush;
            clone.LineStyle = LineStyle.Clone() as GPropCombo;
            clone.Thickness = Thickness.Clone() as GThickness;
            clone.Tooltip.IsEnabled = true;
            return clone;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                System.Windows.Threading.Dispatcher dispatcher = DispatcherObject as System.Windows.Threading.Dispatcher;
                if (dispatcher != null)
                    dispatcher.BeginInvoke(new Action(() => ApplyPropertyChange(obj, e)));
            }
            else
                ApplyPropertyChange(obj, e);
        }

        private void ApplyPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            if (_component == null || e.PropertyName == "IsCommonPropertyEqual")
                return;

            if (sender == Thickness)
            {
                if (_polyline.StrokeThickness != Thickness.Thickness)
                {
                    _polyline.StrokeThickness = Thickness.Thickness;
                    SetChanged("Thickness");
                }
            }
            else if (sender == Stroke.Expression)
            {
                if (Stroke.IsDynamic)
                {
                    Brush brush = Stroke.ConvertToBrush(true);
                    if (brush != null)
                    {
                        _polyline.Stroke = brush;
                        Stroke.DynamicChanged = true;
                    }
                }
                SetChanged("BorderColor.Expression");
            }
            else if (sender == Stroke)
            {
                if (_polyline.Stroke != Stroke.SelectedBrush || (Stroke.IsDynamic && e.PropertyName.Equals("DynamicColors")))
                {
                    _polyline.Stroke = Stroke.SelectedBrush;
                    SetChanged("BorderColor");
                }
            }
            else if (sender == LineStyle)
            {
                ApplyLineStyle();
                SetChanged("LineStyle");
            }
            else
                base.ProcessPropertyChanged(sender, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == Stroke.Expression || obj == Stroke)
                base.SetChanging("PBorderColor");
            else if (obj == Thickness)
                base.SetChanging("PThickness");
            else if (obj == LineStyle)
                base.SetChanging("PLineStyle");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (!LogicalCompiler.ValidatingApplication)
            {
                Stroke.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Stroke.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Thickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
                LineStyle.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }
            Stroke.SetNotificationChanges(IsSubscribed);

            if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
                Stroke.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            else
            {
                if (!LogicalCompiler.ValidatingApplication)
                {
                    Stroke.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Stroke.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    LineStyle.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Thickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                Stroke.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            return true;
        }

        public override string getIndex()
        {
            return "polyline";
        }

        [OnDeserialized]
        private void OnPolyLineDeserialized(StreamingContext context)
        {
            if (LineStyle == null)
            {
                LineStyle = new GPropCombo();
                LineStyle.Options = new List<string>(Enum.GetNames(typeof(GPolygon.GPolygonStyle)));
            }
            if (Stroke != null && Stroke.Expression != null)
                Stroke.Expression.PropertyName = "Border Color";
        }

        /// <summary>
        /// The polyline drawn while the user places its points.
        /// </summary>
        public Polyline GetPreviewObject()
        {
            _ = base.Component;
            return _polyline;
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || Stroke.HasError || LineStyle.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= Stroke.Validate("", ref errors, "Border Color", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                if (_stroke != null)
                {
                    _stroke.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    _stroke.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    if (_stroke.Expression != null)
                    {
                        _stroke.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        _stroke.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        _stroke.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    }
                    _stroke.Dispose();
                }
                _thickness?.Dispose();
                _lineStyle?.Dispose();
                _polyline = null;
            }
            base.Dispose(disposing);
        }
    }
}
