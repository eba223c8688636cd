// Stand-in for DotNumerics.LinearAlgebra: dense, band, symmetric and tridiagonal matrices and a
// vector, with the sizes and element access SVMath uses. Storage is dense; a write outside the band
// of a band or tridiagonal matrix is ignored, a write to a symmetric matrix sets both [i,j] and [j,i].
using System;

namespace DotNumerics.LinearAlgebra
{
    public abstract class BaseMatrix
    {
        protected readonly double[,] data;

        protected BaseMatrix(int rows, int columns)
        {
            if (rows < 1 || columns < 1)
                throw new ArgumentException("The matrix dimensions must be positive.");
            data = new double[rows, columns];
        }

        public int RowCount => data.GetLength(0);

        public int ColumnCount => data.GetLength(1);

        public virtual double this[int row, int column]
        {
            get => data[row, column];
            set => data[row, column] = value;
        }
    }

    public class Matrix : BaseMatrix
    {
        public Matrix(int rows, int columns) : base(rows, columns) { }
    }

    public class BandMatrix : BaseMatrix
    {
        public BandMatrix(int rows, int columns, int lowerBandWidth, int upperBandWidth) : base(rows, columns)
        {
            LowerBandWidth = lowerBandWidth;
            UpperBandWidth = upperBandWidth;
        }

        public int LowerBandWidth { get; }

        public int UpperBandWidth { get; }

        public override double this[int row, int column]
        {
            get => data[row, column];
            set
            {
                if (row - column <= LowerBandWidth && column - row <= UpperBandWidth)
                    data[row, column] = value;
            }
        }
    }

    public class SymmetricMatrix : BaseMatrix
    {
        public SymmetricMatrix(int size) : base(size, size) { }

        public override double this[int row, int column]
        {
            get => data[row, column];
            set { data[row, column] = value; data[column, row] = value; }
        }
    }

    public class SymmetricBandMatrix : BaseMatrix
    {
        public SymmetricBandMatrix(int size, int bandWidth) : base(size, size)
        {
            BandWidth = bandWidth;
        }

        public int BandWidth { get; }

        public override double this[int row, int column]
        {
            get => data[row, column];
            set
            {
                if (Math.Abs(row - column) <= BandWidth) { data[row, column] = value; data[column, row] = value; }
            }
        }
    }

    public class TridiagonalMatrix : BandMatrix
    {
        public TridiagonalMatrix(int size) : base(size, size, 1, 1) { }
    }

    public class Vector
    {
        private readonly double[] data;

        public Vector(int length)
        {
            data = new double[length];
        }

        public int Length => data.Length;

        public double this[int index]
        {
            get => data[index];
            set => data[index] = value;
        }
    }
}
