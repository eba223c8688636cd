/*
 * Adds document-state helpers to the library view: loading refreshes data through this view's
 * compiled unit, a comparer orders signatures, and small handlers forward export and import.
 */
using Editors;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace FunctionLibrary
{
    /// <summary>
    /// Script library view 
    /// </summary>
    public partial class FunctionLibraryView : Grid, IView, ISelectable, IDisposable, INotifyPropertyChanged
    {
        private void LoadDocumentState()
        {
            // Compiled units are keyed by this view's hash code, so a view without an entry loads
            // nothing.
            if (!FunctionLibraryManager.CompiledUnits.ContainsKey(this.GetHashCode()))
                return;

            var helper = FunctionLibraryManager.CompiledUnits[this.GetHashCode()];

            if (!helper.IsInitialized)
            {
                UpdateData();

                // Undo history is cleared after the refresh so that undo cannot step back past the
                // loaded state.
                textEditor.Document.UndoStack.ClearAll();
            }

        }

        public class SignatureComparer : IComparer<string>
        {
            public int Compare(string x, string y)
            {
                // Both signatures pass through prepareSignature with true before the
                // culture-sensitive string CompareTo.
                string left = prepareSignature(x, true);
                string right = prepareSignature(y, true);

                return left.CompareTo(right);
            }

        }

        /// <summary>
        /// Documents match by Name alone, using case-sensitive Equals.
        /// </summary>
        private bool IsSameDocument(IDocument item)
        {
            return item.Name.Equals(Document.Name);
        }

        private bool IsCurrentDocument(IDocument item)
        {
            return item.Name.Equals(Document.Name);
        }

        private void OnExport()
        {
            Export();
        }

        private void OnImport()
        {
            Import();
        }
    }
}
