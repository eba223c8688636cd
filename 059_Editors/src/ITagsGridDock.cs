namespace Editors
{
    /// <summary>
    /// This interface control crud procedures to send changes from one grid to another. Example: After import, send tag's changes automatically for devices. 
    /// </summary>
    public interface ITagsGridDock
    {
        /// <summary>
        /// Rename a opened tagGrid to keep sync with other tagsGrid Tags
        /// </summary>
        void RenameOpenedTagsGrid();
    }
}
