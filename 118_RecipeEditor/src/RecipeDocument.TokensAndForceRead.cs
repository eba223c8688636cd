using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Xml.Serialization;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using Editors.Dialogs;
using Editors;
using RecipeEditor.Objects.Properties;
using ConfigSuite.Internationalization;
using ConfigSuite.ProjectSettings;

namespace RecipeEditor
{
    /// <summary>
    /// RecipeDocument
    /// </summary>
    public partial class RecipeDocument : AbstractDocument, IReferencedObject
    {
        #region SmartConfig


        /// <summary>
        /// Count the non-empty lines from the given line on, stopping after
        /// a line with fewer tokens than requested or at an empty line
        /// </summary>
        /// <param name="line"></param>
        /// <param name="oEditor"></param>
        /// <param name="token"></param>
        public int GetNumberOfLineTokens(int line, int token, object editorElement)
        {
            // Typed object in the signature, so that the document loads and serializes without WPF.
            RichTextBox oEditor = editorElement as RichTextBox;
            // Starts at 1 so the loop condition holds for token 0 or 1 even when the first block
            // is not a paragraph.
            int count = 1;
            int lines = 0;
            string text = null;

            if (oEditor == null || line < 0 || line >= oEditor.Document.Blocks.Count)
                return 0;

            // The block list is kept between calls and rebuilt only when missing or under unit
            // tests.
            if (_Blocks == null || ProjectSettingsHandler.IsUnitTest)
                _Blocks = oEditor.Document.Blocks.ToList();

            do
            {
                text = null;
                var paragraph = _Blocks[line] as Paragraph ;
                List<Inline> inlines;

                // A block that is not a paragraph is skipped without being counted, and the
                // previous token count still controls the loop.
                if (paragraph != null)
                {
                    inlines = paragraph.Inlines.ToList();

                    for (int j = 0; j < inlines.Count; j++)
                    {
                        // get string to parse
                        var inline = inlines[j];
                        if (inline is Run re)
                            text = text + re.Text;
                    }
                    inlines.Clear();

                    text = text?.Trim();

                    // stop at the first empty line
                    if (string.IsNullOrEmpty(text))
                        break;

                    count = CountTokensInLine(text);
                    lines++;
                }

                line++;
            } while (line >= 0 && line < oEditor.Document.Blocks.Count && count - (token - 1) > 0);

            return lines;
        }
        
        public int CountTokensInLine(string sLine)
        {
            // count the tokens
            int nCountLimiters = 0;

            // flag set while we are inside a token
            var countChar = false;

            // Go through all the chars of the string and identify the tokens
            for (var i = 0; i < sLine.Length; i++)
            {
                var c = sLine[i];

                // letters, digits, operators and the decimal mark belong to a token
                bool partOfToken = char.IsLetterOrDigit(c)
                    || _TrimChars.Contains(c)
                    || (_SplitChars.Contains('.') && c == ',')
                    || (_SplitChars.Contains(',') && c == '.');

                if (partOfToken)
                {
                    if (countChar == false)
                        nCountLimiters++;
                    countChar = true;
                }

                if (!_SplitChars.Contains(c))
                    continue;

                // a separator closes the token; skip the following separators
                countChar = false;
                // A run of separators such as several spaces closes only one token.
                while (i < sLine.Length && _SplitChars.Contains(sLine[i]))
                    i++;

                // Undoes the last step of the inner loop, because the for loop's own increment
                // would otherwise skip the first character after the separators.
                i--;
            }

            return nCountLimiters;
        }
        
