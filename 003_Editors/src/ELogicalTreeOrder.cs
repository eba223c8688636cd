namespace Editors
{
    /// <summary>
    /// Order in which an editor asks the logical tree to list its documents; None leaves them as
    /// they come.
    /// </summary>
    public enum ELogicalTreeOrder
    {
        None,
        NameAsc,
        NameDesc,
        Type
    }
}
