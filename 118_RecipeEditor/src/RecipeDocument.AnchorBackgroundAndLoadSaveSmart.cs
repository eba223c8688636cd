/*
 * Paints the background of recipe words shown in a RichTextBox and runs the load or save pass over
 * a recipe's smart file. DoSetAnchorBackgroundColor expands a smart item into a single token, a
 * run of tokens along one line, the same token position down several lines, or a rectangle of
 * them. It then calls SetAnchorBackgroundColor once per cell, which finds the word through a
 * cached list of editor blocks. LoadSaveSmart fills a fresh, undo-free RichTextBox with the file
 * text and hands each non-empty smart item to LookForAnchors; when saving, it writes the resulting
 * text back. The _Blocks cache, the temporary _RichTextBox and the _LoadOk/_SaveOk flags are
 * shared state across these methods.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;
using System.IO.Compression;
using System.Linq;
using System.Windows.Media;
using System.Windows.Documents;
using System.Windows.Controls;
using Kernel;
using Kernel.Tag;
using Kernel.Messages;
using Kernel.Helpers;
using ConfigSuite;
using ConfigSuite.ProjectSettings;
using ConfigSuite.Internationalization;
using RecipeEditor.Objects.Properties;

namespace RecipeEditor
{
    public partial class RecipeDocument : Editors.AbstractDocument, IReferencedObject
    {
        // Colore il Background della parola
        private void DoSetAnchorBackgroundColor(SmartItem si, object colorBrush, object editorElement,  bool force_row = false)
        {
            // Typed object in the signature, so that the document loads and serializes without WPF.
            Brush color = colorBrush as Brush;
            RichTextBox oEditor = editorElement as RichTextBox;
            // Only TypeIndex values 0 to 3 do anything; any other value leaves the editor
            // untouched.
            switch (si.TypeIndex)
            {
                case 0: //singola parola
                    SetAnchorBackgroundColor(si.Line, color, si.Token, oEditor, force_row);
                    return;
                case 1: //riga
                    {
                        //quant1 = colonne
                        int inum = si.Quant1;
                        if (si.UntilEnd1)
                        {
                            // When UntilEnd1 is set, the fixed Quant1 count is replaced by the
                            // number of tokens counted from the starting line and token.
                            inum = GetNumberOfColumnsTokens(si.Line, si.Token, oEditor);
                        }
                        if (color == null)
                        {
                            // With a null brush the cells are visited from last to first; for
                            // example, inum 3 and Token 5 gives tokens 7, 6, 5.
                            for (int i = inum - 1; i >= 0; i--)
                            {
                                SetAnchorBackgroundColor(si.Line, color, si.Token + i, oEditor, force_row);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < inum; i++)
                            {
                                SetAnchorBackgroundColor(si.Line, color, si.Token + i, oEditor, force_row);
                            }
                        }
                    }
                    return;
                case 2: //colonna
                    {
                        //quant1 = righe
                        int jnum = si.Quant1;
                        if (si.UntilEnd1)
                        {
                            // When UntilEnd1 is set, the number of lines is counted from the
                            // starting cell.
                            jnum = GetNumberOfLineTokens(si.Line, si.Token, oEditor);
                        }
                        if (color == null)
                        {
                            for (int j = jnum - 1; j >= 0; j--)
                            {
                                SetAnchorBackgroundColor(si.Line + j, color, si.Token, oEditor, force_row);
                            }
                        }
                        else
                        {
                            for (int j = 0; j < jnum; j++)
                            {
                                SetAnchorBackgroundColor(si.Line + j, color, si.Token, oEditor, force_row);
                            }
                        }
                    }
                    return;
                // Quant1 gives the columns and Quant2 the lines, so Quant1 2 and Quant2 3 paint 6
                // cells, from (Line, Token) to (Line+2, Token+1).
                case 3: //matrice
                    {
                        //quant1 = colonne, quant2 = righe
                        int inum = si.Quant1;
                        int jnum = si.Quant2;
                        // Each dimension can switch to its until-end count on its own flag, so a
                        // rectangle may be fixed in one direction and open in the other.
                        if (si.UntilEnd1)
                        {
                            inum = GetNumberOfColumnsTokens(si.Line, si.Token, oEditor);
                        }
                        if (si.UntilEnd2)
                        {
                            jnum = GetNumberOfLineTokens(si.Line, si.Token, oEditor);
                        }
                        if (color == null)
                        {
                            for (int i = inum - 1; i >= 0; i--)
                            {
                                for (int j = jnum - 1; j >= 0; j--)
                                {
                                    SetAnchorBackgroundColor(si.Line + j, color, si.Token + i, oEditor, force_row);
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < inum; i++)
                            {
                                for (int j = 0; j < jnum; j++)
                                {
                                    SetAnchorBackgroundColor(si.Line + j, color, si.Token + i, oEditor, force_row);
                                }
                            }
                        }
                    }
                    return;
            }
        }
        
        /// <summary>
        /// Colora la parola in posizione line, token col colore specificato in color
        /// </summary>
        /// <param name="line">riga dela parola</param>
        /// <param name="color">il codice del colore</param>
        /// <param name="token">la posizione della parola all'interno della riga</param>
        /// <param name="oEditor">usata per estrarre solo il testo da analizzare</param>
        public void SetAnchorBackgroundColor(int line, object colorBrush, int token,
                                              object editorElement, Boolean isAnchoring = false)
        {
            // Typed object in the signature, so that the document loads and serializes without WPF.
            Brush color = colorBrush as Brush;
            RichTextBox oEditor = editorElement as RichTextBox;
            Block block;

            // The block list is built only when it is null, or on every call in unit tests. A
            // cached list therefore stays in use until _Blocks is set back to null. oEditor must
            // be a RichTextBox when the list is built.
            if (_Blocks == null || ProjectSettingsHandler.IsUnitTest)
                _Blocks = oEditor.Document.Blocks.ToList<Block>();

            // Lines past the last block are ignored, so loops that run beyond the document end
            // stop painting without error.
            if (line < 0 || line >= _Blocks.Count) //Not valid line
                return;

            block = _Blocks[line];
            // The returned array is read as [0] the offset inside the inline, [1] the word length
            // and [2] the index of the inline within the paragraph.
            int[] position = GetElementAt(block, token, true) as int[];

            if (position.Length < 1) // Not valid token
                return;

            if (position[2] < 0)
                return; // Not valid wordpart

            // The block is cast to Paragraph, so the target line must be a paragraph block.
            TextPointer start = ((Paragraph)block).Inlines.ElementAt(position[2]).ContentStart
                .GetPositionAtOffset(position[0]);
            TextPointer end = start.GetPositionAtOffset(position[1]);

            TextRange word = new TextRange(start, end);

            // Whitespace-only ranges are skipped, so separators between words are never painted.
            if (String.IsNullOrEmpty(word.Text.Trim()))
                return;

            // The brush is applied as received, including null from a clearing pass.
            word.ApplyPropertyValue(TextElement.BackgroundProperty, color);
        }

        /// <summary>
        /// just save or load the smart file
        /// </summary>
        /// <param name="isSave"></param>
        public void LoadSaveSmart(Boolean isSave)
        {
            try
            {
                // Both flags start true; in the code shown, only a missing file sets them to
                // false.
                _LoadOk = true;
                _SaveOk = true;

                // A new editor is created on each call. Undo is disabled so that loading the text
                // and the anchor edits do not build up undo history.
                _RichTextBox = new RichTextBox();
                _RichTextBox.IsUndoEnabled = false;
                _RichTextBox.UndoLimit = 0;

                String sfile = RecipePath;

                //Smart file is a tag
                if (!String.IsNullOrEmpty(sfile) && sfile.StartsWith('@'.ToString()))
                {
                    ITag itag = TagManager.GetITag(sfile);

                    if (itag != null)
                        sfile = itag.Value.ValueString;
                }

                // A relative path is resolved against Folder, otherwise against the project path.
                // A base URI without a trailing separator has its last segment replaced, so Folder
                // should end with one. An absolute sfile overrides the base.
                if (IsRelativePath)
                {
                    sfile = new Uri(new Uri(Folder), sfile).LocalPath;
                }
                else
                {
                    sfile = new Uri(new Uri(Paths.ProjectPath), sfile).LocalPath;
                }

                TextRange documentTextRange = null;
                // A missing file clears both flags and returns before the editor gets any text.
                if (!File.Exists(sfile))
                {
                    _LoadOk = false;
                    _SaveOk = false;
                    return;
                }

                try
                {
                    documentTextRange = new TextRange(_RichTextBox.Document.ContentStart,
                        _RichTextBox.Document.ContentEnd);

                    String text;
                    // The file is decoded with the system's default encoding, and the save writes
                    // the text back through WriteWithLock.
                    using (StreamReader sr = new StreamReader(sfile, Encoding.Default))
                    {
                        text = sr.ReadToEnd();
                        sr.Close();
                    }

                    documentTextRange.Text = text;
                }
                catch (Exception exc)
                {
                    // A read failure is logged and processing continues, so anchors are then
                    // searched in an empty document.
                    RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.System,
                        String.Format(StringTable.RecipeView_SaveDocException, sfile));
                }

                // Empty smart items are skipped. Each remaining item gets its own list of anchors
                // and the load-or-save direction.
                foreach (SmartItem sitem in SmartConfig.SmartItems)
                {
                    if (sitem.IsEmpty())
                        continue;
                    LookForAnchors(_RichTextBox, sitem, sitem.Anchors.ToList<AnchorItem>(), isSave);
                }

                if (isSave)
                {
                    // What gets written is the editor text after every LookForAnchors pass has
                    // run.
                    WriteWithLock(sfile, documentTextRange.Text, _RichTextBox);
                }

                // Formatting is cleared and the editor reference is dropped, so the next call
                // starts from a new RichTextBox.
                documentTextRange.ClearAllProperties();
                _RichTextBox = null;
            }
            catch (Exception)
            {
            }
        }
    }
}
