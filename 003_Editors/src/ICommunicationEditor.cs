namespace Editors
{
    /// <summary>
    /// An editor of communication documents (drivers, OPC clients, VXL): a server whose groups the
    /// tag communication combos list under its combo name.
    /// </summary>
    public interface ICommunicationEditor
    {
        string Server { get; }

        string ComboName { get; }
    }
}
