/*
 * Walks a tag tree of vectors, tag managers and single tags, and collects the tags that match the
 * viewer's column configuration into pendingTagIndices, keyed by each tag's hash code. FindTag
 * recurses into children and passes down a root object (Tm) that decides which object gets
 * recorded for a matching leaf. A depth counter makes the nested calls return early, so only the
 * outermost call runs the final pass. That pass subscribes every cell of every row and registers
 * its event handlers while the grid is detached from its rows.
 */
using System;
using System.Collections.Generic;
using App.RowModels;
using ConfigSuite.RuntimeConfiguration;
using Graphics.Objects.Properties;
using Kernel.Tag;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, Kernel.Tag.IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Nesting level of FindTag calls; rows are subscribed only by the outermost call
        /// </summary>
        private int findTagDepth;

        #region Private functions
        /// <summary>
        /// The recursive function that subscribes a tag and all its childs corresponding
        /// </summary>
        /// <param name="args">The tag that will be searched</param>
        /// <param name="Tm">The tag manager the search started from</param>
        /// <param name="isTagmanager">Boolean, set to true once a matching tag was found</param>
        private void FindTag(ITypeString args, ITypeString Tm, ref bool isTagmanager)
        {
            // The grid is detached for the whole walk; nested calls detach it again, but only the
            // outermost call reattaches it at the end.
            dataGrid.ItemsSource = null;
            findTagDepth++;

            #region DynamicVector
            if (args is AbstractVector)
            {
                // An empty, unsubscribed DynamicVector has no elements to walk, so the vector
                // itself is matched and its sample is recorded with a null structure.
                if (args is DynamicVector && !IsSubscribed && ((DynamicVector)args).Count == 0)
                {
                    /// <summary>
                    /// Variable that saves the searching structure ex [0,0,0]
                    /// </summary>
                    int[] struct_dyna = new int[3];
                    isTagmanager = MatchColumnTag(args, struct_dyna);
                    ITypeString sample = ((DynamicVector)args).getSample();
                    if (!pendingTagIndices.ContainsKey(sample.GetHashCode()))
                        pendingTagIndices.Add(sample.GetHashCode(), new KeyValuePair<ITypeString, int[]>(sample, null));
                }
                else
                {
                    // cpt counts every element, including null ones, for the design-time limit
                    // below.
                    int cpt = 0;
                    AbstractVector vector = (AbstractVector)args;
                    vector.Reset();
                    while (vector.MoveNext())
                    {
                        ITypeString current = vector.Current;
                        // Outside runtime at most six elements are examined: the seventh sees cpt
                        // equal to 6 and the loop stops.
                        if (!Program.IsRuntime && cpt > 5)
                            break;
                        cpt++;
                        if (current == null)
                            continue;
                        if (current is TagManager)
                        {
                            // The first TagManager met becomes the root, and deeper managers keep
                            // it.
                            FindTag(current, Tm is TagManager ? Tm : current, ref isTagmanager);
                            continue;
                        }
                        int[] struct_dyna = new int[3];
                        // Matching vector elements are stored once per hash code, with no
                        // structure array.
                        if (MatchColumnTag(current, struct_dyna) && !pendingTagIndices.ContainsKey(current.GetHashCode()))
                            pendingTagIndices.Add(current.GetHashCode(), new KeyValuePair<ITypeString, int[]>(current, null));
                    }
                }
            }
            #endregion
            #region TagManager
            else if (args is TagManager)
            {
                TagManager manager = (TagManager)args;
                IList<object> tags = manager.Tags;
                int[] struct_dyna = new int[3];
                for (int index = 0; index < tags.Count; index++)
                {
                    ITypeString child = tags[index] as ITypeString;
                    if (child is AbstractVector)
                    {
                        // A vector whose sample is a TagManager becomes the root for its own
                        // elements. The vector itself can also set the match flag after the
                        // recursion.
                        FindTag(child, ((AbstractVector)child).getSample() is TagManager ? child : Tm, ref isTagmanager);
                        isTagmanager = isTagmanager || MatchColumnTag(child, struct_dyna);
                    }
                    else if (child is TagManager)
                        FindTag(child, Tm is TagManager ? Tm : child, ref isTagmanager);
                    else if (child is ITag)
                        FindTag(child, Tm, ref isTagmanager);
                }

                // This fallback runs only when no child matched but the manager itself does. It
                // then records every element of the DynamicVector found at the resolved path.
                if (!isTagmanager && MatchColumnTag(args, struct_dyna))
                {
                    // TryResolveTag fills the path through the ref argument.
                    string path = "";
                    if (TryResolveTag(args, ref path))
                    {
                        DynamicVector Managr = manager.Get(path) as DynamicVector;
                        if (Managr != null)
                        {
                            Managr.Reset();
                            while (Managr.MoveNext())
                            {
                                var Temp = Managr.Current;
                                if (!pendingTagIndices.ContainsKey(Temp.GetHashCode()))
                                    pendingTagIndices.Add(Temp.GetHashCode(), new KeyValuePair<ITypeString, int[]>(Temp, null));
                            }
                        }
                    }
                }
            }
            #endregion
            #region Tags
            else
            {
                int[] struct_dyna = new int[3];
                if (MatchColumnTag(args, struct_dyna))
                {
                    // If the first column path has no dot, the leaf is recorded directly. If the
                    // root is a registered TagManager, the leaf is recorded once. Otherwise the
                    // root is recorded in the leaf's place, carrying the leaf's structure array.
                    if (!Config.ColumnsFields[0].Path.Contains("."))
                        pendingTagIndices.Add(args.GetHashCode(), new KeyValuePair<ITypeString, int[]>(args, struct_dyna));
                    else if (Tm is TagManager && TagManager.Managers.ContainsValue((TagManager)Tm))
                    {
                        if (!pendingTagIndices.ContainsKey(args.GetHashCode()))
                            pendingTagIndices.Add(args.GetHashCode(), new KeyValuePair<ITypeString, int[]>(args, struct_dyna));
                    }
                    else if (!pendingTagIndices.ContainsKey(Tm.GetHashCode()))
                        pendingTagIndices.Add(Tm.GetHashCode(), new KeyValuePair<ITypeString, int[]>(Tm, struct_dyna));
                }
            }
            #endregion

            // Only the outermost call gets past this check, so subscription happens once after the
            // whole tree has been walked.
            findTagDepth--;
            if (findTagDepth > 0)
                return;

            // Rows are locked so the list and its indices stay stable while cells subscribe.
            lock (rows)
            {
                foreach (MultiTagViewerRow row in rows)
                {
                    KeyValuePair<Guid, MultiTagViewerRowItemWrapper> cell;
                    row.Reset();
                    while (row.MoveNext())
                    {
                        cell = row.Current;
                        // The channel name is the item's column index as text. The row number is
                        // the row's position plus Config.StartIndex, so the third row with
                        // StartIndex 10 gives 12.
                        SubscribeTag(_engine, true, cell.Value.MultiTagItem, this, config.ColumnsFields.IndexOf(cell.Value.MultiTagItem).ToString(), rows.IndexOf(row) + Config.StartIndex);
                        cell = row.Current;
                        // Each cell is wired for property changes, text-box updates and grid-cell
                        // lookup.
                        cell.Value.RegisterOnPropertyChanged(HandlePropertyChanged);
                        cell.Value.RegisterOnUpdateTextBoxEvent(UpdateCurrentCellForRow);
                        cell.Value.RegisterOnGetGridCellEvent(FindCellForItem);
                    }
                }
            }
            // The grid is reattached to the rows once every cell has been subscribed.
            dataGrid.ItemsSource = rows;
        }
        #endregion
    }
}
