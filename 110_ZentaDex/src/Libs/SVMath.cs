/*
 * Provides static numeric helpers in three groups: converters between array-shaped tags looked up
 * through ViewerTagManager and DotNumerics matrices and vectors, one-line wrappers over
 * System.Math, and geometry formulas. Reading converters check the tag's dimension sizes, allocate
 * a matrix or vector of that size and fill it element by element from indexed tag names such as
 * "name[i,j]". Writing converters do the reverse by assigning each element tag's ValueReal. The
 * class keeps no fields, so converting a tag, working on the result and converting it back is a
 * plain sequence of independent calls. Invalid geometry input is not thrown as an exception: the
 * function returns -1 and logs a warning, and CircleSectorArea and TubeCylinderVolume build on
 * CircleArea and CylinderVolume.
 */
using ConfigSuite.Internationalization;
using MessageSeverity = ConfigSuite.ProjectSettings.LogLevel.MessageSeverity;
using DotNumerics.LinearAlgebra;
using Kernel.Helpers;
using Kernel.Messages;
using Kernel.Tag;
using System;

#nullable enable

namespace ZentaDex.Libs {
    /// <summary>
    /// Declared abstract but holds only static methods and no fields, so it is never instantiated
    /// and carries no state between calls; every method works only from its arguments, System.Math
    /// and the tag store.
    /// </summary>
    [PhiSystemLibrary]
    public abstract class SVMath {
        #region DotNumerics

