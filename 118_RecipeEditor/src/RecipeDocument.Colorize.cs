/*
 * Works out runtime tag errors for a recipe's items and paints background highlights on anchor
 * tokens in a rich text editor. ColorAnchors chooses a path from isClean and the change action: it
 * paints every smart item, paints only the changed item, or repaints with a null brush. When
 * painting, each item gets Aqua, and its non-empty anchors get Lime when IsAnchorsUnique reports
 * them unique and Yellow otherwise. All painting happens between BeginInit and EndInit on the
 * editor, and the _Blocks field holds the editor's block list only for the length of the call.
 */
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using Kernel.Tag;
using System.Linq;
using RecipeEditor.Objects.Properties;
using Editors;

namespace RecipeEditor
{
    public partial class RecipeDocument : AbstractDocument, Kernel.Tag.IReferencedObject
    {
        #region Colorize
        /// <summary>
        /// Sets IsErrorInRuntime only for items whose tag name does not resolve directly through
        /// TagManager, so items that resolve directly keep their current flag. An exception on one
        /// item leaves that item's flag unchanged and the loop goes on to the next item. A null
        /// recipe does nothing.
        /// </summary>
        private void Check_Runtime(Recipe r)
        {
            if (r != null)
            {
                foreach (RecipeItem item in r.Items)
                {
                    try
                    {
                        ITag tag = TagManager.GetRuntimeTagFromTagName(item.TagName) as ITag;

                        if (tag == null)
                        {
                            // Fallback search with the tag name prefixed by '@'. Each match from
                            // the enumerator goes to a new GeneralTagEnumerator, and tag keeps
                            // only the result of the last iteration.
                            TagEnumerator enumerator = new TagEnumerator($"{'@'}{item.TagName}", null);

                            while (enumerator.MoveNext())
                            {
                                GeneralTagEnumerator enumeratorT = new GeneralTagEnumerator($"{'@'}{item.TagName}", null);

                                tag = enumeratorT.FindTag(enumerator.Current, true, false) as ITag;

                                enumeratorT.Dispose();
                            }

                            enumerator.Dispose();

                            // If the enumerator yields nothing, tag is still null here, so the
                            // flag depends on what IsDummyTag returns for null.
                            if (TagManager.IsDummyTag(tag))
                            {
                                item.IsErrorInRuntime = true;
                            }
                            else
                            {
                                item.IsErrorInRuntime = false;
                            }
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// editorElement must be a RichTextBox. itemChangedAction is compared exactly with Changed,
        /// Add and Remove, so with isClean true, a non-null itemChanged and any other action,
        /// nothing is painted.
        /// </summary>
        public void ColorAnchors( bool isClean, object editorElement, SmartItem itemChanged = null, string itemChangedAction = "")
        {
            // Typed object in the signature, so that the document loads and serializes without WPF.
            RichTextBox oEditor = editorElement as RichTextBox;
            oEditor.BeginInit();

            // Snapshot of the document blocks, taken before any painting call in this method.
            _Blocks = oEditor.Document.Blocks.ToList();

            if (!isClean)
            {
                foreach (var item in SmartConfig.SmartItems)
                {
                    DoSetAnchorBackgroundColor(item, System.Windows.Media.Brushes.Aqua, oEditor, false);

                    // Uniqueness is worked out once per item, so all of that item's anchors get
                    // the same colour.
                    bool isUnique = IsAnchorsUnique(item, oEditor, true);

                    foreach (var anchor in item.Anchors)
                    {
                        if (!anchor.IsEmpty())
                        {
                            if (isUnique)
                            {
                                SetAnchorBackgroundColor(anchor.Line + item.Line, System.Windows.Media.Brushes.Lime, anchor.Token, oEditor, false);
                            }
                            else
                            {
                                SetAnchorBackgroundColor(anchor.Line + item.Line, System.Windows.Media.Brushes.Yellow, anchor.Token, oEditor, false);
                            }
                        }
                    }
                }
            }
            else if (itemChanged != null)
            {
                // The Changed and Add branches do the same painting, for the single changed item
                // only.
                if (itemChangedAction == "Changed")
                {
                    DoSetAnchorBackgroundColor(itemChanged, System.Windows.Media.Brushes.Aqua, oEditor, false);

                    bool isUnique = IsAnchorsUnique(itemChanged, oEditor, true);

                    foreach (var item in itemChanged.Anchors)
                    {
                        if (!item.IsEmpty())
                        {
                            if (isUnique)
                            {
                                SetAnchorBackgroundColor(item.Line + itemChanged.Line, System.Windows.Media.Brushes.Lime, item.Token, oEditor, false);
                            }
                            else
                            {
                                SetAnchorBackgroundColor(item.Line + itemChanged.Line, System.Windows.Media.Brushes.Yellow, item.Token, oEditor, false);
                            }
                        }
                    }
                }
                else if(itemChangedAction == "Add")
                {
                    DoSetAnchorBackgroundColor(itemChanged, System.Windows.Media.Brushes.Aqua, oEditor, false);

                    bool isUnique = IsAnchorsUnique(itemChanged, oEditor, true);

                    foreach (var item in itemChanged.Anchors)
                    {
                        if (!item.IsEmpty())
                        {
                            if (isUnique)
                            {
                                SetAnchorBackgroundColor(item.Line + itemChanged.Line, System.Windows.Media.Brushes.Lime, item.Token, oEditor, false);
                            }
                            else
                            {
                                SetAnchorBackgroundColor(item.Line + itemChanged.Line, System.Windows.Media.Brushes.Yellow, item.Token, oEditor, false);
                            }
                        }
                    }
                }
                else if (itemChangedAction == "Remove")
                {
                    // Remove repaints with a null brush and the flag true, and only for anchors
                    // that are non-empty and accepted by CheckAnchors.
                    DoSetAnchorBackgroundColor(itemChanged, null, oEditor, true);

                    foreach (var item in itemChanged.Anchors)
                    {
                        if (!item.IsEmpty() && CheckAnchors(itemChanged, item))
                        {
                            SetAnchorBackgroundColor(item.Line + itemChanged.Line, null, item.Token, oEditor, true);
                        }
                    }
                }
            }
            else
            {
                // Clean pass over every item with a null brush and the flag false. Unlike Remove,
                // anchors here are filtered only by CheckAnchors, not by IsEmpty.
                foreach (var item in SmartConfig.SmartItems)
                {
                    DoSetAnchorBackgroundColor(item, null, oEditor, false);

                    foreach (var anchor in item.Anchors)
                    {
                        if (CheckAnchors(item, anchor))
                        {
                            SetAnchorBackgroundColor(anchor.Line + item.Line, null, anchor.Token, oEditor, false);
                        }
                    }
                }
            }

            // Clearing and nulling the field before EndInit means _Blocks holds blocks only during
            // a call, and the next call fills it again at its start.
            _Blocks.Clear();
            _Blocks = null;
            oEditor.EndInit();
        }
        #endregion
    }
}
