/*
 * Handles the recipe view's UI events: it loads recipe text into the smart rich-text editor, opens
 * the tag picker in grid cells, snapshots recipe items for undo, and maps Shift key shortcuts to
 * anchor insertion. Property-change subscriptions go to the private propertyChangedHandlers
 * delegate, which NotifyPropertyChanged raises, for example after each editor selection change.
 * Loading draws on shared state: Settings supplies the recipe path and items, and
 * recipeDocument.SmartConfig holds the cached content and timestamp.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Messages;
using RecipeEditor.Mementos;
using WPFHelpers;
using WPFHelpers.Collections;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;

namespace RecipeEditor
{
    /// <summary>
    /// Interaction logic for RecipeView.xaml
    /// </summary>
    public partial class RecipeView : ScrollViewer, IView, INotifyPropertyChanged
    {
        #region Properties

        /// <summary>
        /// Subscriptions are kept in the private propertyChangedHandlers delegate that
        /// NotifyPropertyChanged invokes; a handler added twice runs twice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                propertyChangedHandlers += value;
            }
            remove
            {
                propertyChangedHandlers -= value;
            }
        }

        #endregion

        #region Methods

        private void PushRecipeMemento()
        {
            // The memento pairs the current Document's position in undoTargets with a clone of the
            // recipe items; if Clone returns a different type, the "as" cast gives null.
            var recipeMemento = new RecipeItemsMemento(undoTargets.IndexOf(Document), (Settings.RecipeViewItems.Clone() as PHIObservableCollectionWpf<RcpItem>));
            PushRecipeMemento(recipeMemento);
        }

        private void NotifyPropertyChanged(String info) {   
            // Raising is skipped when nothing has subscribed.
            if (propertyChangedHandlers != null)
            {
                propertyChangedHandlers(this, new PropertyChangedEventArgs(info));
            }  
        }  

        /// <summary>
        /// Handles the DataGridCell.GotFocus event for a tag picker cell, to open the drop-down list.
        /// </summary>
        /// <param name="pickerCell">The tag picker's DataGridCell. Non-null.</param>
        private void HandleTagPickerCellGotFocus(DataGridCell pickerCell, int iRowIndex = -1)
        {
            ContentPresenter presenter = null;
            string strPath;
            string strActiveView;
            bool blnEditing;
            TagPicker picker = null;

            // Selects the grid row whose item is bound to this cell; an item not found in the grid
            // gives -1, which clears the selection.
            dgTags.SelectedIndex = dgTags.Items.IndexOf((pickerCell.Content as ContentPresenter).Content as RcpItem);

            if (!pickerCell.IsSelected)
            {
                pickerCell.IsSelected = true;
            }

            pickerCell.IsEditing = true;
            presenter = pickerCell.Content as ContentPresenter;
            // Applying the template and updating layout builds the editing template's visual tree
            // now, so the TagPicker can be found immediately.
            presenter.ApplyTemplate();
            presenter.UpdateLayout();
            picker = Mock.FindVisualChild<TagPicker>(presenter);
            if (picker == null)
            {
                return;
            }

            picker.GetFocus();
            // With the default -1 the picker only receives focus; a real row index also validates
            // that row's tag name.
            if (iRowIndex == -1)
            {
                return;
            }

            strActiveView = WPFHelper.GetActiveView();
            strPath = WPFHelper.GetActiveViewPath();
            // The cell stays in edit mode only when the row's tag name fails validation against
            // the active view and its path; a valid name leaves edit mode.
            blnEditing = !picker.ValidateNameTag(RecipeItems[iRowIndex].TagName, strActiveView, strPath);
            pickerCell.IsEditing = blnEditing;
            if (blnEditing)
            {
                pickerCell.IsEditing = true;
                presenter.ApplyTemplate();                
                presenter.UpdateLayout();                
            }

            return;
        }

        #endregion

        #region EventHandlers

        private void RichTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Forcing the load rereads the file text even if its timestamp matches the cached one;
            // anchors are colored afterwards.
            LoadSmartContent(true);
            recipeDocument.ColorAnchors(false, rtbSmartEditor, null, "");
        }

        /// <summary>
        /// Loads the recipe file content into the smart editor.
        /// </summary>
        /// <param name="blnForce">if set to <c>true</c>, the file text is read even when the file has not been modified.</param>
        private void LoadSmartContent(bool blnForce = false)
        {
            string strPath;
            string extension;
            byte[] byResult;
            MemoryStream mem;
            StreamReader reader;

            strPath = Settings.RecipePath;

            // Relative paths resolve against Settings.Folder, others against the project path; for
            // example, folder "C:\Proj\Recipes\" with "a.txt" gives "C:\Proj\Recipes\a.txt".
            if (Settings.IsRelativePath)
            {
                strPath = new Uri(new Uri(Settings.Folder), strPath).LocalPath;
            }
            else
            {
                strPath = new Uri(new Uri(Paths.ProjectPath), strPath).LocalPath;
            }

            // Takes the text after the last dot, upper-cased, so "Mix.docx" gives "DOCX"; with no
            // dot the whole path is used.
            extension = strPath.Substring(strPath.LastIndexOf('.') + 1).ToUpper();

            if (extension == "DOCX" || extension == "DOC" || extension == "CHM")
            {
                Logger.Log(LogLevel.MessageSeverity.Warning, StringTable.Recipe_Path_WrongExtension);
                return;
            }

            if (File.Exists(strPath))
            {
                try
                {
                    TextRange rtbSmartEditor_artificial = new TextRange(rtbSmartEditor.Document.ContentStart, rtbSmartEditor.Document.ContentEnd);

                    // A forced load or a changed last-write time rereads the file as plain text;
                    // otherwise the cached SmartContent is loaded as XAML, keeping its formatting.
                    if (blnForce || File.GetLastWriteTime(strPath) != recipeDocument.SmartConfig.ModifiedDate)
                    {
                        reader = new StreamReader(strPath, Encoding.Default);
                        rtbSmartEditor_artificial.Text = reader.ReadToEnd();
                        reader.Close();
                        reader.Dispose();
                        reader = null;
                    }
                    else
                    {
                        mem = new MemoryStream();
                        byResult = Encoding.Default.GetBytes(recipeDocument.SmartConfig.SmartContent);

                        mem.Write(byResult, 0, byResult.Length);
                        // The stream must be rewound to the start before Load reads it.
                        mem.Seek(0, System.IO.SeekOrigin.Begin);
                        rtbSmartEditor_artificial.Load(mem, DataFormats.Xaml);
                        mem.Close();
                        mem.Dispose();
                        mem = null;
                    }

                    // Item lines are fixed only in the plain-text case, because this repeats the
                    // same test as the read above; cached XAML content skips this step.
                    if (blnForce || File.GetLastWriteTime(strPath) != recipeDocument.SmartConfig.ModifiedDate)
                    {
                        recipeDocument.FixItemsLine(rtbSmartEditor);
                    }
                }
                catch (Exception)
                {
                    // Any failure while reading or loading is logged as a critical error instead
                    // of being rethrown.
                    Logger.Log(LogLevel.MessageSeverity.CriticalError, string.Format(StringTable.RecipeView_SaveDocException, strPath));
                }
            }
            else
            {
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Recipe, StringTable.RecipeDocument_ErrorFileNotFound);
            }
        }

        private void btn_AddAnchor_Click(object sender, RoutedEventArgs e)
        {
            // Marks the click as handled so it does not route further; nothing else happens here.
            e.Handled = true;
        }

        private void btn_RemoveBackgroundColor_Click(object sender, RoutedEventArgs e)
        {
            // When the editor lacks focus and holds a selection, the selection is collapsed to its
            // start.
            if(!Mock.IsElementFocused(rtbSmartEditor) && !rtbSmartEditor.Selection.IsEmpty)
            { 
                rtbSmartEditor.Selection.Select(rtbSmartEditor.Selection.Start, rtbSmartEditor.Selection.Start);
            }

            return;
        }

        private void richTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // The anchor buttons' enabled states depend on the current selection, so bindings are
            // told to re-read all four.
            NotifyPropertyChanged("AddFirstAnchorIsEnabled");            
            NotifyPropertyChanged("AddSecondAnchorIsEnabled");
            NotifyPropertyChanged("AddThirdAnchorIsEnabled");
            NotifyPropertyChanged("ValueAnchorIsEnabled");            
        }

        #endregion

        private void btnSaveChanges_onEnter(object sender, KeyEventArgs e)
        {
            // Only keys pressed with Shift alone act; any other modifier combination is ignored.
            if (Keyboard.Modifiers != ModifierKeys.Shift)
            {
                return;
            }

            // Shift+F, S or T first sets the anchor type named by the key's letter, then inserts
            // it; Shift+V inserts with whatever type is current.
            if (e.Key == Key.F || e.Key == Key.S || e.Key == Key.T)
            {
                SetAnchorType(e.Key.ToString(), null);
                InsertAnchor(null, null);
            }
            else if (e.Key == Key.V)
            {
                InsertAnchor(null, null);
            }
        }


        public int GetItemIndex(RcpItem item)
        {
            // Gives -1 when the item is not in RecipeItems.
            return RecipeItems.IndexOf(item);
        }
    }
}