        /// <summary>
        /// Get Number of Tokens into Line
        /// </summary>
        /// <param name="line"></param>
        /// <param name="oEditor"></param>
        /// <param name="token"></param>
        public int GetNumberOfColumnsTokens(int line, int token, object editorElement)
        {
            // Typed object in the signature, so that the document loads and serializes without WPF.
            RichTextBox oEditor = editorElement as RichTextBox;
            if (oEditor == null || line < 0 || line >= oEditor.Document.Blocks.Count)
                return 0;

            var paragraph = oEditor.Document.Blocks
                .ElementAt(line) as Paragraph;
            if (paragraph == null || paragraph.Inlines.Count == 0)
            {
                return 0;
            }

            string text = "";
            TextRange textRange = null;
            foreach (var inline in paragraph.Inlines)
            {
                textRange = new TextRange(inline.ContentStart, 
                    inline.ContentEnd);
                text = text + textRange.Text;
            }

            // Returns zero or a negative value when the line has fewer tokens than token.
            return CountTokensInLine(text) - (token - 1);
        }

        #endregion

        /// <summary>
        /// Fix the items line when adding or removing lines on recipe
        /// </summary>
        /// <param name="oEditor"></param>
        public void FixItemsLine(object editorElement)
        {
            // Typed object in the signature, so that the document loads and serializes without WPF.
            RichTextBox oEditor = editorElement as RichTextBox;
            foreach (var item in SmartConfig.SmartItems)
            {
                int line = GetAnchorLine(oEditor, item);

                if (line != item.Line)
                {
                    item.Line = line;
                    IsDirty = true;
                }
            }
        }
        
        #region ForceRead

        private List<ITag> ReadTags(ITypeString t, int vectLen, List<ITag> l)
        {
            if (l == null)
                l = new List<ITag>();

            if (t is ITag)
            {
                // At most vectLen tags are gathered and later tags are dropped.
                if (l.Count < vectLen)
                    l.Add(t as ITag);
            }
            else if (t is AbstractVector)
            {
                if (t is DynamicVector)
                {
                    bool createdNew;
                    bool hadData = false;
                    ((DynamicVector)t).mutex = new Mutex(true, t.AtomicName, out createdNew);
                    if (!createdNew)
                    {
                        createdNew = ((DynamicVector)t).mutex.WaitOne();
                    }
                    try
                    {
                        // Adds elements up to vectLen so every index of the vector can be read. A
                        // vector already at that size gets none.
                        for (int i = ((DynamicVector)t).Size1.ValueInt; i < vectLen; i++)
                        {
                            ((DynamicVector)t).Add(false, true);
                            hadData = true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        ((DynamicVector)t).mutex.ReleaseMutex();
                        // The notice is sent only after the mutex is released and only when
                        // elements were added.
                        if (hadData)
                            OnUpdateMTVDynamic(t.AtomicName);
                    }
                }

                ((AbstractVector)t).Reset();
                while (((AbstractVector)t).MoveNext())
                {
                    ITypeString x = ((AbstractVector)t).Current;
                    // The same list is passed down, so tags from every level are gathered in one
                    // list.
                    ReadTags(x, vectLen, l);
                }
            }
            else if (t is TagManager)
            {
                for (int i = 0; i < ((TagManager)t).Tags.Count; i++)
                {
                    var v = ((TagManager)t).Tags[i] as ITypeString;
                    ReadTags(v, vectLen, l);
                }
            }

            return l;
        }
        #endregion

        /// <summary>
        /// Method to Load Recipe Document
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private Recipe LoadDefinitions(string fileName)
        {
            Recipe atf = null;
            FileStream fs = null;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    return null;

                // FileShare.Read lets other readers open the file while it is being deserialized.
                fs = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                atf = new XmlSerializer(typeof(Recipe)).
                    Deserialize(fs) as Recipe;
            }
            catch (Exception e)
            {
                // A failure to open or parse is logged and the method returns null, as it does for
                // an empty file name.
                RuntimeLogger.Log(LogLevel.MessageSeverity.Error, RuntimeSource.Recipe, string.Format(StringTable.RecipeDocument_ErrorLoadingDocument, Name), e);
            }
            finally
            {
                // Runs on every path, including the early return.
                fs?.Close();
            }

            return atf;
        }
    }
}
