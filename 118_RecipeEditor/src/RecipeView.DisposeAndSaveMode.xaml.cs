/*
 * Tears down the recipe view and reacts to save-mode and path input. Dispose detaches handlers
 * from the tag grid, the smart editor, the shared event helpers and the recipe document, then
 * disposes the document and drops the undo and token state. A flag makes any later call do
 * nothing. Changing the save mode swaps the path's file extension, and CheckPathTag offers to
 * create a tag when the path names one with "@" that does not exist yet.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.Controls;
using Kernel.Tag;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using WPFHelpers;
using WPFHelpers.Dialogs;

namespace RecipeEditor
{

    /// <summary>
    /// Interaction logic for RecipeView.xaml
    /// </summary>
    public partial class RecipeView : ScrollViewer, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Runs the managed cleanup, then tells the runtime not to finalize this object, since
        /// cleanup has already happened.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) {
            // A second Dispose returns here, so handlers are never removed twice and the cleared
            // fields are never touched again.
            if (disposed) return;
            if (disposing)
            {
                dgTags.SizeChanged -= tagsSizeChangedHandler;
                dgTags.BeginningEdit -= tagBeginningEditHandler;
                dgTags.CellEditEnding -= tagCellEditEndingHandler;
                dgTags.SelectedCellsChanged -= tagsSelectedCellsChangedHandler;
                dgTags.PreviewKeyDown -= tagsPreviewKeyDownHandler;
                this.PreviewMouseDown -= titleflyMouseMoveHandler;
                rtbSmartEditor.Loaded -= rtbLoad;
                rtbSmartEditor.GotFocus -= disposeHandler;

                rtbSmartEditor.ContextMenuOpening -= selectMeHandler;
                rtbSmartEditor.MouseDown -= mouseButtonHandler;
                rtbSmartEditor.MouseUp -= mouseButtonHandler;
                rtbSmartEditor.PreviewMouseDown -= mouseButtonHandler;
                rtbSmartEditor.PreviewMouseUp -= mouseButtonHandler;
                // Each unregister call passes Document.FullName along with the handler to pick
                // which subscription to remove.
                WPFHelpers.Utils.Events.UnregisterSetAnchorValueEvent(setAnchorValueHandler, Document.FullName, true);
                WPFHelpers.Utils.Events.UnregisterAnchorItemEvent(anchorItemHandler, Document.FullName, true);
                WPFHelpers.Utils.Events.UnregisterGViewEndCompoundDoHandlerEvent(EndUndo, Document.FullName, true);
                WPFHelpers.Utils.Events.UnregisterGViewBeginCompoundDoHandlerEvent(BeginUndo, Document.FullName, true);
                RcpItem.UnregisterGetItemIndex(GetItemIndex);
                if (undoHistory != null)
                {
                    undoHistory.Clear();
                    undoHistory = null;

                }
                if (undoTargets != null)
                {
                    undoTargets.Clear();
                    undoTargets = null;
                }

                if (recipeDocument != null)
                {
                    if (recipeDocument.SmartConfig != null)
                    {
                        // The view stops listening to the smart items collection and to each
                        // item's brush editor event before the document is disposed, so those
                        // sources keep no reference to the view.
                        recipeDocument.SmartConfig.SmartItems.UnregisterOnCollectionChanged(contentChangeHandler);
                        foreach (var smartItem in recipeDocument.SmartConfig.SmartItems)
                        {
                            smartItem.UnregisterBrushEditorEvent(reSetBackgroundColor);
                        }
                    }
                    recipeDocument.UnregisterOnPropertyChanging(ProcessPropertyChanging);
                    recipeDocument.UnregisterOnPropertyChanged(ProcessPropertyChanged);
                    recipeDocument.Dispose();
                    recipeDocument = null;
                }
                separatorTokens = null;
                valueTokens = null;
            }
            // The flag is set even when disposing is false, in which case nothing above ran.
            disposed = true;
        }
        private void HandleMouseButton(object sender, MouseButtonEventArgs e)
        {
            // Any mouse event routed here selects the properties for this view.
            SelectPropertiesOnClick();
        }
        private void cBoxSaveMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only type index 0 swaps extensions, and paths starting with "@" are left alone.
            if (recipeDocument.TypeIndex != 0) return;
            string extension, newExtension;
            extension = ptbPath.Text;
            if (extension.StartsWith("@")) return;
            // Index 0 selects ".rpf" and any other index selects ".xml". For example, "C:\r\a.rpf"
            // with index 1 becomes "C:\r\a.xml".
            newExtension = (cBoxSaveMode.SelectedIndex != 0) ? ".xml" : ".rpf";
            // A path with no dot keeps its text. Only the part after the last dot is replaced.
            if (!string.IsNullOrEmpty(extension) && extension.Contains("."))
            {
                ptbPath.Text = extension.Substring(0, extension.LastIndexOf(".")) + newExtension;
                // Valor gets the same swap as the displayed text, so the two stay in step.
                ptbPath.Valor = ptbPath.Valor.Substring(0, ptbPath.Valor.LastIndexOf(".")) + newExtension;
            }
        }
        private void CheckPathTag(object parameter)
        {
            string tag = ptbPath.Text;
            // Plain paths need no tag, and an "@" name that TagManager already knows needs nothing
            // either.
            if (!tag.StartsWith("@")) return;
            if (TagManager.GetITag(tag) != null) return;
            if (CustomMessageBox.Show(MockHelper.Mock.MainWindow, string.Format(StringTable.NewTag_Question, tag), StringTable.NewTag, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;

            ptbPath.Focus();
            // This strips the leading "@" so the dialog gets the bare name, e.g. "@Path1" becomes
            // "Path1".
            if (tag.StartsWith("@"))
                tag = tag.Substring(1);
            NewTag newTag = new NewTag(tag);
            // The dialog is centred on and owned by the main window only when not running under
            // unit tests.
            if (!ProjectSettingsHandler.IsUnitTest)
            {
                newTag.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                newTag.Owner = MockHelper.Mock.MainWindow;
            }
            MockHelper.Mock.notification.genericWindow = newTag;
            if (MockHelper.Mock.notification.GenericShowDialog().GetValueOrDefault())
            {
                // If the dialog is confirmed and IsValidTag returns an empty string for the name,
                // the path text is set back to black.
                if (TagManager.IsValidTag(tag, "string", false, false, false, false) == "")
                    ptbPath.TextBox.Foreground = Brushes.Black;
            }
        }
    }
}
