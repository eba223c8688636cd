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
    /// A straight line between two points on a screen: border brush, thickness and line style
    /// as the polyline has; LinePosition shows the two end points (x1, y1, x2, y2) in the property
    /// grid and moves them.
    /// </summary>
    [DataContract(Name = "GLine", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GLine")]
    public class GLine : AbstractGObjectWithPoints, ICloneable
    {
        private Line _line;

        [DataMember(Name = "LinePosition")]
        private GLinePosition _linePosition = new GLinePosition();

        [DataMember(Name = "Thickness")]
        private GThickness _thickness = new GThickness();

        [DataMember(Name = "BorderColor")]
        private GPropBrush _stroke = new GPropBrush();

        [DataMember(Name = "LineStyle")]
        private GPropCombo _lineStyle = new GPropCombo();

        public GLine()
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
        public override string NamePrefix => StringTable.GLine_NamePrefix;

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

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LinePosition")]
        [AttributeDescription("Description_LinePosition")]
        [OrderCategory(1)]
        public GLinePosition LinePosition
        {
            get => _linePosition ??= new GLinePosition();
            set => _linePosition = value;
        }

        /// <summary>
        /// A line has its two end points only: no point is added or removed.
        /// </summary>
        public override object AddPoint(int _clickedMarker, FrameworkElement _lastReferencedObject, Point clickedPoint)
        {
            return null;
        }

        public override object RemovePoint(int _clickedMarker, FrameworkElement _lastReferencedObject)
        {
            return null;
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            _line ??= new Line();
            RecalculatePoints();
            _line.StrokeThickness = 1;
            _line.Stroke = Brushes.Black;
            return _line;
        }

        /// <summary>
        /// Draws the line between the first two points and shows them in LinePosition.
        /// </summary>
        public override void RecalculatePoints()
        {
            if (_line == null || Points.Count < 2)
                return;
            _line.X1 = Points[0]._X;
            _line.Y1 = Points[0]._Y;
            _line.X2 = Points[1]._X;
            _line.Y2 = Points[1]._Y;
            LinePosition._LineX1 = Points[0]._X;
            LinePosition._LineY1 = Points[0]._Y;
            LinePosition._LineX2 = Points[1]._X;
            LinePosition._LineY2 = Points[1]._Y;
        }

        /// <summary>
        /// An end point typed in LinePosition moves the point.
        /// </summary>
        private void ApplyLinePosition()
        {
            if (Points.Count < 2)
                return;
            Points[0]._X = LinePosition._LineX1;
            Points[0]._Y = LinePosition._LineY1;
            Points[1]._X = LinePosition._LineX2;
            Points[1]._Y = LinePosition._LineY2;
            RecalculatePoints();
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
                    _line.ToolTip = Tooltip.Expression;
                else if (LanguageHelper.IsLanguageEnabled)
                    _line.ToolTip = LanguageHelper.GetLanguageValue(Tooltip.Expression);
                else
                    _line.ToolTip = Tooltip.Expression;
            }

            RecalculatePoints();
            if (!Stroke.DynamicChanged)
                _line.Stroke = Stroke.SelectedBrush;
            _line.StrokeThickness = Thickness.Thickness;
            ApplyLineStyle();
            Stroke.UpdateImageSource();
        }

        private void ApplyLineStyle()
        {
            DoubleCollection dasharray = new DoubleCollection();
            switch ((GPolygon.GPolygonStyle)LineStyle.SelectedIndex)
            {
                case GPolygon.GPolygonStyle.Dashed:
                    _line.StrokeDashCap = PenLineCap.Square;
                    dasharray.Add(5);
                    break;
                case GPolygon.GPolygonStyle.Dotted:
                    _line.StrokeDashCap = PenLineCap.Round;
                    dasharray.Add(0);
                    dasharray.Add(3);
                    break;
                default:
                    _line.StrokeDashCap = PenLineCap.Flat;
                    break;
            }
            _line.StrokeDashArray = dasharray;
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.ILine);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new ScriptObjects.ScriptLine(this);

        public override object Clone()
        {
            GLine clone = (GLine)base.Clone();
            clone._line = null;
            clone.LinePosition = LinePosition.Clone() as GLinePosition;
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
                if (_line.StrokeThickness != Thickness.Thickness)
                {
                    _line.StrokeThickness = Thickness.Thickness;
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
                        _line.Stroke = brush;
                        Stroke.DynamicChanged = true;
                    }
                }
                SetChanged("BorderColor.Expression");
            }
            else if (sender == Stroke)
            {
                if (_line.Stroke != Stroke.SelectedBrush || (Stroke.IsDynamic && e.PropertyName.Equals("DynamicColors")))
                {
                    _line.Stroke = Stroke.SelectedBrush;
                    SetChanged("BorderColor");
                }
            }
            else if (sender == LineStyle)
            {
                ApplyLineStyle();
                SetChanged("LineStyle");
            }
            else if (sender == LinePosition)
            {
                ApplyLinePosition();
                SetChanged("LinePosition");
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
                LinePosition.RegisterOnPropertyChanged(ProcessPropertyChanged);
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
            return "line";
        }

        [OnDeserialized]
        private void OnLineDeserialized(StreamingContext context)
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
        /// The line drawn while the user places its end point.
        /// </summary>
        public Line GetPreviewObject()
        {
            _ = base.Component;
            return _line;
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
                _linePosition?.Dispose();
                _line = null;
            }
            base.Dispose(disposing);
        }
    }
}
