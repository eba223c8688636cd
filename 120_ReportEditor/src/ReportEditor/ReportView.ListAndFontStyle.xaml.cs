/*
 * Applies list and font formatting to the report's rich text box, reports whether the current
 * blocks are numbered or bulleted, and exposes the view's document properties. Both list checks
 * look at the block at activeIndex. When the selection text contains a newline, they instead walk
 * from activeIndex up to the first block starting at or after the selection end, and every block
 * walked must be a List with the matching marker. Font changes go to the selection when there is
 * one and to the whole document otherwise. A pending flag makes only the first selection change in
 * a run push an undo memento.
 */
using System;
using System.Windows.Documents;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Editors;
using Memento;
using Kernel;
using Kernel.Helpers;
using System.Windows.Media;

namespace ReportEditor
{
    /// <summary>
    /// Interaction logic for ReportView.xaml
    /// </summary>
    public partial class ReportView
    {
        #region list style
        /// <summary>
        /// Sets the list style.
        /// </summary>
        /// <param name="list">The list.</param>
        public void SetListStyle(List list)
        {
            // Thickness is a struct, so the unboxed copy is edited and must be written back with
            // SetValue. The result always replaces the old values with an 18 left margin and 18
            // left padding, and zero on the other sides.
            Thickness m = (Thickness)list.GetValue(Block.MarginProperty);
            m.Left = 18;
            m.Top = 0;
            m.Right = 0;
            m.Bottom = 0;
            list.SetValue(Block.MarginProperty, m);

            Thickness p = (Thickness)list.GetValue(Block.PaddingProperty);
            p.Left = 18;
            p.Top = 0;
            p.Right = 0;
            p.Bottom = 0;
            list.SetValue(Block.PaddingProperty, p);
        }

        /// <summary>
        /// Determines whether [is numbering checked].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is numbering checked]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsNumberingChecked()
        {
            // Starts true and only turns false when a List in range has a different marker. A
            // non-List block in range returns false at once instead.
            bool allChecked = true;
            // A selection spanning a newline counts as multi-block; every block from activeIndex
            // to the end of the selection must be a List.
            if (!string.IsNullOrEmpty(rtbReport.Selection.Text) && rtbReport.Selection.Text.Contains("\n"))
            {
                if (activeIndex > -1)
                {
                    int count = rtbReport.Document.Blocks.Count;
                    // Example: with 5 blocks and activeIndex 2, blocks from 2 onward are checked,
                    // stopping at the first block that starts after the selection.
                    for (int i = 0; i < count - activeIndex; i++)
                    {
                        // CompareTo >= 0 means this block's content begins at or after the
                        // selection end, so it and every later block lie outside the selection.
                        if (rtbReport.Document.Blocks.ElementAt(i + activeIndex).ContentStart.CompareTo(rtbReport.Selection.End) >= 0)
                        {
                            break;
                        }
                        List selectedList = rtbReport.Document.Blocks.ElementAt(i + activeIndex) as List;
                        if (selectedList == null)
                        {
                            return false;
                        }
                        // The loop keeps going after a mismatch, since a later non-List block
                        // still has to return false through the check above.
                        allChecked &= selectedList.MarkerStyle == TextMarkerStyle.Decimal;
                    }
                }
                return allChecked;
            }
            // In the single-block path, an activeIndex below zero means there is no current block,
            // which counts as unchecked.
            if (activeIndex < 0)
            {
                return false;
            }
            List list = rtbReport.Document.Blocks.ElementAt(activeIndex) as List;
            if (list == null)
            {
                return false;
            }
            return list.MarkerStyle == TextMarkerStyle.Decimal;
        }

        /// <summary>
        /// Determines whether [is bullet checked].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is bullet checked]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsBulletChecked()
        {
            bool allChecked = true;
            // Mirrors IsNumberingChecked step by step, but requires the Disc marker instead of
            // Decimal.
            if (!string.IsNullOrEmpty(rtbReport.Selection.Text) && rtbReport.Selection.Text.Contains("\n"))
            {
                if (activeIndex > -1)
                {
                    int count = rtbReport.Document.Blocks.Count;
                    for (int i = 0; i < count - activeIndex; i++)
                    {
                        if (rtbReport.Document.Blocks.ElementAt(i + activeIndex).ContentStart.CompareTo(rtbReport.Selection.End) >= 0)
                        {
                            break;
                        }
                        List selectedList = rtbReport.Document.Blocks.ElementAt(i + activeIndex) as List;
                        if (selectedList == null)
                        {
                            return false;
                        }
                        allChecked &= selectedList.MarkerStyle == TextMarkerStyle.Disc;
                    }
                }
                return allChecked;
            }
            if (activeIndex < 0)
            {
                return false;
            }
            List list = rtbReport.Document.Blocks.ElementAt(activeIndex) as List;
            if (list == null)
            {
                return false;
            }
            return list.MarkerStyle == TextMarkerStyle.Disc;
        }
        #endregion

