/*
 * Manages the history-item list behind the history view. It adds items seeded from the document's
 * default item, exports the document's items to a separator-delimited file, strips path prefixes
 * from names, and decides whether a save or save-as may go ahead. InsertHistory and TrackItem both
 * attach the same property-changing and property-changed handlers to each item they add, so later
 * edits to those items reach the view. InsertHistory also marks the document dirty and pushes a
 * memento onto the undo history once the item is in the collection. CanSave and CanSaveAs report a
 * blocking condition with a warning box and a log entry, then return false.
 */
namespace HistoryEditor {
    using System;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using ConfigSuite.Internationalization;
    using ConfigSuite.ProjectSettings;
    using Kernel.Helpers;
    using Kernel.Messages;
    using Memento;
    using Microsoft.Win32;
    using WPFHelpers.Controls;
    using WPFHelpers.Dialogs;

    /// <summary>
    /// Interaction logic for HistoryView.xaml.
    /// </summary>
    public partial class HistoryView {
        #region Methods

        #region Private

        /// <summary>
        /// Inserts a new HistoryItem in the Database.
        /// </summary>
        private void InsertHistory() {
            HistoryItem item;

            // Creates the backing collection on first insert, so an editor that has no items yet
            // can still receive one.
            if (this.historyItems == null) {
                this.historyItems = new ObservableCollection<HistoryItem>();
            }

            item = new HistoryItem {
                IsNew = true
            };

            // Each setting below is copied from the document's default item, so a new row starts
            // with the document's defaults; SaveToDisk is the exception and always starts true.
            item.NeverDeleteHistory = this.Document.DefaultItem.NeverDeleteHistory;

            item.SaveToDisk = true;

            item.DaysToKeep = this.Document.DefaultItem.DaysToKeep;

            item.IsOnTagChanged = this.Document.DefaultItem.IsOnTagChanged;

            item.IsTimeFrequency = this.Document.DefaultItem.IsTimeFrequency;

            item.IsTrigger = this.Document.DefaultItem.IsTrigger;

            item.SaveTrigger = this.Document.DefaultItem.SaveTrigger;

            item.TimeFrequency = this.Document.DefaultItem.TimeFrequency;

            item.HistoryType = this.Document.DefaultItem.HistoryType;

            item.DatabaseConnection = this.Document.DefaultItem.DatabaseConnection;

            // The item is added and the document marked dirty before the memento is recorded, so
            // the memento refers to an item already in the collection.
            this.HistoryItems.Add(item);
            this.Document.IsDirty = true;

            // The memento carries the grid's position in itemList together with the new item.
            this.undoHistory.Do(
                    new HistoryMementos.RemoveItemMemento(
                        this.itemList.IndexOf(this.dgHistoryItems),
                        item));

            // Handlers are attached only after every default has been assigned, so the assignments
            // above raise no change notifications into the view.
            item.RegisterOnPropertyChanged(
                (OnDocumentPropertyChanged));
            item.RegisterOnPropertyChanging(
                (OnItemPropertyChanging));
        }

        /// <summary>
        /// Adds a HistoryItem to the collection and tracks its changes.
        /// </summary>
        /// <param name="item">HistoryItem.</param>
        /// <param name="isNew">bool.</param>
        private void TrackItem(HistoryItem item, bool isNew) {
            // Adds through the backing field, so the caller must make sure historyItems is not
            // null; unlike InsertHistory, this neither marks the document dirty nor records an
            // undo step.
            this.historyItems.Add(item);

            item.IsNew = isNew;

            item.RegisterOnPropertyChanged(
                (OnDocumentPropertyChanged));
            item.RegisterOnPropertyChanging(
                (OnItemPropertyChanging));
        }

        #region Export

