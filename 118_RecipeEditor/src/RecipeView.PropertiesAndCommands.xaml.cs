/*
 * Provides the recipe view's bindable state and runs its menu commands. Two enablement flags come
 * from the first matching smart items in Settings, the item list is the Settings collection
 * itself, and the selected tag and its copy raise change notifications when set. Save, SaveAll and
 * SaveAs run only when recipeErrors passes. They then call UpdateData, which stores the rich-text
 * editor's XAML in the recipe document, before the document is written and savedHandlers is
 * raised. ExportRecipe writes a separator-delimited file through a save dialog, and Undo, Redo and
 * ImportRecipe are passed on to their methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using ConfigSuite;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Microsoft.Win32;
using RecipeEditor.Mementos;
using RecipeEditor.Objects;
using RecipeEditor.Objects.Properties;
using Application = System.Windows.Application;
using Clipboard = System.Windows.Clipboard;
using ComboBox = System.Windows.Controls.ComboBox;
using DataObject = System.Windows.DataObject;
using DataGrid = System.Windows.Controls.DataGrid;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using MessageBox = System.Windows.MessageBox;
using SelectionChangedEventArgs = System.Windows.Controls.SelectionChangedEventArgs;
using System.Windows.Documents;

namespace RecipeEditor
{
    /// <summary>
    /// Interaction logic for RecipeView.xaml
    /// </summary>
    public partial class RecipeView : IView {

        #region Properties
        /// <summary>
        /// gibt zurück ob das Feld zum Eingeben eines dritten Ankers aktiv sein soll
        /// </summary>
        public Boolean AddThirdAnchorIsEnabled
        {
            get
            {
                // Only the first smart item of type ADS_BOOL_TAG is checked, so later items of
                // that type are ignored.
                SmartItem sarg = Settings.SmartConfig.SmartItems.FirstOrDefault(x => x.Type == "ADS_BOOL_TAG");
                // The field is enabled when that item's anchor at index 1 holds non-empty text. It
                // stays disabled when no such item exists.
                if (sarg != null)
                    if (!string.IsNullOrEmpty(sarg.Anchors[1].Anchor))
                        return true;
                return false;
            }
        }
        /// <summary>
        /// gibt zurück ob das Feld zum Eingeben des ValueAnchor aktiviert sein soll
        /// </summary>
        public Boolean ValueAnchorIsEnabled
        {
            get
            {
                // Only the presence of some BOOL_ARRAY item matters, not its contents.
                if (Settings.SmartConfig.SmartItems.FirstOrDefault(x => x.Type == "BOOL_ARRAY") != null)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Gibt die IEnumerable der Rezeptitems zurück für das Databinding
        /// </summary>
        public ObservableCollection<RcpItem> RecipeItems
        {
            get
            {
                // Returns the Settings instance itself, so bindings see items added to or removed
                // from Settings.RecipeViewItems.
                return Settings.RecipeViewItems;
            }
        }

        /// <summary>
        /// gibt zurück oder setzt das selectete Item
        /// </summary>
        public RcpItem SelectedTag
        {
            get { return selectedTag; }
            set
            {
                selectedTag = value;
                // The literal must match the property name for bindings to refresh. The event is
                // raised even when the same value is assigned again.
                NotifyPropertyChanged("SelectedTag");
            }
        }

        /// <summary>
        /// gibt zurück oder setzt die Kopie des selecteten Items
        /// </summary>
        public RcpItem SelectedTagCopy
        {
            get { return selectedTagCopy; }
            set
            {                
                selectedTagCopy = value;
                NotifyPropertyChanged("SelectedTagCopy");
            }
        }
        #endregion

        /// <summary>
        /// überträgt alle Daten auf das RecipeDokument sodass dieses gespeichert werden kann
        /// </summary>
        public void UpdateData()
        {
            // Takes keyboard focus away from whichever control held it before the editor content
            // is gathered.
            Keyboard.Focus(this);

            string path = this.recipeDocument.RecipePath;
            if (this.recipeDocument.IsRelativePath)
            {
                // A relative recipe path is resolved against the document's Folder, and only the
                // resolved path is used for the checks below.
                path = Paths.GetPathAbsolutFromProjectPath(this.recipeDocument.RecipePath, this.recipeDocument.Folder);
            }

            MemoryStream ms=null;

            // With no path, the method returns before the editor content is copied, so
            // SmartContent keeps its previous value.
            if (string.IsNullOrEmpty(path)) return;

            // Records the existing file's last write time, which is taken before this save writes
            // the file. If the file does not exist, ModifiedDate is left unchanged.
            if (Paths.Exists(path))
                this.recipeDocument.SmartConfig.ModifiedDate = File.GetLastWriteTime(path);

            TextRange range = new TextRange(rtbSmartEditor.Document.ContentStart, rtbSmartEditor.Document.ContentEnd);
            ms = new MemoryStream();
            // Serializes the whole editor document, from ContentStart to ContentEnd, as XAML into
            // the stream.
            range.Save(ms, DataFormats.Xaml);

            this.recipeDocument.SmartConfig.SmartContent = Encoding.Default.GetString(ms.ToArray());
            ms.Close();
            ms.Dispose();
        }

        /// <summary>
        /// führt einen Menübefehl aus
        /// </summary>
        /// <param name="cmd">der auszuführende Befehl</param>
        public void MenuCommand(string cmd)
        {
            // Commands are matched by exact, case-sensitive string, and an unknown command does
            // nothing.
            if(cmd == "Save")
            {
                // The recipe is saved only when recipeErrors passes; otherwise the command does
                // nothing.
                if (this.recipeErrors())
                {
                    // Must run before Save so that the document holds the current editor content
                    // when it is written.
                    this.UpdateData();
                    this.Document.Save();
                    if (this.savedHandlers != null)
                        this.savedHandlers(this, new EventArgs());
                    // History is cleared only after a save that passed the error check, so undo
                    // cannot step back past saved state.
                    this.undoHistory.Clear();
                }
                return;
            }
            // Behaves the same as Save for this view.
            if(cmd == "SaveAll")
            {
                if (this.recipeErrors())
                {
                    this.UpdateData();
                    this.Document.Save();
                    if (this.savedHandlers != null)
                        this.savedHandlers(this, new EventArgs());
                    this.undoHistory.Clear();
                }
                return;
            }
            if(cmd == "ExportRecipe")
            {
                this.ExportRowsInFile();
                return;
            }
            if(cmd == "Undo")
            {
                this.Undo();
                return;
            }
            if(cmd == "Redo")
            {
                this.Redo();
                return;
            }
            if(cmd == "SaveAs")
            {
                if (this.recipeErrors())
                {
                    this.UpdateData();
                    // Unlike Save, SaveAs keeps the undo history.
                    this.Document.SaveAs();
                    if (this.savedHandlers != null)
                        this.savedHandlers(this, new EventArgs());
                }
                return;
            }
            if(cmd == "ImportRecipe")
            {
                this.ImportRecipe();
                return;
            }
        }

        /// <summary>
        /// exportiert die Rezepteinstellungen und Tagnamen in eine CSV-Datei
        /// </summary>
        private void ExportRowsInFile()
        {
            // The separator is placed between every field of the header and value rows.
            var parsFile = ProjectSettingsHandler.ExportSeparator;
            StreamWriter streamWriter = null;
            try
            {
                var sfd = new SaveFileDialog();

                sfd.InitialDirectory = Paths.RecipePath;
                sfd.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");

                Nullable<bool> result = sfd.ShowDialog();
                // Cancelling or closing the dialog yields false or null and ends the export
                // without creating a file.
                if (result != true)
                    return;

                // FileMode.Create overwrites an existing file with the chosen name.
                streamWriter = new StreamWriter(new FileStream(sfd.FileName, FileMode.Create, FileAccess.Write));

                #region SAACE10
                streamWriter.WriteLine("Quamelin Valrovo version" + parsFile + ConfigSuite.Configuration.Version.PhiSuiteVersion);

                // With separator ";", this header row reads Recipe Path;Type;Recipe Save
                // Mode;Trigger Save;Trigger Load.
                streamWriter.WriteLine("Recipe Path" + parsFile
                                                     + "Type" + parsFile
                                                     + "Recipe Save Mode" + parsFile
                                                     + "Trigger Save" + parsFile
                                                     + "Trigger Load");

                // The save mode is written as the Content of the selected combo box item. The
                // trailing "\r\n" together with WriteLine leaves a blank line before the tag list.
                streamWriter.WriteLine(recipeDocument.RecipePath + parsFile
                                                     + cbType.SelectedItem + parsFile
                                                     + ((ContentControl)cBoxSaveMode.SelectedItem).Content + parsFile
                                                     + tpTriggerSave.NameTag + parsFile
                                                     + tpTriggerLoad.NameTag + "\r\n");
                #endregion

                streamWriter.WriteLine("Tag Name");
                foreach (RcpItem ri in RecipeItems)
                {
                    // Writes one tag name per line and skips items whose TagName is null or empty.
                    if (!String.IsNullOrEmpty(ri.TagName))
                        streamWriter.WriteLine(ri.TagName);
                }

                streamWriter.Close();
            }
            catch (Exception ex)
            {
                // Any exception from the dialog, opening the file or writing is logged as an error
                // under the document's name and is not rethrown.
                var message = new MessageData(string.Format(StringTable.Import_ErrorMessage, ex.Message), Document.Name, ex);
                Logger.Log(LogLevel.MessageSeverity.Error, message);
            }
        }
    }
}
