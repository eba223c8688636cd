using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;

namespace Graphics.Objects
{
    /// <summary>
    /// A rotatable shape with a border and a fill (ellipse, rectangle): border thickness, fill
    /// and border brushes (the fill may be dynamic, driven by tags), line style. It draws one WPF
    /// shape the size of the object, the way GPolygon draws its polygon.
    /// </summary>
    [DataContract(Name = "AbstractGFilledShape", Namespace = "Graphics.Objects")]
    public abstract class AbstractGFilledShape : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler
    {
        private Shape _shape;
        private GBrushes _brushes;

        [DataMember(Name = "Thickness")]
        private GThickness _thickness = new GThickness();

        [DataMember(Name = "FillColor")]
        private GPropBrush _fill = new GPropBrush();

        [DataMember(Name = "BorderColor")]
        private GPropBrush _stroke = new GPropBrush();

        [DataMember(Name = "LineStyle")]
        private GPropCombo _lineStyle = new GPropCombo();

        protected AbstractGFilledShape()
        {
            Size._Height = 100;
            Size._Width = 100;
            Thickness.Thickness = 1;

            Stroke.Expression = new GExpr();
            Stroke.Expression.PropertyName = "Border Color";
            Stroke.SelectedBrush = Brushes.Black;

            Fill.Expression = new GExpr();
            Fill.Expression.PropertyName = "Fill Color";
            Fill.SelectedBrush = Brushes.LightGray;
            Fill.ShowDynamicFill = Visibility.Visible;

            LineStyle.Options = new List<string>(Enum.GetNames(typeof(GPolygon.GPolygonStyle)));
            LineStyle.SelectedIndex = (int)GPolygon.GPolygonStyle.Solid;
        }

        /// <summary>The WPF shape the object draws (a new one each call).</summary>
        protected abstract Shape CreateShape();

        /// <summary>The shape drawn, once the component exists.</summary>
        protected Shape ShapeElement => _shape;

        [Browsable(false)]
        public GBrushes _Brushes => _brushes ??= new GBrushes(this);

