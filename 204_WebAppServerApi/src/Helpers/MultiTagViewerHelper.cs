/*
 * Serves a multi-tag viewer's rows in pages capped by size. GenerateMTVRows resolves the data
 * source tag and walks each column path through tag managers, vectors and tags to collect one
 * property list per column. It turns those lists into rows of "name;index" cells. The built rows
 * are cached in static dictionaries keyed by source and columns, under one lock. They are rebuilt
 * when a request starts at index zero or the stored signature differs, and are reused for later
 * pages. Each page's LastIndex is the start index for the next page.
 */
using System;
using System.Collections.Generic;
using Kernel.Base;
using Kernel.Tag;
using ServiceCommonTypes.Tags;
using ProtoBuf;
using System.IO;
using System.Linq;
using PrimaryGraph;
using Kernel.Logic;
using System.Threading;

namespace WebAppServerApi.Helpers
{
    public class MultiTagViewerHelper
    {
        /// <summary>
        /// Built row lists per key from GetRowsDataKey, shared by all requests; this dictionary
        /// object is also the lock that guards both caches.
        /// </summary>
        private static Dictionary<int, List<MultiTagViewerRowConfig>> vectorsRowsData = new Dictionary<int, List<MultiTagViewerRowConfig>>();

        /// <summary>
        /// Source and ordered column list of each cached entry, guarded by the same lock as vectorsRowsData.
        /// </summary>
        private static Dictionary<int, string> rowsDataSignatures = new Dictionary<int, string>();

        /// <summary>
        /// Returns the page of rows starting at lastIndex, or null when building fails with no
        /// matching cache or lastIndex is past the end. The configUseCount, configStartIndex and
        /// configCount arguments only matter when rows are built, so a reused list keeps the range
        /// it was built with.
        /// </summary>
        public static MultiTagViewerConfig GenerateMTVRows(string dataSource, string[] columnPaths, int lastIndex, bool configUseCount, int configStartIndex, int configCount)
        {
            int vector = 0;
            List<MultiTagViewerRowConfig> multiTagViewerRowConfigs = null;
            long configSize;
            int rowsCount;
            int nRow;
            MultiTagViewerConfig mtvConfig = null;
            int i;
            string path;
            // Key is a sum of hash codes, so reordering the same columns gives the same key, and
            // different sources or column sets can collide; the stored signature is compared
            // before cached rows are reused.
            int rowsDataKey = GetRowsDataKey(dataSource, columnPaths);
            // NUL separators keep a source "a" with column "bc" distinct from a source "ab" with
            // column "c".
            string rowsDataSignature = dataSource + "\0" + string.Join("\0", columnPaths);
            string cachedSignature;
            List<MultiTagViewerItem> multiTagViewerItems = new List<MultiTagViewerItem>();

            for (i = 0; i < columnPaths.Length; i++)
            {
                path = columnPaths[i];
                multiTagViewerItems.Add(new MultiTagViewerItem { Path = path });
            }

            Dictionary<int, List<MultiTagViewerRowConfig>> rowsDataLock = vectorsRowsData;
            bool gotLock = false;
            try
            {
                // The ref flag makes the finally block exit only when the lock was really taken,
                // even if Enter itself throws.
                Monitor.Enter(rowsDataLock, ref gotLock);
                try
                {
                    // Index zero always rebuilds, so a first page reflects current tags and any
                    // new range arguments.
                    if (lastIndex == 0)
                    {
                        multiTagViewerRowConfigs = BuildRowConfigs(dataSource, multiTagViewerItems, configUseCount, configStartIndex, configCount);
                        vectorsRowsData[rowsDataKey] = multiTagViewerRowConfigs;
                        rowsDataSignatures[rowsDataKey] = rowsDataSignature;
                    }
                    else if (!vectorsRowsData.ContainsKey(rowsDataKey) || !rowsDataSignatures.TryGetValue(rowsDataKey, out cachedSignature) || cachedSignature != rowsDataSignature)
                    {
                        // Rebuilt when no entry exists or when a different source or column set
                        // landed on the same key.
                        multiTagViewerRowConfigs = BuildRowConfigs(dataSource, multiTagViewerItems, configUseCount, configStartIndex, configCount);
                        vectorsRowsData[rowsDataKey] = multiTagViewerRowConfigs;
                        rowsDataSignatures[rowsDataKey] = rowsDataSignature;
                    }
                    else
                    {
                        multiTagViewerRowConfigs = vectorsRowsData[rowsDataKey];
                    }
                }
                catch (Exception)
                {
                    // A failed build falls back to an earlier list only when it has the same
                    // signature; otherwise the list stays null and the method returns null.
                    if (vectorsRowsData.ContainsKey(rowsDataKey) && rowsDataSignatures.TryGetValue(rowsDataKey, out cachedSignature) && cachedSignature == rowsDataSignature)
                        multiTagViewerRowConfigs = vectorsRowsData[rowsDataKey];
                }
            }
            finally
            {
                if (gotLock) Monitor.Exit(rowsDataLock);
            }

            if (multiTagViewerRowConfigs == null)
            {
                return null;
            }

            // The whole list is serialized once, so pages are sized by the average row size rather
            // than by each row's size.
            configSize = GetByteSize(multiTagViewerRowConfigs);
            rowsCount = multiTagViewerRowConfigs.Count;

            if (configSize > 1500000)
            {
                // Scales the row count to fit about 1,500,000 bytes: 1000 rows serializing to
                // 3,000,000 bytes give round(1000 * 1500000 / 3000000) = 500 rows per page.
                rowsCount = (int)Math.Round(multiTagViewerRowConfigs.Count * 1500000d / configSize);
            }

            // Clamps to what remains: with 1000 rows and lastIndex 800, 200 <= 500, so the page
            // holds 200 rows. When lastIndex exceeds the count this turns negative, and the next
            // check returns null before it is used.
            if (multiTagViewerRowConfigs.Count - lastIndex <= rowsCount)
            {
                rowsCount = multiTagViewerRowConfigs.Count - lastIndex;
            }

            if (multiTagViewerRowConfigs.Count < lastIndex)
            {
                return null;
            }

            mtvConfig = new MultiTagViewerConfig(multiTagViewerRowConfigs.Count, rowsCount);

            for (nRow = lastIndex; nRow < rowsCount + lastIndex; nRow++)
            {
                mtvConfig.RowsConfig[vector] = multiTagViewerRowConfigs[nRow];
                vector++;
            }

            // Becomes the next start index, 1000 in the example, which equals the row count once
            // the last page is sent.
            mtvConfig.LastIndex = lastIndex + vector;

            return mtvConfig;
        }

