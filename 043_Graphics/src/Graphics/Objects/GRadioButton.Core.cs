using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ConfigSuite.AttributeHelper;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Security;
using Graphics.Helpers;
using Graphics.Objects.Properties;
using Graphics.Objects.ScriptObjects;
using Kernel.Engine;
using Kernel.Security;
using Kernel.Tag;
using RadioButtonControls;

namespace Graphics.Objects
{
    /// <summary>
    /// The radio button's saved parts, its control and the handlers of the control; the other
    /// pieces name the parts by these fields.
    /// </summary>
    [DataContract(Name = "GRadioButton", Namespace = "Graphics.Objects")]
    [AttributeDisplayName("DisplayName_GRadioButton")]
    public partial class GRadioButton
    {
        /// <summary>The tag the button writes its value to and reads its checked state from.</summary>
        [DataMember(Name = "Expression")]
        private GPropEditTag Expression = new GPropEditTag();
        [DataMember(Name = "Text")]
        private GExpr TextExpr = new GExpr();
        [DataMember(Name = "ValueIfSelected")]
        private GExpr ValueIfSelected2 = new GExpr();
        [DataMember(Name = "Format")]
        private GFont Format2 = new GFont();
        [DataMember(Name = "Foreground", IsRequired = false)]
        private GPropBrush Foreground2 = new GPropBrush();
        [DataMember(Name = "Background", IsRequired = false)]
        private GPropBrush Background2 = new GPropBrush();
        [DataMember(Name = "SelectionBorder", IsRequired = false)]
        private GPropBrush SelectionBorder2 = new GPropBrush();
        [DataMember(Name = "Esign")]
        private GEsignConfig Esign2 = new GEsignConfig();

        private RadioButton radioButton;
        private Grid LayoutGrid;
        private Label CaptionLabel;
        /// <summary>The state shown last; a read-only session returns the button to it.</summary>
        private bool? CheckedState = false;

        public GRadioButton()
        {
            TextExpr.Expression = "Radio Button";
            TextExpr.AcceptDoubleTagIdentifier = true;
            TextExpr.HasLanguage = true;
            ValueIfSelected2.Expression = "1";
            Foreground2.ShowImage = Visibility.Collapsed;
            Foreground2.SelectedBrush = Brushes.Black;
            Background2.SelectedBrush = Brushes.Transparent;
            SelectionBorder2.SelectedBrush = Brushes.White;
            Esign2.HasEsign = false;
            NumberOfDecimals2 = new GNumberOfDecimals { UseDefault = true };
        }

        #region Properties

