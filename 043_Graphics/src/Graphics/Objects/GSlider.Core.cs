using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Engine;
using Kernel.Tag;
using SliderAdapters;

namespace Graphics.Objects
{
    /// <summary>
    /// The slider's saved parts (range, value, step, thickness, alignment, brushes), its control
    /// (a UniformGrid whose first child is the WPF Slider, as the script adapter reads it) and the
    /// helpers the other pieces call.
    /// </summary>
    [DataContract(Name = "GSlider", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GSlider")]
    public partial class GSlider
    {
        [DataMember(Name = "Foreground", IsRequired = false)]
        private GPropBrush foregroundBrush = new GPropBrush();
        [DataMember(Name = "Background", IsRequired = false)]
        private GPropBrush backgroundBrush = new GPropBrush();
        [DataMember(Name = "StepFrequency", IsRequired = false)]
        private GExpr stepFrequency = new GExpr();
        [DataMember(Name = "Minimum")]
        private GExpr minimum = new GExpr();
        [DataMember(Name = "Maximum")]
        private GExpr maximum = new GExpr();
        [DataMember(Name = "Value")]
        private GExpr valueExpression = new GExpr();
        [DataMember(Name = "Thickness", IsRequired = false)]
        private GThickness thickness = new GThickness();
        [DataMember(Name = "VerticalAlignment", IsRequired = false)]
        private GPropCombo verticalAlignment = NewVerticalAlignment();

        private UniformGrid sliderGrid;
        private Slider sliderElement;
        /// <summary>Set while the slider writes its own value back, so the echo is not redrawn.</summary>
        private bool isSuppressed;

        public GSlider()
        {
            minimum.Expression = "0";
            maximum.Expression = "100";
            valueExpression.Expression = "0";
            thickness.Thickness = 1;
            foregroundBrush.ShowImage = Visibility.Collapsed;
            foregroundBrush.SelectedBrush = Brushes.Black;
            backgroundBrush.SelectedBrush = Brushes.White;
        }

        /// <summary>The alignment choices, in the order the undo record and the page code use.</summary>
        private static GPropCombo NewVerticalAlignment()
        {
            return new GPropCombo { Options = new List<string> { "Top", "Center", "Bottom" }, SelectedIndex = 1 };
        }

        #region Properties

        [Browsable(false)]
        public override string NamePrefix => StringTable.GSlider_NamePrefix;

        [Browsable(false)]
        public GPropBrush Foreground
        {
            get => foregroundBrush;
            set
            {
                SetChanging("SForeground");
                foregroundBrush = value;
                SetChanged("Foreground");
            }
        }

        [Browsable(false)]
        public GPropBrush Background
        {
            get => backgroundBrush;
            set
            {
                SetChanging("SBackground");
                backgroundBrush = value;
                SetChanged("Background");
            }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Value")]
        public GExpr Value
        {
            get => valueExpression;
            set => valueExpression = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Minimum")]
        public GExpr Minimum
        {
            get => minimum;
            set => minimum = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Maximum")]
        public GExpr Maximum
        {
            get => maximum;
            set => maximum = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_StepFrequency")]
        public GExpr StepFrequency
        {
            get => stepFrequency;
            set => stepFrequency = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Thickness")]
        public GThickness Thickness
        {
            get => thickness;
            set => thickness = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_VerticalAlignment")]
        public GPropCombo VerticalAlignment
        {
            get => verticalAlignment;
            set => verticalAlignment = value;
        }

        #endregion

        public override Type getScriptWrapper()
        {
            return typeof(ISlider);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new SliderGObjectAdapter(this);
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;

            if (sliderGrid == null)
            {
                sliderGrid = new UniformGrid();
                sliderElement = new Slider();
                sliderGrid.Children.Add(sliderElement);
            }

            sliderElement.Background = backgroundBrush.SelectedBrush;
            backgroundBrush.CreateGifBackground(sliderElement);
            ApplyForeground(foregroundBrush.SelectedBrush);
            UpdateProperties();
            return sliderGrid;
        }

        public override void LoadContainer()
        {
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();
            foregroundBrush.Expression.Container = this;
            backgroundBrush.Expression.Container = this;
            stepFrequency.Container = this;
            minimum.Container = this;
            maximum.Container = this;
            valueExpression.Container = this;
        }

        public override void CleanContainer()
        {
            base.CleanContainer();
            foregroundBrush.Expression.Container = null;
            backgroundBrush.Expression.Container = null;
            stepFrequency.Container = null;
            minimum.Container = null;
            maximum.Container = null;
            valueExpression.Container = null;
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            base.Subscribe(eng, activate);
            if (sliderElement == null)
                return;
            sliderElement.ValueChanged -= OnSliderValueChanged;
            if (activate)
                sliderElement.ValueChanged += OnSliderValueChanged;
        }

        /// <summary>A tag of the range or value changed: the slider takes the new values.</summary>
        public void ProcessEvent(IEvent ev)
        {
            var dispatcher = (System.Windows.Threading.Dispatcher)DispatcherObject;
            if (dispatcher == null)
                return;
            dispatcher.BeginInvoke(new Action(() =>
            {
                UpdateProperties();
                RefreshSlider();
            }));
        }

        /// <summary>
        /// The user moved the slider: the value goes to the value expression (and so to its
        /// tag), as the script adapter writes it.
        /// </summary>
        private void OnSliderValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (!IsSubscribed || isSuppressed || valueExpression == null || !IsEnabled.ExpressionBool)
                return;
            isSuppressed = true;
            try
            {
                valueExpression.Expression = e.NewValue.ToString(CultureInfo.CurrentCulture);
            }
            finally
            {
                isSuppressed = false;
            }
        }

        /// <summary>
        /// Applies range, step, value, thickness and alignment to the WPF slider; an expression
        /// that gives no number leaves the slider's current setting.
        /// </summary>
        private void UpdateProperties()
        {
            if (sliderElement == null)
                return;

            bool wasSuppressed = isSuppressed;
            isSuppressed = true;
            try
            {
                if (TryGetNumber(minimum, out double min))
                    sliderElement.Minimum = min;
                if (TryGetNumber(maximum, out double max))
                    sliderElement.Maximum = max;
                if (TryGetNumber(stepFrequency, out double step) && step > 0)
                {
                    sliderElement.SmallChange = step;
                    sliderElement.TickFrequency = step;
                    sliderElement.IsSnapToTickEnabled = true;
                }
                if (TryGetNumber(valueExpression, out double value))
                    sliderElement.Value = value;

                // The bar is as high as the page code draws it: 4 px per unit of thickness plus 14.
                if (thickness != null)
                    sliderElement.Height = thickness.Thickness * 4 + 14;

                sliderElement.VerticalAlignment = verticalAlignment?.SelectedIndex switch
                {
                    0 => System.Windows.VerticalAlignment.Top,
                    2 => System.Windows.VerticalAlignment.Bottom,
                    _ => System.Windows.VerticalAlignment.Center,
                };
            }
            finally
            {
                isSuppressed = wasSuppressed;
            }
        }

        private static bool TryGetNumber(GExpr expr, out double number)
        {
            number = 0;
            string text = expr?.Expression;
            if (string.IsNullOrWhiteSpace(text))
                return false;
            text = text.Trim().Trim('"');
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        }

        private void ApplyForeground(Brush brush)
        {
            if (sliderElement != null && brush != null)
                sliderElement.Foreground = brush;
        }

        private void RefreshSlider()
        {
            sliderElement?.InvalidateVisual();
        }

        /// <summary>Redraws the slider from its parts, once the component exists.</summary>
        private void RefreshComponent()
        {
            if (_component == null)
                return;
            UpdateProperties();
            RefreshSlider();
        }

        /// <summary>
        /// Names the slider property an expression stands for, so its notifications and number
        /// formatting are those of that property.
        /// </summary>
        private void AttachExpression(GExpr expr, string propertyName)
        {
            if (expr == null)
                return;
            expr.PropertyName = propertyName;
            expr.IsEnabled = true;
        }

        /// <summary>
        /// The page's change handler of the range input (the body code calls
        /// "&lt;name&gt;_OnChange(this.value)"): writes the value to the bound tag.
        /// </summary>
        private string Slider_OnChange()
        {
            string name = Name.Text;
            return "\t\t\tfunction " + name + "_OnChange(value) {\n"
                + "\t\t\t\tif (" + name + ".writeScriptTagExpr && " + name + ".AssignValueToFirstTag !== false)\n"
                + "\t\t\t\t\t" + name + ".writeScriptTagExpr();\n"
                + "\t\t\t}\n";
        }

        /// <summary>The slider the creation tool shows while the object is placed.</summary>
        public Slider GetPreviewObject()
        {
            _ = Component;
            return sliderElement;
        }

        public override object Clone()
        {
            GSlider ret = (GSlider)base.Clone();
            ret.foregroundBrush = foregroundBrush.Clone() as GPropBrush;
            ret.backgroundBrush = backgroundBrush.Clone() as GPropBrush;
            ret.stepFrequency = stepFrequency.Clone() as GExpr;
            ret.minimum = minimum.Clone() as GExpr;
            ret.maximum = maximum.Clone() as GExpr;
            ret.valueExpression = valueExpression.Clone() as GExpr;
            ret.thickness = thickness.Clone() as GThickness;
            ret.verticalAlignment = verticalAlignment.Clone() as GPropCombo;
            return ret;
        }
    }
}
