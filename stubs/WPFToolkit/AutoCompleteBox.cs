// Stand-in for the WPF Toolkit AutoCompleteBox, System.Windows.Controls (outside library, not
// served by NuGet here; this product uses its own variant): only the members this product calls.
// A text box with a drop-down list: typing raises Populating, the items that start with the text
// are listed, and choosing one puts it in the text and raises SelectionChanged.
using System.Collections;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class PopulatingEventArgs : RoutedEventArgs
    {
        public PopulatingEventArgs(string parameter)
        {
            Parameter = parameter;
        }

        public string Parameter { get; }

        public bool Cancel { get; set; }
    }

    public delegate void PopulatingEventHandler(object sender, PopulatingEventArgs e);

    public class AutoCompleteBox : ContentControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(AutoCompleteBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextPropertyChanged));

        private readonly ListBox _list = new ListBox();
        private bool _settingText;
        private int? _maxLength;
        private int? _maxLines;
        private Brush _startBackground;
        private Brush _startForeground;
        private Brush _startBorderBrush;
        private DependencyPropertyChangedEventHandler _focusableChanged;

        public AutoCompleteBox()
        {
            TextBox = new TextBox();
            DropDownPopup = new Popup { Child = _list, PlacementTarget = TextBox, Placement = PlacementMode.Bottom, StaysOpen = false };
            var panel = new Grid();
            panel.Children.Add(TextBox);
            panel.Children.Add(DropDownPopup);
            Content = panel;

            TextBox.TextChanged += (s, e) => OnUserTextChanged();
            TextBox.SelectionChanged += (s, e) => TextSelectionChanged?.Invoke(this, e);
            _list.MouseUp += (s, e) => Commit();
            Loaded += (s, e) =>
            {
                if (StartWithFocus == true)
                    TextBox.Focus();
                if (StartWithSeletAll == true)
                    TextBox.SelectAll();
            };
        }

        public event PopulatingEventHandler Populating;

        public event SelectionChangedEventHandler SelectionChanged;

        public event RoutedEventHandler TextSelectionChanged;

        public TextBox TextBox { get; }

        public Popup DropDownPopup { get; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource { get; set; }

        public object SelectedItem { get; private set; }

        /// <summary>The item highlighted in the drop-down list.</summary>
        public object AdapterSelectedItem
        {
            get { return _list.SelectedItem; }
            set { _list.SelectedItem = value; }
        }

        public bool IsDropDownOpen
        {
            get { return DropDownPopup.IsOpen; }
            set { DropDownPopup.IsOpen = value; }
        }

        public bool IsTextCompletionEnabled { get; set; }

        /// <summary>False keeps the drop-down list closed.</summary>
        public bool ShowPopup { get; set; } = true;

        /// <summary>True shows only the drop-down list, not the text box.</summary>
        public bool ShouldHideTextBox
        {
            get { return TextBox.Visibility != Visibility.Visible; }
            set { TextBox.Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }

        public bool AcceptsLib { get; set; } = true;

        public bool ShowViewerTags { get; set; } = true;

        public bool InsertSpaceOnComplete { get; set; }

        public bool AcceptsReturn
        {
            get { return TextBox.AcceptsReturn; }
            set { TextBox.AcceptsReturn = value; }
        }

        public bool IsReadOnly
        {
            get { return TextBox.IsReadOnly; }
            set { TextBox.IsReadOnly = value; }
        }

        public DependencyPropertyChangedEventHandler tbFocusableChanged
        {
            get { return _focusableChanged; }
            set
            {
                if (_focusableChanged != null)
                    TextBox.FocusableChanged -= _focusableChanged;
                _focusableChanged = value;
                if (value != null)
                    TextBox.FocusableChanged += value;
            }
        }

        /// <summary>Focus the text box once loaded (null: not asked).</summary>
        public bool? StartWithFocus { get; set; }

        /// <summary>Select all the text once loaded (null: not asked).</summary>
        public bool? StartWithSeletAll { get; set; }

        public int? StartsWithMaxLength
        {
            get { return _maxLength; }
            set
            {
                _maxLength = value;
                TextBox.MaxLength = value ?? 0;
            }
        }

        public int? StartsWithMaxLines
        {
            get { return _maxLines; }
            set
            {
                _maxLines = value;
                TextBox.MaxLines = value ?? int.MaxValue;
            }
        }

        public Brush StartBackground
        {
            get { return _startBackground; }
            set { TextBox.Background = _startBackground = value; }
        }

        public Brush StartForeground
        {
            get { return _startForeground; }
            set { TextBox.Foreground = _startForeground = value; }
        }

        public Brush StartBorderBrush
        {
            get { return _startBorderBrush; }
            set { TextBox.BorderBrush = _startBorderBrush = value; }
        }

        public void OpenDropDown(bool value)
        {
            if (value && ShowPopup && _list.Items.Count > 0)
                IsDropDownOpen = true;
        }

        public void CloseDropDown(bool value)
        {
            IsDropDownOpen = false;
        }

        /// <summary>Lists the items of ItemsSource that start with the text.</summary>
        public void PopulateComplete(bool openDropDown)
        {
            string text = Text ?? string.Empty;
            _list.ItemsSource = ItemsSource == null
                ? null
                : ItemsSource.Cast<object>().Where(i => i != null && i.ToString().StartsWith(text, StringComparison.OrdinalIgnoreCase)).ToList();
            if (openDropDown)
                OpenDropDown(true);
            if (_list.Items.Count == 0)
                CloseDropDown(true);
        }

        /// <summary>Up and Down move in the list, Enter takes the highlighted item, Escape closes.</summary>
        public void HandleKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    _list.SelectedIndex = Math.Min(_list.SelectedIndex + 1, _list.Items.Count - 1);
                    e.Handled = true;
                    break;
                case Key.Up:
                    _list.SelectedIndex = Math.Max(_list.SelectedIndex - 1, -1);
                    e.Handled = true;
                    break;
                case Key.Enter:
                case Key.Tab:
                    Commit();
                    e.Handled = true;
                    break;
                case Key.Escape:
                    CloseDropDown(true);
                    e.Handled = true;
                    break;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (!e.Handled && IsDropDownOpen)
                HandleKeyDown(e);
        }

        private void Commit()
        {
            object item = _list.SelectedItem;
            if (item == null)
                return;
            object old = SelectedItem;
            SelectedItem = item;
            Text = item.ToString();
            CloseDropDown(true);
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                old == null ? new object[0] : new[] { old }, new[] { item }));
        }

        private void OnUserTextChanged()
        {
            if (_settingText)
                return;
            _settingText = true;
            Text = TextBox.Text;
            _settingText = false;

            var args = new PopulatingEventArgs(Text);
            Populating?.Invoke(this, args);
            if (!args.Cancel)
                PopulateComplete(true);
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (AutoCompleteBox)d;
            if (box._settingText)
                return;
            box._settingText = true;
            box.TextBox.Text = (string)e.NewValue ?? string.Empty;
            box._settingText = false;
        }
    }
}
