/*
 * Loads a recipe from a line-based plain file, and runs Save As for the document. LoadPlainFile
 * resolves the path, which may come from a tag when it starts with "@", and forces an .rpf
 * extension. It then turns each line into a RecipeItem, and it logs and returns null on any
 * failure. SaveAs opens a save dialog whose FileOk handler checks the chosen name against reserved
 * words, path syntax, the editor folder and existing documents, and cancels FileOk when a check
 * fails. Once a name is accepted, SaveAs sets saveCancel and Path, saves, and raises the rename
 * notification.
 */
using ConfigSuite;
using Editors;
using Kernel.Helpers;
using Memento;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Xml.Serialization;
using StringTable = ConfigSuite.Internationalization.StringTable;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Microsoft.Win32;
using WPFHelpers.Dialogs;
using Kernel.Tag;
using Kernel.Messages;

namespace RecipeEditor
{
	public partial class RecipeDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Returns null for an empty path, a missing file or any exception; otherwise returns a
        /// Recipe holding one item per line that ReadFromFile turned into a non-null item.
        /// </summary>
        private Recipe LoadPlainFile(string path)
        {
            StreamReader? streamReader = null;
            Stream stream = null;

            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }

                // A leading "@" marks a tag reference, and the tag's value, as a string, replaces
                // the path.
                if (path.StartsWith("@"))
                {
                    path = TagManager.GetFromFullPath(path.Substring(1), false).Value.Value.ToString();
                }

                // Slashes are converted only in buffer, so path keeps its original separators.
                string buffer = path.Replace("/", "\\");
                Recipe recipe = null;

                // Keeps only the last segment, so a dot in a folder name is not taken as an
                // extension: "C:\my.dir\mix" gives "\mix", which has no dot, so the path becomes
                // "C:\my.dir\mix.rpf".
                if (buffer.Contains("\\")) buffer = buffer.Substring(buffer.LastIndexOf("\\"));

                if (buffer.Contains('.'))
                {
                    // The check ignores case, so "mix.RPF" is kept; "a\mix.txt" becomes
                    // "a\mix.rpf", because the last dot in path lies in the last segment.
                    if (!buffer.EndsWith(".rpf", StringComparison.CurrentCultureIgnoreCase))
                        path = path.Substring(0, path.LastIndexOf('.')) + ".rpf";
                }
                else
                {
                    path = path + ".rpf";
                }

                if (!Paths.Exists(path))
                {
                    string error = string.Format(StringTable.RecipeLoad_FileNotFound, path);
                    RuntimeLogger.Log(MessageSeverity.CriticalError, RuntimeSource.System, error);

                    return null;
                }

                stream = Kernel.Helpers.Paths.GetStream(path, FileMode.Open);

                streamReader = new StreamReader(stream);

                recipe = new Recipe();

                while (!streamReader.EndOfStream) //read items
                {
                    RecipeItem item = RecipeItem.ReadFromFile(streamReader.ReadLine());

                    // Lines that parse to null are dropped without any message.
                    if (item != null) recipe.Items.Add(item);
                }

