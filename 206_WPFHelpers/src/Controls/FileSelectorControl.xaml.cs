/*
 * A WPF user control that holds a file path in a text box and fills it from a Windows Forms
 * open-file dialog. The Path and FontSize dependency properties copy each new value into the inner
 * text box through their change callbacks. Setting Path from code and picking a file in the dialog
 * therefore both update the displayed text the same way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using SystemControls = System.Windows.Controls;

namespace WPFHelpers.Controls;

/// <summary>
/// Interaction logic for FileSelectorControl.xaml
/// </summary>
public partial class FileSelectorControl : UserControl
{
    /// <summary>
    /// Comma- or semicolon-separated list of extensions without the leading dot, used to build the
    /// dialog's filter.
    /// </summary>
    public static readonly DependencyProperty FileExtensionsProperty = DependencyProperty.Register(nameof(FileExtensions),
        typeof(string),
        typeof(FileSelectorControl));

    public string FileExtensions { get => (string)GetValue(FileExtensionsProperty); set => SetValue(FileExtensionsProperty, value); }

    /// <summary>
    /// Each change is copied to the inner text box's font size by OnFontSizePropertyChanged.
    /// </summary>
    public static readonly DependencyProperty FontSizeProperty =
            DependencyProperty.Register(nameof(FontSize), typeof(double), typeof(FileSelectorControl), new PropertyMetadata(OnFontSizePropertyChanged));
    /// <summary>
    /// A default of NaN leaves the size unset, so layout sizes the control automatically.
    /// </summary>
    public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(nameof(Width), typeof(double), typeof(FileSelectorControl), new PropertyMetadata(double.NaN));
    public static readonly DependencyProperty HeightProperty = DependencyProperty.Register(nameof(Height), typeof(double), typeof(FileSelectorControl), new PropertyMetadata(double.NaN));

    public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
    public double Height { get => (double)GetValue(HeightProperty); set => SetValue(HeightProperty, value); }
    public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }

    public static readonly DependencyProperty PathProperty = DependencyProperty.Register(nameof(Path),
        typeof(string),
        typeof(FileSelectorControl),
        new PropertyMetadata(OnPathPropertyChanged));

    public string Path { get => (string)GetValue(PathProperty); set => SetValue(PathProperty, value); }

    /// <summary>
    /// Runs on every change of Path, including the one made after a file is chosen in the dialog.
    /// </summary>
    private static void OnPathPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ((FileSelectorControl)sender).txtFilePath!.Text = (string?)e.NewValue;
    }

    private static void OnFontSizePropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        ((FileSelectorControl)sender).txtFilePath!.FontSize = (double)e.NewValue;
    }

    public FileSelectorControl()
    {
        InitializeComponent();
    }

    private void Browse_Click(object sender, RoutedEventArgs e)
    {
        // create an instance of the OpenFileDialog
        string filter = "";
        using (System.Windows.Forms.OpenFileDialog open = new())
        {
            // Split on commas first; if that gives a single piece, the list may use semicolons
            // instead, so it is split again. A lone extension such as "pem" gives one item either
            // way.
            string[]? exts = FileExtensions?.Split(',');
            if (exts?.Length == 1)
                exts = FileExtensions.Split(";");
            if (exts != null)
            {
                string[] extensionList = exts;
                // Each extension becomes a wildcard pattern, so "pem,cer" builds "*.pem;*.cer;".
                for (int i = 0; i < extensionList.Length; i++)
                {
                    string ext = extensionList[i];
                    filter += "*." + ext + ";";
                }

                // The filter takes the form label|patterns, so the example becomes "Certificate
                // (*.pem;*.cer;)|*.pem;*.cer;". When FileExtensions is null, the filter stays
                // empty.
                filter = "Certificate (" + filter + ")|" + filter;
            }

            open.Filter = filter;
            open.Title = "Select a File";

            // show the dialog and test whether the user clicked the OK button
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // set the text of the file path textbox to the file path the user selected
                Path = open.FileName;
            }
        }
    }
}
