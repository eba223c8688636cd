using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Helpers;
using Kernel.Logic;
using Kernel.Messages;

namespace Graphics.Objects
{
    /// <summary>
    /// A group box on a screen: a framed area with a title (Expression, which may be a language
    /// key or a tag expression), its font, brushes, border thickness and rounded corners.
    /// </summary>
    [DataContract(Name = "GGroupbox", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GGroupbox")]
    public class GGroupbox : AbstractGObjectWithAction, ICloneable
    {
        private GroupBox _groupBox;

        [DataMember(Name = "Expression")]
        private GExpr _expression = new GExpr();

        [DataMember(Name = "Format")]
        private GFont _format = new GFont();

        [DataMember(Name = "Foreground")]
        private GPropBrush _foreground = new GPropBrush();

        [DataMember(Name = "Background")]
        private GPropBrush _background = new GPropBrush();

        [DataMember(Name = "BorderBrush")]
        private GPropBrush _borderBrush = new GPropBrush();

        [DataMember(Name = "CornerRadius")]
        private GCornerRadius _cornerRadius = new GCornerRadius();

        [DataMember(Name = "Thickness")]
        private GThickness _thickness = new GThickness();

        public GGroupbox()
        {
            Size._Width = 200;
            Size._Height = 150;
            _expression.PropertyName = "Text";
            _expression.Expression = StringTable.GGroupBox_NamePrefix;
            _foreground.SelectedBrush = Brushes.Black;
            _background.SelectedBrush = Brushes.Transparent;
            _borderBrush.SelectedBrush = Brushes.Gray;
            _thickness.Thickness = 1;
        }

        [Browsable(false)]
        public override string NamePrefix => StringTable.GGroupBox_NamePrefix;

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Text")]
        [OrderCategory(1)]
        public GExpr Expression
        {
            get => _expression;
            set => _expression = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Font")]
        [OrderCategory(2)]
        public GFont Format
        {
            get => _format;
            set => _format = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Thickness")]
        [OrderCategory(3)]
        public GThickness Thickness
        {
            get => _thickness;
            set => _thickness = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_CornerRadius")]
        [OrderCategory(4)]
        public GCornerRadius CornerRadius
        {
            get => _cornerRadius;
            set => _cornerRadius = value;
        }

        [AttributeCategory("Category_Brushes")]
        [AttributeDisplayName("DisplayName_Foreground")]
        public GPropBrush Foreground
        {
            get => _foreground;
            set => _foreground = value;
        }

        [AttributeCategory("Category_Brushes")]
        [AttributeDisplayName("DisplayName_Background")]
        public GPropBrush Background
        {
            get => _background;
            set => _background = value;
        }

        [AttributeCategory("Category_Brushes")]
        [AttributeDisplayName("DisplayName_BorderColor")]
        public GPropBrush BorderBrush
        {
            get => _borderBrush;
            set => _borderBrush = value;
        }

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (_groupBox == null)
            {
                _groupBox = new GroupBox();
                _groupBox.Loaded += (s, e) => UpdateBorders();
            }
            return _groupBox;
        }

        /// <summary>
        /// The group box drawn while the user places it.
        /// </summary>
        public GroupBox GetPreviewObject()
        {
            _ = base.Component;
            LoadComponentData();
            return _groupBox;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(8);
            UpdateHeader();
            _format.Load(_groupBox);
            _groupBox.Foreground = _foreground.SelectedBrush;
            _groupBox.Background = _background.SelectedBrush;
            _background.CreateGifBackground(_groupBox);
            UpdateBorders();
        }

        /// <summary>
        /// The title: the translated text of a language key, the tag value at run time, else the
        /// text as written.
        /// </summary>
        private void UpdateHeader()
        {
            if (_groupBox == null)
                return;
            string text = _expression.Expression ?? string.Empty;
            if (LanguageHelper.IsLanguageEnabled && (!IsSubscribed || _expression.IsLanguage))
                text = LanguageHelper.GetLanguageValue(text);
            _groupBox.Header = text;
        }

        /// <summary>
        /// Applies the border brush and thickness, and the corner radius to the frame the group
        /// box's template draws (once the template is applied).
        /// </summary>
        public void UpdateBorders()
        {
            if (_groupBox == null)
                return;
            _groupBox.BorderBrush = _borderBrush.SelectedBrush;
            _groupBox.BorderThickness = new Thickness(_thickness.Thickness);
            _groupBox.ApplyTemplate();
            SetCornerRadius(_groupBox, new System.Windows.CornerRadius(_cornerRadius.CornerRadius));
        }

        private static void SetCornerRadius(DependencyObject parent, System.Windows.CornerRadius radius)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is Border border)
                    border.CornerRadius = radius;
                else if (!(child is ContentPresenter))
                    SetCornerRadius(child, radius);
            }
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.IGroupbox);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new GroupboxScripts.ScriptGroupbox(this);

        public override object Clone()
        {
            GGroupbox clone = (GGroupbox)base.Clone();
            clone._groupBox = null;
            clone.Expression = _expression.Clone() as GExpr;
            clone.Format = _format.Clone() as GFont;
            clone.Foreground = _foreground.Clone() as GPropBrush;
            clone.Background = _background.Clone() as GPropBrush;
            clone.BorderBrush = _borderBrush.Clone() as GPropBrush;
            clone.CornerRadius = _cornerRadius.Clone() as GCornerRadius;
            clone.Thickness = _thickness.Clone() as GThickness;
            return clone;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (_groupBox == null || e.PropertyName == "IsCommonPropertyEqual")
            {
                base.ProcessPropertyChanged(obj, e);
                return;
            }
            if (obj == _expression)
            {
                UpdateHeader();
                SetChanged("Expression");
            }
            else if (obj == _format)
            {
                _format.Load(_groupBox);
                SetChanged("Format");
            }
            else if (obj == _foreground)
            {
                _groupBox.Foreground = _foreground.SelectedBrush;
                SetChanged("Foreground");
            }
            else if (obj == _background)
            {
                _groupBox.Background = _background.SelectedBrush;
                _background.CreateGifBackground(_groupBox);
                SetChanged("Background");
            }
            else if (obj == _borderBrush || obj == _thickness || obj == _cornerRadius)
            {
                UpdateBorders();
                SetChanged(obj == _borderBrush ? "BorderBrush" : obj == _thickness ? "Thickness" : "CornerRadius");
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == _expression)
                SetChanging("PExpression");
            else if (obj == _format)
                SetChanging("PFormat");
            else if (obj == _foreground)
                SetChanging("PForeground");
            else if (obj == _background)
                SetChanging("PBackground");
            else if (obj == _borderBrush)
                SetChanging("PBorderBrush");
            else if (obj == _thickness)
                SetChanging("PThickness");
            else if (obj == _cornerRadius)
                SetChanging("PCornerRadius");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;

            _expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _format.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _foreground.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _background.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _borderBrush.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _thickness.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _cornerRadius.RegisterOnPropertyChanged(ProcessPropertyChanged);

            // Changing events record undo steps: in the editor only.
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                _expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _format.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _foreground.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _background.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _borderBrush.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _thickness.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _cornerRadius.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        public override string getIndex()
        {
            return "groupbox";
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || _expression.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= _expression.Validate(_expression.Expression, ref errors, "Text", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                _expression?.Dispose();
                _format?.Dispose();
                _foreground?.Dispose();
                _background?.Dispose();
                _borderBrush?.Dispose();
                _thickness?.Dispose();
                _cornerRadius?.Dispose();
                _groupBox = null;
            }
            base.Dispose(disposing);
        }
    }
}
