using Kernel.Messages;
using Kernel.Tag;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using WPFHelpers.Controls;

namespace Editors.Controls
{
    public partial class TagPicker : UserControl, IDataErrorInfo, INotifyPropertyChanged, IReferencedObject
    {
        #region Fields
        private string _nameTag = "";
        private string _nameTagError = "";
        private bool _nameTagInvalid;
        private bool _tagErrorPending = true;
        private string _Error = "";
        private bool _acceptReservedWords;
        private bool _acceptsDynamicVector;
        private bool _acceptsConstants;
        private bool _validateBeforeLoaded;
        private bool _isMTV;
        private List<string> _blockedTagDocuments = new List<string>();
        private Dictionary<string, string> _tagsDictionary;
        private bool PrepareForLoad;

        private HashSet<string> _tagsTypeFilter;
        private string _tagsExcludedTypesString;
        private bool _wasValidated;
        private bool _acceptsScreenTag;
        private bool _acceptsGenericTag;
        private PropertyChangedEventHandler _propertyChanged;
        private TagBrowserButtonClickHandler _tagBrowserButtonClick;
        private TagBrowserShow _tagBrowserShow;
        private TagBrowserClose _tagBrowserClose;
        private OnValidateTag _nameValidated;
        #endregion

        public TagPicker()
        {
            InitializeComponent();
            ptbTagName.ValorChangedEvent += PtbTagName_ValorChanged;
        }

        #region Dependency Properties
        public static readonly DependencyProperty TPNameTagProperty = DependencyProperty.Register("TPNameTag", typeof(string), typeof(TagPicker),
            new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTPNameTagChanged));

        public static readonly DependencyProperty TPHasErrorProperty = DependencyProperty.Register("TPHasError", typeof(bool), typeof(TagPicker),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty AcceptsDataTypeProperty = DependencyProperty.Register("AcceptsDataType", typeof(bool), typeof(TagPicker),
            new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty AdressesITagProperty = DependencyProperty.Register("AdressesITag", typeof(bool), typeof(TagPicker),
            new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty AcceptReservedWordsProperty = DependencyProperty.RegisterAttached("AcceptReservedWords", typeof(bool), typeof(TagPicker),
            new FrameworkPropertyMetadata(false, OnAcceptReservedWordsChanged));

        public static void SetAcceptReservedWords(UIElement element, bool value) => element.SetValue(AcceptReservedWordsProperty, value);

        public static bool GetAcceptReservedWords(UIElement element) => (bool)element.GetValue(AcceptReservedWordsProperty);

        private static void OnAcceptReservedWordsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TagPicker picker)
            {
                picker._acceptReservedWords = (bool)e.NewValue;
                if (picker.ptbTagName != null)
                    picker.ptbTagName.AcceptReservedWords = (bool)e.NewValue;
            }
        }

        /// <summary>
        /// The text shown and bound; it may differ from NameTag while the name is not accepted.
        /// </summary>
        public string TPNameTag
        {
            get => (string)GetValue(TPNameTagProperty);
            set => SetValue(TPNameTagProperty, value);
        }

        private static void OnTPNameTagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = d as TagPicker;
            string text = (string)e.NewValue ?? "";
            if (picker?.ptbTagName != null && picker.ptbTagName.Valor != text)
                picker.ptbTagName.Valor = text;
        }

        public bool TPHasError
        {
            get => (bool)GetValue(TPHasErrorProperty);
            set => SetValue(TPHasErrorProperty, value);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The accepted tag name. Setting it validates the name: an accepted one is stored and
        /// notified, a rejected one marks the picker in error with the reason in ErrorMessage.
        /// </summary>
        public string NameTag
        {
            get => _nameTag;
            set
            {
                value ??= "";
                ErrorMessage = "";
                PrepareForLoad = false;
                if (value == "")
                {
                    _nameTag = "";
                    _nameTagError = "";
                    _nameTagInvalid = false;
                    TPHasError = false;
                    if (TPNameTag != _nameTag)
                        TPNameTag = _nameTag;
                    OnPropertyChanged("NameTag");
                }
                else if (ValidateTag(value))
                {
                    ValidateName(value);
                }
                else
                {
                    SetError(ErrorMessage);
                    _tagErrorPending = true;
                    if (TPNameTag != value)
                        TPNameTag = value;
                    OnPropertyChanged("NameTag");
                }
                IsPasting = false;
                UpdateNameTagError();
            }
        }

        /// <summary>
        /// The expected tag type ("Boolean", "Double", "String" ...); empty for any type.
        /// </summary>
        public string Type { get; set; } = "";

        public bool AcceptTagIndex { get; set; }

        public bool ValidateScreenTags { get; set; }

        public bool IsValidating { get; set; }

        /// <summary>
        /// Set while a pasted name is given, so that it is validated before the control is loaded.
        /// </summary>
        public bool IsPasting { get; set; }

        public string ErrorMessage
        {
            get => _Error;
            set => _Error = value;
        }
        #endregion

        #region Events
        public event TagBrowserButtonClickHandler TagBrowserButtonClick
        {
            add { _tagBrowserButtonClick += value; }
            remove { _tagBrowserButtonClick -= value; }
        }

        public event OnValidateTag TagCreated;

        public void RegisterOnTagBrowserShow(TagBrowserShow handler)
        {
            _tagBrowserShow -= handler;
            _tagBrowserShow += handler;
        }

        public void RegisterOnTagBrowserClosed(TagBrowserClose handler)
        {
            // One subscription per method: the browser button registers again on each click.
            if (_tagBrowserClose != null)
            {
                foreach (var item in _tagBrowserClose.GetInvocationList())
                {
                    if (item.Method == handler.Method)
                        _tagBrowserClose -= (TagBrowserClose)item;
                }
            }
            _tagBrowserClose += handler;
        }
        #endregion

        #region Methods
        private void PtbTagName_ValorChanged(object sender)
        {
            string text = ptbTagName.Valor ?? "";
            if (text != _nameTag || text != TPNameTag)
                NameTag = text;
        }

        public EditorReference GetEditorReference() => GetActiveViewReference();

        private void UpdateNameTagError()
        {
            ErrorMessage = _nameTagError;
            TPHasError = _nameTagInvalid;
            if (ptbTagName != null)
                ptbTagName.ToolTip = string.IsNullOrEmpty(_nameTagError) ? null : _nameTagError;
        }

        private static bool TagExists(string name) => Validation.TagsValidationRules.ValidateTag(name, false);

        /// <summary>
        /// A reference in tag syntax ("@Doc/Tag[1].Member"), whether or not the tag exists yet.
        /// </summary>
        private static bool ValidateTagExpression(string label) => TagManager.IsValidTagName(label, true);

        /// <summary>
        /// The index group that follows the tag name ("Pump[2]" gives "[2]"), or "" when there is none.
        /// </summary>
        private string HasDecimalGroup(string name) => checkBracket(name);

        private bool ErrorHelpers(KeyValuePair<EnumTagStringErrors, string> errorCode, ref bool prepareForLoad, string label)
            => TreatTagStringOutput(errorCode, ref prepareForLoad, label);

        private void searchTag(string text, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(text))
                text = ptbTagName.Text;
            if (!string.IsNullOrEmpty(text))
                Clipboard.SetText(text);
            e.Handled = true;
        }
        #endregion
    }
}
