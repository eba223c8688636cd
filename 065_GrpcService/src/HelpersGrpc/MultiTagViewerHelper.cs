using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kernel;
using Kernel.Logic;
using Kernel.Tag;
using ProtoBuf;
using ServiceCommonTypes.Tags;

namespace GrpcService.HelpersGrpc
{
    /// <summary>
    /// Configures a viewer object to represent the specified data, and loads the object with the data.
    /// </summary>
    public class MultiTagViewerHelper
    {
        /// <summary>
        /// <see cref="MultiTagViewerRowConfig"/> lists cached by the hash code of the data source and its column paths.
        /// </summary>
        static Dictionary<int, List<MultiTagViewerRowConfig>> MTVConfigCache = new Dictionary<int, List<MultiTagViewerRowConfig>>();

        /// <summary>
        /// Generates an object that containes the the config data defined in <paramref name="columnPaths"/>.
        /// </summary>
        /// <param name="dataSource">The tag manager expression. The paths defined in <paramref name="columnPaths"/> are apended to this path.</param>
        /// <param name="columnPaths">Defines the path in config format: \\folder1\\folder2\\tag as a string array.</param>
        /// <param name="lastIndex">The index that the generation must start from.</param>
        /// <returns>The confg object, or null when no rows are available.</returns>
        public static MultiTagViewerConfig GenerateMTVRows(string dataSource, string[] columnPaths, int lastIndex)
        {
            List<MultiTagViewerRowConfig> list;
            long configSAizeAcceptable = 1500000;
            int windowsPerfered, count;
            MultiTagViewerConfig retConfig;

            // The key is the data source hash plus the sum of the path hashes. Column order does
            // not change it, and string hash codes are not stable across process runs, so the
            // cache is only meaningful within one process.
            var index = GetColumnsHashCode(dataSource, columnPaths);
            var items = new List<MultiTagViewerItem>();

            foreach (var path in columnPaths)
            {
                items.Add(new MultiTagViewerItem() { Path = path });
            }

            list = null;
            lock (MTVConfigCache)
            {
                try
                {
                    // The first page always rebuilds the rows. The cached list is replaced with
                    // the rebuilt one, so later pages of the same request read the cached list.
                    if (lastIndex == 0)
                    {
                        list = LoadRowsConfig(dataSource, items);

                        if (MTVConfigCache.ContainsKey(index))
                        {
                            MTVConfigCache[index] = list;
                        }
                        else
                        {
                            MTVConfigCache.Add(index, list);
                        }
                    }
                    else
                    {
                        if (MTVConfigCache.ContainsKey(index))
                        {
                            list = MTVConfigCache[index];
                        }
                        else
                        {
                            list = LoadRowsConfig(dataSource, items);

                            MTVConfigCache.Add(index, list);

                        }
                    }
                }
                catch (Exception)
                {
                    if (MTVConfigCache.ContainsKey(index))
                    {
                        list = MTVConfigCache[index];
                    }
                }
            }

            if (list == null)
            {
                return null;
            }

            // The size is measured on the whole list, not per row. The page size is derived from
            // that total.
            var sizeOfRow = GetByteSize(list);

            windowsPerfered = list.Count;
            if (sizeOfRow > configSAizeAcceptable)
            {
                // The row count is scaled so that one page serializes to about 1.5 MB. For
                // example, 1000 rows at 3,000,000 bytes gives Round(1000 * 1500000 / 3000000) =
                // 500 rows per page.
                windowsPerfered = (int)Math.Round(list.Count * (double)configSAizeAcceptable / sizeOfRow);
            }

            // Fixes the window size to reflect the remaining rows
            count = (list.Count - lastIndex) > windowsPerfered ? windowsPerfered : list.Count - lastIndex;

            // When lastIndex equals list.Count, this check passes, count is 0, and an empty page
            // is returned with LastIndex unchanged.
            if (list.Count < lastIndex)
            {
                // reached to end
                return null;
            }

            // The page carries the total row count and the number of rows in this page.
            retConfig = new MultiTagViewerConfig(list.Count, count);

            var rowIndex = 0;
            for (int i = lastIndex; i < count + lastIndex; i++)
            {
                retConfig.RowsConfig[rowIndex] = list[i];
                rowIndex++;
            }

            // The start index for the next request.
            retConfig.LastIndex = lastIndex + rowIndex;

            // publishing done
            return retConfig;
        }

        /// <summary>
        /// Generates a list of the column paths that resolve to a tag within a typestring tag object path
        /// </summary>
        /// <param name="dataSource">The tag path</param>
        /// <param name="columnsPaths">The suffixes column paths</param>
        /// <returns></returns>
        public static List<string> GetMTVColumnsFields(string dataSource, string[] columnsPaths)
        {
            var paths = new List<string>();

            foreach (var path in columnsPaths)
            {
                // Each column is checked as "dataSource.path". Only paths that resolve to a
                // runtime tag are returned.
                var uri = dataSource + "." + path;

                var dataTag = Kernel.Tag.TagManager.GetRuntimeTagFromTagName(uri);

                if (dataTag != null)
                {
                    paths.Add(path);
                }
            }

            return paths;
        }

        /// <summary>
        /// Gets the byte size of serialized object <paramref name="config"/>.
        /// </summary>
        /// <param name="config">The object to serialize and measure</param>
        /// <returns>The byte size</returns>
        public static long GetByteSize(Object config)
        {
            long byteSize;
            MemoryStream memStream;


            memStream = new MemoryStream();
            // The object is measured as its protobuf-net serialized form, which is the same format
            // the page is sent in.
            ProtoBuf.Serializer.Serialize(memStream, config);
            byteSize = memStream.Length;
            memStream.Close();
            memStream.Dispose();


            return byteSize;
        }