        /// <summary>
        /// Resolves dataSource as a runtime tag name. If the tag is null, every column yields no
        /// properties and the row list is empty.
        /// </summary>
        private static List<MultiTagViewerRowConfig> BuildRowConfigs(object dataSource, List<MultiTagViewerItem> items, bool useCount, int startIndex, int count)
        {
            var tag = TagManager.GetRuntimeTagFromTagName((string)dataSource);
            return CreateRowConfigs(dataSource, items, tag, useCount, startIndex, count);
        }


        /// <summary>
        /// Builds one row per property of the first kept column. For column k, each row holds the
        /// entry at that row index from the k-th non-empty property list.
        /// </summary>
        private static List<MultiTagViewerRowConfig> CreateRowConfigs(object dataSource, List<MultiTagViewerItem> items, object tag, bool useCount, int startIndex, int count)
        {

            List<MultiTagViewerRowConfig> multiTagViewerRowConfigs = new List<MultiTagViewerRowConfig>();
            List<List<ITagProperty>> listOnPropertyList = new List<List<ITagProperty>>();
            foreach (MultiTagViewerItem item in items)
            {
                List<ITagProperty> list = GetTagProperties(dataSource, item.Path, tag);
                // Columns without properties are dropped here, so later columns move down to lower
                // k in ColumnsTagPath.
                if (list != null && list.Count > 0)
                {
                    listOnPropertyList.Add(new List<ITagProperty>(list));
                }

            }

            if (listOnPropertyList.Count > 0)
            {
                int nStart = 0;
                int nEnd = (listOnPropertyList[0]).Count;

                // Example: 50 properties with start 10 and count 100 build rows 10 to 49, stored
                // from list position zero through j - nStart.
                if (useCount)
                {
                    nStart = startIndex;
                    nEnd = Math.Min(nEnd, nStart + count);
                }

                for (int j = nStart; j < nEnd; j++)
                {
                    MultiTagViewerRowConfig multiTagViewerRowConfig = new MultiTagViewerRowConfig(j, items.Count);
                    multiTagViewerRowConfigs.Add(multiTagViewerRowConfig);

                    for (int k = 0; k < listOnPropertyList.Count; k++)
                    {
                        List<ITagProperty> listOnProperty = listOnPropertyList[k];
                        // Every kept column list is read at the same j, so the lists are expected
                        // to line up row by row with the first.
                        string fullName = (string)((ITag)listOnProperty[j].Tag).Name.Value;
                        // Keeps only the last path segment after turning backslashes into slashes,
                        // then strips spaces. A name Area\Pump 1 with property index 3 becomes
                        // Pump1;3.
                        fullName = fullName.Replace("\\", '/'.ToString());

                        if (fullName.Contains('/'))
                        {
                            var parts = fullName.Split('/');
                            fullName = parts[parts.Length - 1];
                        }
                        if (fullName.IndexOf(" ") >= 0)
                        {
                            fullName = fullName.Replace(" ", "");
                        }
                        multiTagViewerRowConfigs[j - nStart].ColumnsTagPath[k] = $"{fullName};{listOnProperty[j].Index.ToString()}";
                        fullName = null;
                    }
                }
            }
            return multiTagViewerRowConfigs;
        }

