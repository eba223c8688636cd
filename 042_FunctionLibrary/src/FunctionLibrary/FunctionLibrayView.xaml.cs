/*
 * Hosts the code view of a function library document, reacting to the document's property changes,
 * editor typing and error references so the toolbar, the error panel and the caret stay in step
 * with it. Import and Export run modal dialogs, then reload the library or write the chosen code
 * to a file. Highlight turns an error reference into a zero-based line and moves the caret there.
 * If the editor is not initialized yet, it stores the line in highlightedLine and waits for the
 * Initialized event. PropertyChanged is backed by the propertyChanged delegate field.
 */
using Editors;
using FunctionLibrary.Dialogs;
using FunctionLibrary.DockableWindows;
using ICSharpCode.AvalonEdit.Document;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WPFHelpers.Dialogs;

namespace FunctionLibrary
{
    public partial class FunctionLibraryView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        #region // Highlighting //

        /// <summary>
        /// Throws OperationCanceledException when the source has already been cancelled. A null
        /// source does nothing.
        /// </summary>
        private void CheckCancellation(CancellationTokenSource cts)
        {
            CancellationToken token = new();
            if (cts != null)
            {
                token = cts.Token;
                if (token.IsCancellationRequested)
                {
                    token.ThrowIfCancellationRequested();
                }
            }
        }

        #endregion // Highlighting //

        #region // Menu Management //

