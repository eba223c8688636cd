/*
 * Resolves a tag reference string to its tag value and builds a MatrixGridConfig from that value's
 * shape. The name is given a single leading "@" and looked up through GeneralTagEnumerator. The
 * found value's runtime type then picks the dimension count and axis sizes. A failed lookup gives
 * a null result.
 */
using System;
using System.Collections.Generic;
using Editors;
using ServiceCommonTypes.Tags;
using Kernel;
using Kernel.Tag;
using LanguageEditor;

namespace WebAppServerApi.Helpers
{
    /// <summary>
    /// کلاس کمکی برای تولید MatrixGridConfig از داده ورودی
    /// </summary>
    public class MatrixGridHelper
    {
        /// <summary>
        /// تولید MatrixGridConfig از dataSource
        /// </summary>
        /// <param name="dataSource">مسیر داده ووردار</param>
        /// <returns>MatrixGridConfig تولید شده</returns>
        public static MatrixGridConfig GenerateMatrixGrid(string dataSource)
        {
            MatrixGridConfig ret = null;

            ITypeString tagVal = null;

            string tagName = dataSource;

            // Only one leading "@" is removed, so "@@X" becomes "@X" and is looked up as "@@X".
            if (dataSource.StartsWith("@"))
            {
                tagName = dataSource.Remove(0,1);
            }

            try
            {
                GeneralTagEnumerator tags = new GeneralTagEnumerator("@" + tagName, null);

                KeyValuePair<EnumTagStringErrors, string> st = default(KeyValuePair<EnumTagStringErrors, string>);

                // Only the first enumerated tag is examined. If it reports an error, tagVal stays
                // null and the method returns null.
                if (tags.MoveNext())
                {
                    st = tags.Current.ErrorCode;
                    if (st.Key ==  EnumTagStringErrors.NoError)
                    {
                        dynamic res = TagManager.TagsMap[tags.Current.MainTag.ToUpper()];
                        tagVal = tags.FindTag(tags.Current);
                    }
                }

                tags.Dispose();
                tags = null;
            }
            catch
            {
                // Any exception during lookup gives a null result instead of propagating.
                return ret;
            }

            if (tagVal is AbstractVector)
            {
                // The arguments are the dimension count and then the sizes of up to three axes,
                // with -1 marking an unused axis. For example, a 4×5 Vector2Dim gives (2, 4, 5,
                // -1).
                if (tagVal is DynamicVector)
                    ret = new MatrixGridConfig(1, ((Vector1Dim)tagVal).Size1.ValueInt, 1, -1);
                else if (tagVal is Vector1Dim)
                    ret = new MatrixGridConfig(1, ((Vector1Dim)tagVal).Size1.ValueInt, 1, -1);
                else if (tagVal is Vector2Dim)
                    ret = new MatrixGridConfig(2, ((Vector2Dim)tagVal).Size1.ValueInt, ((Vector2Dim)tagVal).Size2.ValueInt, -1);
                else if (tagVal is Vector3Dim)
                    ret = new MatrixGridConfig(3, ((Vector3Dim)tagVal).Size1.ValueInt, ((Vector3Dim)tagVal).Size2.ValueInt, ((Vector3Dim)tagVal).Size3.ValueInt);
            }
            else if (tagVal is ITag)
            {
                // Vectors are tested first, so only non-vector tags become a zero-dimension 1×1
                // grid.
                ret = new MatrixGridConfig(0, 1, 1, -1);
            }
            // Null here means the lookup failed, the value was neither a vector nor an ITag, or
            // the vector type matched no branch.
            return ret;
        }
    }
}
