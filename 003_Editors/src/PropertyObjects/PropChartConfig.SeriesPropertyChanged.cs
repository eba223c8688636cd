/*
 * Keeps a chart's category (X axis) entries in step with the header of a series item. Header
 * changes rebuild the category list, and any other property change only raises a Categories
 * notification. The old header is parsed as a tag expression and its entries are removed from
 * every Serie. The new header is then parsed and its entries are inserted at the position the
 * removal freed. Each Serie's CategoryValues and DataValues are edited at the same index, which
 * keeps labels and data aligned. A single Categories change is raised when the work ends.
 */
using System;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using WPFHelpers.Collections;
using Kernel;
using Kernel.Tag;
using WPFHelpers;
using Kernel.Helpers;

namespace Editors.PropertyObjects
{
    public partial class PropChartConfig :
        AbstractPropertyContainer, IComparable, ICloneable, IDisposable,
        IDataErrorInfo, IScreenTagProperty
    {
        void Series_PropertyChanged(object sender,
            PropertyChangedEventArgs e)
        {
            // A ShowTagPicker change returns at once, without touching the categories or raising
            // any notification.
            if (e.PropertyName == "ShowTagPicker")
            {
                return;
            }

            // Every property other than Header only announces that the categories changed, without
            // editing any series.
            if (e.PropertyName != "Header")
            {
                SetChanged("Categories");
                return;
            }

            // These flags stay set until the finally block clears them, so they cover the whole
            // rebuild even when an exception is thrown.
            RemovingChangingCategory = true;
            categoriesUpdated = false;

            // A sender that is not a ChartValue, or a chart with no series, skips straight to the
            // finally block, which still raises Categories.
            ChartValue cv = sender as ChartValue;
            GeneralTagEnumerator tagEnum = null;
            GeneralTagEnumerator headerTagEnum = null;

            try
            {
            if (cv != null && this.Series.Count > 0)
            {
                ChartValue found = null;
                // The removal step sets idx to the old entry's position, and the new entries are
                // inserted there, so the edited category keeps its place.
                int idx = -1;
                string header = "";

                // InitialHeader is used to find the entries to delete, because the current Header
                // already holds the new text.
                tagEnum = new GeneralTagEnumerator(cv.InitialHeader, null);

                // Remove the entries of the previous header
                if (tagEnum.MoveNext()
                    && tagEnum.Current.ErrorCode.Key == EnumTagStringErrors.NoError)
                {
                    // Only a single tag, a vector or a tag manager removes entries; any other
                    // resolved type leaves the lists unchanged.
                    ITypeString value = tagEnum.FindTag(tagEnum.Current);

                    if (value is ITag tag)
                    {
                        // Category labels are the second '/'-separated part of the tag name, in
                        // quotes; for example, a tag named "Group/Temp" gives the label
                        // "\"Temp\"".
                        header = "\"" + tag.Name.ValueString.Split('/')[1] + "\"";
                        // Series[0] is used to look up the position, which is then applied to
                        // every Serie, since all series share the same category order.
                        found = this.Series[0].CategoryValues
                            .FirstOrDefault(e2 => e2.InitialHeader == header);
                        idx = this.Series[0].CategoryValues.IndexOf(found);

                        foreach (Serie serie in this.Series)
                        {
                            // Both lists are trimmed at the same index so that each label stays
                            // paired with its data value.
                            serie.CategoryValues.RemoveAt(idx);
                            serie.DataValues.RemoveAt(idx);
                        }
                    }
                    else if (value is AbstractVector vector)
                    {
                        vector.Reset();

                        while (vector.MoveNext())
                        {
                            ITag vTag = vector.Current as ITag;

                            if (vTag == null)
                            {
                                continue;
                            }

                            header = "\"" + vTag.Name.ValueString.Split('/')[1] + "\"";
                            found = this.Series[0].CategoryValues
                                .FirstOrDefault(e2 => e2.InitialHeader == header);

                            // Only the first element's position is kept, so each later element
                            // removes whatever entry has shifted into that same index.
                            if (idx == -1)
                            {
                                idx = this.Series[0].CategoryValues.IndexOf(found);
                            }

                            foreach (Serie serie in this.Series)
                            {
                                serie.CategoryValues.RemoveAt(idx);
                                serie.DataValues.RemoveAt(idx);
                            }
                        }
                    }
                    else if (value is TagManager manager)
                    {
                        // FlatTags is walked the same way as a vector: the first match fixes idx,
                        // and each tag removes one entry per Serie.
                        foreach (ITag fTag in manager.FlatTags)
                        {
                            header = "\"" + fTag.Name.ValueString.Split('/')[1] + "\"";
                            found = this.Series[0].CategoryValues
                                .FirstOrDefault(e2 => e2.InitialHeader == header);

                            if (idx == -1)
                            {
                                idx = this.Series[0].CategoryValues.IndexOf(found);
                            }

                            foreach (Serie serie in this.Series)
                            {
                                serie.CategoryValues.RemoveAt(idx);
                                serie.DataValues.RemoveAt(idx);
                            }
                        }
                    }
                }
                else
                {
                    // When the old header is not a valid tag expression, it is matched as literal
                    // text against InitialHeader.
                    found = this.Series[0].CategoryValues
                        .FirstOrDefault(e2 => e2.InitialHeader == cv.InitialHeader);
                    idx = this.Series[0].CategoryValues.IndexOf(found);

                    // The loop repeats the lookup after each removal, so every entry with that
                    // header is removed, not just the first.
                    while (found != null)
                    {
                        int foundIdx = this.Series[0].CategoryValues.IndexOf(found);

                        foreach (Serie serie in this.Series)
                        {
                            serie.CategoryValues.RemoveAt(foundIdx);
                            serie.DataValues.RemoveAt(foundIdx);
                        }

                        found = this.Series[0].CategoryValues
                            .FirstOrDefault(e2 => e2.InitialHeader == cv.InitialHeader);
                    }
                }

                // Add the entries of the new header
                headerTagEnum = new GeneralTagEnumerator(cv.Header, null);

                // If the new header is empty or not a valid tag, it becomes a literal label with a
                // data value of "0".
                if (!headerTagEnum.MoveNext()
                    || headerTagEnum.Current.ErrorCode.Key != EnumTagStringErrors.NoError)
                {
                    foreach (Serie serie in this.Series)
                    {
                        // Add to X axis label
                        serie.CategoryValues.Insert(idx, new ChartValue(cv.Header));

                        // Add to data (Y axis)
                        serie.DataValues.Insert(idx, new ChartValue("0"));
                    }
                }
                else
                {
                    ITypeString value = headerTagEnum.FindTag(headerTagEnum.Current);

                    if (value is ITag tag)
                    {
                        // The label is the quoted name part, while the data value is the unquoted
                        // name, for example "\"Temp\"" and "Temp".
                        string txt = tag.Name.ValueString.Split('/')[1];

                        foreach (Serie serie in this.Series)
                        {
                            // Add to X axis label
                            serie.CategoryValues.Insert(
                                idx, new ChartValue("\"" + txt + "\""));

                            // Add to data (Y axis)
                            serie.DataValues.Insert(
                                idx, new ChartValue(txt));
                        }
                    }
                    else if (value is AbstractVector vector)
                    {
                        vector.Reset();

                        while (vector.MoveNext())
                        {
                            ITag vTag = vector.Current as ITag;

                            if (vTag == null)
                            {
                                continue;
                            }

                            string txt = vTag.Name.ValueString.Split('/')[1];

                            foreach (Serie serie in this.Series)
                            {
                                // Add to X axis label
                                serie.CategoryValues.Insert(
                                    idx, new ChartValue("\"" + txt + "\""));

                                // Add to data (Y axis)
                                serie.DataValues.Insert(
                                    idx, new ChartValue(txt));
                            }

                            // Advancing idx after each tag keeps the inserted entries in the
                            // vector's order instead of reversing them.
                            idx++;
                        }
                    }
                    else if (value is TagManager manager)
                    {
                        foreach (ITag fTag in manager.FlatTags)
                        {
                            string txt = fTag.Name.ValueString.Split('/')[1];

                            foreach (Serie serie in this.Series)
                            {
                                // Add to X axis label
                                serie.CategoryValues.Insert(
                                    idx, new ChartValue("\"" + txt + "\""));

                                // Add to data (Y axis)
                                serie.DataValues.Insert(
                                    idx, new ChartValue(txt));
                            }

                            // Advancing idx after each tag gives the manager's tags consecutive
                            // positions in FlatTags order.
                            idx++;
                        }
                    }
                }

                // Both enumerators are disposed here on the normal path; they are created only when a
                // ChartValue sender and at least one Serie exist.
                tagEnum.Dispose();
                // Clearing the references after disposing stops the finally block from disposing
                // these enumerators a second time.
                tagEnum = null;

                headerTagEnum.Dispose();
                headerTagEnum = null;
            }
            }
            finally
            {
            // These calls only act on the exception path, where the normal-path disposal above was
            // skipped.
            tagEnum?.Dispose();
            headerTagEnum?.Dispose();

            // Flags are reset and a single Categories change is raised once the update of the
            // series ends.
            categoriesUpdated = true;
            RemovingChangingCategory = false;
            // This runs even when no entries were edited, so listeners always see one Categories
            // change per Header event.
            SetChanged("Categories");
            }
        }
    }
}
