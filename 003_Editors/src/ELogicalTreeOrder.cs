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
        Type,
        // Where the editor's node stands among the other editors' nodes.
        First,
        Before,
        After,
        Last,
        // How the editor's documents are laid out under its node.
        SubFolders,
        Documents,
        Tree,
        List,
        udts
    }
}
