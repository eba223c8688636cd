using Editors;
using Editors.Controls;
using Editors.Controls.Validation;
using Kernel.Helpers;
using Kernel.Messages;
using ConfigSuite;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.TextFormatting;
using WPFHelpers;
using WPFHelpers.Controls;
using WPFHelpers.MockHelper;
using Clipboard = System.Windows.Clipboard;
using MessageBox = System.Windows.MessageBox;

namespace TunnelingEditor
{
    public partial class TunView : ScrollViewer, INotifyPropertyChanged
    {
        /// <summary>
        /// Pastes one tab-separated line into row o. Returns false without changing cells when the
        /// row matches an existing item or when both the first and third fields are empty.
        /// </summary>
        private Boolean PasteRowValues(DataGrid e, int o, string p)
        {
            var w = new CellValues();
            w.pasteParts = p.Split('\t').ToList();

            // The duplicate check runs before the empty-field check, so a duplicate is always
            // logged as an error even when it would otherwise be skipped.
            bool exists = Settings.InternalItems.Exists(w.j40x6n92Old);
            if (exists)
            {
                var message = new StringBuilder();
                message.AppendLine(string.Format(StringTable.TunView_SameRow));
                Logger.Log(LogLevel.MessageSeverity.Error, new MessageData(message.ToString(), Document.FullNameDocument, ((TunDocument)Document).GetEditorReference()));
                return false;
            }

            // Indexes 0 and 2 are read directly, so a line with fewer than three tab-separated
            // fields throws here.
            if (w.pasteParts[0] == "" && w.pasteParts[2] == "")
            {
                return false;
            }

            int x = 0;
            foreach (var z in w.pasteParts)
            {
                // Only the first three fields are used; they go to grid columns 1 to 3, so column
                // 0 is never pasted into. Extra fields are ignored.
                if (x < 3)
                {
                    // currentItem2 is set before each cell paste because PasteCellValue writes
                    // into it.
                    currentItem2 = document.Items[o];
                    PasteCellValue(e, o, x + 1, z);
                }
                x++;
            }

            ((TunItem)dgTunItem.Items[o]).ValidateTunnellingItem();

            return true;
        }

        /// <summary>
        /// Empty values leave the cell untouched, so an empty middle field keeps the current
        /// direction.
        /// </summary>
        private void PasteCellValue(DataGrid e, int o, int p, string w)
        {
            if (String.IsNullOrEmpty(w))
            {
                return;
            }

            // The template and layout are forced so the cell's visual tree exists before the cell
            // is looked up.
            e.ApplyTemplate();
            e.UpdateLayout();

            // Zelleninfo herausfischen
            DataGridCell x = MockHelper.Mock.GetCell(e, o, p);

            if (x == null)
            {
                return;
            }

            ContentPresenter y = x.Content as ContentPresenter;
            y.ApplyTemplate();
            y.UpdateLayout();

            if (y.Content is TunItem)
            {
                currentItem2.TagLeft = (y.Content as TunItem).TagLeft;
                currentItem2.Direction = (y.Content as TunItem).Direction;
                currentItem2.TagRight = (y.Content as TunItem).TagRight;

            }
            else
            {
                // A cell without a TunItem gets a fresh item that is also added to the document,
                // and currentItem2 is reset to empty tags and direction Both.
                y.Content = new TunItem();
                document.Items.Add(y.Content as TunItem);
                currentItem2.TagLeft = "";
                currentItem2.Direction = TunDirection.Both;
                currentItem2.TagRight = "";
            }

            // Columns 1 and 3 hold expression boxes for the tags and column 2 holds the direction
            // combo box; other columns are not written.
            if (p == 1 || p == 3)
            {
                ExpressionBox z = MockHelper.Mock.FindVisualChild<ExpressionBox>(y);

                if (z != null)
                {
                    z.Focus();
                    z.Text = w;
                }

            }
            else if (p == 2)
            {
                ComboBox aa = MockHelper.Mock.FindVisualChild<ComboBox>(y);
                if (aa != null)
                {
                    aa.Focus();
                    aa.SelectedIndex = (int)TunItem.PasteDirectionValue(w);
                }

            }

            WPFHelpers.DataGridHelper.GetRow(e, o);

            // Once the last row has tags after a paste, it is validated and a new empty row is
            // appended.
            if (o == document.Items.Count - 1)
            {
                if (HasTags(dgTunItem.Items[o] as TunItem))
                {
                    // Eintrag anfügen
                    ((TunItem)dgTunItem.Items[o]).ValidateTunnellingItem();
                    AddNewItem(false);
                }

            }
        }

