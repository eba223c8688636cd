/*
 * Decides whether a tag node matches the viewer's configured columns and data source, and writes
 * any array indexes found in the node's name into a caller-supplied buffer. A tag manager matches
 * only when every column path resolves to a real tag. Any other node is compared by name: its
 * chain of parents is rebuilt into a dotted path, the data source prefix is removed, and each
 * segment is compared with the column path, ignoring bracketed indexes.
 */
using System;
using Editors;
using Kernel;
using Kernel.Tag;
using Graphics.Objects.Properties;

namespace Graphics.Objects
{
    public partial class MultiTagViewer : AbstractObjectWithItems, ICloneable, IEventHandler, INumberOfDecimals
    {
        /// <summary>
        /// Checks if the columns match the data source and reads its indexes
        /// </summary>
        /// <param name="t"></param>
        /// <param name="_index"></param>
        /// <returns></returns>
        private bool MatchColumnTag(ITypeString t, int[] _index)
        {
            // For a tag manager, no name comparison is made, and an empty column list yields true.
            if (t is TagManager tagManager)
            {
                foreach (MultiTagViewerItem item in Config.ColumnsFields)
                {
                    ITag tagToMeasure = tagManager.GetTagByFullName(item.Path) as ITag;
                    // A missing or dummy tag for any column makes the whole manager a non-match.
                    if (tagToMeasure == null || TagManager.IsDummyTag(tagToMeasure))
                        return false;
                }
                return true;
            }

            // Each item either returns a verdict or is skipped with continue; false is returned
            // only when every item was skipped or the list is empty.
            foreach (MultiTagViewerItem item in Config.ColumnsFields)
            {
                string tagName = t.AtomicName != null ? t.AtomicName.ToUpper() : "";
                string indexes = "";

                //** GET INDEXES **//
                if (tagName.Contains("["))
                {
                    // For example, an atomic name of "Arr[3,4]" gives tagName "ARR" and indexes
                    // "3,4".
                    tagName = t.AtomicName.Split('[', ']')[0].ToUpper();
                    indexes = t.AtomicName.Split('[', ']')[1];
                    if (indexes.Contains(','))
                        _index[0] = Convert.ToInt32(indexes.Split(',')[0]);
                    else
                        _index[0] = Convert.ToInt32(indexes);
                    string[] matches = indexes.Split(',');
                    // Continuing "Arr[3,4]": _index becomes {3, 4, -1}. Missing positions are set
                    // to -1, but _index[0] keeps its old value when the name has no bracket. The
                    // buffer needs at least three elements.
                    _index[1] = matches.Length > 1 ? Convert.ToInt32(matches[1]) : -1;
                    _index[2] = matches.Length > 2 ? Convert.ToInt32(matches[2]) : -1;
                }

                string path = item.Path.ToUpper();
                int lastDot = path.LastIndexOf('.');

                // A path with no dot, or with a dot only at its start, is decided here by
                // comparing the tag's own name with the data source.
                if (lastDot <= 0)
                {
                    if (t is not ITag tag)
                        return false;
                    if (lastDot == -1 && IsScreenTag)
                        return true;

                    string name = "";
                    // Keeps only the part after the first '/', with any trailing index removed.
                    if (!string.IsNullOrEmpty(tag.Name.ValueString) && tag.Name.ValueString.Contains('/'))
                    {
                        name = tag.Name.ValueString.Split('/')[1].ToUpper();
                        if (name.EndsWith("]"))
                            name = name.Substring(0, name.LastIndexOf('[')).ToUpper();
                    }
                    // Screen tags are qualified with the first segment of the data source, so that
                    // both sides carry the same prefix.
                    if (IsScreenTag)
                        name = (Config.DataSource.Split('.')[0] + "." + name).ToUpper();

                    string dataSource = Config.DataSource.ToUpper();
                    if (dataSource.StartsWith("@"))
                        dataSource = dataSource.Substring(1);
                    if (dataSource.EndsWith("]"))
                        dataSource = dataSource.Substring(0, dataSource.LastIndexOf('[')).ToUpper();

                    return name.Equals(dataSource);
                }

                // Drops the last segment, so "A.C.VALUE" becomes "A.C".
                path = path.Substring(0, lastDot).ToUpper();

                string parentName = "";
                ITypeString parent = t.GetParent();
                if (parent != null && !string.IsNullOrEmpty(((AbstractTypeString)parent).StringType))
                {
                    parentName = (TagManager.FormatName((parent as TagManager).AtomicName).Substring(1) + ".").ToUpper();
                    // Walks up while ancestors have a non-empty StringType, prefixing each name so
                    // the outermost comes first.
                    while (parent != null && parent.GetParent() != null && !string.IsNullOrEmpty(parent.GetParent().StringType))
                    {
                        parent = parent.GetParent();
                        parentName = ((TagManager.FormatName((parent as TagManager).AtomicName).Substring(1) + ".").ToUpper() + parentName).ToUpper();
                    }
                }

                if (IsScreenTag)
                    parentName = (Config.DataSource.Split('.')[0] + (string.IsNullOrEmpty(parentName) ? "" : "." + parentName)).ToUpper();

                string dataSourceName = Config.DataSource.ToUpper();
                if (dataSourceName.StartsWith('@'))
                    dataSourceName = dataSourceName.Substring(1);

                // For example, with data source "@DS", "DS.A." becomes ".A." and then "A.". Adding
                // an atomic name of "C[2]" gives "A.C[2]".
                if (parentName.StartsWith(dataSourceName))
                {
                    parentName = parentName.Remove(parentName.IndexOf(dataSourceName), dataSourceName.Length).ToUpper();
                    // Leaves only the text after the last bracket.
                    if (parentName.StartsWith("["))
                        parentName = parentName.Split('[', ']')[parentName.Split('[', ']').Length - 1].ToUpper();
                    while (parentName.StartsWith("."))
                        parentName = parentName.Substring(1);
                }

                parentName += t.AtomicName.ToUpper();

                // "A.C" ends with "C", so this item is checked. Items whose paths end differently
                // are skipped.
                if (!path.EndsWith(tagName))
                    continue;
                if (path.Split('.').Length != parentName.Split('.').Length)
                    continue;

                string[] parts = path.Split('.');
                string[] parentParts = parentName.Split('.');
                // "A" equals "A", and "C" equals "C" once "[2]" is dropped, so this example
                // returns true. The first mismatched segment returns false without checking the
                // other items.
                for (int i = 0; i < parentParts.Length; i++)
                {
                    string pathPart = parts[i];
                    if (pathPart.Contains("["))
                        pathPart = pathPart.Split('[')[0];
                    string parentPart = parentParts[i];
                    if (parentPart.Contains("["))
                        parentPart = parentPart.Split('[')[0];
                    if (!pathPart.Equals(parentPart))
                        return false;
                }
                return true;
            }

            return false;
        }
    }
}