        #region properties
        public string EnableControlName
        {
            get
            {
                // If the group name starts with a digit, an underscore is prefixed, so "3Tanks"
                // becomes "_3Tanks_Enable". A null or empty name yields "_Enable", because
                // concatenating a null string adds nothing.
                string text = Paths.ReturnCompiledGroupName(this.reportDocument.FullName, ((AbstractDocument)reportDocument).Editor.DocDirectory);
                if (string.IsNullOrEmpty(text))
                {
                    return text + "_Enable";
                }
                if (char.IsDigit(text[0]))
                {
                    text = "_" + text;
                }
                return text + "_Enable";
            }
        }

        public ReportDocument Settings   // reports settings
        {
            get
            {
                return reportDocument;
            }
        }

        public string Enable
        {
            get
            {
                return reportDocument.Enable;
            }
            set
            {
                // Compare returns 0 for equal strings, so setting the same value records no undo
                // step and raises no change.
                if (string.Compare(value, reportDocument.Enable) == 0)
                {
                    return;
                }
                // Runs before the assignment, so the old Enable value is still in place when it is
                // called.
                RecordEnableChange();
                reportDocument.Enable = value;
                SetChanged("Enable");
            }
        }

        public FrameworkElement Container // the base element WPF visual element which we return here
        {
            get
            {
                return this;
            }
        }

        public IDocument Document         // the document property
        {
            get
            {
                return reportDocument;
            }
            set
            {
                // The as cast gives null for any IDocument that is not a ReportDocument, which
                // leaves reportDocument null.
                reportDocument = (value as ReportDocument);
            }
        }
        #endregion

        #region filestyle
        /// <summary>
        /// Changes the font family.
        /// </summary>
        /// <param name="newFontFamily">The new font family.</param>
        public void ChangeFontFamily(string newFontFamily)
        {
            // With no selection, the whole FlowDocument's family is replaced, but only when it
            // differs. This path pushes no memento and does not set IsDirty.
            if ((rtbReport.Selection == null) || rtbReport.Selection.IsEmpty)
            {
                if (rtbReport.Document.FontFamily != null && rtbReport.Document.FontFamily.Source != newFontFamily)
                {
                    rtbReport.Document.FontFamily = new FontFamily(newFontFamily);
                }
                return;
            }
            if (!rtbReport.Selection.IsEmpty)
            {
                // Only the first change while fontFamilyPending is false pushes a memento, so
                // repeated family changes share one undo step.
                if (!fontFamilyPending)
                {
                    PushReportMemento(null);
                }
                fontFamilyPending = true;
                rtbReport.Selection.ApplyPropertyValue(TextElement.FontFamilyProperty, newFontFamily);
                reportDocument.IsDirty = true;
            }
        }

        /// <summary>
        /// Changes the size of the font.
        /// </summary>
        /// <param name="newFontSize">New size of the font.</param>
        public void ChangeFontSize(string newFontSize)
        {
            if (rtbReport.Selection != null && !rtbReport.Selection.IsEmpty)
            {
                if (!fontSizePending)
                {
                    fontSizePending = true;
                    PushReportMemento(null);
                }
                rtbReport.Selection.ApplyPropertyValue(TextElement.FontSizeProperty, newFontSize);
                reportDocument.IsDirty = true;
                // Returns keyboard focus to the editor after the size is applied, so typing
                // continues in the report.
                rtbReport.Focus();
                return;
            }
            rtbReport.Document.FontSize = Convert.ToDouble(newFontSize);
        }

        /// <summary>
        /// Matches the (sender, EventArgs) handler shape so it can be attached to events, and puts
        /// keyboard focus back into the report box.
        /// </summary>
        private void FocusReportEditor(object sender, EventArgs e)
        {
            rtbReport.Focus();
        }

        public void UpdateData()
        {
            // Gives keyboard focus to the view itself rather than to rtbReport.
            Keyboard.Focus(this);
        }
        #endregion
    }
}