        [Browsable(false)]
        public override string NamePrefix => StringTable.GRadioButton_NamePrefix;

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Tag")]
        [AttributeDescription("Description_Tag")]
        [AttributeTooltip("PropertyGrid_Config_Tag")]
        public GPropEditTag Tag
        {
            get => Expression;
            set => Expression = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Expression")]
        [AttributeDescription("Description_Expression")]
        [AttributeTooltip("PropertyGrid_Config_Text")]
        public GExpr Text
        {
            get => TextExpr;
            set => TextExpr = value;
        }

        /// <summary>The value written to the tag when the button is selected.</summary>
        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_ValueIfSelected")]
        [AttributeDescription("Description_ValueIfSelected")]
        public GExpr ValueIfSelected
        {
            get => ValueIfSelected2;
            set => ValueIfSelected2 = value;
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Font")]
        [AttributeDescription("Description_Font")]
        public GFont Format
        {
            get => Format2;
            set => Format2 = value;
        }

        [Browsable(false)]
        public GPropBrush Foreground
        {
            get => Foreground2;
            set
            {
                SetChanging("RBForeground");
                Foreground2 = value;
                SetChanged("Foreground");
            }
        }

        [Browsable(false)]
        public GPropBrush Background
        {
            get => Background2;
            set
            {
                SetChanging("RBBackground");
                Background2 = value;
                SetChanged("Background");
            }
        }

        [Browsable(false)]
        public GPropBrush SelectionBorder
        {
            get => SelectionBorder2;
            set
            {
                SetChanging("RBSelectionBorder");
                SelectionBorder2 = value;
                SetChanged("SelectionBorder");
            }
        }

        [AttributeCategory("Category_Configuration")]
        [AttributeDisplayName("DisplayName_Esign")]
        [AttributeDescription("Description_Esign")]
        [AttributeTooltip("PropertyGrid_Config_Esign")]
        public GEsignConfig Esign
        {
            get => Esign2;
            set => Esign2 = value;
        }

        #endregion

        public override Type getScriptWrapper()
        {
            return typeof(IRadioButton);
        }

        public override IAbstractGObject getScriptWrapperObject()
        {
            return new RadioButtonScriptObject(this);
        }

        /// <summary>
        /// A grid holding the radio button (first child, as the script object and the runtime
        /// view read it) and the caption label; built once and reused.
        /// </summary>
        protected override FrameworkElement CreateComponent()
        {
            if (disposed)
                return null;

            if (LayoutGrid == null)
            {
                LayoutGrid = new Grid();
                radioButton = new RadioButton();
                CaptionLabel = new Label();
                LayoutGrid.Children.Add(radioButton);
                LayoutGrid.Children.Add(CaptionLabel);
            }

            radioButton.FontFamily = Format2.GetFontFamily();
            Format2.Load(radioButton);

            if (Foreground2 != null)
                radioButton.Foreground = Foreground2.SelectedBrush;

            if (Background2 != null)
            {
                LayoutGrid.Background = Background2.SelectedBrush;
                Background2.CreateGifBackground(LayoutGrid);
            }

            if (SelectionBorder2 != null)
                radioButton.Background = SelectionBorder2.SelectedBrush;

            return LayoutGrid;
        }

        public override void LoadContainer()
        {
            if (Thread.CurrentThread.Name == "SaveHTMLThread")
                return;

            base.LoadContainer();
            Foreground2.Expression.Container = this;
            Background2.Expression.Container = this;
            SelectionBorder2.Expression.Container = this;
            Expression.Container = this;
            TextExpr.Container = this;
            ValueIfSelected2.Container = this;
        }

        public override void CleanContainer()
        {
            base.CleanContainer();
            Foreground2.Expression.Container = null;
            Background2.Expression.Container = null;
            SelectionBorder2.Expression.Container = null;
            Expression.Container = null;
            TextExpr.Container = null;
            ValueIfSelected2.Container = null;
        }

        protected override void LoadComponentData()
        {
            if (!CheckViability())
                return;

            TextExpr.AcceptReservedWords = true;
            base.LoadComponentData();

            Grid grid = (IsSubscribed || ContentControlComponent == null ? Component : ContentControlComponent) as Grid;
            if (grid != null)
            {
                RadioButton button = (RadioButton)grid.Children[0];
                if (!Foreground2.DynamicChanged)
                    button.Foreground = Foreground2.SelectedBrush;
                if (!Background2.DynamicChanged)
                {
                    grid.Background = Background2.SelectedBrush;
                    Background2.CreateGifBackground(grid);
                }
                if (!SelectionBorder2.DynamicChanged)
                    button.Background = SelectionBorder2.SelectedBrush;
            }

            if (IsSubscribed)
            {
                // An open value replaces the expression once, on the first subscribed load.
                if (Expression.OnOpenValue != null)
                {
                    Expression.Expression = Expression.OnOpenValue;
                    Expression.OnOpenValue = null;
                }
                if (TextExpr.OnOpenValue != null)
                {
                    TextExpr.Expression = TextExpr.OnOpenValue;
                    TextExpr.OnOpenValue = null;
                }
            }

            UpdateRadioButton();

            if (IsSubscribed)
                CheckedState = radioButton.IsChecked;

            Background2.UpdateImageSource();
            Foreground2.UpdateImageSource();
            SelectionBorder2.UpdateImageSource();
        }

        public override void Subscribe(IEngine eng, bool activate)
        {
            base.Subscribe(eng, activate);
            if (activate)
            {
                radioButton.Checked += OnRadioButtonChecked;
                radioButton.Unchecked += OnRadioButtonUnchecked;
                radioButton.PreviewMouseLeftButtonDown += OnRadioButtonPreviewMouseLeftButtonDown;
            }
            else
            {
                radioButton.Checked -= OnRadioButtonChecked;
                radioButton.Unchecked -= OnRadioButtonUnchecked;
                radioButton.PreviewMouseLeftButtonDown -= OnRadioButtonPreviewMouseLeftButtonDown;
            }

            Format2.Subscribe(eng, activate);
            TextExpr.SubscribeQualities(eng, activate);
            TextExpr.SubscribeDynamicSize(eng, this, activate);
        }

        /// <summary>
        /// Selecting the button writes its value to the tag; in a read-only session the button
        /// goes back to the state shown last.
        /// </summary>
        private void OnRadioButtonChecked(object sender, RoutedEventArgs e)
        {
            if (PermissionHandler.IsReadOnly())
            {
                radioButton.IsChecked = CheckedState;
                return;
            }
            if (IsSubscribed && Expression.Expression != ValueIfSelected2.Expression)
                Expression.Expression = ValueIfSelected2.Expression;
        }

        private void OnRadioButtonUnchecked(object sender, RoutedEventArgs e)
        {
            if (PermissionHandler.IsReadOnly())
                radioButton.IsChecked = CheckedState;
        }

        /// <summary>
        /// With auditing on and an e-signature configured, the click selects the button only once
        /// the signature is given; a declined signature leaves it as it is.
        /// </summary>
        private void OnRadioButtonPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!ProjectSettingsHandler.AuditEnabled || !HasEsign() || radioButton.IsChecked == true)
                return;

            Esign2.ValueParam = ValueIfSelected2.Expression;
            e.Handled = true;
            if (EsignHelper.ShowEsignWindow(this, ""))
                radioButton.IsChecked = true;
        }

