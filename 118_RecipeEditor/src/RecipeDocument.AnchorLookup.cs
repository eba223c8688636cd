/*
 * Finds recipe sections in a rich-text editor's block list by matching anchor texts at token
 * positions, and writes files under a named mutex. GetAnchorLine and LookForAnchors both fill the
 * shared _Blocks cache from the editor's document when it is null or in unit tests, then scan it.
 * GetCachedBlock gives bounds-checked access to that cache. LookForAnchors resolves the item's
 * tag, tries the item's stored line and then every block, and passes each candidate to
 * LookFirstAnchor, which hands the section start to SetSmartRecipeSection for reading or writing.
 */
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;
using Editors;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using RecipeEditor.Objects.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;

namespace RecipeEditor;

public partial class RecipeDocument : AbstractDocument, IReferencedObject
{
    #region Methods

    #region ExternalFiles

    private void WriteWithLock(string path, string text, object requiredElement)
    {
        // Use a mutex to ensure that only one process at a time can write to the file.

        Mutex mutex = null;
        try
        {
            // Backslashes are swapped because a backslash in a mutex name marks a kernel namespace
            // prefix. With initiallyOwned true, the thread owns the mutex only if this call
            // created it.
            mutex = new Mutex(true, path.Replace(@"\", "/"), out var isOnlyInstance);
            if (!isOnlyInstance)
            {
                // Another holder created the mutex first, so the constructor gave no ownership.
                // Block until that holder releases it.
                mutex.WaitOne();
            }

            File.WriteAllText(path, text, Encoding.Default);
        }
        catch (Exception ex)
        {
            // Any failure, including one from the mutex itself, marks the save as failed. Only
            // access-denied errors are logged.
            _SaveOk = false;
            if (ex is UnauthorizedAccessException)
            {
                Logger.Log(MessageSeverity.Error, new MessageData(StringTable.Warning_NotAuthorizedAcess, Name, ex));
            }
        }
        finally
        {
            if (mutex != null)
            {
                // Release runs after a failed write too, so a waiting writer is not left blocked.
                mutex.ReleaseMutex();
                mutex = null;
            }
        }
    }

    public int GetAnchorLine(object editorElement, SmartItem item)
    {
        // Typed object in the signature, so that the document loads and serializes without WPF.
        RichTextBox oEditor = editorElement as RichTextBox;
        _ = item.Tag;
        _ = item.Token;

        // Index 0 is the begin anchor, 1 the end anchor and 2 the position anchor. Each has text,
        // a line offset from the section start and a token index in its paragraph. Any other count
        // yields -1.
        if (item.Anchors.Count != 3)
        {
            return -1;
        }

        string begAnc = item.Anchors[0].Anchor, endAnc = item.Anchors[1].Anchor, posAnc = item.Anchors[2].Anchor;
        int begLn = item.Anchors[0].Line, endLn = item.Anchors[1].Line, posLn = item.Anchors[2].Line;
        int begTken = item.Anchors[0].Token, endTken = item.Anchors[1].Token, posTken = item.Anchors[2].Token;

        // The cache is reused between calls. It is rebuilt when null, and on every call in unit
        // tests.
        if (_Blocks == null || ProjectSettingsHandler.IsUnitTest)
        {
            _Blocks = oEditor.Document.Blocks.ToList();
        }

        var blockCount = _Blocks.Count;
        for (var tkn = 0; tkn < blockCount; tkn++)
        {
            Block block = _Blocks[tkn];
            if (!(block is Paragraph))
            {
                continue;
            }

            // Subtracting the begin offset gives a candidate section start, and anchorLine + begLn
            // lands back on this block. Example: block 5 with begLn 2 gives start 3, and the end
            // anchor is checked at 3 + endLn.
            int anchorLine = _Blocks.IndexOf(block) - begLn;

            if (!string.IsNullOrEmpty(begAnc))
            {
                Block begBlock = GetCachedBlock(anchorLine + begLn, blockCount) as Block;
                // An empty anchor text skips its check. An offset outside the list also passes,
                // because GetCachedBlock returns null there. Only a present block with different
                // text at the token rejects the candidate.
                if (begBlock != null && GetElementAt(begBlock, begTken, false).ToString() != begAnc)
                {
                    continue;
                }
            }

            if (!string.IsNullOrEmpty(endAnc))
            {
                Block endBlock = GetCachedBlock(anchorLine + endLn, blockCount) as Block;
                if (endBlock != null && GetElementAt(endBlock, endTken, false).ToString() != endAnc)
                {
                    continue;
                }
            }

            if (!string.IsNullOrEmpty(posAnc))
            {
                Block posBlock = GetCachedBlock(anchorLine + posLn, blockCount) as Block;
                if (posBlock != null && GetElementAt(posBlock, posTken, false).ToString() != posAnc)
                {
                    continue;
                }
            }

            _ = item.Quant1;
            _ = item.Quant2;

            // The first candidate whose start lies inside the list wins. When begLn exceeds the
            // block index, the start is negative and scanning goes on.
            if (GetCachedBlock(anchorLine, blockCount) != null)
            {
                return anchorLine;
            }
        }

        return -1;
    }

    private object GetCachedBlock(int index, int blockCount)
    {
        // Out-of-range indexes, including negatives produced by subtracting offsets, return null
        // instead of throwing.
        return index >= 0 && index < blockCount ? _Blocks[index] : null;
    }

    private void LookForAnchors(object editorElement, SmartItem item, List<AnchorItem> anIt, bool write)
    {
        // Typed object in the signature, so that the document loads and serializes without WPF.
        RichTextBox oEditor = editorElement as RichTextBox;
        string tag = item.Tag;
        _ = item.KeepIndentation;
        // Runtime tags are looked up with a leading '@'. If the tag doesn't resolve, the method
        // returns without logging.
        if (!tag.StartsWith('@'))
        {
            tag = "@" + tag;
        }

        ITypeString it = TagManager.GetRuntimeTagFromTagName(tag);

        if (it != null)
        {
            var anchorFound = false;
            if (anIt.Count == 3)
            {
                if (_Blocks == null || ProjectSettingsHandler.IsUnitTest)
                {
                    _Blocks = oEditor.Document.Blocks.ToList();
                }

                var blocksCount = _Blocks.Count;
                // The stored line is a fast path. When it is out of range, only the full scan
                // decides.
                if (item.Line >= 0 && item.Line < blocksCount)
                {
                    LookFirstAnchor(oEditor, item, it, _Blocks[item.Line], item.Line, anIt, write, ref anchorFound);
                }

                //Another attempt to find it in all the base
                if (!anchorFound)
                {
                    // The scan stops at the first block that LookFirstAnchor accepts, so the
                    // earliest match wins.
                    for (var i = 0; i < blocksCount; i++)
                    {
                        Block ixBlock = _Blocks[i];
                        LookFirstAnchor(oEditor, item, it, ixBlock, i, anIt, write, ref anchorFound);
                        if (anchorFound)
                        {
                            break;
                        }
                    }
                }

                if (!anchorFound)
                {
                    RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Recipe,
                        string.Format(StringTable.SmartRecipe_AnchorNotFound,
                            write ? StringTable.SmartRecipe_Write : StringTable.SmartRecipe_Read, tag,
                            FullNameDocument));
                }

                return;
            }

            // This is reached when the anchor count isn't three. Since the tag always starts with
            // '@' here, it is logged without it.
            RuntimeLogger.Log(MessageSeverity.Debug, RuntimeSource.Recipe,
                string.Format(StringTable.SmartRecipe_InvalidTag, tag.StartsWith('@') ? tag.Substring(1) : tag));
        }
    }

    /// <summary>
    /// Reads the item's tag values from the section whose first anchor stands in the given block
    /// (or writes them into it, with write); sets anchorFound once the anchor matches there.
    /// </summary>
    private void LookFirstAnchor(object editorElement, SmartItem item, ITypeString it, object blockElement, int line,
        List<AnchorItem> anIt, bool write, ref bool anchorFound)
    {
        // Typed object in the signature, so that the document loads and serializes without WPF.
        RichTextBox oEditor = editorElement as RichTextBox;
        Block block = blockElement as Block;
        // A non-paragraph or empty paragraph leaves anchorFound unchanged, so the caller keeps
        // scanning.
        if (block is not Paragraph paragraph || paragraph.Inlines.Count == 0)
            return;
        AnchorItem first = anIt[0];
        // An empty first anchor accepts any non-empty paragraph.
        if (!first.IsEmpty() && GetElementAt(block, first.Token, false).ToString() != first.Anchor)
            return;
        bool changed = false;
        // The section starts at this line minus the first anchor's offset. 'changed' is discarded,
        // and anchorFound is set whether or not anything changed.
        SetSmartRecipeSection(oEditor, item, it, block, line - first.Line, anIt, write, ref changed);
        anchorFound = true;
    }

    #endregion

    #endregion
}