                return recipe;
            }
            catch (Exception ex)
            {
                // The log names the document, not the resolved file path.
                RuntimeLogger.Log(MessageSeverity.CriticalError, RuntimeSource.System, String.Format(StringTable.RecipeDocument_ErrorProcessingDocument, Name), ex);
                return null;
            }
            finally
            {
                // The stream is disposed on its own as well, because it can be open even when the
                // reader was never created.
                streamReader?.Close();
                streamReader?.Dispose();
                stream?.Close();
                stream?.Dispose();
            }

        }

        public override void SaveAs()
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();

                saveFileDialog.DefaultExt = "." + Editor.Extention;

                saveFileDialog.Filter = Editor.Name + " document " +
                                         "(*." + Editor.Extention + ") " +
                                         "| *." + Editor.Extention;

                saveFileDialog.FilterIndex = 0;
                // Overwrite prompting is off; the FileOk handler reports same-named documents in
                // the editor folder instead.
                saveFileDialog.OverwritePrompt = false;

                saveFileDialog.InitialDirectory = Paths.GetFolderFromPath(Path);
                saveFileDialog.FileName = Name;

                // A new dialog is built on each call, so the handler is attached once per dialog.
                saveFileDialog.FileOk += SaveFile_FileOk;

                if (saveFileDialog.ShowDialog() == true)
                {
                    saveCancel = false;

                    Path = saveFileDialog.FileName;

                    // When CannotSave is true, the method returns without saving or raising the
                    // rename, and Path keeps the new name.
                    if (CannotSave()) return;
                    else HasFile = true;

                    Save();

                    // Raised after Save, so listeners get the new Path.
                    OnRenameDocument(Path, null);
                }
                else { saveCancel = true; }
            }
            catch (PathTooLongException)
            {
                // saveCancel is left unchanged on this path.
                CustomMessageBox.Show(System.Windows.Application.Current.MainWindow, StringTable.SaveFile_PathTooLong, StringTable.SaveFile_InvalidDirectory_Caption);
            }
        }

        private void SaveFile_FileOk(object sender, CancelEventArgs e)
        {
            // Senders other than a SaveFileDialog are ignored, and the dialog closes normally.
            if (!(sender is SaveFileDialog dialog)) return;

            try
            {
                string fileName = Paths.GetNameFromPath(dialog.FileName);

                List<string> files = new List<string>();

                ReservedWords reserved = new ReservedWords();

                // Only a name that passes the reserved-word check goes on to the syntax, folder
                // and duplicate checks.
                bool validNumber = reserved.ValidNumber(fileName);

                Paths.GetDocuments(Paths.RecipePath, files, "*." + Extension);

                if (validNumber)
                {
                    // A syntax failure sets Cancel but does not return, so the folder check below
                    // still runs and may show a second message.
                    if (!Kernel.Helpers.RegularExpressions.ValidPathSintax.IsMatch(fileName))
                    {
                        CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, string.Format(StringTable.Invalid_DocumentName_Text, fileName), StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                        e.Cancel = true;
                    }

                    // The target must contain the editor's folder path followed by a backslash.
                    if (dialog.FileName.Contains(Editor.Path + "\\"))
                    {
                        using IEnumerator<string> e2 = files.GetEnumerator();

                        while (e2.MoveNext())
                        {
                            var current = e2.Current;

                            // Once Cancel is set, the remaining entries are skipped.
                            if (e.Cancel) continue;

                            // The length test filters quickly before the case-insensitive compare;
                            // "Mix" and "MIX" have equal length and match.
                            if (current.Length != fileName.Length) continue;

                            if (current.ToUpper().CompareTo(fileName.ToUpper()) == 0)
                            {
                                CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, string.Format(StringTable.Duplicate_Name, current), StringTable.Warning, MessageBoxButton.OK);

                                e.Cancel = true;

                                // Stops at the first duplicate, so only one message is shown.
                                break;
                            }
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, string.Format(StringTable.SaveFile_InvalidDirectory, Editor.Path), StringTable.SaveFile_InvalidDirectory_Caption);
                        e.Cancel = true;
                    }
                }
                else
                {
                    // Only the InvalidDigitAsInitialChar error gets a message here; any other reserved-word
                    // failure cancels without one.
                    if (reserved.Error == ReservedWordsErrors.InvalidDigitAsInitialChar)
                    {
                        CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, string.Format(StringTable.SaveFile_InvalidKeyWord, fileName), StringTable.Invalid_DocumentName, MessageBoxButton.OK, MessageBoxImage.Error);
                    }

                    e.Cancel = true;
                }
            }
            catch (PathTooLongException)
            {
                CustomMessageBox.Show(WPFHelpers.MockHelper.Mock.MainWindow, StringTable.SaveFile_PathTooLong, StringTable.SaveFile_InvalidDirectory_Caption);
                // Cancelling keeps the dialog open so the user can choose another name.
                e.Cancel = true;
            }
        }
    }
}