        /// <summary>
        /// Accepts only a tag whose first two dimension sizes are positive and whose
        /// third-dimension query returns -1; any other shape, such as a scalar, a one-dimensional
        /// tag or a three-dimensional tag, yields null rather than an exception, so callers must
        /// null-check the result.
        /// </summary>
        [PhiFunctionComments(
                "Matrix ConvertTagToMatrix(string tagName)",
                "ZentaDex_RENRIVANMath_ConvertTagToMatrix",
                true
            )]
        public static Matrix? ConvertTagToMatrix(string tagName) {
            if (ViewerTagManager.GetTagSize(tagName, 0) > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) > 0
                    && ViewerTagManager.GetTagSize(tagName, 2) == -1) {
                // The sizes are queried again here rather than kept from the check above, so both
                // the check and the allocation assume the tag does not change size between these
                // calls.
                int aRows = ViewerTagManager.GetTagSize(tagName, 0);
                int aColumns = ViewerTagManager.GetTagSize(tagName, 1);
                Matrix aMatrix = new(aRows, aColumns);
                for (int i = 0; i < aRows; i++) {
                    for (int j = 0; j < aColumns; j++) {
                        // Element names are built from the base name and zero-based indices, so
                        // row 1, column 2 of tag "T" is looked up as "T[1,2]"; an element with no
                        // tag property is skipped and that cell keeps whatever value the new
                        // matrix holds after construction.
                        ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()},{j.ToString()}]");
                        if (aTag != null) {
                            aMatrix[i, j] = aTag.ValueReal;
                        }
                    }
                }
                return aMatrix;
            }
            return null;
        }

        /// <summary>
        /// Uses the same shape check, naming scheme and row-major fill as ConvertTagToMatrix, but
        /// builds a BandMatrix with the caller's lower and upper band widths. Every cell of the tag
        /// is assigned, including cells outside the band, so what happens to those values is
        /// decided by BandMatrix, not here.
        /// </summary>
        [PhiFunctionComments(
                "BandMatrix ConvertTagToBandMatrix(string tagName,int lowerBandWidth, int upperBandWidth)",
                "ZentaDex_RENRIVANMath_ConvertTagToBandMatrix",
                true
            )]
        public static BandMatrix? ConvertTagToBandMatrix(string tagName, int lowerBandWidth, int upperBandWidth) {
            if (ViewerTagManager.GetTagSize(tagName, 0) > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) > 0
                    && ViewerTagManager.GetTagSize(tagName, 2) == -1) {
                int aRows = ViewerTagManager.GetTagSize(tagName, 0);
                int aColumns = ViewerTagManager.GetTagSize(tagName, 1);
                BandMatrix aBandMatrix = new(aRows, aColumns, lowerBandWidth, upperBandWidth);
                for (int i = 0; i < aRows; i++) {
                    for (int j = 0; j < aColumns; j++) {
                        ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()},{j.ToString()}]");
                        if (aTag != null) {
                            aBandMatrix[i, j] = aTag.ValueReal;
                        }
                    }
                }
                return aBandMatrix;
            }
            return null;
        }

        /// <summary>
        /// Reads a tag into a SymmetricBandMatrix of the given band width. It needs a square shape,
        /// but a non-square tag is not rejected: the mismatch is logged as an error and the tag is
        /// trimmed to its leading square block.
        /// </summary>
        [PhiFunctionComments(
                "BandMatrix ConvertTagToSymmetricBandMatrix(string tagName, int bandWidth)",
                "ZentaDex_RENRIVANMath_ConvertTagToSymmetricBandMatrix",
                true
            )]
        public static SymmetricBandMatrix? ConvertTagToSymmetricBandMatrix(string tagName, int bandWidth) {
            if (ViewerTagManager.GetTagSize(tagName, 0) > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) > 0
                    && ViewerTagManager.GetTagSize(tagName, 2) == -1) {
                int aRows = ViewerTagManager.GetTagSize(tagName, 0);
                int aColumns = ViewerTagManager.GetTagSize(tagName, 1);
                // Worked case: a 3x5 tag logs the error and both counts become 3, so only elements
                // [0..2,0..2] are read and columns 3 and 4 are ignored. A leading '@' is removed
                // only from the name shown in the message; lookups still use the full name.
                if (aRows != aColumns) {
                    Logger.Log(MessageSeverity.Error, string.Format(StringTable.DotNumerics_DifferentSizes, tagName.StartsWith('@') ? tagName[1..] : tagName));
                    aRows = aColumns = Math.Min(aRows, aColumns);
                }
                // Only one size is passed because the matrix is square. The loops then write both
                // [i,j] and [j,i] from the tag in row-major order, so for tag data that is not
                // symmetric, the value kept for a mirrored pair depends on the matrix type rather
                // than on this code.
                SymmetricBandMatrix aBandMatrix = new(aRows, bandWidth);
                for (int i = 0; i < aRows; i++) {
                    for (int j = 0; j < aColumns; j++) {
                        ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()},{j.ToString()}]");
                        if (aTag != null) {
                            aBandMatrix[i, j] = aTag.ValueReal;
                        }
                    }
                }
                return aBandMatrix;
            }
            return null;
        }

        /// <summary>
        /// Fills a dense SymmetricMatrix using the same square check, trimming and error message as
        /// the symmetric band converter, and returns null for tags that fail the two-dimensional
        /// shape test.
        /// </summary>
        [PhiFunctionComments(
                "SymmetricMatrix ConvertTagToSymmetricMatrix(string tagName)",
                "ZentaDex_RENRIVANMath_ConvertTagToSymmetricMatrix",
                true
            )]
        public static SymmetricMatrix? ConvertTagToSymmetricMatrix(string tagName) {
            if (ViewerTagManager.GetTagSize(tagName, 0) > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) > 0
                    && ViewerTagManager.GetTagSize(tagName, 2) == -1) {
                int aRows = ViewerTagManager.GetTagSize(tagName, 0);
                int aColumns = ViewerTagManager.GetTagSize(tagName, 1);
                // Trimming to min(rows, columns) instead of failing means callers get a usable but
                // smaller matrix and learn of the mismatch only through the logged error.
                if (aRows != aColumns) {
                    Logger.Log(MessageSeverity.Error, string.Format(StringTable.DotNumerics_DifferentSizes, tagName.StartsWith('@') ? tagName[1..] : tagName));
                    aRows = aColumns = Math.Min(aRows, aColumns);
                }
                SymmetricMatrix aBandMatrix = new(aRows);
                for (int i = 0; i < aRows; i++) {
                    for (int j = 0; j < aColumns; j++) {
                        ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()},{j.ToString()}]");
                        if (aTag != null) {
                            aBandMatrix[i, j] = aTag.ValueReal;
                        }
                    }
                }
                return aBandMatrix;
            }
            return null;
        }

        /// <summary>
        /// Applies the same square check and trimming and fills a TridiagonalMatrix of the square
        /// size. Cells off the three central diagonals are also assigned from the tag, and their
        /// handling is left to TridiagonalMatrix.
        /// </summary>
        [PhiFunctionComments(
                "TridiagonalMatrix ConvertTagToTridiagonalMatrix(string tagName)",
                "ZentaDex_RENRIVANMath_ConvertTagToTridiagonalMatrix",
                true
            )]
        public static TridiagonalMatrix? ConvertTagToTridiagonalMatrix(string tagName) {
            if (ViewerTagManager.GetTagSize(tagName, 0) > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) > 0
                    && ViewerTagManager.GetTagSize(tagName, 2) == -1) {
                int aRows = ViewerTagManager.GetTagSize(tagName, 0);
                int aColumns = ViewerTagManager.GetTagSize(tagName, 1);
                if (aRows != aColumns) {
                    Logger.Log(MessageSeverity.Error, string.Format(StringTable.DotNumerics_DifferentSizes, tagName.StartsWith('@') ? tagName[1..] : tagName));
                    aRows = aColumns = Math.Min(aRows, aColumns);
                }
                TridiagonalMatrix aTridiagonalMatrix = new(aRows);
                for (int i = 0; i < aRows; i++) {
                    for (int j = 0; j < aColumns; j++) {
                        ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()},{j.ToString()}]");
                        if (aTag != null) {
                            aTridiagonalMatrix[i, j] = aTag.ValueReal;
                        }
                    }
                }
                return aTridiagonalMatrix;
            }
            return null;
        }

        /// <summary>
        /// Accepts a one-dimensional tag: the first dimension size must be positive and the
        /// second-dimension query must return -1, so a two-dimensional tag returns null here.
        /// Elements are looked up as "name[i]", and missing ones stay at the vector's initial
        /// value.
        /// </summary>
        [PhiFunctionComments(
                "Vector ConvertTagToVector(string tagName)",
                "ZentaDex_RENRIVANMath_ConvertTagToVector",
                true
            )]
        public static Vector? ConvertTagToVector(string tagName) {
            if (ViewerTagManager.GetTagSize(tagName, 0) > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) == -1) {
                int aRows = ViewerTagManager.GetTagSize(tagName, 0);
                Vector aVector = new(aRows);
                for (int i = 0; i < aRows; i++) {
                    ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()}]");
                    if (aTag != null) {
                        aVector[i] = aTag.ValueReal;
                    }
                }
                return aVector;
            }
            return null;
        }

        /// <summary>
        /// Writes values back in the opposite direction. The loop bounds come from the matrix's
        /// RowCount and ColumnCount, not from the tag's size, so matrix cells with no matching
        /// element tag are dropped and tag elements outside the matrix keep their values. A null
        /// matrix throws NullReferenceException on the first property access.
        /// </summary>
        [PhiFunctionComments(
                "void ConvertMatrixToTag(string tagName, BaseMatrix matrix)",
                "ZentaDex_RENRIVANMath_ConvertMatrixToTag",
                true
            )]
        public static void ConvertMatrixToTag(string tagName, BaseMatrix matrix) {
            int aRows = matrix.RowCount;
            int aColumns = matrix.ColumnCount;
            for (int i = 0; i < aRows; i++) {
                for (int j = 0; j < aColumns; j++) {
                    // Uses the same element-name format as the reading converters, so a matrix
                    // read from a tag and written back under the same name lands in the same
                    // cells.
                    ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()},{j.ToString()}]");
                    if (aTag != null) {
                        aTag.ValueReal = matrix[i, j];
                    }
                }
            }
        }

        /// <summary>
        /// Unlike ConvertMatrixToTag, the loop bound comes from the tag's first dimension, so the
        /// vector must hold at least as many elements as the tag. Nothing is written when the tag
        /// has no elements or when its second-dimension query is not -1.
        /// </summary>
        [PhiFunctionComments(
                "void ConvertVectorToTag(string tagName, Vector vector)",
                "ZentaDex_RENRIVANMath_ConvertVectorToTag",
                true
            )]
        public static void ConvertVectorToTag(string tagName, Vector vector) {
            int aRows = ViewerTagManager.GetTagSize(tagName, 0);
            if (aRows > 0
                    && ViewerTagManager.GetTagSize(tagName, 1) == -1) {
                for (int i = 0; i < aRows; i++) {
                    ITagProperty? aTag = ViewerTagManager.GetTagProperty($"{tagName}[{i.ToString()}]");
                    if (aTag != null) {
                        aTag.ValueReal = vector[i];
                    }
                }
            }
        }

        #endregion
        #region Math

        /// <summary>
        /// Each method in this region forwards to one System.Math overload and adds no checks, so
        /// exceptions, NaN and infinity results come from System.Math itself.
        /// </summary>
        [PhiFunctionComments(
                "decimal Abs(decimal value)",
                "ZentaDex_RENRIVANMath_Abs"
            )]
        public static decimal Abs(decimal value) {
            return Math.Abs(value);
        }

        [PhiFunctionComments(
                "double Abs(double value)",
                "ZentaDex_RENRIVANMath_Abs1"
            )]
        public static double Abs(double value) {
            return Math.Abs(value);
        }

        [PhiFunctionComments(
                "float Abs(float value)",
                "ZentaDex_RENRIVANMath_Abs2"
            )]
        public static float Abs(float value) {
            return Math.Abs(value);
        }

        [PhiFunctionComments(
                "int Abs(int value)",
                "ZentaDex_RENRIVANMath_Abs3"
            )]
        public static int Abs(int value) {
            // Math.Abs throws OverflowException for int.MinValue, because +2147483648 has no int
            // representation; the short, sbyte and long overloads throw the same way at their own
            // minimum values.
            return Math.Abs(value);
        }

        [PhiFunctionComments(
                "short Abs(short value)",
                "ZentaDex_RENRIVANMath_Abs4"
            )]
        public static short Abs(short value) {
            return Math.Abs(value);
        }

        [PhiFunctionComments(
                "sbyte Abs(sbyte value)",
                "ZentaDex_RENRIVANMath_Abs5"
            )]
        public static sbyte Abs(sbyte value) {
            return Math.Abs(value);
        }

        [PhiFunctionComments(
                "long Abs(long value)",
                "ZentaDex_RENRIVANMath_Abs6"
            )]
        public static long Abs(long value) {
            return Math.Abs(value);
        }

        /// <summary>
        /// Results are in radians from 0 to π; an input outside [-1, 1] returns NaN rather than
        /// throwing.
        /// </summary>
        [PhiFunctionComments(
                "double Acos(double d)",
                "ZentaDex_RENRIVANMath_Acos"
            )]
        public static double Acos(double d) {
            return Math.Acos(d);
        }

        /// <summary>
        /// Results are in radians from -π/2 to π/2; an input outside [-1, 1] returns NaN.
        /// </summary>
        [PhiFunctionComments(
                "double Asin(double d)",
                "ZentaDex_RENRIVANMath_Asin"
            )]
        public static double Asin(double d) {
            return Math.Asin(d);
        }

        [PhiFunctionComments(
                "double Atan(double d)",
                "ZentaDex_RENRIVANMath_Atan"
            )]
        public static double Atan(double d) {
            return Math.Atan(d);
        }

        /// <summary>
        /// Uses the signs of both arguments to pick the quadrant: Atan2(1, -1) is 3π/4 (about
        /// 2.356), while Atan(1 / -1) gives -π/4.
        /// </summary>
        [PhiFunctionComments(
                "double Atan2(double y, double x)",
                "ZentaDex_RENRIVANMath_Atan2"
            )]
        public static double Atan2(double y, double x) {
            return Math.Atan2(y, x);
        }

        /// <summary>
        /// Multiplies in 64 bits, so the product cannot overflow: BigMul(int.MaxValue, 2) returns
        /// 4294967294, whereas int multiplication would wrap to -2.
        /// </summary>
        [PhiFunctionComments(
                "long BigMul(int a,int b)",
                "ZentaDex_RENRIVANMath_BigMul"
            )]
        public static long BigMul(int a, int b) {
            return Math.BigMul(a, b);
        }

        [PhiFunctionComments(
                "decimal Ceiling(decimal d)",
                "ZentaDex_RENRIVANMath_Ceiling"
            )]
        public static decimal Ceiling(decimal d) {
            return Math.Ceiling(d);
        }

        [PhiFunctionComments(
                "double Ceiling(double d)",
                "ZentaDex_RENRIVANMath_Ceiling1"
            )]
        public static double Ceiling(double d) {
            return Math.Ceiling(d);
        }

        /// <summary>
        /// Takes the angle in radians, so callers holding degrees must multiply by GetPI() / 180
        /// first.
        /// </summary>
        [PhiFunctionComments(
                "double Cos(double d)",
                "ZentaDex_RENRIVANMath_Cos"
            )]
        public static double Cos(double d) {
            return Math.Cos(d);
        }

        [PhiFunctionComments(
                "double Cosh(double value",
                "ZentaDex_RENRIVANMath_Cosh"
            )]
        public static double Cosh(double value) {
            return Math.Cosh(value);
        }

        /// <summary>
        /// Returns the quotient and stores the remainder in the out parameter named result. The
        /// remainder takes the dividend's sign, so DivRem(-7, 2, out r) returns -3 with r = -1. A
        /// zero divisor throws DivideByZeroException.
        /// </summary>
        [PhiFunctionComments(
                "int DivRem(int a, int b, out int result)",
                "ZentaDex_RENRIVANMath_DivRem"
            )]
        public static int DivRem(int a, int b, out int result) {
            return Math.DivRem(a, b, out result);
        }

        /// <summary>
        /// Follows the same quotient, remainder-sign and divide-by-zero rules as the int overload,
        /// over 64-bit values.
        /// </summary>
        [PhiFunctionComments(
                "long DivRem(long a, long b, out long result)",
                "ZentaDex_RENRIVANMath_DivRem1"
            )]
        public static long DivRem(long a, long b, out long result) {
            return Math.DivRem(a, b, out result);
        }

        /// <summary>
        /// Large inputs overflow to positive infinity (anything above about 709.78), and very
        /// negative inputs underflow to 0.
        /// </summary>
        [PhiFunctionComments(
                "double Exp(double d)",
                "ZentaDex_RENRIVANMath_Exp"
            )]
        public static double Exp(double d) {
            return Math.Exp(d);
        }

        [PhiFunctionComments(
                "decimal Floor(decimal d)",
                "ZentaDex_RENRIVANMath_Floor"
            )]
        public static decimal Floor(decimal d) {
            return Math.Floor(d);
        }

        /// <summary>
        /// Rounds toward negative infinity, so Floor(-2.5) is -3, whereas Truncate(-2.5) further
        /// down gives -2.
        /// </summary>
        [PhiFunctionComments(
                "double Floor(double d)",
                "ZentaDex_RENRIVANMath_Floor1"
            )]
        public static double Floor(double d) {
            return Math.Floor(d);
        }

        /// <summary>
        /// Unlike the % operator, this rounds the quotient to the nearest integer first:
        /// IEEERemainder(11, 3) computes 11 - 3×4 = -1, whereas 11 % 3 is 2.
        /// </summary>
        [PhiFunctionComments(
                "double IEEERemainder(double x, double y)",
                "ZentaDex_RENRIVANMath_IEEERemainder"
            )]
        public static double IEEERemainder(double x, double y) {
            return Math.IEEERemainder(x, y);
        }

        /// <summary>
        /// Returns the logarithm of a in the given base, e.g. Log(8, 2) is 3. Invalid input returns
        /// NaN or negative infinity rather than throwing: a = 0 gives negative infinity, and a
        /// negative a or a base of 1 gives NaN.
        /// </summary>
        [PhiFunctionComments(
                "double Log(double a, double newBase)",
                "ZentaDex_RENRIVANMath_Log"
            )]
        public static double Log(double a, double newBase) {
            return Math.Log(a, newBase);
        }

        /// <summary>
        /// Takes the natural logarithm (base e): Log(GetE()) is 1, Log(0) is negative infinity and
        /// negative input gives NaN.
        /// </summary>
        [PhiFunctionComments(
                "double Log(double d)",
                "ZentaDex_RENRIVANMath_Log1"
            )]
        public static double Log(double d) {
            return Math.Log(d);
        }

        [PhiFunctionComments(
                "double Log10(double d)",
                "ZentaDex_RENRIVANMath_Log10"
            )]
        public static double Log10(double d) {
            return Math.Log10(d);
        }

        /// <summary>
        /// The Max overloads cover each signed and unsigned integer width plus float, double and
        /// decimal, so script callers get the result back in their own type without conversion.
        /// </summary>
        [PhiFunctionComments(
                "short Max(short val1, short val2)",
                "ZentaDex_RENRIVANMath_Max"
            )]
        public static short Max(short val1, short val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "ushort Max(ushort val1, ushort val2)",
                "ZentaDex_RENRIVANMath_Max1"
            )]
        public static ushort Max(ushort val1, ushort val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "int Max(int val1, int val2)",
                "ZentaDex_RENRIVANMath_Max2"
            )]
        public static int Max(int val1, int val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "long Max(long val1, long val2)",
                "ZentaDex_RENRIVANMath_Max3"
            )]
        public static long Max(long val1, long val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "ulong Max(ulong val1, ulong val2)",
                "ZentaDex_RENRIVANMath_Max4"
            )]
        public static ulong Max(ulong val1, ulong val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "float Max(float val1, float val2)",
                "ZentaDex_RENRIVANMath_Max5"
            )]
        public static float Max(float val1, float val2) {
            return Math.Max(val1, val2);
        }

        /// <summary>
        /// If either argument is NaN, Math.Max returns NaN rather than the other value.
        /// </summary>
        [PhiFunctionComments(
                "double Max(double val1, double val2)",
                "ZentaDex_RENRIVANMath_Max6"
            )]
        public static double Max(double val1, double val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "decimal Max(decimal val1, decimal val2)",
                "ZentaDex_RENRIVANMath_Max7"
            )]
        public static decimal Max(decimal val1, decimal val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "uint Max(uint val1, uint val2)",
                "ZentaDex_RENRIVANMath_Max8"
            )]
        public static uint Max(uint val1, uint val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "sbyte Max(sbyte val1, sbyte val2)",
                "ZentaDex_RENRIVANMath_Max9"
            )]
        public static sbyte Max(sbyte val1, sbyte val2) {
            return Math.Max(val1, val2);
        }

        [PhiFunctionComments(
                "byte Max(byte val1, byte val2)",
                "ZentaDex_RENRIVANMath_Max10"
            )]
        public static byte Max(byte val1, byte val2) {
            return Math.Max(val1, val2);
        }

        /// <summary>
        /// The Min overloads mirror the Max set type for type; for float and double a NaN argument
        /// likewise yields NaN.
        /// </summary>
        [PhiFunctionComments(
                "int Min(int val1, int val2)",
                "ZentaDex_RENRIVANMath_Min"
            )]
        public static int Min(int val1, int val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "decimal Min(decimal val1, decimal val2)",
                "ZentaDex_RENRIVANMath_Min1"
            )]
        public static decimal Min(decimal val1, decimal val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "double Min(double val1, double val2)",
                "ZentaDex_RENRIVANMath_Min2"
            )]
        public static double Min(double val1, double val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "float Min(float val1, float val2)",
                "ZentaDex_RENRIVANMath_Min3"
            )]
        public static float Min(float val1, float val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "ulong Min(ulong val1, ulong val2)",
                "ZentaDex_RENRIVANMath_Min4"
            )]
        public static ulong Min(ulong val1, ulong val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "long Min(long val1, long val2)",
                "ZentaDex_RENRIVANMath_Min5"
            )]
        public static long Min(long val1, long val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "uint Min(uint val1, uint val2)",
                "ZentaDex_RENRIVANMath_Min6"
            )]
        public static uint Min(uint val1, uint val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "ushort Min(ushort val1, ushort val2)",
                "ZentaDex_RENRIVANMath_Min7"
            )]
        public static ushort Min(ushort val1, ushort val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "short Min(short val1, short val2)",
                "ZentaDex_RENRIVANMath_Min8"
            )]
        public static short Min(short val1, short val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "sbyte Min(sbyte val1, sbyte val2)",
                "ZentaDex_RENRIVANMath_Min9"
            )]
        public static sbyte Min(sbyte val1, sbyte val2) {
            return Math.Min(val1, val2);
        }

        [PhiFunctionComments(
                "byte Min(byte val1, byte val2)",
                "ZentaDex_RENRIVANMath_Min10"
            )]
        public static byte Min(byte val1, byte val2) {
            return Math.Min(val1, val2);
        }

        /// <summary>
        /// Pow(2, 10) is 1024. A negative base with a fractional exponent gives NaN, e.g. Pow(-8,
        /// 1.0 / 3), and results beyond the double range become infinity.
        /// </summary>
        [PhiFunctionComments(
                "double Pow(double x, double y)",
                "ZentaDex_RENRIVANMath_Pow"
            )]
        public static double Pow(double x, double y) {
            return Math.Pow(x, y);
        }

        /// <summary>
        /// Uses the default midpoint rule, which is to-even: Round(2.345m, 2) is 2.34. decimals
        /// must be 0 to 28, or ArgumentOutOfRangeException is thrown.
        /// </summary>
        [PhiFunctionComments(
                "decimal Round(decimal d, int decimals)",
                "ZentaDex_RENRIVANMath_Round"
            )]
        public static decimal Round(decimal d, int decimals) {
            return Math.Round(d, decimals);
        }

        /// <summary>
        /// The bool picks the midpoint rule: true means ToEven and false means AwayFromZero. So
        /// 2.5m becomes 2 with true and 3 with false, and -2.5m becomes -2 or -3.
        /// </summary>
        [PhiFunctionComments(
                "decimal Round(decimal d, bool mode)",
                "ZentaDex_RENRIVANMath_Round1"
            )]
        public static decimal Round(decimal d, bool mode) {
            MidpointRounding aMode = mode ? MidpointRounding.ToEven : MidpointRounding.AwayFromZero;
            return Math.Round(d, aMode);
        }

        [PhiFunctionComments(
                "decimal Round(decimal d)",
                "ZentaDex_RENRIVANMath_Round2"
            )]
        public static decimal Round(decimal d) {
            // Uses the to-even default, so Round(2.5m) is 2 and Round(3.5m) is 4.
            return Math.Round(d);
        }

        /// <summary>
        /// Maps the bool to a midpoint rule the same way as the other mode overloads. digits must
        /// be 0 to 15 for double. Values such as 2.675 are stored slightly off the midpoint in
        /// binary, so they may not round the way their decimal spelling suggests.
        /// </summary>
        [PhiFunctionComments(
                "double Round(double value, int digits, bool mode)",
                "ZentaDex_RENRIVANMath_Round3"
            )]
        public static double Round(double value, int digits, bool mode) {
            MidpointRounding aMode = mode ? MidpointRounding.ToEven : MidpointRounding.AwayFromZero;
            return Math.Round(value, digits, aMode);
        }

        /// <summary>
        /// Rounds to a whole number with the bool-selected midpoint rule: Round(0.5, false) is 1
        /// and Round(0.5, true) is 0.
        /// </summary>
        [PhiFunctionComments(
                "double Round(double value, bool mode)",
                "ZentaDex_RENRIVANMath_Round4"
            )]
        public static double Round(double value, bool mode) {
            MidpointRounding aMode = mode ? MidpointRounding.ToEven : MidpointRounding.AwayFromZero;
            return Math.Round(value, aMode);
        }

        [PhiFunctionComments(
                "double Round(double value, int digits)",
                "ZentaDex_RENRIVANMath_Round5"
            )]
        public static double Round(double value, int digits) {
            return Math.Round(value, digits);
        }

        /// <summary>
        /// Uses the to-even default, so Round(0.5) is 0, Round(1.5) is 2 and Round(2.5) is 2.
        /// </summary>
        [PhiFunctionComments(
                "double Round(double a)",
                "ZentaDex_RENRIVANMath_Round6"
            )]
        public static double Round(double a) {
            return Math.Round(a);
        }

        /// <summary>
        /// Combines a decimal-places count (0 to 28) with the bool-selected midpoint rule:
        /// Round(1.005m, 2, false) is 1.01 and Round(1.005m, 2, true) is 1.00.
        /// </summary>
        [PhiFunctionComments(
                "decimal Round(decimal d, int decimals, bool mode)",
                "ZentaDex_RENRIVANMath_Round7"
            )]
        public static decimal Round(decimal d, int decimals, bool mode) {
            MidpointRounding aMode = mode ? MidpointRounding.ToEven : MidpointRounding.AwayFromZero;
            return Math.Round(d, decimals, aMode);
        }

        /// <summary>
        /// Every Sign overload returns an int of -1, 0 or 1, whatever the input type.
        /// </summary>
        [PhiFunctionComments(
                "int Sign(sbyte value)",
                "ZentaDex_RENRIVANMath_Sign"
            )]
        public static int Sign(sbyte value) {
            return Math.Sign(value);
        }

        [PhiFunctionComments(
                "int Sign(decimal value)",
                "ZentaDex_RENRIVANMath_Sign1"
            )]
        public static int Sign(decimal value) {
            return Math.Sign(value);
        }

        /// <summary>
        /// Throws ArithmeticException for NaN; positive and negative infinity give 1 and -1.
        /// </summary>
        [PhiFunctionComments(
                "int Sign(double value)",
                "ZentaDex_RENRIVANMath_Sign2"
            )]
        public static int Sign(double value) {
            return Math.Sign(value);
        }

        /// <summary>
        /// Throws ArithmeticException for NaN, as the double overload does.
        /// </summary>
        [PhiFunctionComments(
                "int Sign(float value)",
                "ZentaDex_RENRIVANMath_Sign3"
            )]
        public static int Sign(float value) {
            return Math.Sign(value);
        }

        [PhiFunctionComments(
                "int Sign(long value)",
                "ZentaDex_RENRIVANMath_Sign4"
            )]
        public static int Sign(long value) {
            return Math.Sign(value);
        }

        [PhiFunctionComments(
                "int Sign(short value)",
                "ZentaDex_RENRIVANMath_Sign5"
            )]
        public static int Sign(short value) {
            return Math.Sign(value);
        }

        [PhiFunctionComments(
                "int Sign(int value)",
                "ZentaDex_RENRIVANMath_Sign6"
            )]
        public static int Sign(int value) {
            return Math.Sign(value);
        }

        /// <summary>
        /// Takes the angle in radians; Sin(GetPI()) returns a tiny nonzero value instead of exactly
        /// 0, because π is not exact in double.
        /// </summary>
        [PhiFunctionComments(
                "double Sin(double a)",
                "ZentaDex_RENRIVANMath_Sin"
            )]
        public static double Sin(double a) {
            return Math.Sin(a);
        }

        [PhiFunctionComments(
                "double Sinh(double value)",
                "ZentaDex_RENRIVANMath_Sinh"
            )]
        public static double Sinh(double value) {
            return Math.Sinh(value);
        }

        /// <summary>
        /// Negative input returns NaN rather than throwing, and Sqrt(-0.0) returns -0.0.
        /// </summary>
        [PhiFunctionComments(
                "double Sqrt(double d)",
                "ZentaDex_RENRIVANMath_Sqrt"
            )]
        public static double Sqrt(double d) {
            return Math.Sqrt(d);
        }

        /// <summary>
        /// At odd multiples of π/2 the result is a very large finite number rather than infinity,
        /// because π/2 cannot be represented exactly.
        /// </summary>
        [PhiFunctionComments(
                "double Tan(double a)",
                "ZentaDex_RENRIVANMath_Tan"
            )]
        public static double Tan(double a) {
            return Math.Tan(a);
        }

        [PhiFunctionComments(
                "double Tanh(double value)",
                "ZentaDex_RENRIVANMath_Tanh"
            )]
        public static double Tanh(double value) {
            return Math.Tanh(value);
        }

        /// <summary>
        /// Removes the fraction toward zero, so Truncate(-2.7) is -2 and Truncate(2.7) is 2.
        /// </summary>
        [PhiFunctionComments(
                "double Truncate(double d)",
                "ZentaDex_RENRIVANMath_Truncate"
            )]
        public static double Truncate(double d) {
            return Math.Truncate(d);
        }

        [PhiFunctionComments(
                "decimal Truncate(decimal d)",
                "ZentaDex_RENRIVANMath_Truncate1"
            )]
        public static decimal Truncate(decimal d) {
            return Math.Truncate(d);
        }

        /// <summary>
        /// Exposes the constant through a method so that callers can use it as a function call.
        /// </summary>
        [PhiFunctionComments(
                "double GetPI()",
                "ZentaDex_RENRIVANMath_GetPI"
            )]
        public static double GetPI() {
            return Math.PI;
        }

        [PhiFunctionComments(
                "double GetE()",
                "ZentaDex_RENRIVANMath_GetE"
            )]
        public static double GetE() {
            return Math.E;
        }

        /// <summary>
        /// The geometry functions share a convention: a negative input returns -1 with a warning
        /// instead of throwing. NaN also ends up in the -1 branch, because every comparison with
        /// NaN is false and so it fails the &gt;= 0 test. Side 3 gives 9. A very large finite side
        /// such as 1e200 overflows to infinity without any warning.
        /// </summary>
        [PhiFunctionComments(
                "double SquareArea(double side)",
                "ZentaDex_RENRIVANMath_SquareArea"
            )]
        public static double SquareArea(double side) {
            double area = 0;
            if (side >= 0) {
                area = side * side;
            } else
            {
            	RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_SquareArea_RuntimeLogger_Msg01);
            	area = -1;
            }
            return area;
        }

        /// <summary>
        /// A square's area is half the square of its diagonal: diagonal 4 gives 16 / 2 = 8. The
        /// same negative and NaN rejection applies.
        /// </summary>
        [PhiFunctionComments(
                "double SquareAreaDiagonal(double diagonal)",
                "ZentaDex_RENRIVANMath_SquareAreaDiagonal"
            )]
        public static double SquareAreaDiagonal(double diagonal) {
            double area = 0;
            if (diagonal >= 0)
                area = diagonal * diagonal / 2;
            else
            {
            	RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_SquareAreaDiagonal_RuntimeLogger_Msg01);
            	area = -1;
            }
            return area;
        }

        /// <summary>
        /// Returns base × height / 2, e.g. base 3 and height 4 give 6; note that height is the
        /// first parameter here.
        /// </summary>
        [PhiFunctionComments(
                "double TriangleArea(double height, double baseValue)",
                "ZentaDex_RENRIVANMath_TriangleArea"
            )]
        public static double TriangleArea(double height, double baseValue) {
            double area = 0;
            if (height >= 0 && baseValue >= 0)
            {
                // In IEEE arithmetic 0 × infinity is NaN, so this pairing is turned into -1 with a
                // warning that includes both values, instead of letting NaN escape. Other infinite
                // inputs pass through, so base 2 with infinite height returns infinity.
                if ((baseValue == 0 && height == double.PositiveInfinity) || (baseValue == double.PositiveInfinity && height == 0))
                {
                    area = -1;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_TriangleArea_RuntimeLogger_Msg01, baseValue, height));
                }
                else
                {
                    area = baseValue * height / 2;
                }
            }
            else
            {
                // This branch is reached for negative or NaN inputs and logs a different message
                // from the 0 × infinity case, so the log shows which rule failed.
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_TriangleArea_RuntimeLogger_Msg02);
            }
            return area;
        }

        /// <summary>
        /// Runs the same two-stage checks as TriangleArea without the halving, and takes base as
        /// the first parameter: base 2 and height 5 give 10.
        /// </summary>
        [PhiFunctionComments(
                "double RectangleArea(double baseValue, double height)",
                "ZentaDex_RENRIVANMath_RectangleArea"
            )]
        public static double RectangleArea(double baseValue, double height) {
            double area = 0;
            if (baseValue >= 0 && height >= 0)
            {
                if ((baseValue == 0 && height == double.PositiveInfinity) || (baseValue == double.PositiveInfinity && height == 0))
                {
                    area = -1;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_RectangleArea_RuntimeLogger_Msg01, baseValue, height));
                }
                else
                {
                    area = baseValue * height;
                }
            }
            else
            {
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_RectangleArea_RuntimeLogger_Msg02);
            }
            return area;
        }

        /// <summary>
        /// Computes πr²: radius 2 gives about 12.566. CircleSectorArea calls this only with radii
        /// it has already checked to be non-negative, so this warning does not fire through that
        /// path.
        /// </summary>
        [PhiFunctionComments(
                "double CircleArea(double radius)",
                "ZentaDex_RENRIVANMath_CircleArea"
            )]
        public static double CircleArea(double radius) {
            double area = 0;
            if (radius >= 0)
                area = Math.PI * Math.Pow(radius, 2);
            else
            {
            	RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_CircleArea_RuntimeLogger_Msg01);
            	area = -1;
            }
            return area;
        }

        /// <summary>
        /// Computes (base1 + base2) × height / 2, so height 3 with bases 2 and 4 gives 9.
        /// </summary>
        [PhiFunctionComments(
                "double TrapezoidArea(double height, double base1, double base2)",
                "ZentaDex_RENRIVANMath_TrapezoidArea"
            )]
        public static double TrapezoidArea(double height, double base1, double base2) {
            double area = 0;
            if (base1 >= 0 && base2 >= 0 && height >= 0)
            {
                // Guards the two NaN-producing shapes: both bases zero with infinite height (0 ×
                // infinity), or any infinite base with zero height. A single zero base with a
                // finite positive other base and infinite height is not caught and returns
                // infinity.
                if ((base1 == 0 && base2 == 0 && height == double.PositiveInfinity)
                        || ((base1 == double.PositiveInfinity || base2 == double.PositiveInfinity) && height == 0))
                {
                    area = -1;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_TrapezoidArea_RuntimeLogger_Msg01, base1, base2, height));
                }
                else
                {
                    area = (base2 + base1) * height / 2;
                }
            }
            else
            {
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_TrapezoidArea_RuntimeLogger_Msg02);
            }
            return area;
        }

        /// <summary>
        /// Returns the area of the ring between two concentric circles as CircleArea(outer) minus
        /// CircleArea(inner). Inner 1 and outer 2 give π(4 - 1), about 9.425, and equal radii give
        /// 0. An inner radius larger than the outer one goes to the -1 branch.
        /// </summary>
        [PhiFunctionComments(
                "double CircleSectorArea(double innerRadius, double outerRadius)",
                "ZentaDex_RENRIVANMath_CircleSectorArea"
            )]
        public static double CircleSectorArea(double innerRadius, double outerRadius) {
            double area = 0;
            if (innerRadius >= 0 && outerRadius >= 0 && outerRadius >= innerRadius)
            {
                // Two infinite radii would give infinity minus infinity, which is NaN, so that
                // case alone returns -1. An infinite outer radius with a finite inner one returns
                // infinity.
                if (outerRadius == double.PositiveInfinity && innerRadius == double.PositiveInfinity)
                {
                    area = -1;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_CircleSectorArea_RuntimeLogger_Msg01, outerRadius, innerRadius));
                }
                else
                {
                    area = CircleArea(outerRadius) - CircleArea(innerRadius);
                }
            }
            else
            {
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_CircleSectorArea_RuntimeLogger_Msg02);
            }
            return area;
        }

        /// <summary>
        /// Computes πr²h, e.g. radius 1 and height 2 give 2π, about 6.283; note that radius is the
        /// second parameter. The same 0 × infinity guard applies to radius and height.
        /// </summary>
        [PhiFunctionComments(
                "double CylinderVolume(double height, double radius)",
                "ZentaDex_RENRIVANMath_CylinderVolume"
            )]
        public static double CylinderVolume(double height, double radius) {
            double area = 0;
            if (radius >= 0 && height >= 0)
            {
                if ((radius == 0 && height == double.PositiveInfinity) || (radius == double.PositiveInfinity && height == 0))
                {
                    area = -1;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_CylinderVolume_RuntimeLogger_Msg01, radius, height));
                }
                else
                {
                    area = Math.PI * Math.Pow(radius, 2) * height;
                }
            }
            else
            {
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_CylinderVolume_RuntimeLogger_Msg02);
            }
            return area;
        }

        /// <summary>
        /// Returns the volume between two coaxial cylinders of the same height as
        /// CylinderVolume(outer) minus CylinderVolume(inner). Height 2 with outer 2 and inner 1
        /// gives 2π(4 - 1), about 18.85.
        /// </summary>
        [PhiFunctionComments(
                "double TubeCylinderVolume(double height, double outerRadius, double innerRadius)",
                "ZentaDex_RENRIVANMath_TubeCylinderVolume"
            )]
        public static double TubeCylinderVolume(double height, double outerRadius, double innerRadius) {
            double area = 0;
            // The -1 starting values are read only after both are overwritten inside the validated
            // branch, so they never reach the result.
            double aCylinderVolume1 = -1;
            double aCylinderVolume2 = -1;
            bool doneNaN = false;

            if (outerRadius >= 0 && outerRadius >= innerRadius && innerRadius >= 0 && height >= 0)
            {
                aCylinderVolume1 = CylinderVolume(height, outerRadius);
                aCylinderVolume2 = CylinderVolume(height, innerRadius);
                // If both volumes are infinite, for example infinite height with positive radii or
                // two infinite radii with positive height, the subtraction would be NaN, so this
                // case is flagged and logged with both volumes.
                doneNaN = aCylinderVolume1 == double.PositiveInfinity && aCylinderVolume2 == double.PositiveInfinity;

                // A -1 from either CylinderVolume call means that call already rejected a 0 ×
                // infinity input and logged its own warning, so this path returns -1 without a
                // second message; infinite height with inner radius 0 ends here. Validated inputs
                // never give a negative volume, so -1 cannot be mistaken for a real result.
                if (!doneNaN && aCylinderVolume1 != -1 && aCylinderVolume2 != -1)
                    area = aCylinderVolume1 - aCylinderVolume2;
                else
                {
                    area = -1;
                    if (doneNaN)
                    {
                        RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_TubeCylinderVolume_RuntimeLogger_Msg01, aCylinderVolume1, aCylinderVolume2));
                    }
                }
            }
            else
            {
                // Reached when any input is negative or NaN, or when the inner radius exceeds the
                // outer.
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_TubeCylinderVolume_RuntimeLogger_Msg02);
            }
            return area;
        }

        /// <summary>
        /// Computes 4πr³ / 3, so radius 3 gives 36π, about 113.1. Very large radii overflow to
        /// infinity without a warning, since only negative and NaN input is rejected.
        /// </summary>
        [PhiFunctionComments(
                "double SphereVolume(double radius)",
                "ZentaDex_RENRIVANMath_SphereVolume"
            )]
        public static double SphereVolume(double radius) {
            double area = 0;
            if (radius >= 0)
                area = 4 * Math.PI * Math.Pow(radius, 3) / 3;
            else
            {
            	RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_SphereVolume_RuntimeLogger_Msg01);
            	area = -1;
            }
            return area;
        }

        /// <summary>
        /// Computes 4πr², so radius 1 gives 4π, about 12.566; the checks match SphereVolume.
        /// </summary>
        [PhiFunctionComments(
                "double SphereArea(double radius)",
                "ZentaDex_RENRIVANMath_SphereArea"
            )]
        public static double SphereArea(double radius) {
            double area = 0;
            if (radius >= 0)
                area = 4 * Math.PI * Math.Pow(radius, 2);
            else
            {
            	RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_SphereArea_RuntimeLogger_Msg01);
            	area = -1;
            }
            return area;
        }

        /// <summary>
        /// Takes the base as an area rather than a side length and returns baseArea × height / 3,
        /// e.g. base area 9 and height 4 give 12. The same 0 × infinity guard and -1 convention
        /// apply.
        /// </summary>
        [PhiFunctionComments(
                "double PyramidVolume(double height, double baseArea)",
                "ZentaDex_RENRIVANMath_PyramidVolume"
            )]
        public static double PyramidVolume(double height, double baseArea) {
            double area = 0;
            if (baseArea >= 0 && height >= 0)
            {
                if ((baseArea == 0 && height == double.PositiveInfinity) || (baseArea == double.PositiveInfinity && height == 0))
                {
                    area = -1;
                    RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, string.Format(StringTable.SVMath_PyramidVolume_RuntimeLogger_Msg01, baseArea, height));
                }
                else
                {
                    area = baseArea * height / 3;
                }
            }
            else
            {
                area = -1;
                RuntimeLogger.Log(MessageSeverity.Warning, RuntimeSource.FunctionLibrary, StringTable.SVMath_PyramidVolume_RuntimeLogger_Msg02);
            }
            return area;
        }

        #endregion
    }
}
