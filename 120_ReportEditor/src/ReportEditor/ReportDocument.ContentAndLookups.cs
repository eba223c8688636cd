/*
 * Reads, scans and tidies the rich-text content of a report held in a WPF RichTextBox.
 * LoadFlowDocumentContent parses the stored documentBytes as XAML into Editor and then calls
 * CleanupParallelDataLists. RemoveChartTexts and FindAllImagesInRange walk the top-level blocks of
 * Editor.Document, so they need Editor to be set. CleanupDatagridsList keeps DataGrids in step
 * with the keys of dataGridTables. The Get methods look up charts, report images and displayed
 * images by name and return null when nothing matches.
 */
namespace ReportEditor
{
    using Kernel.Helpers;
    using Kernel.Logic;
    using Kernel.Tag;
    using Objects;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Xps;
    using System.Windows.Xps.Packaging;
    using Table = System.Windows.Documents.Table;
    using Image = System.Windows.Controls.Image;
    using WPFHelpers;
    using WPFHelpers.Collections;

    public partial class ReportDocument : Editors.AbstractDocument, IReferencedObject
    {
        #region Common Methods

        public void RemoveChartTexts()
        {
            // The walk visits each top-level block and steps through the inlines of each
            // Paragraph.
            Inline lastInline = null;
            try
            {
                var blocks = Editor.Document.Blocks.FirstBlock;

                while (blocks != null)
                {
                    if (blocks is Paragraph)
                    {
                        lastInline = (blocks as Paragraph).Inlines.FirstInline;

                        while (lastInline != null)
                        {
                            lastInline = lastInline.NextInline;
                        }
                    }
                    blocks = blocks.NextBlock;
                }
            }
            catch (Exception ex)
            {
                // Any failure during the walk is shown to the user as a notification rather than
                // thrown.
                MockHelper.Mock.notification.Show(
                    String.Format(
                        ConfigSuite.Internationalization.StringTable.AbstractDocument_Save_Exception_Alert, ex.ToString()));
            }
        }

        public void LoadFlowDocumentContent()
        {
            try
            {
                // When documentBytes is null the method does nothing and Editor is left as it was.
                if (documentBytes != null)
                {
                    if (Editor == null)
                        Editor = new System.Windows.Controls.RichTextBox();

                    try
                    {
                        using (MemoryStream ms = new MemoryStream(documentBytes))
                        {
                            var xamlText = System.Text.Encoding.UTF8.GetString(ms.ToArray());
                            object fd = null;
                            ms.Seek(0, SeekOrigin.Begin);
                            // The bytes are parsed as XAML, not RTF.
                            fd = System.Windows.Markup.XamlReader.Load(ms);

                            // A FlowDocument result replaces the editor's whole document, a single
                            // Block result is appended to the current document, and any other
                            // parsed type is ignored.
                            if (fd is FlowDocument)
                            {
                                Editor.Document = fd as FlowDocument;
                            }
                            else if (fd is Block)
                            {
                                Editor.Document.Blocks.Add(fd as Block);
                            }
                        }

                        // Runs only after a successful parse, so the dependent data lists are
                        // cleaned against the newly loaded content.
                        CleanupParallelDataLists();
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Parse failures are logged and swallowed here, so they never reach the
                        // outer catch below.
                        Logger.Log(ConfigSuite.ProjectSettings.LogLevel.MessageSeverity.Error, ex);
                        return;
                    }
                }
            }
            catch
            {
                // Only exceptions raised outside the inner try, such as while creating Editor, are
                // turned into this InvalidDataException.
                throw new InvalidDataException("Data provided is not in the correct RTF format.");
            }
        }

        public List<Image> FindAllImagesInRange(TextPointer begin, TextPointer end)
        {
            List<Image> foundImages = new List<Image>();

            // Only direct children of the document are searched: top-level BlockUIContainers and
            // the direct inlines of top-level Paragraphs, not images nested in lists, tables or
            // spans.
            foreach (Block block in Editor.Document.Blocks)
            {
                if (block is BlockUIContainer) //container containing image directly
                {
                    System.Windows.Controls.Image childImage = (System.Windows.Controls.Image)(block as BlockUIContainer).Child;

                    // An image counts only when its whole container lies inside the range, that is
                    // when begin is at or before ContentStart and end is at or after ContentEnd.
                    if (begin.CompareTo((block as BlockUIContainer).ContentStart) <= 0 && end.CompareTo((block as BlockUIContainer).ContentEnd) >= 0)
                    {
                        foundImages.Add(childImage);
                    }
                }
                else if (block is Paragraph) //iterate through all inlines of this paragraph (direct descendent of FlowDocument) and search for images
                {
                    var paragraph = (block as Paragraph);
                    foreach (var inline in paragraph.Inlines)
                    {
                        if (inline is InlineUIContainer) //container containing image
                        {
                            InlineUIContainer child = (InlineUIContainer)inline;
                            if (child.Child is System.Windows.Controls.Image) //finally, an image that we can add to our result list!
                            {
                                System.Windows.Controls.Image childImage = (child.Child as System.Windows.Controls.Image);
                                if (begin.CompareTo((inline as InlineUIContainer).ContentStart) <= 0 && end.CompareTo((inline as InlineUIContainer).ContentEnd) >= 0)
                                {
                                    foundImages.Add(childImage);
                                }
                            }
                        }
                    }
                }
            }

            return foundImages;
        }

        public void CleanupDatagridsList()
        {
            List<string> intersection = new List<string>();
            // The loop walks backwards so that removing an entry never shifts the indices still to
            // be visited. For each name that has a dataGridTables key, the entry with the highest
            // index is kept. Later duplicates of that name and entries with no table are removed.
            // Example: names [A, B, A] with only A in dataGridTables: i=2 keeps A, i=1 removes B,
            // i=0 removes the duplicate A, leaving one A.
            for (int i = DataGrids.Count - 1; i >= 0; i--)
            {
                if (dataGridTables.ContainsKey(DataGrids[i].Name))
                {
                    if (!intersection.Contains(DataGrids[i].Name))
                    {
                        intersection.Add(DataGrids[i].Name);
                        continue;
                    }
                }

                DataGrids.Remove(DataGrids[i]);
            }
        }

        #endregion Common Methods

        #region Get Methods
        public RChart GetChartByName(string imageName)
        {
            // Returns the first chart whose Name equals imageName by ordinal string equality.
            foreach (RChart rc in Charts)
            {
                if (rc.Name == imageName)
                {
                    return rc;
                }
            }
            return null;
        }

        public RImage GetRImageByName(string name)
        {
            foreach (RImage img in images)
            {
                // CompareTo is a culture-sensitive comparison, and a result of 0 counts as a
                // match; the first such image is returned.
                if (img.Name.CompareTo(name) == 0)
                    return img;
            }
            return null;
        }

        /// <summary>
        /// Returns reference to existing image if it exists, null otherwise
        /// </summary>
        public Image GetImageByName(string name)
        {
            // Takes the first image, in the order FindAllImagesFromFlowDocument yields them, whose
            // Name is equal by ordinal string equality.
            foreach(Image img in FindAllImagesFromFlowDocument())
            {
                if(img.Name == name)
                {
                    return img;
                }
            }
            return null;
        }
        #endregion

    }
}