        [AttributeTooltip("PropertyGrid_Config_Thickness")]
        [AttributeDescription("Description_ThicknessBorder")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Thickness")]
        [OrderCategory(2)]
        public GThickness Thickness
        {
            get => _thickness;
            set => _thickness = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_FillColor")]
        [OrderCategory(3)]
        public GPropBrush Fill
        {
            get => _fill;
            set => _fill = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_BorderColor")]
        [OrderCategory(4)]
        public GPropBrush Stroke
        {
            get => _stroke;
            set => _stroke = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LineStyle")]
        [OrderCategory(5)]
        public GPropCombo LineStyle
        {
            get => _lineStyle;
            set => _lineStyle = value;
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            _shape ??= CreateShape();
            _shape.StrokeThickness = 1;
            _shape.Stroke = Brushes.Black;
            _shape.Stretch = Stretch.Fill;
            return _shape;
        }

        /// <summary>
        /// The shape drawn while the user places it.
        /// </summary>
        public Shape GetPreviewObject()
        {
            _ = base.Component;
            return _shape;
        }

        public override void LoadContainer()
        {
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread")
                return;
            base.LoadContainer();
            Fill.Expression.Container = this;
            Stroke.Expression.Container = this;
            Tooltip.IsEnabled = true;
        }

        public override void CleanContainer()
        {
            base.CleanContainer();
            Fill.Expression.Container = null;
            Stroke.Expression.Container = null;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(8);

            if (!string.IsNullOrEmpty(Tooltip.Expression))
            {
                if (IsSubscribed && !Tooltip.IsLanguage)
                    _shape.ToolTip = Tooltip.Expression;
                else if (LanguageHelper.IsLanguageEnabled)
                    _shape.ToolTip = LanguageHelper.GetLanguageValue(Tooltip.Expression);
                else
                    _shape.ToolTip = Tooltip.Expression;
            }

            if (!Stroke.DynamicChanged)
                _shape.Stroke = Stroke.SelectedBrush;
            _shape.StrokeThickness = Thickness.Thickness;

            if (Fill.IsFillDynamic)
                _shape.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);
            else if (!Fill.DynamicChanged)
            {
                // A fully transparent fill leaves the shape hollow (clicks go through it).
                if (Fill.SelectedBrush.ToString().StartsWith("#00"))
                    _shape.Fill = null;
                else
                {
                    _shape.Fill = Fill.SelectedBrush;
                    Fill.CreateGifBackground(_shape);
                }
            }

            ApplyLineStyle();
            Fill.UpdateImageSource();
            Stroke.UpdateImageSource();
        }

        private void ApplyLineStyle()
        {
            DoubleCollection dasharray = new DoubleCollection();
            switch ((GPolygon.GPolygonStyle)LineStyle.SelectedIndex)
            {
                case GPolygon.GPolygonStyle.Dashed:
                    _shape.StrokeDashCap = PenLineCap.Square;
                    dasharray.Add(5);
                    break;
                case GPolygon.GPolygonStyle.Dotted:
                    _shape.StrokeDashCap = PenLineCap.Round;
                    dasharray.Add(0);
                    dasharray.Add(3);
                    break;
                default:
                    _shape.StrokeDashCap = PenLineCap.Flat;
                    break;
            }
            _shape.StrokeDashArray = dasharray;
        }

        public override object Clone()
        {
            AbstractGFilledShape clone = (AbstractGFilledShape)base.Clone();
            clone._shape = null;
            clone._brushes = null;
            clone.Stroke = Stroke.Clone() as GPropBrush;
            clone.LineStyle = LineStyle.Clone() as GPropCombo;
            clone.Fill = Fill.Clone() as GPropBrush;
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
                if (_shape.StrokeThickness != Thickness.Thickness)
                {
                    _shape.StrokeThickness = Thickness.Thickness;
                    SetChanged("Thickness");
                }
            }
            else if (sender == Fill.Expression)
            {
                if (Fill.IsDynamic)
                {
                    Brush brush = Fill.ConvertToBrush(true);
                    if (brush != null)
                    {
                        _shape.Fill = brush;
                        Fill.DynamicChanged = true;
                    }
                }
                SetChanged("FillColor.Expression");
            }
            else if (sender == Fill)
            {
                if (Fill.IsFillDynamic)
                {
                    _shape.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);
                    if (!Fill.InUndoRedo)
                        SetChanged("Fill");
                }
                else if (_shape.Fill != Fill.SelectedBrush || (Fill.IsDynamic && e.PropertyName.Equals("DynamicColors")))
                {
                    _shape.Fill = Fill.SelectedBrush;
                    Fill.CreateGifBackground(_shape);
                    SetChanged("Fill");
                }
            }
            else if (sender == Stroke.Expression)
            {
                if (Stroke.IsDynamic)
                {
                    Brush brush = Stroke.ConvertToBrush(true);
                    if (brush != null)
                    {
                        _shape.Stroke = brush;
                        Stroke.DynamicChanged = true;
                    }
                }
                SetChanged("BorderColor.Expression");
            }
            else if (sender == Stroke)
            {
                if (_shape.Stroke != Stroke.SelectedBrush || (Stroke.IsDynamic && e.PropertyName.Equals("DynamicColors")))
                {
                    _shape.Stroke = Stroke.SelectedBrush;
                    SetChanged("BorderColor");
                }
            }
            else if (sender == LineStyle)
            {
                ApplyLineStyle();
                SetChanged("LineStyle");
            }
            else if (!ApplyShapePropertyChange(sender, e))
                base.ProcessPropertyChanged(sender, e);
        }

        /// <summary>
        /// A change of a property of the derived shape; true when it was handled.
        /// </summary>
        protected virtual bool ApplyShapePropertyChange(object sender, PropertyChangedEventArgs e)
        {
            return false;
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == Stroke.Expression || obj == Stroke)
                base.SetChanging("PBorderColor");
            else if (obj == Fill.Expression || obj == Fill)
                base.SetChanging("PFillCollor");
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
                Fill.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Fill.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Stroke.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Stroke.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Thickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
                LineStyle.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            Fill.SetNotificationChanges(IsSubscribed);
            Stroke.SetNotificationChanges(IsSubscribed);
            _Brushes.RegisterScreenTag(GetScreenTags);

            if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Fill.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                Stroke.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                if (!LogicalCompiler.ValidatingApplication)
                {
                    Fill.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Fill.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Stroke.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Stroke.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    LineStyle.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Thickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }
                Fill.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                Stroke.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            return true;
        }

        private DictionaryOfScreenTags GetScreenTags()
        {
            return ParentDocument == null ? new DictionaryOfScreenTags() : ParentDocument.ScreenTags;
        }

        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
            Fill.SubscribeDynamicFill(e, activate, this, ParentDocument, CompiledObject);
        }

        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            DynamicFill_ScreenTagChanged(screenTagName);
        }

        public override void DynamicFill_ScreenTagChanged(string screenTagName)
        {
            if (_engine == null)
                return;
            Fill.SubscribeDynamicFill(_engine, false, this, ParentDocument, CompiledObject);
            Fill.SubscribeDynamicFill(_engine, true, this, ParentDocument, CompiledObject);
            if (_shape != null)
                _shape.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);
        }

        /// <summary>
        /// A tag of the dynamic fill changed: the fill is worked out again.
        /// </summary>
        public void ProcessEvent(IEvent ev)
        {
            if (disposed || _shape == null)
                return;
            _shape.Fill = Fill.GenerateDynamicFill(ev.Info as ITagProperty, ev.Aux, ParentDocument, CompiledObject);
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || Fill.HasError || Stroke.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= Fill.Validate("", ref errors, "Fill", Name.Text, fileName, filePath);
            result &= Stroke.Validate("", ref errors, "Border Color", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                if (_brushes != null)
                {
                    _brushes.UnregisterScreenTag(GetScreenTags);
                    _brushes.Dispose();
                }
                foreach (GPropBrush brush in new[] { _fill, _stroke })
                {
                    if (brush == null)
                        continue;
                    brush.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    brush.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    if (brush.Expression != null)
                    {
                        brush.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                        brush.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                        brush.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                    }
                    brush.Dispose();
                }
                _thickness?.Dispose();
                _lineStyle?.Dispose();
                _shape = null;
            }
            base.Dispose(disposing);
        }
    }
}
