/*
 * Imports tag names from a CSV file into the recipe grid, checks smart recipes for repeated tags,
 * and steps the recipe back through its undo history. The import reads the file row by row: a
 * version row that gates the rest, one skipped row, a header row that sets the recipe path, type,
 * save mode and trigger tags, then one tag name per row. New tags fill a row with no tag name or
 * are appended, and only one memento is pushed per import, just before the first change. Undo
 * picks the memento to select before undoing, because the history's top moves once Undo runs.
 */
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Editors.Controls;
using Kernel.Helpers;
using Kernel.Messages;
using Memento;
using RecipeEditor.Mementos;
using RecipeEditor.Objects.Properties;
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;

namespace RecipeEditor
{
    /// <summary>
    /// Interaction logic for RecipeView.xaml
    /// </summary>
    public partial class RecipeView : ScrollViewer, IView, INotifyPropertyChanged
    {
        #region Import/Export Interface

        private void ImportRecipe()
        {
            try
            {
                // Only the first character of the configured separator is used to split the
                // version and header rows.
                string separator = ProjectSettingsHandler.ExportSeparator;
                Microsoft.Win32.OpenFileDialog ofDlg = new Microsoft.Win32.OpenFileDialog();

                // The localized description is joined to a "*.csv" pattern, so the dialog offers
                // CSV files only.
                ofDlg.Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv");
                ofDlg.InitialDirectory = Paths.RecipePath;

                if (ofDlg.ShowDialog() == true)
                {
                    StreamReader filestream = new StreamReader(new FileStream(ofDlg.FileName, FileMode.Open, FileAccess.Read));
                    // Despite its name, fileName holds the current row; null marks the end of the
                    // file, and is also forced when the version is rejected so the loop ends.
                    string fileName = filestream.ReadLine();

                    // modified decides the outcome after the loop: mark the document dirty, or log
                    // a warning. lineIndex counts header rows only and stays at 3 afterwards, so
                    // tag rows never reach the header branches.
                    bool modified = false;
                    int lineIndex = 0;
                    string fileError = "";

                    while (fileName != null)
                    {
                        if (lineIndex == 0)
                        {
                            //First line holds the version of the exported file
                            StringLine versionLine = new StringLine(fileName, separator[0]);
                            // Element 1 of the version row is checked; on rejection modified stays
                            // false, so the warning carries the version suffix.
                            if (!new ConfigSuite.Configuration.Version().CanImportFile(versionLine.GetElement(1)))
                            {
                                fileName = null;
                                fileError = ". " + StringTable.ImportFailed_Version;
                                continue;
                            }

                            // Row 1 is read and discarded, landing on row 2, and lineIndex jumps
                            // by two to match.
                            fileName = filestream.ReadLine();
                            fileName = filestream.ReadLine();
                            lineIndex += 2;
                            continue;
                        }

                        if (lineIndex == 2)
                        {
                            // Recipe type and save properties variable must be updated.
                            StringLine header = new StringLine(fileName, ProjectSettingsHandler.ExportSeparator[0]);
                            recipeDocument.RecipePath = header.GetElement(0).ToString();
                            cbType.SelectedItem = header.GetElement(1).ToString();
                            string saveModeText = header.GetElement(2).ToString();
                            // Save mode is matched by the displayed content text; with no match
                            // the current selection is kept.
                            System.Windows.Controls.ContentControl saveModeItem = cBoxSaveMode.Items.OfType<System.Windows.Controls.ContentControl>().FirstOrDefault(i => i.Content != null && i.Content.ToString() == saveModeText);
                            if (saveModeItem != null)
                            {
                                cBoxSaveMode.SelectedItem = saveModeItem;
                            }
                            tpTriggerSave.NameTag = header.GetElement(3).ToString();
                            tpTriggerLoad.NameTag = header.GetElement(4).ToString();

                            fileName = filestream.ReadLine();
                            lineIndex++;
                            continue;
                        }

                        // The column heading row is skipped without changing lineIndex.
                        if (fileName == "Tag Name")
                        {
                            fileName = filestream.ReadLine();
                            continue;
                        }

                        //Tag already in the recipe, go on with the next line
                        if (RecipeItems.FirstOrDefault(n => n.TagName == fileName) != null)
                        {
                            fileName = filestream.ReadLine();
                            continue;
                        }

                        // PushRecipeMemento runs once, just before the first tag that is actually
                        // new. A file whose tags all exist already leaves the recipe untouched.
                        if (!modified)
                        {
                            PushRecipeMemento();
                        }

                        // A row without a tag name is reused before a new row is added, such as
                        // the empty RcpItem appended after each successful import.
                        RcpItem emptyItem = RecipeItems.FirstOrDefault(i => i.TagName == null);
                        if (emptyItem != null)
                        {
                            emptyItem.TagName = fileName;
                        }
                        else
                        {
                            RcpItem newItem = new RcpItem(fileName);
                            RecipeItems.Add(newItem);
                        }

                        modified = true;
                        // The error check looks at the last grid row; for example with three rows
                        // it checks index 2, whichever row was just filled.
                        int recIndex = RecipeItems.Count - 1;

                        // GetCell can return null, in which case the focus handling is skipped.
                        if (RecipeItems[recIndex].hasError)
                        {
                            DataGridCell dgCellErr = Mock.GetCell(dgTags, recIndex, 0);

                            if (dgCellErr != null)
                            {
                                HandleTagPickerCellGotFocus(dgCellErr, recIndex);
                            }

                            // The reader only advances here; on the other path the same name stays
                            // current, and on the next pass the existing-tag check is what reads
                            // on.
                            fileName = filestream.ReadLine();
                        }
                    }

                    filestream.Close();

                    if (modified)
                    {
                        // A fresh empty row is appended for further entry, and the dirty flag
                        // marks the document as changed.
                        RecipeItems.Add(new RcpItem());
                        Document.IsDirty = true;
                    }
                    else
                    {
                        // The part after the last backslash is the bare file name, e.g.
                        // "C:\Recipes\a.csv" gives "a.csv".
                        string[] splitFileName = ofDlg.FileName.Split('\\');
                        string filePath = splitFileName.Last();
                        //The message must mention the file name from where the recipe was imported.
                        MessageData msgData = new MessageData(string.Format(StringTable.Recipe_ImportFail, filePath) + fileError, Document.Name, null, Document.Path);
                        Logger.Log(LogLevel.MessageSeverity.Warning, msgData);
                    }
                }
            }
            // Catches error that may stop all operations, like lack of permits to a certain path.
            catch (System.Exception ex)
            {
                // Failures at any step, including opening the file, end up as a warning that
                // carries the exception.
                MessageData msgData = new MessageData(string.Format(StringTable.Import_ErrorMessage, ex.Message), Document.Name, ex);
                Logger.Log(LogLevel.MessageSeverity.Warning, msgData);
            }
        }