        /// <summary>
        /// Resolves itemPath against tag recursively. The part before the first dot names a child
        /// and the rest is passed down; the leaf ITag adds the property named by the remaining
        /// segment. Returns null for a null tag or an empty path.
        /// </summary>
        private static List<ITagProperty> GetTagProperties(object dataSource, object itemPath, object tag)
        {
            List<ITagProperty> list = new List<ITagProperty>();
            if (tag == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty((string)itemPath))
            {
                return null;
            }
            int iPos = ((string)itemPath).IndexOf('.');
            string sChildName = "";
            string sUpperName = "";
            if (iPos < 0)
            {
                // A vector keeps the whole path, so every element is resolved with the same path
                // and adds its own property; this gives one row per element.
                if (tag is AbstractVector)
                {
                    sUpperName = (string)itemPath;
                }
                else
                {
                    // With no dot on a non-vector, the whole path is the child or property name
                    // and nothing is left to pass down.
                    sChildName = (string)itemPath;
                    sUpperName = string.Empty;
                }
            }
            else
            {
                sChildName = ((string)itemPath).Substring(0, iPos);
                if (tag is AbstractVector)
                {
                    sUpperName = (string)itemPath;
                }
                else
                {
                    sUpperName = ((string)itemPath).Substring(iPos + 1);
                    dataSource = string.Format("{0}.{1}", dataSource, sChildName);
                }
            }
            // Example: on a tag manager, Motor.Speed looks up child Motor and recurses with Speed.
            // On that ITag there is no dot, so the property named Speed is added.
            if (tag is ITag)
            {
                list.Add(((ITag)tag).GetProperty(((ITag)tag).GetPropertyIndex(sChildName)));
            }
            else if (tag is TagManager)
            {
                TagManager xTagManager = (TagManager)tag;
                // A child that is not an ITypeString becomes null; the recursive call then returns
                // null, which is skipped.
                ITypeString childTag = xTagManager.Get(sChildName) as ITypeString;
                List<ITagProperty> childProperties = GetTagProperties(dataSource, sUpperName, childTag);
                if (childProperties != null)
                {
                    list.AddRange(childProperties);
                }
            }
            else if (tag is AbstractVector)
            {
                ((AbstractVector)tag).Reset();
                // Reset first, so iteration starts from the first element even if the vector was
                // enumerated before.
                while (((AbstractVector)tag).MoveNext())
                {
                    ITypeString tagString = ((AbstractVector)tag).Current;
                    list.AddRange(GetTagProperties(dataSource, sUpperName, tagString));
                }
            }
            sChildName = null;
            sUpperName = null;
            return list;
        }

        private static int GetRowsDataKey(object dataSource, object columnPaths)
        {
            // The addition wraps on overflow in the default unchecked context. String hash codes
            // may differ between processes, which is enough for this in-memory cache.
            int key = dataSource.GetHashCode();
            string[] paths = (string[])columnPaths;
            for (int index = 0; index < paths.Length; index++)
            {
                string columnPath = paths[index];
                key += columnPath.GetHashCode();
            }
            return key;
        }

        /// <summary>
        /// Returns the protobuf-net serialized length of config, which GenerateMTVRows uses as its
        /// page-size measure; the serialized bytes themselves are discarded.
        /// </summary>
        public static long GetByteSize(object config)
        {
            MemoryStream stream;
            long length;
            stream = new MemoryStream();
            Serializer.Serialize(stream, config);
            length = stream.Length;
            stream.Close();
            stream.Dispose();
            stream = null;
            return length;
        }


    }

    /// <summary>
    /// A column request carrying the tag path that GetTagProperties resolves.
    /// </summary>
    public class MultiTagViewerItem
    {
        private string path;
        private EnumLogicalExprItemReferenceType enumLogicalExprItemReferenceType;
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
            }
        }

        private EnumLogicalExprItemReferenceType ReferenceType
        {
            get
            {
                return enumLogicalExprItemReferenceType;
            }
            set
            {
                enumLogicalExprItemReferenceType = value;
            }
        }
    }

    
}