        /// <summary>
        /// Inserts the clipboard text at the caret of the cell's inner text box instead of
        /// replacing the cell content, then puts the caret right after the inserted text. For
        /// example, caret 3 in "abcdef" with clipboard "XY" gives "abcXYdef" and caret 5.
        /// </summary>
        private void PasteClipboardIntoEditor(DataGrid e, int o, int p)
        {
            e.ApplyTemplate();
            e.UpdateLayout();

            // Zelleninfo herausfischen
            DataGridCell w = MockHelper.Mock.GetCell(e, o, p);

            if (w is null)
                return;

            ContentPresenter x = w.Content as ContentPresenter;
            x.ApplyTemplate();
            x.UpdateLayout();

            ExpressionBox ac = MockHelper.Mock.FindVisualChild<ExpressionBox>(x);
            if (ac == null)
                return;

            ac.Focus();

            var y = new StringBuilder();

            string z = Clipboard.GetText();
            // Trailing CR and LF characters are removed so a copied line pastes without a line
            // break; text made only of line breaks becomes empty.
            while (z.EndsWith("\r") || z.EndsWith("\n"))
            {
                z = z.Substring(0, z.Length - 1);
            }

            PhiTextBox aa = MockHelper.Mock.FindVisualChild<PhiTextBox>(ac);

            // Clip board aktuellen Zelleninhalt rausholen
            y.Append(aa.TextBox.Text, 0, aa.TextBox.Text.Length);

            // Clip board Inhalt anfügen
            var ab = aa.TextBox.CaretIndex; // position
            y.Insert(aa.TextBox.CaretIndex, z);

            aa.TextBox.Text = y.ToString();
            aa.TextBox.CaretIndex = ab + z.Length;
        }

        private void OnSelectedCellsChanged(object e, SelectedCellsChangedEventArgs o)
        {
            SelectedItem = dgTunItem.CurrentItem;
        }

        /// <summary>
        /// Validates the row being left before the current item is switched, and keeps a clone as
        /// the state before editing.
        /// </summary>
        private void OnCurrentCellChanged(object e, EventArgs o)
        {
            Editors.Controls.Validation.TagsValidationRules.ValidateScriptTag = false;

            DataGridCellInfo w = dgTunItem.CurrentCell;

            if (w.Item is TunItem)
            {
                if (EditingItem != null)
                {
                    EditingItem.ValidateTunnellingItem();
                }

                EditingItem = w.Item as TunItem;
                EditingItem.selectedColumn = dgTunItem.CurrentColumn.DisplayIndex;

                if (EditingItem != null)
                {
                    OldEditingItem = EditingItem.Clone() as TunItem;
                }

                currentItem2 = EditingItem;
            }

            if (OldEditingItem != null)
            {
                // Adds a row when the last row is entered and its state before editing already had
                // tags.
                if (dgTunItem.Items.IndexOf(EditingItem) == document.Items.Count - 1)
                {
                    if (HasTags(OldEditingItem))
                    {
                        // Eintrag anfügen
                        AddNewItem(false);
                    }

                }
            }
        }

        private void OnScrollChanged(object e, ScrollChangedEventArgs o)
        {
            // Wenns am Ende vom Scrollbalken angekommen ist - alle hinzugefügten Items dazu einfügen.
            if (o.VerticalChange != 0)
            {
                if (Settings.ItemsToAdd.Count > 0)
                {
                    // Pending items load only during vertical scrolling within 30 units of the end
                    // of the extent.
                    if ((o.VerticalOffset + o.ViewportHeight) > o.ExtentHeight - 30) // Wenn es im Ende angekommen ist
                    {
                        if (Settings.InsertNonAddedItems())
                        {
                            RefreshItemRows(false);
                        }

                    }

                }
            }
        }


        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