        #endregion Import Interface

        #region Save Operation Routines

        /// <summary>
        /// Returns true when no problem is found and false otherwise; only recipes whose TypeIndex
        /// is 1 are checked.
        /// </summary>
        private bool recipeErrors()
        {
            // Update dictionary IsUnique properties output.

            // Looks for recipe item with the same name in the recipe list.
            if (recipeDocument.TypeIndex == 1)
            {
                foreach (var item in recipeDocument.SmartConfig.SmartItems)
                {
                    // Example: tags A, B, A; at the first A the count is 2, so both A items get
                    // IsUnique false and B is untouched.
                    if (recipeDocument.SmartConfig.SmartItems.Count(i => i.Tag == item.Tag) > 1)
                    {
                        foreach (var sameTagItem in recipeDocument.SmartConfig.SmartItems.Where(i => i.Tag == item.Tag).ToList())
                        {
                            sameTagItem.IsUnique = false;
                        }

                        Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(StringTable.Recipe_Error_SameName, recipeDocument.Name));
                        // Returning at the first repeated tag means other repeated groups are not
                        // flagged in this call.
                        return false;
                    }
                }
            }
            return true;
        }

        #endregion Save Operation Routines

        #region Undo Redo Operation

        /// <summary>
        /// Both counts are read straight from undoHistory.
        /// </summary>
        public int UndoCount
        {
            get { return undoHistory.UndoCount; }
        }

        public int RedoCount
        {
            get { return undoHistory.RedoCount; }
        }

        public void Undo()
        {
            if (undoHistory.CanUndo)
            {
                // The memento is read before Undo, since Undo moves the history's top.
                IMemento<ArrayList> memento = undoHistory.PeekUndo();

                // For a non-empty compound, its first inner memento stands in for selection; an
                // empty compound is kept as is.
                if (memento is RecipeCompoundMemento<ArrayList>)
                {
                    if(((RecipeCompoundMemento<ArrayList>)memento).Size > 0)
                    {
                        memento = ((RecipeCompoundMemento<ArrayList>)memento).PeekAt(0);
                    }
                }

                undoHistory.Undo();
                undoHistory.ClearIsDirty(recipeDocument);
                // The as cast yields null for any memento that is not a RecipeMemento, including
                // an empty compound.
                SelectMementoItem(memento as RecipeMemento);
            }
            else
            {
                return;
            }
        }

        #endregion Undo Redo Operation
    }
}
