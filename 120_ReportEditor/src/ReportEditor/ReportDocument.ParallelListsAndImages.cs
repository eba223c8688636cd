using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Markup;
using Editors;
using Kernel.Tag;

namespace ReportEditor
{
    public partial class ReportDocument : AbstractDocument, IReferencedObject
    {
        /// <summary>
        /// Keeps the image list parallel to the flow document: images no longer placed in the
        /// editor's document are dropped. Reentrant calls (the list change itself) do nothing.
        /// </summary>
        public void CleanupParallelDataLists()
        {
            if (isCleaningParallelLists || Editor == null)
                return;

            isCleaningParallelLists = true;
            try
            {
                ReplaceControlsWithReferences(Editor.Document);
            }
            finally
            {
                isCleaningParallelLists = false;
            }
        }

        /// <summary>
        /// Every image placed in the editor's document.
        /// </summary>
        public List<Image> FindAllImagesFromFlowDocument()
        {
            if (Editor == null || Editor.Document == null)
                return new List<Image>();

            return FindAllImagesInRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);
        }

        /// <summary>
        /// Reloads the content after edits made in the editor's document (replace of tag names): the
        /// edited document is stored first, so the reload keeps the edits.
        /// </summary>
        private void LoadFlowDocumentContentButSmart()
        {
            if (Editor != null && Editor.Document != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    XamlWriter.Save(Editor.Document, ms);
                    documentBytes = ms.ToArray();
                }
            }

            LoadFlowDocumentContent();
        }
    }
}