        public void Import()
        {
            // The dialog gets an owner only when this grid sits inside a grid whose parent is a
            // FunctionLibraryDock. Without an owner it keeps its default startup location.
            ImportFunctionLib ImportWindow = new();
            if (Parent is Grid G)
            {
                if (G.Parent is FunctionLibraryDock)
                {
                    ImportWindow.Owner = G.Parent as Window;
                }
            }
            if (ImportWindow.Owner is not null)
            {
                ImportWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            // Starts the dialog at the document's folder, and on success reloads the library so
            // imported functions appear.
            ImportWindow.SelectedPathNode = Document.Folder;
            ImportWindow.ShowDialog();
            if (ImportWindow.DialogResult)
            {
                CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.ImportFunctionLibrary_Success_Message, ConfigSuite.Internationalization.StringTable.ImportFunctionLibrary_Success_Message, MessageBoxButton.OK, MessageBoxImage.Information);
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, ConfigSuite.Internationalization.StringTable.ImportFunctionLibrary_Success_Message);
                ReloadFunctionLibrary();
            }
        }

        public void Export()
        {
            // The dialog is built from the document's full name, and its start position falls back
            // to CenterScreen when no owner was found.
            ExportFunctionLib ExportWindow = new(document.FullNameDocument, false);
            if (Parent is Grid G && G.Parent is FunctionLibraryDock)
            {
                ExportWindow.Owner = G.Parent as Window;
            }
            ExportWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (ExportWindow.Owner is null)
            {
                ExportWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            ExportWindow.ShowDialog();
            if (ExportWindow.DialogResult)
            {
                // Asks before overwriting an existing file, and returns without writing if the
                // user answers No.
                if (File.Exists(ExportWindow.CompleteFileName))
                {
                    MessageBoxResult Result = CustomMessageBox.Show(string.Format(ConfigSuite.Internationalization.StringTable.ExportFunctionLibrary_Replace_Message, ExportWindow.CompleteFileName), ConfigSuite.Internationalization.StringTable.ExportFunctionLibrary_Replace_Title, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (Result == MessageBoxResult.No) { return; }
                }

                // Writes "public class ", then the file name with its last three characters cut,
                // then the code from its first brace on. For example, "MyLib.cs" (8 characters)
                // gives range 0..5, "MyLib", so the output starts "public class MyLib{".
                StreamWriter SW = new(ExportWindow.CompleteFileName, false);
                SW.Write("public class " +
                         Path.GetFileName(ExportWindow.CompleteFileName)[0..(Path.GetFileName(ExportWindow.CompleteFileName).Count() - 3)] +
                         ExportWindow.CodeToExport.Substring(ExportWindow.CodeToExport.IndexOf("{"), ExportWindow.CodeToExport.Count() - ExportWindow.CodeToExport.IndexOf("{")));
                SW.Close();
                SW.Dispose();

                CustomMessageBox.Show(ConfigSuite.Internationalization.StringTable.ExportFunctionLibrary_Success_Message, ConfigSuite.Internationalization.StringTable.ExportFunctionLibrary_Success_Title, MessageBoxButton.OK, MessageBoxImage.Information);
                Kernel.Helpers.Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Info, ConfigSuite.Internationalization.StringTable.ExportFunctionLibrary_Success_Message);
            }
        }

        #endregion // Menu Management //

        private void Document_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raising IsToolbarVisible here is what updates any binding to it, because that getter
            // only reads IsSubscribed.
            if (e.PropertyName == nameof(document.IsSubscribed))
            {
                //Toggle ToolBar visibility when subscribe state changes
                OnPropertyChanged(nameof(IsToolbarVisible));
            }

            if (e.PropertyName == nameof(document.IsDirty))
            {
                // Only the change to dirty matters: the compiled unit keyed by this view's hash
                // code, if present, stops adding to the diagnostic log.
                if (document.IsDirty)
                {
                    if (FunctionLibraryManager.CompiledUnits.ContainsKey(GetHashCode()))
                        FunctionLibraryManager.CompiledUnits[GetHashCode()].AddToDiagLog = false;
                }
            }

            // Shows or hides the error panel to match the document's error flag.
            if (e.PropertyName == nameof(document.HasError))
            {
                ShowErrorPanel(document.HasError);
            }
        }

        #region // Completion Window // 
        private void textArea_TextEntering(object sender, TextCompositionEventArgs e)
        {
            // Any typed text marks the document dirty, even text that the completion list ends up
            // consuming.
            if (e.Text.Length > 0)
            {
                // Do not set e.Handled=true.
                // We still want to insert the character that was typed.
                Document.IsDirty = true;
                if (completionWindow != null)
                {
                    // Only the first typed character is tested, so a space or bracket commits the
                    // selected completion before that character is inserted.
                    if (!char.IsLetterOrDigit(e.Text[0]))
                    {
                        // Whenever a non-letter is typed while the completion window is open,
                        // insert the currently selected element.
                        completionWindow.CompletionList.RequestInsertion(e);
                    }
                }
            }
        }
        #endregion // Completion Window //

        #region // Error Management //

        #region //Sonarlint
        public void Highlight(Kernel.Messages.EditorReference reference)
        {
            try
            {
                TextDocument textDocument = textEditor.Document;
                // Only function library references are handled. Any other reference type is
                // ignored.
                Kernel.Messages.FunctionLibraryEditorReference PLCErr = reference as Kernel.Messages.FunctionLibraryEditorReference;
                if (PLCErr is null) { return; }

                int l;
                // With a signature, the signature must appear somewhere in the text, and the given
                // line number wins over searching. Without a signature, a positive line number is
                // focused directly.
                if (string.IsNullOrEmpty(PLCErr.m_sSignature) == false)
                {
                    if (textDocument.Text.IndexOf(PLCErr.m_sSignature) < 0) { return; }

                    l = -1; //Reset
                    if (PLCErr.m_iLine != -1)
                    {
                        // The reference's line number is shifted by one to index the editor's
                        // zero-based Lines collection.
                        l = PLCErr.m_iLine - 1;
                    }
                    else
                    {
                        // Splits on CRLF, CR or LF so the index matches document lines whatever
                        // the line endings. The first line containing the signature is used.
                        List<string> result = Regex.Split(textDocument.Text, "\r\n|\r|\n").Select(s => s).ToList();
                        for (int i = 0; i < result.Count; i++)
                        {
                            if (result[i].Contains(PLCErr.m_sSignature))
                            {
                                l = i;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    if (PLCErr.m_iLine > 0) { FocusHighlight(PLCErr.m_iLine - 1); }
                    return;
                }

                // A negative index goes to FocusHighlight. With m_iLine of -1 this passes -2,
                // which FocusHighlight ignores.
                if (l < 0)
                {
                    FocusHighlight(PLCErr.m_iLine - 1);
                    return;
                }

                // Indexes past the last line are dropped silently.
                if (l < textDocument.Lines.Count)
                {
                    if (textEditor.IsInitialized != true)
                    {
                        // Before initialization the line is parked in highlightedLine and applied
                        // by TextEditorInitialized.
                        textEditor.Initialized += TextEditorInitialized;
                        highlightedLine = l;
                    }
                    else
                    {
                        FocusHighlight(l);
                    }
                }
            }
            catch (Exception) { }
        }

        private void TextEditorInitialized(object sender, EventArgs e)
        {
            // Applies the line parked by Highlight, then resets it to -1, the value FocusHighlight
            // ignores.
            FocusHighlight(highlightedLine);
            highlightedLine = -1;
        }

        private void FocusHighlight(int iLine)
        {
            // Negative indexes, including the -1 marker, return without moving the caret.
            while (iLine <= -1)
            {
                return;
            }

            DocumentLine Line = textEditor.Document.Lines[iLine];
            DocumentLine line = Line;

            while (line is not null)
            {
                // Puts the caret at the start of the line, scrolls it into view, and gives the
                // editor keyboard focus. The loop body runs at most once.
                textEditor.CaretOffset = Line.Offset;
                textEditor.TextArea.Caret.BringCaretToView(); //Correct Caret and Scroll
                textEditor.Focus(); //Focus
                break;
            }
        }

        #endregion // Sonarlint
        #endregion // Error Management //

        #region // Properties //
        [HidePropertyAttribute]
        public bool IsSubscribed
        {
            // Read straight from the document, so changes reach bindings only through the
            // notification raised in Document_PropertyChanged.
            get { return document.IsSubscribed; }
        }

        /// <summary>
        /// This property indicates whether the ToolBar is visible or not
        /// </summary>
        [HidePropertyAttribute]
        public Visibility IsToolbarVisible
        {
            get
            {
                // Subscribed documents hide the toolbar and all others show it. The empty setter
                // discards any assigned value.
                if (IsSubscribed)
                    return Visibility.Collapsed;

                return Visibility.Visible;
            }
            set { }
        }
        #endregion // Properties //

        #region // INotifyPropertyChange Implementation //
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are stored in propertyChanged, which OnPropertyChanged invokes.
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        private void OnPropertyChanged(string info)
        {
            // Does nothing when no handler is attached.
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
        #endregion // INotifyPropertyChange Implementation //
    }
}
