/*
 * Builds paged rows for a multi-tag viewer. Each column path is resolved into a list of tag
 * properties under a runtime tag, and row i pairs the i-th property of every column as a
 * "name;index" string. Built row lists are cached per data source and column set. A call with
 * lastIndex 0 rebuilds and replaces the entry, and later calls reuse it. Each response holds rows
 * from lastIndex onward, capped so the page stays near 1,500,000 serialized bytes, and carries the
 * LastIndex for the next call.
 */
using ServiceCommonTypes.Tags;
using System;
using System.Collections.Generic;
using System.IO;
using ProtoBuf;

namespace WebAppServerApi.Helpers
{
    public class MultiTagViewerHelper
    {
        /// <summary>
        /// Shared by every caller and guarded by locking on itself; entries are added or replaced
        /// here but never removed.
        /// </summary>
        private static Dictionary<string, List<MultiTagViewerRowConfig>> DICTIONARY_Rows_CACHING = new Dictionary<string, List<MultiTagViewerRowConfig>>();

        /// <summary>
        /// Returns null when lastIndex or configStartIndex is negative, when no row list can be
        /// built or found in the cache, or when lastIndex is past the end of the list.
        /// </summary>
        public static MultiTagViewerConfig GenerateMTVRows(string dataSource, string[] columnPaths, int lastIndex, bool configUseCount, int configStartIndex, int configCount)
        {
            MultiTagViewerConfig mtcEnvironment = null;
            
            List<MultiTagViewerItem> listPaths = new List<MultiTagViewerItem>();
            List<MultiTagViewerRowConfig> listRowConfig = null;
            long size = 0;
            int maxRows = 0;

            if (lastIndex < 0 || configStartIndex < 0)
                return null;

            string index = GenerateAndGetDataSourceIndex(dataSource, columnPaths);
            foreach (string columnPath in columnPaths)
            {
                listPaths.Add(new MultiTagViewerItem() { Path = columnPath });
            }

            lock (DICTIONARY_Rows_CACHING)
            {
                try
                {
                    // A first page always rebuilds, so a new browse sees current tags and
                    // overwrites any older list under the same key.
                    if (lastIndex == 0)
                    {
                        listRowConfig = GenerateRows(dataSource, listPaths, configUseCount, configStartIndex, configCount);
                        if (!DICTIONARY_Rows_CACHING.ContainsKey(index))
                            DICTIONARY_Rows_CACHING.Add(index, listRowConfig);
                        else
                        {
                            DICTIONARY_Rows_CACHING[index] = listRowConfig;
                        }
                    }
                    else
                    {
                        // Later pages reuse the cached list, so the indexes stay consistent
                        // between calls.
                        if (DICTIONARY_Rows_CACHING.ContainsKey(index))
                        {
                            listRowConfig = DICTIONARY_Rows_CACHING[index];
                        }
                        else
                        {
                            listRowConfig = GenerateRows(dataSource, listPaths, configUseCount, configStartIndex, configCount);
                            DICTIONARY_Rows_CACHING.Add(index, listRowConfig);
                        }
                    }
                }
                catch (Exception)
                {
                    // If building throws, an earlier cached list is used; with no entry,
                    // listRowConfig stays null and the method returns null.
                    if (DICTIONARY_Rows_CACHING.ContainsKey(index))
                        listRowConfig = DICTIONARY_Rows_CACHING[index];
                }
            }

            if (listRowConfig == null)
                return null;
            size = GetByteSize(listRowConfig);
            if (size > 1500000)
            {
                // Example: 4,000 rows serializing to 3,000,000 bytes give maxRows = round(4000 *
                // 1500000 / 3000000) = 2000, assuming rows of similar size.
                maxRows = (int)Math.Round((double)listRowConfig.Count * 1500000 / size);
            }
            else
            {
                maxRows = listRowConfig.Count;
            }

            int i = 0;
            int remaining = listRowConfig.Count - lastIndex;
            // Example: with Count 4000, lastIndex 3000 and maxRows 2000, remaining is 1000, so the
            // page holds rows 3000 to 3999 and LastIndex becomes 4000.
            int stop = (remaining > maxRows ? maxRows : remaining);
            int count = stop;

            if (listRowConfig.Count < lastIndex)
                return null;

            mtcEnvironment = new MultiTagViewerConfig(listRowConfig.Count, count);
            for (i = 0; i < count; i++)
            {
                mtcEnvironment.RowsConfig[i] = listRowConfig[lastIndex + i];
            }
            // The client sends this value back as lastIndex; it equals Count once the last row has
            // been sent.
            mtcEnvironment.LastIndex = lastIndex + i;

            return mtcEnvironment;
        }

        private static List<MultiTagViewerRowConfig> GenerateRows(object runtimeTagName, List<MultiTagViewerItem> columnPaths, bool configUseCount, int configStartIndex, int configCount)
        {
            Kernel.Tag.ITypeString runtimeTagFinal = Kernel.Tag.TagManager.GetRuntimeTagFromTagName((string)runtimeTagName);
            
            return GetRowsConfig(runtimeTagName, columnPaths, runtimeTagFinal, configUseCount, configStartIndex, configCount);
        }

