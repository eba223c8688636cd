/*
 * Walks a tag value, recursing into tag managers and vectors, and appends the matching entries as
 * rows of the viewer under a lock on the shared rows collection. The path it takes depends on
 * whether config.DataSource contains a dot. Each candidate advances the currentIndex field. A
 * candidate becomes a row only once currentIndex has reached Config.StartIndex, and, when
 * Config.UseCount is set, only while rows.Count is below Config.Count. mustrefresh is passed by
 * ref through the recursion, so a column match found deep inside nested containers reaches the
 * outermost caller.
 */
using ConfigSuite;
using System;
using System.Linq;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using Kernel.Tag;
using System.Windows;
using System.Windows.Controls;
using SWTB.SymbolFactory.API;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems,
                              ICloneable,
                              Kernel.Tag.IEventHandler,
                              Graphics.Objects.Properties.INumberOfDecimals
    {
        /// <summary>
        /// Collects the rows of the viewer from a tag
        /// </summary>
        /// <param name="value">Tag to collect the rows from</param>
        /// <param name="mustrefresh">Set when a matching column tag was found</param>
        private void CollectTags(Kernel.Tag.ITypeString value, ref bool mustrefresh)
        {
            // Recursive calls take this lock again on the same thread; C# monitors are reentrant,
            // so nesting does not block.
            lock (rows)
            {
                //settings for multi tag
                string[] separators = config.DataSource.Trim().Split('.');
                // A plain name such as "Level" splits into one element and takes the
                // column-matching branch. A dotted path such as "Group.Level" gives two elements
                // and takes the path branches below.
                if (separators.Length <= 1)
                {
                    if (value is AbstractVector)
                    {
                        var vect = value as AbstractVector;
                        // An empty DynamicVector with no subscription yields one row built from
                        // getSample() instead of iterating items. Here mustrefresh is assigned
                        // rather than ORed, so it can clear a match set earlier in the recursion.
                        if (value is DynamicVector && !IsSubscribed && vect.Count == 0)
                        {
                            int[] dim = new int[3];
                            mustrefresh = MatchColumnTag(value, dim);
                            if (currentIndex >= Config.StartIndex)
                            {
                                // Example with StartIndex 2, Count 3 and UseCount set: candidates
                                // 0 and 1 are skipped, 2, 3 and 4 become rows, and later ones only
                                // advance currentIndex.
                                if (rows.Count < Config.Count || !Config.UseCount)
                                {
                                    rows.Add(vect.getSample(), Config.StartIndex);
                                }
                            }
                            currentIndex++;
                        }
                        else
                        {
                            // Resetting first makes the walk start at the first element whatever
                            // position an earlier pass left the vector in.
                            vect.Reset();
                            while (vect.MoveNext())
                            {
                                var item = vect.Current;
                                if (item == null)
                                    continue;
                                // Nested managers are expanded in place and are not counted as
                                // rows themselves.
                                if (item is TagManager)
                                {
                                    CollectTags(item, ref mustrefresh);
                                    continue;
                                }
                                int[] dim = new int[3];
                                // Non-matching items are skipped before currentIndex advances, so
                                // StartIndex counts only matching items.
                                if (!MatchColumnTag(item, dim))
                                    continue;
                                if (currentIndex >= Config.StartIndex)
                                {
                                    if (rows.Count < Config.Count || !Config.UseCount)
                                    {
                                        rows.Add(item, dim, Config.StartIndex);
                                    }
                                }
                                currentIndex++;
                            }
                        }
                    }
                    else if (value is TagManager)
                    {
                        // This one buffer is shared by the loop and by the manager-level match
                        // check after it.
                        int[] dim1 = new int[3];
                        var mgr = (value as TagManager);
                        for (int i = 0; i < mgr.Tags.Count; i++)
                        {
                            // Entries that are not ITypeString become null and match neither
                            // branch, so they are ignored.
                            var iTS = mgr.Tags[i] as ITypeString;
                            if (iTS is AbstractVector)
                            {
                                CollectTags(iTS, ref mustrefresh);
                                // Because of the short-circuit, once mustrefresh is true
                                // MatchColumnTag is no longer called for later vectors.
                                mustrefresh = mustrefresh || MatchColumnTag(iTS, dim1);
                            }
                            else if (iTS is TagManager)
                            {
                                CollectTags(iTS, ref mustrefresh);
                            }
                        }

                        // The manager itself is tried as a column only when no nested vector
                        // produced a match.
                        if (!mustrefresh && MatchColumnTag(value, dim1))
                        {
                            string path = "";
                            // When a path resolves, the DynamicVector at that path supplies the
                            // rows and the viewer is marked as fed by a dynamic vector.
                            if (TryResolveTag(value, ref path))
                            {
                                isDynamicVectorSource = true;
                                var dv = mgr.Get(path) as DynamicVector;
                                dv.Reset();
                                while (dv.MoveNext())
                                {
                                    var datav = dv.Current;
                                    if (currentIndex >= Config.StartIndex)
                                    {
                                        if (rows.Count < Config.Count || !Config.UseCount)
                                        {
                                            rows.Add(datav, Config.StartIndex);
                                        }
                                    }
                                    currentIndex++;
                                }
                            }
                            else
                            {
                                // If resolution fails, the manager itself becomes a single row.
                                if (currentIndex >= Config.StartIndex)
                                {
                                    if (rows.Count < Config.Count || !Config.UseCount)
                                    {
                                        rows.Add(value, Config.StartIndex);
                                    }
                                }
                                currentIndex++;
                            }
                        }
                    }
                    else
                    {
                        int[] dim1 = new int[3];
                        // A leaf tag becomes a row only if it matches a column. The dimensions
                        // MatchColumnTag fills in are passed on to the row.
                        if (MatchColumnTag(value, dim1))
                        {
                            if (currentIndex >= Config.StartIndex)
                            {
                                if (rows.Count < Config.Count || !Config.UseCount)
                                {
                                    rows.Add(value, dim1, Config.StartIndex);
                                }
                            }
                            currentIndex++;
                        }
                    }
                }
                else if (value is AbstractVector) //multi discrete tag
                {
                    // With a dotted source, every element of the vector is a row, with no column
                    // matching and no null check.
                    var vect = value as AbstractVector;
                    vect.Reset();
                    while (vect.MoveNext())
                    {
                        var item = vect.Current;
                        if (currentIndex >= Config.StartIndex)
                        {
                            if (rows.Count < Config.Count || !Config.UseCount)
                            {
                                rows.Add(item, Config.StartIndex);
                            }
                        }
                        currentIndex++;
                    }
                }
                else
                {
                    if (value is TagManager)
                    {
                        // The manager is narrowed to the tag named by the dotted path segments
                        // before it is added.
                        value = ResolveTypeString(value, separators);
                    }
                    if (currentIndex >= Config.StartIndex)
                    {
                        if (rows.Count < Config.Count || !Config.UseCount)
                        {
                            rows.Add(value, Config.StartIndex);
                        }
                    }
                    currentIndex++;
                }

                // Fallback for when nothing has been collected yet. Because rows is shared, on
                // recursive calls this fires only while the whole collection is still empty.
                if (rows.Count == 0 && value is ITag)
                {
                    if (currentIndex >= Config.StartIndex)
                    {
                        if (rows.Count < Config.Count || !Config.UseCount)
                        {
                            rows.Add(value, Config.StartIndex);
                        }
                    }
                    currentIndex++;
                }
            }
        }
    }
}