        /// <summary>
        /// Resolves the data source tag and builds the row configs for the given column paths.
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="columnPaths"></param>
        /// <returns></returns>
        private static List<MultiTagViewerRowConfig> LoadRowsConfig(string dataSource, List<MultiTagViewerItem> columnPaths)
        {
            // This is null when the tag is missing or is not an ITypeString.
            var dataTypeString = TagManager.GetRuntimeTagFromTagName(dataSource) as ITypeString;

            return BuildRowsConfig(dataSource, columnPaths, dataTypeString);
        }


        private static List<MultiTagViewerRowConfig> BuildRowsConfig(string dataSource, List<MultiTagViewerItem> columnPaths, ITypeString? dataTypeString)
        {
            List<MultiTagViewerRowConfig> retConfig = new List<MultiTagViewerRowConfig>();
            var cellsConcrete = new List<List<ITagProperty>>();

            foreach (var path in columnPaths)
            {
                var cellsCurrent = ProcessPath(dataSource, path.Path, dataTypeString);

                // Columns that yield no cells are dropped. cellIndex below therefore counts the
                // kept columns, not positions in columnPaths.
                if (cellsCurrent != null && cellsCurrent.Count > 0)
                {
                    cellsConcrete.Add(new List<ITagProperty>(cellsCurrent));
                }
            }

            if (cellsConcrete.Count > 0)
            {
                // The row count comes from the first kept column. Every other kept column is
                // indexed with the same rowIndex.
                int rowsCountConcrete = cellsConcrete[0].Count;

                for (int rowIndex = 0; rowIndex < rowsCountConcrete; rowIndex++)
                {

                    // current row index
                    retConfig.Add(new MultiTagViewerRowConfig(rowIndex, columnPaths.Count));


                    for (int cellIndex = 0; cellIndex < cellsConcrete.Count; cellIndex++)
                    {
                        var cells = cellsConcrete[cellIndex];
                        var name = ((ITag)cells[rowIndex].Tag).Name.Value;
                        string stringName = (string)(object)name;
                        // Backslashes are normalised to '/' so that only the last path segment is
                        // kept as the cell name.
                        stringName = stringName.Replace("\\", '/'.ToString());

                        if (stringName.Contains('/'))
                        {
                            stringName = stringName.Split('/')[stringName.Split('/').Length - 1];
                        }

                        // Each cell is stored as "name;index", using the index of the property
                        // within its tag.
                        retConfig[rowIndex].ColumnsTagPath[cellIndex] = stringName + ";" + cells[rowIndex].Index.ToString();
                        stringName = null;
                    }

                }

            }

            return retConfig;
        }

        /// <summary>
        /// Processes a full path of a typestring tag to retreive all tags contained in it as well as their path.
        /// </summary>
        /// <param name="path">The path to process in the following format : tagname.[.index].lowerlevel[index] or tagname[index].lowerlevel[index] tagname[index].[index]</param>
        /// <param name="dataSource">the original datatsource typically the tagname </param>
        /// <param name="dataTag">the object to process typically the object retreieved via tag.Get(tagname)</param>
        /// <returns></returns>
        private static List<ITagProperty> ProcessPath(string dataSource, string path, object dataTag)
        {
            var result = new List<ITagProperty>();
            if (dataTag == null)
                return null;

            if (string.IsNullOrEmpty(path))
                return null;



            // Only the first segment of the path is consumed at each level of recursion.
            var index = path.IndexOf('.');

            string current = "", next = "";

            if (index < 0)
            {
                // last level

                if (dataTag is AbstractVector)
                {
                    // vector
                    next = path;
                }
                else
                {
                    current = path;
                    next = string.Empty;
                }
            }
            else
            {
                current = path.Substring(0, index);
                if (dataTag is AbstractVector)
                {
                    // vector
                    next = path;
                }
                else
                {
                    next = path.Substring(index + 1);
                    // dataSource is extended with the consumed segment for the next level.
                    dataSource = string.Format("{0}.{1}", dataSource, current);
                }
            }

            if (dataTag is ITag)
            {
                // At a tag, the property named by the current segment becomes the cell.
                result.Add(((ITag)dataTag).GetProperty(((ITag)dataTag).GetPropertyIndex(current)));
            }
            else if (dataTag is TagManager)
            {
                TagManager tm = (TagManager)dataTag;
                ITypeString tag = tm.Get(current) as ITypeString;

                var cells = ProcessPath(dataSource, next, tag);
                if (cells != null)
                {
                    result.AddRange(cells);
                }
            }
            else if (dataTag is AbstractVector)
            {
                AbstractVector tm = (AbstractVector)dataTag;
                // The vector is reset so that enumeration starts from its first element on every
                // call.
                tm.Reset();
                while (tm.MoveNext())
                {
                    ITypeString tag = tm.Current;
                    result.AddRange(ProcessPath(dataSource, next, tag));
                }

            }

            return result;
        }

        /// <summary>
        /// Computes a hash code for a data source and its column paths, used as the cache index.
        /// </summary>
        /// <param name="f">The typestring tag name</param>
        /// <param name="i">The column paths as a string array</param>
        /// <returns></returns>
        private static int GetColumnsHashCode(object f, object i)
        {
            int hashcode = f.GetHashCode();

            var paths = (string[])i;

            for (int h = 0; h < paths.Length; h++)
            {
                var path = paths[h];
                hashcode += path.GetHashCode();

            }

            return hashcode;
        }
    }
}
