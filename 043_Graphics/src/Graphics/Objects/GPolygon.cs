/*
 * Holds an editable, serializable polygon shape with fill and border brushes, a border thickness
 * and a line style, and keeps a WPF Polygon in step with those settings. LoadComponentData pushes
 * every setting onto the control at once, while ProcessPropertyChanged and ApplyPropertyChange
 * apply single changes later, after SetNotificationChange has hooked the property objects up.
 * Subscribe stores the engine so a dynamic fill can be resubscribed when a screen tag changes, and
 * ProcessEvent repaints the fill from tag events. GetStyle, GenerateDefs, HTMLBodyCode and the
 * other HTML members turn the same settings into SVG markup and JavaScript for a static page.
 * Dispose unhooks every handler before it releases the property objects and the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Media.Imaging;

using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel;
using Kernel.Engine;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using WPFHelpers.Controls;
using ConfigSuite.RuntimeConfiguration;

namespace Graphics.Objects
{
    //******************************************************************
    //******************************************************************
    //******************************************************************
    [DataContract(Name = "GPolygon", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GPolygon")]
    public class GPolygon : AbstractGObjectWithPoints, ICloneable, IEventHandler
    {
        /// <summary>
        /// The member order matters: the constructor builds LineStyle.Options in this order, and
        /// LineStyle.SelectedIndex is compared with these values cast to int, so Solid=0, Dashed=1
        /// and Dotted=2 must line up with the option positions.
        /// </summary>
        public enum GPolygonStyle {Solid, Dashed, Dotted};
        //******************************************************************
        //******************************************************************
        //******************************************************************
        public GPolygon()
        {
            // Defaults for a newly drawn polygon: a 200 by 200 box, a border one unit thick, a
            // black border and a light gray fill.
            Size._Height = 200;
            Size._Width = 200;
            Thickness.Thickness = 1;

            // Each brush gets its own expression object, and the PropertyName set here is the
            // label that Validate and OnDeserialized use for the same property.
            Stroke.Expression = new GExpr();
            Stroke.Expression.PropertyName = "Border Color";
            Stroke.SelectedBrush = Brushes.Black;

            Fill.Expression = new GExpr();
            Fill.Expression.PropertyName = "Fill Color";
            Fill.SelectedBrush = Brushes.LightGray;
            // Makes the dynamic fill option visible for this shape; OnDeserialized switches it
            // back to Visible if loaded data had it Hidden.
            Fill.ShowDynamicFill = Visibility.Visible;

            // Options are built from the enum names in enum order, so an index picked in the combo
            // maps straight onto GPolygonStyle.
            LineStyle.Options = new List<string>() 
            {
                Enum.GetName(typeof(GPolygonStyle), GPolygonStyle.Solid),
                Enum.GetName(typeof(GPolygonStyle), GPolygonStyle.Dashed),
                Enum.GetName(typeof(GPolygonStyle), GPolygonStyle.Dotted)
            };
            LineStyle.SelectedIndex = (int)GPolygonStyle.Solid;
        }
        //******************************************************************
        //******************************************************************
        //******************************************************************
        [Browsable(false)]
        public override string NamePrefix
        {
            get
            {
                // Reads the prefix from the localized string table, so the prefix depends on the
                // current resources.
                return StringTable.GPolygon_NamePrefix;
            }
        }

        //##############################################################
        //##############################################################
        //##############################################################
        private Polygon _polygon;
        /// <summary>
        /// Set by Subscribe and read by DynamicFill_ScreenTagChanged; while it is null, screen tag
        /// changes are ignored.
        /// </summary>
        private IEngine _engine;
        //##############################################################
        //##############################################################
        //##############################################################
        private GBrushes _brushes;
        [AttributeTooltip("PropertyGrid_Brushes")]
        [AttributeDescription("Description_GBrushes")]
        [AttributeDisplayName("DisplayName_GBrushes")]
        [OrderCategory(CategoryIndex.ObjectSetup)]
        [AttributeCategory("Category_Brushes")]
        public GBrushes _Brushes
        {
            // Creates the brush helper on first access and returns null once the object is
            // disposed, so callers after Dispose must expect null.
            get
            {
                if (disposed) return null;
                if (_brushes == null) _brushes = new GBrushes(this);
                return _brushes;
            }
        }
        //##############################################################
        //##############################################################
        //##############################################################
        [DataMember(Name="Thickness")]
        private GThickness _thickness = new GThickness();
        /// <summary>
        /// The serialized field behind this property is stored under the data member name
        /// "Thickness"; ApplyPropertyChange compares the control's StrokeThickness with this value
        /// before it marks a change.
        /// </summary>
        [AttributeTooltip("PropertyGrid_Config_Thickness")]
        [AttributeDescription("Description_ThicknessBorder")]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Thickness")]
        [OrderCategory(2)]
        public GThickness Thickness
        {
            get
            {
                return _thickness;
            }
            set
            {
                _thickness = value;
            }
        }

        //##############################################################
        //##############################################################
        //##############################################################
        [DataMember(Name="FillColor")]
        private GPropBrush _fill = new GPropBrush();
        /// <summary>
        /// Serialized under the name "FillColor", and change notifications for it use the strings
        /// "Fill" and "FillColor.Expression".
        /// </summary>
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_FillColor")]
        [AttributeDescription("Description_FillColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Fill")]
        public GPropBrush Fill
        {
            get
            {
                return _fill;
            }
            set
            {
                _fill = value;
            }
        }
        //##############################################################
        //##############################################################
        //##############################################################
        [DataMember(Name="BorderColor")]
        private GPropBrush _stroke = new GPropBrush();
        /// <summary>
        /// Serialized under the name "BorderColor", which is also the string passed to SetChanged
        /// when the border brush or its expression changes.
        /// </summary>
        [Browsable(false)]
        [AttributeDisplayName("DisplayName_BorderColor")]
        [AttributeDescription("Description_BorderColor")]
        [AttributeTooltip("PropertyGrid_Brushes_Border")]
        public GPropBrush Stroke
        {
            get
            {
                return _stroke;
            }
            set
            {
                _stroke = value;
            }
        }
        //##############################################################
        //##############################################################
        //##############################################################
        [DataMember(Name="LineStyle")]
        private GPropCombo _LineStyle = new GPropCombo();
        /// <summary>
        /// The selected index of this combo picks the dash pattern in LoadComponentData,
        /// ApplyPropertyChange and GetStyle.
        /// </summary>
        [OrderCategory(1)]
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_LineStyle")]
        [AttributeDescription("Description_LineStyle")]
        [AttributeTooltip("PropertyGrid_Config_LineStyle")]
        public GPropCombo LineStyle
        {
            get
            {
                return _LineStyle;
            }
            set
            {
                _LineStyle = value;
            }
        }


        //******************************************************************
        //******************************************************************
        //******************************************************************
        public override object AddPoint(int _clickedMarker, FrameworkElement _lastReferencedObject, Point clickedPoint)
        {
            // Notifica la posicion del nuevo punto
            ((Polygon)ContentControlComponent).Points.Insert(_clickedMarker, new Point(clickedPoint.X, clickedPoint.Y));
            
            // Delegar chequeo de posicion del componente al metodo del padre
            return base.AddPoint(_clickedMarker, _lastReferencedObject, clickedPoint);
        }

        //******************************************************************
        //******************************************************************
        //******************************************************************
        public override object RemovePoint(int _clickedMarker, FrameworkElement _lastReferencedObject)
        {
            // Si hay mas de 2 puntos en el poligono
            Polygon _polygon = (Polygon)ContentControlComponent;
            // A point is removed only while the control has more than two points; for example,
            // three points go down to two, but a further removal is refused.
            if (_polygon.Points.Count>2)
            {
                // Notifica la eliminación del punto
                _polygon.Points.RemoveAt(_clickedMarker);

                // Delegar chequeo de posicion del componente al metodo del padre
                return base.RemovePoint(_clickedMarker, _lastReferencedObject);
            }
            
            // Null tells the caller nothing was removed, and the base class is not asked to
            // recheck the component position.
            return null;
        }

        //******************************************************************
        //******************************************************************
        //******************************************************************
        protected override FrameworkElement CreateComponent()
        {
            // After disposal no control is created, and callers get null.
            if (disposed) return null;

            // Instancia el control
            if (_polygon == null) _polygon = new Polygon();

            // Le agrego los puntos
            foreach(GPosition p in Points) _polygon.Points.Add(new Point(p._X,p._Y));
            
            // Colors iniciales
            _polygon.StrokeThickness = 1;
            // These are placeholder values; LoadComponentData later sets the configured thickness,
            // border, fill and dash style.
            _polygon.Stroke = Brushes.Black;

            // Retorna el control
            return _polygon;
        }
        //******************************************************************
        //******************************************************************
        //******************************************************************
        public override void RecalculatePoints()
        {
            // Does nothing until CreateComponent or LoadComponentData has created the control;
            // otherwise it rebuilds the WPF point list from the stored Points so the two lists
            // match.
            if (_polygon == null) return;
            _polygon.Points.Clear();

            foreach (GPosition p in Points) _polygon.Points.Add(new Point(p._X, p._Y));
        }
        //******************************************************************
        //******************************************************************
        //******************************************************************
        public override void LoadContainer()
        {
            // Skipped entirely on the thread named "SaveHTMLThread", so during HTML export neither
            // the base container nor the expression containers are set.
            if (System.Threading.Thread.CurrentThread.Name == "SaveHTMLThread") return;

            base.LoadContainer();

            // Carga el contenedor en los controles que lo necesitan
            Fill.Expression.Container = this;
            // Both brush expressions need this object as their container before they can resolve
            // against it; CleanContainer clears them again.
            Stroke.Expression.Container = this;

            // Tooltip
            Tooltip.IsEnabled = true;
        }
        //******************************************************************
        //******************************************************************
        //******************************************************************
        public override void CleanContainer()
        {
            // The base container is released first, then the two expression containers are set
            // back to null, which mirrors LoadContainer.
            base.CleanContainer();

            // Libera contenedores
            Fill.Expression.Container = null;
            Stroke.Expression.Container = null;
        }
        //******************************************************************
        //******************************************************************
        //******************************************************************
        protected override void LoadComponentData()
        {
            // Stops early when CheckViability fails, so none of the steps below runs on an object
            // that is not viable.
            if (!CheckViability()) return;

            base.LoadComponentDataEx(2);

            // Tooltip
            if (!string.IsNullOrEmpty(Tooltip.Expression))
            {
                // The tooltip text is chosen in this order: the raw expression when subscribed and
                // not marked as a language entry, the translated value when languages are enabled,
                // and otherwise the raw expression.
                if (IsSubscribed && !Tooltip.IsLanguage)
                              _polygon.ToolTip = Tooltip.Expression;
                else if (LanguageHelper.IsLanguageEnabled)
                              _polygon.ToolTip = LanguageHelper.GetLanguageValue(Tooltip.Expression);
                else          _polygon.ToolTip = Tooltip.Expression;
            }

            // Puntos
            _polygon.Points.Clear();
            // The control's points are cleared and refilled from Points on each load, so stale
            // points from an earlier load do not remain.
            foreach (GPosition p in Points) _polygon.Points.Add(new Point(p._X, p._Y));

            // Border Color
            if (!Stroke.DynamicChanged) _polygon.Stroke = Stroke.SelectedBrush;

            // Thickness
            _polygon.StrokeThickness = Thickness.Thickness;

            // Fill Color
            if (Fill.IsFillDynamic) _polygon.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);
            else if (!Fill.DynamicChanged)
            {
                // WPF renders a solid brush as "#AARRGGBB", so a string starting with "#00" means
                // zero alpha; for example "#00FFFFFF" gives no fill at all instead of an invisible
                // brush, and no GIF background is created.
                if (Fill.SelectedBrush.ToString().StartsWith("#00")) _polygon.Fill = null;
                else
                {
                    _polygon.Fill = Fill.SelectedBrush;
                    // Applied only after the fill brush is set, so the animated background helper
                    // works on the polygon's current fill.
                    Fill.CreateGifBackground(_polygon);
                }
            }

            // Inicializa los dasharrays
            DoubleCollection dasharray = new DoubleCollection();

            // Line Style
            if (LineStyle.SelectedIndex == (int)GPolygonStyle.Solid)
            {
                // Solid keeps the dash array empty, so the border is drawn as a continuous line.
                _polygon.StrokeDashCap = PenLineCap.Flat;
            }
            if (LineStyle.SelectedIndex == (int)GPolygonStyle.Dashed)
            {
                // A single value of 5 repeats as dash 5 and gap 5, measured in multiples of the
                // stroke thickness, so a thickness of 2 gives 10-unit dashes.
                dasharray.Add(5);
                _polygon.StrokeDashCap = PenLineCap.Square;
            }
            if (LineStyle.SelectedIndex == (int)GPolygonStyle.Dotted)
            {
                // A zero-length dash with round caps draws each dash as a dot as wide as the
                // stroke, with a gap of 3 thicknesses between dots.
                dasharray.Add(0);
                dasharray.Add(3);
                _polygon.StrokeDashCap = PenLineCap.Round;
            }
            // A new collection is assigned each time, so a style chosen earlier does not leave
            // dash values behind.
            _polygon.StrokeDashArray = dasharray;

            // Imagenes de los brushes
            Fill.UpdateImageSource();
            // Refreshes the preview images of both brushes so they match the brushes just applied.
            Stroke.UpdateImageSource();
        }        
        //#################################################################
        //#################################################################
        //#################################################################
        public override Type getScriptWrapper()
        {
            // Scripts see this shape through the polygon script interface returned here.
            return typeof(ScriptObjects.IPolygon);
        }
        //##############################################################
        //##############################################################
        //##############################################################
        public override ScriptObjects.IAbstractGObject getScriptWrapperObject()
        {
            // Each call wraps this instance in a new script object, so the script sees the live
            // shape and not a copy.
            return new PolygonScripts.PolygonScript(this);
        }
        //*********************************************************
        //*********************************************************
        //*********************************************************
        public override object Clone()
        {
            // Base clon
            GPolygon ent = (GPolygon)base.Clone();

            // Data
            ent.Stroke = Stroke.Clone() as GPropBrush;
            // Each property object is cloned so the copy does not share fill, stroke, line style
            // or thickness settings with the original, and a change on one shape does not show on
            // the other.
            ent.LineStyle = LineStyle.Clone() as GPropCombo;
            ent.Fill = Fill.Clone() as GPropBrush;
            ent.Thickness = Thickness.Clone() as GThickness;
            // The tooltip of the copy is always enabled, whatever the state of the original.
            ent.Tooltip.IsEnabled = true;

            return ent;
        }

        //##############################################################
        // PropertyChanged
        //##############################################################
        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            // En runtime el cambio se procesa en el hilo del dispatcher
            if (ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                // At runtime the change is queued on the object's dispatcher so the WPF control is
                // updated on its own thread; when no dispatcher is available the change is
                // dropped.
                System.Windows.Threading.Dispatcher dispatcher = (System.Windows.Threading.Dispatcher)DispatcherObject;
                if (dispatcher != null) dispatcher.BeginInvoke(new Action(() => ApplyPropertyChange(obj, e)));
            }
            else ApplyPropertyChange(obj, e);
        }
        private void ApplyPropertyChange(object sender, PropertyChangedEventArgs e)
        {
            // Componente valido (no liberado)
            if (_component == null) return;

            // Notifications named "IsCommonPropertyEqual" cause no visual change and are ignored
            // before any sender is matched.
            if (e.PropertyName == "IsCommonPropertyEqual") return;

            // Cambios en el thickness
            if (sender == this.Thickness)
            {
                // The change is applied and reported only when the value differs, so setting the
                // same thickness raises no SetChanged.
                if (_polygon.StrokeThickness != this.Thickness.Thickness)
                {
                    _polygon.StrokeThickness = this.Thickness.Thickness;

                    // Notificacion de cambios
                    SetChanged("Thickness");
                }
            }
            else if (sender == Fill.Expression)
            {
                // El expression del relleno cambio
                if (Fill.IsDynamic)
                {
                    // A dynamic fill expression is turned into a brush; a null result leaves the
                    // current fill and the DynamicChanged flag as they are.
                    Brush brush = Fill.ConvertToBrush(true);
                    if (brush != null)
                    {
                        _polygon.Fill = brush;
                        // Setting DynamicChanged keeps LoadComponentData from overwriting this
                        // expression-driven brush with the static selected brush.
                        Fill.DynamicChanged = true;
                    }
                }

                // Notificacion de cambios
                SetChanged("FillColor.Expression");
            }
            else if (sender == Fill)
            {
                // A dynamic fill is rebuilt from the document and compiled object; no change is
                // reported while the fill is in an undo or redo step.
                if (Fill.IsFillDynamic)
                {
                    _polygon.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);

                    // Notificacion de cambios
                    if (!Fill.InUndoRedo) SetChanged("Fill");
                }
                else if (_polygon.Fill != Fill.SelectedBrush || (Fill.IsDynamic && e.PropertyName.Equals("DynamicColors")))
                {
                    // Reached when the control shows a different brush, or when the dynamic color
                    // list of a dynamic fill has changed; the GIF background is then rebuilt for
                    // the new brush.
                    _polygon.Fill = Fill.SelectedBrush;
                    Fill.CreateGifBackground(_polygon);

                    // Notificacion de cambios
                    SetChanged("Fill");
                }
            }
            else if (sender == Stroke.Expression)
            {
                // El expression del borde cambio
                if (Stroke.IsDynamic)
                {
                    // Works like the fill expression branch: a dynamic border expression is turned
                    // into a brush, and DynamicChanged is set only when that brush is not null.
                    Brush brush = Stroke.ConvertToBrush(true);
                    if (brush != null)
                    {
                        _polygon.Stroke = brush;
                        Stroke.DynamicChanged = true;
                    }
                }

                // Notificacion de cambios
                SetChanged("BorderColor.Expression");
            }
            else if (sender == this.Stroke)
            {
                // The border is replaced only when the brush differs or the dynamic colors
                // changed, and only then is "BorderColor" reported.
                if (_polygon.Stroke != Stroke.SelectedBrush || (Stroke.IsDynamic && e.PropertyName.Equals("DynamicColors")))
                {
                    _polygon.Stroke = Stroke.SelectedBrush;

                    // Notificacion de cambios
                    SetChanged("BorderColor");
                }
            }
            else if (sender == this.LineStyle)
            {
                // Inicializa los dasharrays
                DoubleCollection dasharray = new DoubleCollection();

                // Line Style
                if (LineStyle.SelectedIndex == (int)GPolygonStyle.Solid)
                {
                    // Uses the same mapping from index to dash pattern as LoadComponentData, so a
                    // style changed in the editor looks the same as one loaded from data.
                    _polygon.StrokeDashCap = PenLineCap.Flat;
                }
                if (LineStyle.SelectedIndex == (int)GPolygonStyle.Dashed)
                {
                    _polygon.StrokeDashCap = PenLineCap.Square;
                    dasharray.Add(5);
                }
                if (LineStyle.SelectedIndex == (int)GPolygonStyle.Dotted)
                {
                    _polygon.StrokeDashCap = PenLineCap.Round;
                    dasharray.Add(0);
                    dasharray.Add(3);
                }
                _polygon.StrokeDashArray = dasharray;

                // Notificacion de cambios
                SetChanged("LineStyle");
            }
            // El objeto base procesa el cambio
            else base.ProcessPropertyChanged(sender, e);
        }
        //##############################################################
        // PropertyChanging
        //##############################################################
        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            // Each property object is mapped to the name sent before it changes; a brush and its
            // expression share one name, so "PBorderColor" and "PFillCollor" cover both, and
            // anything else goes to the base class.
            if (obj == Stroke.Expression)           base.SetChanging("PBorderColor");
            else if (obj == Fill.Expression)        base.SetChanging("PFillCollor");

            else if (obj == Thickness)      base.SetChanging("PThickness");
            else if (obj == Stroke)         base.SetChanging("PBorderColor");
            else if (obj == Fill)           base.SetChanging("PFillCollor");

            else if (obj == LineStyle)      base.SetChanging("PLineStyle");

            else base.ProcessPropertyChanging(obj, e);
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public override bool SetNotificationChange()
        {
            // Suscribirceme
            base.SetNotificationChange();

            // Notificaciones de cambios
            if (!LogicalCompiler.ValidatingApplication)
            {
                // Change handlers are attached unless the application is being validated, and
                // every attached handler is removed again in Dispose.
                Fill.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Fill.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Stroke.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Stroke.Expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
                Thickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
                LineStyle.RegisterOnPropertyChanged(ProcessPropertyChanged);
            }

            // Both brushes are told whether the object is subscribed, which changes how they send
            // notifications.
            Fill.SetNotificationChanges(IsSubscribed);
            Stroke.SetNotificationChanges(IsSubscribed);

            // Eventos de cambio de los screen tags
            _Brushes.RegisterScreenTag(GetScreenTags);

            // When subscribed or at runtime, expression value acceptance is unhooked; the changing
            // handlers and AcceptExpression below are attached only in the editor when not
            // subscribed.
            if (IsSubscribed || ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                Fill.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
                Stroke.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression);
            }
            else
            {
                // Notificaciones previas a los cambios
                if (!LogicalCompiler.ValidatingApplication)
                {
                    // The changing handlers feed ProcessPropertyChanging, so the editor is told
                    // which property is about to change before the change is applied.
                    Fill.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Fill.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Stroke.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Stroke.Expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    LineStyle.RegisterOnPropertyChanging(ProcessPropertyChanging);
                    Thickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                }

                // Notificaciones de expressions
                Fill.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
                Stroke.Expression.RegisterOnAcceptExpressionValueEvent(AcceptExpression);
            }

            // The result is true whichever branch ran.
            return true;
        }
        //#################################################################
        //#################################################################
        //#################################################################
        private DictionaryOfScreenTags GetScreenTags()
        {
            // Without a parent document an empty dictionary is returned, so the brush helper
            // always gets a collection and never null.
            if (ParentDocument == null) return new DictionaryOfScreenTags();

            return ParentDocument.ScreenTags;
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public override void UpdateLanguageChanged()
        {
            // Solo si el idioma esta habilitado
            if (!LanguageHelper.IsLanguageEnabled) return;
            // Nothing happens before the control exists or when languages are disabled; otherwise
            // only a non-empty tooltip is translated again.
            if (_polygon == null) return;

            // Tooltip
            if (Tooltip != null && !string.IsNullOrEmpty(Tooltip.Expression))
                _polygon.ToolTip = LanguageHelper.GetLanguageValue(Tooltip.Expression);
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public override string GetStyle
        {
            get
            {
                // GetStyle devuelve los puntos y el estilo: stroke, stroke-width, fill, fill-opacity y el patron de la linea.

                string dashArray = "";
                //el stroke-dasharray esta seteado a 20 20(ancho de la raya de 20px y espaciado de 20px)
                if (LineStyle.SelectedIndex == (int)GPolygonStyle.Dashed)
                {
                    // SVG dash values are absolute pixels of 20 on and 20 off, not multiples of
                    // the thickness as in WPF, so the page pattern can differ from the on-screen
                    // pattern.
                    dashArray = "stroke-linecap: square; stroke-dasharray: 20,20;";
                }
                //el stroke-dasharray esta seteado a 1 20(ancho de la raya de 1px y espaciado de 20px)
                if (LineStyle.SelectedIndex == (int)GPolygonStyle.Dotted)
                {
                    dashArray = "stroke-linecap: round; stroke-dasharray: 1,20;";
                }

                // Filling
                string fill = "";
                // The ids used in url() must match the ids GenerateDefs writes: "fillGrad_" plus
                // the name for gradients and "img_" plus the name for images.
                if (Fill.SelectedBrush is GradientBrush)
                    fill = "url(#fillGrad_" + Name.Text + ");";
                else if (Fill.SelectedBrush is ImageBrush)
                    fill = "url(#img_" + Name.Text + ");";
                else
                {
                    fill = Fill.GetSelectedColorHexaWithOpacity(null, null, null);
                    if (Fill.IsTransparentBrush) fill = "none";
                }

                // Opacidad del relleno; si es dinámico, lo establezco en "1"
                string fillOpacity = "0";
                // Dynamic fills and brushes that are not solid colors get opacity 1, because their
                // opacity comes from the referenced definition or from script.
                if (Fill.IsDynamic || !(Fill.SelectedBrush is SolidColorBrush))
                    fillOpacity = "1";
                else
                {
                    // Takes the two alpha digits after "#" in the brush string; for example
                    // "#80FF0000" gives 0x80 = 128, and 128/255 = 0.502 is written as "0.5".
                    float opacity = (float)Int32.Parse(Fill.SelectedBrush.ToString().Substring(1, 2), System.Globalization.NumberStyles.HexNumber) / 255;
                    fillOpacity = opacity.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture);
                }

                // Stroking
                string stroke = "";
                // The border follows the fill rules, but uses the ids "strokeGrad_" and
                // "img_stroke_" plus the name, so the border and fill definitions do not collide.
                if (Stroke.SelectedBrush is GradientBrush)
                    stroke = "url(#strokeGrad_" + Name.Text + ");";
                else if (Stroke.SelectedBrush is ImageBrush)
                    stroke = "url(#img_stroke_" + Name.Text + ");";
                else
                {
                    stroke = Stroke.GetSelectedColorHexaWithOpacity(null, null, null);
                    if (Stroke.IsTransparentBrush) stroke = "none";
                }

                // Builds the attributes of the polygon element: the points, then one style
                // attribute holding stroke, width, fill, opacity and the dash part, which is empty
                // for Solid.
                return string.Format("points=\"{0}\" style=\"stroke: {1}; stroke-width: {2}px; fill: {3}; fill-opacity: {4}; {5} \"", GetHTMLPoints(), stroke, Thickness.Thickness, fill, fillOpacity, dashArray);
            }
        }

        //#################################################################
        //#################################################################
        //#################################################################
        public override string HTMLBodyCode
        {
            get
            {
                // Devuelve código SVG para generar página estática
                TranslateTransform trans = new TranslateTransform();
                // A transform group on the component is read through its second child as a
                // translation; without a group the translation stays a zero TranslateTransform.
                if (Component.RenderTransform != null && Component.RenderTransform is TransformGroup)
                    trans = ((TransformGroup)Component.RenderTransform).Children[1] as TranslateTransform;

                // Posicion absoluta del centro
                CenterMarker.GetAbsolutePositionX(Location._Left, Size._Width);
                CenterMarker.GetAbsolutePositionY(Location._Top, Size._Height);
                _ = CenterMarker.CenterX;
                _ = trans.X;
                _ = CenterMarker.CenterY;
                _ = trans.Y;

                // The class attribute is added only when HTMLActionClass returns text.
                string tooltipApply = string.IsNullOrEmpty(HTMLActionClass()) ? "" : " class=\"" + HTMLActionClass() + "\" ";

                StringBuilder defs = new StringBuilder();

                // Braces are doubled because this title text is joined into the format string
                // below, where single braces would be read as placeholders; an expression-driven
                // tooltip gets no static title.
                string tooltip = (Tooltip.LogicalExpr != null) ? "" : ("<title>" + GetTooltipValue().Replace("{", "{{").Replace("}", "}}") + "</title>");

                // Coordinates and sizes have commas replaced by dots so cultures with decimal
                // commas still give valid CSS; width and height are rounded to whole pixels.
                defs.AppendLine(string.Format("\t\t\t<svg id=\"{0}\" style=\"position:absolute; top:{1}px; left:{2}px; width:{3}px; height:{4}px; z-index: {5}; {6}\">",
                                Name.Text,
                                Location._Top.ToString().Replace(',', '.'),
                                Location._Left.ToString().Replace(',', '.'),
                                Math.Round((decimal)this.Size._Width, 0).ToString().Replace(',', '.'),
                                Math.Round((decimal)this.Size._Height, 0).ToString().Replace(',', '.'),
                                this.ZIndex,
                                this.GetShapeTransformHTML()));

                // dynIndex numbers the dynamic color options and becomes part of their definition
                // ids; defsOpen records whether a shared defs block was opened.
                int dynIndex = 0;
                bool defsOpen = false;

                // Colores dinamicos del relleno
                if (Fill.IsDynamic && Fill.DynamicColors != null && Fill.DynamicColors.Count > 0)
                {
                    defsOpen = true;
                    defs.Append("\t\t\t\t<defs>\n");

                    foreach (DynamicColorColumns option in Fill.DynamicColors)
                    {
                        // Only options without a picture get a definition; picture options are
                        // logged as unsupported, yet dynIndex still advances so each id keeps its
                        // option's position.
                        if (option.PathPicture.Equals(""))
                            defs.Append(GenerateDefs(option.Color, option.PathPicture, false, true, dynIndex));
                        else
                            RuntimeLogger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Warning, RuntimeSource.Graphics, Name.Text + StringTable.No_Support_For_Img_And_Gif);

                        dynIndex++;
                    }
                }

                // Colores dinamicos del borde
                if (Stroke.IsDynamic && Stroke.DynamicColors != null && Stroke.DynamicColors.Count > 0)
                {
                    // The index starts again at 0 for border options, which cannot collide with
                    // the fill options because their ids contain "Stroke" instead of "Fill".
                    dynIndex = 0;
                    if (!defsOpen) defs.Append("\t\t\t\t<defs>\n");
                    defsOpen = true;

                    foreach (DynamicColorColumns option in Stroke.DynamicColors)
                    {
                        defs.Append(GenerateDefs(option.Color, option.PathPicture, false, false, dynIndex));
                        dynIndex++;
                    }
                }

                // When a shared defs block is open, needDefs is false and the static brush
                // definitions go inside it; otherwise each call wraps its own output in defs tags.
                defs.Append(GenerateDefs(Fill.SelectedBrush, Fill.UriToPicture, !defsOpen, true));
                defs.Append(GenerateDefs(Stroke.SelectedBrush, Stroke.UriToPicture, !defsOpen, false));
                // The shared block is closed only after both static definitions have been added,
                // so every definition ends up inside it.
                if (defsOpen)
                    defs.Append("\t\t\t\t</defs>\t\n");

                // The polygon sits in a group inside the svg element, with its id made from
                // "polygon" and the name, and the style from GetStyle; the title, if any, sits
                // inside the polygon element.
                defs.AppendLine(string.Format("\t\t\t\t<g>\n\t\t\t\t\t<polygon {0} id=\"polygon{1}\" {2}>" + tooltip +
                    "\n\t\t\t\t\t</polygon>\n" +
                    "\t\t\t\t</g>", tooltipApply, Name.Text, GetStyle));
                defs.AppendLine("\t\t\t</svg>");

                return defs.ToString();
            }
        }

        //#################################################################
        //#################################################################
        //#################################################################
        public override string HTMLLanguageCode
        {
            get
            {
                // Devuelve código JavaScript para generar el cambio de idioma en la página estática
                string script = "", objectName = Name.Text;

                // Language script is written only when languages are enabled and the tooltip has
                // an expression.
                if (Kernel.Helpers.LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                {
                    // The logical expression is built from the tooltip text when it does not exist
                    // yet, so the tag check below has something to read.
                    if (Tooltip.LogicalExpr == null)
                        Tooltip.UpdateLanguageExpression(Tooltip.Expression);

                    // Only tooltips without tag references get a static translation, which is
                    // written as the text content of the last child of the element with the
                    // object's name.
                    if (!Tooltip.LogicalExpr.HasTagExpression)
                        script += "\t\t\t\tdocument.getElementById('" + objectName + "').lastChild.textContent = " + Kernel.Helpers.LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                }
                return script;
            }
        }

        /// <summary>
        /// Genera la parte <defs> de una forma ya sea gradiente o imagen
        /// </summary>
        /// <param name="brush">Propiedad de color de la forma</param>
        /// <param name="imgPath">La ruta de la imagen en caso de serlo</param>
        /// <param name="needDefs">Necesita autogenerarse los defs?</param>
        /// <param name="isFill">Indica si es relleno o borde</param>
        /// <param name="dynI">Indice de la expresion dinamica de color a generar</param>
        /// <returns></returns>
        public string GenerateDefs(Brush brush, string imgPath, bool needDefs, bool isFill, int dynI = -1)
        {
            // The result stays empty for brush types that are not handled below. Just after this,
            // a picture path that does not exist under the images folder turns the brush
            // transparent.
            string defs = "";

            // Si la imagen no existe se usa un color transparente
            if (!string.IsNullOrEmpty(imgPath) && !File.Exists(Paths.ImagesPath + "//" + imgPath))
                brush = Brushes.Transparent;

            if (brush is GradientBrush)
            {
                if (needDefs) defs += "\t\t\t\t<defs>\n";

                // Id del gradiente
                string gradientId;
                // Dynamic options get ids such as name + "_dynFillOption2", matching the names
                // HTMLBodyCode produces; static brushes get "fillGrad_" or "strokeGrad_" plus the
                // name, as GetStyle refers to.
                if (dynI >= 0)
                    gradientId = Name.Text + "_dyn" + (isFill ? "Fill" : "Stroke") + "Option" + dynI.ToString();
                else
                    gradientId = (isFill ? "fillGrad_" : "strokeGrad_") + Name.Text;

                // Linear gradients become linearGradient elements and every other gradient becomes
                // radialGradient.
                string tagName = (brush is LinearGradientBrush) ? "linearGradient" : "radialGradient";

                // Headers
                if (brush is LinearGradientBrush)
                {
                    string x1 = "0";
                    string y1 = "0";
                    // The start point is always 0%,0% and the end point is scaled to percent; for
                    // example EndPoint (1, 0.5) gives x2="100%" y2="50%".
                    string x2 = Math.Round(100d * ((LinearGradientBrush)brush).EndPoint.X).ToString();
                    string y2 = Math.Round(100d * ((LinearGradientBrush)brush).EndPoint.Y).ToString();
                    defs += string.Format("\t\t\t\t\t<{0} id=\"{1}\" x1=\"{2}%\" y1=\"{3}%\" x2=\"{4}%\" y2=\"{5}%\">\n", tagName, gradientId, x1, y1, x2, y2);
                }
                else
                {
                    string center = "50";
                    // Radial gradients always use a centered circle: the center, radius and focus
                    // are all 50%, whatever the brush settings are.
                    defs += string.Format("\t\t\t\t\t<{0} id=\"{1}\" cx=\"{2}%\" cy=\"{3}%\" r=\"{4}%\" fx=\"{5}%\" fy=\"{5}%\">\n", tagName, gradientId, center, center, center, center);
                }

                // parseo simple de los gradiantes stops del brush bajo analisis
                for (int i = 0; i < ((GradientBrush)brush).GradientStops.Count; i++)
                {
                    GradientStop stop = ((GradientBrush)brush).GradientStops[i];
                    // Color.ToString gives "#AARRGGBB", so Substring(3) keeps "RRGGBB" and the
                    // alpha goes into stop-opacity through ScA; for example #80FF0000 gives
                    // stop-color #FF0000 with opacity about 0.502, and the offset 0.25 becomes
                    // 25%.
                    defs += string.Format("\t\t\t\t\t\t<stop offset=\"{0}%\" style=\"stop-color:{1};stop-opacity:{2}\" />\n",
                        stop.Offset * 100,
                        "#" + stop.Color.ToString().Substring(3),
                        stop.Color.ScA.ToString().Replace(",", "."));
                }

                // The closing tag uses the same element name as the opening one.
                defs += string.Format("\t\t\t\t\t</{0}>\n", tagName);

                // Cierre del defs
                if (needDefs) defs += "\t\t\t\t</defs>\t\n";

                return defs;
            }

            // Image brushes become an SVG pattern that tiles in user space and has the size of the
            // shape.
            if (brush is ImageBrush)
            {
                // Id del patron
                string imageId;
                // Pattern ids follow the gradient scheme: dynamic ones include the option index,
                // and static ones are "img_" or "img_stroke_" plus the name, as GetStyle expects.
                if (dynI >= 0)
                    imageId = Name.Text + "_dyn" + (isFill ? "Fill" : "Stroke") + "Option" + dynI.ToString();
                else
                    imageId = (isFill ? "img_" : "img_stroke_") + Name.Text;

                // Ruta de la imagen dentro de la pagina
                string href = string.IsNullOrEmpty(imgPath) ? "./htmlImages/TransparentImage.png" : "./Images/" + ((dynI >= 0) ? System.IO.Path.GetFileName(imgPath) : imgPath);

                // The href computed above keeps the relative path on the page: an empty path gives
                // the transparent placeholder image, and dynamic options use only the file name;
                // the physical path is resolved after the href, so the href is not affected.
                if (needDefs) defs += "\t\t\t\t<defs>\n";

                // Both size attributes start at the shape size and one may be cleared below to
                // keep the picture's aspect ratio.
                string imageHeight = " height=\"" + Size._Height.ToString().Replace(',', '.') + "px\"";
                string imageWidth = " width=\"" + Size._Width.ToString().Replace(',', '.') + "px\"";

                // Ruta fisica de la imagen
                if (!File.Exists(imgPath) && File.Exists(Paths.ImagesPath + imgPath))
                    imgPath = Paths.ImagesPath + imgPath;

                // Desplazamiento de la imagen en los ejes X e Y
                string imageShift = "";

                // The picture is read only when the resolved path exists, to size and place the
                // image; otherwise it keeps the full shape size with no shift.
                if (!string.IsNullOrEmpty(imgPath) && File.Exists(imgPath))
                {
                    ImageBrush imageBrush = (ImageBrush)brush;

                    if (imageBrush.Stretch == Stretch.None || imageBrush.Stretch == Stretch.Fill)
                    {
                        try
                        {
                            BitmapImage bm = new BitmapImage(new Uri(imgPath));
                            // For Stretch None and Fill, the picture is scaled to the shape
                            // height; if the scaled width is smaller than the shape, only the
                            // width is kept. For example, with a 200x100 shape and a 100x100
                            // picture the scale is 1 and 200 > 100, so the height attribute is
                            // dropped. Load errors leave both sizes in place.
                            double scale = Size._Height / bm.Height;

                            if (Size._Width > scale * bm.Width) imageHeight = "";
                            else imageWidth = "";
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        double height = Size._Height;
                        double width = Size._Width;
                        BitmapImage bm = new BitmapImage(new Uri(imgPath));

                        // Escalado manteniendo la relacion de aspecto
                        if (imageBrush.Stretch == Stretch.Uniform)
                        {
                            // Uniform fits the whole picture inside the shape; for example, a
                            // 400x100 picture in a 200x100 shape scales to 400 wide at full
                            // height, which does not fit, so the height becomes 100*(200/400)=50,
                            // giving 200x50.
                            if (bm.Width * (height / bm.Height) < width) width = bm.Width * (height / bm.Height);
                            else height = bm.Height * (width / bm.Width);
                        }
                        else if (imageBrush.Stretch == Stretch.UniformToFill)
                        {
                            // UniformToFill covers the whole shape; for example, a 400x100 picture
                            // in a 200x100 shape keeps its height of 100 and becomes 400 wide.
                            if (bm.Width * (height / bm.Height) > width) width = bm.Width * (height / bm.Height);
                            else height = bm.Height * (width / bm.Width);
                        }

                        // These sizes replace the defaults and are written without a px unit.
                        imageHeight = " height=\"" + height.ToString().Replace(',', '.') + "\"";
                        imageWidth = " width=\"" + width.ToString().Replace(',', '.') + "\"";

                        // The leftover space is used to align the image; for example, with a
                        // 200x100 shape and a 200x50 image, Bottom gives y=50 and Center gives
                        // y=25, while Left and Top add no shift.
                        if (imageBrush.AlignmentX == System.Windows.Media.AlignmentX.Right)
                            imageShift += " x=\"" + (Size._Width - width).ToString().Replace(',', '.') + "\"";
                        else if (imageBrush.AlignmentX == System.Windows.Media.AlignmentX.Center)
                            imageShift += " x=\"" + ((Size._Width - width) / 2d).ToString().Replace(',', '.') + "\"";

                        if (imageBrush.AlignmentY == System.Windows.Media.AlignmentY.Bottom)
                            imageShift += " y=\"" + (Size._Height - height).ToString().Replace(',', '.') + "\"";
                        else if (imageBrush.AlignmentY == System.Windows.Media.AlignmentY.Center)
                            imageShift += " y=\"" + ((Size._Height - height) / 2d).ToString().Replace(',', '.') + "\"";
                    }
                }

                // The pattern tile always has the full shape size, and any alignment shift is
                // written on the pattern element.
                defs += "\t\t\t\t\t<pattern id=\"" + imageId + "\" patternUnits=\"userSpaceOnUse\" width=\"" + Size._Width.ToString().Replace(',', '.') + "px\" height=\"" + Size._Height.ToString().Replace(',', '.') + "px\"" + imageShift + ">\n";
                // The width and height attributes are written only for fill patterns; border
                // patterns get the image without sizes.
                defs += "\t\t\t\t\t\t<image xlink:href=\"" + href + "\"" + (isFill ? imageWidth + imageHeight : "") + ">\n";
                defs += "\t\t\t\t\t</pattern>\n";

                // Cierre del defs
                if (needDefs) defs += "\t\t\t\t</defs>\t\n";

                return defs;
            }

            // Color solido: solo genera definiciones para las opciones dinamicas
            if (brush is SolidColorBrush && dynI >= 0)
            {
                // Solid colors need a definition only as dynamic options, which HTML script can
                // swap in by id; static solid colors go straight into the style attribute and
                // produce nothing here.
                string gradientId = Name.Text + "_dyn" + (isFill ? "Fill" : "Stroke") + "Option" + dynI.ToString();

                if (needDefs) defs += "\t\t\t\t<defs>\n";

                string opacity = ((SolidColorBrush)brush).Color.ScA.ToString().Replace(",", ".");
                // The opacity text is cut to four characters; for example "0.50196" becomes
                // "0.50".
                if (opacity.Length > 4) opacity = opacity.Remove(4);

                // A solid color is written as a gradient with two equal stops, so dynamic options
                // can all be referenced by url() in the same way.
                defs += "\t\t\t\t\t<linearGradient id=\"" + gradientId + "\" x1=\"0%\" y1=\"0%\" x2=\"100%\" y2=\"0%\">\n";
                defs += "\t\t\t\t\t\t<stop offset=\"0%\" style=\"stop-color:#" + brush.ToString().Substring(3) + "; stop-opacity:" + opacity + "\"/>\n";
                defs += "\t\t\t\t\t\t<stop offset=\"100%\" style=\"stop-color:#" + brush.ToString().Substring(3) + "; stop-opacity:" + opacity + "\"/>\n";
                defs += "\t\t\t\t\t</linearGradient>\n";

                // Cierre del defs
                if (needDefs) defs += "\t\t\t\t</defs>\t\n";
            }

            // An empty string comes back for brushes handled by none of the branches above.
            return defs;
        }

        //#################################################################
        //#################################################################
        //#################################################################
        public override string HTMLExpressions
        {
            get
            {
                // Devuelve expresiones Javascript a utilizar con el objeto dentro de la página
                string result = base.HTMLExpressions;
                // The base expressions are kept in result and appended after this object's own
                // script.
                string script = "";
                List<string> constraintsAutomatic = new List<string>();

                // Both brush calls add the names of functions that must run automatically to
                // constraintsAutomatic, which is filled by reference across the stroke and fill
                // calls.
                script += Stroke.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "stroke", ref constraintsAutomatic, null, true, "_dynStroke", "polygon", "", "");
                script += Fill.GetHTMLDynamicExpressions(ParentDocument, Name.Text, "fill", ref constraintsAutomatic, null, true, "_dynFill", "polygon", "", "");
                // A dynamic fill adds its own script after the dynamic color expressions.
                if (Fill.IsFillDynamic)
                    script += Fill.HTMLDynamicFill(Name.Text, ParentDocument);

                bool tooltipReady = false;

                // Tooltip
                if (Tooltip.LogicalExpr != null)
                {
                    // Tooltips with tag references use the shared tooltip code; static translated
                    // tooltips get a document-ready block built below.
                    if (Tooltip.LogicalExpr.HasTagExpression)
                    {
                        script += HTMLToolTipCode;
                    }
                    else if (LanguageHelper.IsLanguageEnabled && !string.IsNullOrEmpty(Tooltip.Expression))
                    {
                        // The ready block creates an SVG title from the translated text and then
                        // calls the automatic functions collected above.
                        script += "\n\t\t\t$(document).ready(function() {\n";
                        script += "\t\t\t\tvar tooltip = " + LanguageHelper.GetHtmlLanguegeValue(Tooltip.Expression, true);
                        script += "\t\t\t\tvar childcount = document.getElementById('" + Name.Text + "').childElementCount;\n";
                        script += "\t\t\t\tvar title = document.createElementNS(\"http://www.w3.org/2000/svg\",\"title\");\n";
                        script += "\t\t\t\ttitle.textContent = tooltip;\n";
                        // If the element has no children the title is appended; otherwise the last
                        // child is removed first, so the title replaces the last child.
                        script += "\t\t\t\tif(childcount == 0)\n";
                        script += "\t\t\t\tdocument.getElementById('" + Name.Text + "').appendChild(title);\n";
                        script += "\t\t\t\telse\n\t\t\t\t{\n";
                        script += "\t\t\t\tdocument.getElementById('" + Name.Text + "').removeChild(document.getElementById('" + Name.Text + "').lastChild);\n";
                        script += "\t\t\t\tdocument.getElementById('" + Name.Text + "').appendChild(title);\n";
                        script += "\t\t\t\t}\n";
                        foreach (string exp in constraintsAutomatic)
                            script += "\t\t\t" + exp + "();\n";
                        script += "\t\t\t});\n";

                        // Marks that the automatic functions already ran inside the tooltip block,
                        // so they are not called a second time below.
                        tooltipReady = true;
                    }
                }

                // Without a tooltip block, the automatic functions still run from their own ready
                // block, which is written only when there is at least one function.
                if (!tooltipReady && constraintsAutomatic.Count > 0)
                {
                    script += "\n\t\t\t$(document).ready(function() {\n";
                    foreach (string exp in constraintsAutomatic)
                        script += "\t\t\t" + exp + "();\n";
                    script += "\t\t\t});\n";
                }

                // Object-specific script comes first and the base expressions follow.
                return script + result;
            }
        }
        //*********************************************************
        //*********************************************************
        //*********************************************************
        public override void InitializeCacheFunctions()
        {
            // Para todos los casos..
            base.InitializeCacheFunctions();

            // At the end of cache initialization a dynamic fill is generated straight onto the
            // control.
            if (Fill.IsFillDynamic) _polygon.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);

            // Ubicacion dinamica?
            bool leftDynamic = Location._LeftTag.LogicalExpr != null && Location._LeftTag.LogicalExpr.HasTagExpression;
            // If either the left or the top position comes from a tag expression, the position is
            // refreshed, but only when both expression strings parse as numbers; for example, "10"
            // and "20" move the shape to x=10, y=20.
            if (leftDynamic || (Location._TopTag.LogicalExpr != null && Location._TopTag.LogicalExpr.HasTagExpression))
            {
                double y, x;
                if (double.TryParse(Location._LeftTag.Expression, out x) && double.TryParse(Location._TopTag.Expression, out y))
                    UpdateLocationAndSize(x, y, true);
            }
        }

        //*********************************************************
        //*********************************************************
        //*********************************************************
        public override void Subscribe(IEngine e, bool activate)
        {
            // The base subscription runs first, and the engine is then kept for later screen tag
            // changes.
            base.Subscribe(e, activate);

            // Guardar el engine de suscripcion
            _engine = e;

            // Chequeo de screen tags en la fuente color de lleno
            if (activate) CheckScreenTagFill(Fill);

            // Suscripcion del relleno dinamico
            Fill.SubscribeDynamicFill(e, activate, this, ParentDocument, CompiledObject);
        }
        //*********************************************************
        //*********************************************************
        //*********************************************************
        public override void CompiledObject_ScreenTagChangedDelegate(string screenTagName)
        {
            // Screen tag changes from the compiled object are forwarded only when the fill reads a
            // screen tag.
            if (fillReadsScreenTag) DynamicFill_ScreenTagChanged(screenTagName);
        }

        public override void DynamicFill_ScreenTagChanged(string screenTagName)
        {
            // Before Subscribe has stored an engine, nothing is resubscribed or repainted.
            if (_engine == null)
                return;

            // Des-subscribo y re-subscribo tags 
            Fill.SubscribeDynamicFill(_engine, false, this, ParentDocument, CompiledObject);
            // The fill is unsubscribed and then subscribed again so it listens to the tags that
            // the new screen tag value points to; this order avoids keeping both the old and the
            // new subscriptions.
            Fill.SubscribeDynamicFill(_engine, true, this, ParentDocument, CompiledObject);

            // La forma no fue liberada de memoria?
            if (_polygon == null)
                return;

            // Actualizo el color
            _polygon.Fill = Fill.GenerateDynamicFill(ParentDocument, CompiledObject);
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public override string getIndex()
        {
            // Returns the fixed key "polygon" for this object kind.
            return "polygon";
        }
        //#################################################################
        //#################################################################
        //#################################################################
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Version antigua? Chequeo propiedades que no se encuentran serializadas
            // LineStyle
            if (LineStyle == null)
            {
                // DataContract deserialization does not run the constructor or field initializers,
                // so data saved without a line style leaves this null and it is rebuilt here with
                // the same three options.
                LineStyle = new GPropCombo();
                // These literals must match the GPolygonStyle names in order, as in the
                // constructor.
                LineStyle.Options = new List<string>() 
                {
                    "Solid", "Dashed", "Dotted"
                };
            }

            // Nombres de los expressions
            if (Fill != null && Fill.Expression != null) Fill.Expression.PropertyName = "Fill Color";
            // The expression labels are set again after loading so they match the names set in the
            // constructor.
            if (Stroke != null && Stroke.Expression != null) Stroke.Expression.PropertyName = "Border Color";

            // Reseteo visibilidades
            if (Fill.ShowDynamicFill == Visibility.Hidden)
                Fill.ShowDynamicFill = Visibility.Visible;
        }
        //#########################################################################
        //#########################################################################
        //#########################################################################
        public Polygon GetPreviewObject()
        {
            // Forzar recalculo de cache de puntos
            _ = base.Component;

            // Reading Component first brings the cached control up to date; the result is null
            // after disposal.
            return _polygon;
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public override bool HasError
        {
            get
            {
                // Checks stop at the first error: base, then stroke, fill and line style.
                if (base.HasError)
                    return true;

                if (this.Stroke.HasError)
                    return true;

                if (this.Fill.HasError)
                    return true;

                if (LineStyle.HasError)
                    return true;

                return false;
            }
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            // Unlike HasError, every validation runs even after a failure, so all messages collect
            // in errors.
            bool result = true;

            // result is still true here, so base validation always runs.
            result = result && base.Validate(ref errors, fileName, filePath);

            // Each property reports under the same label shown to users and the object's name.
            if (!Fill.Validate("", ref errors, "Fill Color", this.Name.Text, fileName, ""))
                result = false;

            if (!Stroke.Validate("", ref errors, "Border Color", this.Name.Text, fileName, ""))
                result = false;

            if (!LineStyle.Validate("", ref errors, "Line Style", this.Name.Text, fileName, ""))
                result = false;

            return result;
        }

        //##############################################################
        //##############################################################
        //##############################################################
        protected override void Dispose(bool disposing)
        {
            // A second call is ignored because disposed is already set.
            if (disposed) return;

            // Handlers are removed before each property object is disposed and set to null, so
            // later notifications cannot reach this shape through the old objects.
            if(disposing)
            {
                // Screen tags
                if (_brushes != null)         { _brushes.UnregisterScreenTag(GetScreenTags); _brushes.Dispose(); }

                // Properties
                if (_fill != null)            { _fill.UnregisterOnPropertyChanged(ProcessPropertyChanged); _fill.UnregisterOnPropertyChanging(ProcessPropertyChanging); if (_fill.Expression != null) { _fill.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged); _fill.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging); _fill.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression); _fill.Expression.Dispose(); _fill.Expression = null; } _fill.Dispose(); _fill = null; }
                // The border is released in the same order as the fill: the brush handlers, then
                // the expression handlers, then the expression, then the brush.
                if (_stroke != null)          { _stroke.UnregisterOnPropertyChanged(ProcessPropertyChanged); _stroke.UnregisterOnPropertyChanging(ProcessPropertyChanging); if (_stroke.Expression != null) { _stroke.Expression.UnregisterOnPropertyChanged(ProcessPropertyChanged); _stroke.Expression.UnregisterOnPropertyChanging(ProcessPropertyChanging); _stroke.Expression.UnregisterOnAcceptExpressionValueEvent(AcceptExpression); _stroke.Expression.Dispose(); _stroke.Expression = null; } _stroke.Dispose(); _stroke = null; }
                if (_thickness != null)       { _thickness.UnregisterOnPropertyChanged(ProcessPropertyChanged); _thickness.UnregisterOnPropertyChanging(ProcessPropertyChanging); _thickness.Dispose(); _thickness = null; }
                if (_LineStyle != null)       { _LineStyle.UnregisterOnPropertyChanged(ProcessPropertyChanged); _LineStyle.UnregisterOnPropertyChanging(ProcessPropertyChanging); _LineStyle.Dispose(); _LineStyle = null; }

                // Controles
                if (_polygon != null)         { if (_polygon.StrokeDashArray!=null) { _polygon.StrokeDashArray.Clear(); _polygon.StrokeDashArray = null; } _polygon = null; }
            }

            // Base
            base.Dispose(disposing);

            // Flag
            disposed = true;
        }
        //#################################################################
        //#################################################################
        //#################################################################
        public void ProcessEvent(IEvent ev)
        {
            // Evita chequeo de eventos si esta desactivado/desconectado
            if (disposed)
                return;

            // Info is null when the event does not carry a tag property, and that null is passed
            // on to GenerateDynamicFill.
            ITagProperty tagProperty = ev.Info as ITagProperty;
            string aux = ev.Aux;

            // Events that arrive after the control has been released are ignored; otherwise the
            // fill is rebuilt from the event's tag and its aux text.
            if (_polygon == null)
                return;

            // Actualizo el color
            _polygon.Fill = Fill.GenerateDynamicFill(tagProperty, aux, ParentDocument, CompiledObject);
        }
    }
}
