/*
 * A WPF panel that edits the dynamic-fill settings of the GPropBrush held in the SelectedColor
 * dependency property. Assigning a non-null brush to SelectedColor runs a callback that turns it
 * into a fill-dynamic brush with a freshly generated SelectedBrush. Each setting's setter keeps a
 * local copy, forwards the value to SelectedColor and raises PropertyChanged. The fill,
 * background, orientation, flip and tag-limit setters also rebuild SelectedBrush through
 * RefreshSelectedBrush. SelectedColor must hold a brush before any setter runs with a new value,
 * since the setters dereference it. CleanControl clears the panel between brushes without running
 * the callback.
 */
using System.ComponentModel;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Converters;
using System.Windows;
using Kernel.Helpers;
using System;

namespace Graphics.Objects.Properties.BrushControl
{
    /// <summary>
    /// Lógica de interacción para DynamicFillConfig.xaml
    /// </summary>
    public partial class DynamicFillConfig : INotifyPropertyChanged
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(GPropBrush), typeof(DynamicFillConfig),
                new PropertyMetadata(null, OnSelectedColorChanged));

        /// <summary>
        /// Runs after the property already holds the new value, so SelectedColor inside
        /// ApplySelectedColor returns the same object as value. Null values and changes made while
        /// _canUpdate is false are ignored.
        /// </summary>
        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as DynamicFillConfig;
            var value = e.NewValue as GPropBrush;
            if (control != null && value != null && control._canUpdate)
            {
                control.ApplySelectedColor(value);
            }
        }

        #region Public Variables

        public GPropBrush SelectedColor
        {
            get { return GetValue(SelectedColorProperty) as GPropBrush; }
            set
            {
                SetValue(SelectedColorProperty, value);
            }
        }

        /// <summary>
        /// The generated fill is computed from SelectedColor, which at this point is the new value,
        /// so the clone and the original get brushes built from the same settings. SetChanged is
        /// raised by hand because the callback does not raise PropertyChanged.
        /// </summary>
        private void ApplySelectedColor(GPropBrush value)
        {
            // The clone gets IsDynamic off and IsFillDynamic on, then is pushed into
            // SelectedColor via SetValue.
            var nc = value.Clone() as GPropBrush;
            nc.IsDynamic = false;
            nc.IsFillDynamic = true;
            nc.SelectedBrush = SelectedColor.GenerateDynamicFill();
            SelectedColor.SelectedBrush = SelectedColor.GenerateDynamicFill();
            SelectedColor.SetValue(nc, "");
            SetChanged("SelectedColor");
        }

        private string _dynamicFillTag = "";
        public string DynamicFillTag
        {
            get { return _dynamicFillTag; }
            set
            {
                // The comparison is case-sensitive ordinal string equality, so "Tag1" and "tag1"
                // count as different and both are forwarded. A null value is never stored.
                if (_dynamicFillTag != null && value != null && !_dynamicFillTag.Equals(value.ToString()))
                {
                    _dynamicFillTag = value;
                    SelectedColor.DynamicFillTag = value;
                    SetChanged("DynamicFillTag");
                }
                else if (_dynamicFillTag == null && value != null)
                {
                    _dynamicFillTag = value;
                    SelectedColor.DynamicFillTag = value;
                    SetChanged("DynamicFillTag");
                }
            }
        }

        private bool _dynamicFillUseTagLimits = true;
        public bool DynamicFillUseTagLimits
        {
            get { return _dynamicFillUseTagLimits; }
            set
            {
                if (!_dynamicFillUseTagLimits.Equals(value))
                {
                    _dynamicFillUseTagLimits = value;

                    // The tag-limits flag changes the generated fill, so SelectedBrush is rebuilt.
                    // The tag and min/max setters do not rebuild it.
                    SelectedColor.DynamicFillUseTagLimits = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFillUseTagLimits");
                }
            }
        }

        string _dynamicFillMinValue = "0";
        public string DynamicFillMinValue
        {
            get { return _dynamicFillMinValue; }
            set
            {
                // Min and max are kept as strings and forwarded unparsed. Any change in the text,
                // such as "0" to "0.0", counts as a change.
                if (_dynamicFillMinValue != null && value != null && !_dynamicFillMinValue.Equals(value.ToString()))
                {
                    _dynamicFillMinValue = value;

                    SelectedColor.DynamicFillMinValue = value;

                    SetChanged("DynamicFillMinValue");
                }
            }
        }

        string _dynamicFillMaxValue = "100";
        public string DynamicFillMaxValue
        {
            get { return _dynamicFillMaxValue; }
            set
            {
                if (_dynamicFillMaxValue != null && value != null && !_dynamicFillMaxValue.Equals(value.ToString()))
                {
                    _dynamicFillMaxValue = value;

                    SelectedColor.DynamicFillMaxValue = value;

                    SetChanged("DynamicFillMaxValue");
                }
            }
        }

        Brush _dynamicFillBackground = Brushes.White;
        public Brush DynamicFillBackground
        {
            get { return _dynamicFillBackground; }
            set
            {
                // Brushes are compared by their ToString text, not by reference. Two separate
                // SolidColorBrush instances of the same color both give "#FFFFFFFF" for white, so
                // a new but equal brush is not forwarded.
                if (_dynamicFillBackground != null && value != null && !_dynamicFillBackground.ToString().Equals(value.ToString()))
                {
                    _dynamicFillBackground = value;

                    SelectedColor.DynamicFillBackground = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFillBackground");
                }
                else if (_dynamicFillBackground == null && value != null)
                {
                    _dynamicFillBackground = value;

                    SelectedColor.DynamicFillBackground = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFillBackground");
                }
            }
        }


        Brush _dynamicFill = Brushes.White;
        public Brush DynamicFill
        {
            get { return _dynamicFill; }
            set
            {
                if (_dynamicFill != null && value != null && !_dynamicFill.ToString().Equals(value.ToString()))
                {
                    _dynamicFill = value;

                    SelectedColor.DynamicFill = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFill");
                }
                else if (_dynamicFill == null && value != null)
                {
                    _dynamicFill = value;

                    SelectedColor.DynamicFill = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFill");
                }
            }
        }

        private int _dynamicFillOrientation = 0;
        public int DynamicFillOrientation
        {
            get { return _dynamicFillOrientation; }
            set
            {
                // Orientation is a plain int passed through to SelectedColor unchanged. Only a
                // change in value rebuilds the fill.
                if (!_dynamicFillOrientation.Equals(value))
                {
                    _dynamicFillOrientation = value;

                    SelectedColor.DynamicFillOrientation = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFillOrientation");
                }
            }
        }

        private bool _dynamicFillFlip = false;
        public bool DynamicFillFlip
        {
            get { return _dynamicFillFlip; }
            set
            {
                if (!_dynamicFillFlip.Equals(value))
                {
                    _dynamicFillFlip = value;

                    SelectedColor.DynamicFillFlip = value;

                    RefreshSelectedBrush();

                    SetChanged("DynamicFillFlip");
                }
            }
        }
        #endregion

        #region Conructor
        public DynamicFillConfig()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// InUndoRedo is true only while SelectedBrush is reassigned and is switched back off right
        /// after, so GPropBrush's handling of that flag covers just this regeneration. Without a
        /// brush, nothing happens.
        /// </summary>
        private void RefreshSelectedBrush()
        {
            if (SelectedColor != null)
            {
                SelectedColor.InUndoRedo = true;
                SelectedColor.SelectedBrush = SelectedColor.GenerateDynamicFill();
                SelectedColor.InUndoRedo = false;
            }
        }

        bool _canUpdate = true;
        /// <summary>
        /// Setting this to false lets callers assign SelectedColor without ApplySelectedColor
        /// changing the brush.
        /// </summary>
        public bool CanUpdate
        {
            get { return _canUpdate; }
            set
            {
                _canUpdate = value;
            }
        }

        /// <summary>
        /// Nulling these backing fields makes the next non-null assignment take each setter's null
        /// branch, so it is forwarded even if it matches the previous value. Min, max, orientation,
        /// flip and tag limits keep their values.
        /// </summary>
        public void CleanControl()
        {
            _dynamicFillTag = null;
            _dynamicFill = null;
            _dynamicFillBackground = null;

            _canUpdate = false;
            // While CanUpdate is false, the change callback does not prepare the cleared value.
            SetValue(SelectedColorProperty, null);
            _canUpdate = true;

        }

        #region INotify
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check covers the case where nothing has subscribed yet.
        /// </summary>
        public void SetChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion

        /// <summary>
        /// As a SizeChanged handler, this runs on each size change of the sender. It takes the
        /// GBrushes from the sender's InterfaceDynamicFillDataContext and hands its ScreenTagDic
        /// dictionary to the TagPicker. It does nothing when the context is not a GBrushes or has
        /// no ScreenTagDic.
        /// </summary>
        private void TagName_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender != null)
            {
                var context = ((sender as FrameworkElement).DataContext as InterfaceDynamicFillDataContext).Value as GBrushes;
                if (context != null)
                {
                    if (context.ScreenTagDic != null)
                    {
                        (sender as Editors.Controls.TagPicker).ScreenTagsDictionary = context.ScreenTagDic.Dic;
                    }
                }
            }
        }
    }
}
