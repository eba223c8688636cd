namespace Kernel.ConfigObjects
{
    /// <summary>
    /// The configuration object (document or group) that an editor grid update or selection change
    /// refers to (TagsEditor DataGridUpdates.Parent, SelectionEvents.Parent).
    /// </summary>
    public class ConfigObject
    {
    }
}
