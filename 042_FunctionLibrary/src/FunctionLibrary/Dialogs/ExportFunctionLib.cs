using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ConfigSuite.Internationalization;

using Editors;

using Kernel.Helpers;

using Microsoft.Win32;

namespace FunctionLibrary.Dialogs
{
    /// <summary>
    /// Asks where to export a user function library. The exported code is the library's source
    /// as one block ("namespace Name{ ... }"), which FunctionLibraryView.Export writes as a class
    /// that ImportFunctionLib reads back.
    /// </summary>
    public class ExportFunctionLib : Window
    {
        private const string ExportExtension = ".efl";

        private readonly TextBox fileNameBox;
        private readonly string documentFullName;
        private bool dialogResult;

        /// <param name="documentFullName">FullNameDocument of the library to export.</param>
        /// <param name="selectFunctions">Unused: the whole library is exported.</param>
        public ExportFunctionLib(string documentFullName, bool selectFunctions)
        {
            this.documentFullName = documentFullName;
            Title = StringTable.ExportFunctionLibrary_CompleteFileName_Title;
            Width = 560;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;

            fileNameBox = new TextBox { Text = Path.Combine(Paths.FunctionLibraryPath, StringTable.ExportFunctionLibrary_DefaultDocumentName + ExportExtension), Margin = new Thickness(0, 0, 4, 0) };

            Button change = new Button { Content = StringTable.ExportFunctionLibrary_ChangePath, Width = 80 };
            change.Click += ChangePath_Click;
            DockPanel pathRow = new DockPanel { Margin = new Thickness(0, 0, 0, 8) };
            DockPanel.SetDock(change, Dock.Right);
            pathRow.Children.Add(change);
            pathRow.Children.Add(fileNameBox);

            Button ok = new Button { Content = "OK", Width = 80, IsDefault = true, Margin = new Thickness(0, 0, 4, 0) };
            ok.Click += Ok_Click;
            Button cancel = new Button { Content = "Cancel", Width = 80, IsCancel = true };
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);

            StackPanel content = new StackPanel { Margin = new Thickness(8) };
            content.Children.Add(new TextBlock { Text = StringTable.ExportFunctionLibrary_SelectedFileName_Title });
            content.Children.Add(pathRow);
            content.Children.Add(buttons);
            Content = content;
        }

        /// <summary>
        /// Path and name of the file to write.
        /// </summary>
        public string CompleteFileName { get; private set; }

        /// <summary>
        /// The library's source wrapped in a block named after the library.
        /// </summary>
        public string CodeToExport { get; private set; }

        /// <summary>
        /// True when the user accepted a file name and the library was found.
        /// </summary>
        public new bool DialogResult
        {
            get { return dialogResult; }
        }

        private void ChangePath_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog
            {
                Title = StringTable.ExportFunctionLibrary_CompleteFileName_Title,
                Filter = string.Format(StringTable.ExportFunctionLibrary_DocumentExtension, ExportExtension),
                InitialDirectory = Path.GetDirectoryName(fileNameBox.Text),
                FileName = Path.GetFileName(fileNameBox.Text),
                OverwritePrompt = false
            };
            if (dialog.ShowDialog(this) == true)
            {
                fileNameBox.Text = dialog.FileName;
            }
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            FunctionLibraryDocument library = new FunctionLibraryEditor().LoadAllDocuments()
                .OfType<FunctionLibraryDocument>()
                .FirstOrDefault(doc => doc.FullNameDocument == documentFullName);
            if (library != null && !string.IsNullOrWhiteSpace(fileNameBox.Text))
            {
                CompleteFileName = fileNameBox.Text;
                CodeToExport = "namespace " + library.Name + "{\r\n" + library.SourceCode + "\r\n}";
                dialogResult = true;
            }
            Close();
        }
    }
}
