using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Editors.Controls
{
    /// <summary>
    /// A brush picker: a swatch of the selected brush that opens a dialog to choose a new one, a
    /// solid colour, and (when HasGradient / HasImage) a two-colour gradient or an image file.
    /// SelectedBrushChanged is raised on every change of SelectedBrush, also when set from code.
    /// </summary>
    public class DialogColorPicker : UserControl
    {
        public delegate void SelectedBrushChangedHandler(Brush selectedBrush);

        public static readonly DependencyProperty SelectedBrushProperty = DependencyProperty.Register("SelectedBrush", typeof(Brush), typeof(DialogColorPicker),
            new FrameworkPropertyMetadata(Brushes.White, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedBrushChanged));

        public event SelectedBrushChangedHandler SelectedBrushChanged;

        private readonly Border swatch = new Border { MinWidth = 40, MinHeight = 16, BorderBrush = Brushes.Gray, BorderThickness = new Thickness(1) };

        public DialogColorPicker()
        {
            swatch.Background = SelectedBrush;
            Button button = new Button { Content = swatch, Padding = new Thickness(2) };
            button.Click += (s, e) => ShowDialog();
            Content = button;
        }

        public Brush SelectedBrush
        {
            get => (Brush)GetValue(SelectedBrushProperty);
            set => SetValue(SelectedBrushProperty, value);
        }

        /// <summary>Whether the dialog offers the image tab.</summary>
        public bool HasImage { get; set; } = true;

        /// <summary>Whether the dialog offers the gradient tab.</summary>
        public bool HasGradient { get; set; } = true;

        private static void OnSelectedBrushChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogColorPicker picker = (DialogColorPicker)d;
            picker.swatch.Background = (Brush)e.NewValue;
            picker.SelectedBrushChanged?.Invoke((Brush)e.NewValue);
        }

        private static Color? ParseColor(string text)
        {
            try { return (Color)ColorConverter.ConvertFromString(text.Trim()); }
            catch (FormatException) { return null; }
            catch (NotSupportedException) { return null; }
        }

        private static TextBox ColorBox(string text, string label, Panel panel)
        {
            panel.Children.Add(new TextBlock { Text = label, Margin = new Thickness(0, 4, 0, 0) });
            TextBox box = new TextBox { Text = text };
            panel.Children.Add(box);
            return box;
        }

        /// <summary>Opens the dialog; OK sets SelectedBrush to the brush of the open tab.</summary>
        public void ShowDialog()
        {
            Color current = (SelectedBrush as SolidColorBrush)?.Color ?? Colors.White;
            TabControl tabs = new TabControl();

            StackPanel solid = new StackPanel { Margin = new Thickness(6) };
            ListBox named = new ListBox { Height = 160 };
            foreach (PropertyInfo property in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
                named.Items.Add(property.Name);
            solid.Children.Add(named);
            TextBox colorText = ColorBox(current.ToString(), "#AARRGGBB", solid);
            named.SelectionChanged += (s, e) => colorText.Text = ((Color)ColorConverter.ConvertFromString((string)named.SelectedItem)).ToString();
            tabs.Items.Add(new TabItem { Header = "Color", Content = solid });

            StackPanel gradient = new StackPanel { Margin = new Thickness(6) };
            GradientStopCollection stops = (SelectedBrush as LinearGradientBrush)?.GradientStops;
            TextBox startText = ColorBox(stops != null && stops.Count > 0 ? stops[0].Color.ToString() : current.ToString(), "Start", gradient);
            TextBox endText = ColorBox(stops != null && stops.Count > 0 ? stops.Last().Color.ToString() : Colors.Black.ToString(), "End", gradient);
            TabItem gradientTab = new TabItem { Header = "Gradient", Content = gradient };
            if (HasGradient)
                tabs.Items.Add(gradientTab);

            StackPanel image = new StackPanel { Margin = new Thickness(6) };
            TextBox imageText = ColorBox(((SelectedBrush as ImageBrush)?.ImageSource as BitmapImage)?.UriSource?.ToString() ?? "", "File", image);
            Button browse = new Button { Content = "...", HorizontalAlignment = HorizontalAlignment.Right, MinWidth = 30 };
            browse.Click += (s, e) =>
            {
                Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp;*.gif|*.*|*.*" };
                if (dialog.ShowDialog() == true)
                    imageText.Text = dialog.FileName;
            };
            image.Children.Add(browse);
            TabItem imageTab = new TabItem { Header = "Image", Content = image };
            if (HasImage)
                tabs.Items.Add(imageTab);

            if (SelectedBrush is LinearGradientBrush && HasGradient)
                tabs.SelectedItem = gradientTab;
            else if (SelectedBrush is ImageBrush && HasImage)
                tabs.SelectedItem = imageTab;
            else
                tabs.SelectedIndex = 0;

            Window window = new Window { Title = "Color", Width = 300, Height = 330, WindowStartupLocation = WindowStartupLocation.CenterOwner, ResizeMode = ResizeMode.NoResize, Owner = Window.GetWindow(this) };
            Button ok = new Button { Content = "OK", IsDefault = true, MinWidth = 70, Margin = new Thickness(4) };
            Button cancel = new Button { Content = "Cancel", IsCancel = true, MinWidth = 70, Margin = new Thickness(4) };
            ok.Click += (s, e) => window.DialogResult = true;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            DockPanel root = new DockPanel();
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(buttons);
            root.Children.Add(tabs);
            window.Content = root;

            if (window.ShowDialog() != true)
                return;

            if (tabs.SelectedItem == gradientTab)
            {
                Color? start = ParseColor(startText.Text), end = ParseColor(endText.Text);
                if (start.HasValue && end.HasValue)
                    SelectedBrush = new LinearGradientBrush(start.Value, end.Value, 90);
            }
            else if (tabs.SelectedItem == imageTab)
            {
                if (Uri.TryCreate(imageText.Text, UriKind.Absolute, out Uri uri))
                    SelectedBrush = new ImageBrush(new BitmapImage(uri));
            }
            else
            {
                Color? color = ParseColor(colorText.Text);
                if (color.HasValue)
                    SelectedBrush = new SolidColorBrush(color.Value);
            }
        }
    }
}
