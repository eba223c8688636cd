/*
 * Finds embedded images, charts, tables and data grids inside a rich-text selection, and turns the
 * editor's FlowDocument into XAML for copying, inspection and saving. Each selection scanner
 * starts at the paragraph that holds the selection start, walks forward and tests every inline of
 * each paragraph. Images and charts sit inside InlineUIContainers, either directly or one Span
 * deep, while tables and data grids are found through Figure and Table tags. GetInnerImages also
 * descends into figures and recurses into their paragraphs and table cells, so all results collect
 * in the shared imageTextPointers dictionary that the top call returns. Save stores XAML bytes
 * when the document is dirty, then builds and hands off to the base save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Microsoft.Win32;
using System.Xml;
using Editors.Controls;
using Editors.Controls.Validation;
using WPFHelpers.MockHelper;
using Kernel.Logic;
using System.Windows.Markup.Primitives;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using Internationalization = ConfigSuite.Internationalization;

namespace ReportEditor
{
   /// <summary>
   /// the Document Object for Report Documents
   /// </summary>
   public partial class ReportDocument : AbstractDocument, IReferencedObject
   {
      /// <summary>
      /// Collects images whose container lies entirely within oStart..oEnd, keyed by the Image and
      /// mapped to a position in the text. isChart picks which name prefix counts, "Chart" or
      /// "Image". Results go into the imageTextPointers member rather than a local dictionary, so a
      /// caller gets whatever that dictionary already held plus the new finds.
      /// </summary>
      public Dictionary<Image, TextPointer> GetInnerImages(Paragraph paragraph, TextPointer oStart, TextPointer oEnd, bool isChart)
      {
         // This comparison is taken once, for the starting paragraph only. If that paragraph
         // starts at or after oEnd, nothing is scanned. After that, the walk goes on until
         // NextBlock is no longer a Paragraph.
         int compa = 0;
         // CompareTo throws when the two pointers belong to different text containers, and a null
         // paragraph throws on ContentStart. Both cases are logged, and the dictionary is returned
         // unchanged.
         try
         {
            compa = (paragraph.ContentStart.CompareTo(oEnd));
         }
         catch (Exception exc)
         {
            Logger.Log(MessageSeverity.Error, exc);
            return imageTextPointers;
         }
         while (paragraph != null && compa < 0)
         {
            foreach (Inline inline in paragraph.Inlines)
            {
               if (inline is InlineUIContainer && (inline as InlineUIContainer).Child is Image)
               {
                  // The container must start at or after oStart and end at or before oEnd, so an
                  // image that the selection only partly covers is skipped. ContainsKey stops Add
                  // from throwing when the same image is reached a second time, for example
                  // through a repeated call.
                  if (oStart.CompareTo((inline as InlineUIContainer).ContentStart) <= 0 &&
                     oEnd.CompareTo((inline as InlineUIContainer).ContentEnd) >= 0 &&
                     !imageTextPointers.ContainsKey((inline as InlineUIContainer).Child as Image))
                  {
                     Image image = (inline as InlineUIContainer).Child as Image;
                     // For example, an image named "Chart2" is kept only when isChart is true, and
                     // "Image5" only when it is false. A name with neither prefix is never
                     // collected.
                     if (isChart && image.Name.StartsWith("Chart"))
                     {
                        imageTextPointers.Add((inline as InlineUIContainer).Child as Image,
                           inline.ContentStart);
                     }
                     else if (!isChart && image.Name.StartsWith("Image"))
                     {
                        imageTextPointers.Add((inline as InlineUIContainer).Child as Image,
                           inline.ContentStart);
                     }
                  }
               }
               else if (inline is Span)
               {
                  // Only the direct children of a span are inspected, so images inside a span
                  // nested in another span are not found here.
                  for (Inline element2 = (inline as Span).Inlines.FirstInline; element2 != null; element2 = element2.NextInline)
                  {
                     if (element2 is InlineUIContainer && (element2 as InlineUIContainer).Child is Image)
                     {
                        if (oStart.CompareTo((element2 as InlineUIContainer).ContentStart) <= 0 &&
                           oEnd.CompareTo((element2 as InlineUIContainer).ContentEnd) >= 0 &&
                           !imageTextPointers.ContainsKey((element2 as InlineUIContainer).Child as Image))
                        {
                           Image image = (element2 as InlineUIContainer).Child as Image;
                           if (isChart && image.Name.StartsWith("Chart"))
                           {
                              // The recorded position is the ContentStart of the enclosing span,
                              // not of the image's own container, so every image in one span maps
                              // to the same pointer.
                              imageTextPointers.Add((element2 as InlineUIContainer).Child as Image,
                                 inline.ContentStart);
                           }
                           else if (!isChart && image.Name.StartsWith("Image"))
                           {
                              imageTextPointers.Add((element2 as InlineUIContainer).Child as Image,
                                 inline.ContentStart);
                           }
                        }
                     }
                     else if (element2 is Figure)
                     {
                        bool run = false;
                        // The pass over the figure's blocks runs once. If it throws, the error is
                        // logged and the pass ends, keeping the images already added.
                        while (!run)
                        {
                           try
                           {
                              foreach (Block paraBlock in (element2 as Figure).Blocks)
                              {
                                 if (paraBlock is Table)
                                 {
                                    foreach (TableRowGroup rowGroup in (paraBlock as Table).RowGroups)
                                    {
                                       foreach (TableRow row in rowGroup.Rows)
                                       {
                                          foreach (TableCell cell in row.Cells)
                                          {
                                             foreach (Block b in cell.Blocks)
                                             {
                                                if (b is Paragraph)
                                                {
                                                   // The return value is ignored because the recursive
                                                   // call adds to the same imageTextPointers
                                                   // dictionary. Inside a cell, the recursion then
                                                   // follows NextBlock through the cell's following
                                                   // paragraphs.
                                                   GetInnerImages(b as Paragraph, oStart, oEnd, isChart);
                                                }
                                             }
                                          }
                                       }
                                    }
                                 }
                                 else if (paraBlock is Paragraph)
                                 {
                                    GetInnerImages(paraBlock as Paragraph, oStart, oEnd, isChart);
                                 }
                              }
                              run = true;
                           }
                           catch (Exception exc)
                           {
                              Logger.Log(MessageSeverity.Error, exc);
                              run = true;
                           }
                        }
                     }
                  }
               }
               else if (inline is Figure)
               {
                  bool run = false;
                  // Same rule as for figures inside spans: an error is logged and ends the pass
                  // over the blocks.
                  while (!run)
                  {
                     try
                     {
                        // Blocks that are neither a Table nor a Paragraph, such as lists or
                        // sections, are not searched.
                        foreach (Block paraBlock in (inline as Figure).Blocks)
                        {
                           if (paraBlock is Table)
                           {
                              foreach (TableRowGroup rowGroup in (paraBlock as Table).RowGroups)
                              {
                                 foreach (TableRow row in rowGroup.Rows)
                                 {
                                    foreach (TableCell cell in row.Cells)
                                    {
                                       foreach (Block b in cell.Blocks)
                                       {
                                          if (b is Paragraph)
                                          {
                                             GetInnerImages(b as Paragraph, oStart, oEnd, isChart);
                                          }
                                       }
                                    }
                                 }
                              }
                           }
                           else if (paraBlock is Paragraph)
                           {
                              GetInnerImages(paraBlock as Paragraph, oStart, oEnd, isChart);
                           }
                        }
                        run = true;
                     }
                     catch (Exception exc)
                     {
                        Logger.Log(MessageSeverity.Error, exc);
                        run = true;
                     }
                  }
               }
            }
            // Next block in RichTextBox
            paragraph = paragraph.NextBlock as Paragraph;
         }
         // Returns the member dictionary itself, so later changes to imageTextPointers are visible
         // through the returned reference.
         return imageTextPointers;
      }

      /// <summary>
      /// Collects MyChart controls whose container lies entirely within the selection, mapped to a
      /// position in the text. Unlike GetInnerImages, it uses a fresh local dictionary and does not
      /// look inside figures.
      /// </summary>
      public Dictionary<MyChart, TextPointer> GetChart(TextRange currentSelection)
      {
         TextPointer oStart = currentSelection.Start;
         TextPointer oEnd = currentSelection.End;
         Dictionary<MyChart, TextPointer> innerCharts = new Dictionary<MyChart, TextPointer>();

         // A null pointer gives null rather than an empty dictionary, so callers must check for
         // both.
         if (oStart == null || oEnd == null)
         {
            return null;
         }

         Paragraph paragraph = null;
         // When the selection starts outside any paragraph, for example at a table boundary, the
         // scan is skipped and an empty dictionary is returned.
         if (oStart.Paragraph != null)
         {
            paragraph = oStart.Paragraph;
            // Unlike GetInnerImages, the position test runs again for each paragraph, so the walk
            // stops at the first paragraph that starts at or after the selection end. It also
            // stops at a block that is not a Paragraph.
            while (paragraph != null && paragraph.ContentStart.CompareTo(oEnd) < 0)
            {
               foreach (Inline inline in paragraph.Inlines)
               {
                  if (inline is InlineUIContainer && (inline as InlineUIContainer).Child is MyChart)
                  {
                     if (oStart.CompareTo((inline as InlineUIContainer).ContentStart) <= 0 &&
                        oEnd.CompareTo((inline as InlineUIContainer).ContentEnd) >= 0 &&
                        !innerCharts.ContainsKey((inline as InlineUIContainer).Child as MyChart))
                     {
                        innerCharts.Add((inline as InlineUIContainer).Child as MyChart,
                           inline.ContentStart);
                     }
                  }
                  else if (inline is Span)
                  {
                     for (Inline element2 = (inline as Span).Inlines.FirstInline; element2 != null; element2 = element2.NextInline)
                     {
                        if (element2 is InlineUIContainer && (element2 as InlineUIContainer).Child is MyChart)
                        {
                           if (oStart.CompareTo((element2 as InlineUIContainer).ContentStart) <= 0 &&
                              oEnd.CompareTo((element2 as InlineUIContainer).ContentEnd) >= 0 &&
                              !innerCharts.ContainsKey((element2 as InlineUIContainer).Child as MyChart))
                           {
                              // As with images, a chart inside a span is recorded at the span's
                              // ContentStart.
                              innerCharts.Add((element2 as InlineUIContainer).Child as MyChart,
                                 inline.ContentStart);
                           }
                        }
                     }
                  }
               }
               // Next block in RichTextBox
               paragraph = paragraph.NextBlock as Paragraph;
            }
         }
         return innerCharts;
      }

      /// <summary>
      /// Maps the tag text of figures and tables in the selection to the objects themselves. A
      /// tagged Figure is stored as a whole, and only an untagged figure has its direct Table
      /// blocks checked for tags.
      /// </summary>
      public Dictionary<string, object> GetTableAndDataGridObjects(TextRange currentSelection)
      {
         TextPointer oStart = currentSelection.Start;
         TextPointer oEnd = currentSelection.End;

         var innerTablesAndDataGrids = new Dictionary<string, object>();

         if (oStart == null || oEnd == null)
         {
            return null;
         }

         Paragraph paragraph = null;
         if (oStart.Paragraph != null)
         {
            paragraph = oStart.Paragraph;
            while (paragraph != null && paragraph.ContentStart.CompareTo(oEnd) < 0)
            {
               foreach (Inline inline in paragraph.Inlines)
               {
                  if (inline is Figure fig)
                  {
                     if (fig.Tag != null)
                     {
                        // Dictionary.Add throws on a repeated key, so two items whose tags give
                        // the same string make this method throw. Nothing here catches that
                        // exception.
                        innerTablesAndDataGrids.Add(fig.Tag.ToString(), fig);
                     }
                     else if (fig.Blocks != null)
                     {
                        foreach (Block b in fig.Blocks)
                        {
                           // Only Tables that are direct children of the figure are checked, and
                           // untagged tables are ignored.
                           if ((b is Table table) && table.Tag != null)
                           {
                              innerTablesAndDataGrids.Add(table.Tag.ToString(), table);
                           }
                        }
                     }
                  }
               }
               // Next block in RichTextBox
               var newPoint = paragraph.ContentEnd.GetNextInsertionPosition(LogicalDirection.Forward);
               // The walk moves to the paragraph of the next insertion position, so unlike
               // NextBlock it can enter paragraphs inside lists or table cells. If that position
               // is in the same paragraph or in no paragraph, the walk ends, which prevents an
               // endless loop on the last paragraph.
               if (newPoint != null && paragraph != newPoint.Paragraph)
               {
                  paragraph = newPoint.Paragraph;
               }
               else
               {
                  paragraph = null;
               }
            }
         }
         return innerTablesAndDataGrids;
      }

      /// <summary>
      /// Uses the same walk and tag rules as GetTableAndDataGridObjects, but maps each tag string
      /// to the item's ContentStart instead of the object. A repeated tag string makes Add throw
      /// here too.
      /// </summary>
      public Dictionary<string, TextPointer> GetTableAndDataGrid(TextRange currentSelection)
      {
         TextPointer oStart = currentSelection.Start;
         TextPointer oEnd = currentSelection.End;

         var innerTablesAndDataGrids = new Dictionary<string, TextPointer>();

         if (oStart == null || oEnd == null)
         {
            return null;
         }

         Paragraph paragraph = null;
         if (oStart.Paragraph != null)
         {
            paragraph = oStart.Paragraph;
            while (paragraph != null && paragraph.ContentStart.CompareTo(oEnd) < 0)
            {
               foreach (Inline inline in paragraph.Inlines)
               {
                  if (inline is Figure fig)
                  {
                     if (fig.Tag != null)
                     {
                        // For a tagged figure, the pointer is the figure's own ContentStart, and
                        // any tables inside it are not listed separately.
                        innerTablesAndDataGrids.Add(fig.Tag.ToString(), fig.ContentStart);
                     }
                     else if (fig.Blocks != null)
                     {
                        foreach (Block b in fig.Blocks)
                        {
                           if ((b is Table table) && table.Tag != null)
                           {
                              innerTablesAndDataGrids.Add(table.Tag.ToString(), table.ContentStart);
                           }
                        }
                     }
                  }
               }
               // Next block in RichTextBox
               var newPoint = paragraph.ContentEnd.GetNextInsertionPosition(LogicalDirection.Forward);
               if (newPoint != null && paragraph != newPoint.Paragraph)
               {
                  paragraph = newPoint.Paragraph;
               }
               else
               {
                  paragraph = null;
               }
            }
         }
         return innerTablesAndDataGrids;
      }

      /// <summary>
      /// Useful for sandboxing
      /// </summary>
      /// <returns>a copie of the document</returns>
      public FlowDocument CopyFlowDocument()
      {
         // CleanupParallelDataLists runs before serializing, so the copy reflects the document
         // after that cleanup.
         CleanupParallelDataLists();
         string saved = XamlWriter.Save(Editor.Document);
         StringWriter result = new StringWriter();
         result.Write(saved);

         // Parsing the saved XAML builds new element instances, so editing the returned
         // FlowDocument leaves Editor.Document untouched.
         return (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(saved)));
      }

      /// <summary>
      /// Useful for debugging
      /// </summary>
      /// <returns></returns>
      public string DebugXAMLContents()
      {
         string textXaml;
         // The range covers the whole document, and TextRange.Save with DataFormats.Xaml writes
         // the rich-text XAML form of that content. The bytes are then decoded as UTF-8 into a
         // string.
         TextRange tr = new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);
         using (MemoryStream oMemStream = new MemoryStream())
         {
            tr.Save(oMemStream, DataFormats.Xaml);
            textXaml = System.Text.Encoding.UTF8.GetString(oMemStream.ToArray());
         }
         return textXaml;
      }

      /// <summary>
      /// IEditorDocument method, use SaveAs() if the document has no path
      /// </summary>
      public override void Save()
      {
         // A document with no Path returns without saving and without any message.
         if (Path == null)
         {
            return;
         }
         // A document that has a path but no file yet goes through SaveAs, and this method does
         // nothing more.
         if (!HasFile)
         {
            SaveAs();
            return;
         }
         try
         {
            // documentBytes is refreshed only when there are unsaved changes. BuildDll and
            // base.Save run whether or not the document is dirty.
            if (IsDirty)
            {
               // Get Contents
               TextRange tr = new TextRange(Editor.Document.ContentStart, Editor.Document.ContentEnd);

               DebugXAMLContents();

               // Tag validation is skipped while isReplacing is set. A failed check only logs a
               // warning with the report name, and the save goes ahead anyway.
               if (!isReplacing && !TagsValidationRules.ValScript(tr.Text, false, true, true))
               {
                  Logger.Log(MessageSeverity.Warning, new MessageData(string.Format(Internationalization.StringTable.ReportInvalidTag, Name), this.FullNameDocument, GetEditorReference()));
               }

               // XamlWriter writes the whole FlowDocument into the stream, and ToArray copies the
               // full buffer into documentBytes.
               MemoryStream ms = new MemoryStream();
               XamlWriter.Save(Editor.Document, ms);

               ms.Seek(0, SeekOrigin.Begin);
               this.documentBytes = ms.ToArray();
            }

            // BuildDll runs before base.Save, so an exception from it stops the base save and
            // leaves IsDirty unchanged.
            BuildDll(false);

            base.Save();

            // The dirty flag is cleared only after every step above has succeeded.
            IsDirty = false;
         }
         catch (Exception exc)
         {
            // Any failure in validation, serialization, the build or the base save is shown to the
            // user as a notification containing the exception text, and nothing is rethrown.
            Mock.notification.Show(string.Format(Internationalization.StringTable.AbstractDocument_Save_Exception_Alert, exc.ToString()));
         }
      }
   }
}
