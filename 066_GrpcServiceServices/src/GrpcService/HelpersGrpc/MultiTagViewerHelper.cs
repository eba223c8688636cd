/*
 * Builds pages of rows for a multi-tag viewer. Each column path is resolved against the runtime
 * tag tree under a data source, the resulting cells are assembled into rows, and the row list is
 * cached per data source and column set. GenerateMTVRows drives the flow: ExtractEntireColumnRows
 * hands off to HandleARootDataSource, which walks each path with the recursive
 * ExtractItemTagProperty. A caller starts with lastIndex 0, which rebuilds and re-caches the rows,
 * then passes back each returned LastIndex to read the next page from the cached list. Page size
 * is capped so a page's serialized share of the rows stays near 1,500,000 bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ServiceCommonTypes.Tags;
using Kernel.Logic;
using Kernel.Tag;
using ProtoBuf;
using System.IO;

namespace GrpcService.HelpersGrpc
{
    public class MultiTagViewerHelper
    {
        /// <summary>
        /// Keyed by GetVectorViewerHashCode, so two different column sets with the same combined hash
        /// share one entry. All access goes through lock(buffer).
        /// </summary>
        private static Dictionary<int, List<MultiTagViewerRowConfig>> buffer = new Dictionary<int, List<MultiTagViewerRowConfig>>();

        /// <summary>
        /// Generates a list a rows for the multitagviewer. 
        /// </summary>
        /// <param name="dataSource">The Unit to which the tag items in columns belong</param>
        /// <param name="columnPaths">All column paths to be shown</param>
        /// <param name="lastIndex">final index of of the prvious request</param>
        /// <returns></returns>
        public static MultiTagViewerConfig GenerateMTVRows(string dataSource, string[] columnPaths, int lastIndex)
        {
                #region preparingVecItems
                string[] columnsPaths = columnPaths;
                List<MultiTagViewerItem> items = new List<MultiTagViewerItem>(); //i.e. NrComanda.Component, NrComanda.Param1
                foreach (string colPath in columnsPaths)
                {
                    MultiTagViewerItem multiTagViewerItem = new MultiTagViewerItem();
                    multiTagViewerItem.Path = colPath;
                    items.Add(multiTagViewerItem);
                }
                #endregion

                int hashCode = GetVectorViewerHashCode(dataSource, columnsPaths);
                long totalByteSize;

                List<MultiTagViewerRowConfig> seiGrpcVVIData = null;

                lock (buffer)
                {
                    try
                    {
                        // A request starting at index 0 always rebuilds the rows and replaces the
                        // cached list with them.
                        if (lastIndex == 0)
                        {
                            seiGrpcVVIData = ExtractEntireColumnRows(dataSource, items);
                            if (buffer.ContainsKey(hashCode) == false)
                            {
                                buffer.Add(hashCode, seiGrpcVVIData);
                            }
                            else
                            {
                                buffer[hashCode] = seiGrpcVVIData;
                            }
                        }

                        else
                        {
                            // A later page with no cached list, such as after the process
                            // restarts, rebuilds the rows so paging can still continue from
                            // lastIndex.
                            if (!buffer.ContainsKey(hashCode))
                            {
                                seiGrpcVVIData = ExtractEntireColumnRows(dataSource, items);
                                buffer.Add(hashCode, seiGrpcVVIData);
                            }
                            else
                            {
                                seiGrpcVVIData = buffer[hashCode];
                            }

                        }
                    }
                    catch (Exception)
                    {
                        // If building the rows throws, a list cached earlier under the same key is
                        // served instead; with none, the result stays null and the method returns
                        // null.
                        if (buffer.ContainsKey(hashCode))
                            seiGrpcVVIData = buffer[hashCode];
                    }
                }

                if (seiGrpcVVIData == null)
                    return null;



                // The size is the protobuf serialization of the whole list, recomputed on every
                // call, and it only sizes the page.
                totalByteSize = GetByteSize(seiGrpcVVIData);
                int maxRowsPerIteration = seiGrpcVVIData.Count;
                if (totalByteSize > 1500000)
                {
                    // Scales the row count so a page is about 1,500,000 bytes, assuming rows of
                    // similar size: 1000 rows totalling 3,000,000 bytes give round(1000 * 1500000
                    // / 3000000) = 500 rows.
                    maxRowsPerIteration = (int)(Math.Round(((double)seiGrpcVVIData.Count * 1500000) / totalByteSize));
                }

                // Clamps the last page to the rows left: with 1000 rows, a page of 500 and
                // lastIndex 700, only 300 rows are returned.
                if ((seiGrpcVVIData.Count - lastIndex) <= maxRowsPerIteration)
                    maxRowsPerIteration = seiGrpcVVIData.Count - lastIndex;

                int numberOfRows = maxRowsPerIteration;

                // A lastIndex past the end returns null, while a lastIndex equal to Count passes
                // the clamp with 0 rows and yields an empty page.
                if (seiGrpcVVIData.Count < lastIndex)
                    return null;

                MultiTagViewerConfig ret = new MultiTagViewerConfig(seiGrpcVVIData.Count, numberOfRows);




                int hfdh1 = lastIndex;
                int z = 0;

                // Copies the slice from lastIndex up to lastIndex + numberOfRows into RowsConfig,
                // starting at position 0.
                while (hfdh1 < (lastIndex + numberOfRows))
                {
                    ret.RowsConfig[z] = seiGrpcVVIData[hfdh1];
                    z++;
                    hfdh1++;
                }

                // This is the index to send on the next request: a page of 300 from index 700
                // returns 1000, which equals Count and marks the end.
                ret.LastIndex = lastIndex + z;

            return ret;
        }

        /// <summary>
        /// Returns, in input order, only the columns whose full name "dataSource.column" resolves
        /// to a runtime tag; columns that don't resolve are dropped without notice.
        /// </summary>
        public static List<string> GetMTVColumnsFields(string dataSource, string[] columnsPaths)
        {
            List<string> ret = new List<string>();
            foreach (string col in columnsPaths)
            {
                string fullColumnTagName = $"{dataSource}.{col}";
                var columnTag = TagManager.GetRuntimeTagFromTagName(fullColumnTagName);
                if(columnTag != null)
                    ret.Add(col);
            }
            return ret;
        }

        /// <summary>
        /// Creará un nov ehashcode para un conjunto de items
        /// </summary>
        /// <param name="dataSource">unidad</param>
        /// <param name="columns">campos</param>
        /// <returns></returns>
        private static int GetVectorViewerHashCode(object dataSource, object columns)
        {
            int ret = default;
            // The cast requires columns to be a string[]; any other type throws
            // InvalidCastException.
            string[] cols = (string[])columns;

            // Column hashes are combined in order, so the result depends on column order and may
            // overflow silently; string hash codes also differ between process runs, so the key only holds
            // within one process.
            ret = dataSource.GetHashCode();

            int z = 0;

            while (z < cols.Length)
            {
                string itCol = cols[z];
                
                
                ret = unchecked(ret * 31 + itCol.GetHashCode());
                z++;
            }

            return ret;
        }

        
        /// <summary>
        /// Serializes the object with protobuf-net into memory and returns the stream length in
        /// bytes, so the object must be of a type protobuf-net can serialize.
        /// </summary>
        public static long GetByteSize(object config)
        {
            long ret = 0;

            using (MemoryStream ms = new MemoryStream())
            {
                Serializer.Serialize(ms, config);
                ret = ms.Length;
                ms.Close();

                return ret;
            }

        }

        #region extract data methods
        private static List<MultiTagViewerRowConfig> ExtractEntireColumnRows(object dataSource, List<MultiTagViewerItem> items)
        {
            List<MultiTagViewerRowConfig> ret = new List<MultiTagViewerRowConfig>();
            // The data source name resolves to the root tag that every column path is walked from;
            // if it does not resolve, every column yields null and the result is an empty row
            // list.
            ITypeString rootSource = TagManager.GetRuntimeTagFromTagName((string)dataSource);

            return HandleARootDataSource(dataSource, items, rootSource);
        }

        private static List<MultiTagViewerRowConfig> HandleARootDataSource(object dataSource, List<MultiTagViewerItem> items, object source)
        {
            List<MultiTagViewerRowConfig> ret = new List<MultiTagViewerRowConfig>();

            List<List<ITagProperty>> itemsTagProperties = new List<List<ITagProperty>>();
            foreach (var it in items)
            {
                // Columns whose path yields null or no cells are left out, so a later column lands
                // at a lower position j in ColumnsTagPath than its place in items.
                List<ITagProperty> aux = ExtractItemTagProperty(dataSource, it.Path, source);
                if (aux != null && aux.Count > 0)
                    itemsTagProperties.Add(new List<ITagProperty>(aux));
            }

            if (itemsTagProperties.Count > 0)
            {
                // The first kept column fixes the row count; every other kept column must have at
                // least that many cells, because each is read at index q.
                int count1 = itemsTagProperties[0].Count;

                for (int q = 0; q < count1; q++)//rows loop
                {
                    ret.Add(new MultiTagViewerRowConfig(q, items.Count));

                    for (int j = 0; j < itemsTagProperties.Count; j++)//column loop
                    {
                        List<ITagProperty> itemProperty = itemsTagProperties[j];
                        // A cell keeps only the last segment of its tag's name, after backslashes
                        // become slashes, plus the property index: a tag named Unit\Vec\Item3 at
                        // index 2 gives "Item3;2".
                        string receivedColTag = (string)(((ITag)itemProperty[q].Tag).Name.Value);
                        receivedColTag = receivedColTag.Replace(@"\", '/'.ToString());
                        if (receivedColTag.Contains('/'))
                        {
                            receivedColTag = receivedColTag.Split('/')[receivedColTag.Split('/').Length - 1];
                        }
                        

                        ret[q].ColumnsTagPath[j] = $"{receivedColTag};{itemProperty[q].Index}";
                    }
                }
            }


            return ret;
        }

        private static List<ITagProperty> ExtractItemTagProperty(object dataSource, object itemPath, object source)
        {
            List<ITagProperty> ret = new List<ITagProperty>();

            if (source == null)
                return null;

            if (string.IsNullOrEmpty((string)itemPath))
                return null;

            // Splits the path at its first dot: the head names the member at this level and the
            // rest goes to the next level.
            int _indexOf = ((string)itemPath).IndexOf('.');
            string recipeParam = "";
            string nextParam = "";
            if (_indexOf < 0)
            {
                // A vector consumes no segment: the whole path is handed on to each of its
                // elements.
                if (source is AbstractVector)
                {
                    nextParam = (string)itemPath;
                }
                else
                {
                    // A path with no dot at a level that is not a vector is the final segment, so
                    // nothing is passed further down.
                    recipeParam = (string)itemPath;
                    nextParam = string.Empty;
                }
            }
            else
            {
                recipeParam = ((string)itemPath).Substring(0, _indexOf);
                if (source is AbstractVector)
                {
                    nextParam = (string)itemPath;
                }
                else
                {
                    nextParam = ((string)itemPath).Substring(_indexOf + 1);
                    dataSource = string.Format("{0}.{1}", dataSource, recipeParam);
                }
            }





            // Dispatch goes by runtime type, tried in this order; a source of any other type
            // yields an empty list.
            if (source is ITag)
            {
                // An ITag is a leaf and contributes the single property named by the head segment.
                ret.Add(((ITag)source).GetProperty(((ITag)source).GetPropertyIndex(recipeParam)));
                
            }
            else if (source is TagManager)
            {
                TagManager tm = (TagManager)source;
                // The as cast gives null for a child that is not an ITypeString, so the recursive
                // call returns null and nothing is added.
                ITypeString sourceValue = tm.Get(recipeParam) as ITypeString;
                var cells = ExtractItemTagProperty(dataSource, nextParam, sourceValue);
                if (cells != null)
                    ret.AddRange(cells);
            }

            else if (source is AbstractVector)
            {
                ((AbstractVector)source).Reset();

                // Reset above rewinds the vector so it is read from its start; for
                // "NrComanda.Param1" from a root TagManager, NrComanda is fetched and each vector
                // element is asked for Param1, giving one cell per element and thus one row per
                // element.
                while (((AbstractVector)source).MoveNext())
                {
                    ITypeString current = ((AbstractVector)source).Current;
                    ret.AddRange(ExtractItemTagProperty(dataSource, nextParam , current));
                }
                
            }
            

            return ret;
        }


        #endregion
    }

    /// <summary>
    /// Holds one requested column path; GenerateMTVRows creates one per entry of columnPaths and
    /// only Path is read.
    /// </summary>
    public class MultiTagViewerItem
    {
        public string Path { get; set; }
        EnumLogicalExprItemReferenceType ReferenceType { get; set; }
    }
}
