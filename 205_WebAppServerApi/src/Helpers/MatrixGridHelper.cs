/*
 * Builds a grid-shape config for a tag path by resolving the path through a tag enumerator and
 * mapping the found value's type to a dimension count and sizes. It returns null when the lookup
 * throws or when the value is neither a known vector type nor a tag.
 */
using System;
using ServiceCommonTypes;
using ServiceCommonTypes.Tags;
using Kernel.Tag;

namespace WebAppServerApi.Helpers;

public class MatrixGridHelper
{
    public static MatrixGridConfig GenerateMatrixGrid(string dataSource)
    {
        MatrixGridConfig MatrixGridConfig = null;
        ITypeString? TVal = null;
        var path = dataSource.StartsWith("@") ? dataSource.Remove(0, 1) : dataSource;

        try
        {
            GeneralTagEnumerator enumerator = new GeneralTagEnumerator(string.Concat("@", path));

            if (enumerator.MoveNext())
            {
                // The value is only looked up when the error code equals the enum's default value.
                if (enumerator.Current.ErrorCode.Key == default(EnumTagStringErrors))
                {
                    object obj = TagManager.TagsMap[enumerator.Current.MainTag.ToUpper()];

                    TVal = enumerator.FindTag(enumerator.Current);
                }
            }

            enumerator.Dispose();
        }
        catch (Exception e)
        {
            // On any exception the result is still null.
            return MatrixGridConfig;
        }

        if (TVal is AbstractVector)
        {
            if (TVal is Vector1Dim vector)
            {
                MatrixGridConfig = new MatrixGridConfig(1, vector.Size1.ValueInt, 1, -1);
            }
            else if (TVal is DynamicVector dynamicVector)
            {
                MatrixGridConfig = new MatrixGridConfig(1, dynamicVector.Size1.ValueInt, 1, -1);
            }
            else if (TVal is Vector2Dim matrix)
            {
                // For example, a 3-by-4 matrix yields (2, 3, 4, -1); -1 fills each unused size.
                MatrixGridConfig = new MatrixGridConfig(2, matrix.Size1.ValueInt, matrix.Size2.ValueInt, -1);
            }
            else if (TVal is Vector3Dim cube)
            {
                MatrixGridConfig = new MatrixGridConfig(3, cube.Size1.ValueInt, cube.Size2.ValueInt, cube.Size3.ValueInt);
            }
        }
        else if (TVal is ITag)
        {
            // A scalar tag is treated as dimension 0 with a 1-by-1 shape.
            MatrixGridConfig = new MatrixGridConfig(0, 1, 1, -1);
        }

        return MatrixGridConfig;
    }
}
