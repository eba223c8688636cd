using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ConfigSuite.Configuration;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Dialog = Microsoft.Win32.SaveFileDialog;

namespace TagsGroupEditor
{
    /// <summary>
    /// A User control to create and edit Groups of tags
    /// </summary>
    public partial class TagsGroupView
    {
        /// <summary>
        /// When a paste operation is performed, insert the values on the grid
        /// </summary>
        private void InsertValue(int e, int i, string n)
        {
            //Only existing tags are filled
            if (e >= 0)
            {
                // Rows past the end of GroupTags are ignored, so a paste never adds tags.
                if (GroupTags.Count <= e)
                    return;
                //Get the current item
                var tag = GroupTags[e];
                // Only column 0 (the tag name) is written. Values aimed at other columns still use
                // up a position but change nothing.
                if (i == 0)
                    tag.TagName = n;
            }
        }
        
        /// <summary>
        /// Insert a group of values to the grid 
        /// </summary>
        private void Insertion(int indexOfEdit, int indexOfColumn, string clipboardText)
        {
            //Split the clipboard text by tabs and insert each value
            foreach (var pitem in clipboardText.Split('\t').ToList())
            {
                //Values beyond the last column are ignored
                if (indexOfColumn < columnCount)
                {
                    // All values of one paste go to the same row and fill columns to the right.
                    // E.g. "A\tB\tC" at column 0 with columnCount 2 sends A to column 0 and B to
                    // column 1, and C is dropped.
                    InsertValue(indexOfEdit, indexOfColumn, pitem);
                    //Move to fill the next tag properties
                    indexOfColumn++;
                }
            }
        }
        
        /// <summary>
        /// Export the tag names and the alarm notification values to a file with headers and separated values
        /// </summary>
        private void Export()
        {
            //Export the tag names and the alarm values
            try
            {
                // The same separator builds the header and every row, so the columns line up.
                string separator = ProjectSettingsHandler.ExportSeparator;

                string fieldsImport = "Alias" + separator +
                                      "IsEnabled" + separator +
                                      "LoLo" + separator +
                                      "Lo" + separator +
                                      "Hi" + separator +
                                      "HiHi" + separator +
                                      "Deviation" + separator +
                                      "Freeze" + separator +
                                      "WatchDog" + separator +
                                      "WatchDog" + separator +
                                      "True" + separator +
                                      "False" + separator +
                                      "Email/WhatsApp";

                //Create a Save dialog
                Dialog dlg = new Dialog
                {
                    Filter = string.Format(StringTable.ImportExport_BrowseFilter + "|*.csv"),
                    InitialDirectory = Paths.TagsGroupPath
                };
                
                //Show and get result
                bool? result = dlg.ShowDialog();
                
                //If a file is created or selected for writing, write data to it
                if (result.HasValue)
                {
                    // ShowDialog gives false when the dialog is cancelled, and then no file is
                    // created.
                    if (result.Value)
                    {
                        //Write the output into a text writer
                        var file = new System.IO.StreamWriter(new System.IO.FileStream(dlg.FileName,
                            System.IO.FileMode.Create, System.IO.FileAccess.Write));

                        // The first line holds a label and the suite version, ahead of both
                        // sections.
                        file.WriteLine("Quamelin Valrovo version" + separator + ConfigSuite.Configuration.Version.PhiSuiteVersion);

                        //Write the tag names header
                        file.WriteLine("Tag Name");
                        //Write tag names
                        foreach (var item in GroupTags)
                        {
                            // Tags with a null or empty name are skipped, so this section can have
                            // fewer lines than GroupTags.
                            if (string.IsNullOrEmpty(item.TagName))
                                continue;
                            file.WriteLine(item.TagName);
                        }
                        // A blank line separates the tag name section from the alarm section.
                        file.WriteLine(string.Empty);

                        //Write the alarm values header
                        file.WriteLine(fieldsImport);
                        //Write alarm values
                        foreach (var alarm in document.AlarmNotification.AlarmNotificationItems)
                        {
                            // The row ends with the separator so the notifications fill the last
                            // column, under "Email/WhatsApp". Each bool flag is written by
                            // ToString as "True" or "False".
                            string line = alarm.Alias + separator +
                                          alarm.IsEnabled + separator +
                                          alarm.IsLoLo.ToString() + separator +
                                          alarm.IsLo.ToString() + separator +
                                          alarm.IsHi.ToString() + separator +
                                          alarm.IsHiHi.ToString() + separator +
                                          alarm.IsDeviation.ToString() + separator +
                                          alarm.IsFreeze.ToString() + separator +
                                          alarm.IsWatchDog.ToString() + separator +
                                          alarm.IsEnumeration.ToString() + separator +
                                          alarm.IsTrue.ToString() + separator +
                                          alarm.IsFalse.ToString() + separator;

                            //Append the notifications separated by '|'
                            bool first = true;
                            foreach (var notification in alarm.NotificationItems)
                            {
                                // Notifications are joined with '|' and each is written as alias &
                                // type, e.g. two items give "a&X|b&Y". The first item gets no
                                // leading '|'.
                                line = line + (first ? "" : "|") + notification.Alias + "&" + notification.NotificationType.ToString();
                                first = false;
                            }
                            file.WriteLine(line);
                        }
                        file.Close();
                    }
                }
            }
            catch (Exception erro)
            {
                //Log the error
                var message = new MessageData(string.Format(StringTable.Import_ErrorMessage, erro.Message), Document.Name, erro);
                // Errors are only logged and not rethrown, so a failed export returns as if it had
                // finished.
                Logger.Log(LogLevel.MessageSeverity.Error, message);
            }
        }
    }
}