        /// <summary>
        /// Redraws the control for a change of one of the button's parts and records it under the
        /// part's name; any other sender goes to the base class.
        /// </summary>
        private void PropertyChangedAction(object sender, PropertyChangedEventArgs e)
        {
            if (_component == null || e.PropertyName == "IsCommonPropertyEqual")
                return;

            Grid grid = (ContentControlComponent ?? Component) as Grid;
            RadioButton button = grid?.Children[0] as RadioButton;
            Brush brush;

            if (sender == TextExpr || sender == Format2)
            {
                UpdateRadioButton();
                if (e.PropertyName != "AcceptReservedWords")
                {
                    if (sender == Format2)
                        radioButton.FontFamily = Format2.GetFontFamily();
                    SetChanged(sender == TextExpr ? "Text" : "Format");
                }
            }
            else if (sender == Expression || sender == ValueIfSelected2)
            {
                UpdateRadioButton();
                SetChanged(sender == Expression ? "Tag" : "ValueIfSelected");
            }
            else if (sender == Esign2)
            {
                SetChanged("Esign");
            }
            else if (sender == NumberOfDecimals2)
            {
                SetChanged("NumberOfDecimals");
            }
            else if (sender == Foreground2)
            {
                if (button != null)
                    button.Foreground = Foreground2.SelectedBrush;
                SetChanged("Foreground");
            }
            else if (sender == Foreground2.Expression)
            {
                if (IsSubscribed && Foreground2.IsDynamic && button != null && (brush = Foreground2.ConvertToBrush(true)) != null)
                {
                    button.Foreground = brush;
                    Foreground2.DynamicChanged = true;
                }
                SetChanged("Foreground.Expression");
            }
            else if (sender == Background2)
            {
                if (grid != null)
                {
                    grid.Background = Background2.SelectedBrush;
                    Background2.CreateGifBackground(grid);
                }
                SetChanged("Background");
            }
            else if (sender == Background2.Expression)
            {
                if (Background2.IsDynamic && grid != null && (brush = Background2.ConvertToBrush(true)) != null)
                {
                    grid.Background = brush;
                    Background2.DynamicChanged = true;
                }
                SetChanged("Background.Expression");
            }
            else if (sender == SelectionBorder2)
            {
                if (button != null)
                    button.Background = SelectionBorder2.SelectedBrush;
                SetChanged("SelectionBorder");
            }
            else if (sender == SelectionBorder2.Expression)
            {
                if (IsSubscribed && button != null && (brush = SelectionBorder2.ConvertToBrush(true)) != null)
                {
                    button.Background = brush;
                    SelectionBorder2.DynamicChanged = true;
                }
                SetChanged("SelectionBorder.Expression");
            }
            else
            {
                base.ProcessPropertyChanged(sender, e);
            }
        }

        /// <summary>The radio button the creation tool shows while the object is placed.</summary>
        public RadioButton GetPreviewObject()
        {
            if (Component == null)
                return null;
            return ((Grid)(ContentControlComponent ?? Component)).Children[0] as RadioButton;
        }

        public bool HasEsign()
        {
            return Esign2 is null ? false : Esign2.HasEsign;
        }

        public override string GetAuditMessage()
        {
            return Esign2 is null ? "" : Esign2.GetMessage();
        }

        public override void UpdateReadOnlyComponents()
        {
            if (PermissionHandler.IsReadOnly())
                ((System.Windows.Threading.Dispatcher)DispatcherObject).BeginInvoke(new Action(CaptureCheckedState));
        }

        /// <summary>Screens saved before a part existed load it as null; it gets its default here.</summary>
        [OnDeserialized]
        private void InitializeAfterDeserialize(StreamingContext context)
        {
            Foreground2 ??= new GPropBrush { SelectedBrush = Brushes.Black };
            Foreground2.ShowImage = Visibility.Collapsed;
            Background2 ??= new GPropBrush { SelectedBrush = Brushes.Transparent };
            SelectionBorder2 ??= new GPropBrush { SelectedBrush = Brushes.White };
            NumberOfDecimals2 ??= new GNumberOfDecimals { UseDefault = true };
            Esign2 ??= new GEsignConfig { HasEsign = false };
        }
    }
}
