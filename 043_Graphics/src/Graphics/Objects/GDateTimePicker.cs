using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using System.Windows;
using ConfigSuite.AttributeHelper;
using Graphics.Objects.Properties;
using Kernel.Logic;
using Kernel.Messages;
using Xceed.Wpf.Toolkit;

namespace Graphics.Objects
{
    /// <summary>
    /// A date (and time) picker on a screen. SelectedValue is the expression it shows and
    /// writes: a date, or a tag that receives the picked date at run time. TimePicker adds the
    /// time of day; TextAlign aligns the text.
    /// </summary>
    [DataContract(Name = "GDateTimePicker", Namespace = "Graphics.Objects")]
    public class GDateTimePicker : AbstractGObjectWithAction, ICloneable
    {
        private const string DateFormat = "d";
        private const string DateTimeFormat = "G";

        private DateTimePicker _picker;

        [DataMember(Name = "SelectedValue")]
        private GExpr _selectedValue = new GExpr();

        [DataMember(Name = "TimePicker")]
        private GPropBool _timePicker = new GPropBool();

        [DataMember(Name = "TextAlign")]
        private GPropCombo _textAlign = new GPropCombo();

        public GDateTimePicker()
        {
            Size._Width = 150;
            Size._Height = 25;
            _selectedValue.PropertyName = "Selected Value";
            InitTextAlignOptions();
            _textAlign.SelectedIndex = (int)TextAlignment.Left;
        }

        private void InitTextAlignOptions()
        {
            _textAlign.Options = new List<string>(Enum.GetNames(typeof(TextAlignment)));
        }

        [OnDeserialized]
        private void OnPickerDeserialized(StreamingContext context)
        {
            _selectedValue ??= new GExpr();
            _timePicker ??= new GPropBool();
            _textAlign ??= new GPropCombo();
            if (_textAlign.Options == null || _textAlign.Options.Count == 0)
                InitTextAlignOptions();
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_SelectedValue")]
        [AttributeDescription("Description_DateTimePicker_SelectedValue")]
        [AttributeTooltip("PropertyGrid_Config_DateTimePicker_SelectedValue")]
        [OrderCategory(1)]
        public GExpr SelectedValue
        {
            get => _selectedValue;
            set => _selectedValue = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_TimePicker")]
        [OrderCategory(2)]
        public GPropBool TimePicker
        {
            get => _timePicker;
            set => _timePicker = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_TextAlign")]
        [OrderCategory(3)]
        public GPropCombo TextAlign
        {
            get => _textAlign;
            set => _textAlign = value;
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (_picker == null)
            {
                _picker = new DateTimePicker();
                _picker.LostFocus += OnPickerLostFocus;
            }
            return _picker;
        }

        /// <summary>
        /// The picker drawn while the user places it.
        /// </summary>
        public DateTimePicker GetPreviewObject()
        {
            _ = base.Component;
            return _picker;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(8);
            ApplyFormat();
            ShowValue();
        }

        private void ApplyFormat()
        {
            _picker.FormatString = _timePicker.Value ? DateTimeFormat : DateFormat;
            _picker.HorizontalContentAlignment = (TextAlignment)Math.Max(0, _textAlign.SelectedIndex) switch
            {
                TextAlignment.Right => HorizontalAlignment.Right,
                TextAlignment.Center => HorizontalAlignment.Center,
                _ => HorizontalAlignment.Left
            };
        }

        /// <summary>
        /// Shows the date the expression holds (nothing when it is not a date).
        /// </summary>
        private void ShowValue()
        {
            if (_picker == null)
                return;
            _picker.Value = DateTime.TryParse(_selectedValue.Expression, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime value)
                ? value
                : null;
        }

        /// <summary>
        /// At run time the picked date is written through the expression (to its tag).
        /// </summary>
        private void OnPickerLostFocus(object sender, RoutedEventArgs e)
        {
            if (!IsSubscribed || _picker?.Value == null)
                return;
            string text = _picker.Value.Value.ToString(_timePicker.Value ? DateTimeFormat : DateFormat, CultureInfo.CurrentCulture);
            if (_selectedValue.Expression != text)
                _selectedValue.Expression = text;
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IDateTimePicker);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new ScriptObjects.ScriptDateTimePicker(this);

        public override object Clone()
        {
            GDateTimePicker clone = (GDateTimePicker)base.Clone();
            clone._picker = null;
            clone.SelectedValue = _selectedValue.Clone() as GExpr;
            clone.TimePicker = _timePicker.Clone() as GPropBool;
            clone.TextAlign = _textAlign.Clone() as GPropCombo;
            return clone;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;
            if (obj == _selectedValue)
            {
                ShowValue();
                SetChanged("SelectedValue");
            }
            else if (obj == _timePicker || obj == _textAlign)
            {
                if (_picker != null)
                    ApplyFormat();
                SetChanged(obj == _timePicker ? "TimePicker" : "TextAlign");
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == _selectedValue)
                SetChanging("PSelectedValue");
            else if (obj == _timePicker)
                SetChanging("PTimePicker");
            else if (obj == _textAlign)
                SetChanging("PTextAlign");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;
            _selectedValue.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _timePicker.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _textAlign.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                _selectedValue.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _timePicker.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _textAlign.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        public override string getIndex()
        {
            return "datetimepicker";
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || _selectedValue.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= _selectedValue.Validate(_selectedValue.Expression, ref errors, "Selected Value", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                if (_picker != null)
                    _picker.LostFocus -= OnPickerLostFocus;
                _selectedValue?.Dispose();
                _timePicker?.Dispose();
                _textAlign?.Dispose();
                _picker = null;
            }
            base.Dispose(disposing);
        }
    }
}
