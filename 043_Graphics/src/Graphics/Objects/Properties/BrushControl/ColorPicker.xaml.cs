/*
 * Implements a WPF colour picker. A saturation/brightness square (ColorSample) and a hue strip
 * (HueMonitor) are driven by mouse capture, ARGB channel properties serve sliders, and a palette
 * of basic colours (BasicColorPicker) completes the control. Pointer positions are kept as pixel
 * offsets, clamped in MoveSelector and turned into a colour through HSV in GetHueValue.
 * UpdateVisuals runs the reverse conversion when a colour arrives from outside. Finished picks are
 * written into the bound GPropBrush via its own SetValue. After each change the palette index is
 * found again by comparing colour strings.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Graphics.Objects.Properties.BrushControl
{
    /// <summary>
    /// Логика взаимодействия для ColorPicker.xaml
    /// </summary>
    public partial class ColorPicker : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Both are registered with plain metadata, so their defaults are the type defaults:
        /// Visibility.Visible and false.
        /// </summary>
        public static readonly DependencyProperty OpacityVisibilityProperty = DependencyProperty.Register("OpacityVisibility", typeof(Visibility), typeof(ColorPicker), new PropertyMetadata());
        public static readonly DependencyProperty AddTransparentProperty = DependencyProperty.Register("AddTransparent", typeof(bool), typeof(ColorPicker), new PropertyMetadata());
        /// <summary>
        /// No metadata is given, so the default is null; handlers check for null before writing
        /// into it.
        /// </summary>
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor", typeof(GPropBrush), typeof(ColorPicker));

        /// <summary>
        /// Set from the result of CaptureMouse, so a failed capture leaves dragging off;
        /// MoveSelector ignores the square unless this is true.
        /// </summary>
        private bool _captured;
        private bool _huecaptured;
        /// <summary>
        /// While a slider is held, channel changes update the visuals only; the bound brush is
        /// written once on release.
        /// </summary>
        private bool _sliderCaptured;
        /// <summary>
        /// Pixel offset down HueMonitor, from 0 to its Height, not degrees; GetHueValue scales it
        /// to 0–360.
        /// </summary>
        private double _hueValue;
        /// <summary>
        /// Pixel coordinates inside ColorSample: X maps to saturation, Y to inverted brightness.
        /// </summary>
        private double _xValue;
        private double _yValue;
        /// <summary>
        /// Backing bytes for the public channel properties; SetRGBA writes them directly so no
        /// update loop starts.
        /// </summary>
        private byte _aValue;
        private byte _rValue;
        private byte _gValue;
        private byte _bValue;

        public ColorPicker()
        {
            InitializeComponent();
            // Starting at the right edge and top of the square gives saturation 1 and brightness 1
            // at hue 0.
            _xValue = ColorSample.Width;
            _yValue = 0;
            _hueValue = 0;
            BasicColorPicker.SelectedItemChanged += BasicColorPicker_SelectedItemChanged;
            // _aValue starts at 0, so this assignment passes the setter's equality check and runs
            // UpdateSelectedColorProperty.
            Alpha = 255;
        }

        /// <summary>
        /// Applies a palette pick: it writes the brush only when CompareTo reports a difference,
        /// then syncs the channels and the square. It expects a SolidColorBrush.
        /// </summary>
        private void BasicColorPicker_SelectedItemChanged(Brush p)
        {
            if (SelectedColor == null) return;
            var color = ((SolidColorBrush)p).Color;
            var brush = new GPropBrush() { SelectedBrush = new SolidColorBrush(color) };
            if (brush.CompareTo(SelectedColor) != 0)
                SelectedColor.SetValue(brush, "");
            SetRGBA(color);
            UpdateVisuals(color);
        }

        /// <summary>
        /// Only Y matters for the hue strip, so X is passed as 0; MoveSelector acts only while a
        /// capture flag is set.
        /// </summary>
        private void _controlMouseMove(object sender, MouseEventArgs e)
        {
            var position = e.GetPosition((IInputElement)sender);
            MoveSelector(0, position.Y);
        }
        private void HueButtonLeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            _huecaptured = HueMonitor.CaptureMouse();
            var position = e.GetPosition((IInputElement)sender);
            MoveSelector(0, position.Y);
        }
        /// <summary>
        /// On release the HSV colour is committed to the bound brush, and the palette index is
        /// searched; FindIndex gives -1 when no palette colour's string matches.
        /// </summary>
        private void HueButtonLeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            HueMonitor.ReleaseMouseCapture();
            _huecaptured = false;
            GPropBrush brush = new GPropBrush();
            brush.SelectedBrush = new SolidColorBrush(GetHueValue());
            if (SelectedColor != null)
                SelectedColor.SetValue(brush, "");
            this.BasicColorPicker.SelectedColorIndex = this.BasicColorPicker.Colors.ToList().FindIndex(oColor => oColor.GetValue(this).ToString().Equals(brush.SelectedBrush.ToString()));
        }

        private void _controlMouseMove2(object? sender, MouseEventArgs e)
        {
            if (!_captured) return;
            var position = e.GetPosition((IInputElement)sender);
            MoveSelector(position.X, position.Y);
        }
        private void ColorButtonLeftMouseDown(object sender, MouseButtonEventArgs e)
        {
            _captured = ColorSample.CaptureMouse();
            var position = e.GetPosition(ColorSample);
            MoveSelector(position.X, position.Y);
        }
        private void ColorButtonLeftMouseUp(object sender, MouseButtonEventArgs e)
        {
            ColorSample.ReleaseMouseCapture();
            _captured = false;
            GPropBrush brush = new GPropBrush();
            brush.SelectedBrush = new SolidColorBrush(GetHueValue());
            if (SelectedColor != null)
                SelectedColor.SetValue(brush, "");
            this.BasicColorPicker.SelectedColorIndex = this.BasicColorPicker.Colors.ToList().FindIndex(oColor => oColor.GetValue(this).ToString().Equals(brush.SelectedBrush.ToString()));
        }

        /// <summary>
        /// This setter runs only when the property is assigned in code; WPF bindings and SetValue
        /// write the dependency property directly and skip it.
        /// </summary>
        public GPropBrush SelectedColor
        {
            get { return (GPropBrush)GetValue(SelectedColorProperty); }
            set
            {
                bool isChanged;
                // isChanged is computed from the previous value, before SetValue replaces it, by
                // comparing that colour with the one the picker currently shows.
                if (SelectedColor == null)
                    isChanged = false;
                else if (SelectedColor.SelectedBrush is SolidColorBrush)
                    isChanged = !((SolidColorBrush)SelectedColor.SelectedBrush).Color.Equals(GetHueValue());
                else
                    isChanged = true;
                SetValue(SelectedColorProperty, value);
                if (isChanged || !(SelectedColor.SelectedBrush is SolidColorBrush))
                {
                    // When the bound color differed from the picker's color, or the incoming
                    // brush is not solid, the incoming brush is cloned and its brush replaced
                    // with the picker's current ARGB channels, so the bound value takes the
                    // slider state.
                    GPropBrush a = value.Clone() as GPropBrush;
                    a.IsDynamic = false;
                    a.IsFillDynamic = false;
                    a.SelectedBrush = new SolidColorBrush(Color.FromArgb((byte)Alpha, (byte)Red, (byte)Green, (byte)Blue));
                    SelectedColor.SetValue(a, "");
                }
                // When the palette already has a selected colour, only a change notification for
                // its index is raised; otherwise the index is looked up by string.
                if (this.BasicColorPicker.BasicSelectedColor != null)
                    this.BasicColorPicker.SetChanged("SelectedColorIndex");
                else
                    this.BasicColorPicker.SelectedColorIndex = this.BasicColorPicker.Colors.ToList().FindIndex(oColor => oColor.GetValue(this).ToString().Equals(this.SelectedColor.SelectedBrush.ToString()));
                // UpdateVisuals converts the colour back into pointer positions so the square and
                // hue strip agree with the new value.
                UpdateVisuals(((SolidColorBrush)SelectedColor.SelectedBrush).Color);
                SetChanged("SelectedColor");
            }
        }
        /// <summary>
        /// Builds the colour from pointer state. For example, _yValue 0 gives brightness 1, _xValue
        /// at half the width gives saturation 0.5, and _hueValue at half the strip height gives 180
        /// degrees.
        /// </summary>
        private Color GetHueValue()
        {
            // A NaN hue is reset to 0 so the conversion gets a real angle.
            if (double.IsNaN(_hueValue))
                _hueValue = 0;
            double y = 1 - _yValue / ColorSample.Height;
            double x = _xValue / ColorSample.Width;
            var hue = _hueValue / HueMonitor.Height * 360;
            return ColorConversion.HsvConverter.GetColor((byte)Alpha, hue, x, y);
        }
        private void UpdateSelector()
        {
            if (ColorSample == null) return;
            SampleSelector.SetValue(Canvas.LeftProperty, _xValue - SampleSelector.Height / 2);
            SampleSelector.SetValue(Canvas.TopProperty, _yValue - SampleSelector.Height / 2);
            var color = GetHueValue();
            SelectedColorView.Fill = new SolidColorBrush(color);
            SetRGBA(color);
        }
        /// <summary>
        /// Raises notifications for all channels and the percentage so that bound inputs refresh
        /// without going through the setters.
        /// </summary>
        private void SetRGBA(Color color)
        {
            _aValue = color.A;
            _rValue = color.R;
            _gValue = color.G;
            _bValue = color.B;
            SetChanged("Alpha");
            SetChanged("A_Percent");
            SetChanged("Red");
            SetChanged("Green");
            SetChanged("Blue");
        }
        /// <summary>
        /// Reverse of GetHueValue. With brightness 0.25 and a square 200 high, _yValue is (1 −
        /// 0.25) × 200 = 150; saturation 1 puts _xValue at the full width.
        /// </summary>
        public void UpdateVisuals(Color color, bool isTransparencyChange = false)
        {
            if (HueMonitor == null) return;
            var hsb = ColorConversion.HsvConverter.RGBtoHSB(color);
            _hueValue = hsb.Hue / 360 * HueMonitor.Height;
            _yValue = -1 * (hsb.Value - 1) * ColorSample.Height;
            _xValue = hsb.Saturation * ColorSample.Width;
            SelectedColorView.Fill = new SolidColorBrush(color);
            if (double.IsNaN(_hueValue))
                _hueValue = 0;
            // SetColorBox leaves the preview and channels on the pure hue colour, so
            // SetSampleSelectorPosition must run after it to restore the real colour.
            SetColorBox(color, isTransparencyChange);
            SetSampleSelectorPosition(color);
        }

        /// <summary>
        /// While the hue strip is captured, only Y is clamped to 0..Height and the square is left
        /// alone. Otherwise both axes are clamped to the square, and nothing happens when neither
        /// capture is active.
        /// </summary>
        private void MoveSelector(double pointX, double pointY)
        {
            if (_huecaptured)
            {
                if (pointY < 0) _hueValue = 0;
                else if (pointY > HueMonitor.Height) _hueValue = HueMonitor.Height;
                else _hueValue = pointY;
                SetHuePosition();
                return;
            }
            if (!_captured) return;
            if (pointX < 0) _xValue = 0;
            else if (pointX > ColorSample.Width) _xValue = ColorSample.Width;
            else _xValue = pointX;
            if (pointY < 0) _yValue = 0;
            else if (pointY > ColorSample.Height) _yValue = ColorSample.Height;
            else _yValue = pointY;
            UpdateSelector();
        }

        /// <summary>
        /// With Alpha 128 the getter gives 128 × 100 / 255 ≈ 50.2, rounded to 50. Setting 50 gives
        /// 127.5, which the byte cast truncates to 127.
        /// </summary>
        public double A_Percent
        {
            get
            {
                return Math.Round((double)Alpha * 100 / 255, 0, MidpointRounding.AwayFromZero);
            }
            set
            {
                Alpha = (byte)(value >= 100 ? 255 : (value * 255 / 100));
                SetChanged("A_Percent");
            }
        }
        /// <summary>
        /// Values above 255 and repeats are ignored. The call passes true, so the square keeps its
        /// RGB and takes only the new alpha.
        /// </summary>
        public int Alpha
        {
            get { return _aValue; }
            set
            {
                if (value == _aValue)
                    return;
                if (value > 255)
                    return;
                _aValue = (byte)value;
                SetChanged("Alpha");
                SetChanged("A_Percent");
                UpdateSelectedColorProperty(true);
            }
        }
        public int Red
        {
            get { return _rValue; }
            set
            {
                if (value == _rValue) return;
                if (value > 255) return;
                _rValue = (byte)value;
                SetChanged("Red");
                UpdateSelectedColorProperty();
            }
        }
        public int Green
        {
            get { return _gValue; }
            set
            {
                if (value == _gValue) return;
                if (value > 255) return;
                _gValue = (byte)value;
                SetChanged("Green");
                UpdateSelectedColorProperty();
            }
        }
        public int Blue
        {
            get { return _bValue; }
            set
            {
                if (value == _bValue) return;
                if (value > 255) return;
                _bValue = (byte)value;
                SetChanged("Blue");
                UpdateSelectedColorProperty();
            }
        }

        /// <summary>
        /// Recombines the four channels. The bound brush is written only when no slider is being
        /// dragged, while visuals update whenever a brush is bound.
        /// </summary>
        private void UpdateSelectedColorProperty(bool isTransparencyChange = false)
        {
            Color newColor = Color.FromArgb((byte)Alpha, (byte)Red, (byte)Green, (byte)Blue);
            if (!_sliderCaptured && SelectedColor != null)
                SelectedColor.SetValue(new GPropBrush() { SelectedBrush = new SolidColorBrush(newColor) }, "");
            if (SelectedColor != null)
                UpdateVisuals(newColor, isTransparencyChange);
            if (this.BasicColorPicker == null || this.BasicColorPicker.Colors == null)
                return;
            this.BasicColorPicker.SelectedColorIndex = this.BasicColorPicker.Colors.ToList().FindIndex(oColor => oColor.GetValue(this).ToString().Equals(newColor.ToString()));
        }

        private void SetSampleSelectorPosition(Color color)
        {
            if (ColorSample == null) return;
            SampleSelector.SetValue(Canvas.LeftProperty, _xValue - SampleSelector.Height / 2);
            SampleSelector.SetValue(Canvas.TopProperty, _yValue - SampleSelector.Height / 2);
            SelectedColorView.Fill = new SolidColorBrush(color);
            SetRGBA(color);
        }
        private void SetHuePosition()
        {
            if (HueMonitor == null) return;
            // Here the strip fraction is scaled to 0..255 and passed to the two-argument GetColor
            // to paint the square's base hue. GetHueValue then gives the selected colour.
            var color = ColorConversion.HsvConverter.GetColor((byte)Alpha, (_hueValue / HueMonitor.Height) * 255);
            ColorSample.Fill = new SolidColorBrush(color);
            HueSelector.SetValue(Canvas.TopProperty, _hueValue - HueSelector.Height / 2);
            var sColor = GetHueValue();
            SelectedColorView.Fill = new SolidColorBrush(sColor);
            SetRGBA(sColor);
        }
        /// <summary>
        /// In transparency mode the square keeps its current RGB and takes the alpha of the preview
        /// fill. Otherwise it is repainted from the hue and the hue marker is moved.
        /// </summary>
        private void SetColorBox(Color selectedColor, bool isTransparencyChange = false)
        {
            if (HueMonitor == null)
                return;
            var color = ColorConversion.HsvConverter.GetColor(selectedColor.A, _hueValue / HueMonitor.Height * 255);
            if (isTransparencyChange)
            {
                Color ca = ((SolidColorBrush)SelectedColorView.Fill).Color;
                ColorSample.Fill = new SolidColorBrush(Color.FromArgb(ca.A, ((SolidColorBrush)ColorSample.Fill).Color.R, ((SolidColorBrush)ColorSample.Fill).Color.G, ((SolidColorBrush)ColorSample.Fill).Color.B));
            }
            else
            {
                ColorSample.Fill = new SolidColorBrush(color);
                HueSelector.SetValue(Canvas.TopProperty, _hueValue - HueSelector.Height / 2);
            }
            // This sets the preview and channels to the hue colour; UpdateVisuals then overwrites
            // them through SetSampleSelectorPosition.
            SelectedColorView.Fill = new SolidColorBrush(color);
            SetRGBA(color);
        }

        public Visibility OpacityVisibility
        {
            get
            {
                return (Visibility)GetValue(OpacityVisibilityProperty);
            }
            set
            {
                SetValue(OpacityVisibilityProperty, value);
            }
        }
        public bool AddTransparent
        {
            get
            {
                return (bool)GetValue(AddTransparentProperty);
            }
            set
            {
                SetValue(AddTransparentProperty, value);
            }
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Notifications with a null or empty name are dropped, so only named properties reach
        /// listeners.
        /// </summary>
        public void SetChanged(string prop)
        {
            if (PropertyChanged != null && !string.IsNullOrEmpty(prop)) 
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(prop));
        }
        #endregion

        private void Slider_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _sliderCaptured = true;
        }

        /// <summary>
        /// Releasing a slider commits the colour. Only the slider named "ASlider" is treated as a
        /// transparency change.
        /// </summary>
        private void Slider_PreviewMouseLeftButtonUp(object? sender, MouseButtonEventArgs e)
        {
            _sliderCaptured = false;
            UpdateSelectedColorProperty(((Slider)sender).Name != null && ((Slider)sender).Name.Equals("ASlider"));
            if (this.SelectedColor != null)
                this.BasicColorPicker.SelectedColorIndex = this.BasicColorPicker.Colors.ToList().FindIndex(oColor => oColor.GetValue(this).ToString().Equals(this.SelectedColor.SelectedBrush.ToString()));
        }
        /// <summary>
        /// Clears the bound brush and resets channels to opaque black through the backing fields,
        /// so no PropertyChanged is raised and the square is not redrawn.
        /// </summary>
        public void CleanControl()
        {
            this.SetValue(SelectedColorProperty, null);
            _aValue = 255;
            _rValue = 0;
            _gValue = 0;
            _bValue = 0;
            this.BasicColorPicker.CleanControl();
        }
    }
}