        /// <summary>
        /// The row count follows the first column that yields properties. Columns yielding nothing
        /// are skipped, so j counts only surviving columns, while each row is sized for
        /// arrayHeader.Count.
        /// </summary>
        private static List<MultiTagViewerRowConfig> GetRowsConfig(object oSubPath, List<MultiTagViewerItem> arrayHeader, object runtimeTagFinal, bool configUseCount, int configStartIndex, int configCount)
        {
            List<MultiTagViewerRowConfig> MtvRowsConfig = new List<MultiTagViewerRowConfig>();

            List<List<Kernel.Tag.ITagProperty>> tagPropertiesClone = new List<List<Kernel.Tag.ITagProperty>>();
            foreach (MultiTagViewerItem item in arrayHeader)
            {
                List<Kernel.Tag.ITagProperty> tags = GetTagProperties(oSubPath, item.Path, runtimeTagFinal);
                if (tags != null && tags.Count > 0)
                    tagPropertiesClone.Add(new List<Kernel.Tag.ITagProperty>(tags));
            }

            if (tagPropertiesClone.Count > 0)
            {
                int start = configStartIndex;
                // Example: if the first column has 50 properties, with start 10, configUseCount
                // set and configCount 20, rows 10 to 29 are built and stored at list positions 0
                // to 19.
                int end = tagPropertiesClone[0].Count;
                if (configUseCount)
                    end = Math.Min(end, start + configCount);
                for (int i = start; i < end; i++)
                {
                    MtvRowsConfig.Add(new MultiTagViewerRowConfig(i, arrayHeader.Count));
                    for (int j = 0; j < tagPropertiesClone.Count; j++)
                    {
                        List<Kernel.Tag.ITagProperty> tags = tagPropertiesClone[j];
                        string name = (string)((Kernel.Tag.ITag)tags[i].Tag).Name.Value;
                        name = name.Replace("\\", "/");

                        if (name.Contains('/'))
                            name = name.Split('/')[name.Split('/').Length - 1];

                        if (name.IndexOf(" ") >= 0)
                        {
                            name = name.Replace(" ", "");
                        }
                        MtvRowsConfig[i - start].ColumnsTagPath[j] = name + ";" + tags[i].Index.ToString();
                        name = null;
                    }
                }
            }
            return MtvRowsConfig;
        }

        /// <summary>
        /// Resolves a dotted path recursively. The part before the first dot names a property of an
        /// ITag or a child of a TagManager, and the rest is resolved under that child. An
        /// AbstractVector passes the whole path to each element, giving one or more properties per
        /// element. Returns null for a null tag or an empty path.
        /// </summary>
        private static List<Kernel.Tag.ITagProperty> GetTagProperties(object subPath, object myValue, object myTag)
        {
            List<Kernel.Tag.ITagProperty> result = new List<Kernel.Tag.ITagProperty>();
            if (myTag == null)
                return null;
            if (string.IsNullOrEmpty((string)myValue))
                return null;

            int end = ((string)myValue).IndexOf('.');
            string tagName = "";
            string path = "";

            if (end < 0)
            {
                if (myTag is Kernel.Tag.AbstractVector)
                {
                    path = (string)myValue;
                }
                else
                {
                    tagName = (string)myValue;
                    path = string.Empty;
                }
            }
            else
            {
                tagName = ((string)myValue).Substring(0, end);
                if (myTag is Kernel.Tag.AbstractVector)
                {
                    path = (string)myValue;
                }
                else
                {
                    path = ((string)myValue).Substring(end + 1);
                    subPath = string.Format("{0}.{1}", subPath, tagName);
                }
            }

            if (myTag is Kernel.Tag.ITag)
            {
                result.Add(((Kernel.Tag.ITag)myTag).GetProperty(((Kernel.Tag.ITag)myTag).GetPropertyIndex(tagName)));
            }
            else if (myTag is Kernel.Tag.TagManager)
            {
                Kernel.Tag.TagManager subManager = (Kernel.Tag.TagManager)myTag;
                Kernel.Tag.ITypeString runtimeTag = subManager.Get(tagName) as Kernel.Tag.ITypeString;
                var tags = GetTagProperties(subPath, path, runtimeTag);
                if (tags != null)
                    result.AddRange(tags);
            }
            else if (myTag is Kernel.Tag.AbstractVector)
            {
                ((Kernel.Tag.AbstractVector)myTag).Reset();
                // The vector was reset just before this loop, so the walk starts at its first
                // element even if it was enumerated earlier.
                while (((Kernel.Tag.AbstractVector)myTag).MoveNext())
                {
                    Kernel.Tag.ITypeString runtimeTag = ((Kernel.Tag.AbstractVector)myTag).Current;
                    result.AddRange(GetTagProperties(subPath, path, runtimeTag));
                }
            }
            tagName = null;
            path = null;
            return result;
        }

        #region CACHING
        private static string GenerateAndGetDataSourceIndex(object dataSource, object columnPaths)
        {
            // The source and the columns in their order, so no other request shares the entry.
            return dataSource + "\0" + string.Join("\0", (string[])columnPaths);
        }


        /// <summary>
        /// Serializes the value with protobuf-net into a memory stream and returns the stream
        /// length; the whole row list is serialized, not just one page.
        /// </summary>
        public static long GetByteSize(object config)
        {
            long size = 0;
            MemoryStream ms = new MemoryStream();
            Serializer.Serialize(ms, config);
            size = ms.Length;
            ms.Close();
            ms.Dispose();
            ms = null;
            return size;
        }
        #endregion
    }
}