        /// <summary>
        /// Exports HistoryItems to CSV file.
        /// </summary>
        private void ExportHistory () {
            try {
                // The separator from project settings goes between every field in both header
                // lines and in every row; for example, with ";" a row reads Tag1;False;True;30;...
                // and so on.
                string separator = ProjectSettingsHandler.ExportSeparator;

                SaveFileDialog saveFileDialog = new SaveFileDialog();

                // No format arguments are passed, so this only returns the localized filter text
                // with a *.csv pattern appended after the bar.
                saveFileDialog.Filter = string.Format(
                    StringTable.ImportExport_BrowseFilter + @"|*.csv");

                saveFileDialog.InitialDirectory = Paths.HistoryPath;

                // ShowDialog returns a nullable bool, and only an explicit true starts the export;
                // cancelling the dialog writes nothing.
                if (saveFileDialog.ShowDialog() == true) {
                    // FileMode.Create overwrites any existing file with the chosen name.
                    StreamWriter writer = new StreamWriter(
                        new FileStream(
                        saveFileDialog.FileName,
                        FileMode.Create,
                        FileAccess.Write));

                   // The first line holds a label and the suite version, joined by the separator,
                   // and comes before the column header line.
                   writer.WriteLine(
                       @"Quamelin Valrovo version" +
                       separator +
                       ConfigSuite.Configuration.Version.PhiSuiteVersion);

                    // The header names 18 columns in the same order as the 18 values written for
                    // each item below; a change to one list must be mirrored in the other.
                    writer.WriteLine(
                            @"TagName" + separator + 
                            @"NeverDeleteHistory" + separator +
                            @"SaveToDisk" + separator +
                            @"DaysToKeep" + separator +
                            @"IsOnTagChanged" + separator +
                            @"IsTimeFrequency" + separator +
                            @"IsTrigger" + separator +
                            @"TagChangeDeadBand" + separator + 
                            @"SaveTrigger" + separator +
                            @"TimeFrequency" + separator + 
                           @"EnableSave" + separator +
                           @"Type" + separator + 
                           @"Connection Item" + separator +
                           @"Timespan Formatted Type" + separator +
                           @"Timespan Format" + separator +
                           @"Table Type" + separator +
                           @"Table Name" + separator + 
                           @"Store Quality");

                   // Rows come from document.Items, not from the view's historyItems collection,
                   // so the export reflects the document's own list.
                   foreach (HistoryItem i in this.document.Items) {
                       // Values are joined using their default string forms, so booleans appear as
                       // True or False; the trigger, enable, table type, table name and store
                       // quality columns take document-level values and repeat the same value on
                       // every row.
                       writer.WriteLine(
                            i.TagName + separator +
                            i.NeverDeleteHistory + separator +
                            i.SaveToDisk + separator +
                            i.DaysToKeep + separator +
                            i.IsOnTagChanged + separator +
                            i.IsTimeFrequency + separator +
                            i.IsTrigger + separator +
                            i.TagChangeDeadBand + separator +
                            this.document.Trigger + separator +
                            i.TimeFrequency + separator +
                            this.document.Enable + separator +
                            i.HistoryType + separator +
                            i.DatabaseConnection + separator +
                            i.TsFormatTypeIndex + separator +
                            i.TsFormatIndex + separator +
                            this.document.TableType + separator +
                            this.document.TableName + separator +
                            this.document.StoreQuality);
                    }

                   writer.Close();
                }
            } catch (Exception exception) {
                // Any failure, from opening the file to writing a row, lands here and is recorded
                // as an Info log entry with the exception message and the document name; no dialog
                // is shown.
                MessageData message = new MessageData(
                    string.Format(
                    StringTable.Export_Message,
                    exception.Message),
                      this.Document.Name,
                      exception);

                Logger.Log(LogLevel.MessageSeverity.Info, message);
            }
        }

        #endregion

        #region Path

        /// <summary>
        /// Verifies if the name contains a '/' character; if it does,
        /// it returns only the part after the last '/'. If not, the name
        /// is returned as it is.
        /// </summary>
        /// <param name="c">Name.</param>
        /// <returns>Name without the part up to the last '/'.</returns>
        private static string GetNameAfterSlash(object c) {
            // Casts c to string, so a non-string argument throws InvalidCastException. For
            // "Area/Line/Tag1" the split gives three parts and Last returns "Tag1"; "Tag1" is
            // returned unchanged, and "Area/" yields an empty string.
            if (((string)c).Contains('/')) {
                return ((string)c).Split('/').Last();
            } else {
                return (string)c;
            }
        }
        #endregion

        #region CanSave
        /// <summary>
        /// Checks if Configuration can be saved.
        /// Warns and logs when there is a duplicated table name,
        /// duplicated tags or entries with the same name in <see cref="Document"/>.
        /// </summary>
        /// <returns>True if all good.</returns>
        public bool CanSave() {
            // A null or empty list can always be saved. Otherwise the checks run in a fixed order,
            // and only the first condition that holds is shown and logged before returning false.
            if (this.historyItems == null || this.historyItems.Count == 0) {
                return true;
            } else if (this.HasDuplicateDocument) {
                CustomMessageBox.Show(
                    StringTable.HistoryView_DuplicatedTableName,
                    StringTable.Warning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

                Logger
                    .Log(LogLevel.MessageSeverity.Info,
                    new MessageData(
                    StringTable.HistoryView_DuplicatedTags,
                    this.Document.FullNameDocument,
                    this.Document.GetEditorReference()));
                return false;
            } else if (this.IsDirty) {
                CustomMessageBox.Show(
                    StringTable.HistoryView_DuplicatedTags,
                    StringTable.Warning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

                Logger
                    .Log(LogLevel.MessageSeverity.Info,
                    new MessageData(
                    StringTable.HistoryView_DuplicatedTags,
                    this.Document.FullNameDocument,
                    this.Document.GetEditorReference()));
                return false;
            } else if (this.HasMatchingTags) {
                // The same-name check runs only after the duplicate-document and dirty checks have
                // both passed.
                CustomMessageBox.Show(
                    StringTable.Hist_Error_SameName,
                    StringTable.Warning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

                Logger
                    .Log(LogLevel.MessageSeverity.Info,
                    new MessageData(
                    StringTable.Hist_Error_SameName,
                    this.Document.FullNameDocument,
                    this.Document.GetEditorReference()));
                return false;
            } else {
                return true;
            }
        }

        /// <summary>
        /// Checks if <see cref="Document"/> can be saved as another file.
        /// </summary>
        /// <returns>True or false.</returns>
        public bool CanSaveAs() {
            // A null list allows save-as, as does an empty one; any non-empty list blocks it with
            // a warning box and a log entry.
            if (this.historyItems == null) {
                return true;
            } else if (this.historyItems.Count > 0) {
                CustomMessageBox.Show(
                    StringTable.Hist_Error_SameName,
                    StringTable.Warning,
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

                Logger
                    .Log(LogLevel.MessageSeverity.Info,
                    new MessageData(
                    StringTable.HistoryView_SaveAs_Error,
                    this.Document.FullNameDocument,
                    this.Document.GetEditorReference()));
                return false;
            } else {
                return true;
            } 
        }
        #endregion

        #endregion

        #endregion
    }
}
