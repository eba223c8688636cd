namespace Graphics.Objects.ScriptObjects
{
    /// <summary>
    /// Script view of a matrix grid.
    /// </summary>
    public interface IMatrixGrid : IAbstractGObject
    {
        void ChangeDataSource(string newdatasource);
        int ColumnIndex { get; set; }
        int RowIndex { get; set; }
        int DepthIndex { get; set; }
    }
}
