using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using Graphics.Objects.Properties;
using Kernel.Engine;
using Kernel.Logic;
using Kernel.Messages;
using Kernel.Tag;
using Column = Graphics.Objects.Properties.GPropSmartMessageSettings.ColumnIndex;

namespace Graphics.Objects
{
    /// <summary>
    /// A message box on a screen whose text and colours follow a tag: Expression names the tag,
    /// Config is the table of states (value, message, text/background/border colour, blinking);
    /// the first row whose value equals the tag value is shown.
    /// </summary>
    [DataContract(Name = "GSmartMessage", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GSmartMessage")]
    public class GSmartMessage : AbstractGObjectWithActionRotatable, ICloneable, IEventHandler
    {
        private Border _border;
        private TextBlock _text;

        [DataMember(Name = "Expression")]
        private GExpr _expression = new GExpr();

        [DataMember(Name = "Config")]
        private GPropSmartMessageSettings _config = new GPropSmartMessageSettings();

        [DataMember(Name = "Format")]
        private GFont _format = new GFont();

        public GSmartMessage()
        {
            Size._Width = 150;
            Size._Height = 30;
            _expression.PropertyName = "Expression";
        }

        [OnDeserialized]
        private void OnSmartMessageDeserialized(StreamingContext context)
        {
            _expression ??= new GExpr();
            _config ??= new GPropSmartMessageSettings();
            _format ??= new GFont();
        }

        [Browsable(false)]
        public override string NamePrefix => StringTable.GSmartMessage_NamePrefix;

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Expression")]
        [OrderCategory(1)]
        public GExpr Expression
        {
            get => _expression;
            set => _expression = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_SmartMessageConfig")]
        [AttributeDescription("Description_SmartMessageConfig")]
        [AttributeTooltip("PropertyGrid_Config_SmartMessageConfig")]
        [OrderCategory(2)]
        public GPropSmartMessageSettings Config
        {
            get => _config;
            set => _config = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Font")]
        [OrderCategory(3)]
        public GFont Format
        {
            get => _format;
            set => _format = value;
        }

        /// <summary>The message of the state shown.</summary>
        [Browsable(false)]
        public string SelectedMessage { get; private set; } = string.Empty;

        /// <summary>The text colour of the state shown.</summary>
        [Browsable(false)]
        public Color SelectedTextColor { get; private set; } = Colors.Black;

        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;
            if (_border == null)
            {
                _text = new TextBlock
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    TextWrapping = TextWrapping.Wrap
                };
                _border = new Border { Child = _text, BorderThickness = new Thickness(1) };
            }
            return _border;
        }

        /// <summary>
        /// The message box drawn while the user places it.
        /// </summary>
        public Border GetPreviewObject()
        {
            _ = base.Component;
            ShowState(FirstRow());
            return _border;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;
            base.LoadComponentDataEx(8);
            _format.Load(_text);
            ShowState(IsSubscribed ? RowOf(_expression.Expression) : FirstRow());
        }

        private DataRow FirstRow()
        {
            DataTable table = _config.ConfigurationTable;
            return table != null && table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The first state whose value equals the tag value, or null.</summary>
        private DataRow RowOf(string value)
        {
            DataTable table = _config.ConfigurationTable;
            if (table == null || value == null)
                return null;
            int[] rows = _config.GetRowsWithValue(value);
            return rows.Length > 0 ? table.Rows[rows[0]] : null;
        }

        private void ShowState(DataRow row)
        {
            if (_border == null)
                return;
            SelectedMessage = row?[Column.Message.ToString()] as string ?? string.Empty;
            SelectedTextColor = ToColor(row?[Column.TextColor.ToString()] as string, Colors.Black);
            _text.Text = SelectedMessage;
            _text.Foreground = new SolidColorBrush(SelectedTextColor);
            _border.Background = new SolidColorBrush(ToColor(row?[Column.BackgroundColor.ToString()] as string, Colors.Transparent));
            _border.BorderBrush = new SolidColorBrush(ToColor(row?[Column.BorderColor.ToString()] as string, Colors.Gray));

            Blink(_text, IsTrue(row, Column.TextBlink));
            Blink(_border, IsTrue(row, Column.RectangleBlink) || IsTrue(row, Column.BorderBlink));
        }

        private static bool IsTrue(DataRow row, Column column)
        {
            return row != null && row[column.ToString()] is bool value && value;
        }

        private static Color ToColor(string text, Color fallback)
        {
            if (string.IsNullOrEmpty(text))
                return fallback;
            try
            {
                return (Color)ColorConverter.ConvertFromString(text);
            }
            catch (FormatException)
            {
                return fallback;
            }
        }

        /// <summary>Fades the element in and out twice a second while on.</summary>
        private static void Blink(UIElement element, bool on)
        {
            if (!on)
            {
                element.BeginAnimation(UIElement.OpacityProperty, null);
                return;
            }
            DoubleAnimation blink = new DoubleAnimation(1, 0.2, new Duration(TimeSpan.FromMilliseconds(250)))
            {
                AutoReverse = true,
                RepeatBehavior = RepeatBehavior.Forever
            };
            element.BeginAnimation(UIElement.OpacityProperty, blink);
        }

        /// <summary>
        /// The state table for the HTML export: JSON rows (column name to value), in base64 so
        /// that it can stand inside a quoted script string.
        /// </summary>
        public string GetEncodedConfigJson()
        {
            DataTable table = _config.ConfigurationTable;
            string json = table == null ? "[]" : Newtonsoft.Json.JsonConvert.SerializeObject(table);
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        public override void Subscribe(IEngine e, bool activate)
        {
            base.Subscribe(e, activate);
            _expression.SubscribeQualities(e, activate);
        }

        /// <summary>
        /// The tag changed: the state of its new value is shown.
        /// </summary>
        public void ProcessEvent(IEvent ev)
        {
            if (disposed || _border == null)
                return;
            _border.Dispatcher.BeginInvoke(new Action(() => ShowState(RowOf(_expression.Expression))));
        }

        public override Type getScriptWrapper() => typeof(ScriptObjects.ISmartMessage);

        public override ScriptObjects.IAbstractGObject getScriptWrapperObject() => new MessageAdapters.SmartMessageGObjectAdapter(this);

        public override object Clone()
        {
            GSmartMessage clone = (GSmartMessage)base.Clone();
            clone._border = null;
            clone._text = null;
            clone.Expression = _expression.Clone() as GExpr;
            clone.Config = _config.Clone() as GPropSmartMessageSettings;
            clone.Format = _format.Clone() as GFont;
            return clone;
        }

        protected override void ProcessPropertyChanged(object obj, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsCommonPropertyEqual")
                return;
            if (obj == _expression || obj == _config)
            {
                ShowState(IsSubscribed ? RowOf(_expression.Expression) : FirstRow());
                SetChanged(obj == _expression ? "Expression" : "Config");
            }
            else if (obj == _format)
            {
                if (_text != null)
                    _format.Load(_text);
                SetChanged("Format");
            }
            else
                base.ProcessPropertyChanged(obj, e);
        }

        protected override void ProcessPropertyChanging(object obj, PropertyChangingEventArgs e)
        {
            if (obj == _expression)
                SetChanging("PExpression");
            else if (obj == _config)
                SetChanging("PConfig");
            else if (obj == _format)
                SetChanging("PFormat");
            else
                base.ProcessPropertyChanging(obj, e);
        }

        public override bool SetNotificationChange()
        {
            base.SetNotificationChange();
            if (LogicalCompiler.ValidatingApplication)
                return true;
            _expression.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _config.RegisterOnPropertyChanged(ProcessPropertyChanged);
            _format.RegisterOnPropertyChanged(ProcessPropertyChanged);
            if (!IsSubscribed && !ConfigSuite.RuntimeConfiguration.Program.IsRuntime)
            {
                _expression.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _config.RegisterOnPropertyChanging(ProcessPropertyChanging);
                _format.RegisterOnPropertyChanging(ProcessPropertyChanging);
            }
            return true;
        }

        public override string getIndex()
        {
            return "smartmessage";
        }

        [Browsable(false)]
        public override bool HasError => base.HasError || _expression.HasError;

        public override bool Validate(ref List<MessageData> errors, string fileName = "", string filePath = "")
        {
            bool result = base.Validate(ref errors, fileName, filePath);
            result &= _expression.Validate(_expression.Expression, ref errors, "Expression", Name.Text, fileName, filePath);
            result &= _config.Validate("", ref errors, "Config", Name.Text, fileName, filePath);
            return result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                _expression?.Dispose();
                _config?.Dispose();
                _format?.Dispose();
                _border = null;
                _text = null;
            }
            base.Dispose(disposing);
        }
    }
}
